/*
 * Holds a quotation header and one detail line as strings, checking each assignment and throwing
 * an Exception with a Spanish message on bad input. Accepted text is reshaped for a SQL statement:
 * single quotes are doubled, optional fields left empty become the word null, the date is wrapped
 * in quotes and decimal amounts are written with a dot. Whole-number fields are parsed and
 * rewritten, so "0042" is stored as "42". Setters expect a non-null string, and Validar_Rut checks
 * the stored Rut and Dv pair.
 */
using System;
using System.Linq;

namespace Ventas
{
    public class Obj_Cotizacion
    {
        #region Variable Declarations

        /// <summary>
        /// Each field holds the text its setter produced: the literal "null" for an absent value,
        /// canonical digits for whole numbers, or escaped and trimmed text.
        /// </summary>
        private string COD_COTIZACION;
        private string CLIENTE;
        private string GIRO;
        private string RUT;
        private string DV;
        private string FECHA;
        private string DIRECCION;
        private string COMUNA;
        private string CIUDAD;
        private string TELEFONO1;
        private string TELEFONO2;
        private string EMAIL;
        private string NETO;
        private string IVA;
        private string OTROS_IMPUESTOS;
        private string TOTAL;
        private string OBSERVACION;
        private string DESCRIPCION;
        private string CANTIDAD;
        private string PRECIO_UNITARIO;
        private bool VIGENTE;
        #endregion  // Variable Declarations
        #region Property Implementations

        public string CodCotizacion
        {
            get { return COD_COTIZACION; }
            set 
            {
                // Empty text is rejected, while the literal "null" is stored as it is. Anything
                // else must be at most 10 characters and parse as a long; "000123" is stored as
                // "123".
                if (value.Equals("")) throw new Exception("El código de la cotización no debe estar vacío");
                else if (value.Equals("null")) COD_COTIZACION = "null";
                else
                {
                    if (value.Length > 10) throw new Exception("El código de la cotización no puede tener más de 10 dígitos");
                    // Only parse failures become "debe ser numérico"; the negative-value exception
                    // thrown inside passes through.
                    try
                    {
                        long cod = long.Parse(value);
                        if (cod < 0) throw new Exception("El código de la cotización no debe ser menor que cero");
                        COD_COTIZACION = cod.ToString();
                    }
                    catch (SystemException)
                    {
                        throw new Exception("El código de la cotización debe ser numérico");
                    }
                }
            }
        }

        public string Cliente
        {
            get { return CLIENTE; }
            set 
            {
                if (value.Equals("")) throw new Exception("El nombre cliente no debe estar vacío");
                // The 100-character limit is checked before apostrophes are doubled and the text
                // trimmed, so a stored name can run past 100 characters when it contains
                // apostrophes. The same order holds in every text setter below.
                if (value.Length > 100) throw new Exception("El nombre cliente no puede tener más de 100 carácteres");
                CLIENTE = value.Replace("'", "''").Trim();
            }
        }

        public string Giro
        {
            get { return GIRO; }
            set 
            {
                // Optional: empty text becomes the sentinel "null" instead of raising an error.
                if (value.Equals("")) GIRO = "null";
                else
                {
                    if (value.Length > 100) throw new Exception("El giro cliente no puede tener más de 100 carácteres");
                    GIRO = value.Replace("'", "''").Trim();
                }
            }
        }

        public string Rut
        {
            get { return RUT; }
            set
            {
                // The literal "null" is stored unchanged. Otherwise, up to 9 characters are parsed
                // as an int and stored as canonical digits. A dotted form such as "7.654.321"
                // fails int.Parse and gets the "numérico" message.
                if (value.Equals("null")) RUT = value;
                else
                {
                    if (value.Equals("")) throw new Exception("El rut del cliente no puede estar vacío");
                    if (value.Length > 9) throw new Exception("El rut del cliente no puede tener más de 9 dígitos");
                    try
                    {
                        int rut = int.Parse(value);
                        if (rut < 0) throw new Exception("El rut del cliente no puede ser menor que cero");
                        RUT = rut.ToString();
                    }
                    catch (SystemException)
                    {
                        throw new Exception("El rut debe ser numérico");
                    }
                }
            }
        }

        public string Dv
        {
            get { return DV; }
            set 
            {
                if (value.Equals("")) throw new Exception("El dígito verificador no puede estar vacío");
                // The length is checked before trimming and uppercasing, so "k" becomes "K" while
                // " K" is rejected as two characters.
                if (value.Length > 1) throw new Exception("El dígito verificador no puede tener más de 1 carácter");
                DV = value.ToUpper().Trim();
            }
        }

