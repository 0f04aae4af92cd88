/*
 * Stores and lists cessions of a factura. setCesion gathers its values from three places: contact
 * data from the AEC_Caratula, cession details from AEC_Cesion, and the factura's codes and AEC
 * XML. It sends them to the setCesion stored procedure inside a transaction. It then reads the
 * code the procedure returns into f.CodCesion and returns that code as a string. getCesion hands
 * searching to ConsultaBD.BuscarCualquierColumna over getCesion. SQL error numbers are mapped to
 * Spanish messages, with the cause kept as InnerException.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Util;
using System.Windows.Forms;
using System.Xml;

namespace Ventas
{
    public class BD_Cesion
    {
        public BD_Cesion()
        {
        }

        /// <summary>
        /// This method takes primeros200 before orderBy, but the helper receives orderBy first, so
        /// the arguments are reordered here.
        /// </summary>
        internal DataTable getCesion(string filtroValor, string columna, string filtroAdicional, bool primeros200, string orderBy)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getCesion", "Código Cesion", primeros200, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// f is changed as a side effect, because its CodCesion is overwritten from the procedure's
        /// result set. The returned string is that updated value.
        /// </summary>
        internal string setCesion(Obj_Factura f, dte.AEC_Caratula car, dte.AEC_Cesion ces, dte.AEC_DTECedido dteces)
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
                com.CommandType = CommandType.StoredProcedure;
                com.CommandText = "setCesion";
                // The current f.CodCesion is sent in. The row returned by the procedure replaces
                // it afterwards.
                com.Parameters.Add("@COD_CESION", SqlDbType.Decimal).Value = f.CodCesion;
                com.Parameters.Add("@COD_FACTURA", SqlDbType.Decimal).Value = f.CodFactura;
                com.Parameters.Add("@NOMBRE_CONTACTO", SqlDbType.VarChar).Value = car.NombreContacto;
                com.Parameters.Add("@FONO_CONTACTO", SqlDbType.VarChar).Value = car.TelefonoContacto;
                com.Parameters.Add("@EMAIL_CONTACTO", SqlDbType.VarChar).Value = car.EmailContacto;
                com.Parameters.Add("@SECUENCIA_CESION", SqlDbType.SmallInt).Value = ces.SecuenciaCesion;
                com.Parameters.Add("@TIPO_DTE", SqlDbType.SmallInt).Value = ces.TipoDTE;
                com.Parameters.Add("@RUT_EMISOR_DTE", SqlDbType.VarChar).Value = ces.RutEmisor;
                com.Parameters.Add("@RUT_RECEPTOR_DTE", SqlDbType.VarChar).Value = ces.RutReceptor;
                com.Parameters.Add("@FOLIO_DTE", SqlDbType.Decimal).Value = ces.Folio;
                com.Parameters.Add("@FECHA_DTE", SqlDbType.DateTime).Value = ces.FechaEmision;
                com.Parameters.Add("@MONTO_DTE", SqlDbType.Decimal).Value = ces.MontoTotal;
                com.Parameters.Add("@RUT_CEDENTE", SqlDbType.VarChar).Value = ces.RutCedente;
                com.Parameters.Add("@NOMBRE_CEDENTE", SqlDbType.VarChar).Value = ces.RazonSocialNombreCedente;
                com.Parameters.Add("@DIRECCION_CEDENTE", SqlDbType.VarChar).Value = ces.DireccionCedente;
                com.Parameters.Add("@EMAIL_CEDENTE", SqlDbType.VarChar).Value = ces.EmailCedente;
                // Only the first authorized person is stored. With two persons, only
                // PersonasAutorizadas[0] is saved. With none, both columns get DBNull.
                if (ces.PersonasAutorizadas.Count > 0)
                { 
                    com.Parameters.Add("@RUT_AUTORIZADO", SqlDbType.VarChar).Value = ces.PersonasAutorizadas[0].RutAutorizado;
                    com.Parameters.Add("@NOMBRE_AUTORIZADO", SqlDbType.VarChar).Value = ces.PersonasAutorizadas[0].NombreAutorizado;
                }
                else
                {
                    com.Parameters.Add("@RUT_AUTORIZADO", SqlDbType.VarChar).Value = DBNull.Value;
                    com.Parameters.Add("@NOMBRE_AUTORIZADO", SqlDbType.VarChar).Value = DBNull.Value;
                }
                com.Parameters.Add("@RUT_CESIONARO", SqlDbType.VarChar).Value = ces.RutCesionario;
                com.Parameters.Add("@NOMBRE_CESIONARIO", SqlDbType.VarChar).Value = ces.NombreCesionario;
                com.Parameters.Add("@DIRECCION_CESIONARIO", SqlDbType.VarChar).Value = ces.DireccionCesionario;
                com.Parameters.Add("@EMAIL_CESIONARIO", SqlDbType.VarChar).Value = ces.EmailCesionario;
                com.Parameters.Add("@DECL_JURADA", SqlDbType.VarChar).Value = ces.DeclaracionJurada;
                com.Parameters.Add("@MONTO_CESION", SqlDbType.Decimal).Value = ces.MontoCesion;
                com.Parameters.Add("@ULTIMO_VENC", SqlDbType.DateTime).Value = ces.UltimoVencimiento;
                com.Parameters.Add("@OTRAS_CONDICIONES", SqlDbType.VarChar).Value = ces.OtrasCondiciones;
                com.Parameters.Add("@NOMBRE_DEUDOR", SqlDbType.VarChar).Value = ces.NombreDeudor;
                com.Parameters.Add("@RUT_DEUDOR", SqlDbType.VarChar).Value = ces.RutDeudor;
                com.Parameters.Add("@EMAIL_DEUDOR", SqlDbType.VarChar).Value = ces.EmailDeudor;
                // When AEC's text is empty, NULL is stored. Otherwise AEC is cast to XmlDocument
                // and its full markup is stored.
                if (f.AEC.ToString() == string.Empty) com.Parameters.Add("@XML_CESION", SqlDbType.VarChar).Value = DBNull.Value;
                else com.Parameters.Add("@XML_CESION", SqlDbType.VarChar).Value = ((XmlDocument)f.AEC).OuterXml;

                // Each row read overwrites f.CodCesion with its first column, so the last row
                // wins. With no rows, the code that was sent in is kept.
                SqlDataReader dr = com.ExecuteReader();
                while (dr.Read()) f.CodCesion = dr[0].ToString();

                // The reader has to be closed before Commit, because a transaction can't commit
                // while a reader is still open on its connection.
                dr.Close();
                trans.Commit();
            }
            catch (SqlException ex)
            {
                Console.WriteLine(ex.Message);
                // 2627 is a unique-key violation, reported as an existing cession. 50000 carries
                // the procedure's own RAISERROR/THROW text. Anything else gets the generic
                // message.
                if (ex.Number == 2627) throw new Exception("La cesion ya existe!", ex);
                if (ex.Number == 50000) throw new Exception(ex.Message, ex);
                throw new Exception("Error al guardar la cesion", ex);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw new Exception("Error al guardar la cesion", ex);
            }
            finally
            {
                if (con != null) con.Close();
            }

            // Reached only when no exception was thrown. It returns the code from the result set,
            // or the one passed in if no row came back.
            return f.CodCesion.ToString();
        }

        
    }
}
