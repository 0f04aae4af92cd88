/*
 * Converts dispatch-guide data between DataTables, a DataGridView and electronic-document objects,
 * and drives printing and upload. setDetalleGuia fills a grid from a product table whose columns
 * match those built by getDTDetalleGuia, plus three optional reference columns. getEnvioDTE reads
 * the issuer's certificate and folio authorization from the database, builds a header and item or
 * discount lines from the guide and client, and wraps the resulting DTE in an envelope.
 * ImprimiryEnviarGuiaElectronica takes that envelope and a stored record, then prints, uploads
 * with a user-driven retry loop and, on status "0", rebuilds the envelope, writes a PDF and emails
 * the client in the background. getDatosImprime maps the database print query into the document
 * table the printers consume.
 */
using dte;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.WebSockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml;
using Util;
using static Ventas.G_Principal;

namespace Ventas
{
    /// <summary>
    /// The class has no fields; each method creates the database, printing and cipher helpers it
    /// needs, so an instance carries no state between calls.
    /// </summary>
    public class GH_Guia
    {
        /// <summary>
        /// Appends one grid row per product row and never clears rows already in the grid. Cells
        /// are added by position, so their order must match the column order of the grid. A parse
        /// failure on any row stops the loop: rows added before it stay, and the error is shown to
        /// the user.
        /// </summary>
        internal void setDetalleGuia(DataTable productos, DataGridView dataGridView_detalleGuia)
        {
            try
            {
                // Each product row yields one grid row, and an empty table adds nothing.
                foreach (DataRow row in productos.Rows)
                {
                    // The row is assembled detached and added only at the end of the iteration, so
                    // a row whose parsing fails partway never reaches the grid.
                    DataGridViewRow _row = new DataGridViewRow();

                    DataGridViewCell cell;
                    cell = new DataGridViewTextBoxCell();
                    cell.Value = row["Código Producto"].ToString();
                    _row.Cells.Add(cell);

                    cell = new DataGridViewTextBoxCell();
                    cell.Value = row["Producto"].ToString();
                    _row.Cells.Add(cell);

                    cell = new DataGridViewTextBoxCell();
                    cell.Value = row["Descripción"].ToString();
                    _row.Cells.Add(cell);

                    cell = new DataGridViewTextBoxCell();
                    // Tamaño is rounded to two decimals away from zero, so "1.005" becomes 1.01.
                    // decimal.Parse uses the current culture's separators. Unlike the columns
                    // below, an empty Tamaño is not special-cased: Parse throws, and the loop
                    // stops in the catch.
                    cell.Value = decimal.Round(decimal.Parse(row["Tamaño"].ToString()), 2, MidpointRounding.AwayFromZero);
                    // Declaring the cell's ValueType as decimal makes the grid treat its value as
                    // a number when formatting and parsing edits.
                    cell.ValueType = typeof(decimal);
                    _row.Cells.Add(cell);

                    cell = new DataGridViewTextBoxCell();
                    cell.Value = row["Unidad Medida"].ToString();
                    _row.Cells.Add(cell);

                    cell = new DataGridViewTextBoxCell();
                    cell.Value = row["Tipo Producto"].ToString();
                    _row.Cells.Add(cell);

                    cell = new DataGridViewTextBoxCell();
                    // An empty Cantidad is stored as DBNull rather than zero, so the cell shows
                    // blank. A DBNull in the source also converts to "" and takes this branch.
                    if (row["Cantidad"].ToString().Equals(""))
                        cell.Value = DBNull.Value;
                    else
                        cell.Value = decimal.Parse(row["Cantidad"].ToString());
                    cell.ValueType = typeof(decimal);
                    _row.Cells.Add(cell);

                    cell = new DataGridViewTextBoxCell();
                    // Precio Unitario and the price and tax columns after it follow the same rule:
                    // empty text becomes DBNull, and anything else must parse as a decimal.
                    if (row["Precio Unitario"].ToString().Equals(""))
                        cell.Value = DBNull.Value;
                    else
                        cell.Value = decimal.Parse(row["Precio Unitario"].ToString());
                    cell.ValueType = typeof(decimal);
                    _row.Cells.Add(cell);

                    cell = new DataGridViewTextBoxCell();
                    if (row["Precio Total"].ToString().Equals(""))
                        cell.Value = DBNull.Value;
                    else
                        cell.Value = decimal.Parse(row["Precio Total"].ToString());
                    cell.ValueType = typeof(decimal);
                    _row.Cells.Add(cell);

                    cell = new DataGridViewTextBoxCell();
                    if (row["Impuesto"].ToString().Equals(""))
                        cell.Value = DBNull.Value;
                    else
                        cell.Value = decimal.Parse(row["Impuesto"].ToString());
                    cell.ValueType = typeof(decimal);
                    _row.Cells.Add(cell);

                    cell = new DataGridViewTextBoxCell();
                    if (row["Valor Impuesto"].ToString().Equals(""))
                        cell.Value = DBNull.Value;
                    else
                        cell.Value = decimal.Parse(row["Valor Impuesto"].ToString());
                    cell.ValueType = typeof(decimal);
                    _row.Cells.Add(cell);

                    cell = new DataGridViewTextBoxCell();
                    if (row["Precio Lista"].ToString().Equals(""))
                        cell.Value = DBNull.Value;
                    else
                        cell.Value = decimal.Parse(row["Precio Lista"].ToString());
                    cell.ValueType = typeof(decimal);
                    _row.Cells.Add(cell);

                    cell = new DataGridViewTextBoxCell();
                    // Unlike the columns above, an empty Peso Bruto becomes 0. Math.Round with no
                    // mode rounds half to even, so 2.345 gives 2.34, whereas Tamaño's AwayFromZero
                    // would give 2.35.
                    if (row["Peso Bruto"].ToString().Equals(""))
                        cell.Value = decimal.Zero;
                    else
                        cell.Value = System.Math.Round(decimal.Parse(row["Peso Bruto"].ToString()), 2);
                    cell.ValueType = typeof(decimal);
                    _row.Cells.Add(cell);

                    //Si es que existe la columna, agregarla
                    if (productos.Columns.Contains("Unidad Referencia"))
                    {
                        // This cell is cloned from the grid column's own template, so it gets that
                        // column's cell type instead of a plain text cell. If the grid has no
                        // DGVUnidadReferencia column, the lookup yields null and the exception is
                        // caught below.
                        cell = (DataGridViewCell)dataGridView_detalleGuia.Columns["DGVUnidadReferencia"].CellTemplate.Clone();
                        cell.Value = row["Unidad Referencia"].ToString();
                        _row.Cells.Add(cell);

                        cell = new DataGridViewTextBoxCell();
                        // The Contains check covers only Unidad Referencia; Cantidad Referencia
                        // and Precio Referencia must also exist, or the row indexer throws. An
                        // empty value here becomes string.Empty, not DBNull as in the columns
                        // above.
                        if (row["Cantidad Referencia"].ToString().Equals(""))
                            cell.Value = string.Empty;
                        else
                            cell.Value = System.Math.Round(decimal.Parse(row["Cantidad Referencia"].ToString()), 2);
                        cell.ValueType = typeof(decimal);
                        _row.Cells.Add(cell);

                        cell = new DataGridViewTextBoxCell();
                        if (row["Precio Referencia"].ToString().Equals(""))
                            cell.Value = string.Empty;
                        else
                            cell.Value = System.Math.Round(decimal.Parse(row["Precio Referencia"].ToString()), 2);
                        cell.ValueType = typeof(decimal);
                        _row.Cells.Add(cell);
                    }


                    // This is reached only after every cell of the row was built without error.
                    dataGridView_detalleGuia.Rows.Add(_row);
                }
            }
            catch (Exception ex)
            {
                // FindForm supplies the form that hosts the grid as the message owner; it returns
                // null when the grid is not placed on a form.
                new Mensaje(TipoMensaje.Error, "Error al cargar el detalle de la guía de despacho.", ex, dataGridView_detalleGuia.FindForm());
            }
        }

