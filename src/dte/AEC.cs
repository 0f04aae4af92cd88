/*
 * Builds a cession file (AEC) in three signed stages. First the loaded DTE XML is wrapped in a
 * DTECedido document and signed. Then a Cesion document is built from the AEC_Cesion fields and
 * signed. Finally both signed roots are imported under Cesiones in an AEC document, which is
 * signed as a whole. The three IDs share one suffix made from folio, type and sequence, and one
 * timestamp string is written in all three stages. Required values pass through requerido, which
 * throws naming what is missing; optional ones are dropped by the three-argument nodo when they
 * are null.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace dte
{
    /// <summary>Carátula de un archivo electrónico de cesión (AEC).</summary>
    public class AEC_Caratula
    {
        /// <summary>
        /// These values go through Formato.Texto with length limits of 40, 40 and 80 when the
        /// carátula is written; when Formato returns null, the element is left out.
        /// </summary>
        public object NombreContacto { get; set; }
        public object TelefonoContacto { get; set; }
        public object EmailContacto { get; set; }
    }

    /// <summary>Persona autorizada por el cedente (Cedente/RUTAutorizado).</summary>
    public class AEC_PersonaAutorizada
    {
        public object RutAutorizado { get; set; }
        public object NombreAutorizado { get; set; }
    }

    /// <summary>Cesión de un DTE.</summary>
    public class AEC_Cesion
    {
        public AEC_Cesion()
        {
            // Starts empty; CrearAEC throws if no person has been added.
            this.PersonasAutorizadas = new List<AEC_PersonaAutorizada>();
        }

        /// <summary>
        /// Together with Folio and TipoDTE, it forms the ID suffix of all three signed parts.
        /// </summary>
        public object SecuenciaCesion { get; set; }
        public object TipoDTE { get; set; }
        public object RutEmisor { get; set; }
        public object RutReceptor { get; set; }
        public object Folio { get; set; }
        public object FechaEmision { get; set; }
        public object MontoTotal { get; set; }
        public object RutCedente { get; set; }
        public object RazonSocialNombreCedente { get; set; }
        public object DireccionCedente { get; set; }
        public object EmailCedente { get; set; }
        public List<AEC_PersonaAutorizada> PersonasAutorizadas { get; set; }
        public object RutCesionario { get; set; }
        public object NombreCesionario { get; set; }
        public object DireccionCesionario { get; set; }
        public object EmailCesionario { get; set; }
        /// <summary>
        /// Optional; it is written cut to 512 through Formato.Texto, or omitted when that returns
        /// null.
        /// </summary>
        public object DeclaracionJurada { get; set; }
        public object MontoCesion { get; set; }
        public object UltimoVencimiento { get; set; }
        public object OtrasCondiciones { get; set; }
        public object NombreDeudor { get; set; }
        public object RutDeudor { get; set; }
        public object EmailDeudor { get; set; }
    }

    /// <summary>DTE cedido (DTECedido) de un AEC.</summary>
    public class AEC_DTECedido
    {
        /// <summary>XML del DTE timbrado y firmado, tal como se envió al SII.</summary>
        public string DTE { get; set; }
    }

    /// <summary>
    /// Archivo electrónico de cesión (AEC) según el esquema del SII: carátula, el DTE cedido firmado
    /// (DTECedido) y la cesión (Cesion), cada parte firmada con el certificado del cedente.
    /// </summary>
    public static class AEC
    {
        public static XmlDocument CrearAEC(AEC_Caratula caratula, AEC_Cesion cesion, AEC_DTECedido dteCedido, X509Certificate2 certificado)
        {
            XmlDocument dte = new XmlDocument();
            // Keeps the DTE's text exactly as loaded, because any change in whitespace would alter
            // what its own signature covers.
            dte.PreserveWhitespace = true;
            dte.LoadXml(dteCedido.DTE);
            // For example, folio 123, type 33 and sequence 1 give F123T33S1, which produces the
            // IDs DTECedido_F123T33S1, Cesion_F123T33S1 and AEC_F123T33S1. A missing folio, type
            // or sequence throws here, before any XML is built.
            string sufijo = "F" + requerido(Formato.Entero(cesion.Folio), "el folio") + "T" + requerido(Formato.Entero(cesion.TipoDTE), "el tipo de documento")
                + "S" + requerido(Formato.Entero(cesion.SecuenciaCesion), "la secuencia de la cesión");
            // Local time without a zone, taken once so that TmstFirma, TmstCesion and
            // TmstFirmaEnvio match.
            string ahora = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

            XmlDocument doc = new XmlDocument();
            XmlElement ced = raiz(doc, "DTECedido");
            XmlElement docCed = nodo(ced, "DocumentoDTECedido");
            docCed.SetAttribute("ID", "DTECedido_" + sufijo);
            // A deep import is needed because the DTE node belongs to a different XmlDocument.
            docCed.AppendChild(doc.ImportNode(dte.DocumentElement, true));
            nodo(docCed, "TmstFirma", ahora);
            XmlDocument dteCedidoFirmado = firmar(doc, "DTECedido_" + sufijo, certificado);

            // Each stage starts from a fresh document; only its signed result is carried forward.
            doc = new XmlDocument();
            XmlElement ces = raiz(doc, "Cesion");
            XmlElement docCes = nodo(ces, "DocumentoCesion");
            docCes.SetAttribute("ID", "Cesion_" + sufijo);
            nodo(docCes, "SeqCesion", Formato.Entero(cesion.SecuenciaCesion));
            XmlElement id = nodo(docCes, "IdDTE");
            nodo(id, "TipoDTE", Formato.Entero(cesion.TipoDTE));
            nodo(id, "RUTEmisor", requerido(Formato.Rut(cesion.RutEmisor), "el RUT del emisor"));
            nodo(id, "RUTReceptor", requerido(Formato.Rut(cesion.RutReceptor), "el RUT del receptor"));
            nodo(id, "Folio", Formato.Entero(cesion.Folio));
            nodo(id, "FchEmis", requerido(Formato.Fecha(cesion.FechaEmision), "la fecha de emisión"));
            nodo(id, "MntTotal", requerido(Formato.Entero(cesion.MontoTotal), "el monto total"));
            XmlElement cedente = nodo(docCes, "Cedente");
            nodo(cedente, "RUT", requerido(Formato.Rut(cesion.RutCedente), "el RUT del cedente"));
            nodo(cedente, "RazonSocial", requerido(Formato.Texto(cesion.RazonSocialNombreCedente, 100), "la razón social del cedente"));
            nodo(cedente, "Direccion", requerido(Formato.Texto(cesion.DireccionCedente, 80), "la dirección del cedente"));
            nodo(cedente, "eMail", requerido(Formato.Texto(cesion.EmailCedente, 80), "el correo del cedente"));
            // requerido(null, ...) always throws, so at least one authorized person is mandatory.
            if (cesion.PersonasAutorizadas.Count == 0)
                requerido(null, "una persona autorizada por el cedente");
            foreach (AEC_PersonaAutorizada p in cesion.PersonasAutorizadas)
            {
                XmlElement aut = nodo(cedente, "RUTAutorizado");
                nodo(aut, "RUT", requerido(Formato.Rut(p.RutAutorizado), "el RUT de la persona autorizada"));
                nodo(aut, "Nombre", requerido(Formato.Texto(p.NombreAutorizado, 60), "el nombre de la persona autorizada"));
            }
            // DeclaracionJurada, OtrasCondiciones and eMailDeudor are optional and may be left
            // out.
            nodo(cedente, "DeclaracionJurada", Formato.Texto(cesion.DeclaracionJurada, 512));
            XmlElement cesionario = nodo(docCes, "Cesionario");
            nodo(cesionario, "RUT", requerido(Formato.Rut(cesion.RutCesionario), "el RUT del cesionario"));
            nodo(cesionario, "RazonSocial", requerido(Formato.Texto(cesion.NombreCesionario, 100), "la razón social del cesionario"));
            nodo(cesionario, "Direccion", requerido(Formato.Texto(cesion.DireccionCesionario, 80), "la dirección del cesionario"));
            nodo(cesionario, "eMail", requerido(Formato.Texto(cesion.EmailCesionario, 80), "el correo del cesionario"));
            nodo(docCes, "MontoCesion", requerido(Formato.Entero(cesion.MontoCesion), "el monto de la cesión"));
            nodo(docCes, "UltimoVencimiento", requerido(Formato.Fecha(cesion.UltimoVencimiento), "el último vencimiento"));
            nodo(docCes, "OtrasCondiciones", Formato.Texto(cesion.OtrasCondiciones, 512));
            nodo(docCes, "eMailDeudor", Formato.Texto(cesion.EmailDeudor, 80));
            nodo(docCes, "TmstCesion", ahora);
            XmlDocument cesionFirmada = firmar(doc, "Cesion_" + sufijo, certificado);

            doc = new XmlDocument();
            XmlElement aec = raiz(doc, "AEC");
            XmlElement docAEC = nodo(aec, "DocumentoAEC");
            docAEC.SetAttribute("ID", "AEC_" + sufijo);
            XmlElement car = nodo(docAEC, "Caratula");
            car.SetAttribute("version", "1.0");
            // These RUTs are not checked again with requerido because the Cesion stage already
            // required both.
            nodo(car, "RutCedente", Formato.Rut(cesion.RutCedente));
            nodo(car, "RutCesionario", Formato.Rut(cesion.RutCesionario));
            nodo(car, "NmbContacto", Formato.Texto(caratula.NombreContacto, 40));
            nodo(car, "FonoContacto", Formato.Texto(caratula.TelefonoContacto, 40));
            nodo(car, "MailContacto", Formato.Texto(caratula.EmailContacto, 80));
            nodo(car, "TmstFirmaEnvio", ahora);
            XmlElement cesiones = nodo(docAEC, "Cesiones");
            // The signed roots are imported deep, together with their Signature elements, in the
            // order DTECedido first, then Cesion.
            cesiones.AppendChild(doc.ImportNode(dteCedidoFirmado.DocumentElement, true));
            cesiones.AppendChild(doc.ImportNode(cesionFirmada.DocumentElement, true));
            // The outer signature references DocumentoAEC, which already contains both inner
            // signed documents.
            return firmar(doc, "AEC_" + sufijo, certificado);
        }

        private static XmlElement raiz(XmlDocument doc, string nombre)
        {
            // Every element is created in DTE.EspacioSII, so the whole tree shares one namespace;
            // each root also gets version 1.0.
            XmlElement e = doc.CreateElement(nombre, DTE.EspacioSII);
            e.SetAttribute("version", "1.0");
            return (XmlElement)doc.AppendChild(e);
        }

        private static XmlElement nodo(XmlElement padre, string nombre)
        {
            return (XmlElement)padre.AppendChild(padre.OwnerDocument.CreateElement(nombre, DTE.EspacioSII));
        }

        /// <summary>Un elemento con valor; sin valor (opcional) no se escribe.</summary>
        private static XmlElement nodo(XmlElement padre, string nombre, string valor)
        {
            // Null means optional and absent, so nothing is appended and null is returned; an
            // empty string still writes an empty element.
            if (valor == null) return null;
            XmlElement e = nodo(padre, nombre);
            e.InnerText = valor;
            return e;
        }

        /// <summary>Relee el XML (para firmar lo mismo que se guarda) y firma el elemento de ID id.</summary>
        private static XmlDocument firmar(XmlDocument doc, string id, X509Certificate2 certificado)
        {
            XmlDocument firmado = new XmlDocument();
            firmado.PreserveWhitespace = true;
            // Reparsing the serialized root, with the declaration in front and whitespace
            // preserved, means the signature covers the same text that will be saved.
            firmado.LoadXml(DTE.Declaracion + doc.DocumentElement.OuterXml);
            // The signature is appended as the last child of the root, after the Documento element
            // it references.
            firmado.DocumentElement.AppendChild(Firma.FirmarXml(firmado, id, certificado));
            return firmado;
        }

        private static string requerido(string valor, string nombre)
        {
            // The message names the missing field, so a caller can show it to the user as it is.
            if (valor == null)
                throw new Exception("Falta " + nombre + " para crear el AEC.");
            return valor;
        }
    }
}
