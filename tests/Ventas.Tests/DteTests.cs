/*
 * Drives the electronic-document flow against the database and the local SII service. It loads a
 * certificate and a CAF through their forms, builds a signed and stamped invoice envelope, uploads
 * it, reads the SII result and mails the client. Each test gets its own company with a random RUT
 * and its own temporary folder, both made in the constructor, and Dispose disconnects and deletes
 * the folder. Subir saves an envelope and uploads the XML exactly as it was stored, so the tests
 * can compare what the database and the service hold.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using dte;
using Util;
using Ventas;
using Xunit;

namespace Ventas.Tests
{
    /// <summary>
    /// Documentos electrónicos: certificados, autorizaciones de folios (CAF), el sobre firmado de una
    /// factura y su subida al SII (el stand-in en 127.0.0.1:8088). Cada prueba crea su propia empresa.
    /// </summary>
    public class DteTests : IDisposable
    {
        /// <summary>
        /// One folder per test instance, named with a GUID, holds the generated PFX and CAF files.
        /// Dispose removes it together with its contents.
        /// </summary>
        private readonly string carpeta = Path.Combine(Path.GetTempPath(), "dte_" + Guid.NewGuid().ToString("N"));
        private string rut, nombre, codEmpresa;

        public DteTests()
        {
            Directory.CreateDirectory(carpeta);
            BaseDatos.Entrar("prueba_dte", 1);
            // Next(40000000) yields 0 to 39999999, so the RUT body lies between 50000000 and
            // 89999999; e.g. 50000000 + 1234567 = 51234567, followed by its check digit from Dv.
            int numero = 50000000 + new Random().Next(40000000);
            rut = numero + "-" + BaseDatos.Dv(numero);
            nombre = "Ñandú " + numero;
            // The envelope helpers take the company code kept in codEmpresa, while nombre is the
            // text the forms and grids show.
            codEmpresa = BaseDatos.Empresa(numero, nombre);
        }

        public void Dispose()
        {
            new BD_Util().Desconectar();
            Directory.Delete(carpeta, true);
        }

        private string CrearCaf(int desde, int hasta)
        {
            // Each call writes the same caf.xml and replaces the previous file. It asks for a type
            // 33 CAF for this company's RUT covering folios desde to hasta.
            string caf = Path.Combine(carpeta, "caf.xml");
            new WebClient().DownloadFile("http://127.0.0.1:8088/caf?rut=" + rut + "&tipo=33&desde=" + desde + "&hasta=" + hasta, caf);
            return caf;
        }

        /// <summary>
        /// Rebuilds an element as text with no namespace declarations and no added whitespace. It
        /// recurses into child elements and escapes text nodes with SecurityElement.Escape, but
        /// writes attribute values as they are. The timbre test checks FRMT against the bytes of
        /// this form of the DD.
        /// </summary>
        private static string Aplanar(XmlElement e)
        {
            StringBuilder sb = new StringBuilder("<" + e.LocalName);
            foreach (XmlAttribute a in e.Attributes)
                if (a.Name != "xmlns" && a.Prefix != "xmlns")
                    sb.Append(" " + a.LocalName + "=\"" + a.Value + "\"");
            sb.Append(">");
            foreach (XmlNode h in e.ChildNodes)
                sb.Append(h is XmlElement ? Aplanar((XmlElement)h) : SecurityElement.Escape(h.Value));
            return sb.Append("</" + e.LocalName + ">").ToString();
        }

        [Fact]
        public void Certificado_guardado_en_G_Certificado_se_lee_de_la_base_y_firma()
        {
            // CrearPfx writes a certificate file into carpeta protected by BaseDatos.Clave. The
            // password is typed twice so that the confirmation matches.
            string pfx = BaseDatos.CrearPfx(carpeta);
            using (G_Certificado g = new G_Certificado())
            {
                g.Show();
                Dialogos.Control<TextBox>(g, "textBox_archivo").Text = pfx;
                Dialogos.Control<TextBox>(g, "textBox_contrasena").Text = BaseDatos.Clave;
                Dialogos.Control<TextBox>(g, "textBox_confirmacion").Text = BaseDatos.Clave;
                Dialogos.Control<TextBox>(g, "textBox_nombreDescriptivo").Text = nombre;
                Ventanas.Clic(g, "button_leer");
                // button_leer reads the file and fills the RUT field with the RUT of the
                // certificate that CrearPfx made.
                Assert.Equal("11111111-1", Dialogos.Control<TextBox>(g, "textBox_rut").Text);
                Ventanas.Clic(g, "button_guardar");
                Assert.Contains(Dialogos.Control<DataGridView>(g, "dataGridView_certificados").Rows.Cast<DataGridViewRow>(),
                    r => r.Cells["Nombre Descriptivo"].Value.ToString() == nombre);
            }
            DataTable dt = new BD_Certificado().getCertificados(nombre, "Nombre Descriptivo", true, "");
            // The stored password must differ from the one that was typed, so the database does
            // not hold it as entered.
            Assert.NotEqual(BaseDatos.Clave, dt.Rows[0]["Contraseña Certificado"].ToString());
            Obj_Certificado ce = new Obj_Certificado();
            ce.CodCertificado = dt.Rows[0]["Código Certificado"].ToString();
            // The certificate is read back from the database rather than from the file, so the
            // token request below exercises the stored copy.
            X509Certificate2 x509 = new BD_Certificado().getCertificado(ce);

            // El SII (stand-in) entrega el token sólo si la semilla viene firmada por este certificado.
            Assert.NotEmpty(new BD_EnvioDTE().getToken(x509));
        }

        [Fact]
        public void Certificado_con_confirmacion_distinta_no_se_lee()
        {
            using (G_Certificado g = new G_Certificado())
            {
                g.Show();
                Dialogos.Control<TextBox>(g, "textBox_archivo").Text = BaseDatos.CrearPfx(carpeta);
                Dialogos.Control<TextBox>(g, "textBox_contrasena").Text = BaseDatos.Clave;
                // One extra character in the confirmation must stop the read. guardar stays
                // disabled and exactly one message box, titled Error, is shown.
                Dialogos.Control<TextBox>(g, "textBox_confirmacion").Text = BaseDatos.Clave + "x";
                Ventanas.Clic(g, "button_leer");
                Assert.False(Dialogos.Control<Button>(g, "button_guardar").Enabled);
                Assert.Equal(new[] { "Error" }, Dialogos.Titulos);
            }
        }

        [Fact]
        public void CAF_cargado_en_G_Autorizacion_queda_guardado_para_la_empresa()
        {
            using (G_Autorizacion g = new G_Autorizacion())
            {
                g.Show();
                Dialogos.Control<TextBox>(g, "textBox_archivo").Text = CrearCaf(101, 200);
                Ventanas.Clic(g, "button_leer");
                // The form picks the company from the RUT inside the CAF, so the combo shows this
                // test's company name.
                Assert.Equal(nombre, Dialogos.Control<ComboBox>(g, "comboBox_empresa").Text);
                Ventanas.Clic(g, "button_guardar");
                Assert.Contains(Dialogos.Control<DataGridView>(g, "dataGridView_autorizaciones").Rows.Cast<DataGridViewRow>(),
                    r => r.Cells["Empresa"].Value.ToString() == nombre);
            }
            DataRow a = new BD_Autorizacion().getAutorizaciones(nombre, "Empresa", true, "").Rows[0];
            // The saved row must repeat the type and the folio range 101 to 200 that the CAF was
            // requested with.
            Assert.Equal(new object[] { "33", "101", "200" }, new object[] { a["Tipo DT"].ToString(), a["Folio Desde"].ToString(), a["Folio Hasta"].ToString() });
            // Parsing the stored XML with dte.Autorizacion must not throw, which shows the column
            // holds the whole CAF document.
            new dte.Autorizacion().setAutorizacion(a["XML"].ToString());
        }

        [Fact]
        public void Sobre_de_factura_con_linea_exenta_esta_firmado_y_timbrado_con_sus_totales()
        {
            BaseDatos.PrepararEmisor(nombre, codEmpresa, 33);
            // Folio 7, exempt 3000, total 14900. At 19% IVA, net 10000 + IVA 1900 + exempt 3000 =
            // 14900, which are the totals asserted below.
            EnvioDTE envio = BaseDatos.SobreFactura(codEmpresa, 7, 3000, 14900);

            // The signed envelope is parsed back from its XML text, so the checks cover what was
            // serialized and not the object in memory.
            EnvioDTE leido = new EnvioDTE().leerEnvioDTEXML(envio.EnvioDTEFirmado.OuterXml, true);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(leido.DTEincluidos.Single().DTETimbradoFirmado);
            XmlNamespaceManager ns = BaseDatos.EspacioSii(doc);
            // v returns the text of the first match under the SII prefix s. Every path segment
            // after the first needs its own s: prefix.
            Func<string, string> v = ruta => doc.SelectSingleNode("//s:" + ruta, ns).InnerText;
            Assert.Equal(new[] { "7", "10000", "3000", "1900", "14900", "19" },
                new[] { v("IdDoc/s:Folio"), v("Totales/s:MntNeto"), v("Totales/s:MntExe"), v("Totales/s:IVA"), v("Totales/s:MntTotal"), v("Totales/s:TasaIVA") });
            // The line named Libro must carry IndExe 1.
            Assert.Equal("1", doc.SelectSingleNode("//s:Detalle[s:NmbItem='Libro']/s:IndExe", ns).InnerText);
            // The stamp's DD block repeats the folio and the total.
            Assert.Equal(new[] { "7", "14900" }, new[] { v("TED/s:DD/s:F"), v("TED/s:DD/s:MNT") });

            // Timbre: FRMT es la firma del DD con la clave del CAF, cuya pública viene en el mismo DD.
            RSA caf = RSA.Create();
            // M and E in RSAPK are the base64 modulus and exponent of the CAF public key.
            caf.ImportParameters(new RSAParameters { Modulus = Convert.FromBase64String(v("RSAPK/s:M")), Exponent = Convert.FromBase64String(v("RSAPK/s:E")) });
            // The flattened DD is encoded with code page 28591 before verifying, so a change in
            // spacing, escaping or encoding fails the check.
            byte[] dd = Encoding.GetEncoding(28591).GetBytes(Aplanar((XmlElement)doc.SelectSingleNode("//s:TED/s:DD", ns)));
            Assert.True(caf.VerifyData(dd, Convert.FromBase64String(v("TED/s:FRMT")), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
        }

        [Fact]
        public void Folio_fuera_del_rango_del_CAF_es_rechazado()
        {
            BaseDatos.PrepararEmisor(nombre, codEmpresa, 33);
            // Folio 51 is one the CAF prepared by PrepararEmisor does not cover, going by the test
            // name. The lookup throws a plain Exception.
            Exception ex = Assert.Throws<Exception>(() => BaseDatos.SobreFactura(codEmpresa, 51, 3000, 14900));
            Assert.StartsWith("No se encuentra la autorización del SII", ex.Message);
        }

        /// <summary>Como GH_Factura.ImprimiryEnviarFacturaElectronica: guarda el envío y sube el sobre tal como quedó en la base.</summary>
        private Obj_EnvioDTE Subir(EnvioDTE envio, string token, XmlDocument doc)
        {
            // The envelope is saved first, and the upload then uses the XML read back from that
            // row instead of envio.
            Obj_EnvioDTE edte = BaseDatos.GuardarEnvio(envio, "Comercial " + nombre + " Ltda.", null);
            // PreserveWhitespace keeps the stored text exactly as it is, which the envelope's
            // signature depends on. The caller's doc is loaded in place so the caller can alter it
            // and send it again.
            doc.PreserveWhitespace = true;
            doc.LoadXml(BaseDatos.Envio(edte.CodEnvioDTE)["EnvioDTE"].ToString());
            // EnviarDocumento returns an array whose first item is the service's reply. The tests
            // then read Status, TrackID and Errores from the object.
            edte.RespuestaXML = Helper.EnviarDocumento(doc, token, "www.empresa.example", Tipos.TipoDocumentoEnvioSII.EnvioDTE)[0];
            // The reply is saved through setEnvioDTE under the label "Recepcion".
            new BD_EnvioDTE().setEnvioDTE(edte, "Recepcion");
            return edte;
        }

        [Fact]
        public void Sobre_guardado_se_sube_al_SII_y_uno_alterado_es_rechazado()
        {
            string token = new BD_EnvioDTE().getToken(BaseDatos.PrepararEmisor(nombre, codEmpresa, 33));
            XmlDocument doc = new XmlDocument();
            Obj_EnvioDTE edte = Subir(BaseDatos.SobreFactura(codEmpresa, 8, 3000, 14900), token, doc);
            DataRow guardado = BaseDatos.Envio(edte.CodEnvioDTE);
            // The stored reply must carry status 0 and a purely numeric Track ID equal to the
            // object's.
            Assert.Equal("0", guardado["Status"].ToString());
            Assert.Matches("^[0-9]+$", guardado["Track ID"].ToString());
            Assert.Equal(edte.TrackID, guardado["Track ID"]);

            // Cutting MntTotal after signing invalidates the signature. The altered copy is sent
            // but not saved, and must return status 8, no Track ID and at least one error.
            doc.LoadXml(doc.OuterXml.Replace("<MntTotal>14900</MntTotal>", "<MntTotal>1490</MntTotal>"));
            Obj_EnvioDTE alterado = new Obj_EnvioDTE();
            alterado.RespuestaXML = Helper.EnviarDocumento(doc, token, "www.empresa.example", Tipos.TipoDocumentoEnvioSII.EnvioDTE)[0];
            Assert.Equal("8", alterado.Status);
            Assert.Equal(DBNull.Value, alterado.TrackID);
            Assert.NotEmpty(alterado.Errores);
        }

        [Fact]
        public void Resultado_aceptado_del_SII_se_lee_del_correo_y_se_guarda()
        {
            string token = new BD_EnvioDTE().getToken(BaseDatos.PrepararEmisor(nombre, codEmpresa, 33));
            // Resultado reads the SII result for the saved envelope, which here must be an
            // acceptance with factor 1.
            DataRow guardado = BaseDatos.Resultado(Subir(BaseDatos.SobreFactura(codEmpresa, 10, 3000, 14900), token, new XmlDocument()).CodEnvioDTE);
            Assert.Equal(1m, guardado["Factor Aceptación"]);
            Assert.NotEqual(DBNull.Value, guardado["Fecha Resultado"]);
            Assert.Contains("<ACEPTA>1</ACEPTA>", guardado["Resultado XML"].ToString());
        }

        [Fact]
        public void Sobre_reenviado_en_G_EnvioDTE_vuelve_a_leer_el_resultado_del_SII()
        {
            string token = new BD_EnvioDTE().getToken(BaseDatos.PrepararEmisor(nombre, codEmpresa, 33));
            Obj_EnvioDTE edte = Subir(BaseDatos.SobreFactura(codEmpresa, 12, 3000, 14900), token, new XmlDocument());
            // The first Track ID is kept so the resend can be told apart by a new one.
            string primero = BaseDatos.Resultado(edte.CodEnvioDTE)["Track ID"].ToString();
            // Clears what Dialogos recorded and makes sure the watcher is running before the form
            // can open message boxes.
            Dialogos.Cerrar();
            using (G_EnvioDTE g = new G_EnvioDTE(null))
            {
                g.Show();
                // Selects this envelope's row among all the envelopes the grid lists.
                Ventanas.ElegirFila(Dialogos.Control<DataGridView>(g, "dataGridView_envios"), r => r.Cells["Código EnvioDTE"].Value.ToString() == edte.CodEnvioDTE.ToString());
                Ventanas.Clic(g, "button_reenviar");
            }
            DataRow reenviado = BaseDatos.Resultado(edte.CodEnvioDTE);
            Assert.NotEqual(primero, reenviado["Track ID"].ToString());
            Assert.Contains("<TRACKID>" + reenviado["Track ID"] + "</TRACKID>", reenviado["Resultado XML"].ToString());
        }

        [Fact]
        public void Resultado_con_reparo_del_SII_avisa_al_jefe_de_ventas()
        {
            // El total no cuadra con neto + exento + IVA: el SII lo acepta con reparos.
            string token = new BD_EnvioDTE().getToken(BaseDatos.PrepararEmisor(nombre, codEmpresa, 33));
            // Net 10000, exempt 3000 and IVA 1900 add up to 14900, one less than the declared
            // 14901.
            Obj_EnvioDTE edte = Subir(BaseDatos.SobreFactura(codEmpresa, 9, 3000, 14901), token, new XmlDocument());
            DataRow guardado = BaseDatos.Resultado(edte.CodEnvioDTE);
            Assert.Equal(0m, guardado["Factor Aceptación"]);
            Assert.Contains("Reparo", guardado["Resultado"].ToString());
            Assert.Contains("<REPARO>1</REPARO>", guardado["Resultado XML"].ToString());
            // The warning is sent to the address in Obj_Parametros.CorreoJefeVentas, with the
            // envelope code in its subject.
            Assert.Contains(BaseDatos.Correos(Obj_Parametros.CorreoJefeVentas), m => m.Asunto.Contains("Envio DTE " + edte.CodEnvioDTE + " tiene rechazo o reparo"));
        }

        [Fact]
        public void Cliente_recibe_el_sobre_y_los_PDF_del_envio()
        {
            BaseDatos.PrepararEmisor(nombre, codEmpresa, 33);
            // The client address contains codEmpresa, so the mailbox lookup below only finds this
            // test's mail.
            Obj_EnvioDTE edte = BaseDatos.GuardarEnvio(BaseDatos.SobreFactura(codEmpresa, 11, 3000, 14900), "Comercial " + nombre + " Ltda.",
                "intercambio." + codEmpresa + "@cliente.example");
            // The name matches folio 11 of type 33. The bytes are set in memory and must reach the
            // client unchanged.
            Obj_Archivo pdf = new Obj_Archivo(carpeta, "DTE_F11T33", "pdf");
            pdf.DatosArchivo = new byte[] { 37, 80, 68, 70, 1, 2, 3 };
            edte.ArchivosPDF = new List<Obj_Archivo> { pdf };

            // Wait blocks until the mail task ends, so the mailbox is read only after the mail was
            // sent.
            new BD_EnvioDTE().notificarCliente(edte, false).Wait();

            EmailMensaje m = BaseDatos.Correos(edte.EmailCliente.ToString()).Single(c => c.Asunto.Contains("(Cod " + edte.CodEnvioDTE + ")"));
            // The XML envelope, named after the envelope code, must come first and the PDF second.
            Assert.Equal(new[] { "Envio_DTE_" + edte.CodEnvioDTE + ".xml", "DTE_F11T33.pdf" }, m.Adjuntos.Select(a => a.NombreArchivo));
            Assert.Contains("<Folio>11</Folio>", Encoding.GetEncoding(28591).GetString(m.Adjuntos[0].Adjunto));
            Assert.Equal(pdf.DatosArchivo, m.Adjuntos[1].Adjunto);
        }

        /// <summary>Contexto cuyo trabajo pendiente nunca corre.</summary>
        private class ContextoDetenido : SynchronizationContext
        {
            /// <summary>
            /// Discards every posted callback, so any continuation that captured this context never
            /// runs.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
            }
        }

        [Fact]
        public void Enviar_email_al_cliente_en_G_EnvioDTE_le_manda_el_sobre()
        {
            BaseDatos.PrepararEmisor(nombre, codEmpresa, 33);
            // No client address is stored with the envelope; the test types one into textBox_email
            // instead.
            Obj_EnvioDTE edte = BaseDatos.GuardarEnvio(BaseDatos.SobreFactura(codEmpresa, 13, 3000, 14900), "Comercial " + nombre + " Ltda.", null);
            string cuenta = "cliente." + codEmpresa + "@cliente.example";
            Dialogos.Cerrar();
            using (G_EnvioDTE g = new G_EnvioDTE(null))
            {
                g.Show();
                Ventanas.ElegirFila(Dialogos.Control<DataGridView>(g, "dataGridView_envios"), r => r.Cells["Código EnvioDTE"].Value.ToString() == edte.CodEnvioDTE.ToString());
                Dialogos.Control<TextBox>(g, "textBox_email").Text = cuenta;
                // Como en el programa bajo Mono: lo que el hilo de las ventanas deja pendiente tras un await no vuelve a
                // correr, porque su contexto quedó en el hilo de la ventana de bienvenida, que ya terminó.
                SynchronizationContext previo = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(new ContextoDetenido());
                Ventanas.Clic(g, "button_notificar");
                // The context is replaced only around the click and then restored, so the rest of
                // the test runs with the thread's previous context.
                SynchronizationContext.SetSynchronizationContext(previo);
                // Waits up to 50 × 100 ms = 5 s for the watcher thread, which polls on its own, to
                // record the confirmation.
                for (int i = 0; i < 50 && !Dialogos.Mensajes.Any(); i++)
                    Thread.Sleep(100);
            }
            Assert.Equal(new[] { "Información: Se ha enviado un email al cliente con el EnvioDTE" }, Dialogos.Mensajes);
            // Fuera del hilo de la ventana, como lee el correo el programa.
            EmailMensaje m = Task.Run(() => BaseDatos.Correos(cuenta)).Result.Single();
            // With no PDFs set, the mail must carry exactly one attachment, the XML envelope.
            Assert.Equal("Envio_DTE_" + edte.CodEnvioDTE + ".xml", m.Adjuntos.Single().NombreArchivo);
            // El adjunto se lee como XML por sí solo, con sus letras acentuadas (la comuna del emisor es Ñuñoa).
            XmlDocument adjunto = new XmlDocument();
            adjunto.Load(new MemoryStream(m.Adjuntos.Single().Adjunto));
            Assert.Contains("Ñuñoa", adjunto.DocumentElement.InnerText);
        }
    }
}