        /// <summary>
        /// Returns an empty table with the same 13 column names that setDetalleGuia reads, all of
        /// the default string type. It has no reference columns, so setDetalleGuia skips the three
        /// reference cells for rows from this table.
        /// </summary>
        internal DataTable getDTDetalleGuia()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Código Producto");
            dt.Columns.Add("Producto");
            dt.Columns.Add("Descripción");
            dt.Columns.Add("Tamaño");
            dt.Columns.Add("Unidad Medida");
            dt.Columns.Add("Tipo Producto");
            dt.Columns.Add("Cantidad");
            dt.Columns.Add("Precio Unitario");
            dt.Columns.Add("Precio Total");
            dt.Columns.Add("Impuesto");
            dt.Columns.Add("Valor Impuesto");
            dt.Columns.Add("Precio Lista");
            dt.Columns.Add("Peso Bruto");

            return dt;
        }


        /// <summary>
        /// The checks run in order: issuer, then a valid certificate, then a folio authorization.
        /// Each missing piece throws, so no envelope is built without all three. Only the first
        /// empresa row is ever used.
        /// </summary>
        internal EnvioDTE getEnvioDTE(Obj_GuiaDespacho gu, Obj_Cliente cl, DataTable empresa, List<DTE_ReferenciaDocumento> referenciaDoc)
        {
            EnvioDTE envioDTE = new EnvioDTE();

            if (empresa.Rows.Count < 1)
                throw new Exception("No se encuentra la empresa emisora.");
            // The extra SQL filter keeps only certificates whose validity range contains the
            // database server's current date, so an expired certificate gives zero rows.
            DataTable dt_certificado = new BD_Certificado().getCertificados(empresa.Rows[0]["Código Certificado"].ToString(), "Código Certificado", true, " and getdate() between [Válido Desde] and [Válido Hasta]");
            if (dt_certificado.Rows.Count < 1)
                throw new Exception("El certificado para la empresa emisora no se encuentra o esta caduco.");
            // The guide's type and number are placed in the SQL text, and the number must fall
            // between Folio Desde and Folio Hasta. For example, folio 150 matches a range of 101
            // to 200 of the same type.
            DataTable dt = new BD_Autorizacion().getAutorizaciones(empresa.Rows[0]["Nombre Fantasía"].ToString(), "Empresa", true, " and [Tipo DT]=" + gu.TipoDT + " and " + gu.NumeroGuia + " between [Folio Desde] and [Folio Hasta] ");
            if (dt.Rows.Count < 1)
                throw new Exception("No se encuentra la autorización del SII para la empresa, folio y tipo de documento que esta usando.");

            // The stored certificate password is decrypted first, because getCertificado needs it
            // to open the certificate bytes.
            string contrasena = new S_Cifrado().Desencriptar(dt_certificado.Rows[0]["Contraseña Certificado"].ToString());
            envioDTE.Certificado = new BD_Certificado().getCertificado((byte[])dt_certificado.Rows[0]["Certificado"], contrasena);

            Autorizacion folios = new Autorizacion();
            // The authorization XML loaded here is passed to crearDTEXML below together with the
            // certificate.
            folios.setAutorizacion(dt.Rows[0]["XML"].ToString());

            // datos empresa emisora
            DTE_EncabezadoDocumento encabezado = new DTE_EncabezadoDocumento(true);
            // The id joins the folio and type. For example, NumeroGuia 1234 and TipoDT 5 give
            // "G1234T5".
            encabezado.DTEid = "G" + gu.NumeroGuia + "T" + gu.TipoDT;
            encabezado.TipoDTE = gu.TipoDT;
            encabezado.Folio = gu.NumeroGuia;
            encabezado.Fecha = gu.Fecha;
            encabezado.TipoGuia = gu.TipoGuia;
            encabezado.TipoDespacho = gu.TipoDespacho;

            encabezado.RutEmisor = empresa.Rows[0]["Rut"].ToString();
            encabezado.RazonSocialEmisor = empresa.Rows[0]["Razón Social"].ToString();
            encabezado.GiroEmisor = empresa.Rows[0]["Giro"].ToString();
            encabezado.CodigoActividadEconomica = empresa.Rows[0]["Código Actividad Económica"].ToString();
            encabezado.CodigoSucursalSII = empresa.Rows[0]["Código Sucursal SII"].ToString();
            encabezado.DireccionEmisor = empresa.Rows[0]["Dirección Facturación"].ToString();
            encabezado.ComunaEmisor = empresa.Rows[0]["Comuna Facturación"].ToString();
            // CiudadEmisor is read from the same Comuna Facturación column as ComunaEmisor.
            encabezado.CiudadEmisor = empresa.Rows[0]["Comuna Facturación"].ToString();

            // datos cliente receptor
            encabezado.RutReceptor = cl.Rut?.ToString() + "-" + cl.Dv?.ToString();
            encabezado.RazonSocialReceptor = cl.RazonSocial;
            encabezado.GiroReceptor = cl.Giro;
            encabezado.DireccionReceptor = cl.DireccionFacturacion;
            encabezado.ComunaReceptor = cl.ComunaFacturacion;
            encabezado.CiudadReceptor = cl.CiudadFacturacion;

            // montos totales
            encabezado.MontoNeto = gu.Neto;
            encabezado.IVA = gu.Iva;
            // TasaIVA is set only when the IVA amount's text is neither "0" nor empty. The cast to
            // int truncates, so a parameter of 0.195 gives 19.
            if (gu.Iva.ToString() != "0" & gu.Iva.ToString() != string.Empty)
                encabezado.TasaIVA = (int)(Obj_Parametros.Iva * 100);
            encabezado.MontoTotal = gu.Total;
            // The header's TimeStamp comes from the guide's print date, not from the current time.
            encabezado.TimeStamp = gu.FechaImpresion;

            encabezado.Patente = gu.Patente;
            encabezado.NombreChofer = gu.Chofer;
            encabezado.RutChofer = gu.RutChofer;
            encabezado.ComunaDestino = gu.ComunaDespacho;
            encabezado.DireccionDestino = gu.DireccionDespacho;
            encabezado.PatenteCarro = gu.PatenteCarro;
            encabezado.RutTransportista = gu.RutTransportista;
            encabezado.FechaSalida = gu.FechaSalida;
            encabezado.FechaLlegada = gu.FechaLlegada;

            // detalle
            List<DTE_DetalleDocumento> detalleDocumento = new List<DTE_DetalleDocumento>();
            List<DTE_DescuentosRecargos> descuentosRecargos = new List<DTE_DescuentosRecargos>();
            // A null reference list is replaced by an empty one, so crearDTEXML always receives a
            // list.
            if (referenciaDoc == null)
                referenciaDoc = new List<DTE_ReferenciaDocumento>();

            int nLinDet = 1, nLinDR = 1;
            decimal precioArt;
            foreach (Obj_GuiaDespacho dp in gu.Detalle)
            {
                // The sign of the unit price decides where the line goes: positive and zero prices
                // become item lines, and negative prices become discounts.
                precioArt = System.Convert.ToDecimal(dp.PrecioUnitarioNeto);
                Tipos.IndicadorExencion indicadorExencion = Tipos.IndicadorExencion.NoSeIndicaAfecto;
                // MontoItem is quantity times price rounded to whole units, away from zero. For
                // example, 3 × 10.5 = 31.5 becomes 32.
                if (precioArt > 0)
                {
                    detalleDocumento.Add(new DTE_DetalleDocumento(true)
                    {                        
                        NombreItem = dp.Producto.ToString() + " " + dp.Descripcion?.ToString(),
                        NumeroLineaDetalle = (nLinDet++).ToString(),
                        PrecioUnitarioItem = precioArt,
                        MontoItem = decimal.Round(System.Convert.ToDecimal(dp.Cantidad) * precioArt, 0, MidpointRounding.AwayFromZero),
                        CantidadItem = dp.Cantidad.ToString(),
                        UnidadMedida = string.Empty,
                        IndicadorExencion = indicadorExencion,
                        UnidadReferencia = dp.UnidadMedidaReferencia,
                        CantidadReferencia = dp.CantidadReferencia,
                        PrecioReferencia = dp.PrecioReferencia
                    });
                }
                else if (precioArt == 0)
                {
                    // A zero-price line leaves PrecioUnitarioItem unset, and its MontoItem works
                    // out to 0.
                    detalleDocumento.Add(new DTE_DetalleDocumento(true)
                    {
                        NombreItem = dp.Producto.ToString() + " " + dp.Descripcion?.ToString(),
                        NumeroLineaDetalle = (nLinDet++).ToString(),
                        MontoItem = decimal.Round(System.Convert.ToDecimal(dp.Cantidad) * precioArt, 0, MidpointRounding.AwayFromZero),
                        CantidadItem = dp.Cantidad.ToString(),
                        UnidadMedida = string.Empty,
                        IndicadorExencion = indicadorExencion,
                        UnidadReferencia = dp.UnidadMedidaReferencia,
                        CantidadReferencia = dp.CantidadReferencia,
                        PrecioReferencia = dp.PrecioReferencia
                    });
                }
                else if (precioArt < 0)
                {
                    // A negative price becomes a global discount instead of an item line. Its text
                    // is cut to 45 characters, and its Valor is the positive amount: quantity 2 at
                    // -15.25 is 30.5, which rounds to 31.
                    String glosaDR = dp.Producto.ToString() + " " + dp.Descripcion.ToString();
                    if (glosaDR.Length > 45)
                        glosaDR = glosaDR.Substring(0, 45);
                    descuentosRecargos.Add(
                        new DTE_DescuentosRecargos()
                        {
                            NumeroLinea = nLinDR++,
                            TipoMovimiento = Tipos.TipoDescuentoRecargo.Descuento,
                            TipoValor = Tipos.TipoValor.Monto,
                            Valor = decimal.Round(System.Convert.ToDecimal(dp.Cantidad) * precioArt * -1, 0, MidpointRounding.AwayFromZero),
                            Glosa = glosaDR,
                        }
                        );
                }
                else
                {
                    detalleDocumento.Add(new DTE_DetalleDocumento(true)
                    {
                        NombreItem = dp.Producto.ToString() + " " + dp.Descripcion.ToString(),
                        NumeroLineaDetalle = (nLinDet++).ToString(),
                        MontoItem = 0
                    });
                }
            }

            DTE dte = new DTE();
            // crearDTEXML receives the header, both line lists, the references, the folio
            // authorization and the certificate. The dte instance it fills is then placed in the
            // envelope.
            dte.crearDTEXML(encabezado, detalleDocumento, descuentosRecargos, referenciaDoc, folios, envioDTE.Certificado);

            // Envío DTE
            // caratula envío
            EnvioDTE_Caratula caratula = new EnvioDTE_Caratula();
            caratula.RutEmisor = encabezado.RutEmisor.ToString();
            // The envelope's receptor RUT is a fixed string, unlike the header's receptor, which
            // is the client.
            caratula.RutReceptor = "60803000-K";
            // The sender RUT comes from the certificate row, not from the issuer.
            caratula.RutEnvia = dt_certificado.Rows[0]["Rut Certificado"].ToString();
            caratula.NumeroResolucion = empresa.Rows[0]["Número Resolución SII"].ToString();
            // DateTime.Parse follows the current culture, and a value it cannot read throws out of
            // this method.
            caratula.FechaResolucion = DateTime.Parse(empresa.Rows[0]["Fecha Resolución SII"].ToString());
            // Frima del EnvioDTE
            if (gu.CodEnvioDTE.ToString() == string.Empty)
                envioDTE.IDEnvioDTE = "SetDoc";
            else
                envioDTE.IDEnvioDTE = "Codigo" + gu.CodEnvioDTE.ToString();
            // The envelope id set above is "SetDoc" when CodEnvioDTE has no text, and otherwise,
            // for example, "Codigo77". The envelope holds just this one DTE.
            List<DTE> listaDTE = new List<DTE>();
            listaDTE.Add(dte);
            envioDTE.Caratula = caratula;
            envioDTE.DTEincluidos = listaDTE;
            // Caratula, DTEincluidos and Certificado are all assigned before this call, which
            // receives the envelope itself as its argument.
            envioDTE.crearEnvioDTEXML(envioDTE);

            return envioDTE;
        }

