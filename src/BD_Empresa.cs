/*
 * Data access for companies: company search, company-with-address search, warehouses, authorized
 * document types, saving a company with its authorized documents in one transaction, and a
 * synchronization procedure. The searches build a SELECT over a view with a key=key predicate and
 * append fragments chosen by columna. "Cualquiera" ORs a LIKE over many columns, "Avanzado"
 * appends the caller's text as raw SQL, and any other value filters that one column. The file also
 * maps a company RUT to its embedded logo and adds a line break to one company's name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using Util;

namespace Ventas
{
    public class BD_Empresa
    {
        /// <summary>
        /// The RUT is compared as exact text, including the hyphen and check digit. Any unknown RUT
        /// gets a blank 512×512 bitmap, and a null RUT throws because Equals is called on it.
        /// </summary>
        public Image getRecursoLogo(String rutEmpresa)
        {
            if (rutEmpresa.Equals("96549220-8"))
            {
                return Ventas.Properties.Resources.logoSC_sistemas_512;
            }
            else if (rutEmpresa.Equals("79759140-8"))
            {
                return Ventas.Properties.Resources.Logo_GarviTor_sistema_512px;
            }
            else if (rutEmpresa.Equals("76006216-2"))
            {
                return Ventas.Properties.Resources.Logo_BelvoRo_sistema_512px;
            }
            else if (rutEmpresa.Equals("78269630-0"))
            {
                return Ventas.Properties.Resources.Logo_SolnoVan_sistema_512px;
            }
            else if (rutEmpresa.Equals("78406420-4"))
            {
                return Ventas.Properties.Resources.Logo_LorraLor_sistema_512px;
            }
            else if (rutEmpresa.Equals("78892100-4"))
            {
                return Ventas.Properties.Resources.Logo_Syrolin_sistema_512px;
            }
            else if (rutEmpresa.Equals("76091658-7"))
            {
                return Ventas.Properties.Resources.Logo_LanvoRa_sistema_512px;
            }
            else if (rutEmpresa.Equals("76203315-1"))
            {
                return Ventas.Properties.Resources.Logo_Velberel_512;
            }
            return new Bitmap(512, 512);
        }
        public DataTable getEmpresas(String filtroValor, String columna, Boolean vigente, String filtroAdicional)
        {
            try
            {

                SqlCommand cm = new SqlCommand();
                cm.Connection = S_ConexionBD.getConexion();
                if (filtroAdicional == null)
                {
                    filtroAdicional = "";
                }

                if (columna.Equals("Cualquiera"))
                {
                    // The term is wrapped in % and tested against each listed column, so "Sur"
                    // matches a row where any of them contains Sur.
                    cm.Parameters.Add("@filtroValor", SqlDbType.VarChar).Value = "%" + filtroValor + "%";
                    filtroValor = " and ([Código Empresa] like @filtroValor " +
                        "or [Código Certificado] like @filtroValor " +
                        "or [Razón Social] like @filtroValor " +
                        "or [Rut Empresa] like @filtroValor " +
                        "or [Nombre Fantasía] like @filtroValor " +
                        "or [Giro] like @filtroValor " +
                        "or [Dirección Facturación] like @filtroValor " +
                        "or [Comuna Facturación] like @filtroValor " +
                        "or [Contacto] like @filtroValor " +
                        "or [Teléfono] like @filtroValor " +
                        "or [Vigente] like @filtroValor )";
                }
                else if (columna.Equals("Avanzado"))
                {
                    // With "Avanzado", filtroValor is a complete condition appended after the base
                    // predicate, so it must itself begin with "and".
                    filtroValor = " " + filtroValor;
                }
                else
                {
                    // Here the term is bound without added wildcards, so LIKE compares against the
                    // whole value unless the caller includes % or _. Null becomes "".
                    cm.Parameters.Add("@filtroValor", SqlDbType.VarChar).Value = filtroValor ?? "";
                    filtroValor = " and [" + columna.Replace("]", "]]") + "] like @filtroValor";
                }

                //Con el siguiente if verifica si en columna seleccioné cualquiera. Por lo que la consulta sería de todas las tablas.
                String pVigente = "";
                if (vigente)
                {
                    pVigente = " and Vigente=1";
                }
                // Every fragment follows [Código Empresa]=[Código Empresa], which lets each begin
                // with " and"; the active filter comes after the search filter.
                cm.CommandText = " select " +
                "[Código Empresa], " +
                "[Código Certificado], " +
                "[Razón Social], " +
                "[Rut Empresa], " +
                "[Nombre Fantasía], " +
                "[Giro], " +
                "[Dirección Facturación], " +
                "[Comuna Facturación], " +
                "[Facturación Electrónica], " +
                "[Fecha Resolución SII], " +
                "[Número Resolución SII], " +
                "[Código Sucursal SII], " +
                "[Nombre Sucursal SII], " +
                "[Código Actividad Económica], " +
                "[Sitio Web], " +
                "[Contacto], " +
                "[Teléfono], " +
                "[Vigente]  " +
                "from dbo.getEmpresas where [Código Empresa]=[Código Empresa] " + filtroValor + pVigente + filtroAdicional;
                return ConsultaBD.GetTabla(cm);
            }
            catch (Exception e)
            {
                e.Source = "Obtención de empresas (getEmpresas)";
                throw e;
            }
        }

        internal void sincronizarEmpresas()
        {
            SqlConnection cn = null;
            try
            {
                // Runs dbo.sincroEmpresa on a newly opened connection without a transaction. The
                // connection is closed whether or not the call fails.
                cn = S_ConexionBD.getConexion();
                cn.Open();
                new SqlCommand("exec dbo.sincroEmpresa ", cn).ExecuteNonQuery();
            }
            catch (Exception e)
            {
                e.Source = "Error al sincronizar las empresas.";
                throw e;
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }
        }

        public DataTable getDirecciones(String filtroValor, String columna, Boolean vigente, String filtroAdicional)
        {
            try
            {
                // valorFiltro is an object so that one parameter can be bound after the branches
                // below. It keeps the raw term (null becomes "") unless "Cualquiera" wraps it in
                // %.
                object valorFiltro = filtroValor ?? "";
                if (filtroAdicional == null)
                {
                    filtroAdicional = "";
                }
                //Con el siguiente if verifica si en columna seleccioné cualquiera. Por lo que la consulta sería de todas las tablas.
                if (columna.Equals("Cualquiera"))
                {
                    valorFiltro = "%" + filtroValor + "%";
                    // The OR list spans both company columns and address columns of the
                    // getEmpresasDirecciones view.
                    filtroValor = " and ([Código Empresa] like @filtroValor " +
                    "or [Código Certificado] like @filtroValor " +
                    "or [Rut] like @filtroValor " +
                    "or [Giro] like @filtroValor " +
                    "or [Razón Social] like @filtroValor " +
                    "or [Nombre Fantasía] like @filtroValor " +
                    "or [Dirección Facturación] like @filtroValor " +
                    "or [Comuna Facturación] like @filtroValor " +
                    "or [Facturación Electrónica] like @filtroValor " +
                    "or [Fecha Resolución SII] like @filtroValor " +
                    "or [Número Resolución SII] like @filtroValor " +
                    "or [Código Sucursal SII] like @filtroValor " +
                    "or [Nombre Sucursal SII] like @filtroValor " +
                    "or [Código Actividad Económica] like @filtroValor " +
                    "or [Sitio Web] like @filtroValor " +
                    "or [Contacto Empresa] like @filtroValor " +
                    "or [Teléfono Empresa] like @filtroValor " +
                    "or [Empresa Vigente] like @filtroValor " +
                    "or [Código Dirección] like @filtroValor " +
                    "or [Dirección Sucursal] like @filtroValor " +
                    "or [Contacto Sucursal] like @filtroValor " +
                    "or [Email Sucursal] like @filtroValor " +
                    "or [Teléfono1 Sucursal] like @filtroValor " +
                    "or [Teléfono2 Sucursal] like @filtroValor " +
                    "or [Fax Sucursal] like @filtroValor " +
                    "or [Casilla Sucursal] like @filtroValor " +
                    "or [Coordenadas GPS] like @filtroValor " +
                    "or [Horario Sucursal] like @filtroValor " +
                    "or [Referencia Sucursal] like @filtroValor " +
                    "or [Sucursal SII] like @filtroValor " +
                    "or [Casa Matriz] like @filtroValor " +
                    "or [Dirección Vigente] like @filtroValor )";
                }
                else if (columna.Equals("Avanzado"))
                {
                    // As in getEmpresas, "Avanzado" appends the caller's condition as raw SQL,
                    // which must begin with "and".
                    filtroValor = " " + filtroValor;
                }
                else
                {
                    filtroValor = " and [" + columna.Replace("]", "]]") + "] like @filtroValor";
                }

                String pVigente = "";
                if (vigente)
                {
                    // The active filter checks only [Dirección Vigente], so an active address is
                    // kept even when [Empresa Vigente] is not set.
                    pVigente = " and [Dirección Vigente]=1";
                }

                SqlCommand cm = new SqlCommand();
                cm.Connection = S_ConexionBD.getConexion();
                // The parameter is always added, including for "Avanzado", where the caller's SQL
                // may or may not reference it.
                cm.Parameters.Add("@filtroValor", SqlDbType.VarChar).Value = valorFiltro;
                cm.CommandText = "select " +
                "[Código Empresa], " +
                "[Código Certificado], " +
                "[Rut], " +
                "[Giro], " +
                "[Razón Social], " +
                "[Nombre Fantasía], " +
                "[Dirección Facturación], " +
                "[Comuna Facturación], " +
                "[Facturación Electrónica], " +
                "[Fecha Resolución SII], " +
                "[Número Resolución SII], " +
                "[Código Sucursal SII], " +
                "[Nombre Sucursal SII], " +
                "[Código Actividad Económica], " +
                "[Sitio Web], " +
                "[Contacto Empresa], " +
                "[Teléfono Empresa], " +
                "[Empresa Vigente], " +
                "[Código Dirección], " +
                "[Dirección Sucursal], " +
                "[Comuna Sucursal], " +
                "[Contacto Sucursal], " +
                "[Email Sucursal], " +
                "[Teléfono1 Sucursal], " +
                "[Teléfono2 Sucursal], " +
                "[Fax Sucursal], " +
                "[Casilla Sucursal], " +
                "[Coordenadas GPS], " +
                "[Horario Sucursal], " +
                "[Referencia Sucursal], " +
                "[Sucursal SII], " +
                "[Casa Matriz], " +
                "[Dirección Vigente]  " +
                "from dbo.getEmpresasDirecciones where [Código Empresa]=[Código Empresa] " + pVigente + filtroValor + filtroAdicional;
                // Unlike the other readers, this table is filled through S_ConsultasGenericas
                // instead of ConsultaBD.GetTabla.
                return new S_ConsultasGenericas().Consultas_2_Dimensiones_DT(cm);
            }
            catch (Exception e)
            {
                e.Source = "Error al obtener las empresas y direcciones (getEmpresasDirecciones)";
                throw e;
            }
        }

        public DataTable getBodegas(String empresa, string direccion)
        {

            try
            {
                // Lists active warehouses for one company and address, matched by exact trade name
                // and address text rather than by codes. The query joins warehouse, address and
                // company tables in the Compras database, runs as another database user and
                // reverts at the end of the batch. Null arguments are bound as "".
                SqlCommand cm = new SqlCommand("execute as user = 'usuario_app' select b.cod_bodega as [Código Bodega], b.descripcion as Bodega " +
                " from Compras.dbo.bodega b, Compras.dbo.direccion d, Compras.dbo.empresa e where b.cod_direccion=d.cod_direccion and d.cod_empresa=e.cod_empresa and b.vigente=1 and e.nombre_fantasia=@empresa" +
                " and d.direccion=@direccion revert", S_ConexionBD.getConexion());
                cm.Parameters.Add("@empresa", SqlDbType.VarChar).Value = empresa ?? "";
                cm.Parameters.Add("@direccion", SqlDbType.VarChar).Value = direccion ?? "";
                return ConsultaBD.GetTabla(cm);
            }
            catch (Exception e)
            {
                e.Source = "Obtencion de bodegas (consulta personalizada)";
                throw e;
            }
        }

        /// <summary>
        /// Saves the company and, when DocumentosAutorizados is set, its authorized document types
        /// under one transaction. Either every call commits together, or, if any call throws,
        /// closing the connection rolls all of them back.
        /// </summary>
        internal void setEmpresa(Obj_Empresa em, string opcion)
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
                cm.CommandText = "setEmpresa";
                cm.Parameters.Add("@COD_EMPRESA", SqlDbType.Decimal).Value = em.CodEmpresa;
                cm.Parameters.Add("@COD_CERTIFICADO", SqlDbType.Decimal).Value = em.CodCertificado;
                cm.Parameters.Add("@FACTURACION_ELECTRONICA", SqlDbType.Bit).Value = em.FacturacionElectronica;
                cm.Parameters.Add("@FECHA_RESOLUCION_SII", SqlDbType.DateTime).Value = em.FechaResolucionSII;
                cm.Parameters.Add("@NUMERO_RESOLUCION_SII", SqlDbType.VarChar).Value = em.NumeroResolucionSII;
                cm.Parameters.Add("@CODIGO_SUCURSAL_SII", SqlDbType.VarChar).Value = em.CodigoSucursalSII;
                cm.Parameters.Add("@NOMBRE_SUCURSAL_SII", SqlDbType.VarChar).Value = em.NombreSucursalSII;
                cm.Parameters.Add("@CODIGO_ACTIVIDAD_ECONOMICA", SqlDbType.VarChar).Value = em.CodigoActividadEconomica;
                cm.Parameters.Add("@SITIO_WEB", SqlDbType.VarChar).Value = em.SitioWeb;              
                cm.Parameters.Add("@opcion", SqlDbType.VarChar).Value = opcion;
                cm.ExecuteNonQuery();

                if (em.DocumentosAutorizados != null)
                {
                    // The same command is reused so it stays on the same transaction. Its
                    // parameters are cleared and the two SmallInt parameters are created once,
                    // then only their values change for each row. The company code comes from each
                    // row, not from em, and an empty table makes no calls.
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "dbo.setDocumentosAutorizados";
                    cm.Parameters.Clear();
                    cm.Parameters.Add("@COD_EMPRESA", SqlDbType.SmallInt);
                    cm.Parameters.Add("@COD_TIPO", SqlDbType.SmallInt);
                    foreach (DataRow r in em.DocumentosAutorizados.Rows)
                    {
                        cm.Parameters["@COD_EMPRESA"].Value = r["Código Empresa"];
                        cm.Parameters["@COD_TIPO"].Value = r["Código TipoDT"];
                        cm.ExecuteNonQuery();
                    }
                }

                tr.Commit();
            }
            catch (SqlException eSql)
            {
                Console.WriteLine(eSql.Message);
                // 2627 is a unique-key violation. In both cases only Source receives the
                // description; the exception's Message is left as SQL Server wrote it.
                if (eSql.Number == 2627)
                    eSql.Source = "La empresa ya existe!";
                else
                    eSql.Source = "Error al guardar la empresa";

                throw eSql;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                e.Source = "Error al guardar la empresa";

                throw e;
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }
        }

        internal DataTable getDocumentosAutorizados(String filtroValor, String columna, String filtroAdicional)
        {
            try
            {
                // null is passed for the active-filter argument and "" for ordering, with "Código
                // Empresa" after the view name.
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, null, filtroAdicional, "", "getDocumentosAutorizados", "Código Empresa", false, S_ConexionBD.getConexion());
            }
            catch (Exception e)
            {
                e.Source = "Obtención de documentos autorizados. (getDocumentosAutorizados)";
                throw e;
            }
        }

        internal string getRazonSocialParaImprimir(string razonSocial, string rutEmpresa)
        {
            string _razonSocial = razonSocial;
            // For one RUT only, Replace puts a line break inside a fixed phrase of the name. If
            // the phrase is not there, the text comes back unchanged, and every other RUT always
            // gets the name as given.
            if (rutEmpresa == "96549220-8")
            {
                _razonSocial = razonSocial.Replace("Distribuidora Norte", "Distribuidora\nNorte");
            }
            return _razonSocial;
        }
    }
}
