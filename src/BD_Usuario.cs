/*
 * Data access for user accounts: the SQL login password change, recording the running assembly
 * version for the current user, filtered user and authorization searches, and wholesale
 * replacement of a user's company authorizations and permissions. The searches build a WHERE
 * clause that starts with a condition that is always true, so that each optional fragment can
 * begin with "and". The searched value always goes through the @filtro parameter. Both replace
 * methods delete a user's existing rows and then insert the new set, all in one transaction.
 * Failures are relabeled through Source, except setPermisosUsuario, which wraps them in a new
 * Exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    public class BD_Usuario
    {
        /// <summary>
        /// SqlConnection.ChangePassword sets a new password for the SQL Server login named in
        /// con_str; con_str must carry that login's current credentials.
        /// </summary>
        public void setCambiaContrasena(string con_str, Obj_Usuario nueva)
        {
            try
            {
                SqlConnection.ChangePassword(con_str, nueva.Contrasena);
            }
            catch (SqlException ex)
            {
                Console.WriteLine(ex.Message);

                // Error 15025 maps to the "user exists" text and error 15118 maps to the
                // password-rules text. Any other number gets the generic message.
                if (ex.Number == 15025)
                    ex.Source = "Ese nombre de usuario ya existe";
                else if (ex.Number == 15118)//la contra es muy simple
                    ex.Source = "La contraseña es muy simple\nÉsta debe tener:\n- 8 carácteres mínimo\n- No debe ser parecida al nombre de usuario\n- Debe contener números\n- Debe contener carácteres alfanuméricos\n- Debe contener un punto";
                else
                    ex.Source = "No se puede guardar el nombre de usuario";

                throw ex;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                ex.Source = "No se puede actualizar/eliminar el nombre de usuario";
                throw ex;
            }
            finally
            {

            }
        }


        public void setVersion()
        {
            SqlConnection conexion = null;
            try
            {
                conexion = S_ConexionBD.getConexion();
                conexion.Open();

                string sql = " update usuario set version=@version where nombre_usuario=@nombre";
                SqlCommand cmd = new SqlCommand(sql, conexion);
                cmd.Parameters.Add("@version", SqlDbType.VarChar).Value = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                cmd.Parameters.Add("@nombre", SqlDbType.VarChar).Value = S_NivelAcceso.Nombre_Usuario ?? string.Empty;
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ex.Source = "Error al actualizar la version del sistema que esta siendo utilizada";
                throw ex;
            }
            finally
            {
                if (conexion != null)
                    conexion.Close();
            }
        }

        /// <summary>
        /// With columna "Cualquiera", the value is matched as a substring of any of ten columns.
        /// Otherwise the named column is compared with LIKE and no wildcards are added, so "ana" on
        /// [Jefe] matches only the exact text unless the caller includes %. Any ] in the column
        /// name is doubled so the name stays inside its brackets.
        /// </summary>
        internal DataTable getUsuarios(string filtroValor, string columna, bool vigentes, string filtroAdicional)
        {
            try
            {
                // The value is captured first because filtroValor is then reused to hold the SQL
                // fragment.
                string valorBuscado = filtroValor ?? string.Empty;

                if (columna.Equals("Cualquiera"))
                    filtroValor = " and ([Nombre Usuario] like '%' + @filtro + '%' " +
                         "or [Nombre Completo] like '%' + @filtro + '%' " +
                         "or [Administrador] like '%' + @filtro + '%' " +
                         "or [Jefe] like '%' + @filtro + '%' " +
                         "or [Telefono] like '%' + @filtro + '%' " +
                         "or [Acceso Ventas] like '%' + @filtro + '%' " +
                         "or [Acceso Facturas] like '%' + @filtro + '%' " +
                         "or [Sin uso] like '%' + @filtro + '%' " +
                         "or [Version] like '%' + @filtro + '%' " +
                         "or [Vigente] like '%' + @filtro + '%' " +
                         ") ";
                else
                    filtroValor = " and [" + columna.Replace("]", "]]") + "] like @filtro";


                string tmp_vigente = "";
                if (vigentes)
                    tmp_vigente = " and Vigente=1 ";

                // filtroAdicional is appended verbatim after the other conditions; null becomes
                // empty text.
                if (filtroAdicional == null)
                    filtroAdicional = "";

                SqlCommand cmd = new SqlCommand(" select [Nombre Usuario], [Nombre Completo], [Administrador], [Jefe], [Telefono], [Acceso Ventas], [Acceso Facturas], [Sin uso], [Version], [Vigente]  from dbo.getUsuarios where [Nombre Usuario]=[Nombre Usuario] " + filtroValor + tmp_vigente + filtroAdicional, S_ConexionBD.getConexion());
                cmd.Parameters.Add("@filtro", SqlDbType.NVarChar).Value = valorBuscado;
                return ConsultaBD.GetTabla(cmd);
            }
            catch (Exception ex)
            {

                ex.Source = "Error al obtener los usuarios";
                throw ex;
            }
        }

        /// <summary>
        /// Same search pattern as getUsuarios over five authorization columns, with no vigency
        /// option.
        /// </summary>
        internal DataTable getUsuariosAutorizados(string filtroValor, string columna, string filtroAdicional)
        {
            try
            {
                string valorBuscado = filtroValor ?? string.Empty;

                if (columna.Equals("Cualquiera"))
                    filtroValor = " and ([Nombre Usuario] like '%' + @filtro + '%' " +
                        "or[Código Empresa] like '%' + @filtro + '%' " +
                        "or[Empresa] like '%' + @filtro + '%' " +
                        "or[Rut Empresa] like '%' + @filtro + '%' " +
                        "or[Razón Social Empresa] like '%' + @filtro + '%' " +
                        ") ";
                else
                    filtroValor = " and [" + columna.Replace("]", "]]") + "] like @filtro";

                if (filtroAdicional == null)
                    filtroAdicional = "";

                SqlCommand cmd = new SqlCommand(" select [Nombre Usuario], [Código Empresa], [Empresa], [Rut Empresa], [Razón Social Empresa] from dbo.getUsuariosAutorizados where [Nombre Usuario]=[Nombre Usuario] " + filtroValor + filtroAdicional, S_ConexionBD.getConexion());
                cmd.Parameters.Add("@filtro", SqlDbType.NVarChar).Value = valorBuscado;
                return ConsultaBD.GetTabla(cmd);
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener los usuarios autorizados";
                throw ex;
            }
        }

        /// <summary>
        /// Replaces a user's authorizations: it deletes every row for u's name, then calls the
        /// procedure once per table row, all under one transaction, so nothing is committed unless
        /// every row succeeds. An empty table leaves the user with no authorizations. The delete
        /// uses u's name, while each insert uses the name in its own row.
        /// </summary>
        internal void setUsuarioAutorizado(Obj_Usuario u, DataTable usuario_autorizado)
        {
            SqlConnection conexion = null;
            SqlTransaction transaccion = null;

            try
            {
                conexion = S_ConexionBD.getConexion();
                conexion.Open();
                transaccion = conexion.BeginTransaction();

                SqlCommand cmd = new SqlCommand(" delete from usuario_autorizado where nombre_usuario=@nombre", conexion, transaccion);
                cmd.Parameters.Add("@nombre", SqlDbType.VarChar).Value = u.Nombre_usuario ?? string.Empty;
                cmd.ExecuteNonQuery();

                foreach (DataRow da_row in usuario_autorizado.Rows)
                {
                    SqlCommand cmdAutorizado = new SqlCommand(" exec dbo.setUsuarioAutorizado @nombre, @codEmpresa", conexion, transaccion);
                    cmdAutorizado.Parameters.Add("@nombre", SqlDbType.VarChar).Value = da_row["DGVNombreUsuario"].ToString();
                    // AddWithValue takes the parameter type from whatever the cell holds.
                    cmdAutorizado.Parameters.AddWithValue("@codEmpresa", da_row["DGVCodEmpresa"]);
                    cmdAutorizado.ExecuteNonQuery();
                }
                transaccion.Commit();
            }
            catch (Exception ex)
            {
                ex.Source = "No se puede guardar la autorizacion de usuario.";
                throw ex;
            }
            finally
            {
                if (conexion != null)
                    conexion.Close();
            }
        }

        /// <summary>
        /// The vigency argument is the column name "Vigente" when vigente is true and an empty
        /// string otherwise.
        /// </summary>
        internal DataTable getPermisos(string filtroValor, string columna, string filtroAdicional, string orderBy, bool vigente, bool primeros200)
        {
            string tmpTablaVigencia = String.Empty;

            if (vigente)
                tmpTablaVigencia = "Vigente";

            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, tmpTablaVigencia, filtroAdicional, orderBy, "getPermisos", "Código Permiso", primeros200, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Same lookup on getPermisosUsuario, with no vigency column and primeros200 fixed to
        /// false.
        /// </summary>
        internal DataTable getPermisosUsuario(string filtroValor, string columna, string filtroAdicional, string orderBy)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getPermisosUsuario", "Código Permiso", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Deletes the acceso rows for the first element's user name, then inserts one permission
        /// per list element. An empty list fails at permisos[0] and surfaces as the generic save
        /// error.
        /// </summary>
        internal void setPermisosUsuario(List<Obj_Usuario> permisos)
        {
            SqlConnection conSQL = null;
            SqlTransaction tran = null;

            try
            {
                conSQL = S_ConexionBD.getConexion();
                conSQL.Open();

                tran = conSQL.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conSQL;
                cmd.Transaction = tran;

                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "delete from acceso where NOMBRE_USUARIO=@NOMBRE_USUARIO";
                cmd.Parameters.Add("@NOMBRE_USUARIO", SqlDbType.VarChar).Value = permisos[0].Nombre_usuario;
                cmd.ExecuteNonQuery();

                // From here on, CommandText is only the procedure name and parameters bind by
                // name.
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "setPermisosUsuario";

                // The delete's parameter is removed, and the two procedure parameters are declared
                // once and refilled on each pass.
                cmd.Parameters.Clear();
                cmd.Parameters.Add("@NOMBRE_USUARIO", SqlDbType.VarChar);
                cmd.Parameters.Add("@COD_PERMISO", SqlDbType.Decimal);

                foreach (Obj_Usuario usuario in permisos)
                {
                    cmd.Parameters["@NOMBRE_USUARIO"].Value = usuario.Nombre_usuario;
                    cmd.Parameters["@COD_PERMISO"].Value = usuario.CodPermiso;

                    cmd.ExecuteNonQuery();
                }

                tran.Commit();
            }
            catch (SqlException exSQL)
            {
                try
                {
                    tran.Rollback();
                }
                catch
                {
                }

                Console.WriteLine(exSQL.Message);

                // The original error stays as InnerException. For 50000, the server's own message
                // is passed on as the new message.
                if (exSQL.Number == 2627)
                    throw new Exception("El permiso ya esta asociado al usuario", exSQL);
                else if (exSQL.Number == 50000)
                    throw new Exception(exSQL.Message, exSQL);
                else
                    throw new Exception("Error al guardar el permiso para el usuario indicado", exSQL);
            }
            catch (Exception ex)
            {
                try 
                {
                    tran.Rollback();
                }
                catch
                {
                }

                Console.WriteLine(ex.Message);

                throw new Exception("Error al guardar el permiso para el usuario indicado", ex);
            }
            finally
            {
                // Closes the connection whether the save committed or failed.
                if (conSQL != null)
                    conSQL.Close();
            }
        }
    }
}