        /// <summary>
        /// opcion must equal one of the exact menu strings. Any other value only builds the print
        /// data and then returns without printing or sending.
        /// </summary>
        internal void ImprimiryEnviarGuiaElectronica(Obj_GuiaDespacho gu, DataTable empresa, Obj_EnvioDTE edte, EnvioDTE envioDTE, G_Principal prin, string opcion)
        {
            P_DocumentoElectronico pde = new P_DocumentoElectronico();

            // The print data is built first because printing, the rebuilt caratula and the PDF
            // fields all read from it.
            DataTable dt = getDatosImprime(gu, pde);

            // Imprimir
            if (opcion == "Guardar, Enviar e Imprimir"
                | opcion == "Guardar, NO Enviar e Imprimir")
            {
                pde.Imprimir(dt, empresa, null, true, prin);
            }

            // Enviar
            if (opcion == "Guardar, Enviar e Imprimir"
                | opcion == "Guardar, Enviar y NO Imprimir")
            {
                // The loop flag starts as Yes, so the upload is attempted at least once.
                DialogResult resEnvio = DialogResult.Yes;

                //se carga el objeto con el DTE_EnvioDTE Guardado en la base
                XmlDocument xmlEnvioXML = new XmlDocument();
                // Keeping whitespace leaves the stored XML text exactly as saved, which matters
                // when it carries a signature.
                xmlEnvioXML.PreserveWhitespace = true;
                // The envelope is reloaded from the database by the guide's CodEnvioDTE. If no row
                // is found, Rows[0] throws, and this happens outside the retry loop.
                edte.EnvioDTEXML = new BD_EnvioDTE().getEnvioDTE(gu.CodEnvioDTE.ToString(), "Código EnvioDTE", true, "", "", true, null).Rows[0]["EnvioDTE"].ToString();
                xmlEnvioXML.LoadXml(edte.EnvioDTEXML.ToString());

                while (resEnvio == DialogResult.Yes)
                {
                    try
                    {
                        // Each attempt requests a fresh token with the certificate and uploads to
                        // the issuer's Sitio Web. The first reply element is saved as the response
                        // XML, and the second is the message shown to the user.
                        List<string> respUpload = Helper.EnviarDocumento(xmlEnvioXML, new BD_EnvioDTE().getToken(envioDTE.Certificado), empresa.Rows[0]["Sitio Web"].ToString());
                        edte.RespuestaXML = respUpload[0];
                        // The record is saved under "Recepcion" before the flag is set to No, so a
                        // failure while saving falls into the catch and offers a retry.
                        new BD_EnvioDTE().setEnvioDTE(edte, "Recepcion");
                        resEnvio = DialogResult.No;
                        string errores = string.Empty;
                        foreach (string e in edte.Errores)
                            errores += "\nError: " + e;
                        new Mensaje(TipoMensaje.Informacion, respUpload[1], new Exception($"Mensaje: {respUpload[1]}" + $"\nStatus: {edte.Status?.ToString()}" + $"\nTrack ID: {edte.TrackID?.ToString()}" + $"\nFecha: {edte.FechaEnvio?.ToString()}" + errores), prin);
                    }
                    catch
                    {
                        // Any failure in the attempt asks the user. Yes loops again, and any other
                        // answer leaves the loop with whatever state edte then holds.
                        resEnvio = new S_Excepcion().Pregunta("Ocurrió un error al intentar subir el DTE al SII,\n¿Desea intentarlo nuevamente?", "¿Intentarlo de nuevo?");
                    }
                }

                // The follow-up below runs only when the saved status text is "0".
                if (edte.Status.ToString() == "0")
                {
                    //Comprobar el estado de un DTE enviado
                    prin.ComprobarResultadosEnvioDTE();

                    // The envelope is read back from the XML held in envioDTE.EnvioDTEFirmado, and
                    // its caratula is then replaced.
                    EnvioDTE enviodte = new EnvioDTE().leerEnvioDTEXML(envioDTE.EnvioDTEFirmado.OuterXml, false);

                    EnvioDTE_Caratula caratula = new EnvioDTE_Caratula();
                    caratula.RutEmisor = dt.Rows[0]["Rut Emisor"].ToString();
                    // Here the receptor is the client's RUT from the print data, unlike the fixed
                    // receptor used in getEnvioDTE.
                    caratula.RutReceptor = dt.Rows[0]["Rut Receptor"].ToString();
                    caratula.RutEnvia = envioDTE.Caratula.RutEnvia;
                    caratula.NumeroResolucion = empresa.Rows[0]["Número Resolución SII"].ToString();
                    caratula.FechaResolucion = DateTime.Parse(empresa.Rows[0]["Fecha Resolución SII"].ToString());
                    // Frima del EnvioDTE
                    if (gu.CodEnvioDTE.ToString() == string.Empty)
                        enviodte.IDEnvioDTE = "SetDoc";
                    else
                        enviodte.IDEnvioDTE = "Codigo" + gu.CodEnvioDTE.ToString();
                    enviodte.Caratula = caratula;
                    // The certificate is set before crearEnvioDTEXML, the same order getEnvioDTE
                    // uses.
                    enviodte.Certificado = envioDTE.Certificado;
                    enviodte.crearEnvioDTEXML(enviodte);

                    // The rebuilt envelope replaces edte.EnvioDTEXML for the client notification.
                    // This method does not call setEnvioDTE again afterwards.
                    edte.EnvioDTEXML = enviodte.EnvioDTEFirmado.OuterXml;

                    // The PDF goes to the temp folder under a name made of the document number,
                    // type and a yyyyMMddHHmmss stamp, so repeated sends get new names unless they
                    // fall within the same second.
                    Obj_Archivo archivo = new Obj_Archivo(
                        System.IO.Path.GetTempPath(),//Carpeta temporal
                        "DTE_G" + dt.Rows[0]["Número Documento"].ToString() + "T" + dt.Rows[0]["Tipo Documento"].ToString() + "P" + DateTime.Now.ToString("yyyyMMddHHmmss")
                        , "pdf");
                    archivo.NumeroDocumento = dt.Rows[0]["Número Documento"].ToString();
                    archivo.TipoDocumento = dt.Rows[0]["Tipo Documento"].ToString();
                    // The type code is parsed to an int and cast to Tipos.TipoDT, and the enum
                    // name, passed through AgregarEspaciosEnLetraCapital, becomes the description.
                    // A code with no matching member prints as its digits.
                    archivo.DescripcionTipoDocumento = Utilidades.AgregarEspaciosEnLetraCapital(((Tipos.TipoDT)int.Parse(dt.Rows[0]["Tipo Documento"].ToString())).ToString(), false);
                    archivo.FechaDocumento = dt.Rows[0]["Fecha Documento"].ToString();
                    archivo.MontoTotal = dt.Rows[0]["Total"].ToString();

                    //Imprimir y guardar en disco
                    new P_DocumentoElectronicoPDF().Imprimir(dt, empresa, null, false, archivo.RutaCompleta);

                    //PDF a bytes
                    archivo.DatosArchivo = Utilidades.GetBytesDesdeArchivo(archivo.RutaCompleta);

                    //Enviar email al cliente
                    edte.ArchivosPDF = new List<Obj_Archivo>() { archivo };
                    // The email is sent only when the client's email text is not empty. Nothing
                    // awaits the task, so this method returns at once, and the task catches its
                    // own exceptions and reports them as a warning.
                    if (!string.IsNullOrEmpty(edte.EmailCliente.ToString()))//no nulo
                        Task.Run(async () =>
                        {
                            try
                            {
                                await new BD_EnvioDTE().notificarCliente(edte, false);
                            }
                            catch (Exception ex)
                            {
                                new Mensaje(TipoMensaje.Advertencia, "Ocurrió un error al intentar enviar el email al cliente.", ex, prin);
                            }
                        });

                }
            }
        }

