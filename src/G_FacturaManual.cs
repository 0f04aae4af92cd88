/*
 * Builds a sales invoice by hand in a Windows Forms window: the user picks an issuer and a client,
 * then fills a detail grid from catalogue products, from dispatch guides (as one summary line or
 * line by line) or from an imported CookChill guide. Each path that adds lines fills rows of the
 * table from ghf.getDTDetalleFactura() and passes that table, with the detail and reference grids,
 * to ghf.setDetalleFactura. validar() is the shared calculator: it writes each line's subtotal and
 * the neto, exento, iva, other-tax and total fields that the summary tab, guardarFactura and
 * Imprimir read, so it has to run before them. Saving turns the window into Obj_Factura,
 * Obj_Cliente and Obj_Sucursal, stores them through BD_Factura, prints, and then disposes the
 * form. An electronic invoice also takes a folio and gets a signed envelope built for it.
 * maxItemsDetalle, set by checkElectronica, caps the invoice's detail lines plus its reference
 * documents.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    public partial class G_FacturaManual : Form
    {
        #region Manejo de Eventos

        /// <summary>
        /// Adds the product in the row of the first selected search-result cell as a new detail
        /// line. Quantity and price are left blank for the user to fill in. Selecting cells in
        /// several rows still adds one product. With no selection, SelectedCells[0] throws and the
        /// general catch shows the error. An S_Excepcion is swallowed without a message.
        /// </summary>
        private void button_agregarProducto_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                DataTable dt = this.ghf.getDTDetalleFactura();
                DataGridViewRow dgvr = this.dataGridView_resultadoProductos.SelectedCells[0].OwningRow;
                string nombreProducto=String.Empty;

                String separador = String.Empty;
                // A non-empty CookChill code picks the composed name "product - description". The
                // truncation to 67 and 30 characters keeps it within 100 characters: 67 + 3 for
                // the separator + 30 = 100. That is the same limit the other branch applies.
                if (dgvr.Cells["Código Cookchill"].Value.ToString() != string.Empty)// producto de cookchill
                {                    
                    // agrega descripcion a mano
                    separador = " - ";
                    string producto = dgvr.Cells["Producto"].Value.ToString();
                    string descripcion = dgvr.Cells["Descripción"].Value.ToString();
                    if (producto.Length > 67)
                        producto = producto.Substring(0, 67);
                    if (descripcion.Length > 30)
                        descripcion = descripcion.Substring(0, 30);
                    nombreProducto = producto + separador + descripcion;
                }
                else
                {
                    // The size and the unit are joined with no space between them, so product "X",
                    // size "5" and unit "KG" give "X 5KG". The result is then cut to 100
                    // characters.
                    nombreProducto = dgvr.Cells["Producto"].Value.ToString() + " " + dgvr.Cells["Tamaño"].Value.ToString() + dgvr.Cells["Unidad Medida"].Value.ToString();
                    if (nombreProducto.Length > 100)
                        nombreProducto = nombreProducto.Substring(0, 100);
                }
                // The guide fields stay empty because this line is not tied to any guide.
                // Cantidad, Precio and SubTotal are blank strings, and validar later reads a blank
                // as 0.
                DataRow dr = dt.NewRow();
                dr["Código Guía"] = string.Empty;
                dr["Tipo Documento"] = string.Empty;
                dr["Número Guía"] = string.Empty;
                dr["Fecha Guía"] = string.Empty;
                dr["Código Cliente"] = string.Empty;
                dr["Código Sucursal"] = DBNull.Value;
                dr["Código Punto"] = DBNull.Value;
                dr["Rut Cliente"] = string.Empty;
                dr["Código Producto"] = dgvr.Cells["Código Producto"].Value.ToString();
                dr["Descripción"] = nombreProducto;
                dr["Cantidad"] = string.Empty;
                dr["Precio"] = string.Empty;
                dr["Exento"] = false;

                dr["Tamaño"] = dgvr.Cells["Tamaño"].Value.ToString();
                dr["Unidad Medida"] = dgvr.Cells["Unidad Medida"].Value.ToString();

                dr["Unidad Referencia"] = string.Empty;
                dr["Cantidad Referencia"] = string.Empty;
                dr["Precio Referencia"] = string.Empty;

                dr["SubTotal"] = string.Empty;
                dt.Rows.Add(dr);
                // The table from getDTDetalleFactura, with the new row added, goes back to
                // GH_Factura together with both grids so the detail grid is filled from it.
                this.ghf.setDetalleFactura(dt, this.dataGridView_detalleFactura, this.dataGridView_docRef);
            }
            catch (S_Excepcion err) { }
            catch (Exception err) { new Mensaje(TipoMensaje.Error, err.Message, err, this); }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// Lists the dispatch guides of the selected client under the selected issuer. Only guides
        /// that have a number, are not yet tied to an invoice, and have a Tipo Guía of 1, 2, 3, 7
        /// or 9 are listed. The grid then hides the columns that are not needed to choose a guide.
        /// </summary>
        private void button_buscarGuias_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                string rut = this.dataGridView_clientes.SelectedCells[0].OwningRow.Cells["Rut"].Value.ToString();
                // The client's Rut is written into the SQL filter text with each single quote
                // doubled, so a quote inside the Rut stays within the string literal. "[Código
                // Factura] is null" leaves out the guides that are already invoiced.
                this.dataGridView_guiasDespacho.DataSource = new BD_GuiaDespacho().getGuiaDespacho(this.listBox_emisores.Text, "Nombre Empresa", true, " and [Rut Cliente]='" + rut.Replace("'", "''") + "' and [Código Factura] is null and [Número Guía] is not null and [Tipo Guía] in (1,2,3,7,9) ", true);
                this.dataGridView_guiasDespacho.Columns["Código Guía"].Visible = false;
                this.dataGridView_guiasDespacho.Columns["Código Cliente"].Visible = false;
                this.dataGridView_guiasDespacho.Columns["Código Sucursal"].Visible = false;
                this.dataGridView_guiasDespacho.Columns["Código Empresa"].Visible = false;
                this.dataGridView_guiasDespacho.Columns["Tipo Documento"].Visible = false;
                this.dataGridView_guiasDespacho.Columns["Nombre Empresa"].Visible = false;
                this.dataGridView_guiasDespacho.Columns["Código Factura"].Visible = false;
                this.dataGridView_guiasDespacho.Columns["Eléctronica"].Visible = false;
                this.dataGridView_guiasDespacho.Columns["Iva"].Visible = false;
                this.dataGridView_guiasDespacho.Columns["Impuesto"].Visible = false;
                this.dataGridView_guiasDespacho.Columns["Total"].Visible = false;
                this.dataGridView_guiasDespacho.Columns["Tipo Guía"].Visible = false;
                this.dataGridView_guiasDespacho.Columns["Fecha Impresión"].Visible = false;
                this.dataGridView_guiasDespacho.Columns["Observación"].Visible = false;
                this.dataGridView_guiasDespacho.Columns["Chofer"].Visible = false;
                this.dataGridView_guiasDespacho.Columns["Rut Chofer"].Visible = false;
                this.dataGridView_guiasDespacho.Columns["Patente"].Visible = false;
                this.dataGridView_guiasDespacho.Columns["Patente Acoplado"].Visible = false;
                this.dataGridView_guiasDespacho.Columns["Traspaso"].Visible = false;
                this.dataGridView_guiasDespacho.Columns["Vigente"].Visible = false;
                // Neto is moved to display position 12 so that the net amount shows among the
                // visible columns.
                this.dataGridView_guiasDespacho.Columns["Neto"].DisplayIndex = 12;
                Utilidades.FillAllCells(this.dataGridView_guiasDespacho, false);
            }
            catch (Exception err) { new Mensaje(TipoMensaje.Error, err.Message, err, this); }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// Invoices a whole guide as a single line: quantity 1, price set to the guide's Neto, size
        /// 1 in "UNIDAD", and a description that carries the guide number. For example, a guide
        /// with Neto 10000 gives a subtotal of 10000 in validar. The guide code, type, number and
        /// date are copied into the line, so guardarFactura saves the line with its Código Guía.
        /// </summary>
        private void button_agregaGuia_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                DataTable dt = this.ghf.getDTDetalleFactura();
                DataGridViewRow dgvr = this.dataGridView_guiasDespacho.SelectedCells[0].OwningRow;
                DataRow dr = dt.NewRow();
                dr["Código Guía"] = dgvr.Cells["Código Guía"].Value.ToString();
                dr["Tipo Documento"] = dgvr.Cells["Tipo Documento"].Value.ToString();
                dr["Número Guía"] = dgvr.Cells["Número Guía"].Value.ToString();
                dr["Fecha Guía"] = dgvr.Cells["Fecha Guía"].Value.ToString();
                dr["Código Cliente"] = string.Empty;
                dr["Código Sucursal"] = DBNull.Value;
                dr["Código Punto"] = DBNull.Value;
                dr["Rut Cliente"] = string.Empty;
                dr["Código Producto"] = string.Empty;
                dr["Descripción"] = "Venta según guía de despacho número: " + dgvr.Cells["Número Guía"].Value.ToString();
                dr["Cantidad"] = 1;
                dr["Precio"] = dgvr.Cells["Neto"].Value.ToString();
                dr["Exento"] = false;
                dr["Tamaño"] = 1;
                dr["Unidad Medida"] = "UNIDAD";

                dr["Unidad Referencia"] = string.Empty;
                dr["Cantidad Referencia"] = string.Empty;
                dr["Precio Referencia"] = string.Empty;

                dr["SubTotal"] = string.Empty;
                dt.Rows.Add(dr);
                // The returned-materials lines are added only after the guide line is in the grid.
                // validar then runs last so that they count in the totals and in the item limit.
                // An S_Excepcion from validar, such as exceeding maxItemsDetalle, is swallowed
                // here.
                this.ghf.setDetalleFactura(dt, this.dataGridView_detalleFactura, this.dataGridView_docRef);

                //====================================================================
                // DEVOLUCIÓN  AGREGA LAS MATERIAS PRIMAS AL DETALLE DE LA FACTURA
                this.ghf.agregaDevolucion(this.dataGridView_detalleFactura, this.dataGridView_docRef);
                validar();
            }
            catch (S_Excepcion err) { }
            catch (Exception err) { new Mensaje(TipoMensaje.Error, err.Message, err, this); }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// Copies each product line of the selected guide into the detail, with its own quantity,
        /// unit price and reference-unit data. Every new row repeats the guide's code, type, number
        /// and date. If the guide has no detail rows, nothing is added, but setDetalleFactura,
        /// agregaDevolucion and validar still run.
        /// </summary>
        private void button_agregarGuiaProductos_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                DataTable dt = this.ghf.getDTDetalleFactura();
                DataGridViewRow dgvr = this.dataGridView_guiasDespacho.SelectedCells[0].OwningRow;
                // The guide's lines are looked up by its Código Guía, read from the hidden column
                // of the guide grid.
                DataTable dtDetalle = new BD_GuiaDespacho().getDetalleGuia(dgvr.Cells["Código Guía"].Value.ToString(), "Código Guía", string.Empty);
                foreach (DataRow da in dtDetalle.Rows)
                {
                    DataRow dr = dt.NewRow();
                    dr["Código Guía"] = dgvr.Cells["Código Guía"].Value.ToString();
                    dr["Tipo Documento"] = dgvr.Cells["Tipo Documento"].Value.ToString();
                    dr["Número Guía"] = dgvr.Cells["Número Guía"].Value.ToString();
                    dr["Fecha Guía"] = dgvr.Cells["Fecha Guía"].Value.ToString();
                    dr["Código Cliente"] = string.Empty;
                    dr["Código Sucursal"] = DBNull.Value;
                    dr["Código Punto"] = DBNull.Value;
                    dr["Rut Cliente"] = string.Empty;
                    dr["Código Producto"] = da["Código Producto"].ToString();
                    dr["Descripción"] = da["Producto"].ToString();
                    dr["Cantidad"] = da["Cantidad"].ToString();
                    dr["Precio"] = da["Precio Unitario"].ToString();
                    dr["Exento"] = false;
                    dr["Tamaño"] = da["Tamaño"].ToString();
                    dr["Unidad Medida"] = da["Unidad Medida"].ToString();
                    dr["Unidad Referencia"] = da["Unidad Referencia"].ToString();
                    dr["Cantidad Referencia"] = da["Cantidad Referencia"].ToString();
                    dr["Precio Referencia"] = da["Precio Referencia"].ToString();
                    dr["SubTotal"] = string.Empty;
                    dt.Rows.Add(dr);
                }
                this.ghf.setDetalleFactura(dt, this.dataGridView_detalleFactura, this.dataGridView_docRef);

                //====================================================================
                // DEVOLUCIÓN  AGREGA LAS MATERIAS PRIMAS AL DETALLE DE LA FACTURA
                this.ghf.agregaDevolucion(this.dataGridView_detalleFactura, this.dataGridView_docRef);
                validar();
            }
            catch (S_Excepcion err) { }
            catch (Exception err) { new Mensaje(TipoMensaje.Error, err.Message, err, this); }
            finally { Cursor = Cursors.Default; }
        }
  
        /// <summary>
        /// Opens the CookChill guide importer. When it closes with OK, the importer's chosen guide
        /// is loaded through BD_Producto.getDetalleCookChill and each of its lines is appended with
        /// no guide link. Any failure, including a guide with no rows failing at Rows[0], shows one
        /// fixed error message.
        /// </summary>
        private void button_importarGuiaCookchill_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                Obj_ListaPrecio lista = new Obj_ListaPrecio();
                if (dataGridView_clientes.DataSource != null)
                    lista.CodLista = dataGridView_clientes.SelectedCells[0].OwningRow.Cells["Código Lista"].Value.ToString();
                else
                    lista.CodLista = "1";
                G_GuiaDespachoImportador g = new G_GuiaDespachoImportador(2);
                if (DialogResult.OK == g.ShowDialog(this))
                {
                    Cursor = Cursors.WaitCursor;
                    DataTable dtGuia = new BD_Producto().getDetalleCookChill(g.guia);

                    DataTable dtClienteMaestro = new DataTable();
                    // The first guide row's Código Punto decides whether the client's own product
                    // codes are loaded. Without a point, dtClienteMaestro stays an empty table and
                    // the matching loop below is skipped.
                    if (dtGuia.Rows[0]["Código Punto"].ToString() != string.Empty)
                        dtClienteMaestro = new BD_Cliente().getCodigoProductoClienteBelvoro(dtGuia.Rows[0]["Código Punto"].ToString(), "Código Punto", string.Empty, string.Empty, true);
                    DataTable dt = this.ghf.getDTDetalleFactura();

                    foreach (DataRow dr in dtGuia.Rows)
                    {
                        DataRow drNueva = dt.NewRow();
                        
                        drNueva["Código Guía"] = string.Empty;
                        drNueva["Tipo Documento"] = string.Empty;
                        drNueva["Número Guía"] = string.Empty;
                        drNueva["Fecha Guía"] = string.Empty;
                        drNueva["Código Cliente"] = string.Empty;
                        drNueva["Código Sucursal"] = DBNull.Value;
                        drNueva["Código Punto"] = DBNull.Value;
                        drNueva["Rut Cliente"] = string.Empty;
                        drNueva["Código Producto"] = dr["Código Producto"].ToString();
                        drNueva["Descripción"] = dr["Producto"].ToString();
                        drNueva["Cantidad"] = dr["Cantidad"].ToString();
                        drNueva["Precio"] = dr["Precio Unitario"].ToString();
                        drNueva["Exento"] = false;
                        drNueva["Tamaño"] = dr["Tamaño"].ToString();
                        drNueva["Unidad Medida"] = dr["Unidad Medida"].ToString();
                        drNueva["Unidad Referencia"] = dr["Unidad Referencia"].ToString();
                        drNueva["Cantidad Referencia"] = dr["Cantidad Referencia"].ToString();
                        drNueva["Precio Referencia"] = dr["Precio Referencia"].ToString();
                        drNueva["SubTotal"] = string.Empty;                        
                        
                        // For each imported line, the first master row whose Código Formato equals
                        // the line's CookChill SKU puts the client's product code in front of the
                        // description. For example, code "A1" and description "Sopa" become "A1
                        // Sopa". The break keeps later matches from prefixing again.
                        if (dtClienteMaestro.Rows.Count > 0)
                        {
                            // modifico la descripcion
                            foreach (DataRow drPCMaestro in dtClienteMaestro.Rows)
                            {
                                if (drPCMaestro["Código Formato"].ToString() == dr["Código SKU Cookchill"].ToString())
                                {
                                    drNueva["Descripción"] = drPCMaestro["Código Producto Cliente"]?.ToString() + " " + drNueva["Descripción"]?.ToString();
                                    break;
                                }
                            }
                        }
                        dt.Rows.Add(drNueva);
                    }
                    this.ghf.setDetalleFactura(dt, this.dataGridView_detalleFactura, this.dataGridView_docRef);
                    
                } 
            }
            catch (Exception err) { new Mensaje(TipoMensaje.Error, "Error: no se pueden obtener los productos de la guía CookChill", err, this); }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// Fills the empty cells of the current row with defaults before editing starts, because
        /// CellEndEdit and the save code call ToString and bool casts on them. Guide and
        /// description become empty strings, quantity and price become 0m, and Exento follows
        /// checkExenta. If any step fails (for instance CurrentRow is null), the catch builds an
        /// S_Excepcion with the "select a client" message and cancels the edit.
        /// </summary>
        private void dataGridView_detalleFactura_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            try // inicializar para edición
            {
                if (this.dataGridView_detalleFactura.CurrentRow.Cells[DGVCodGuia.Name].Value == null) this.dataGridView_detalleFactura.CurrentRow.Cells[DGVCodGuia.Name].Value = string.Empty;
                if (this.dataGridView_detalleFactura.CurrentRow.Cells[DGVDescripcion.Name].Value == null) this.dataGridView_detalleFactura.CurrentRow.Cells[DGVDescripcion.Name].Value = string.Empty;
                if (this.dataGridView_detalleFactura.CurrentRow.Cells[DGVCantidad.Name].Value == null) this.dataGridView_detalleFactura.CurrentRow.Cells[DGVCantidad.Name].Value = 0m;
                if (this.dataGridView_detalleFactura.CurrentRow.Cells[DGVPrecioNeto.Name].Value == null) this.dataGridView_detalleFactura.CurrentRow.Cells[DGVPrecioNeto.Name].Value = 0m;
                // On an exempt document type a new line starts as exempt, which keeps validar's
                // rule that an exempt invoice has no taxable lines.
                if (this.dataGridView_detalleFactura.CurrentRow.Cells[DGVExento.Name].Value == null) this.dataGridView_detalleFactura.CurrentRow.Cells[DGVExento.Name].Value = checkExenta();
                // Only the grid's new-entry row gets size 1, unit "UNIDAD" and an empty reference
                // unit. An empty reference unit makes validar skip CalculaReferencia for that
                // line.
                if (this.dataGridView_detalleFactura.Rows[e.RowIndex].IsNewRow)
                {
                    this.dataGridView_detalleFactura.Rows[e.RowIndex].Cells[DGVTamano.Name].Value = 1;
                    this.dataGridView_detalleFactura.Rows[e.RowIndex].Cells[DGVMedida.Name].Value = "UNIDAD";
                    this.dataGridView_detalleFactura.Rows[e.RowIndex].Cells[DGVUnidadReferencia.Name].Value = string.Empty;
                }
            }
            catch
            {
                new S_Excepcion("E", "Seleccione un cliente primero");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// While a cell is being edited, non-empty text is test-parsed according to the cell's
        /// ValueType: decimal for decimal cells and DateTime for date cells. Both parses use the
        /// current culture. A failure cancels the change and keeps the user in the cell. Empty text
        /// and cells of any other type pass unchecked.
        /// </summary>
        private void dataGridView_detalleFactura_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (dataGridView_detalleFactura.IsCurrentCellInEditMode)
                if (!e.FormattedValue.ToString().Equals(""))
                {
                    try
                    {
                        if (dataGridView_detalleFactura.Rows[e.RowIndex].Cells[e.ColumnIndex].ValueType == typeof(decimal))
                            decimal.Parse(e.FormattedValue.ToString());
                        else if (dataGridView_detalleFactura.Rows[e.RowIndex].Cells[e.ColumnIndex].ValueType == typeof(DateTime))
                            DateTime.Parse(e.FormattedValue.ToString());
                    }
                    catch
                    {
                        e.Cancel = true;
                        new S_Excepcion("E", "El valor ingresado no tiene el formato correcto");
                    }
                }
        }

        /// <summary>
        /// Keeps the "(Exento) " prefix of the description in step with the Exento checkbox, then
        /// recalculates. For example, "Pan" marked exempt becomes "(Exento) Pan", and unmarking it
        /// removes the prefix again. Every exception is swallowed, including validar's S_Excepcion.
        /// </summary>
        private void dataGridView_detalleFactura_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try // cargar Numero de guía y validar
            {
                if ((bool)(this.dataGridView_detalleFactura.Rows[e.RowIndex].Cells[DGVExento.Name].Value))
                {
                    // The test looks for the bare word "Exento", so a description that already
                    // contains that word anywhere is not prefixed a second time.
                    if (!(this.dataGridView_detalleFactura.Rows[e.RowIndex].Cells[DGVDescripcion.Name].Value.ToString().Contains("Exento")))
                        this.dataGridView_detalleFactura.Rows[e.RowIndex].Cells[DGVDescripcion.Name].Value = "(Exento) " + this.dataGridView_detalleFactura.Rows[e.RowIndex].Cells[DGVDescripcion.Name].Value.ToString();
                }
                else
                {
                    if (this.dataGridView_detalleFactura.Rows[e.RowIndex].Cells[DGVDescripcion.Name].Value.ToString().Contains("(Exento)"))
                        this.dataGridView_detalleFactura.Rows[e.RowIndex].Cells[DGVDescripcion.Name].Value = this.dataGridView_detalleFactura.Rows[e.RowIndex].Cells[DGVDescripcion.Name].Value.ToString().Replace("(Exento) ", "");
                }
                validar();
            }
            catch { }
        }

        private void dataGridView_detalleFactura_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // The caption counts invoice items against the limit: the grid rows minus the one
                // new-entry row, plus the reference documents. For example, 5 grid rows, 2
                // references and a limit of 60 show "(6 / 60 )".
                this.tabPage_detalleFactura.Text = "Detalle de la Factura (" + (this.dataGridView_detalleFactura.Rows.Count - 1 + this.dataGridView_docRef.Rows.Count).ToString() + " / " + this.maxItemsDetalle.ToString() + " ) ";
                // The argument false re-evaluates the transport panel without clearing what the
                // user typed into it.
                EvaluarEstadoTransporte(false);
            }
            catch (S_Excepcion err) { }
            catch (Exception err) { new Mensaje(TipoMensaje.Error, err.Message, err, this); }
            finally { Cursor = Cursors.Default; }
        }

        private void dataGridView_detalleFactura_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            // The same item count as in RowsAdded, refreshed after removals so the caption and the
            // transport panel follow the grid.
            this.tabPage_detalleFactura.Text = "Detalle de la Factura (" + (this.dataGridView_detalleFactura.Rows.Count - 1 + this.dataGridView_docRef.Rows.Count).ToString() + " / " + this.maxItemsDetalle.ToString() + " ) ";
            EvaluarEstadoTransporte(false);
        }

        /// <summary>
        /// Removes the row of the first selected cell and recalculates. Removing the new-entry row
        /// throws, and that exception is swallowed together with validar's.
        /// </summary>
        private void button_quitar_Click(object sender, EventArgs e)
        {
            try
            {
                this.dataGridView_detalleFactura.Rows.Remove(dataGridView_detalleFactura.SelectedCells[0].OwningRow);
                validar();
            }
            catch { }
        }

        private void textBox_impuestoAdic_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Recalculates on each keystroke. Entero throws for text that is not a whole
                // number, and that exception is swallowed here.
                validar();
            }
            catch { }
        }

        private void textBox_impuestoAdicRecuperable_TextChanged(object sender, EventArgs e)
        {
            try
            {
                validar();
            }
            catch { }
        }

        private void button_quitarDocRef_Click(object sender, EventArgs e)
        {
            try
            {
                // Removes the reference document in the row of the first selected cell.
                Cursor = Cursors.WaitCursor;
                DataGridViewRow dgvr = this.dataGridView_docRef.SelectedCells[0].OwningRow;
                this.dataGridView_docRef.Rows.Remove(dgvr);
            }
            catch (S_Excepcion err) { }
            catch (Exception err) { new Mensaje(TipoMensaje.Error, err.Message, err, this); }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// Applies the chosen operation to every selected detail cell except those on the new-entry
        /// row. Suma, Multiplica and Divide round to 2 decimals, away from zero, while Redondea
        /// rounds to the number of decimals typed. For example, 100 Divide 3 gives 33.33, and 2.5
        /// Redondea 0 gives 3. A non-numeric operand or a selected text cell throws and shows the
        /// error; cells changed before that keep their new values. Totals are not recalculated
        /// here.
        /// </summary>
        private void button_calculaOperacion_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                decimal valorOpera = 0;
                int valorEntero = 0;
                // The operand is parsed once before the loop: as a decimal for the arithmetic
                // operations, or as an int of decimals for Redondea.
                if (this.comboBox_operador.Text == "Multiplica" || this.comboBox_operador.Text == "Divide" || this.comboBox_operador.Text == "Suma")
                    valorOpera = Convert.ToDecimal(this.textBox_valorOpera.Text);
                else if (this.comboBox_operador.Text == "Redondea")
                    valorEntero = Convert.ToInt32(this.textBox_valorOpera.Text);
                foreach (DataGridViewCell dgvc in this.dataGridView_detalleFactura.SelectedCells)
                {
                    if (!dgvc.OwningRow.IsNewRow)
                    {
                        decimal oldVal = Convert.ToDecimal(dgvc.Value.ToString());
                        if (this.comboBox_operador.Text == "Suma")
                            dgvc.Value = Math.Round(oldVal + valorOpera, 2, MidpointRounding.AwayFromZero);
                        else if (this.comboBox_operador.Text == "Multiplica")
                            dgvc.Value = Math.Round(oldVal * valorOpera, 2, MidpointRounding.AwayFromZero);
                        else if (this.comboBox_operador.Text == "Divide")
                            dgvc.Value = Math.Round(oldVal / valorOpera, 2, MidpointRounding.AwayFromZero);
                        else if (this.comboBox_operador.Text == "Redondea")
                            dgvc.Value = Math.Round(oldVal, valorEntero, MidpointRounding.AwayFromZero);
                    }
                }
            }
            catch (S_Excepcion err) { }
            catch (Exception err) { new Mensaje(TipoMensaje.Error, err.Message, err, this); }
            finally { Cursor = Cursors.Default; }
        }

        private void button_validar_Click(object sender, EventArgs e)
        {
            try
            {

                // Recalculates only. Any validation exception is swallowed, so the totals shown
                // can stay those from the last successful run.
                validar();
            }
            catch { }
        }

        /// <summary>
        /// Saves the current window as a proforma, that is a non-electronic Obj_Factura, prints it
        /// with P_FacturaProforma and closes the form. Any failure, including having no detail
        /// lines, shows the proforma error message instead.
        /// </summary>
        private void button_proForma_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // The tab handler is called directly with built event data, so validar runs and
                // the summary grid is rebuilt even when the invoice tab is not the selected one.
                this.tabControl1_Selected(sender, new TabControlEventArgs(this.tabPage_factura, this.tabControl1.TabPages.IndexOf(this.tabPage_factura), TabControlAction.Selected));
                validar();
                Obj_Factura factura = this.guardarFactura(false);
                Obj_Cliente cliente = this.guardarCliente();
                Obj_Sucursal sucursal = this.guardarSucursal();
                Obj_Empresa empresa = new Obj_Empresa();
                empresa.NombreFantasia = this.listBox_emisores.Text;
                // detalle
                DataTable dtDetalle = factura.getDTDetalleFactura();
                foreach (DataGridViewRow dgvr in this.dataGridView_detalleFactura.Rows)
                {
                    if (!dgvr.IsNewRow)
                    {
                        DataRow dr = dtDetalle.NewRow();
                        dr["Código Guía"] = dgvr.Cells[this.DGVCodGuia.Name].Value;
                        dr["Código Producto"] = dgvr.Cells[this.DGVCodProducto.Name].Value;
                        dr["Descripción"] = dgvr.Cells[this.DGVDescripcion.Name].Value;
                        dr["Cantidad"] = dgvr.Cells[this.DGVCantidad.Name].Value;
                        dr["Precio Neto"] = dgvr.Cells[this.DGVPrecioNeto.Name].Value;
                        dr["Exento"] = (bool)dgvr.Cells[this.DGVExento.Name].Value;
                        dr["Tamaño"] = dgvr.Cells[this.DGVTamano.Name].Value;
                        dr["Unidad Medida"] = dgvr.Cells[this.DGVMedida.Name].Value;
                        dr["Unidad Referencia"] = dgvr.Cells[this.DGVUnidadReferencia.Name].Value;
                        dr["Cantidad Referencia"] = dgvr.Cells[this.DGVCantidadReferencia.Name].Value;
                        dr["Precio Referencia"] = dgvr.Cells[this.DGVPrecioReferencia.Name].Value;
                        dr["SubTotal"] = dgvr.Cells[this.DGVSubTotal.Name].Value;
                        dtDetalle.Rows.Add(dr);
                    }
                }
                factura.DetalleFactura = dtDetalle;
                if (factura.DetalleFactura.Rows.Count < 1)
                    throw new S_Excepcion("E", "Debe agregar al menos 1 ítem.");
                // setFactura saves under the window's context and returns the code that is shown
                // to the user.
                string codProForma = new BD_Factura().setFactura(factura, cliente, sucursal, empresa, this.contexto);
                new Mensaje(TipoMensaje.Informacion, "Factura ProForma " + codProForma + " guardada, haga click en Aceptar para comenzar la impresión", this);
                // Only a new invoice takes the returned code. A modified one already carries its
                // code from guardarFactura. getFacturaImprime needs that code to find the stored
                // invoice to print.
                if (this.contexto == Listados.Opciones.Insertar)
                    factura.CodFactura = codProForma;
                DataTable dtImprimeProForma = new BD_Factura().getFacturaImprime(factura);
                new P_FacturaProforma().Imprimir(dtImprimeProForma);
                this.Dispose();
            }
            catch (Exception err) { new Mensaje(TipoMensaje.Error, "Error al guardar o imprimir la proforma", err, this); }
            finally { Cursor = Cursors.Default; }
        }

        private void button_siguiente_Click(object sender, EventArgs e)
        {
            try
            {
                // Moves to the invoice tab and sizes the summary grid's cells to their contents.
                this.tabControl1.SelectedTab = this.tabPage_factura;
                Utilidades.FillAllCells(this.dataGridView_resumenFactura, true);
            }
            catch { }
        }

        /// <summary>
        /// After the VAT adjustment changes, totals are recalculated and then the summary is
        /// rebuilt. If validar throws, the summary is left as it was, because both calls share the
        /// try.
        /// </summary>
        private void numericUpDown_ajusteIVA_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                validar();
                this.tabControl1_Selected(sender, new TabControlEventArgs(this.tabPage_factura, this.tabControl1.TabPages.IndexOf(this.tabPage_factura), TabControlAction.Selected));
            }
            catch { }
        }

        /// <summary>
        /// Changing the document type to an exempt one marks as exempt every row whose quantity
        /// cell holds a value. The new-entry row is skipped. Switching back to a taxable type does
        /// not unmark lines.
        /// </summary>
        private void comboBox_tipoDocumento_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                #region marcar detalle como exento de ser necesario
                if (checkExenta())
                {
                    foreach (DataGridViewRow dgvr in this.dataGridView_detalleFactura.Rows)
                        if (dgvr.Cells[this.DGVCantidad.Name].Value != null)
                            dgvr.Cells[this.DGVExento.Name].Value = true;
                }
                #endregion
                // checkElectronica resets maxItemsDetalle for the new type (60 or 30) before
                // validar checks the item count against it.
                checkElectronica(this.comboBox_tipoDocumento.Text);
                validar();
                this.tabControl1_Selected(sender, new TabControlEventArgs(this.tabPage_factura, this.tabControl1.TabPages.IndexOf(this.tabPage_factura), TabControlAction.Selected));
            }
            catch { }
        }

        /// <summary>
        /// Contado and SinCosto force 0 credit days and lock the box. Credito unlocks it. Any other
        /// value, including 0 when nothing is bound yet, leaves the box as it is.
        /// </summary>
        private void comboBox_formaPago_SelectedIndexChanged(object sender, EventArgs e)
        {
            int formaPago = Convert.ToInt32(this.comboBox_formaPago.SelectedValue ?? 0);
            if (formaPago == (int)dte.Tipos.FormaPago.Contado || formaPago == (int)dte.Tipos.FormaPago.SinCosto)
            {
                this.textBox_diasCredito.Text = "0";
                this.textBox_diasCredito.Enabled = false;
            }
            else if (formaPago == (int)dte.Tipos.FormaPago.Credito)
            {
                this.textBox_diasCredito.Enabled = true;
            }
        }

        /// <summary>
        /// A service sale (indicator above 0) sets the dispatch to code 0 ("Sin despacho") and
        /// locks it. The EvaluarEstadoTransporte(true) call then disables the transport panel and
        /// clears its fields.
        /// </summary>
        private void comboBox_indicadorServicio_SelectedIndexChanged(object sender, EventArgs e)
        {
            int indicadorServicio = Convert.ToInt32(this.comboBox_indicadorServicio.SelectedValue ?? 0);
            if (indicadorServicio > 0) /* Si es que es venta de servicios, debo omitir los datos de transporte */
            {
                this.comboBox_tipoDespacho.SelectedValue = 0;
                this.comboBox_tipoDespacho.Enabled = false;
            }
            else
            {
                this.comboBox_tipoDespacho.Enabled = true;
            }
            EvaluarEstadoTransporte(true);
        }

        private void comboBox_tipoDespacho_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The dispatch type decides whether transport data applies, and fields that stop
            // applying are cleared.
            EvaluarEstadoTransporte(true);
        }

        private void comboBox_tipoVenta_SelectedIndexChanged(object sender, EventArgs e)
        {
            EvaluarEstadoTransporte(true);
        }

        private void button_imprimir_Click(object sender, EventArgs e)
        {
            // A plain click does the full path: save, send and print.
            Imprimir("Guardar, Enviar e Imprimir");
        }

        /// <summary>
        /// A right-click opens the option menu, but only for electronic types. The menu is placed
        /// above the button at y = -Height + 10, so its lower 10 pixels overlap the button. Any
        /// other mouse button runs the click handler directly.
        /// </summary>
        private void button_imprimir_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (checkElectronica(this.comboBox_tipoDocumento.Text))
                    this.contextMenuStrip1.Show(this.button_imprimir, e.Location.X, -this.contextMenuStrip1.Height + 10);
            }
            else
                this.button_imprimir_Click(sender, new EventArgs());
        }

        private void toolStripMenuItem_guardaEnviaImprime_Click(object sender, EventArgs e)
        {
            Imprimir("Guardar, Enviar e Imprimir");
        }

        /// <summary>
        /// Imprimir only looks for "NO Enviar" in these texts to decide whether to create and save
        /// the envelope record. The whole text is passed on to
        /// GH_Factura.ImprimiryEnviarFacturaElectronica, which handles the rest of the option.
        /// </summary>
        private void toolStripMenuItem_guardaEnvia_Click(object sender, EventArgs e)
        {
            Imprimir("Guardar, Enviar y NO Imprimir");
        }

        private void toolStripMenuItem_guardaImprime_Click(object sender, EventArgs e)
        {
            Imprimir("Guardar, NO Enviar e Imprimir");
        }

        private void toolStripMenuItem_guarda_Click(object sender, EventArgs e)
        {
            Imprimir("Guardar, NO Enviar y NO Imprimir");
        }

        #endregion

        #region Ventana y Datos de la Factura

        /// <summary>
        /// The main window, which is passed to GH_Factura when an electronic invoice is printed and
        /// sent.
        /// </summary>
        private G_Principal principal;
        private GH_Factura ghf;
        /// <summary>
        /// Insert or modify mode. It sets the window title, is passed to setFactura, and decides
        /// whether the proforma takes the returned code.
        /// </summary>
        private Listados.Opciones contexto;
        /// <summary>
        /// The item limit last set by checkElectronica: 60 for electronic types and 30 for paper
        /// ones. It counts detail lines plus reference documents.
        /// </summary>
        private int maxItemsDetalle;
        /// <summary>
        /// Unit conversion table loaded once in the constructor and used by CalculaReferencia for
        /// lines that have a reference unit.
        /// </summary>
        private DataTable conversiones;
        // Factura abierta para modificar (null en una nueva), su número y su sucursal ("null": sin sucursal).
        private string codFactura;
        private object numeroFactura = DBNull.Value;
        private object codSucursal = "null";
        // Totales que calcula validar().
        private long neto, exento, iva, otrosImpuestos, otrosImpuestosRecuperables, total;

        /// <summary>
        /// Fills the issuer list, document types and option combos, then the driver list and the
        /// conversions. The first issuer and the first type (FacturaElectronica) are preselected.
        /// The final calls set the item limit and, since the dispatch starts at code 0, disable and
        /// clear the transport panel.
        /// </summary>
        public G_FacturaManual(Listados.Opciones contexto, G_Principal principal)
        {
            InitializeComponent();
            this.contexto = contexto;
            this.principal = principal;
            this.ghf = new GH_Factura();
            // Issuers are listed by trade name in alphabetical order. The selected name is later
            // used to search guides and addresses and is set as the Obj_Empresa name.
            foreach (DataRow r in new BD_Empresa().getEmpresas("", "Cualquiera", true, " order by [Nombre Fantasía]").Rows)
                this.listBox_emisores.Items.Add(r["Nombre Fantasía"].ToString());
            if (this.listBox_emisores.Items.Count > 0)
                this.listBox_emisores.SelectedIndex = 0;
            foreach (dte.Tipos.TipoDT t in TiposFactura)
                this.comboBox_tipoDocumento.Items.Add(t.GetDescription());
            // Setting SelectedIndex in code does not raise SelectionChangeCommitted, so no lines
            // are marked exempt while the form is being built.
            this.comboBox_tipoDocumento.SelectedIndex = 0;
            // An empty first entry lets a line have no reference unit.
            this.DGVUnidadReferencia.Items.Add(string.Empty);
            this.DGVUnidadReferencia.Items.AddRange(new BD_UnidadMedida().getListaUnidadesMedida().ToArray());
            // El despacho se enlaza antes que el indicador de servicio, cuyo cambio lo modifica.
            Enlazar(this.comboBox_formaPago, Opciones(typeof(dte.Tipos.FormaPago), null));
            Enlazar(this.comboBox_tipoVenta, Opciones(typeof(dte.Tipos.TipoTransaccionVenta), null));
            Enlazar(this.comboBox_tipoDespacho, Opciones(typeof(dte.Tipos.TipoDespacho), "Sin despacho"));
            // Opciones is called here only for its Código/Descripción layout. Its rows are cleared
            // and replaced with the four fixed service indicators 0 to 3.
            DataTable servicios = Opciones(typeof(dte.Tipos.FormaPago), "Venta de bienes (sin servicio)");
            servicios.Rows.Clear();
            servicios.Rows.Add(0, "Venta de bienes (sin servicio)");
            servicios.Rows.Add(1, "Servicios periódicos domiciliarios");
            servicios.Rows.Add(2, "Otros servicios periódicos");
            servicios.Rows.Add(3, "Servicios");
            Enlazar(this.comboBox_indicadorServicio, servicios);
            // DisplayMember is set before the data source so the combo shows driver names.
            // SelectedIndex -1 leaves no driver preselected and the transport fields empty.
            this.comboBox_chofer.DisplayMember = "Chofer";
            this.comboBox_chofer.DataSource = new BD_Factura().GetDatosTransporte();
            this.comboBox_chofer.SelectedIndex = -1;
            this.conversiones = new BD_UnidadMedida().getConversiones();
            this.Text = contexto == Listados.Opciones.Insertar ? "Nueva Factura" : "Modificar Factura";
            checkElectronica(this.comboBox_tipoDocumento.Text);
            EvaluarEstadoTransporte(true);
        }

        /// <summary>
        /// Abre una factura guardada y aún no impresa para modificarla (G_Actualizar).
        /// </summary>
        public G_FacturaManual(Listados.Opciones contexto, G_Principal principal, string codFactura) : this(contexto, principal)
        {
            // Rows[0] throws if no invoice has this code, and the exception reaches the code that
            // opened the window.
            DataRow f = new BD_Factura().getFactura(codFactura, "Código Factura", false, "", false, "").Rows[0];
            this.codFactura = codFactura;
            this.numeroFactura = f["Número Factura"];
            // A null branch keeps the "null" text from the field initializer, and guardarSucursal
            // passes that text on.
            if (f["Código Sucursal"] != DBNull.Value)
                this.codSucursal = f["Código Sucursal"].ToString();
            this.Text = "Modificar Factura código " + codFactura;
            this.listBox_emisores.SelectedItem = f["Nombre Empresa"].ToString();
            this.listBox_emisores.Enabled = false;
            string codCliente = f["Código Cliente"].ToString();
            // The client search may return other rows besides the exact code. Looping over
            // Select(), which returns a separate array, lets rows be removed from the table during
            // the loop.
            DataTable clientes = new BD_Cliente().getClientes(codCliente, "Código Cliente", false, "", "");
            foreach (DataRow r in clientes.Select())
                if (r["Código Cliente"].ToString() != codCliente)
                    clientes.Rows.Remove(r);
            this.dataGridView_clientes.DataSource = clientes;
            // The type is stored as a numeric code. It is turned into the TipoDT description
            // because the combo holds descriptions.
            this.comboBox_tipoDocumento.SelectedItem = ((dte.Tipos.TipoDT)Convert.ToInt32(f["Tipo Documento"])).GetDescription();
            this.dateTimePicker_fecha.Value = (DateTime)f["Fecha Factura"];
            // The payment type is set before the credit days, because its change handler resets
            // the days to "0" for Contado or SinCosto.
            if (f["Forma Pago"] != DBNull.Value) this.comboBox_formaPago.SelectedValue = Convert.ToInt32(f["Forma Pago"]);
            this.textBox_diasCredito.Text = f["Días Crédito"] == DBNull.Value ? "0" : f["Días Crédito"].ToString();
            if (f["Tipo Venta"] != DBNull.Value) this.comboBox_tipoVenta.SelectedValue = Convert.ToInt32(f["Tipo Venta"]);
            // The service indicator and dispatch are set before the driver, RUT and plate fields.
            // Their change handlers can clear the transport panel, and this order makes sure any
            // clearing happens before the saved transport data is written.
            this.comboBox_indicadorServicio.SelectedValue = f["Indicador Servicio"] == DBNull.Value ? 0 : Convert.ToInt32(f["Indicador Servicio"]);
            this.comboBox_tipoDespacho.SelectedValue = f["Tipo Despacho"] == DBNull.Value ? 0 : Convert.ToInt32(f["Tipo Despacho"]);
            this.textBox_ordenCompra.Text = f["Orden Compra"].ToString();
            if (f["Fecha OC"] != DBNull.Value) this.dateTimePicker_fechaOC.Value = (DateTime)f["Fecha OC"];
            this.textBox_notaPedido.Text = f["Nota Pedido"].ToString();
            if (f["Fecha Nota Pedido"] != DBNull.Value) this.dateTimePicker_fechaNP.Value = (DateTime)f["Fecha Nota Pedido"];
            this.textBox_observacion.Text = f["Observación"].ToString();
            this.comboBox_chofer.Text = f["Chofer"].ToString();
            this.textBox_rutChofer.Text = f["Rut Chofer"].ToString();
            this.textBox_patente.Text = f["Patente"].ToString();
            this.textBox_patenteCarro.Text = f["Patente Carro"].ToString();
            this.textBox_rutTransportista.Text = f["Rut Transportista"].ToString();
            // Setting the VAT adjustment and the two tax boxes raises their change handlers, which
            // call validar on data that is still partial. Their exceptions are swallowed in those
            // handlers.
            this.numericUpDown_ajusteIVA.Value = f["Ajuste Iva"] == DBNull.Value ? 0 : Convert.ToDecimal(f["Ajuste Iva"]);
            this.textBox_impuestoAdic.Text = f["Otros Impuestos"] == DBNull.Value ? "0" : f["Otros Impuestos"].ToString();
            this.textBox_impuestoAdicRecuperable.Text = f["Otros Impuestos Recuperables"] == DBNull.Value ? "0" : f["Otros Impuestos Recuperables"].ToString();
            Obj_Factura factura = new Obj_Factura();
            factura.CodFactura = codFactura;
            // The saved lines are loaded into the detail grid through GH_Factura, the same route
            // the add buttons use.
            this.ghf.setDetalleFactura(new BD_Factura().getDetalleFactura(factura), this.dataGridView_detalleFactura, this.dataGridView_docRef);
            checkElectronica(this.comboBox_tipoDocumento.Text);
            EvaluarEstadoTransporte(false);
            // A limit or exempt-rule error should not stop the window from opening, so only
            // S_Excepcion is ignored here. Other errors reach the caller.
            try { validar(); } catch (S_Excepcion) { }
        }

        /// <summary>
        /// The four invoice types the window offers. Their order is the order of the combo, and the
        /// first one is the default.
        /// </summary>
        private static readonly dte.Tipos.TipoDT[] TiposFactura = {
            dte.Tipos.TipoDT.FacturaElectronica, dte.Tipos.TipoDT.FacturaExentaElectronica,
            dte.Tipos.TipoDT.Factura, dte.Tipos.TipoDT.FacturaExenta };

        /// <summary>Código del tipo de documento de su descripción (o el mismo texto si ya es un código).</summary>
        private static string CodigoTipo(string tipoDocumento)
        {
            // The first type whose description equals the text gives its integer code as a string.
            // Text that matches no description comes back unchanged.
            foreach (dte.Tipos.TipoDT t in TiposFactura)
                if (t.GetDescription() == tipoDocumento)
                    return ((int)t).ToString();
            return tipoDocumento;
        }

        /// <summary>Tabla Código/Descripción de un enumerado de dte.Tipos; ninguno agrega el código 0.</summary>
        private static DataTable Opciones(Type enumerado, string ninguno)
        {
            // Código is typed int so that SelectedValue yields an int for the comparisons in the
            // handlers. Each enum value adds one row with its GetDescription text after the
            // optional code-0 row.
            DataTable dt = new DataTable();
            dt.Columns.Add("Código", typeof(int));
            dt.Columns.Add("Descripción");
            if (ninguno != null)
                dt.Rows.Add(0, ninguno);
            foreach (Enum v in Enum.GetValues(enumerado))
                dt.Rows.Add(Convert.ToInt32(v), v.GetDescription());
            return dt;
        }

        /// <summary>
        /// The display and value members are set before the data source. Binding then selects the
        /// first row, so, for example, the dispatch combo starts on its code-0 "Sin despacho"
        /// entry.
        /// </summary>
        private static void Enlazar(ComboBox combo, DataTable opciones)
        {
            combo.DisplayMember = "Descripción";
            combo.ValueMember = "Código";
            combo.DataSource = opciones;
        }

        /// <summary>
        /// null, DBNull and empty text count as 0. Anything else is parsed with decimal.Parse in
        /// the current culture, so text that is not a number throws FormatException. For example,
        /// "12" gives 12.
        /// </summary>
        private static decimal Numero(object valor)
        {
            if (valor == null || valor == DBNull.Value || valor.ToString() == string.Empty)
                return 0;
            return decimal.Parse(valor.ToString());
        }

        /// <summary>
        /// Trims the text; blank gives 0. For example, " 150 " gives 150. "1.5" or "abc" throws an
        /// S_Excepcion that names the field.
        /// </summary>
        private static long Entero(string texto, string campo)
        {
            long valor = 0;
            if (texto.Trim() != string.Empty && !long.TryParse(texto.Trim(), out valor))
                throw new S_Excepcion("E", campo + " debe ser un número entero.");
            return valor;
        }

        /// <summary>
        /// Calcula subtotales, referencias, neto, exento, IVA (con su ajuste), impuestos adicionales y total.
        /// </summary>
        private void validar()
        {
            decimal afecto = 0, exentoTotal = 0;
            int lineas = 0;
            // Only real lines are counted. The grid's new-entry row is skipped.
            foreach (DataGridViewRow dgvr in this.dataGridView_detalleFactura.Rows)
            {
                if (dgvr.IsNewRow)
                    continue;
                lineas++;
                // Una línea sin tamaño ni unidad (la devolución) lleva los de una guía completa: 1 UNIDAD.
                if (Convert.ToString(dgvr.Cells[DGVTamano.Name].Value) == string.Empty)
                    dgvr.Cells[DGVTamano.Name].Value = 1m;
                if (Convert.ToString(dgvr.Cells[DGVMedida.Name].Value) == string.Empty)
                    dgvr.Cells[DGVMedida.Name].Value = "UNIDAD";
                // Subtotal = quantity × net price, rounded to a whole amount away from zero. For
                // example, 3 × 333.5 = 1000.5 becomes 1001. Blank cells count as 0 through Numero.
                decimal subTotal = Math.Round(Numero(dgvr.Cells[DGVCantidad.Name].Value) * Numero(dgvr.Cells[DGVPrecioNeto.Name].Value), 0, MidpointRounding.AwayFromZero);
                dgvr.Cells[DGVSubTotal.Name].Value = subTotal;
                // A line counts as exempt only when its Exento cell holds the bool true. A null
                // cell counts as taxable.
                if (dgvr.Cells[DGVExento.Name].Value is bool && (bool)dgvr.Cells[DGVExento.Name].Value)
                    exentoTotal += subTotal;
                else
                    afecto += subTotal;
                // The reference quantity and price are worked out only for lines with a reference
                // unit, using the conversions table.
                if (dgvr.Cells[DGVUnidadReferencia.Name].Value != null && dgvr.Cells[DGVUnidadReferencia.Name].Value.ToString() != string.Empty)
                    this.ghf.CalculaReferencia(dgvr, this.conversiones);
            }
            // The limit counts real lines plus reference documents. For example, on a paper type
            // (30), 29 lines and 2 references throw. Subtotals are already written to the cells
            // when this throws, but the total fields keep their previous values.
            if (lineas + this.dataGridView_docRef.Rows.Count > this.maxItemsDetalle)
                throw new S_Excepcion("E", "La factura admite hasta " + this.maxItemsDetalle + " ítems, contando líneas y documentos de referencia.");
            // An exempt type with any taxable amount throws until those lines are marked exempt.
            if (checkExenta() && afecto != 0)
                throw new S_Excepcion("E", "Una factura exenta no puede tener líneas afectas, márquelas como exentas.");
            // Subtotals are whole numbers, so these sums convert to long without losing anything.
            this.neto = (long)afecto;
            this.exento = (long)exentoTotal;
            // IVA = taxable amount × Obj_Parametros.Iva, rounded away from zero, plus the
            // adjustment with its decimals truncated. For example, with a rate of 0.19, a taxable
            // 1001 gives 190.19, which rounds to 190; an adjustment of -1 then gives 189.
            this.iva = (long)Math.Round(afecto * Obj_Parametros.Iva, 0, MidpointRounding.AwayFromZero) + (long)this.numericUpDown_ajusteIVA.Value;
            // If one of these texts is not a whole number, neto, exento and iva are already
            // updated but the tax fields and total keep their earlier values.
            this.otrosImpuestos = Entero(this.textBox_impuestoAdic.Text, "El impuesto adicional");
            this.otrosImpuestosRecuperables = Entero(this.textBox_impuestoAdicRecuperable.Text, "El impuesto adicional recuperable");
            // For example, neto 1001, exento 0, iva 189 and no other taxes give a total of 1190.
            this.total = this.neto + this.exento + this.iva + this.otrosImpuestos + this.otrosImpuestosRecuperables;
        }

        private bool checkExenta()
        {
            // The selected description is turned into its code and compared with the two exempt
            // types, FacturaExenta and FacturaExentaElectronica.
            string tipo = CodigoTipo(this.comboBox_tipoDocumento.Text);
            return tipo == ((int)dte.Tipos.TipoDT.FacturaExenta).ToString() || tipo == ((int)dte.Tipos.TipoDT.FacturaExentaElectronica).ToString();
        }

        /// <summary>
        /// Acepta la descripción o el código del tipo. Fija también el máximo de ítems: 60 en el DTE, 30 en el formulario de papel.
        /// </summary>
        private bool checkElectronica(string tipoDocumento)
        {
            // The list of electronic type codes is queried from BD_Util on each call, and compared
            // with the code string from CodigoTipo. Every call also resets maxItemsDetalle, even
            // when the call is only a check, as in the right-click menu.
            bool electronica = Array.IndexOf(new BD_Util().getCodigosTipoDTElectronicos(), CodigoTipo(tipoDocumento)) >= 0;
            this.maxItemsDetalle = electronica ? 60 : 30;
            return electronica;
        }

        /// <summary>
        /// Los datos de transporte se llenan en una venta con despacho que no trae guías (la guía ya los lleva).
        /// habilitar: el cambio vino del despacho o del servicio, y entonces se borran los datos que dejan de aplicar.
        /// </summary>
        private void EvaluarEstadoTransporte(bool habilitar)
        {
            // Transport data applies only when the invoice has no reference documents and a
            // dispatch code above 0. For example, no references and dispatch code 2 enable the
            // panel. With habilitar false the disabled fields keep their text, but guardarFactura
            // reads them only while the panel is enabled.
            bool transporte = this.dataGridView_docRef.Rows.Count == 0 && Convert.ToInt32(this.comboBox_tipoDespacho.SelectedValue ?? 0) > 0;
            this.groupBox_transporte.Enabled = transporte;
            if (habilitar && !transporte)
                foreach (Control c in this.groupBox_transporte.Controls)
                    if (c is TextBox || c is ComboBox)
                        c.Text = string.Empty;
        }

        /// <summary>
        /// Rebuilds the invoice summary each time the invoice tab is selected, and also when other
        /// handlers call this method directly. A validation S_Excepcion is swallowed, so the
        /// summary then shows the totals from the last successful validar.
        /// </summary>
        private void tabControl1_Selected(object sender, TabControlEventArgs e)
        {
            if (e.TabPage != this.tabPage_factura)
                return;
            try
            {
                validar();
            }
            catch (S_Excepcion) { }
            catch (Exception ex) { new Mensaje(TipoMensaje.Error, ex.Message, ex, this); }
            DataTable dt = new DataTable();
            dt.Columns.Add("Concepto");
            dt.Columns.Add("Valor");
            dt.Rows.Add("Emisor", this.listBox_emisores.Text);
            // The client line appears only when a client row is current. It is shown as business
            // name followed by "(Rut-Dv)".
            if (this.dataGridView_clientes.CurrentRow != null)
                dt.Rows.Add("Cliente", this.dataGridView_clientes.CurrentRow.Cells["Razón Social"].Value + " (" +
                    this.dataGridView_clientes.CurrentRow.Cells["Rut"].Value + "-" + this.dataGridView_clientes.CurrentRow.Cells["Dv"].Value + ")");
            dt.Rows.Add("Documento", this.comboBox_tipoDocumento.Text);
            // Rows.Count - 1 leaves out the grid's new-entry row.
            dt.Rows.Add("Líneas", this.dataGridView_detalleFactura.Rows.Count - 1);
            dt.Rows.Add("Documentos de referencia", this.dataGridView_docRef.Rows.Count);
            // Amounts use the "N0" format: no decimals, with the current culture's group
            // separator.
            dt.Rows.Add("Neto", this.neto.ToString("N0"));
            dt.Rows.Add("Exento", this.exento.ToString("N0"));
            dt.Rows.Add("IVA", this.iva.ToString("N0"));
            dt.Rows.Add("Impuesto adicional", this.otrosImpuestos.ToString("N0"));
            dt.Rows.Add("Impuesto adicional recuperable", this.otrosImpuestosRecuperables.ToString("N0"));
            dt.Rows.Add("Total", this.total.ToString("N0"));
            this.dataGridView_resumenFactura.DataSource = dt;
        }

        /// <summary>El cliente elegido en la grilla de clientes.</summary>
        private Obj_Cliente guardarCliente()
        {
            // Without a current client row the save stops with a message.
            if (this.dataGridView_clientes.CurrentRow == null)
                throw new S_Excepcion("E", "Seleccione un cliente.");
            DataGridViewRow r = this.dataGridView_clientes.CurrentRow;
            Obj_Cliente cl = new Obj_Cliente();
            // Code, Rut, Dv and business name are turned into strings, so a null cell throws here.
            // The other fields are passed as raw cell values, DBNull included. Validar_Rut then
            // checks the Rut and Dv pair.
            cl.CodCliente = r.Cells["Código Cliente"].Value.ToString();
            cl.Rut = r.Cells["Rut"].Value.ToString();
            cl.Dv = r.Cells["Dv"].Value.ToString();
            cl.RazonSocial = r.Cells["Razón Social"].Value.ToString();
            cl.Giro = r.Cells["Giro"].Value;
            cl.NombreFantasia = r.Cells["Nombre Fantasía"].Value;
            cl.DireccionFacturacion = r.Cells["Dirección Facturación"].Value;
            cl.ComunaFacturacion = r.Cells["Comuna Facturación"].Value;
            cl.CiudadFacturacion = r.Cells["Ciudad Facturación"].Value;
            cl.Telefono = r.Cells["Teléfono"].Value;
            cl.Email = r.Cells["Email"].Value;
            cl.Validar_Rut();
            return cl;
        }

        private Obj_Sucursal guardarSucursal()
        {
            Obj_Sucursal su = new Obj_Sucursal();
            // Only the branch code is filled in. It is the string "null" for a new invoice or one
            // saved without a branch.
            su.CodSucursal = this.codSucursal;
            return su;
        }

        /// <summary>
        /// La factura de la ventana con sus líneas; electronica es falso en la proforma, que no lleva DTE.
        /// </summary>
        private Obj_Factura guardarFactura(bool electronica)
        {
            // The totals are copied from the fields that validar writes, so validar has to run
            // before this method for them to be current.
            Obj_Cliente cl = guardarCliente();
            Obj_Factura f = new Obj_Factura();
            // The code and number are set only when an existing invoice is being modified.
            if (this.codFactura != null)
                f.CodFactura = this.codFactura;
            if (this.numeroFactura != DBNull.Value)
                f.NumeroFactura = this.numeroFactura.ToString();
            f.TipoDT = CodigoTipo(this.comboBox_tipoDocumento.Text);
            f.Electronica = electronica;
            f.Exenta = checkExenta();
            f.Fecha = this.dateTimePicker_fecha.Value.Date;
            f.Direccion = cl.DireccionFacturacion;
            f.Comuna = cl.ComunaFacturacion;
            f.TotalExento = this.exento;
            f.Neto = this.neto;
            f.Iva = this.iva;
            f.AjusteIva = (int)this.numericUpDown_ajusteIVA.Value;
            f.IvaRetenido = 0;
            f.OtrosImpuestos = this.otrosImpuestos;
            f.OtrosImpuestosRecuperables = this.otrosImpuestosRecuperables;
            f.Total = this.total;
            // A blank observation is sent as the text "null", the same convention used for
            // codSucursal.
            f.Observacion = this.textBox_observacion.Text.Trim() == string.Empty ? "null" : this.textBox_observacion.Text.Trim();
            // The purchase-order and order-note dates are stored only when their numbers are
            // filled in.
            if (this.textBox_ordenCompra.Text.Trim() != string.Empty)
            {
                f.OrdenCompra = this.textBox_ordenCompra.Text.Trim();
                f.FechaOC = this.dateTimePicker_fechaOC.Value.Date;
            }
            if (this.textBox_notaPedido.Text.Trim() != string.Empty)
            {
                f.NotaPedido = this.textBox_notaPedido.Text.Trim();
                f.FechaNotaPedido = this.dateTimePicker_fechaNP.Value.Date;
            }
            f.FormaPago = this.comboBox_formaPago.SelectedValue;
            // Blank credit days become "0". The due date is the invoice date plus that many days,
            // so 30 days pushes it one month ahead less or more depending on the month. Text that
            // is not a whole number makes Convert.ToInt32 throw FormatException.
            f.DiasCredito = this.textBox_diasCredito.Text.Trim() == string.Empty ? "0" : this.textBox_diasCredito.Text.Trim();
            f.FechaVencimiento = this.dateTimePicker_fecha.Value.Date.AddDays(Convert.ToInt32(f.DiasCredito));
            f.TipoVenta = this.comboBox_tipoVenta.SelectedValue;
            f.IndicadorServicio = this.comboBox_indicadorServicio.SelectedValue;
            // Dispatch code 0 ("Sin despacho") leaves TipoDespacho unset.
            if (Convert.ToInt32(this.comboBox_tipoDespacho.SelectedValue ?? 0) > 0)
                f.TipoDespacho = this.comboBox_tipoDespacho.SelectedValue;
            // Transport data is stored only while the panel is enabled. A disabled panel's
            // leftover text is not saved.
            if (this.groupBox_transporte.Enabled)
            {
                f.Chofer = this.comboBox_chofer.Text.Trim();
                f.RutChofer = this.textBox_rutChofer.Text.Trim();
                f.Patente = this.textBox_patente.Text.Trim();
                f.PatenteCarro = this.textBox_patenteCarro.Text.Trim();
                f.RutTransportista = this.textBox_rutTransportista.Text.Trim();
            }
            f.Vigente = true;
            DataTable detalle = f.getDTDetalleFactura();
            foreach (DataGridViewRow dgvr in this.dataGridView_detalleFactura.Rows)
            {
                if (dgvr.IsNewRow)
                    continue;
                DataRow dr = detalle.NewRow();
                dr["Código Guía"] = dgvr.Cells[this.DGVCodGuia.Name].Value;
                dr["Código Producto"] = dgvr.Cells[this.DGVCodProducto.Name].Value;
                dr["Descripción"] = dgvr.Cells[this.DGVDescripcion.Name].Value;
                dr["Cantidad"] = dgvr.Cells[this.DGVCantidad.Name].Value;
                dr["Precio Neto"] = dgvr.Cells[this.DGVPrecioNeto.Name].Value;
                // Exento is true only when the cell holds the bool true; a null cell is stored as
                // false.
                dr["Exento"] = dgvr.Cells[this.DGVExento.Name].Value is bool && (bool)dgvr.Cells[this.DGVExento.Name].Value;
                dr["Tamaño"] = dgvr.Cells[this.DGVTamano.Name].Value;
                dr["Unidad Medida"] = dgvr.Cells[this.DGVMedida.Name].Value;
                dr["Unidad Referencia"] = dgvr.Cells[this.DGVUnidadReferencia.Name].Value;
                dr["Cantidad Referencia"] = dgvr.Cells[this.DGVCantidadReferencia.Name].Value;
                dr["Precio Referencia"] = dgvr.Cells[this.DGVPrecioReferencia.Name].Value;
                dr["SubTotal"] = dgvr.Cells[this.DGVSubTotal.Name].Value;
                detalle.Rows.Add(dr);
            }
            // An invoice with no lines is rejected before it is returned.
            if (detalle.Rows.Count < 1)
                throw new S_Excepcion("E", "Debe agregar al menos 1 ítem.");
            f.DetalleFactura = detalle;
            return f;
        }

        /// <summary>
        /// Guarda la factura y la imprime: la de papel con P_Factura; la electrónica toma su folio, arma y guarda el
        /// sobre, y GH_Factura la imprime, la sube al SII y la manda al cliente según la opción.
        /// </summary>
        private void Imprimir(string opcion)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // validar runs first so that guardarFactura copies current totals. Its
                // S_Excepcion, like any S_Excepcion raised later in this method, ends the save
                // silently and leaves the form open.
                validar();
                Obj_Cliente cliente = guardarCliente();
                Obj_Sucursal sucursal = guardarSucursal();
                bool electronica = checkElectronica(this.comboBox_tipoDocumento.Text);
                Obj_Factura factura = guardarFactura(electronica);
                factura.FechaImpresion = DateTime.Now;
                Obj_Empresa empresa = new Obj_Empresa();
                empresa.NombreFantasia = this.listBox_emisores.Text;
                if (electronica)
                {
                    DataTable empresaDireccion = new BD_Empresa().getDirecciones(this.listBox_emisores.Text, "Nombre Fantasía", true, "");
                    // The folio is taken before the envelope is built, since the signed document
                    // carries the invoice number. The first entry of the returned array is used.
                    factura.NumeroFactura = new BD_Factura().getNumeroFacturaElectronica(factura, empresa)[0];
                    Obj_EnvioDTE edte = new Obj_EnvioDTE();
                    // Un envío vacío da el código que identifica el sobre; sin envío el sobre queda como "SetDoc".
                    if (!opcion.Contains("NO Enviar"))
                    {
                        edte.CodEnvioDTE = new BD_EnvioDTE().setEnvioDTE(edte, "Guardar");
                        factura.CodEnvioDTE = edte.CodEnvioDTE;
                    }
                    // The envelope includes the guides from the reference grid as references. Its
                    // first included DTE is this invoice, whose signed XML and stamp are stored on
                    // the factura.
                    dte.EnvioDTE envio = this.ghf.getEnvioDTE(factura, cliente, empresaDireccion, Referencias());
                    factura.DTE = envio.DTEincluidos[0].DTETimbradoFirmado;
                    factura.TED = envio.DTEincluidos[0].TimbreTED;
                    edte.EnvioDTEXML = envio.EnvioDTEFirmado.OuterXml;
                    edte.RutEmisor = envio.Caratula.RutEmisor;
                    // The issuer's business name comes from the first address row returned for the
                    // trade name.
                    edte.RazonSocialEmisor = empresaDireccion.Rows[0]["Razón Social"].ToString();
                    edte.RutEnvia = envio.Caratula.RutEnvia;
                    edte.RutReceptor = envio.Caratula.RutReceptor;
                    edte.RutCliente = cliente.Rut + "-" + cliente.Dv;
                    edte.RazonSocialCliente = cliente.RazonSocial;
                    DataTable email = new BD_Cliente().getEmailFacturacionDTE(edte.RutCliente.ToString());
                    // If no exchange email is found, an alert is shown and the save continues
                    // without one.
                    if (email.Rows.Count > 0)
                        edte.EmailCliente = email.Rows[0]["Email Intercambio"].ToString();
                    else
                        new Mensaje(TipoMensaje.Alerta, "No se encuentra el email de intercambio del cliente.", null, this);
                    edte.Vigente = true;
                    // When sending, the envelope record created earlier is saved again, now with
                    // the signed XML and the issuer, sender and receiver data.
                    if (!opcion.Contains("NO Enviar"))
                        new BD_EnvioDTE().setEnvioDTE(edte, "Guardar");
                    // The invoice is saved after the envelope so that it carries CodEnvioDTE. The
                    // saved code is then passed on to GH_Factura for printing and sending.
                    factura.CodFactura = new BD_Factura().setFactura(factura, cliente, sucursal, empresa, this.contexto);
                    this.ghf.ImprimiryEnviarFacturaElectronica(factura, empresaDireccion, edte, envio, this.principal, opcion);
                }
                else
                {
                    factura.CodFactura = new BD_Factura().setFactura(factura, cliente, sucursal, empresa, this.contexto);
                    new Mensaje(TipoMensaje.Informacion, "Factura código " + factura.CodFactura + " guardada, haga click en Aceptar para comenzar la impresión", this);
                    new P_Factura().Imprimir(new BD_Factura().getFacturaImprime(factura), true, 0);
                }
                // The window closes only after a successful save and print. On any error it stays
                // open.
                this.Dispose();
            }
            catch (S_Excepcion) { }
            catch (Exception ex) { new Mensaje(TipoMensaje.Error, "Error al guardar la factura: " + ex.Message, ex, this); }
            finally { this.Cursor = Cursors.Default; }
        }

        /// <summary>Las guías de la grilla de referencias, como referencias del DTE (TpoDocRef 52/50).</summary>
        private List<dte.DTE_ReferenciaDocumento> Referencias()
        {
            List<dte.DTE_ReferenciaDocumento> referencias = new List<dte.DTE_ReferenciaDocumento>();
            foreach (DataGridViewRow r in this.dataGridView_docRef.Rows)
            {
                // Columns 1, 2 and 3 of the reference grid are read as type, folio and date. A
                // type description is replaced with its numeric code by checking every TipoDT. A
                // type that matches no description must already be numeric text, or int.Parse
                // throws.
                string tipo = r.Cells[1].Value.ToString();
                foreach (dte.Tipos.TipoDT t in Enum.GetValues(typeof(dte.Tipos.TipoDT)))
                    if (t.GetDescription() == tipo)
                        tipo = ((int)t).ToString();
                // Line numbers run 1, 2, 3 in grid order. The date is parsed and rewritten with
                // ToShortDateString in the current culture.
                referencias.Add(new dte.DTE_ReferenciaDocumento(false)
                {
                    NumeroLineaReferencia = referencias.Count + 1,
                    TipoDocumentoReferencia = int.Parse(tipo),
                    FolioReferencia = r.Cells[2].Value.ToString(),
                    FechaReferencia = DateTime.Parse(r.Cells[3].Value.ToString()).ToShortDateString()
                });
            }
            return referencias;
        }

        private void button_buscarCliente_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // The trimmed text is searched in any client field, and the result replaces the
                // client grid.
                this.dataGridView_clientes.DataSource = new BD_Cliente().getClientes(this.textBox_buscarCliente.Text.Trim(), "Cualquiera", true, "", "");
                Utilidades.FillAllCells(this.dataGridView_clientes, false);
            }
            catch (Exception err) { new Mensaje(TipoMensaje.Error, err.Message, err, this); }
            finally { Cursor = Cursors.Default; }
        }

        private void textBox_buscarCliente_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the search box runs the same search as the button.
            if (e.KeyCode == Keys.Enter)
                button_buscarCliente_Click(sender, e);
        }

        private void button_buscarProducto_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // The trimmed text is searched in any product field, and the result replaces the
                // product grid.
                this.dataGridView_resultadoProductos.DataSource = new BD_Producto().getProductos(this.textBox_buscarProducto.Text.Trim(), "Cualquiera", true, "", true);
                Utilidades.FillAllCells(this.dataGridView_resultadoProductos, false);
            }
            catch (Exception err) { new Mensaje(TipoMensaje.Error, err.Message, err, this); }
            finally { Cursor = Cursors.Default; }
        }

        private void textBox_buscarProducto_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                button_buscarProducto_Click(sender, e);
        }

        private void dataGridView_resultadoProductos_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Double-clicking a data row adds a product. A double-click on the header (RowIndex
            // -1) is ignored. The add step takes the row of the first selected cell, which the
            // click has just selected.
            if (e.RowIndex >= 0)
                button_agregarProducto_Click(sender, e);
        }

        /// <summary>Un chofer de las últimas facturas trae su RUT y patentes.</summary>
        private void comboBox_chofer_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Each item is a DataRowView from GetDatosTransporte. Typing a name that is not in the
            // list gives null, and the fields are left alone.
            DataRowView r = this.comboBox_chofer.SelectedItem as DataRowView;
            if (r == null)
                return;
            // SelectionChangeCommitted fires only on a user choice, so setting the driver's Text
            // when a saved invoice is loaded does not overwrite its saved RUT and plates.
            this.textBox_rutChofer.Text = r["Rut Chofer"].ToString();
            this.textBox_patente.Text = r["Patente"].ToString();
            this.textBox_patenteCarro.Text = r["Patente Carro"].ToString();
            this.textBox_rutTransportista.Text = r["Rut Transportista"].ToString();
        }

        #endregion

    }
}
