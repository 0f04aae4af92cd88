/*
 * Renders a quotation from a DataTable onto letter-size pages through a PrintDocument, either in a
 * preview window or on a printer picked in a dialog. Preliminar and Imprimir store the table and
 * its row count in fields. The framework then raises BeginPrint, which resets the page number and
 * row cursor, and raises PrintPage once per page. Each PrintPage call draws the fixed header, the
 * customer block and totals from row 0, and up to 30 detail rows starting at the shared cursor i,
 * then decides whether another page follows. Because the cursor and page number carry over between
 * PrintPage calls, pages must be drawn in order after BeginPrint.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
namespace Ventas
{
    public class P_Cotizacion
    {
        #region Declaración de Variables
        /// <summary>
        /// Vertical drawing position. It is reset at the start of each page and advanced line by
        /// line as the page is drawn.
        /// </summary>
        private float PosicionY;
        /// <summary>
        /// Recomputed on each page as 1.533203 × 10 + 2 = 17.33203 units, the step between lines in
        /// the 10-point font.
        /// </summary>
        private float altoLetra;
        private System.Drawing.Printing.PrintDocument printDoc = new System.Drawing.Printing.PrintDocument(); //Documento de Impresión
        /// <summary>
        /// PaperSize is given in hundredths of an inch, so 850 × 1100 is 8.5 × 11 inches.
        /// </summary>
        private System.Drawing.Printing.PaperSize papel = new System.Drawing.Printing.PaperSize("Carta", 850, 1100); //Papel de impresión (Carta)
        private System.Drawing.Printing.PageSettings pgSettings = new System.Drawing.Printing.PageSettings(); //Configuración de Página
        private System.Drawing.Font fuenteGrande = new System.Drawing.Font("Arial", 14, FontStyle.Bold), //Declaración de estilos de texto
                                    fuente = new System.Drawing.Font("Arial", 10),
                                    fuenteNegrita = new System.Drawing.Font("Arial", 10, FontStyle.Bold),
                                    fuenteMediana = new System.Drawing.Font("Arial", 12),
                                    fuenteChica = new System.Drawing.Font("Arial", 9);
        private readonly float altoArial = 1.533203f; //Constante que indica alto de la letra Arial
        private DataTable datos; //Recibe los datos a imprimir
        private int cantidad_registros; //Cantidad de registros a imprimir
        private int nro_hoja; //Número de hoja
        /// <summary>
        /// Row cursor into datos shared by all PrintPage calls, so each page continues from the row
        /// where the previous page stopped.
        /// </summary>
        private int i; //Variable para el buble que imprime los datos
        #endregion

        #region Constructor
        /// <summary>
        /// Handlers are wired once per instance. The zero-margin letter settings built here only
        /// reach the document when Preliminar or Imprimir assigns DefaultPageSettings.
        /// </summary>
        public P_Cotizacion()
        {
            printDoc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(printDoc_PrintPage); //Se crea el manejador de eventos de para diseñar e imprimir.
            printDoc.BeginPrint += new System.Drawing.Printing.PrintEventHandler(printDoc_BeginPrint);   //Este evento se ejecuta al inicio.

            pgSettings.PaperSize = papel; //Selección de papel carta
            // With zero margins, MarginBounds covers the whole sheet, and PrintPage places content
            // with its own fixed offsets instead.
            pgSettings.Margins.Top = 0;       //Indica todos los margenes en 0.
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = 0;
            pgSettings.Margins.Bottom = 0;
        }
        #endregion

        #region Eventos
        /// <summary>
        /// Both the preview and a real print job raise BeginPrint. Resetting here makes every
        /// rendering start again at page one and row zero, or at the first page of the range
        /// chosen in the print dialog.
        /// </summary>
        private void printDoc_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            nro_hoja = 1; //Al comenzar a imprimir se establecen estos atributos a sus valores iniciales.
            i = 0;
            if (printDoc.PrinterSettings.PrintRange == System.Drawing.Printing.PrintRange.SomePages)
            {
                nro_hoja = printDoc.PrinterSettings.FromPage;
                // Pages hold 30 rows, matching the loop limit in PrintPage. For example, FromPage
                // 3 gives i = 60, so the first page drawn shows rows 60 to 89 and is numbered 3.
                i = (nro_hoja - 1) * 30;
            }
        }
        #endregion

        #region Métodos Públicos
        /// <summary>
        /// A null table throws at the row count, which runs before the try block, so the error
        /// message does not cover that case.
        /// </summary>
        public void Preliminar(DataTable datos, IWin32Window win)
        {
            this.datos = datos;
            cantidad_registros = datos.Rows.Count;
            try
            {
                // Set before the dialog is shown so the preview uses letter paper and zero
                // margins.
                printDoc.DefaultPageSettings = pgSettings;
                PrintPreviewDialog p = new PrintPreviewDialog(); //Se muestra le preliminar
                p.ClientSize = new System.Drawing.Size(800, 600);
                p.ShowIcon = false;
                p.MainMenuStrip = null;
                p.Document = printDoc;
                // Show is non-modal and returns at once. The preview then produces its pages
                // through the same BeginPrint and PrintPage handlers, reading the fields set
                // above.
                p.Show(win);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar", "Error de impresión", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }//fin de catch
        }

        /// <summary>
        /// Row 0 is read for the document name inside the try, so an empty table ends in the error
        /// message instead of printing.
        /// </summary>
        public void Imprimir(DataTable datos)
        {
            this.datos = datos;
            cantidad_registros = datos.Rows.Count;
            try
            {
                PrintDialog pDlg = new PrintDialog(); //Se muestra la ventana que indica la impresora
                pDlg.UseEXDialog = true;
                pDlg.AllowPrintToFile = false;
                pDlg.AllowCurrentPage = false;
                pDlg.AllowSelection = false;
                // Only the whole document or a page range can be chosen. A range sets the
                // PrintRange, FromPage and ToPage values that BeginPrint and PrintPage read.
                pDlg.AllowSomePages = true;
                DialogResult dResult = pDlg.ShowDialog();
                if (dResult == DialogResult.OK)
                {
                    // Copies the chosen printer into the page settings so the default settings
                    // keep letter paper and zero margins on that printer.
                    pgSettings.PrinterSettings.PrinterName = pDlg.PrinterSettings.PrinterName;
                    printDoc.DefaultPageSettings = pgSettings;
                    printDoc.PrinterSettings = pDlg.PrinterSettings;
                    printDoc.DocumentName = "Cotización N° " + datos.Rows[0]["Código Cotización"].ToString();
                    // Print raises BeginPrint, then PrintPage until a page sets HasMorePages to
                    // false.
                    printDoc.Print();
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Ocurrió un problema al intentar imprimir", "Error de impresión", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }//fin del catch
        }
        #endregion

        #region Métodos Privados
        /// <summary>
        /// Draws one page. It reads and advances the shared fields i and nro_hoja, which is why
        /// pages depend on the order in which they are drawn.
        /// </summary>
        private void printDoc_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            #region Declaración de Variables e instancias
            Util.S_PrinterBounds bounds = new Util.S_PrinterBounds(e);  //Se lee la información del presupuesto.
            int Margen1 = bounds.HardMarginLeft,
                Margen2 = bounds.HardMarginTop,
                limiteDerecha = Margen1 + 700, //Limite del área de impresión horizontal
                limiteAbajo = e.MarginBounds.Bottom; //Límite del área de impresión verticall
            // Left edge is 62 minus the printer's hard left margin. With a hard margin of 25,
            // Margen1 is 37, so every x offset below starts at 37.
            Margen1 = 62 - bounds.HardMarginLeft; //Corrección horizontal de impresión
            limiteDerecha = Margen1 + 700; //Nuevo límite derecho
            Margen2 = 30 - bounds.HardMarginTop; //Corrección vertical de impresión
            // Adding the hard margin back cancels the subtraction, so Margen2 is always 30
            // whatever the printer reports. For example, 30 − 18 + 18 = 30.
            Margen2 += bounds.HardMarginTop;
            altoLetra = (altoArial * fuente.Size) + 2; //Alto de la lentra que será de tamaño 10
            // The header starts at 30 + 17.33 = 47.33, and one more line step before the box puts
            // the box top near 64.66.
            PosicionY = Margen2; //La posición donde se imprimen los datos
            PosicionY += altoLetra; //Sale a imprimir a otra línea
            int limiteIzquierda = Margen1 + 20; //Límite de identación para que defina subcomponentes
            Brush cuadro = System.Drawing.Brushes.Black; //Escritura de los datos
            StringFormat stringFormat = new System.Drawing.StringFormat(); //Operador para designación
            stringFormat.Alignment = System.Drawing.StringAlignment.Center; //Alineamiento al centro
            e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality; //Parámetros de calidad
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            #endregion

            #region Impresión
            PosicionY += altoLetra;
            // Box on the right from Margen1 + 450 to limiteDerecha, which is 250 wide. The height
            // casts altoLetra to 17 before multiplying, so it is 17 × 8 = 136.
            Rectangle rectRut = new Rectangle(Margen1 + 450, (int)PosicionY, limiteDerecha - Margen1 - 450, ((int)altoLetra) * 8);

            //Impresión del Recuadro del Rut y Tipo de Documento
            e.Graphics.DrawRectangle(Pens.Black, rectRut);
            PosicionY += altoLetra;
            // With centred alignment the x value is the text's middle, here the box's horizontal
            // centre.
            e.Graphics.DrawString("R.U.T.: 11.111.111-1", fuenteGrande, System.Drawing.Brushes.Black, rectRut.Left + ((rectRut.Right - rectRut.Left) / 2), PosicionY, stringFormat);

            PosicionY += altoLetra;
            PosicionY += altoLetra;
            e.Graphics.DrawString("Cotización", fuenteGrande, System.Drawing.Brushes.Black, rectRut.Left + ((rectRut.Right - rectRut.Left) / 2), PosicionY, stringFormat);

            //Nombre de la empresa, Número de FACTURA Y Dirección
            PosicionY += altoLetra;
            // Centres text between the left edge, since limiteIzquierda − 20 equals Margen1, and
            // the RUT box. With Margen1 37, the box starts at 487 and the centre is 37 + 225 =
            // 262.
            e.Graphics.DrawString("EMPRESA MODELO S.A.", fuenteGrande, System.Drawing.Brushes.Black, limiteIzquierda - 20 + ((rectRut.Left - (limiteIzquierda - 20)) / 2), PosicionY, stringFormat);

            PosicionY += altoLetra;
            e.Graphics.DrawString("Número: " + datos.Rows[0]["Código Cotización"].ToString(), fuenteGrande, System.Drawing.Brushes.Black, rectRut.Left + ((rectRut.Right - rectRut.Left) / 2), PosicionY, stringFormat);

            // Drawn before PosicionY advances, so it shares a line with the quotation number shown
            // in the box.
            e.Graphics.DrawString("SOCIEDAD MODELO S.A.", fuenteMediana, System.Drawing.Brushes.Black, limiteIzquierda - 20 + ((rectRut.Left - (limiteIzquierda - 20)) / 2), PosicionY, stringFormat);
            PosicionY += altoLetra;

            e.Graphics.DrawString("GIRO: FABRICACION DE COMIDAS PREPARADAS Y/O SEMI ELABORADAS", fuenteChica, System.Drawing.Brushes.Black, limiteIzquierda - 20 + ((rectRut.Left - (limiteIzquierda - 20)) / 2), PosicionY, stringFormat);
            PosicionY += altoLetra;
            PosicionY += altoLetra;

            e.Graphics.DrawString("Casa Matriz: Camino Principal Km. 100 Fono (00) 555010 - CIUDAD EJEMPLO", fuenteChica, System.Drawing.Brushes.Black, limiteIzquierda - 20 + ((rectRut.Left - (limiteIzquierda - 20)) / 2), PosicionY, stringFormat);
            PosicionY += altoLetra;
            e.Graphics.DrawString("Sucursal: Avda. Central N° 100 Fono (00) 555020 - Fax (00) 555030 - PUEBLO EJEMPLO", fuenteChica, System.Drawing.Brushes.Black, limiteIzquierda - 20 + ((rectRut.Left - (limiteIzquierda - 20)) / 2), PosicionY, stringFormat);
            PosicionY += altoLetra;
            PosicionY += altoLetra;

            //Datos del Proveedor
            Rectangle rectLugarFecha = new Rectangle(Margen1, (int)PosicionY, limiteDerecha - Margen1, (int)(altoLetra * 4.2f)); //Cuadro del lugar y rut
            e.Graphics.DrawRectangle(Pens.Black, rectLugarFecha);
            // An empty Fecha prints today's date. Otherwise the text goes through DateTime.Parse
            // with the current culture, and text it cannot read throws FormatException.
            if (datos.Rows[0]["Fecha"].ToString().Equals(""))
                e.Graphics.DrawString("LOS ANGELES, " + DateTime.Now.ToLongDateString(), fuente, cuadro, Margen1 + 5, PosicionY);
            else
                e.Graphics.DrawString("LOS ANGELES, " + DateTime.Parse(datos.Rows[0]["Fecha"].ToString()).ToLongDateString(), fuente, cuadro, Margen1 + 5, PosicionY);
            e.Graphics.DrawString("Rut: " + datos.Rows[0]["Rut"].ToString(), fuente, cuadro, Margen1 + 450, PosicionY);
            PosicionY += altoLetra;
            e.Graphics.DrawString("Señor(es): " + datos.Rows[0]["Cliente"].ToString(), fuente, cuadro, Margen1 + 5, PosicionY);
            e.Graphics.DrawString("Comuna: " + datos.Rows[0]["Comuna"].ToString(), fuente, cuadro, Margen1 + 450, PosicionY);
            PosicionY += altoLetra;
            e.Graphics.DrawString("Dirección: " + datos.Rows[0]["Dirección"].ToString(), fuente, cuadro, Margen1 + 5, PosicionY);
            e.Graphics.DrawString("Fono: " + datos.Rows[0]["Teléfono1"].ToString(), fuente, cuadro, Margen1 + 450, PosicionY);
            PosicionY += altoLetra;
            e.Graphics.DrawString("Giro: " + datos.Rows[0]["Giro"].ToString(), fuente, cuadro, Margen1 + 5, PosicionY);
            PosicionY += altoLetra * 2;
            //FIN Datos del Proveedor

            //Detalle de Trabajos
            int Columna1Inicio = Margen1, //CANTIDAD
            Columna2Inicio = Margen1 + 80, //DETALLE
            Columna3Inicio = Margen1 + 500, //P.UNITARIO
            Columna4Inicio = Margen1 + 600; //TOTAL

            // The cast applies before the multiply, so the box is 17 × 30 = 510 units tall on
            // every page, whatever the number of rows.
            Rectangle rectTrabajos = new Rectangle(Margen1, (int)PosicionY, limiteDerecha - Margen1, (int)altoLetra * 30); //Cuadro de detalle de trabajos
            e.Graphics.DrawRectangle(Pens.Black, rectTrabajos);
            // Resets the position to the box top so the column titles sit inside the box.
            PosicionY = rectTrabajos.Top;

            // Each title is centred midway between its column's start and the next column's start.
            e.Graphics.DrawString("CANTIDAD", fuente, cuadro, Columna1Inicio + ((Columna2Inicio - Columna1Inicio) / 2), PosicionY, stringFormat);
            e.Graphics.DrawString("DETALLE", fuente, cuadro, Columna2Inicio + ((Columna3Inicio - Columna2Inicio) / 2), PosicionY, stringFormat);
            e.Graphics.DrawString("P. UNITARIO", fuenteChica, cuadro, Columna3Inicio + ((Columna4Inicio - Columna3Inicio) / 2), PosicionY, stringFormat);
            e.Graphics.DrawString("TOTAL", fuente, cuadro, Columna4Inicio + ((rectTrabajos.Right - Columna4Inicio) / 2), PosicionY, stringFormat);
            PosicionY += altoLetra;
            e.Graphics.DrawLine(System.Drawing.Pens.Black, rectTrabajos.Left, PosicionY, rectTrabajos.Right, PosicionY);
            // The first vertical line falls on the box's left edge. All four lines run the full
            // box height, separating the columns.
            e.Graphics.DrawLine(System.Drawing.Pens.Black, Columna1Inicio, rectTrabajos.Top, Columna1Inicio, rectTrabajos.Bottom);
            e.Graphics.DrawLine(System.Drawing.Pens.Black, Columna2Inicio, rectTrabajos.Top, Columna2Inicio, rectTrabajos.Bottom);
            e.Graphics.DrawLine(System.Drawing.Pens.Black, Columna3Inicio, rectTrabajos.Top, Columna3Inicio, rectTrabajos.Bottom);
            e.Graphics.DrawLine(System.Drawing.Pens.Black, Columna4Inicio, rectTrabajos.Top, Columna4Inicio, rectTrabajos.Bottom);
            // j counts rows on this page only, while i keeps counting across pages. The loop stops
            // at 30 rows or at the table's end.
            int j = 0;
            //ciclo para imprimir las filas que se necesiten
            while (j < 30 && i < cantidad_registros)
            {
                // The first row sits one line below the header rule. Rows advance by 1.533203 × 9
                // + 1.5 ≈ 15.3, so 30 rows take about 459 of the 493 units left in the box.
                e.Graphics.DrawString(datos.Rows[i]["Cantidad"].ToString(), fuenteChica, cuadro, Columna1Inicio + ((Columna2Inicio - Columna1Inicio) / 2), PosicionY, stringFormat);
                e.Graphics.DrawString(datos.Rows[i]["Descripción"].ToString(), fuenteChica, cuadro, Columna2Inicio, PosicionY);
                // Values are passed to ToMoneda as strings, with a new converter created for each
                // call.
                e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[i]["Precio Unitario"].ToString()), fuenteChica, cuadro, Columna3Inicio + ((Columna4Inicio - Columna3Inicio) / 2), PosicionY, stringFormat);
                e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[i]["Total Unitario"].ToString()), fuenteChica, cuadro, Columna4Inicio + ((rectTrabajos.Right - Columna4Inicio) / 2), PosicionY, stringFormat);
                i++;
                j++;
                PosicionY += (altoArial * fuenteChica.Size) + 1.5f;
            }//fin de while -> j

            //Fin Detalle de Trabajos

            //Parte Final de la página
            j = 0;
            // Totals sit at a fixed y of 900 on every page, and every page repeats them from row
            // 0.
            PosicionY = 900;

            // Spans the price and total columns, 700 − 500 = 200 wide and 17 × 7 = 119 tall.
            Rectangle rectTotales = new Rectangle(Columna3Inicio, (int)PosicionY, limiteDerecha - Columna3Inicio, (int)altoLetra * 7);
            e.Graphics.DrawRectangle(Pens.Black, rectTotales);
            // This rectangle is never outlined. It only bounds the observation text so DrawString
            // wraps it within 480 × 136 units.
            Rectangle rectObs = new Rectangle(Margen1, (int)PosicionY, Columna3Inicio - Margen1 - 20, (int)altoLetra * 8);

            PosicionY += altoLetra;
            e.Graphics.DrawString("TOTAL NETO", fuente, cuadro, Columna3Inicio, PosicionY);
            e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[0]["Neto"].ToString()), fuente, cuadro, Columna4Inicio + ((rectTrabajos.Right - Columna4Inicio) / 2), PosicionY, stringFormat);
            e.Graphics.DrawString(datos.Rows[0]["Observación"].ToString(), fuente, cuadro, rectObs);
            PosicionY += altoLetra * 2;
            e.Graphics.DrawString("I.V.A.", fuente, cuadro, Columna3Inicio, PosicionY);
            e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[0]["Iva"].ToString()), fuente, cuadro, Columna4Inicio + ((rectTrabajos.Right - Columna4Inicio) / 2), PosicionY, stringFormat);
            PosicionY += altoLetra * 2;
            e.Graphics.DrawString("TOTAL", fuente, cuadro, Columna3Inicio, PosicionY);
            e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[0]["Total"].ToString()), fuente, cuadro, Columna4Inicio + ((rectTrabajos.Right - Columna4Inicio) / 2), PosicionY, stringFormat);
            //Fin Parte Final		
            #endregion

            #region Validaciones de Páginas
            if (nro_hoja < (cantidad_registros / 30f) && (printDoc.PrinterSettings.PrintRange != System.Drawing.Printing.PrintRange.SomePages || nro_hoja < printDoc.PrinterSettings.ToPage))
            {
                // Pages continue while nro_hoja is below rows / 30 as a float, and for a page
                // range also below ToPage. For example, 61 rows give 2.03, so pages 1 and 2
                // continue and page 3 is the last. With 60 rows, page 2 is the last.
                e.HasMorePages = true;
                nro_hoja++;
            }
            else
                e.HasMorePages = false;
            #endregion
        }

        private RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
        {
            RectangleF r = new RectangleF(PosicionH, PosicionV, Ancho, Alto);
            return r;
        }
        #endregion
    }
}
