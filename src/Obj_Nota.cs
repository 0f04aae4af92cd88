/*
 * Holds one sales note as a set of validated values: the note's own identifiers and amounts, one
 * detail line, yes/no flags, its XML document and stamp, and the data of a referenced document.
 * Each setter takes an arbitrary object. Most treat null, the text "null" and DBNull as a cleared
 * value. They check length, digit counts, sign or format, store a normalised form, and throw an
 * exception with a Spanish message on bad input. Most getters return DBNull.Value for an unset
 * field, while TipoDT and TipoDTRef throw until assigned. The properties share a few pieces of
 * state: the decimal separator read at construction, the Electronica flag read by
 * DTE_SinDeclaracion, and the _DTE field that DTE and DTE_SinDeclaracion both rewrite.
 */
using System;


namespace Ventas
{
    /// <summary>
    /// Every public member is an object-typed property whose setter converts and checks the
    /// incoming value and whose getter returns the stored form. There are no methods, and the only
    /// work done when an instance is built is reading the decimal separator into separador.
    /// </summary>
    public class Obj_Nota
    {
        #region Atributos

        /// <summary>
        /// These fields start as null, and their getters turn null into DBNull.Value. Setters store
        /// DBNull.Value, a parsed number, a bool, a DateTime or a trimmed string depending on the
        /// property, so code reading several fields must not assume one stored type across them.
        /// </summary>
        private object COD_NOTA;
        private object NUMERO_NOTA;
        private object NETO;
        private object IVA;
        private object OTROS_IMPUESTOS;
        private object OTROS_IMPUESTOS_RECUPERABLES;
        private object TOTAL;
        private object FECHA_NOTA;
        private object OBSERVACION;
        private object DEBITO_CREDITO;
        private object DESCRIPCION;
        private object CANTIDAD;
        private object PRECIO_UNITARIO;
        private object DIRECCION;
        private object COMUNA;
        private object OBSERVACION_ANULACION;
        private object ELECTRONICA;
        private object EXENTA;
        private object VIGENTE;
        private object AJUSTE_IVA;
        /// <summary>
        /// Assigned only by the TipoDT setter, which replaces it with a new instance on each
        /// assignment. While it is still null, the TipoDT getter throws.
        /// </summary>
        private Obj_DatosComunes dc;
        /// <summary>
        /// Read once per instance from BD_Util. CodNota, Cantidad and PrecioUnitario split on it to
        /// count integer and decimal digits, and the reference-document amount setters also write
        /// it in place of every non-digit character. Split uses each of its characters as a
        /// separate delimiter.
        /// </summary>
        private String separador = new Ventas.BD_Util().getSeparadorDecimales();
        #endregion

        #region Propiedades
        /// <summary>
        /// Kept as a decimal after parsing, limited to 10 integer digits and no decimals, so in
        /// practice it holds a whole number inside a decimal.
        /// </summary>
        public object CodNota
        {
            get
            {
                if (COD_NOTA == null)
                    return DBNull.Value;
                return COD_NOTA;
            }
            set
            {
                int enterosCodNota = 0;
                int decimalesCodNota = 0;

                // The limits are parsed from string literals: 10 integer digits and 0 decimals.
                // For example, "12345678901" has 11 characters before any separator and fails with
                // maxEnteros before parsing is tried.
                int cantidadEnterosCodNotaMax = Convert.ToInt32("10");
                int cantidadDecimalesCodNotaMax = Convert.ToInt32("0");

                string coVacio = "El código de la nota no puede estar vacío.";
                string maxEnteros = "El código de la nota no puede tener más de " + cantidadEnterosCodNotaMax.ToString() + " enteros.";
                string maxDecimales = "El código de la nota no puede tener más de " + cantidadDecimalesCodNotaMax.ToString() + " decimales";
                string coNum = "El código de la nota debe ser numérico.";
                string coMenCero = "El código de la nota no puede ser menor que cero.";

                // Dots become the configured separator so the split below counts integer and
                // decimal digits; null and DBNull pass unchanged to the checks below. Example:
                // "12.5" gives 2 integer digits and 1 decimal, and any decimal fails the
                // zero-decimal limit.
                if (value != null && value != DBNull.Value)
                    value = value.ToString().Replace(".", separador);
                // A null value is split as an empty string, giving one empty element and zero
                // integer digits, so the counting never touches a null reference. DBNull's
                // ToString is also empty and is counted the same way.
                String[] arrCodNota = (value == null ? string.Empty : value.ToString()).Split(separador.ToCharArray());
                if (arrCodNota.GetLength(0) > 0)
                    enterosCodNota = arrCodNota[0].Length;
                if (arrCodNota.GetLength(0) > 1)
                    decimalesCodNota = arrCodNota[1].Length;

                // The single | evaluates both sides, which is harmless here because value is known
                // not to be null at this point. Both the text "null" and DBNull clear the code.
                if (value == null)
                    COD_NOTA = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    COD_NOTA = DBNull.Value;
                else
                {
                    // An empty string is refused. The digit counts are checked before parsing, so
                    // a long non-numeric text such as twelve letters is reported as too many
                    // integers, not as non-numeric.
                    if (value.ToString().Equals(""))
                        throw new Exception(coVacio);
                    if (enterosCodNota > cantidadEnterosCodNotaMax)
                        throw new Exception(maxEnteros);
                    if (decimalesCodNota > cantidadDecimalesCodNotaMax)
                        throw new Exception(maxDecimales);
                    // Only FormatException is rewritten to coNum. The less-than-zero exception
                    // thrown inside the try, and any other parse exception, reach the caller
                    // unchanged. Example: "-5" counts 2 integer characters, parses to -5 and ends
                    // with coMenCero.
                    try
                    {
                        decimal codNota = Decimal.Parse(value.ToString());
                        if (codNota < 0)
                            throw new Exception(coMenCero);
                        else
                            COD_NOTA = codNota;
                    }
                    catch (FormatException)
                    {
                        throw new Exception(coNum);
                    }
                }
            }
        }

        /// <summary>
        /// The value lives in dc, not in a field of this class. Reading it before any assignment
        /// throws instead of returning DBNull.
        /// </summary>
        public object TipoDT
        {
            get
            {
                if (dc == null)
                    throw new Exception("El tipo de documento no puede estar vacío.");
                else
                    return dc.TipoDT;
            }
            set
            {
                // Each assignment replaces dc. TipoDTRef validates with its own instance, so it
                // leaves TipoDT as it is.
                dc = new Obj_DatosComunes(false);
                // The value is handled by Obj_DatosComunes' own TipoDT setter. dc is already
                // replaced by the fresh instance before this line runs, so if the assignment
                // throws, dc still points to that new instance.
                dc.TipoDT = value;
            }
        }


