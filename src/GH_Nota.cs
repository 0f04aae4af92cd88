/*
 * Turns a note and its reference documents into grid rows, a signed electronic-document envelope,
 * printable tables and an upload to the tax service. Two schema builders define string columns
 * that the two grid fillers read by name and turn into typed cells. getEnvioDTE checks the
 * company, a currently valid certificate and a folio authorization before it maps note, client and
 * company data into a header, lines, discounts and references, signs the document and wraps it in
 * an envelope. ImprimiryEnviarNotaElectronica builds the print tables and then prints, uploads
 * with user-driven retries, or both. After an accepted upload it re-signs the envelope with a new
 * cover, makes a PDF and emails the client in the background.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Data;
using dte;
using Util;
using System.Windows.Forms;
using System.Xml;

namespace Ventas
{
    /// <summary>
    /// Holds no fields, so no state is shared between calls; each method creates its own BD_ and P_
    /// helpers, and the methods can be called in any order.
    /// </summary>
    public class GH_Nota
    {

        #region DataTables

        /// <summary>
        /// The column names here are the keys that setDetalleNota reads, so renaming one means
        /// changing both; Columns.Add(name) gives string columns, which is why the filler parses
        /// every value itself.
        /// </summary>
        internal DataTable getDTDetalleNota()
        {
            DataTable d = new DataTable();
            d.Columns.Add("Cantidad");
            d.Columns.Add("Descripción");
            d.Columns.Add("Precio Unitario");
            d.Columns.Add("Total Unitario");
            d.Columns.Add("Exento");
            return d;
        }

        /// <summary>
        /// Appends to whatever rows the grid already holds, so the caller must clear it first to
        /// replace them. Cells are added by position, so their order has to match the grid's column
        /// order.
        /// </summary>
        internal void setDetalleNota(DataTable detalleNota, DataGridView dataGridView_detalleNota)
        {
            foreach (DataRow row in detalleNota.Rows)
            {
                DataGridViewRow dgvr = new DataGridViewRow();
                DataGridViewCell dgvc;
                dgvc = new DataGridViewTextBoxCell();
                // An empty string becomes DBNull; any other text goes through decimal.Parse under
                // the current culture and throws FormatException if it isn't a number, which stops
                // the loop midway with the rows added so far left in the grid.
                if (row["Cantidad"].ToString().Equals(String.Empty)) dgvc.Value = DBNull.Value; else dgvc.Value = decimal.Parse(row["Cantidad"].ToString());
                dgvc.ValueType = typeof(decimal);
                dgvr.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = row["Descripción"].ToString();
                dgvr.Cells.Add(dgvc);


                dgvc = new DataGridViewTextBoxCell();
                if (row["Precio Unitario"].ToString().Equals(String.Empty)) dgvc.Value = DBNull.Value; else dgvc.Value = decimal.Parse(row["Precio Unitario"].ToString());
                dgvc.ValueType = typeof(decimal);
                dgvr.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                if (row["Total Unitario"].ToString().Equals(String.Empty)) dgvc.Value = DBNull.Value; else dgvc.Value = decimal.Parse(row["Total Unitario"].ToString());
                dgvc.ValueType = typeof(decimal);
                dgvr.Cells.Add(dgvc);

                dgvc = new DataGridViewCheckBoxCell();
                Boolean exento = false;
                // TryParse accepts only "True" or "False" in any letter case; "1", "si" or an
                // empty value leave exento false, so the checkbox shows unchecked.
                Boolean.TryParse(row["Exento"].ToString(), out exento);
                dgvc.Value = exento;
                dgvr.Cells.Add(dgvc);

                dataGridView_detalleNota.Rows.Add(dgvr);
            }
            // Runs once after every row has been added, so it sees the whole grid and not one row
            // at a time.
            Utilidades.FillAllCells(dataGridView_detalleNota, true);
        }


        /// <summary>
        /// Sixteen string columns, in the same order in which setDetalleReferencias adds its cells.
        /// </summary>
        internal DataTable getDTDetalleReferencias()
        {
            DataTable d = new DataTable();            
            d.Columns.Add("Código Documento Referencia");
            d.Columns.Add("Código Cliente");
            d.Columns.Add("Rut Cliente");
            d.Columns.Add("Razón Social Cliente");
            d.Columns.Add("Giro Cliente");
            d.Columns.Add("Teléfono Cliente");
            d.Columns.Add("Dirección");
            d.Columns.Add("Comuna");
            d.Columns.Add("Tipo Documento");
            d.Columns.Add("Desc. Tipo Documento");
            d.Columns.Add("Número Referencia");
            d.Columns.Add("Fecha Referencia");
            d.Columns.Add("Neto");
            d.Columns.Add("Iva");
            d.Columns.Add("Total");
            d.Columns.Add("Código Referencia SII");
            return d;
        }

        /// <summary>
        /// Adds one grid row per reference row, by position, in the same order as
        /// getDTDetalleReferencias. The first ten values are copied as text and the number, date
        /// and amount columns are parsed.
        /// </summary>
        internal void setDetalleReferencias(DataTable detalleFacturas, DataGridView dataGridView_referencias)
        {
            foreach (DataRow row in detalleFacturas.Rows)
            {
                DataGridViewRow dgvr = new DataGridViewRow();
                DataGridViewCell dgvc;
                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = row["Código Documento Referencia"].ToString();
                dgvr.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = row["Código Cliente"].ToString();
                dgvr.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = row["Rut Cliente"].ToString();
                dgvr.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = row["Razón Social Cliente"].ToString();
                dgvr.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = row["Giro Cliente"].ToString();
                dgvr.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = row["Teléfono Cliente"].ToString();
                dgvr.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = row["Dirección"].ToString();
                dgvr.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = row["Comuna"].ToString();
                dgvr.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = row["Tipo Documento"].ToString();
                dgvr.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = row["Desc. Tipo Documento"].ToString();
                dgvr.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                if (row["Número Referencia"].ToString().Equals(String.Empty)) dgvc.Value = DBNull.Value; else dgvc.Value = decimal.Parse(row["Número Referencia"].ToString());
                dgvc.ValueType = typeof(decimal);
                dgvr.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                // DateTime.Parse depends on the current culture. Style.Format only changes how the
                // date is shown, so the cell keeps a full DateTime for sorting and editing.
                if (row["Fecha Referencia"].ToString().Equals(String.Empty)) dgvc.Value = DBNull.Value; else dgvc.Value = DateTime.Parse(row["Fecha Referencia"].ToString());
                dgvc.Style.Format = "dd-MM-yyyy";
                dgvc.ValueType = typeof(DateTime);
                dgvr.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                if (row["Neto"].ToString().Equals(String.Empty)) dgvc.Value = DBNull.Value; else dgvc.Value = decimal.Parse(row["Neto"].ToString());
                dgvc.ValueType = typeof(decimal);
                dgvr.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                if (row["Iva"].ToString().Equals(String.Empty)) dgvc.Value = DBNull.Value; else dgvc.Value = decimal.Parse(row["Iva"].ToString());
                dgvc.ValueType = typeof(decimal);
                dgvr.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                if (row["Total"].ToString().Equals(String.Empty)) dgvc.Value = DBNull.Value; else dgvc.Value = decimal.Parse(row["Total"].ToString());
                dgvr.Cells.Add(dgvc);

                // The cell is cloned from the DGVCodReferencia column template, so it has that
                // column's cell type and settings instead of a plain text cell.
                dgvc = (DataGridViewCell)dataGridView_referencias.Columns["DGVCodReferencia"].CellTemplate.Clone();
                int codigo = 0;
                // A numeric code is cast to Tipos.CodigoReferencia and shown through
                // GetDescription; non-numeric or empty text leaves the cell empty and does not
                // throw.
                if (int.TryParse(row["Código Referencia SII"].ToString(), out codigo)) dgvc.Value = Tipos.GetDescription((Tipos.CodigoReferencia)codigo).ToString();
                else dgvc.Value = String.Empty;
                dgvr.Cells.Add(dgvc);


                dataGridView_referencias.Rows.Add(dgvr);
            }
            Utilidades.FillAllCells(dataGridView_referencias, true);
        }

        #endregion

        /// <summary>
        /// Works in a fixed order: company row, then certificate, then authorization, and each
        /// missing one throws an Exception with a user-facing message before any XML is built. Only
        /// row 0 of each lookup is used. The same EnvioDTE is returned with its certificate, cover,
        /// contained DTE list and envelope XML filled in.
        /// </summary>
        internal EnvioDTE getEnvioDTE(Obj_Nota n, Obj_Cliente cl, DataTable empresa, DataTable detalle, DataTable referencias)
        {
            EnvioDTE ret = new EnvioDTE();
            if (empresa.Rows.Count < 1) throw new Exception("No se encuentra la empresa emisora.");
            // Looks the certificate up by the company's certificate code, and the extra SQL
            // condition keeps only one whose validity window contains the database server's
            // current time.
            DataTable certificado = new BD_Certificado().getCertificados(empresa.Rows[0]["Código Certificado"].ToString(),
                                                                         "Código Certificado",
                                                                         true,
                                                                         " and getdate() between [Válido Desde] and [Válido Hasta]");
            if (certificado.Rows.Count < 1) throw new Exception("El certificado para la empresa emisora no se encuentra o esta caduco.");
            // The filter text puts the note's document type and folio into the query, so an
            // authorization is found only when that folio lies inside its Folio Desde to Folio
            // Hasta range for that type.
            DataTable autorizacion = new BD_Autorizacion().getAutorizaciones(empresa.Rows[0]["Nombre Fantasía"].ToString(),
                                                                            "Empresa",
                                                                            true,
                                                                            " and [Tipo DT]=" + n.TipoDT?.ToString() + 
                                                                            " and " + n.NumeroNota?.ToString() +" between [Folio Desde] and [Folio Hasta] ");
            if (autorizacion.Rows.Count < 1) throw new Exception("No se encuentra la autorización del SII para la empresa, folio y tipo de documento que esta usando.");
            // The stored password is encrypted and is decrypted here before the certificate bytes
            // are loaded; the loaded certificate later signs both the DTE and the envelope.
            ret.Certificado = new BD_Certificado().getCertificado((Byte[])certificado.Rows[0]["Certificado"],
                                                                              new S_Cifrado().Desencriptar(certificado.Rows[0]["Contraseña Certificado"].ToString()));
            Autorizacion aut = new Autorizacion();
            aut.setAutorizacion(autorizacion.Rows[0]["XML"].ToString());

            DTE_EncabezadoDocumento enc       = new DTE_EncabezadoDocumento(true);
            // The document ID joins the folio and type, so folio 125 of type 61 gives "F125T61".
            enc.DTEid                         = "F" + n.NumeroNota?.ToString() + "T" + n.TipoDT?.ToString();
            enc.TipoDTE                       = n.TipoDT;
            enc.Folio                         = n.NumeroNota;
            enc.Fecha                         = n.Fecha;
            enc.RutEmisor                     = empresa.Rows[0]["Rut"].ToString();
            enc.RazonSocialEmisor             = empresa.Rows[0]["Razón Social"].ToString();
            enc.GiroEmisor                    = empresa.Rows[0]["Giro"].ToString();
            enc.CodigoActividadEconomica      = empresa.Rows[0]["Código Actividad Económica"].ToString();
            enc.CodigoSucursalSII             = empresa.Rows[0]["Código Sucursal SII"].ToString();
            enc.DireccionEmisor               = empresa.Rows[0]["Dirección Facturación"].ToString();
            enc.ComunaEmisor                  = empresa.Rows[0]["Comuna Facturación"].ToString();
            enc.CiudadEmisor                  = empresa.Rows[0]["Comuna Facturación"].ToString();

            // The receiver RUT is built from number and check digit, so Rut 12345678 and Dv 5 give
            // "12345678-5".
            enc.RutReceptor                   = cl.Rut?.ToString() + "-" + cl.Dv?.ToString();
            enc.RazonSocialReceptor           = cl.RazonSocial;
            enc.GiroReceptor                  = cl.Giro;
            enc.DireccionReceptor             = cl.DireccionFacturacion;
            enc.ComunaReceptor                = cl.ComunaFacturacion;
            enc.CiudadReceptor                = cl.CiudadFacturacion;

            // The exempt amount is assigned only when its text isn't "0", so a note with no exempt
            // total leaves MontoExento at its default.
            if (n.TotalExento.ToString() != "0") enc.MontoExento           = n.TotalExento;
            enc.MontoNeto                     = n.Neto;
            enc.IVA                           = n.Iva;
            // The stored rate is a fraction scaled to a whole percent and cut toward zero by the
            // int cast, so 0.19 gives 19 and 0.195 would give 19 as well.
            enc.TasaIVA = (int)(Obj_Parametros.Iva * 100);
            enc.MontoTotal                    = n.Total; 
            enc.TimeStamp                     = n.FechaImpresion;

            List<DTE_DetalleDocumento> det = new List<DTE_DetalleDocumento>();
            List<DTE_DescuentosRecargos> descr = new List<DTE_DescuentosRecargos>();
            List<DTE_ReferenciaDocumento> refer = new List<DTE_ReferenciaDocumento>();

            // Three separate counters, each starting at 1. A counter moves only when its own list
            // gets an entry, so detail lines, discounts and references are numbered independently.
            int nl = 1, ndr = 1, nr = 1;

            // The detail table is read through grid column names (DGVPrecioUnitario and so on),
            // not the names from getDTDetalleNota. The sign of the price decides the row kind, and
            // an empty price makes decimal.Parse throw.
            foreach (DataRow dr in detalle.Rows)
            {
                decimal precio = decimal.Parse(dr["DGVPrecioUnitario"].ToString());
                if (precio > 0)
                {
                    // A positive price becomes an item line whose amount is quantity times price
                    // rounded to whole units away from zero, so 3 × 1333.5 = 4000.5 gives 4001.
                    // Only a boxed Boolean true in DGVExento marks the line Exento; any other
                    // value gives Afecto.
                    det.Add(new DTE_DetalleDocumento(true)
                    {
                        NombreItem = dr["DGVDetalle"].ToString(),
                        NumeroLineaDetalle = (nl++).ToString(),
                        PrecioUnitarioItem = precio,
                        MontoItem = Math.Round(decimal.Parse(dr["DGVCantidad"].ToString()) * precio, 0, MidpointRounding.AwayFromZero),
                        CantidadItem = dr["DGVCantidad"].ToString(),
                        IndicadorExencion = true.Equals(dr["DGVExento"]) ? Tipos.IndicadorExencion.Exento : Tipos.IndicadorExencion.Afecto
                    });
                }
                else if (precio < 0)
                {
                    // A negative price becomes a global discount instead of an item line. Its
                    // value is made positive and rounded the same way, so 2 × -150.25 gives 301.
                    // The gloss is cut to its first 45 characters.
                    String glosa = dr["DGVDetalle"].ToString();
                    if (glosa.Length > 45) glosa = glosa.Substring(0, 45);
                    descr.Add(new DTE_DescuentosRecargos()
                    {
                        NumeroLinea = ndr++,
                        TipoMovimiento = Tipos.TipoDescuentoRecargo.Descuento,
                        TipoValor = Tipos.TipoValor.Monto,
                        Valor = Math.Round(decimal.Parse(dr["DGVCantidad"].ToString()) * precio * -1, 0, MidpointRounding.AwayFromZero),
                        Glosa = glosa
                    });
                }
                else
                {
                    // A zero price gives a text-only line with amount 0 and no price, quantity or
                    // exemption. It still takes the next line number.
                    det.Add(new DTE_DetalleDocumento(true)
                    {
                        NombreItem = dr["DGVDetalle"].ToString(),
                        NumeroLineaDetalle = (nl++).ToString(),                        
                        MontoItem = 0
                    });
                }
                
            }            
            // Reference values are copied as the strings their grid cells give, so the date is
            // whatever text the DGVFechaDocumento cell's value turns into.
            foreach (DataRow dr in referencias.Rows)
            {
                refer.Add(new DTE_ReferenciaDocumento(true)
                {
                    NumeroLineaReferencia = nr++,
                    TipoDocumentoReferencia = dr["DGVTipoDT"].ToString(),
                    FolioReferencia = dr["DGVNumeroDocumento"].ToString(),
                    FechaReferencia = dr["DGVFechaDocumento"].ToString(),
                    CodigoReferencia = dr["DGVCodReferencia"].ToString()
                });
            }            
            DTE d            = new DTE();
            // The DTE is signed with the same certificate the envelope will use, and this happens
            // before the cover is built, because the envelope below contains the finished DTE.
            d.crearDTEXML(enc, det, descr, refer, aut, ret.Certificado);

            EnvioDTE_Caratula carat = new EnvioDTE_Caratula();
            carat.RutEmisor = enc.RutEmisor.ToString();
            // The cover's receiver RUT is a fixed literal, not the client RUT held in
            // enc.RutReceptor.
            carat.RutReceptor = "60803000-K";
            carat.RutEnvia = certificado.Rows[0]["Rut Certificado"].ToString();
            carat.NumeroResolucion  = empresa.Rows[0]["Número Resolución SII"].ToString();
            carat.FechaResolucion = DateTime.Parse(empresa.Rows[0]["Fecha Resolución SII"].ToString());

            List<DTE> listaDTE = new List<DTE>();
            listaDTE.Add(d);


            // With no envelope code the ID is "SetDoc"; code 42 gives "Codigo42".
            // ImprimiryEnviarNotaElectronica repeats this rule, so a change here must be made
            // there too.
            if (n.CodEnvioDTE.ToString() == String.Empty)
                ret.IDEnvioDTE = "SetDoc";
            else               
                ret.IDEnvioDTE = "Codigo" + n.CodEnvioDTE.ToString();

            ret.Caratula = carat;
            ret.DTEincluidos = listaDTE;

            // Cover, DTE list and certificate are all assigned before this call, because it builds
            // and signs the envelope from the object it is given.
            ret.crearEnvioDTEXML(ret);

            return ret;
        }

        /// <summary>
        /// Obtiene las columnas de los DataTable de documentos
        /// </summary>
        internal DataTable getDatosImprime(Obj_Nota n, P_DocumentoElectronico pde)
        {           
            // Each row from getNotaImprime gives one print row. Header, emitter and receiver
            // fields repeat on every row next to that row's quantity, description and prices.
            // Print columns this query doesn't supply are filled with empty strings so the print
            // layout finds every column.
            DataTable dtDocumento = new BD_Nota().getNotaImprime(n);
            // The target schema comes from the printer object, so every column name written below
            // must exist in pde.getDTDocumento or the assignment throws.
            DataTable ret = pde.getDTDocumento();
            foreach (DataRow dr in dtDocumento.Rows)
            {
                DataRow ro = ret.NewRow();
                ro["Tipo Documento"] = dr["Tipo Documento"];
                ro["Tipo Guia"] = String.Empty;
                ro["Unidad SII"] = dr["Nombre Sucursal SII"];
                ro["Número Documento"] = dr["Número Nota"];
                ro["Fecha Documento"] = dr["Fecha Nota"];
                ro["Razón Social Emisor"] = dr["Razón Social Empresa"];
                ro["Giro Emisor"] = dr["Giro Empresa"];
                ro["Dirección Emisor"] = dr["Dirección Empresa"];
                ro["Rut Emisor"] = dr["Rut Empresa"];
                ro["Total Neto"] = dr["Neto"];
                ro["Total Iva"] = dr["Iva"];
                ro["Total Otros Impuestos"] = dr["Otros Impuestos"];
                ro["Total Otros Impuestos Recuperables"] = dr["Otros Impuestos Recuperables"];
                ro["Total"] = dr["Total"];
                ro["Total Exento"] = dr["Total Exento"];
                ro["¿Exento?"] = dr["Exenta"];
                ro["Observación"] = dr["Observación"];
                ro["Fecha Vencimiento"] = String.Empty;
                ro["Orden Compra"] = String.Empty;
                ro["DTE"] = dr["DTE"];
                ro["TED"] = dr["TED"];
                ro["Vigente"] = dr["Vigente"];

                ro["Nombre Receptor"] = dr["Nombre Cliente"];
                ro["Razón Social Receptor"] = dr["Razón Social Cliente"];
                ro["Giro Receptor"] = dr["Giro Cliente"];
                ro["Rut Receptor"] = dr["Rut Cliente"];
                ro["Dirección Receptor"] = dr["Dirección"];
                ro["Comuna Receptor"] = dr["Comuna"];
                ro["Teléfono Receptor"] = dr["Teléfono Cliente"];
                ro["Email Receptor"] = dr["Email Cliente"];

                ro["Código Documento Referencia"] = String.Empty;
                ro["Número Documento Referencia"] = String.Empty;
                ro["Fecha Documento Referencia"] = String.Empty;

                ro["Cantidad"] = dr["Cantidad"];
                ro["Descripción"] = dr["Descripción"];
                ro["Precio Neto"] = dr["Precio Unitario"];
                ro["Total Unitario"] = dr["Total Unitario"];
                ret.Rows.Add(ro);
            }
            return ret;
        }

        /// <summary>
        /// Obtiene las columnas de los DataTable de las referencias
        /// </summary>
        internal DataTable getReferenciasImprime(Obj_Nota n, P_DocumentoElectronico pde)
        {
            // One print row per stored reference. The reason text is built from the enum member
            // name and not its description, unlike the grid filler above.
            DataTable dtReferencias = new BD_Nota().getNotaReferencias(n);
            DataTable ret = pde.getDTReferenciasAdicionales();
            foreach (DataRow dr in dtReferencias.Rows)
            {
                DataRow ro = ret.NewRow();
                ro["Número Documento"] = dr["Número Documento"];
                ro["Tipo Documento"] = dr["Tipo Documento"];
                ro["Fecha Documento"] = dr["Fecha Documento"];
                int codigo = 0;
                String s = String.Empty;
                // A code that isn't an integer leaves the reason as an empty string instead of
                // throwing.
                if (int.TryParse(dr["Código Referencia SII"].ToString(), out codigo)) s = ((Tipos.CodigoReferencia)codigo).ToString().AgregarEspaciosEnLetraCapital();
                ro["Razón Referencia"] = s;
                ret.Rows.Add(ro);
            }

            return ret;
        }

        /// <summary>
        /// The action depends on the exact text of opcion: the two "Imprimir" options print, and
        /// the two "Enviar" options upload. Both print tables are built first in every case, and
        /// any other text does nothing more.
        /// </summary>
        internal void ImprimiryEnviarNotaElectronica(Obj_Nota n, DataTable empresa, Obj_EnvioDTE edte, EnvioDTE envioDTE, G_Principal prin, String opcion)
        {
            P_DocumentoElectronico pde = new P_DocumentoElectronico();
            DataTable dtDocumentos = getDatosImprime(n, pde);
            DataTable dtReferencias = getReferenciasImprime(n, pde);
            // The non-short-circuit | checks both comparisons, which gives the same result as ||
            // here because neither side has side effects.
            if (opcion == "Guardar, Enviar e Imprimir" | opcion == "Guardar, NO Enviar e Imprimir")
            {
                pde.Imprimir(dtDocumentos, empresa, dtReferencias, false, prin);

            }

            if (opcion == "Guardar, Enviar e Imprimir" | opcion == "Guardar, Enviar y NO Imprimir")
            {
                DialogResult resultado = DialogResult.Yes;
                XmlDocument xml = new XmlDocument();
                xml.PreserveWhitespace = true;
                // The envelope is reloaded from the database by the note's envelope code, using
                // row 0. PreserveWhitespace keeps the signed XML byte-for-byte, since XML
                // signatures break if whitespace changes.
                edte.EnvioDTEXML = new BD_EnvioDTE().getEnvioDTE(n.CodEnvioDTE.ToString(), "Código EnvioDTE", true, String.Empty, String.Empty, true, null).Rows[0]["EnvioDTE"].ToString();
                xml.LoadXml(edte.EnvioDTEXML.ToString());
                // Keeps retrying while resultado is Yes: success sets it to No, and any exception
                // asks the user, so answering No ends the loop without a successful upload.
                while (resultado == DialogResult.Yes)
                {
                    try
                    {
                        // A token is requested again from the certificate on each attempt. Element
                        // 0 of the reply is kept as the response XML and element 1 is the text
                        // shown to the user.
                        List<string> respuesta = Helper.EnviarDocumento(xml, new BD_EnvioDTE().getToken(envioDTE.Certificado), empresa.Rows[0]["Sitio Web"].ToString(), Tipos.TipoDocumentoEnvioSII.Set);
                        edte.RespuestaXML = respuesta[0];
                        // The record is saved as "Recepcion" first; the status, track ID, send
                        // date and error list read from edte just after that go into the
                        // information message.
                        new BD_EnvioDTE().setEnvioDTE(edte, "Recepcion");
                        resultado = DialogResult.No;
                        String err = String.Empty;
                        // Each error is put on its own "Error:" line, and an empty list adds
                        // nothing to the message.
                        foreach (String s in edte.Errores) err = err + "\nError: " + s;
                        new Mensaje(TipoMensaje.Informacion, respuesta[1],
                            new Exception("Mensaje: " + respuesta[1] + "\nStatus: " + edte.Status + "\nTrack ID: " + edte.TrackID + "\nFecha: " + edte.FechaEnvio + err),prin);
                    }
                    catch
                    {
                        resultado = new S_Excepcion().Pregunta("Ocurrió un error al intentar subir el DTE al SII,\n¿Desea intentarlo nuevamente?", "¿Intentarlo de nuevo?");
                    }
                }

                // Only a status whose text is "0" goes on to the PDF and email steps; any other
                // status, including one left after the user stops retrying, ends the method here.
                if (edte.Status.ToString() == "0")
                {
                    prin.ComprobarResultadosEnvioDTE();
                    // The signed envelope is read back into a new object so that it can be given a
                    // new cover and signed again without touching envioDTE.
                    EnvioDTE ed = new EnvioDTE().leerEnvioDTEXML(envioDTE.EnvioDTEFirmado.OuterXml,false);

                    EnvioDTE_Caratula caratula = new EnvioDTE_Caratula();
                    // Unlike getEnvioDTE, this cover takes both RUTs from the print data, so the
                    // receiver is the client. Row 0 is read, so an empty print table throws here.
                    caratula.RutEmisor = dtDocumentos.Rows[0]["Rut Emisor"].ToString();
                    caratula.RutReceptor = dtDocumentos.Rows[0]["Rut Receptor"].ToString();
                    caratula.RutEnvia = envioDTE.Caratula.RutEnvia;
                    caratula.NumeroResolucion = empresa.Rows[0]["Número Resolución SII"].ToString();
                    caratula.FechaResolucion = DateTime.Parse(empresa.Rows[0]["Fecha Resolución SII"].ToString());


                    if (n.CodEnvioDTE.ToString() == String.Empty)
                        ed.IDEnvioDTE = "SetDoc";
                    else
                        ed.IDEnvioDTE = "Codigo" + n.CodEnvioDTE.ToString();

                    ed.Caratula = caratula;
                    ed.Certificado = envioDTE.Certificado;
                    ed.crearEnvioDTEXML(ed);
                    // The re-signed envelope replaces the stored XML on edte and is what the
                    // client notification carries.
                    edte.EnvioDTEXML = ed.EnvioDTEFirmado.OuterXml;


                    // The PDF goes to the temp folder under a name of folio, type and a
                    // yyyyMMddHHmmss stamp, so repeated runs within the same second would use the
                    // same path.
                    Obj_Archivo archivo = new Obj_Archivo(Path.GetTempPath(),
                                                        "DTE_F" + dtDocumentos.Rows[0]["Número Documento"].ToString() +
                                                        "T" + dtDocumentos.Rows[0]["Tipo Documento"].ToString() +
                                                        "P" + DateTime.Now.ToString("yyyyMMddHHmmss")
                                                        , "pdf");
                    archivo.NumeroDocumento = dtDocumentos.Rows[0]["Número Documento"].ToString();
                    archivo.TipoDocumento = dtDocumentos.Rows[0]["Tipo Documento"].ToString();
                    // The numeric document type is cast to Tipos.TipoDT and its member name is
                    // spaced out for the description; a non-numeric type makes int.Parse throw.
                    archivo.DescripcionTipoDocumento = ((Tipos.TipoDT)int.Parse(dtDocumentos.Rows[0]["Tipo Documento"].ToString())).ToString().AgregarEspaciosEnLetraCapital();
                    archivo.FechaDocumento = dtDocumentos.Rows[0]["Fecha Documento"].ToString();
                    archivo.MontoTotal = dtDocumentos.Rows[0]["Total"].ToString();

                    // The PDF must be written to RutaCompleta before its bytes are read back into
                    // DatosArchivo, which is the copy attached to the notification.
                    new P_DocumentoElectronicoPDF().Imprimir(dtDocumentos, empresa, dtReferencias, false, archivo.RutaCompleta);
                    archivo.DatosArchivo = Utilidades.GetBytesDesdeArchivo(archivo.RutaCompleta);
                    edte.ArchivosPDF = new List<Obj_Archivo>() { archivo };

                    // The email is skipped when the client has no address. The task is not
                    // awaited, so this method returns before sending ends, and a send failure is
                    // caught inside the task and shown as a warning.
                    if (!String.IsNullOrEmpty(edte.EmailCliente.ToString()))
                        Task.Run(async () =>
                        {
                            try
                            {
                                await new BD_EnvioDTE().notificarCliente(edte, false);
                            }
                            catch (Exception ex)
                            {
                                new Mensaje(TipoMensaje.Aviso, "No se pudo enviar el email al cliente, ocurrió el siguiente error: " + ex.Message, ex,prin);
                            }
                        });
                }
            }
        }
    }
}
