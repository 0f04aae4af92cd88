/*
 * Parses an authorization XML containing AUTORIZACION/CAF and AUTORIZACION/RSASK into the issuer
 * RUT, document type, folio range and RSA private key. DTE.crearDTEXML checks the document against
 * these values and signs the timbre with this key. setAutorizacion must succeed first, because
 * until it does CAF stays null and crearDTEXML rejects the object.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Xml;

namespace dte
{
    /// <summary>
    /// Código de Autorización de Folios (CAF) entregado por el SII: rango de folios, firma del SII y
    /// clave privada RSA con que se timbran los documentos.
    /// </summary>
    public class Autorizacion
    {
        internal XmlElement CAF { get; private set; }
        internal string RutEmisor { get; private set; }
        internal int TipoDTE { get; private set; }
        internal long FolioDesde { get; private set; }
        internal long FolioHasta { get; private set; }
        internal RSAParameters ClavePrivada { get; private set; }

        /// <summary>Carga el XML AUTORIZACION (CAF) descargado del SII.</summary>
        public void setAutorizacion(string xml)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.PreserveWhitespace = false;
                doc.LoadXml(xml);
                XmlElement caf = (XmlElement)doc.SelectSingleNode("/AUTORIZACION/CAF");
                XmlNode rsask = doc.SelectSingleNode("/AUTORIZACION/RSASK");
                if (caf == null || rsask == null)
                    throw new Exception("El XML no contiene los elementos CAF y RSASK.");
                this.RutEmisor = Formato.Rut(caf.SelectSingleNode("DA/RE").InnerText);
                this.TipoDTE = int.Parse(caf.SelectSingleNode("DA/TD").InnerText.Trim(), CultureInfo.InvariantCulture);
                this.FolioDesde = long.Parse(caf.SelectSingleNode("DA/RNG/D").InnerText.Trim(), CultureInfo.InvariantCulture);
                this.FolioHasta = long.Parse(caf.SelectSingleNode("DA/RNG/H").InnerText.Trim(), CultureInfo.InvariantCulture);
                this.ClavePrivada = Firma.LeerClavePrivadaPEM(rsask.InnerText);
                // CAF is assigned last, so if the first load fails partway it stays null and
                // crearDTEXML rejects this authorization.
                this.CAF = caf;
            }
            catch (Exception ex)
            {
                // Every failure is rethrown as one exception whose message starts with the CAF
                // text and whose InnerException keeps the cause. This includes a missing DA child,
                // where SelectSingleNode returns null, and a number that will not parse.
                throw new Exception("La autorización de folios (CAF) no es válida: " + ex.Message, ex);
            }
        }
    }
}
