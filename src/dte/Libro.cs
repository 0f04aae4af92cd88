/*
 * Builds and signs the SII's purchase or sale book (LibroCompraVenta) and its dispatch-guide book
 * (LibroGuia) from loosely typed rows. Each crear method first calls caratula to create the
 * document, root and header. It then appends a ResumenPeriodo computed from Detalles, then one
 * Detalle per row. Finally firmar adds the timestamp, reparses the document and appends an XMLDSig
 * signature referencing the EnvioLibro ID. Values pass through Formato, and nodo omits any element
 * whose formatted value is null, so empty inputs produce no tag. Certificado, Caratula and
 * Detalles must be set first; the result is returned and also stored in LibroFirmado.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace dte
{
    /// <summary>Carátula (EnvioLibro/Caratula) de un libro del SII.</summary>
    public class Libro_Caratula
    {
        /// <summary>
        /// Normalized by Formato.Rut before it is written.
        /// </summary>
        public string RutEmisorLibro { get; set; }
        public string RutEnvia { get; set; }
        /// <summary>aaaa-mm</summary>
        public string PeriodoTributario { get; set; }
        /// <summary>
        /// Written with the format yyyy-MM-dd.
        /// </summary>
        public DateTime FechaResolucion { get; set; }
        /// <summary>
        /// An empty value is written as '0' rather than omitted.
        /// </summary>
        public string NumeroResolucion { get; set; }
        /// <summary>VENTA o COMPRA (sólo LibroCompraVenta).</summary>
        public string TipoOperacion { get; set; }
        /// <summary>MENSUAL, ESPECIAL o RECTIFICA.</summary>
        public string TipoLibro { get; set; }
        /// <summary>TOTAL, PARCIAL, FINAL o AJUSTE.</summary>
        public string TipoEnvio { get; set; }
        /// <summary>
        /// Goes through Formato.Entero, so an empty value omits FolioNotificacion.
        /// </summary>
        public object FolioNotificacion { get; set; }
    }

    /// <summary>Un documento del libro, con los valores tal como vienen de la base (texto, número o DBNull).</summary>
    public class Libro_Detalle
    {
        /// <summary>
        /// Each amount and code is later formatted by Formato, so text, numbers or DBNull are
        /// accepted, and an empty value simply leaves out its tag.
        /// </summary>
        public object TipoDocumento { get; set; }
        public object NumeroDocumento { get; set; }
        /// <summary>"A" (libro de compras y ventas) o 1/2 (libro de guías) si el folio está anulado.</summary>
        public object Anulado { get; set; }
        /// <summary>Tipo de operación de la guía (IndTraslado).</summary>
        public object TipoOperacion { get; set; }
        public object TasaImpuesto { get; set; }
        public object FechaDocumento { get; set; }
        public object RutDocumento { get; set; }
        public object RazonSocial { get; set; }
        public object MontoExento { get; set; }
        public object MontoNeto { get; set; }
        public object MontoIVA { get; set; }
        public object MontoActivoFijo { get; set; }
        public object MontoIVAActivoFijo { get; set; }
        public object CodIVANoRecuperable { get; set; }
        public object MontoIVANoRecuperable { get; set; }
        public object IVAUsoComun { get; set; }
        public object CodOtroImpuesto { get; set; }
        public object TasaOtroImpuesto { get; set; }
        public object MontoOtroImpuesto { get; set; }
        public object MontoSinCredito { get; set; }
        public object MontoTotal { get; set; }
        public object IVANoRetenido { get; set; }
    }

    /// <summary>
    /// Libro electrónico para el SII: de compras o ventas (LibroCompraVenta) o de guías de despacho (LibroGuia),
    /// con carátula, resumen del periodo calculado desde los detalles, y firmado con el certificado.
    /// </summary>
    public class Libro
    {
        /// <summary>
        /// Used by firmar; FirmarXml throws when it is null.
        /// </summary>
        public X509Certificate2 Certificado { get; set; }
        public Libro_Caratula Caratula { get; set; }
        public List<Libro_Detalle> Detalles { get; set; }
        /// <summary>
        /// Set by firmar each time a book is built.
        /// </summary>
        public XmlDocument LibroFirmado { get; set; }

        /// <summary>Arma y firma el LibroCompraVenta; queda en LibroFirmado.</summary>
        public XmlDocument crearLibroCompraVentaXML()
        {
            // Appending order fixes the element order: Caratula, then ResumenPeriodo, then every
            // Detalle, and last TmstFirma.
            XmlElement envio = caratula("LibroCompraVenta", true);
            XmlElement resumen = grupo(envio, "ResumenPeriodo");
            // One TotalesPeriodo per document type. Keys are parsed as integers so they sort
            // numerically, for example 33, 56, 61. A row with an empty type gives a null key,
            // which int.Parse rejects.
            foreach (var g in this.Detalles.GroupBy(d => Formato.Entero(d.TipoDocumento)).OrderBy(g => int.Parse(g.Key)))
            {
                // Rows with an empty Anulado are current and enter the sums; annulled rows are
                // only counted.
                var vigentes = g.Where(d => Formato.Vacio(d.Anulado)).ToList();
                // Sums a field over current rows, with empty values counting as 0: amounts 1000,
                // DBNull and 250 give '1250'.
                Func<Func<Libro_Detalle, object>, string> suma = campo => vigentes.Sum(d => Formato.Numero(campo(d)) ?? 0).ToString("0");
                XmlElement tot = grupo(resumen, "TotalesPeriodo");
                nodo(tot, "TpoDoc", g.Key);
                nodo(tot, "TotDoc", vigentes.Count.ToString());
                // Five rows with two annulled give TotDoc 3 and TotAnulado 2; with none annulled,
                // TotAnulado is left out.
                if (vigentes.Count < g.Count())
                    nodo(tot, "TotAnulado", (g.Count() - vigentes.Count).ToString());
                nodo(tot, "TotMntExe", suma(d => d.MontoExento));
                nodo(tot, "TotMntNeto", suma(d => d.MontoNeto));
                nodo(tot, "TotMntIVA", suma(d => d.MontoIVA));
                // Optional totals appear only when at least one current row has a value, so the
                // tags are not written with zero.
                if (vigentes.Any(d => !Formato.Vacio(d.MontoActivoFijo)))
                {
                    nodo(tot, "TotMntActivoFijo", suma(d => d.MontoActivoFijo));
                    nodo(tot, "TotMntIVAActivoFijo", suma(d => d.MontoIVAActivoFijo));
                }
                // One TotIVANoRec per distinct code, each with its row count and its summed
                // amount.
                foreach (var cod in vigentes.Where(d => !Formato.Vacio(d.CodIVANoRecuperable)).GroupBy(d => Formato.Entero(d.CodIVANoRecuperable)))
                {
                    XmlElement nr = grupo(tot, "TotIVANoRec");
                    nodo(nr, "CodIVANoRec", cod.Key);
                    nodo(nr, "TotOpIVANoRec", cod.Count().ToString());
                    nodo(nr, "TotMntIVANoRec", cod.Sum(d => Formato.Numero(d.MontoIVANoRecuperable) ?? 0).ToString("0"));
                }
                if (vigentes.Any(d => !Formato.Vacio(d.IVAUsoComun)))
                {
                    // Counts the current rows that carry a common-use VAT value.
                    nodo(tot, "TotOpIVAUsoComun", vigentes.Count(d => !Formato.Vacio(d.IVAUsoComun)).ToString());
                    nodo(tot, "TotIVAUsoComun", suma(d => d.IVAUsoComun));
                }
                // One TotOtrosImp per distinct tax code, with the summed amounts for that code.
                foreach (var cod in vigentes.Where(d => !Formato.Vacio(d.CodOtroImpuesto)).GroupBy(d => Formato.Entero(d.CodOtroImpuesto)))
                {
                    XmlElement oi = grupo(tot, "TotOtrosImp");
                    nodo(oi, "CodImp", cod.Key);
                    nodo(oi, "TotMntImp", cod.Sum(d => Formato.Numero(d.MontoOtroImpuesto) ?? 0).ToString("0"));
                }
                if (vigentes.Any(d => !Formato.Vacio(d.MontoSinCredito)))
                    nodo(tot, "TotImpSinCredito", suma(d => d.MontoSinCredito));
                nodo(tot, "TotMntTotal", suma(d => d.MontoTotal));
                if (vigentes.Any(d => !Formato.Vacio(d.IVANoRetenido)))
                    nodo(tot, "TotIVANoRetenido", suma(d => d.IVANoRetenido));
            }
            // Every row is written, annulled ones included, in list order.
            foreach (Libro_Detalle d in this.Detalles)
            {
                XmlElement det = grupo(envio, "Detalle");
                nodo(det, "TpoDoc", Formato.Entero(d.TipoDocumento));
                nodo(det, "NroDoc", Formato.Entero(d.NumeroDocumento));
                // Only the first character of Anulado is kept.
                nodo(det, "Anulado", Formato.Texto(d.Anulado, 1));
                nodo(det, "TasaImp", Formato.Decimal(d.TasaImpuesto));
                nodo(det, "FchDoc", Formato.Fecha(d.FechaDocumento));
                nodo(det, "RUTDoc", Formato.Rut(d.RutDocumento));
                nodo(det, "RznSoc", Formato.Texto(d.RazonSocial, 50));
                nodo(det, "MntExe", Formato.Entero(d.MontoExento));
                nodo(det, "MntNeto", Formato.Entero(d.MontoNeto));
                nodo(det, "MntIVA", Formato.Entero(d.MontoIVA));
                nodo(det, "MntActivoFijo", Formato.Entero(d.MontoActivoFijo));
                nodo(det, "MntIVAActivoFijo", Formato.Entero(d.MontoIVAActivoFijo));
                // The group is written only when a code is present, so its amount is never left
                // without a code.
                if (!Formato.Vacio(d.CodIVANoRecuperable))
                {
                    XmlElement nr = grupo(det, "IVANoRec");
                    nodo(nr, "CodIVANoRec", Formato.Entero(d.CodIVANoRecuperable));
                    nodo(nr, "MntIVANoRec", Formato.Entero(d.MontoIVANoRecuperable));
                }
                nodo(det, "IVAUsoComun", Formato.Entero(d.IVAUsoComun));
                if (!Formato.Vacio(d.CodOtroImpuesto))
                {
                    XmlElement oi = grupo(det, "OtrosImp");
                    nodo(oi, "CodImp", Formato.Entero(d.CodOtroImpuesto));
                    nodo(oi, "TasaImp", Formato.Decimal(d.TasaOtroImpuesto));
                    nodo(oi, "MntImp", Formato.Entero(d.MontoOtroImpuesto));
                }
                nodo(det, "MntSinCred", Formato.Entero(d.MontoSinCredito));
                nodo(det, "MntTotal", Formato.Entero(d.MontoTotal));
                nodo(det, "IVANoRetenido", Formato.Entero(d.IVANoRetenido));
            }
            return firmar(envio);
        }

        /// <summary>Arma y firma el LibroGuia; queda en LibroFirmado. Las guías de venta (tipo de operación 1) se totalizan aparte.</summary>
        public XmlDocument crearLibroGuiaXML()
        {
            XmlElement envio = caratula("LibroGuia", false);
            XmlElement resumen = grupo(envio, "ResumenPeriodo");
            // In the guide book, too, only rows with an empty Anulado enter the counts and
            // amounts.
            var vigentes = this.Detalles.Where(d => Formato.Vacio(d.Anulado)).ToList();
            Func<object, decimal> monto = v => Formato.Numero(v) ?? 0;
            // Counted over all rows: Anulado 1 adds to TotFolAnulado and Anulado 2 adds to
            // TotGuiaAnulada.
            nodo(resumen, "TotFolAnulado", this.Detalles.Count(d => Formato.Entero(d.Anulado) == "1").ToString());
            nodo(resumen, "TotGuiaAnulada", this.Detalles.Count(d => Formato.Entero(d.Anulado) == "2").ToString());
            // Operation type 1 is totalled here, apart from the other types.
            nodo(resumen, "TotGuiaVenta", vigentes.Count(d => Formato.Entero(d.TipoOperacion) == "1").ToString());
            nodo(resumen, "TotMntGuiaVta", vigentes.Where(d => Formato.Entero(d.TipoOperacion) == "1").Sum(d => monto(d.MontoTotal)).ToString("0"));
            // One TotTraslado per other operation type. Keys are strings, so ordering is textual.
            // An empty type forms its own group, whose TpoTraslado tag nodo leaves out.
            foreach (var g in vigentes.Where(d => Formato.Entero(d.TipoOperacion) != "1").GroupBy(d => Formato.Entero(d.TipoOperacion)).OrderBy(g => g.Key))
            {
                XmlElement tr = grupo(resumen, "TotTraslado");
                nodo(tr, "TpoTraslado", g.Key);
                nodo(tr, "CantGuia", g.Count().ToString());
                nodo(tr, "MntGuia", g.Sum(d => monto(d.MontoTotal)).ToString("0"));
            }
            foreach (Libro_Detalle d in this.Detalles)
            {
                XmlElement det = grupo(envio, "Detalle");
                nodo(det, "Folio", Formato.Entero(d.NumeroDocumento));
                nodo(det, "Anulado", Formato.Entero(d.Anulado));
                nodo(det, "TpoOper", Formato.Entero(d.TipoOperacion));
                nodo(det, "FchDoc", Formato.Fecha(d.FechaDocumento));
                nodo(det, "RUTDoc", Formato.Rut(d.RutDocumento));
                nodo(det, "RznSoc", Formato.Texto(d.RazonSocial, 50));
                nodo(det, "MntNeto", Formato.Entero(d.MontoNeto));
                nodo(det, "TasaImp", Formato.Decimal(d.TasaImpuesto));
                nodo(det, "IVA", Formato.Entero(d.MontoIVA));
                nodo(det, "MntTotal", Formato.Entero(d.MontoTotal));
            }
            return firmar(envio);
        }

        private XmlElement caratula(string raiz, bool compraVenta)
        {
            // Both are required; a null Detalles would fail inside the crear methods.
            if (this.Caratula == null || this.Detalles == null)
                throw new Exception("El libro debe tener carátula y detalle.");
            XmlDocument doc = new XmlDocument();
            // Kept so that the serialized text firmar reparses matches what is built here.
            doc.PreserveWhitespace = true;
            // The root is created in the SII namespace; grupo places every descendant in the same
            // namespace.
            XmlElement libro = doc.CreateElement(raiz, DTE.EspacioSII);
            libro.SetAttribute("version", "1.0");
            doc.AppendChild(libro);
            XmlElement envio = grupo(libro, "EnvioLibro");
            // firmar signs by this ID, so it must be unique within the document.
            envio.SetAttribute("ID", "Libro" + this.Caratula.PeriodoTributario.Replace("-", ""));
            XmlElement car = grupo(envio, "Caratula");
            nodo(car, "RutEmisorLibro", Formato.Rut(this.Caratula.RutEmisorLibro));
            nodo(car, "RutEnvia", Formato.Rut(this.Caratula.RutEnvia));
            nodo(car, "PeriodoTributario", this.Caratula.PeriodoTributario);
            nodo(car, "FchResol", this.Caratula.FechaResolucion.ToString("yyyy-MM-dd"));
            nodo(car, "NroResol", Formato.Entero(this.Caratula.NumeroResolucion) ?? "0");
            if (compraVenta)
                nodo(car, "TipoOperacion", this.Caratula.TipoOperacion);
            nodo(car, "TipoLibro", this.Caratula.TipoLibro);
            nodo(car, "TipoEnvio", this.Caratula.TipoEnvio);
            nodo(car, "FolioNotificacion", Formato.Entero(this.Caratula.FolioNotificacion));
            return envio;
        }

        private XmlDocument firmar(XmlElement envio)
        {
            // The timestamp is local time, written as the last child of EnvioLibro before signing
            // so that the digest covers it.
            nodo(envio, "TmstFirma", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
            XmlDocument firmado = new XmlDocument();
            firmado.PreserveWhitespace = true;
            // The document is rebuilt from its serialized text with the shared declaration, so the
            // tree that is signed is the one returned. PreserveWhitespace keeps that text
            // unchanged.
            firmado.LoadXml(DTE.Declaracion + envio.OwnerDocument.DocumentElement.OuterXml);
            // The Signature becomes the last child of the root, after EnvioLibro, and references
            // its ID.
            firmado.DocumentElement.AppendChild(Firma.FirmarXml(firmado, envio.GetAttribute("ID"), this.Certificado));
            this.LibroFirmado = firmado;
            return firmado;
        }

        private static XmlElement grupo(XmlElement padre, string nombre)
        {
            // Creating each element in the SII namespace keeps the serializer from writing
            // xmlns="" on children of the namespaced root.
            return (XmlElement)padre.AppendChild(padre.OwnerDocument.CreateElement(nombre, DTE.EspacioSII));
        }

        /// <summary>Agrega el elemento con su valor; un valor nulo no se informa.</summary>
        private static void nodo(XmlElement padre, string nombre, string valor)
        {
            // A null value comes from Formato when the input is empty, and no element is added.
            if (valor != null)
                grupo(padre, nombre).InnerText = valor;
        }
    }
}
