/*
 * Lists the documents of one search kind in a grid and opens the window that matches the chosen
 * row. The constructor stores the main window and the kind, then runs a first search; later
 * searches come from the button, from Enter in the text box, or from printing pending invoices,
 * and each one rebinds the grid to leer with the trimmed text. A row is chosen with the button or
 * a double click, and both go through abrir, which switches on the same kind. Most cases open a
 * window owned by the main window and close this one, while pending-invoice printing and the
 * assignment view keep it open. Errors from searching or opening are shown in a message.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Ventana de búsqueda y selección de cada "Modificar..." e "Imprimir, Detalle...": según el tipo de
    /// búsqueda lee los documentos y, al elegir uno, abre la ventana que corresponde.
    /// </summary>
    public partial class G_Actualizar : Form
    {
        /// <summary>
        /// The main window is the owner of every window opened from here, and some document windows
        /// also receive it.
        /// </summary>
        private G_Principal principal;
        /// <summary>
        /// Selects the query in leer and the window in abrir. A kind that has a case in leer but
        /// not in abrir falls through that switch and just closes this window.
        /// </summary>
        private Listados.TipoBusqueda tipo;

        public G_Actualizar(G_Principal principal, Listados.TipoBusqueda tipo)
        {
            InitializeComponent();
            this.principal = principal;
            this.tipo = tipo;
            this.Text = "Buscar: " + tipo;
            // The text box is still empty here, so the first list is read with an empty filter.
            buscar();
        }

        /// <summary>
        /// Los documentos del tipo de búsqueda; filtro se busca como parte de cualquier columna.
        /// </summary>
        private DataTable leer(string filtro)
        {
            switch (tipo)
            {
                case Listados.TipoBusqueda.GuiaDespacho:
                    // Editable guides are those not printed, or printed less than an hour ago, and
                    // not yet attached to an invoice. The string is appended to the query after
                    // its own conditions, so it begins with " and" and carries the ordering.
                    return new BD_GuiaDespacho().getGuiaDespacho(filtro, "Cualquiera", true, " and ([Fecha Impresión] is null or [Fecha Impresión] > dateadd(hour, -1, getdate())) and [Código Factura] is null order by [Código Guía] desc", true);
                case Listados.TipoBusqueda.DetalleGuia:
                    return new BD_GuiaDespacho().getGuiaDespacho(filtro, "Cualquiera", false, " order by [Código Guía] desc", true);
                case Listados.TipoBusqueda.Devolucion:
                    return new BD_GuiaDespacho().getDevoluciones(filtro, "Cualquiera", "");
                case Listados.TipoBusqueda.Factura:
                    // Uses the same one-hour window as guides, but the ordering goes in its own
                    // argument.
                    return new BD_Factura().getFactura(filtro, "Cualquiera", true, " and ([Fecha Impresión] is null or [Fecha Impresión] > dateadd(hour, -1, getdate()))", true, " order by [Código Factura] desc");
                case Listados.TipoBusqueda.DetalleFactura:
                    return new BD_Factura().getFactura(filtro, "Cualquiera", false, "", true, " order by [Código Factura] desc");
                case Listados.TipoBusqueda.FacturaPendienteImpresion:
                    // Only unprinted invoices of type 30 or 32 appear; these rows are what
                    // imprimirFacturasPendientes prints.
                    return new BD_Factura().getFactura(filtro, "Cualquiera", true, " and [Fecha Impresión] is null and [Tipo Documento] in (30,32)", true, " order by [Código Factura] desc");
                case Listados.TipoBusqueda.Nota:
                    return new BD_Nota().getNota(filtro, "Cualquiera", true, " and ([Fecha Impresión] is null or [Fecha Impresión] > dateadd(hour, -1, getdate())) order by [Código Nota] desc");
                case Listados.TipoBusqueda.DetalleNota:
                    return new BD_Nota().getNota(filtro, "Cualquiera", false, " order by [Código Nota] desc");
                case Listados.TipoBusqueda.BoletaResumen:
                    return new BD_Boleta().getBoletasResumen(filtro, "Cualquiera", "", "", true);
                case Listados.TipoBusqueda.Cesiones:
                    return new BD_Cesion().getCesion(filtro, "Cualquiera", "", true, "");
                default:
                    // buscar catches this and shows it as a search error, leaving the grid as it
                    // was.
                    throw new ArgumentException("Tipo de búsqueda sin ventana: " + tipo);
            }
        }

        /// <summary>
        /// Abre la ventana del documento elegido.
        /// </summary>
        private void abrir(DataGridViewRow fila)
        {
            switch (tipo)
            {
                case Listados.TipoBusqueda.GuiaDespacho:
                    // A missing column or a null cell throws here, and button_seleccionar_Click
                    // reports it.
                    new G_GuiaDespacho(Listados.Opciones.Actualizar, principal, fila.Cells["Código Guía"].Value.ToString()).Show(principal);
                    break;
                case Listados.TipoBusqueda.DetalleGuia:
                    new G_DetalleGuia(new Obj_GuiaDespacho() { CodGuia = fila.Cells["Código Guía"].Value.ToString() }).Show(principal);
                    break;
                case Listados.TipoBusqueda.Devolucion:
                    new G_GuiaDespachoDevolucion(Listados.Opciones.Actualizar, fila.Cells["Código Guía"].Value.ToString()).Show(principal);
                    break;
                case Listados.TipoBusqueda.Factura:
                    new G_FacturaManual(Listados.Opciones.Actualizar, principal, fila.Cells["Código Factura"].Value.ToString()).Show(principal);
                    break;
                case Listados.TipoBusqueda.DetalleFactura:
                    new G_DetalleFactura(new Obj_Factura() { CodFactura = fila.Cells["Código Factura"].Value.ToString() }).Show(principal);
                    break;
                case Listados.TipoBusqueda.FacturaPendienteImpresion:
                    // Acts on all selected rows, not only the current one, and returns so the
                    // refreshed list stays open.
                    imprimirFacturasPendientes();
                    return;
                case Listados.TipoBusqueda.Nota:
                    new G_Nota(Listados.Opciones.Actualizar, principal, fila.Cells["Código Nota"].Value.ToString()).Show(principal);
                    break;
                case Listados.TipoBusqueda.DetalleNota:
                    new G_DetalleNota(new Obj_Nota() { CodNota = fila.Cells["Código Nota"].Value.ToString() }).Show(principal);
                    break;
                case Listados.TipoBusqueda.BoletaResumen:
                    new G_BoletaResumen(fila.Cells["Código Boleta Resumen"].Value.ToString()).Show(principal);
                    break;
                case Listados.TipoBusqueda.Cesiones:
                    // Returns without closing, because the AEC window is owned by this form.
                    mostrarCesion(fila);
                    return;
            }
            // Reached by every case that breaks out of the switch and by any kind with no case.
            this.Close();
        }

        /// <summary>
        /// Imprime las facturas elegidas que están pendientes de impresión.
        /// </summary>
        private void imprimirFacturasPendientes()
        {
            // With full-row selection, every highlighted row is printed and saved in turn.
            foreach (DataGridViewRow fila in dataGridView_resultados.SelectedRows)
            {
                Obj_Factura f = new Obj_Factura();
                f.CodFactura = fila.Cells["Código Factura"].Value.ToString();
                f.Electronica = false;
                new P_Factura().Imprimir(new BD_Factura().getFacturaImprime(f), true, 0);
                // Impresa: deja la lista de pendientes.
                f.FechaImpresion = DateTime.Now;
                // Saves with empty client, branch and company objects under the Imprimir option.
                // If a row fails, the rows before it stay printed and saved, later rows are
                // skipped, and so is the refresh.
                new BD_Factura().setFactura(f, new Obj_Cliente(), new Obj_Sucursal(), new Obj_Empresa(), Listados.Opciones.Imprimir);
            }
            // Re-reads the list so that the invoices just printed drop out.
            buscar();
        }

        /// <summary>
        /// Muestra el AEC de la cesión elegida.
        /// </summary>
        private void mostrarCesion(DataGridViewRow fila)
        {
            // Checks for DBNull before LoadXml, since a null cell would reach it as empty text and
            // fail to parse.
            if (fila.Cells["XML Cesion"].Value == DBNull.Value)
            {
                new Mensaje(TipoMensaje.Advertencia, "La cesión no tiene AEC.", this);
                return;
            }
            System.Xml.XmlDocument aec = new System.Xml.XmlDocument();
            aec.LoadXml(fila.Cells["XML Cesion"].Value.ToString());
            Form ventana = new Form() { Text = "AEC de la cesión " + fila.Cells["Código Cesion"].Value, ClientSize = new System.Drawing.Size(800, 600), StartPosition = FormStartPosition.CenterParent };
            // Shows the indented XML in a monospaced, read-only box that fills the new window.
            ventana.Controls.Add(new TextBox() { Name = "textBox_aec", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill,
                Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9), Text = dte.Helper.IndentarXML(aec, true) });
            ventana.Show(this);
        }

        private void buscar()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                dataGridView_resultados.DataSource = leer(textBox_buscar.Text.Trim());
                Utilidades.FillAllCells(dataGridView_resultados, false);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al buscar", ex, this);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void button_buscar_Click(object sender, EventArgs e)
        {
            buscar();
        }

        private void textBox_buscar_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                buscar();
        }

        private void button_seleccionar_Click(object sender, EventArgs e)
        {
            // CurrentRow is null when the grid has no rows, for example after a search that finds
            // nothing.
            if (dataGridView_resultados.CurrentRow == null)
            {
                new Mensaje(TipoMensaje.Advertencia, "Seleccione un documento.", this);
                return;
            }
            try
            {
                abrir(dataGridView_resultados.CurrentRow);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se puede abrir el documento", ex, this);
            }
        }

        private void dataGridView_resultados_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A RowIndex of -1 means a header was double-clicked, so no document is opened.
            if (e.RowIndex >= 0)
                button_seleccionar_Click(sender, e);
        }

        private void button_cerrar_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
