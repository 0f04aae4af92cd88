/*
 * Saves, lists, voids and prints quotations by building T-SQL text and running it on SQL Server,
 * either directly through SqlClient or through S_ConsultasGenericas for reads. setCotizacion
 * writes the header and its detail lines in one transaction, and on insert it reads the new code
 * back before building the detail statements. anular and the print-date update in
 * getCotizacionImprime run without a transaction. Database errors are rethrown as S_Excepcion,
 * which keeps the server's own message only when its error number is 50000.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using Util;

namespace Ventas
{
    public class BD_Cotizacion
    {
  
        /// <summary>
        /// Prepares a value for a quoted SQL literal: null gives an empty string, and each single
        /// quote is doubled, so O'Brien becomes O''Brien.
        /// </summary>
        private static string sqlTexto(object valor)
        {
            return valor == null ? "" : valor.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Returns the quotation code after commit; on insert that is the code read back from the
        /// header procedure, which is also stored into cot.CodCotizacion.
        /// </summary>
        internal string setCotizacion(Obj_Cotizacion cot, DataTable detalle,Ventas.Listados.Opciones contexto)
        {
            SqlConnection conexion = null;
            SqlTransaction transaccion = null;
            string codCotizacion = "";
            try
            {
                conexion = S_ConexionBD.getConexion();
                conexion.Open();
                transaccion = conexion.BeginTransaction();
                string consulta = "";
                // On insert the code argument is null so the procedure supplies the code; on other
                // operations the existing code is passed unquoted.
                if (contexto == Listados.Opciones.Insertar)
                    consulta = "exec dbo.setCotizacion null ";
                else
                    consulta = "exec dbo.setCotizacion " + cot.CodCotizacion;



                // Numeric and date fields (Rut, Fecha, amounts, Vigente) go in unquoted as their
                // ToString text; the final argument is the enum name, which tells the procedure
                // which operation to perform.
                consulta += "," + "'" + sqlTexto(cot.Cliente) + "','" + sqlTexto(cot.Giro) + "'," + cot.Rut + ",'" + sqlTexto(cot.Dv) + "'," + cot.Fecha + ",'" + sqlTexto(cot.Direccion) + "','" + sqlTexto(cot.Comuna) + "','" + sqlTexto(cot.Ciudad) + "','" + sqlTexto(cot.Telefono1) + "','" + sqlTexto(cot.Telefono2) + "','" + sqlTexto(cot.Email) + "'," + cot.Neto + "," + cot.Iva + "," + cot.OtrosImpuestos + "," + cot.Total + ",'" + sqlTexto(cot.Observacion) + "'," + cot.Vigente + ",'" + contexto.ToString() + "';";
            
                // Only an insert runs the header on its own, because the detail rows need the
                // returned code; if several rows come back, the last one wins. Clearing consulta
                // then leaves only detail statements, whereas on update the header stays first and
                // runs in the same batch as the details.
                if (contexto == Listados.Opciones.Insertar)
                {
                    SqlDataReader lector = new SqlCommand(consulta, conexion, transaccion).ExecuteReader();
                    while (lector.Read())
                        cot.CodCotizacion =  lector[0].ToString();
                    
                    consulta = "";
                    lector.Close();
                }

                foreach (DataRow fila in detalle.Rows)
                {
                    // Commas in quantity and price become dots, so a culture-formatted "2,5" is
                    // sent as 2.5.
                    consulta += "exec dbo.setDetalleCotizacion " + cot.CodCotizacion + "," + fila["DGVCodProducto"].ToString() + "," + fila["DGVCantidad"].ToString().Replace(",", ".") + ",'" + sqlTexto(fila["DGVDescripcion"].ToString()) + "'," + fila["DGVPrecioUnitario"].ToString().Replace(",", ".") + ";";

                }
                SqlCommand inserta = new SqlCommand(consulta, conexion, transaccion);
                // An insert with an empty detail table leaves consulta empty, so nothing runs
                // here, and the commit still keeps the header.
                if (consulta != "")
                    inserta.ExecuteNonQuery();
                transaccion.Commit();
                
                codCotizacion = cot.CodCotizacion;
                
            }
            catch (SqlException ex)
            {
                // 50000 is the number SQL Server gives to RAISERROR or THROW messages without a
                // message id, so that text reaches the user; any other failure gets a generic
                // message.
                if (ex.Number == 50000)
                    throw new S_Excepcion("E", ex.Message);
                else
                    throw new S_Excepcion("E", "No se puede guardar la cotización");
            }
            catch (Exception ex)
            {
                throw new S_Excepcion("E", "No se puede guardar la cotización");
            }
            finally
            {
                // Closing a SqlConnection rolls back a transaction that was never committed, so a
                // failure leaves neither the header nor the details saved.
                if (conexion != null)
                    conexion.Close();             
            }
            return codCotizacion;
        }

        internal DataTable getCotizacion(string filtroValor, string columna, bool vigente, string filtroAdicional)
        {
            // The always-true [Código Cotización]=[Código Cotización] lets every optional filter
            // start with " and"; filtroAdicional is appended unchanged after the others.
            string mostrar = "";
            if (vigente)
                mostrar = " and Vigente=1";

            if (filtroAdicional == null)
                filtroAdicional = "";

            filtroValor = sqlTexto(filtroValor);

            // "Cualquiera" searches for the value as a substring in every listed column; any other
            // name compares that single column with LIKE and no added wildcards, so the value must
            // match whole unless it contains its own % or _.
            if (columna.Equals("Cualquiera"))
                filtroValor = " and ([Código Cotización] like '%" + filtroValor + "%' or Cliente like '%" + filtroValor + "%' or Giro like '%" + filtroValor + "%' or Fecha like '%" + filtroValor + "%'  or  Rut like '%" + filtroValor + "%' or  Dirección like '%" + filtroValor + "%' or  Comuna like '%" + filtroValor + "%' or Ciudad like '%" + filtroValor + "%' or  Teléfono1 like '%" + filtroValor + "%' or  Teléfono2 like '%" + filtroValor + "%' or Email like '%" + filtroValor + "%' or  Neto like '%" + filtroValor + "%' or  Iva like '%" + filtroValor + "%' or Impuesto like '%" + filtroValor + "%' or  Total like '%" + filtroValor + "%' or  Observación like '%" + filtroValor + "%')";
            else 
                filtroValor = " and [" + columna.Replace("]", "]]") + "] like '" + filtroValor + "'";

          return new S_ConsultasGenericas().Consultas_2_Dimensiones_DT(S_ConexionBD.getConexion(), " select [Código Cotización], Cliente, Giro, Rut, Fecha, Dirección, Comuna, Ciudad, Teléfono1, Teléfono2, Email, Neto, Iva, Impuesto, Total, Observación, Vigente from dbo.getCotizacion where [Código Cotización]=[Código Cotización] " + mostrar + filtroValor + filtroAdicional);
        }

        internal DataTable getDetalleProductos(Obj_Cotizacion codCotizacion)
        {
            // The code is taken from CodCotizacion and placed unquoted in the WHERE clause.
            return new S_ConsultasGenericas().Consultas_2_Dimensiones_DT(S_ConexionBD.getConexion(), "select [Código Cotización], [Código Producto], Cantidad, Descripción, [Precio Unitario], [Precio Total], [Impuesto], [Valor Impuesto]  from dbo.getDetalleCotizacion where [Código Cotización]=" + codCotizacion.CodCotizacion);
     
        }

        internal void anular(Obj_Cotizacion codCotizacion)
        {
            SqlConnection conexion = null;
            try
            {

                conexion = S_ConexionBD.getConexion();
                conexion.Open();
                // Voids through the same procedure as setCotizacion, passing one null for each of
                // its 17 header fields and the operation 'Anular'.
                string sentencia = "exec dbo.setCotizacion " + codCotizacion.CodCotizacion + ",null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,'Anular';";
                new SqlCommand(sentencia, conexion).ExecuteNonQuery();
           
            }
            catch (SqlException ex)
            {
                if (ex.Number == 50000)
                {
                    throw new S_Excepcion("E", ex.Message);
                }
                throw new S_Excepcion("E", "No se puede anular la cotización");
            }
            catch (Exception ex)
            {
                throw new S_Excepcion("E", "No se puede anular la cotización");


            }
            finally
            {
                    if (conexion != null) conexion.Close();
            }
        }
                

        internal DataTable getCotizacionImprime(Obj_Cotizacion codCot)
        {

            SqlConnection conexion = null;
                    try
                    {
                        conexion = S_ConexionBD.getConexion();
                        conexion.Open();
                        // Stamps the print time with the server clock; any failure is ignored so
                        // the data is still returned for printing.
                        string sentencia = "update cotizacion set fecha_impresion=getdate() where cod_cotizacion=" + codCot.CodCotizacion;
                        new SqlCommand(sentencia, conexion).ExecuteNonQuery();

                    }
                catch
                    {
                    }
                    finally
                    {
                        if (conexion != null) conexion.Close();
                    }
                        
        
          // Each returned row combines the header columns with one product line of the quotation.
          return new S_ConsultasGenericas().Consultas_2_Dimensiones_DT(S_ConexionBD.getConexion(), " select [Código Cotización], Cliente, Giro, Rut, Fecha, Dirección, Comuna, Ciudad, Teléfono1, Teléfono2, Email, Neto, Iva, [Otros Impuestos], Total, Observación, Vigente, [Código Producto], Cantidad, Descripción, [Precio Unitario], [Total Unitario] from dbo.getCotizacionImprime  where [Código Cotización] = " + codCot.CodCotizacion);
     
        }



    }
}
