using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace dte
{
    /// <summary>Cliente de los servicios del SII (semilla, token, envío) y utilidades XML.</summary>
    public static class Helper
    {
        public static AmbienteSii AmbienteSii { get; set; }

        public static string GetToken(X509Certificate2 certificado)
        {
            return null;
        }

        public static List<string> EnviarDocumento(XmlDocument documento, string token, string sitioWeb,
            Tipos.TipoDocumentoEnvioSII tipo = Tipos.TipoDocumentoEnvioSII.EnvioDTE)
        {
            return null;
        }

        public static string ConvertirISO88591(string xml)
        {
            return xml;
        }

        public static string IndentarXML(XmlDocument xml, bool omitirDeclaracion)
        {
            return xml.OuterXml;
        }
    }
}
