/*
 * Reads and saves invoices (facturas) in SQL Server. The read methods hand
 * ConsultaBD.BuscarCualquierColumna a view name, a key column, filters and ordering, with a
 * connection from S_ConexionBD, and return its DataTable. Most of them replace the exception's
 * Source with a Spanish message and rethrow it. setFactura writes the header through the
 * setFactura procedure and takes back the invoice code it returns. It then writes each detail line
 * under that code through setDetalleFactura and clears note links that no detail line backs, all
 * in one transaction. generarFacturas and getNumeroFacturaElectronica run the dbo.calcula_factura
 * and dbo.obtenerNumeroDTE procedures.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Util;

namespace Ventas
{
    /// <summary>
    /// Keeps no state of its own; every method gets its own connection from
    /// S_ConexionBD.getConexion, so calls do not depend on each other or on their order.
    /// </summary>
    class BD_Factura
    { 

        /// <summary>
        /// Looks up rows in the getFactura view. columna, filtroValor, filtroAdicional, orderBy and
        /// primeros200 are handed to ConsultaBD together with the view name and the key column
        /// "Código Factura".
        /// </summary>
        internal DataTable getFactura(string filtroValor, string columna, Boolean vigente, string filtroAdicional, Boolean primeros200,string orderBy)
        {
            try
            {
                // The third argument to ConsultaBD is the text "Vigente" when vigente is true and
                // an empty string otherwise; it is never null here.
                string vig = "";
                if (vigente)
                   vig = "Vigente";
                // A null extra filter becomes an empty string before the call; getFacturaCorta
                // passes its filtroAdicional as given.
                if (filtroAdicional == null) filtroAdicional = "";
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, vig, filtroAdicional, orderBy, "getFactura", "Código Factura", primeros200, S_ConexionBD.getConexion());
           }
            catch (Exception ex)
            {
                // The same exception object is rethrown, so its type and Message are kept and only
                // Source carries the Spanish text.
                ex.Source = "Error al obtener las facturas (getFactura)";
                throw ex;
            }
        }

        internal DataTable getDetalleFactura(Obj_Factura codFactura)
        {
            try
            {
           // The ordering key is 0 for lines that have a note number and a non-negative net price.
           // It is 99999 for lines with no note or a negative price, so those lines sink to the
           // end; within each group lines run by note number ascending. Example: lines (note 5,
           // 100), (none, 50), (note 3, -10) and (note 2, 20) come back as note 2, then note 5,
           // then the line without a note (SQL Server puts nulls first when ascending), then note
           // 3.
           return ConsultaBD.BuscarCualquierColumna("Código Factura", codFactura.CodFactura.ToString(), null, "", " order by case when  [Número Guía] is null then 99999 when [Precio Neto]<0 then 99999 else 0 end, [Número Guía] asc", "getDetalleFactura", "Código Factura", false, S_ConexionBD.getConexion());
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener el detalle de la factura (getDetalleFactura)";
                throw ex;
            }
        }

        /// <summary>
        /// Same lookup by invoice code, on the getReferenciasFactura view and with no ordering;
        /// there is no catch, so a failure reaches the caller with its Source unchanged.
        /// </summary>
        internal DataTable getReferenciasFactura(Obj_Factura codFactura)
        {
            return ConsultaBD.BuscarCualquierColumna("Código Factura", codFactura.CodFactura.ToString(), string.Empty, string.Empty, string.Empty, "getReferenciasFactura", "Código Factura", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Lookup on the getFacturaCorta view keyed by "Número Factura" instead of the invoice
        /// code, with an empty third argument so the "Vigente" text is never sent.
        /// </summary>
        internal DataTable getFacturaCorta(string filtroValor, string columna, string filtroAdicional, Boolean primeros200, string orderBy)
        {
            try
            {
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getFacturaCorta", "Número Factura", primeros200, S_ConexionBD.getConexion());
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener las facturas (getFacturaCorta)";
                throw ex;
            }
        }

        internal DataTable getFacturaImprime(Obj_Factura f)
        {
            try
            {
                // Unlike getDetalleFactura, only a missing note number pushes a line to the end; a
                // line with a negative net price stays among the lines of its own note.
                return ConsultaBD.BuscarCualquierColumna("Código Factura", f.CodFactura.ToString(), null, null, " order by case when  [Número Guía] is null then 99999 else 0 end, [Número Guía] asc", "getFacturaImprime", "Código Factura", false, S_ConexionBD.getConexion());
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener los datos para imprimir una factura (getFacturaImprime)";
                throw ex;
            }
        }
        
        #region SET
        internal string setFactura(Obj_Factura f, Obj_Cliente cl, Obj_Sucursal su, Obj_Empresa em, Listados.Opciones contexto)
        {
            
            SqlConnection conexion = null;
            SqlTransaction transaccion = null;
            // The connection is opened before BeginTransaction. The one command object is bound to
            // this transaction and reused for the header, each detail line and the link cleanup,
            // so the single Commit at the end covers all of them.
            try
            {
                conexion = S_ConexionBD.getConexion();
                conexion.Open();
                transaccion = conexion.BeginTransaction();

                SqlCommand cmdFactura= new SqlCommand();
                cmdFactura.Connection = conexion;
                cmdFactura.Transaction = transaccion;
                cmdFactura.CommandText = "setFactura";
                cmdFactura.CommandType = CommandType.StoredProcedure;
                cmdFactura.Parameters.Add("@COD_FACTURA", SqlDbType.Decimal).Value = f.CodFactura;
                cmdFactura.Parameters.Add("@NOMBRE_EMPRESA", SqlDbType.VarChar).Value = em.NombreFantasia;
                cmdFactura.Parameters.Add("@COD_CLIENTE", SqlDbType.Decimal).Value = cl.CodCliente;
                cmdFactura.Parameters.Add("@COD_SUCURSAL", SqlDbType.Decimal).Value = su.CodSucursal;
                cmdFactura.Parameters.Add("@COD_PUNTO", SqlDbType.Decimal).Value = cl.CodPunto;
                cmdFactura.Parameters.Add("@RUT_CLIENTE", SqlDbType.Decimal).Value = cl.Rut;
                cmdFactura.Parameters.Add("@DV_CLIENTE", SqlDbType.VarChar).Value = cl.Dv;
                cmdFactura.Parameters.Add("@RAZON_SOCIAL_CLIENTE", SqlDbType.VarChar).Value = cl.RazonSocial;
                cmdFactura.Parameters.Add("@GIRO", SqlDbType.VarChar).Value = cl.Giro;
                cmdFactura.Parameters.Add("@TELEFONO", SqlDbType.VarChar).Value = cl.Telefono;
                cmdFactura.Parameters.Add("@TIPO_DT", SqlDbType.SmallInt).Value = f.TipoDT;
                cmdFactura.Parameters.Add("@NUMERO_FACTURA", SqlDbType.Decimal).Value = f.NumeroFactura;       
                cmdFactura.Parameters.Add("@ELECTRONICA", SqlDbType.Bit).Value = f.Electronica;
                cmdFactura.Parameters.Add("@FECHA", SqlDbType.DateTime).Value = f.Fecha;
                cmdFactura.Parameters.Add("@DIRECCION", SqlDbType.VarChar).Value = f.Direccion;
                cmdFactura.Parameters.Add("@COMUNA", SqlDbType.VarChar).Value = f.Comuna;
                cmdFactura.Parameters.Add("@TOTAL_EXENTO", SqlDbType.BigInt).Value = f.TotalExento;
                cmdFactura.Parameters.Add("@NETO", SqlDbType.BigInt).Value = f.Neto;
                cmdFactura.Parameters.Add("@IVA", SqlDbType.BigInt).Value = f.Iva;
                cmdFactura.Parameters.Add("@AJUSTE_IVA", SqlDbType.SmallInt).Value = f.AjusteIva;
                cmdFactura.Parameters.Add("@IVA_RETENIDO", SqlDbType.BigInt).Value = f.IvaRetenido;
                cmdFactura.Parameters.Add("@OTROS_IMPUESTOS", SqlDbType.BigInt).Value = f.OtrosImpuestos;
                cmdFactura.Parameters.Add("@OTROS_IMPUESTOS_RECUPERABLES", SqlDbType.BigInt).Value = f.OtrosImpuestosRecuperables;
                cmdFactura.Parameters.Add("@TOTAL", SqlDbType.BigInt).Value = f.Total;                              
                cmdFactura.Parameters.Add("@EXENTA", SqlDbType.Bit).Value = f.Exenta;
                cmdFactura.Parameters.Add("@FECHA_IMPRESION", SqlDbType.DateTime).Value = f.FechaImpresion;
                cmdFactura.Parameters.Add("@OBSERVACION", SqlDbType.VarChar).Value = f.Observacion;
                cmdFactura.Parameters.Add("@ORDEN_COMPRA", SqlDbType.VarChar).Value = f.OrdenCompra;
                cmdFactura.Parameters.Add("@FECHA_OC", SqlDbType.DateTime).Value = f.FechaOC;
                cmdFactura.Parameters.Add("@NOTA_PEDIDO", SqlDbType.VarChar).Value = f.NotaPedido;
                cmdFactura.Parameters.Add("@FECHA_NOTA_PEDIDO", SqlDbType.DateTime).Value = f.FechaNotaPedido;                               
                cmdFactura.Parameters.Add("@DTE", SqlDbType.VarChar).Value = f.DTE_SinDeclaracion;
                cmdFactura.Parameters.Add("@TED", SqlDbType.VarChar).Value = f.TED;
                cmdFactura.Parameters.Add("@COD_ENVIODTE", SqlDbType.Decimal).Value = f.CodEnvioDTE;
                cmdFactura.Parameters.Add("@TIPO_VENTA", SqlDbType.SmallInt).Value = f.TipoVenta;                
                cmdFactura.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value = f.Vigente;
                cmdFactura.Parameters.Add("@opcion", SqlDbType.VarChar).Value = contexto.ToString();

                cmdFactura.Parameters.Add("@INDICADOR_SERVICIO", SqlDbType.SmallInt).Value = f.IndicadorServicio;
                cmdFactura.Parameters.Add("@TIPO_DESPACHO", SqlDbType.SmallInt).Value = f.TipoDespacho;
                // These transport parameters are given explicit sizes (100, 15, 10); the VarChar
                // parameters without a size take it from the value assigned.
                cmdFactura.Parameters.Add("@CHOFER", SqlDbType.VarChar, 100).Value = f.Chofer;
                cmdFactura.Parameters.Add("@RUT_CHOFER", SqlDbType.VarChar, 15).Value = f.RutChofer;
                cmdFactura.Parameters.Add("@PATENTE", SqlDbType.VarChar, 10).Value = f.Patente;
                cmdFactura.Parameters.Add("@PATENTE_CARRO", SqlDbType.VarChar, 10).Value = f.PatenteCarro;
                cmdFactura.Parameters.Add("@RUT_TRANSPORTISTA", SqlDbType.VarChar, 15).Value = f.RutTransportista;
                cmdFactura.Parameters.Add("@FECHA_SALIDA", SqlDbType.DateTime).Value = f.FechaSalida;
                cmdFactura.Parameters.Add("@FECHA_LLEGADA", SqlDbType.DateTime).Value = f.FechaLlegada;
                cmdFactura.Parameters.Add("@FORMA_PAGO", SqlDbType.SmallInt).Value = f.FormaPago;
                cmdFactura.Parameters.Add("@DIAS_CREDITO", SqlDbType.SmallInt).Value = f.DiasCredito;
                cmdFactura.Parameters.Add("@FECHA_VENCIMIENTO", SqlDbType.DateTime).Value = f.FechaVencimiento;

                // Only column 0 of each result row is kept, so with several rows the last one
                // wins. With no rows, f.CodFactura keeps the value that was sent, and that value
                // is what the method returns.
                SqlDataReader r = cmdFactura.ExecuteReader();
                while (r.Read())
                    f.CodFactura = r[0].ToString();
                // The reader is closed before the same connection runs the next command, since
                // SqlClient allows one open reader per connection unless multiple active result
                // sets are enabled.
                r.Close();
                // Detail lines are written only when the table exists and has at least one row;
                // otherwise only the header is saved, but the link cleanup below still runs.
                if (f.DetalleFactura != null)
               if (f.DetalleFactura.Rows.Count > 0)
                {
                    cmdFactura.CommandText = "setDetalleFactura";
                    cmdFactura.CommandType = CommandType.StoredProcedure;
                    // The header parameters are cleared and the detail parameters are declared
                    // once without values; the loop only assigns values, so the names here must
                    // match the ones used inside it.
                    cmdFactura.Parameters.Clear();
                    cmdFactura.Parameters.Add("@COD_FACTURA", SqlDbType.Decimal);
                    cmdFactura.Parameters.Add("@COD_GUIA", SqlDbType.Decimal);
                    cmdFactura.Parameters.Add("@DESCRIPCION", SqlDbType.VarChar);
                    cmdFactura.Parameters.Add("@CANTIDAD", SqlDbType.Decimal);
                    cmdFactura.Parameters.Add("@PRECIO_NETO", SqlDbType.Decimal);
                    cmdFactura.Parameters.Add("@EXENTO", SqlDbType.Decimal);
                    cmdFactura.Parameters.Add("@COD_PRODUCTO", SqlDbType.Decimal);
                    cmdFactura.Parameters.Add("@TAMANO", SqlDbType.Decimal);
                    cmdFactura.Parameters.Add("@UNIDAD_MEDIDA", SqlDbType.VarChar);
                    cmdFactura.Parameters.Add("@UNIDAD_REFERENCIA", SqlDbType.VarChar);
                    cmdFactura.Parameters.Add("@CANTIDAD_REFERENCIA", SqlDbType.Decimal);
                    cmdFactura.Parameters.Add("@PRECIO_REFERENCIA", SqlDbType.Decimal);
                    // Each row is read by column name, such as "Código Guía" or "Precio Neto"; a
                    // table missing any of these columns makes the DataRow indexer throw, and the
                    // save ends before Commit.
                    foreach (DataRow r1 in f.DetalleFactura.Rows)
                    {
                        // A new Obj_GuiaDespacho is built for each row only to carry that row's
                        // note code into @COD_GUIA.
                        Obj_GuiaDespacho g = new Obj_GuiaDespacho(true);
                        g.CodGuia = r1["Código Guía"].ToString();
                        // Line values pass through the invoice's own properties, so after the call
                        // f.Descripcion, f.Cantidad and the other line properties hold the values
                        // of the last detail row.
                        f.Descripcion = r1["Descripción"].ToString();
                        f.Cantidad = r1["Cantidad"].ToString();
                        f.PrecioUnitarioNeto = r1["Precio Neto"].ToString();
                        f.DetalleExento = r1["Exento"].ToString();
                        f.CodProducto = r1["Código Producto"].ToString();
                        f.Tamano = r1["Tamaño"].ToString();
                        f.UnidadMedida = r1["Unidad Medida"].ToString();
                        f.UnidadMedidaReferencia = r1["Unidad Referencia"].ToString();
                        f.CantidadReferencia = r1["Cantidad Referencia"].ToString();
                        f.PrecioReferencia = r1["Precio Referencia"].ToString();
                        // Every line is stored under f.CodFactura, the code just returned by the
                        // setFactura procedure, so a newly created invoice gets its lines under
                        // its new code.
                        cmdFactura.Parameters["@COD_FACTURA"].Value = f.CodFactura;
                        cmdFactura.Parameters["@COD_GUIA"].Value = g.CodGuia;
                        cmdFactura.Parameters["@DESCRIPCION"].Value = f.Descripcion;
                        cmdFactura.Parameters["@CANTIDAD"].Value = f.Cantidad;
                        cmdFactura.Parameters["@PRECIO_NETO"].Value = f.PrecioUnitarioNeto;
                        cmdFactura.Parameters["@EXENTO"].Value = f.DetalleExento;
                        cmdFactura.Parameters["@COD_PRODUCTO"].Value = f.CodProducto;
                        cmdFactura.Parameters["@TAMANO"].Value = f.Tamano;
                        cmdFactura.Parameters["@UNIDAD_MEDIDA"].Value = f.UnidadMedida;
                        cmdFactura.Parameters["@UNIDAD_REFERENCIA"].Value = f.UnidadMedidaReferencia;
                        cmdFactura.Parameters["@CANTIDAD_REFERENCIA"].Value = f.CantidadReferencia;
                        cmdFactura.Parameters["@PRECIO_REFERENCIA"].Value = f.PrecioReferencia;
                        cmdFactura.ExecuteNonQuery();
                    }
                }
                // Any note whose invoice no longer lists it in DETALLE_FACTURA loses its link.
                // This runs across the whole table, not only for this invoice, so notes dropped
                // from the edited invoice are released. Lines without a note (null COD_GUIA) are
                // left out of the list, since a null in it would keep every note linked.
                cmdFactura.CommandText = "update GUIA_DESPACHO set COD_FACTURA=null where COD_FACTURA is not null and COD_GUIA not in (select d.COD_GUIA from DETALLE_FACTURA d where d.COD_FACTURA=GUIA_DESPACHO.COD_FACTURA and d.COD_GUIA is not null)";
                cmdFactura.CommandType = CommandType.Text;
                cmdFactura.ExecuteNonQuery();
                // An exception at any earlier step skips this Commit and goes to the catch blocks
                // below.
                transaccion.Commit();
              }
                catch (SqlException ex)
               {
                    Console.WriteLine(ex.Message);
                    // SQL Server error 2627 is a primary key or unique constraint violation and is
                    // reported as an invoice that already exists; any other SQL error gets the
                    // generic save message.
                    if (ex.Number == 2627)
                        ex.Source = "La factura ya existe!";
                    else
                        ex.Source = "Error al guardar la factura";
                throw ex;
                }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                ex.Source = "Error al guardar la factura";
                throw ex;
            }
            
            finally
            {
                if (conexion != null) conexion.Close();
            }
            // Reached only after a successful Commit, because every catch block rethrows.
            return f.CodFactura.ToString();
        }

        /// <summary>
        /// Runs dbo.calcula_factura for a period and a company code as a plain text batch with no
        /// transaction of its own. Null arguments are sent as SQL NULL; any error is rethrown with
        /// a Spanish Source, and the connection is always closed.
        /// </summary>
        internal void generarFacturas(string periodo, string codEmpresa)
        {
            SqlConnection conexion=null;
            try
            {
                conexion = S_ConexionBD.getConexion();
                conexion.Open();

                SqlCommand cmdF = new SqlCommand();
                cmdF.Connection = conexion;
                cmdF.CommandText ="exec dbo.calcula_factura @periodo, @codEmpresa ;";
                cmdF.Parameters.AddWithValue("@periodo", (object)periodo ?? DBNull.Value);
                cmdF.Parameters.AddWithValue("@codEmpresa", (object)codEmpresa ?? DBNull.Value);
                cmdF.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ex.Source = "No se puede generar las facturas";
                throw ex;
            }

            finally
            {
                if (conexion != null) conexion.Close();
            }
        }
        #endregion
        #region DTE
        /// <summary>
        /// Asks dbo.obtenerNumeroDTE for a number, using the invoice code, its document type and
        /// the company's trade name, through ConsultaBD.GetLista. An empty list counts as an error:
        /// the exception thrown inside the try is caught by the catch below, which replaces its
        /// Source and rethrows it.
        /// </summary>
        internal List<string> getNumeroFacturaElectronica(Obj_Factura f, Obj_Empresa em)
        {
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = S_ConexionBD.getConexion();
                cmd.CommandText = "dbo.obtenerNumeroDTE";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@CODIGO", SqlDbType.Decimal).Value = f.CodFactura;
                cmd.Parameters.Add("@TIPO_DT", SqlDbType.SmallInt).Value = f.TipoDT;
                cmd.Parameters.Add("@EMPRESA", SqlDbType.VarChar).Value = em.NombreFantasia;
                // This empty list is replaced at once by the list that GetLista returns.
                List<string> numero = new List<string>();
                numero = ConsultaBD.GetLista(cmd, null);
                if (numero.Count == 0) throw new Exception("Error al obtener el número de la factura");
                return numero;
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener el número de la factura";
                throw ex;
            }
        }
        #endregion

        /// <summary>
        /// Returns the columns Chofer, Rut Chofer, Patente, Patente Carro and Rut Transportista of
        /// the 50 latest invoices by Fecha Factura; repeated values are not merged.
        /// </summary>
        internal DataTable GetDatosTransporte()
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = S_ConexionBD.getConexion();
            cmd.CommandText = "select top 50 [Chofer], [Rut Chofer], [Patente], [Patente Carro], [Rut Transportista] from getFactura order by [Fecha Factura] desc";
            return ConsultaBD.GetTabla(cmd);
        }
    }
}
