/*
 * Lists electronic invoices of two document types that carry a stored DTE, and cedes the selected
 * one. Selecting a row proposes the amount, last due date and next sequence number. Ceder builds
 * the carátula, cesión and ceded-DTE objects from the row, the issuing company and the form boxes.
 * It then creates the AEC with the company's certificate, saves it through BD_Cesion and sends it
 * with a token obtained from that same certificate. On success the selection handler runs again to
 * refresh the proposals.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Xml;
using Util;

namespace Ventas
{
    /// <summary>
    /// Cesión (factoring) de una factura electrónica: se elige la factura, se completan la carátula, el
    /// cedente con su persona autorizada, el cesionario y el deudor; el AEC (con el DTE firmado dentro) se
    /// firma con el certificado de la empresa, se guarda y se sube al registro de cesiones del SII.
    /// </summary>
    public partial class G_Cesiones : Form
    {
        public G_Cesiones()
        {
            InitializeComponent();
            buscar();
        }

        private void buscar()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // The extra clause keeps only electronic rows of type 33 or 34 that already have a
                // DTE, ordered by newest code first, because the ceded document is built from that
                // DTE.
                this.dataGridView_facturas.DataSource = new BD_Factura().getFactura(this.textBox_buscar.Text.Trim(), "Cualquiera", true,
                    " and [Electrónica]=1 and [Tipo Documento] in (33, 34) and [DTE] is not null", true, " order by [Código Factura] desc");
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al buscar las facturas electrónicas", ex, this);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void button_buscar_Click(object sender, EventArgs e)
        {
            buscar();
        }

        private void dataGridView_facturas_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // DTE and TED stay in the bound table but are hidden; Ceder still reads the DTE cell
            // from the row.
            this.dataGridView_facturas.Columns["DTE"].Visible = false;
            this.dataGridView_facturas.Columns["TED"].Visible = false;
        }

        /// <summary>Propone para la factura elegida el monto, el vencimiento y la siguiente secuencia de cesión.</summary>
        private void dataGridView_facturas_SelectionChanged(object sender, EventArgs e)
        {
            DataGridViewRow fila = this.dataGridView_facturas.CurrentRow;
            if (fila == null)
                return;
            try
            {
                this.textBox_montoCesion.Text = fila.Cells["Total"].Value.ToString();
                object vencimiento = fila.Cells["Fecha Vencimiento"].Value;
                // When Fecha Vencimiento is DBNull, the invoice date becomes the last due date.
                // The chosen cell must hold a DateTime, or the cast throws into the catch.
                this.dateTimePicker_ultimoVencimiento.Value = (DateTime)(vencimiento == DBNull.Value ? fila.Cells["Fecha Factura"].Value : vencimiento);
                // The proposed sequence is the number of cesiones already stored for this invoice
                // plus one, so with two stored it shows 3.
                this.textBox_secuencia.Text = (new BD_Cesion().getCesion(fila.Cells["Código Factura"].Value.ToString(), "Código Factura", "", false, "").Rows.Count + 1).ToString();
                // Clearing the sworn statement makes Ceder write a new one naming this invoice's
                // parties, since Ceder only generates the text when the box is blank.
                this.textBox_declaracionJurada.Clear();
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al leer la factura", ex, this);
            }
        }

        /// <summary>
        /// Trims the text and rejects zero, negatives, decimals, non-numeric text and values
        /// outside long. For example, " 7 " gives 7, while "0" or "1.5" throw with the field name
        /// in the message.
        /// </summary>
        private static long entero(string texto, string campo)
        {
            long n;
            if (!long.TryParse(texto.Trim(), out n) || n < 1)
                throw new Exception(campo + " debe ser un número entero mayor que cero.");
            return n;
        }

        private void button_ceder_Click(object sender, EventArgs e)
        {
            DataGridViewRow fila = this.dataGridView_facturas.CurrentRow;
            if (fila == null)
            {
                new Mensaje(TipoMensaje.Advertencia, "Seleccione una factura electrónica.", this);
                return;
            }
            try
            {
                this.Cursor = Cursors.WaitCursor;
                Obj_Empresa empresa = new Obj_Empresa();
                empresa.CodEmpresa = fila.Cells["Código Empresa"].Value.ToString();
                // Rows[0] throws when the company code is not found, ending in the catch below.
                // The row supplies the cedente's RUT, name and address, and the Sitio Web value
                // used when sending.
                DataRow em = new BD_Empresa().getEmpresas(empresa.CodEmpresa.ToString(), "Código Empresa", false, "").Rows[0];

                dte.AEC_Caratula car = new dte.AEC_Caratula();
                car.NombreContacto = this.textBox_nombreContacto.Text;
                car.TelefonoContacto = this.textBox_telefonoContacto.Text;
                car.EmailContacto = this.textBox_emailContacto.Text;

                dte.AEC_Cesion ces = new dte.AEC_Cesion();
                ces.SecuenciaCesion = (short)entero(this.textBox_secuencia.Text, "La secuencia de la cesión");
                ces.TipoDTE = fila.Cells["Tipo Documento"].Value;
                // The issuing company is both emisor and cedente, and the invoice's client is both
                // receptor and deudor.
                ces.RutEmisor = em["Rut Empresa"];
                ces.RutReceptor = fila.Cells["Rut Cliente"].Value;
                ces.Folio = fila.Cells["Número Factura"].Value;
                ces.FechaEmision = fila.Cells["Fecha Factura"].Value;
                ces.MontoTotal = fila.Cells["Total"].Value;
                ces.RutCedente = em["Rut Empresa"];
                ces.RazonSocialNombreCedente = em["Razón Social"];
                ces.DireccionCedente = em["Dirección Facturación"];
                ces.EmailCedente = this.textBox_emailCedente.Text;
                ces.PersonasAutorizadas.Add(new dte.AEC_PersonaAutorizada() { RutAutorizado = this.textBox_rutAutorizado.Text, NombreAutorizado = this.textBox_nombreAutorizado.Text });
                ces.RutCesionario = this.textBox_rutCesionario.Text;
                ces.NombreCesionario = this.textBox_nombreCesionario.Text;
                ces.DireccionCesionario = this.textBox_direccionCesionario.Text;
                ces.EmailCesionario = this.textBox_emailCesionario.Text;
                ces.MontoCesion = entero(this.textBox_montoCesion.Text, "El monto de la cesión");
                ces.UltimoVencimiento = this.dateTimePicker_ultimoVencimiento.Value.Date;
                ces.OtrasCondiciones = this.textBox_otrasCondiciones.Text;
                ces.NombreDeudor = fila.Cells["Razón Social Cliente"].Value;
                ces.RutDeudor = fila.Cells["Rut Cliente"].Value;
                ces.EmailDeudor = this.textBox_emailDeudor.Text;
                // Text typed by the user is kept as is. Only a blank box gets the generated
                // statement, built from the cedente, cesionario and deudor values set above, so
                // those assignments must come first.
                if (this.textBox_declaracionJurada.Text.Trim() == "")
                    this.textBox_declaracionJurada.Text = "Se declara bajo juramento que " + ces.RazonSocialNombreCedente + ", RUT " + ces.RutCedente +
                        " ha puesto a disposición del cesionario " + ces.NombreCesionario + ", RUT " + ces.RutCesionario +
                        ", el o los documentos donde constan los recibos de las mercaderías entregadas o servicios prestados, entregados por parte del deudor de la factura " +
                        ces.NombreDeudor + ", RUT " + ces.RutDeudor + ", de acuerdo a lo establecido en la Ley N° 19.983.";
                ces.DeclaracionJurada = this.textBox_declaracionJurada.Text;

                dte.AEC_DTECedido dteces = new dte.AEC_DTECedido();
                dteces.DTE = fila.Cells["DTE"].Value.ToString();

                X509Certificate2 certificado = new BD_Certificado().getCertificado(empresa);
                Obj_Factura f = new Obj_Factura();
                f.CodFactura = fila.Cells["Código Factura"].Value.ToString();
                // setCesion receives the invoice object carrying the built AEC together with the
                // three parts it was made from.
                f.AEC = dte.AEC.CrearAEC(car, ces, dteces, certificado);
                string codCesion = new BD_Cesion().setCesion(f, car, ces, dteces);

                // The cesión is stored before the upload. If sending throws, the cesión stays
                // saved and the selection handler is not rerun, so the old sequence stays
                // proposed. The second element of the returned list is shown to the user.
                List<string> envio = dte.Helper.EnviarDocumento((XmlDocument)f.AEC, new BD_EnvioDTE().getToken(certificado), em["Sitio Web"].ToString(),
                    dte.Tipos.TipoDocumentoEnvioSII.AEC);
                new Mensaje("Cesión " + codCesion + " guardada.\n" + envio[1], this);
                // Rerunning the selection handler recounts the stored cesiones for the proposed
                // sequence and clears the sworn statement.
                dataGridView_facturas_SelectionChanged(sender, e);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se puede ceder la factura.", ex, this);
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
