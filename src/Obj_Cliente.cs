/*
 * Holds a customer record and checks each value as it is assigned, so bad input throws an
 * Exception with a Spanish message instead of being stored. Every property is typed object so it
 * can carry either a cleaned value or DBNull.Value. Null, DBNull and the text "null" all store
 * DBNull, and each getter turns a never-assigned field into DBNull, so readers see DBNull rather
 * than null. Numeric fields are checked by counting digits on each side of the decimal separator
 * that BD_Util reports, then parsed as decimal. RutCompleto splits a full identifier into Rut and
 * Dv through their own setters, and Validar_Rut checks that stored pair.
 */
using System;

namespace Ventas
{
    public class Obj_Cliente
    {
        #region Variable Declarations

        /// <summary>
        /// Backing fields stay null until assigned; the getters turn that null into DBNull.Value,
        /// and the setters store DBNull.Value, a trimmed string, a decimal or a bool.
        /// </summary>
        private object COD_CLIENTE;
        private object RAZON_SOCIAL;
        private object GIRO;
        private object NOMBRE_FANTASIA;
        private object RUT;
        private object DV;
        private object DIRECCION_FACTURACION;
        private object COMUNA_FACTURACION;
        private object CIUDAD_FACTURACION;
        private object TELEFONO;
        private object EMAIL;
        private object FACTOR_PRECIO;
        private object VIGENTE;
        /// <summary>
        /// Read once per instance from BD_Util; the numeric setters replace every dot in the input
        /// with this string before splitting and parsing, so a value typed with a dot is read with
        /// the separator BD_Util reports.
        /// </summary>
        private string separador = new BD_Util().getSeparadorDecimales();
        /// <summary>
        /// Keeps the full identifier as the caller typed it, trimmed but with its separators, apart
        /// from the Rut and Dv parts derived from it.
        /// </summary>
        private object _RutCompleto = null;
        /// <summary>
        /// Holds DBNull.Value, or an int from 0 to 99999 once CodPunto has accepted a value.
        /// </summary>
        private object _CodPunto = null;
        #endregion  // Variable Declarations
        #region Property Implementations

        public object CodCliente
        {
            get 
            {
                if (COD_CLIENTE == null)
                    return System.DBNull.Value;
                else
                    return COD_CLIENTE;
            }
            set 
            {
                int parteEntera = 0, parteDecimal = 0; 
                // At most 5 characters before the separator and none after it, so once parsed the
                // code is a whole number from 0 to 99999.
                int maximoParteEntera = 5;
                int maximoParteDecimal = 0;
                string campoVacio = "El código del cliente no puede estar vacío.\nSeleccione el cliente o ingrese el código del cliente.";
                string maximaParteEntera = "El código del cliente no puede tener más de " + maximoParteEntera.ToString() + " enteros.";
                string maximaParteDecimal = "El código del cliente no puede tener más de " + maximoParteDecimal.ToString() + " decimales";
                string incorrectoFormato = "El código del cliente debe ser numérico.";
                // Null, DBNull and the literal text "null" all clear the code to DBNull; only a
                // non-null value whose text is empty is rejected as missing.
                if (value == null)
                    COD_CLIENTE = System.DBNull.Value;
                else if (value.ToString().Equals("null") | (value == DBNull.Value))
                    COD_CLIENTE = System.DBNull.Value;
                else
                {
                    if (value.ToString().Equals("")) throw new Exception(campoVacio);
                    // Example with BD_Util reporting ",": "123.4" becomes "123,4" and splits into
                    // "123" and "4", and that one decimal digit exceeds the limit of 0 and throws;
                    // "123456" throws for its six integer digits.
                    value = value.ToString().Replace(".", separador);
                    string[] partes = value.ToString().Split(separador.ToCharArray());
                    if (partes.GetLength(0) > 0) parteEntera = partes[0].Length;
                    if (partes.GetLength(0) > 1) parteDecimal = partes[1].Length;
                    if (parteEntera > maximoParteEntera) throw new Exception(maximaParteEntera);
                    if (parteDecimal > maximoParteDecimal) throw new Exception(maximaParteDecimal);
                    // decimal.Parse follows the current culture. A FormatException becomes the
                    // "numérico" message, while the negative-value Exception is not a
                    // FormatException and reaches the caller unchanged.
                    try
                    {
                        decimal cod = decimal.Parse(value.ToString());
                        if (cod < 0) throw new Exception("El código de cliente no puede ser menor a cero");
                        COD_CLIENTE = cod;
                    }
                    catch (FormatException)
                    {
                        throw new Exception(incorrectoFormato);
                    }
                }
            }

        }

