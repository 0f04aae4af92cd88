/*
 * Holds one dispatch guide (header totals, transport data, item fields and the electronic document
 * XML) as loosely typed object properties that check and normalize whatever a caller assigns. Most
 * setters turn null, DBNull and the text "null" into DBNull.Value. Otherwise they check emptiness,
 * length or digit counts before storing a decimal, a long kept as text, a DateTime, a bool, a
 * trimmed string or an enum value, and they throw a plain Exception with a Spanish message on bad
 * input. Several setters pass the value to Obj_DatosComunes, Obj_Producto or Obj_EnvioDTE and keep
 * what those objects accept. The transport setters read the stored dispatch type when they run, so
 * TipoDespacho must be assigned before them.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Reflection;
using System.ComponentModel;
using Util;
using dte;
using System.Xml;

namespace Ventas
{
    public class Obj_GuiaDespacho
    {
        #region variables

        /// <summary>
        /// Header and item values are kept as object so each can hold DBNull.Value as well as its
        /// typed value. The getters for these upper-case fields return DBNull.Value for a
        /// still-null field without storing it.
        /// </summary>
        private object NUMERO_GUIA, FECHA, DIRECCION_DESPACHO, COMUNA_DESPACHO, NETO, IVA, OTROS_IMPUESTOS, TOTAL, TIPO_GUIA, FECHA_IMPRESION, OBSERVACION, DESCRIPCION, PRECIO_UNITARIO, PRECIO_LISTA, VIGENTE, TRASPASO;
        /// <summary>
        /// Scratch validator used by TipoDT and TipoGuia. Each of those setters replaces it with a
        /// fresh instance before delegating, so it carries no state from one call to the next.
        /// </summary>
        private Obj_DatosComunes dc;

        #endregion

        #region variables internas

        //campos de uso interno
        private object _TipoDT, _BlanqueaNumeroGuia, _MantenerVentanaImportador, _CodGuia, _CodEnvioDTE, _TED, _DTE, _OrdenCompra, _FechaOC, _NotaPedido, _FechaNotaPedido, _CodProducto, _Producto, _Cantidad, _Tamano, _UnidadMedida, _PesoBruto, _Impuesto, _UnidadMedidaReferencia, _CantidadReferencia, _PrecioReferencia, _TipoDespacho, _Electronica, _Chofer, _FechaSalida, _FechaLlegada, _RutChofer, _Patente, _PatenteCarro, _RutTransportista;

        /// <summary>
        /// Decimal separator read through BD_Util when the instance is created. The numeric setters
        /// rewrite their input so that the integer and fraction parts are split on this separator
        /// before the digits are counted.
        /// </summary>
        private string separador = new BD_Util().getSeparadorDecimales();
        /// <summary>
        /// When true, an empty string stops being an error in a few places. CodGuia, FechaLlegada
        /// and Cantidad store DBNull for it, Patente stores the empty text, and CodProducto passes
        /// the flag on to Obj_Producto.
        /// </summary>
        private bool permiteValoresVacios = false;

        #endregion

        #region constructores

        /// <summary>
        /// With this constructor permiteValoresVacios stays false, so the fields that consult it
        /// reject empty strings.
        /// </summary>
        public Obj_GuiaDespacho() { }

        /// <summary>
        /// base() here is the object constructor, not the parameterless one above. The field
        /// initializers for separador and permiteValoresVacios run first, and then the body
        /// overrides the flag.
        /// </summary>
        public Obj_GuiaDespacho(bool permiteValoresVacios)
            : base()
        {
            this.permiteValoresVacios = permiteValoresVacios;
        }

        #endregion

        #region propiedades

        public object CodGuia
        {
            get
            {
                // Reading a code that was never set stores DBNull in the field, so later reads see
                // DBNull rather than null.
                if (_CodGuia == null)
                    _CodGuia = DBNull.Value;
                return _CodGuia;
            }

            set
            {
                // Limits are up to 18 integer digits and no decimals. Every message is built up
                // front so that each failure branch can throw it directly.
                int largoEntero = 0, largoDecimal = 0, maxEntero = 18, maxDecimal = 0;
                string mensajeVacio = "El código de la guía no puede estar vacío.";
                string mensajeEntero = "El código de la guía no puede tener más de " + maxEntero.ToString() + " enteros.";
                string mensajeDecimal = "El código de la guía no puede tener más de " + maxDecimal.ToString() + " decimales";
                string mensajeNumerico = "El código de la guía debe ser numérico.";
                string mensajeCero = "El código de la guía no puede ser menor que cero.";

                // Order matters. Null, DBNull and the exact lowercase text "null" are cleared
                // before the emptiness rule, and an empty string is tolerated only when
                // permiteValoresVacios is true.
                if (value == null)
                    _CodGuia = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    _CodGuia = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _CodGuia = DBNull.Value;
                else
                {
                    //si no permite vacios, entonces no debe ser vacio y lanza el error
                    if (!permiteValoresVacios && value.ToString() == string.Empty)
                        throw new Exception(mensajeVacio);

                    // A leading minus is set aside so the digit count below ignores it. Replace
                    // removes every '-' in the text, not only the first, and the sign is put back
                    // only for parsing.
                    string negativo = string.Empty;
                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        negativo = "-";
                    }

                    // Every non-digit character becomes the separator. With separator ',' the
                    // input "12.5" becomes "12,5", which gives 2 integer digits and 1 decimal.
                    // Because maxDecimal is 0 here, a non-digit followed by more digits is
                    // rejected with the decimals message.
                    value = Regex.Replace(value.ToString(), @"\D", this.separador);
                    // Split breaks on each character of the separator, and only the first two
                    // pieces are measured.
                    string[] largos = value.ToString().Split(this.separador.ToCharArray());
                    if (largos.GetLength(0) > 0) largoEntero = largos[0].Length;
                    if (largos.GetLength(0) > 1) largoDecimal = largos[1].Length;

                    //se valida el largo del entero
                    if (largoEntero > maxEntero)
                        throw new Exception(mensajeEntero);
                    if (largoDecimal > maxDecimal)
                        throw new Exception(mensajeDecimal);

                    // mensajeCero is a plain Exception, which the FormatException handler does not
                    // catch, so it reaches the caller as is. Only parse failures become
                    // mensajeNumerico. For example, "-5" parses to -5 and is rejected as below
                    // zero, while "-0" parses to 0 and is kept.
                    try
                    {
                        decimal val;
                        val = decimal.Parse(negativo + value.ToString());

                        if (val < 0)
                            throw new Exception(mensajeCero);

                        _CodGuia = val;
                    }
                    catch (FormatException)
                    {
                        throw new Exception(mensajeNumerico);
                    }
                }
            }
        }

        public object TipoDT
        {
            get
            {
                // Unlike CodGuia, this getter does not write DBNull back into the field.
                if (this._TipoDT == null)
                    return DBNull.Value;
                else
                    return this._TipoDT;
            }

            // Validation and normalization are left to Obj_DatosComunes. The value is assigned to
            // its TipoDT, and whatever that property then returns is stored. The literal false is
            // passed, so this instance's permiteValoresVacios plays no part.
            set
            {
                dc = new Obj_DatosComunes(false);
                dc.TipoDT = value;
                this._TipoDT = dc.TipoDT;
            }
        }


        public object TipoDespacho
        {
            get
            {
                // Reading the property stores DBNull in a field that was never assigned. This also
                // changes what the transport setters see: they compare _TipoDespacho directly and
                // skip the dispatch-type branch when it holds DBNull.
                if (_TipoDespacho == null)
                    _TipoDespacho = DBNull.Value;
                return _TipoDespacho;
            }

            set
            {
                string mensajeVacio = "El tipo de despacho no puede estar vacío.";
                string mensajeFormato = "El tipo de despacho no es un valor válido.";

                // Here "null" is matched regardless of letter case, whereas most other setters in
                // this class accept only the lowercase form.
                if (value == null || value == DBNull.Value || value.ToString().Equals("null", StringComparison.OrdinalIgnoreCase))
                    _TipoDespacho = DBNull.Value;
                else
                {
                    // Whitespace-only text is rejected before the try block, so the catch below
                    // never rewrites this message.
                    if (value.ToString().Trim() == string.Empty)
                        throw new Exception(mensajeVacio);

                    try
                    {
                        string valorTrim = value.ToString().Trim();
                        // Resolution tries four things in order and the first match wins. These
                        // are a value that is already the enum type, an integer that is a defined
                        // member, a member name compared case-insensitively, and the member's
                        // Description attribute text, also compared case-insensitively.
                        object tipoDespachoEncontrado = null;

                        // Si el valor ya es del tipo correcto
                        if (value is dte.Tipos.TipoDespacho)
                        {
                            tipoDespachoEncontrado = value;
                        }
                        else
                        {
                            // Intenta por valor numérico (enum o int)
                            int valorNumerico;
                            // An integer that is not a defined member is not rejected here. It
                            // falls through to the name and description searches, where it can
                            // match only a Description equal to that same text.
                            if (int.TryParse(valorTrim, out valorNumerico))
                            {
                                if (Enum.IsDefined(typeof(dte.Tipos.TipoDespacho), valorNumerico))
                                    tipoDespachoEncontrado = Enum.ToObject(typeof(dte.Tipos.TipoDespacho), valorNumerico);
                            }

                            // Si no se encontró, intenta por nombre exacto del enum
                            if (tipoDespachoEncontrado == null)
                            {
                                foreach (dte.Tipos.TipoDespacho tipo in Enum.GetValues(typeof(dte.Tipos.TipoDespacho)))
                                {
                                    // Names are compared on the trimmed input, so " Abc " and
                                    // "abc" both match a member named Abc.
                                    if (string.Equals(tipo.ToString(), valorTrim, StringComparison.OrdinalIgnoreCase))
                                    {
                                        tipoDespachoEncontrado = tipo;
                                        break;
                                    }
                                }
                            }

                            // Si no se encontró, intenta por descripción
                            if (tipoDespachoEncontrado == null)
                            {
                                foreach (dte.Tipos.TipoDespacho tipo in Enum.GetValues(typeof(dte.Tipos.TipoDespacho)))
                                {
                                    // GetField with the member name finds the enum's public static
                                    // field, which is where a DescriptionAttribute would be
                                    // attached. Members without one are skipped.
                                    System.Reflection.FieldInfo field = typeof(dte.Tipos.TipoDespacho).GetField(tipo.ToString());
                                    if (field != null)
                                    {
                                        System.ComponentModel.DescriptionAttribute descripcionAtributo =
                                            (System.ComponentModel.DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(System.ComponentModel.DescriptionAttribute));
                                        if (descripcionAtributo != null && string.Equals(descripcionAtributo.Description, valorTrim, StringComparison.OrdinalIgnoreCase))
                                        {
                                            tipoDespachoEncontrado = tipo;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        if (tipoDespachoEncontrado != null)
                        {
                            // The stored value is the enum itself, not the input text. The getter
                            // therefore returns a TipoDespacho, and the transport setters can turn
                            // it into a number with Convert.ToInt32.
                            _TipoDespacho = (dte.Tipos.TipoDespacho)tipoDespachoEncontrado;
                        }
                        else
                        {
                            throw new Exception(mensajeFormato);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The two messages of this setter pass through unchanged. Any other
                        // failure raised inside the try is reported as the invalid-value message.
                        if (ex.Message == mensajeFormato || ex.Message == mensajeVacio)
                            throw;
                        throw new Exception(mensajeFormato);
                    }
                }
            }
        }

        public object NumeroGuia
        {
            get
            {
                if ((this.NUMERO_GUIA == null))
                    return DBNull.Value;
                else
                    return this.NUMERO_GUIA;
            }

            set
            {
                // Limits are up to 10 integer digits and no decimals. The length rules run before
                // parsing, so "12345678901" (11 digits) gives the integer-length message rather
                // than a parse error, and "12.0" is rejected for having one decimal.
                int largoEntero = 0, largoDecimal = 0, maxEntero = 10, maxDecimal = 0;
                string mensajeVacio = "El número de la guía de despacho no puede estar vacío.";
                string mensajeEntero = "El número de la guía de despacho no puede tener más de " + maxEntero.ToString() + " enteros.";
                string mensajeDecimal = "El número de la guía de despacho no puede tener más de " + maxDecimal.ToString() + " decimales";
                string mensajeNumerico = "El número de la guía de despacho debe ser numérico.";
                string mensajeCero = "El número de la guía de despacho no puede ser menor que cero.";

                //se reemplaza el punto por la coma para que se acepte un valor con decimales
                if (value != null && value != DBNull.Value)
                    value = value.ToString().Replace(".", this.separador);

                // Unlike CodGuia, only '.' is mapped to the separator and no sign is removed, so a
                // minus counts as an integer character. "-123456789" is 10 characters long, passes
                // the length check, and then fails as negative. The lengths are measured before
                // the null checks, and null is measured as empty text.
                string[] largos = (value == null ? string.Empty : value.ToString()).Split(this.separador.ToCharArray());
                if (largos.GetLength(0) > 0) largoEntero = largos[0].Length;
                if (largos.GetLength(0) > 1) largoDecimal = largos[1].Length;

                if (value == null)
                    NUMERO_GUIA = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    NUMERO_GUIA = DBNull.Value;
                else
                {
                    // DBNull was handled above, so reaching this point with an empty string means
                    // genuinely empty input. It always throws, because this field ignores
                    // permiteValoresVacios.
                    if (value.ToString().Equals(""))
                        throw new Exception(mensajeVacio);

                    //se valida el largo del entero
                    if (largoEntero > maxEntero)
                        throw new Exception(mensajeEntero);
                    if (largoDecimal > maxDecimal)
                        throw new Exception(mensajeDecimal);

                    try
                    {
                        decimal val;
                        val = decimal.Parse(value.ToString());

                        if (val < 0)
                            throw new Exception(mensajeCero);

                        this.NUMERO_GUIA = val;
                    }
                    catch (FormatException)
                    {
                        throw new Exception(mensajeNumerico);
                    }
                }
            }
        }

        public object Electronica
        {
            get
            {
                // The default is false rather than DBNull, so readers always get a bool.
                if (this._Electronica == null)
                    this._Electronica = false;
                return this._Electronica;
            }
            // Null and empty text mean false. DBNull ends up there too, because its ToString is
            // empty. Any other text goes through bool.Parse, which accepts only true or false in
            // any letter case, with surrounding whitespace, so "1" or "si" throws.
            set
            {
                if (value == null) this._Electronica = false;
                else if (value.ToString() == string.Empty) this._Electronica = false;
                else
                {
                    try
                    {
                        this._Electronica = bool.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("El formato de Obtiene o Establece si la guia es electronica es incorrecto.");
                    }
                }
            }
        }

        public object Fecha
        {
            get
            {
                if (this.FECHA == null)
                    return DBNull.Value;
                else
                    return this.FECHA;
            }

            set
            {
                if (value == null)
                    FECHA = DBNull.Value;
                else
                {
                    // Empty text is rejected before the "null" test. The check uses the argument's
                    // own Equals, so only an actual empty string matches, and a DateTime argument
                    // goes straight on to parsing through its ToString.
                    if (value.Equals(""))
                        throw new Exception("La fecha de la guía de despacho no puede estar vacía.");
                    if (value == DBNull.Value | value.Equals("null"))
                        FECHA = DBNull.Value;
                    else
                    {
                        try
                        {
                            // DateTime.Parse follows the current culture's date rules, so the
                            // stored value is a DateTime and the dd-mm-aaaa wording describes the
                            // expected input rather than the only form accepted.
                            FECHA = DateTime.Parse(value.ToString());
                        }
                        catch
                        {
                            throw new Exception("La fecha de la guía de despacho debe estar en formato dd-mm-aaaa");
                        }
                    }
                }
            }
        }

        public object DireccionDespacho
        {
            get
            {
                if (this.DIRECCION_DESPACHO == null)
                    return DBNull.Value;
                else
                    return this.DIRECCION_DESPACHO;
            }

            set
            {
                if (value == null)
                    DIRECCION_DESPACHO = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value)
                    DIRECCION_DESPACHO = DBNull.Value;
                else
                {
                    // Only the exact empty string is rejected, so whitespace-only text passes and
                    // is stored as "" after trimming. The 100-character limit is measured before
                    // trimming, so padding counts against it.
                    if (value.Equals(""))
                        throw new Exception("La dirección de despacho no puede estar vacía.");
                    if (value.ToString().Length > 100)
                        throw new Exception("La dirección de despacho no puede tener más de 100 carácteres");
                    this.DIRECCION_DESPACHO = value.ToString().Trim();
                }
            }
        }

        public object ComunaDespacho
        {
            get
            {
                if (this.COMUNA_DESPACHO == null)
                    return DBNull.Value;
                else
                    return this.COMUNA_DESPACHO;
            }

            set
            {
                if (value == null)
                    COMUNA_DESPACHO = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value)
                    COMUNA_DESPACHO = DBNull.Value;
                else
                {
                    if (value.Equals(""))
                        throw new Exception("La comuna de despacho no puede estar vacía.");
                    // Same rules as the address, with a 50-character limit measured on the
                    // untrimmed text.
                    if (value.ToString().Length > 50)
                        throw new Exception("La comuna de despacho no puede tener más de 50 carácteres");
                    this.COMUNA_DESPACHO = value.ToString().Trim();
                }
            }
        }

        /// <summary>
        /// TipoDespacho must be assigned first, because this setter reads the dispatch type from
        /// the field when it runs and a later change does not revisit a date already stored. If the
        /// type was never set or read, the field is still null. Null passes the DBNull test, and
        /// Convert.ToInt32(null) gives 0, so the comparison is made against 0.
        /// </summary>
        public object FechaSalida
        {
            get
            {
                if (this._FechaSalida == null)
                    this._FechaSalida = DBNull.Value;
                return this._FechaSalida;
            }

            // The date is cleared rather than checked when the value is a freight marker (the
            // Flete member name or the FleteExterno description) or when the dispatch type equals
            // PorCuentaDelReceptor. In those cases even text that cannot be parsed is accepted as
            // DBNull.
            set
            {
                if (value == null)
                    this._FechaSalida = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    this._FechaSalida = DBNull.Value;
                else if (value.ToString() == (dte.Tipos.GlosaTransporte.Flete).ToString() || value.ToString() == dte.Tipos.GetDescription(dte.Tipos.GlosaTransporte.FleteExterno))
                    this._FechaSalida = DBNull.Value;
                else if (this._TipoDespacho != DBNull.Value && Convert.ToInt32(this._TipoDespacho) == (int)dte.Tipos.TipoDespacho.PorCuentaDelReceptor)
                    this._FechaSalida = DBNull.Value;
                else
                {
                    // An empty string always throws here, because this field does not consult
                    // permiteValoresVacios.
                    if (value.ToString() == string.Empty)
                        throw new Exception("La fecha de salida del transporte no puede estar vacía.");

                    try
                    {
                        // Stored as a DateTime and parsed under the current culture, as in Fecha.
                        this._FechaSalida = DateTime.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("La fecha de salida del transporte debe estar en formato dd-mm-aaaa");
                    }
                }
            }
        }

        public object FechaLlegada
        {
            get
            {
                if (this._FechaLlegada == null)
                    this._FechaLlegada = DBNull.Value;
                return this._FechaLlegada;
            }

            // Same clearing rules as FechaSalida with one extra branch: when permiteValoresVacios
            // is true an empty string becomes DBNull, and otherwise it throws below.
            set
            {
                if (value == null)
                    this._FechaLlegada = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    this._FechaLlegada = DBNull.Value;
                else if (value.ToString() == (dte.Tipos.GlosaTransporte.Flete).ToString() || value.ToString() == dte.Tipos.GetDescription(dte.Tipos.GlosaTransporte.FleteExterno))
                    this._FechaLlegada = DBNull.Value;
                else if (this._TipoDespacho != DBNull.Value && Convert.ToInt32(this._TipoDespacho) == (int)dte.Tipos.TipoDespacho.PorCuentaDelReceptor)
                    this._FechaLlegada = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    this._FechaLlegada = DBNull.Value;
                else
                {
                    if (!permiteValoresVacios && value.ToString() == string.Empty)//validacion si esta vacia pero permite entegar valores vacios, no lanza error
                        throw new Exception("La fecha de llegada del transporte no puede estar vacía.");

                    try
                    {
                        this._FechaLlegada = DateTime.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("La fecha de llegada del transporte debe estar en formato dd-mm-aaaa");
                    }
                }
            }
        }

        public object Neto
        {
            get
            {
                if (NETO == null)
                    return DBNull.Value;
                else
                    return NETO;
            }

            // Accepts only text that long.Parse reads as a whole number with an optional sign and
            // surrounding spaces, so "1.000" and "10,5" both fail. The value is stored back as the
            // long's string, so "0042" becomes "42", and the getter returns that string, not a
            // number.
            set
            {
                if (value == null)
                    NETO = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    NETO = DBNull.Value;

                else
                {
                    if (value.ToString().Equals(""))
                        throw new Exception("El Neto no puede estar vacío.");

                    try
                    {
                        long val;
                        val = long.Parse(value.ToString());

                        if (val < 0)
                            throw new Exception("El Neto no debe ser menor que cero.");

                        this.NETO = val.ToString();
                    }
                    catch
                    {
                        throw new Exception("El Neto debe ser numérico y entero.");
                    }
                }
            }
        }

        public object Iva
        {
            get
            {
                if (IVA == null)
                    return DBNull.Value;
                else
                    return IVA;
            }

            // Same parsing and storage as Neto: a whole number kept in its string form.
            set
            {
                if (value == null)
                    IVA = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    IVA = DBNull.Value;
                else
                {
                    if (value.ToString().Equals(""))
                        throw new Exception("El Iva no puede estar vacío.");

                    try
                    {
                        long val;
                        val = long.Parse(value.ToString());

                        if (val < 0)
                            throw new Exception("El Iva no debe ser menor que cero.");

                        IVA = val.ToString();
                    }
                    catch
                    {
                        throw new Exception("El Iva debe ser numérico y entero.");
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
                else
                    return TOTAL;
            }

            // Same parsing and storage as Neto and Iva; empty text is an error here as well.
            set
            {
                if (value == null)
                    TOTAL = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    TOTAL = DBNull.Value;
                else
                {
                    if (value.ToString().Equals(""))
                        throw new Exception("El Total no puede estar vacío.");

                    try
                    {
                        long val;
                        val = long.Parse(value.ToString());

                        if (val < 0)
                            throw new Exception("El Total no debe ser menor que cero.");

                        TOTAL = val.ToString();
                    }
                    catch
                    {
                        throw new Exception("El Total debe ser numérico y entero.");
                    }
                }
            }
        }

        public object OtrosImpuestos
        {
            get
            {
                if (OTROS_IMPUESTOS == null)
                    return DBNull.Value;
                else
                    return OTROS_IMPUESTOS;
            }

            // Unlike Neto, Iva and Total, this field is optional: an empty string becomes DBNull
            // instead of throwing.
            set
            {
                if (value == null)
                    OTROS_IMPUESTOS = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    OTROS_IMPUESTOS = DBNull.Value;
                else if (value.ToString().Equals(""))
                    OTROS_IMPUESTOS = DBNull.Value;
                else
                {
                    try
                    {
                        long val;
                        val = long.Parse(value.ToString());

                        if (val < 0)
                            throw new Exception("Otros impuestos no debe ser menor que cero.");

                        OTROS_IMPUESTOS = val.ToString();
                    }
                    catch
                    {
                        throw new Exception("Otros impuestos debe ser numéricos y enteros.");
                    }
                }
            }
        }

        public object TipoGuia
        {
            get
            {
                if (TIPO_GUIA == null)
                    return DBNull.Value;
                else
                    return this.TIPO_GUIA;
            }

            // Delegates to Obj_DatosComunes like TipoDT and overwrites the same dc field. The
            // stored value is what that object's TipoGuia returns after the assignment.
            set
            {
                dc = new Obj_DatosComunes(false);
                dc.TipoGuia = value;
                this.TIPO_GUIA = dc.TipoGuia;
            }
        }

        public object FechaImpresion
        {
            get
            {
                if (this.FECHA_IMPRESION == null)
                    return DBNull.Value;
                else
                    return this.FECHA_IMPRESION;
            }

            // Optional date. Empty text is tested before "null" and stored as DBNull, and anything
            // else must parse as a date.
            set
            {
                if (value == null)
                    FECHA_IMPRESION = DBNull.Value;
                else if (value.Equals(""))
                    FECHA_IMPRESION = DBNull.Value;
                else if (value == DBNull.Value | value.Equals("null"))
                    FECHA_IMPRESION = DBNull.Value;
                else
                {
                    try
                    {
                        FECHA_IMPRESION = DateTime.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("La fecha de impresión debe estar en formato dd-mm-aaaa");
                    }
                }
            }
        }

        public object Observacion
        {
            get
            {
                if (this.OBSERVACION == null)
                    return DBNull.Value;
                else
                    return this.OBSERVACION;
            }

            // Optional text of up to 200 characters, counted before trimming. Empty text becomes
            // DBNull, while whitespace-only text is stored as an empty string after Trim.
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
                    this.OBSERVACION = value.ToString().Trim();
                }
            }
        }

        public object RutTransportista
        {
            get
            {
                if (_RutTransportista == null)
                    _RutTransportista = DBNull.Value;
                return _RutTransportista;
            }

            // The rules run in order: the clearing values, the freight markers, the
            // PorCuentaDelReceptor dispatch type, then emptiness, a 15-character limit on the raw
            // text, S_Rut.Validar, and finally storage of FormatearRut's output for the trimmed
            // text.
            set
            {
                int maximo = 15;
                if (value == null)
                    _RutTransportista = DBNull.Value;
                else if (value.ToString().Equals("null") ||
                         value == DBNull.Value)
                    _RutTransportista = DBNull.Value;
                else if (value.ToString() == (dte.Tipos.GlosaTransporte.Flete).ToString() ||
                         value.ToString() == dte.Tipos.GetDescription(dte.Tipos.GlosaTransporte.FleteExterno))
                    _RutTransportista = DBNull.Value;
                else
                {
                    // This setter also tests for null before converting, so a dispatch type that
                    // was never touched skips the clearing here and the RUT is validated.
                    if (_TipoDespacho != null && _TipoDespacho != DBNull.Value &&
                        Convert.ToInt32(_TipoDespacho) == (int)dte.Tipos.TipoDespacho.PorCuentaDelReceptor)
                        _RutTransportista = DBNull.Value;
                    else
                    {
                        if (value.ToString() == string.Empty)
                            throw new Exception("El Rut del transportista no puede estar vacío.");

                        if (value.ToString().Length > maximo)
                            throw new Exception("El Rut del transportista no puede tener más de " + maximo.ToString() + " carácteres");

                        // Validation sees the untrimmed text, while formatting sees the trimmed
                        // text, so any surrounding spaces reach S_Rut.Validar.
                        if (!(new Util.S_Rut()).Validar(value.ToString()))
                            throw new Exception("El Rut del transportista es incorrecto.");

                        _RutTransportista = Util.Utilidades.FormatearRut(value.ToString().Trim());
                    }
                }
            }
        }

        /// <summary>
        /// The driver name is at most 30 characters, counted before trimming. It is cleared for
        /// freight markers and for dispatch type 1.
        /// </summary>
        public object Chofer
        {
            get
            {
                if (_Chofer == null)
                    _Chofer = DBNull.Value;
                return _Chofer;
            }

            // Like the other transport fields, this reads _TipoDespacho at assignment time, so the
            // dispatch type must be set first. An empty string always throws, but whitespace-only
            // text passes and is stored as an empty string.
            set
            {
                int maximo = 30;
                if (value == null)
                    _Chofer = DBNull.Value;
                else if (value.ToString().Equals("null") ||
                         value == DBNull.Value)
                    _Chofer = DBNull.Value;
                else if (value.ToString() == (dte.Tipos.GlosaTransporte.Flete).ToString() ||
                         value.ToString() == dte.Tipos.GetDescription(dte.Tipos.GlosaTransporte.FleteExterno))
                    _Chofer = DBNull.Value;
                else if (this._TipoDespacho != DBNull.Value && Convert.ToInt32(this._TipoDespacho) == (int)dte.Tipos.TipoDespacho.PorCuentaDelReceptor)
                    _Chofer = DBNull.Value;
                else
                {
                    if (value.ToString() == string.Empty)
                        throw new Exception("El nombre del chofer no puede estar vacío.");

                    if (value.ToString().Length > maximo)
                        throw new Exception("El nombre del chofer no puede tener más de " + maximo.ToString() + " carácteres");

                    _Chofer = value.ToString().Trim();
                }
            }
        }

        public object RutChofer
        {
            get
            {
                if (_RutChofer == null)
                    _RutChofer = DBNull.Value;
                return _RutChofer;
            }

            // This follows the same rules as RutTransportista.
            set
            {
                int maximo = 15;
                if (value == null)
                    _RutChofer = DBNull.Value;
                else if (value.ToString().Equals("null") ||
                         value == DBNull.Value)
                    _RutChofer = DBNull.Value;
                else if (value.ToString() == (dte.Tipos.GlosaTransporte.Flete).ToString() ||
                         value.ToString() == dte.Tipos.GetDescription(dte.Tipos.GlosaTransporte.FleteExterno))
                    _RutChofer = DBNull.Value;
                else if (this._TipoDespacho != DBNull.Value && Convert.ToInt32(this._TipoDespacho) == (int)dte.Tipos.TipoDespacho.PorCuentaDelReceptor)
                    _RutChofer = DBNull.Value;
                else
                {
                    if (value.ToString() == string.Empty)
                        throw new Exception("El Rut del chofer no puede estar vacío.");

                    if (value.ToString().Length > maximo)
                        throw new Exception("El Rut del chofer no puede tener más de " + maximo.ToString() + " carácteres");

                    // S_Rut.Validar gets the raw text and FormatearRut gets the trimmed text. The
                    // stored value is the formatted RUT, not the input.
                    if (!(new Util.S_Rut()).Validar(value.ToString()))
                        throw new Exception("El Rut del chofer es incorrecto.");

                    _RutChofer = Util.Utilidades.FormatearRut(value.ToString().Trim());
                }
            }
        }

        public object Patente
        {
            get
            {
                if (_Patente == null)
                    _Patente = DBNull.Value;
                return _Patente;
            }

            // A freight marker is stored as given rather than cleared, so the plate can carry the
            // marker text. The date, driver and RUT setters instead store DBNull for the same
            // markers.
            set
            {
                int maximo = 8;
                if (value == null)
                    _Patente = DBNull.Value;
                else if (value.ToString().Equals("null") ||
                         value == DBNull.Value)
                    _Patente = DBNull.Value;
                else if (value.ToString() == (dte.Tipos.GlosaTransporte.Flete).ToString() ||
                         value.ToString() == dte.Tipos.GetDescription(dte.Tipos.GlosaTransporte.FleteExterno))
                    _Patente = value;
                else if (this._TipoDespacho != DBNull.Value && Convert.ToInt32(this._TipoDespacho) == (int)dte.Tipos.TipoDespacho.PorCuentaDelReceptor)
                    _Patente = DBNull.Value;
                else
                {
                    //validacion si esta vacia pero permite entegar valores vacios, no lanza error
                    if (!permiteValoresVacios && value.ToString() == string.Empty)
                        throw new Exception("La patente del transporte no puede estar vacía.");

                    // When permiteValoresVacios is true, an empty string reaches this point and is
                    // stored as an empty string, not DBNull. The 8-character limit is counted on
                    // the untrimmed text.
                    if (value.ToString().Length > maximo)
                        throw new Exception("La patente del transporte no puede tener más de " + maximo.ToString() + " carácteres");

                    _Patente = value.ToString().Trim();
                }
            }
        }

        public object PatenteCarro
        {
            get
            {
                if (_PatenteCarro == null)
                    _PatenteCarro = DBNull.Value;
                return _PatenteCarro;
            }

            // Always optional: empty text becomes DBNull before the marker test, whatever
            // permiteValoresVacios says. Freight markers are kept as given, as in Patente, and the
            // 8-character limit applies to the untrimmed text.
            set
            {
                int maximo = 8;
                if (value == null)
                    _PatenteCarro = DBNull.Value;
                else if (value.ToString().Equals("null") ||
                         value == DBNull.Value)
                    _PatenteCarro = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _PatenteCarro = DBNull.Value;
                else if (value.ToString() == (dte.Tipos.GlosaTransporte.Flete).ToString() ||
                         value.ToString() == dte.Tipos.GetDescription(dte.Tipos.GlosaTransporte.FleteExterno))
                    _PatenteCarro = value;
                else if (this._TipoDespacho != DBNull.Value && Convert.ToInt32(this._TipoDespacho) == (int)dte.Tipos.TipoDespacho.PorCuentaDelReceptor)
                    _PatenteCarro = DBNull.Value;
                else
                {
                    if (value.ToString().Length > maximo)
                        throw new Exception("La patente del carro no puede tener más de " + maximo.ToString() + " carácteres");

                    _PatenteCarro = value.ToString().Trim();
                }
            }
        }

        public object Traspaso
        {
            get
            {
                if (this.TRASPASO == null)
                    return DBNull.Value;
                else
                    return this.TRASPASO;
            }

            // Only null maps to DBNull. Everything else must pass bool.Parse, so an empty string,
            // DBNull (whose text is empty) or "null" raises the format error.
            set
            {
                if (value == null)
                    TRASPASO = DBNull.Value;

                else
                {
                    try
                    {
                        TRASPASO = bool.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("El formato de el traspaso es incorrecto.");
                    }
                }
            }
        }

        public object Vigente
        {
            get
            {
                if (this.VIGENTE == null)
                    return DBNull.Value;
                else
                    return this.VIGENTE;
            }

            // Same rule as Traspaso: only null is cleared, and any other value must parse as true
            // or false.
            set
            {
                if (value == null)
                    VIGENTE = DBNull.Value;

                else
                {
                    try
                    {
                        VIGENTE = bool.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("El formato de la vigencia es incorrecto.");
                    }
                }
            }
        }

        public object BlanqueaNumeroGuia
        {
            get
            {
                if (this._BlanqueaNumeroGuia == null)
                    this._BlanqueaNumeroGuia = false;
                return this._BlanqueaNumeroGuia;
            }
            // Behaves like Electronica: null, empty text and DBNull give false, and otherwise
            // bool.Parse decides.
            set
            {
                if (value == null)
                    this._BlanqueaNumeroGuia = false;
                else if (value.ToString() == string.Empty)
                    this._BlanqueaNumeroGuia = false;
                else
                {
                    try
                    {
                        this._BlanqueaNumeroGuia = bool.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("El formato de el indicador de blanqueo de numero es incorrecto.");
                    }
                }
            }
        }

        public object DTE
        {
            get
            {
                // The stored XML is returned with the ISO-8859-1 declaration in front. The test
                // looks for that exact text, and the prefixed string is written back to the field,
                // so the prefix is added at most once.
                if (_DTE == null || _DTE == DBNull.Value) return DBNull.Value;
                else
                {
                    if (!_DTE.ToString().Contains("<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>"))
                        _DTE = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>" + _DTE.ToString();
                    return _DTE;
                }
            }
            // An XmlDocument argument replaces the new one created here, so its own
            // PreserveWhitespace setting applies. Any other value is parsed with LoadXml, which
            // throws XmlException on malformed text, and that exception is not caught here.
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
                    XmlDocument doc = new XmlDocument();
                    // Keeping whitespace makes OuterXml reproduce the spacing of the input instead
                    // of dropping insignificant whitespace.
                    doc.PreserveWhitespace = true;
                    if (value.GetType() == typeof(System.Xml.XmlDocument))
                        doc = (System.Xml.XmlDocument)value;
                    else
                        doc.LoadXml(value.ToString());
                    // The field keeps the serialized text, not the document object, so later reads
                    // and DTE_SinDeclaracion work on plain strings.
                    _DTE = doc.OuterXml;
                }
            }
        }

        public object DTE_SinDeclaracion
        {
            get
            {
                // Only a field that was never set throws. After DTE has been cleared to DBNull
                // this property returns DBNull, because DBNull's text does not contain the
                // declaration.
                if (_DTE == null) throw new Exception("Error al obtener el XML DTE, debe establecer el valor de DTE antes de continuar");
                // Replace removes every occurrence of the declaration text, and the result is a
                // new string, not the stored object.
                if (_DTE.ToString().Contains("<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>"))
                    return _DTE.ToString().Replace("<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>", "");
                else
                    return _DTE;
            }
        }

        public object TED
        {
            get
            {
                if (_TED == null)
                    return DBNull.Value;
                else
                    return this._TED;
            }
            // Parsing only checks that the text is well-formed XML. The original value is stored
            // rather than the document's re-serialized text, and no declaration is added the way
            // DTE's getter does.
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
                        XmlDocument doc = new XmlDocument();
                        doc.PreserveWhitespace = true;
                        // An XmlDocument is refused for this field, so the stamp must arrive as
                        // text.
                        if (value.GetType() == typeof(System.Xml.XmlDocument))
                            throw new Exception("Error interno, se esperaba un valor de tipo string y se ha entregado un valor de tipo XmlDocument para la propiedad TED");
                        else
                            doc.LoadXml(value.ToString());
                        _TED = value;
                    }
                    catch
                    {
                        throw new Exception("El timbre electrónico no esta en formato XML.");
                    }
                }
            }
        }

        public object CodEnvioDTE
        {
            get
            {
                if (_CodEnvioDTE == null)
                    _CodEnvioDTE = DBNull.Value;
                return _CodEnvioDTE;
            }

            // Null or empty text (including DBNull, whose text is empty) leaves the current value
            // untouched, so this setter never clears a code once it is set. A throwaway
            // Obj_EnvioDTE checks the value, nothing is stored if its setter throws, and the raw
            // input is what gets kept.
            set
            {
                if (value != null)
                    if (value.ToString() != string.Empty)
                    {
                        //intento crear el objeto para que se validen los valores, no sea que se pase un valor invalido
                        Obj_EnvioDTE envio = new Obj_EnvioDTE();
                        envio.CodEnvioDTE = value;
                        _CodEnvioDTE = value;
                    }
            }
        }

        public object MantenerVentanaImportador
        {
            get
            {
                if (this._MantenerVentanaImportador == null)
                    this._MantenerVentanaImportador = false;
                return this._MantenerVentanaImportador;
            }
            // Same as Electronica: null, empty text or DBNull give false, and other text must pass
            // bool.Parse.
            set
            {
                if (value == null)
                    this._MantenerVentanaImportador = false;
                else if (value.ToString() == string.Empty)
                    this._MantenerVentanaImportador = false;
                else
                {
                    try
                    {
                        this._MantenerVentanaImportador = bool.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("El formato de si mantiene la ventana del importador abierta es incorrecto.");
                    }
                }
            }
        }

        public object OrdenCompra
        {
            get
            {
                if (this._OrdenCompra == null)
                    return DBNull.Value;
                else
                    return this._OrdenCompra;
            }

            // Optional, with 20 characters counted before trimming; empty text becomes DBNull.
            set
            {
                if (value == null)
                    _OrdenCompra = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value)
                    _OrdenCompra = DBNull.Value;
                else if (value.Equals(""))
                    _OrdenCompra = DBNull.Value;
                else
                {
                    if (value.ToString().Length > 20)
                        throw new Exception("La orden de compra no puede tener más de 20 carácteres");
                    this._OrdenCompra = value.ToString().Trim();
                }
            }
        }


        public object FechaOC
        {
            get
            {
                if (_FechaOC == null)
                    _FechaOC = DBNull.Value;
                return _FechaOC;
            }

            // Optional date. Empty text is checked before "null" and DBNull and stored as DBNull,
            // and any other text must parse.
            set
            {
                if (value == null)
                    _FechaOC = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _FechaOC = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _FechaOC = DBNull.Value;
                else
                {
                    try
                    {
                        _FechaOC = DateTime.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("la fecha de la OC debe estar en formato dd-mm-aaaa");
                    }
                }
            }
        }

        public object NotaPedido
        {
            get
            {
                if (_NotaPedido == null)
                    _NotaPedido = DBNull.Value;
                return _NotaPedido;
            }

            // Optional text of at most 18 characters, measured before trimming; empty text becomes
            // DBNull.
            set
            {
                int maximo = 18;
                if (value == null)
                    _NotaPedido = DBNull.Value;
                else if (value.ToString().Equals("null") ||
                         value == DBNull.Value)
                    _NotaPedido = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _NotaPedido = DBNull.Value;
                else
                {
                    if (value.ToString().Length > maximo)
                        throw new Exception("La nota de pedido no puede tener más de " + maximo.ToString() + " carácteres");

                    this._NotaPedido = value.ToString().Trim();
                }
            }
        }

        public object FechaNotaPedido
        {
            get
            {
                if (_FechaNotaPedido == null)
                    _FechaNotaPedido = DBNull.Value;
                return _FechaNotaPedido;
            }

            // Same rules as FechaOC: empty, "null" and DBNull clear the field, and anything else
            // must parse as a date.
            set
            {
                if (value == null)
                    _FechaNotaPedido = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _FechaNotaPedido = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _FechaNotaPedido = DBNull.Value;
                else
                {
                    try
                    {
                        _FechaNotaPedido = DateTime.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("La fecha de la nota de pedido debe estar en formato dd-mm-aaaa");
                    }
                }
            }
        }

        public object CodProducto
        {
            get
            {
                if (this._CodProducto == null)
                    this._CodProducto = DBNull.Value;
                return this._CodProducto;
            }

            set
            {
                //Validar el código
                Obj_Producto obj = new Obj_Producto(permiteValoresVacios);
                // This instance's permiteValoresVacios is passed on, and the stored code is
                // whatever Obj_Producto's CodProducto returns after the assignment, so any
                // normalization happens there.
                obj.CodProducto = value;
                this._CodProducto = obj.CodProducto;
            }
        }

        public object Cantidad
        {
            get
            {
                if (this._Cantidad == null)
                    this._Cantidad = DBNull.Value;
                return this._Cantidad;
            }

            set
            {
                // Same pipeline as CodGuia but with up to 8 integer digits and 2 decimals, and an
                // empty string is allowed only through permiteValoresVacios.
                int largoEntero = 0, largoDecimal = 0, maxEntero = 8, maxDecimal = 2;
                string mensajeVacio = "La cantidad de producto no puede estar vacía.";
                string mensajeEntero = "La cantidad de producto no puede tener más de " + maxEntero.ToString() + " enteros.";
                string mensajeDecimal = "La cantidad de producto no puede tener más de " + maxDecimal.ToString() + " decimales";
                string mensajeNumerico = "La cantidad de producto debe ser numérica.";
                string mensajeCero = "La cantidad de producto no puede ser menor que cero.";

                if (value == null)
                    _Cantidad = DBNull.Value;
                else if ((value.ToString().Equals("null") | value == DBNull.Value))
                    _Cantidad = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _Cantidad = DBNull.Value;
                else
                {
                    //si no permite vacios, entonces no debe ser vacio y lanza el error
                    if (!permiteValoresVacios && value.ToString() == string.Empty)
                        throw new Exception(mensajeVacio);

                    string negativo = string.Empty;
                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        negativo = "-";
                    }

                    // With separator ',', "12.50" becomes "12,50" (2 integer digits, 2 decimals)
                    // and goes on to parsing. "1.000" becomes "1,000" and fails for having 3
                    // decimals, so grouped thousands are not accepted.
                    value = Regex.Replace(value.ToString(), @"\D", this.separador);
                    string[] largos = value.ToString().Split(this.separador.ToCharArray());
                    if (largos.GetLength(0) > 0) largoEntero = largos[0].Length;
                    if (largos.GetLength(0) > 1) largoDecimal = largos[1].Length;

                    //se valida el largo del entero
                    if (largoEntero > maxEntero)
                        throw new Exception(mensajeEntero);
                    if (largoDecimal > maxDecimal)
                        throw new Exception(mensajeDecimal);

                    try
                    {
                        decimal val;
                        // The sign set aside earlier is restored here, so "-3" parses to -3 and is
                        // rejected as below zero by the check that follows.
                        val = decimal.Parse(negativo + value.ToString());

                        if (val < 0)
                            throw new Exception(mensajeCero);

                        _Cantidad = val;
                    }
                    catch (FormatException)
                    {
                        throw new Exception(mensajeNumerico);
                    }
                }
            }
        }

        public object Producto
        {
            get
            {
                if (this._Producto == null)
                    this._Producto = DBNull.Value;
                return this._Producto;
            }

            set
            {
                // Checked by a default Obj_Producto, which does not receive this object's
                // permiteValoresVacios. The value kept is what that object returns.
                Obj_Producto obj = new Obj_Producto();
                obj.Producto = value;
                this._Producto = obj.Producto;
            }
        }

        public object Descripcion
        {
            get
            {
                if (this.DESCRIPCION == null)
                    return DBNull.Value;
                else
                    return this.DESCRIPCION;
            }

            set
            {
                // Optional, up to 100 characters counted before trimming; empty text becomes
                // DBNull.
                if (value == null)
                    DESCRIPCION = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value)
                    DESCRIPCION = DBNull.Value;
                else if (value.Equals(""))
                    DESCRIPCION = DBNull.Value;
                else
                {
                    if (value.ToString().Length > 100)
                        throw new Exception("La descripción del detalle de la guía no puede tener más de 100 carácteres");
                    this.DESCRIPCION = value.ToString().Trim();
                }
            }
        }

        public object Tamano
        {
            get
            {
                if (this._Tamano == null)
                    this._Tamano = DBNull.Value;
                return this._Tamano;
            }

            set
            {
                // Delegated to a default Obj_Producto like Producto, keeping the value it returns.
                Obj_Producto obj = new Obj_Producto();
                obj.Tamano = value;
                this._Tamano = obj.Tamano;
            }
        }

        public object UnidadMedida
        {
            get
            {
                if (this._UnidadMedida == null)
                    this._UnidadMedida = DBNull.Value;
                return this._UnidadMedida;
            }

            set
            {
                // Delegated to a default Obj_Producto, and the stored value is what its
                // UnidadMedida returns.
                Obj_Producto obj = new Obj_Producto();
                obj.UnidadMedida = value;
                this._UnidadMedida = obj.UnidadMedida;
            }
        }

        public object PrecioUnitarioNeto
        {
            get
            {
                if (PRECIO_UNITARIO == null)
                    return DBNull.Value;
                else
                    return this.PRECIO_UNITARIO;
            }

            set
            {
                // Handled like NumeroGuia: only '.' is mapped to the separator, and a minus counts
                // as an integer character. The limits are 12 integer and 4 decimal places, so with
                // separator ',' "1234.5678" becomes "1234,5678" and passes, while "1.23456" has 5
                // decimals and fails.
                int largoEntero = 0, largoDecimal = 0, maxEntero = 12, maxDecimal = 4;
                string mensajeVacio = "El precio unitario neto del detalle de la guía no puede estar vacío.";
                string mensajeEntero = "El precio unitario neto del detalle de la guía no puede tener más de " + maxEntero.ToString() + " enteros.";
                string mensajeDecimal = "El precio unitario neto del detalle de la guía no puede tener más de " + maxDecimal.ToString() + " decimales";
                string mensajeNumerico = "El precio unitario neto del detalle de la guía debe ser numérico.";
                string mensajeCero = "El precio unitario neto del detalle de la guía no puede ser menor que cero.";

                //se reemplaza el punto por la coma para que se acepte un valor con decimales
                if (value != null && value != DBNull.Value)
                    value = value.ToString().Replace(".", this.separador);

                string[] largos = (value == null ? string.Empty : value.ToString()).Split(this.separador.ToCharArray());
                if (largos.GetLength(0) > 0) largoEntero = largos[0].Length;
                if (largos.GetLength(0) > 1) largoDecimal = largos[1].Length;

                if (value == null)
                    PRECIO_UNITARIO = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    PRECIO_UNITARIO = DBNull.Value;
                else
                {
                    // Empty text always throws for this price, whatever permiteValoresVacios says.
                    if (value.ToString().Equals(""))
                        throw new Exception(mensajeVacio);

                    //se valida el largo del entero
                    if (largoEntero > maxEntero)
                        throw new Exception(mensajeEntero);
                    if (largoDecimal > maxDecimal)
                        throw new Exception(mensajeDecimal);

                    try
                    {
                        decimal val;
                        val = decimal.Parse(value.ToString());

                        if (val < 0)
                            throw new Exception(mensajeCero);

                        PRECIO_UNITARIO = val;
                    }
                    catch (FormatException)
                    {
                        throw new Exception(mensajeNumerico);
                    }
                }
            }
        }

        public object PrecioLista
        {
            get
            {
                if (PRECIO_LISTA == null)
                    return DBNull.Value;
                else
                    return this.PRECIO_LISTA;
            }

            set
            {
                // List price is optional: an empty string becomes DBNull.
                int largoEntero = 0, largoDecimal = 0, maxEntero = 12, maxDecimal = 2;
                // The limits are 12 integer and 2 decimal places, with the same '.'-to-separator
                // mapping as PrecioUnitarioNeto, so "10.999" is rejected for having 3 decimals.
                string mensajeEntero = "El precio de lista no puede tener más de " + maxEntero.ToString() + " enteros.";
                string mensajeDecimal = "El precio de lista no puede tener más de " + maxDecimal.ToString() + " decimales";
                string mensajeNumerico = "El precio de lista debe ser numérico.";
                string mensajeCero = "El precio de lista no puede ser menor que cero.";

                //se reemplaza el punto por la coma para que se acepte un valor con decimales
                if (value != null && value != DBNull.Value)
                    value = value.ToString().Replace(".", this.separador);

                string[] largos = (value == null ? string.Empty : value.ToString()).Split(this.separador.ToCharArray());
                if (largos.GetLength(0) > 0) largoEntero = largos[0].Length;
                if (largos.GetLength(0) > 1) largoDecimal = largos[1].Length;

                if (value == null)
                    PRECIO_LISTA = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    PRECIO_LISTA = DBNull.Value;
                else if (value.ToString().Equals(""))
                    PRECIO_LISTA = DBNull.Value;
                else
                {
                    //se valida el largo del entero
                    if (largoEntero > maxEntero)
                        throw new Exception(mensajeEntero);
                    if (largoDecimal > maxDecimal)
                        throw new Exception(mensajeDecimal);

                    try
                    {
                        decimal val;
                        val = decimal.Parse(value.ToString());

                        if (val < 0)
                            throw new Exception(mensajeCero);

                        PRECIO_LISTA = val;
                    }
                    catch (FormatException)
                    {
                        throw new Exception(mensajeNumerico);
                    }
                }
            }
        }

        public object PesoBruto
        {
            get
            {
                if (this._PesoBruto == null)
                    this._PesoBruto = DBNull.Value;
                return this._PesoBruto;
            }

            set
            {
                // Obj_Producto is used only as a check. Unlike the other delegated properties, the
                // raw input is stored, not the value Obj_Producto would return.
                Obj_Producto obj = new Obj_Producto();
                obj.PesoBruto = value;
                this._PesoBruto = value;
            }
        }

        public object Impuesto
        {
            get
            {
                if (this._Impuesto == null)
                    this._Impuesto = DBNull.Value;
                return this._Impuesto;
            }

            set
            {
                // Delegated to a default Obj_Producto, and the stored value is what its Impuesto
                // returns.
                Obj_Producto obj = new Obj_Producto();
                obj.Impuesto = value;
                this._Impuesto = obj.Impuesto;
            }
        }

        public object UnidadMedidaReferencia
        {
            get
            {
                if (_UnidadMedidaReferencia == null)
                    _UnidadMedidaReferencia = DBNull.Value;
                return _UnidadMedidaReferencia;
            }

            // Optional, up to 20 characters before trimming; empty text becomes DBNull.
            set
            {
                int maximo = 20;
                if (value == null)
                    _UnidadMedidaReferencia = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _UnidadMedidaReferencia = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _UnidadMedidaReferencia = DBNull.Value;
                else
                {
                    if (value.ToString().Length > maximo)
                        throw new Exception("La unidad de medida de referencia no puede tener más de " + maximo.ToString() + " carácteres");
                    _UnidadMedidaReferencia = value.ToString().Trim();
                }
            }
        }

        public object CantidadReferencia
        {
            get
            {
                if (this._CantidadReferencia == null)
                    this._CantidadReferencia = DBNull.Value;
                return this._CantidadReferencia;
            }

            set
            {
                // Same sign and separator handling as Cantidad with 8 integer and 2 decimal
                // places. It is optional, though: empty text always becomes DBNull, regardless of
                // permiteValoresVacios.
                int largoEntero = 0, largoDecimal = 0, maxEntero = 8, maxDecimal = 2;
                string mensajeEntero = "La cantidad de referencia no puede tener más de " + maxEntero.ToString() + " enteros.";
                string mensajeDecimal = "La cantidad de referencia no puede tener más de " + maxDecimal.ToString() + " decimales";
                string mensajeNumerico = "La cantidad de referencia debe ser numérica.";
                string mensajeCero = "La cantidad de referencia no puede ser menor que cero.";

                if (value == null)
                    _CantidadReferencia = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _CantidadReferencia = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _CantidadReferencia = DBNull.Value;
                else
                {
                    string negativo = string.Empty;
                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        negativo = "-";
                    }

                    value = Regex.Replace(value.ToString(), @"\D", this.separador);
                    string[] largos = value.ToString().Split(this.separador.ToCharArray());
                    if (largos.GetLength(0) > 0) largoEntero = largos[0].Length;
                    if (largos.GetLength(0) > 1) largoDecimal = largos[1].Length;

                    //se valida el largo del entero
                    if (largoEntero > maxEntero)
                        throw new Exception(mensajeEntero);
                    if (largoDecimal > maxDecimal)
                        throw new Exception(mensajeDecimal);

                    try
                    {
                        decimal val;
                        val = decimal.Parse(negativo + value.ToString());

                        if (val < 0)
                            throw new Exception(mensajeCero);

                        _CantidadReferencia = val;
                    }
                    catch (FormatException)
                    {
                        throw new Exception(mensajeNumerico);
                    }
                }
            }
        }

        public object PrecioReferencia
        {
            get
            {
                if (this._PrecioReferencia == null)
                    this._PrecioReferencia = DBNull.Value;
                return this._PrecioReferencia;
            }

            set
            {
                // Same pipeline as CantidadReferencia with 12 integer and 4 decimal places.
                // Because every non-digit becomes the separator, "$100" turns into the separator
                // followed by "100". That gives an empty integer part and 3 decimals, which pass
                // the limits before the text reaches decimal.Parse.
                int largoEntero = 0, largoDecimal = 0, maxEntero = 12, maxDecimal = 4;
                string mensajeEntero = "El precio de referencia no puede tener más de " + maxEntero.ToString() + " enteros.";
                string mensajeDecimal = "El precio de referencia no puede tener más de " + maxDecimal.ToString() + " decimales";
                string mensajeNumerico = "El precio de referencia debe ser numérico.";
                string mensajeCero = "El precio de referencia no puede ser menor que cero.";

                if (value == null)
                    _PrecioReferencia = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value)
                    _PrecioReferencia = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    _PrecioReferencia = DBNull.Value;
                else
                {
                    string negativo = string.Empty;
                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        negativo = "-";
                    }

                    value = Regex.Replace(value.ToString(), @"\D", this.separador);
                    string[] largos = value.ToString().Split(this.separador.ToCharArray());
                    if (largos.GetLength(0) > 0) largoEntero = largos[0].Length;
                    if (largos.GetLength(0) > 1) largoDecimal = largos[1].Length;

                    //se valida el largo del entero
                    if (largoEntero > maxEntero)
                        throw new Exception(mensajeEntero);
                    if (largoDecimal > maxDecimal)
                        throw new Exception(mensajeDecimal);

                    try
                    {
                        decimal val;
                        // As in Cantidad, the minus sign is restored only here, so a negative
                        // reference price is caught by the below-zero check rather than by the
                        // digit counts.
                        val = decimal.Parse(negativo + value.ToString());

                        if (val < 0)
                            throw new Exception(mensajeCero);

                        _PrecioReferencia = val;
                    }
                    catch (FormatException)
                    {
                        throw new Exception(mensajeNumerico);
                    }
                }
            }
        }

        /// <summary>
        /// Auto-property with no validation and no default, so it stays null until a list is
        /// assigned. Each element is another instance of this class, whose item properties such as
        /// CodProducto, Cantidad and PrecioUnitarioNeto can describe one line.
        /// </summary>
        public List<Obj_GuiaDespacho> Detalle { get; set; }

        #endregion
    }
}
