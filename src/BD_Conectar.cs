/*
 * Connects the application by building the connection string from the login data. When a
 * connection is available, it stores the user name, loads the parameters table, keeps the
 * connection data and loads the user's permissions, in that order. A must-change-password login
 * error opens a dialog instead, and any other failure disconnects and rethrows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Util;

namespace Ventas
{
    public class BD_Conectar
    {

        public void Conectar(Obj_Conectar con)
        {
            var connectionString = String.Empty;
            try
            {
                connectionString = S_ConexionBD.setConnectionStringBuilder(con);

                if (S_ConexionBD.getConexion() != null)
                {
                    S_NivelAcceso.Nombre_Usuario = con.Nombre_Usuario;
                    DataTable tabla = ConsultaBD.GetTabla(new SqlCommand("select * from parametros", S_ConexionBD.getConexion()));
                    Obj_Parametros.setParametros(tabla);
                    StaticHelper.DatosConexion = con;
                    StaticHelper.permisosUsuario = new BD_Usuario().getPermisosUsuario(con.Nombre_Usuario, "Nombre Usuario", "", "[Código Permiso]");
                }
            }
            catch (SqlException eSql) when (eSql.Number == 18488)
            {
                if (eSql.Number == 18488)    //Cambiar contraseña del usuario.
                {
                    // 18488 is SQL Server's login failure for a password that must be changed. The
                    // connection string built above is passed to the dialog, and no exception
                    // reaches the caller.
                    G_CambiaPassword cambiaPassword = new G_CambiaPassword(connectionString);
                    cambiaPassword.ShowDialog();
                }
            }
            catch (Exception e)
            {
                new BD_Util().Desconectar();
                throw e;
            }
        }
    }
}
