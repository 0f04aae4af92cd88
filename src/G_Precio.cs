/*
 * Maintains product prices per price list on two tabs. On the first tab, choosing a list loads its
 * products into dataGridView_precios through getDTPrecios and agregaPrecios. The user searches
 * products, adds or removes rows, and edits either the package price or the bulk price;
 * CellEndEdit keeps the two in step using the unit conversions cached in conv. Saving converts the
 * grid to a DataTable for BD_Producto.setPrecioProducto. The second tab gathers products into
 * dataGridView_precios2 and copies them, with typed prices, into the list whose code the
 * destination combo's Leave handler stored in codListaCopia.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ventas.Properties;
using static Ventas.Listados;
using Util;

namespace Ventas
{
    public partial class G_Precio : Form
    {
        /// <summary>
        /// The list chosen on the first tab; add, save and remove there use its code.
        /// </summary>
        private Obj_ListaPrecio l;
        /// <summary>
        /// Code of the destination list chosen on the copy tab.
        /// </summary>
        private string codListaCopia;
        /// <summary>
        /// Unit conversion table, read from BD_UnidadMedida the first time getPrecioGranel or
        /// CellEndEdit needs it and reused for the rest of the form's life. Rows are matched on
        /// Desde and Hasta and supply Operando and Factor.
        /// </summary>
        DataTable conv = null;
        /// <summary>
        /// Help file path, read through BD_Util when the form is built. The help picture and the
        /// HelpProvider created in setDatos both use it, with topico as the topic.
        /// </summary>
        readonly string rutaAyuda = new BD_Util().getRutaAyuda();
        readonly string topico = @"Precios.htm";


        /// <summary>
        /// Starts from a new Obj_ListaPrecio. G_Precio_Shown then uses its Descripcion to decide
        /// whether a list is selected when the form opens.
        /// </summary>
        public G_Precio()
        {
            InitializeComponent();
            l = new Obj_ListaPrecio();
            setDatos();
        }

        /// <summary>
        /// Starts on the given list. G_Precio_Shown puts its Descripcion into the first combo, and
        /// that selection loads the list's prices.
        /// </summary>
        public G_Precio(Obj_ListaPrecio l)
        {
            InitializeComponent();
            this.l = l;
            setDatos();
        }

        /// <summary>
        /// Runs after setDatos has bound the combos. An empty description calls the selection
        /// handler directly so the first tab starts on the blank entry, with its panels disabled.
        /// Otherwise setting Text selects the matching entry, and the resulting index change loads
        /// that list.
        /// </summary>
        private void G_Precio_Shown(object sender, EventArgs e)
        {
            if (l.Descripcion.ToString() == string.Empty)
                comboBox_listaPrecio_SelectedIndexChanged(sender, e);
            else
                comboBox_listaPrecio.Text = l.Descripcion.ToString();
        }

        /// <summary>
        /// Opens the help file at the Precios topic. Any failure is ignored, so a missing help file
        /// simply opens nothing.
        /// </summary>
        private void pictureBox_ayuda_Click(object sender, EventArgs e)
        {
            try
            {
                Help.ShowHelp(this, rutaAyuda, topico);
            }
            catch { }
        }

        /// <summary>
        /// The title-bar help button opens Ayuda.html from the application folder, not the help
        /// file that the picture and F1 use. The event's Cancel flag is left as it is.
        /// </summary>
        private void G_Precio_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Process.Start runs on its own thread so opening the help page does not hold the
                // UI. The surrounding catch only covers starting that thread; a failure to open the
                // page is reported from the thread itself.
                System.Threading.Thread hilo = new Thread(() =>
                {
                    try
                    {
                        System.Diagnostics.Process.Start(Application.StartupPath +  "\\Ayuda.html");
                    }
                    catch (Exception ex)
                    {
                        new Mensaje(TipoMensaje.INTERNO, "Error al abrir la ayuda.", ex, this);
                    }
                });
                hilo.Start();
            }
            catch { } 
        }

        /// <summary>
        /// Resize fires on every state change, and maximizing or restoring raise no ResizeEnd. Only
        /// the maximized and normal states are forwarded to the refit, so minimizing does not
        /// resize the columns.
        /// </summary>
        private void G_Precio_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Maximized || WindowState == FormWindowState.Normal)
                G_Precio_ResizeEnd(sender, e);
        }

        /// <summary>
        /// Refits the column widths of the search grid on the first tab and the two grids listed
        /// after it, once the user finishes dragging the border or after a maximize or restore. Any
        /// error from the refit is ignored.
        /// </summary>
        private void G_Precio_ResizeEnd(object sender, EventArgs e)
        {
            try
            {
                Utilidades.FillAllCells(dataGridView_productos, false);
                Utilidades.FillAllCells(dataGridView_precios, true);
                Utilidades.FillAllCells(dataGridView_productos2, true);
            }
            catch { }
        }

        /// <summary>
        /// Fills both list combos with the list names from BD_ListaPrecio, after a leading empty
        /// entry that means no list. Each combo is bound to its own Clone of the ArrayList. Combos
        /// bound to one shared source share a position, so choosing in one would move the other.
        /// Running this again after the admin dialog picks up new or renamed lists and replaces the
        /// HelpProvider.
        /// </summary>
        private void setDatos()
        {
            try
            {
                ArrayList listas = new ArrayList();
                listas.Add("");

                foreach (string s in new BD_ListaPrecio().getNombresListas(true))
                    listas.Add(s.ToString());

                comboBox_listaPrecio.DataSource = listas.Clone();
                comboBox_listaPrecio2.DataSource = listas.Clone();

                // With this HelpProvider, F1 on the form opens rutaAyuda at the Precios topic.
                ayuda = new HelpProvider();
                ayuda.HelpNamespace = rutaAyuda;
                ayuda.SetShowHelp(this, true);
                ayuda.SetHelpNavigator(this, HelpNavigator.Topic);
                ayuda.SetHelpKeyword(this, topico);
            }
            catch (Exception e)
            {
                new Mensaje(TipoMensaje.INTERNO, "Error al cargar los datos para esta ventana", e, this);
            }
        }

        /// <summary>
        /// Loads the list chosen on the first tab. The empty entry disables and clears the search
        /// panel, the buttons and the price grid. Any other name is resolved to its code, stored in
        /// l.CodLista, and that list's product prices are loaded. The grid is always cleared first,
        /// so unsaved edits are lost when the selection changes.
        /// </summary>
        private void comboBox_listaPrecio_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                dataGridView_precios.Rows.Clear();

                if (comboBox_listaPrecio.Text.Equals(""))
                {
                    groupBox2.Enabled = false;
                    groupBox1.Enabled = false;
                    tableLayoutPanel2.Enabled = false;
                    dataGridView_precios.Rows.Clear();
                    textBox_filtroValor.Clear();
                    dataGridView_productos.DataSource = null;
                }
                else
                {
                    groupBox2.Enabled = true;
                    groupBox2.Enabled = true;
                    groupBox1.Enabled = true;
                    tableLayoutPanel2.Enabled = true;

                    // Looks the list up by its description and takes the first row's code. If no
                    // list matches, Rows[0] throws, and the catch shows the error message with the
                    // grid left empty.
                    l.CodLista = new BD_ListaPrecio().getListaPrecio(comboBox_listaPrecio.Text, "Descripción Lista", false, null).Rows[0]["Código Lista"].ToString();

                    DataTable dt = new BD_Producto().getPrecioProductos(l.CodLista.ToString(), "Código Lista", true, "", l.CodLista.ToString(), false);
                    DataTable dt_clonado = getDTPrecios();

                    // Each database row is copied, as text, into the table from getDTPrecios. The
                    // new price starts equal to the current price. The bulk price is derived from
                    // that price and the product's size and unit: a price of 50 for size 2 with
                    // unit KG gives 25.00.
                    foreach (DataRow dr in dt.Rows)
                    {
                        DataRow fila = dt_clonado.NewRow();
                        Obj_Producto pt = new Obj_Producto();

                        pt.Tamano = dr["Tamaño"].ToString(); 
                        pt.UnidadMedida = dr["Unidad Medida"].ToString();
                        fila["Código Producto"] = dr["Código Producto"].ToString();
                        fila["Código Lista"] = dr["Código Lista"].ToString();
                        fila["Producto"] = dr["Producto"].ToString();
                        fila["Descripción"] = dr["Descripción"].ToString();
                        fila["Tamaño"] = dr["Tamaño"].ToString();
                        fila["Unidad Medida"] = dr["Unidad Medida"].ToString();
                        fila["Tipo Producto"] = dr["Tipo Producto"].ToString();
                        fila["Precio Actual"] = dr["Precio"].ToString();
                        fila["Fecha Precio"] = dr["Fecha Precio"].ToString();
                        fila["Precio Nuevo"] = dr["Precio"].ToString();
                        fila["Precio Granel"] = getPrecioGranel(pt, dr["Precio"].ToString());

                        dt_clonado.Rows.Add(fila);
                    }

                    agregaPrecios(dt_clonado);
                    Utilidades.FillAllCells(dataGridView_precios, true);
                    // The group title shows the row count after loading, for example "12 productos
                    // en la lista de precios".
                    groupBox2.Text = dataGridView_precios.Rows.Count.ToString() + " productos en la lista de precios";
                }
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.INTERNO, "Error no se puede obtener la lista de precios.", ex, this);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Shows the list administration dialog modally and then reloads the combo names through
        /// setDatos. Errors, including those from the dialog, are ignored.
        /// </summary>
        private void linkLabel_adminListas_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                new G_ListaPrecio().ShowDialog(this);
                setDatos();
            }
            catch { }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// While this filter box has focus, pressing Enter runs its search. The second tab's filter
        /// box does the same for its own button, so AcceptButton follows the filter box entered
        /// last.
        /// </summary>
        private void textBox_filtroValor_Enter(object sender, EventArgs e)
        {
            AcceptButton = button_filtrar;
        }

        /// <summary>
        /// Queries products matching the filter text and passes the checkbox state to the query;
        /// the checkbox is labelled as a 200-row limit. ClearSelection leaves no row chosen, so
        /// Agregar does nothing until the user picks a product.
        /// </summary>
        private void button_filtrar_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                dataGridView_productos.DataSource = new BD_Producto().getProductos(textBox_filtroValor.Text, "Cualquiera", true, null, checkBox_200Resultados.Checked);
                dataGridView_productos.ClearSelection();
                Utilidades.FillAllCells(dataGridView_productos, false);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.INTERNO, ex.Message, ex, this);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Double-clicking adds the product through the same path as the button, using the grid's
        /// first selected cell rather than the clicked position.
        /// </summary>
        private void dataGridView_productos_DoubleClick(object sender, EventArgs e)
        {
            button_agregar_Click(sender, e);
        }

        /// <summary>
        /// Adds the first selected product to the price grid by building a one-row table and
        /// passing it through agregaPrecios, so the new row gets the same typed cells as loaded
        /// rows. It takes the current list's code, empty prices (which become DBNull cells) and the
        /// current time. With no selection, SelectedCells[0] throws and the catch drops it
        /// silently. Nothing here checks whether the product is already in the grid.
        /// </summary>
        private void button_agregar_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable dt = getDTPrecios();
                DataRow registro = dt.NewRow();

                registro["Código Producto"] = dataGridView_productos.SelectedCells[0].OwningRow.Cells["Código Producto"].Value.ToString();
                registro["Código Lista"] = l.CodLista;
                registro["Producto"] = dataGridView_productos.SelectedCells[0].OwningRow.Cells["Producto"].Value.ToString();
                registro["Descripción"] = "";
                registro["Tamaño"] = dataGridView_productos.SelectedCells[0].OwningRow.Cells["Tamaño"].Value.ToString();
                registro["Unidad Medida"] = dataGridView_productos.SelectedCells[0].OwningRow.Cells["Unidad Medida"].Value.ToString();
                registro["Tipo Producto"] = dataGridView_productos.SelectedCells[0].OwningRow.Cells["Tipo Producto"].Value.ToString();
                registro["Precio Actual"] = "";
                // The time is stored as text in the untyped column and parsed back with
                // DateTime.Parse in agregaPrecios, so both steps use the current culture.
                registro["Fecha Precio"] = DateTime.Now;
                registro["Precio Nuevo"] = "";
                registro["Precio Granel"] = "";

                dt.Rows.Add(registro);

                agregaPrecios(dt);
                Utilidades.FillAllCells(dataGridView_precios, true);
            }
            catch { }
        }

        /// <summary>
        /// Deletes the selected row from the database first, then from the grid. The grid is
        /// converted to a table, and the row at the selected row's index is imported into an empty
        /// clone and sent with Opciones.Eliminar. The index is used on the converted table, so that
        /// table's rows must keep the grid's order. If the delete throws, the row stays in the
        /// grid.
        /// </summary>
        private void button_quitar_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                S_Convertir conversor = new S_Convertir();
                DataTable dt = conversor.DataGridView_a_DataTable(dataGridView_precios);
                DataTable dtEliminar = dt.Clone();

                dtEliminar.ImportRow(dt.Rows[dataGridView_precios.SelectedCells[0].OwningRow.Index]);
                new BD_Producto().setPrecioProducto(dtEliminar, Opciones.Eliminar);
                dataGridView_precios.Rows.Remove(dataGridView_precios.SelectedCells[0].OwningRow);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.INTERNO, "Error: No se puede el precio los productos", ex, this);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Checks a cell only while it is in edit mode and its text is not empty. Cells typed
        /// decimal must parse as decimal, and cells typed DateTime must parse as a date. A failure
        /// sets e.Cancel, which keeps the user in the cell. Empty text passes, so a price can be
        /// cleared. The types checked are the ValueTypes that agregaPrecios set.
        /// </summary>
        private void dataGridView_precios_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (dataGridView_precios.IsCurrentCellInEditMode)
                if (!e.FormattedValue.ToString().Equals(""))
                {
                    try
                    {
                        if (dataGridView_precios.Rows[e.RowIndex].Cells[e.ColumnIndex].ValueType == typeof(decimal))
                            decimal.Parse(e.FormattedValue.ToString());
                        else if (dataGridView_precios.Rows[e.RowIndex].Cells[e.ColumnIndex].ValueType == typeof(DateTime))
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
        /// After an edit, recomputes the partner price. Editing the new price refreshes the bulk
        /// price through getPrecioGranel. Editing the bulk price multiplies it by the size
        /// converted to KG or LT, rounds to 2 decimals and stamps the date. For example, size 500
        /// with a conversion row of operator / and factor 1000 gives numTam 0.5, and a bulk price
        /// of 8 gives a new price of 4.00.
        /// </summary>
        private void dataGridView_precios_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataGridViewRow row = dataGridView_precios.Rows[e.RowIndex];

                if (e.ColumnIndex == dataGridView_precios.Rows[e.RowIndex].Cells[DGVPrecioNuevo.Name].ColumnIndex)
                {
                    Obj_Producto pt = new Obj_Producto();
                    pt.Tamano = row.Cells[DGVTamano.Name].Value.ToString();
                    pt.UnidadMedida = row.Cells[DGVUnidadMedida.Name].Value.ToString();
                    // A cleared new price is DBNull, whose text is empty. decimal.Parse then fails
                    // inside getPrecioGranel, which reports the error and returns 0, so the bulk
                    // price becomes 0.
                    row.Cells[DGVPrecioGranel.Name].Value = getPrecioGranel(pt, row.Cells[DGVPrecioNuevo.Name].Value.ToString());
                }
                else if (e.ColumnIndex == dataGridView_precios.Rows[e.RowIndex].Cells[DGVPrecioGranel.Name].ColumnIndex)
                {
                    Obj_Producto pt = new Obj_Producto();
                    pt.Tamano = row.Cells[DGVTamano.Name].Value.ToString();
                    pt.UnidadMedida = row.Cells[DGVUnidadMedida.Name].Value.ToString();
                    decimal numTam = decimal.Parse(pt.Tamano.ToString());
                    string operacion = "";
                    string factorConv = "";

                    // A unit of exactly "KG" skips the lookup and uses the size unconverted, as in
                    // getPrecioGranel.
                    if (!pt.UnidadMedida.Equals("KG"))
                    {
                        if (conv == null)
                            conv = new BD_UnidadMedida().getConversiones();

                        // Every row whose Desde matches the unit and whose Hasta is KG or LT
                        // recomputes numTam from the original size, so the last matching row wins
                        // and factors are never chained. With no matching row, the raw size is
                        // used.
                        foreach (DataRow dr in conv.Rows)
                        {
                            if (dr["Desde"].ToString().Equals(pt.UnidadMedida) & (dr["Hasta"].ToString().Equals("KG") | dr["Hasta"].ToString().Equals("LT")))
                            {
                                operacion = dr["Operando"].ToString();
                                factorConv = dr["Factor"].ToString();

                                if (operacion.Equals("*"))
                                    numTam = decimal.Parse(pt.Tamano.ToString()) * decimal.Parse(factorConv);
                                else if (operacion.Equals("/"))
                                    numTam = decimal.Parse(pt.Tamano.ToString()) / decimal.Parse(factorConv);
                            }
                        }
                    }

                    decimal precioGranel = decimal.Parse(row.Cells[DGVPrecioGranel.Name].Value.ToString());
                    // Setting the new price here raises CellValueChanged, which also stamps the
                    // date. It does not raise CellEndEdit again, so the bulk price is not
                    // recomputed in a loop.
                    row.Cells[DGVPrecioNuevo.Name].Value = decimal.Round(precioGranel * numTam, 2);
                    row.Cells[DGVFecha.Name].Value = DateTime.Now;
                }
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.INTERNO, "Error al calcular el precio nuevo.", ex, this);
            }
        }

        /// <summary>
        /// Any change to the new-price cell, whether typed or set by code, stamps the current time
        /// into the date column. The index checks skip header cells, and the null check skips cells
        /// whose value is null.
        /// </summary>
        private void dataGridView_precios_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1 && e.ColumnIndex > -1)
                if (dataGridView_precios.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
                    if (e.ColumnIndex == dataGridView_precios.Rows[e.RowIndex].Cells["DGVPrecioNuevo"].ColumnIndex)
                        dataGridView_precios.Rows[e.RowIndex].Cells["DGVFecha"].Value = DateTime.Now;
        }

        /// <summary>
        /// Opens the clone window without blocking, passing only the current list's description.
        /// With the empty entry selected, that description is empty.
        /// </summary>
        private void button_clonar_Click(object sender, EventArgs e)
        {
            try
            {
                Obj_ListaPrecio lista = new Obj_ListaPrecio();
                lista.Descripcion = comboBox_listaPrecio.Text;
                new G_PrecioClonar(lista).Show(this);
            }
            catch { }
        }

        /// <summary>
        /// Converts the whole price grid to a table and sends every row with Opciones.Guardar,
        /// including rows whose price did not change. The table's columns carry the grid column
        /// names, such as DGVPrecioNuevo, which the copy tab renames its own columns to match. An
        /// empty grid throws an S_Excepcion that the catch reports. The success message is created
        /// only after setPrecioProducto returns.
        /// </summary>
        private void button_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                S_Convertir conversor = new S_Convertir();
                DataTable dt = conversor.DataGridView_a_DataTable(dataGridView_precios);

                if (dt.Rows.Count < 1)
                    throw new S_Excepcion("E", "Debe agregar al menos un producto a la lista!");

                Obj_Producto pt = new Obj_Producto();

                foreach (DataRow dr in dt.Rows)
                {
                    pt.Precio = dr["DGVPrecioNuevo"].ToString();
                }
                new BD_Producto().setPrecioProducto(dt, Opciones.Guardar);
                new S_Excepcion("I", "Precios guardados con éxito");
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.INTERNO, "Error: No se puede el precio los productos", ex, this);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds the untyped intermediate table shared by list loading and adding a product. Its
        /// column names are the captions that agregaPrecios reads, and its eleven columns follow
        /// the grid's column order.
        /// </summary>
        private DataTable getDTPrecios()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Código Producto");
            dt.Columns.Add("Código Lista");
            dt.Columns.Add("Producto");
            dt.Columns.Add("Descripción");
            dt.Columns.Add("Tamaño");
            dt.Columns.Add("Unidad Medida");
            dt.Columns.Add("Tipo Producto");
            dt.Columns.Add("Precio Actual");
            dt.Columns.Add("Fecha Precio");
            dt.Columns.Add("Precio Nuevo");
            dt.Columns.Add("Precio Granel");

            return dt;
        }

        /// <summary>
        /// Appends one grid row per table row, adding cells in the designer's column order, so the
        /// two orders must stay in step. The codes parse as int and the size as decimal; a
        /// non-numeric value throws and stops the loop, and rows already added stay. Empty prices
        /// and dates become DBNull instead of failing. The ValueTypes set here are what
        /// CellValidating checks, and dates display as dd-MM-yyyy.
        /// </summary>
        private void agregaPrecios(DataTable dt)
        {
            foreach (DataRow dr in dt.Rows)
            {
                DataGridViewRow row = new DataGridViewRow();
                DataGridViewCell cell = new DataGridViewTextBoxCell();

                cell.Value = int.Parse(dr["Código Producto"].ToString());
                cell.ValueType = typeof(int);
                row.Cells.Add(cell);
                
                cell = new DataGridViewTextBoxCell();
                cell.Value = int.Parse(dr["Código Lista"].ToString());
                cell.ValueType = typeof(int);
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.Value = dr["Producto"].ToString();
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.Value = dr["Descripción"].ToString();
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.Value = decimal.Parse(dr["Tamaño"].ToString());
                cell.ValueType = typeof(decimal);
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.Value = dr["Unidad Medida"].ToString();
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                cell.Value = dr["Tipo Producto"].ToString();
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();
                
                if (dr["Precio Actual"].ToString().Equals(""))
                    cell.Value = DBNull.Value;
                else
                    cell.Value = decimal.Parse(dr["Precio Actual"].ToString());

                cell.ValueType = typeof(decimal);
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();

                if (dr["Fecha Precio"].ToString().Equals(""))
                    cell.Value = DBNull.Value;
                else
                   cell.Value = DateTime.Parse(dr["Fecha Precio"].ToString());

                cell.ValueType = typeof(DateTime);
                cell.Style.Format = "dd-MM-yyyy";
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();

                if (dr["Precio Nuevo"].ToString().Equals(""))
                    cell.Value = DBNull.Value;
                else
                    cell.Value = decimal.Parse(dr["Precio Nuevo"].ToString());

                cell.ValueType = typeof(decimal);
                row.Cells.Add(cell);

                cell = new DataGridViewTextBoxCell();

                if (dr["Precio Granel"].ToString().Equals(""))
                    cell.Value = DBNull.Value;
                else
                    cell.Value = decimal.Parse(dr["Precio Granel"].ToString());

                cell.ValueType = typeof(decimal);
                row.Cells.Add(cell);

                dataGridView_precios.Rows.Add(row);
            }
        }

        /// <summary>
        /// Returns the price per KG or LT. The size is converted with the conv rows, then the price
        /// is divided by it and rounded to 2 decimals: price 30, size 3, unit KG gives 10.00. Any
        /// failure, such as non-numeric text or a zero size (decimal division throws
        /// DivideByZeroException), is reported through Mensaje and returns 0.
        /// </summary>
        private decimal getPrecioGranel(Obj_Producto pt, string precio)
        {
            decimal precioTam = 0;

            try
            {
                decimal numTam = decimal.Parse(pt.Tamano.ToString());
                string operacion = "";
                string factorConv = "";

                // Only the exact text "KG" skips the conversion lookup. Any other unit, LT
                // included, is looked up in conv.
                if (!pt.UnidadMedida.Equals("KG"))
                {
                    if (conv == null)
                        conv = new BD_UnidadMedida().getConversiones();

                    foreach (DataRow dr in conv.Rows)
                    {
                        if (dr["Desde"].ToString().Equals(pt.UnidadMedida) & (dr["Hasta"].ToString().Equals("KG") | dr["Hasta"].ToString().Equals("LT")))
                        {
                            operacion = dr["Operando"].ToString();
                            factorConv = dr["Factor"].ToString();

                            if (operacion.Equals("*"))
                                numTam = decimal.Parse(pt.Tamano.ToString()) * decimal.Parse(factorConv);
                            else if (operacion.Equals("/"))
                                numTam = decimal.Parse(pt.Tamano.ToString()) / decimal.Parse(factorConv);
                        }
                    }
                }

                // decimal.Round rounds a half to the nearest even digit, so 2.125 becomes 2.12 and
                // 2.135 becomes 2.14.
                precioTam = decimal.Round(decimal.Parse(precio) / numTam, 2);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.INTERNO, ex.Message, ex, this);
            }

            return precioTam;
        }

        /// <summary>
        /// Makes Enter run the second tab's search while its filter box has focus.
        /// </summary>
        private void textBox_filtroValor2_Enter(object sender, EventArgs e)
        {
            AcceptButton = button_filtrar2;
        }

        /// <summary>
        /// Same search as on the first tab, shown in dataGridView_productos2 and limited by that
        /// tab's own checkbox.
        /// </summary>
        private void button_filtrar2_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                dataGridView_productos2.DataSource = new BD_Producto().getProductos(textBox_filtroValor2.Text, "Cualquiera", true, null, checkBox_200resultados2.Checked);
                dataGridView_productos2.ClearSelection();
                Utilidades.FillAllCells(dataGridView_productos2, false);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.INTERNO, ex.Message, ex, this);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Double-clicking adds the product to the copy grid through the same path as the button.
        /// </summary>
        private void dataGridView_productos2_DoubleClick(object sender, EventArgs e)
        {
            button_agregar2_Click(sender, e);
        }

        /// <summary>
        /// Builds a row of nine text cells in dataGridView_precios2's column order, all holding
        /// strings. The list code and description are empty, the date is today's short date string,
        /// and the price is left for the user to type. This grid has no validation handlers, so the
        /// typed price is not checked until the save. With no selection, nothing is added.
        /// </summary>
        private void button_agregar2_Click(object sender, EventArgs e)
        {
            try
            {
                DataGridViewRow row = new DataGridViewRow();
                DataGridViewCell cell = new DataGridViewTextBoxCell();

                cell.Value = dataGridView_productos2.SelectedCells[0].OwningRow.Cells["Código Producto"].Value.ToString();
                row.Cells.Add(cell);
                cell = new DataGridViewTextBoxCell();
                cell.Value = "";
                row.Cells.Add(cell);
                cell = new DataGridViewTextBoxCell();
                cell.Value = dataGridView_productos2.SelectedCells[0].OwningRow.Cells["Producto"].Value.ToString();
                row.Cells.Add(cell);
                cell = new DataGridViewTextBoxCell();
                cell.Value = "";
                row.Cells.Add(cell);
                cell = new DataGridViewTextBoxCell();
                cell.Value = dataGridView_productos2.SelectedCells[0].OwningRow.Cells["Tamaño"].Value.ToString();
                row.Cells.Add(cell);
                cell = new DataGridViewTextBoxCell();
                cell.Value = dataGridView_productos2.SelectedCells[0].OwningRow.Cells["Unidad Medida"].Value.ToString();
                row.Cells.Add(cell);
                cell = new DataGridViewTextBoxCell();
                cell.Value = dataGridView_productos2.SelectedCells[0].OwningRow.Cells["Tipo Producto"].Value.ToString();
                row.Cells.Add(cell);
                cell = new DataGridViewTextBoxCell();
                cell.Value = DateTime.Now.ToShortDateString();
                row.Cells.Add(cell);
                cell = new DataGridViewTextBoxCell();
                cell.Value = "";
                row.Cells.Add(cell);
                
                dataGridView_precios2.Rows.Add(row);
                Utilidades.FillAllCells(dataGridView_precios2, true);
            }
            catch { }
        }

        /// <summary>
        /// Removes the selected row from the copy grid only. These rows are written to the database
        /// only by the copy, so nothing is deleted there.
        /// </summary>
        private void button_quitar2_Click(object sender, EventArgs e)
        {
            try
            {
                dataGridView_precios2.Rows.Remove(dataGridView_precios2.SelectedCells[0].OwningRow);
            }
            catch { }
        }

        /// <summary>
        /// The copy button is enabled only while a non-empty destination list is chosen.
        /// </summary>
        private void comboBox_listaPrecio2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBox_listaPrecio2.Text.Equals(""))
                button_copiarEnLista.Enabled = false;
            else
                button_copiarEnLista.Enabled = true;
        }

        private void comboBox_listaPrecio2_Leave(object sender, EventArgs e)
        {
            try
            {
                // Leaving this combo points the copy at the destination list, and the copy writes
                // that code into every row. The first tab's list is not touched. If the lookup
                // fails, the previous code stays.
                codListaCopia = new BD_ListaPrecio().getListaPrecio(comboBox_listaPrecio2.Text, "Descripción Lista", false, null).Rows[0]["Código Lista"].ToString();
            }
            catch { }
        }

        /// <summary>
        /// Converts the copy grid to a table and renames six of its columns to the first tab's grid
        /// names, so setPrecioProducto reads them as it does on a first-tab save. Size, unit and
        /// type keep their names ending in 2, and there is no current or bulk price column. Each
        /// row then gets the destination code before saving. The grid is left filled, so the same
        /// products can be copied to another list.
        /// </summary>
        private void button_copiarEnLista_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                S_Convertir conversor = new S_Convertir();
                DataTable dt = conversor.DataGridView_a_DataTable(dataGridView_precios2);

                if (dt.Rows.Count < 1)
                    throw new S_Excepcion("E", "Debe agregar al menos un producto a la lista!");

                dt.Columns["DGVCodProducto2"].ColumnName = "DGVCodProducto";
                dt.Columns["DGVCodLista2"].ColumnName = "DGVCodLista";
                dt.Columns["DGVProducto2"].ColumnName = "DGVProducto";
                dt.Columns["DGVDescripcion2"].ColumnName = "DGVDescripcion";
                dt.Columns["DGVFecha2"].ColumnName = "DGVFecha";
                dt.Columns["DGVPrecio2"].ColumnName = "DGVPrecioNuevo";

                Obj_Producto pt = new Obj_Producto();
                foreach (DataRow dr in dt.Rows)
                {
                    // Rows are added with an empty list code, which is only filled in here from
                    // the copy tab's destination list.
                    dr["DGVCodLista"] = codListaCopia;
                    pt.Precio = dr["DGVPrecioNuevo"].ToString();                    
                }
                
                // Rows are sent with Opciones.Guardar, the option a first-tab save uses, so
                // copying to a list is stored the same way as editing that list directly.
                new BD_Producto().setPrecioProducto(dt, Opciones.Guardar);
                new S_Excepcion("I", "Precios copiados a lista " + comboBox_listaPrecio2.Text + "\nPuede seleccionar otra lista para copiar los mismos productos");
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.INTERNO, "Error: No se puede el precio los productos", ex, this);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
