/*
 * Talks to the SII web services over HTTP. GetToken runs the seed-to-token handshake through
 * llamarSOAP. EnviarDocumento uploads a signed XML as multipart form data and sends the token as a
 * cookie. The server base URL comes from appSettings through servidor, chosen by the static
 * AmbienteSii property, which is shared across the process and must be set before any call. SOAP
 * answers are unwrapped from the operation's Return element and rejected unless ESTADO is 00;
 * upload answers are read for STATUS and TRACKID. Two XML helpers normalize text to ISO-8859-1 and
 * indent a document for reading.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;

namespace dte
{
    /// <summary>
    /// Cliente de los servicios del SII (semilla, token y envío de documentos) y utilidades XML. El
    /// servidor de cada ambiente se lee de appSettings: ServidorSII_Produccion y ServidorSII_Certificacion.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// SOAP 1.1 envelope namespace.
        /// </summary>
        private const string EspacioSOAP = "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>
        /// Being static, this applies to every caller in the process. Any value other than
        /// PRODUCCION selects the certification server.
        /// </summary>
        public static AmbienteSii AmbienteSii { get; set; }

        private static string servidor()
        {
            string clave = AmbienteSii == AmbienteSii.PRODUCCION ? "ServidorSII_Produccion" : "ServidorSII_Certificacion";
            string url = ConfigurationManager.AppSettings[clave];
            if (string.IsNullOrEmpty(url))
                throw new Exception("No está configurado el servidor del SII (appSettings " + clave + ").");
            // Trailing slashes are removed because every path appended to the URL starts with '/'.
            return url.TrimEnd('/');
        }

        /// <summary>Pide una semilla al SII, la firma con el certificado y la cambia por un token de sesión.</summary>
        public static string GetToken(X509Certificate2 certificado)
        {
            // The order is fixed: fetch a seed, sign it, then exchange it. llamarSOAP has already
            // checked ESTADO 00, so SEMILLA is read without a null check.
            XmlDocument semilla = llamarSOAP("/DTEWS/CrSeed.jws", "getSeed", null);
            XmlDocument pedido = new XmlDocument();
            // PreserveWhitespace keeps the document exactly as it is signed and serialized, so the
            // digest matches the text the server parses.
            pedido.PreserveWhitespace = true;
            pedido.LoadXml("<getToken><item><Semilla>" + semilla.SelectSingleNode("//SEMILLA").InnerText + "</Semilla></item></getToken>");
            // The empty reference makes an enveloped signature over the whole getToken document,
            // which is why the Signature goes inside the root.
            pedido.DocumentElement.AppendChild(Firma.FirmarXml(pedido, string.Empty, certificado));
            // The signed XML travels as text inside pszXml; setting InnerText escapes it.
            XmlDocument token = llamarSOAP("/DTEWS/GetTokenFromSeed.jws", "getToken", pedido.OuterXml);
            return token.SelectSingleNode("//TOKEN").InnerText;
        }

        /// <summary>Llama a una operación SOAP del SII y devuelve la RESPUESTA, que debe traer ESTADO 00.</summary>
        private static XmlDocument llamarSOAP(string ruta, string operacion, string pszXml)
        {
            XmlDocument sobre = new XmlDocument();
            XmlElement cuerpo = (XmlElement)sobre.AppendChild(sobre.CreateElement("soapenv", "Envelope", EspacioSOAP))
                .AppendChild(sobre.CreateElement("soapenv", "Body", EspacioSOAP));
            // The operation element is created without a namespace, directly under Body.
            XmlElement op = (XmlElement)cuerpo.AppendChild(sobre.CreateElement(operacion));
            if (pszXml != null)
                op.AppendChild(sobre.CreateElement("pszXml")).InnerText = pszXml;

            HttpWebRequest pedido = (HttpWebRequest)WebRequest.Create(servidor() + ruta);
            pedido.Method = "POST";
            pedido.ContentType = "text/xml; charset=utf-8";
            // The SOAPAction header is sent as an empty quoted string.
            pedido.Headers.Add("SOAPAction", "\"\"");
            pedido.Timeout = 30000;
            byte[] datos = Encoding.UTF8.GetBytes(sobre.OuterXml);
            using (Stream s = pedido.GetRequestStream())
                s.Write(datos, 0, datos.Length);
            XmlDocument respuesta = new XmlDocument();
            using (WebResponse r = pedido.GetResponse())
                respuesta.Load(r.GetResponseStream());
            // The result arrives as XML escaped as text inside an element named after the
            // operation plus Return, for example getSeedReturn. It is matched by local name, so
            // any prefix works, and its text is then parsed a second time.
            XmlNode retorno = respuesta.SelectSingleNode("//*[local-name()='" + operacion + "Return']");
            if (retorno == null)
                throw new Exception("El SII no respondió la operación " + operacion + ".");
            XmlDocument resp = new XmlDocument();
            resp.LoadXml(retorno.InnerText);
            XmlNode estado = resp.SelectSingleNode("//ESTADO");
            // Any ESTADO other than 00, or a missing ESTADO, throws. GLOSA is added to the message
            // when present.
            if (estado == null || estado.InnerText != "00")
            {
                XmlNode glosa = resp.SelectSingleNode("//GLOSA");
                throw new Exception("El SII rechazó la operación " + operacion + " (estado " + (estado == null ? "?" : estado.InnerText) + ")"
                    + (glosa == null ? "." : ": " + glosa.InnerText));
            }
            return resp;
        }

        /// <summary>
        /// Sube un envío firmado al SII (DTEUpload; un AEC, al registro de cesiones, RTCAnotEnvio). Devuelve
        /// [0] la respuesta RECEPCIONDTE (o RECEPCIONAEC) del SII y [1] un mensaje para el usuario. sitioWeb
        /// es el sitio de la empresa, que va como Referer.
        /// </summary>
        public static List<string> EnviarDocumento(XmlDocument documento, string token, string sitioWeb,
            Tipos.TipoDocumentoEnvioSII tipo = Tipos.TipoDocumentoEnvioSII.EnvioDTE)
        {
            bool aec = tipo == Tipos.TipoDocumentoEnvioSII.AEC;
            // En el AEC la empresa es el cedente y avisa al correo de contacto de la carátula; en un libro el
            // emisor es RutEmisorLibro.
            XmlNodeList envia = documento.GetElementsByTagName(aec ? "MailContacto" : "RutEnvia"), emisor = documento.GetElementsByTagName(aec ? "RutCedente" : "RutEmisor");
            if (emisor.Count == 0)
                emisor = documento.GetElementsByTagName("RutEmisorLibro");
            // Only the first match of each name is used.
            if (envia.Count == 0 || emisor.Count == 0)
                throw new Exception(aec ? "El AEC no tiene carátula con RutCedente y MailContacto." : "El documento no tiene carátula con RutEnvia y RutEmisor (o RutEmisorLibro).");
            // Formato.Rut normalizes to body-dash-check-digit, so Split gives the number and the
            // check digit as separate form fields: '12.345.678-k' gives '12345678' and 'K'. For an
            // AEC no sender fields are sent, so rutEnvia stays null.
            string[] rutEnvia = aec ? null : Formato.Rut(envia[0].InnerText).Split('-'), rutEmisor = Formato.Rut(emisor[0].InnerText).Split('-');
            // The file is the root element's markup preceded by DTE.Declaracion, encoded with the
            // same ISO-8859-1 encoding Firma uses.
            byte[] archivo = Firma.ISO88591.GetBytes(DTE.Declaracion + documento.DocumentElement.OuterXml);

            // The boundary is the current tick count in hex, after a run of dashes.
            string limite = "----------" + DateTime.Now.Ticks.ToString("x");
            MemoryStream cuerpo = new MemoryStream();
            // Every part is written into memory first so that ContentLength can be set before the
            // request stream is opened.
            Action<string> escribir = t => { byte[] b = Firma.ISO88591.GetBytes(t); cuerpo.Write(b, 0, b.Length); };
            // Each row holds a form field's name and its value, in the order the fields are
            // written.
            string[,] campos = aec ? new string[,] { { "emailNotif", envia[0].InnerText }, { "rutCompany", rutEmisor[0] }, { "dvCompany", rutEmisor[1] } }
                : new string[,] { { "rutSender", rutEnvia[0] }, { "dvSender", rutEnvia[1] }, { "rutCompany", rutEmisor[0] }, { "dvCompany", rutEmisor[1] } };
            for (int i = 0; i < campos.GetLength(0); i++)
                escribir("--" + limite + "\r\nContent-Disposition: form-data; name=\"" + campos[i, 0] + "\"\r\n\r\n" + campos[i, 1] + "\r\n");
            // The file name comes from the enum name, for example EnvioDTE.xml.
            escribir("--" + limite + "\r\nContent-Disposition: form-data; name=\"archivo\"; filename=\"" + tipo + ".xml\"\r\nContent-Type: text/xml\r\n\r\n");
            cuerpo.Write(archivo, 0, archivo.Length);
            // The closing boundary carries the trailing '--' that ends the multipart body.
            escribir("\r\n--" + limite + "--\r\n");

            HttpWebRequest pedido = (HttpWebRequest)WebRequest.Create(servidor() + (aec ? "/cgi_rtc/RTC/RTCAnotEnvio.cgi" : "/cgi_dte/UPL/DTEUpload"));
            pedido.Method = "POST";
            pedido.ContentType = "multipart/form-data; boundary=" + limite;
            pedido.UserAgent = "Mozilla/4.0 (compatible; PROG 1.0; Windows NT 5.0; YComp 5.0.2.4)";
            // The session token from GetToken is sent as the TOKEN cookie.
            pedido.Headers.Add("Cookie", "TOKEN=" + token);
            if (!string.IsNullOrEmpty(sitioWeb))
                pedido.Referer = sitioWeb.Contains("://") ? sitioWeb : "http://" + sitioWeb;
            pedido.Timeout = 60000;
            pedido.ContentLength = cuerpo.Length;
            using (Stream s = pedido.GetRequestStream())
                cuerpo.WriteTo(s);
            string respuesta;
            using (WebResponse r = pedido.GetResponse())
            using (StreamReader lector = new StreamReader(r.GetResponseStream(), Firma.ISO88591))
                respuesta = lector.ReadToEnd();

            XmlDocument rec = new XmlDocument();
            rec.LoadXml(respuesta);
            XmlNode status = rec.SelectSingleNode("//STATUS"), track = rec.SelectSingleNode("//TRACKID");
            if (status == null)
                throw new Exception("La respuesta del SII no trae STATUS.");
            string mensaje;
            // STATUS 0 means the upload was accepted; the track ID is reported when present.
            if (status.InnerText.Trim() == "0")
                mensaje = "Envío recibido por el SII, Track ID " + (track == null ? "" : track.InnerText) + ".";
            else
            {
                // Other statuses are translated by glosaStatus, and each ERROR node is appended on
                // its own line.
                mensaje = "El SII rechazó el envío: " + glosaStatus(status.InnerText.Trim());
                foreach (XmlNode err in rec.SelectNodes("//ERROR"))
                    mensaje += "\n" + err.InnerText;
            }
            // A rejected STATUS does not throw. Index 0 is the raw response and index 1 is the
            // message, so callers must read the message to learn the outcome.
            return new List<string> { respuesta, mensaje };
        }

        private static string glosaStatus(string status)
        {
            // Codes not listed here, 4 among them, fall to the default text, which repeats the raw
            // code.
            switch (status)
            {
                case "1": return "El Sender no tiene permiso para enviar.";
                case "2": return "Error en tamaño del archivo.";
                case "3": return "Archivo cortado.";
                case "5": return "No está autenticado.";
                case "6": return "Empresa no autorizada a enviar archivos.";
                case "7": return "Esquema inválido.";
                case "8": return "Firma del documento.";
                case "9": return "Sistema bloqueado.";
                default: return "Error interno (STATUS " + status + ").";
            }
        }

        /// <summary>Deja el XML con declaración ISO-8859-1 y solo caracteres de ese juego.</summary>
        public static string ConvertirISO88591(string xml)
        {
            // The encode-and-decode round trip replaces unmappable characters with '?'. An
            // existing declaration is cut up to the first '?>'.
            string s = Firma.ISO88591.GetString(Firma.ISO88591.GetBytes(xml));
            if (s.StartsWith("<?xml"))
                s = s.Substring(s.IndexOf("?>") + 2);
            // The declaration is always replaced, whatever encoding the input declared.
            return DTE.Declaracion + s;
        }

        /// <summary>XML indentado, para revisarlo.</summary>
        public static string IndentarXML(XmlDocument xml, bool omitirDeclaracion)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings opciones = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = omitirDeclaracion };
            // Writing into a StringBuilder makes the declaration, when it is not omitted, state
            // utf-16 rather than ISO-8859-1.
            using (XmlWriter w = XmlWriter.Create(sb, opciones))
                xml.Save(w);
            return sb.ToString();
        }
    }
}
