using System;
using System.Data;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Formulario preimpreso de guía de devolución: se elige la guía (su cliente y dirección de despacho van
    /// impresos) y se ve o se imprime con un ajuste vertical.
    /// </summary>
    public partial class G_ImprimeDevolucion : Form
    {
        public G_ImprimeDevolucion()
        {
            InitializeComponent();
            this.buscar();
        }

        private void buscar()
        {
            try
            {
                this.dataGridView_guias.DataSource = new BD_GuiaDespacho().getGuiaDespacho(this.textBox_buscar.Text, "Cualquiera", true, " order by [Código Guía] desc", true);
                foreach (DataGridViewColumn c in this.dataGridView_guias.Columns)
                    c.Visible = Array.IndexOf(new[] { "Número Guía", "Fecha Guía", "Nombre Empresa", "Razón Social Cliente", "Dirección Despacho", "Comuna Despacho" }, c.Name) >= 0;
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
        }

        /// <summary>
        /// La guía elegida, leída de nuevo por su código.
        /// </summary>
        private DataTable guia()
        {
            if (this.dataGridView_guias.CurrentRow == null)
                throw new Exception("Elija la guía de despacho.");
            return new BD_GuiaDespacho().getGuiaDespacho(this.dataGridView_guias.CurrentRow.Cells["Código Guía"].Value.ToString(), "Código Guía", false, null, false);
        }

        private void textBox_buscar_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter) this.buscar();
        }

        private void button_buscar_Click(object sender, EventArgs e)
        {
            this.buscar();
        }

        private void button_vistaPrevia_Click(object sender, EventArgs e)
        {
            try
            {
                new P_GuiaDespachoDevolucion().Preliminar(this.guia(), this);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
        }

        private void button_imprimir_Click(object sender, EventArgs e)
        {
            try
            {
                new P_GuiaDespachoDevolucion().Imprimir(this.guia(), (float)this.numericUpDown_ajuste.Value);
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
