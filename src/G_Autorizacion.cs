/*
 * Loads a folio authorization XML file and shows its document type, folio range, date and issuer
 * RUT, then saves it for the company whose RUT matches. leerCAF parses the file into the
 * autorizacion field and rutCAF, and Guardar is enabled only after a successful read.
 * button_guardar_Click checks the selected company's RUT against rutCAF, saves, then clears
 * autorizacion and disables Guardar again. The grid of saved authorizations is loaded on opening
 * and reloaded after each save, and its XML column is hidden whenever binding completes.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using Util;

namespace Ventas
{
    /// <summary>
    /// Autorizaciones de folios del SII (CAF): carga el XML que entrega el SII para una empresa, lo
    /// guarda y lista las autorizaciones guardadas.
    /// </summary>
    public partial class G_Autorizacion : Form
    {
        /// <summary>
        /// Holds the parsed authorization between a successful read and a save; null means there is
        /// nothing to save.
        /// </summary>
        private Obj_Autorizacion autorizacion;
        /// <summary>
        /// Issuer RUT read from the file and uppercased; the save step compares it with the
        /// selected company's RUT.
        /// </summary>
        private string rutCAF;

        public G_Autorizacion()
        {
            InitializeComponent();
            DataTable empresas = new BD_Empresa().getEmpresas("", "Cualquiera", true, "");
            this.comboBox_empresa.DisplayMember = "Nombre Fantasía";
            this.comboBox_empresa.ValueMember = "Código Empresa";
            // The company table is the combo's data source, so each item is a DataRowView whose
            // Rut Empresa column is read by leerCAF and by the save check.
            this.comboBox_empresa.DataSource = empresas;
            this.cargarAutorizaciones();
        }

        private void cargarAutorizaciones()
        {
            // Runs at start and after each successful save. Rebinding regenerates the columns,
            // which is why the XML column is hidden again in DataBindingComplete.
            this.dataGridView_autorizaciones.DataSource = new BD_Autorizacion().getAutorizaciones("", "Cualquiera", false, " order by [Empresa], [Tipo DT], [Folio Desde]");
        }

        private void dataGridView_autorizaciones_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Hides the stored XML text after every binding, including the one made in the
            // constructor.
            this.dataGridView_autorizaciones.Columns["XML"].Visible = false;
        }

        private void button_examinar_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Autorización de folios (*.xml)|*.xml|Todos los archivos (*.*)|*.*";
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                this.textBox_archivo.Text = ofd.FileName;
                // Choosing a file reads it at once; Leer re-reads whatever path is typed in the
                // box.
                this.leerCAF();
            }
        }

        private void button_leer_Click(object sender, EventArgs e)
        {
            this.leerCAF();
        }

        /// <summary>Lee el CAF (tipo, rango, fecha y RUT) y selecciona la empresa de ese RUT.</summary>
        private void leerCAF()
        {
            try
            {
                // Cleared first so a failed read leaves nothing from a previous file ready to
                // save.
                this.autorizacion = null;
                this.button_guardar.Enabled = false;
                XmlDocument doc = new XmlDocument();
                // Keeps the file's whitespace, so the OuterXml below is stored as written rather
                // than reformatted.
                doc.PreserveWhitespace = true;
                doc.Load(this.textBox_archivo.Text);
                string xml = doc.DocumentElement.OuterXml;
                // The whole document goes through this call before any field is read. If it
                // throws, the catch reports the error and Guardar stays disabled.
                new dte.Autorizacion().setAutorizacion(xml);

                XmlNode da = doc.SelectSingleNode("/AUTORIZACION/CAF/DA");
                Obj_Autorizacion aut = new Obj_Autorizacion();
                aut.CodAutorizacion = DBNull.Value;
                // If a node is missing, SelectSingleNode returns null and InnerText throws;
                // non-numeric text makes Parse throw. Both cases end in the error message.
                aut.TipoDT = short.Parse(da.SelectSingleNode("TD").InnerText.Trim());
                aut.FolioDesde = int.Parse(da.SelectSingleNode("RNG/D").InnerText.Trim());
                aut.FolioHasta = int.Parse(da.SelectSingleNode("RNG/H").InnerText.Trim());
                // FA must be exactly year-month-day separated by dashes; any other layout throws.
                aut.Fecha = DateTime.ParseExact(da.SelectSingleNode("FA").InnerText.Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                aut.XML = xml;
                aut.Vigente = this.checkBox_vigente.Checked;
                // Uppercased so the RUT comparisons match regardless of letter case, for example a
                // trailing k against K.
                this.rutCAF = da.SelectSingleNode("RE").InnerText.Trim().ToUpper();

                this.textBox_rut.Text = this.rutCAF;
                // RS is optional here: a missing node shows an empty name instead of failing.
                this.textBox_razonSocial.Text = da.SelectSingleNode("RS") == null ? "" : da.SelectSingleNode("RS").InnerText;
                // Example: a type of 33 shows as "33 - " followed by the description of that enum
                // value.
                this.textBox_tipoDT.Text = aut.TipoDT + " - " + Listados.GetDescription((dte.Tipos.TipoDT)(short)aut.TipoDT);
                this.textBox_folioDesde.Text = aut.FolioDesde.ToString();
                this.textBox_folioHasta.Text = aut.FolioHasta.ToString();
                this.textBox_fecha.Text = ((DateTime)aut.Fecha).ToString("dd-MM-yyyy");
                // The loop has no break, so if several companies share the RUT, the last one is
                // selected. With no match, the previous selection stays and the save check will
                // reject it.
                foreach (DataRowView emp in this.comboBox_empresa.Items)
                    if (emp["Rut Empresa"].ToString().ToUpper() == this.rutCAF)
                        this.comboBox_empresa.SelectedItem = emp;
                // Set only after every field parsed, so Guardar is never enabled with a partial
                // object.
                this.autorizacion = aut;
                this.button_guardar.Enabled = true;
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se pudo leer la autorización de folios.", ex, this);
            }
        }

        private void button_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                if (this.autorizacion == null)
                    throw new Exception("Primero cargue el archivo de la autorización.");
                DataRowView empresa = this.comboBox_empresa.SelectedItem as DataRowView;
                if (empresa == null)
                    throw new Exception("Seleccione la empresa.");
                // The user may pick a different company from the one auto-selected, so the RUT is
                // checked again. A mismatch aborts with both RUTs in the message.
                if (empresa["Rut Empresa"].ToString().ToUpper() != this.rutCAF)
                    throw new Exception("La autorización es del RUT " + this.rutCAF + " y la empresa " + empresa["Nombre Fantasía"] +
                        " tiene RUT " + empresa["Rut Empresa"] + ".");
                Obj_Empresa em = new Obj_Empresa();
                em.CodEmpresa = empresa["Código Empresa"].ToString();
                // Re-read at save so a change to Vigente made after reading the file is kept.
                this.autorizacion.Vigente = this.checkBox_vigente.Checked;
                new BD_Autorizacion().setAutorizacion(this.autorizacion, em);
                // Cleared so the same authorization cannot be saved again without reading the file
                // once more.
                this.autorizacion = null;
                this.button_guardar.Enabled = false;
                this.cargarAutorizaciones();
                new Mensaje(TipoMensaje.Informacion, "Autorización guardada con éxito.", this);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se pudo guardar la autorización.", ex, this);
            }
            finally { this.Cursor = Cursors.Default; }
        }

        private void button_cerrar_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
