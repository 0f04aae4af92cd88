/*
 * Holds one summary record of boletas. Each property takes an object, checks it, and stores a
 * typed value (decimal, DateTime, int, long, string or bool) or DBNull.Value. Every setter except
 * Eliminar's maps null, the text "null" and DBNull.Value to DBNull.Value. Empty text throws in
 * CodBoleta, CantidadBoletas, TasaIVA and Total, since permiteValoresVacios is false;
 * CantidadBoletasAnuladas, TotalExento, TotalNeto, TotalIVA, AjusteIVA and Observacion store
 * DBNull.Value instead. Getters replace a never-set field with DBNull.Value (false for Eliminar)
 * and keep it. CodBoleta and TasaIVA count digits on each side of the decimal separator from
 * BD_Util, and TipoDT is held by an Obj_DatosComunes.
 */
using System;
using System.Text.RegularExpressions;
using System.Security.Cryptography.X509Certificates;

namespace Ventas
{
    class Obj_Boleta
    {
        /// <summary>
        /// Starts false, and nothing in this class assigns it. So in every setter that reads it,
        /// the branch that turns empty text into DBNull.Value is skipped, and empty text reaches
        /// the branch that throws the "vacío" message.
        /// </summary>
        private bool permiteValoresVacios = false;
        /// <summary>
        /// Read once when the object is built. CodBoleta and TasaIVA rewrite every non-digit
        /// character to this text and then split on its characters to count integer and decimal
        /// digits.
        /// </summary>
        private string separador = new BD_Util().getSeparadorDecimales();
        

        /// <summary>
        /// The backing fields are typed object so each can hold either DBNull.Value or its parsed
        /// value. Each stays null until its getter or setter first runs.
        /// </summary>
        private object _CodBoleta;
        private object _Periodo;
        /// <summary>
        /// Created only by the TipoDT setter; while it is null, TipoDT reads as DBNull.Value.
        /// </summary>
        private Obj_DatosComunes dc;
        private object _CantidadBoletas;
        private object _CantidadBoletasAnuladas;
        private object _TasaIVA;
        private object _TotalExento;
        private object _TotalNeto;
        private object _TotalIVA;
        private object _Total;
        private object _Eliminar;
        private object _Observacion;
        private object _AjusteIVA;


        public object CodBoleta
        {
            get
            {
                // A field that was never set is replaced here by DBNull.Value and kept, so later
                // reads return the same DBNull.Value without checking again.
                if (_CodBoleta == null) _CodBoleta = DBNull.Value;
                return _CodBoleta;
            }
            set
            {
                int totalIzquierda = 0;
                int totalDerecha = 0;
                int maxIzquierda = 18;
                int maxDerecha = 0;
                string campoVacio = "El código de la boleta no puede estar vacío.";
                string campoIzquierda = "El código de la boleta no puede tener más de " + maxIzquierda.ToString() + " enteros.";
                string campoDerecha = "El código de la boleta no puede tener más de " + maxDerecha.ToString() + " decimales";
                string campoNumerico = "El código de la boleta debe ser numérico.";
                string campoNegativo = "El código de la boleta no puede ser menor que cero.";
                // The checks run in order: null, then the text "null" or DBNull.Value, then empty
                // text. Only after these does the sign and digit handling run, so DBNull.Value
                // never reaches the empty-text throw.
                if (value == null)
                    this._CodBoleta = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    this._CodBoleta = DBNull.Value;
                else if (this.permiteValoresVacios && value.ToString() == string.Empty)
                    this._CodBoleta = DBNull.Value;
                else
                {
                    if (!this.permiteValoresVacios && value.ToString() == string.Empty)
                        throw new Exception(campoVacio);
                    // Every '-' is removed, not only the leading one, and the sign is put back
                    // only for the final parse. This keeps it out of the digit counts below; for
                    // example, "-5" is counted as one integer digit.
                    string signo = string.Empty;
                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        signo = "-";
                    }
                    // Any non-digit, such as '.', ',' or a letter, becomes the separator. For
                    // example, "123.45" turns into 123, the separator, then 45. Splitting gives 3
                    // integer digits and 2 decimals, and since maxDerecha is 0, the decimal check
                    // throws.
                    value = Regex.Replace(value.ToString(), "\\D", this.separador);
                    string[] partes = value.ToString().Split(this.separador.ToCharArray());
                    // Only the first two pieces are counted, so a third group after a second
                    // separator is not length-checked here and is left for decimal.Parse.
                    if (partes.GetLength(0) > 0)
                        totalIzquierda = partes[0].Length;
                    if (partes.GetLength(0) > 1)
                        totalDerecha = partes[1].Length;
                    if (totalIzquierda > maxIzquierda)
                        throw new Exception(campoIzquierda);
                    if (totalDerecha > maxDerecha)
                        throw new Exception(campoDerecha);
                    try
                    {
                        // With at most 18 integer digits the value fits in a decimal. The
                        // negative-value exception is not a FormatException, so it passes out
                        // unchanged. For example, "-7" parses to -7 and throws campoNegativo,
                        // while "-0" parses to 0 and is stored.
                        decimal codigo = decimal.Parse(signo + value.ToString());
                        if (codigo < 0M)
                            throw new Exception(campoNegativo);
                        this._CodBoleta = codigo;
                    }
                    catch (FormatException ex)
                    {
                        throw new Exception(campoNumerico);
                    }
                }
            }
        }

