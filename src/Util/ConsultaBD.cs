using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;

namespace Util
{
    /// <summary>
    /// Consultas genéricas: la conexión del comando se abre si está cerrada y se vuelve a cerrar.
    /// </summary>
    public static class ConsultaBD
    {
        public static DataTable GetTabla(SqlCommand comando)
        {
            DataTable tabla = new DataTable();
            new SqlDataAdapter(comando).Fill(tabla);
            return tabla;
        }

        /// <summary>
        /// Primera columna de cada fila, como texto.
        /// </summary>
        public static List<string> GetLista(SqlCommand comando, SqlTransaction transaccion = null)
        {
            if (transaccion != null)
                comando.Transaction = transaccion;
            List<string> lista = new List<string>();
            foreach (DataRow fila in GetTabla(comando).Rows)
                lista.Add(fila[0].ToString());
            return lista;
        }

        public static DataTable BuscarCualquierColumna(string columna, string filtroValor, string vigente, string filtroAdicional, string orderBy, string vista, string columnaClave, bool top200, SqlConnection conexion)
        {
            return BuscarCualquierColumna(columna, filtroValor, vigente, filtroAdicional, orderBy, vista, columnaClave, top200, null, conexion);
        }

        /// <summary>
        /// Busca en una vista. Con columna "Cualquiera" el valor se busca como parte de cualquier columna;
        /// con otra columna, el valor debe ser igual. "Cualquiera" con valor vacío no filtra. vigente es el nombre de la
        /// columna de vigencia (vacío: sin filtro). preConsulta (p. ej. "execute as user='x'") va antes de
        /// la consulta y se deshace con revert.
        /// </summary>
        public static DataTable BuscarCualquierColumna(string columna, string filtroValor, string vigente, string filtroAdicional, string orderBy, string vista, string columnaClave, bool top200, string preConsulta, SqlConnection conexion)
        {
            SqlCommand comando = new SqlCommand();
            comando.Connection = conexion;
            StringBuilder filtro = new StringBuilder();

            if (columna == "Cualquiera")
            {
                if (!string.IsNullOrEmpty(filtroValor))
                {
                    comando.Parameters.Add("@filtroValor", SqlDbType.NVarChar).Value = "%" + filtroValor + "%";
                    List<string> condiciones = new List<string>();
                    foreach (DataColumn c in GetColumnas(vista, preConsulta, conexion))
                        if (c.DataType != typeof(byte[]))
                            condiciones.Add(Corchetes(c.ColumnName) + " like @filtroValor");
                    filtro.Append(" and (" + string.Join(" or ", condiciones) + ")");
                }
            }
            else
            {
                comando.Parameters.Add("@filtroValor", SqlDbType.NVarChar).Value = filtroValor ?? "";
                filtro.Append(" and " + Corchetes(columna) + " = @filtroValor");
            }

            if (!string.IsNullOrEmpty(vigente))
                filtro.Append(" and " + Corchetes(vigente) + "=1");

            if (!string.IsNullOrEmpty(filtroAdicional))
                filtro.Append(" " + filtroAdicional);

            if (!string.IsNullOrWhiteSpace(orderBy))
            {
                if (!Regex.IsMatch(orderBy, @"^\s*order\s+by\b", RegexOptions.IgnoreCase))
                    filtro.Append(" order by");
                filtro.Append(" " + orderBy);
            }

            string clave = Corchetes(columnaClave);
            comando.CommandText = ConPreConsulta(preConsulta, "select " + (top200 ? "top 200 " : "") + "* from " + vista +
                " where " + clave + "=" + clave + filtro.ToString());
            return GetTabla(comando);
        }

        /// <summary>
        /// Columnas de la vista, sin leer filas.
        /// </summary>
        private static DataColumnCollection GetColumnas(string vista, string preConsulta, SqlConnection conexion)
        {
            return GetTabla(new SqlCommand(ConPreConsulta(preConsulta, "select * from " + vista + " where 1=0"), conexion)).Columns;
        }

        private static string ConPreConsulta(string preConsulta, string consulta)
        {
            if (string.IsNullOrWhiteSpace(preConsulta))
                return consulta;
            return preConsulta + "; " + consulta + "; revert;";
        }

        /// <summary>
        /// Nombre de columna entre corchetes; uno que ya viene entre corchetes queda igual.
        /// </summary>
        private static string Corchetes(string nombre)
        {
            if (nombre.StartsWith("[") && nombre.EndsWith("]"))
                return nombre;
            return "[" + nombre.Replace("]", "]]") + "]";
        }
    }
}
