/*
 * Manages DTE envelopes sent to the SII. One grid shows envelopes filtered by the search box, and
 * another shows electronic documents that have no envelope. The envio property returns the row
 * bound to the current grid row and throws when none is selected. Every action reads it, so its
 * message reaches the user through each handler's catch. Reenviar reloads the stored XML, gets a
 * token from the issuing company's certificate, uploads again and saves the reply. The email
 * actions build an Obj_EnvioDTE from the row and the email textbox. Comprobar hands off to the
 * main form and then reloads.
 */
using dte;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Util;

namespace Ventas
{
    /// <summary>
    /// Envíos DTE al SII: lista los envíos con su estado, Track ID y resultado, y muestra el XML del elegido. Permite
    /// reenviarlo al SII, corregir el email de intercambio del cliente y volver a enviarle el sobre, pedir la revisión de
    /// los resultados del SII, y asociar al envío los documentos electrónicos que aún no tienen uno.
    /// </summary>
    public partial class G_EnvioDTE : Form
    {
        /// <summary>
        /// Main window, used here only to run ComprobarResultadosEnvioDTE.
        /// </summary>
        private G_Principal principal;

        public G_EnvioDTE(G_Principal principal)
        {
            InitializeComponent();
            this.principal = principal;
            this.cargarEnvios();
            this.cargarDocumentos();
        }

        private void cargarEnvios()
        {
            try
            {
                // The search text is matched in "Cualquiera" mode, and envelopes are listed newest
                // first by code.
                DataTable dt = new BD_EnvioDTE().getEnvioDTE(this.textBox_buscar.Text, "Cualquiera", false, "", "order by [Código EnvioDTE] desc", true, null);
                this.dataGridView_envios.DataSource = dt;
                // XML columns are hidden. The selected envelope's XML appears in textBox_xml
                // instead.
                foreach (string c in new[] { "EnvioDTE", "Recepción", "Resultado XML" })
                    this.dataGridView_envios.Columns[c].Visible = false;
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se pudieron obtener los envíos DTE.", ex, this);
            }
        }

        private void cargarDocumentos()
        {
            try
            {
                // Only documents whose Código EnvioDTE is null, newest first. It is reloaded after
                // button_asociar so that associated documents drop out.
                this.dataGridView_documentos.DataSource = new BD_EnvioDTE().getDTE("", "Cualquiera", true, " and [Código EnvioDTE] is null", "order by [Fecha] desc");
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se pudieron obtener los documentos electrónicos.", ex, this);
            }
        }

        /// <summary>
        /// Throws "Seleccione un envío DTE." when no row is current. The handlers' catch blocks
        /// show that text.
        /// </summary>
        private DataRow envio
        {
            get
            {
                if (this.dataGridView_envios.CurrentRow == null)
                    throw new Exception("Seleccione un envío DTE.");
                return ((DataRowView)this.dataGridView_envios.CurrentRow.DataBoundItem).Row;
            }
        }

        private void button_buscar_Click(object sender, EventArgs e)
        {
            this.cargarEnvios();
        }

        private void dataGridView_envios_SelectionChanged(object sender, EventArgs e)
        {
            // SelectionChanged can fire when there is no current row, and reading envio then would
            // throw.
            if (this.dataGridView_envios.CurrentRow == null)
                return;
            DataRow dr = this.envio;
            this.textBox_email.Text = dr["Email Cliente"].ToString();
            this.textBox_resultado.Text = dr["Resultado"].ToString();
            try
            {
                XmlDocument doc = new XmlDocument();
                // Shows the XML indented when it parses. For text that is not XML, including an
                // empty value, the catch shows the raw text.
                doc.LoadXml(dr["EnvioDTE"].ToString());
                this.textBox_xml.Text = Helper.IndentarXML(doc, true);
            }
            catch (XmlException)
            {
                this.textBox_xml.Text = dr["EnvioDTE"].ToString();
            }
        }

