/*
 * Prints a table with one row per record of a DataTable, on landscape letter paper at 30 rows per
 * page, through either a preview window or a print dialog. Preliminar and Imprimir store the table
 * and the guide number in fields and hand the shared PrintDocument to the framework. The framework
 * then calls printDoc_BeginPrint once and printDoc_PrintPage once per page. The row index i and
 * the page number nro_hoja persist between those page calls, so each page continues where the
 * previous one stopped. Only the product text and the quantity are filled in; the date and check
 * columns stay blank.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Ventas
{
    public class P_Fifo
    {
        /// <summary>
        /// One document serves both preview and printing, so the handlers attached in the
        /// constructor fire for either path.
        /// </summary>
        PrintDocument printDoc = new Util.S_DocumentoImpreso();
        /// <summary>
        /// PaperSize is measured in hundredths of an inch, so this is 8.5 by 11 inches; with
        /// Landscape set, pages are 1100 wide and 850 tall.
        /// </summary>
        PaperSize papel = new PaperSize("Carta", 850, 1100);
        PageSettings pgSettings = new PageSettings();

        /// <summary>
        /// Vertical drawing cursor, restarted from Top on every page and advanced after each drawn
        /// band.
        /// </summary>
        private float PosicionY;
        private float altoLetra;

        private Font fuenteMuyGrande = new Font("Arial", 14, FontStyle.Bold);
        private Font fuente = new Font("Arial", 9);
        private Font fuenteNegrita = new Font("Arial", 10, FontStyle.Bold);
        private Font fuenteGrandeNegrita = new Font("Arial", 12, FontStyle.Bold);
        private Font fuenteMedianaNegrita = new Font("Arial", 9, FontStyle.Bold);
        /// <summary>
        /// Multiplied by a font's point size to get a row height. For fuente at size 9 this gives
        /// about 13.58, and altoLetra adds 5 to that, about 18.58.
        /// </summary>
        private readonly float altoSansSerif = 1.509114F;

        private DataTable datos;
        private string numeroGuia = "";
        /// <summary>
        /// Row count and cursor state shared by BeginPrint and PrintPage; i is the index of the
        /// next row to draw and carries over from one page to the next.
        /// </summary>
        private int cantidad_registros;
        private int nro_hoja;
        private int i;


        public P_Fifo()
        {
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);

            pgSettings.PaperSize = papel;
            // All four margins are zero, so positions are computed from the printer's hard margins
            // in printDoc_PrintPage instead.
            pgSettings.Landscape = true;
            pgSettings.Margins.Top = 0;
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = 0;
            pgSettings.Margins.Bottom = 0;
        }

        /// <summary>
        /// Runs at the start of every print or preview render. It resets the page number and the
        /// row cursor, so a preview that is rendered again, or a later Print, starts again from row
        /// 0, or from the first page of the range chosen in the print dialog.
        /// </summary>
        private void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            nro_hoja = 1;
            i = 0;
            if (printDoc.PrinterSettings.PrintRange == PrintRange.SomePages)
            {
                nro_hoja = printDoc.PrinterSettings.FromPage;
                i = (nro_hoja - 1) * 30;
            }
        }
        /// <summary>
        /// Opens the preview without blocking. Pages are rendered later from the fields set here,
        /// so they reflect whatever datos and numeroGuia hold at render time.
        /// </summary>
        public void Preliminar(DataTable datos, string numeroGuia, IWin32Window win)
        {
            this.datos = datos;
            cantidad_registros = datos.Rows.Count;
            this.numeroGuia = numeroGuia;
            try
            {
                // Must be assigned before the preview renders, or the pages would use the
                // document's default orientation and size.
                printDoc.DefaultPageSettings = pgSettings;

                PrintPreviewDialog MyPrintPreviewDialog = new PrintPreviewDialog();
                MyPrintPreviewDialog.ClientSize = new Size(800, 600);
                MyPrintPreviewDialog.ShowIcon = false;
                MyPrintPreviewDialog.MainMenuStrip = null;
                MyPrintPreviewDialog.Document = printDoc;
                MyPrintPreviewDialog.Show(win);
            }
            catch
            {
                MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar", "Error de impresión", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Stores the data, shows a modal print dialog, and prints only if the user confirms. Any
        /// exception in this block is reported through a message box.
        /// </summary>
        public void Imprimir(DataTable datos, string numeroGuia)
        {
            this.datos = datos;
            cantidad_registros = datos.Rows.Count;
            this.numeroGuia = numeroGuia;
            try
            {
                PrintDialog MyPrintDialog = new PrintDialog();
                MyPrintDialog.UseEXDialog = true;
                MyPrintDialog.AllowPrintToFile = false;
                MyPrintDialog.AllowCurrentPage = false;
                MyPrintDialog.AllowSelection = false;
                // Page ranges are allowed because BeginPrint and PrintPage read FromPage and
                // ToPage to skip rows and to stop early.
                MyPrintDialog.AllowSomePages = true;
                DialogResult r = MyPrintDialog.ShowDialog();
                if (r == DialogResult.OK)
                {
                    pgSettings.PrinterSettings.PrinterName = MyPrintDialog.PrinterSettings.PrinterName;
                    printDoc.DefaultPageSettings = pgSettings;
                    // Assigned before Print because BeginPrint reads PrintRange and FromPage from
                    // printDoc.PrinterSettings.
                    printDoc.PrinterSettings = MyPrintDialog.PrinterSettings;
                    printDoc.DocumentName = "Listado de Control de Productos Guia N° " + numeroGuia;
                    printDoc.Print();
                }
            }
            catch
            {
                MessageBox.Show("Ocurrió un problema al intentar imprimir", "Error de impresión", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Draws one page: the title, a two-level header, up to 30 data rows starting at i, and a
        /// legend. It then decides whether another page follows.
        /// </summary>
        private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            Util.S_PrinterBounds printerBounds = new Util.S_PrinterBounds(e);
            int Left = printerBounds.HardMarginLeft;
            int Top = printerBounds.HardMarginTop;
            int Right;
            int Bottom = e.MarginBounds.Bottom;
            // maxCount is the number of rows on this page and sets the length of the vertical grid
            // lines. For example, with 75 rows the third page starts at i = 60, so maxCount = 15.
            int maxCount = 30;

            if (cantidad_registros - i < 30)
                maxCount = cantidad_registros - i;

            // Left keeps the hard-margin offset. The two Top lines cancel, so Top always ends at
            // 30.
            Left = 30 - printerBounds.HardMarginLeft;
            // The table is 1050 wide. The column starts below add up to x14 = Left + 1000, which
            // leaves 50 for the last column.
            Right = Left + 1050;
            Top = 30 - printerBounds.HardMarginTop;
            Top += printerBounds.HardMarginTop;

            altoLetra = (altoSansSerif * fuente.Size) + 5;

            PosicionY = Top;
            // Leaves one blank row height above the title.
            PosicionY += altoLetra;

            Brush brush = Brushes.Black;
            StringFormat centrado = new StringFormat();
            centrado.Alignment = StringAlignment.Center;

            int x1 = Left;
            int x2 = x1 + 260;
            int x3 = x2 + 60;
            int x4 = x3 + 70;
            int x5 = x4 + 70;
            int x6 = x5 + 70;
            int x7 = x6 + 60;
            int x8 = x7 + 70;
            int x9 = x8 + 60;
            int x10 = x9 + 70;
            int x11 = x10 + 60;
            int x12 = x11 + 50;
            int x13 = x12 + 50;
            int x14 = x13 + 50;
            //--------------------------------+
            //                                |
            //--------Titulo------------------+
            //                                |
            e.Graphics.DrawString("Listado de Control de Productos Guía N° " + numeroGuia, fuenteMuyGrande, brush, getRectangleF(Left, PosicionY, Right - Left, altoSansSerif * fuenteMuyGrande.Size), centrado);
            PosicionY += altoSansSerif * fuenteMuyGrande.Size;
            PosicionY += altoLetra;
            e.Graphics.DrawLine(Pens.Black, Left, PosicionY, Right, PosicionY);//Linea horizontal
            // These lines span maxCount + 3 row heights: one for the group header band, two for
            // the column headers, and one per data row. x5 divides the product columns from the
            // consumption columns.
            e.Graphics.DrawLine(Pens.Black, Left, PosicionY, Left, PosicionY + (altoLetra * (maxCount + 3)));//Linea vertical
            e.Graphics.DrawLine(Pens.Black, x5, PosicionY, x5, PosicionY + (altoLetra * (maxCount + 3)));//Linea vertical
            e.Graphics.DrawLine(Pens.Black, Right, PosicionY, Right, PosicionY + (altoLetra * (maxCount + 3)));//Linea vertical
            e.Graphics.DrawString("Productos", fuenteGrandeNegrita, brush, getRectangleF(x1, PosicionY, x5 - x1, altoLetra), centrado);
            e.Graphics.DrawString("Fechas de Consumo", fuenteGrandeNegrita, brush, getRectangleF(x5, PosicionY, Right - x5, altoLetra), centrado);
            PosicionY += altoLetra;
            e.Graphics.DrawLine(Pens.Black, Left, PosicionY, Right, PosicionY);//Linea horizontal
            // Column separators start one row lower than the outer lines, so they span only
            // maxCount + 2.
            e.Graphics.DrawLine(Pens.Black, x2, PosicionY, x2, PosicionY + (altoLetra * (maxCount + 2)));//Linea vertical
            e.Graphics.DrawLine(Pens.Black, x3, PosicionY, x3, PosicionY + (altoLetra * (maxCount + 2)));//Linea vertical
            e.Graphics.DrawLine(Pens.Black, x4, PosicionY, x4, PosicionY + (altoLetra * (maxCount + 2)));//Linea vertical
            e.Graphics.DrawLine(Pens.Black, x6, PosicionY, x6, PosicionY + (altoLetra * (maxCount + 2)));//Linea vertical
            e.Graphics.DrawLine(Pens.Black, x7, PosicionY, x7, PosicionY + (altoLetra * (maxCount + 2)));//Linea vertical
            e.Graphics.DrawLine(Pens.Black, x8, PosicionY, x8, PosicionY + (altoLetra * (maxCount + 2)));//Linea vertical
            e.Graphics.DrawLine(Pens.Black, x9, PosicionY, x9, PosicionY + (altoLetra * (maxCount + 2)));//Linea vertical
            e.Graphics.DrawLine(Pens.Black, x10, PosicionY, x10, PosicionY + (altoLetra * (maxCount + 2)));//Linea vertical
            e.Graphics.DrawLine(Pens.Black, x11, PosicionY, x11, PosicionY + (altoLetra * (maxCount + 2)));//Linea vertical
            e.Graphics.DrawLine(Pens.Black, x12, PosicionY, x12, PosicionY + (altoLetra * (maxCount + 2)));//Linea vertical
            e.Graphics.DrawLine(Pens.Black, x13, PosicionY, x13, PosicionY + (altoLetra * (maxCount + 2)));//Linea vertical
            e.Graphics.DrawLine(Pens.Black, x14, PosicionY, x14, PosicionY + (altoLetra * (maxCount + 2)));//Linea vertical
            e.Graphics.DrawString("Productos", fuenteNegrita, brush, x1, PosicionY);
            e.Graphics.DrawString("Cantidad", fuenteMedianaNegrita, brush, x2, PosicionY);
            e.Graphics.DrawString("Fecha\nRecep.", fuenteNegrita, brush, x3, PosicionY);
            e.Graphics.DrawString("Fecha\nVenc.", fuenteNegrita, brush, x4, PosicionY);
            e.Graphics.DrawString("Fecha\nConsumo", fuenteMedianaNegrita, brush, x5, PosicionY);
            e.Graphics.DrawString("Cantidad\nUtilizada", fuenteMedianaNegrita, brush, x6, PosicionY);
            e.Graphics.DrawString("Fecha\nConsumo", fuenteMedianaNegrita, brush, x7, PosicionY);
            e.Graphics.DrawString("Cantidad\nUtilizada", fuenteMedianaNegrita, brush, x8, PosicionY);
            e.Graphics.DrawString("Fecha\nConsumo", fuenteMedianaNegrita, brush, x9, PosicionY);
            e.Graphics.DrawString("Cantidad\nUtilizada", fuenteMedianaNegrita, brush, x10, PosicionY);
            e.Graphics.DrawString("T°", fuenteMedianaNegrita, brush, x11, PosicionY);
            e.Graphics.DrawString("Color", fuenteMedianaNegrita, brush, x12, PosicionY);
            e.Graphics.DrawString("Sabor", fuenteMedianaNegrita, brush, x13, PosicionY);
            e.Graphics.DrawString("Olor", fuenteMedianaNegrita, brush, x14, PosicionY);
            // Column headers contain "\n" and occupy two lines, so the cursor moves down two row
            // heights.
            PosicionY += altoLetra * 2;
            int c = 0;
            // Stops after 30 rows or at the end of the table, whichever comes first. Because i is
            // not reset here, the next page continues from this row.
            while (c < 30 && i < cantidad_registros)
            {
                e.Graphics.DrawLine(Pens.Black, Left, PosicionY, Right, PosicionY);//Linea horizontal
                // Product and description are joined with no separator and clipped to the 260-wide
                // first column.
                e.Graphics.DrawString(datos.Rows[i]["Producto"].ToString() + datos.Rows[i]["Descripción"].ToString(), fuente, brush, getRectangleF(x1, PosicionY, 260, altoLetra));
                // The quantity is parsed from its text and rounded to one decimal, away from zero,
                // so 2.45 prints as 2.5. Text that is not numeric makes decimal.Parse throw.
                e.Graphics.DrawString(decimal.Round(decimal.Parse(datos.Rows[i]["Cantidad"].ToString()), 1, MidpointRounding.AwayFromZero).ToString(), fuente, brush, x2, PosicionY);

                i++;
                c++;
                PosicionY += altoLetra;
            }
            c = 0;
            e.Graphics.DrawLine(Pens.Black, Left, PosicionY, Right, PosicionY);//Linea horizontal
            // The legend is drawn below the last row line, starting at the x11 column.
            e.Graphics.DrawString("C=Cumple     NC=No Cumple", fuente, brush, x11, PosicionY);

            // The page count is the row count divided by 30, rounded up, compared as a float.
            // Example: 75 rows give 2.5, so pages 1 and 2 set HasMorePages and page 3 stops. With
            // 60 rows, page 2 compares 2 < 2 and stops. With 0 rows one page still prints, holding
            // only the headers. A chosen range ends at its last page.
            if (nro_hoja < ((float)cantidad_registros / 30F) && (printDoc.PrinterSettings.PrintRange != PrintRange.SomePages || nro_hoja < printDoc.PrinterSettings.ToPage))
            {
                e.HasMorePages = true;
                nro_hoja += 1;
            }
            else
                e.HasMorePages = false;
        }
        /// <summary>
        /// Packs position and size into a RectangleF, so that DrawString wraps, clips or centers
        /// the text inside that box.
        /// </summary>
        RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
        {
            RectangleF Ret = new RectangleF(PosicionH, PosicionV, Ancho, Alto);
            return Ret;
        }
    }
}
