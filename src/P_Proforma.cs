/*
 * Prints or previews a proforma invoice from a DataTable in which row 0 supplies the header,
 * client and totals fields and every row supplies one detail line. Preliminar or Imprimir stores
 * the table and its row count, then hands the shared PrintDocument to a preview dialog or the
 * printer. The framework then raises BeginPrint, which resets the page number and row cursor, and
 * raises PrintPage once per page. Each page redraws the header, the client box, up to 30 detail
 * rows taken from the shared cursor i, and the totals, then decides whether another page follows.
 * The fields datos, cantidad_registros, i and nro_hoja carry state between these callbacks, so the
 * data must be set before rendering starts.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows;
using System.Data;

namespace Ventas
{
    public class P_Proforma
    {
        private PrintDocument printDoc = new PrintDocument();
        /// <summary>
        /// PaperSize takes hundredths of an inch, so 850 by 1100 is an 8.5 by 11 inch letter sheet.
        /// </summary>
        private PaperSize papel = new PaperSize("Carta", 850, 1100);
        private PageSettings pgSettings = new PageSettings();

        private Font fuenteGrande = new Font("Arial", 14, FontStyle.Bold);
        private Font fuente = new Font("Arial", 10);
        private Font fuenteNegrita = new Font("Arial", 10, FontStyle.Bold);
        private Font fuenteMediana = new Font("Arial", 12);
        private Font fuenteChica = new Font("Arial", 9);

        /// <summary>
        /// Line heights are estimated as this factor times the font size in points. For the 10
        /// point fuente that is 15.33, and adding 2 gives an altoLetra of about 17.33.
        /// </summary>
        private readonly float altoArial = 1.533203f;

        /// <summary>
        /// Vertical drawing cursor. It is reset at the start of every page and moved down as each
        /// element is drawn.
        /// </summary>
        private float PosicionY;
        private float altoLetra;

        private DataTable datos;

        /// <summary>
        /// Cached row count. It bounds the detail loop and the page-count test.
        /// </summary>
        private int cantidad_registros;
        private int nro_hoja;
        /// <summary>
        /// Index of the next detail row to print. It survives between PrintPage calls so each page
        /// continues where the previous one stopped.
        /// </summary>
        private int i;

        public P_Proforma()
        {
            // Both handlers are attached once here. Preview and printing reuse the same
            // PrintDocument, so they share the same state fields.
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);

            pgSettings.PaperSize = papel;
            // With zero margins, every position below is measured from the paper edge, adjusted
            // only for the printer's hard margin.
            pgSettings.Margins.Top = 0;
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = 0;
            pgSettings.Margins.Bottom = 0;

        }

        void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            // The preview dialog can render the document more than once. Resetting the page number
            // and row cursor here makes each run start again from row 0 on page 1, or from the
            // first page of the range chosen in the print dialog (30 rows a page).
            nro_hoja = 1;
            i = 0;
            if (printDoc.PrinterSettings.PrintRange == PrintRange.SomePages)
            {
                nro_hoja = printDoc.PrinterSettings.FromPage;
                // For example, FromPage 3 sets i to 60, so the first rendered page starts at the
                // 61st row.
                i = (nro_hoja - 1) * 30;
            }
        }
        /// <summary>
        /// Muestra un INFORME de un DataTable en una vista preliminar
        /// </summary>
        /// <param name="datos">DataTable con Informacion a mostrar</param>
        /// <param name="win">IWin32Window, parametro que indica a que ventana mostrar el informe</param>
        public void Preliminar(DataTable datos, IWin32Window win)
        {
            // The table is kept by reference and read again during each render. The row count is
            // cached here.
            this.datos = datos;
            this.cantidad_registros = datos.Rows.Count;

            try
            {
                // The page settings must be assigned before the dialog renders the document,
                // because BeginPrint and PrintPage run while the preview is built.
                printDoc.DefaultPageSettings = pgSettings;

                PrintPreviewDialog vistap = new PrintPreviewDialog();
                vistap.ClientSize = new System.Drawing.Size(800, 600);
                vistap.ShowIcon = false;
                vistap.MainMenuStrip = null;
                vistap.Document = printDoc;
                // Show is modeless, so this method returns while the preview stays open.
                vistap.Show(win);
            }
            catch
            {
                // Any exception raised while setting up or showing the preview ends up here as a
                // message box. Nothing is rethrown.
                System.Windows.Forms.MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar", 
                    "Error de impresión", System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Imprime un INFORME de un DataTable en la impresora elegida
        /// </summary>
        /// <param name="datos">DataTable con Informacion a mostrar</param>
        public void Imprimir(DataTable datos)
        {
            this.datos = datos;
            this.cantidad_registros = datos.Rows.Count;
            try
            {
                PrintDialog printDialog = new PrintDialog();
                printDialog.UseEXDialog = true;
                printDialog.AllowPrintToFile = false;
                printDialog.AllowCurrentPage = false;
                printDialog.AllowSelection = false;
                printDialog.AllowSomePages = true;

                // If the user cancels, nothing is printed and the stored data is simply left in
                // place.
                DialogResult result = printDialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // The chosen printer name is copied into pgSettings. The dialog's
                    // PrinterSettings then replace the document's own settings, and they carry the
                    // PrintRange, FromPage and ToPage that BeginPrint and PrintPage read.
                    pgSettings.PrinterSettings.PrinterName = printDialog.PrinterSettings.PrinterName;
                    printDoc.DefaultPageSettings = pgSettings;
                    printDoc.PrinterSettings = printDialog.PrinterSettings;
                    // This reads row 0, so an empty table throws here and the catch below shows
                    // the error message.
                    printDoc.DocumentName = "Factura Proforma N° " + datos.Rows[0]["Código Factura"].ToString();

                    // Print runs synchronously. It raises BeginPrint and then PrintPage repeatedly
                    // until HasMorePages is false.
                    printDoc.Print();
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Ocurrió un problema al intentar imprimir",
                    "Error de impresión", System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            //*** Configuraciones *** //
            Util.S_PrinterBounds bounds = new Util.S_PrinterBounds(e);
            int izq = bounds.HardMarginLeft;
            int arriba = bounds.HardMarginTop;

            int der = izq + 700;
            int abajo = (int)e.MarginBounds.Bottom;  

            // The hard margin is subtracted so the content starts 62 units from the physical paper
            // edge. For example, a hard margin of 18 gives izq 44 and der 744. The top works out
            // to exactly 30, because the hard margin is subtracted and then added back.
            izq = 62 - bounds.HardMarginLeft; 
            der = izq + 700;
            arriba = 30 - bounds.HardMarginTop;       //FOLIO SET
            arriba += bounds.HardMarginTop;

            // About 17.33 for 10 point Arial. This pitch spaces the header, client and totals
            // lines.
            altoLetra = (altoArial * fuente.Size) + 2;
            PosicionY = arriba;
            PosicionY += altoLetra;

            Brush cBrush = Brushes.Black;
            StringFormat Formato = new StringFormat();
            Formato.Alignment = StringAlignment.Center;

            e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic; 
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            // The logo is looked up by the company Rut on every page. It is scaled to 140 units
            // high with its aspect ratio kept, and centred on izq + 225. For example, a 280 by 200
            // image gets a ratio of 0.7, is drawn 196 wide, and starts at izq + 127.
            Image logo = new Ventas.BD_Empresa().getRecursoLogo(datos.Rows[0]["Rut Empresa"].ToString());
            const int height = 140;
            float ratio = height / ((float)logo.Height);
            e.Graphics.DrawImage(logo, izq + 225 - ((logo.Width * ratio) / 2), (int)PosicionY, logo.Width * ratio, logo.Height * ratio);
            PosicionY += altoLetra;

            // The invoice box spans izq + 450 to der, a width of 250. Its height is the line
            // height truncated to an int and then multiplied by 8, so 17 times 8 gives 136.
            Rectangle rectFactura = new Rectangle(izq + 450, (int)PosicionY, der - izq - 450, (int)(altoLetra) * 8);

            e.Graphics.DrawRectangle(Pens.Black, rectFactura);
            PosicionY += altoLetra;

            // With centre alignment, the x argument is the box's midpoint, so each string is
            // centred inside rectFactura.
            e.Graphics.DrawString("R.U.T.: " + new Util.S_Convertir().ToMoneda(datos.Rows[0]["Rut Empresa"].ToString()),
                fuenteGrande, Brushes.Black, rectFactura.Left + (rectFactura.Right - rectFactura.Left) / 2, PosicionY, Formato);
            PosicionY += altoLetra;
            PosicionY += altoLetra;
            e.Graphics.DrawString("FACTURA PROFORMA", fuenteGrande, Brushes.Black, rectFactura.Left + (rectFactura.Right - rectFactura.Left) / 2, PosicionY, Formato);
            PosicionY += altoLetra;
            PosicionY += altoLetra;
            e.Graphics.DrawString("Cód.: " + datos.Rows[0]["Código Factura"].ToString(), fuenteGrande, Brushes.Black, rectFactura.Left + (rectFactura.Right - rectFactura.Left) / 2, PosicionY, Formato);
            PosicionY += altoLetra;
            PosicionY += altoLetra;
            // The company lines are centred in the strip between the left edge and the invoice
            // box.
            e.Graphics.DrawString(datos.Rows[0]["Razón Social Empresa"].ToString(), fuenteGrande, Brushes.Black, izq + (rectFactura.Left - izq) / 2, PosicionY, Formato);

            PosicionY += altoLetra;
            e.Graphics.DrawString("GIRO: " + datos.Rows[0]["Giro Empresa"].ToString(),
                fuenteChica, Brushes.Black, izq + (rectFactura.Left - izq) / 2, PosicionY, Formato);
            PosicionY += altoLetra;
            e.Graphics.DrawString("DIRECCIÓN: " + datos.Rows[0]["Dirección Empresa"].ToString(),
                fuenteChica, Brushes.Black, izq + (rectFactura.Left - izq) / 2, PosicionY, Formato);
            PosicionY += altoLetra;
            PosicionY += altoLetra;

            //** Cliente ** //
            Rectangle rectCliente = new Rectangle(izq, (int)PosicionY, der - izq, (int)(altoLetra) * 6);
            e.Graphics.DrawRectangle(Pens.Black, rectCliente);
            PosicionY += altoLetra;

            // An empty date prints today's date. Otherwise the text is parsed with DateTime.Parse
            // using the current culture.
            if (datos.Rows[0]["Fecha Factura"].ToString().Equals(""))
            {
                e.Graphics.DrawString("Fecha: " + DateTime.Now.ToLongDateString(), fuente, cBrush, izq + 5, PosicionY);
            }
            else
            {
                e.Graphics.DrawString("Fecha: " + DateTime.Parse(datos.Rows[0]["Fecha Factura"].ToString()).ToLongDateString(),
                   fuente, cBrush, izq + 5, PosicionY);
            }
            e.Graphics.DrawString("Rut: " + datos.Rows[0]["Rut Cliente"].ToString(),
                fuente, cBrush, izq + 450, PosicionY);
            PosicionY += altoLetra;

            e.Graphics.DrawString("Señor(es): " + datos.Rows[0]["Razón Social Cliente"].ToString(),
               fuente, cBrush, izq + 5, PosicionY);
            e.Graphics.DrawString("Comuna: " + datos.Rows[0]["Comuna Facturación"].ToString(), fuente, cBrush, izq + 450, PosicionY);
            PosicionY += altoLetra;

            e.Graphics.DrawString("Dirección: " + datos.Rows[0]["Dirección Facturación"].ToString(),
              fuente, cBrush, izq + 5, PosicionY);
            e.Graphics.DrawString("Fono: " + datos.Rows[0]["Teléfono"].ToString(), fuente, cBrush, izq + 450, PosicionY);
            PosicionY += altoLetra;

            e.Graphics.DrawString("Giro: " + datos.Rows[0]["Giro Cliente"].ToString(),
              fuente, cBrush, izq + 5, PosicionY);
            e.Graphics.DrawString("Condiciones de Venta: " + datos.Rows[0]["Condiciones Venta"].ToString(),
                fuente, cBrush, izq + 450, PosicionY);
            PosicionY += altoLetra;

            e.Graphics.DrawString("Orden de Compra N°: " + datos.Rows[0]["Orden Compra"].ToString(), 
                fuente, cBrush, izq + 450, PosicionY);

            PosicionY += altoLetra * 2;

            //TITULOS DEL DETALLE DE FACTURA //
            int columnaCantidad = izq;
            int columnaDescripcion = izq + 80;
            int columnaPrecio = izq + 500;
            int columnaTotal = izq + 600;

            //RECTANGULO***************************************
            Rectangle rectDetalle = new Rectangle(izq, (int)PosicionY, der - izq, (int)(altoLetra * 31));
            e.Graphics.DrawRectangle(Pens.Black, rectDetalle);

            // The cursor jumps back to the box's top edge, so the headings sit on its first line.
            PosicionY = rectDetalle.Top;
            e.Graphics.DrawString("CANTIDAD", fuente, cBrush, columnaCantidad + (columnaDescripcion - columnaCantidad) / 2, PosicionY, Formato);
            e.Graphics.DrawString("DETALLE", fuente, cBrush, columnaDescripcion + (columnaPrecio - columnaDescripcion) / 2, PosicionY, Formato);
            e.Graphics.DrawString("P. UNITARIO", fuenteChica, cBrush, columnaPrecio + (columnaTotal - columnaPrecio) / 2, PosicionY, Formato);
            e.Graphics.DrawString("TOTAL", fuente, cBrush, columnaTotal + (rectDetalle.Right - columnaTotal) / 2, PosicionY, Formato);
            PosicionY += altoLetra;

            e.Graphics.DrawLine(Pens.Black, rectDetalle.Left, PosicionY, rectDetalle.Right, PosicionY);
            e.Graphics.DrawLine(Pens.Black, columnaCantidad, rectDetalle.Top, columnaCantidad, rectDetalle.Bottom);
            e.Graphics.DrawLine(Pens.Black, columnaDescripcion, rectDetalle.Top, columnaDescripcion, rectDetalle.Bottom);
            e.Graphics.DrawLine(Pens.Black, columnaPrecio, rectDetalle.Top, columnaPrecio, rectDetalle.Bottom);
            e.Graphics.DrawLine(Pens.Black, columnaTotal, rectDetalle.Top, columnaTotal, rectDetalle.Bottom);

            const int maxLineasPorPagina = 30;

            // The loop stops after 30 rows or when the data runs out. Because i is a field, the
            // next page resumes at the following row.
            for (int j = 0; j < maxLineasPorPagina && i < cantidad_registros; j++)
            {
                e.Graphics.DrawString(datos.Rows[i]["Cantidad"].ToString(), fuenteChica, cBrush, columnaCantidad + (columnaDescripcion - columnaCantidad) / 2, PosicionY, Formato);
                e.Graphics.DrawString(datos.Rows[i]["Descripción"].ToString(), fuenteChica, cBrush, columnaDescripcion, PosicionY);
                e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[i]["Precio Neto"].ToString()), fuenteChica, cBrush, columnaPrecio + (columnaTotal - columnaPrecio) / 2, PosicionY, Formato);
                e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[i]["Total Unitario"].ToString()), fuenteChica, cBrush, columnaTotal + (rectDetalle.Right - columnaTotal) / 2, PosicionY, Formato);

                i++;
                // The row pitch for 9 point text is 1.533203 times 9 plus 1.5, about 15.3, which
                // is tighter than the header pitch.
                PosicionY += (altoArial * fuenteChica.Size) + 1.5f;
            }

            PosicionY += altoLetra;

            //Observación.
            if (!datos.Rows[0]["Observación"].ToString().Equals(""))
            {
                e.Graphics.DrawString("Observación: " + datos.Rows[0]["Observación"].ToString(), fuente, cBrush, this.getRectangleF(columnaDescripcion, PosicionY, 420.0f, altoLetra * 3.1f));
            }

            // The totals box is fixed at y 930, whatever the number of rows printed. It shows row
            // 0's Neto, Iva and Total on every page.
            PosicionY = 930;

            Rectangle rectTotales = new Rectangle(columnaPrecio, (int)PosicionY, der - columnaPrecio, (int)(altoLetra) * 7);
            e.Graphics.DrawRectangle(Pens.Black, rectTotales);
            PosicionY += altoLetra;

            e.Graphics.DrawString("TOTAL NETO",
                fuente, cBrush, columnaPrecio, PosicionY);
            e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[0]["Neto"].ToString()),
              fuente, cBrush, columnaTotal + (rectDetalle.Right - columnaTotal) / 2, PosicionY, Formato);
            // A blank line is left between each pair of totals.
            PosicionY += altoLetra * 2;

            e.Graphics.DrawString("I.V.A.",
                fuente, cBrush, columnaPrecio, PosicionY);
            e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[0]["Iva"].ToString()),
                fuente, cBrush, columnaTotal + (rectDetalle.Right - columnaTotal) / 2, PosicionY, Formato);
            PosicionY += altoLetra * 2;

            e.Graphics.DrawString("TOTAL",
               fuente, cBrush, columnaPrecio, PosicionY);
            e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[0]["Total"].ToString()),
                fuente, cBrush, columnaTotal + (rectDetalle.Right - columnaTotal) / 2, PosicionY, Formato);

            // Pages continue while the page number is below rows/30. With 65 rows the limit is
            // 2.17, so pages 1 and 2 set HasMorePages and page 3 stops. With exactly 60 rows, page
            // 2 compares 2 < 2.0 and ends. Fewer than 30 rows gives one page. A chosen range ends
            // at its last page.
            if (nro_hoja < ((float)cantidad_registros / maxLineasPorPagina) && (printDoc.PrinterSettings.PrintRange != PrintRange.SomePages || nro_hoja < printDoc.PrinterSettings.ToPage))
            {
                e.HasMorePages = true;
                // The page number advances only when another page follows, so BeginPrint's reset
                // is what makes a second render start over.
                nro_hoja++;
            }
            else
            {
                e.HasMorePages = false;
            }
        }
        /// <summary>
        /// Retorna un RectangleF
        /// </summary>
        /// <param name="PosicionH">Posicion Horizontal</param>
        /// <param name="PosicionV">Posicion Vertical</param>
        /// <param name="Ancho">Ancho</param>
        /// <param name="Alto">Alto</param>
        private RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
        {
            RectangleF Area = new RectangleF(PosicionH, PosicionV, Ancho, Alto);
            return Area;
        }
    }
}
