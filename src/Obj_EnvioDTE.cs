/*
 * Holds one DTE submission to the SII and the SII's replies as untyped values. Each getter passes
 * through valor, so unset fields read as DBNull.Value instead of null. Assigning RespuestaXML or
 * ResultadoXML validates the text with leerXML, keeps only the root element's outer XML, and fills
 * derived fields through texto, numero and fecha. Those assignments overwrite the derived fields,
 * so values set by hand on Status, TrackID, FechaEnvio, FactorAceptacion or FechaResultado must
 * come after the XML.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Util;

namespace Ventas
{
    /// <summary>
    /// Envío DTE al SII: el sobre firmado, la respuesta de la subida (RECEPCIONDTE) y el resultado de
    /// la revisión que el SII manda por correo (RESULTADO_ENVIO). Lo no asignado se lee como DBNull.Value.
    /// </summary>
    public class Obj_EnvioDTE
    {
        /// <summary>
        /// Null means unset; fields filled from XML also become null when their element is missing
        /// or its text can't be read.
        /// </summary>
        private object _CodEnvioDTE, _RutEmisor, _RazonSocialEmisor, _RutEnvia, _RutReceptor, _RazonSocialReceptor,
            _RutCliente, _RazonSocialCliente, _EmailCliente, _FechaEnvio, _EnvioDTEXML, _RespuestaXML, _Status, _TrackID,
            _Resultado, _ResultadoXML, _FactorAceptacion, _FechaResultado, _Vigente;
        /// <summary>
        /// Never null, but RespuestaXML swaps in a new list on every assignment, so a list taken
        /// earlier from Errores stops showing the current response.
        /// </summary>
        private List<string> _Errores = new List<string>();

        private static object valor(object v)
        {
            return v ?? DBNull.Value;
        }

        public object CodEnvioDTE
        {
            get { return valor(this._CodEnvioDTE); }
            // Null, DBNull or the text "null" clear the code. Any other value must be non-empty,
            // at most 9 characters, an int and not negative: "123" stores 123, "-5" fails only the
            // sign check, and "1234567890" fails on length. The 9-character limit keeps every
            // accepted value within int range.
            set
            {
                if (value == null || value == DBNull.Value || value.ToString().Equals("null"))
                    this._CodEnvioDTE = DBNull.Value;
                else
                {
                    if (value.ToString().Equals(""))
                        throw new Exception("El código del envío DTE no puede estar vacío.");
                    if (value.ToString().Length > 9)
                        throw new Exception("El código del envío DTE no puede tener más de 9 dígitos.");
                    int cod;
                    if (!int.TryParse(value.ToString(), out cod))
                        throw new Exception("El código del envío DTE debe ser numérico y entero.");
                    if (cod < 0)
                        throw new Exception("El código del envío DTE no debe ser menor que cero.");
                    this._CodEnvioDTE = cod;
                }
            }
        }
        public object RutEmisor { get { return valor(_RutEmisor); } set { _RutEmisor = value; } }
        public object RazonSocialEmisor { get { return valor(_RazonSocialEmisor); } set { _RazonSocialEmisor = value; } }
        public object RutEnvia { get { return valor(_RutEnvia); } set { _RutEnvia = value; } }
        public object RutReceptor { get { return valor(_RutReceptor); } set { _RutReceptor = value; } }
        public object RazonSocialReceptor { get { return valor(_RazonSocialReceptor); } set { _RazonSocialReceptor = value; } }
        public object RutCliente { get { return valor(_RutCliente); } set { _RutCliente = value; } }
        public object RazonSocialCliente { get { return valor(_RazonSocialCliente); } set { _RazonSocialCliente = value; } }
        public object EmailCliente { get { return valor(_EmailCliente); } set { _EmailCliente = value; } }
        public object FechaEnvio { get { return valor(_FechaEnvio); } set { _FechaEnvio = value; } }
        public object EnvioDTEXML { get { return valor(_EnvioDTEXML); } set { _EnvioDTEXML = value; } }

        /// <summary>El sobre sin la declaración &lt;?xml ...?&gt;, como se guarda en la base de datos.</summary>
        public object EnvioDTEXML_SinDeclaracion
        {
            // Reads the raw field, so null and DBNull both give DBNull. After leading whitespace
            // is trimmed, a leading "<?xml" declaration is cut at its first "?>": "<?xml
            // version="1.0"?> <EnvioDTE>..." becomes "<EnvioDTE>...".
            get
            {
                if (this._EnvioDTEXML == null || this._EnvioDTEXML == DBNull.Value)
                    return DBNull.Value;
                string xml = this._EnvioDTEXML.ToString().TrimStart();
                if (xml.StartsWith("<?xml"))
                    xml = xml.Substring(xml.IndexOf("?>") + 2).TrimStart();
                return xml;
            }
        }

        /// <summary>
        /// Respuesta del SII a la subida (RECEPCIONDTE). Al asignarla se leen STATUS, TRACKID, TIMESTAMP
        /// (FechaEnvio) y los DETAIL/ERROR (Errores). Se guarda sin declaración, para el campo xml.
        /// </summary>
        public object RespuestaXML
        {
            get { return valor(this._RespuestaXML); }
            // Errors are reset first, even for empty input; empty input stores DBNull and keeps
            // Status, TrackID and FechaEnvio. Invalid XML or a different root makes leerXML throw
            // before any other field changes. A missing STATUS, TRACKID or TIMESTAMP sets its
            // field to null, and each DETAIL/ERROR text is added trimmed, in document order.
            set
            {
                this._Errores = new List<string>();
                if (value == null || value == DBNull.Value || value.ToString() == string.Empty)
                {
                    this._RespuestaXML = DBNull.Value;
                    return;
                }
                XmlDocument doc = leerXML(value.ToString(), "RECEPCIONDTE", "La respuesta del SII");
                this._RespuestaXML = doc.DocumentElement.OuterXml;
                this._Status = texto(doc, "/RECEPCIONDTE/STATUS");
                this._TrackID = texto(doc, "/RECEPCIONDTE/TRACKID");
                this._FechaEnvio = fecha(texto(doc, "/RECEPCIONDTE/TIMESTAMP"));
                foreach (XmlNode err in doc.SelectNodes("/RECEPCIONDTE/DETAIL/ERROR"))
                    this._Errores.Add(err.InnerText.Trim());
            }
        }
        public object Status { get { return valor(_Status); } set { _Status = value; } }
        public object TrackID { get { return valor(_TrackID); } set { _TrackID = value; } }
        public List<string> Errores { get { return this._Errores; } }
        public object Resultado { get { return valor(_Resultado); } set { _Resultado = value; } }

        /// <summary>
        /// Resultado de la revisión del envío (RESULTADO_ENVIO, adjunto del correo del SII). Al asignarlo
        /// se calcula FactorAceptacion = aceptados / informados (los aceptados con reparos no cuentan como
        /// aceptados) y FechaResultado desde IDENTIFICACION/TMSTRECEPCION.
        /// </summary>
        public object ResultadoXML
        {
            get { return valor(this._ResultadoXML); }
            // Factor and date are cleared before validation, so empty or rejected input leaves
            // them unset; a rejected value keeps the previous _ResultadoXML.
            set
            {
                this._FactorAceptacion = null;
                this._FechaResultado = null;
                if (value == null || value == DBNull.Value || value.ToString() == string.Empty)
                {
                    this._ResultadoXML = DBNull.Value;
                    return;
                }
                XmlDocument doc = leerXML(value.ToString(), "RESULTADO_ENVIO", "El resultado del envío");
                this._ResultadoXML = doc.DocumentElement.OuterXml;
                // Sums INFORMADO and ACEPTA over all SUBTOTAL rows, counting missing or
                // non-numeric values as 0. Subtotals 10/8 and 5/4 give 12/15 = 0.8, and 2 of 3
                // gives 0.6667 after rounding to four places. With nothing informed the factor
                // stays null, which avoids a division by zero.
                decimal informados = 0, aceptados = 0;
                foreach (XmlNode st in doc.SelectNodes("/RESULTADO_ENVIO/ESTADISTICA/SUBTOTAL"))
                {
                    informados += numero(st.SelectSingleNode("INFORMADO"));
                    aceptados += numero(st.SelectSingleNode("ACEPTA"));
                }
                if (informados > 0)
                    this._FactorAceptacion = Math.Round(aceptados / informados, 4);
                this._FechaResultado = fecha(texto(doc, "/RESULTADO_ENVIO/IDENTIFICACION/TMSTRECEPCION"));
            }
        }
        public object FactorAceptacion { get { return valor(_FactorAceptacion); } set { _FactorAceptacion = value; } }
        public object FechaResultado { get { return valor(_FechaResultado); } set { _FechaResultado = value; } }
        public object Vigente { get { return valor(_Vigente); } set { _Vigente = value; } }
        public List<Obj_Archivo> ArchivosPDF { get; set; }

        /// <summary>
        /// The text is trimmed first because LoadXml rejects whitespace before a declaration. Only
        /// XmlException is rewrapped with the caller's name. The root check compares the qualified
        /// name exactly, so a prefixed root is rejected.
        /// </summary>
        private static XmlDocument leerXML(string xml, string raiz, string nombre)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(xml.Trim());
            }
            catch (XmlException ex)
            {
                throw new Exception(nombre + " no es un XML válido: " + ex.Message);
            }
            if (doc.DocumentElement.Name != raiz)
                throw new Exception(nombre + " no es un " + raiz + ".");
            return doc;
        }

        /// <summary>
        /// Blank text counts as absent and returns null, so callers store null (read as DBNull)
        /// rather than an empty string.
        /// </summary>
        private static object texto(XmlDocument doc, string ruta)
        {
            XmlNode n = doc.SelectSingleNode(ruta);
            if (n == null || n.InnerText.Trim() == string.Empty)
                return null;
            return n.InnerText.Trim();
        }

        /// <summary>
        /// Invariant culture with NumberStyles.Number reads "1,000" as 1000 and "1.5" as 1.5 on any
        /// machine locale; a missing node or unparsable text gives 0.
        /// </summary>
        private static decimal numero(XmlNode n)
        {
            decimal d;
            if (n != null && decimal.TryParse(n.InnerText.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out d))
                return d;
            return 0;
        }

        /// <summary>Fechas del SII: "aaaa-mm-dd hh:mm:ss" o "dd/mm/aaaa hh:mm:ss"; sin fecha legible queda nula.</summary>
        private static object fecha(object texto)
        {
            // Matching is exact, so seconds are required, and fractions of a second or a time zone
            // make the result null. The parsed DateTime has unspecified kind.
            DateTime d;
            if (texto != null && DateTime.TryParseExact(texto.ToString(), new string[] { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-ddTHH:mm:ss", "dd/MM/yyyy HH:mm:ss", "dd-MM-yyyy HH:mm:ss" },
                CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                return d;
            return null;
        }
    }
}
