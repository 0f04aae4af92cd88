/*
 * Reads and saves dispatch notes (guías de despacho) and their returns in SQL Server. Lookups hand
 * ConsultaBD.BuscarCualquierColumna a view name, a key column and filters, and return its
 * DataTable. setGuiaDespacho writes the header through the setGuiaDespacho procedure and takes
 * back the note code it returns. It then writes each detail item under that code through
 * setDetalleGuia, in one transaction that is rolled back on error. setDevolucion replaces a note's
 * returns in one batch, desAsociarFactura detaches a note from its invoice, and
 * getNumeroGuiaElectronica calls the same dbo.obtenerNumeroDTE procedure as the invoice class.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Util;

namespace Ventas
{
    /// <summary>
    /// Keeps no state of its own; every method takes a fresh connection from
    /// S_ConexionBD.getConexion.
    /// </summary>
    class BD_GuiaDespacho
    {
        #region SET

        internal string setGuiaDespacho(Obj_GuiaDespacho g, Obj_Empresa em, Obj_Cliente cl, Obj_Sucursal su, Listados.Opciones opcion)
        {
            SqlConnection conexion = null;
            SqlTransaction transaccion = null;
            try
            {
                conexion = S_ConexionBD.getConexion();
                conexion.Open();
                transaccion = conexion.BeginTransaction();


                // One command is created on the open connection, bound to the transaction and
                // reused for the header and every detail item, so the single Commit covers them
                // all.
                SqlCommand cmd = new SqlCommand()
                {
                    Connection = conexion,
                    Transaction = transaccion,
                    CommandType = CommandType.StoredProcedure,
                    CommandText = "setGuiaDespacho"
                };


                cmd.Parameters.Add("@COD_GUIA", SqlDbType.Decimal).Value = g.CodGuia;
                cmd.Parameters.Add("@COD_EMPRESA", SqlDbType.SmallInt).Value = em.CodEmpresa;
                cmd.Parameters.Add("@COD_SUCURSAL", SqlDbType.Decimal).Value = su.CodSucursal;
                // The invoice link is always sent as SQL NULL; this method never passes an invoice
                // code.
                cmd.Parameters.Add("@COD_FACTURA", SqlDbType.Decimal).Value = DBNull.Value;
                cmd.Parameters.Add("@COD_CLIENTE", SqlDbType.Decimal).Value = cl.CodCliente;
                cmd.Parameters.Add("@COD_PUNTO", SqlDbType.Decimal).Value = cl.CodPunto;
                cmd.Parameters.Add("@COD_ENVIODTE", SqlDbType.Decimal).Value = g.CodEnvioDTE;
                cmd.Parameters.Add("@TIPO_DT", SqlDbType.SmallInt).Value = g.TipoDT;
                cmd.Parameters.Add("@NUMERO_GUIA", SqlDbType.Decimal).Value = g.NumeroGuia;
                cmd.Parameters.Add("@FECHA", SqlDbType.DateTime).Value = g.Fecha;
                cmd.Parameters.Add("@DIRECCION_DESPACHO", SqlDbType.VarChar).Value = g.DireccionDespacho;
                cmd.Parameters.Add("@COMUNA_DESPACHO", SqlDbType.VarChar).Value = g.ComunaDespacho;
                cmd.Parameters.Add("@NETO", SqlDbType.BigInt).Value = g.Neto;
                cmd.Parameters.Add("@IVA", SqlDbType.BigInt).Value = g.Iva;
                cmd.Parameters.Add("@OTROS_IMPUESTOS", SqlDbType.BigInt).Value = g.OtrosImpuestos;
                cmd.Parameters.Add("@TOTAL", SqlDbType.BigInt).Value = g.Total;
                cmd.Parameters.Add("@TIPO_GUIA", SqlDbType.VarChar).Value = g.TipoGuia;
                cmd.Parameters.Add("@TIPO_DESPACHO", SqlDbType.SmallInt).Value = g.TipoDespacho;
                cmd.Parameters.Add("@FECHA_IMPRESION", SqlDbType.DateTime).Value = g.FechaImpresion;
                cmd.Parameters.Add("@OBSERVACION", SqlDbType.VarChar).Value = g.Observacion;
                cmd.Parameters.Add("@CHOFER", SqlDbType.VarChar).Value = g.Chofer;
                cmd.Parameters.Add("@RUT_CHOFER", SqlDbType.VarChar).Value = g.RutChofer;
                cmd.Parameters.Add("@PATENTE", SqlDbType.VarChar).Value = g.Patente;
                // The note's PatenteCarro value goes into the procedure's @PATENTE_ACOPLADO
                // parameter.
                cmd.Parameters.Add("@PATENTE_ACOPLADO", SqlDbType.VarChar).Value = g.PatenteCarro;
                cmd.Parameters.Add("@RUT_TRANSPORTISTA", SqlDbType.VarChar).Value = g.RutTransportista;
                cmd.Parameters.Add("@FECHA_SALIDA", SqlDbType.DateTime).Value = g.FechaSalida;
                cmd.Parameters.Add("@FECHA_LLEGADA", SqlDbType.DateTime).Value = g.FechaLlegada;
                cmd.Parameters.Add("@TRASPASO", SqlDbType.Bit).Value = g.Traspaso;

                cmd.Parameters.Add("@RUT_CLIENTE", SqlDbType.Decimal).Value = cl.Rut;
                cmd.Parameters.Add("@DV_CLIENTE", SqlDbType.VarChar).Value = cl.Dv;
                cmd.Parameters.Add("@RAZON_SOCIAL_CLIENTE", SqlDbType.VarChar).Value = cl.RazonSocial;
                cmd.Parameters.Add("@GIRO_CLIENTE", SqlDbType.VarChar).Value = cl.Giro;
                cmd.Parameters.Add("@TELEFONO_CLIENTE", SqlDbType.VarChar).Value = cl.Telefono;
                cmd.Parameters.Add("@ORDEN_COMPRA", SqlDbType.VarChar).Value = g.OrdenCompra;
                cmd.Parameters.Add("@FECHA_OC", SqlDbType.DateTime).Value = g.FechaOC;

                cmd.Parameters.Add("@NOTA_PEDIDO", SqlDbType.VarChar).Value = g.NotaPedido;
                cmd.Parameters.Add("@FECHA_NOTA_PEDIDO", SqlDbType.DateTime).Value = g.FechaNotaPedido;


                cmd.Parameters.Add("@DTE", SqlDbType.VarChar).Value = g.DTE;
                cmd.Parameters.Add("@TED", SqlDbType.VarChar).Value = g.TED;
                cmd.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value = g.Vigente;
                cmd.Parameters.Add("@opcion", SqlDbType.VarChar).Value = opcion.ToString();


                SqlDataReader r = cmd.ExecuteReader();
                while (r.Read()) g.CodGuia = r[0].ToString();
                // Closed before the command is reused on the same connection, since only one
                // reader may be open per connection.
                r.Close();


                // The detail parameters are declared once without values, even when there are no
                // items; the loop below only assigns their values.
                cmd.Parameters.Clear();
                cmd.CommandText = "setDetalleGuia";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@COD_GUIA", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_PRODUCTO", SqlDbType.Decimal);
                cmd.Parameters.Add("@CANTIDAD", SqlDbType.Decimal);
                cmd.Parameters.Add("@PRODUCTO", SqlDbType.VarChar);
                cmd.Parameters.Add("@DESCRIPCION", SqlDbType.VarChar);
                cmd.Parameters.Add("@TAMANO", SqlDbType.Decimal);
                cmd.Parameters.Add("@UNIDAD_MEDIDA", SqlDbType.VarChar);
                cmd.Parameters.Add("@PRECIO_UNITARIO", SqlDbType.Decimal);
                cmd.Parameters.Add("@PRECIO_LISTA", SqlDbType.Decimal);
                cmd.Parameters.Add("@PESO_BRUTO", SqlDbType.Decimal);
                cmd.Parameters.Add("@IMPUESTO", SqlDbType.Decimal);
                cmd.Parameters.Add("@UNIDAD_REFERENCIA", SqlDbType.VarChar);
                cmd.Parameters.Add("@CANTIDAD_REFERENCIA", SqlDbType.Decimal);
                cmd.Parameters.Add("@PRECIO_REFERENCIA", SqlDbType.Decimal);

                // Each detail item is itself an Obj_GuiaDespacho. A null or empty Detail list
                // leaves only the header saved.
                if (g.Detalle != null)
                    foreach (Obj_GuiaDespacho d in g.Detalle)
                    {
                        // Every item is stored under the parent's g.CodGuia, the code just
                        // returned by the header procedure, not under any code the item itself
                        // carries.
                        cmd.Parameters["@COD_GUIA"].Value = g.CodGuia;
                        cmd.Parameters["@COD_PRODUCTO"].Value = d.CodProducto;
                        cmd.Parameters["@CANTIDAD"].Value = d.Cantidad;
                        cmd.Parameters["@PRODUCTO"].Value = d.Producto;
                        cmd.Parameters["@DESCRIPCION"].Value = d.Descripcion;
                        cmd.Parameters["@TAMANO"].Value = d.Tamano;
                        cmd.Parameters["@UNIDAD_MEDIDA"].Value = d.UnidadMedida;
                        cmd.Parameters["@PRECIO_UNITARIO"].Value = d.PrecioUnitarioNeto;
                        cmd.Parameters["@PRECIO_LISTA"].Value = d.PrecioLista;
                        cmd.Parameters["@PESO_BRUTO"].Value = d.PesoBruto;
                        cmd.Parameters["@IMPUESTO"].Value = d.Impuesto;
                        cmd.Parameters["@UNIDAD_REFERENCIA"].Value = d.UnidadMedidaReferencia;
                        cmd.Parameters["@CANTIDAD_REFERENCIA"].Value = d.CantidadReferencia;
                        cmd.Parameters["@PRECIO_REFERENCIA"].Value = d.PrecioReferencia;
                        cmd.ExecuteNonQuery();
                    }
                // Commit happens only after the header and all items have been written without
                // error.
                transaccion.Commit();
            }
            catch (SqlException ex)
            {
                // The rollback is wrapped so that its own failure does not replace the original
                // exception. This includes a null transaction when opening the connection failed.
                try { transaccion.Rollback(); } catch { }
                Console.WriteLine(ex.Message);
                // Error 2627 is SQL Server's primary key or unique constraint violation and is
                // reported as a note that already exists.
                if (ex.Number == 2627)
                    ex.Source = "La guía de despacho ya existe!";
                else
                    ex.Source = "Error al guardar la guía de despacho";
                throw ex;
            }
            catch (Exception ex)
            {
                try { transaccion.Rollback(); } catch { }
                Console.WriteLine(ex.Message);
                ex.Source = "Error al guardar la guía de despacho";
                throw ex;
            }
            finally
            {
                if (conexion != null) conexion.Close();
            }
            // Reached only after Commit, since both catch blocks rethrow.
            return g.CodGuia.ToString();
        }
        #endregion

        /// <summary>
        /// Searches the getGuiaDespacho view keyed by "Código Guía". The third argument is
        /// "Vigente" only when vigente is true, the extra filter is passed as given, and the
        /// ordering is an empty string.
        /// </summary>
        internal DataTable getGuiaDespacho(string filtroValor, string columna, Boolean vigente, string filtroAdicional, Boolean primeros200)
        {
            try
            {
                string vig = "";
                if (vigente)
                vig = "Vigente";
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, vig, filtroAdicional,"", "getGuiaDespacho", "Código Guía", primeros200, S_ConexionBD.getConexion());
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener las guias de despacho (getGuiaDespacho)";
                throw ex;
            }
        }

        /// <summary>
        /// Detail lines of one note, looked up by its code on the getDetalleGuia view, with empty
        /// filter and ordering texts and a null third argument.
        /// </summary>
        internal DataTable getDetalleGuia(Obj_GuiaDespacho codG)
        {
            try
            {
                return ConsultaBD.BuscarCualquierColumna("Código Guía", codG.CodGuia.ToString(), null, "","", "getDetalleGuia", "Código Guía", false, S_ConexionBD.getConexion());
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener el detalle de la guia (getDetalleGuia)";
                throw ex;
            }
        }

        /// <summary>
        /// Searches the same view by any column and value with an extra filter; unlike the other
        /// overload, it passes null instead of an empty string for the ordering.
        /// </summary>
        internal DataTable getDetalleGuia(string filtroValor, string columna, string filtroAdicional)
        {
            try
            {
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, null, filtroAdicional,null, "getDetalleGuia", "Código Guía", false, S_ConexionBD.getConexion());
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener el detalle de guia (getDetalleGuia)";
                throw ex;
            }
        }

        /// <summary>
        /// Print data for one note from the getGuiaImprime view; there is no catch, so errors reach
        /// the caller with their Source unchanged.
        /// </summary>
        internal DataTable getGuiaImprime(Obj_GuiaDespacho codGuia)
        {
            return ConsultaBD.BuscarCualquierColumna("Código Guía", codGuia.CodGuia.ToString(),  string.Empty, string.Empty, string.Empty,"getGuiaImprime", "Código Guía", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Returns of notes from the getDevoluciones view, searched by any column and value with an
        /// extra filter.
        /// </summary>
        internal DataTable getDevoluciones(string filtroValor, string columna, string filtroAdicional)
        {
            try
            {
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, null, filtroAdicional, null, "getDevoluciones", "Código Guía", false, S_ConexionBD.getConexion());
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener las devoluciones (getDevoluciones)";
                throw ex;
            }
        }

        /// <summary>
        /// Replaces every return of a note: it deletes the existing ones, then runs setDevolucion
        /// once per row in the same batch and transaction. An empty table just clears the returns.
        /// </summary>
        internal void setDevolucion(string codGuia, DataTable devolucion)
        {
            SqlConnection conexion = null;
            SqlTransaction transaccion = null;
            try
            {
               // The batch starts with the delete and grows by one exec per row, so the old
               // returns are always removed before the new ones are written.
               string sql = " delete from devolucion where cod_guia=@codGuia; ";

                conexion = S_ConexionBD.getConexion();
                conexion.Open();
                transaccion = conexion.BeginTransaction();

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conexion;
                cmd.Transaction = transaccion;
                // @codGuia is the one parameter shared by the delete and every exec; a null code
                // is sent as SQL NULL.
                cmd.Parameters.AddWithValue("@codGuia", (object)codGuia ?? DBNull.Value);
                int i = 0;
                foreach (DataRow r in devolucion.Rows)
                {
                    // Each row gets its own parameters, numbered by its index. Example with two
                    // rows: after the delete, the batch runs one exec with @codGuiaDev0,
                    // @numeroGuia0, @fecha0 and @motivo0, then a second exec with the same names
                    // ending in 1.
                    sql = sql + "exec dbo.setDevolucion @codGuia,@codGuiaDev" + i + ",@numeroGuia" + i + ",@fecha" + i + ",@motivo" + i + ";";
                    // Values are read as text from DGVCodGuia, DGVNumeroGuia, DGVFechaDevolucion
                    // and DGVMotivo. An empty date becomes SQL NULL, while a date text that cannot
                    // be parsed throws before any SQL runs, so nothing is deleted.
                    cmd.Parameters.AddWithValue("@codGuiaDev" + i, r["DGVCodGuia"].ToString());
                    cmd.Parameters.AddWithValue("@numeroGuia" + i, r["DGVNumeroGuia"].ToString());
                    // The date is read in the user's culture, as the grid shows it, and sent as a date.
                    cmd.Parameters.AddWithValue("@fecha" + i, r["DGVFechaDevolucion"].ToString() == "" ? (object)DBNull.Value : Convert.ToDateTime(r["DGVFechaDevolucion"].ToString()));
                    cmd.Parameters.AddWithValue("@motivo" + i, r["DGVMotivo"].ToString());
                    i++;
                }

                // If one setDevolucion fails, nothing is committed and closing the connection rolls
                // the batch back.
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
                transaccion.Commit();
            }
            catch (Exception ex)
            {
                // A null devolucion table also ends up here, since its Rows are read before any
                // SQL is sent.
                ex.Source = "Error al guardar la devolución";
                throw ex;
            }
            finally
            {
                if (conexion != null) conexion.Close();
            }
        }

        /// <summary>
        /// Detaches a note from its invoice with two statements in one batch and no transaction.
        /// First the note's invoice code is set to null, then the invoice detail lines that
        /// reference the note are deleted. A null CodGuia is sent as SQL NULL; with the default
        /// ANSI_NULLS setting, cod_guia=NULL matches no rows, so nothing changes.
        /// </summary>
        internal void desAsociarFactura(Obj_GuiaDespacho g)
        {
            SqlConnection conexion = null;
            try
            {
                conexion = S_ConexionBD.getConexion();
                conexion.Open();
                string sql = " update guia_despacho set cod_factura=null where cod_guia=@codGuia delete from detalle_factura where cod_guia=@codGuia";
                SqlCommand cmd = new SqlCommand(sql, conexion);
                cmd.Parameters.AddWithValue("@codGuia", (object)g.CodGuia?.ToString() ?? DBNull.Value);
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                ex.Source = "No se puede desasociar la guía de despacho de la factura";
                throw ex;
            }
            finally
            {
                if (conexion != null) conexion.Close();
            }
        }

        #region DTE
        /// <summary>
        /// Same request as the invoice version, using the note code and document type.
        /// dbo.obtenerNumeroDTE is run through ConsultaBD.GetLista, and an empty result becomes an
        /// exception that the catch below gives a Spanish Source before rethrowing.
        /// </summary>
        internal List<string> getNumeroGuiaElectronica(Obj_GuiaDespacho gd, Obj_Empresa em)
        {
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = S_ConexionBD.getConexion();
                cmd.CommandText = "dbo.obtenerNumeroDTE";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@CODIGO", SqlDbType.Decimal).Value = gd.CodGuia;
                cmd.Parameters.Add("@TIPO_DT", SqlDbType.SmallInt).Value = gd.TipoDT;
                cmd.Parameters.Add("@EMPRESA", SqlDbType.VarChar).Value = em.NombreFantasia;
                List<string> numero = new List<string>();
                numero = ConsultaBD.GetLista(cmd, null);
                if (numero.Count == 0) throw new Exception("Error al obtener el número de la guía de despacho");
                return numero;
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener el número de la guía de despacho";
                throw ex;
            }
        }
        #endregion

        /// <summary>
        /// Transport fields of the 50 latest notes by Fecha Guía. The trailer plate column here is
        /// named Patente Acoplado, while the invoice version returns Patente Carro.
        /// </summary>
        internal DataTable GetDatosTransporte()
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = S_ConexionBD.getConexion();
            cmd.CommandText = "select top 50 [Chofer], [Rut Chofer], [Patente], [Patente Acoplado], [Rut Transportista] from getGuiaDespacho order by [Fecha Guía] desc";
            return ConsultaBD.GetTabla(cmd);
        }
    }
}
