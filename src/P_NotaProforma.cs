/*
 * Prints or previews a proforma note on letter-size paper from two DataTables: datos, whose first
 * row holds the header, client and totals fields and whose rows each hold one item line, and
 * detalleReferencias, whose rows make up the referenced-documents line. Preliminar and Imprimir
 * store the tables and row count in fields and hand the shared PrintDocument to a preview or a
 * print dialog, which raises BeginPrint once and then PrintPage once per page. BeginPrint sets the
 * page number and the row cursor. PrintPage redraws the header, client box and totals on every
 * page, prints up to 30 item rows from the cursor and advances it, and decides whether another
 * page follows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Data;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Util;

namespace Ventas
{
    public class P_NotaProforma
    {
        /// <summary>
        /// Vertical drawing cursor, set back to the top at the start of each PrintPage and moved
        /// down after each line or box.
        /// </summary>
        private float PosicionY;
        /// <summary>
        /// Line height for fuente, recomputed in each PrintPage as altoArial times the font size
        /// plus 2; for the 10-point font that is about 17.33.
        /// </summary>
        private float altoLetra;//texto fuente arial
        /// <summary>
        /// Multiplier from font size to line height; item rows use it with fuenteChica plus 1.5,
        /// giving about 15.30 per row.
        /// </summary>
        private readonly float altoArial = 1.533203f;
        private System.Drawing.Printing.PrintDocument printDoc = new Util.S_DocumentoImpreso();
        /// <summary>
        /// PaperSize dimensions are in hundredths of an inch, so 850 by 1100 is 8.5 by 11 inches;
        /// fixed positions in PrintPage, such as the totals box at y 930, assume this height.
        /// </summary>
        private System.Drawing.Printing.PaperSize papel = new System.Drawing.Printing.PaperSize("Carta", 850, 1100);
        private DataTable datos,detalleReferencias;
        /// <summary>
        /// Zero margins, applied as DefaultPageSettings before each preview or print.
        /// </summary>
        private System.Drawing.Printing.PageSettings pgSettings = new System.Drawing.Printing.PageSettings();
        private Font fuenteGrande = new Font("Arial", 14, FontStyle.Bold);
        private Font fuente = new Font("Arial", 10);
        private Font fuenteNegrita = new Font("Arial", 10, FontStyle.Bold);
        private Font fuenteMediana = new Font("Arial", 12);
        private Font fuenteChica = new Font("Arial", 9);
        /// <summary>
        /// cantidad_registros is the row count of datos, nro_hoja the page being drawn, and i the
        /// index of the next row of datos to print; i carries over from one PrintPage call to the
        /// next.
        /// </summary>
        private int cantidad_registros = 0, nro_hoja = 0, i = 0;

        public P_NotaProforma()
        {
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);
            pgSettings.PaperSize = papel;
            pgSettings.Margins.Top = 0;
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = 0;
            pgSettings.Margins.Bottom = 0;
        }

        private void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            // Without this reset, a second print or a preview refresh would continue after the
            // last row already printed. A range chosen in the print dialog starts at its first page.
            nro_hoja = 1;
            i = 0;
            if (printDoc.PrinterSettings.PrintRange == PrintRange.SomePages)
            {
                nro_hoja = printDoc.PrinterSettings.FromPage;
                // Each page holds 30 rows, so a range starting at page 3 skips rows 0 to 59 and
                // begins at index 60.
                i = (nro_hoja - 1) * 30;
            }
        }

        /// <summary>
        /// Opens a non-modal preview owned by win, so this returns while the preview is still open
        /// and the stored tables are read later as it renders through BeginPrint and PrintPage.
        /// Exceptions raised while setting up or showing the dialog end in an error message.
        /// </summary>
        public void Preliminar(DataTable datos,DataTable detalleReferencias, IWin32Window win)
        {
            this.datos = datos;
            this.detalleReferencias = detalleReferencias;
            cantidad_registros = datos.Rows.Count;    
            try
            {
                printDoc.DefaultPageSettings = pgSettings;
                PrintPreviewDialog printPreviewDialog1 = new PrintPreviewDialog();
                printPreviewDialog1.ClientSize = new System.Drawing.Size(800, 600);
                printPreviewDialog1.ShowIcon = false;
                printPreviewDialog1.MainMenuStrip = null;
                printPreviewDialog1.Document = printDoc;
                printPreviewDialog1.Show(win);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar", "Error de impresión",
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Lets the user pick a printer and optionally a page range; cancelling prints nothing. Any
        /// exception that reaches this block, including one from reading Rows[0] of a datos with no
        /// rows, ends in an error message.
        /// </summary>
        public void Imprimir(DataTable datos, DataTable detalleReferencias)
        {
            this.datos = datos;
            this.detalleReferencias = detalleReferencias;
            cantidad_registros = datos.Rows.Count;    
            try
            {
                PrintDialog dlg = new PrintDialog();
                dlg.UseEXDialog = true;
                dlg.AllowPrintToFile = false;
                dlg.AllowCurrentPage = false;
                dlg.AllowSelection = false;
                dlg.AllowSomePages = true;
                DialogResult result = dlg.ShowDialog();

                if (result == DialogResult.OK)
                {
                    // The printer name goes into pgSettings before it becomes DefaultPageSettings,
                    // so the zero margins and letter paper apply to the chosen printer; the
                    // dialog's settings, page range included, are then read by BeginPrint and
                    // PrintPage.
                    pgSettings.PrinterSettings.PrinterName = dlg.PrinterSettings.PrinterName;
                    printDoc.DefaultPageSettings = pgSettings;
                    printDoc.PrinterSettings = dlg.PrinterSettings;
                    printDoc.DocumentName = "Nota Proforma N° " + datos.Rows[0]["Código Nota"].ToString();
                    printDoc.Print();
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Ocurrió un problema al intentar imprimir", "Error de impresión",
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
         }

         private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
         {
             S_PrinterBounds s_PrinterBounds = new S_PrinterBounds(e);

             int PosicionH = s_PrinterBounds.HardMarginLeft;
             int PosicionV = s_PrinterBounds.HardMarginTop;

             int MaxH = PosicionH + 700;
             int MaxV = e.MarginBounds.Bottom;

             // Subtracting the left hard margin offsets a graphics origin placed at the printable
             // area, aiming the content's left edge at 62 units from the paper edge; MaxH then
             // gives a fixed content width of 700.
             PosicionH = 62 - s_PrinterBounds.HardMarginLeft;
             MaxH = PosicionH + 700;

             // The hard margin subtracted here is added back on the next step, so the top start is
             // 30 whatever the margin; the first element then sits one line lower.
             PosicionV = 30 - s_PrinterBounds.HardMarginTop;

             PosicionV += s_PrinterBounds.HardMarginTop;

             altoLetra = altoArial * fuente.Size + 2f;

             PosicionY = PosicionV;
             PosicionY += altoLetra;

             //imagen
             int MediaPagina = PosicionH + 20;
             Brush Negro = Brushes.Black;
             StringFormat formato = new StringFormat();
             formato.Alignment = StringAlignment.Center;

             //IMPRIMIR LOGO AJUSTADO
             // para aumentar la resolución de la imagen Setear su interpolation mode a High or HighQualityBicubic. 
             // para calidad en píxeles 
             // Para suavizarlo 
             e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
             e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
             e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

             Image imagenOriginal = new BD_Empresa().getRecursoLogo(datos.Rows[0]["Rut Empresa"].ToString());
             // The logo is scaled to 140 units high, width in proportion, and centred on PosicionH
             // + 225, the middle of the 450-wide area left of the document box; a 280 by 100 image
             // gets scale 1.4, becomes 392 wide and starts 196 left of that centre.
             float escala = 140f / imagenOriginal.Height;
             e.Graphics.DrawImage(imagenOriginal, (PosicionH + 225) - (imagenOriginal.Width * escala) / 2, (int)PosicionY, imagenOriginal.Width * escala, imagenOriginal.Height * escala);
             PosicionY += altoLetra;

             //RECUADRO TIPO DOCUMENTO
             Rectangle rectEnc = new Rectangle(PosicionH + 450, (int)PosicionY, MaxH - PosicionH - 450, (int)altoLetra * 8);
             e.Graphics.DrawRectangle(Pens.Black, rectEnc);

             //RUT, TIPO Y N° DOC
             PosicionY += altoLetra;
             // With a centred StringFormat, the point overload centres the text on the given x,
             // here the middle of the box.
             e.Graphics.DrawString("R.U.T.: " + (new S_Convertir().ToMoneda(datos.Rows[0]["Rut Empresa"].ToString())), fuenteGrande, Brushes.Black, rectEnc.Left + (rectEnc.Right - rectEnc.Left) / 2, PosicionY, formato);
             PosicionY += altoLetra;
             PosicionY += altoLetra;
             string documento = new BD_Util().getNombreDocumentoImpresoSII(int.Parse(datos.Rows[0]["Tipo Documento"].ToString()));
             // A four-line layout rectangle lets a long document name wrap inside the box width;
             // int.Parse throws if Tipo Documento is not an integer.
             e.Graphics.DrawString(documento.ToUpper() + " PROFORMA", fuenteGrande, Brushes.Black, getRectangleF(rectEnc.Left, PosicionY, rectEnc.Width, altoLetra * 4), formato);
             PosicionY += altoLetra * 2;
             PosicionY += altoLetra;
             e.Graphics.DrawString("Cód.: " + datos.Rows[0]["Código Nota"].ToString(), fuenteGrande, Brushes.Black, rectEnc.Left + (rectEnc.Right - rectEnc.Left) / 2, PosicionY, formato);

             //DATOS VENDEDOR
             PosicionY += altoLetra;
             PosicionY += altoLetra;
             // Seller lines are centred midway between the left edge and the document box.
             e.Graphics.DrawString(datos.Rows[0]["Razón Social Empresa"].ToString(), fuenteGrande, Brushes.Black, (float)PosicionH + ((float)rectEnc.Left - (float)PosicionH) / 2, PosicionY, formato);
             PosicionY += altoLetra;
             e.Graphics.DrawString("GIRO: " + datos.Rows[0]["Giro Empresa"].ToString(), fuenteChica, Brushes.Black, (float)PosicionH + ((float)rectEnc.Left - (float)PosicionH) / 2, PosicionY, formato);
             PosicionY += altoLetra;
             e.Graphics.DrawString("DIRECCIÓN: " + datos.Rows[0]["Dirección Empresa"].ToString(), fuenteChica, Brushes.Black, (float)PosicionH + ((float)rectEnc.Left - (float)PosicionH) / 2, PosicionY, formato);

             //RECUADRO 2 FECHA-CLIENTE 
             PosicionY += altoLetra;
             PosicionY += altoLetra;
             Rectangle rectFecha = new Rectangle(PosicionH, (int)PosicionY, MaxH - PosicionH, (int)altoLetra * 6);
             e.Graphics.DrawRectangle(Pens.Black, rectFecha);

             PosicionY += altoLetra;
             // An empty note date prints today's date; otherwise the stored text is parsed and
             // formatted with the current culture.
             if (datos.Rows[0]["Fecha Nota"].ToString().Equals(""))
                 e.Graphics.DrawString("Fecha: " + System.DateTime.Now.ToLongDateString(), fuente, Negro, (float)PosicionH + 5, (float)PosicionY);
             else
                 e.Graphics.DrawString("Fecha: " + System.DateTime.Parse(datos.Rows[0]["Fecha Nota"].ToString()).ToLongDateString(), fuente, Negro, (float)PosicionH + 5, (float)PosicionY);
             PosicionY += altoLetra;
             // The client name is laid out in a 445-wide, one-line rectangle, so text wrapped past
             // that line is cut off before the Rut column at PosicionH + 450.
             e.Graphics.DrawString("Señor(es): " + datos.Rows[0]["Razón Social Cliente"].ToString(), fuente, Negro, getRectangleF(PosicionH + 5, PosicionY, 445, altoLetra));
             e.Graphics.DrawString("Rut: " + datos.Rows[0]["Rut Cliente"].ToString(), fuente, Negro, (float)PosicionH + 450, (float)PosicionY);
             PosicionY += altoLetra;
             e.Graphics.DrawString("Dirección: " + datos.Rows[0]["Dirección Cliente"].ToString(), fuente, Negro, getRectangleF(PosicionH + 5, PosicionY, 445, altoLetra));
             e.Graphics.DrawString("Comuna: " + datos.Rows[0]["Comuna Cliente"].ToString(), fuente, Negro, (float)(PosicionH + 450), PosicionY);
             PosicionY += altoLetra;
             e.Graphics.DrawString("Giro: " + datos.Rows[0]["Giro Cliente"].ToString(), fuente, Negro, (float)(PosicionH + 5), PosicionY);
             e.Graphics.DrawString("Fono: " + datos.Rows[0]["Teléfono Cliente"].ToString(), fuente, Negro, (float)(PosicionH + 450), PosicionY);
             PosicionY += altoLetra;

             string referencias="";
             // Each reference is its number, a T and its type, followed by a comma and space: rows
             // 15/33 and 20/34 give 15T33, 20T34 once the trailing pair is removed; with no rows
             // the text stays empty and nothing is removed.
             foreach (DataRow fila in detalleReferencias.Rows)
             {
                 referencias += fila["Número Documento"].ToString() + "T" + fila["Tipo Documento"].ToString()+", ";
             }
             if (referencias.Length >= 2)
                 referencias = referencias.Remove(referencias.Length - 2, 2);
             e.Graphics.DrawString("Documento N°: "+referencias, fuente, Negro, (float)(PosicionH + 5), PosicionY);
             e.Graphics.DrawString("De: ", fuente, Negro, (float)(PosicionH + 450), PosicionY);


             PosicionY += altoLetra * 2;

             //RECUADRO DETALLE
             int Hpos1 = PosicionH;
             int Hpos2 = PosicionH + 80;
             int Hpos3 = PosicionH + 500;
             int Hpos4 = PosicionH + 600;

             // Here the cast comes after multiplying, so the height is 17.33 × 31 ≈ 537: a header
             // line plus room for 30 item rows of about 15.3 each.
             Rectangle rectDetalle = new Rectangle(PosicionH, (int)PosicionY, MaxH - PosicionH, (int)(altoLetra * 31));
             e.Graphics.DrawRectangle(Pens.Black, rectDetalle);
             // Aligns the cursor with the integer box top, dropping the fraction the cast removed.
             PosicionY = rectDetalle.Top;
             e.Graphics.DrawString("CANTIDAD", fuente, Negro, (float)Hpos1 + ((float)Hpos2 - (float)Hpos1) / 2, PosicionY, formato);
             e.Graphics.DrawString("DETALLE", fuente, Negro, (float)Hpos2 + ((float)Hpos3 - (float)Hpos2) / 2, PosicionY, formato);
             e.Graphics.DrawString("P. UNITARIO", fuenteChica, Negro, (float)Hpos3 + ((float)Hpos4 - (float)Hpos3) / 2, PosicionY, formato);
             e.Graphics.DrawString("TOTAL", fuente, Negro, (float)Hpos4 + ((float)rectDetalle.Right - (float)Hpos4) / 2, PosicionY, formato);
             PosicionY += altoLetra;
             e.Graphics.DrawLine(Pens.Black, (float)rectDetalle.Left, PosicionY, (float)rectDetalle.Right, PosicionY);

             e.Graphics.DrawLine(Pens.Black, (float)Hpos1, (float)rectDetalle.Top, (float)Hpos1, (float)rectDetalle.Bottom);
             e.Graphics.DrawLine(Pens.Black, (float)Hpos2, (float)rectDetalle.Top, (float)Hpos2, (float)rectDetalle.Bottom);
             e.Graphics.DrawLine(Pens.Black, (float)Hpos3, (float)rectDetalle.Top, (float)Hpos3, (float)rectDetalle.Bottom);
             e.Graphics.DrawLine(Pens.Black, (float)Hpos4, (float)rectDetalle.Top, (float)Hpos4, (float)rectDetalle.Bottom);

             // ii counts rows on this page while i continues across pages; this limit of 30
             // matches the 30 in BeginPrint and in the page test below, and changing one alone
             // would skip or repeat rows.
             int ii = 0;
             while (ii < 30 && i < cantidad_registros)
             {
                 e.Graphics.DrawString(this.datos.Rows[i]["Cantidad"].ToString(), fuenteChica, Negro, (float)Hpos1 + ((float)Hpos2 - (float)Hpos1) / 2, (float)PosicionY, formato);
                 e.Graphics.DrawString(this.datos.Rows[i]["Descripción"].ToString(), fuenteChica, Negro, (float)Hpos2, (float)PosicionY);
                 // The unit price text is parsed with the current culture and rounded to 2
                 // decimals before formatting; text that is not a number throws.
                 e.Graphics.DrawString(new S_Convertir().ToMoneda(Decimal.Round(Decimal.Parse(this.datos.Rows[i]["Precio Unitario"].ToString()), 2).ToString()), fuenteChica, Negro, (float)Hpos3 + ((float)Hpos4 - (float)Hpos3) / 2, (float)PosicionY, formato);
                 e.Graphics.DrawString(new S_Convertir().ToMoneda(this.datos.Rows[i]["Total Unitario"].ToString()), fuenteChica, Negro, (float)Hpos4 + ((float)rectDetalle.Right - (float)Hpos4) / 2, (float)PosicionY, formato);
                 i++;
                 ii++;
                 PosicionY += altoArial * fuenteChica.Size + 1.5f;
             }
             ii = 0;
             PosicionY += altoLetra;

             //observaciones
             if (!this.datos.Rows[0]["Observación"].ToString().Equals(""))
                 e.Graphics.DrawString("Observación: " + this.datos.Rows[0]["Observación"].ToString(), fuente, Negro, getRectangleF(Hpos2, PosicionY, 420, altoLetra * 4.1f));

             //RECUADRO FINAL
             PosicionY = 930;
             Rectangle rectTotales = new Rectangle(Hpos3, (int)PosicionY, MaxH - Hpos3, (int)altoLetra * 7);
             e.Graphics.DrawRectangle(Pens.Black, rectTotales);
             PosicionY += altoLetra;
             e.Graphics.DrawString("TOTAL NETO", fuente, Negro, (float)Hpos3, (float)PosicionY);
             e.Graphics.DrawString(new S_Convertir().ToMoneda(this.datos.Rows[0]["Neto"].ToString()), fuente, Negro, (float)Hpos4 + ((float)rectDetalle.Right - (float)Hpos4) / 2, PosicionY, formato);
             PosicionY += altoLetra * 2;
             e.Graphics.DrawString("I.V.A.", fuente, Negro, (float)Hpos3, (float)PosicionY);
             e.Graphics.DrawString(new S_Convertir().ToMoneda(this.datos.Rows[0]["Iva"].ToString()), fuente, Negro, (float)Hpos4 + ((float)rectDetalle.Right - (float)Hpos4) / 2, PosicionY, formato);
             PosicionY += altoLetra * 2;
             e.Graphics.DrawString("TOTAL", fuente, Negro, (float)Hpos3, (float)PosicionY);
             e.Graphics.DrawString(new S_Convertir().ToMoneda(this.datos.Rows[0]["Total"].ToString()), fuente, Negro, (float)Hpos4 + ((float)rectDetalle.Right - (float)Hpos4) / 2, PosicionY, formato);


             // Another page is requested while the pages printed are fewer than rows / 30. With 45
             // rows, page 1 gives 1 < 1.5, so there is another page, and page 2 gives 2 < 1.5, so
             // it stops. With exactly 30 rows, 1 < 1 gives a single page. A chosen range ends at
             // its last page.
             if (nro_hoja < (float)(cantidad_registros / 30f) && (printDoc.PrinterSettings.PrintRange != PrintRange.SomePages || nro_hoja < printDoc.PrinterSettings.ToPage))
             {
                 e.HasMorePages = true;
                 // nro_hoja now names the page the next PrintPage call draws, and i already points
                 // at that page's first row.
                 nro_hoja++;
             }
             else
                 e.HasMorePages = false;
         }
  
    
      /// <summary>
      /// Builds the layout rectangle for DrawString overloads that wrap and clip text inside a box.
      /// </summary>
      private RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
     {
         RectangleF r = new RectangleF(PosicionH, PosicionV, Ancho, Alto);
         return r;
     }

    }
}
