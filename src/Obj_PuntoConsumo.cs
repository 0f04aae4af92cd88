/*
 * Holds the values of a consumption point behind validating properties. CodPunto must fit an
 * Int16, can't be negative and is stored as a boxed Int32; an empty code is either refused or
 * cleared according to the constructor flag. The name is required. Every setter other than
 * CodPunto throws S_Excepcion with code "E" instead of a plain Exception. Getters read unset
 * fields as DBNull.Value.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    ///OBJETO PUNTO DE CONSUMO 
    public class Obj_PuntoConsumo
    {
        private Object NOMBRE;
        private Object DIRECCION;
        private Object COMUNA;
        private Object OBSERVACION;
        private Object VIGENTE;

        private object _CodPunto;
        /// <summary>
        /// Consulted only by CodPunto: true clears an empty code to DBNull.Value, false refuses it.
        /// </summary>
        private bool permiteValoresVacios = false;

        #region CONSTRUCTORES
        public Obj_PuntoConsumo() { }
        public Obj_PuntoConsumo(bool permiteValoresVacios)
        {
            this.permiteValoresVacios = permiteValoresVacios;
        }
        #endregion

        public object CodPunto
        {
            // Reading writes DBNull.Value into the field when it is still null.
            get { if (_CodPunto == null) _CodPunto = DBNull.Value; return _CodPunto; }
            set
            {
                Int32 max_posiciones = 5;

                const String ex_vacio = "El código del punto de consumo no puede estar vacío.";
                const String ex_numerico = "El código del punto de consumo debe ser numérico, entero y menor a 32000";
                const String ex_menor_que_cero = "El código del punto de consumo no debe ser menor que cero.";
                string ex_largo = "El código del punto de consumo no puede tener más de " + max_posiciones.ToString() + " dígitos."; 

                if (value == null) _CodPunto = DBNull.Value;
                else if (value.ToString().Equals("null") | value == DBNull.Value) _CodPunto = DBNull.Value;
                else if (this.permiteValoresVacios & value.ToString() == String.Empty) _CodPunto = DBNull.Value;
                else if (!this.permiteValoresVacios & value.ToString() == String.Empty) throw new Exception(ex_vacio);
                else
                {
                    Int16 codPunto = 0;
                    // Int16.TryParse on the trimmed text accepts -32768 to 32767, so "40000" or
                    // "12.5" fails with the numeric message, while " 42 " becomes 42.
                    if (!Int16.TryParse(value.ToString().Trim(), out codPunto))
                        throw new Exception(ex_numerico);

                    // Negative numbers parse but are refused here, leaving 0 to 32767 as the
                    // accepted range.
                    if (codPunto < 0)
                        throw new Exception(ex_menor_que_cero);
                    if (codPunto.ToString().Length > max_posiciones)
                        throw new Exception(ex_largo);

                    // Stored as a boxed Int32 although it was parsed as Int16.
                    _CodPunto= (Int32)codPunto;

                }
            }
        }

        public object NombrePunto
        {
            get { if (NOMBRE == null) return DBNull.Value; else return NOMBRE; }
            set
            {
                // Null and a name of only spaces get the same message as an empty name.
                if (value == null || value.ToString().Trim().Equals("")) throw new S_Excepcion("E", "El nombre del punto de consumo no debe estar vacío");
                // The literal text "null" clears the name to DBNull.Value. DBNull.Value itself has
                // empty text and so already failed the check above.
                if (value.Equals("null")) NOMBRE = DBNull.Value;
                else
                {
                    if (value.ToString().Length > 100) throw new S_Excepcion("E", "El nombre del punto de consumo no puede tener más de 100 carácteres");
                    NOMBRE = value.ToString().Trim();
                }
            }
        }

        public object Direccion
        {
            get { if (DIRECCION == null) return DBNull.Value; else return DIRECCION; }
            set
            {
                // Only the empty string maps to DBNull.Value. Any other value, including
                // DBNull.Value and the text "null", is stored as its trimmed text if it has at
                // most 100 characters.
                if (value.Equals("")) DIRECCION = DBNull.Value;
                else
                {
                    if (value.ToString().Length > 100) throw new S_Excepcion("E", "La dirección del punto de consumo no puede tener más de 100 carácteres");
                    DIRECCION = value.ToString().Trim();
                } 
            }
        }

        public object Comuna
        {
            get { if (COMUNA == null) return DBNull.Value; else return COMUNA; }
            set
            {
                // Same rule as Direccion with a 50-character limit.
                if (value.Equals("")) COMUNA = DBNull.Value;
                else
                {
                    if (value.ToString().Length > 50) throw new S_Excepcion("E", "La comuna del punto de consumo no debe tener más de 50 carácteres");
                    COMUNA = value.ToString().Trim();
                }
            }
        }

        public object Observacion
        {
            get { if (OBSERVACION == null) return DBNull.Value; else return OBSERVACION; }
            set
            {
                Int32 max_posiciones = 200;
                
                // Optional: null, "null", DBNull and empty text all clear it; the 200-character
                // limit is checked before trimming.
                if (value == null) OBSERVACION = DBNull.Value;
                else if (value.Equals("null") | value == DBNull.Value) OBSERVACION = DBNull.Value;
                else if (value.Equals("")) OBSERVACION = DBNull.Value;
                else
                {
                    if (value.ToString().Length > max_posiciones) throw new S_Excepcion("E", "La observación no puede tener más de " + max_posiciones.ToString() + " carácteres");
                    OBSERVACION = value.ToString().Trim();
                }
            }
        }

        public object Vigente
        {
            get { if (VIGENTE == null) return DBNull.Value; else return VIGENTE; }
            set
            {
                // Only null clears the flag. DBNull.Value has empty text, which Boolean.Parse
                // rejects, so it raises the format message.
                if (value == null) VIGENTE = DBNull.Value;
                else
                {
                    try { VIGENTE = Boolean.Parse(value.ToString()); }
                    catch { throw new S_Excepcion("E", "El formato de la vigencia es incorrecto."); }
                }
            }
        }
    }
}
