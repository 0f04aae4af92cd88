using System;
using System.Data;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Devolución: una guía (la guía de devolución) devuelve los productos de otras guías. Se elige la guía de
    /// devolución y las guías devueltas, con la fecha y el motivo de cada una; se guarda con
    /// BD_GuiaDespacho.setDevolucion y se lee con getDevoluciones.
    /// </summary>
    public partial class G_GuiaDespachoDevolucion : Form
    {
        private Listados.Opciones contexto;
        private string codGuia = "";

        public G_GuiaDespachoDevolucion(Listados.Opciones contexto)
        {
            InitializeComponent();
            this.contexto = contexto;
            this.buscar();
        }

        public G_GuiaDespachoDevolucion(Listados.Opciones contexto, string codGuia)
            : this(contexto)
        {
            try
            {
                DataTable dt = new BD_GuiaDespacho().getDevoluciones(codGuia, "Código Guía", "");
                this.elegirGuiaDevolucion(codGuia, dt.Rows[0]["Número Guía"].ToString(), dt.Rows[0]["Razón Social Cliente"].ToString());
                foreach (DataRow r in dt.Rows)
                    this.dataGridView_devolucion.Rows.Add(r["Código Guía Devuelta"].ToString(), r["Número Guía Devuelta"].ToString(),
                        r["Fecha Devolución"] == DBNull.Value ? "" : ((DateTime)r["Fecha Devolución"]).ToShortDateString(), r["Motivo"].ToString());
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
        }

        private void buscar()
        {
            try
            {
                this.dataGridView_guias.DataSource = new BD_GuiaDespacho().getGuiaDespacho(this.textBox_buscar.Text, "Cualquiera", true, " order by [Código Guía] desc", true);
                foreach (DataGridViewColumn c in this.dataGridView_guias.Columns)
                    c.Visible = Array.IndexOf(new[] { "Código Guía", "Número Guía", "Fecha Guía", "Nombre Empresa", "Razón Social Cliente", "Tipo Guía", "Total" }, c.Name) >= 0;
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
        }

        private void elegirGuiaDevolucion(string codGuia, string numero, string cliente)
        {
            this.codGuia = codGuia;
            this.label_guiaDevolucion.Text = "Guía de devolución N° " + numero + " (código " + codGuia + "), " + cliente;
        }

        private void textBox_buscar_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter) this.buscar();
        }

        private void button_buscar_Click(object sender, EventArgs e)
        {
            this.buscar();
        }

        private void button_guiaDevolucion_Click(object sender, EventArgs e)
        {
            if (this.dataGridView_guias.CurrentRow == null) return;
            DataGridViewRow r = this.dataGridView_guias.CurrentRow;
            this.elegirGuiaDevolucion(r.Cells["Código Guía"].Value.ToString(), r.Cells["Número Guía"].Value.ToString(), r.Cells["Razón Social Cliente"].Value.ToString());
        }

        private void button_agregar_Click(object sender, EventArgs e)
        {
            if (this.dataGridView_guias.CurrentRow == null) return;
            DataGridViewRow r = this.dataGridView_guias.CurrentRow;
            foreach (DataGridViewRow d in this.dataGridView_devolucion.Rows)
                if (d.Cells["DGVCodGuia"].Value.ToString() == r.Cells["Código Guía"].Value.ToString())
                    return;
            this.dataGridView_devolucion.Rows.Add(r.Cells["Código Guía"].Value.ToString(), r.Cells["Número Guía"].Value.ToString(),
                DateTime.Today.ToShortDateString(), "");
        }

        private void button_quitar_Click(object sender, EventArgs e)
        {
            if (this.dataGridView_devolucion.CurrentRow != null)
                this.dataGridView_devolucion.Rows.Remove(this.dataGridView_devolucion.CurrentRow);
        }

        private void button_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.codGuia == "")
                    throw new Exception("Elija la guía de devolución.");
                if (this.dataGridView_devolucion.Rows.Count == 0)
                    throw new Exception("Agregue las guías cuyos productos se devuelven.");
                DataTable dt = new DataTable();
                foreach (DataGridViewColumn c in this.dataGridView_devolucion.Columns)
                    dt.Columns.Add(c.Name);
                foreach (DataGridViewRow r in this.dataGridView_devolucion.Rows)
                    dt.Rows.Add(r.Cells["DGVCodGuia"].Value, r.Cells["DGVNumeroGuia"].Value, r.Cells["DGVFechaDevolucion"].Value, r.Cells["DGVMotivo"].Value);
                new BD_GuiaDespacho().setDevolucion(this.codGuia, dt);
                new S_Excepcion("I", "Devolución de la guía código " + this.codGuia + " guardada con éxito.");
                this.contexto = Listados.Opciones.Actualizar;
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
        }

        private void button_cerrar_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
