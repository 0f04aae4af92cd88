/*
 * Builds one electronic tax document as XML in the SII namespace, stamps it with a TED whose DD
 * block is signed with the CAF private key, and signs the Documento with an X509 certificate.
 * crearDTEXML checks the header against the Autorizacion. It then appends IdDoc, Emisor, Receptor,
 * an optional Transporte, Totales, Detalle, DscRcgGlobal and Referencia in that order, and builds
 * the TED last. The nodo helpers and copiar create every node through the doc field, which each
 * crearDTEXML call replaces. Results are left in TimbreTED and DTETimbradoFirmado, and EnvioDTE
 * later reparses the latter.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace dte
{
    /// <summary>Documento tributario electrónico timbrado (TED) y firmado.</summary>
    public class DTE
    {
        /// <summary>
        /// Namespace given to every element created here and by EnvioDTE, so new elements and
        /// copied CAF elements share it.
        /// </summary>
        internal const string EspacioSII = "http://www.sii.cl/SiiDte";
        /// <summary>
        /// Prepended to the serialized root before reparsing, both here and in EnvioDTE, so the
        /// stored text declares ISO-8859-1.
        /// </summary>
        internal const string Declaracion = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>";

        public X509Certificate2 Certificado { get; set; }
        /// <summary>Timbre electrónico (TED) aplanado, como se imprime en el PDF417.</summary>
        public string TimbreTED { get; set; }
        /// <summary>XML del DTE timbrado y firmado, con declaración ISO-8859-1.</summary>
        public string DTETimbradoFirmado { get; set; }

        /// <summary>
        /// Working document for the current crearDTEXML call; nodo and copiar create their nodes in
        /// it, so neither may run before it is assigned.
        /// </summary>
        private XmlDocument doc;

        /// <summary>
        /// Arma el DTE según el esquema del SII, lo timbra con la clave del CAF y firma el Documento
        /// con el certificado. El folio debe estar dentro del rango del CAF.
        /// </summary>
        public XmlDocument crearDTEXML(DTE_EncabezadoDocumento encabezado, List<DTE_DetalleDocumento> detalle,
            List<DTE_DescuentosRecargos> descuentosRecargos, List<DTE_ReferenciaDocumento> referencias,
            Autorizacion caf, X509Certificate2 certificado)
        {
            // Its CAF element is null until setAutorizacion has completed without error.
            if (caf == null || caf.CAF == null)
                throw new Exception("Debe cargar la autorización de folios (CAF) antes de crear el DTE.");
            // A null argument keeps whatever Certificado already holds, and that value is used for
            // the final signature.
            if (certificado != null)
                this.Certificado = certificado;
            DTE_EncabezadoDocumento e = encabezado;
            string tipo = requerido(Formato.Codigo<Tipos.TipoDT>(e.TipoDTE), "el tipo de documento");
            string folio = requerido(Formato.Entero(e.Folio), "el folio");
            string rutEmisor = requerido(Formato.Rut(e.RutEmisor), "el RUT del emisor");
            // Without an explicit DTEid, the ID is built from folio and type: folio 15 and type 33
            // give F15T33. The XML signature later points to this same ID.
            string id = Formato.Texto(e.DTEid, 80) ?? "F" + folio + "T" + tipo;
            // The document must match the CAF in type, issuer and folio range; a CAF covering 1 to
            // 100 rejects folio 101 and folio 0.
            if (int.Parse(tipo) != caf.TipoDTE)
                throw new Exception("El CAF es del tipo de documento " + caf.TipoDTE + " y el documento es del tipo " + tipo + ".");
            if (rutEmisor != caf.RutEmisor)
                throw new Exception("El CAF es del emisor " + caf.RutEmisor + " y el documento es del emisor " + rutEmisor + ".");
            if (long.Parse(folio) < caf.FolioDesde || long.Parse(folio) > caf.FolioHasta)
                throw new Exception("El folio " + folio + " está fuera del rango autorizado por el CAF (" + caf.FolioDesde + " al " + caf.FolioHasta + ").");

            // Elements below appear in the output in exactly the order they are appended.
            doc = new XmlDocument();
            XmlElement dte = doc.CreateElement("DTE", EspacioSII);
            dte.SetAttribute("version", "1.0");
            doc.AppendChild(dte);
            XmlElement documento = nodo(dte, "Documento");
            documento.SetAttribute("ID", id);
            XmlElement enc = nodo(documento, "Encabezado");

            XmlElement idDoc = nodo(enc, "IdDoc");
            nodo(idDoc, "TipoDTE", tipo);
            nodo(idDoc, "Folio", folio);
            string fecha = requerido(Formato.Fecha(e.Fecha), "la fecha de emisión");
            nodo(idDoc, "FchEmis", fecha);
            nodo(idDoc, "TipoDespacho", Formato.Codigo<Tipos.TipoDespacho>(e.TipoDespacho));
            nodo(idDoc, "IndTraslado", Formato.Codigo<Tipos.TipoGuia>(e.TipoGuia));
            nodo(idDoc, "IndServicio", Formato.Codigo<Tipos.TipoDT>(e.IndicadorServicio));
            nodo(idDoc, "TpoTranVenta", Formato.Codigo<Tipos.TipoTransaccionVenta>(e.TipoTransaccionVenta));
            nodo(idDoc, "FmaPago", Formato.Codigo<Tipos.FormaPago>(e.FormaPago));
            string dias = Formato.Entero(e.TerminosPagoDias);
            // A zero payment term is treated as absent, so no TermPagoDias element is written.
            nodo(idDoc, "TermPagoDias", dias == "0" ? null : dias);
            nodo(idDoc, "FchVenc", Formato.Fecha(e.FechaVencimiento));

            XmlElement emisor = nodo(enc, "Emisor");
            nodo(emisor, "RUTEmisor", rutEmisor);
            nodo(emisor, "RznSoc", requerido(Formato.Texto(e.RazonSocialEmisor, 100), "la razón social del emisor"));
            nodo(emisor, "GiroEmis", requerido(Formato.Texto(e.GiroEmisor, 80), "el giro del emisor"));
            // Activity codes may be separated by commas, semicolons, spaces or hyphens. Every code
            // is counted, but only the first four become Acteco elements, so "1,2,3,4,5" writes
            // four and leaves nActeco at 5.
            string actecos = Formato.Texto(e.CodigoActividadEconomica, 100) ?? string.Empty;
            int nActeco = 0;
            foreach (string a in actecos.Split(new char[] { ',', ';', ' ', '-' }, StringSplitOptions.RemoveEmptyEntries))
                if (nActeco++ < 4) nodo(emisor, "Acteco", a);
            // Passing null makes requerido throw, so at least one activity code is required.
            if (nActeco == 0)
                requerido(null, "el código de actividad económica del emisor");
            nodo(emisor, "CdgSIISucur", Formato.Entero(e.CodigoSucursalSII));
            nodo(emisor, "DirOrigen", Formato.Texto(e.DireccionEmisor, 70));
            nodo(emisor, "CmnaOrigen", Formato.Texto(e.ComunaEmisor, 20));
            nodo(emisor, "CiudadOrigen", Formato.Texto(e.CiudadEmisor, 20));

            XmlElement receptor = nodo(enc, "Receptor");
            string rutReceptor = requerido(Formato.Rut(e.RutReceptor), "el RUT del receptor");
            string razonReceptor = requerido(Formato.Texto(e.RazonSocialReceptor, 100), "la razón social del receptor");
            nodo(receptor, "RUTRecep", rutReceptor);
            nodo(receptor, "RznSocRecep", razonReceptor);
            nodo(receptor, "GiroRecep", Formato.Texto(e.GiroReceptor, 40));
            nodo(receptor, "DirRecep", Formato.Texto(e.DireccionReceptor, 70));
            nodo(receptor, "CmnaRecep", Formato.Texto(e.ComunaReceptor, 20));
            nodo(receptor, "CiudadRecep", Formato.Texto(e.CiudadReceptor, 20));

            string patente = Formato.Texto(e.Patente, 8), rutTrans = Formato.Rut(e.RutTransportista),
                rutChofer = Formato.Rut(e.RutChofer), chofer = Formato.Texto(e.NombreChofer, 30),
                dirDest = Formato.Texto(e.DireccionDestino, 70), cmnaDest = Formato.Texto(e.ComunaDestino, 20);
            // Transporte is written only when some transport field has a value. A driver counts
            // only when both the RUT and the name are present, and the same rule decides whether
            // Chofer is written.
            if (patente != null || rutTrans != null || (rutChofer != null && chofer != null) || dirDest != null || cmnaDest != null)
            {
                XmlElement transporte = nodo(enc, "Transporte");
                nodo(transporte, "Patente", patente);
                nodo(transporte, "RUTTrans", rutTrans);
                if (rutChofer != null && chofer != null)
                {
                    XmlElement ch = nodo(transporte, "Chofer");
                    nodo(ch, "RUTChofer", rutChofer);
                    nodo(ch, "NombreChofer", chofer);
                }
                nodo(transporte, "DirDest", dirDest);
                nodo(transporte, "CmnaDest", cmnaDest);
            }

            XmlElement totales = nodo(enc, "Totales");
            string exento = Formato.Entero(e.MontoExento);
            nodo(totales, "MntNeto", Formato.Entero(e.MontoNeto));
            // A zero exempt amount is omitted, the same way as a zero payment term.
            nodo(totales, "MntExe", exento == "0" ? null : exento);
            nodo(totales, "TasaIVA", Formato.Decimal(e.TasaIVA));
            nodo(totales, "IVA", Formato.Entero(e.IVA));
            string total = requerido(Formato.Entero(e.MontoTotal), "el monto total");
            nodo(totales, "MntTotal", total);

            // Name of the first detail line, kept for the IT1 field of the timbre.
            string primerItem = null;
            if (detalle == null || detalle.Count == 0)
                throw new Exception("El documento debe tener al menos una línea de detalle.");
            foreach (DTE_DetalleDocumento d in detalle)
            {
                XmlElement det = nodo(documento, "Detalle");
                nodo(det, "NroLinDet", requerido(Formato.Entero(d.NumeroLineaDetalle), "el número de línea del detalle"));
                // IndExe is written only for a positive exemption indicator, as its integer value.
                if ((int)d.IndicadorExencion > 0)
                    nodo(det, "IndExe", ((int)d.IndicadorExencion).ToString());
                string nombre = requerido(Formato.Texto(d.NombreItem, 80), "el nombre del ítem");
                if (primerItem == null) primerItem = nombre;
                nodo(det, "NmbItem", nombre);
                nodo(det, "QtyRef", Formato.Decimal(d.CantidadReferencia));
                nodo(det, "UnmdRef", Formato.Texto(d.UnidadReferencia, 4));
                nodo(det, "PrcRef", Formato.Decimal(d.PrecioReferencia));
                nodo(det, "QtyItem", Formato.Decimal(d.CantidadItem));
                nodo(det, "UnmdItem", Formato.Texto(d.UnidadMedida, 4));
                nodo(det, "PrcItem", Formato.Decimal(d.PrecioUnitarioItem));
                nodo(det, "MontoItem", requerido(Formato.Entero(d.MontoItem), "el monto del ítem"));
            }

            if (descuentosRecargos != null)
                foreach (DTE_DescuentosRecargos dr in descuentosRecargos)
                {
                    XmlElement dsc = nodo(documento, "DscRcgGlobal");
                    nodo(dsc, "NroLinDR", dr.NumeroLinea.ToString());
                    // TpoMov and TpoValor are written as the character whose code is the enum
                    // value.
                    nodo(dsc, "TpoMov", ((char)dr.TipoMovimiento).ToString());
                    nodo(dsc, "GlosaDR", Formato.Texto(dr.Glosa, 45));
                    nodo(dsc, "TpoValor", ((char)dr.TipoValor).ToString());
                    // A Monto value is written as an integer; any other value type is written as a
                    // decimal.
                    nodo(dsc, "ValorDR", dr.TipoValor == Tipos.TipoValor.Monto ? Formato.Entero(dr.Valor) : Formato.Decimal(dr.Valor));
                }

            if (referencias != null)
                foreach (DTE_ReferenciaDocumento r in referencias)
                {
                    XmlElement re = nodo(documento, "Referencia");
                    nodo(re, "NroLinRef", r.NumeroLineaReferencia.ToString());
                    nodo(re, "TpoDocRef", requerido(Formato.Codigo<Tipos.TipoDT>(r.TipoDocumentoReferencia), "el tipo de documento de la referencia"));
                    nodo(re, "FolioRef", requerido(Formato.Texto(r.FolioReferencia, 18), "el folio de la referencia"));
                    nodo(re, "FchRef", requerido(Formato.Fecha(r.FechaReferencia), "la fecha de la referencia"));
                    string codRef = Formato.Codigo<Tipos.CodigoReferencia>(r.CodigoReferencia);
                    nodo(re, "CodRef", codRef);
                    // RazonRef is the description of the enum parsed back from the code, written
                    // only when a code is present.
                    if (codRef != null)
                        nodo(re, "RazonRef", Formato.Texto(Tipos.GetDescription((Tipos.CodigoReferencia)int.Parse(codRef)), 90));
                }

            // Timbre electrónico: DD firmado con la clave privada del CAF.
            XmlElement ted = nodo(documento, "TED");
            ted.SetAttribute("version", "1.0");
            // DD collects issuer, type, folio, date, receiver RUT and name, total and first item,
            // then the copied CAF, then TSTED.
            XmlElement dd = nodo(ted, "DD");
            nodo(dd, "RE", rutEmisor);
            nodo(dd, "TD", tipo);
            nodo(dd, "F", folio);
            nodo(dd, "FE", fecha);
            nodo(dd, "RR", rutReceptor);
            nodo(dd, "RSR", Formato.Texto(razonReceptor, 40));
            nodo(dd, "MNT", total);
            nodo(dd, "IT1", Formato.Texto(primerItem, 40));
            // The CAF element is copied inside DD, so the timbre carries the authorization it was
            // signed under.
            copiar(caf.CAF, dd);
            // TSTED uses the header TimeStamp when it formats to a value; otherwise it uses the
            // current local time.
            nodo(dd, "TSTED", Formato.FechaHora(e.TimeStamp) ?? DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
            // The flattened text of DD, now complete with CAF and TSTED, is signed with the CAF
            // private key. Anything added to DD after this would no longer match FRMT.
            XmlElement frmt = nodo(ted, "FRMT", Firma.FirmarSHA1withRSA(Firma.Aplanar(dd), caf.ClavePrivada));
            frmt.SetAttribute("algoritmo", "SHA1withRSA");
            nodo(documento, "TmstFirma", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
            // Flattened after FRMT is added, so TimbreTED holds DD and its signature together.
            this.TimbreTED = Firma.Aplanar(ted);

            // Se relee el texto para que la firma se calcule sobre lo mismo que se guarda y envía.
            XmlDocument firmado = new XmlDocument();
            firmado.PreserveWhitespace = true;
            // The ISO-8859-1 declaration is prepended to the text, which is then parsed again with
            // whitespace preserved.
            firmado.LoadXml(Declaracion + doc.DocumentElement.OuterXml);
            // The signature is appended as the last child of the DTE root, after Documento, and
            // uses the Documento ID computed above.
            firmado.DocumentElement.AppendChild(Firma.FirmarXml(firmado, id, this.Certificado));
            // This string is what EnvioDTE reparses when it builds a send set.
            this.DTETimbradoFirmado = firmado.OuterXml;
            return firmado;
        }

        /// <summary>
        /// Turns a missing required value into an exception that names the field; null is the only
        /// value treated as missing.
        /// </summary>
        private static string requerido(string valor, string nombre)
        {
            if (valor == null)
                throw new Exception("Falta " + nombre + " para crear el DTE.");
            return valor;
        }

        /// <summary>
        /// Creates an empty child in the SII namespace within doc and appends it as the last child
        /// of padre.
        /// </summary>
        private XmlElement nodo(XmlElement padre, string nombre)
        {
            return (XmlElement)padre.AppendChild(doc.CreateElement(nombre, EspacioSII));
        }

        private XmlElement nodo(XmlElement padre, string nombre, string valor)
        {
            // A null value adds nothing and returns null; this is how optional fields are left
            // out, so callers must check the result before using it.
            if (valor == null) return null;
            XmlElement e = nodo(padre, nombre);
            e.InnerText = valor;
            return e;
        }

        /// <summary>Copia el CAF dentro del DD en el espacio de nombres del SII.</summary>
        private void copiar(XmlElement origen, XmlElement padre)
        {
            // Each element is rebuilt with its local name in the SII namespace, and its attributes
            // are copied by local name. Namespace declaration attributes are dropped.
            XmlElement e = nodo(padre, origen.LocalName);
            foreach (XmlAttribute a in origen.Attributes)
                if (a.Name != "xmlns" && a.Prefix != "xmlns")
                    e.SetAttribute(a.LocalName, a.Value);
            foreach (XmlNode hijo in origen.ChildNodes)
            {
                // Only child elements, copied recursively, and text nodes are carried over; other
                // node kinds are skipped.
                if (hijo is XmlElement) copiar((XmlElement)hijo, e);
                else if (hijo.NodeType == XmlNodeType.Text) e.AppendChild(doc.CreateTextNode(hijo.Value));
            }
        }
    }
}