        public object RazonSocial
        {
            get 
            {
                if (RAZON_SOCIAL == null)
                    return System.DBNull.Value;
                else
                    return RAZON_SOCIAL;
            }
            set
            {
                if (value == null)
                    RAZON_SOCIAL = System.DBNull.Value;
                else if (value.Equals("null") | (value == DBNull.Value))
                    RAZON_SOCIAL = System.DBNull.Value;
                else
                {
                    // value.Equals("") compares the object with an empty string, so only an empty
                    // string counts as missing. The 100-character limit is measured before
                    // trimming, so surrounding spaces count toward it.
                    if (value.Equals("")) throw new Exception("La razón social del cliente no puede estar vacía.");
                    if (value.ToString().Length > 100) throw new Exception("La razón social del cliente no puede tener más de 100 carácteres");
                    RAZON_SOCIAL = value.ToString().Trim();
                }
            }
        }

        public object Giro
        {
            get 
            {
                if (GIRO == null)
                    return System.DBNull.Value;
                else
                    return GIRO;
            }
            set 
            {
                if (value == null)
                    GIRO = System.DBNull.Value;
                else if (value.Equals("null") | (value == DBNull.Value))
                    GIRO = System.DBNull.Value;
                else
                {
                    // Same rules as RazonSocial: required, at most 100 characters counted before
                    // trimming.
                    if (value.Equals("")) throw new Exception("El giro del cliente no puede estar vacío.");
                    if (value.ToString().Length > 100) throw new Exception("El giro del cliente no puede tener más de 100 carácteres");
                    GIRO = value.ToString().Trim();
                }
            }
        }

        public object NombreFantasia
        {
            get 
            {
                if (NOMBRE_FANTASIA == null)
                    return System.DBNull.Value;
                else
                    return NOMBRE_FANTASIA;
            }
            set
            {
                if (value == null)
                    NOMBRE_FANTASIA = System.DBNull.Value;
                else if (value.Equals("null") | (value == DBNull.Value))
                    NOMBRE_FANTASIA = System.DBNull.Value;
                else
                {
                    // Same rules as RazonSocial: required, at most 100 characters counted before
                    // trimming.
                    if (value.Equals("")) throw new Exception("El nombre de fantasía no puede estar vacío.");
                    if (value.ToString().Length > 100) throw new Exception("El nombre de fantasía no puede tener más de 100 carácteres");
                    NOMBRE_FANTASIA = value.ToString().Trim();
                }
            }
        }

