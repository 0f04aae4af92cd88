/*
 * Loads one invoice by its code and shows it in three grids: the header as a field/value list, its
 * lines, and its referenced dispatch guides. From there the user can preview, print or view a
 * proforma, or void the invoice. cargar stores the header row in encabezado, and esDTE, empresa
 * and the print handlers all read that row instead of querying again. An electronic invoice with a
 * stored DTE goes through the electronic print path; any other invoice goes through the paper
 * print path. Voiding calls cargar again so the grids, the void label and the void button show the
 * new state.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Una factura con sus líneas y sus guías de referencia; la reimprime (papel, proforma o DTE) o la anula.
    /// </summary>
    public partial class G_DetalleFactura : Form
    {
        private Obj_Factura factura;
        private DataRow encabezado;

        public G_DetalleFactura(Obj_Factura factura)
        {
            InitializeComponent();
            this.factura = factura;
            cargar();
        }

        private void cargar()
        {
            try
            {
                // Rows[0] assumes the lookup by code returns at least one row; an empty result
                // throws, and the catch below reports it.
                this.encabezado = new BD_Factura().getFactura(this.factura.CodFactura.ToString(), "Código Factura", false, "", false, "").Rows[0];
                this.Text = this.encabezado["Documento"] + " N° " + this.encabezado["Número Factura"] + " (código " + this.factura.CodFactura + ")";
                DataTable dt = new DataTable();
                dt.Columns.Add("Campo");
                dt.Columns.Add("Valor");
                // The DTE and TED columns are left out of the list. Booleans show as "Sí"/"No",
                // and other values use ToString, so a DBNull field shows as empty text.
                foreach (DataColumn c in this.encabezado.Table.Columns)
                    if (c.ColumnName != "DTE" && c.ColumnName != "TED")
                        dt.Rows.Add(c.ColumnName, this.encabezado[c] is bool ? ((bool)this.encabezado[c] ? "Sí" : "No") : this.encabezado[c].ToString());
                this.dataGridView_factura.DataSource = dt;
                this.dataGridView_detalle.DataSource = new BD_Factura().getDetalleFactura(this.factura);
                this.dataGridView_referencias.DataSource = new BD_Factura().getReferenciasFactura(this.factura);
                Utilidades.FillAllCells(this.dataGridView_factura, true);
                Utilidades.FillAllCells(this.dataGridView_detalle, false);
                // The cast needs a non-null boolean. One flag drives two controls: a void invoice
                // shows the red label, and its void button is disabled.
                bool vigente = (bool)this.encabezado["Vigente"];
                this.label_anulada.Visible = !vigente;
                this.button_anular.Enabled = vigente;
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al obtener la factura", ex, this);
            }
        }

        /// <summary>Electrónica emitida: se reimprime su DTE guardado.</summary>
        private bool esDTE()
        {
            // Both conditions must hold. An invoice marked electronic that has no stored DTE takes
            // the paper path in every print handler.
            return (bool)this.encabezado["Electrónica"] && this.encabezado["DTE"] != DBNull.Value;
        }

        private DataTable empresa()
        {
            // Looks up the company's addresses by the header's company code; the electronic print
            // paths pass these along with the document data.
            return new BD_Empresa().getDirecciones(this.encabezado["Código Empresa"].ToString(), "Código Empresa", true, "");
        }

        private void button_preliminar_Click(object sender, EventArgs e)
        {
            try
            {
                if (esDTE())
                {
                    P_DocumentoElectronico pde = new P_DocumentoElectronico();
                    GH_Factura ghf = new GH_Factura();
                    // The same P_DocumentoElectronico instance is handed to both data builders and
                    // then does the preview.
                    pde.Preliminar(ghf.getDatosImprime(this.factura, pde), empresa(), ghf.getReferenciasImprime(this.factura, pde), this);
                }
                else
                    new P_Factura().Preliminar(new BD_Factura().getFacturaImprime(this.factura), true, 0, this);
            }
            catch (Exception ex) { new Mensaje(TipoMensaje.Error, "Error al mostrar la factura", ex, this); }
        }

        private void button_imprimir_Click(object sender, EventArgs e)
        {
            try
            {
                // Reuses the electronic print-and-send routine with a new send object and the
                // option text that saves and prints without sending.
                if (esDTE())
                    new GH_Factura().ImprimiryEnviarFacturaElectronica(this.factura, empresa(), new Obj_EnvioDTE(), null, null, "Guardar, NO Enviar e Imprimir");
                else
                    new P_Factura().Imprimir(new BD_Factura().getFacturaImprime(this.factura), true, 0);
            }
            catch (Exception ex) { new Mensaje(TipoMensaje.Error, "Error al imprimir la factura", ex, this); }
        }

        private void button_proForma_Click(object sender, EventArgs e)
        {
            try
            {
                // The proforma always uses the paper print data, even for an electronic invoice.
                new P_FacturaProforma().Preliminar(new BD_Factura().getFacturaImprime(this.factura), this);
            }
            catch (Exception ex) { new Mensaje(TipoMensaje.Error, "Error al mostrar la proforma", ex, this); }
        }

        /// <summary>Anula la factura; sus guías quedan otra vez sin facturar.</summary>
        private void button_anular_Click(object sender, EventArgs e)
        {
            try
            {
                // Any answer other than Yes cancels, and nothing is written.
                if (new S_Excepcion().Pregunta("¿Desea anular la factura código " + this.factura.CodFactura + "?", "Anular Factura") != DialogResult.Yes)
                    return;
                // Sólo el código: la anulación no vuelve a mandar el encabezado ni el DTE.
                Obj_Factura anulada = new Obj_Factura();
                anulada.CodFactura = this.factura.CodFactura;
                anulada.Electronica = false;
                // The void is sent with empty client, branch and company objects; only the invoice
                // code identifies the record.
                new BD_Factura().setFactura(anulada, new Obj_Cliente(), new Obj_Sucursal(), new Obj_Empresa(), Listados.Opciones.Anular);
                new Mensaje(TipoMensaje.Informacion, "Factura código " + this.factura.CodFactura + " anulada.", this);
                // Reloads so the label, the button state and the grids reflect the void.
                cargar();
            }
            catch (Exception ex) { new Mensaje(TipoMensaje.Error, "Error al anular la factura", ex, this); }
        }

        private void button_cerrar_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
