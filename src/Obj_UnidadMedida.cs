/*
 * Holds the values of a unit of measure as strings. Unidad_Medida, Descripcion and Estado trim
 * their text and double single quotes, the escaping used in SQL string literals. Empty Descripcion
 * and Estado store the literal word "null". Factor is checked for up to 12 integer and 5 decimal
 * digits and kept as text. Unlike the other entity classes here, getters return the stored strings
 * as they are, null when never set, and Vigente is a plain bool.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace Ventas
{
    public class Obj_UnidadMedida
    {
        private String UNIDAD_MEDIDA;
        private String DESCRIPCION;
        private String FACTOR;
        private String OPERANDO;
        private String ESTADO;
        private Boolean VIGENTE;

        public String Unidad_Medida
        {
            get { return UNIDAD_MEDIDA; }
            set 
            {
                if (value.Equals("")) throw new Exception("La unidad de medida no puede estar vacía.\nIngrese o seleccione la unidad de medida.");
                if (value.Length > 20) throw new Exception("La unidad de medida no puede tener más de 20 carácteres");
                // Quote doubling comes after the length check, so a 20-character value with one
                // quote is stored as 21 characters.
                UNIDAD_MEDIDA = value.Trim().Replace("'", "''");
            }
        }

        public String Descripcion
        {
            get { return DESCRIPCION; }
            set
            {
                // An empty description is stored as the four-letter word "null" rather than a C#
                // null, and the getter then returns that text.
                if (value.Equals("")) DESCRIPCION = "null";
                else
                {
                    if (value.Length > 50) throw new Exception("La descripción no puede tener más de 50 carácteres");
                    DESCRIPCION = value.Trim().Replace("'", "''");
                }
            }
        }

        public String Estado
        {
            get { return ESTADO; }
            set
            {
                if (value.Equals("")) ESTADO = "null";
                else
                {
                    if (value.Length > 10) throw new Exception("El estado no puede tener más de 10 carácteres");
                    ESTADO = value.Trim().Replace("'", "''");
                }
            }
        }

        public String Factor
        {
            get { return FACTOR; }
            set
            {
                Int32 max_entero = 12;
                Int32 max_decimal = 5;

                // A dot becomes a comma; null input is left for the empty message.
                value = value?.Replace(".", ",");

                if (value == null || value.Equals("")) throw new Exception("El factor no puede estar vacío");
                // The integer part is the text before the first comma, e.g. "1234567890123,5" has
                // 13 integer digits and is refused.
                if (value.Contains(",") &&
                    value.Substring(0, value.IndexOf(",")).Length > max_entero)
                {
                    throw new Exception("El factor no puede tener más de " + max_entero.ToString() + " enteros");
                }

                if (value.Contains(",") &&
                    value.Substring(value.IndexOf(",") + 1, value.Length - value.IndexOf(",") - 1).Length > max_decimal)
                {
                    throw new Exception("El factor no puede tener más de " + max_decimal.ToString() + " decimales");
                }

                // Without a comma neither digit check applies, so only this total of 18 characters
                // limits the value, e.g. a 13-digit whole number passes. With a comma the most it
                // allows is 12 + 1 + 5 characters.
                if (value.Length > max_entero + max_decimal+1) throw new Exception("El factor es muy largo\nFormato: 00000,00000");
                
                try
                {
                    // The comma becomes the culture's decimal separator for parsing, then the value
                    // is written back with a dot, e.g. "1.25" and "1,25" are stored as "1.25" under
                    // any culture.
                    FACTOR = decimal.Parse(value.Replace(",", new BD_Util().getSeparadorDecimales())).ToString().Replace(",",".");
                }
                catch (FormatException)
                {
                    throw new Exception("El factor debe ser numérico");
                }
            }
        }

        public String Operando
        {
            get { return OPERANDO; }
            set
            {
                if (value.Equals("")) throw new Exception("El operando no puede estar vacío");
                // Exactly one character is accepted, and it is stored without trimming or
                // escaping.
                if (value.Length > 1) throw new Exception("El operando no puede tener más de 1 carácter");
                OPERANDO = value;
            }
        }

        /// <summary>
        /// Plain bool: a never-set value reads false, never DBNull.
        /// </summary>
        public Boolean Vigente
        {
            get { return VIGENTE; }
            set { VIGENTE = value; }
        }
    }
}
