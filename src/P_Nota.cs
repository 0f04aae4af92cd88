/*
 * Prints a note onto pre-printed letter paper in one of two layouts. formatoImpresion selects the
 * layout ("Factura" or any other value), and conLeyenda decides whether field labels are drawn.
 * Every row of datos is an item line, and row 0 also supplies the date, customer fields,
 * observation and amounts. referencias supplies document numbers joined into one line. The
 * printing system calls printDoc_BeginPrint and then printDoc_PrintPage per page, with i and
 * nro_hoja carrying the cursor and page number. Each page repeats the header, observation and
 * totals and holds up to 30 items.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    public class P_Nota
    {
        private float PosicionY; 
        private float ajusteVertical;
        private float altoLetra;
        private DataTable datos, referencias;
        private int cantidad_registros;
        private int nro_hoja;
        private int i;
        /// <summary>
        /// Starts empty, which selects the non-Factura layout until Imprimir passes a value.
        /// PrintPage calls Equals on it, so a null value would throw there.
        /// </summary>
        private string formatoImpresion = String.Empty;
        /// <summary>
        /// When true, values are drawn after label text such as "Rut: ". When false, values alone
        /// are drawn at per-field offsets from the left edge or from the right column.
        /// </summary>
        private bool conLeyenda;
        private PrintDocument printDoc = new Util.S_DocumentoImpreso();
        private PaperSize papel = new PaperSize("Carta", 850, 1100);        
        private PageSettings pgSettings = new PageSettings();
        private Font fuenteGrande = new Font("Microsoft Sans Serif", 14, FontStyle.Bold);
        private Font fuente = new Font("Microsoft Sans Serif", 10);
        private Font fuenteNegrita = new Font("Microsoft Sans Serif", 10, FontStyle.Bold);
        private Font fuenteMediana = new Font("Microsoft Sans Serif", 12);
        private Font fuenteChica = new Font("Microsoft Sans Serif", 9);
        private readonly float altoSansSerif = 1.509114f;

        public P_Nota()
        {
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);
            pgSettings.PaperSize = papel;
            pgSettings.Margins.Top = 0;
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = 0;
            pgSettings.Margins.Bottom = 0;
        }

        void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            nro_hoja = 1;
            i = 0;
            if (printDoc.PrinterSettings.PrintRange == PrintRange.SomePages)
            {
                nro_hoja = printDoc.PrinterSettings.FromPage;
                // For example, FromPage 2 starts at row 30, which matches the 30-row pages.
                i = (nro_hoja - 1) * 30;
            }
        }

        /// <summary>
        /// formatoImpresion and ajusteVertical are not set here, so they keep the values from the
        /// last Imprimir call (the compact layout and no vertical adjustment when there was none).
        /// </summary>
        public void Preliminar(DataTable datos, DataTable referencias, bool conLeyenda, IWin32Window win)
        {
            this.datos = datos;
            this.referencias = referencias;
            this.conLeyenda = conLeyenda;
            cantidad_registros = datos.Rows.Count;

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
        /// Prints only after the dialog's OK. The document name reads Tipo Nota and Número Nota
        /// from row 0, so an empty datos throws before printing and the catch shows the message.
        /// </summary>
        public void Imprimir(DataTable datos, DataTable referencias, bool conLeyenda, string formatoImpresion, float ajusteVertical)
        {
            this.datos = datos;
            this.referencias = referencias;
            this.conLeyenda = conLeyenda;
            cantidad_registros = datos.Rows.Count;
            this.formatoImpresion = formatoImpresion;
            this.ajusteVertical = ajusteVertical;

            try
            {
                PrintDialog pd = new PrintDialog();
                pd.UseEXDialog = true;

                pd.AllowPrintToFile = false;
                pd.AllowCurrentPage = false;
                pd.AllowSelection = false;
                pd.AllowSomePages = true;
                
                DialogResult r = pd.ShowDialog();
                if (r == DialogResult.OK)
                {
                    pgSettings.PrinterSettings.PrinterName = pd.PrinterSettings.PrinterName;
                    printDoc.DefaultPageSettings = pgSettings;
                    printDoc.PrinterSettings = pd.PrinterSettings;
                    
                    printDoc.DocumentName = "Nota de "+ datos.Rows[0]["Tipo Nota"].ToString() + " número " + datos.Rows[0]["Número Nota"].ToString();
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
            
            // 62 minus HardMarginLeft, which is 40 units further in than the dispatch guides. The
            // next lines leave PosicionTop at exactly 30.
            PosicionLeft = 62 - pb.HardMarginLeft;
            PosicionRight = PosicionLeft + 700;
            PosicionTop = 30 - pb.HardMarginTop;
            
            PosicionTop += pb.HardMarginTop;

            altoLetra = altoSansSerif * fuente.Size;

            PosicionY = PosicionTop + ajusteVertical;
            PosicionY += altoLetra;

            Brush brushBlack = Brushes.Black;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;

            
            // Factura moves the header 14 lines down instead of 11.5. The date row lands near 30 +
            // 15.09 + 211.3, about 256.4 units, or near 218.6 in the other layout, before
            // ajusteVertical.
            if (formatoImpresion.Equals("Factura"))
                PosicionY += altoLetra * 14;
            else
                PosicionY += altoLetra * 11.5f;

            // The date is drawn 0.3 line, about 4.5 units, below the row. ToLongDateString writes
            // it out in the current culture.
            if (conLeyenda)
                e.Graphics.DrawString("Fecha: " + DateTime.Parse(datos.Rows[0]["Fecha Nota"].ToString()).ToLongDateString(), fuente, brushBlack, PosicionLeft, PosicionY + altoLetra * 0.3f);
            else
                e.Graphics.DrawString(DateTime.Parse(datos.Rows[0]["Fecha Nota"].ToString()).ToLongDateString(), fuente, brushBlack, PosicionLeft + 80, PosicionY + altoLetra * 0.3f);
            
            // In Factura, the RUT shares the date row. In the other layout each right-column field
            // moves down one row, so RUT, Comuna and Teléfono always fill three rows in a row.
            if (formatoImpresion.Equals("Factura"))
            {
                if (conLeyenda)
                    e.Graphics.DrawString("Rut: " + datos.Rows[0]["Rut Cliente"].ToString(), fuente, brushBlack, PosicionLeft + 500, PosicionY);
                else
                    e.Graphics.DrawString(datos.Rows[0]["Rut Cliente"].ToString(), fuente, brushBlack, PosicionLeft + 540, PosicionY);
            }

            // Header rows are 1.7 lines apart, about 25.65 units.
            PosicionY += altoLetra * 1.7f;

            if (conLeyenda)
                e.Graphics.DrawString("Señor(es): " + datos.Rows[0]["Razón Social Cliente"].ToString(), fuente, brushBlack, PosicionLeft, PosicionY);
            else
                e.Graphics.DrawString(datos.Rows[0]["Razón Social Cliente"].ToString(), fuente, brushBlack, PosicionLeft + 50, PosicionY);
            
            if (formatoImpresion.Equals("Factura"))
            {
                if (conLeyenda)
                    e.Graphics.DrawString("Comuna: " + datos.Rows[0]["Comuna Cliente"].ToString(), fuente, brushBlack, PosicionLeft + 500, PosicionY);
                else
                    e.Graphics.DrawString(datos.Rows[0]["Comuna Cliente"].ToString(), fuente, brushBlack, PosicionLeft + 560, PosicionY);
            }
            else
            {
                if (conLeyenda)
                    e.Graphics.DrawString("Rut: " + datos.Rows[0]["Rut Cliente"].ToString(), fuente, brushBlack, PosicionLeft + 500, PosicionY);
                else
                    e.Graphics.DrawString(datos.Rows[0]["Rut Cliente"].ToString(), fuente, brushBlack, PosicionLeft + 540, PosicionY);
            }
                        
            PosicionY += altoLetra * 1.7f;

            if (conLeyenda)
                e.Graphics.DrawString("Dirección: " + datos.Rows[0]["Dirección Cliente"].ToString(), fuente, brushBlack, PosicionLeft, PosicionY);
            else
                e.Graphics.DrawString(datos.Rows[0]["Dirección Cliente"].ToString(), fuente, brushBlack, PosicionLeft + 45, PosicionY);
            
            if (formatoImpresion.Equals("Factura"))
            {
                if (conLeyenda)
                    e.Graphics.DrawString("Teléfono: " + datos.Rows[0]["Teléfono Cliente"].ToString(), fuente, brushBlack, PosicionLeft + 500, PosicionY);
                else
                    e.Graphics.DrawString(datos.Rows[0]["Teléfono Cliente"].ToString(), fuente, brushBlack, PosicionLeft + 540, PosicionY);
            }
            else
            {
                if (conLeyenda)
                    e.Graphics.DrawString("Comuna: " + datos.Rows[0]["Comuna Cliente"].ToString(), fuente, brushBlack, PosicionLeft + 500, PosicionY);
                else
                    e.Graphics.DrawString(datos.Rows[0]["Comuna Cliente"].ToString(), fuente, brushBlack, PosicionLeft + 560, PosicionY);
            }
            
            PosicionY += altoLetra * 1.7f;

            if (conLeyenda)
                e.Graphics.DrawString("Giro: " + datos.Rows[0]["Giro Cliente"].ToString(), fuente, brushBlack, PosicionLeft, PosicionY);
            else
                e.Graphics.DrawString(datos.Rows[0]["Giro Cliente"].ToString(), fuente, brushBlack, PosicionLeft + 20, PosicionY);
            
            // In Factura, Teléfono is already placed on the row above, so the Giro row has nothing
            // on the right.
            if (formatoImpresion.Equals("Factura"))
                PosicionY += 0;
            else
            {
                if (conLeyenda)
                    e.Graphics.DrawString("Teléfono: " + datos.Rows[0]["Teléfono Cliente"].ToString(), fuente, brushBlack, PosicionLeft + 500, PosicionY);
                else
                    e.Graphics.DrawString(datos.Rows[0]["Teléfono Cliente"].ToString(), fuente, brushBlack, PosicionLeft + 540, PosicionY);
            }

            PosicionY += altoLetra * 1.7f;

            // Each number is appended after ", " and the first two characters are then cut. Rows
            // 101 and 205 give ", 101, 205" and then "101, 205". With no references the string
            // stays empty and the Remove is skipped.
            string referenciasSII = "";

            foreach (DataRow r in referencias.Rows)
                referenciasSII = referenciasSII + ", " + r["Número Documento"].ToString();
            
            if (referenciasSII.Length > 0)
                referenciasSII = referenciasSII.Remove(0,2);

            // In Factura the "Documentos: " label is printed at +120 whatever conLeyenda is.
            if (formatoImpresion.Equals("Factura"))
                e.Graphics.DrawString("Documentos: " + referenciasSII, fuente, brushBlack, PosicionLeft + 120, PosicionY);
            else
            {
                if (conLeyenda)
                    e.Graphics.DrawString("Documentos: " + referenciasSII, fuente, brushBlack, PosicionLeft, PosicionY);
                else                    
                    e.Graphics.DrawString(referenciasSII, fuente, brushBlack, PosicionLeft + 50, PosicionY);
            }
            
            // Items start five lines below the references, near 434.5 units in Factura and near
            // 396.7 otherwise.
            PosicionY += altoLetra * 5;

            // With PosicionLeft 62, the item columns sit at 72, 142, 592 and 702.
            int PosicionCantidad = PosicionLeft + 10;
            int PosicionDescripcion = PosicionLeft + 80;
            int PosicionPrecioUnitario = PosicionLeft + 530;
            int PosicionTotalUnitario = PosicionLeft + 640;

            int cont = 0;

            while (cont < 30 && i < cantidad_registros)
            {
                e.Graphics.DrawString(datos.Rows[i]["Cantidad"].ToString(), fuenteChica, brushBlack, PosicionCantidad, PosicionY);
                e.Graphics.DrawString(datos.Rows[i]["Descripción"].ToString(), fuenteChica, brushBlack, PosicionDescripcion, PosicionY);
                // The unit price is rounded to two decimals with the default to-even rule, so
                // 2.345 prints as 2.34. Total Unitario goes to ToMoneda as it is stored.
                e.Graphics.DrawString(new S_Convertir().ToMoneda(decimal.Round(decimal.Parse(datos.Rows[i]["Precio Unitario"].ToString()),2).ToString()), fuenteChica, brushBlack, PosicionPrecioUnitario, PosicionY);
                e.Graphics.DrawString(new S_Convertir().ToMoneda(datos.Rows[i]["Total Unitario"].ToString()), fuenteChica, brushBlack, PosicionTotalUnitario, PosicionY);
                i++;
                cont++;
                // Each item steps the 9-point line height plus 1.5, about 15.08 units, so 30 items
                // take about 452 units.
                PosicionY += altoSansSerif * fuenteChica.Size + 1.5f;
            }

            cont = 0;
            PosicionY += altoLetra;
            // The observation from row 0 appears on every page, wrapped in a box 530 wide and
            // about 3.1 lines tall, one line below the last item.
            e.Graphics.DrawString(datos.Rows[0]["Observación"].ToString(), fuente, brushBlack, getRectangleF(PosicionDescripcion, PosicionY, 530, altoLetra * 3.1f));

            // The totals sit at a fixed height and do not follow the items: 940 in Factura and 900
            // otherwise, plus ajusteVertical. They show Neto, Iva and Total from row 0, so every
            // page repeats the whole note's amounts.
            if (formatoImpresion.Equals("Factura"))
                PosicionY = 940 + ajusteVertical;
            else
                PosicionY = 900 + ajusteVertical;

            if (conLeyenda)
            {
                e.Graphics.DrawString("TOTAL NETO: ", fuente, brushBlack, PosicionPrecioUnitario, PosicionY);
                e.Graphics.DrawString(new S_Convertir().ToMoneda(datos.Rows[0]["Neto"].ToString()), fuente, brushBlack, PosicionTotalUnitario, PosicionY);
            }
            else
                e.Graphics.DrawString(new S_Convertir().ToMoneda(datos.Rows[0]["Neto"].ToString()), fuente, brushBlack, PosicionTotalUnitario, PosicionY);
            
            // Total rows are 1.8 lines apart, about 27.2 units.
            PosicionY += altoLetra * 1.8f;

            if (conLeyenda)
            {
                e.Graphics.DrawString("I.V.A. 19%: ", fuente, brushBlack, PosicionPrecioUnitario, PosicionY);
                e.Graphics.DrawString(new S_Convertir().ToMoneda(datos.Rows[0]["Iva"].ToString()), fuente, brushBlack, PosicionTotalUnitario, PosicionY);
            }
            else
            {
                // Without labels, only "19%" is drawn, 40 units right of where the labelled layout
                // starts "I.V.A. 19%: ".
                e.Graphics.DrawString("19%", fuente, brushBlack, PosicionPrecioUnitario + 40, PosicionY);
                e.Graphics.DrawString(new S_Convertir().ToMoneda(datos.Rows[0]["Iva"].ToString()), fuente, brushBlack, PosicionTotalUnitario, PosicionY);
            }
            
            PosicionY += altoLetra * 1.8f;

            if (conLeyenda)
            {
                e.Graphics.DrawString("TOTAL: ", fuente, brushBlack, PosicionPrecioUnitario, PosicionY);
                e.Graphics.DrawString(new S_Convertir().ToMoneda(datos.Rows[0]["Total"].ToString()), fuente, brushBlack, PosicionTotalUnitario, PosicionY);
            }
            else
                e.Graphics.DrawString(new S_Convertir().ToMoneda(datos.Rows[0]["Total"].ToString()), fuente, brushBlack, PosicionTotalUnitario, PosicionY);

            // Another page is requested while pages printed are fewer than rows/30. For example,
            // 65 rows gives 3 pages, 60 gives 2, and 0 gives 1. A chosen range ends at its last page.
            if (nro_hoja < cantidad_registros / 30.0 && (printDoc.PrinterSettings.PrintRange != PrintRange.SomePages || nro_hoja < printDoc.PrinterSettings.ToPage))
            {
                e.HasMorePages = true;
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