        public object Rut
        {
            get 
            {
                if (RUT == null)
                    return System.DBNull.Value;
                else
                    return RUT;
            }
            set 
            {
                int parteEntera = 0, parteDecimal = 0; 
                // Up to 9 integer characters and no decimals, so the body of the identifier ranges
                // from 0 to 999999999; the check digit is kept separately in Dv.
                int maximoParteEntera = 9;
                int maximoParteDecimal = 0;
                string campoVacio = "El rut del cliente no puede estar vacío.";
                string maximaParteEntera = "El rut del cliente no puede tener más de " + maximoParteEntera.ToString() + " enteros.";
                string maximaParteDecimal = "El rut del cliente no puede tener más de " + maximoParteDecimal.ToString() + " decimales";
                string incorrectoFormato = "El rut del cliente debe ser numérico.";
                if (value == null)
                    RUT = System.DBNull.Value;
                else if (value.ToString().Equals("null") | (value == DBNull.Value))
                    RUT = System.DBNull.Value;
                else
                {
                    if (value.ToString().Equals("")) throw new Exception(campoVacio);
                    // Same digit-count scheme as CodCliente. "12.345" is read as a decimal part of
                    // three digits and rejected, so the body must be typed without thousands dots.
                    value = value.ToString().Replace(".", separador);
                    string[] partes = value.ToString().Split(separador.ToCharArray());
                    if (partes.GetLength(0) > 0) parteEntera = partes[0].Length;
                    if (partes.GetLength(0) > 1) parteDecimal = partes[1].Length;
                    if (parteEntera > maximoParteEntera) throw new Exception(maximaParteEntera);
                    if (parteDecimal > maximoParteDecimal) throw new Exception(maximaParteDecimal);
                    try
                    {
                        decimal rut = decimal.Parse(value.ToString());
                        if (rut < 0) throw new Exception("El rut del cliente no puede ser menor que cero");
                        RUT = rut;
                    }
                    catch (FormatException)
                    {
                        throw new Exception(incorrectoFormato);
                    }
                }
            }
        }

        public object Dv
        {
            get 
            {
                if (DV == null)
                    return System.DBNull.Value;
                else
                    return DV;
            }
            set
            {
                if (value == null)
                    DV = System.DBNull.Value;
                else if (value.Equals("null") | (value == DBNull.Value))
                    DV = System.DBNull.Value;
                else
                {
                    if (value.Equals("")) throw new Exception("El dígito verificador no puede estar vacío.");
                    // One character after the null checks. Letters are uppercased, so "k" is
                    // stored as "K". The length is checked before trimming, so " K" with its
                    // leading space is rejected as two characters.
                    if (value.ToString().Length > 1) throw new Exception("El dígito verificador no puede tener más de 1 carácter");
                    DV = value.ToString().ToUpper().Trim();
                }
            }
        }

        public object RutCompleto
        {
            get
            {
                if (this._RutCompleto == null)
                    return System.DBNull.Value;
                else
                    return this._RutCompleto;
            }
            set
            {
                // The 10-character limit counts separators as typed, so "7654321-K" (9 characters)
                // fits while "1.234.567-K" (11 characters) is rejected before any stripping.
                int maximoCaracteres = 10;
                if (value == null)
                    this._RutCompleto = System.DBNull.Value;
                else if (value.Equals("null") | (value == DBNull.Value))
                    this._RutCompleto = System.DBNull.Value;
                else
                {
                    if (value.Equals("")) throw new Exception("El rut completo del cliente no puede estar vacío.");
                    if (value.ToString().Length > maximoCaracteres) throw new Exception("El rut completo del cliente no puede tener más de " + maximoCaracteres.ToString() + " carácteres");
                    // Removes dots, commas, dashes, slashes and underscores. The last remaining
                    // character becomes Dv and everything before it becomes Rut: "7654321-K"
                    // becomes "7654321K", giving Rut 7654321 and Dv "K". If only one character is
                    // left, Rut receives an empty string and its setter throws.
                    string rutCompleto = value.ToString().Trim().Replace(".", "").Replace(",", "").Replace("-", "").Replace("/", "").Replace("_", "");
                    if (rutCompleto.Equals("")) throw new Exception("El rut completo del cliente no puede estar vacío.");
                    // Assigning through the properties runs their validation, so an over-long body
                    // or a non-numeric body throws here before _RutCompleto is set.
                    this.Rut = rutCompleto.Substring(0, rutCompleto.Length - 1);
                    this.Dv = rutCompleto.Substring(rutCompleto.Length - 1, 1);
                    this._RutCompleto = value.ToString().Trim();
                }
            }
        }

