/*
 * Shows, for the chosen company and month, the electronic dispatch guides and the guide books
 * already saved, and builds, signs and sends a new book from the listed guides. Buscar fills the
 * shared guias table and refreshes the saved-books grid for the same period, and clicking a saved
 * book loads its own guides into the lower grid. Enviar works only on the rows that the last
 * Buscar left in guias. It copies the form's settings into an Obj_Libro, adds one detail per guide
 * and hands the book to G_LibroCompraVenta.enviarLibro with a callback that stores it through
 * setLibroGuias.
 */
using dte;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Libro de guías de despacho: por empresa y periodo muestra las guías electrónicas del periodo; "Enviar" guarda el
    /// libro, lo firma, lo sube al SII y lo registra como envío DTE. Abajo, los libros guardados del periodo y las guías
    /// del libro elegido.
    /// </summary>
    public partial class G_LibroGuias : Form
    {
        /// <summary>
        /// Null until the first successful Buscar. Enviar builds its details from these rows as
        /// they stood at that search, whatever the pickers show now.
        /// </summary>
        private DataTable guias;

        public G_LibroGuias()
        {
            InitializeComponent();
            try
            {
                // If loading fails, an error is shown but the form still opens, with an empty
                // company list.
                this.comboBox_empresa.DataSource = new BD_Empresa().getEmpresas("", "Cualquiera", true, "");
                this.comboBox_empresa.DisplayMember = "Nombre Fantasía";
                this.comboBox_empresa.ValueMember = "Código Empresa";
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se pudieron obtener las empresas.", ex, this);
            }
            // The designer items make the defaults ESPECIAL and TOTAL.
            this.comboBox_tipoLibro.SelectedIndex = 0;
            this.comboBox_tipoEnvio.SelectedIndex = 0;
        }

        /// <summary>
        /// Four-digit year, a dash and a two-digit month. Both searches filter on it, and Enviar
        /// appends "-01" to it.
        /// </summary>
        private string periodo { get { return this.dateTimePicker_periodo.Value.ToString("yyyy-MM"); } }

        /// <summary>
        /// SelectedItem is null when no company is selected, so reading .Row then throws. Every
        /// caller runs inside a try block, so this ends as an error message.
        /// </summary>
        private DataRow empresa { get { return ((DataRowView)this.comboBox_empresa.SelectedItem).Row; } }

        private void button_buscar_Click(object sender, EventArgs e)
        {
            try
            {
                // Rows for the period, ordered by document number, go through
                // G_LibroCompraVenta.deLaEmpresa with the selected company row before they are
                // kept.
                this.guias = G_LibroCompraVenta.deLaEmpresa(new BD_Estadistica().getLibroGuiasPreDetalle("Periodo", this.periodo, "", "order by [Número Documento]"), this.empresa);
                this.dataGridView_guias.DataSource = this.guias;
                // The saved-books grid is refreshed for the same period, so the two grids always
                // belong to one search.
                this.cargarLibros();
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se pudieron obtener las guías del periodo.", ex, this);
            }
        }

        private void cargarLibros()
        {
            // Ordered by book code descending, so the newest saved book comes first.
            this.dataGridView_libros.DataSource = G_LibroCompraVenta.deLaEmpresa(
                new BD_Estadistica().getLibroGuiasResumenPeriodo("Periodo", this.periodo, "", "order by [Código Libro] desc"), this.empresa);
        }

        private void dataGridView_libros_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // A click on the header row gives index -1.
                if (e.RowIndex < 0)
                    return;
                string codLibro = this.dataGridView_libros.Rows[e.RowIndex].Cells["Código Libro"].Value.ToString();
                // The detail is fetched by book code alone, not by company or period.
                this.dataGridView_detalle.DataSource = new BD_Estadistica().getLibroGuiasDetalle("Código Libro", codLibro, "", "order by [Número Documento]");
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se pudo obtener el detalle del libro.", ex, this);
            }
        }

        private void button_enviar_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                if (this.guias == null || this.guias.Rows.Count == 0)
                    throw new Exception("No hay guías del periodo para el libro; presione Buscar.");
                // FechaDesde is day 1 of the picked month, and FechaHasta is the day before the
                // next month's first day. For a 30-day month the range runs from 1 to 30.
                DateTime desde = new DateTime(this.dateTimePicker_periodo.Value.Year, this.dateTimePicker_periodo.Value.Month, 1);
                Obj_Libro oLib = new Obj_Libro();
                oLib.CodEmpresa = this.empresa["Código Empresa"];
                oLib.Periodo = this.periodo + "-01";
                oLib.TipoLibro = this.comboBox_tipoLibro.Text;
                oLib.TipoEnvio = this.comboBox_tipoEnvio.Text;
                oLib.FechaDesde = desde;
                oLib.FechaHasta = desde.AddMonths(1).AddDays(-1);
                // An empty folio box is stored as null, not as an empty string.
                oLib.FolioNotificacion = this.textBox_folioNotificacion.Text == string.Empty ? null : this.textBox_folioNotificacion.Text;

                Libro libro = G_LibroCompraVenta.nuevoLibro(this.empresa, this.periodo, null, oLib);
                foreach (DataRow dr in this.guias.Rows)
                    libro.Detalles.Add(new Libro_Detalle
                    {
                        NumeroDocumento = dr["Número Documento"], Anulado = dr["Anulado"], TipoOperacion = dr["Tipo Guía"],
                        FechaDocumento = dr["Fecha Documento"], RutDocumento = dr["Rut Receptor"], RazonSocial = dr["Razón Social Receptor"],
                        MontoNeto = dr["Monto Neto"], TasaImpuesto = dr["Tasa Impuesto"], MontoIVA = dr["Monto IVA"], MontoTotal = dr["Monto Total"]
                    });
                // The book's XML is generated before the book is handed to enviarLibro.
                libro.crearLibroGuiaXML();
                // The callback receives the envio record and saves the book with it, using the
                // "Guardar" option.
                string mensaje = G_LibroCompraVenta.enviarLibro(libro, this.empresa, Tipos.TipoDocumentoEnvioSII.LibroGuia,
                    edte => new BD_Estadistica().setLibroGuias(oLib, edte, "Guardar"));
                this.cargarLibros();
                // The saved-books grid is refreshed first, so the grid already shows the new book
                // when the code is reported.
                new Mensaje(TipoMensaje.Informacion, mensaje + "\nCódigo libro: " + oLib.CodLibro, this);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se pudo enviar el libro de guías: " + ex.Message, ex, this);
            }
            finally { this.Cursor = Cursors.Default; }
        }

        private void button_cerrar_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
