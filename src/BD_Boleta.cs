/*
 * Saves and lists boleta summary records. setBoletaResumen sends one summary's period, counts, VAT
 * rate and totals to the setBoletaResumen stored procedure inside a transaction. It turns SQL
 * errors into exceptions with Spanish user messages and keeps the cause as InnerException.
 * getBoletasResumen hands searching to ConsultaBD.BuscarCualquierColumna.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Util;

namespace Ventas
{
    class BD_Boleta
    {
        /// <summary>
        /// The company code comes from em and every other value comes from b. The connection is
        /// opened here and closed in finally on both success and failure.
        /// </summary>
        internal void setBoletaResumen(Obj_Boleta b, Obj_Empresa em)
        {
            SqlConnection con = null;
            SqlTransaction trans = null;

            try
            {
                con = S_ConexionBD.getConexion();
                con.Open();
                trans = con.BeginTransaction();

                SqlCommand com = new SqlCommand();
                com.Connection = con;
                com.Transaction = trans;
                // Because the command is a stored procedure, parameters bind by name, so the order
                // of the Add calls below doesn't matter.
                com.CommandType = CommandType.StoredProcedure;
                com.CommandText = "setBoletaResumen";
                com.Parameters.Add("@COD_BOLETA_RESUMEN", SqlDbType.Decimal).Value = b.CodBoleta;
                com.Parameters.Add("@COD_EMPRESA", SqlDbType.Decimal).Value = em.CodEmpresa;
                com.Parameters.Add("@PERIODO", SqlDbType.DateTime).Value = b.Periodo;
                com.Parameters.Add("@TIPO_DT", SqlDbType.SmallInt).Value = b.TipoDT;
                com.Parameters.Add("@CANTIDAD_BOLETAS", SqlDbType.Int).Value = b.CantidadBoletas;
                com.Parameters.Add("@CANTIDAD_BOLETAS_ANULADAS", SqlDbType.Int).Value = b.CantidadBoletasAnuladas;
                com.Parameters.Add("@TASA_IVA", SqlDbType.Decimal).Value = b.TasaIVA;
                com.Parameters.Add("@TOTAL_EXENTO", SqlDbType.BigInt).Value = b.TotalExento;
                com.Parameters.Add("@TOTAL_NETO", SqlDbType.BigInt).Value = b.TotalNeto;
                com.Parameters.Add("@TOTAL_IVA", SqlDbType.BigInt).Value = b.TotalIVA;
                com.Parameters.Add("@TOTAL", SqlDbType.BigInt).Value = b.Total;
                com.Parameters.Add("@AJUSTE_IVA", SqlDbType.SmallInt).Value = b.AjusteIVA;
                com.Parameters.Add("@OBSERVACION", SqlDbType.VarChar).Value = b.Observacion;
                com.Parameters.Add("@ELIMINAR", SqlDbType.Bit).Value = b.Eliminar;

                com.ExecuteNonQuery();
                trans.Commit();

            }
            catch (SqlException ex)
            {
                Console.WriteLine(ex.Message);
                // 2627 is SQL Server's unique-key violation, reported as an existing boleta. 50000
                // is the number used for user-defined RAISERROR/THROW messages, so the procedure's
                // own text is passed on. Any other SQL error gets the generic message.
                if (ex.Number == 2627) throw new Exception("La boleta ya existe!", ex);
                if (ex.Number == 50000) throw new Exception(ex.Message, ex);
                throw new Exception("Error al guardar la boleta", ex);
            }
            catch (Exception ex)
            {
                // Any non-SQL failure also gets the generic save message, with the original
                // exception kept as inner.
                Console.WriteLine(ex.Message);
                throw new Exception("Error al guardar la boleta", ex);
            }
            finally
            {
                if (con != null) con.Close();
            }
        }

        /// <summary>
        /// Passes the search straight to the shared helper against getBoletasResumen, with "Código
        /// Boleta Resumen" as its column argument and an empty string as its third argument.
        /// orderBy and top200 go through unchanged.
        /// </summary>
        internal DataTable getBoletasResumen(string filtroValor, string columna, string filtroAdicional, string orderBy, bool top200)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getBoletasResumen", "Código Boleta Resumen", top200, S_ConexionBD.getConexion());
        }
    }
}
