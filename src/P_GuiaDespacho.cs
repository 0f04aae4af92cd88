/*
 * Fills a pre-printed letter-size dispatch guide from three inputs. The first row of datos gives
 * the date, customer, address and observation, the rows of detalle become item lines, and six
 * datosImpresion strings fill the footer. Imprimir or Preliminar stores the inputs and hands
 * printDoc to a print or preview dialog. The printing system then calls printDoc_BeginPrint and
 * then printDoc_PrintPage for each page. The fields i and nro_hoja carry the item cursor and page
 * number from one PrintPage call to the next, so BeginPrint must reset them before every pass.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Fills one pre-printed letter-size dispatch guide per page. It prints the customer header, up
    /// to 45 item lines, and a footer with the page total, gross weight, driver and vehicles.
    /// </summary>
    public class P_GuiaDespacho
    {
        /// <summary>
        /// Vertical cursor in page units. Each PrintPage call restarts it near the top and moves it
        /// down as lines are drawn.
        /// </summary>
        private float PosicionY;
        /// <summary>
        /// Added to every vertical position. Only Imprimir sets it, so a preview opened before any
        /// print uses 0.
        /// </summary>
        private float ajusteVertical;
        /// <summary>
        /// Line step for the 10-point font, recomputed on each page: 1.509114 × 10 gives 15.09
        /// units.
        /// </summary>
        private float altoLetra;
        /// <summary>
        /// Read by index in the footer. Entries 0 to 3 follow the Chofer, RUT, Patente Vehículo and
        /// Patente Carro labels, and entries 4 and 5 print without a label, so the list needs at
        /// least six entries.
        /// </summary>
        private List<string> datosImpresion;
        private DataTable detalle, datos;
        /// <summary>
        /// Row count of detalle, taken when Imprimir or Preliminar is called. It bounds the item
        /// loop and the page count.
        /// </summary>
        private int cantidad_registros;
        /// <summary>
        /// The 1-based number of the page being drawn. It is compared with rows/45 and with ToPage
        /// to decide whether another page follows.
        /// </summary>
        private int nro_hoja;
        private int i;
        private PrintDocument printDoc = new Util.S_DocumentoImpreso();
        /// <summary>
        /// PaperSize works in hundredths of an inch, so 850 × 1100 is 8.5 × 11 inches. Every X and
        /// Y drawn below uses the same units.
        /// </summary>
        private PaperSize papel = new PaperSize("Carta", 850, 1100);
        private PageSettings pgSettings = new PageSettings();
        private Font fuenteGrande = new Font("Microsoft Sans Serif", 14, FontStyle.Bold);
        private Font fuente = new Font("Microsoft Sans Serif", 10);
        private Font fuenteNegrita = new Font("Microsoft Sans Serif", 10, FontStyle.Bold);
        private Font fuenteMediana = new Font("Microsoft Sans Serif", 9);
        private Font fuenteChica = new Font("Microsoft Sans Serif", 7);
        /// <summary>
        /// Multiplied by a font size to get the line step, so 9-point rows advance 13.58 units and
        /// 10-point lines advance 15.09 units.
        /// </summary>
        private readonly float altoSansSerif = 1.509114f;

        public P_GuiaDespacho()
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
        /// Runs before every print or preview pass. Resetting the page counter and row cursor makes
        /// each pass start again at the first detail row, or at the first page of the range chosen
        /// in the print dialog.
        /// </summary>
        void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            nro_hoja = 1;
            i = 0;
            if (printDoc.PrinterSettings.PrintRange == PrintRange.SomePages)
            {
                nro_hoja = printDoc.PrinterSettings.FromPage;
                // For example, FromPage 3 skips 2 × 45 rows and starts at index 90, which matches
                // the 45-row pages.
                i = (nro_hoja - 1) * 45;
            }
        }

        /// <summary>
        /// Opens a non-modal preview owned by win. It renders through the same BeginPrint and
        /// PrintPage handlers, with the ajusteVertical and printer settings, page range included,
        /// left by the last Imprimir call.
        /// </summary>
        public void Preliminar(List<string> datosImpresion, DataTable datos, DataTable detalle, IWin32Window win)
        {
            this.datosImpresion = datosImpresion;
            this.datos = datos;
            this.detalle = detalle;
            cantidad_registros = detalle.Rows.Count;

            try
            {
                printDoc.DefaultPageSettings = pgSettings;
                PrintPreviewDialog ppd = new PrintPreviewDialog();
                ppd.ClientSize = new System.Drawing.Size(800, 600);
                ppd.ShowIcon = false;
                ppd.MainMenuStrip = null;
                ppd.Document = printDoc;
                ppd.Show(win);
            }
            catch
            {
                MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar", "Error de impresión", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Shows the printer dialog and prints only on OK. Any exception from the dialog, from
        /// reading row 0 of datos, or from PrintPage while Print runs ends in the single message
        /// box below.
        /// </summary>
        public void Imprimir(List<string> datosImpresion, DataTable datos, DataTable detalle, float ajusteVertical)
        {
            this.datosImpresion = datosImpresion;
            this.datos = datos;
            this.detalle = detalle;
            this.ajusteVertical = ajusteVertical;
            cantidad_registros = detalle.Rows.Count;

            try
            {
                PrintDialog pd = new PrintDialog();
                pd.UseEXDialog = true;

                pd.AllowPrintToFile = false;
                pd.AllowCurrentPage = false;
                pd.AllowSelection = false;
                // Page ranges can be chosen in the dialog; BeginPrint and PrintPage keep to them.
                pd.AllowSomePages = true;

                DialogResult r = pd.ShowDialog();
                if (r == DialogResult.OK)
                {
                    // The chosen printer goes into the page settings before they become the
                    // document defaults, so the letter paper and zero margins apply to that
                    // printer.
                    pgSettings.PrinterSettings.PrinterName = pd.PrinterSettings.PrinterName;
                    printDoc.DefaultPageSettings = pgSettings;
                    printDoc.PrinterSettings = pd.PrinterSettings;

                    // Needs at least one row in datos. With none, the indexer throws and the catch
                    // shows the message.
                    printDoc.DocumentName = "Guía de Despacho " + datos.Rows[0]["Número Guía"].ToString(); 
                    printDoc.Print();
                }
            }
            catch
            {
                MessageBox.Show("Ocurrió un problema al intentar imprimir", "Error de impresión", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            S_PrinterBounds pb = new S_PrinterBounds(e);
            #region MÁRGENES
            int PosicionLeft = pb.HardMarginLeft; //Margen en donde empieza a escribir
            int PosicionTop = pb.HardMarginTop; //Margen en donde empieza a escribir
            int PosicionRight = PosicionLeft + 700; //Margen en donde termina de escribir
            int PosicionBottom = e.MarginBounds.Bottom;
            #endregion
            
            // Subtracting pb.HardMarginLeft shifts the left edge by that amount. With
            // HardMarginLeft 17, the edge is drawn at 5.
            PosicionLeft = 22 - pb.HardMarginLeft;
            PosicionRight = PosicionLeft + 700;
            // Together with the next line, this leaves PosicionTop at exactly 30, so the top is
            // not shifted by HardMarginTop.
            PosicionTop = 30 - pb.HardMarginTop;

            PosicionTop += pb.HardMarginTop;

            altoLetra = altoSansSerif * fuente.Size;

            PosicionY = PosicionTop + ajusteVertical;
            // The date row starts 12.5 lines down: 30 + 12.5 × 15.09 is about 218.6 units, plus
            // ajusteVertical.
            PosicionY += altoLetra * 12.5f;

            int PosicionCantidad = PosicionLeft + 20;
     
            Brush brushBlack = Brushes.Black;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;

            // Day, month and year are drawn in three separate places across the row. The date text
            // is parsed with the current culture's format.
            e.Graphics.DrawString(DateTime.Parse(datos.Rows[0]["Fecha Guía"].ToString()).Day.ToString(), fuente, brushBlack, PosicionLeft + 550, PosicionY);
            e.Graphics.DrawString(DateTime.Parse(datos.Rows[0]["Fecha Guía"].ToString()).Month.ToString(), fuente, brushBlack, PosicionLeft + 630, PosicionY);
            e.Graphics.DrawString(DateTime.Parse(datos.Rows[0]["Fecha Guía"].ToString()).Year.ToString(), fuente, brushBlack, PosicionLeft + 705, PosicionY);
            PosicionY += altoLetra * 2;

            e.Graphics.DrawString(datos.Rows[0]["Razón Social Cliente"].ToString(), fuente, brushBlack, PosicionLeft + 105 , PosicionY);
            e.Graphics.DrawString(datos.Rows[0]["Rut Cliente"].ToString(), fuente, brushBlack, PosicionLeft + 575, PosicionY);
            PosicionY += altoLetra * 2;

            e.Graphics.DrawString(datos.Rows[0]["Dirección Despacho"].ToString(), fuente, brushBlack, PosicionLeft + 105, PosicionY);
            e.Graphics.DrawString(datos.Rows[0]["Comuna Despacho"].ToString(), fuente, brushBlack, PosicionLeft + 600, PosicionY);
            // Rows here are two lines apart. The five lines after the address put the first item
            // at about 354.5 units.
            PosicionY += altoLetra * 5;
            // Column X positions chain from the left edge; with PosicionLeft 22 they are 62, 122,
            // 222, 572 and 672. The quantity is drawn at PosicionTamano and the size plus unit at
            // PosicionUnidadMedida.
            int PosicionTamano = PosicionLeft + 40;
            int PosicionUnidadMedida = PosicionTamano + 60;
            int PosicionDescripcion = PosicionUnidadMedida + 100;
            int PosicionPrecioUnitario = PosicionDescripcion + 350;
            int PosicionPrecioTotal = PosicionPrecioUnitario + 100;
            int totalHoja = 0; 
            int cont = 0;

            decimal pesoBruto = 0;

            // At most 45 items per page, so the footer below still ends on the 1100-unit page. i
            // is a field, so the next page continues where this one stopped.
            while (cont < 45 && i < cantidad_registros)
            {
                e.Graphics.DrawString(detalle.Rows[i]["Cantidad"].ToString(), fuenteMediana, brushBlack, PosicionTamano, PosicionY);
                e.Graphics.DrawString(detalle.Rows[i]["Tamaño"]+" "+detalle.Rows[i]["Unidad Medida"], fuenteMediana, brushBlack, PosicionUnidadMedida, PosicionY);
                // The layout rectangle is 340 wide and one line high. Text wraps inside it and is
                // clipped to it, which keeps it out of the unit-price column 350 units to the
                // right.
                e.Graphics.DrawString(detalle.Rows[i]["Producto"]+" "+detalle.Rows[i]["Descripción"], fuenteMediana, brushBlack, getRectangleF(PosicionDescripcion, PosicionY, 340, altoLetra));
                // The unit price is rounded to two decimals with the default to-even rule, so
                // 2.345 prints as 2.34. The line total uses away-from-zero rounding at zero
                // decimals, so 1234.5 prints as 1235.
                e.Graphics.DrawString(new S_Convertir().ToMoneda(decimal.Round(decimal.Parse(detalle.Rows[i]["Precio Unitario"].ToString()),2).ToString()), fuenteMediana, brushBlack, PosicionPrecioUnitario, PosicionY);
                e.Graphics.DrawString(new S_Convertir().ToMoneda(decimal.Round(decimal.Parse(detalle.Rows[i]["Precio Total"].ToString()), 0, MidpointRounding.AwayFromZero).ToString()), fuenteMediana, brushBlack, PosicionPrecioTotal, PosicionY);
                
                try
                {
                    // The page total adds each line rounded half away from zero, as the printed
                    // line is. For example, 2.5 prints as 3 and adds 3. A row that does not parse
                    // is left out of the total without a message.
                    totalHoja = totalHoja + int.Parse(Math.Round(decimal.Parse(detalle.Rows[i]["Precio Total"].ToString()),0, MidpointRounding.AwayFromZero).ToString());
                }
                catch { }

                try
                {
                    // Each line weight is Peso Bruto × Cantidad rounded to two decimals before it
                    // is summed, so 1.255 × 4 adds 5.02. A row whose weight or quantity does not
                    // parse adds nothing.
                    pesoBruto = pesoBruto + Math.Round(decimal.Parse(detalle.Rows[i]["Peso Bruto"].ToString()) * decimal.Parse(detalle.Rows[i]["Cantidad"].ToString()), 2);
                }
                catch { }
                
                i++;
                cont++;
                // Items step by the 9-point line height of 13.58 units, so 45 rows take about 611
                // units.
                PosicionY += altoSansSerif * fuenteMediana.Size;
            }
            
            cont = 0;
            // The footer follows straight after the last drawn row, so on a short final page it
            // sits higher.
            PosicionY += altoLetra;
            
            e.Graphics.DrawString(datosImpresion[4], fuente, brushBlack, PosicionTamano, PosicionY);
            e.Graphics.DrawString("Total Hoja: $" + new S_Convertir().ToMoneda( totalHoja.ToString()), fuente, brushBlack, PosicionPrecioUnitario, PosicionY);
            PosicionY += altoLetra ;
            e.Graphics.DrawString(datosImpresion[5], fuente, brushBlack, PosicionTamano, PosicionY);
            // The number is formatted with the current culture and any dot becomes a comma, so
            // 12.5 prints as 12,5 KG.
            e.Graphics.DrawString("Peso Bruto: " + pesoBruto.ToString().Replace(".", ",") + " KG.", fuente, brushBlack, PosicionPrecioUnitario, PosicionY);
            PosicionY += altoLetra ;
            e.Graphics.DrawString("Chofer: " + datosImpresion[0].ToString(), fuente, brushBlack, PosicionTamano, PosicionY);
            PosicionY += altoLetra ;
            e.Graphics.DrawString("RUT: " + datosImpresion[1].ToString(), fuente, brushBlack, PosicionTamano, PosicionY);
            // The box's X is (PosicionRight − PosicionLeft) × 0.5, which is always 350 because the
            // two edges differ by 700. It is 420 wide and about 3.1 lines tall, so it runs beside
            // the RUT and plate lines.
            e.Graphics.DrawString("Observación: " + datos.Rows[0]["Observación"].ToString(), fuente, brushBlack, getRectangleF((PosicionRight - PosicionLeft) * 0.50f, PosicionY, 420f, altoLetra * 3.1f));
            PosicionY += altoLetra;
            e.Graphics.DrawString("Patente Vehículo: " + datosImpresion[2].ToString(), fuente, brushBlack, PosicionTamano, PosicionY);
            PosicionY += altoLetra ;
            e.Graphics.DrawString("Patente Carro: " + datosImpresion[3].ToString(), fuente, brushBlack, PosicionTamano, PosicionY);
            PosicionY += altoLetra ;
            // Another page is requested while pages printed are fewer than rows/45. With 120 rows:
            // 1 < 2.67 and 2 < 2.67, then 3 stops, giving 3 pages. With 90 rows it gives 2 pages.
            // With 0 rows it gives 1 page. A chosen range ends at its last page.
            if (nro_hoja < cantidad_registros / 45.0 && (printDoc.PrinterSettings.PrintRange != PrintRange.SomePages || nro_hoja < printDoc.PrinterSettings.ToPage))
            {
                e.HasMorePages = true;
                // The page number goes up only when another page follows, so it matches the page
                // drawn by the next PrintPage call.
                nro_hoja++;
            }
            else
                e.HasMorePages = false;
        }

        private RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
        {
            RectangleF r = new RectangleF(PosicionH, PosicionV, Ancho, Alto);
            return r;
        }
    }
}