        public string Fecha
        {
            get { return FECHA; }
            set 
            {
                // The empty check comes first, so "" throws while "null" is stored unchanged.
                if (value.Equals("")) throw new Exception("La fecha de la cotización no puede estar vacía");
                if (value.Equals("null")) FECHA = "null";
                else
                {
                    if (value.Length > 10) throw new Exception("La fecha de la cotización debe tener 8 carácteres en formato dd-mm-aaaa");
                    try
                    {
                        // The input must match dd-MM-yyyy exactly, with two-digit day and month. A
                        // null provider makes ParseExact use the current culture, and the stored
                        // text is that culture's short date wrapped in single quotes. Any parse
                        // failure lands in the bare catch and gets the format message.
                        FECHA = "'" + DateTime.ParseExact(value, "dd-MM-yyyy", null).ToShortDateString() + "'";
                    }
                    catch
                    {
                        throw new Exception("La fecha de la cotización debe estar en formato dd-mm-aaaa");
                    }
                }
            }
        }

        public string Direccion
        {
            get { return DIRECCION; }
            set 
            {
                // Required, at most 100 characters before escaping.
                if (value.Equals("")) throw new Exception("La dirección del cliente no debe estar vacía");
                if (value.Length > 100) throw new Exception("La dirección del cliente no puede tener más de 100 carácteres");
                DIRECCION = value.Replace("'", "''").Trim();
            }
        }

        public string Comuna
        {
            get { return COMUNA; }
            set 
            {
                // Required, at most 50 characters before escaping.
                if (value.Equals("")) throw new Exception("La comuna del cliente no debe estar vacía");
                if (value.Length > 50) throw new Exception("La comuna del cliente no puede tener más de 50 carácteres");
                COMUNA = value.Replace("'", "''").Trim();
            }
        }

        public string Ciudad
        {
            get { return CIUDAD; }
            set
            {
                // Optional: empty text becomes "null", and otherwise up to 50 characters are
                // allowed.
                if (value.Equals("")) CIUDAD = "null";
                else
                {
                    if (value.Length > 50) throw new Exception("La ciudad del cliente no puede tener más de 50 carácteres");
                    CIUDAD = value.Replace("'", "''").Trim();
                }
            }
        }

        public string Telefono1
        {
            get { return TELEFONO1; }
            set 
            {
                // Optional: empty text becomes "null", and otherwise up to 20 characters are
                // allowed, with no check on their content. Telefono2 follows the same rules.
                if (value.Equals("")) TELEFONO1 = "null";
                else
                {
                    if (value.Length > 20) throw new Exception("El teléfono1 del cliente no puede tener más de 20 carácteres");
                    TELEFONO1 = value.Replace("'", "''").Trim();
                }
            }
        }

        public string Telefono2
        {
            get { return TELEFONO2; }
            set 
            {
                if (value.Equals("")) TELEFONO2 = "null";
                else
                {
                    if (value.Length > 20) throw new Exception("El teléfono2 del cliente no puede tener más de 20 carácteres");
                    TELEFONO2 = value.Replace("'", "''").Trim();
                }
            }
        }

        public string Email
        {
            get { return EMAIL; }
            set 
            {
                // Optional: empty text becomes "null". Only the length is checked, up to 100
                // characters.
                if (value.Equals("")) EMAIL = "null";
                else
                {
                    if (value.Length > 100) throw new Exception("El email del cliente no puede tener más de 100 carácteres");
                    EMAIL = value.Replace("'", "''").Trim();
                }
            }
        }

        public string Neto
        {
            get { return NETO; }
            set 
            {
                // Required whole number. int.Parse rejects "1500.5" or "1.500" with the "numérico"
                // message, and values beyond the int range fail the same way because
                // OverflowException is also a SystemException.
                if (value.Equals("")) throw new Exception("El neto no debe estar vacío");
                try
                {
                    int neto;
                    neto = int.Parse(value);
                    if (neto < 0) throw new Exception("El neto no debe ser menor que cero");
                    NETO = neto.ToString();
                }
                catch (SystemException)
                {
                    throw new Exception("El neto debe ser numérico");
                }
            }
        }

        public string Iva
        {
            get { return IVA; }
            set 
            {
                // Same required-integer rules as Neto; this setter does not compare the IVA with
                // Neto.
                if (value.Equals("")) throw new Exception("El IVA no puede estar vacío");
                try
                {
                    int iva;
                    iva = int.Parse(value);
                    if (iva < 0) throw new Exception("El IVA no puede ser menor que cero");
                    IVA = iva.ToString();
                }
                catch (SystemException)
                {
                    throw new Exception("El IVA debe ser numérico");
                }
            }
        }

        public string OtrosImpuestos
        {
            get { return OTROS_IMPUESTOS; }
            set
            {
                // Optional: empty text becomes "null"; otherwise the Neto rules apply.
                if (value.Equals("")) OTROS_IMPUESTOS = "null";
                else
                {
                    try
                    {
                        int otros;
                        otros = int.Parse(value);
                        if (otros < 0) throw new Exception("Otros Impuestos no debe ser menor que cero");
                        OTROS_IMPUESTOS = otros.ToString();
                    }
                    catch (SystemException)
                    {
                        throw new Exception("Otros Impuestos debe ser numérico");
                    }
                }
            }
        }

