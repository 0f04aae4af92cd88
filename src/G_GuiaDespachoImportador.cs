/*
 * Looks up a CookChill plant dispatch guide by number and document type and shows its products in
 * a grid. The guide is stored in the public guia field, and Accept is enabled, only when the
 * lookup returns product rows.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Elige una guía de otro sistema para importarla; modo 2: una guía de despacho de la planta CookChill
    /// (Produccion), que se devuelve en guia con su número y tipo.
    /// </summary>
    public partial class G_GuiaDespachoImportador : Form
    {
        public Obj_GuiaDespacho guia;

        public G_GuiaDespachoImportador(int modo)
        {
            // Only mode 2 is handled; any other value throws before the controls are created.
            if (modo != 2)
                throw new ArgumentException("Modo de importación no disponible: " + modo);
            InitializeComponent();
            // The combo holds the descriptions of the two guide types, and index 0 makes the
            // electronic guide the default; that description text, not the enum value, is later
            // copied into TipoDT.
            this.comboBox_tipoDocumento.Items.Add(dte.Tipos.TipoDT.GuiaDespachoElectronica.GetDescription());
            this.comboBox_tipoDocumento.Items.Add(dte.Tipos.TipoDT.GuiaDespacho.GetDescription());
            this.comboBox_tipoDocumento.SelectedIndex = 0;
        }

        private void button_buscar_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Accept is disabled at the start of every search and re-enabled only after a
                // non-empty result, so an empty or failed lookup leaves it off.
                this.button_aceptar.Enabled = false;
                Obj_GuiaDespacho g = new Obj_GuiaDespacho();
                g.NumeroGuia = this.textBox_numeroGuia.Text.Trim();
                g.TipoDT = this.comboBox_tipoDocumento.Text;
                DataTable productos = new BD_Producto().getDetalleCookChill(g);
                this.dataGridView_productos.DataSource = productos;
                Utilidades.FillAllCells(this.dataGridView_productos, false);
                if (productos.Rows.Count == 0)
                {
                    new Mensaje(TipoMensaje.Advertencia, "No se encuentra la guía CookChill número " + g.NumeroGuia + ".", this);
                    return;
                }
                this.guia = g;
                this.button_aceptar.Enabled = true;
            }
            catch (Exception ex) { new Mensaje(TipoMensaje.Error, ex.Message, ex, this); }
            finally { Cursor = Cursors.Default; }
        }
    }
}