        /// <summary>Sube otra vez el sobre guardado, firmado con el certificado de la empresa emisora, y guarda la nueva recepción.</summary>
        private void button_reenviar_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                DataRow dr = this.envio;
                Obj_EnvioDTE edte = new Obj_EnvioDTE();
                edte.CodEnvioDTE = dr["Código EnvioDTE"];
                XmlDocument doc = new XmlDocument();
                // Whitespace is kept because the stored envelope is signed, and reformatting it
                // would change the signed content.
                doc.PreserveWhitespace = true;
                doc.LoadXml(Helper.ConvertirISO88591(dr["EnvioDTE"].ToString()));
                // Finds the issuing company by the envelope's Rut Emisor. With no match, it stops
                // with a message that names the RUT.
                DataTable empresa = new BD_Empresa().getEmpresas(dr["Rut Emisor"].ToString(), "Rut Empresa", false, "");
                if (empresa.Rows.Count == 0)
                    throw new Exception("No se encuentra la empresa emisora " + dr["Rut Emisor"] + ".");
                Obj_Empresa em = new Obj_Empresa();
                em.CodEmpresa = empresa.Rows[0]["Código Empresa"];
                // The root element's name selects the kind. "EnvioDTE" maps directly, and any
                // other name is parsed as a TipoDocumentoEnvioSII member. An unknown name makes
                // Enum.Parse throw, and the catch below reports it.
                Tipos.TipoDocumentoEnvioSII tipo = doc.DocumentElement.LocalName == "EnvioDTE" ? Tipos.TipoDocumentoEnvioSII.EnvioDTE
                    : (Tipos.TipoDocumentoEnvioSII)Enum.Parse(typeof(Tipos.TipoDocumentoEnvioSII), doc.DocumentElement.LocalName);
                // The token comes from the company's certificate, and the company's Sitio Web
                // value is passed along with it.
                List<string> resultado = Helper.EnviarDocumento(doc, new BD_EnvioDTE().getToken(new BD_Certificado().getCertificado(em)),
                    empresa.Rows[0]["Sitio Web"].ToString(), tipo);
                // resultado[0] is saved as the reply XML, and resultado[1] is shown to the user.
                edte.RespuestaXML = resultado[0];
                // Only the code and RespuestaXML are set, and they are saved with the "Recepcion"
                // option.
                new BD_EnvioDTE().setEnvioDTE(edte, "Recepcion");
                this.cargarEnvios();
                new Mensaje(TipoMensaje.Informacion, resultado[1], this);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se pudo reenviar el envío DTE: " + ex.Message, ex, this);
            }
            finally { this.Cursor = Cursors.Default; }
        }

        /// <summary>
        /// Builds the envelope from the selected row, but takes the email from the textbox,
        /// trimmed, so unsaved edits are used. The PDF list starts empty.
        /// </summary>
        private Obj_EnvioDTE envioCliente()
        {
            DataRow dr = this.envio;
            Obj_EnvioDTE edte = new Obj_EnvioDTE();
            edte.CodEnvioDTE = dr["Código EnvioDTE"];
            edte.RutEmisor = dr["Rut Emisor"];
            edte.RazonSocialEmisor = dr["Razón Social Emisor"];
            edte.RutCliente = dr["Rut Cliente"];
            edte.RazonSocialCliente = dr["Razón Social Cliente"];
            edte.RazonSocialReceptor = dr["Razón Social Receptor"];
            edte.EmailCliente = this.textBox_email.Text.Trim();
            edte.EnvioDTEXML = Helper.ConvertirISO88591(dr["EnvioDTE"].ToString());
            edte.ArchivosPDF = new List<Obj_Archivo>();
            return edte;
        }

        private void button_cambiarEmail_Click(object sender, EventArgs e)
        {
            try
            {
                new BD_EnvioDTE().cambiarEmailCliente(this.envioCliente());
                this.cargarEnvios();
                new Mensaje(TipoMensaje.Informacion, "Email de intercambio del cliente guardado.", this);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se pudo guardar el email del cliente.", ex, this);
            }
        }

        /// <summary>
        /// notificarCliente runs on a pool thread so the form stays responsive. Its exceptions
        /// resurface at the await and are shown on the UI thread. No message appears on success.
        /// </summary>
        private async void button_notificar_Click(object sender, EventArgs e)
        {
            try
            {
                Obj_EnvioDTE edte = this.envioCliente();
                await Task.Run(() => new BD_EnvioDTE().notificarCliente(edte, true));
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se pudo enviar el email al cliente.", ex, this);
            }
        }

        private void button_comprobar_Click(object sender, EventArgs e)
        {
            // Reloads afterwards so that new results show. Errors from ComprobarResultadosEnvioDTE
            // are not caught here.
            this.principal.ComprobarResultadosEnvioDTE();
            this.cargarEnvios();
        }

        /// <summary>Asocia los documentos seleccionados al envío seleccionado.</summary>
        private void button_asociar_Click(object sender, EventArgs e)
        {
            try
            {
                Obj_EnvioDTE edte = new Obj_EnvioDTE();
                // Reading envio first means a missing envelope selection throws before any
                // documents are gathered.
                edte.CodEnvioDTE = this.envio["Código EnvioDTE"];
                DataTable docs = new DataTable();
                docs.Columns.Add("Código");
                docs.Columns.Add("Tipo");
                // Adds one row per selected grid row, with its code and type. If no rows are
                // selected, the table stays empty and the check below throws.
                foreach (DataGridViewRow r in this.dataGridView_documentos.SelectedRows)
                    docs.Rows.Add(r.Cells["Código Documento"].Value, r.Cells["Tipo Documento"].Value);
                if (docs.Rows.Count == 0)
                    throw new Exception("Seleccione los documentos a asociar.");
                new BD_EnvioDTE().actualizarDocumentos(docs, edte);
                // Only the document grid is reloaded, and the envelope grid is left as it was.
                this.cargarDocumentos();
                new Mensaje(TipoMensaje.Informacion, docs.Rows.Count + " documento(s) asociado(s) al envío " + edte.CodEnvioDTE + ".", this);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se pudieron asociar los documentos: " + ex.Message, ex, this);
            }
        }

        private void button_cerrar_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
