/*
 * Prints a pro forma invoice from a DataTable, either in a preview window or on a printer picked
 * in a dialog, on letter paper with zero page margins. Issuer, customer, observation and totals
 * come from the first row; detail lines come from all rows in turn. Preliminar or Imprimir stores
 * the table and its row count, then hands the shared PrintDocument to a dialog. BeginPrint resets
 * the page number and row cursor, and each PrintPage call draws a whole page (header, customer
 * box, up to 35 detail rows, totals), advancing the cursor and asking for another page while rows
 * remain. The cursor and page number are instance fields, so one instance drives one print job at
 * a time.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    public class P_FacturaProforma
    {
        #region Atributos

        /// <summary>
        /// Vertical drawing cursor in page units; set to the top margin at the start of each page
        /// and moved down as each block is drawn.
        /// </summary>
        private float PosicionY;

        /// <summary>
        /// Line height for the 10-point font, recomputed on each page as 1.533203 × 10 + 2 ≈ 17.33
        /// units.
        /// </summary>
        float altoLetra;
        /// <summary>
        /// Table and row count are set by Preliminar or Imprimir and read by PrintPage, so they
        /// must be assigned before any page is rendered.
        /// </summary>
        private DataTable datos;
        private int cantidad_registros;

        /// <summary>
        /// One-based number of the page being drawn, compared with the row count to decide whether
        /// another page follows.
        /// </summary>
        private int nro_hoja;
        /// <summary>
        /// Single document reused for preview and printing; the two handlers attached in the
        /// constructor stay attached for the life of this instance.
        /// </summary>
        PrintDocument printDoc = new Util.S_DocumentoImpreso();
        /// <summary>
        /// PaperSize is in hundredths of an inch, so 850 × 1100 is 8.5 × 11 inches.
        /// </summary>
        PaperSize papel = new PaperSize("Carta", 850, 1100);
        PageSettings pgSettings = new PageSettings();

        Font fuenteGrande = new Font("Arial", 14, FontStyle.Bold);
        Font fuente = new Font("Arial", 10);
        Font fuenteNegrita = new Font("Arial", 10, FontStyle.Bold);
        Font fuenteMediana = new Font("Arial", 12);
        Font fuenteChica = new Font("Arial", 9);

        /// <summary>
        /// Multiplied by a font's point size to give the line spacing used throughout the layout.
        /// </summary>
        private readonly float altoArial = 1.533203f;

        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Wires the page and begin-print handlers once and sets zero margins, so all positioning
        /// in PrintPage is done by hand.
        /// </summary>
        public P_FacturaProforma()
        {
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);

            pgSettings.PaperSize = papel;
            pgSettings.Margins.Top = 0;
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = 0;
            pgSettings.Margins.Bottom = 0;
        }

        /// <summary>
        /// Index of the next table row to draw; it survives between PrintPage calls so each page
        /// continues where the last stopped.
        /// </summary>
        private int i;

        void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            // Reset the page counter and the row cursor on every print run. The preview dialog
            // renders the document again when printed from there, and without this the second run
            // would start past the last row. A range chosen in the print dialog starts at its
            // first page.
            nro_hoja = 1;
            i = 0;
            if (printDoc.PrinterSettings.PrintRange == PrintRange.SomePages)
            {
                nro_hoja = printDoc.PrinterSettings.FromPage;
                // For example, FromPage 3 gives i = 70, skipping the 70 rows that pages 1 and 2
                // would hold.
                i = (nro_hoja - 1) * 35;
            }
        }

        // Opción: Vista Preliminar
        public void Preliminar(DataTable datos, IWin32Window win)
        {
            this.datos = datos;
            this.cantidad_registros = datos.Rows.Count;

            try
            {
                // Page settings go on the document before the dialog is given it, since the
                // preview renders with the document's defaults.
                printDoc.DefaultPageSettings = pgSettings;

                PrintPreviewDialog vistaPreliminar = new PrintPreviewDialog();
                vistaPreliminar.ClientSize = new Size(800, 600);

                vistaPreliminar.ShowIcon = false;
                vistaPreliminar.MainMenuStrip = null;
                vistaPreliminar.Document = printDoc;

                // Show is modeless, so the pages render after this method returns and read the
                // datos and i fields at that time.
                vistaPreliminar.Show(win);
            }
            catch
            {
                // Any exception raised while building or opening the preview is reported here and
                // not rethrown.
                MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar", "Error de impresión",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Opción: Imprimir Directo
        public void Imprimir(DataTable datos)
        {
            this.datos = datos;
            this.cantidad_registros = datos.Rows.Count;

            try
            {
                // Page ranges are allowed, and BeginPrint and PrintPage read FromPage and ToPage
                // to honor them.
                PrintDialog printDiag = new PrintDialog();
                printDiag.UseEXDialog = true;

                printDiag.AllowPrintToFile = false;
                printDiag.AllowCurrentPage = false;
                printDiag.AllowSelection = false;
                printDiag.AllowSomePages = true;

                DialogResult resultado = printDiag.ShowDialog();

                if (resultado == DialogResult.OK)
                {
                    // The printer name goes into pgSettings before they become the document
                    // defaults, so the paper size and margins apply to the chosen printer.
                    pgSettings.PrinterSettings.PrinterName = printDiag.PrinterSettings.PrinterName;
                    printDoc.DefaultPageSettings = pgSettings;
                    printDoc.PrinterSettings = printDiag.PrinterSettings;
                    // With an empty table, Rows[0] throws and the catch below shows the error
                    // message.
                    printDoc.DocumentName = "Factura Proforma N° " + datos.Rows[0]["Código Factura"].ToString();

                    // Print raises BeginPrint once, then PrintPage until a page sets HasMorePages
                    // to false.
                    printDoc.Print();
                }
            }
            catch
            {
                MessageBox.Show("Ocurrió un problema al intentar imprimir", "Error de impresión",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Métodos Privados


        void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            S_PrinterBounds limite = new S_PrinterBounds(e);

            int marginLeft = limite.HardMarginLeft;
            int marginTop = limite.HardMarginTop;
            int right = marginLeft + 700;
            int bottom = e.MarginBounds.Bottom;

            // Subtracting the hard margins keeps the layout 63 units from the paper's left edge
            // and 30 from its top on printers whose drawing origin is the printable corner; a hard
            // left margin of 25 gives marginLeft 38 and right 775.
            marginLeft = 63 - limite.HardMarginLeft;
            right = marginLeft + 737;
            marginTop = 30 - limite.HardMarginTop;

            altoLetra = ((altoArial * fuente.Size) + 2F);

            PosicionY = marginTop;

            // columna2 to columna5 are the left edges of the quantity, description, unit price and
            // total columns; the total column runs on to the box's right edge.
            int columna1 = marginLeft + 20 ;
            int columna2 = marginLeft;
            int columna3 = marginLeft + 80;
            int columna4 = marginLeft + 500;
            int columna5 = marginLeft + 600;

            Brush brush = Brushes.Black;

            // With centered alignment, the x passed to DrawString is the text's midpoint, not its
            // left edge.
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;


            #region Logo de empresa

            // The logo is scaled to 120 units high, keeping its aspect ratio, and centered at
            // marginLeft + 225; a 300 × 200 image gets factor 0.6, is drawn 180 × 120, and starts
            // at marginLeft + 135.
            float alto_imagen = 120;

            e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            // The image is fetched again on every page, keyed by the issuer's RUT from the first
            // row.
            Image img = new BD_Empresa().getRecursoLogo(this.datos.Rows[0]["Rut Empresa"].ToString());
            float factor = alto_imagen / img.Height;
            e.Graphics.DrawImage(img,
                         new RectangleF(marginLeft + 225 - (img.Width * factor) / 2,
                             (int)PosicionY,
                             img.Width * factor,
                             img.Height * factor));

            PosicionY += altoLetra;

            // Right-hand box from marginLeft + 450 to right, eight lines tall, framing the RUT,
            // title and invoice code centered inside it.
            Rectangle rect_logo = new Rectangle(marginLeft + 450, (int)PosicionY, right - marginLeft - 450, (int)altoLetra * 8);
            e.Graphics.DrawRectangle(Pens.Black, rect_logo);

            PosicionY += altoLetra;

            e.Graphics.DrawString("R.U.T.: " + datos.Rows[0]["Rut Empresa"].ToString()
                                            .ConvertirAMoneda(),
                                            fuenteGrande,
                                            Brushes.Black,
                                            rect_logo.Left + (rect_logo.Right - rect_logo.Left) / 2, PosicionY, format);

            PosicionY += altoLetra;

            PosicionY += altoLetra;

            e.Graphics.DrawString("FACTURA PROFORMA", fuenteGrande, Brushes.Black,
                                    rect_logo.Left + (rect_logo.Right - rect_logo.Left) / 2, PosicionY, format);

            PosicionY += altoLetra;

            PosicionY += altoLetra;

            e.Graphics.DrawString("Cód.: " + datos.Rows[0]["Código Factura"].ToString(), fuenteGrande, Brushes.Black,
                                    rect_logo.Left + (rect_logo.Right - rect_logo.Left) / 2, PosicionY, format);

            PosicionY += altoLetra;


            // Company name, giro and address are centered at the midpoint between the left margin
            // and the box's left edge.
            e.Graphics.DrawString(datos.Rows[0]["Razón Social Empresa"].ToString(), fuenteGrande, Brushes.Black,
                                                marginLeft + (rect_logo.Left - marginLeft) / 2,
                                                PosicionY, format);

            PosicionY += altoLetra;


            e.Graphics.DrawString("GIRO: " + datos.Rows[0]["Giro Empresa"].ToString(), fuenteChica, Brushes.Black,
                                 marginLeft + (rect_logo.Left - marginLeft) / 2,
                                 PosicionY, format);

            PosicionY += altoLetra;

            e.Graphics.DrawString("DIRECCIÓN: " + datos.Rows[0]["Dirección Empresa"].ToString(), fuenteChica, Brushes.Black,
                                     marginLeft + (rect_logo.Left - marginLeft) / 2,
                                     PosicionY, format);


            #endregion

            PosicionY += altoLetra *2;

            // The box starts 5 units above the first line and gets 10 extra units of height,
            // padding the five customer lines.
            Rectangle rect_cliente = new Rectangle(marginLeft, (int)PosicionY - 5, 
                        right - marginLeft, (int)altoLetra * 5 + 10);
            e.Graphics.DrawRectangle(Pens.Black, rect_cliente);

            e.Graphics.DrawString("Señor(es)", fuente, brush, marginLeft + 5, PosicionY);
            e.Graphics.DrawString(": " + datos.Rows[0]["Razón Social Cliente"].ToString(), fuente, brush, columna3, PosicionY);
            

            PosicionY += altoLetra;

            e.Graphics.DrawString("Rut", fuente, brush, marginLeft + 5, PosicionY);
            e.Graphics.DrawString(": " + datos.Rows[0]["Rut Cliente"].ToString().ConvertirAMoneda(), fuente, brush, columna3, PosicionY);
            e.Graphics.DrawString("Fecha", fuente, brush, columna4, PosicionY);
            // An empty date prints today's long date; otherwise the text is parsed and shown
            // short, and DateTime.Parse throws on text it cannot read.
            if (datos.Rows[0]["Fecha Factura"].ToString().Equals(""))
                e.Graphics.DrawString(": " + DateTime.Now.ToLongDateString(), fuente, brush, columna5, PosicionY);
            else
                e.Graphics.DrawString(": " + DateTime.Parse(datos.Rows[0]["Fecha Factura"].ToString()).ToShortDateString(), fuente, brush, columna5, PosicionY);

            PosicionY += altoLetra;

            e.Graphics.DrawString("Giro", fuente, brush, marginLeft + 5, PosicionY);
            e.Graphics.DrawString(": " + datos.Rows[0]["Giro Cliente"].ToString(), fuente, brush, columna3, PosicionY);
            e.Graphics.DrawString("Fono", fuente, brush, columna4, PosicionY);
            e.Graphics.DrawString(": " + datos.Rows[0]["Teléfono"].ToString(), fuente, brush, columna5, PosicionY);

            PosicionY += altoLetra;

            e.Graphics.DrawString("Dirección", fuente, brush, marginLeft + 5, PosicionY);
            e.Graphics.DrawString(": " + datos.Rows[0]["Dirección Facturación"].ToString(), fuente, brush, columna3, PosicionY);
            e.Graphics.DrawString("Cond. Venta", fuente, brush, columna4, PosicionY);
            e.Graphics.DrawString(": " + datos.Rows[0]["Condiciones Venta"].ToString(), fuente, brush, columna5, PosicionY);

            PosicionY += altoLetra;

            e.Graphics.DrawString("Comuna", fuente, brush, marginLeft + 5, PosicionY);
            e.Graphics.DrawString(": " + datos.Rows[0]["Comuna Facturación"].ToString(), fuente, brush, columna3, PosicionY);
            e.Graphics.DrawString("O. Compra N°", fuente, brush, columna4, PosicionY);
            e.Graphics.DrawString(": " + datos.Rows[0]["Orden Compra"].ToString(), fuente, brush, columna5, PosicionY);

            PosicionY += altoLetra * 2;

            // Detail box 37 lines high (≈ 641 units), holding the header line, up to 35 detail
            // rows and the observation.
            Rectangle rect_contenido = new Rectangle(marginLeft, (int)PosicionY,
                        right - marginLeft, (int)(altoLetra * 37));
            e.Graphics.DrawRectangle(Pens.Black, rect_contenido);

            PosicionY = rect_contenido.Top;

            // Each header is centered between its two column lines.
            e.Graphics.DrawString("CANTIDAD", fuente, brush, columna2 + (columna3 - columna2) / 2, PosicionY, format);
            e.Graphics.DrawString("DETALLE", fuente, brush, columna3 + (columna4 - columna3) / 2, PosicionY, format);
            e.Graphics.DrawString("P. UNITARIO", fuenteChica, brush, columna4 + (columna5 - columna4) / 2, PosicionY, format);
            e.Graphics.DrawString("TOTAL", fuente, brush, columna5 + (rect_contenido.Right - columna5) / 2, PosicionY, format);

            PosicionY += altoLetra;

            // A rule under the headers, then the four column separators drawn the full height of
            // the box.
            e.Graphics.DrawLine(Pens.Black, (float)rect_contenido.Left, PosicionY, (float)rect_contenido.Right, PosicionY);
            e.Graphics.DrawLine(Pens.Black, columna2, rect_contenido.Top, columna2, rect_contenido.Bottom);
            e.Graphics.DrawLine(Pens.Black, columna3, rect_contenido.Top, columna3, rect_contenido.Bottom);
            e.Graphics.DrawLine(Pens.Black, columna4, rect_contenido.Top, columna4, rect_contenido.Bottom);
            e.Graphics.DrawLine(Pens.Black, columna5, rect_contenido.Top, columna5, rect_contenido.Bottom);


            int nro_renglon = 0;

            // Stops after 35 rows or when the table runs out; i is not reset here, so the next
            // page resumes at the following row.
            while (nro_renglon < 35 && i < cantidad_registros)
            {
                e.Graphics.DrawString(datos.Rows[i]["Cantidad"].ToString(), fuenteChica, brush, columna2 + (columna3 - columna2) / 2, PosicionY, format);
                e.Graphics.DrawString(datos.Rows[i]["Descripción"].ToString(), fuenteChica, brush, columna3, PosicionY);
                // The net price is parsed and rounded to two decimals before formatting;
                // decimal.Parse throws on non-numeric text.
                e.Graphics.DrawString(decimal.Round(decimal.Parse(datos.Rows[i]["Precio Neto"].ToString()), 2)
                                            .ToString().ConvertirAMoneda(), fuenteChica, brush, columna4 + (columna5 - columna4) / 2, PosicionY, format);
                e.Graphics.DrawString(datos.Rows[i]["Total Unitario"].ToString()
                                            .ConvertirAMoneda(), fuenteChica, brush, columna5 + (rect_contenido.Right - columna5) / 2, PosicionY, format);

                // Detail rows use the 9-point spacing, 1.533203 × 9 + 1.5 ≈ 15.30 units per row.
                PosicionY += ((altoArial * fuenteChica.Size) + 1.5F);
                i++;
                nro_renglon++;
            }

            nro_renglon = 0;

            PosicionY += altoLetra;

            // The observation from the first row is drawn on every page below the last detail row,
            // wrapped inside a 420 × 4-line rectangle, and skipped when empty.
            if(!datos.Rows[0]["Observación"].ToString().Equals(""))
                e.Graphics.DrawString("Observación: " + datos.Rows[0]["Observación"].ToString(), fuente,
                brush, getRectangleF(columna3, PosicionY, 420, altoLetra * 4));

            // Totals always start one line below the detail box, whatever number of rows was
            // printed.
            PosicionY = rect_contenido.Bottom + altoLetra;

            bool exenta = false;
            // TryParse accepts only "True" or "False" ignoring case; any other text leaves exenta
            // false.
            bool.TryParse(datos.Rows[0]["Exenta"].ToString(), out exenta);

            // With far alignment and x set to rect_totales.Right, amounts are right-aligned
            // against the box's right edge.
            format.Alignment = StringAlignment.Far;

            Rectangle rect_totales = new Rectangle(columna4, (int)PosicionY - 5, right - columna4, (int)altoLetra * 5 + 10);
            e.Graphics.DrawRectangle(Pens.Black, rect_totales);

            // Exempt invoices skip the net line, so exempt total comes first.
            if (!exenta)
            {
                e.Graphics.DrawString("TOTAL NETO", fuente, brush, columna4, PosicionY);
                e.Graphics.DrawString("$" + datos.Rows[0]["Neto"].ToString().ConvertirAMoneda(), fuente, brush, rect_totales.Right, PosicionY, format);
                PosicionY += altoLetra + 5;
            }

            e.Graphics.DrawString("TOTAL EXENTO", fuente, brush, columna4, PosicionY);
            string exento = datos.Rows[0]["Total Exento"].ToString().ConvertirAMoneda();
            // An empty result from formatting the exempt total is shown as 0.
            if (exento == String.Empty)
                exento = "0"; 
            e.Graphics.DrawString("$" + exento, fuente, brush, rect_totales.Right, PosicionY, format);
            PosicionY += altoLetra + 5;

            if (!exenta)
            {
                // The rate label is Iva × 100 cast to int, so a rate of 0.19 prints "19%".
                e.Graphics.DrawString("I.V.A. " + ((int)(Obj_Parametros.Iva * 100)).ToString() + "%", fuente, brush, columna4, PosicionY);
                e.Graphics.DrawString("$" + datos.Rows[0]["Iva"].ToString().ConvertirAMoneda(), fuente, brush, rect_totales.Right, PosicionY, format);
                PosicionY += altoLetra + 5;
            }
            else
            {
                // For exempt invoices the skipped VAT line is replaced by two line heights before
                // TOTAL.
                PosicionY += altoLetra;
                PosicionY += altoLetra;
            }

            e.Graphics.DrawString("TOTAL", fuente, brush, columna4, PosicionY);
            e.Graphics.DrawString("$" + datos.Rows[0]["Total"].ToString().ConvertirAMoneda(), fuente, brush, rect_totales.Right, PosicionY, format);

            // Continue while this page number is below rows/35, so each page after it takes up to
            // 35 more rows. With 70 rows, 70/35 = 2.0 and page 2 ends the job. With 71 rows, 2.03
            // asks for a third page that prints the last row. The float cast keeps the fraction
            // that integer division would drop. A chosen range ends at its last page.
            if (nro_hoja < (float)cantidad_registros / 35 && (printDoc.PrinterSettings.PrintRange != PrintRange.SomePages || nro_hoja < printDoc.PrinterSettings.ToPage))
            {
                // The incremented page number is read by the next PrintPage call.
                e.HasMorePages = true;
                nro_hoja++;
            }
            else
                e.HasMorePages = false;

        }

        /// <summary>
        /// Builds a RectangleF from position and size, used as the wrapping area for the
        /// observation text.
        /// </summary>
        private RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
        {
            RectangleF rect = new RectangleF(PosicionH, PosicionV, Ancho, Alto);
            return rect;
        }
        #endregion
    }
}
