/*
 * Builds and reads the EnvioDTE send set that wraps DTEs that are already signed. crearEnvioDTEXML
 * writes a Caratula and counts the DTEs by type into SubTotDTE entries. It then imports each DTE's
 * stored text unchanged and signs the SetDTE with the envelope certificate. leerEnvioDTEXML can
 * verify the signatures, then builds a new EnvioDTE whose DTE objects hold only the signed text
 * and the flattened TED. Both methods work on the EnvioDTE passed in or returned, not on this
 * instance, except that the reader copies this.Certificado.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace dte
{
    /// <summary>Carátula (SetDTE/Caratula) de un EnvioDTE.</summary>
    public class EnvioDTE_Caratula
    {
        public string RutEmisor { get; set; }
        public string RutEnvia { get; set; }
        public string RutReceptor { get; set; }
        public DateTime FechaResolucion { get; set; }
        public string NumeroResolucion { get; set; }
    }

    /// <summary>Sobre EnvioDTE con los DTE incluidos, firmado con el certificado.</summary>
    public class EnvioDTE
    {
        public X509Certificate2 Certificado { get; set; }
        public string IDEnvioDTE { get; set; }
        public EnvioDTE_Caratula Caratula { get; set; }
        public List<DTE> DTEincluidos { get; set; }
        public XmlDocument EnvioDTEFirmado { get; set; }

        /// <summary>Arma el EnvioDTE de envio (carátula y DTE firmados) y firma el SetDTE; queda en envio.EnvioDTEFirmado.</summary>
        public XmlDocument crearEnvioDTEXML(EnvioDTE envio)
        {
            // Each included DTE must already hold DTETimbradoFirmado from crearDTEXML.
            if (envio.Caratula == null || envio.DTEincluidos == null || envio.DTEincluidos.Count == 0)
                throw new Exception("El envío debe tener carátula y al menos un DTE.");
            // SetDoc is used as the SetDTE ID when none is given; the envelope signature
            // references this ID.
            string id = string.IsNullOrEmpty(envio.IDEnvioDTE) ? "SetDoc" : envio.IDEnvioDTE;
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            XmlElement raiz = doc.CreateElement("EnvioDTE", DTE.EspacioSII);
            raiz.SetAttribute("version", "1.0");
            doc.AppendChild(raiz);
            XmlElement set = nodo(raiz, "SetDTE", null);
            set.SetAttribute("ID", id);
            XmlElement car = nodo(set, "Caratula", null);
            car.SetAttribute("version", "1.0");
            nodo(car, "RutEmisor", Formato.Rut(envio.Caratula.RutEmisor));
            nodo(car, "RutEnvia", Formato.Rut(envio.Caratula.RutEnvia));
            nodo(car, "RutReceptor", Formato.Rut(envio.Caratula.RutReceptor));
            nodo(car, "FchResol", envio.Caratula.FechaResolucion.ToString("yyyy-MM-dd"));
            // A resolution number for which Formato.Entero returns null is written as 0.
            nodo(car, "NroResol", Formato.Entero(envio.Caratula.NumeroResolucion) ?? "0");
            nodo(car, "TmstFirmaEnv", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));

            // Sorted by type, so SubTotDTE entries come out in ascending order; types 33, 61, 33
            // give (33, 2) and then (61, 1).
            SortedDictionary<int, int> subtotales = new SortedDictionary<int, int>();
            List<XmlElement> dtes = new List<XmlElement>();
            foreach (DTE d in envio.DTEincluidos)
            {
                XmlDocument x = new XmlDocument();
                x.PreserveWhitespace = true;
                // Whitespace is preserved so each DTE is imported as it was signed.
                x.LoadXml(d.DTETimbradoFirmado);
                int tipo = int.Parse(x.GetElementsByTagName("TipoDTE")[0].InnerText);
                subtotales[tipo] = subtotales.ContainsKey(tipo) ? subtotales[tipo] + 1 : 1;
                dtes.Add((XmlElement)doc.ImportNode(x.DocumentElement, true));
            }
            // SubTotDTE entries go after TmstFirmaEnv, inside the Caratula, which already precedes
            // the DTEs in SetDTE.
            foreach (KeyValuePair<int, int> st in subtotales)
            {
                XmlElement sub = nodo(car, "SubTotDTE", null);
                nodo(sub, "TpoDTE", st.Key.ToString());
                nodo(sub, "NroDTE", st.Value.ToString());
            }
            foreach (XmlElement d in dtes)
                set.AppendChild(d);

            XmlDocument firmado = new XmlDocument();
            firmado.PreserveWhitespace = true;
            // Same reparse as in DTE: the declaration is added and whitespace preserved, then the
            // signature becomes the last child of EnvioDTE.
            firmado.LoadXml(DTE.Declaracion + doc.DocumentElement.OuterXml);
            firmado.DocumentElement.AppendChild(Firma.FirmarXml(firmado, id, envio.Certificado));
            envio.EnvioDTEFirmado = firmado;
            return firmado;
        }

        /// <summary>
        /// Lee un EnvioDTE firmado: carátula, ID y los DTE tal como vienen firmados. Con
        /// validarFirmas verifica la firma del SetDTE y la de cada DTE.
        /// </summary>
        public EnvioDTE leerEnvioDTEXML(string xml, bool validarFirmas)
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.LoadXml(xml);
            XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("s", DTE.EspacioSII);
            ns.AddNamespace("ds", "http://www.w3.org/2000/09/xmldsig#");
            XmlElement set = (XmlElement)doc.SelectSingleNode("/s:EnvioDTE/s:SetDTE", ns);
            if (set == null)
                throw new Exception("El XML no es un EnvioDTE.");
            // The signatures checked are the one directly under EnvioDTE and the one directly
            // under each DTE; the first that fails stops the read.
            if (validarFirmas)
                foreach (XmlElement firma in doc.SelectNodes("/s:EnvioDTE/ds:Signature | /s:EnvioDTE/s:SetDTE/s:DTE/ds:Signature", ns))
                    if (!Firma.VerificarFirmaXml(doc, firma))
                        throw new Exception("La firma del envío o de uno de sus DTE no es válida.");

            EnvioDTE envio = new EnvioDTE();
            envio.IDEnvioDTE = set.GetAttribute("ID");
            // The XML does not supply a certificate, so this instance's is carried over.
            envio.Certificado = this.Certificado;
            envio.Caratula = new EnvioDTE_Caratula();
            // Carátula values are kept as read text, without the formatting that is applied when
            // writing.
            envio.Caratula.RutEmisor = texto(set, "s:Caratula/s:RutEmisor", ns);
            envio.Caratula.RutEnvia = texto(set, "s:Caratula/s:RutEnvia", ns);
            envio.Caratula.RutReceptor = texto(set, "s:Caratula/s:RutReceptor", ns);
            envio.Caratula.NumeroResolucion = texto(set, "s:Caratula/s:NroResol", ns);
            string fecha = texto(set, "s:Caratula/s:FchResol", ns);
            // FechaResolucion keeps its default when FchResol is absent.
            if (fecha != null)
                envio.Caratula.FechaResolucion = Formato.LeerFecha(fecha).Value;
            envio.DTEincluidos = new List<DTE>();
            foreach (XmlElement d in set.SelectNodes("s:DTE", ns))
            {
                DTE dte = new DTE();
                // Each DTE keeps only the declaration plus its element text, as received; its
                // other fields stay unset.
                dte.DTETimbradoFirmado = DTE.Declaracion + d.OuterXml;
                XmlElement ted = (XmlElement)d.SelectSingleNode("s:Documento/s:TED", ns);
                if (ted != null)
                    dte.TimbreTED = Firma.Aplanar(ted);
                envio.DTEincluidos.Add(dte);
            }
            envio.EnvioDTEFirmado = doc;
            return envio;
        }

        /// <summary>
        /// Returns null when the path matches nothing, so callers see a missing field as null.
        /// </summary>
        private static string texto(XmlElement e, string ruta, XmlNamespaceManager ns)
        {
            XmlNode n = e.SelectSingleNode(ruta, ns);
            return n == null ? null : n.InnerText;
        }

        /// <summary>
        /// Unlike DTE.nodo, this always appends the element, left empty when the value is null, and
        /// creates it in the parent's own document.
        /// </summary>
        private static XmlElement nodo(XmlElement padre, string nombre, string valor)
        {
            XmlElement e = padre.OwnerDocument.CreateElement(nombre, DTE.EspacioSII);
            if (valor != null)
                e.InnerText = valor;
            return (XmlElement)padre.AppendChild(e);
        }
    }
}
