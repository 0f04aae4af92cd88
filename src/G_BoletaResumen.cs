/*
 * Edits one monthly receipt summary in a dialog. The parameterless constructor fills the choices
 * with blank defaults. The constructor that takes a code chains to it, then copies every column of
 * the stored row into the fields. leer collects the fields as text and empresa reads the chosen
 * company. Saving and deleting both hand these to the same setBoletaResumen call; deletion differs
 * only by the Eliminar flag. Either action closes the form when it succeeds, and leaves it open
 * with an error message when it fails.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Resumen mensual de boletas de una empresa: periodo, tipo de documento, boletas emitidas y anuladas,
    /// montos y observación. Sin código, guardar lo registra; abierto desde Modificar Resumen de Boletas
    /// (con su código), guardar lo modifica y eliminar lo borra.
    /// </summary>
    public partial class G_BoletaResumen : Form
    {
        public G_BoletaResumen()
        {
            InitializeComponent();
            // Companies fill the combo as a table: the value of each entry is its code and the
            // text shown is its trade name.
            DataTable empresas = new BD_Empresa().getEmpresas("", "Cualquiera", true, "");
            this.comboBox_empresa.DisplayMember = "Nombre Fantasía";
            this.comboBox_empresa.ValueMember = "Código Empresa";
            // DisplayMember and ValueMember are set before DataSource, so the binding uses those
            // two columns from the start.
            this.comboBox_empresa.DataSource = empresas;
            // The combo holds the descriptions of these four types in this order, so index 0, the
            // default below, is the first one.
            foreach (dte.Tipos.TipoDT t in new[] { dte.Tipos.TipoDT.Boleta, dte.Tipos.TipoDT.BoletaExenta, dte.Tipos.TipoDT.BoletaElectronica, dte.Tipos.TipoDT.BoletaExentaElectronica })
                this.comboBox_tipoDT.Items.Add(t.GetDescription());
            this.comboBox_tipoDT.SelectedIndex = 0;
            // The default period is the month before today; AddMonths carries the year back, so in
            // January it gives December of the previous year.
            this.dateTimePicker_periodo.Value = DateTime.Today.AddMonths(-1);
            this.button_eliminar.Enabled = false;
        }

        /// <summary>
        /// Chaining to this() first matters: the combos must already hold their items before the
        /// stored values can be selected in them.
        /// </summary>
        public G_BoletaResumen(string codBoletaResumen) : this()
        {
            // The first row of the lookup is taken; if the lookup finds nothing, Rows[0] throws
            // and the form is never built.
            DataRow b = new BD_Boleta().getBoletasResumen(codBoletaResumen, "Código Boleta Resumen", "", "", false).Rows[0];
            this.Text = "Modificar Resumen de Boletas";
            this.textBox_codigo.Text = b["Código Boleta Resumen"].ToString();
            this.comboBox_empresa.SelectedValue = b["Código Empresa"];
            this.dateTimePicker_periodo.Value = (DateTime)b["Periodo"];
            // The stored type is a number, so it is turned back into the enum and its description,
            // which is the text the combo holds.
            this.comboBox_tipoDT.SelectedItem = ((dte.Tipos.TipoDT)Convert.ToInt32(b["Tipo DT"])).GetDescription();
            this.textBox_cantidadBoletas.Text = b["Cantidad Boletas"].ToString();
            this.textBox_cantidadAnuladas.Text = b["Cantidad Boletas Anuladas"].ToString();
            this.textBox_tasaIVA.Text = b["Tasa IVA"].ToString();
            this.textBox_totalExento.Text = b["Total Exento"].ToString();
            this.textBox_totalNeto.Text = b["Total Neto"].ToString();
            this.textBox_totalIVA.Text = b["Total IVA"].ToString();
            this.textBox_total.Text = b["Total"].ToString();
            this.textBox_ajusteIVA.Text = b["Ajuste IVA"].ToString();
            this.textBox_observacion.Text = b["Observación"].ToString();
            this.button_eliminar.Enabled = true;
        }

        /// <summary>El resumen con los datos de la ventana; el periodo es el primer día del mes.</summary>
        private Obj_Boleta leer()
        {
            Obj_Boleta b = new Obj_Boleta();
            // With an empty code, CodBoleta is left as a new Obj_Boleta has it, which is how
            // saving tells a new record from a change.
            if (this.textBox_codigo.Text != "")
                b.CodBoleta = this.textBox_codigo.Text;
            // The day is forced to 1, so any day picked in July is sent as "01-07-" followed by
            // that year.
            b.Periodo = new DateTime(this.dateTimePicker_periodo.Value.Year, this.dateTimePicker_periodo.Value.Month, 1).ToString("dd-MM-yyyy");
            // The type is sent as the description text shown in the combo, not as its number; no
            // field here is checked as a number before sending.
            b.TipoDT = this.comboBox_tipoDT.Text;
            b.CantidadBoletas = this.textBox_cantidadBoletas.Text;
            b.CantidadBoletasAnuladas = this.textBox_cantidadAnuladas.Text;
            b.TasaIVA = this.textBox_tasaIVA.Text;
            b.TotalExento = this.textBox_totalExento.Text;
            b.TotalNeto = this.textBox_totalNeto.Text;
            b.TotalIVA = this.textBox_totalIVA.Text;
            b.Total = this.textBox_total.Text;
            b.AjusteIVA = this.textBox_ajusteIVA.Text;
            b.Observacion = this.textBox_observacion.Text;
            return b;
        }

        /// <summary>
        /// Gives a company object carrying only the code of the selected entry, and throws when
        /// none is selected so the caller shows the error.
        /// </summary>
        private Obj_Empresa empresa()
        {
            if (this.comboBox_empresa.SelectedValue == null)
                throw new Exception("Seleccione la empresa.");
            Obj_Empresa em = new Obj_Empresa();
            em.CodEmpresa = this.comboBox_empresa.SelectedValue.ToString();
            return em;
        }

        private void button_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Arguments run left to right, so leer runs before empresa, and both run before
                // anything is written; Close is reached only when the call returns.
                new BD_Boleta().setBoletaResumen(leer(), empresa());
                new Mensaje("Resumen de boletas guardado.", this);
                this.Close();
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se puede guardar el resumen de boletas.", ex, this);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void button_eliminar_Click(object sender, EventArgs e)
        {
            try
            {
                // Declining returns before the cursor changes, and the finally block still resets
                // it.
                if (DialogResult.Yes != new S_Excepcion().Pregunta("¿Eliminar el resumen de boletas " + this.textBox_codigo.Text + "?", "¿Eliminar?"))
                    return;
                this.Cursor = Cursors.WaitCursor;
                // The whole current content is read, so the code and the field values go along
                // with the delete flag.
                Obj_Boleta b = leer();
                b.Eliminar = true;
                new BD_Boleta().setBoletaResumen(b, empresa());
                new Mensaje("Resumen de boletas eliminado.", this);
                this.Close();
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se puede eliminar el resumen de boletas.", ex, this);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void button_cerrar_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
