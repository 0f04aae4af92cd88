/*
 * Holds the values of one record (document and internal numbers, amounts, tax rates and codes,
 * identifiers, names and dates) and checks each value as it is assigned. Every property takes and
 * returns object, so a setter can receive form text, a database value, null or DBNull. The setter
 * then either stores a typed value, stores DBNull.Value, or throws an Exception with a Spanish
 * message. Each getter turns an unset field into DBNull.Value. The permiteValoresVacios flag,
 * fixed at construction, decides whether most setters store an empty string as DBNull or reject
 * it. The company code is kept in an Obj_Empresa instance, and the document and guide types share
 * one Obj_DatosComunes instance.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace Ventas
{
    /// <summary>
    /// After a successful set, a field holds a boxed long, int, decimal, DateTime or string, or
    /// DBNull.Value, depending on the property. Callers that read a value back must check for
    /// DBNull and cast to the type that property stores.
    /// </summary>
    public class Obj_Libro
    {
        /// <summary>
        /// Backing fields start as null. Each getter replaces null with DBNull.Value on the first
        /// read, so a field stays null only until it is first read or set.
        /// </summary>
        private object _NumeroInterno;
        /// <summary>
        /// Shared by TipoDocumento and TipoGuia. Either setter replaces the whole object, so after
        /// both are set the current instance only holds a value from the setter that ran last.
        /// </summary>
        private Obj_DatosComunes dc;
        /// <summary>
        /// Created by the CodEmpresa getter when it is still null, and replaced by the CodEmpresa
        /// setter. This class keeps no company code of its own.
        /// </summary>
        private Obj_Empresa em;
        private object _TasaImpuesto;
        private object _NumeroDocumento;
        private object _FechaDocumento;
        private object _RutEmisor;
        private object _RazonSocialEmisor;
        private object _MontoExento;
        private object _MontoNeto;
        private object _MontoIVA;
        private object _MontoIVARetenido;
        private object _MontoTotal;
        private object _Periodo;
        private object _TipoLibro;
        private object _TipoEnvio;
        private object _FolioAnulado;
        private object _CodLibro;
        private object _TipoImpuesto;
        private object _CodIVANoRecuperable;
        private object _MontoIVANoRecuperable;
        private object _IVAUsoComun;
        private object _CodOtroImpuestoConCredito;
        private object _TasaOtroImpuestoConCredito;
        private object _MontoOtroImpuestoConCredito;
        private object _MontoOtroImpuestoSinCredito;
        private object _MontoActivoFijo;
        private object _MontoIVAActivoFijo;
        private object _IVANoRetenido;
        private object _RutReceptor;
        private object _RazonSocialReceptor;
        private object _FechaDesde;
        private object _FechaHasta;
        private object _FolioNotificacion;
        /// <summary>
        /// Default true: an empty string is stored as DBNull. When false, most setters throw on an
        /// empty string. CodIVANoRecuperable and the nine properties after it ignore the flag and
        /// always store empty text as DBNull. FolioNotificacion rejects empty text whatever the
        /// flag, and so does TipoImpuesto, because it has no empty branch.
        /// </summary>
        private bool permiteValoresVacios = true;
        /// <summary>
        /// Set by BD_Util when the object is built, before either constructor body runs. Only the
        /// two rate setters use it. They use it both as the replacement for each non-digit
        /// character and as the character the text is split on.
        /// </summary>
        private string separador = new BD_Util().getSeparadorDecimales();

        /// <summary>
        /// Keeps permiteValoresVacios at true, so setters store empty strings as DBNull instead of
        /// throwing.
        /// </summary>
        public Obj_Libro()
        {
        }

        /// <summary>
        /// Pass false to make most setters reject empty strings. The flag has no setter, so it has
        /// to be chosen here, before any property is assigned.
        /// </summary>
        public Obj_Libro(bool permiteValoresVacios)
        {
            this.permiteValoresVacios = permiteValoresVacios;
        }

        #region Propiedades

        /// <summary>
        /// Accepts a non-negative whole number of at most ten digits and stores it as a boxed long.
        /// </summary>
        public object CodLibro
        {
            get
            {
                // Storing DBNull.Value back into the field means later reads return the same
                // DBNull.Value without running this test again.
                if (_CodLibro == null)
                    _CodLibro = DBNull.Value;
                return _CodLibro; 
            }
            set
            {
                // The limit is compared with the digit count of the parsed number, not with the
                // length of the input text.
                int maximoDigitos = 10;

                // The checks run in order. First null, then the text "null" or DBNull, then an
                // empty string when permiteValoresVacios is true. Each of these stores
                // DBNull.Value. The text test compares value.ToString(), so any object whose text
                // is exactly "null" is treated the same way.
                if (value == null)
                    _CodLibro = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _CodLibro = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _CodLibro = DBNull.Value;
                else
                {
                    // This throw can only happen when permiteValoresVacios is false, because an
                    // empty string with the flag true was already turned into DBNull above.
                    if (!permiteValoresVacios && value.ToString() == string.Empty)
                        throw new Exception("El código del libro no puede estar vacío.");

                    long v = 0;
                    // Emptiness was tested on the untrimmed text, so "   " gets past those checks.
                    // It then trims to "" and fails here with the numeric message. The input "
                    // 0042 " parses to 42, which has two digits and is stored as 42. "12345678901"
                    // parses but has eleven digits and is rejected. "-3" parses and then fails the
                    // below-zero check.
                    if (!long.TryParse(value.ToString().Trim(), out v))
                        throw new Exception("El código del libro debe ser numérico y entero.");
                    else if (v < 0)
                        throw new Exception("El código del libro no debe ser menor que cero.");
                    else if (v.ToString().Length > maximoDigitos)
                        throw new Exception("El código del libro no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    else
                        _CodLibro = v;
                }
            }
        }

        /// <summary>
        /// Reading and writing both go through an Obj_Empresa instance. Any checks on the value are
        /// whatever Obj_Empresa.CodEmpresa itself applies.
        /// </summary>
        public object CodEmpresa
        {
            get
            {
                // A read before any set creates a new Obj_Empresa and returns that instance's
                // CodEmpresa, which is not necessarily DBNull.
                if (em == null)
                    em = new Obj_Empresa();

                return em.CodEmpresa;
            }
            set
            {
                // Each set builds a fresh Obj_Empresa, so nothing held by the previous instance
                // carries over into the new one.
                em = new Obj_Empresa();
                em.CodEmpresa = value;
            }
        }

        /// <summary>
        /// Kept as text rather than converted to a date, unlike FechaDocumento, FechaDesde and
        /// FechaHasta.
        /// </summary>
        public object Periodo
        {
            get
            {
                if (_Periodo == null)
                    _Periodo = DBNull.Value;
                return _Periodo;
            }
            // The text "null" and DBNull are tested only after the empty-string check, which
            // leaves DBNull out because its ToString is an empty string.
            set
            {
                // The first two branches store DBNull for null, and for empty text when
                // permiteValoresVacios is true. Because DBNull's text is empty, DBNull is also
                // stored as DBNull on this second branch.
                if (value == null)
                    _Periodo = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _Periodo = DBNull.Value;
                else
                {
                    // With the flag false, "" throws here. DBNull passes this test and is stored
                    // as DBNull by the next branch.
                    if (!permiteValoresVacios && value != DBNull.Value && value.ToString() == string.Empty)
                        throw new Exception("El periodo no puede estar vacío.");
                    else if (value.ToString().Equals("null") || value == DBNull.Value)
                        _Periodo = DBNull.Value;
                    else
                    {
                        try
                        {
                            // Any other value is stored as its ToString() text, untrimmed. No
                            // length limit and no date layout is checked, so surrounding spaces
                            // stay part of the stored period.
                            _Periodo = value.ToString();
                        }
                        catch
                        {
                            throw new Exception("El periodo debe estar en formato dd-mm-aaaa");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Text of at most ten characters, stored trimmed.
        /// </summary>
        public object TipoLibro
        {
            get
            {
                if (_TipoLibro == null)
                    _TipoLibro = DBNull.Value;
                return _TipoLibro;
            }
            set
            {
                // The limit is compared with the untrimmed text, so surrounding spaces count
                // toward the ten characters.
                int largo = 10;

                // Null, the text "null", DBNull, and empty text when the flag is true all become
                // DBNull. Otherwise "" throws, more than ten characters throws, and the rest is
                // trimmed and stored. Example: "  ABC  " has seven characters and is stored as
                // "ABC". The three letters "ABC" padded with four spaces on each side make eleven
                // characters and are rejected.
                if (value == null)
                    _TipoLibro = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _TipoLibro = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _TipoLibro = DBNull.Value;
                else
                    if (value.ToString() == string.Empty)
                        throw new Exception("El tipo de libro no puede estar vacío.");
                    else if (value.ToString().Length > largo)
                        throw new Exception("El tipo de libro no puede tener más de " + largo.ToString() + " carácteres");
                    else
                        _TipoLibro = value.ToString().Trim();
            }
        }

        /// <summary>
        /// Text of at most ten characters, stored trimmed. It uses the same rules as TipoLibro.
        /// </summary>
        public object TipoEnvio
        {
            get
            {
                if (_TipoEnvio == null)
                    _TipoEnvio = DBNull.Value;
                return _TipoEnvio;
            }
            set
            {
                // Like TipoLibro, the length limit is checked before trimming, so leading and
                // trailing spaces count toward the ten.
                int largo = 10;

                // The same order as in TipoLibro. The empty-string throw further down is reached
                // only when permiteValoresVacios is false.
                if (value == null)
                    _TipoEnvio = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _TipoEnvio = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _TipoEnvio = DBNull.Value;
                else
                    if (value.ToString() == string.Empty)
                        throw new Exception("El tipo de envio no puede estar vacío.");
                    else if (value.ToString().Length > largo)
                        throw new Exception("El tipo de envio no puede tener más de " + largo.ToString() + " carácteres");
                    else
                        _TipoEnvio = value.ToString().Trim();
            }
        }

        /// <summary>
        /// A whole number from 0 to 999. It is parsed as a short and stored as a boxed int.
        /// </summary>
        public object FolioNotificacion
        {
            get
            {
                if (_FolioNotificacion == null)
                    _FolioNotificacion = DBNull.Value;
                return _FolioNotificacion;
            }
            set
            {
                // A short can hold up to five digits, so this three-digit limit is the tighter
                // bound on the value.
                int maximoDigitos = 3;

                // permiteValoresVacios is never read in this setter. Null, "null" and DBNull
                // become DBNull, but an empty string always throws, even on an object built with
                // the flag set to true.
                if (value == null)
                    _FolioNotificacion = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _FolioNotificacion = DBNull.Value;
                else
                {
                    if (value.ToString() == string.Empty)
                        throw new Exception("El folio de notificacion no puede estar vacío.");

                    short v = 0;
                    // short.TryParse fails for anything above 32767, giving the numeric message.
                    // Values from 1000 to 32767 parse but fail the three-digit check. Example:
                    // "045" parses to 45, which has two digits and is stored as the int 45.
                    if (!short.TryParse(value.ToString().Trim(), out v))
                        throw new Exception("El folio de notificacion debe ser numérico, entero y menor a 32000");
                    else if (v < 0)
                        throw new Exception("El folio de notificacion no debe ser menor que cero.");
                    else if (v.ToString().Length > maximoDigitos)
                        throw new Exception("El folio de notificacion no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    else
                        _FolioNotificacion = (int)v;
                }
            }
        }

        /// <summary>
        /// Kept as text, not parsed, so letters and other characters are allowed within the limit
        /// of ten characters.
        /// </summary>
        public object NumeroInterno
        {
            get
            {
                if (_NumeroInterno == null)
                    _NumeroInterno = DBNull.Value;
                return _NumeroInterno;
            }
            set
            {
                // As in the text properties above, the limit applies to the untrimmed text and the
                // stored value is trimmed.
                int largo = 10;

                // Null, "null", DBNull, and empty text when the flag is true all become DBNull.
                // The empty-string throw that follows can only fire when permiteValoresVacios is
                // false.
                if (value == null)
                    _NumeroInterno = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _NumeroInterno = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _NumeroInterno = DBNull.Value;
                else
                    if (!permiteValoresVacios && value.ToString() == string.Empty)
                        throw new Exception("El número interno no puede estar vacío.");
                    else if (value.ToString().Length > largo)
                        throw new Exception("El número interno no puede tener más de " + largo.ToString() + " carácteres");
                    else
                        _NumeroInterno = value.ToString().Trim();
            }
        }

        /// <summary>
        /// Read from and written to the shared dc object as its TipoDT. This class applies no check
        /// of its own to the value.
        /// </summary>
        public object TipoDocumento
        {

            get
            {
                // A read before any set creates Obj_DatosComunes(true) and returns its TipoDT.
                // Later reads reuse that same instance until a setter replaces it.
                if (dc == null)
                    dc = new Obj_DatosComunes(true);

                return dc.TipoDT;
            }
            set
            {
                // This setter and the TipoGuia setter both build a new dc. After both are set, the
                // one set first is read from the new instance, not from the object it was written
                // to.
                dc = new Obj_DatosComunes(true);
                dc.TipoDT = value;
            }
        }

        /// <summary>
        /// Read from and written to the same shared dc object as TipoDocumento, as its TipoGuia.
        /// </summary>
        public object TipoGuia
        {

            get
            {
                // As in TipoDocumento, the first read creates dc if neither setter has run yet.
                if (dc == null)
                    dc = new Obj_DatosComunes(true);

                return dc.TipoGuia;
            }
            set
            {
                // Replacing dc here means a TipoDocumento set earlier is read afterwards from this
                // new Obj_DatosComunes(true) instance.
                dc = new Obj_DatosComunes(true);
                dc.TipoGuia = value;
            }
        }

        /// <summary>
        /// A non-negative whole number of at most ten digits, stored as a boxed long, with the same
        /// rules as CodLibro.
        /// </summary>
        public object NumeroDocumento
        {
            get
            {
                if (_NumeroDocumento == null)
                    _NumeroDocumento = DBNull.Value;
                return _NumeroDocumento;
            }
            set
            {
                // The limit counts the digits of the parsed long, so leading zeros in the input do
                // not count.
                int maximoDigitos = 10;

                // Null, "null", DBNull, and empty text when the flag is true become DBNull.
                // Otherwise the text is trimmed, parsed as a long and checked for sign and digit
                // count.
                if (value == null)
                    _NumeroDocumento = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _NumeroDocumento = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _NumeroDocumento = DBNull.Value;
                else
                {
                    if (!permiteValoresVacios && value.ToString() == string.Empty)
                        throw new Exception("El número de documento no puede estar vacío.");

                    long v = 0;
                    // Example: "  987 " is stored as 987. "1.000" fails to parse because a
                    // separator is not allowed, and "+15" parses to 15 and is stored.
                    if (!long.TryParse(value.ToString().Trim(), out v))
                        throw new Exception("El número de documento debe ser numérico y entero.");
                    else if (v < 0)
                        throw new Exception("El número de documento no debe ser menor que cero.");
                    else if (v.ToString().Length > maximoDigitos)
                        throw new Exception("El número de documento no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    else
                        _NumeroDocumento = v;
                }
            }
        }

        /// <summary>
        /// A single character at most, stored trimmed.
        /// </summary>
        public object FolioAnulado
        {
            get
            {
                if (_FolioAnulado == null)
                    _FolioAnulado = DBNull.Value;
                return _FolioAnulado;
            }
            set
            {
                // The limit is checked before trimming, so " X" has two characters and is
                // rejected, while "X" is stored.
                int largo = 1;

                // Null, "null", DBNull, and empty text when the flag is true become DBNull. With
                // the flag false, "" throws. Anything longer than one character throws before it
                // is trimmed.
                if (value == null)
                    _FolioAnulado = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _FolioAnulado = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _FolioAnulado = DBNull.Value;
                else
                    if (!permiteValoresVacios && value.ToString() == string.Empty) 
                        throw new Exception("El folio anulado no puede estar vacío.");
                    else if (value.ToString().Length > largo)
                        throw new Exception("El folio anulado no puede tener más de " + largo.ToString() + " carácteres");
                    else
                        _FolioAnulado = value.ToString().Trim();
            }
        }

        /// <summary>
        /// A single digit, 0 to 9, stored as a boxed int.
        /// </summary>
        public object TipoImpuesto
        {
            get
            {
                if (_TipoImpuesto == null)
                    _TipoImpuesto = DBNull.Value;
                return _TipoImpuesto;
            }
            set
            {
                // Any short from 10 upward has more than one digit, so only 0 to 9 can be stored.
                int maximoDigitos = 1;

                // There is no branch that turns an empty string into DBNull here. With the flag
                // false, "" throws the empty message. With the flag true, "" reaches
                // short.TryParse and throws the numeric message. Either way an empty string is
                // rejected, and only null, "null" and DBNull give DBNull.
                if (value == null)
                    _TipoImpuesto = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _TipoImpuesto = DBNull.Value;
                else
                {
                    if (!permiteValoresVacios && value.ToString() == string.Empty)
                        throw new Exception("El tipo de impuesto no puede estar vacío.");

                    short v = 0;
                    // Example: "3" is stored as 3. "10" parses but has two digits and throws. "-1"
                    // parses and throws the below-zero message. "40000" is outside the range of
                    // short and gives the numeric message.
                    if (!short.TryParse(value.ToString().Trim(), out v))
                        throw new Exception("El tipo de impuesto debe ser numérico, entero y menor a 32000");
                    else if (v < 0)
                        throw new Exception("El tipo de impuesto no debe ser menor que cero.");
                    else if (v.ToString().Length > maximoDigitos)
                        throw new Exception("El tipo de impuesto no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    else
                        _TipoImpuesto = (int)v;
                }
            }
        }

        /// <summary>
        /// A non-negative rate with at most three whole digits and two decimals, stored as a boxed
        /// decimal.
        /// </summary>
        public object TasaImpuesto
        {
            get
            {
                if (_TasaImpuesto == null)
                    _TasaImpuesto = DBNull.Value;
                return _TasaImpuesto;
            }
            set
            {
                // The two length counters start at zero. A part that is not present counts as zero
                // digits and passes its check.
                int largoEnteros = 0, largoDecimales = 0, largoPermitidoEnteros = 3, largoPermitidoDecimales = 2;
                string mensaje1 = "La tasa del impuesto no puede estar vacía.", mensaje2 = "La tasa del impuesto no puede tener más de " + largoPermitidoEnteros.ToString() + " enteros.",
                    mensaje3 = "La tasa del impuesto no puede tener más de " + largoPermitidoDecimales.ToString() + " decimales",
                mensaje4 = "La tasa del impuesto debe ser numérica.", mensaje5 = "La tasa del impuesto no puede ser menor que cero.";

                // Null, "null", DBNull, and empty text when the flag is true become DBNull. The
                // block below runs only for non-empty text, or for "" when the flag is false.
                if (value == null)
                    _TasaImpuesto = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _TasaImpuesto = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _TasaImpuesto = DBNull.Value;
                else
                {
                    // Can only fire when permiteValoresVacios is false, because the empty case
                    // with the flag true was handled above.
                    if (!permiteValoresVacios && value.ToString() == string.Empty)
                        throw new Exception(mensaje1);
                    
                    // As in TasaOtroImpuestoConCredito, a leading minus is removed and remembered
                    // first, so "-5" is reported as below zero instead of turning into ",5".
                    string signo = string.Empty;
                    // Replace removes every minus sign in the text, not just the leading one. So
                    // "-1-2" becomes "12", with signo set to "-".
                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        signo = "-";
                    }

                    // Every other character that is not a digit, such as a thousands mark,
                    // becomes the separator. With separator "," the input "19.5" becomes "19,5".
                    value = System.Text.RegularExpressions.Regex.Replace(value.ToString(), "[^0-9]", separador);
                    // Example with separator ",": "12,34" splits into "12" and "34", giving two
                    // whole digits and two decimals, which is accepted. "1234" has four whole
                    // digits and throws mensaje2. "5,125" has three decimals and throws mensaje3.
                    // Only the first two parts are measured, so text that splits into three parts
                    // is left to decimal.Parse.
                    string[] partes = value.ToString().Split(separador.ToCharArray());

                    // The first part is treated as the whole digits and the second as the
                    // decimals.
                    if (partes.GetLength(0) > 0)
                        largoEnteros = partes[0].Length;
                    if (partes.GetLength(0) > 1)
                        largoDecimales = partes[1].Length;
                    
                    // The length checks run before parsing, so an over-long entry gets a length
                    // message even if it would also fail to parse.
                    if (largoEnteros > largoPermitidoEnteros)
                        throw new Exception(mensaje2);
                    if (largoDecimales > largoPermitidoDecimales)
                        throw new Exception(mensaje3);

                    try
                    {
                        // The sign is put back only here. So "-5" is measured as "5" and then
                        // parses to -5, which throws mensaje5. That is a plain Exception, so it
                        // passes through the FormatException handler unchanged. A lone "-" leaves
                        // empty text, and decimal.Parse("-") throws FormatException, which is
                        // reported as mensaje4.
                        decimal tasa = decimal.Parse(signo + value.ToString());
                        if (tasa < 0)
                            throw new Exception(mensaje5);
                        else
                            _TasaImpuesto = tasa;
                    }
                    catch (FormatException)
                    {
                        // Only FormatException is converted to mensaje4. Other exceptions from
                        // decimal.Parse leave the setter as they are.
                        throw new Exception(mensaje4);
                    }
                }
            }
        }

        /// <summary>
        /// Parsed into a DateTime. Unset or cleared values are DBNull.
        /// </summary>
        public object FechaDocumento
        {
            get
            {
                if (_FechaDocumento == null)
                    _FechaDocumento = DBNull.Value;
                return _FechaDocumento;
            }
            set
            {
                // The empty-string check comes before the test for "null" and DBNull and leaves
                // DBNull out. See the same order in Periodo.
                if (value == null)
                    _FechaDocumento = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _FechaDocumento = DBNull.Value;
                else
                {
                    // With the flag false, DBNull is not rejected here and is stored as DBNull by
                    // the next branch, while "" throws. With the flag true, DBNull never reaches
                    // this line.
                    if (!permiteValoresVacios && value != DBNull.Value && value.ToString() == string.Empty)
                        throw new Exception("La fecha del documento no puede estar vacía.");

                    if (value.ToString().Equals("null") || value == DBNull.Value)
                        _FechaDocumento = DBNull.Value;
                    else
                    {
                        try
                        {
                            // DateTime.Parse uses the current culture, so the layouts it accepts
                            // depend on that culture. Any failure, whatever its exception type, is
                            // replaced by the fixed message. The stored value is a boxed DateTime
                            // that includes any time of day found in the text.
                            _FechaDocumento = DateTime.Parse(value.ToString());
                        }
                        catch
                        {
                            throw new Exception("La fecha del documento debe estar en formato dd-mm-aaaa");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Text of up to ten characters, stored trimmed. The characters themselves are not checked.
        /// </summary>
        public object RutEmisor
        {
            get
            {
                if (_RutEmisor == null)
                    _RutEmisor = DBNull.Value;
                return _RutEmisor;
            }
            set
            {
                // The limit applies to the untrimmed text, so surrounding spaces count toward it.
                int largo = 10;

                // Written as one flat chain, but the outcome is the same as the nested form in
                // NumeroInterno. Null, "null", DBNull, and empty text when the flag is true become
                // DBNull. Otherwise "" throws, more than ten characters throws, and the rest is
                // trimmed and stored.
                if (value == null)
                    _RutEmisor = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _RutEmisor = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _RutEmisor = DBNull.Value;
                else if (!permiteValoresVacios && value.ToString() == string.Empty)
                    throw new Exception("El rut del emisor del documento no puede estar vacío.");
                else if (value.ToString().Length > largo)
                    throw new Exception("El rut del emisor del documento no puede tener más de " + largo.ToString() + " carácteres");
                else
                    _RutEmisor = value.ToString().Trim();
            }
        }

        /// <summary>
        /// A name of up to fifty characters, stored trimmed.
        /// </summary>
        public object RazonSocialEmisor
        {
            get
            {
                if (_RazonSocialEmisor == null)
                    _RazonSocialEmisor = DBNull.Value;
                return _RazonSocialEmisor;
            }
            set
            {
                // The fifty-character limit is measured before trimming, so padding counts toward
                // it.
                int largo = 50;

                // Null, "null", DBNull, and empty text when the flag is true become DBNull. With
                // the flag false, "" throws the empty message.
                if (value == null)
                    _RazonSocialEmisor = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _RazonSocialEmisor = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _RazonSocialEmisor = DBNull.Value;
                else
                    if (!permiteValoresVacios && value.ToString() == string.Empty)
                        throw new Exception("La razón social del emisor no puede estar vacía.");
                    else if (value.ToString().Length > largo)
                        throw new Exception("La razón social del emisor no puede tener más de " + largo.ToString() + " carácteres");
                    else
                        _RazonSocialEmisor = value.ToString().Trim();
            }
        }

        /// <summary>
        /// Text of up to ten characters, stored trimmed, with the same rules as RutEmisor.
        /// </summary>
        public object RutReceptor
        {
            get
            {
                if (_RutReceptor == null)
                    _RutReceptor = DBNull.Value;
                return _RutReceptor;
            }
            set
            {
                // As in RutEmisor, surrounding spaces count toward the ten characters because
                // trimming happens only when the value is stored.
                int largo = 10;

                // Null, "null", DBNull, and empty text when the flag is true become DBNull. With
                // the flag false, "" throws.
                if (value == null)
                    _RutReceptor = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _RutReceptor = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _RutReceptor = DBNull.Value;
                else if (!permiteValoresVacios && value.ToString() == string.Empty)
                    throw new Exception("El rut del receptor no puede estar vacío.");
                else if (value.ToString().Length > largo)
                    throw new Exception("El rut del receptor no puede tener más de " + largo.ToString() + " carácteres");
                else
                    _RutReceptor = value.ToString().Trim();
            }
        }

        /// <summary>
        /// A name of up to fifty characters, stored trimmed, with the same rules as
        /// RazonSocialEmisor.
        /// </summary>
        public object RazonSocialReceptor
        {
            get
            {
                if (_RazonSocialReceptor == null)
                    _RazonSocialReceptor = DBNull.Value;
                return _RazonSocialReceptor;
            }
            set
            {
                // Fifty characters, as for the issuer name.
                int largo = 50;

                // Null, "null", DBNull, and empty text when the flag is true become DBNull.
                // Otherwise the untrimmed length is checked before the trimmed text is stored.
                if (value == null)
                    _RazonSocialReceptor = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _RazonSocialReceptor = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _RazonSocialReceptor = DBNull.Value;
                else
                    if (!permiteValoresVacios && value.ToString() == string.Empty)
                        throw new Exception("La razón social del receptor no puede estar vacía.");
                    else if (value.ToString().Length > largo)
                        throw new Exception("La razón social del receptor no puede tener más de " + largo.ToString() + " carácteres");
                    else
                        _RazonSocialReceptor = value.ToString().Trim();
            }
        }

        /// <summary>
        /// A non-negative whole amount of at most eighteen digits, stored as a boxed long.
        /// </summary>
        public object MontoExento
        {
            get
            {
                if (_MontoExento == null)
                    _MontoExento = DBNull.Value;
                return _MontoExento;
            }
            set
            {
                // A long can hold nineteen digits, so this limit lowers the largest accepted
                // amount to 999999999999999999.
                int maximoDigitos = 18;

                // Null, "null", DBNull, and empty text when the flag is true become DBNull. With
                // the flag false, "" throws the empty message.
                if (value == null)
                    _MontoExento = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _MontoExento = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _MontoExento = DBNull.Value;
                else
                {
                    if (!permiteValoresVacios && value.ToString() == string.Empty)
                        throw new Exception("El monto exento no puede estar vacío.");

                    long v = 0;
                    // "1000000000000000000" has nineteen digits. It parses as a long but fails the
                    // length check. Values beyond the range of long fail TryParse and get the
                    // numeric message. Amounts with decimals such as "10.5", or with group marks
                    // such as "1.000", also fail to parse.
                    if (!long.TryParse(value.ToString().Trim(), out v))
                        throw new Exception("El monto exento debe ser numérico y entero.");
                    else if (v < 0)
                        throw new Exception("El monto exento no debe ser menor que cero.");
                    else if (v.ToString().Length > maximoDigitos)
                        throw new Exception("El monto exento no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    else
                        _MontoExento = v;
                }
            }
        }

        /// <summary>
        /// A non-negative whole amount of at most eighteen digits, stored as a boxed long, with the
        /// same rules as MontoExento.
        /// </summary>
        public object MontoNeto
        {
            get
            {
                if (_MontoNeto == null)
                    _MontoNeto = DBNull.Value;
                return _MontoNeto;
            }
            set
            {
                int maximoDigitos = 18;

                // Null, "null", DBNull, and empty text when the flag is true become DBNull.
                if (value == null)
                    _MontoNeto = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _MontoNeto = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _MontoNeto = DBNull.Value;
                else
                {
                    if (!permiteValoresVacios && value.ToString() == string.Empty)
                        throw new Exception("El monto neto no puede estar vacío.");

                    long v = 0;
                    // Trimmed text is parsed as a long. The amount must then be zero or more and
                    // have no more than eighteen digits. Example: " 150000 " is stored as 150000.
                    if (!long.TryParse(value.ToString().Trim(), out v))
                        throw new Exception("El monto neto debe ser numérico y entero.");
                    else if (v < 0)
                        throw new Exception("El monto neto no debe ser menor que cero.");
                    else if (v.ToString().Length > maximoDigitos)
                        throw new Exception("El monto neto no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    else
                        _MontoNeto = v;
                }
            }
        }

        /// <summary>
        /// A non-negative whole amount of at most eighteen digits, stored as a boxed long.
        /// </summary>
        public object MontoIVA
        {
            get
            {
                if (_MontoIVA == null)
                    _MontoIVA = DBNull.Value;
                return _MontoIVA;
            }
            set
            {
                int maximoDigitos = 18;

                // Null, "null", DBNull, and empty text when the flag is true become DBNull. With
                // the flag false, "" throws.
                if (value == null)
                    _MontoIVA = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _MontoIVA = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _MontoIVA = DBNull.Value;
                else
                {
                    if (!permiteValoresVacios && value.ToString() == string.Empty)
                        throw new Exception("El monto del IVA no puede estar vacío.");

                    long v = 0;
                    // The digit count is taken from the parsed value, so "000019" is stored as 19.
                    if (!long.TryParse(value.ToString().Trim(), out v))
                        throw new Exception("El monto del IVA debe ser numérico y entero.");
                    else if (v < 0)
                        throw new Exception("El monto del IVA no debe ser menor que cero.");
                    else if (v.ToString().Length > maximoDigitos)
                        throw new Exception("El monto del IVA no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    else
                        _MontoIVA = v;
                }
            }
        }

        /// <summary>
        /// Backed by the field _MontoIVARetenido. It takes a non-negative whole amount of at most
        /// eighteen digits, stored as a boxed long.
        /// </summary>
        public object MontoIVARetenidoTotal
        {
            get
            {
                if (_MontoIVARetenido == null)
                    _MontoIVARetenido = DBNull.Value;
                return _MontoIVARetenido;
            }
            set
            {
                int maximoDigitos = 18;

                // Null, "null", DBNull, and empty text when the flag is true become DBNull.
                if (value == null)
                    _MontoIVARetenido = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _MontoIVARetenido = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _MontoIVARetenido = DBNull.Value;
                else
                {
                    if (!permiteValoresVacios && value.ToString() == string.Empty)
                        throw new Exception("El monto del IVA retenido no puede estar vacío.");

                    else
                    {
                        long v = 0;
                        // Same parse and checks as the other amounts: a long that is zero or more
                        // and has no more than eighteen digits.
                        if (!long.TryParse(value.ToString().Trim(), out v))
                            throw new Exception("El monto del IVA retenido debe ser numérico y entero.");
                        else if (v < 0)
                            throw new Exception("El monto del IVA retenido no debe ser menor que cero.");
                        else if (v.ToString().Length > maximoDigitos)
                            throw new Exception("El monto del IVA retenido no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                        else
                            _MontoIVARetenido = v;
                    }
                }
            }
        }

        /// <summary>
        /// A non-negative whole amount of at most eighteen digits, stored as a boxed long.
        /// </summary>
        public object MontoTotal
        {
            get
            {
                if (_MontoTotal == null)
                    _MontoTotal = DBNull.Value;
                return _MontoTotal;
            }
            set
            {
                int maximoDigitos = 18;

                // Null, "null", DBNull, and empty text when the flag is true become DBNull. With
                // the flag false, "" throws.
                if (value == null)
                    _MontoTotal = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _MontoTotal = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _MontoTotal = DBNull.Value;
                else
                {
                    if (!permiteValoresVacios && value.ToString() == string.Empty)
                        throw new Exception("El monto total no puede estar vacío.");

                    long v = 0;
                    // Each amount property is checked on its own. This setter does not compare the
                    // total with the net, exempt or IVA amounts.
                    if (!long.TryParse(value.ToString().Trim(), out v))
                        throw new Exception("El monto total debe ser numérico y entero.");
                    else if (v < 0)
                        throw new Exception("El monto total no debe ser menor que cero.");
                    else if (v.ToString().Length > maximoDigitos)
                        throw new Exception("El monto total no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    else
                        _MontoTotal = v;
                }
            }
        }

        /// <summary>
        /// A single-digit code, 0 to 9, stored as a boxed int.
        /// </summary>
        public object CodIVANoRecuperable
        {
            get
            {
                if (_CodIVANoRecuperable == null)
                    _CodIVANoRecuperable = DBNull.Value;
                return _CodIVANoRecuperable;
            }
            set
            {
                int maximoDigitos = 1;

                // From this setter onward, permiteValoresVacios is not read. Empty text always
                // becomes DBNull, even on an object built with the flag set to false.
                if (value == null)
                    _CodIVANoRecuperable = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _CodIVANoRecuperable = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _CodIVANoRecuperable = DBNull.Value;
                else
                {

                    short v = 0;
                    // Example: "2" is stored as 2. "12" parses but has two digits and throws. "-2"
                    // throws the below-zero message.
                    if (!short.TryParse(value.ToString().Trim(), out v))
                        throw new Exception("El código de IVA No Recuperable debe ser numérico, entero y menor a 32000");
                    else if (v < 0)
                        throw new Exception("El código de IVA No Recuperable no debe ser menor que cero.");
                    else if (v.ToString().Length > maximoDigitos)
                        throw new Exception("El código de IVA No Recuperable no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    else
                        _CodIVANoRecuperable = (int)v;
                }
            }
        }

        /// <summary>
        /// A non-negative whole amount of at most eighteen digits, stored as a boxed long. Empty
        /// text always becomes DBNull.
        /// </summary>
        public object MontoIVANoRecuperable
        {
            get
            {
                if (_MontoIVANoRecuperable == null)
                    _MontoIVANoRecuperable = DBNull.Value;
                return _MontoIVANoRecuperable;
            }
            set
            {
                int maximoDigitos = 18;

                // null, "null", DBNull and "" all become DBNull regardless of
                // permiteValoresVacios.
                if (value == null)
                    _MontoIVANoRecuperable = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _MontoIVANoRecuperable = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _MontoIVANoRecuperable = DBNull.Value;
                else
                {
                    
                    long v = 0;
                    // Whitespace-only text is not caught by the empty test above. It trims to ""
                    // and fails here with the numeric message.
                    if (!long.TryParse(value.ToString().Trim(), out v))
                        throw new Exception("El monto del IVA No Recuperable debe ser numérico y entero.");
                    else if (v < 0)
                        throw new Exception("El monto del IVA No Recuperable no debe ser menor que cero.");
                    else if (v.ToString().Length > maximoDigitos)
                        throw new Exception("El monto del IVA No Recuperable no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    else
                        _MontoIVANoRecuperable = v;
                }
            }
        }

        /// <summary>
        /// Handled as a whole amount like the Monto properties, not as a rate. It allows at most
        /// eighteen digits and is stored as a boxed long.
        /// </summary>
        public object IVAUsoComun
        {
            get
            {
                if (_IVAUsoComun == null)
                    _IVAUsoComun = DBNull.Value;
                return _IVAUsoComun;
            }
            set
            {
                int maximoDigitos = 18;

                // null, "null", DBNull and "" all become DBNull whatever the flag.
                if (value == null)
                    _IVAUsoComun = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _IVAUsoComun = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _IVAUsoComun = DBNull.Value;
                else
                {

                    long v = 0;
                    // Example: "2500" is stored as 2500. "25.5" fails to parse and gets the
                    // numeric message.
                    if (!long.TryParse(value.ToString().Trim(), out v))
                        throw new Exception("El IVA de uso común debe ser numérico y entero.");
                    else if (v < 0)
                        throw new Exception("El IVA de uso común no debe ser menor que cero.");
                    else if (v.ToString().Length > maximoDigitos)
                        throw new Exception("El IVA de uso común no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    else
                        _IVAUsoComun = v;
                }
            }
        }

        /// <summary>
        /// A non-negative code parsed as a short and stored as a boxed int. Empty text always
        /// becomes DBNull.
        /// </summary>
        public object CodOtroImpuestoConCredito
        {
            get
            {
                if (_CodOtroImpuestoConCredito == null)
                    _CodOtroImpuestoConCredito = DBNull.Value;
                return _CodOtroImpuestoConCredito;
            }
            set
            {
                int maximoDigitos = 5;

                // null, "null", DBNull and "" all become DBNull regardless of
                // permiteValoresVacios.
                if (value == null)
                    _CodOtroImpuestoConCredito = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _CodOtroImpuestoConCredito = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _CodOtroImpuestoConCredito = DBNull.Value;
                else
                {

                    short v = 0;
                    // Any short that passes the below-zero test has at most five digits, the
                    // largest being 32767. So the range of short decides the upper limit here.
                    // "32767" is stored, while "40000" fails TryParse and gets the numeric
                    // message.
                    if (!short.TryParse(value.ToString().Trim(), out v))
                        throw new Exception("El código de otro impuesto con crédito debe ser numérico, entero y menor a 32000");
                    else if (v < 0)
                        throw new Exception("El código de otro impuesto con crédito no debe ser menor que cero.");
                    else if (v.ToString().Length > maximoDigitos)
                        throw new Exception("El código de otro impuesto con crédito no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    else
                        _CodOtroImpuestoConCredito = (int)v;
                }
            }
        }

        /// <summary>
        /// Parsed the same way as TasaImpuesto: at most three whole digits and two decimals, stored
        /// as a boxed decimal. Empty text gives DBNull whatever the flag.
        /// </summary>
        public object TasaOtroImpuestoConCredito
        {
            get
            {
                if (_TasaOtroImpuestoConCredito == null)
                    _TasaOtroImpuestoConCredito = DBNull.Value;
                return _TasaOtroImpuestoConCredito;
            }
            set
            {
                int largoEnteros = 0, largoDecimales = 0, largoPermitidoEnteros = 3, largoPermitidoDecimales = 2;
                // There is no empty-value message here, because empty text never reaches the
                // parsing block below.
                string  mensaje2 = "La tasa de otro impuesto con crédito no puede tener más de " + largoPermitidoEnteros.ToString() + " enteros.",
                    mensaje3 = "La tasa de otro impuesto con crédito no puede tener más de " + largoPermitidoDecimales.ToString() + " decimales",
                mensaje4 = "La tasa de otro impuesto con crédito debe ser numérica.", mensaje5 = "La tasa de otro impuesto con crédito no puede ser menor que cero.";

                // null, "null", DBNull and "" all become DBNull regardless of
                // permiteValoresVacios.
                if (value == null)
                    _TasaOtroImpuestoConCredito = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _TasaOtroImpuestoConCredito = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _TasaOtroImpuestoConCredito = DBNull.Value;
                else
                {
                    // As in TasaImpuesto, a leading minus is removed and remembered before the
                    // non-digit rewrite. This lets a negative rate reach decimal.Parse and be
                    // reported as below zero instead of turning into a fraction.
                    string signo = string.Empty;
                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        signo = "-";
                    }

                    // Remplazar cualquier carácter distinto a un número por el separador establecido
                    value = System.Text.RegularExpressions.Regex.Replace(value.ToString(), @"\D", separador);
                    // In .NET, \D does not match non-ASCII Unicode decimal digits, so such digits
                    // stay in the text here. The [^0-9] pattern in TasaImpuesto would replace
                    // them. Example with separator ",": "12,5" splits into "12" and "5", which
                    // passes both length checks and parses to 12.5.
                    string[] partes = value.ToString().Split(separador.ToCharArray());

                    if (partes.GetLength(0) > 0)
                        largoEnteros = partes[0].Length;
                    if (partes.GetLength(0) > 1)
                        largoDecimales = partes[1].Length;

                    // Checked before parsing, in the same order as TasaImpuesto: first the whole
                    // part, then the decimals.
                    if (largoEnteros > largoPermitidoEnteros)
                        throw new Exception(mensaje2);
                    if (largoDecimales > largoPermitidoDecimales)
                        throw new Exception(mensaje3);

                    try
                    {
                        // "-5" is measured as "5", then parses to -5 and throws mensaje5. That
                        // message is not a FormatException, so it passes the handler unchanged.
                        decimal tasa = decimal.Parse(signo + value.ToString());
                        if (tasa < 0)
                            throw new Exception(mensaje5);
                        else
                            _TasaOtroImpuestoConCredito = tasa;
                    }
                    catch (FormatException)
                    {
                        throw new Exception(mensaje4);
                    }
                }
            }
        }

        /// <summary>
        /// A non-negative whole amount of at most eighteen digits, stored as a boxed long. Empty
        /// text always gives DBNull.
        /// </summary>
        public object MontoOtroImpuestoConCredito
        {
            get
            {
                if (_MontoOtroImpuestoConCredito == null)
                    _MontoOtroImpuestoConCredito = DBNull.Value;
                return _MontoOtroImpuestoConCredito;
            }
            set
            {
                int maximoDigitos = 18;

                // null, "null", DBNull and "" all become DBNull whatever the flag.
                if (value == null)
                    _MontoOtroImpuestoConCredito = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _MontoOtroImpuestoConCredito = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _MontoOtroImpuestoConCredito = DBNull.Value;
                else
                {

                    long v = 0;
                    // Trimmed text is parsed as a long, then checked for sign and for a digit
                    // count of at most eighteen.
                    if (!long.TryParse(value.ToString().Trim(), out v))
                        throw new Exception("El monto de otro impuesto con crédito debe ser numérico y entero.");
                    else if (v < 0)
                        throw new Exception("El monto de otro impuesto con crédito no debe ser menor que cero.");
                    else if (v.ToString().Length > maximoDigitos)
                        throw new Exception("El monto de otro impuesto con crédito no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    else
                        _MontoOtroImpuestoConCredito = v;
                }
            }
        }

        /// <summary>
        /// A non-negative whole amount of at most eighteen digits, stored as a boxed long. Empty
        /// text always gives DBNull.
        /// </summary>
        public object MontoOtroImpuestoSinCredito
        {
            get
            {
                if (_MontoOtroImpuestoSinCredito == null)
                    _MontoOtroImpuestoSinCredito = DBNull.Value;
                return _MontoOtroImpuestoSinCredito;
            }
            set
            {
                int maximoDigitos = 18;

                // null, "null", DBNull and "" all become DBNull regardless of
                // permiteValoresVacios.
                if (value == null)
                    _MontoOtroImpuestoSinCredito = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _MontoOtroImpuestoSinCredito = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _MontoOtroImpuestoSinCredito = DBNull.Value;
                else
                {

                    long v = 0;
                    // Example: "0" is stored as 0, because zero passes the below-zero check.
                    if (!long.TryParse(value.ToString().Trim(), out v))
                        throw new Exception("El monto de otro impuesto sin credito debe ser numérico y entero.");
                    else if (v < 0)
                        throw new Exception("El monto de otro impuesto sin credito no debe ser menor que cero.");
                    else if (v.ToString().Length > maximoDigitos)
                        throw new Exception("El monto de otro impuesto sin credito no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    else
                        _MontoOtroImpuestoSinCredito = v;
                }
            }
        }

        /// <summary>
        /// A non-negative whole amount of at most eighteen digits, stored as a boxed long. Empty
        /// text always gives DBNull.
        /// </summary>
        public object MontoActivoFijo
        {
            get
            {
                if (_MontoActivoFijo == null)
                    _MontoActivoFijo = DBNull.Value;
                return _MontoActivoFijo;
            }
            set
            {
                int maximoDigitos = 18;

                // null, "null", DBNull and "" all become DBNull whatever the flag.
                if (value == null)
                    _MontoActivoFijo = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _MontoActivoFijo = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _MontoActivoFijo = DBNull.Value;
                else
                {

                    long v = 0;
                    // Spaces around the digits are trimmed before parsing. Spaces inside the
                    // number, such as "1 000", make the parse fail.
                    if (!long.TryParse(value.ToString().Trim(), out v))
                        throw new Exception("El monto en activo fijo debe ser numérico y entero.");
                    else if (v < 0)
                        throw new Exception("El monto en activo fijo no debe ser menor que cero.");
                    else if (v.ToString().Length > maximoDigitos)
                        throw new Exception("El monto en activo fijo no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    else
                        _MontoActivoFijo = v;
                }
            }
        }

        /// <summary>
        /// A non-negative whole amount of at most eighteen digits, stored as a boxed long. Empty
        /// text always gives DBNull.
        /// </summary>
        public object MontoIVAActivoFijo
        {
            get
            {
                if (_MontoIVAActivoFijo == null)
                    _MontoIVAActivoFijo = DBNull.Value;
                return _MontoIVAActivoFijo;
            }
            set
            {
                int maximoDigitos = 18;

                // null, "null", DBNull and "" all become DBNull regardless of
                // permiteValoresVacios.
                if (value == null)
                    _MontoIVAActivoFijo = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _MontoIVAActivoFijo = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _MontoIVAActivoFijo = DBNull.Value;
                else
                {

                    long v = 0;
                    // Same parse and range checks as MontoActivoFijo. The two amounts are checked
                    // independently of each other.
                    if (!long.TryParse(value.ToString().Trim(), out v))
                        throw new Exception("El monto IVA de activo fijo debe ser numérico y entero.");
                    else if (v < 0)
                        throw new Exception("El monto IVA de activo fijo no debe ser menor que cero.");
                    else if (v.ToString().Length > maximoDigitos)
                        throw new Exception("El monto IVA de activo fijo no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    else
                        _MontoIVAActivoFijo = v;
                }
            }
        }

        /// <summary>
        /// A non-negative whole amount of at most eighteen digits, stored as a boxed long. Empty
        /// text always gives DBNull.
        /// </summary>
        public object IVANoRetenido
        {
            get
            {
                if (_IVANoRetenido == null)
                    _IVANoRetenido = DBNull.Value;
                return _IVANoRetenido;
            }
            set
            {
                int maximoDigitos = 18;

                // null, "null", DBNull and "" all become DBNull whatever the flag.
                if (value == null)
                    _IVANoRetenido = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _IVANoRetenido = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _IVANoRetenido = DBNull.Value;
                else
                {

                    long v = 0;
                    // Example: "-100" parses and then throws the below-zero message. "100" is
                    // stored as 100.
                    if (!long.TryParse(value.ToString().Trim(), out v))
                        throw new Exception("El IVA No Retendio debe ser numérico y entero.");
                    else if (v < 0)
                        throw new Exception("El IVA No Retendio no debe ser menor que cero.");
                    else if (v.ToString().Length > maximoDigitos)
                        throw new Exception("El IVA No Retendio no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    else
                        _IVANoRetenido = v;
                }
            }
        }

        /// <summary>
        /// Parsed into a DateTime by the same steps as FechaDocumento.
        /// </summary>
        public object FechaDesde
        {
            get
            {
                if (_FechaDesde == null)
                    _FechaDesde = DBNull.Value;
                return _FechaDesde;
            }
            set
            {
                // As in FechaDocumento, the empty-string check runs before the DBNull test and
                // leaves DBNull out.
                if (value == null)
                    _FechaDesde = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _FechaDesde = DBNull.Value;
                else
                {
                    // With the flag false, DBNull passes this line and is stored as DBNull below,
                    // while "" throws.
                    if (!permiteValoresVacios && value != DBNull.Value && value.ToString() == string.Empty)
                        throw new Exception("la fecha desde no puede estar vacía.");

                    if (value.ToString().Equals("null") || value == DBNull.Value)
                        _FechaDesde = DBNull.Value;
                    else
                    {
                        try
                        {
                            // Parsed under the current culture. Any failure is replaced by the
                            // fixed message, and the date is validated on its own, without
                            // reference to FechaHasta.
                            _FechaDesde = DateTime.Parse(value.ToString());
                        }
                        catch
                        {
                            throw new Exception("la fecha desde debe estar en formato dd-mm-aaaa");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parsed into a DateTime by the same steps as FechaDesde.
        /// </summary>
        public object FechaHasta
        {
            get
            {
                if (_FechaHasta == null)
                    _FechaHasta = DBNull.Value;
                return _FechaHasta;
            }
            set
            {
                // The empty-string test comes before the test for "null" and DBNull. Because
                // DBNull's text is empty, DBNull is stored as DBNull here when the flag is true.
                if (value == null)
                    _FechaHasta = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _FechaHasta = DBNull.Value;
                else
                {
                    // With the flag false, DBNull passes this line and reaches the next branch,
                    // which stores it as DBNull. The empty string "" throws here instead.
                    if (!permiteValoresVacios && value != DBNull.Value && value.ToString() == string.Empty)
                        throw new Exception("la fecha hasta no puede estar vacía.");

                    if (value.ToString().Equals("null") || value == DBNull.Value)
                        _FechaHasta = DBNull.Value;
                    else
                    {
                        try
                        {
                            // As in FechaDesde, any parse failure becomes the fixed message. The
                            // result is a boxed DateTime that includes any time of day found in
                            // the text.
                            _FechaHasta = DateTime.Parse(value.ToString());
                        }
                        catch
                        {
                            throw new Exception("la fecha hasta debe estar en formato dd-mm-aaaa");
                        }
                    }
                }
            }
        }

	#endregion

    }
}
