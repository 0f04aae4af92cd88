/*
 * Keeps two system settings, the values named IVA and CORREO JEFE VENTAS, in static fields filled
 * by setParametros from a DataTable with PARAMETRO, VALOR_NUMERICO and VALOR_TEXTO columns. Until
 * that call Iva reads 0 and CorreoJefeVentas reads an empty string. If a name appears in more than
 * one row, the last row wins.
 */
using System;
using Util;
using System.Data;
using System.Windows.Forms;

namespace Ventas
{
    static class Obj_Parametros
    {
        private static Decimal _Iva;
        private static String _CorreoJefeVentas;

        public static Decimal Iva { get { return _Iva; } }
        public static String CorreoJefeVentas { get { if (_CorreoJefeVentas == null) return String.Empty; else return _CorreoJefeVentas; } }

        public static void setParametros(DataTable param)
        {
            try
            {
                foreach (DataRow d in param.Rows)
                {
                    // Parameter names are compared upper-cased, so "iva" and "IVA" both match; an
                    // exception, such as a non-decimal VALOR_NUMERICO, reaches the caller.
                    if (d["PARAMETRO"].ToString().ToUpper() == "IVA")
                        _Iva = (decimal)d["VALOR_NUMERICO"];
                    if (d["PARAMETRO"].ToString().ToUpper() == "CORREO JEFE VENTAS")
                        _CorreoJefeVentas = d["VALOR_TEXTO"].ToString();
                }
            }
            catch (Exception e)
            {
                // Source is overwritten to name this read before the exception goes back to the
                // caller.
                e.Source = "Lectura de los parámetros del sistema (parametros)";
                throw e;
            }
        }
    }
}
