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
        private readonly string carpeta = Path.Combine(Path.GetTempPath(), "dte_" + Guid.NewGuid().ToString("N"));
        private string rut, nombre, codEmpresa;

        public DteTests()
        {
            Directory.CreateDirectory(carpeta);
            Dialogos.Cerrar();
            BaseDatos.CrearUsuario("prueba_dte", "Clave.123", 1);
            BaseDatos.Conectar("prueba_dte", "Clave.123");
            int numero = 50000000 + new Random().Next(40000000);
            rut = numero + "-" + BaseDatos.Dv(numero);
            nombre = "Ñandú " + numero;
            codEmpresa = BaseDatos.Empresa(numero, nombre);
        }

        public void Dispose()
        {
            new BD_Util().Desconectar();
            Directory.Delete(carpeta, true);
        }

        private string CrearCaf(int desde, int hasta)
        {
            string caf = Path.Combine(carpeta, "caf.xml");
            new WebClient().DownloadFile("http://127.0.0.1:8088/caf?rut=" + rut + "&tipo=33&desde=" + desde + "&hasta=" + hasta, caf);
            return caf;
        }

        /// <summary>Factura electrónica con una línea afecta (2 x 5.000) y una exenta (3.000).</summary>
        private EnvioDTE Factura(int folio, int total = 14900)
        {
            Obj_Factura f = new Obj_Factura();
            f.TipoDT = 33;
            f.NumeroFactura = folio;
            f.Fecha = DateTime.Today;
            f.FechaImpresion = DateTime.Now;
            f.FormaPago = Tipos.FormaPago.Contado;
            f.Neto = 10000;
            f.Iva = 1900;
            f.TotalExento = 3000;
            f.Total = total;
            DataTable detalle = new DataTable();
            foreach (string c in new[] { "Descripción", "Cantidad", "Precio Neto", "Exento", "Unidad Referencia", "Cantidad Referencia", "Precio Referencia" })
                detalle.Columns.Add(c);
            detalle.Rows.Add("Harina", "2", "5000", "False", "", "", "");
            detalle.Rows.Add("Libro", "1", "3000", "True", "", "", "");
            f.DetalleFactura = detalle;
            Obj_Cliente cl = new Obj_Cliente();
            cl.Rut = "12345678";
            cl.Dv = "5";
            cl.RazonSocial = "Cliente de Prueba";
            cl.Giro = "Comercio";
            cl.DireccionFacturacion = "Calle 1";
            cl.ComunaFacturacion = "Santiago";
            cl.CiudadFacturacion = "Santiago";
            DataTable empresa = new BD_Empresa().getDirecciones(codEmpresa, "Código Empresa", true, "");
            return new GH_Factura().getEnvioDTE(f, cl, empresa, null);
        }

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
            string pfx = BaseDatos.CrearPfx(carpeta);
            using (G_Certificado g = new G_Certificado())
            {
                g.Show();
                Dialogos.Control<TextBox>(g, "textBox_archivo").Text = pfx;
                Dialogos.Control<TextBox>(g, "textBox_contrasena").Text = BaseDatos.Clave;
                Dialogos.Control<TextBox>(g, "textBox_confirmacion").Text = BaseDatos.Clave;
                Dialogos.Control<TextBox>(g, "textBox_nombreDescriptivo").Text = nombre;
                Dialogos.Control<Button>(g, "button_leer").PerformClick();
                Assert.Equal("11111111-1", Dialogos.Control<TextBox>(g, "textBox_rut").Text);
                Dialogos.Control<Button>(g, "button_guardar").PerformClick();
                Assert.Contains(Dialogos.Control<DataGridView>(g, "dataGridView_certificados").Rows.Cast<DataGridViewRow>(),
                    r => r.Cells["Nombre Descriptivo"].Value.ToString() == nombre);
            }
            DataTable dt = new BD_Certificado().getCertificados(nombre, "Nombre Descriptivo", true, "");
            Assert.NotEqual(BaseDatos.Clave, dt.Rows[0]["Contraseña Certificado"].ToString());
            Obj_Certificado ce = new Obj_Certificado();
            ce.CodCertificado = dt.Rows[0]["Código Certificado"].ToString();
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
                Dialogos.Control<TextBox>(g, "textBox_confirmacion").Text = BaseDatos.Clave + "x";
                Dialogos.Control<Button>(g, "button_leer").PerformClick();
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
                Dialogos.Control<Button>(g, "button_leer").PerformClick();
                Assert.Equal(nombre, Dialogos.Control<ComboBox>(g, "comboBox_empresa").Text);
                Dialogos.Control<Button>(g, "button_guardar").PerformClick();
                Assert.Contains(Dialogos.Control<DataGridView>(g, "dataGridView_autorizaciones").Rows.Cast<DataGridViewRow>(),
                    r => r.Cells["Empresa"].Value.ToString() == nombre);
            }
            DataRow a = new BD_Autorizacion().getAutorizaciones(nombre, "Empresa", true, "").Rows[0];
            Assert.Equal(new object[] { "33", "101", "200" }, new object[] { a["Tipo DT"].ToString(), a["Folio Desde"].ToString(), a["Folio Hasta"].ToString() });
            new dte.Autorizacion().setAutorizacion(a["XML"].ToString());
        }

        [Fact]
        public void Sobre_de_factura_con_linea_exenta_esta_firmado_y_timbrado_con_sus_totales()
        {
            BaseDatos.PrepararEmisor(nombre, codEmpresa, 33);
            EnvioDTE envio = Factura(7);

            EnvioDTE leido = new EnvioDTE().leerEnvioDTEXML(envio.EnvioDTEFirmado.OuterXml, true);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(leido.DTEincluidos.Single().DTETimbradoFirmado);
            XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("s", "http://www.sii.cl/SiiDte");
            Func<string, string> v = ruta => doc.SelectSingleNode("//s:" + ruta, ns).InnerText;
            Assert.Equal(new[] { "7", "10000", "3000", "1900", "14900", "19" },
                new[] { v("IdDoc/s:Folio"), v("Totales/s:MntNeto"), v("Totales/s:MntExe"), v("Totales/s:IVA"), v("Totales/s:MntTotal"), v("Totales/s:TasaIVA") });
            Assert.Equal("1", doc.SelectSingleNode("//s:Detalle[s:NmbItem='Libro']/s:IndExe", ns).InnerText);
            Assert.Equal(new[] { "7", "14900" }, new[] { v("TED/s:DD/s:F"), v("TED/s:DD/s:MNT") });

            // Timbre: FRMT es la firma del DD con la clave del CAF, cuya pública viene en el mismo DD.
            RSA caf = RSA.Create();
            caf.ImportParameters(new RSAParameters { Modulus = Convert.FromBase64String(v("RSAPK/s:M")), Exponent = Convert.FromBase64String(v("RSAPK/s:E")) });
            byte[] dd = Encoding.GetEncoding(28591).GetBytes(Aplanar((XmlElement)doc.SelectSingleNode("//s:TED/s:DD", ns)));
            Assert.True(caf.VerifyData(dd, Convert.FromBase64String(v("TED/s:FRMT")), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
        }

        [Fact]
        public void Folio_fuera_del_rango_del_CAF_es_rechazado()
        {
            BaseDatos.PrepararEmisor(nombre, codEmpresa, 33);
            Exception ex = Assert.Throws<Exception>(() => Factura(51));
            Assert.StartsWith("No se encuentra la autorización del SII", ex.Message);
        }

        /// <summary>Como GH_Factura.ImprimiryEnviarFacturaElectronica: guarda el envío y sube el sobre tal como quedó en la base.</summary>
        private Obj_EnvioDTE Subir(EnvioDTE envio, string token, XmlDocument doc)
        {
            Obj_EnvioDTE edte = new Obj_EnvioDTE();
            edte.EnvioDTEXML = envio.EnvioDTEFirmado.OuterXml;
            edte.RutEmisor = envio.Caratula.RutEmisor;
            edte.RazonSocialEmisor = "Comercial " + nombre + " Ltda.";
            edte.RutEnvia = envio.Caratula.RutEnvia;
            edte.RutReceptor = envio.Caratula.RutReceptor;
            edte.Vigente = true;
            edte.CodEnvioDTE = new BD_EnvioDTE().setEnvioDTE(edte, "Guardar");
            doc.PreserveWhitespace = true;
            doc.LoadXml(Guardado(edte)["EnvioDTE"].ToString());
            edte.RespuestaXML = Helper.EnviarDocumento(doc, token, "www.empresa.example", Tipos.TipoDocumentoEnvioSII.EnvioDTE)[0];
            new BD_EnvioDTE().setEnvioDTE(edte, "Recepcion");
            return edte;
        }

        private static DataRow Guardado(Obj_EnvioDTE edte)
        {
            return new BD_EnvioDTE().getEnvioDTE(edte.CodEnvioDTE.ToString(), "Código EnvioDTE", true, "", "", true, null).Rows[0];
        }

        [Fact]
        public void Sobre_guardado_se_sube_al_SII_y_uno_alterado_es_rechazado()
        {
            string token = new BD_EnvioDTE().getToken(BaseDatos.PrepararEmisor(nombre, codEmpresa, 33));
            XmlDocument doc = new XmlDocument();
            Obj_EnvioDTE edte = Subir(Factura(8), token, doc);
            DataRow guardado = Guardado(edte);
            Assert.Equal("0", guardado["Status"].ToString());
            Assert.Matches("^[0-9]+$", guardado["Track ID"].ToString());
            Assert.Equal(edte.TrackID, guardado["Track ID"]);

            doc.LoadXml(doc.OuterXml.Replace("<MntTotal>14900</MntTotal>", "<MntTotal>1490</MntTotal>"));
            Obj_EnvioDTE alterado = new Obj_EnvioDTE();
            alterado.RespuestaXML = Helper.EnviarDocumento(doc, token, "www.empresa.example", Tipos.TipoDocumentoEnvioSII.EnvioDTE)[0];
            Assert.Equal("8", alterado.Status);
            Assert.Equal(DBNull.Value, alterado.TrackID);
            Assert.NotEmpty(alterado.Errores);
        }

        /// <summary>Como lo hace el programa tras cada ingreso: revisa el correo del sistema hasta encontrar el resultado del SII.</summary>
        private static DataRow Resultado(Obj_EnvioDTE edte)
        {
            DataRow guardado = null;
            for (int i = 0; i < 30 && (guardado == null || guardado["Factor Aceptación"] == DBNull.Value); i++)
            {
                System.Threading.Thread.Sleep(500);
                new BD_EnvioDTE().ComprobarResultadosEnvioDTE().Wait();
                guardado = Guardado(edte);
            }
            return guardado;
        }

        /// <summary>Correos recibidos hoy en el buzón de una cuenta, leídos con el cliente de correo del programa.</summary>
        private static List<EmailMensaje> Correos(string cuenta)
        {
            EmailConfig cfg = new EmailConfig { UsuarioMail = cuenta, ServidorSaliente = "smtp.gmail.com", PuertoSaliente = 587,
                ServidorEntrante = "imap.gmail.com", PuertoEntrante = 993, SSLentrante = true, ClientID = "pruebas", ClientSecret = "pruebas" };
            Email email = new Email(cfg, S_ConexionBD.getConexion2());
            email.ValidarConexionOAuth().Wait();
            return email.GetEmails("Inbox", null, null, null, false, DateTime.Today).Result;
        }

        [Fact]
        public void Resultado_aceptado_del_SII_se_lee_del_correo_y_se_guarda()
        {
            string token = new BD_EnvioDTE().getToken(BaseDatos.PrepararEmisor(nombre, codEmpresa, 33));
            DataRow guardado = Resultado(Subir(Factura(10), token, new XmlDocument()));
            Assert.Equal(1m, guardado["Factor Aceptación"]);
            Assert.NotEqual(DBNull.Value, guardado["Fecha Resultado"]);
            Assert.Contains("<ACEPTA>1</ACEPTA>", guardado["Resultado XML"].ToString());
        }

        [Fact]
        public void Resultado_con_reparo_del_SII_avisa_al_jefe_de_ventas()
        {
            // El total no cuadra con neto + exento + IVA: el SII lo acepta con reparos.
            string token = new BD_EnvioDTE().getToken(BaseDatos.PrepararEmisor(nombre, codEmpresa, 33));
            Obj_EnvioDTE edte = Subir(Factura(9, 14901), token, new XmlDocument());
            DataRow guardado = Resultado(edte);
            Assert.Equal(0m, guardado["Factor Aceptación"]);
            Assert.Contains("Reparo", guardado["Resultado"].ToString());
            Assert.Contains("<REPARO>1</REPARO>", guardado["Resultado XML"].ToString());
            Assert.Contains(Correos(Obj_Parametros.CorreoJefeVentas), m => m.Asunto.Contains("Envio DTE " + edte.CodEnvioDTE + " tiene rechazo o reparo"));
        }

        [Fact]
        public void Cliente_recibe_el_sobre_y_los_PDF_del_envio()
        {
            BaseDatos.PrepararEmisor(nombre, codEmpresa, 33);
            EnvioDTE envio = Factura(11);
            Obj_EnvioDTE edte = new Obj_EnvioDTE();
            edte.EnvioDTEXML = envio.EnvioDTEFirmado.OuterXml;
            edte.RutEmisor = envio.Caratula.RutEmisor;
            edte.RutEnvia = envio.Caratula.RutEnvia;
            edte.RutReceptor = envio.Caratula.RutReceptor;
            edte.Vigente = true;
            edte.CodEnvioDTE = new BD_EnvioDTE().setEnvioDTE(edte, "Guardar");
            edte.EmailCliente = "intercambio." + codEmpresa + "@cliente.example";
            Obj_Archivo pdf = new Obj_Archivo(carpeta, "DTE_F11T33", "pdf");
            pdf.DatosArchivo = new byte[] { 37, 80, 68, 70, 1, 2, 3 };
            edte.ArchivosPDF = new List<Obj_Archivo> { pdf };

            new BD_EnvioDTE().notificarCliente(edte, false).Wait();

            EmailMensaje m = Correos(edte.EmailCliente.ToString()).Single(c => c.Asunto.Contains("(Cod " + edte.CodEnvioDTE + ")"));
            Assert.Equal(new[] { "Envio_DTE_" + edte.CodEnvioDTE + ".xml", "DTE_F11T33.pdf" }, m.Adjuntos.Select(a => a.NombreArchivo));
            Assert.Contains("<Folio>11</Folio>", Encoding.GetEncoding(28591).GetString(m.Adjuntos[0].Adjunto));
            Assert.Equal(pdf.DatosArchivo, m.Adjuntos[1].Adjunto);
        }
    }
}
