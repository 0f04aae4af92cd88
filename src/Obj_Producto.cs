/*
 * Holds the values of a product behind properties whose setters check and normalize input,
 * throwing an Exception with a Spanish message when the input is refused. Text setters limit
 * length and store trimmed text. Numeric setters count integer and decimal digits around the
 * separator from BD_Util against per-field limits, then parse and store a boxed decimal;
 * UnidadesEmbalaje instead keeps a whole number as text. Null, DBNull.Value and, in most setters,
 * the text "null" store DBNull.Value, and every getter reads a never-set field as DBNull.Value.
 * Only CodProducto depends on the constructor flag.
 */
using System;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    public class Obj_Producto
    {
        /// <summary>
        /// Backing fields are untyped objects so each can hold either a checked value or
        /// DBNull.Value; a field that is still null reads as DBNull.Value through its getter.
        /// </summary>
        private object UNIDAD_MEDIDA;
        private object PRODUCTO;
        private object DESCRIPCION;
        private object TIPO_PRODUCTO;
        private object EMBALAJE;
        private object UNIDADES_EMBALAJE;
        private object MERMA;
        private object TAMANO;
        private object MARCA;
        private object IMPUESTO;
        private object MEDIDA_POPULAR;
        private object PESO_BRUTO;
        private object PRECIO;
        private object FECHA_PRECIO;
        private object VIGENTE;
        private object _CodProducto;
        /// <summary>
        /// Read once per instance from BD_Util when the object is built. The numeric setters turn
        /// dots (or, in CodProducto, every non-digit) into it and split on its characters to count
        /// digits.
        /// </summary>
        private string separador = new BD_Util().getSeparadorDecimales();
        /// <summary>
        /// Only the CodProducto setter consults this: with true an empty string becomes
        /// DBNull.Value, with false it throws the empty-code message.
        /// </summary>
        private bool permitirValoresVacios = false;

        #region CONSTRUCTORES
        public Obj_Producto() { }
        /// <summary>
        /// Sets the empty-code rule for CodProducto; the parameterless constructor leaves it false.
        /// </summary>
        public Obj_Producto(bool permitirValoresVacios)
        {
            this.permitirValoresVacios = permitirValoresVacios;
        }
        #endregion

        public object CodProducto
        {
            // Unlike the other getters, this one writes DBNull.Value back into the field, so after
            // the first read the field is no longer null.
            get { if (_CodProducto == null) _CodProducto = DBNull.Value; return _CodProducto; }
            set
            {
                Int32 largo_entero = 0;
                Int32 largo_decimal = 0;

                #region VARIABLES EXCEPCIONES

                // Eight integer digits and none after the separator, so together with the sign
                // check the code is a whole number from 0 to 99999999.
                Int32 max_entero=8;
                Int32 max_decimal=0;

                String ex_vacio = "El código del producto no puede estar vacío.";
                String ex_largo_entero = "El código del producto no puede tener más de " + max_entero.ToString() + " enteros.";
                String ex_largo_decimal = "El código del producto no puede tener más de " + max_decimal.ToString() + " decimales";
                String ex_numerico = "El código del producto debe ser numérico.";
                String ex_menor_que_cero = "El código del producto no puede ser menor que cero.";

                #endregion

                // Checks run in order: null, then the text "null" or DBNull, then empty text
                // decided by permitirValoresVacios; only non-empty text reaches the parsing
                // branch.
                if (value == null) _CodProducto = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value) _CodProducto = DBNull.Value;
                else if (this.permitirValoresVacios & value.ToString() == String.Empty) _CodProducto = DBNull.Value;
                else if (!this.permitirValoresVacios & value.ToString() == String.Empty) throw new Exception(ex_vacio);
                else
                {
                    String signo = String.Empty;
                    // A leading minus is taken out so the regex below doesn't turn it into a
                    // separator. Replace removes every '-' in the text, not just the first, and
                    // the sign is put back only for the parse, e.g. "-1-2" becomes "12" and is
                    // parsed as -12.
                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        signo = "-";
                    }

                    // Every non-digit becomes the separator, so any stray character creates an
                    // extra piece after the split. With separador ",", "12.5" becomes "12,5",
                    // splits into "12" and "5", and fails the zero-decimals check.
                    value = Regex.Replace(value.ToString(), @"\D", this.separador);

                    // Only the first two pieces are measured: the first gives the integer digit
                    // count, the second the decimal count.
                    String[] enteros = value.ToString().Split(this.separador.ToCharArray());
                    if (enteros.GetLength(0) > 0) largo_entero = enteros[0].Length;
                    if (enteros.GetLength(0) > 1) largo_decimal = enteros[1].Length;

                    // Leading zeros count toward the eight, e.g. "000000001" has nine digits and
                    // is refused although its value is 1.
                    if (largo_entero > max_entero)
                        throw new Exception(ex_largo_entero);

                    if (largo_decimal > max_decimal)
                        throw new Exception(ex_largo_decimal);

                    try
                    {
                        // The sign is restored before decimal.Parse, which uses the current
                        // culture. A negative result throws a plain Exception, which passes the
                        // FormatException handler unchanged.
                        Decimal a = decimal.Parse(signo + value.ToString());
                        if (a < 0) throw new Exception(ex_menor_que_cero);
                        // Stored as a boxed decimal, not as the text typed.
                        _CodProducto = a;
                    }
                    catch (FormatException f)
                    {
                        // Only a FormatException from the parse becomes the numeric message; other
                        // exception types leave the setter as they are.
                        throw new Exception(ex_numerico);
                    }
                }
            }
        }

        public object UnidadMedida
        {
            get { if (UNIDAD_MEDIDA == null) return DBNull.Value; else return UNIDAD_MEDIDA; }
            set
            {
                // Null, the literal text "null" and DBNull.Value all clear the field to
                // DBNull.Value; the same three-way check opens most setters in this class.
                if (value == null) UNIDAD_MEDIDA = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value) UNIDAD_MEDIDA = DBNull.Value;
                else
                {
                    // An empty string is refused, but the 20-character limit is checked on the
                    // text before Trim. Surrounding spaces therefore count toward the limit, and a
                    // value of only spaces is stored as an empty string.
                    if (value.Equals("")) throw new Exception("La unidad de medida no puede estar vacía.");
                    if (value.ToString().Length > 20) throw new Exception("La unidad de medida no puede tener más de 20 carácteres");
                    UNIDAD_MEDIDA = value.ToString().Trim();
                }
            }
        }
        
        public object Producto
        {
            get { if (PRODUCTO == null) return DBNull.Value; else return PRODUCTO; }
            set
            {
                if (value == null) PRODUCTO = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value) PRODUCTO = DBNull.Value;
                else
                {
                    // Same rule as UnidadMedida with a 100-character limit; the stored name is
                    // trimmed.
                    if (value.Equals("")) throw new Exception("El nombre del producto no puede estar vacío.");
                    if (value.ToString().Length > 100) throw new Exception("El nombre del producto no puede tener más de 100 carácteres");
                    PRODUCTO = value.ToString().Trim();
                }
            }
        }
        public object Descripcion
        {
            get { if (DESCRIPCION == null) return DBNull.Value; else return DESCRIPCION; }
            set
            {
                if (value == null) DESCRIPCION = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value) DESCRIPCION = DBNull.Value;
                else if (value.Equals("")) DESCRIPCION = DBNull.Value;
                else
                {
                    if (value.ToString().Length > 100) throw new Exception("La descripción del producto no puede tener más de 100 carácteres");
                    DESCRIPCION = value.ToString().Trim();
                }
            }
        }
        public object TipoProducto
        {
            get { if (TIPO_PRODUCTO == null) return DBNull.Value; else return TIPO_PRODUCTO; }
            set
            {
                if (value == null) TIPO_PRODUCTO = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value) TIPO_PRODUCTO = DBNull.Value;
                else
                {
                    // Required like UnidadMedida, with the same 20-character limit.
                    if (value.Equals("")) throw new Exception("El tipo de producto no puede estar vacío.");
                    if (value.ToString().Length > 20) throw new Exception("El tipo de producto no puede tener más de 20 carácteres");
                    TIPO_PRODUCTO = value.ToString().Trim();
                }
            }
        }
        public object Embalaje
        {
            get { if (EMBALAJE == null) return DBNull.Value; else return EMBALAJE; }
            set
            {
                if (value == null) EMBALAJE = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value) EMBALAJE = DBNull.Value;
                else
                {
                    if (value.Equals("")) throw new Exception("El embalaje del producto no puede estar vacío.");
                    if (value.ToString().Length > 20) throw new Exception("El embalaje del producto no puede tener más de 20 carácteres");
                    // The only text field here that is also upper-cased, so "caja" and "CAJA" are
                    // stored alike.
                    EMBALAJE = value.ToString().Trim().ToUpper();
                }
            }
        }
        public object UnidadesEmbalaje
        {
            get { if (UNIDADES_EMBALAJE == null) return DBNull.Value; else return UNIDADES_EMBALAJE; }
            set
            {
                // Here the comparisons go through ToString(), so a non-string value whose text is
                // "null" or empty also matches.
                if (value == null) UNIDADES_EMBALAJE = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value) UNIDADES_EMBALAJE = DBNull.Value;
                else
                {
                    if (value.ToString().Equals("")) throw new Exception("Las unidades por embalaje no puede estar vacías.");
                    try
                    {
                        // Int32.Parse under the current culture; the count is kept as text, e.g.
                        // "0012" is stored as "12". Input beyond the Int32 range or with decimals
                        // throws inside the try.
                        Int32 a = Int32.Parse(value.ToString());
                        if (a < 0) throw new Exception("Las unidades por embalaje no debe ser menor que cero.");
                        UNIDADES_EMBALAJE = a.ToString();
                    }
                    catch
                    {
                        // The bare catch takes every exception thrown in the try, so every failure
                        // in this block reaches the caller with this one message.
                        throw new Exception("Las unidades por embalaje debe ser numéricas, enteras y menor a 2147 millones");
                    }
                }
            }
        }
        public object Merma
        {
            get { if (MERMA == null) return DBNull.Value; else return MERMA; }
            set
            {
                Int32 largo_entero = 0;
                Int32 largo_decimal = 0;

                #region VARIABLES EXCEPCIONES

                // Up to two integer and six decimal digits, so the largest accepted value is
                // 99.999999.
                Int32 max_entero = 2;
                Int32 max_decimal = 6;

                String ex_largo_entero = "La merma del producto no puede tener más de " + max_entero.ToString() + " enteros.";
                String ex_largo_decimal = "La merma del producto no puede tener más de " + max_decimal.ToString() + " decimales";
                String ex_numerico = "La merma del producto debe ser numérica.";
                String ex_menor_que_cero = "La merma del producto no puede ser menor que cero.";

                #endregion
                
                // Null and DBNull are left as they are, so they reach the DBNull branch below.
                if (value != null && value != DBNull.Value) value = value.ToString().Replace(".", this.separador);

                // Digits are counted before the null checks. Convert.ToString gives an empty
                // string for null and DBNull, so the split yields one empty piece and both counts
                // stay 0.
                String[] enteros = Convert.ToString(value).Split(this.separador.ToCharArray());
                if (enteros.GetLength(0) > 0) largo_entero = enteros[0].Length;
                if (enteros.GetLength(0) > 1) largo_decimal = enteros[1].Length;

                // Empty text also clears the value to DBNull.Value, so merma is optional.
                if (value == null) MERMA = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value) MERMA = DBNull.Value;
                else if (value.ToString().Equals("")) MERMA = DBNull.Value;
                else
                {
                    // With separador ",", "1.5" becomes "1,5": 1 integer and 1 decimal digit pass.
                    // "100" has 3 integer digits and is refused, and "0.1234567" has 7 decimals
                    // and is refused.
                    if (largo_entero > max_entero)
                        throw new Exception(ex_largo_entero);

                    if (largo_decimal > max_decimal)
                        throw new Exception(ex_largo_decimal);

                    try
                    {
                        // The text being parsed already has its dots turned into separador; the
                        // parse uses the current culture.
                        Decimal a = decimal.Parse(value.ToString());
                        if (a < 0) throw new Exception(ex_menor_que_cero);
                        MERMA = a;
                    }
                    catch (FormatException f)
                    {
                        throw new Exception(ex_numerico);
                    }
                }
            }
        }
        public object Tamano
        {
            get { if (TAMANO == null) return DBNull.Value; else return TAMANO; }
            set
            {
                Int32 largo_entero = 0;
                Int32 largo_decimal = 0;

                #region VARIABLES EXCEPCIONES

                // Up to eight integer and two decimal digits; unlike Merma, empty text is refused
                // rather than cleared.
                Int32 max_entero = 8;
                Int32 max_decimal = 2;

                String ex_vacio = "El tamaño del producto no puede estar vacío.";
                String ex_largo_entero = "El tamaño del producto no puede tener más de " + max_entero.ToString() + " enteros.";
                String ex_largo_decimal = "El tamaño del producto no puede tener más de " + max_decimal.ToString() + " decimales";
                String ex_numerico = "El tamaño del producto debe ser numérico.";
                String ex_menor_que_cero = "El tamaño del producto no puede ser menor que cero.";

                #endregion

                if (value != null && value != DBNull.Value) value = value.ToString().Replace(".", this.separador);

                String[] enteros = Convert.ToString(value).Split(this.separador.ToCharArray());
                if (enteros.GetLength(0) > 0) largo_entero = enteros[0].Length;
                if (enteros.GetLength(0) > 1) largo_decimal = enteros[1].Length;

                if (value == null) TAMANO = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value) TAMANO = DBNull.Value;
                else
                {
                    if (value.ToString().Equals("")) throw new Exception(ex_vacio);

                    // With separador ",", "15.75" becomes "15,75" and passes both counts; "15.755"
                    // fails with 3 decimals.
                    if (largo_entero > max_entero)
                        throw new Exception(ex_largo_entero);

                    if (largo_decimal > max_decimal)
                        throw new Exception(ex_largo_decimal);

                    try
                    {
                        Decimal a = decimal.Parse(value.ToString());
                        if (a < 0) throw new Exception(ex_menor_que_cero);
                        TAMANO = a;
                    }
                    catch (FormatException f)
                    {
                        throw new Exception(ex_numerico);
                    }
                }
            }
        }
        public object MedidaPopular
        {
            get { if (MEDIDA_POPULAR == null) return DBNull.Value; else return MEDIDA_POPULAR; }
            set
            {
                // Optional: empty text, null, "null" and DBNull all store DBNull.Value; at most 10
                // characters before trimming.
                if (value == null) MEDIDA_POPULAR = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value) MEDIDA_POPULAR = DBNull.Value;
                else if (value.Equals("")) MEDIDA_POPULAR = DBNull.Value;
                else
                {
                    if (value.ToString().Length > 10) throw new Exception("La medida popular no puede tener más de 10 carácteres");
                    MEDIDA_POPULAR = value.ToString().Trim();
                }
            }
        }
        public object Marca
        {
            get { if (MARCA == null) return DBNull.Value; else return MARCA; }
            set
            {
                // Optional like Descripcion, with a 100-character limit.
                if (value == null) MARCA = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value) MARCA = DBNull.Value;
                else if (value.Equals("")) MARCA = DBNull.Value;
                else
                {
                    if (value.ToString().Length > 100) throw new Exception("La marca del producto no puede tener más de 100 carácteres");
                    MARCA = value.ToString().Trim();
                }
            }
        }
        public object Impuesto
        {
            get { if (IMPUESTO == null) return DBNull.Value; else return IMPUESTO; }
            set
            {
                Int32 largo_entero = 0;
                Int32 largo_decimal = 0;

                #region VARIABLES EXCEPCIONES

                // Three integer and two decimal digits, so 0 to 999.99; empty text is refused.
                Int32 max_entero = 3;
                Int32 max_decimal = 2;

                String ex_vacio = "El impuesto del producto no puede estar vacío.";
                String ex_largo_entero = "El impuesto del producto no puede tener más de " + max_entero.ToString() + " enteros.";
                String ex_largo_decimal = "El impuesto del producto no puede tener más de " + max_decimal.ToString() + " decimales";
                String ex_numerico = "El impuesto del producto debe ser numérico.";
                String ex_menor_que_cero = "El impuesto del producto no puede ser menor que cero.";

                #endregion

                if (value != null && value != DBNull.Value) value = value.ToString().Replace(".", this.separador);

                String[] enteros = Convert.ToString(value).Split(this.separador.ToCharArray());
                if (enteros.GetLength(0) > 0) largo_entero = enteros[0].Length;
                if (enteros.GetLength(0) > 1) largo_decimal = enteros[1].Length;

                if (value == null) IMPUESTO = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value) IMPUESTO = DBNull.Value;
                else
                {
                    if (value.ToString().Equals("")) throw new Exception(ex_vacio);

                    // With separador ",", "19.5" passes with 2 integer and 1 decimal digit; "1000"
                    // has 4 integer digits and is refused.
                    if (largo_entero > max_entero)
                        throw new Exception(ex_largo_entero);

                    if (largo_decimal > max_decimal)
                        throw new Exception(ex_largo_decimal);

                    try
                    {
                        Decimal a = decimal.Parse(value.ToString());
                        if (a < 0) throw new Exception(ex_menor_que_cero);
                        IMPUESTO = a;
                    }
                    catch (FormatException f)
                    {
                        throw new Exception(ex_numerico);
                    }
                }
            }
        }
        public object Vigente
        {
            get { if (VIGENTE == null) return DBNull.Value; else return VIGENTE; }
            set
            {
                // Null and DBNull clear the flag. Any other value is turned into text for parsing
                // and stored as a boxed bool, and every parse failure becomes the format message.
                if (value == null | value == DBNull.Value) VIGENTE = DBNull.Value;
                else
                {
                    // Accepts only text Boolean.Parse understands, such as "True" or "false".
                    try { VIGENTE = Boolean.Parse(value.ToString()); }
                    catch { throw new Exception("El formato de la vigencia es incorrecto."); }
                }
            }
        }

        public object PesoBruto
        {
            get { if (PESO_BRUTO == null) return DBNull.Value; else return PESO_BRUTO; }
            set
            {
                Int32 largo_entero = 0;
                Int32 largo_decimal = 0;

                #region VARIABLES EXCEPCIONES

                Int32 max_entero = 8;
                // Eight integer and two decimal digits, the same limits as Precio.
                Int32 max_decimal = 2;

                String ex_largo_entero = "El peso bruto no puede tener más de " + max_entero.ToString() + " enteros.";
                String ex_largo_decimal = "El peso bruto no puede tener más de " + max_decimal.ToString() + " decimales";
                String ex_numerico = "El peso bruto debe ser numérico.";
                String ex_menor_que_cero = "El peso bruto no puede ser menor que cero.";

                #endregion

                if (value != null && value != DBNull.Value) value = value.ToString().Replace(".", this.separador);

                String[] enteros = Convert.ToString(value).Split(this.separador.ToCharArray());
                if (enteros.GetLength(0) > 0) largo_entero = enteros[0].Length;
                if (enteros.GetLength(0) > 1) largo_decimal = enteros[1].Length;

                // Empty text stores the boxed Int32 0, not DBNull.Value as in Precio. A reader may
                // therefore get an Int32 for an empty weight and a decimal for a parsed one.
                if (value == null) PESO_BRUTO = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value) PESO_BRUTO = DBNull.Value;
                else if (value.ToString().Equals("")) PESO_BRUTO = 0;
                else
                {
                    if (largo_entero > max_entero)
                        throw new Exception(ex_largo_entero);

                    if (largo_decimal > max_decimal)
                        throw new Exception(ex_largo_decimal);

                    try
                    {
                        Decimal a = decimal.Parse(value.ToString());
                        if (a < 0) throw new Exception(ex_menor_que_cero);
                        PESO_BRUTO = a;
                    }
                    catch (FormatException f)
                    {
                        throw new Exception(ex_numerico);
                    }
                }
            }
        }

        public object Precio
        {
            get { if (PRECIO == null) return DBNull.Value; else return PRECIO; }
            set
            {
                Int32 largo_entero = 0;
                Int32 largo_decimal = 0;

                #region VARIABLES EXCEPCIONES

                // Same checks as PesoBruto, except that empty text clears the price to
                // DBNull.Value.
                Int32 max_entero = 8;
                Int32 max_decimal = 2;

                String ex_largo_entero = "El precio unitario no puede tener más de " + max_entero.ToString() + " enteros.";
                String ex_largo_decimal = "El precio unitario no puede tener más de " + max_decimal.ToString() + " decimales";
                String ex_numerico = "El precio unitario debe ser numérico.";
                String ex_menor_que_cero = "El precio unitario no puede ser menor que cero.";

                #endregion

                if (value != null && value != DBNull.Value) value = value.ToString().Replace(".", this.separador);

                String[] enteros = Convert.ToString(value).Split(this.separador.ToCharArray());
                if (enteros.GetLength(0) > 0) largo_entero = enteros[0].Length;
                if (enteros.GetLength(0) > 1) largo_decimal = enteros[1].Length;

                if (value == null) PRECIO = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value) PRECIO = DBNull.Value;
                else if (value.ToString().Equals("")) PRECIO = DBNull.Value;
                else
                {

                    // With separador ",", "1234.567" is refused for its 3 decimals; "99999999.99"
                    // is the largest accepted price.
                    if (largo_entero > max_entero)
                        throw new Exception(ex_largo_entero);

                    if (largo_decimal > max_decimal)
                        throw new Exception(ex_largo_decimal);

                    try
                    {
                        Decimal a = decimal.Parse(value.ToString());
                        if (a < 0) throw new Exception(ex_menor_que_cero);
                        PRECIO = a;
                    }
                    catch (FormatException f)
                    {
                        throw new Exception(ex_numerico);
                    }
                }
            }
        }

        public object FechaPrecio
        {
            get { if (FECHA_PRECIO == null) return DBNull.Value; else return FECHA_PRECIO; }
            set
            {
                // Empty text, null, DBNull and the text "null" all clear the date.
                if (value == null) FECHA_PRECIO = DBNull.Value;
                else if (value.Equals("")) FECHA_PRECIO = DBNull.Value;
                else if (value == DBNull.Value | value.Equals("null")) FECHA_PRECIO = DBNull.Value;
                else
                {
                    try
                    {
                        // DateTime.Parse follows the current culture's date rules, so the formats
                        // it accepts depend on the machine and are not limited to the dd-mm-aaaa
                        // form named in the message. The result is stored as a boxed DateTime.
                        FECHA_PRECIO = DateTime.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("La fecha del precio debe estar en formato dd-mm-aaaa");
                    }
                }
            }
        }
    }
}
