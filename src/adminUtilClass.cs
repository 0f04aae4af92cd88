/*
 * Exercises the electronic-document components against a local Ventas database: previewing invoice
 * 45, resending stored envio 5, and building, signing, saving and re-reading a sample invoice
 * envelope. The constructor can log in as admin with the password from the ContrasenaAdmin app
 * setting. The print and send routines rely on that login, while testsii logs in itself. Rows are
 * picked by fixed codes such as invoice 45, certificate 12 and authorization 7, so each routine
 * needs those rows to exist.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Xml;
using Util;
using dte;

namespace Ventas
{
    public class adminUtilClass
    {
        /// <summary>
        /// With conectar false no login happens, so later database calls depend on a connection
        /// configured elsewhere.
        /// </summary>
        public adminUtilClass(bool conectar)
        {
            if (conectar)
            {
                Obj_Conectar con = new Obj_Conectar();
                con.Nombre_Usuario = "admin";
                con.Contrasena = System.Configuration.ConfigurationManager.AppSettings["ContrasenaAdmin"];
                con.Servidor = "localhost";
                con.Base_Datos = "Ventas";
                new BD_Conectar().Conectar(con);
            }
        }

        /// <summary>
        /// Loads print data for invoice 45 and the addresses for company 1, then opens a preview
        /// owned by win. Every exception is swallowed, so a missing row or a failed query just
        /// shows nothing.
        /// </summary>
        public void imprimir(IWin32Window win)
        {
            try
            {
                P_DocumentoElectronico imp = new P_DocumentoElectronico();

                Obj_Factura of = new Obj_Factura();
                of.CodFactura = 45;
                var dtmain = new GH_Factura().getDatosImprime(of, imp);
                var dtdirs = new BD_Empresa().getDirecciones("1", "Código Empresa", true, "");
                imp.Preliminar(dtmain, dtdirs, null, win);
            }
            catch { }


        }

        /// <summary>
        /// Loads the same data as the window overload but never calls Preliminar, so nothing is
        /// displayed. Errors are swallowed here too.
        /// </summary>
        public void imprimir()
        {
            try
            {
                P_DocumentoElectronico imp = new P_DocumentoElectronico();

                Obj_Factura of = new Obj_Factura();
                of.CodFactura = 45;
                var dtmain = new GH_Factura().getDatosImprime(of, imp);
                var dtdirs = new BD_Empresa().getDirecciones("1", "Código Empresa", true, "");

            }
            catch { }
        }

        /// <summary>
        /// Resends stored envio 5, signed with certificate 12, and saves the response. Failures
        /// before the retry loop, such as no valid certificate row or no envio row, are not caught
        /// here and reach the caller.
        /// </summary>
        public void enviar()
        {

            dte.DTE documento = new dte.DTE();
            // The extra clause keeps only certificates valid at the current date, and Rows[0]
            // throws if none qualifies. The stored password is decrypted with S_Cifrado before the
            // certificate is opened.
            var dt1 = new BD_Certificado().getCertificados("12", "Código Certificado", true, " and getdate() between [Válido Desde] and [Válido Hasta]");
            documento.Certificado = new BD_Certificado().getCertificado((byte[])dt1.Rows[0]["Certificado"], new Util.S_Cifrado().Desencriptar(dt1.Rows[0]["Contraseña Certificado"].ToString()));

            Obj_EnvioDTE e = new Obj_EnvioDTE();
            var intentarNuevamente = DialogResult.Yes;
            XmlDocument xml = new XmlDocument();
            // Keeping whitespace loads the stored text exactly, including any signed content.
            xml.PreserveWhitespace = true;

            e.EnvioDTEXML = new BD_EnvioDTE().getEnvioDTE("5", "Código EnvioDTE", true, "", "",false,null).Rows[0]["EnvioDTE"].ToString();
            xml.LoadXml(Helper.ConvertirISO88591(e.EnvioDTEXML.ToString()));
            // The loop repeats while the user answers Yes after an error. Each pass fetches a
            // fresh token with the certificate, uploads, stores lista[0] as the response, then
            // sets No to stop.
            while (intentarNuevamente == DialogResult.Yes)
            {
                try
                {

                    String token = new BD_EnvioDTE().getToken(documento.Certificado);
                    List<string> lista;

                    lista = Helper.EnviarDocumento(xml, token, "www.empresa-demo.example", dte.Tipos.TipoDocumentoEnvioSII.EnvioDTE);


                    e.RespuestaXML = lista[0];

                    new BD_EnvioDTE().setEnvioDTE(e, "Respuesta");
                    intentarNuevamente = DialogResult.No;
                }
                catch
                {
                    // A failure in getting the token, uploading or saving asks the user what to
                    // do. Answering No ends the loop with no response saved.
                    intentarNuevamente = new S_Excepcion().Pregunta("Ocurrió un error al intentar subir el DTE al SII,\n¿Desea intentarlo nuevamente?", "¿Intentarlo de nuevo?");
                }
            }
        }

        /// <summary>
        /// Logs in as admin, loads a folio authorization XML file into an Autorizacion and writes
        /// that XML to authorization 7. It then builds and signs one sample invoice, wraps it in an
        /// EnvioDTE envelope, saves the envelope and reads it back. Any exception is only printed
        /// to the console.
        /// </summary>
        public void testsii()
        {
            try
            {
                Obj_Conectar o = new Obj_Conectar();
                o.Nombre_Usuario = "admin";
                o.Contrasena = System.Configuration.ConfigurationManager.AppSettings["ContrasenaAdmin"];
                o.Servidor = "localhost";
                o.Base_Datos = "Ventas";
                new BD_Conectar().Conectar(o);

                var dt = new BD_Certificado().getCertificados("12", "Código Certificado", true, "");
                System.Security.Cryptography.X509Certificates.X509Certificate2 cert = new System.Security.Cryptography.X509Certificates.X509Certificate2((byte[])dt.Rows[0]["Certificado"], new Util.S_Cifrado().Desencriptar(dt.Rows[0]["Contraseña Certificado"].ToString()));

                XmlDocument xml = new XmlDocument();
                // Whitespace is dropped on load, so the XML written to authorization 7 is the
                // compacted form.
                xml.PreserveWhitespace = false;
                xml.Load(@"D:\\Trabajo\\Informatica\\Proyecto Facturacion Electronica\\Datos\\AUTORIZACION_FoliosSII9654922033120146271452.xml");
                var aut = new Autorizacion();
                aut.setAutorizacion(xml.OuterXml);

                var ao = new Obj_Autorizacion();
                ao.CodAutorizacion = 7;
                ao.XML = xml.OuterXml;


                #region CONEXION
                System.Data.SqlClient.SqlConnection con = S_ConexionBD.getConexion();
                // Errors from the update are swallowed, so the routine goes on even if
                // authorization 7 was not changed.
                try
                {
                    con.Open();

                    SqlCommand com = new System.Data.SqlClient.SqlCommand("update autorizacion set XML=@x where cod_autorizacion=@c", con);
                    com.Parameters.Add("@x", System.Data.SqlDbType.VarChar).Value = ao.XML;
                    com.Parameters.Add("@c", System.Data.SqlDbType.Decimal).Value = ao.CodAutorizacion;
                    com.ExecuteNonQuery();
                }
                catch { } 
                finally
                {
                    con.Close();
                }
                #endregion


                // The header uses fixed sample amounts that agree with each other: 426226 net plus
                // 76720 IVA gives 502946 total. The IVA is 18% of net with the fraction dropped:
                // 426226 × 0.18 = 76720.68.
                DTE_EncabezadoDocumento docE = new DTE_EncabezadoDocumento(true);
                docE.DTEid = "F27T33";

                docE.TipoDTE = Tipos.TipoDT.FacturaElectronica;
                docE.Folio = 27;
                docE.Fecha = "2003-09-08";
                docE.RutEmisor = "97975000-5";
                docE.RazonSocialEmisor = "RUT DE PRUEBA";
                docE.GiroEmisor = "Insumos de Computacion";
                docE.CodigoActividadEconomica = "31341";
                docE.CodigoSucursalSII = "1234";
                docE.DireccionEmisor = "Teatinos 120, Piso 4";
                docE.ComunaEmisor = "Santiago";
                docE.CiudadEmisor = "Santiago";
                docE.RutReceptor = "22222222-2";
                docE.RazonSocialReceptor = "RECEPTOR DE PRUEBA LTDA";
                docE.GiroReceptor = "COMPUTACION";
                docE.DireccionReceptor = "SAN DIEGO 2222";
                docE.ComunaReceptor = "LA FLORIDA";
                docE.CiudadReceptor = "SANTIAGO";
                docE.MontoNeto = "426226";
                docE.IVA = "76720";
                docE.TasaIVA = "18";
                docE.MontoTotal = "502946";
                docE.TimeStamp = "2003-09-08 12:28:31";


                List<DTE_DetalleDocumento> doct = new List<DTE_DetalleDocumento>();
                // MontoItem equals quantity times unit price: 139 × 1807 = 251173.
                DTE_DetalleDocumento d = new DTE_DetalleDocumento(true);
                d.NombreItem = "Cajon AFECTO";
                d.NumeroLineaDetalle = "1";
                d.PrecioUnitarioItem = "1807";
                d.MontoItem = "251173";
                d.CantidadItem = "139";
                doct.Add(d);

                List<DTE_ReferenciaDocumento> refe = new List<DTE_ReferenciaDocumento>();


                DTE dte2 = new DTE();
                // The call receives the header, the details, null, the empty reference list, the
                // loaded authorization and the certificate. TimbreTED is read from dte2 only after
                // the call.
                XmlDocument XMLDoc = dte2.crearDTEXML(docE, doct, null, refe, aut, cert);
                string timbre = dte2.TimbreTED;
                string dteIndentado = Helper.IndentarXML(XMLDoc, false);


                EnvioDTE_Caratula caratulaE = new EnvioDTE_Caratula();
                caratulaE.RutEmisor = docE.RutEmisor.ToString();
                caratulaE.RutReceptor = "60803000-K";
                caratulaE.RutEnvia = "11111111-1";
                caratulaE.NumeroResolucion = "0";
                caratulaE.FechaResolucion = DateTime.Parse("16-06-2014"); 

                List<DTE> DTEincluidos = new List<DTE>();
                DTEincluidos.Add(dte2);
                EnvioDTE envelope = new EnvioDTE();
                envelope.IDEnvioDTE = "SetDoc";
                envelope.Certificado = cert;
                envelope.Caratula = caratulaE;
                envelope.DTEincluidos = DTEincluidos;

                // The envelope passes itself in, so its XML is built from the certificate, the
                // carátula and the single included DTE assigned above.
                XmlDocument xmlEnvio = envelope.crearEnvioDTEXML(envelope);
                string envioIndentado = Helper.IndentarXML(xmlEnvio, false);

                Obj_EnvioDTE e = new Obj_EnvioDTE();
                e.EnvioDTEXML = xmlEnvio.OuterXml;
                e.RutEmisor = caratulaE.RutEmisor;
                e.RutEnvia = caratulaE.RutEnvia;
                e.RutReceptor = caratulaE.RutReceptor;
                e.Vigente = true;
                // This 11 is replaced by the code setEnvioDTE returns for "Guardar", and that
                // returned code is used to read the envelope back.
                e.CodEnvioDTE = 11;

                e.CodEnvioDTE = new BD_EnvioDTE().setEnvioDTE(e, "Guardar");
                XmlDocument x = new XmlDocument();
                // Reading the stored envelope by its new code and reparsing it shows that the
                // saved text is well-formed XML. The results stay in local variables only.
                e.EnvioDTEXML = new BD_EnvioDTE().getEnvioDTE(e.CodEnvioDTE.ToString(), "Código EnvioDTE", true, "", "", true,null).Rows[0]["EnvioDTE"].ToString();
                x.LoadXml(e.EnvioDTEXML.ToString());

                string envioLeido = x.OuterXml; 
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
