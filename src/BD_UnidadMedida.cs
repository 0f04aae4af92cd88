/*
 * Read-only access to units of measure: the unit table with aliased headers, the conversion table
 * with Desde/Hasta headers, and a sorted list of unit codes. The last two relabel failures through
 * Source, like the other data classes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util;
using System.Data.OleDb;

namespace Ventas
{
    public class BD_UnidadMedida
    {

        /// <summary>
        /// Unlike its siblings, this uses S_ConsultasGenericas and has no catch, so its errors
        /// propagate unchanged.
        /// </summary>
        public DataTable getUnidadesMedida()
        {
            //Selecciona la tabla de unidades de medida
            return new S_ConsultasGenericas().Consultas_2_Dimensiones_DT(S_ConexionBD.getConexion() , "select unidad_medida as 'Unidad de Medida',descripcion as 'Descripción' from unidad_medida");
        }

        public DataTable getConversiones()
        {
            //Selecciona la tabla de conversiones
            try
            {
                return ConsultaBD.GetTabla(new SqlCommand("select unidad_medida as 'Desde', uni_unidad_medida as 'Hasta',Operando,Factor from conversion", S_ConexionBD.getConexion()));
            }
            catch (Exception ex)
            {

                ex.Source = "Error al obtener la tabla de conversiones";
                throw ex;
            }
        }

        public List<string> getListaUnidadesMedida()
        {
            try
            {
                // The codes come back ordered by unidad_medida, with null passed as the second
                // GetLista argument.
                return ConsultaBD.GetLista(new SqlCommand("select unidad_medida from unidad_medida order by unidad_medida", S_ConexionBD.getConexion()), null);
            }
            catch (Exception ex)
            {

                ex.Source = "Error al obtener las unidades de medida";
                throw ex;
            }
        }
    }
}
