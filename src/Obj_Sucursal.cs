/*
 * Holds the values of a sucursal behind validating properties in the same style as Obj_Producto:
 * each setter throws an Exception with a Spanish message on refused input, and getters read unset
 * fields as DBNull.Value. CodSucursal and the text setters map null, DBNull.Value and the text
 * "null" to DBNull.Value, and the text setters store trimmed text after checking its length.
 * CodSucursal is a whole number of up to six digits stored as a boxed decimal. Name, address and
 * comuna are required, while the phones, fax and email store DBNull.Value when empty.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    public class Obj_Sucursal
    {
        /// <summary>
        /// Fields are objects so each holds either a checked value or DBNull.Value; the getters
        /// present a still-null field as DBNull.Value.
        /// </summary>
        private Object COD_SUCURSAL;
        private Object NOMBRE_SUCURSAL;
        private Object DIRECCION;
        private Object COMUNA;
        private Object TELEFONO1;
        private Object TELEFONO2;
        private Object FAX;
        private Object EMAIL;
        private Object VIGENTE;

        /// <summary>
        /// Read once per instance from BD_Util; CodSucursal replaces dots with it and splits on its
        /// characters to count digits.
        /// </summary>
        private String separador = new BD_Util().getSeparadorDecimales();

        public object CodSucursal {
            get
            { if (COD_SUCURSAL == null) return DBNull.Value; else return COD_SUCURSAL; }
            set
            {
                Int32 largo_entero = 0;
                Int32 largo_decimal = 0;

                #region VARIABLES EXCEPCIONES

                // Six integer digits and no decimals, so together with the sign check a whole code
                // from 0 to 999999.
                const Int32 max_entero=6;
                const Int32 max_decimal=0;

                const String ex_vacio = "El código de la sucursal no puede estar vacío.";
                String ex_largo_entero = "El código de la sucursal no puede tener más de " + max_entero.ToString() + " enteros.";
                String ex_largo_decimal = "El código de la sucursal no puede tener más de " + max_decimal.ToString() + " decimales";
                const String ex_numerico = "El código de la sucursal debe ser numérico.";

                #endregion

                // As in Obj_Producto, null and DBNull are left as they are for the DBNull branch
                // below.
                if (value != null && value != DBNull.Value) value = value.ToString().Replace(".", separador);

                // Counting happens before the null checks. Convert.ToString turns null and DBNull
                // into an empty string, which gives one empty piece and counts of 0.
                String[] enteros = Convert.ToString(value).Split(this.separador.ToCharArray());
                if (enteros.GetLength(0) > 0) largo_entero = enteros[0].Length;
                if (enteros.GetLength(0) > 1) largo_decimal = enteros[1].Length;

                // The text "null" is treated like DBNull.
                if (value == null) COD_SUCURSAL = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value) COD_SUCURSAL = DBNull.Value;
                else
                {
                    // Empty text is always refused here; there is no constructor flag as in
                    // Obj_Producto.
                    if (value.ToString().Equals("")) throw new Exception(ex_vacio);

                    // With separador ",", "123.4" becomes "123,4" and fails with 1 decimal, and
                    // "1234567" fails with 7 integer digits. Unlike CodProducto, letters aren't
                    // turned into separators, so "12a" counts 3 integer digits and then fails to
                    // parse, giving the numeric message.
                    if (largo_entero > max_entero)
                        throw new Exception(ex_largo_entero);

                    if (largo_decimal > max_decimal)
                        throw new Exception(ex_largo_decimal);

                    try
                    {
                        // A leading minus counts as an integer digit above, so "-12345" passes the
                        // count as 6 and is then refused here as negative. That plain Exception
                        // passes the FormatException handler unchanged.
                        Decimal a = decimal.Parse(value.ToString());
                        if (a < 0) throw new Exception("El código de la sucursal no puede ser menor que cero.");
                        // Stored as a boxed decimal, e.g. "007" as 7.
                        COD_SUCURSAL = a;
                    }
                    catch (FormatException f)
                    {
                        throw new Exception(ex_numerico);
                    }
                } 
            }
        }

        public object NombreSucursal {
            get { if (NOMBRE_SUCURSAL == null) return DBNull.Value; else return NOMBRE_SUCURSAL; }
            set
            {
                if (value == null) NOMBRE_SUCURSAL = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value) NOMBRE_SUCURSAL = DBNull.Value;
                else
                {
                    // Name, address and comuna are required: empty text throws, and the limits of
                    // 100, 100 and 50 characters are checked before trimming.
                    if (value.Equals("")) throw new Exception("El nombre de la sucursal no puede estar vacío.");
                    if (value.ToString().Length > 100) throw new Exception("El nombre de la sucursal no puede tener más de 100 carácteres");
                    NOMBRE_SUCURSAL = value.ToString().Trim();
                }
            }
        }
        
        public object Direccion {
            get { if (DIRECCION == null) return DBNull.Value; else return DIRECCION; }
            set
            {
                if (value == null) DIRECCION = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value) DIRECCION = DBNull.Value;
                else
                {
                    if (value.Equals("")) throw new Exception("La dirección de la sucursal no puede estar vacía.");
                    if (value.ToString().Length > 100) throw new Exception("La dirección de la sucursal no puede tener más de 100 carácteres");
                    // Trim runs after the limit check, so surrounding spaces count toward the 100
                    // characters.
                    DIRECCION = value.ToString().Trim();
                }
            }
        }
        
        public object Comuna {
            get { if (COMUNA == null) return DBNull.Value; else return COMUNA; }
            set
            {
                if (value == null) COMUNA = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value) COMUNA = DBNull.Value;
                else
                {
                    if (value.Equals("")) throw new Exception("La comuna de la sucursal no puede estar vacía.");
                    if (value.ToString().Length > 50) throw new Exception("La comuna de la sucursal no puede tener más de 50 carácteres");
                    COMUNA = value.ToString().Trim();
                }
            }
        }
        
        public object Telefono1 {
            get { if (TELEFONO1 == null) return DBNull.Value; else return TELEFONO1; }
            set
            {
                // The two phones, the fax and the email are optional: empty text stores
                // DBNull.Value. Their limits are 20, 20, 20 and 100 characters.
                if (value == null) TELEFONO1 = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value) TELEFONO1 = DBNull.Value;
                else if (value.Equals("")) TELEFONO1 = DBNull.Value;
                else
                {
                    if (value.ToString().Length > 20) throw new Exception("El teléfono1 de la sucursal no puede tener más de 20 carácteres");
                    TELEFONO1 = value.ToString().Trim();
                }
            }
        }
        
        public object Telefono2 {
            get { if (TELEFONO2 == null) return DBNull.Value; else return TELEFONO2; }
            set
            {
                if (value == null) TELEFONO2 = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value) TELEFONO2 = DBNull.Value;
                else if (value.Equals("")) TELEFONO2 = DBNull.Value;
                else
                {
                    if (value.ToString().Length > 20) throw new Exception("El teléfono2 de la sucursal no puede tener más de 20 carácteres");
                    TELEFONO2 = value.ToString().Trim();
                }
            }
        }
        
        public object Fax {
            get { if (FAX == null) return DBNull.Value; else return FAX; }
            set
            {
                if (value == null) FAX = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value) FAX = DBNull.Value;
                else if (value.Equals("")) FAX = DBNull.Value;
                else
                {
                    if (value.ToString().Length > 20) throw new Exception("El fax de la sucursal no puede tener más de 20 carácteres");
                    FAX = value.ToString().Trim();
                }
            }
        }
        
        public object Email {
            get { if (EMAIL == null) return DBNull.Value; else return EMAIL; }
            set
            {
                if (value == null) EMAIL = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value) EMAIL = DBNull.Value;
                else if (value.Equals("")) EMAIL = DBNull.Value;
                else
                {
                    if (value.ToString().Length > 100) throw new Exception("El email de la sucursal no puede tener más de 100 carácteres");
                    // Only length is checked; the text isn't tested against any email format.
                    EMAIL = value.ToString().Trim();
                }
            }
        }

        public object Vigente
        {
            get { if (VIGENTE == null) return DBNull.Value; else return VIGENTE; }
            set
            {
                // Null and DBNull clear the flag. Other values go through Boolean.Parse and are
                // stored as a boxed bool, and any parse failure is reported as the format message.
                if (value == null | value == DBNull.Value) VIGENTE = DBNull.Value;
                else
                {
                    try { VIGENTE = Boolean.Parse(value.ToString()); }
                    catch { throw new Exception("El formato de la vigencia es incorrecto."); }
                }
            }
        }
    }
}