        /// <summary>
        /// Kept as the text of an Int32, so input such as "007" is stored as "7". Values above
        /// Int32.MaxValue fail to parse and are refused.
        /// </summary>
        public object NumeroNota
        {
            get
            {
                if (NUMERO_NOTA == null)
                    return DBNull.Value;
                return NUMERO_NOTA;
            }
            set
            {
                // null, "null" and DBNull clear the number. An empty string is an error here
                // rather than a clear.
                if (value == null)
                    NUMERO_NOTA = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    NUMERO_NOTA = DBNull.Value;
                else
                {
                    if (value.ToString().Equals(""))
                        throw new Exception("El número de la nota no puede estar vacío.");

                    // The bare catch wraps everything in the try, including the less-than-zero
                    // exception. So a negative number such as "-3" is reported with the
                    // numeric-and-integer message below.
                    try
                    {
                        int valorInt = Int32.Parse(value.ToString());
                        if (valorInt < 0)
                            throw new Exception("El número de la nota no debe ser menor que cero.");

                        NUMERO_NOTA = valorInt.ToString();
                    }
                    catch
                    {
                        throw new Exception("El número de la nota debe ser numérico, entero y menor a 2147 millones");
                    }
                }
            }
        }


        /// <summary>
        /// Holds a boxed Int32 or DBNull.Value. The getter writes DBNull into the field when it is
        /// still null.
        /// </summary>
        private Object _NumeroDesignado;
        /// <summary>
        /// Propiedad que permite asignar el número designado por el SII - dosificador
        /// </summary>
        public object NumeroDesignado
        {
            get
            {
                if (_NumeroDesignado == null)
                    _NumeroDesignado = DBNull.Value;

                return _NumeroDesignado;
            }
            set
            {
                // Unlike NumeroNota, an empty string clears the value instead of throwing, and
                // surrounding spaces are trimmed before TryParse. Text made only of spaces trims
                // to nothing, fails TryParse and throws.
                int maxCaracteres = 9;
                if (value == null)
                    _NumeroDesignado = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _NumeroDesignado = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _NumeroDesignado = DBNull.Value;
                else
                {
                    Int32 numero = 0;
                    if (!Int32.TryParse(value.ToString().Trim(), out numero))
                        throw new Exception("El número designado debe ser numérico, entero y menor a 2147 millones");

                    if (numero < 0)
                        throw new Exception("El número designado no debe ser menor que cero.");

                    // The digit limit is checked on the parsed number. 1234567890 fits in an Int32
                    // but has 10 digits and is refused, while 999999999 passes. Leading zeros are
                    // lost in the parse, so "0001" counts as 1 digit.
                    if (numero.ToString().Length > maxCaracteres)
                        throw new Exception("El número designado no puede tener más de " + maxCaracteres.ToString() + " dígitos.");

                    _NumeroDesignado = numero;
                }
            }
        }

        /// <summary>
        /// Stored as a bool. DTE_SinDeclaracion reads this field to decide whether a missing DTE is
        /// an error.
        /// </summary>
        public object Electronica
        {
            get
            {
                if (ELECTRONICA == null)
                    return DBNull.Value;
                else
                    return ELECTRONICA;
            }
            set
            {
                // Only null clears the flag. Boolean.Parse accepts "true" or "false" in any letter
                // case, with surrounding whitespace. DBNull (whose text is empty), "null", "1" and
                // "" all fail the parse and raise the format message.
                if (value == null)
                    ELECTRONICA = DBNull.Value;
                else
                {
                    try
                    {
                        ELECTRONICA = Boolean.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("El formato de la nota electrónica es incorrecto.");
                    }
                }
            }
        }

        /// <summary>
        /// Stored as a long, unlike Neto, Iva and Total, which keep the text of their number.
        /// </summary>
        private Object _TotalExento;
        public object TotalExento
        {
            get
            {
                if (_TotalExento == null)
                    return DBNull.Value;
                else
                    return _TotalExento;
            }
            set
            {
                // The length check runs on the raw text before parsing, so a sign or surrounding
                // spaces count towards the 18 characters. Eighteen nines still fit in a long.
                int maxDigitos = 18;
                if (value == null)
                    _TotalExento = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _TotalExento = DBNull.Value;
                else
                {
                    if (value.ToString().Equals(""))
                        throw new Exception("El total exento de la nota no puede estar vacío.");
                    if (value.ToString().Length > maxDigitos)
                        throw new Exception("El total exento de la nota no puede tener más de " + maxDigitos.ToString() + " dígitos.");
                    // As in NumeroNota, the bare catch also replaces the less-than-zero exception,
                    // so "-1" ends with the numeric-and-integer message.
                    try
                    {
                        long valorBigInt = long.Parse(value.ToString());
                        if (valorBigInt < 0)
                            throw new Exception("El total exento de la nota no debe ser menor que cero.");
                        _TotalExento = valorBigInt;
                    }
                    catch
                    {
                        throw new Exception("El total exento de la nota debe ser numérico y entero.");
                    }
                }
            }
        }

        /// <summary>
        /// Parsed as Int64 and kept as its text, so "0050" is stored as "50". Iva and Total follow
        /// the same steps with their own messages.
        /// </summary>
        public object Neto
        {
            get
            {
                if (NETO == null)
                    return DBNull.Value;
                return NETO;
            }
            set
            {
                if (value == null)
                    NETO = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    NETO = DBNull.Value;
                else
                {
                    if (value.ToString().Equals(""))
                        throw new Exception("El valor neto no puede estar vacío.");

                    // Decimal input such as "10.5" fails Int64.Parse. Like a negative value, it
                    // lands in the catch and gets the numeric-and-integer message.
                    try
                    {
                        Int64 valorInt64 = Int64.Parse(value.ToString());
                        if (valorInt64 < 0)
                            throw new Exception("El valor neto no debe ser menor que cero.");

                        NETO = valorInt64.ToString();
                    }
                    catch
                    {
                        throw new Exception("El valor neto debe ser numérico y entero.");
                    }
                }
            }
        }


        /// <summary>
        /// Same rules as Neto: empty text throws, null-like input clears, and the Int64 text is
        /// stored.
        /// </summary>
        public object Iva
        {
            get
            {
                if (IVA == null)
                    return DBNull.Value;
                return IVA;
            }
            set
            {
                if (value == null)
                    IVA = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    IVA = DBNull.Value;
                else
                {
                    if (value.ToString().Equals(""))
                        throw new Exception("El IVA no puede estar vacío.");

                    try
                    {
                        Int64 valorInt64 = Int64.Parse(value.ToString());
                        if (valorInt64 < 0)
                            throw new Exception("El IVA no debe ser menor que cero.");

                        IVA = valorInt64.ToString();
                    }
                    catch
                    {
                        throw new Exception("El IVA debe ser numérico y entero.");
                    }
                }
            }
        }


