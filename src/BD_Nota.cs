/*
 * Saves and reads notes (documents with a debit or credit flag) and their detail lines and
 * references. setNota calls the setNota procedure first, takes the note code it returns, and then
 * uses that code as the link for each setDetalleNota and setNotaReferencia call. All of these
 * calls share one connection and one transaction. Reference rows are sorted into invoice, note or
 * external-document references by comparing their document type with the code lists from BD_Util.
 * The read methods send filters to ConsultaBD helpers over database views or routines, and
 * getNumeroNotaElectronica asks dbo.obtenerNumeroDTE for a number.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using Util;

namespace Ventas
{
    public class BD_Nota
    {
        #region Métodos

        #region Métodos Privados

        #endregion

        #region Métodos Internos

        /// <summary>
        /// Writes the header, then the detail rows, then the references, and commits only after all
        /// three stages succeed. n.CodNota is overwritten with the code the header procedure
        /// returns, and that code is also the return value.
        /// </summary>
        internal String setNota(Obj_Nota n, Obj_Cliente c, Obj_Empresa em, DataTable detalleNota, DataTable detalleReferencias, Listados.Opciones opcion)
        {
            SqlConnection cnn = null;
            SqlTransaction t = null;
            try
            {
                cnn = S_ConexionBD.getConexion();
                cnn.Open();
                // One transaction spans the header, detail and reference procedures, so they are
                // committed together.
                t = cnn.BeginTransaction();

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cnn;
                cmd.Transaction = t;

                #region llenarCMD

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "setNota";

                cmd.Parameters.Add("@COD_NOTA", SqlDbType.Decimal).Value = n.CodNota;
                cmd.Parameters.Add("@COD_ENVIODTE", SqlDbType.Decimal).Value = n.CodEnvioDTE;
                cmd.Parameters.Add("@COD_EMPRESA", SqlDbType.SmallInt).Value = em.CodEmpresa;

                #region Cliente

                cmd.Parameters.Add("@COD_CLIENTE", SqlDbType.Decimal).Value = c.CodCliente;
                cmd.Parameters.Add("@RUT_CLIENTE", SqlDbType.Decimal).Value = c.Rut;
                cmd.Parameters.Add("@DV_CLIENTE", SqlDbType.Char).Value = c.Dv;
                cmd.Parameters.Add("@RAZON_SOCIAL_CLIENTE", SqlDbType.VarChar).Value = c.RazonSocial;
                cmd.Parameters.Add("@GIRO_CLIENTE", SqlDbType.VarChar).Value = c.Giro;
                cmd.Parameters.Add("@TELEFONO", SqlDbType.VarChar).Value = c.Telefono;

                #endregion

                cmd.Parameters.Add("@TIPO_DOCUMENTO", SqlDbType.SmallInt).Value = n.TipoDT;
                cmd.Parameters.Add("@NUMERO_NOTA", SqlDbType.Int).Value = n.NumeroNota;
                cmd.Parameters.Add("@NOTA_ELECTRONICA", SqlDbType.Bit).Value = n.Electronica;
                cmd.Parameters.Add("@DEBITO_CREDITO", SqlDbType.Char).Value = n.DebitoCredito;
                cmd.Parameters.Add("@FECHA_NOTA", SqlDbType.DateTime).Value = n.Fecha;
                cmd.Parameters.Add("@DIRECCION", SqlDbType.VarChar).Value = n.Direccion;
                cmd.Parameters.Add("@COMUNA", SqlDbType.VarChar).Value = n.Comuna;
                cmd.Parameters.Add("@TOTAL_EXENTO", SqlDbType.BigInt).Value = n.TotalExento;
                cmd.Parameters.Add("@NETO", SqlDbType.BigInt).Value = n.Neto;
                cmd.Parameters.Add("@IVA", SqlDbType.BigInt).Value = n.Iva;
                cmd.Parameters.Add("@AJUSTE_IVA", SqlDbType.SmallInt).Value = n.AjusteIva;
                cmd.Parameters.Add("@EXENTA",SqlDbType.Bit).Value = n.Exenta;
                cmd.Parameters.Add("@OTROS_IMPUESTOS", SqlDbType.BigInt).Value = n.OtrosImpuestos;
                cmd.Parameters.Add("@OTROS_IMPUESTOS_RECUPERABLES", SqlDbType.BigInt).Value = n.OtrosImpuestosRecuperables;
                cmd.Parameters.Add("@TOTAL", SqlDbType.BigInt).Value = n.Total;
                cmd.Parameters.Add("@OBSERVACION", SqlDbType.VarChar).Value = n.Observacion;
                cmd.Parameters.Add("@DTE", SqlDbType.VarChar).Value = n.DTE_SinDeclaracion;
                cmd.Parameters.Add("@TED", SqlDbType.VarChar).Value = n.TED;
                cmd.Parameters.Add("@fecha_impresion", SqlDbType.DateTime).Value = n.FechaImpresion;
                cmd.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value = n.Vigente;
                cmd.Parameters.Add("@opcion", SqlDbType.VarChar).Value = opcion.ToString();

                #endregion

                // The setNota procedure is read as a result set.
                SqlDataReader reader = cmd.ExecuteReader();

                #region Obtener CodNota

                // Each returned row overwrites CodNota, so the first column of the last row wins;
                // with zero rows, the code passed in is kept and reused below.
                while (reader.Read())
                    n.CodNota = reader[0].ToString();

                #endregion

                // The reader must be closed before the same command and connection run another
                // statement, because a SqlConnection without MARS allows only one open reader.
                reader.Close();

                // The header parameters are cleared before the command is redefined for the detail
                // procedure, or they would be sent along with it.
                cmd.Parameters.Clear();

                #region Preparar detalleNota

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "setDetalleNota";

                // Parameters are declared once without values; the loop below only assigns values
                // for each row.
                cmd.Parameters.Add("@COD_NOTA", SqlDbType.Decimal);
                cmd.Parameters.Add("@DESCRIPCION", SqlDbType.VarChar);
                cmd.Parameters.Add("@CANTIDAD", SqlDbType.Decimal);
                cmd.Parameters.Add("@PRECIO_UNITARIO", SqlDbType.Decimal);
                cmd.Parameters.Add("@EXENTO", SqlDbType.Bit);

                #endregion

                #region Inserta Detalle

                // detalleNota uses grid column names with the DGV prefix; each row is one
                // setDetalleNota call, and an empty table inserts no lines.
                foreach (DataRow r in detalleNota.Rows)
                {
                    // A fresh Obj_Nota only holds the row's text values before they are assigned
                    // to the parameters.
                    Obj_Nota data = new Obj_Nota();
                    
                    data.Descripcion = r["DGVDetalle"].ToString();
                    data.Cantidad = r["DGVCantidad"].ToString();
                    data.PrecioUnitario = r["DGVPrecioUnitario"].ToString();
                    data.DetalleExento = r["DGVExento"].ToString();

                    // Every line is linked to the code returned by the header procedure, not to a
                    // code from the grid.
                    cmd.Parameters["@COD_NOTA"].Value = n.CodNota;
                    cmd.Parameters["@DESCRIPCION"].Value = data.Descripcion;
                    cmd.Parameters["@CANTIDAD"].Value = data.Cantidad;
                    cmd.Parameters["@PRECIO_UNITARIO"].Value = data.PrecioUnitario;
                    cmd.Parameters["@EXENTO"].Value = data.DetalleExento;
                    cmd.ExecuteNonQuery();
                }

                #endregion

                #region insertar referencias

                cmd.Parameters.Clear();

                #region Preparar insertar referencias

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "setNotaReferencia";

                cmd.Parameters.Add("@COD_NOTA", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_FACTURA", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_NOTA_REFERENCIA", SqlDbType.Decimal);
                cmd.Parameters.Add("@COD_REFERENCIA_SII", SqlDbType.SmallInt);
                cmd.Parameters.Add("@COD_DOCUMENTO_EXT", SqlDbType.VarChar);
                cmd.Parameters.Add("@TIPO_DOCUMENTO", SqlDbType.SmallInt);
                cmd.Parameters.Add("@FOLIO_REFERENCIA", SqlDbType.Decimal);
                cmd.Parameters.Add("@FECHA_DOCUMENTO", SqlDbType.DateTime);
                cmd.Parameters.Add("@RAZON_REFERENCIA", SqlDbType.VarChar);
                cmd.Parameters.Add("@NETO_REFERENCIA", SqlDbType.Decimal);
                cmd.Parameters.Add("@IVA_REFERENCIA", SqlDbType.Decimal);
                cmd.Parameters.Add("@TOTAL_REFERENCIA", SqlDbType.Decimal);

                // Document type codes counted as invoices and as notes; they decide which
                // reference column receives each row's document code.
                string[] arrayTipoFacturasConocidas = new BD_Util().getCodigosTipoDTfacturas();
                string[] arrayTipoNotasConocidas = new BD_Util().getCodigosTipoDTnotas();
                
                #endregion

                #region Inserta Referencias

                // DGVCodDocumento goes to only one of @COD_FACTURA, @COD_NOTA_REFERENCIA or
                // @COD_DOCUMENTO_EXT; the other two keep the defaults of the freshly created
                // objects. The invoice list is checked first, so a type found in both lists counts
                // as an invoice. A type found in neither list is treated as an external document.
                foreach (DataRow r in detalleReferencias.Rows)
                {
                    Obj_Factura f = new Obj_Factura();
                    Obj_Nota notaRef = new Obj_Nota();

                    if (arrayTipoFacturasConocidas.Contains(r["DGVTipoDT"].ToString()))
                        f.CodFactura = r["DGVCodDocumento"].ToString();
                    else if (arrayTipoNotasConocidas.Contains(r["DGVTipoDT"].ToString()))
                        notaRef.CodNota = r["DGVCodDocumento"].ToString();
                    else
                        notaRef.CodDocumentoExterno = r["DGVCodDocumento"].ToString();

                    notaRef.CodigoReferenciaSII = r["DGVCodReferencia"].ToString();
                    notaRef.TipoDTRef = r["DGVTipoDT"].ToString();
                    notaRef.FolioDocumentoRef = r["DGVNumeroDocumento"].ToString();
                    notaRef.FechaDocumentoReferencia = r["DGVFechaDocumento"].ToString();
                    // The reason text of each reference is always saved empty.
                    notaRef.RazonDocumentoReferencia = String.Empty;
                    notaRef.NetoDocumentoRef = r["DGVNeto"].ToString();
                    notaRef.IVADocumentoRef = r["DGVIva"].ToString();
                    notaRef.TotalDocumentoRef = r["DGVTotal"].ToString();

                    cmd.Parameters["@COD_NOTA"].Value = n.CodNota;
                    cmd.Parameters["@COD_FACTURA"].Value = f.CodFactura;
                    cmd.Parameters["@COD_NOTA_REFERENCIA"].Value = notaRef.CodNota;
                    cmd.Parameters["@COD_REFERENCIA_SII"].Value = notaRef.CodigoReferenciaSII;
                    cmd.Parameters["@COD_DOCUMENTO_EXT"].Value = notaRef.CodDocumentoExterno;
                    cmd.Parameters["@TIPO_DOCUMENTO"].Value = notaRef.TipoDTRef;
                    cmd.Parameters["@FOLIO_REFERENCIA"].Value = notaRef.FolioDocumentoRef;
                    cmd.Parameters["@FECHA_DOCUMENTO"].Value = notaRef.FechaDocumentoReferencia;
                    cmd.Parameters["@RAZON_REFERENCIA"].Value = notaRef.RazonDocumentoReferencia;
                    cmd.Parameters["@NETO_REFERENCIA"].Value = notaRef.NetoDocumentoRef;
                    cmd.Parameters["@IVA_REFERENCIA"].Value = notaRef.IVADocumentoRef;
                    cmd.Parameters["@TOTAL_REFERENCIA"].Value = notaRef.TotalDocumentoRef;

                    cmd.ExecuteNonQuery();
                }

                #endregion

                #endregion

                // Commit is reached only after all detail and reference rows are inserted.
                t.Commit();
            }
            catch (SqlException ex)
            {
                Console.WriteLine(ex.Message);
                // 2627 is SQL Server's duplicate-key error, reported to the user as an existing
                // note.
                if (ex.Number == 2627)
                    ex.Source = "La nota ya existe!";
                else
                    ex.Source = "Error al guardar la nota";
                throw ex;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                ex.Source = "Error al guardar la nota";
                throw ex;
            }
            finally
            {
                if (cnn != null)
                    cnn.Close();
            }
            // Runs only on success, because every catch rethrows.
            return n.CodNota.ToString();
        }

        /// <summary>
        /// Fetches the printing data for one note by searching the "Código Nota" column of
        /// getNotaImprime with the note's code.
        /// </summary>
        internal DataTable getNotaImprime(Obj_Nota codNota)
        {
            try
            {
                return ConsultaBD.BuscarCualquierColumna("Código Nota", codNota.CodNota.ToString(), null, null, null, "getNotaImprime", "Código Nota", false, S_ConexionBD.getConexion());
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener los datos de la nota";
                throw ex;
            }
        }

        /// <summary>
        /// Lists the references of one note from the dbo.getNotaReferencias view; the code is sent
        /// as VarChar.
        /// </summary>
        internal DataTable getNotaReferencias(Obj_Nota codNota)
        {
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = S_ConexionBD.getConexion();
                cmd.CommandText = " select * from dbo.getNotaReferencias where [Código Nota]=@codNota";
                cmd.Parameters.Add("@codNota", SqlDbType.VarChar).Value = codNota.CodNota.ToString();

                return ConsultaBD.GetTabla(cmd);
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener las notas de referencia";
                throw ex;
            }
        }

        /// <summary>
        /// General note search over getNota; vigente true becomes the state text "Vigente".
        /// </summary>
        internal DataTable getNota(string filtroValor, string columna, bool vigente, string filtroAdicional)
        {
            try
            {
                string estado = "";
                if (vigente)
                    estado = "Vigente";

                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, estado, filtroAdicional, "", "getNota", "Código Nota", false, S_ConexionBD.getConexion());
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener las notas";
                throw ex;
            }
        }

        internal DataTable getDetalleNota(Obj_Nota codNota)
        {
            try
            {
                // Total Unitario is computed in SQL as Cantidad × Precio Unitario, rounded to 0
                // decimals and converted to decimal(10,0). Example: 3 × 1499.5 = 4498.5, which
                // rounds to 4499.
                string sql = " select [Código Nota], Cantidad, Descripción, [Precio Unitario], convert(decimal(10,0),ROUND(Cantidad*[Precio Unitario],0)) as [Total Unitario], Exento " +
                    " from dbo.getDetalleNota where [Código Nota]=@codNota";
                SqlCommand cmd = new SqlCommand(sql, S_ConexionBD.getConexion());
                cmd.Parameters.Add("@codNota", SqlDbType.VarChar).Value = codNota.CodNota.ToString();
                return ConsultaBD.GetTabla(cmd);
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener el detalle de la nota";
                throw ex;
            }
        }

        /// <summary>
        /// Short note search over getNotaCorta keyed on "Número Nota"; it never sends a state
        /// filter.
        /// </summary>
        internal DataTable getNotaCorta(string filtroValor, string columna, string filtroAdicional)
        {
            try
            {
                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, String.Empty, filtroAdicional, "", "getNotaCorta", "Número Nota", false, S_ConexionBD.getConexion());
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener las notas";
                throw ex;
            }
        }

        /// <summary>
        /// Gets the electronic document number for a note from dbo.obtenerNumeroDTE. The company is
        /// passed as the "Nombre Fantasía" value of the empresa table's first row, so that table
        /// needs at least one row.
        /// </summary>
        internal List<string> getNumeroNotaElectronica(Obj_Nota n, DataTable empresa)
        {
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = S_ConexionBD.getConexion();
                cmd.CommandText = "dbo.obtenerNumeroDTE";

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@CODIGO", SqlDbType.Decimal).Value = n.CodNota;
                cmd.Parameters.Add("@TIPO_DT", SqlDbType.SmallInt).Value = n.TipoDT;
                cmd.Parameters.Add("@EMPRESA", SqlDbType.VarChar).Value = empresa.Rows[0]["Nombre Fantasía"].ToString();

                List<string> numeros = new List<string>();
                numeros = ConsultaBD.GetLista(cmd);

                // An empty result becomes an exception; the catch below then replaces its Source
                // like any other error.
                if (numeros.Count == 0)
                    throw new Exception("Error al obtener el número de nota");

                return numeros;
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener el número de la nota";
                throw ex;
            }
        }

        /// <summary>
        /// Searches the invoices and notes that can be referenced, over getNotasFacturas keyed on
        /// "Código Documento"; top200 and orderBy are passed through to the helper.
        /// </summary>
        internal object getNotasFacturas(string filtroValor, string columna, bool top200, bool vigente, string filtroAdicional, string orderBy)
        {
            try
            {
                string estado = "";
                if (vigente)
                    estado = "Vigente";

                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, estado, filtroAdicional, orderBy, "getNotasFacturas", "Código Documento", top200, S_ConexionBD.getConexion());
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener los documentos de referencia";
                throw ex;
            }
        }

        #endregion

        #endregion
    }
}