        public object Periodo
        {
            get
            {
                if (_Periodo == null) _Periodo = DBNull.Value;
                return _Periodo;
            }
            set
            {
                if (value == null)
                    this._Periodo = DBNull.Value;
                else if (this.permiteValoresVacios && value.ToString() == string.Empty)
                    this._Periodo = DBNull.Value;
                else
                {
                    // Unlike the other setters, the "null" and DBNull.Value checks come after the
                    // empty check here, so DBNull.Value, whose text is empty, skips that check.
                    if (!this.permiteValoresVacios && value != DBNull.Value && value.ToString() == string.Empty)
                        throw new Exception("El periodo no puede estar vacío.");
                    if (value.ToString().Equals("null") || value == DBNull.Value)
                        this._Periodo = DBNull.Value;
                    else
                    {
                        try
                        {
                            // DateTime.Parse reads the text with the current culture. Any failure,
                            // not only a format error, is replaced by the single format message.
                            this._Periodo = DateTime.Parse(value.ToString());
                        }
                        catch
                        {
                            throw new Exception("El periodo debe estar en formato dd-mm-aaaa");
                        }
                    }
                }
            }
        }

        public object TipoDT
        {
            get
            {
                // With no Obj_DatosComunes yet, the getter returns DBNull.Value without creating
                // one, so reading never allocates.
                if (this.dc == null)
                    return DBNull.Value;
                return this.dc.TipoDT;
            }
            set
            {
                // Each assignment builds a new Obj_DatosComunes and drops the previous one, so
                // only the last TipoDT given is kept.
                this.dc = new Obj_DatosComunes(false);
                this.dc.TipoDT = value;
            }
        }