        /// <summary>
        /// Each row of the guide print query becomes one row in the document table from
        /// pde.getDTDocumento. Guide columns are renamed to the generic document names, for example
        /// Número Guia to Número Documento. A name missing from that table makes the assignment
        /// throw.
        /// </summary>
        internal DataTable getDatosImprime(Obj_GuiaDespacho gu, P_DocumentoElectronico pde)
        {
            DataTable dt = new BD_GuiaDespacho().getGuiaImprime(gu);

            DataTable dt_document = pde.getDTDocumento();
            foreach (DataRow row in dt.Rows)
            {
                DataRow newDocument = dt_document.NewRow();
                newDocument["Tipo Documento"] = row["Tipo Documento"];
                newDocument["Tipo Guia"] = row["Tipo Guia"];
                newDocument["Unidad SII"] = row["Nombre Sucursal SII"];
                newDocument["Número Documento"] = row["Número Guia"];
                newDocument["Fecha Documento"] = row["Fecha Guia"];
                // Emisor
                newDocument["Razón Social Emisor"] = row["Razón Social Empresa"];
                newDocument["Giro Emisor"] = row["Giro Empresa"];
                newDocument["Dirección Emisor"] = row["Dirección Empresa"];
                newDocument["Rut Emisor"] = row["Rut Empresa"];
                // totales
                newDocument["Total Neto"] = row["Neto"];
                newDocument["Total Iva"] = row["IVA"];
                newDocument["Total Otros Impuestos"] = row["Otros Impuestos"];
                // Fields that a guide does not carry are filled with empty strings, and ¿Exento?
                // with false, so the shared print layout finds every column set.
                newDocument["Total Otros Impuestos Recuperables"] = string.Empty;
                newDocument["Total"] = row["Total"];
                newDocument["Total Exento"] = string.Empty;
                newDocument["¿Exento?"] = false;
                newDocument["Observación"] = row["Observación"];
                newDocument["Fecha Vencimiento"] = string.Empty;
                //Nota pedido
                newDocument["Nota Pedido"] = row["Nota Pedido"];
                // bd guid
                newDocument["DTE"] = row["DTE"];
                newDocument["TED"] = row["TED"];
                newDocument["Vigente"] = row["Vigente"];

                // Receptor
                newDocument["Nombre Receptor"] = row["Nombre Cliente"];
                newDocument["Razón Social Receptor"] = row["Razón Social Cliente"];
                newDocument["Giro Receptor"] = row["Giro Cliente"];
                newDocument["Rut Receptor"] = row["Rut Cliente"];
                newDocument["Dirección Receptor"] = row["Dirección Facturación"];
                newDocument["Comuna Receptor"] = row["Comuna Facturación"];
                newDocument["Teléfono Receptor"] = row["Teléfono Cliente"];
                newDocument["Email Receptor"] = row["Email Cliente"];

                // Guía
                newDocument["Chofer"] = row["Chofer"];
                newDocument["Rut Chofer"] = row["Rut Chofer"];
                newDocument["Patente"] = row["Patente"];
                newDocument["Patente Acoplado"] = row["Patente Acoplado"];
                newDocument["Rut Transportista"] = row["Rut Transportista"];
                newDocument["Fecha Salida"] = row["Fecha Salida"];
                newDocument["Fecha Llegada"] = row["Fecha Llegada"];

                // referencia
                newDocument["Código Documento Referencia"] = string.Empty;
                newDocument["Número Documento Referencia"] = string.Empty;
                newDocument["Fecha Documento Referencia"] = string.Empty;

                // detalle
                newDocument["Cantidad"] = row["Cantidad"];
                // Product and description are joined with a space, so an empty or DBNull
                // description leaves a trailing space, as in "A ".
                newDocument["Descripción"] = row["Producto"].ToString() + " " + row["Descripción"].ToString();
                newDocument["Precio Neto"] = row["Precio Unitario"];
                newDocument["Total Unitario"] = row["Total Unitario"];

                //referencia de unidad, cantidad y precio
                newDocument["Cantidad Referencia"] = row["Cantidad Referencia"];
                newDocument["Unidad Referencia"] = row["Unidad Referencia"];
                newDocument["Precio Referencia"] = row["Precio Referencia"];
                newDocument["Punto Consumo"] = row["Punto Consumo"];

                dt_document.Rows.Add(newDocument);
            }

            // The table returned feeds both the paper print and the PDF, and
            // ImprimiryEnviarGuiaElectronica reads only its first row for the caratula and the
            // file name.
            return dt_document;
        }
    }
}