        /// <summary>
        /// There is no sign check here, so negative adjustments are kept. The accepted range is
        /// that of Int16, -32768 to 32767, and empty text clears the value instead of throwing.
        /// </summary>
        public object AjusteIva
        {
            get
            {
                if (AJUSTE_IVA == null)
                    return DBNull.Value;
                return AJUSTE_IVA;
            }
            set
            {
                if (value == null)
                    AJUSTE_IVA = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    AJUSTE_IVA = DBNull.Value;
                else if (value.ToString().Equals(""))
                    AJUSTE_IVA = DBNull.Value;
                else
                {
                    try
                    {
                        // Example: "-12" is stored as "-12". "40000" overflows Int16 and ends in
                        // the catch with the message below.
                        Int16 valorInt16 = Int16.Parse(value.ToString());
                        AJUSTE_IVA = valorInt16.ToString();
                    }
                    catch
                    {
                        throw new Exception("El ajuste del iva debe ser numérico, entero y menor a 32000");
                    }
                }
            }
        }


        /// <summary>
        /// Empty text stores the boxed integer 0, while other numbers are stored as Int64 text. So
        /// this field can hold an int, a string or DBNull.
        /// </summary>
        public object OtrosImpuestos
        {
            get
            {
                if (OTROS_IMPUESTOS == null)
                    return DBNull.Value;
                return OTROS_IMPUESTOS;
            }
            set
            {
                if (value == null)
                    OTROS_IMPUESTOS = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    OTROS_IMPUESTOS = DBNull.Value;
                else if (value.ToString().Equals(""))
                    OTROS_IMPUESTOS = 0;
                else
                {
                    try
                    {
                        // A negative value throws inside the try and is then replaced by the
                        // catch's numeric message. OtrosImpuestosRecuperables repeats this flow.
                        Int64 valorInt = Int64.Parse(value.ToString());
                        if (valorInt < 0)
                            throw new Exception(" Otros impuestos no debe ser menor que cero.");

                        OTROS_IMPUESTOS = valorInt.ToString();
                    }
                    catch
                    {
                        throw new Exception(" Otros impuestos debe ser numérico y entero.");
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as OtrosImpuestos: empty becomes the integer 0, and other input is stored as
        /// Int64 text.
        /// </summary>
        public object OtrosImpuestosRecuperables
        {
            get
            {
                if (OTROS_IMPUESTOS_RECUPERABLES == null)
                    return DBNull.Value;
                return OTROS_IMPUESTOS_RECUPERABLES;
            }
            set
            {
                if (value == null)
                    OTROS_IMPUESTOS_RECUPERABLES = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    OTROS_IMPUESTOS_RECUPERABLES = DBNull.Value;
                else if (value.ToString().Equals(""))
                    OTROS_IMPUESTOS_RECUPERABLES = 0;
                else
                {
                    try
                    {
                        Int64 valorInt = Int64.Parse(value.ToString());
                        if (valorInt < 0)
                            throw new Exception(" Otros impuestos recuperables no debe ser menor que cero.");

                        OTROS_IMPUESTOS_RECUPERABLES = valorInt.ToString();
                    }
                    catch
                    {
                        throw new Exception(" Otros impuestos recuperables debe ser numérico y entero.");
                    }
                }
            }
        }


        public object Total
        {
            get
            {
                if (TOTAL == null)
                    return DBNull.Value;
                return TOTAL;
            }
            set
            {
                if (value == null)
                    TOTAL = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    TOTAL = DBNull.Value;
                else
                {
                    if (value.ToString().Equals(""))
                        throw new Exception("El total no puede estar vacío.");
                    try
                    {
                        // No check in this class ties Total to Neto, Iva or the other tax amounts.
                        // Each is validated on its own as it is assigned.
                        Int64 valorInt64 = Int64.Parse(value.ToString());
                        if (valorInt64 < 0)
                            throw new Exception("El total no debe ser menor que cero.");

                        TOTAL = valorInt64.ToString();
                    }
                    catch
                    {
                        throw new Exception("El total debe ser numérico y entero.");
                    }
                }
            }
        }

        /// <summary>
        /// Stored as a DateTime, or DBNull.Value when cleared. Empty text is refused rather than
        /// cleared.
        /// </summary>
        public object Fecha
        {
            get
            {
                if (FECHA_NOTA == null)
                    return DBNull.Value;
                return FECHA_NOTA;
            }
            set
            {
                // value.Equals("") compares text only when value is a string. DBNull does not
                // equal "", so it goes on to the DBNull branch below.
                if (value == null)
                    FECHA_NOTA = DBNull.Value;
                else if (value.Equals(""))
                    throw new Exception("La fecha de la nota no puede estar vacía.");
                else
                {
                    if (value == DBNull.Value | value.Equals("null"))
                        FECHA_NOTA = DBNull.Value;
                    else
                    {
                        try
                        {
                            // DateTime.Parse without a format provider follows the current
                            // culture's date formats, so the accepted input depends on the
                            // machine's culture settings.
                            FECHA_NOTA = DateTime.Parse(value.ToString());
                        }
                        catch
                        {
                            throw new Exception("La fecha de la nota debe estar en formato dd-mm-aaaa");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The 100-character limit is checked before Trim, so leading and trailing spaces count.
        /// Text made only of spaces passes and is stored as an empty string.
        /// </summary>
        public object Direccion
        {
            get
            {
                if (DIRECCION == null)
                    return DBNull.Value;
                else
                    return DIRECCION;
            }
            set
            {
                if (value == null)
                    DIRECCION = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value)
                    DIRECCION = DBNull.Value;
                else
                {
                    if (value.Equals(""))
                        throw new Exception("La dirección no puede estar vacía.");
                    if (value.ToString().Length > 100)
                        throw new Exception("La dirección no puede tener más de 100 carácteres");
                    DIRECCION = value.ToString().Trim();
                }
            }
        }

        /// <summary>
        /// Same steps as Direccion with a 50-character limit. Empty text throws, and the stored
        /// value is trimmed.
        /// </summary>
        public object Comuna
        {
            get
            {
                if (COMUNA == null)
                    return DBNull.Value;
                else
                    return COMUNA;
            }
            set
            {
                if (value == null)
                    COMUNA = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value)
                    COMUNA = DBNull.Value;
                else
                {
                    if (value.Equals(""))
                        throw new Exception("La comuna de la nota no puede estar vacía.");
                    if (value.ToString().Length > 50)
                        throw new Exception("La comuna de la nota no puede tener más de 50 carácteres");

                    COMUNA = value.ToString().Trim();
                }
            }
        }

        /// <summary>
        /// Optional text: empty input clears the field instead of throwing. Up to 200 characters
        /// are accepted, counted before trimming.
        /// </summary>
        public object Observacion
        {
            get
            {
                if (OBSERVACION == null)
                    return DBNull.Value;
                else
                    return OBSERVACION;
            }
            set
            {
                if (value == null)
                    OBSERVACION = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value)
                    OBSERVACION = DBNull.Value;
                else if (value.Equals(""))
                    OBSERVACION = DBNull.Value;
                else
                {
                    if (value.ToString().Length > 200)
                        throw new Exception("La observación no puede tener más de 200 carácteres");
                    OBSERVACION = value.ToString().Trim();
                }
            }
        }

        /// <summary>
        /// Same clearing rules as Observacion, with a 50-character limit counted before trimming.
        /// </summary>
        public object ObservacionAnulacion
        {
            get
            {
                if (OBSERVACION_ANULACION == null)
                    return DBNull.Value;
                else
                    return OBSERVACION_ANULACION;
            }
            set
            {
                if (value == null)
                    OBSERVACION_ANULACION = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value)
                    OBSERVACION_ANULACION = DBNull.Value;
                else if (value.Equals(""))
                    OBSERVACION_ANULACION = DBNull.Value;
                else
                {
                    if (value.ToString().Length > 50)
                        throw new Exception("La observación de anulación no puede tener más de 50 carácteres");
                    OBSERVACION_ANULACION = value.ToString().Trim();
                }
            }
        }

        /// <summary>
        /// Only the first character of the trimmed text is stored, with its case unchanged. So
        /// "Crédito" becomes "C" and "debito" becomes "d".
        /// </summary>
        public object DebitoCredito
        {
            get
            {
                if (DEBITO_CREDITO == null)
                    return DBNull.Value;
                else
                    return DEBITO_CREDITO;
            }
            set
            {
                // There is no null branch, so a null value makes this Equals call throw. DBNull
                // and text made only of spaces trim to nothing, so Substring throws before
                // anything is stored.
                if (value.Equals(""))
                    throw new Exception("Debe indicar si la nota es de débito o crédito.");

                DEBITO_CREDITO = value.ToString().Trim().Substring(0, 1);
            }
        }

        /// <summary>
        /// Same Boolean.Parse rules as Electronica: only null clears it, and any text other than
        /// true or false throws the format message.
        /// </summary>
        public object Exenta
        {
            get
            {
                if (EXENTA == null)
                    return DBNull.Value;
                else
                    return EXENTA;
            }
            set
            {
                if (value == null)
                    EXENTA = DBNull.Value;
                else
                {
                    try
                    {
                        EXENTA = Boolean.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("El formato de si la nota es exenta o no es incorrecto.");
                    }
                }
            }
        }

        /// <summary>
        /// Holds the document's XML as text, or DBNull.Value. DTE adds the declaration when read,
        /// DTE_SinDeclaracion strips it, and both getters can write back into this field.
        /// </summary>
        private Object _DTE;
        /// <summary> 
        /// Propiedad asigna/obtiene el código XML del documento de ventas (CON DECLARACION DE XML)
        /// </summary>
        public object DTE
        {
            get
            {
                // The getter writes back into the field, adding the XML declaration once if it is
                // missing.
                if (_DTE == null || _DTE == DBNull.Value)
                    return DBNull.Value;
                else
                    if (!_DTE.ToString().Contains("<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>"))
                    _DTE = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>" + _DTE.ToString();

                return _DTE;
            }
            set
            {

                if (value == null)
                    _DTE = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value)
                    _DTE = DBNull.Value;
                else if (value.Equals(""))
                    _DTE = DBNull.Value;
                else
                {
                    // PreserveWhitespace keeps the caller's whitespace when a string is parsed, so
                    // OuterXml reproduces it. A passed XmlDocument replaces this instance, so its
                    // own setting applies instead.
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.PreserveWhitespace = true;
                    // Only an object whose exact type is XmlDocument is used directly. Any other
                    // object is turned into text with ToString and parsed, and the exception
                    // LoadXml raises on malformed XML is not caught here.
                    if (value.GetType() == typeof(System.Xml.XmlDocument))
                        doc = (System.Xml.XmlDocument)value;
                    else
                        doc.LoadXml(value.ToString());

                    // OuterXml includes an XML declaration only if the source had one. The DTE
                    // getter compares against the exact ISO-8859-1 declaration text when deciding
                    // whether to add it.
                    _DTE = doc.OuterXml;
                }
            }
        }

        
        /// <summary>
        /// Read-only. It never adds a declaration, and when the field is unset and the note is not
        /// electronic it stores DBNull.Value in _DTE.
        /// </summary>
        public object DTE_SinDeclaracion
        {
            get
            {
                // When unset and Electronica is true, this throws. An unset or DBNull ELECTRONICA
                // counts as not electronic.
                if (_DTE == null)
                {
                    if (Equals(ELECTRONICA, true))
                        throw new Exception("Error al obtener el XML DTE, debe establecer el valor de DTE antes de continuar");
                    else
                         _DTE = DBNull.Value;
                }
                // DBNull's ToString is empty, so for a cleared field the Contains test fails and
                // DBNull.Value itself is returned. Otherwise every occurrence of the declaration
                // text is removed from the returned string, while _DTE keeps it.
                if (_DTE.ToString().Contains("<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>"))
                    return _DTE.ToString().Replace("<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>", "");
                else
                    return _DTE;
            }
        }

        /// <summary>
        /// Holds the stamp exactly as given, not a reformatted copy. The XmlDocument built in the
        /// setter only checks that the text parses.
        /// </summary>
        private Object _TED;
        public object TED
        {
            get
            {
                if (_TED == null)
                    return DBNull.Value;
                return _TED;
            }
            set
            {
                if (value == null)
                    _TED = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value)
                    _TED = DBNull.Value;
                else if (value.Equals(""))
                    _TED = DBNull.Value;
                else
                {
                    try
                    {
                        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                        doc.PreserveWhitespace = true;
                        // The XmlDocument rejection is thrown inside the try, so the catch
                        // replaces it and the caller sees the not-XML message instead.
                        if (value.GetType() == typeof(System.Xml.XmlDocument))
                            throw new Exception("Error interno, se esperaba un valor de tipo string y se ha entregado un valor de tipo XmlDocument para la propiedad TED");
                        else
                            doc.LoadXml(value.ToString());

                        // The original object is stored, not doc.OuterXml, unlike DTE. Any
                        // whitespace or declaration in the input is kept as it came.
                        _TED = value;
                    }
                    catch
                    {
                        throw new Exception("El timbre electrónico no esta en formato XML.");
                    }
                }
            }
        }

        /// <summary>
        /// The getter writes DBNull into this field when it is still null.
        /// </summary>
        private object _CodEnvioDTE;
        public object CodEnvioDTE
        {
            get
            {
                if (_CodEnvioDTE == null)
                    _CodEnvioDTE = DBNull.Value;
                return _CodEnvioDTE;
            }
            set
            {
                // Null, an empty string and DBNull (whose ToString is empty) leave the field as it
                // was. Unlike most setters here, this one does not clear the field.
                if (value != null)
                    if (value.ToString() != string.Empty)
                    {
                        // The value first goes through a new Obj_EnvioDTE's CodEnvioDTE setter. If
                        // that assignment throws, this field stays as it was, and the Obj_EnvioDTE
                        // instance is not kept.
                        Obj_EnvioDTE envioDte = new Obj_EnvioDTE();
                        envioDte.CodEnvioDTE = value;
                        _CodEnvioDTE = value;
                    }
            }
        }


        /// <summary>
        /// Same steps as Fecha: empty text is refused, "null" and DBNull clear the value, and
        /// anything else goes to DateTime.Parse.
        /// </summary>
        private Object _FechaImpresion;
        public object FechaImpresion
        {
            get
            {
                if (_FechaImpresion == null)
                    return DBNull.Value;
                else
                    return _FechaImpresion;
            }
            set
            {
                if (value == null)
                    _FechaImpresion = DBNull.Value;
                else
                {
                    if (value.Equals(""))
                        throw new Exception("La fecha de impresión no puede estar vacía.");
                    // The empty-text test above runs first. DBNull does not equal "", so it
                    // reaches this branch and clears the date.
                    if (value == DBNull.Value | value.Equals("null"))
                        _FechaImpresion = DBNull.Value;
                    else
                    {
                        try
                        {
                            _FechaImpresion = DateTime.Parse(value.ToString());
                        }
                        catch
                        {
                            throw new Exception("La fecha de impresión debe estar en formato dd-mm-aaaa");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stored as a bool with the same Boolean.Parse rules as Electronica. Only null clears it.
        /// </summary>
        public object Vigente
        {
            get
            {
                if (VIGENTE == null)
                    return DBNull.Value;
                else
                    return VIGENTE;
            }
            set
            {
                if (value == null)
                    VIGENTE = DBNull.Value;
                else
                {
                    try
                    {
                        VIGENTE = Boolean.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("El formato de la vigencia es incorrecto.");
                    }
                }
            }
        }

        /// <summary>
        /// This and the next three properties describe one detail line. Descripcion follows the
        /// Direccion steps, with a 100-character limit checked before trimming.
        /// </summary>
        public object Descripcion
        {
            get
            {
                if (DESCRIPCION == null)
                    return DBNull.Value;
                else
                    return DESCRIPCION;
            }
            set
            {
                if (value == null)
                    DESCRIPCION = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value)
                    DESCRIPCION = DBNull.Value;
                else
                {
                    if (value.Equals(""))
                        throw new Exception("La descripción del detalle de la nota no puede estar vacía.");
                    if (value.ToString().Length > 100)
                        throw new Exception("La descripción del detalle de la nota no puede tener más de 100 carácteres");

                    DESCRIPCION = value.ToString().Trim();
                }
            }
        }

        /// <summary>
        /// Stored as a decimal with up to 8 integer digits and 2 decimals. Zero is allowed and
        /// negatives are refused.
        /// </summary>
        public object Cantidad
        {
            get
            {
                if (CANTIDAD == null)
                    return DBNull.Value;
                return CANTIDAD;
            }
            set
            {
                int enterosCantidad = 0;
                int decimalesCantidad = 0;

                int cantidadEnterosCantidadMax = Convert.ToInt32("8");
                int cantidadDecimalesCantidadMax = Convert.ToInt32("2");

                string coVacio = "La cantidad del detalle no puede estar vacía.";
                string maxEnteros = "La cantidad del detalle no puede tener más de " + cantidadEnterosCantidadMax.ToString() + " enteros.";
                string maxDecimales = "La cantidad del detalle no puede tener más de " + cantidadDecimalesCantidadMax.ToString() + " decimales";
                string coNum = "La cantidad del detalle debe ser numérica.";
                string coMenCero = "La cantidad del detalle no puede ser menor que cero.";

                // Null and DBNull pass unchanged to the checks below. Example: "3.25" splits into
                // 1 integer digit and 2 decimals, which is within the 8/2 limits.
                if (value != null && value != DBNull.Value)
                    value = value.ToString().Replace(".", separador);
                String[] arrCantidad = (value == null ? string.Empty : value.ToString()).Split(separador.ToCharArray());
                if (arrCantidad.GetLength(0) > 0)
                    enterosCantidad = arrCantidad[0].Length;
                if (arrCantidad.GetLength(0) > 1)
                    decimalesCantidad = arrCantidad[1].Length;

                if (value == null)
                    CANTIDAD = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    CANTIDAD = DBNull.Value;
                else
                {
                    // The checks run in the same order as in CodNota: empty text, integer digits,
                    // decimal digits, then the parse. For example, "1.234" has 3 decimals and
                    // fails maxDecimales before any parse.
                    if (value.ToString().Equals(""))
                        throw new Exception(coVacio);
                    if (enterosCantidad > cantidadEnterosCantidadMax)
                        throw new Exception(maxEnteros);
                    if (decimalesCantidad > cantidadDecimalesCantidadMax)
                        throw new Exception(maxDecimales);
                    try
                    {
                        decimal cantidad = Decimal.Parse(value.ToString());
                        if (cantidad < 0)
                            throw new Exception(coMenCero);
                        else
                            CANTIDAD = cantidad;
                    }
                    catch (FormatException)
                    {
                        throw new Exception(coNum);
                    }
                }
            }
        }

        /// <summary>
        /// Stored as a decimal with at most 12 integer and 4 decimal digits. Negatives are refused
        /// through coMenCero.
        /// </summary>
        public object PrecioUnitario
        {
            get
            {
                if (PRECIO_UNITARIO == null)
                    return DBNull.Value;
                return PRECIO_UNITARIO;
            }
            set
            {
                int enterosPrecioUnitario = 0;
                int decimalesPrecioUnitario = 0;

                int cantidadEnterosPrecioUnitarioMax = Convert.ToInt32("12");
                int cantidadDecimalesPrecioUnitarioMax = Convert.ToInt32("4");

                string coVacio = "El precio unitario no puede estar vacío.";
                string maxEnteros = "El precio unitario no puede tener más de " + cantidadEnterosPrecioUnitarioMax.ToString() + " enteros.";
                string maxDecimales = "El precio unitario no puede tener más de " + cantidadDecimalesPrecioUnitarioMax.ToString() + " decimales";
                string coNum = "El precio unitario debe ser numérico.";
                string coMenCero = "El precio unitario no puede ser menor que cero.";

                // Null and DBNull pass unchanged to the checks below. Example: "1500.1234" splits
                // into 4 integer digits and 4 decimals, which is within the 12/4 limits.
                if (value != null && value != DBNull.Value)
                    value = value.ToString().Replace(".", separador);
                String[] arrPrecioUnitario = (value == null ? string.Empty : value.ToString()).Split(separador.ToCharArray());
                if (arrPrecioUnitario.GetLength(0) > 0)
                    enterosPrecioUnitario = arrPrecioUnitario[0].Length;
                if (arrPrecioUnitario.GetLength(0) > 1)
                    decimalesPrecioUnitario = arrPrecioUnitario[1].Length;

                if (value == null)
                    PRECIO_UNITARIO = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    PRECIO_UNITARIO = DBNull.Value;
                else
                {
                    // Example: "1234567890123" has 13 integer digits and fails maxEnteros.
                    // "10.12345" has 5 decimals and fails maxDecimales.
                    if (value.ToString().Equals(""))
                        throw new Exception(coVacio);
                    if (enterosPrecioUnitario > cantidadEnterosPrecioUnitarioMax)
                        throw new Exception(maxEnteros);
                    if (decimalesPrecioUnitario > cantidadDecimalesPrecioUnitarioMax)
                        throw new Exception(maxDecimales);
                    try
                    {
                        decimal precioUnitario = Decimal.Parse(value.ToString());
                        if (precioUnitario < 0)
                            throw new Exception(coMenCero);
                        else
                            PRECIO_UNITARIO = precioUnitario;
                    }
                    catch (FormatException)
                    {
                        throw new Exception(coNum);
                    }
                }
            }
        }

        /// <summary>
        /// Stored as a bool with the same Boolean.Parse rules as Electronica. Only null clears it.
        /// </summary>
        private Object _DetalleExento;
        public object DetalleExento
        {
            get
            {
                if (_DetalleExento == null)
                    return DBNull.Value;
                else
                    return _DetalleExento;
            }
            set
            {
                if (value == null)
                    _DetalleExento = DBNull.Value;
                else
                {
                    try
                    {
                        _DetalleExento = Boolean.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("El formato de el exento del detalle es incorrecto.");
                    }
                }
            }
        }
    

        #region Referencias
        /// <summary>
        /// Ends as a boxed int of a single digit, or DBNull.Value.
        /// </summary>
        private Object _CodigoReferenciaSII;

        /// <summary>
        /// Permite asignar el código de la referencia
        /// </summary>
        public object CodigoReferenciaSII
        {
            get
            {
                if (_CodigoReferenciaSII == null)
                    return DBNull.Value;
                else
                    return _CodigoReferenciaSII;
            }
            set
            {
                // null, "null" and DBNull clear the code and return early, which skips all the
                // enum handling below.
                if (value == null)
                {
                    _CodigoReferenciaSII = DBNull.Value;
                    return;
                }
                else
                    if (value.ToString().Equals("null") | value == DBNull.Value)
                {
                    _CodigoReferenciaSII = DBNull.Value;
                    return;
                }

                if (value.ToString().Equals(""))
                    throw new Exception("El código de referencia del SII no puede estar vacío.");


                // GetValueFromDescription is tried as a way to turn a description text into a
                // CodigoReferencia member. If it throws, the empty catch leaves value untouched
                // and the checks below work on the original input.
                try
                {
                    value = dte.Tipos.GetValueFromDescription<dte.Tipos.CodigoReferencia>(value.ToString());
                }
                catch
                { //error no encontrado, el valor ya es un codigo definido.
                }

                int codigo;
                // Enum.IsDefined matches a member, a member name, or an integer of the enum's
                // underlying type. On a match, a name is parsed to its member, and the member
                // becomes the text of its integer value.
                if (Enum.IsDefined(typeof(dte.Tipos.CodigoReferencia), value))
                {
                    //valor es un tipo enumerado, convertimos a int.
                    if (value is string)
                        value = Enum.Parse(typeof(dte.Tipos.CodigoReferencia), value.ToString());

                    value = ((int)(dte.Tipos.CodigoReferencia)value).ToString();
                }
                else
                {
                    //no es un enumerado, validamos si es un int y corresponde a uno de los valores.
                    if (int.TryParse(value.ToString(), out codigo))
                    {
                        // Numeric text arrives here, because IsDefined compares a string only
                        // against member names. Casting the parsed integer and calling ToString
                        // gives a member name only when that integer is defined. Otherwise it
                        // gives the digits, which match no name, and S_Excepcion is thrown. value
                        // itself stays as the original text.
                        if (!Enum.IsDefined(typeof(dte.Tipos.CodigoReferencia), ((dte.Tipos.CodigoReferencia)(codigo)).ToString()))
                            throw new Util.S_Excepcion("E", "El código de la referencia no corresponde a ninguno de los códigos disponibles");
                    }
                    else
                        throw new Util.S_Excepcion("E", "El valor de El código de la referencia proporcionado no es numérico");

                }

                // After normalisation the code must be exactly one character long, so only the
                // codes 0 to 9 reach Int16.Parse.
                int maxCaracteres = Convert.ToInt32("1");
                if (value.ToString().Length > maxCaracteres)
                    throw new Exception("El código de referencia del SII no puede tener más de " + maxCaracteres.ToString() + " dígitos.");
                // The bare catch turns any failure from here on into the numeric message. The
                // result is parsed with Int16.Parse but stored as an int.
                try
                {
                    int codigoReferencia = Int16.Parse(value.ToString());
                    if (codigoReferencia < 0)
                        throw new Exception("El código de referencia del SII no debe ser menor que cero.");

                    _CodigoReferenciaSII = codigoReferencia;
                }
                catch
                {
                    throw new Exception("El código de referencia del SII debe ser numérico, entero y menor a 32000");
                }
            }
        }

        /// <summary>
        /// Optional text of up to 50 characters, counted before trimming. Empty text clears it, and
        /// the getter writes DBNull into the field when it is still null.
        /// </summary>
        private object _CodDocumentoExterno;
        public object CodDocumentoExterno
        {
            get
            {
                if (_CodDocumentoExterno == null)
                    _CodDocumentoExterno = DBNull.Value;
                return _CodDocumentoExterno;
            }
            set
            {
                int maxCaracteres = 50;
                if (value == null)
                    _CodDocumentoExterno = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _CodDocumentoExterno = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _CodDocumentoExterno = DBNull.Value;
                else
                {
                    if (value.ToString().Length > maxCaracteres)
                        throw new Exception("El código del documento externo no puede tener más de " + maxCaracteres.ToString() + " carácteres");

                    _CodDocumentoExterno = value.ToString().Trim();
                }
            }
        }


        private Object _TipoDTRef;
        /// <summary>
        /// The getter throws when nothing was ever assigned, like TipoDT. The stored value is what
        /// the helper instance returns, not the raw input.
        /// </summary>
        public object TipoDTRef
        {
            get
            {
                if (_TipoDTRef == null)
                    throw new Exception("El tipo de documento de referencia no puede estar vacío.");
                else
                    return _TipoDTRef;

            }
            set
            {
                // A separate Obj_DatosComunes validates and normalises the value, so the dc that
                // TipoDT reads keeps the note's own type.
                Obj_DatosComunes dcRef = new Obj_DatosComunes(false);
                dcRef.TipoDT = value;

                _TipoDTRef = dcRef.TipoDT;
            }
        }


        /// <summary>
        /// Stored as a decimal with up to 18 integer digits and no decimals. The getter writes
        /// DBNull into the field when it is still null.
        /// </summary>
        private Object _FolioDocumentoRef;
        public object FolioDocumentoRef
        {
            get
            {
                if (_FolioDocumentoRef == null)
                    _FolioDocumentoRef = DBNull.Value;
                return _FolioDocumentoRef;
            }
            set
            {
                int enterosFolio = 0;
                int decimalesFolio = 0;

                int cantidadEnterosFolioMax = Convert.ToInt32("18");
                int cantidadDecimalesFolioMax = Convert.ToInt32("0");

                string coVacio = "El folio del documento de referencia no puede estar vacío.";
                string maxEnteros = "El folio del documento de referencia no puede tener más de " + cantidadEnterosFolioMax.ToString() + " enteros.";
                string maxDecimales = "El folio del documento de referencia no puede tener más de " + cantidadDecimalesFolioMax.ToString() + " decimales";
                string coNum = "El folio del documento de referencia debe ser numérico.";
                string coMenCero = "El folio del documento de referencia no puede ser menor que cero.";

                if (value == null)
                    _FolioDocumentoRef = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _FolioDocumentoRef = DBNull.Value;
                else
                {
                    // Unlike the reference amounts below, empty text is an error here rather than
                    // a clear.
                    if (value.ToString() == string.Empty)
                        throw new Exception(coVacio);


                    //acepta valores negativos, normalmente usados en el xml para las N/C
                    string signo = string.Empty;
                    // Every minus sign is removed, not only the first, and the sign is put back
                    // only for Decimal.Parse. So "-15" is counted as 2 integer digits, parses to
                    // -15, and then meets the less-than-zero check below.
                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        signo = "-";
                    }


                    // Every non-digit character becomes the separator, so the split treats any
                    // such character as the start of a decimal part. "1.234" and "1 234" both give
                    // 3 decimal digits and fail maxDecimales.
                    value = System.Text.RegularExpressions.Regex.Replace(value.ToString(), "\\D", separador);

                    // Example: "123456789012345678" has 18 digits and passes. One more digit fails
                    // maxEnteros before any parse is tried.
                    String[] arrFolio = value.ToString().Split(separador.ToCharArray());
                    if (arrFolio.GetLength(0) > 0)
                        enterosFolio = arrFolio[0].Length;
                    if (arrFolio.GetLength(0) > 1)
                        decimalesFolio = arrFolio[1].Length;


                    if (enterosFolio > cantidadEnterosFolioMax)
                        throw new Exception(maxEnteros);
                    if (decimalesFolio > cantidadDecimalesFolioMax)
                        throw new Exception(maxDecimales);
                    try
                    {
                        // Only FormatException becomes coNum, and the less-than-zero exception
                        // reaches the caller as thrown. A lone "-" leaves empty text, and parsing
                        // "-" fails with the numeric message.
                        decimal folio = Decimal.Parse(signo + value.ToString());
                        if (folio < 0)
                            throw new Exception(coMenCero);
                        else
                            _FolioDocumentoRef = folio;
                    }
                    catch (FormatException)
                    {
                        throw new Exception(coNum);
                    }
                }
            }
        }


        /// <summary>
        /// Holds a DateTime or DBNull.Value. The getter writes DBNull into the field when it is
        /// still null.
        /// </summary>
        private Object _FechaDocumentoReferencia;
        public object FechaDocumentoReferencia
        {
            get
            {
                if (_FechaDocumentoReferencia == null)
                    _FechaDocumentoReferencia = DBNull.Value;
                return _FechaDocumentoReferencia;
            }
            set
            {
                // The empty check runs before the "null"/DBNull check, so DBNull, whose ToString
                // is empty, is left out of it.
                if (value == null)
                    _FechaDocumentoReferencia = DBNull.Value;
                else
                {
                    if (value != DBNull.Value && value.ToString() == string.Empty)
                        throw new Exception("La fecha del documento de referencia no puede estar vacía.");


                    if (value.ToString().Equals("null") | value == DBNull.Value)
                        _FechaDocumentoReferencia = DBNull.Value;
                    else
                    {
                        try
                        {
                            // DateTime.Parse follows the current culture's date formats, so the
                            // accepted input depends on the machine's culture settings.
                            _FechaDocumentoReferencia = DateTime.Parse(value.ToString());

                        }
                        catch
                        {
                            throw new Exception("La fecha del documento de referencia debe estar en formato dd-mm-aaaa");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Optional text of up to 80 characters, counted before trimming. Empty text clears it, and
        /// the getter writes DBNull when the field is still null.
        /// </summary>
        private object _RazonDocumentoReferencia;
        public object RazonDocumentoReferencia
        {
            get
            {
                if (_RazonDocumentoReferencia == null)
                    _RazonDocumentoReferencia = DBNull.Value;
                return _RazonDocumentoReferencia;
            }
            set
            {
                int maxCaracteres = 80;
                if (value == null)
                    _RazonDocumentoReferencia = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _RazonDocumentoReferencia = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _RazonDocumentoReferencia = DBNull.Value;
                else
                {
                    if (value.ToString().Length > maxCaracteres)
                        throw new Exception("La razon de referencia no puede tener más de " + maxCaracteres.ToString() + " carácteres");

                    _RazonDocumentoReferencia = value.ToString().Trim();
                }
            }
        }


        /// <summary>
        /// Same digit handling as FolioDocumentoRef, but empty text clears the value instead of
        /// throwing. Stored as a decimal, with the getter writing DBNull when the field is still
        /// null.
        /// </summary>
        private Object _NetoDocumentoRef;
        public object NetoDocumentoRef
        {
            get
            {
                if (_NetoDocumentoRef == null)
                    _NetoDocumentoRef = DBNull.Value;
                return _NetoDocumentoRef;
            }
            set
            {
                int enterosNeto = 0;
                int decimalesNeto = 0;

                int cantidadEnterosNetoMax = Convert.ToInt32("18");
                int cantidadDecimalesNetoMax = Convert.ToInt32("0");

                string maxEnteros = "El neto del documento de referencia no puede tener más de " + cantidadEnterosNetoMax.ToString() + " enteros.";
                string maxDecimales = "El neto del documento de referencia no puede tener más de " + cantidadDecimalesNetoMax.ToString() + " decimales";
                string coNum = "El neto del documento de referencia debe ser numérico.";
                string coMenCero = "El neto del documento de referencia no puede ser menor que cero.";

                if (value == null)
                    _NetoDocumentoRef = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _NetoDocumentoRef = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _NetoDocumentoRef = DBNull.Value;
                else
                {

                    //acepta valores negativos, normalmente usados en el xml para las N/C
                    string signo = string.Empty;
                    // As in the folio, the minus is removed for counting and restored for parsing.
                    // Example: "1500" gives 4 integer digits and no decimals and is stored as the
                    // decimal 1500.
                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        signo = "-";
                    }


                    // Any non-digit, such as a thousands mark in "1.500", becomes the separator.
                    // It then shows up as decimal digits and fails maxDecimales.
                    value = System.Text.RegularExpressions.Regex.Replace(value.ToString(), "\\D", separador);

                    String[] arrNeto = value.ToString().Split(separador.ToCharArray());
                    if (arrNeto.GetLength(0) > 0)
                        enterosNeto = arrNeto[0].Length;
                    if (arrNeto.GetLength(0) > 1)
                        decimalesNeto = arrNeto[1].Length;

                    if (enterosNeto > cantidadEnterosNetoMax)
                        throw new Exception(maxEnteros);
                    if (decimalesNeto > cantidadDecimalesNetoMax)
                        throw new Exception(maxDecimales);
                    try
                    {
                        decimal neto = Decimal.Parse(signo + value.ToString());
                        if (neto < 0)
                            throw new Exception(coMenCero);
                        else
                            _NetoDocumentoRef = neto;
                    }
                    catch (FormatException)
                    {
                        throw new Exception(coNum);
                    }
                }
            }
        }


        /// <summary>
        /// Same flow as NetoDocumentoRef with IVA messages. Empty text clears, and the limit is 18
        /// digits with no decimals.
        /// </summary>
        private Object _IVADocumentoRef;
        public object IVADocumentoRef
        {
            get
            {
                if (_IVADocumentoRef == null)
                    _IVADocumentoRef = DBNull.Value;
                return _IVADocumentoRef;
            }
            set
            {
                int enterosIVA = 0;
                int decimalesIVA = 0;

                int cantidadEnterosIVAMax = Convert.ToInt32("18");
                int cantidadDecimalesIVAMax = Convert.ToInt32("0");

                string maxEnteros = "El IVA del documento de referencia no puede tener más de " + cantidadEnterosIVAMax.ToString() + " enteros.";
                string maxDecimales = "El IVA del documento de referencia no puede tener más de " + cantidadDecimalesIVAMax.ToString() + " decimales";
                string coNum = "El IVA del documento de referencia debe ser numérico.";
                string coMenCero = "El IVA del documento de referencia no puede ser menor que cero.";

                if (value == null)
                    _IVADocumentoRef = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _IVADocumentoRef = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _IVADocumentoRef = DBNull.Value;
                else
                {
                    //acepta valores negativos, normalmente usados en el xml para las N/C
                    string signo = string.Empty;
                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        signo = "-";
                    }


                    // Example: "190,50" has its comma replaced by the separator, splits into "190"
                    // and "50", and fails maxDecimales because 2 decimals exceed 0.
                    value = System.Text.RegularExpressions.Regex.Replace(value.ToString(), "\\D", separador);


                    String[] arrIVA = value.ToString().Split(separador.ToCharArray());
                    if (arrIVA.GetLength(0) > 0)
                        enterosIVA = arrIVA[0].Length;
                    if (arrIVA.GetLength(0) > 1)
                        decimalesIVA = arrIVA[1].Length;


                    if (enterosIVA > cantidadEnterosIVAMax)
                        throw new Exception(maxEnteros);
                    if (decimalesIVA > cantidadDecimalesIVAMax)
                        throw new Exception(maxDecimales);
                    try
                    {
                        decimal iva = Decimal.Parse(signo + value.ToString());
                        if (iva < 0)
                            throw new Exception(coMenCero);
                        else
                            _IVADocumentoRef = iva;
                    }
                    catch (FormatException)
                    {
                        throw new Exception(coNum);
                    }
                }
            }
        }


        /// <summary>
        /// Same flow as NetoDocumentoRef and IVADocumentoRef. No check here compares the total with
        /// the net and IVA amounts.
        /// </summary>
        private Object _TotalDocumentoRef;
        public object TotalDocumentoRef
        {
            get
            {
                if (_TotalDocumentoRef == null)
                    _TotalDocumentoRef = DBNull.Value;
                return _TotalDocumentoRef;
            }
            set
            {
                int enterosTotal = 0;
                int decimalesTotal = 0;

                int cantidadEnterosTotalMax = Convert.ToInt32("18");
                int cantidadDecimalesTotalMax = Convert.ToInt32("0");

                string maxEnteros = "El total del documento de referencia no puede tener más de " + cantidadEnterosTotalMax.ToString() + " enteros.";
                string maxDecimales = "El total del documento de referencia no puede tener más de " + cantidadDecimalesTotalMax.ToString() + " decimales";
                string coNum = "El total del documento de referencia debe ser numérico.";
                string coMenCero = "El total del documento de referencia no puede ser menor que cero.";

                if (value == null)
                    _TotalDocumentoRef = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _TotalDocumentoRef = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _TotalDocumentoRef = DBNull.Value;
                else
                {
                    //acepta valores negativos, normalmente usados en el xml para las N/C
                    string signo = string.Empty;
                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        signo = "-";
                    }


                    value = System.Text.RegularExpressions.Regex.Replace(value.ToString(), "\\D", separador);

                    String[] arrTotal = value.ToString().Split(separador.ToCharArray());
                    if (arrTotal.GetLength(0) > 0)
                        enterosTotal = arrTotal[0].Length;
                    if (arrTotal.GetLength(0) > 1)
                        decimalesTotal = arrTotal[1].Length;

                    if (enterosTotal > cantidadEnterosTotalMax)
                        throw new Exception(maxEnteros);
                    if (decimalesTotal > cantidadDecimalesTotalMax)
                        throw new Exception(maxDecimales);
                    try
                    {
                        // Only FormatException is rewritten to coNum. The less-than-zero exception
                        // raised for a restored minus sign reaches the caller unchanged.
                        decimal total = Decimal.Parse(signo + value.ToString());
                        if (total < 0)
                            throw new Exception(coMenCero);
                        else
                            _TotalDocumentoRef = total;
                    }
                    catch (FormatException)
                    {
                        throw new Exception(coNum);
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
