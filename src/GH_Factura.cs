/*
 * Loads delivery-guide lines into an invoice's detail and reference grids, turns a saved invoice
 * into a signed electronic tax-document envelope, and prints, uploads and emails it.
 * getDTDetalleFactura defines the column set that setDetalleFactura reads. agregaDevolucion fills
 * such a table with negative lines for return guides and hands it to setDetalleFactura.
 * getEnvioDTE checks the issuer, certificate and folio authorization, maps the invoice into
 * header, items and discounts, and builds the envelope. ImprimiryEnviarFacturaElectronica prints
 * from getDatosImprime and getReferenciasImprime, uploads the stored envelope with user-driven
 * retries, and on status "0" rebuilds a client-addressed envelope and PDF for email. No state is
 * kept between calls; each method creates its own database helpers.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using Util;
using dte;
using System.Xml;
using System.Threading.Tasks;

namespace Ventas
{
    public class GH_Factura
    {
        /// <summary>
        /// Returns an empty table with the 19 column names that setDetalleFactura and
        /// agregaDevolucion index by name. Columns are added without a type, so all of them hold
        /// strings and numeric values are parsed later.
        /// </summary>
        internal DataTable getDTDetalleFactura()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Código Guía");
            dt.Columns.Add("Tipo Documento");
            dt.Columns.Add("Número Guía");
            dt.Columns.Add("Fecha Guía");
            dt.Columns.Add("Código Cliente");
            dt.Columns.Add("Código Sucursal");
            dt.Columns.Add("Código Punto");
            dt.Columns.Add("Rut Cliente");
            dt.Columns.Add("Código Producto");
            dt.Columns.Add("Descripción");
            dt.Columns.Add("Cantidad");
            dt.Columns.Add("Precio");
            dt.Columns.Add("Exento");
            dt.Columns.Add("Tamaño");
            dt.Columns.Add("Unidad Medida");
            dt.Columns.Add("Unidad Referencia");
            dt.Columns.Add("Cantidad Referencia");
            dt.Columns.Add("Precio Referencia");
            dt.Columns.Add("SubTotal");
            return dt;
        }

        /// <summary>
        /// Appends one detail-grid row per source row and, for each guide code not yet listed, one
        /// reference-grid row. Cells are added by position, not by column name, so the order below
        /// must match the column order of both grids. Blank numeric fields become DBNull instead of
        /// zero.
        /// </summary>
        internal void setDetalleFactura(DataTable detalleOrigen, DataGridView detalleDestino, DataGridView documentosReferencia)
        {
            try
            {
                foreach (DataRow dr in detalleOrigen.Rows)
                {
                    // A fresh pair of rows per source row: "row" always goes to the detail grid,
                    // while "dgvRow" is only used when a new guide must be listed.
                    DataGridViewRow row = new DataGridViewRow();
                    DataGridViewRow dgvRow = new DataGridViewRow();
                    DataGridViewCell cell;
                    // Lines with no guide code, such as manual lines, get a detail row but no
                    // reference row.
                    if (dr["Código Guía"].ToString() != string.Empty)
                    {
                        // Here "noExiste" is true while the guide is not yet in the reference grid;
                        // it turns false on the first match.
                        bool noExiste = true;
                        // Reference rows added in earlier iterations are searched too, so several
                        // lines from the same guide list that guide once.
                        foreach (DataGridViewRow dgvr in documentosReferencia.Rows)
                        {
                            if (dr["Código Guía"].ToString() == dgvr.Cells["DGVRFCodGuia"].Value.ToString())
                            {
                                noExiste = false;
                                break;
                            }
                        }
                        // Reference row cell order: guide code, document type description, guide
                        // number, guide date.
                        if (noExiste)
                        {
                            cell = new DataGridViewTextBoxCell();
                            cell.Value = dr["Código Guía"].ToString();
                            dgvRow.Cells.Add(cell);
                            cell = new DataGridViewTextBoxCell();
                            // The stored type code is cast to the TipoDT enum and shown by its
                            // description. A non-numeric code throws and ends the load.
                            cell.Value = Listados.GetDescription((dte.Tipos.TipoDT)int.Parse(dr["Tipo Documento"].ToString()));
                            dgvRow.Cells.Add(cell);
                            cell = new DataGridViewTextBoxCell();
                            cell.Value = dr["Número Guía"].ToString();
                            dgvRow.Cells.Add(cell);
                            cell = new DataGridViewTextBoxCell();
                            cell.Value = dr["Fecha Guía"].ToString();
                            cell.ValueType = typeof(DateTime);
                            dgvRow.Cells.Add(cell);
                            documentosReferencia.Rows.Add(dgvRow);
                        }
                    }
                    // Detail row cell order: guide code, product code, description, size, unit,
                    // quantity, price, subtotal, exempt flag, reference quantity, reference unit,
                    // reference price.
                    cell = new DataGridViewTextBoxCell();
                    cell.Value = dr["Código Guía"].ToString();
                    row.Cells.Add(cell);
                    cell = new DataGridViewTextBoxCell();
                    cell.Value = dr["Código Producto"].ToString();
                    row.Cells.Add(cell);
                    cell = new DataGridViewTextBoxCell();
                    cell.Value = dr["Descripción"].ToString();
                    row.Cells.Add(cell);
                    cell = new DataGridViewTextBoxCell();
                    // decimal.Parse uses the current culture, so the text must use that culture's
                    // decimal separator or the load stops in the catch below.
                    if (dr["Tamaño"].ToString().Equals("")) cell.Value = DBNull.Value;
                    else cell.Value = decimal.Parse(dr["Tamaño"].ToString());
                    cell.ValueType = typeof(decimal);
                    row.Cells.Add(cell);
                    cell = new DataGridViewTextBoxCell();
                    cell.Value = dr["Unidad Medida"].ToString();
                    row.Cells.Add(cell);
                    cell = new DataGridViewTextBoxCell();
                    if (dr["Cantidad"].ToString().Equals("")) cell.Value = DBNull.Value;
                    else cell.Value = decimal.Parse(dr["Cantidad"].ToString());
                    cell.ValueType = typeof(decimal);
                    row.Cells.Add(cell);
                    cell = new DataGridViewTextBoxCell();
                    if (dr["Precio"].ToString().Equals("")) cell.Value = DBNull.Value;
                    else cell.Value = decimal.Parse(dr["Precio"].ToString());
                    cell.ValueType = typeof(decimal);
                    row.Cells.Add(cell);
                    cell = new DataGridViewTextBoxCell();
                    if (dr["SubTotal"].ToString().Equals("")) cell.Value = DBNull.Value;
                    else cell.Value = decimal.Parse(dr["SubTotal"].ToString());
                    cell.ValueType = typeof(decimal);
                    row.Cells.Add(cell);
                    cell = new DataGridViewCheckBoxCell();
                    cell.ValueType = typeof(bool);
                    bool exento = false;
                    // TryParse leaves the flag false for blank or unrecognised text, so only
                    // "True"/"False" text (in any case) can mark a line exempt.
                    bool.TryParse(dr["Exento"].ToString(), out exento);
                    cell.Value = exento;
                    row.Cells.Add(cell);
                    cell = new DataGridViewTextBoxCell();
                    if (dr["Cantidad Referencia"].ToString().Equals("")) cell.Value = DBNull.Value;
                    else cell.Value = decimal.Parse(dr["Cantidad Referencia"].ToString());
                    cell.ValueType = typeof(decimal);
                    row.Cells.Add(cell);
                    // The reference unit cell is cloned from the column's own template, so it gets
                    // whatever cell type that column uses, not a plain text box.
                    cell = (DataGridViewCell)detalleDestino.Columns["DGVUnidadReferencia"].CellTemplate.Clone();
                    cell.Value = dr["Unidad Referencia"].ToString();
                    row.Cells.Add(cell);
                    cell = new DataGridViewTextBoxCell();
                    if (dr["Precio Referencia"].ToString().Equals("")) cell.Value = DBNull.Value;
                    else cell.Value = decimal.Parse(dr["Precio Referencia"].ToString());
                    cell.ValueType = typeof(decimal);
                    row.Cells.Add(cell);
                    detalleDestino.Rows.Add(row);
                }
                // Runs once, after all rows are added.
                Utilidades.FillAllCells(detalleDestino, false);
            }
            catch (Exception ex)
            {
                // Any parse or cast failure ends the loop, but rows already added stay in both
                // grids; the error is shown to the user.
                new Mensaje(TipoMensaje.Error, "Error al cargar el detalle de la factura.", ex, detalleDestino.FindForm());
            }
        }

        /// <summary>
        /// Adds one negative line for each valid return guide linked to a guide already on the
        /// invoice, unless that return guide is already on the grid. For example, guide codes 15
        /// and 22 in the grid give the list "15,22" in the query's IN clause.
        /// </summary>
        internal void agregaDevolucion(DataGridView dataGridView_detalleFactura, DataGridView documentosReferencia)
        {
            // Built as ",15,22"; the leading comma is removed below.
            string codigosGuias = "";
            foreach (DataGridViewRow dgvr in dataGridView_detalleFactura.Rows)
            {
                // The grid's blank new-entry row is skipped. Codes that do not parse as long are
                // left out of the list.
                if (!dgvr.IsNewRow)
                {
                    if (dgvr.Cells["DGVCodGuia"].Value.ToString() != string.Empty)
                    {
                        long codigoGuia;
                        if (long.TryParse(dgvr.Cells["DGVCodGuia"].Value.ToString(), out codigoGuia))
                            codigosGuias += "," + codigoGuia;
                    }
                }
            }
            // Needs at least one numeric guide code, because Remove(0, 1) must find the leading
            // comma to drop.
            codigosGuias = codigosGuias.Remove(0, 1);
            // The subquery maps the invoice's guide codes (COD_GUIA_DEVUELTA) to the guides that
            // return them (COD_GUIA). Only rows with Vigente=1 are kept.
            DataTable dtgd = new BD_GuiaDespacho().getGuiaDespacho("", "Cualquiera", true, " and Vigente=1 and [Código Guía] in ("
                          + "select COD_GUIA from devolucion where COD_GUIA_DEVUELTA in (" + codigosGuias + "))", false);
            DataTable dt = getDTDetalleFactura();
            // Each return guide is compared with every grid row, so a return guide added by an
            // earlier call is not added twice.
            foreach (DataRow dr in dtgd.Rows)
            {
                bool existe = false;
                foreach (DataGridViewRow dgvr in dataGridView_detalleFactura.Rows)
                {
                    if (!dgvr.IsNewRow)
                    {
                        if (dgvr.Cells["DGVCodGuia"].Value.ToString() != string.Empty)
                        {
                            if (dgvr.Cells["DGVCodGuia"].Value.ToString().Equals(dr["Código Guía"].ToString()))
                            {
                                existe = true;
                            }
                        }
                    }
                }
                if (!existe)
                {
                    DataRow dri = dt.NewRow();
                    dri["Código Guía"] = dr["Código Guía"].ToString();
                    dri["Tipo Documento"] = dr["Tipo Documento"].ToString();
                    dri["Número Guía"] = dr["Número Guía"].ToString();
                    dri["Fecha Guía"] = dr["Fecha Guía"].ToString();
                    dri["Código Cliente"] = dr["Código Cliente"].ToString();
                    dri["Código Sucursal"] = dr["Código Sucursal"].ToString();
                    dri["Código Punto"] = dr["Código Punto Consumo"].ToString();
                    dri["Rut Cliente"] = dr["Rut Cliente"].ToString();
                    dri["Código Producto"] = string.Empty;
                    dri["Descripción"] = "Menos devolución según guía de despacho número: " + dr["Número Guía"].ToString();
                    // Quantity 1 with the guide's negated net as the price gives a subtotal equal
                    // to minus the returned amount.
                    dri["Cantidad"] = 1;
                    // The minus sign is added as text, so a net of 45000 is stored as "-45000".
                    dri["Precio"] = "-" + dr["Neto"].ToString();
                    dri["Exento"] = false;
                    dri["Tamaño"] = string.Empty;
                    dri["Unidad Medida"] = string.Empty;
                    dri["Unidad Referencia"] = string.Empty;
                    dri["Cantidad Referencia"] = string.Empty;
                    dri["Precio Referencia"] = string.Empty;
                    dri["SubTotal"] = string.Empty;
                    dt.Rows.Add(dri);
                }
            }
            // Reuses the normal loader, so each return guide also gets its own reference row.
            setDetalleFactura(dt, dataGridView_detalleFactura, documentosReferencia);
        }

        /// <summary>
        /// Builds the envelope for one invoice. The issuer must have a certificate valid now and an
        /// authorization for this document type whose folio range covers the invoice number.
        /// Otherwise an Exception is thrown before any XML is built. The certificate is loaded
        /// before the document is built because crearDTEXML takes it from envioDTE.
        /// </summary>
        internal EnvioDTE getEnvioDTE(Obj_Factura f, Obj_Cliente cl, DataTable empresa, List<DTE_ReferenciaDocumento> referenciaDoc)
        {
            EnvioDTE envioDTE = new EnvioDTE();
            if (empresa.Rows.Count < 1)
                throw new Exception("No se encuentra la empresa emisora.");

            // The extra filter keeps only certificates whose validity window includes the database
            // server's current time.
            DataTable dtcert = new BD_Certificado().getCertificados(empresa.Rows[0]["Código Certificado"].ToString(),
                "Código Certificado", true, " and getdate() between [Válido Desde] and [Válido Hasta]");

            if (dtcert.Rows.Count < 1)
                throw new Exception("El certificado para la empresa emisora no se encuentra o esta caduco.");

            // The folio must lie in [Folio Desde, Folio Hasta] for the invoice's TipoDT. For
            // example, folio 1234 needs a row with a range such as 1001 to 2000.
            DataTable dtaut = new BD_Autorizacion().getAutorizaciones(empresa.Rows[0]["Nombre Fantasía"].ToString(),
                "Empresa", true, " and [Tipo DT]=" + Convert.ToInt64(f.TipoDT) + " and " + Convert.ToInt64(f.NumeroFactura)
                + " between [Folio Desde] and [Folio Hasta] ");
            if (dtaut.Rows.Count < 1)
                throw new Exception("No se encuentra la autorización del SII para la empresa, folio y tipo de documento que esta usando.");

            // The stored password is decrypted before the certificate bytes are opened.
            envioDTE.Certificado = new BD_Certificado().getCertificado((Byte[])dtcert.Rows[0]["Certificado"], new S_Cifrado().Desencriptar(dtcert.Rows[0]["Contraseña Certificado"].ToString()));
            Autorizacion aut = new Autorizacion();
            aut.setAutorizacion(dtaut.Rows[0]["XML"].ToString());
            DTE_EncabezadoDocumento encabezado = new DTE_EncabezadoDocumento(true);
            // Document id joins folio and type, e.g. folio 1234 of type 33 gives "F1234T33".
            encabezado.DTEid = "F" + f.NumeroFactura + "T" + f.TipoDT;
            encabezado.TipoDTE = f.TipoDT;
            encabezado.Folio = f.NumeroFactura;
            encabezado.Fecha = f.Fecha;
            encabezado.IndicadorServicio = f.IndicadorServicio;
            encabezado.TipoTransaccionVenta = f.TipoVenta;
            encabezado.TipoDespacho = f.TipoDespacho;
            encabezado.FormaPago = f.FormaPago;
            encabezado.TerminosPagoDias = f.DiasCredito;
            encabezado.FechaVencimiento = f.FechaVencimiento;
            //Emisor
            encabezado.RutEmisor = empresa.Rows[0]["Rut"].ToString();
            encabezado.RazonSocialEmisor = empresa.Rows[0]["Razón Social"].ToString();
            encabezado.GiroEmisor = empresa.Rows[0]["Giro"].ToString();
            encabezado.CodigoActividadEconomica = empresa.Rows[0]["Código Actividad Económica"].ToString();
            encabezado.CodigoSucursalSII = empresa.Rows[0]["Código Sucursal SII"].ToString();
            encabezado.DireccionEmisor = empresa.Rows[0]["Dirección Facturación"].ToString();
            encabezado.ComunaEmisor = empresa.Rows[0]["Comuna Facturación"].ToString();
            encabezado.CiudadEmisor = empresa.Rows[0]["Comuna Facturación"].ToString();
            // Receptor
            encabezado.RutReceptor = cl.Rut + "-" + cl.Dv;
            encabezado.RazonSocialReceptor = cl.RazonSocial;
            encabezado.GiroReceptor = cl.Giro;
            encabezado.DireccionReceptor = cl.DireccionFacturacion;
            encabezado.ComunaReceptor = cl.ComunaFacturacion;
            encabezado.CiudadReceptor = cl.CiudadFacturacion;
            // Resumen
            if (f.TotalExento.ToString() != "0")
                encabezado.MontoExento = f.TotalExento;
            encabezado.MontoNeto = f.Neto;
            encabezado.IVA = f.Iva;
            // The rate is written as a whole percentage and is only set when there is VAT. The
            // cast truncates, so a fraction of 0.19 gives 19.
            if (f.Iva.ToString() != "0" & f.Iva.ToString() != string.Empty)
                encabezado.TasaIVA = (int)(Obj_Parametros.Iva * 100);
            encabezado.MontoTotal = f.Total;
            // Hora
            encabezado.TimeStamp = f.FechaImpresion;
            // Transporte
            encabezado.Patente = f.Patente;
            encabezado.PatenteCarro = f.PatenteCarro;
            encabezado.RutTransportista = f.RutTransportista;
            encabezado.NombreChofer = f.Chofer;
            encabezado.RutChofer = f.RutChofer;
            encabezado.ComunaDestino = f.Comuna;
            encabezado.DireccionDestino = f.Direccion;
            encabezado.FechaSalida = f.FechaSalida;
            encabezado.FechaLlegada = f.FechaLlegada;

            List<DTE_DetalleDocumento> detalleDocumento = new List<DTE_DetalleDocumento>();
            List<DTE_DescuentosRecargos> drLista = new List<DTE_DescuentosRecargos>();

            // A null reference list is replaced by an empty one so crearDTEXML always gets a list.
            if (referenciaDoc == null) referenciaDoc = new List<DTE_ReferenciaDocumento>();
            //Detalle
            int count = 1;
            int countdr = 1;

            foreach (DataRow dr in f.DetalleFactura.Rows)
            {
                // The line price decides the line kind: positive is an item, negative is a
                // discount or deduction, zero is an informational item.
                decimal precio = decimal.Parse(dr["Precio Neto"].ToString());
                Tipos.IndicadorExencion indicadorExencion = Tipos.IndicadorExencion.Afecto;
                // bool.Parse needs "True" or "False" text; anything else throws out of the method.
                if (bool.Parse(dr["Exento"].ToString()))
                    indicadorExencion = Tipos.IndicadorExencion.Exento;
                if (precio > 0)
                {
                    // The item amount is quantity times price, rounded to whole units with halves
                    // away from zero. For example, 3 × 1250.5 = 3751.5 becomes 3752.
                    detalleDocumento.Add(new DTE_DetalleDocumento(true)
                    {
                        NombreItem = dr["Descripción"].ToString(),
                        NumeroLineaDetalle = (count++).ToString(),
                        PrecioUnitarioItem = precio,
                        MontoItem = Math.Round(decimal.Parse(dr["Cantidad"].ToString()) * (precio), 0, MidpointRounding.AwayFromZero),
                        CantidadItem = dr["Cantidad"].ToString(),
                        UnidadMedida = "",

                        IndicadorExencion = indicadorExencion,
                        UnidadReferencia = dr["Unidad Referencia"].ToString(),
                        CantidadReferencia = dr["Cantidad Referencia"].ToString(),
                        PrecioReferencia = dr["Precio Referencia"].ToString()
                    });
                }
                else if (precio < 0)
                {
                    string nombreDescuento = dr["Descripción"].ToString();
                    // The gloss is cut to its first 45 characters.
                    if (nombreDescuento.Length > 45)
                        nombreDescuento = nombreDescuento.Substring(0, 45);

                    // The discount value is made positive, e.g. quantity 1 at -45000 gives a 45000
                    // discount of type amount.
                    drLista.Add(new DTE_DescuentosRecargos()
                    {
                        NumeroLinea = countdr++,
                        TipoMovimiento = Tipos.TipoDescuentoRecargo.Descuento,
                        TipoValor = Tipos.TipoValor.Monto,
                        Valor = Math.Round(decimal.Parse(dr["Cantidad"].ToString()) * (precio) * -1, 0, MidpointRounding.AwayFromZero),
                        Glosa = nombreDescuento
                    });
                }
                else
                {
                    // A zero-price line is kept as a named item with amount 0 and no price or
                    // quantity.
                    detalleDocumento.Add(new DTE_DetalleDocumento(true)
                    {
                        NombreItem = dr["Descripción"].ToString(),
                        NumeroLineaDetalle = (count++).ToString(),
                        MontoItem = 0
                    });
                }
            }

            DTE dTE = new DTE();
            // Builds the document XML from header, items, discounts and references, using the
            // folio authorization and the certificate.
            dTE.crearDTEXML(encabezado, detalleDocumento, drLista, referenciaDoc, aut, envioDTE.Certificado);

            EnvioDTE_Caratula caratula = new EnvioDTE_Caratula();
            caratula.RutEmisor = encabezado.RutEmisor.ToString();
            // The carátula receiver is a fixed RUT here, not the client.
            // ImprimiryEnviarFacturaElectronica later builds a second carátula addressed to the
            // client.
            caratula.RutReceptor = "60803000-K";
            // The sender is the RUT stored with the certificate, which may differ from the issuer
            // RUT.
            caratula.RutEnvia = dtcert.Rows[0]["Rut Certificado"].ToString();
            caratula.NumeroResolucion = empresa.Rows[0]["Número Resolución SII"].ToString();
            caratula.FechaResolucion = DateTime.Parse(empresa.Rows[0]["Fecha Resolución SII"].ToString());
            // The envelope id is "SetDoc" when the invoice has no envelope code yet, otherwise
            // "Codigo" plus that code.
            if (f.CodEnvioDTE.ToString() == string.Empty)
                envioDTE.IDEnvioDTE = "SetDoc";
            else
                envioDTE.IDEnvioDTE = "Codigo" + f.CodEnvioDTE.ToString();
            List<DTE> dTEs = new List<DTE>();
            dTEs.Add(dTE);
            envioDTE.Caratula = caratula;
            envioDTE.DTEincluidos = dTEs;
            // Must run after Caratula, DTEincluidos and Certificado are set, since it builds the
            // envelope from them.
            envioDTE.crearEnvioDTEXML(envioDTE);
            return envioDTE;
        }

        /// <summary>
        /// Copies the invoice's print query into the printer's document table. The query yields one
        /// row per detail line, so each output row repeats the header, receiver and transport data
        /// next to that line's product fields.
        /// </summary>
        internal DataTable getDatosImprime(Obj_Factura f, P_DocumentoElectronico pde)
        {
            DataTable dtmov = new BD_Factura().getFacturaImprime(f);

            //Datos para Imprimir
            DataTable dt = pde.getDTDocumento();
            // Column names differ between the two tables, e.g. "Patente Carro" becomes "Patente
            // Acoplado" and "Exenta" becomes "¿Exento?".
            foreach (DataRow dr in dtmov.Rows)
            {
                DataRow dri = dt.NewRow();
                dri["Tipo Documento"] = dr["Tipo Documento"];
                dri["Tipo Guia"] = string.Empty;
                dri["Unidad SII"] = dr["Nombre Sucursal SII"];
                dri["Número Documento"] = dr["Número Factura"];
                dri["Fecha Documento"] = dr["Fecha Factura"];
                dri["Razón Social Emisor"] = dr["Razón Social Empresa"];
                dri["Giro Emisor"] = dr["Giro Empresa"];
                dri["Dirección Emisor"] = dr["Dirección Empresa"];
                dri["Rut Emisor"] = dr["Rut Empresa"];
                dri["Total Neto"] = dr["Neto"];
                dri["Total Iva"] = dr["Iva"];
                dri["Total Otros Impuestos"] = dr["Otros Impuestos"];
                dri["Total Otros Impuestos Recuperables"] = dr["Otros Impuestos Recuperables"];
                dri["Total"] = dr["Total"];
                dri["Total Exento"] = dr["Total Exento"];
                dri["¿Exento?"] = dr["Exenta"];
                dri["Observación"] = dr["Observación"];
                dri["Fecha Vencimiento"] = dr["Fecha Vencimiento"];
                dri["Orden Compra"] = dr["Orden Compra"];
                dri["Nota Pedido"] = dr["Nota Pedido"];
                dri["DTE"] = dr["DTE"];
                dri["TED"] = dr["TED"];
                dri["Vigente"] = dr["Vigente"];
                // Receptor
                dri["Nombre Receptor"] = dr["Nombre Cliente"];
                dri["Razón Social Receptor"] = dr["Razón Social Cliente"];
                dri["Giro Receptor"] = dr["Giro Cliente"];
                dri["Rut Receptor"] = dr["Rut Cliente"];
                dri["Dirección Receptor"] = dr["Dirección Facturación"];
                dri["Comuna Receptor"] = dr["Comuna Facturación"];
                dri["Teléfono Receptor"] = dr["Teléfono"];
                dri["Email Receptor"] = dr["Email"];
                // Transporte
                dri["Chofer"] = dr["Chofer"];
                dri["Rut Chofer"] = dr["Rut Chofer"];
                dri["Patente"] = dr["Patente"];
                dri["Patente Acoplado"] = dr["Patente Carro"];
                dri["Rut Transportista"] = dr["Rut Transportista"];
                dri["Fecha Salida"] = dr["Fecha Salida"];
                dri["Fecha Llegada"] = dr["Fecha Llegada"];
                // Producto
                dri["Código Documento Referencia"] = dr["Código Guía"];
                dri["Número Documento Referencia"] = dr["Número Guía"];
                dri["Fecha Documento Referencia"] = dr["Fecha Guía"];
                dri["Cantidad"] = dr["Cantidad"];
                dri["Descripción"] = dr["Descripción"];
                dri["Precio Neto"] = dr["Precio Neto"];
                dri["Total Unitario"] = dr["Total Unitario"];
                dri["Cantidad Referencia"] = dr["Cantidad Referencia"];
                dri["Unidad Referencia"] = dr["Unidad Referencia"];
                dri["Precio Referencia"] = dr["Precio Referencia"];
                dt.Rows.Add(dri);
            }
            return dt;
        }

        /// <summary>
        /// Turns each reference row that has a guide code into a printed reference with an empty
        /// reason. Rows without a guide code are dropped.
        /// </summary>
        internal DataTable getReferenciasImprime(Obj_Factura f, P_DocumentoElectronico pde)
        {
            DataTable dt = new BD_Factura().getReferenciasFactura(f);

            //Datos para Imprimir
            DataTable dtreferencia = pde.getDTReferenciasAdicionales();
            foreach (DataRow dr in dt.Rows)
            {
                //Referencia
                if (dr["Código Guía"].ToString() != string.Empty)
                {
                    DataRow dge = dtreferencia.NewRow();
                    dge["Número Documento"] = dr["Número Guía"];
                    dge["Tipo Documento"] = dr["Tipo Documento"];
                    dge["Fecha Documento"] = dr["Fecha Guía"];
                    dge["Razón Referencia"] = string.Empty;
                    dtreferencia.Rows.Add(dge);
                }
            }
            return dtreferencia;
        }

        /// <summary>
        /// "opcion" is matched by exact text: the two options ending in "e Imprimir" print, and the
        /// two containing ", Enviar" upload. Any other text does nothing. envioDTE must already
        /// carry the certificate, carátula and signed envelope, as getEnvioDTE's result does. dt
        /// needs at least one row, because the post-upload steps read row 0.
        /// </summary>
        internal void ImprimiryEnviarFacturaElectronica(Obj_Factura f, DataTable empresa, Obj_EnvioDTE edte, EnvioDTE envioDTE, G_Principal prin, string opcion)
        {
            P_DocumentoElectronico pde = new P_DocumentoElectronico();
            DataTable dt = getDatosImprime(f, pde);
            DataTable dtreferencia = getReferenciasImprime(f, pde);

            //Imprime el DTE
            if (opcion == "Guardar, Enviar e Imprimir" ||
                opcion == "Guardar, NO Enviar e Imprimir")
            {
                // The printer receives the same detail and reference tables later used for the
                // PDF.
                pde.Imprimir(dt, empresa, dtreferencia, true, prin);
            }
            //Envia el DTE
            if (opcion == "Guardar, Enviar e Imprimir" ||
                opcion == "Guardar, Enviar y NO Imprimir")
            {
                DialogResult intentarNuevamente = DialogResult.Yes;
                XmlDocument doc = new XmlDocument();
                // Whitespace is kept so the signed XML is sent exactly as stored; reformatting
                // would change the signed content.
                doc.PreserveWhitespace = true;
                // The envelope is read back from the database by the invoice's envelope code, not
                // taken from envioDTE.
                edte.EnvioDTEXML = new BD_EnvioDTE().getEnvioDTE(
                    f.CodEnvioDTE.ToString(), "Código EnvioDTE", true, "", "", true, null).Rows[0]["EnvioDTE"].ToString();
                doc.LoadXml(edte.EnvioDTEXML.ToString());
                // Repeats until an upload succeeds or the user answers anything but Yes. Each
                // attempt requests a new token with the certificate.
                while (intentarNuevamente == DialogResult.Yes)
                {
                    try
                    {
                        // The result list is read as [0] response XML and [1] message text.
                        List<String> resultado = Helper.EnviarDocumento(doc, new BD_EnvioDTE().getToken(envioDTE.Certificado),
                          empresa.Rows[0]["Sitio Web"].ToString(), Tipos.TipoDocumentoEnvioSII.EnvioDTE);
                        edte.RespuestaXML = resultado[0];
                        new BD_EnvioDTE().setEnvioDTE(edte, "Recepcion");
                        intentarNuevamente = DialogResult.No;

                        string errores = string.Empty;
                        foreach (string err in edte.Errores)
                            errores += "\nError: " + err;
                        new Mensaje(TipoMensaje.Informacion, resultado[1],
                            new Exception("Mensaje: " + resultado[1] + "\nStatus: " + edte.Status +
                            "\nTrack ID: " + edte.TrackID + "\nFecha: " + edte.FechaEnvio + errores), prin);
                    }
                    catch
                    {
                        // Any exception in the try block, including one after the response was
                        // stored, leads here and to the retry question.
                        intentarNuevamente = new S_Excepcion().Pregunta("Ocurrió un error al intentar subir el DTE al SII,\n" +
                            "¿Desea intentarlo nuevamente?", "¿Intentarlo de nuevo?");
                    }
                }
                // Only status "0" leads to checking results, building the client copy, the PDF and
                // the email. Any other status ends the method after the upload attempt.
                if (edte.Status.ToString() == "0")
                {
                    //Verifica los resultados de envio con respuesta del sii
                    prin.ComprobarResultadosEnvioDTE();

                    // Re-reads the signed envelope sent to the tax service, so the client copy
                    // contains the same signed document.
                    EnvioDTE core = new EnvioDTE().leerEnvioDTEXML(envioDTE.EnvioDTEFirmado.OuterXml, false);
                    EnvioDTE_Caratula caratula = new EnvioDTE_Caratula();
                    // This carátula is addressed to the client's RUT from the print data.
                    // Resolution number, date and envelope id are rebuilt as in getEnvioDTE.
                    caratula.RutEmisor = dt.Rows[0]["Rut Emisor"].ToString();
                    caratula.RutReceptor = dt.Rows[0]["Rut Receptor"].ToString();
                    caratula.RutEnvia = envioDTE.Caratula.RutEnvia;
                    caratula.NumeroResolucion = empresa.Rows[0]["Número Resolución SII"].ToString();
                    caratula.FechaResolucion = DateTime.Parse(empresa.Rows[0]["Fecha Resolución SII"].ToString());
                    if (f.CodEnvioDTE.ToString() == string.Empty)
                        core.IDEnvioDTE = "SetDoc";
                    else
                        core.IDEnvioDTE = "Codigo" + f.CodEnvioDTE.ToString();
                    core.Caratula = caratula;
                    core.Certificado = envioDTE.Certificado;
                    // Re-signs with the same certificate. The result replaces edte.EnvioDTEXML, so
                    // the client gets this version.
                    core.crearEnvioDTEXML(core);
                    edte.EnvioDTEXML = core.EnvioDTEFirmado.OuterXml;

                    // The PDF is written to the temp folder and named from folio, type and a
                    // timestamp to the second, e.g. "DTE_F1234T33P" plus the timestamp. The
                    // timestamp keeps repeated prints from sharing a file name.
                    Obj_Archivo archivo = new Obj_Archivo(Path.GetTempPath(), "DTE_F" + dt.Rows[0]["Número Documento"].ToString() +
                        "T" + dt.Rows[0]["Tipo Documento"].ToString() + "P" + DateTime.Now.ToString("yyyyMMddHHmmss"), "pdf");
                    archivo.NumeroDocumento = dt.Rows[0]["Número Documento"].ToString();
                    archivo.TipoDocumento = dt.Rows[0]["Tipo Documento"].ToString();
                    archivo.DescripcionTipoDocumento = Utilidades.AgregarEspaciosEnLetraCapital(((Tipos.TipoDT)int.Parse(dt.Rows[0]["Tipo Documento"].ToString())).ToString(), false);
                    archivo.FechaDocumento = dt.Rows[0]["Fecha Documento"].ToString();
                    archivo.MontoTotal = dt.Rows[0]["Total"].ToString();
                    // Writes the PDF to disk first; the file bytes are then read into the
                    // attachment.
                    new P_DocumentoElectronicoPDF().Imprimir(dt, empresa, dtreferencia, false, archivo.RutaCompleta);
                    archivo.DatosArchivo = Utilidades.GetBytesDesdeArchivo(archivo.RutaCompleta);
                    edte.ArchivosPDF = new List<Obj_Archivo>() { archivo };
                    // No email is sent when the client has no email address.
                    if (!string.IsNullOrEmpty(edte.EmailCliente.ToString()))
                    {
                        // The email runs on a background task that is not awaited, so this method
                        // returns before sending finishes. A failure is only reported by the
                        // warning message from that task.
                        Task.Run(async () =>
                        {
                            try
                            {
                                await new BD_EnvioDTE().notificarCliente(edte, false);
                            }
                            catch (Exception ex)
                            {
                                new Mensaje(TipoMensaje.Advertencia, "No se pudo enviar el email al cliente, ocurrió el siguiente error: " + ex.Message, ex, prin);
                            }
                        });
                    }
                }

            }
        }
        /// <summary>
        /// Fills a grid row's reference quantity and price from its quantity, net price and package
        /// size. All five source cells must be non-empty; otherwise the row is left unchanged. A
        /// null conversion table is loaded from the database.
        /// </summary>
        internal void CalculaReferencia(DataGridViewRow dgr, DataTable conversiones)
        {
            if (conversiones == null)
                conversiones = new BD_UnidadMedida().getConversiones();
            if (dgr.Cells["DGVPrecioNeto"].Value.ToString() != string.Empty &&
                dgr.Cells["DGVUnidadReferencia"].Value.ToString() != string.Empty &&
                dgr.Cells["DGVCantidad"].Value.ToString() != string.Empty &&
                dgr.Cells["DGVTamano"].Value.ToString() != string.Empty &&
                dgr.Cells["DGVMedida"].Value.ToString() != string.Empty)
            {
                decimal precio = decimal.Parse(dgr.Cells["DGVPrecioNeto"].Value.ToString());
                // Bulk units: a reference unit containing "KG" or "LT" converts per package size.
                // Any unit other than KG, LT or UN leaves the reference cells as they are.
                if (dgr.Cells["DGVUnidadReferencia"].Value.ToString().Contains("KG") |
                    dgr.Cells["DGVUnidadReferencia"].Value.ToString().Contains("LT"))
                {
                    decimal cantidad = decimal.Parse(dgr.Cells["DGVCantidad"].Value.ToString());
                    // GetTamanoGranel must return a nonzero size, because the price is divided by
                    // it below.
                    decimal tamano = Utilidades.GetTamanoGranel(conversiones,
                                    dgr.Cells["DGVTamano"].Value.ToString(),
                                    dgr.Cells["DGVMedida"].Value.ToString());
                    // For example, 10 packs of size 25 at a net price of 30000 give a reference
                    // quantity of 250 and a reference price of 1200.
                    dgr.Cells["DGVCantidadReferencia"].Value = Math.Round(cantidad * tamano, 2);
                    dgr.Cells["DGVPrecioReferencia"].Value =
                        Math.Round(precio / tamano, 0, MidpointRounding.AwayFromZero);
                }
                else if (dgr.Cells["DGVUnidadReferencia"].Value.ToString().Contains("UN"))
                {
                    // Per unit, the reference equals the line itself. The cast needs DGVPrecioNeto
                    // to hold a boxed decimal, not text.
                    dgr.Cells["DGVCantidadReferencia"].Value = dgr.Cells["DGVCantidad"].Value;
                    dgr.Cells["DGVPrecioReferencia"].Value =
                        Math.Round((decimal)dgr.Cells["DGVPrecioNeto"].Value, 0, MidpointRounding.AwayFromZero);
                }
            }
        }
    }
}
