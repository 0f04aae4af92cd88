/*
 * Reads and writes authorization rows in the database through connections from
 * S_ConexionBD.getConexion. getAutorizaciones builds a select over dbo.getAutorizacion from three
 * parts: a column filter, an optional Vigente=1 filter and a caller-supplied clause. It hands the
 * command to ConsultaBD.GetTabla. setAutorizacion runs dbo.setAutorizacion inside a transaction
 * for one authorization and one company code. Both methods relabel the exception Source before
 * rethrowing, so callers can tell which operation failed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Util;

namespace Ventas
{
    class BD_Autorizacion
    {
        /// <summary>
        /// columna is either "Cualquiera", which matches the value as a substring in any listed
        /// column, or a single column name matched with LIKE exactly as the value is given.
        /// filtroAdicional is appended verbatim, so it must be empty or start with " and" to keep
        /// the SQL valid.
        /// </summary>
        internal DataTable getAutorizaciones(string filtroValor, string columna, bool vigente, string filtroAdicional)
        {
            try
            {
                SqlCommand comando = new SqlCommand();
                comando.Connection = S_ConexionBD.getConexion();
                // A null search value becomes empty. With "Cualquiera" that gives "%%", which
                // matches any non-null value.
                string valorBuscado = filtroValor ?? "";
                if (columna.Equals("Cualquiera"))
                {
                    // One @valor parameter feeds every column in the OR group. For example, a
                    // search for "123" becomes "%123%" and keeps rows where any listed column
                    // contains 123.
                    filtroValor = " and ([Código Autorización] like @valor or [Código Empresa] like @valor or [Tipo DT] like @valor or [Folio Desde] like @valor or [Folio Hasta] like @valor or [Fecha] like @valor or [Vigente] like @valor or [Rut] like @valor or [Empresa] like @valor ) ";
                    valorBuscado = "%" + valorBuscado + "%";
                }
                else filtroValor = " and [" + columna.Replace("]", "]]") + "] like @valor";
                // For a named column no wildcards are added, so "123" matches only 123 unless the
                // caller adds % itself. Closing brackets in the column name were doubled above so
                // the name stays inside its [ ] quoting.
                comando.Parameters.Add("@valor", SqlDbType.VarChar).Value = valorBuscado;
                string filtroVigente = "";
                if (vigente) filtroVigente = " and Vigente=1 ";
                if (filtroAdicional == null) filtroAdicional = "";
                // The self-comparison on [Código Autorización] gives a where clause that each
                // fragment can extend with " and ...", whether or not the earlier fragments are
                // empty.
                comando.CommandText = "select [Código Autorización], [Código Empresa], [Tipo DT], [Folio Desde], [Folio Hasta], [Fecha], [XML], [Vigente], [Rut], [Empresa] from dbo.getAutorizacion where [Código Autorización]=[Código Autorización] " + filtroValor + filtroVigente + filtroAdicional;
                return ConsultaBD.GetTabla(comando);
            }
            catch (Exception ex)
            {
                ex.Source = "Obtención de autorizaciones desde base de datos (getAutorizacion)";
                throw ex;
            }
        }

        /// <summary>
        /// The company code comes from em and all other values come from aut. The finally block
        /// closes the connection opened here, whether or not the call succeeded.
        /// </summary>
        internal void setAutorizacion(Obj_Autorizacion aut, Obj_Empresa em)
        {
            SqlConnection con = null;
            SqlTransaction trans = null;

            try
            {
                con = S_ConexionBD.getConexion();
                con.Open();
                trans = con.BeginTransaction();

                SqlCommand comando = new SqlCommand();
                comando.Connection = con;
                comando.Transaction = trans;
                // exec passes arguments by position, so the order @caut through @vig must match
                // the procedure's parameter order.
                comando.CommandText = " exec dbo.setAutorizacion @caut,@cemp,@tipo,@fold,@folh,@fech,@xml,@vig";
                comando.Parameters.Add("@caut",SqlDbType.Decimal);
                comando.Parameters.Add("@cemp",SqlDbType.SmallInt);
                comando.Parameters.Add("@tipo",SqlDbType.SmallInt);
                comando.Parameters.Add("@fold",SqlDbType.Int);
                comando.Parameters.Add("@folh",SqlDbType.Int);
                comando.Parameters.Add("@fech",SqlDbType.DateTime);
                comando.Parameters.Add("@xml",SqlDbType.VarChar);
                comando.Parameters.Add("@vig", SqlDbType.Bit);

                comando.Parameters["@caut"].Value = aut.CodAutorizacion;
                comando.Parameters["@cemp"].Value = em.CodEmpresa;
                comando.Parameters["@tipo"].Value = aut.TipoDT;
                comando.Parameters["@fold"].Value = aut.FolioDesde;
                comando.Parameters["@folh"].Value = aut.FolioHasta;
                comando.Parameters["@fech"].Value = aut.Fecha;
                comando.Parameters["@xml"].Value = aut.XML;
                comando.Parameters["@vig"].Value = aut.Vigente;

                comando.ExecuteNonQuery();
                // Commit is reached only when ExecuteNonQuery returned without an exception.
                trans.Commit();
            }
            catch (SqlException ex)
            {
                Console.WriteLine(ex.Message);
                ex.Source = "Guardado de Autorización en base de datos (setAutorizacion)";
                throw ex;
            }
            catch (Exception ex)
            {
                ex.Source = "Guardado de Autorización en base de datos (setAutorizacion)";
                throw ex;
            }
            finally
            {
                if (con != null) con.Close();
            }
        }
    }
}
