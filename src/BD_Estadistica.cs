/*
 * Data access for sales statistics and for the purchase, sales and dispatch-guide books, using SQL
 * Server through ADO.NET. The read methods send a view or function name and a default column to
 * ConsultaBD.BuscarCualquierColumna, or build their own parameterized SELECT and run it with
 * ConsultaBD.GetTabla. The write methods all follow one pattern: open a connection from
 * S_ConexionBD.getConexion, start a transaction, call stored procedures on one reused SqlCommand,
 * commit, and close the connection in finally. The class holds no fields, so each call is
 * independent and gets its own connection. The purchase-side calls use objects in the Compras
 * database and pass an EXECUTE AS USER statement; the sales-side calls do not.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util;

namespace Ventas
{
    /// <summary>
    /// Stateless gateway with no fields, so callers can create and use instances freely.
    /// </summary>
    public class BD_Estadistica
    {
        /// <summary>
        /// Lists purchase tax documents from getDocumentosTributariosCompras, with "Código
        /// Documento" as the default column and the caller choosing the order; the extra string
        /// argument carries the EXECUTE AS USER statement to ConsultaBD.
        /// </summary>
        internal DataTable getDocumentosTributariosCompras(string filtroValor, string columna, string filtroAdicional, string orderBy)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getDocumentosTributariosCompras", "Código Documento", false, "execute as user='usuario_compras'", S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Saves a purchase book as a header plus one detail row per list element, in one
        /// transaction; header fields come only from l[0], so an empty list throws before anything
        /// runs and is rethrown below.
        /// </summary>
        internal void setLibroCompras(List<Obj_Libro> l, Obj_EnvioDTE eDTE, string opcion)
        {
            SqlConnection cn = null; // para conectar a la BD
            SqlTransaction sqlTran = null; // para atomizar la transaccion
            try
            {
                cn = S_ConexionBD.getConexion();
                cn.Open();
                // The header procedure and every detail insert share this transaction, so a
                // failure on any row leaves none of them committed.
                sqlTran = cn.BeginTransaction();

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cn;
                cmd.Transaction = sqlTran;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "Compras.dbo.setLibroCompras";
                // Header values are read from the first element only; later elements supply only
                // per-document fields in the loop below.
                cmd.Parameters.Add("COD_LIBRO", SqlDbType.SmallInt).Value = l[0].CodLibro;//@COD_LIBRO
                cmd.Parameters.Add("COD_EMPRESA", SqlDbType.SmallInt).Value = l[0].CodEmpresa;//@COD_EMPRESA
                cmd.Parameters.Add("COD_ENVIODTE", SqlDbType.Decimal).Value = eDTE.CodEnvioDTE;//@COD_ENVIODTE
                cmd.Parameters.Add("PERIODO", SqlDbType.DateTime).Value = l[0].Periodo;//@PERIODO
                cmd.Parameters.Add("TIPO_LIBRO", SqlDbType.VarChar).Value = l[0].TipoLibro;//@TIPO_LIBRO
                cmd.Parameters.Add("TIPO_ENVIO", SqlDbType.VarChar).Value = l[0].TipoEnvio;//@TIPO_ENVIO
                cmd.Parameters.Add("opcion", SqlDbType.VarChar).Value = opcion;//@opcion
                // Starts as DBNull so that, if setLibroCompras returns no rows, the detail rows
                // are sent with a database NULL book code instead of a stale value.
                object cod_libro = DBNull.Value;
                // The procedure's result set is read for the book code; if it returns several
                // rows, the first column of the last row wins, as text.
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    cod_libro = dr[0].ToString();
                }
                // The reader must be closed before the same connection runs another command.
                dr.Close();

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "Compras.dbo.setDetalleLibroCompras";
                // The header parameters are removed and the detail parameters are declared once
                // without values, so the loop only assigns values and executes.
                cmd.Parameters.Clear();
                cmd.Parameters.Add("COD_LIBRO", SqlDbType.Decimal);//"@COD_LIBRO"
                cmd.Parameters.Add("TIPO_DOCUMENTO", SqlDbType.SmallInt);//"@TIPO_DOCUMENTO"
                cmd.Parameters.Add("NUMERO_DOCUMENTO", SqlDbType.Decimal);//"@NUMERO_DOCUMENTO"
                cmd.Parameters.Add("FECHA_DOCUMENTO", SqlDbType.DateTime);//"@FECHA_DOCUMENTO"
                cmd.Parameters.Add("RUT_EMISOR", SqlDbType.VarChar);//"@RUT_EMISOR"
                cmd.Parameters.Add("RAZON_SOCIAL_EMISOR", SqlDbType.VarChar);//"@RAZON_SOCIAL_EMISOR"
                cmd.Parameters.Add("ANULADO", SqlDbType.VarChar);//"@ANULADO"
                cmd.Parameters.Add("TASA_IMPUESTO", SqlDbType.Decimal);//"@TASA_IMPUESTO"
                cmd.Parameters.Add("MONTO_EXENTO", SqlDbType.BigInt);//"@MONTO_EXENTO"
                cmd.Parameters.Add("MONTO_NETO", SqlDbType.BigInt);//"@MONTO_NETO"
                cmd.Parameters.Add("MONTO_IVA", SqlDbType.BigInt);//"@MONTO_IVA"
                cmd.Parameters.Add("MONTO_TOTAL", SqlDbType.BigInt);//"@MONTO_TOTAL"
                cmd.Parameters.Add("TIPO_IMPUESTO", SqlDbType.SmallInt);//"@TIPO_IMPUESTO"
                cmd.Parameters.Add("COD_IVA_NO_RECUPERABLE", SqlDbType.SmallInt);//"@COD_IVA_NO_RECUPERABLE"
                cmd.Parameters.Add("MONTO_IVA_NO_RECUPERABLE", SqlDbType.BigInt);//"@MONTO_IVA_NO_RECUPERABLE"
                cmd.Parameters.Add("IVA_USO_COMUN", SqlDbType.BigInt);//"@IVA_USO_COMUN"
                cmd.Parameters.Add("COD_OTRO_IMP_CON_CREDITO", SqlDbType.BigInt);//"@COD_OTRO_IMP_CON_CREDITO"
                cmd.Parameters.Add("TASA_OTRO_IMP_CON_CREDITO", SqlDbType.Decimal);//"@TASA_OTRO_IMP_CON_CREDITO"
                cmd.Parameters.Add("MONTO_OTRO_IMP_CON_CREDITO", SqlDbType.BigInt);//"@MONTO_OTRO_IMP_CON_CREDITO"
                cmd.Parameters.Add("MONTO_OTRO_IMP_SIN_CREDITO", SqlDbType.BigInt);//"@MONTO_OTRO_IMP_SIN_CREDITO"
                cmd.Parameters.Add("MONTO_ACTIVO_FIJO", SqlDbType.BigInt);//"@MONTO_ACTIVO_FIJO"
                cmd.Parameters.Add("MONTO_IVA_ACTIVO_FIJO", SqlDbType.BigInt);//"@MONTO_IVA_ACTIVO_FIJO"
                cmd.Parameters.Add("IVA_NO_RETENIDO", SqlDbType.BigInt);//"@IVA_NO_RETENIDO"
                // Only "Guardar" writes detail rows; any other option just runs the header
                // procedure with that option and commits.
                if (opcion == "Guardar")
                {
                    foreach (Obj_Libro oLib in l)
                    {
                        // Each row is tied to the code returned by the header call, not to
                        // l[0].CodLibro.
                        cmd.Parameters["COD_LIBRO"].Value = cod_libro;//"@COD_LIBRO"
                        cmd.Parameters["TIPO_DOCUMENTO"].Value = oLib.TipoDocumento;//"@TIPO_DOCUMENTO"
                        cmd.Parameters["NUMERO_DOCUMENTO"].Value = oLib.NumeroDocumento;//"@NUMERO_DOCUMENTO"
                        cmd.Parameters["FECHA_DOCUMENTO"].Value = oLib.FechaDocumento;//"@FECHA_DOCUMENTO"
                        cmd.Parameters["RUT_EMISOR"].Value = oLib.RutEmisor;//"@RUT_EMISOR"
                        cmd.Parameters["RAZON_SOCIAL_EMISOR"].Value = oLib.RazonSocialEmisor;//"@RAZON_SOCIAL_EMISOR"
                        cmd.Parameters["ANULADO"].Value = oLib.FolioAnulado;//"@ANULADO"
                        cmd.Parameters["TASA_IMPUESTO"].Value = oLib.TasaImpuesto;//"@TASA_IMPUESTO"
                        cmd.Parameters["MONTO_EXENTO"].Value = oLib.MontoExento;//"@MONTO_EXENTO"
                        cmd.Parameters["MONTO_NETO"].Value = oLib.MontoNeto;//"@MONTO_NETO"
                        cmd.Parameters["MONTO_IVA"].Value = oLib.MontoIVA;//"@MONTO_IVA"
                        cmd.Parameters["MONTO_TOTAL"].Value = oLib.MontoTotal;//"@MONTO_TOTAL"
                        cmd.Parameters["TIPO_IMPUESTO"].Value = oLib.TipoImpuesto;//"@TIPO_IMPUESTO"
                        cmd.Parameters["COD_IVA_NO_RECUPERABLE"].Value = oLib.CodIVANoRecuperable;//"@COD_IVA_NO_RECUPERABLE"
                        cmd.Parameters["MONTO_IVA_NO_RECUPERABLE"].Value = oLib.MontoIVANoRecuperable;//"@MONTO_IVA_NO_RECUPERABLE"
                        cmd.Parameters["IVA_USO_COMUN"].Value = oLib.IVAUsoComun;//"@IVA_USO_COMUN"
                        cmd.Parameters["COD_OTRO_IMP_CON_CREDITO"].Value = oLib.CodOtroImpuestoConCredito;//"@COD_OTRO_IMP_CON_CREDITO"
                        cmd.Parameters["TASA_OTRO_IMP_CON_CREDITO"].Value = oLib.TasaOtroImpuestoConCredito;//"@TASA_OTRO_IMP_CON_CREDITO"
                        cmd.Parameters["MONTO_OTRO_IMP_CON_CREDITO"].Value = oLib.MontoOtroImpuestoConCredito;//"@MONTO_OTRO_IMP_CON_CREDITO"
                        cmd.Parameters["MONTO_OTRO_IMP_SIN_CREDITO"].Value = oLib.MontoOtroImpuestoSinCredito;//"@MONTO_OTRO_IMP_SIN_CREDITO"
                        cmd.Parameters["MONTO_ACTIVO_FIJO"].Value = oLib.MontoActivoFijo;//"@MONTO_ACTIVO_FIJO"
                        cmd.Parameters["MONTO_IVA_ACTIVO_FIJO"].Value = oLib.MontoIVAActivoFijo;//"@MONTO_IVA_ACTIVO_FIJO"
                        cmd.Parameters["IVA_NO_RETENIDO"].Value = oLib.IVANoRetenido;//"@IVA_NO_RETENIDO"
                        // Runs once per list element, so a list of 3 documents makes 3 calls to
                        // setDetalleLibroCompras within the open transaction.
                        cmd.ExecuteNonQuery();
                    }
                }
                // Reached only if the header and every detail call succeeded; an exception skips
                // it, and the finally block closes the connection without a commit.
                sqlTran.Commit();
            }
            catch (SqlException ex1)
            {
                Console.WriteLine(ex1.Message);
                // Source is replaced with a readable message and the same exception is rethrown,
                // so callers can show Source while still catching SqlException.
                ex1.Source = "Error al guardar el libro de compras";
                throw ex1;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                ex.Source = "Error al guardar el libro de compras";
                throw ex;
            }
            finally
            {
                // cn stays null if getConexion throws, so the guard avoids a second exception
                // here.
                if (cn != null) cn.Close();
            }
        }

        /// <summary>
        /// Writes only the sales book header through dbo.setLibroVentas for a single book, with no
        /// detail rows and no value read back.
        /// </summary>
        internal void setLibroVentas(Obj_Libro l, Obj_EnvioDTE eDTE, string opcion)
        {
            SqlConnection cn = null; // para conectar a la BD
            SqlTransaction sqlTran = null; // para atomizar la transaccion
            try
            {
                cn = S_ConexionBD.getConexion();
                cn.Open();
                sqlTran = cn.BeginTransaction();

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cn;
                cmd.Transaction = sqlTran;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.setLibroVentas";
                cmd.Parameters.Add("COD_LIBRO", SqlDbType.SmallInt).Value = l.CodLibro;//@COD_LIBRO
                cmd.Parameters.Add("COD_EMPRESA", SqlDbType.SmallInt).Value = l.CodEmpresa;//@COD_EMPRESA
                cmd.Parameters.Add("COD_ENVIODTE", SqlDbType.Decimal).Value = eDTE.CodEnvioDTE;//@COD_ENVIODTE
                cmd.Parameters.Add("PERIODO", SqlDbType.DateTime).Value = l.Periodo;//@PERIODO
                cmd.Parameters.Add("TIPO_LIBRO", SqlDbType.VarChar).Value = l.TipoLibro;//@TIPO_LIBRO
                cmd.Parameters.Add("TIPO_ENVIO", SqlDbType.VarChar).Value = l.TipoEnvio;//@TIPO_ENVIO
                cmd.Parameters.Add("opcion", SqlDbType.VarChar).Value = opcion;//@opcion
                // No result is read back, so any code the procedure assigns does not reach l.
                cmd.ExecuteNonQuery();
                sqlTran.Commit();
            }
            catch (SqlException ex1)
            {
                Console.WriteLine(ex1.Message);
                ex1.Source = "Error al guardar el libro de ventas.";
                throw ex1;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                ex.Source = "Error al guardar el libro de ventas";
                throw ex;
            }
            finally
            {
                if (cn != null) cn.Close();
            }
        }

        /// <summary>
        /// Sold products per dispatch guide, newest guide first, with "[Código Producto]" as the
        /// default column; primeros200 is forwarded to ConsultaBD to cap the rows.
        /// </summary>
        internal DataTable getProductosVendidos(string filtroValor, string columna, string filtroAdicional, bool primeros200)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, "order by [Fecha Guía] desc", "getProductosVendidos", "[Código Producto]", primeros200, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Same as getProductosVendidos but over the invoice view, newest invoice first.
        /// </summary>
        internal DataTable getProductosVendidosFactura(string filtroValor, string columna, string filtroAdicional, bool primeros200)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, "order by [Fecha Factura] desc", "getProductosVendidosFactura", "[Código Producto]", primeros200, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Adds up sold products from dbo.getProductosVendidos into one row per company, product,
        /// description, size, unit and client; it sums quantities and computes the total sale as
        /// price times quantity, rounded to 2 decimals.
        /// </summary>
        internal DataTable getProductosVendidosTotalizados(string filtroValor, string columna, string filtroAdicional, bool primeros200)
        {
            try
            {
                // The TOP clause is added only when primeros200 is true; otherwise every grouped
                // row is returned.
                string top = "";
                if (primeros200)
                    top = " top 200 ";
                // A null filtroAdicional becomes empty so the concatenation below adds nothing.
                if (filtroAdicional == null)
                    filtroAdicional = "";
                // The search text is saved before filtroValor is reused to hold the SQL fragment;
                // the value always goes in through @filtro.
                string valorFiltro = filtroValor ?? "";
                // "Cualquiera" matches @filtro as a substring against any of the listed columns;
                // any other value is used as one column name, with "]" doubled so the name stays
                // inside the brackets.
                if (columna.Equals("Cualquiera"))
                    filtroValor = " and ([Código Empresa] like '%' + @filtro + '%' or [Empresa Emisora] like '%' + @filtro + '%' or [Rut Empresa Emisora] like '%' + @filtro + '%' or [Código Producto] like '%' + @filtro + '%' or [Producto] like '%' + @filtro + '%' or [Descripción] like '%' + @filtro + '%' or [Tamaño] like '%' + @filtro + '%' or [Unidad Medida] like '%' + @filtro + '%' or [Cantidad Producto] like '%' + @filtro + '%' or [Precio Unitario] like '%' + @filtro + '%' or [Precio Lista] like '%' + @filtro + '%' or [Código Guía] like '%' + @filtro + '%' or [Número Guía] like '%' + @filtro + '%' or [Fecha Guía] like '%' + @filtro + '%' or [Cliente] like '%' + @filtro + '%' or [Rut Cliente] like '%' + @filtro + '%' ) ";
                else
                    filtroValor = " and [" + columna.Replace("]", "]]") + "] like '%' + @filtro + '%'";

                // The always-true first condition lets the filter fragments begin with " and";
                // filtroAdicional is placed right before "group by", so it must supply its own
                // leading and trailing spaces.
                SqlCommand c = new SqlCommand("select  " + top + "[Código Empresa], [Empresa Emisora], [Rut Empresa Emisora], [Código Producto], max([Producto]) as [Producto], [Descripción], [Tamaño], [Unidad Medida], sum([Cantidad Producto]) as [Cantidad Producto], convert(decimal(18,2),sum([Precio Unitario]*[Cantidad Producto])) as [Total Venta], [Cliente], [Rut Cliente]  from dbo.getProductosVendidos  where [Código Producto]=[Código Producto] " + filtroValor + filtroAdicional + "group by [Código Empresa], [Empresa Emisora], [Rut Empresa Emisora], [Código Producto], [Descripción],[Tamaño] ,[Unidad Medida], Cliente, [Rut Cliente]", S_ConexionBD.getConexion());
                // An empty search value gives the pattern '%%', which matches any non-null value
                // in the searched columns.
                c.Parameters.AddWithValue("@filtro", valorFiltro);
                return ConsultaBD.GetTabla(c);
            }
            catch (Exception ex) {
                ex.Source = "Error al obtener el totalizado de productos vendidos (getProductosVendidos)";
                throw ex;
            }
        }


        /// <summary>
        /// Returns net sales of current invoices (VIGENTE = 1) summed by month, labelled "YYYY-MM",
        /// optionally limited to one client by trade name and to a date range.
        /// </summary>
        internal DataTable getVentasMensuales(string cliente, string fecha_desde, string fecha_hasta)
        {
            try
            {
                // The original values are kept for the parameters, because the three variables are
                // reused below to hold SQL fragments.
                string valorCliente = cliente ?? "";
                string valorDesde = fecha_desde ?? "";
                string valorHasta = fecha_hasta ?? "";
                // "Cualquiera" means no client filter; any other value must equal
                // c.nombre_fantasia exactly.
                if (!cliente.Equals("Cualquiera"))
                    cliente = " and c.nombre_fantasia=@cliente";
                else
                    cliente = "";
                // The date range is applied only when both bounds are neither "Cualquiera" nor "
                // -  -"; if either one fails the check, no date filter is applied at all.
                if (!fecha_desde.Equals("Cualquiera") && !fecha_hasta.Equals("Cualquiera")
                    && !fecha_desde.Equals("  -  -") && !fecha_hasta.Equals("  -  -"))
                    fecha_desde = " and f.fecha between @fecha_desde and @fecha_hasta";
                else
                    fecha_desde = "";

                // The month is padded with right('00'+m, 2), so month 3 gives '003' and then '03',
                // and month 11 gives '0011' and then '11'; the text "YYYY-MM" then sorts in
                // calendar order for grouping and ordering.
                string sql = "select sum(f.NETO) as [Ventas Netas], CONVERT(varchar,datepart(YEAR,f.FECHA)) + '-' + right('00'+CONVERT(varchar,datepart(MONTH,f.FECHA)),2) as Fecha from FACTURA f, CLIENTE c where f.COD_CLIENTE=c.COD_CLIENTE and f.VIGENTE =1 " + cliente + fecha_desde + " group by CONVERT(varchar,datepart(YEAR,f.FECHA)) + '-' + right('00'+CONVERT(varchar,datepart(MONTH,f.FECHA)),2) order by CONVERT(varchar,datepart(YEAR,f.FECHA)) + '-' + right('00'+CONVERT(varchar,datepart(MONTH,f.FECHA)),2)";
                SqlCommand c = new SqlCommand(sql, S_ConexionBD.getConexion());
                // All three parameters are added whether or not the SQL text uses them, and the
                // dates are sent as text for the server to convert.
                c.Parameters.AddWithValue("@cliente", valorCliente);
                c.Parameters.AddWithValue("@fecha_desde", valorDesde);
                c.Parameters.AddWithValue("@fecha_hasta", valorHasta);
                return ConsultaBD.GetTabla(c);
            }
            catch (Exception ex) {
                ex.Source = "Error al obtener las ventas mensuales (getVentasMensuales)";
                throw ex;
            }
        }

        /// <summary>
        /// Sales book summaries per period from getLibroVentasResumenPeriodo, with "Código Libro"
        /// as the default column; on error, the exception is rethrown with a descriptive Source.
        /// </summary>
        internal DataTable getLibroVentasResumenPeriodo(string columna, string filtroValor, string filtroAdicional, string orderBy)
        {
            try
            {
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, "", filtroAdicional, orderBy, "getLibroVentasResumenPeriodo", "Código Libro", false, S_ConexionBD.getConexion());
            }
            catch (Exception ex) {
                ex.Source = "Error al obtener el libro de ventas resumen periodo (getLibroVentasResumenPeriodo)";
                throw ex;
            }
        }

        /// <summary>
        /// Per-document sales book lines from getLibroVentasDetalle, with "Tipo Documento" as the
        /// default column.
        /// </summary>
        internal DataTable getLibroVentasDetalleDocumento(string columna, string filtroValor, string filtroAdicional, string orderBy)
        {
            try
            {
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, "", filtroAdicional, orderBy, "getLibroVentasDetalle", "Tipo Documento", false, S_ConexionBD.getConexion());
            }
            catch (Exception ex) {
                ex.Source = "Error al obtener el detalle del libro de ventas (getLibroVentasDetalle)";
                throw ex;
            }
        }

        /// <summary>
        /// Purchase book summaries from the Compras database under the EXECUTE AS USER statement,
        /// with "Código Libro" as the default column.
        /// </summary>
        internal DataTable getLibroComprasResumenPeriodo(string columna, string filtroValor, string filtroAdicional, string orderBy)
        {
            try
            {
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, "", filtroAdicional, orderBy,"Compras.dbo.getLibroComprasResumenPeriodo", "Código Libro", false, "execute as user='usuario_compras'",S_ConexionBD.getConexion());
            }
            catch (Exception ex) {
                ex.Source = "Error al obtener el resumen del libro de compras (getLibroComprasResumenPeriodo)";
                throw ex;
            }
        }

        /// <summary>
        /// Per-document purchase book lines from Compras.dbo.getLibroCompras, with "Tipo Documento"
        /// as the default column.
        /// </summary>
        internal DataTable getLibroComprasDetalleDocumento(string columna, string filtroValor, string filtroAdicional, string orderBy)
        {
            try
            {
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, "", filtroAdicional, orderBy, "Compras.dbo.getLibroCompras", "Tipo Documento", false, "execute as user='usuario_compras'", S_ConexionBD.getConexion());
            }
            catch (Exception ex) {
                ex.Source = "Error al obtener el detalle del libro de compras (getLibroCompras)";
                throw ex;
            }
        }

        /// <summary>
        /// Dispatch-guide details from getLibroGuiasPreDetalle, with "[Número Documento]" as the
        /// default column; errors propagate unchanged.
        /// </summary>
        internal DataTable getLibroGuiasPreDetalle(string columna, string filtroValor, string filtroAdicional, string orderBy)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getLibroGuiasPreDetalle", "[Número Documento]", false, S_ConexionBD.getConexion());
        }


        /// <summary>
        /// Guide-book summaries per period, with "Código Libro" as the default column.
        /// </summary>
        internal DataTable getLibroGuiasResumenPeriodo(string columna, string filtroValor, string filtroAdicional, string orderBy)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getLibroGuiasResumenPeriodo", "Código Libro", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Guide-book detail rows, with "Código Libro" as the default column.
        /// </summary>
        internal DataTable getLibroGuiasDetalle(string columna, string filtroValor, string filtroAdicional, string orderBy)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getLibroGuiasDetalle", "Código Libro", false, S_ConexionBD.getConexion());
        }



        /// <summary>
        /// Creates or updates a dispatch-guide book through dbo.setLibroGuias in a transaction and
        /// returns the book code the procedure reports, which it also writes back into
        /// oLib.CodLibro.
        /// </summary>
        internal string setLibroGuias(Obj_Libro oLib, Obj_EnvioDTE oEnv, string opcion)
        {
            SqlConnection cn = null; // para conectar a la BD
            SqlTransaction sqlTran = null; // para atomizar la transaccion
            try
            {
                cn = S_ConexionBD.getConexion();
                cn.Open();
                sqlTran = cn.BeginTransaction();

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cn;
                cmd.Transaction = sqlTran;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.setLibroGuias";
                // Unlike the other writers, these names include the "@" prefix and carry the guide
                // fields: receiver, guide type, date range and notification number.
                cmd.Parameters.Add("@COD_LIBRO", SqlDbType.Decimal).Value = oLib.CodLibro;//@COD_LIBRO
                cmd.Parameters.Add("@COD_EMPRESA", SqlDbType.SmallInt).Value = oLib.CodEmpresa;//@COD_EMPRESA
                cmd.Parameters.Add("@COD_ENVIODTE", SqlDbType.VarChar).Value = oEnv.CodEnvioDTE;//@COD_ENVIODTE
                cmd.Parameters.Add("@PERIODO", SqlDbType.VarChar).Value = oLib.Periodo;//@PERIODO
                cmd.Parameters.Add("@TIPO_LIBRO", SqlDbType.VarChar).Value = oLib.TipoLibro;//@TIPO_LIBRO
                cmd.Parameters.Add("@TIPO_ENVIO", SqlDbType.VarChar).Value = oLib.TipoEnvio;//@TIPO_ENVIO
                cmd.Parameters.Add("@RUT_RECEPTOR", SqlDbType.VarChar).Value = oLib.RutReceptor;//@RUT_RECEPTOR
                cmd.Parameters.Add("@TIPO_GUIA", SqlDbType.SmallInt).Value = oLib.TipoGuia;//@TIPO_GUIA
                cmd.Parameters.Add("@FECHA_DESDE", SqlDbType.DateTime).Value = oLib.FechaDesde;//@FECHA_DESDE
                cmd.Parameters.Add("@FECHA_HASTA", SqlDbType.DateTime).Value = oLib.FechaHasta;//@FECHA_HASTA
                cmd.Parameters.Add("@NUMERO_NOTIFICACION", SqlDbType.SmallInt).Value = oLib.FolioNotificacion;//@NUMERO_NOTIFICACION
                cmd.Parameters.Add("@opcion", SqlDbType.VarChar).Value = opcion;//@opcion
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read()) { oLib.CodLibro = dr[0].ToString(); };
                dr.Close();
                sqlTran.Commit();
            }
            catch (SqlException ex1)
            {
                Console.WriteLine(ex1.Message);
                // 2627 is SQL Server's unique-key violation, shown here as "book already exists";
                // the original error is kept as InnerException.
                if (ex1.Number == 2627) { throw new Exception("El libro de guias ya existe!", ex1); }
                // 50000 is the number SQL Server gives to RAISERROR messages without their own
                // number, so the procedure's own text is passed on to the user.
                if (ex1.Number == 50000) { throw new Exception(ex1.Message, ex1); }
                throw new Exception("Error al guardar el libro de guias", ex1);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // Non-SQL failures are also wrapped in a generic message, so callers of this
                // method always receive a plain Exception.
                throw new Exception("Error al guardar el libro de guias", ex);
            }
            finally
            {
                if (cn != null) cn.Close();
            }
            // Reached only after a commit, because every catch branch throws.
            return oLib.CodLibro.ToString();
        }

    }
}
