/*
 * Reads and writes price lists in the database. Reads hand an unopened connection from
 * S_ConexionBD.getConexion to a ConsultaBD helper. Writes open that connection themselves and
 * close it in finally. setListaPrecio saves one list through a stored procedure inside a
 * transaction, and clonarLista copies an existing list, identified by description, under a new
 * description. On error, every method replaces the exception's Source with a Spanish message for
 * the user and rethrows the same exception object.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    public class BD_ListaPrecio
    {
        #region Métodos

        #region Métodos Privados

        #endregion

        #region Métodos Internos

        /// <summary>
        /// Returns price list descriptions; with vigente true, only rows whose vigente column is 1
        /// are returned.
        /// </summary>
        internal List<string> getNombresListas(bool vigente)
        {
            try
            {
                String vigenteFiltro = "";
                if (vigente)
                    vigenteFiltro = " and vigente=1";
                // cod_lista=cod_lista holds for every row with a non-null code, so it gives a
                // WHERE clause that the optional filter can extend. Example: vigente true yields
                // "... where cod_lista=cod_lista  and vigente=1".
                return ConsultaBD.GetLista(new SqlCommand(" select descripcion from lista_precio where cod_lista=cod_lista " + vigenteFiltro, S_ConexionBD.getConexion()));
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener las descripciones de las listas de precio";
                throw ex;
            }
        }

        /// <summary>
        /// Hands the search to the generic column search over getListasPrecio, with "Código Lista"
        /// as key column; vigentes becomes the state text "Vigente", otherwise an empty string.
        /// </summary>
        internal DataTable getListaPrecio(string filtroValor, string columna, bool vigentes, string filtroAdicional)
        {
            string estado = "";
            if (vigentes)
                estado = "Vigente";

            try
            {
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, estado, filtroAdicional, null, "getListasPrecio", "Código Lista", false, S_ConexionBD.getConexion());               
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener las listas de precio";
                throw ex;
            }
        }

        /// <summary>
        /// Saves one list through the setListaPrecio procedure; the enum name in opcion tells the
        /// procedure which operation to run, so it must accept those exact names.
        /// </summary>
        internal void setListaPrecio(Obj_ListaPrecio l, Listados.Opciones opcion)
        {
            SqlConnection cnn = null;
            SqlTransaction t = null;
            try
            {
                cnn = S_ConexionBD.getConexion();
                cnn.Open();
                // The procedure runs inside a transaction, so a failure leaves no partial change
                // once rollback runs.
                t = cnn.BeginTransaction();

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cnn;
                cmd.Transaction = t;

                #region llenarCMD

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "setListaPrecio";

                cmd.Parameters.Add("@COD_LISTA", SqlDbType.Decimal).Value = l.CodLista;
                cmd.Parameters.Add("@DESCRIPCION", SqlDbType.VarChar).Value = l.Descripcion;
                cmd.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value = l.Vigente;

                cmd.Parameters.Add("@opcion", SqlDbType.VarChar).Value = opcion.ToString();

                #endregion

                cmd.ExecuteNonQuery();
                t.Commit();
            }
            catch (SqlException ex)
            {
                // Rollback has its own try so that a failing rollback does not replace the
                // original error; if Open failed, t is still null and that NullReferenceException
                // is swallowed here too.
                try
                {
                    t.Rollback();
                }
                catch
                { }
                Console.WriteLine(ex.Message);
                // 2627 is SQL Server's error for a PRIMARY KEY or UNIQUE constraint violation,
                // shown to the user as a duplicate list.
                if (ex.Number == 2627)
                    ex.Source = "Esa lista de precio ya existe!";
                else
                    ex.Source = "Error al guardar la lista de precios";
                throw ex;
            }
            catch (Exception ex)
            {
                try
                {
                    t.Rollback();
                }
                catch
                { }
                Console.WriteLine(ex.Message);
                ex.Source = "Error al guardar la lista de precios";
                throw ex;
            }
            finally
            {
                // The null check covers getConexion itself throwing before cnn was assigned.
                if (cnn != null)
                    cnn.Close();
            }
        }

        /// <summary>
        /// Runs dbo.clonarLista with the source list's description and the new list's description;
        /// only the Descripcion properties are used, and no transaction is opened.
        /// </summary>
        internal void clonarLista(Obj_ListaPrecio l, Obj_ListaPrecio l2)
        {
            SqlConnection cnn = null;
            try
            {
                #region Abrir Conexion

                cnn = S_ConexionBD.getConexion();
                cnn.Open();

                #endregion

                string sql = "exec dbo.clonarLista @lista, @listaNueva;";
                SqlCommand cmd = new SqlCommand(sql, cnn);
                // A null description is sent as an empty string, not DBNull, so the procedure
                // always receives a value.
                cmd.Parameters.Add("@lista", SqlDbType.VarChar).Value = l.Descripcion == null ? "" : l.Descripcion.ToString();
                cmd.Parameters.Add("@listaNueva", SqlDbType.VarChar).Value = l2.Descripcion == null ? "" : l2.Descripcion.ToString();
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                ex.Source = "No se puede clonar la lista.";
                throw ex;
            }
            finally
            {
                if (cnn != null)
                    cnn.Close();
            }
        }

        /// <summary>
        /// Returns the consolidated price table produced by dbo.getSuperListaPrecio.
        /// </summary>
        internal DataTable getListaPreciosConsolidada()
        {
            try
            {
                return ConsultaBD.GetTabla(new SqlCommand(" exec dbo.getSuperListaPrecio", S_ConexionBD.getConexion()));
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener la lista de precios consolidada";
                throw ex;
            }
        }

        #endregion

        #endregion
    }
}