        public object DireccionFacturacion
        {
            get 
            {
                if (DIRECCION_FACTURACION == null)
                    return System.DBNull.Value;
                else
                    return DIRECCION_FACTURACION;
            }
            set 
            {
                if (value == null)
                    DIRECCION_FACTURACION = System.DBNull.Value;
                else if (value.Equals("null") | (value == DBNull.Value))
                    DIRECCION_FACTURACION = System.DBNull.Value;
                else
                {
                    // Required, at most 100 characters counted before trimming.
                    if (value.Equals("")) throw new Exception("La dirección de facturación no puede estar vacía.");
                    if (value.ToString().Length > 100) throw new Exception("La dirección de facturación no puede tener más de 100 carácteres");
                    DIRECCION_FACTURACION = value.ToString().Trim();
                }
            }
        }

        public object ComunaFacturacion
        {
            get 
            {
                if (COMUNA_FACTURACION == null)
                    return System.DBNull.Value;
                else
                    return COMUNA_FACTURACION;
            }
            set 
            {
                if (value == null)
                    COMUNA_FACTURACION = System.DBNull.Value;
                else if (value.Equals("null") | (value == DBNull.Value))
                    COMUNA_FACTURACION = System.DBNull.Value;
                else
                {
                    // Required like the billing address, but limited to 50 characters.
                    if (value.Equals("")) throw new Exception("La comuna de facturación no puede estar vacía.");
                    if (value.ToString().Length > 50) throw new Exception("La comuna de facturación no puede tener más de 50 carácteres");
                    COMUNA_FACTURACION = value.ToString().Trim();
                }
            }
        }

        public object CiudadFacturacion
        {
            get 
            {
                if (CIUDAD_FACTURACION == null)
                    return System.DBNull.Value;
                else
                    return CIUDAD_FACTURACION;
            }
            set 
            {
                // Unlike the address and comuna, empty text is accepted here and stored as DBNull,
                // so the city is optional; the limit is 50 characters.
                if (value == null)
                    CIUDAD_FACTURACION = System.DBNull.Value;
                else if (value.Equals("null") | (value == DBNull.Value))
                    CIUDAD_FACTURACION = System.DBNull.Value;
                else if (value.Equals(""))
                    CIUDAD_FACTURACION = System.DBNull.Value;
                else
                {
                    if (value.ToString().Length > 50) throw new Exception("La ciudad de facturación no puede tener más de 50 carácteres");
                    CIUDAD_FACTURACION = value.ToString().Trim();
                }
            }
        }

        public object Telefono
        {
            get 
            {
                if (TELEFONO == null)
                    return System.DBNull.Value;
                else
                    return TELEFONO;
            }
            set 
            {
                // Optional like the city: empty text becomes DBNull, and up to 20 characters are
                // accepted with no check on their content.
                if (value == null)
                    TELEFONO = System.DBNull.Value;
                else if (value.Equals("null") | (value == DBNull.Value))
                    TELEFONO = System.DBNull.Value;
                else if (value.Equals(""))
                    TELEFONO = System.DBNull.Value;
                else
                {
                    if (value.ToString().Length > 20) throw new Exception("El teléfono del cliente no puede tener más de 20 carácteres");
                    TELEFONO = value.ToString().Trim();
                }
            }
        }

        public object Email
        {
            get 
            {
                if (EMAIL == null)
                    return System.DBNull.Value;
                else
                    return EMAIL;
            }
            set 
            {
                // Optional: empty text becomes DBNull. Only the length is checked, up to 100
                // characters, not the address format.
                if (value == null)
                    EMAIL = System.DBNull.Value;
                else if (value.Equals("null") | (value == DBNull.Value))
                    EMAIL = System.DBNull.Value;
                else if (value.Equals(""))
                    EMAIL = System.DBNull.Value;
                else
                {
                    if (value.ToString().Length > 100) throw new Exception("El email del cliente no puede tener más de 100 carácteres");
                    EMAIL = value.ToString().Trim();
                }
            }
        }

