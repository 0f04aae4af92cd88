/*
 * Prints a one-page return dispatch form on pre-printed letter paper. The form carries the
 * customer name, RUT, address and commune from the first row of datos, then fixed legend and label
 * lines with no values after the labels. No item rows are drawn; the loop in printDoc_PrintPage
 * only moves the cursor as though 35 rows were present. Imprimir and Preliminar hand printDoc to a
 * dialog, and the printing system then calls printDoc_BeginPrint and then printDoc_PrintPage.
 */
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Uses the same page geometry as the dispatch guide printer: letter paper in hundredths of an
    /// inch, zero margins, a left edge at 22 minus HardMarginLeft, and customer rows at the same
    /// heights.
    /// </summary>
    public class P_GuiaDespachoDevolucion
    {
        private float PosicionY;
        private float ajusteVertical;
        private float altoLetra;
        private DataTable datos;
        /// <summary>
        /// Always 35, because both entry points set it. It decides how far the empty item loop
        /// moves the cursor, and 35/50 is 0.7, so there is one page.
        /// </summary>
        private int cantidad_registros;
        private int nro_hoja;
        private int i;
        private PrintDocument printDoc = new Util.S_DocumentoImpreso();
        private PaperSize papel = new PaperSize("Carta", 850, 1100);
        private PageSettings pgSettings = new PageSettings();
        private Font fuenteGrande = new Font("Microsoft Sans Serif", 14, FontStyle.Bold);
        private Font fuente = new Font("Microsoft Sans Serif", 10);
        private Font fuenteNegrita = new Font("Microsoft Sans Serif", 10, FontStyle.Bold);
        private Font fuenteChica = new Font("Microsoft Sans Serif", 9);
        private Font fuenteMuyChica = new Font("Microsoft Sans Serif", 7);
        private readonly float altoSansSerif = 1.509114f;

        public P_GuiaDespachoDevolucion()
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
        /// Each pass starts at page 1 and row 0. Nothing in this class reads FromPage or ToPage,
        /// here or in the end-of-page test.
        /// </summary>
        void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            nro_hoja = 1;
            i = 0;
        }

        public void Preliminar(DataTable datos, IWin32Window win)
        {
            this.datos = datos;
            // This is a fixed 35 and not a row count. PrintPage reads datos only at row 0, so the
            // number of rows plays no part.
            cantidad_registros = 35;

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
        /// The document name is fixed, so an empty datos fails only when PrintPage reads row 0. The
        /// catch below then reports that error, because Print runs the page handler before it
        /// returns.
        /// </summary>
        public void Imprimir(DataTable datos, float ajusteVertical)
        {
            this.datos = datos;
            cantidad_registros = 35;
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

                    printDoc.DocumentName = "Guía de Despacho Devolución";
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

            PosicionLeft = 22 - pb.HardMarginLeft;
            PosicionRight = PosicionLeft + 700;
            PosicionTop = 30 - pb.HardMarginTop;

            PosicionTop += pb.HardMarginTop;

            altoLetra = altoSansSerif * fuente.Size;

            PosicionY = PosicionTop + ajusteVertical;
            PosicionY += altoLetra * 12.5f;

            int PosicionCantidad = PosicionLeft + 20;

            Brush brushBlack = Brushes.Black;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;            
            
            // These two extra lines put the customer row at about 30 + 12.5 × 15.09 + 2 × 15.09,
            // roughly 248.8 units. That is the same height as the customer row of the dispatch
            // guide, and the guide's date row is left empty.
            PosicionY += altoLetra * 2;

            e.Graphics.DrawString(datos.Rows[0]["Razón Social Cliente"].ToString(), fuente, brushBlack, PosicionLeft + 105, PosicionY);
            e.Graphics.DrawString(datos.Rows[0]["Rut Cliente"].ToString(), fuente, brushBlack, PosicionLeft + 575, PosicionY);
            PosicionY += altoLetra * 2;

            e.Graphics.DrawString(datos.Rows[0]["Dirección Despacho"].ToString(), fuente, brushBlack, PosicionLeft + 105, PosicionY);
            e.Graphics.DrawString(datos.Rows[0]["Comuna Despacho"].ToString(), fuente, brushBlack, PosicionLeft + 600, PosicionY);
            // Five lines after the address, the item area starts at about 354.5 units.
            PosicionY += altoLetra * 5;
            int PosicionTamano = PosicionLeft + 40;
            int PosicionUnidadMedida = PosicionTamano + 60;
            int PosicionDescripcion = PosicionUnidadMedida + 100;
            int PosicionPrecioUnitario = PosicionDescripcion + 350;
            int PosicionPrecioTotal = PosicionPrecioUnitario + 100;
            int cont = 0;

            // Nothing is drawn in this loop. Each pass adds one 9-point line of 13.58 units, so 35
            // passes move the cursor about 475 units, and the legend lines start near 845 units.
            while (cont < 50 && i < cantidad_registros)
            {
                i++;
                cont++;
                PosicionY += altoSansSerif * fuenteChica.Size;
            }

            cont = 0;
            PosicionY += altoLetra;

            // Each of the six legend and label lines sits one 10-point line, 15.09 units, below
            // the previous one.
            e.Graphics.DrawString("Devolución de productos no recepcionados según guías N°: ", fuente, brushBlack, PosicionTamano, PosicionY);
            PosicionY += altoLetra;
            e.Graphics.DrawString("No Constituye venta, sólo traslado.", fuente, brushBlack, PosicionTamano, PosicionY);
            PosicionY += altoLetra;
            e.Graphics.DrawString("Chofer: ", fuente, brushBlack, PosicionTamano, PosicionY);
            PosicionY += altoLetra;
            e.Graphics.DrawString("RUT: ", fuente, brushBlack, PosicionTamano, PosicionY);
            PosicionY += altoLetra;
            e.Graphics.DrawString("Patente Vehículo: ", fuente, brushBlack, PosicionTamano, PosicionY);
            PosicionY += altoLetra;
            e.Graphics.DrawString("Patente Carro: ", fuente, brushBlack, PosicionTamano, PosicionY);
            PosicionY += altoLetra;
            // With cantidad_registros fixed at 35, the test 1 < 0.7 is false, so every pass stops
            // after one page.
            if (nro_hoja < cantidad_registros / 50.0)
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
