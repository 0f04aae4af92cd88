/*
 * Thin wrappers that build a SqlCommand from a query text and a connection and hand it to
 * ConsultaBD, returning either a list of strings or a DataTable.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Util
{
    public class S_ConsultasGenericas
    {
        /// <summary>
        /// Primera columna de cada fila, como texto.
        /// </summary>
        public List<string> Consultas_1_Dimension(SqlConnection conexion, string consulta)
        {
            return ConsultaBD.GetLista(new SqlCommand(consulta, conexion));
        }

        public DataTable Consultas_2_Dimensiones_DT(SqlConnection conexion, string consulta)
        {
            return ConsultaBD.GetTabla(new SqlCommand(consulta, conexion));
        }

        /// <summary>
        /// Takes a command the caller has already built, for example one with parameters set.
        /// </summary>
        public DataTable Consultas_2_Dimensiones_DT(SqlCommand comando)
        {
            return ConsultaBD.GetTabla(comando);
        }
    }
}
