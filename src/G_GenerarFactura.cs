/*
 * Generates the month-end invoices of one company for a chosen period and then lists that
 * company's invoices that still wait for printing. The constructor binds the company list and
 * defaults the period to last month. The Generate button passes the period and the selected
 * company code to BD_Factura.generarFacturas. It then reloads type 30 invoices with no print date
 * into the grid. Any failure is shown through Mensaje, and the cursor is always restored in
 * finally.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Facturar Cierre de Mes: factura las guías sin facturar de un período para cada cliente de la empresa
    /// (dbo.calcula_factura); las facturas quedan pendientes de impresión.
    /// </summary>
    public partial class G_GenerarFactura : Form
    {
        public G_GenerarFactura(G_Principal principal)
        {
            InitializeComponent();
            this.comboBox_empresa.DisplayMember = "Nombre Fantasía";
            this.comboBox_empresa.ValueMember = "Código Empresa";
            // DisplayMember and ValueMember are set before DataSource, so the binding uses the
            // name for display and the company code as SelectedValue.
            this.comboBox_empresa.DataSource = new BD_Empresa().getEmpresas("", "Cualquiera", true, " order by [Nombre Fantasía]");
            // Por omisión, el mes anterior.
            this.dateTimePicker_periodo.Value = DateTime.Today.AddMonths(-1);
        }

        private void button_generar_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Only year and month are kept, so any day within a month selects the same period.
                string periodo = this.dateTimePicker_periodo.Value.ToString("yyyy-MM");
                // SelectedValue.ToString() throws when no company is selected; the catch below
                // reports it.
                new BD_Factura().generarFacturas(periodo, this.comboBox_empresa.SelectedValue.ToString());
                // The listing filters by the company's displayed name in "Nombre Empresa", while
                // generation used its code, so both must refer to the same company.
                DataTable pendientes = new BD_Factura().getFactura(this.comboBox_empresa.Text, "Nombre Empresa", true,
                    " and [Fecha Impresión] is null and [Tipo Documento]=30", false, " order by [Código Factura]");
                this.dataGridView_facturas.DataSource = pendientes;
                Utilidades.FillAllCells(this.dataGridView_facturas, false);
                new Mensaje(TipoMensaje.Informacion, "Facturas del período " + periodo + " generadas. Imprímalas en Documentos > Imprimir Factura Pendiente de Impresión.", this);
            }
            catch (Exception ex) { new Mensaje(TipoMensaje.Error, ex.Source + ": " + ex.Message, ex, this); }
            finally { Cursor = Cursors.Default; }
        }

        private void button_cerrar_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
