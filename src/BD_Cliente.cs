/*
 * Data access for customers, their consumption points, electronic taxpayers and customer product
 * codes, all through the shared connection from S_ConexionBD. Read methods return a DataTable.
 * They either build a SELECT over a view and append filter fragments as text, or pass the search
 * to a stored procedure or to ConsultaBD.BuscarCualquierColumna. Write methods open the
 * connection, start a transaction, run one stored procedure with the opcion name as a parameter,
 * and commit. On failure most methods put a description in Exception.Source and rethrow, while
 * setPuntoConsumo wraps the error in a new exception with a user-facing message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util;

namespace Ventas
{
    public class BD_Cliente
    {
        /// <summary>
        /// Obtiene una tabla con la información de los clientes.
        /// </summary>
        internal DataTable getClientes(String filtroValor, String columna, Boolean vigente, String filtroAdicional, String orderBy)
        {
            // filtroAdicional and orderBy are pasted into the SQL text as written, so each must be
            // empty or begin with its own space and keyword (" and ...", " order by ..."). columna
            // must not be null, since Equals is called on it.
            try
            {
                SqlCommand cm = new SqlCommand();
                cm.Connection = S_ConexionBD.getConexion();
                String pVigente = "";
                if (vigente)
                {
                    pVigente = " and Vigente=1";
                }

                if (filtroAdicional == null)
                {
                    filtroAdicional = "";
                }

                //Con el siguiente if verifica si en columna seleccioné cualquiera. Por lo que la consulta sería de todas las tablas.
                if (columna.Equals("Cualquiera"))
                {
                    // For "Cualquiera" the whole search goes to the BuscarCualquierColumna
                    // procedure. It receives the view name getClientes, the term, and the active
                    // and extra filters as text, with @top200 passed as false.
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "BuscarCualquierColumna";
                    cm.Parameters.Add("@buscarTermino", SqlDbType.VarChar).Value = filtroValor;
                    cm.Parameters.Add("@tabla", SqlDbType.VarChar).Value = "getClientes";
                    cm.Parameters.Add("@vigente", SqlDbType.VarChar).Value = pVigente;
                    cm.Parameters.Add("@filtrosAdicionales", SqlDbType.VarChar).Value = filtroAdicional;
                    cm.Parameters.Add("@top200", SqlDbType.Bit).Value = false;
                    cm.Parameters.Add("@orderBy", SqlDbType.VarChar).Value = orderBy;
                }
                else
                {
                    // For a single column the term is wrapped in % wildcards, so "123" matches any
                    // value containing 123. A null term gives "%%", which matches every non-null
                    // value.
                    cm.Parameters.Add("@filtroValor", SqlDbType.VarChar).Value = "%" + filtroValor + "%";
                    // Any ] in the column name is doubled so the name stays inside its brackets;
                    // for example "a]b" becomes [a]]b].
                    filtroValor = " and [" + columna.Replace("]", "]]") + "] like @filtroValor";
                    // [Código Cliente]=[Código Cliente] holds for every row with a non-null code,
                    // so each following fragment can begin with " and". Example: columna "Rut"
                    // with vigente true gives "... and [Rut] like @filtroValor and Vigente=1".
                    cm.CommandText = "select * from getClientes where [Código Cliente]=[Código Cliente] " + filtroValor + pVigente + filtroAdicional + orderBy;
                }
                return ConsultaBD.GetTabla(cm);
            }
            catch (Exception e)
            {
                // Source is replaced with the name of the failing operation before the same
                // exception is rethrown.
                e.Source = "Obtención de los clientes desde la base de datos (getClientes)";
                throw e;
            }
        }

        internal void setCliente(Obj_Cliente cl, Obj_ListaPrecio l, Ventas.Listados.Opciones opcion)
        {
            SqlConnection cn = null;
            SqlTransaction tr = null;
            try
            {
                // The call runs inside an explicit transaction. If ExecuteNonQuery throws, Commit
                // is skipped, and closing the connection in finally rolls back the pending
                // transaction.
                cn = S_ConexionBD.getConexion();
                cn.Open();
                tr = cn.BeginTransaction();

                SqlCommand cm = new SqlCommand();
                cm.Connection = cn;
                cm.Transaction = tr;
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "setCliente";
                cm.Parameters.Add("@COD_CLIENTE", SqlDbType.Decimal).Value = cl.CodCliente;
                cm.Parameters.Add("@RAZON_SOCIAL", SqlDbType.VarChar).Value = cl.RazonSocial;
                cm.Parameters.Add("@GIRO", SqlDbType.VarChar).Value = cl.Giro;
                cm.Parameters.Add("@NOMBRE_FANTASIA", SqlDbType.VarChar).Value = cl.NombreFantasia;
                cm.Parameters.Add("@RUT", SqlDbType.VarChar).Value = cl.Rut;
                cm.Parameters.Add("@DV", SqlDbType.VarChar).Value = cl.Dv;
                cm.Parameters.Add("@DIRECCION_FACTURACION", SqlDbType.VarChar).Value = cl.DireccionFacturacion;
                cm.Parameters.Add("@COMUNA_FACTURACION", SqlDbType.VarChar).Value = cl.ComunaFacturacion;
                cm.Parameters.Add("@CIUDAD_FACTURACION", SqlDbType.VarChar).Value = cl.CiudadFacturacion;
                cm.Parameters.Add("@TELEFONO", SqlDbType.VarChar).Value = cl.Telefono;
                cm.Parameters.Add("@EMAIL", SqlDbType.VarChar).Value = cl.Email;
                cm.Parameters.Add("@FACTOR_PRECIO", SqlDbType.Decimal).Value = cl.FactorPrecio;
                cm.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value = cl.Vigente;
                cm.Parameters.Add("@DESCRIPCION_LISTA", SqlDbType.VarChar).Value = l.Descripcion;
                cm.Parameters.Add("@opcion", SqlDbType.VarChar).Value = opcion.ToString();
                cm.ExecuteNonQuery();
                tr.Commit();
            }
            catch (SqlException eSql)
            {
                // SqlException is handled the same way as any other exception: the message goes to
                // the console, Source is replaced, and the same exception is rethrown.
                Console.WriteLine(eSql.Message);
                eSql.Source = "Guardar cliente en la base de datos (setCliente)";
                throw eSql;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                e.Source = "Guardar cliente en la base de datos (setCliente)";

                throw e;
            }
            finally
            {
                // cn stays null when getConexion throws, so this guard keeps a
                // NullReferenceException from replacing the original error.
                if (cn != null)
                {
                    cn.Close();
                }
            }
        }

        /// <summary>
        /// Only CodCliente of the passed object is used, and its ToString() text is written into
        /// the query. An unknown code yields an empty table.
        /// </summary>
        internal DataTable getDetalleCliente(Obj_Cliente codCliente)
        {

            try
            {
                SqlCommand cm = new SqlCommand();
                cm.Connection = S_ConexionBD.getConexion();
                cm.CommandText = " select " +
                    "[Código Cliente], " +
                    "[Código Lista], " +
                    "[Lista Precios], " +
                    "[Razón Social], " +
                    "Giro, " +
                    "[Nombre Fantasía], " +
                    "Rut, " +
                    "[Dirección Facturación], " +
                    "[Comuna Facturación], " +
                    "[Ciudad Facturación], " +
                    "Teléfono, " +
                    "Email, " +
                    "[Factor Precio], " +
                    "Vigente " +
                    "from getClientes where [Código Cliente]=" + codCliente.CodCliente.ToString();
                return ConsultaBD.GetTabla(cm);
            }
            catch (Exception e)
            {
                e.Source = "Obtención del detalle del cliente (getClientes)";
                throw e;
            }

        }
        /// <summary>
        /// Search over the getClienteSucursal view through ConsultaBD.BuscarCualquierColumna. The
        /// third argument is "Vigente" only when vigentes is true, no ordering is passed, and
        /// "Código Cliente" follows the view name.
        /// </summary>
        internal DataTable getClienteSucursal(String filtroValor, String columna, Boolean vigentes, String filtroAdicional)
        {
            try
            {
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, vigentes ? "Vigente" : "", filtroAdicional, "", "getClienteSucursal", "Código Cliente", false, S_ConexionBD.getConexion());
            }
            catch (Exception e)
            {
                e.Source = "Obtención de clientes y sucursales (getClienteSucursal)";
                throw e;
            }
        }

        internal DataTable getEmailFacturacionDTE(string rutCompleto)
        {
            try
            {
                SqlCommand cm = new SqlCommand();
                cm.Connection = S_ConexionBD.getConexion();
                // The SELECT runs as another database user against a view in the DatosComunes
                // database, and revert in the same batch switches back.
                cm.CommandText = "execute as user = 'usuario_app'" +
                    "select * from DatosComunes.dbo.getContribuyentesElectronicos where Rut like '%' + @rutCompleto " +
                    "revert";
                // The pattern '%' + value is a suffix match: "12345678-9" finds any Rut ending
                // with that text. Null becomes "", whose pattern '%' matches every row.
                cm.Parameters.Add("@rutCompleto", SqlDbType.VarChar).Value = rutCompleto ?? "";

                return ConsultaBD.GetTabla(cm);
            }
            catch (Exception e)
            {
                e.Source = "Obtención de contribuyentes electrónicos.";
                throw e;
            }
        }

        /// <summary>Registro de contribuyentes electrónicos del SII (200 primeros, por razón social); "Cualquiera" busca en RUT, nombre y email.</summary>
        internal DataTable getContribuyentesElectronicos(string filtroValor, string columna)
        {
            try
            {
                // This overload takes an extra EXECUTE AS text before the connection, the same
                // user switch written out in getEmailFacturacionDTE. It passes true where the
                // other searches pass false.
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, "", "", "[Razón Social]", "DatosComunes.dbo.getContribuyentesElectronicos", "Rut", true, "execute as user = 'usuario_app'", S_ConexionBD.getConexion());
            }
            catch (Exception e)
            {
                e.Source = "Obtención de contribuyentes electrónicos.";
                throw e;
            }
        }
        
        public DataTable getPuntosConsumo(string filtroValor, string columna, Boolean vigentes, string filtroAdicional, string orderBy)
        {
            // There is no catch block here, so errors propagate with their original Source.
            // pVigente is "Vigente" or empty, the same convention as getClienteSucursal.
            string pVigente = string.Empty;
            if (vigentes)
                pVigente = "Vigente";
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, pVigente, filtroAdicional, orderBy, "getPuntoConsumo", "Código Punto", false, S_ConexionBD.getConexion());
        }
        internal void setPuntoConsumo(Obj_PuntoConsumo p, Obj_Cliente c, Ventas.Listados.Opciones opcion)
        {
            SqlConnection cn = null;
            SqlTransaction tr = null;
            try
            {
                cn = S_ConexionBD.getConexion();
                cn.Open();
                tr = cn.BeginTransaction();

                SqlCommand cm = new SqlCommand();
                cm.Connection = cn;
                cm.Transaction = tr;
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "dbo.setPuntoConsumo";
                cm.Parameters.Add("@COD_PUNTO", SqlDbType.Decimal).Value = p.CodPunto;
                cm.Parameters.Add("@COD_CLIENTE", SqlDbType.Decimal).Value = c.CodCliente;
                cm.Parameters.Add("@NOMBRE", SqlDbType.VarChar).Value = p.NombrePunto;
                cm.Parameters.Add("@DIRECCION", SqlDbType.VarChar).Value = p.Direccion;
                cm.Parameters.Add("@COMUNA", SqlDbType.VarChar).Value = p.Comuna;
                cm.Parameters.Add("@OBSERVACION", SqlDbType.VarChar).Value = p.Observacion;
                cm.Parameters.Add("@VIGENTE", SqlDbType.VarChar).Value = p.Vigente;
                cm.Parameters.Add("@opcion", SqlDbType.VarChar).Value = opcion.ToString();
                cm.ExecuteNonQuery();
                tr.Commit();
            }
            catch (SqlException eSql)
            {
                Console.WriteLine(eSql.Message);
                // 2627 is SQL Server's unique-key violation, reported as a duplicate point. 50000
                // is the number used for RAISERROR messages given as text, so the procedure's own
                // message is shown as it is. Any other number gets a generic message, and the
                // original error is always kept as InnerException.
                if (eSql.Number == 2627)
                    throw new Exception("El punto de consumo ya existe!", eSql);
                else if (eSql.Number == 50000)
                    throw new Exception(eSql.Message, eSql);
                else
                    throw new Exception("Error al guardar el punto de consumo", eSql);
            }
            catch (Exception e)
            {
                // Exceptions thrown from the SqlException handler above are not caught here. This
                // handler sees only non-SQL failures.
                Console.WriteLine(e.Message);
                throw new Exception("Error al guardar el punto de consumo", e);
            }
            finally
            {
                if (cn != null)
                {
                    cn.Close();
                }
            }
        }

        public DataTable getCodigoProductoClienteBelvoro(string filtroValor, string columna, string filtroAdicional, string orderBy, Boolean vigentes)
        {
            // When vigentes is true, product and format validity conditions are appended to
            // filtroAdicional. A null filtroAdicional concatenates as empty text, which is why the
            // vigente argument below can stay empty.
            if (vigentes)
                filtroAdicional += " and [Producto Vigente]=1 and [Formato Vigente]=1 ";
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "Produccion.dbo.getCodigoProductoCliente", "Código Cliente", false, "execute as user='usuario_app'", S_ConexionBD.getConexion());
        }
    }
}
