/*
 * Reads and writes products and their prices. getPrecioProductos builds its select from SQL text
 * parts, but the search text always goes in as the @filtro parameter. getPrecioInventario turns a
 * comma-separated product list into numbered parameters for an IN clause through
 * agregarParametrosLista. setPrecioProducto saves a whole table of prices in one transaction, and
 * sincronizarProductos runs a synchronization procedure on its own connection. The remaining reads
 * return egress and cook-chill guide lines through ConsultaBD.GetTabla.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using Util;

namespace Ventas
{
    public class BD_Producto
    {
        #region Métodos

        #region Métodos Privados

        private static string agregarParametrosLista(SqlCommand cmd, string valores, string prefijo)
        {
            List<string> nombres = new List<string>();
            foreach (string v in (valores ?? "").Split(','))
            {
                string valor = v.Trim().Trim('\'').Trim();
                if (valor.Length == 0)
                    continue;
                string nombre = "@" + prefijo + nombres.Count;
                cmd.Parameters.Add(nombre, SqlDbType.VarChar).Value = valor;
                nombres.Add(nombre);
            }
            // With no items left, the text "null" is returned, so "in (null)" matches no rows
            // instead of leaving an empty, invalid IN list.
            return nombres.Count == 0 ? "null" : String.Join(", ", nombres);
        }

        #endregion

        #region Métodos Internos

        /// <summary>
        /// Product search over getProductos keyed on "Código Producto"; primeros200 is passed
        /// through to the helper.
        /// </summary>
        internal DataTable getProductos(string filtroValor, string columna, bool vigente, string filtroAdicional, bool primeros200)
        {
            try
            {
                string estado = "";
                if (vigente)
                    estado = "Vigente";

                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, estado, filtroAdicional, null, "getProductos", "Código Producto", primeros200, S_ConexionBD.getConexion());                
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener los productos";
                throw ex;
            }
        }

        /// <summary>
        /// Selects products with their price in list codLista from the table-valued function
        /// getPrecioProductos. The WHERE clause is built from an optional active filter, a LIKE
        /// filter on one column or on all columns, and filtroAdicional appended as given.
        /// </summary>
        internal DataTable getPrecioProductos(string filtroValor, string columna, bool vigente, string filtroAdicional, string codLista, bool primeros200)
        {
            try
            {

                String primero = "";
                if (primeros200)
                    primero = " top 200 ";

                // The search text is kept here because filtroValor is reused below to hold the SQL
                // fragment; a null value becomes "", so the LIKE '%%' matches every non-null
                // value.
                string valorBuscado = filtroValor ?? "";

                // "Cualquiera" tests @filtro against every column with OR. Any other name filters
                // only that column, with ] doubled so the name stays inside its brackets. Example:
                // "Precio" gives " and [Precio] like '%' + @filtro + '%'".
                if (columna.Equals("Cualquiera"))
                    filtroValor = " "+
                        "and ( "+

                        "[Código Producto] like '%' + @filtro + '%' or " +
                        "[Código Lista] like '%' + @filtro + '%' or " +
                        "[Lista Precio] like '%' + @filtro + '%' or " +
                        "Producto like '%' + @filtro + '%' or " +
                        "Descripción like '%' + @filtro + '%' or " +
                        "[Tipo Producto] like '%' + @filtro + '%' or " +
                        "Tamaño like '%' + @filtro + '%' or " +
                        "[Unidad Medida] like '%' + @filtro + '%' or " +
                        "Precio like '%' + @filtro + '%' or " +
                        "[Fecha Precio] like '%' + @filtro + '%' or " +
                        "[Medida Popular] like '%' + @filtro + '%' or " +
                        "[Peso Bruto] like '%' + @filtro + '%' or " +
                        "Merma like '%' + @filtro + '%' or " +
                        "Impuesto like '%' + @filtro + '%' or " +
                        "Vigente like '%' + @filtro + '%')";
                else
                    filtroValor = " and [" + (columna ?? "").Replace("]", "]]") + "] like '%' + @filtro + '%'";

                String vigenteSql = "";
                if (vigente)
                    vigenteSql = " and Vigente=1";

                if (filtroAdicional == null)
                    filtroAdicional = "";

                         // [Código Producto]=[Código Producto] starts the WHERE clause so that
                         // each fragment beginning with " and" can follow it; " top 200 " is
                         // inserted after select when primeros200 is true.
                         string sql=" select " + primero + 
                        " [Código Producto], " +
                        " [Código Lista], " +
                        " [Lista Precio], " +
                        " Producto, Descripción, " +
                        " [Tipo Producto], " +
                        " Tamaño, [Unidad Medida], " +
                        " Precio," +
                        " [Fecha Precio], " +
                        " [Medida Popular], " +
                        " [Peso Bruto], " +
                        " Merma, " +
                        " Impuesto, " +
                        " Vigente " +
                        " from getPrecioProductos(@codLista) where [Código Producto]=[Código Producto] " + vigenteSql
                        + filtroValor + filtroAdicional;

                SqlCommand cmd = new SqlCommand(sql, S_ConexionBD.getConexion());
                cmd.Parameters.Add("@filtro", SqlDbType.VarChar).Value = valorBuscado;
                cmd.Parameters.Add("@codLista", SqlDbType.VarChar).Value = codLista;

                return ConsultaBD.GetTabla(cmd);
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener los precios de los productos";
                throw ex;
            }
        }

        /// <summary>
        /// Runs dbo.sincroProducto once, with no transaction and no parameters.
        /// </summary>
        internal void sincronizarProductos()
        {
            SqlConnection cnn = null;
            try
            {
                #region Abrir Conexión
                cnn = S_ConexionBD.getConexion();
                cnn.Open();
                #endregion

                SqlCommand cmd = new SqlCommand("exec dbo.sincroProducto;", cnn);
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                ex.Source = "Error al sincronizar los productos.";
                throw ex;
            }
            finally
            {
                if (cnn != null)
                    cnn.Close();
            }
        }

        /// <summary>
        /// Saves each row of precios with one setPrecioProducto call inside a single transaction,
        /// so a failing row rolls back the rows before it; an empty table commits nothing.
        /// </summary>
        internal void setPrecioProducto(DataTable precios, Listados.Opciones opcion)
        {
            SqlConnection cnn = null;
            SqlTransaction t = null;
            try
            {
                cnn = S_ConexionBD.getConexion();
                cnn.Open();
                t = cnn.BeginTransaction();

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cnn;
                cmd.Transaction = t;

                #region llenarCMD
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "setPrecioProducto";

                // Parameters are declared once; each loop pass only replaces their values, and the
                // text values are converted to the declared types when the command runs.
                cmd.Parameters.Add("@COD_PRODUCTO", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_LISTA", SqlDbType.Decimal);
                cmd.Parameters.Add("@DESCRIPCION", SqlDbType.VarChar);
                cmd.Parameters.Add("@PRECIO", SqlDbType.Decimal);
                cmd.Parameters.Add("@FECHA_PRECIO", SqlDbType.VarChar);

                cmd.Parameters.Add("@opcion", SqlDbType.VarChar);
                #endregion

                foreach (DataRow r in precios.Rows)
                {
                    Obj_Producto p = new Obj_Producto();
                    Obj_ListaPrecio lp = new Obj_ListaPrecio();

                    p.CodProducto = r["DGVCodProducto"].ToString();
                    lp.CodLista = r["DGVCodLista"].ToString();
                    p.Descripcion = r["DGVDescripcion"].ToString();
                    // The new price is taken from the DGVPrecioNuevo column.
                    p.Precio = r["DGVPrecioNuevo"].ToString();
                    p.FechaPrecio = r["DGVFecha"].ToString();

                    cmd.Parameters["@COD_PRODUCTO"].Value = p.CodProducto;
                    cmd.Parameters["@COD_LISTA"].Value = lp.CodLista;
                    cmd.Parameters["@DESCRIPCION"].Value = p.Descripcion;
                    cmd.Parameters["@PRECIO"].Value = p.Precio;
                    cmd.Parameters["@FECHA_PRECIO"].Value = p.FechaPrecio;

                    cmd.Parameters["@opcion"].Value = opcion.ToString();

                    cmd.ExecuteNonQuery();
                }

                t.Commit();
            }
            catch(SqlException ex)
            {
                try
                {
                    t.Rollback();
                }
                catch
                { }
                Console.WriteLine(ex.Message);
                // 2627 is SQL Server's duplicate-key error; other messages include the opcion name
                // so the user sees which operation failed.
                if (ex.Number == 2627)
                    ex.Source = "Precio ya existe!";
                else
                    ex.Source = "Error al " + opcion.ToString() + " el precio de los productos";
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
                ex.Source = "Error al "+opcion.ToString()+" el precio de los productos";
                throw ex;
            }
            finally
            {
                if (cnn != null)
                    cnn.Close();
            }
        }

        /// <summary>
        /// For each listed product in the warehouse codBodega, the price is the unit price of that
        /// product's latest inventory record in that warehouse. If there is none, it falls back to
        /// the unit price on the latest non-annulled purchase order delivered to the warehouse's
        /// COD_DIRECCION, ordered by FECHA_COMPRA. Both prices are converted to int, and the query
        /// reads the Compras database as usuario_consulta.
        /// </summary>
        internal DataTable getPrecioInventario(string codBodega, string productos)
        {
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = S_ConexionBD.getConexion();
                // The list parameters are added before the SQL is built, because the IN clause
                // needs the parameter names this call returns.
                string listaProductos = agregarParametrosLista(cmd, productos, "producto");
                string sql="execute as user = 'usuario_consulta' select  p.COD_PRODUCTO as [Código Producto], p.Producto as Producto, "+
                    "isnull((select top 1 CONVERT(int,precio_unitario) from Compras.dbo.INVENTARIO where COD_BODEGA=b.cod_bodega "+
                    "and COD_PRODUCTO=p.cod_producto order by FECHA_INVENTARIO desc),(select top 1 convert(int,det.PRECIO_UNITARIO) from "+
                    "Compras.dbo.DETALLE_PEDIDO det, Compras.dbo.ORDEN_COMPRA ord "+
                    "where det.COD_ORDEN=ord.COD_ORDEN and ord.ANULADA=0 and ord.COD_DIRECCION="+
                    "(select COD_DIRECCION from Compras.dbo.BODEGA where COD_BODEGA=b.COD_BODEGA) "+
                    "and det.COD_PRODUCTO=p.COD_PRODUCTO order by ord.FECHA_COMPRA desc)) as 'Precio' " +
                    "from Compras.dbo.producto p, Compras.dbo.BODEGA b where b.COD_BODEGA=@codBodega and COD_PRODUCTO in (" + listaProductos + ") revert";
                cmd.CommandText = sql;
                cmd.Parameters.Add("@codBodega", SqlDbType.VarChar).Value = codBodega;
                return ConsultaBD.GetTabla(cmd);
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener el precio del producto inventariado";
                throw ex;
            }
        }

        /// <summary>
        /// Returns the product lines of one egress from dbo.getProductosEgreso, with the code
        /// compared as VarChar.
        /// </summary>
        internal DataTable getDetalleEgreso(string codEgreso)
        {
            try
            {
                string sql = 
                        " select [Código Producto], " +
                        " Producto, " +
                        " Descripción, " +
                        " Tamaño, " +
                        " [Unidad Medida], " +
                        " [Tipo Producto], " +
                        " Cantidad, " +
                        " [Precio Unitario], " +
                        " [Precio Total], " +
                        " Impuesto, " +
                        " [Valor Impuesto], " +
                        " [Precio Lista], " +
                        " [Peso Bruto], " +
                        " [Código Egreso] " +
                        " from dbo.getProductosEgreso where [Código Egreso]=@codEgreso";
                SqlCommand cmd = new SqlCommand(sql,S_ConexionBD.getConexion());
                cmd.Parameters.Add("@codEgreso", SqlDbType.VarChar).Value = codEgreso;
                return ConsultaBD.GetTabla(cmd);
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener los productos del egreso";
                throw ex;
            }
        }

        /// <summary>
        /// Returns the cook-chill product lines of one guide, matched on guide number and document
        /// type. Both values are sent as text and the query runs as usuario_consulta.
        /// </summary>
        internal DataTable getDetalleCookChill(Obj_GuiaDespacho guia)
        {
            try
            {
                SqlCommand cmd = new SqlCommand( 
                    " execute as user='usuario_consulta' select * "+
                    " from dbo.getProductosCookChill where [Número Guía]=@numeroGuia" +
                    " and [Tipo Documento]=@tipoDT revert",S_ConexionBD.getConexion());
                cmd.Parameters.Add("@numeroGuia", SqlDbType.VarChar).Value = guia.NumeroGuia.ToString();
                cmd.Parameters.Add("@tipoDT", SqlDbType.VarChar).Value = guia.TipoDT.ToString();
                return ConsultaBD.GetTabla(cmd);
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener los productos de una guia cookchill";
                throw ex;
            }
        }

        #endregion

        #endregion
    }
}
