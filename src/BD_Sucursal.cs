/*
 * Reads branch rows from getSucursales and writes one branch through the stored procedure
 * dbo.setSucursal. There are two reads: all branches of a client, optionally only those with
 * Vigente = 1, or a single branch looked up by its code. The write opens its own connection and
 * runs the procedure inside a transaction. Every method catches failures, replaces the exception's
 * Source with a Spanish message for the user and rethrows it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Util;

namespace Ventas
{
    class BD_Sucursal
    {
        /// <summary>
        /// The client code and the optional vigency clause are appended to the WHERE text. For
        /// example, client 15 with vigente true gives "where [Código Cliente]=15 and Vigente = 1".
        /// </summary>
        internal DataTable getSucursal(Obj_Cliente cliente,bool vigente)
        {
            try
            {
                string tmp_vigencia = "";
                if (vigente)
                    tmp_vigencia = " and Vigente = 1";

                return ConsultaBD.GetTabla(new SqlCommand("select [Código Sucursal], [Código Cliente], [Nombre Sucursal], Dirección, Comuna, Teléfono1, Teléfono2, Fax, Email, Vigente from getSucursales where [Código Cliente]=" + cliente.CodCliente.ToString() + tmp_vigencia, S_ConexionBD.getConexion()));
            }
            catch (Exception ex)
            {

                // Only Source is overwritten, so the original message and exception type still
                // reach the caller.
                ex.Source = "Error al obtener las sucursales";
                throw ex;
            }
        }

        /// <summary>
        /// Returns the same column set, filtered by the branch code instead of the client.
        /// </summary>
        internal DataTable getSucursal(Obj_Sucursal su)
        {
            try
            {
                return ConsultaBD.GetTabla(new SqlCommand("select [Código Sucursal], [Código Cliente], [Nombre Sucursal], Dirección, Comuna, Teléfono1, Teléfono2, Fax, Email, Vigente from getSucursales where [Código Sucursal]=" + su.CodSucursal.ToString(), S_ConexionBD.getConexion()));
            }
            catch (Exception ex)
            {

                ex.Source = "Error al obtener la sucursal";
                throw ex;
            }
        }

        internal void setSucursal(Obj_Sucursal su, Obj_Cliente cli, Listados.Opciones opcion)
        {
            // These are declared outside the try so the catch and finally blocks can reach them.
            SqlConnection con_aux = null;
            SqlTransaction tran = null;
            try
            {
                con_aux = S_ConexionBD.getConexion();
                con_aux.Open();

                tran = con_aux.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con_aux;
                cmd.Transaction = tran;

                // The client code comes from cli, not from su, so the branch is saved under
                // whichever client is passed in.
                cmd.CommandText = " exec dbo.setSucursal @codSu,@codCl,@nomb,@dir,@com,@tel1,@tel2,@fax,@email,@vig,@opcion";
                cmd.Parameters.Add("@codSu", SqlDbType.Decimal).Value = su.CodSucursal;
                cmd.Parameters.Add("@codCl", SqlDbType.Decimal).Value = cli.CodCliente;
                cmd.Parameters.Add("@nomb", SqlDbType.VarChar).Value = su.NombreSucursal;
                cmd.Parameters.Add("@dir", SqlDbType.VarChar).Value = su.Direccion;
                cmd.Parameters.Add("@com", SqlDbType.VarChar).Value = su.Comuna;
                cmd.Parameters.Add("@tel1", SqlDbType.VarChar).Value = su.Telefono1;
                cmd.Parameters.Add("@tel2", SqlDbType.VarChar).Value = su.Telefono2;
                cmd.Parameters.Add("@fax", SqlDbType.VarChar).Value = su.Fax;
                cmd.Parameters.Add("@email", SqlDbType.VarChar).Value = su.Email;
                cmd.Parameters.Add("@vig", SqlDbType.Bit).Value = su.Vigente;
                // The enum is sent as its member name through ToString, not as its numeric value.
                cmd.Parameters.Add("@opcion", SqlDbType.VarChar).Value = opcion.ToString();


                cmd.ExecuteNonQuery();

                // The commit is reached only after the procedure returns without error; any
                // exception skips it and goes to a catch.
                tran.Commit();
            }
            catch (SqlException ex)
            {
                // A failing rollback is swallowed so that the original exception is still the one
                // relabeled and rethrown.
                try
                {
                    tran.Rollback();
                }
                catch 
                {
                }
                Console.WriteLine(ex.Message);
                // Error number 2627 gets the "already exists" message; every other SQL error gets
                // the generic save message.
                if (ex.Number == 2627)
                    ex.Source = "La sucursal ya existe!";
                else
                    ex.Source = "Error al guardar la sucursal";
                throw ex;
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
                ex.Source = "Error al guardar la sucursal";
                throw ex;
            }
            finally
            {
                // Runs on both success and failure, so the connection opened above is always
                // closed.
                if (con_aux != null)
                    con_aux.Close();
            }
        }
    }
}