        public string Total
        {
            get { return TOTAL; }
            set 
            {
                // Same rules as Neto; Total is not checked against Neto, Iva and OtrosImpuestos
                // here.
                if (value.Equals("")) throw new Exception("El total no puede estar vacío");
                try
                {
                    int total;
                    total = int.Parse(value);
                    if (total < 0) throw new Exception("El total no puede ser menor que cero");
                    TOTAL = total.ToString();
                }
                catch (SystemException)
                {
                    throw new Exception("El total debe ser numérico");
                }
            }
        }

        public string Observacion
        {
            get { return OBSERVACION; }
            set 
            {
                // Optional: empty text becomes "null"; otherwise up to 400 characters are allowed
                // before escaping.
                if (value.Equals("")) OBSERVACION = "null";
                else
                {
                    if (value.Length > 400) throw new Exception("La observación no debe tener más de 400 carácteres");
                    OBSERVACION = value.Replace("'", "''").Trim();
                }
            }
        }

        public bool Vigente
        {
            get { return VIGENTE; }
            set { VIGENTE = value; }
        }

        public string Descripcion
        {
            get
            {
                return DESCRIPCION;
            }
            set
            {
                // Required, at most 100 characters before escaping.
                if (value.Equals("")) throw new Exception("Debe indicar una descripción para el detalle de la cotización.");
                if (value.Length > 100) throw new Exception("La descripción no debe tener más de 100 carácteres");
                DESCRIPCION = value.Replace("'", "''").Trim();
            }
        }

        public string Cantidad
        {
            get
            {
                return CANTIDAD;
            }
            set
            {
                int maximoEnteros = 8, maximoDecimales = 2;
                // Dots are turned into commas first, so either separator is accepted. The checks
                // then use the first comma: at most 8 characters before it, at most 2 after it,
                // and 11 overall. "12345678.99" passes all three, while "1,2,3" fails because
                // "2,3" after the first comma has three characters.
                value = value.Replace(".", ",");
                if (value == null || value.Equals("")) throw new Exception("La cantidad no puede estar vacía");
                if (!value.Contains(",") && value.Length > maximoEnteros) throw new Exception("La cantidad no puede tener más de " + maximoEnteros.ToString() + " enteros");
                if (value.Contains(",") && value.Substring(0, value.IndexOf(",")).Length > maximoEnteros) throw new Exception("La cantidad no puede tener más de " + maximoEnteros.ToString() + " enteros");
                if (value.Contains(",") && value.Substring(value.IndexOf(",") + 1, value.Length - value.IndexOf(",") - 1).Length > maximoDecimales) throw new Exception("La cantidad no puede tener más de " + maximoDecimales.ToString() + " decimales");
                if (value.Length > maximoEnteros + maximoDecimales + 1) throw new Exception("La cantidad es muy larga\nFormato: 00000000,00");
                try
                {
                    // The comma becomes the culture's decimal separator for parsing, as in
                    // Obj_UnidadMedida.Factor; the result is written back with a dot for SQL, e.g.
                    // "12.5" becomes "12,5", is parsed, and is stored as "12.5".
                    CANTIDAD = decimal.Parse(value.Replace(",", new BD_Util().getSeparadorDecimales())).ToString().Replace(",", ".");
                }
                catch (FormatException)
                {
                    throw new Exception("La cantidad debe ser numérica");
                }
            }
        }

        public string PrecioUnitario
        {
            get
            {
                return PRECIO_UNITARIO;
            }
            set
            {
                int maximoEnteros = 8, maximoDecimales = 2;
                // Same normalization and limits as Cantidad, and the value is stored with a dot,
                // so "1990,5" is stored as "1990.5".
                value = value.Replace(".", ",");
                if (value == null || value.Equals("")) throw new Exception("El precio unitario no puede estar vacío");
                if (!value.Contains(",") && value.Length > maximoEnteros) throw new Exception("El precio unitario no puede tener más de " + maximoEnteros.ToString() + " enteros");
                if (value.Contains(",") && value.Substring(0, value.IndexOf(",")).Length > maximoEnteros) throw new Exception("El precio unitario no puede tener más de " + maximoEnteros.ToString() + " enteros");
                if (value.Contains(",") && value.Substring(value.IndexOf(",") + 1, value.Length - value.IndexOf(",") - 1).Length > maximoDecimales) throw new Exception("El precio unitario no puede tener más de " + maximoDecimales.ToString() + " decimales");
                if (value.Length > maximoDecimales + maximoEnteros + 1) throw new Exception("El precio unitario es muy largo\nFormato: 00000000,00");
                try
                {
                    PRECIO_UNITARIO = decimal.Parse(value.Replace(",", new BD_Util().getSeparadorDecimales())).ToString().Replace(",", ".");
                }
                catch (FormatException)
                {
                    throw new Exception("El precio unitario debe ser numérico");
                }
            }
        }

        #endregion  // Property Implementations
        public void Validar_Rut()
        {
            // Joins the stored Rut and Dv text, for example "7654321" and "K" as "7654321K", and
            // throws when Util.S_Rut rejects it, so both must be set first.
            if (!new Util.S_Rut().Validar(this.RUT + this.DV)) throw new Exception("El Rut del cliente es incorrecto");
        }
    }
}
