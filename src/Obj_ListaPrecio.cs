/*
 * Holds a price list's code, description and validity flag as untyped values, checking and
 * converting each one in its setter and throwing an Exception with a Spanish message on rejected
 * input. Null, DBNull.Value and, for code and description, the text "null" clear a field to
 * DBNull.Value, and each getter returns DBNull.Value for an unset field, so callers never read
 * back null.
 */
using System;

namespace Ventas
{
    public class Obj_ListaPrecio
    {
        private object COD_LISTA;
        private object DESCRIPCION;
        private object VIGENTE;

        public object CodLista
        {
            get {

                if (COD_LISTA == null) return DBNull.Value;
                else return COD_LISTA;
            }
            set {
                int largo_entero = 0;
                int largo_decimal = 0;
                int max_entero = 3;
                int max_decimal = 0;
                string ex_vacio = "El código de la lista de precios no puede estar vacío.";
                string ex_largo_entero = "El código de la lista de precios no puede tener más de " + max_entero.ToString() + " enteros.";
                string ex_largo_decimal = "El código de la lista de precios no puede tener más de " + max_decimal.ToString() + " decimales";
                string ex_numerico = "El código de la lista de precios debe ser numérico.";
                string ex_menor_que_cero = "El código de la lista de precios no puede ser menor que cero.";

                string[] parts = new string[0];
                // A '.' is turned into the configured decimal separator and the text is split on
                // it to measure the digits before and after; for example, 12.5 gives an integer
                // part of 2 characters and a decimal part of 1, which exceeds max_decimal of 0 and
                // is rejected.
                if (value != null && value != DBNull.Value)
                {
                    value = value.ToString().Replace(".", separador);
                    parts = value.ToString().Split(separador.ToCharArray());
                }

                if (parts.GetLength(0) > 0) largo_entero = parts[0].Length;
                if (parts.GetLength(0) > 1) largo_decimal = parts[1].Length;
                
                if (value == null) COD_LISTA = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value) COD_LISTA = DBNull.Value;
                else 
                {
                    if (value.ToString().Equals("")) throw new Exception(ex_vacio);
                    // A leading minus sign sits in parts[0], so it counts toward the 3-character
                    // limit.
                    if (largo_entero > max_entero) throw new Exception(ex_largo_entero);
                    if (largo_decimal > max_decimal) throw new Exception(ex_largo_decimal);

                    try {
                        decimal d = Decimal.Parse(value.ToString());
                        // This exception is not a FormatException, so it passes the catch below
                        // unchanged; only parse failures become the numeric message.
                        if (d < 0) throw new Exception(ex_menor_que_cero);
                        else COD_LISTA = d;
                    }
                    catch (FormatException) { throw new Exception(ex_numerico); }
                }
                
                
            }
        }
        public object Descripcion
        {
            get {
                
                if (DESCRIPCION == null) return DBNull.Value;
                else return DESCRIPCION;
            }
            set {
                if (value == null) DESCRIPCION = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value) DESCRIPCION = DBNull.Value;
                else {
                    if (value.Equals("")) throw new Exception("La descripción no puede estar vacía.");
                    // The length is checked on the untrimmed text, so surrounding spaces count
                    // toward the 50 characters even though they are removed before storing.
                    if (value.ToString().Length > 50) throw new Exception("La descripción no puede tener más de 50 carácteres");
                    DESCRIPCION = value.ToString().Trim(); 
                }
            }
        }
        public object Vigente
        {
            get {
               
                if (VIGENTE == null) return DBNull.Value;
                else return VIGENTE;
            }
            set {
                if (value == null | value == DBNull.Value) VIGENTE = DBNull.Value;
                else {
                    // bool.Parse accepts only true or false, in any letter case; anything else,
                    // such as 1 or yes, ends in the format message.
                    try { VIGENTE = bool.Parse(value.ToString()); }
                    catch { throw new Exception("El formato de la vigencia es incorrecto."); }
                }
            }
        }

        /// <summary>
        /// Set when the object is built, before any setter can run, and used by CodLista to
        /// normalise and split numeric input.
        /// </summary>
        private String separador = new BD_Util().getSeparadorDecimales();
    }
}