        public object CantidadBoletas
        {
            get
            {
                if (this._CantidadBoletas == null)
                    this._CantidadBoletas = DBNull.Value;
                return this._CantidadBoletas;
            }
            set
            {
                int maximoDigitos = 9;
                // Emptiness is tested on the untrimmed text, but the parse uses the trimmed text.
                // So "   " is not empty here, trims to "", fails int.TryParse, and gets the
                // numeric message rather than the empty one.
                if (value == null)
                    this._CantidadBoletas = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    this._CantidadBoletas = DBNull.Value;
                else if (this.permiteValoresVacios && value.ToString() == string.Empty)
                    this._CantidadBoletas = DBNull.Value;
                else if (!this.permiteValoresVacios && value.ToString() == string.Empty)
                    throw new Exception("La cantidad de boletas no puede estar vacía.");
                else if (!int.TryParse(value.ToString().Trim(), out int cantidad))
                    throw new Exception("La cantidad de boletas debe ser numérica, entera y menor a 2147 millones");
                else if (cantidad < 0)
                    throw new Exception("La cantidad de boletas no debe ser menor que cero.");
                else if (cantidad.ToString().Length > maximoDigitos)
                {
                    // int allows ten digits, so this check is what rejects 1000000000 through
                    // 2147483647. The accepted range is 0 to 999999999.
                    throw new Exception("La cantidad de boletas no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                }
                else
                    this._CantidadBoletas = cantidad;
            }
        }

        public object CantidadBoletasAnuladas
        {
            get
            {
                if (this._CantidadBoletasAnuladas == null)
                    this._CantidadBoletasAnuladas = DBNull.Value;
                return this._CantidadBoletasAnuladas;
            }
            set
            {
                int maximoDigitos = 9;
                // Unlike CantidadBoletas, empty text here becomes DBNull.Value without consulting
                // permiteValoresVacios, so this count is optional. Otherwise it follows the same
                // trimmed parse and the same 0 to 999999999 range.
                if (value == null)
                    this._CantidadBoletasAnuladas = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    this._CantidadBoletasAnuladas = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    this._CantidadBoletasAnuladas = DBNull.Value;
                else if (!int.TryParse(value.ToString().Trim(), out int cantidad))
                    throw new Exception("La cantidad de boletas anuladas debe ser numérica, entera y menor a 2147 millones");
                else if (cantidad < 0)
                    throw new Exception("La cantidad de boletas anuladas no debe ser menor que cero.");
                else if (cantidad.ToString().Length > maximoDigitos)
                {
                    throw new Exception("La cantidad de boletas anuladas no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                }
                else
                    this._CantidadBoletasAnuladas = cantidad;
            }
        }

        public object TasaIVA
        {
            get
            {
                if (this._TasaIVA == null)
                    this._TasaIVA = DBNull.Value;
                return this._TasaIVA;
            }
            set
            {
                int totalIzquierda = 0;
                int totalDerecha = 0;
                // Up to 2 integer and 2 decimal digits. For example, "19" and "19.5" pass the
                // digit counts, while "100" throws the integer-digit message and "19.555" throws
                // the decimal one.
                int maxIzquierda = 2;
                int maxDerecha = 2;
                string campoVacio = "La tasa del IVA no puede estar vacía.";
                string campoIzquierda = "La tasa del IVA no puede tener más de " + maxIzquierda.ToString() + " enteros.";
                string campoDerecha = "La tasa del IVA no puede tener más de " + maxDerecha.ToString() + " decimales";
                string campoNumerico = "La tasa del IVA debe ser numérica.";
                string campoNegativo = "La tasa del IVA no puede ser menor que cero.";
                if (value == null)
                    this._TasaIVA = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    this._TasaIVA = DBNull.Value;
                else if (this.permiteValoresVacios && value.ToString() == string.Empty)
                    this._TasaIVA = DBNull.Value;
                else
                {
                    if (!this.permiteValoresVacios && value.ToString() == string.Empty)
                        throw new Exception(campoVacio);
                    // Surrounding spaces are dropped first, as the whole-number setters trim, so a
                    // leading space does not become the separator.
                    value = value.ToString().Trim();
                    string signo = string.Empty;
                    if (value.ToString().StartsWith("-"))
                    {
                        value = value.ToString().Replace("-", "");
                        signo = "-";
                    }
                    value = Regex.Replace(value.ToString(), "\\D", this.separador);
                    string[] partes = value.ToString().Split(this.separador.ToCharArray());
                    if (partes.GetLength(0) > 0)
                        totalIzquierda = partes[0].Length;
                    if (partes.GetLength(0) > 1)
                        totalDerecha = partes[1].Length;
                    if (totalIzquierda > maxIzquierda)
                        throw new Exception(campoIzquierda);
                    if (totalDerecha > maxDerecha)
                        throw new Exception(campoDerecha);
                    try
                    {
                        // As in CodBoleta, only a FormatException becomes the numeric message; the
                        // negative-rate exception propagates as thrown.
                        decimal tasa = decimal.Parse(signo + value.ToString());
                        if (tasa < 0M)
                            throw new Exception(campoNegativo);
                        this._TasaIVA = tasa;
                    }
                    catch (FormatException ex)
                    {
                        throw new Exception(campoNumerico);
                    }
                }
            }
        }

        public object TotalExento
        {
            get
            {
                if (this._TotalExento == null)
                    this._TotalExento = DBNull.Value;
                return this._TotalExento;
            }
            set
            {
                // long.TryParse accepts up to 9223372036854775807, which has 19 digits. This
                // 18-digit check therefore caps the stored amount at 999999999999999999.
                int maximoDigitos = 18;
                // Empty text maps to DBNull.Value, so the exempt total is optional; emptiness is
                // tested before trimming, as in CantidadBoletas.
                if (value == null)
                    this._TotalExento = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    this._TotalExento = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    this._TotalExento = DBNull.Value;
                else if (!long.TryParse(value.ToString().Trim(), out long monto))
                    throw new Exception("El total exento debe ser numérico y entero.");
                else if (monto < 0L)
                    throw new Exception("El total exento no debe ser menor que cero.");
                else if (monto.ToString().Length > maximoDigitos)
                {
                    throw new Exception("El total exento no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                }
                else
                    this._TotalExento = monto;
            }
        }

        public object TotalNeto
        {
            get
            {
                if (this._TotalNeto == null)
                    this._TotalNeto = DBNull.Value;
                return this._TotalNeto;
            }
            set
            {
                // Same rules as TotalExento: optional, non-negative, trimmed long parse, and at
                // most 18 digits.
                int maximoDigitos = 18;
                if (value == null)
                    this._TotalNeto = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    this._TotalNeto = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    this._TotalNeto = DBNull.Value;
                else if (!long.TryParse(value.ToString().Trim(), out long monto))
                    throw new Exception("El total neto debe ser numérico y entero.");
                else if (monto < 0L)
                    throw new Exception("El total neto no debe ser menor que cero.");
                else if (monto.ToString().Length > maximoDigitos)
                {
                    throw new Exception("El total neto no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                }
                else
                    this._TotalNeto = monto;
            }
        }

        public object TotalIVA
        {
            get
            {
                if (this._TotalIVA == null)
                    this._TotalIVA = DBNull.Value;
                return this._TotalIVA;
            }
            set
            {
                // Same rules as TotalExento and TotalNeto, applied to the VAT amount.
                int maximoDigitos = 18;
                if (value == null)
                    this._TotalIVA = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    this._TotalIVA = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    this._TotalIVA = DBNull.Value;
                else if (!long.TryParse(value.ToString().Trim(), out long monto))
                    throw new Exception("El total IVA debe ser numérico y entero.");
                else if (monto < 0L)
                    throw new Exception("El total IVA no debe ser menor que cero.");
                else if (monto.ToString().Length > maximoDigitos)
                {
                    throw new Exception("El total IVA no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                }
                else
                    this._TotalIVA = monto;
            }
        }

        public object Total
        {
            get
            {
                if (this._Total == null)
                    this._Total = DBNull.Value;
                return this._Total;
            }
            set
            {
                int maximoDigitos = 18;
                // Unlike the other three totals, this one is required: empty text throws, because
                // permiteValoresVacios is false.
                if (value == null)
                    this._Total = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    this._Total = DBNull.Value;
                else if (this.permiteValoresVacios && value.ToString() == string.Empty)
                    this._Total = DBNull.Value;
                else if (!this.permiteValoresVacios && value.ToString() == string.Empty)
                    throw new Exception("El total no puede estar vacío.");
                else if (!long.TryParse(value.ToString().Trim(), out long monto))
                    throw new Exception("El total debe ser numérico y entero.");
                else if (monto < 0L)
                    throw new Exception("El total no debe ser menor que cero.");
                else if (monto.ToString().Length > maximoDigitos)
                {
                    throw new Exception("El total no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                }
                else
                    this._Total = monto;
            }
        }

        public object AjusteIVA
        {
            get
            {
                if (this._AjusteIVA == null)
                    this._AjusteIVA = DBNull.Value;
                return this._AjusteIVA;
            }
            set
            {
                // The short parse already bounds the value to -32768 to 32767, so the 5-digit
                // check, which leaves out the sign, never rejects a value that parsed. The
                // adjustment may be negative, unlike the other amounts.
                int maximoDigitos = 5;
                // The parsed short is stored boxed as an int, so code reading AjusteIVA must unbox
                // it as int, not short.
                if (value == null)
                    this._AjusteIVA = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    this._AjusteIVA = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    this._AjusteIVA = DBNull.Value;
                else if (!short.TryParse(value.ToString().Trim(), out short ajuste))
                    throw new Exception("El ajuste de IVA debe ser numérico, entero");
                else if (ajuste.ToString().TrimStart('-').Length > maximoDigitos)
                {
                    throw new Exception("El ajuste de IVA no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                }
                else
                    this._AjusteIVA = (int)ajuste;
            }
        }

        public object Eliminar
        {
            get
            {
                // The default here is false rather than DBNull.Value, so this property never reads
                // as DBNull.
                if (this._Eliminar == null)
                    this._Eliminar = false;
                return this._Eliminar;
            }
            set
            {
                // DBNull.Value's text is empty, so it maps to false through the next check. The
                // text "null" is not special-cased: it reaches bool.Parse and throws. bool.Parse
                // accepts "true" or "false" in any letter case, with surrounding spaces.
                if (value == null)
                    this._Eliminar = false;
                else if (value.ToString() == string.Empty)
                    this._Eliminar = false;
                else
                {
                    try
                    {
                        this._Eliminar = bool.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("El formato de Indicador de si es una operacion de eliminacion es incorrecto.");
                    }
                }
            }
        }

        public object Observacion
        {
            get
            {
                if (this._Observacion == null)
                    this._Observacion = DBNull.Value;
                return this._Observacion;
            }
            set
            {
                int longitudMaxima = 1000;
                // The 1000-character limit is checked on the untrimmed text and the trimmed text
                // is stored. A 1001-character value with a trailing space is rejected even though
                // its trimmed form would fit.
                if (value == null)
                    this._Observacion = DBNull.Value;
                else if (value.ToString().Equals("null") || value == DBNull.Value)
                    this._Observacion = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    this._Observacion = DBNull.Value;
                else if (value.ToString().Length > longitudMaxima)
                {
                    throw new Exception("La observación del resumen de boletas no puede tener más de " + longitudMaxima.ToString() + " carácteres");
                }
                else
                    this._Observacion = value.ToString().Trim();
            }
        }
    }
}
