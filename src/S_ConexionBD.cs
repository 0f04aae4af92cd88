/*
 * Holds one process-wide SQL Server connection string and a shared SqlConnection built from it for
 * the rest of the program. A string must be set first through setConnectionStringBuilder or
 * setConnectionString. getConexion then creates the shared connection once, checks it with an open
 * and close, and returns it closed. getConexion2 hands out separate connections on the same
 * string, and Desconectar clears both fields and the logged-in user name.
 */
using System;
using System.Data.SqlClient;
using Util;

namespace Ventas
{
    public static class S_ConexionBD
    {
        private static String StringConexion = null;
        private static SqlConnection ConexionSQL = null;
        /// <summary>
        /// Stores and returns a string built from c's server, catalog, user and password; an
        /// existing shared connection keeps its old string.
        /// </summary>
        public static String setConnectionStringBuilder(Obj_Conectar c )
        {
            return StringConexion = new SqlConnectionStringBuilder { DataSource = c.Servidor, InitialCatalog = c.Base_Datos, UserID = c.Nombre_Usuario, Password = c.Contrasena }.ConnectionString;
        }

        public static void setConnectionString(String cadena,String password)
        {
            // Keeps every other keyword of cadena but replaces its password, then updates the
            // shared connection so later opens use it.
            StringConexion = new SqlConnectionStringBuilder { ConnectionString = cadena, Password = password }.ConnectionString;
            if (ConexionSQL != null) ConexionSQL.ConnectionString = StringConexion;
        }
        public static SqlConnection getConexion()
        {
            
            if (StringConexion != null)
            {
                
                if (ConexionSQL == null)
                {
                    try
                    {
                        
                        // The open and close only test the credentials; callers receive the
                        // connection closed and must open it themselves.
                        ConexionSQL = new SqlConnection(StringConexion);
                        ConexionSQL.Open();
                        ConexionSQL.Close();
                    }
                    catch (SqlException e1) 
                    {       
                        // SQL error 18488 shows G_CambiaPassword with the current string instead
                        // of throwing, and ConexionSQL stays set.
                        if (e1.Number == 18488)
                            new G_CambiaPassword(S_ConexionBD.StringConexion).ShowDialog();
                        else 
                        {                            
                     // Clearing both fields makes later calls return null until a new string is
                     // set.
                     ConexionSQL = null;
                     StringConexion = null;
                     throw new S_Excepcion("E", "Error al conectar, verifique su nombre de usuario y contraseña");}
                    }
                    catch
                    {   ConexionSQL = null;
                        StringConexion = null;
                        throw new S_Excepcion("E", "Error al conectar, verifique su nombre de usuario y contraseña");
                    }
                }
            }
                       
            else if (ConexionSQL == null)
                ConexionSQL=null;
            
            // Null when no string has been set.
            return ConexionSQL ;
            
        }

        /// <summary>
        /// A new connection (not opened) on the same connection string, for work done on another
        /// thread; null when nobody is logged in.
        /// </summary>
        public static SqlConnection getConexion2()
        {
            if (StringConexion == null)
                return null;
            return new SqlConnection(StringConexion);
        }

        public static void Desconectar()
        {
            try
            {
                StringConexion = null;
                if(ConexionSQL!=null)
                ConexionSQL.Dispose();
                ConexionSQL = null;
                S_NivelAcceso.Nombre_Usuario = null;
            }
            catch { new S_Excepcion("E", "Error al desconectar del servidor"); }
        }
    }
}
