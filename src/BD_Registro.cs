using System;
using System.Data;
using System.Data.SqlClient;
using Util;

namespace Ventas
{
    /// <summary>
    /// Registro de actividades: lo escriben los procedimientos que guardan documentos (CALL registrar).
    /// </summary>
    public class BD_Registro
    {
        /// <summary>
        /// Actividades entre dos días (ambos incluidos) de un usuario, o de todos con "Cualquiera"; las últimas primero.
        /// </summary>
        internal DataTable getRegistro(string usuario, DateTime desde, DateTime hasta)
        {
            try
            {
                SqlCommand c = new SqlCommand("select * from getRegistro where [Fecha] >= @desde and [Fecha] < @hasta" +
                    (usuario == "Cualquiera" ? "" : " and [Usuario] = @usuario") + " order by [Código Registro] desc", S_ConexionBD.getConexion());
                c.Parameters.AddWithValue("@desde", desde.Date);
                c.Parameters.AddWithValue("@hasta", hasta.Date.AddDays(1));
                c.Parameters.AddWithValue("@usuario", usuario);
                return ConsultaBD.GetTabla(c);
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener el registro de actividades (getRegistro)";
                throw ex;
            }
        }

        /// <summary>
        /// Los usuarios que tienen actividades registradas.
        /// </summary>
        internal DataTable getUsuariosRegistro()
        {
            try
            {
                return ConsultaBD.GetTabla(new SqlCommand("select distinct [Usuario] from getRegistro order by [Usuario]", S_ConexionBD.getConexion()));
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener los usuarios del registro de actividades";
                throw ex;
            }
        }
    }
}