        public object FactorPrecio
        {
            get 
            {
                if (FACTOR_PRECIO == null)
                    return System.DBNull.Value;
                else
                    return FACTOR_PRECIO;
            }
            set 
            {
                int parteEntera = 0, parteDecimal = 0; 
                // One integer character and up to three decimals: "1.25" splits into "1" and "25"
                // and is stored as 1.25, while "12.5" fails on its two integer characters. A
                // leading minus counts as an integer character, so "-1" is rejected by length.
                int maximoParteEntera = 1;
                int maximoParteDecimal = 3;
                string campoVacio = "El factor precio no puede estar vacío.";
                string maximaParteEntera = "El factor precio no puede tener más de " + maximoParteEntera.ToString() + " enteros.";
                string maximaParteDecimal = "El factor precio no puede tener más de " + maximoParteDecimal.ToString() + " decimales";
                string incorrectoFormato = "El factor precio debe ser numérico.";
                if (value == null)
                    FACTOR_PRECIO = System.DBNull.Value;
                else if (value.ToString().Equals("null") | (value == DBNull.Value))
                    FACTOR_PRECIO = System.DBNull.Value;
                else
                {
                    if (value.ToString().Equals("")) throw new Exception(campoVacio);
                    value = value.ToString().Replace(".", separador);
                    string[] partes = value.ToString().Split(separador.ToCharArray());
                    if (partes.GetLength(0) > 0) parteEntera = partes[0].Length;
                    if (partes.GetLength(0) > 1) parteDecimal = partes[1].Length;
                    if (parteEntera > maximoParteEntera) throw new Exception(maximaParteEntera);
                    if (parteDecimal > maximoParteDecimal) throw new Exception(maximaParteDecimal);
                    try
                    {
                        // Unlike CodCliente and Rut, there is no negative check here; the parsed
                        // decimal is stored as it is.
                        FACTOR_PRECIO = decimal.Parse(value.ToString());
                    }
                    catch (FormatException)
                    {
                        throw new Exception(incorrectoFormato);
                    }
                }
            }
        }

        public object Vigente
        {
            get 
            {
                if (VIGENTE == null)
                    return System.DBNull.Value;
                else
                    return VIGENTE;
            }
            set 
            {
                // Only null is handled specially; everything else goes through bool.Parse on its
                // text, which accepts "True" or "false" in any case, so a bool assigned directly
                // round-trips. DBNull.Value has empty text and "null" is not a boolean, so both
                // raise the vigencia format message.
                if (value == null)
                    VIGENTE = System.DBNull.Value;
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

        #endregion  // Property Implementations
        public void Validar_Rut()
        {
            // Reads the backing fields, not the properties, so Rut and Dv (or RutCompleto) must be
            // assigned first. It passes the body followed by the check digit, for example
            // "7654321" + "K", to Util.S_Rut.Validar and throws if that returns false.
            if (! new Util.S_Rut().Validar(this.RUT.ToString() + this.DV.ToString())) throw new Exception("El Rut del cliente es incorrecto");
        }

        public object CodPunto
        {
            get
            {
                // Unlike most getters here, this one also writes DBNull into the field on the
                // first read of an unset value.
                if (this._CodPunto == null)
                    this._CodPunto = DBNull.Value;
                return this._CodPunto;
            }
            set
            {
                int maximoDigitos = 5;
                // Null, DBNull, "null" and empty text all store DBNull, so the code is optional.
                if (value == null)
                    this._CodPunto = DBNull.Value;
                else if (value.ToString().Equals("null") | (value == DBNull.Value))
                    this._CodPunto = DBNull.Value;
                else if (value.ToString() == string.Empty)
                    this._CodPunto = DBNull.Value;
                else
                {
                    int codPunto = 0;
                    // The trimmed text must parse as an int and be non-negative. Its digits are
                    // counted after reformatting, so leading zeros don't count: "00042" is stored
                    // as 42, while "123456" is rejected.
                    if (!int.TryParse(value.ToString().Trim(), out codPunto)) throw new Exception("El código del punto de consumo debe ser numérico, entero y menor a 2147 millones");
                    if (codPunto < 0) throw new Exception("El código del punto de consumo no debe ser menor que cero.");
                    if (codPunto.ToString().Length > maximoDigitos) throw new Exception("El código del punto de consumo no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    this._CodPunto = codPunto;
                }
            }
        }
    }
}
