/*
 * Draws an electronic tax document as letter-size page images and sends them to a printer or a
 * print preview. The public entry points first call Preparar, which stores the document, company
 * and reference tables, builds the receptor label/value list and encodes the TED into a PDF417
 * matrix. Then PrintDocument raises BeginPrint and one PrintPage per sheet. Each PrintPage gets a
 * bitmap from DibujarHoja, which calls DibujarPagina. The fields nro_hoja (page number) and i
 * (next detail row) carry the layout from one page to the next, so pages must be drawn in order,
 * starting after Preparar or BeginPrint has reset both to 1 and 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Util;
using dte;
using ZXing;
using ZXing.Common;
using ZXing.PDF417;
using ZXing.PDF417.Internal;

namespace Ventas
{
    /// <summary>
    /// Representación impresa de un DTE (factura, guía o nota) en hoja carta, como la pide el SII:
    /// recuadro con RUT, tipo y folio, unidad del SII, emisor, receptor, detalle, referencias,
    /// totales y el timbre electrónico (TED) en PDF417. La misma imagen de cada hoja va a la
    /// impresora (PrintDocument, centésimas de pulgada) y al PDF (P_DocumentoElectronicoPDF).
    /// </summary>
    public class P_DocumentoElectronico
    {
        #region Declaración de Variables
        /// <summary>
        /// A single PrintDocument is reused for every print and preview, so its event handlers are
        /// attached once, in the constructor.
        /// </summary>
        private PrintDocument printDoc = new PrintDocument();
        /// <summary>
        /// 850x1100 hundredths of an inch is 8.5x11 inches, the same size DrawImage gives each page
        /// image in printDoc_PrintPage.
        /// </summary>
        private PaperSize papel = new PaperSize("Carta", 850, 1100);
        /// <summary>
        /// Receives the letter paper size and zero margins in the constructor, and is assigned to
        /// DefaultPageSettings before each print or preview.
        /// </summary>
        private PageSettings pgSettings = new PageSettings();
        private Font fuenteGrande = new Font("Microsoft Sans Serif", 12, FontStyle.Bold),
                     fuente = new Font("Microsoft Sans Serif", 9),
                     fuenteNegrita = new Font("Microsoft Sans Serif", 9, FontStyle.Bold),
                     fuenteChica = new Font("Microsoft Sans Serif", 8);
        /// <summary>
        /// Multiplied by a font size in points to get a text row height in hundredths of an inch.
        /// For example, 1.509114 * 9 + 2 ≈ 15.58 for the body font and 1.509114 * 8 + 3 ≈ 15.07 for
        /// detail rows.
        /// </summary>
        private readonly float altoSansSerif = 1.509114f;
        internal const int resolucion = 250; //Puntos por pulgada de la imagen de cada hoja
        private const float ancho = 770, //Ancho útil de la página
                            inicioPie = 730, //Sobre esta altura termina el detalle de la última hoja
                            finPagina = 1040; //Sobre esta altura termina el detalle de las demás hojas
        /// <summary>
        /// datos holds one row per detail line, and its first row also supplies every header,
        /// receptor and total field. empresa holds the issuer's address rows, and referencias may
        /// be null.
        /// </summary>
        private DataTable datos, empresa, referencias;
        /// <summary>
        /// Label/value pairs built once by Preparar and drawn in two columns on every page.
        /// </summary>
        private List<string[]> datosReceptor;
        /// <summary>
        /// The encoded PDF417 modules of the TED, or null when the document has no TED.
        /// </summary>
        private BitMatrix timbre;
        /// <summary>
        /// nro_hoja is the number of the page being drawn and i is the index of the next detail row
        /// in datos. DibujarPagina advances both, and BeginPrint and Preparar reset them.
        /// </summary>
        private int nro_hoja, i;
        #endregion

        /// <summary>
        /// Attaches the print events and fixes letter paper with zero margins. Any margin comes
        /// from the drawing origin (40, 30) and from the shift by the printer's hard margins in
        /// printDoc_PrintPage.
        /// </summary>
        public P_DocumentoElectronico()
        {
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);
            pgSettings.PaperSize = papel;
            pgSettings.Margins = new Margins(0, 0, 0, 0);
        }

        #region Métodos Públicos
        /// <summary>
        /// Tabla vacía con las columnas que llenan los getDatosImprime de GH_Factura, GH_Guia y
        /// GH_Nota: una fila por línea de detalle, con encabezado y totales repetidos.
        /// </summary>
        public DataTable getDTDocumento()
        {
            // Every column is typed object, so callers can store strings, numbers, dates or
            // DBNull. The drawing code reads them only through Texto, Fecha, Monto and Verdadero.
            DataTable dt = new DataTable("Documento");
            foreach (string c in new string[] { "Tipo Documento", "Tipo Guia", "Unidad SII", "Número Documento", "Fecha Documento",
                "Razón Social Emisor", "Giro Emisor", "Dirección Emisor", "Rut Emisor",
                "Total Neto", "Total Iva", "Total Otros Impuestos", "Total Otros Impuestos Recuperables", "Total", "Total Exento", "¿Exento?",
                "Observación", "Fecha Vencimiento", "Orden Compra", "Nota Pedido", "DTE", "TED", "Vigente",
                "Nombre Receptor", "Razón Social Receptor", "Giro Receptor", "Rut Receptor", "Dirección Receptor", "Comuna Receptor",
                "Teléfono Receptor", "Email Receptor",
                "Chofer", "Rut Chofer", "Patente", "Patente Acoplado", "Rut Transportista", "Fecha Salida", "Fecha Llegada",
                "Código Documento Referencia", "Número Documento Referencia", "Fecha Documento Referencia",
                "Cantidad", "Descripción", "Precio Neto", "Total Unitario", "Cantidad Referencia", "Unidad Referencia", "Precio Referencia",
                "Punto Consumo" })
                dt.Columns.Add(c, typeof(object));
            return dt;
        }

        /// <summary>
        /// Read by the references block of DibujarPagina. Tipo Documento there may be a numeric
        /// code, which is shown by its TipoDT description when defined.
        /// </summary>
        public DataTable getDTReferenciasAdicionales()
        {
            DataTable dt = new DataTable("Referencias");
            foreach (string c in new string[] { "Número Documento", "Tipo Documento", "Fecha Documento", "Razón Referencia" })
                dt.Columns.Add(c, typeof(object));
            return dt;
        }

        /// <summary>
        /// Imprime el documento; con mostrarDialogo se elige la impresora, sin él va a la impresora
        /// predeterminada. empresa es la tabla de BD_Empresa.getDirecciones de la empresa emisora y
        /// referencias puede ser null.
        /// </summary>
        public void Imprimir(DataTable documento, DataTable empresa, DataTable referencias, bool mostrarDialogo, IWin32Window owner)
        {
            // Every exception is turned into a message box. This includes one thrown by Preparar
            // when the document table has no rows.
            try
            {
                Preparar(documento, empresa, referencias);
                printDoc.DefaultPageSettings = pgSettings;
                if (mostrarDialogo)
                {
                    PrintDialog pDlg = new PrintDialog();
                    pDlg.UseEXDialog = true;
                    pDlg.AllowPrintToFile = false;
                    pDlg.AllowCurrentPage = false;
                    pDlg.AllowSelection = false;
                    pDlg.AllowSomePages = true;
                    // Cancelling the dialog returns before Print, so nothing is sent to the
                    // printer.
                    if (pDlg.ShowDialog(owner) != DialogResult.OK)
                        return;
                    // The chosen printer settings replace those of printDoc, which keeps the
                    // FromPage/ToPage range that printDoc_PrintPage checks when SomePages is
                    // selected.
                    pgSettings.PrinterSettings.PrinterName = pDlg.PrinterSettings.PrinterName;
                    printDoc.DefaultPageSettings = pgSettings;
                    printDoc.PrinterSettings = pDlg.PrinterSettings;
                }
                // Sets the name of the print job, built from the document type description and
                // folio.
                printDoc.DocumentName = NombreDocumento();
                printDoc.Print();
            }
            catch
            {
                MessageBox.Show("Ocurrió un problema al intentar imprimir", "Error de impresión", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void Preliminar(DataTable documento, DataTable empresa, DataTable referencias, IWin32Window owner)
        {
            try
            {
                Preparar(documento, empresa, referencias);
                printDoc.DefaultPageSettings = pgSettings;
                printDoc.DocumentName = NombreDocumento();
                PrintPreviewDialog p = new PrintPreviewDialog();
                p.ClientSize = new Size(800, 600);
                p.ShowIcon = false;
                p.MainMenuStrip = null;
                p.Document = printDoc;
                // Shown non-modal. Each time the preview renders, BeginPrint resets the page
                // counter and row cursor, so the preview always starts from the first page.
                p.Show(owner);
            }
            catch
            {
                MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar", "Error de impresión", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Eventos
        private void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            // Resetting here lets the same instance print or preview several times without
            // continuing from the row where the last run stopped.
            nro_hoja = 1;
            i = 0;
        }

        private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            // La hoja se dibuja en una imagen y la imagen va a la impresora: con libgdiplus (Mono)
            // el texto dibujado directo en la impresora queda desplazado y recortado.
            S_PrinterBounds bounds = new S_PrinterBounds(e);
            bool masPaginas = true;
            // Con un rango de hojas elegido en el diálogo, las hojas anteriores se dibujan sin
            // imprimirse (cuántas filas lleva cada hoja depende del dibujo) y se termina en la última.
            while (masPaginas && printDoc.PrinterSettings.PrintRange == PrintRange.SomePages && nro_hoja < printDoc.PrinterSettings.FromPage)
                DibujarHoja(out masPaginas).Dispose();
            // The bitmap is shifted up and left by the hard margins S_PrinterBounds reports, so
            // its 850x1100 area is laid out from the physical corner of the sheet and not from the
            // printable area.
            using (Bitmap hoja = DibujarHoja(out masPaginas))
                e.Graphics.DrawImage(hoja, new RectangleF(-bounds.HardMarginLeft, -bounds.HardMarginTop, 850, 1100));
            // DibujarPagina has already raised nro_hoja to the next page number when it returns.
            // For example, with pages 3 to 3 chosen, printing page 3 leaves nro_hoja at 4, and 4
            // <= 3 is false, so printing stops.
            e.HasMorePages = masPaginas && (printDoc.PrinterSettings.PrintRange != PrintRange.SomePages || nro_hoja <= printDoc.PrinterSettings.ToPage);
        }
        #endregion

        #region Dibujo
        /// <summary>
        /// Deja listos los datos y el timbre; la impresión parte de la primera hoja.
        /// </summary>
        internal void Preparar(DataTable documento, DataTable empresa, DataTable referencias)
        {
            datos = documento;
            this.empresa = empresa;
            this.referencias = referencias;
            nro_hoja = 1;
            i = 0;
            // The document table needs at least one row, since all header data comes from row 0.
            // Otherwise this throws, and Imprimir or Preliminar shows the error message.
            DataRow d = documento.Rows[0];
            datosReceptor = new List<string[]>();
            // The first six entries are added even when empty, so name, RUT, business, date,
            // address and district always keep their places. The later entries appear only when
            // they have a value.
            Agregar("Señor(es)", Texto(d["Razón Social Receptor"]), true);
            Agregar("R.U.T.", Texto(d["Rut Receptor"]).ConvertirAMoneda(), true);
            Agregar("Giro", Texto(d["Giro Receptor"]), true);
            Agregar("Fecha Emisión", Fecha(d["Fecha Documento"]), true);
            Agregar("Dirección", Texto(d["Dirección Receptor"]), true);
            Agregar("Comuna", Texto(d["Comuna Receptor"]), true);
            Agregar("Teléfono", Texto(d["Teléfono Receptor"]), false);
            Agregar("Email", Texto(d["Email Receptor"]), false);
            Agregar("Vencimiento", Fecha(d["Fecha Vencimiento"]), false);
            Agregar("Orden Compra", Texto(d["Orden Compra"]), false);
            Agregar("Nota Pedido", Texto(d["Nota Pedido"]), false);
            int tipoGuia;
            // The transfer type is shown only when it parses as an integer defined in TipoGuia.
            // Other values leave the line out.
            if (int.TryParse(Texto(d["Tipo Guia"]), out tipoGuia) && Enum.IsDefined(typeof(Tipos.TipoGuia), tipoGuia))
                Agregar("Traslado", Tipos.GetDescription((Tipos.TipoGuia)tipoGuia), false);
            // Joining the two parts and trimming gives an empty string when both are empty, so
            // Agregar drops the line.
            Agregar("Chofer", (Texto(d["Chofer"]) + " " + Texto(d["Rut Chofer"]).ConvertirAMoneda()).Trim(), false);
            Agregar("Patente", (Texto(d["Patente"]) + " " + Texto(d["Patente Acoplado"])).Trim(), false);
            Agregar("Transportista", Texto(d["Rut Transportista"]).ConvertirAMoneda(), false);
            Agregar("Fecha Salida", Fecha(d["Fecha Salida"]), false);
            Agregar("Fecha Llegada", Fecha(d["Fecha Llegada"]), false);
            Agregar("Punto Consumo", Texto(d["Punto Consumo"]), false);

            // Cleared first so that a document without a TED does not print the stamp of the one
            // prepared before it.
            timbre = null;
            string ted = Texto(d["TED"]);
            if (ted != string.Empty)
            {
                // PDF417 con nivel de corrección de errores 5, como exige el SII, en ISO-8859-1.
                Dictionary<EncodeHintType, object> opciones = new Dictionary<EncodeHintType, object>();
                opciones[EncodeHintType.ERROR_CORRECTION] = PDF417ErrorCorrectionLevel.L5;
                opciones[EncodeHintType.CHARACTER_SET] = "ISO-8859-1";
                opciones[EncodeHintType.DISABLE_ECI] = true;
                opciones[EncodeHintType.MARGIN] = 0;
                // Limits the symbol to 10 to 18 data columns and 3 to 90 rows, and asks for an
                // aspect ratio of 3, to keep a wide, short stamp.
                opciones[EncodeHintType.PDF417_DIMENSIONS] = new Dimensions(10, 18, 3, 90);
                opciones[EncodeHintType.PDF417_ASPECT_RATIO] = 3;
                timbre = new PDF417Writer().encode(ted, BarcodeFormat.PDF_417, 0, 0, opciones);
            }
        }

        /// <summary>
        /// La hoja siguiente como imagen carta de 250 ppp; así la ven la impresora y el PDF.
        /// </summary>
        internal Bitmap DibujarHoja(out bool masPaginas)
        {
            // Integer arithmetic gives 250 * 85 / 10 = 2125 by 250 * 11 = 2750 pixels, which is
            // 8.5x11 inches at 250 dpi.
            Bitmap hoja = new Bitmap(resolucion * 85 / 10, resolucion * 11);
            hoja.SetResolution(resolucion, resolucion);
            using (Graphics g = Graphics.FromImage(hoja))
            {
                g.Clear(Color.White);
                // Centésimas de pulgada, como en la impresora. Con libgdiplus las unidades Inch con
                // PageScale no se respetan; Display con escala sí.
                g.PageUnit = GraphicsUnit.Display;
                // A scale of 2.5 maps one hundredth of an inch to 2.5 pixels, so all layout values
                // in DibujarPagina are in hundredths, as on the printer.
                g.ScaleTransform(resolucion / 100f, resolucion / 100f);
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                // Origin (40, 30) places the content 0.4 inch from the left edge and 0.3 inch from
                // the top of the image.
                masPaginas = DibujarPagina(g, 40, 30);
            }
            // The caller owns the bitmap and must dispose of it, as printDoc_PrintPage does.
            return hoja;
        }

        /// <summary>
        /// With siempre true the pair is kept even with an empty value, and the label is drawn
        /// followed by ": ".
        /// </summary>
        private void Agregar(string etiqueta, string valor, bool siempre)
        {
            if (siempre || valor != string.Empty)
                datosReceptor.Add(new string[] { etiqueta, valor });
        }

        /// <summary>
        /// Dibuja la hoja siguiente con origen (x0, y0) en centésimas de pulgada. Encabezado y
        /// receptor van en todas las hojas; referencias, totales y timbre sólo en la última.
        /// Devuelve true mientras quedan hojas.
        /// </summary>
        private bool DibujarPagina(Graphics g, float x0, float y0)
        {
            DataRow d = datos.Rows[0];
            Brush negro = Brushes.Black;
            Brush rojo = Brushes.Red;
            // About 15.58 hundredths with the 9 pt font. It is the row pitch for the receptor box,
            // headings, totals and legend lines.
            float altoLetra = altoSansSerif * fuente.Size + 2;
            StringFormat centro = new StringFormat();
            centro.Alignment = StringAlignment.Center;
            StringFormat derecha = new StringFormat();
            derecha.Alignment = StringAlignment.Far;
            // No wrapping, with an ellipsis at the end, keeps each value to one line inside its
            // rectangle.
            StringFormat recorte = new StringFormat(StringFormatFlags.NoWrap);
            recorte.Trimming = StringTrimming.EllipsisCharacter;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            #region Recuadro del SII y emisor
            // With x0 = 40 the red box spans x 550 to 810 and y 30 to 150, right-aligned within
            // the 770-wide usable area.
            RectangleF recuadro = new RectangleF(x0 + ancho - 260, y0, 260, 120);
            g.DrawRectangle(new Pen(Color.Red, 3), recuadro.X, recuadro.Y, recuadro.Width, recuadro.Height);
            g.DrawString("R.U.T.: " + Texto(d["Rut Emisor"]).ConvertirAMoneda(), fuenteGrande, rojo, new RectangleF(recuadro.X, y0 + 12, recuadro.Width, 25), centro);
            g.DrawString(NombreTipo().ToUpper(), fuenteGrande, rojo, new RectangleF(recuadro.X + 5, y0 + 40, recuadro.Width - 10, 45), centro);
            g.DrawString("N° " + Texto(d["Número Documento"]), fuenteGrande, rojo, new RectangleF(recuadro.X, y0 + 88, recuadro.Width, 25), centro);
            g.DrawString("S.I.I. - " + Texto(d["Unidad SII"]).ToUpper(), fuenteNegrita, negro, new RectangleF(recuadro.X, recuadro.Bottom + 5, recuadro.Width, altoLetra), centro);

            // The logo is looked up again for every page and scaled to fit 100x100 with its
            // proportions kept. For example, 400x200 gives a factor of 0.25 and draws it at
            // 100x50.
            Image logo = new BD_Empresa().getRecursoLogo(Texto(d["Rut Emisor"]));
            float factor = Math.Min(100f / logo.Width, 100f / logo.Height);
            g.DrawImage(logo, new RectangleF(x0, y0, logo.Width * factor, logo.Height * factor));
            // The issuer text starts 110 to the right of the logo and ends 15 before the red box.
            // With x0 = 40 that gives x 150 and a width of 385.
            float xEmisor = x0 + 110, anchoEmisor = recuadro.X - xEmisor - 15, y = y0;
            g.DrawString(Texto(d["Razón Social Emisor"]), fuenteGrande, negro, new RectangleF(xEmisor, y, anchoEmisor, 40));
            // y advances by the full measured height of the business name, even though the
            // rectangle drawn is only 40 tall.
            y += g.MeasureString(Texto(d["Razón Social Emisor"]), fuenteGrande, (int)anchoEmisor).Height + 3;
            g.DrawString(Texto(d["Giro Emisor"]), fuente, negro, new RectangleF(xEmisor, y, anchoEmisor, altoLetra * 2));
            // The business line is capped at two text rows, both when drawn and when advancing y.
            y += Math.Min(g.MeasureString(Texto(d["Giro Emisor"]), fuente, (int)anchoEmisor).Height, altoLetra * 2) + 2;
            List<string> direcciones = new List<string>();
            direcciones.Add("Casa Matriz: " + Texto(d["Dirección Emisor"]));
            // Las sucursales y el teléfono vienen de las filas de BD_Empresa.getDirecciones.
            if (empresa != null && empresa.Columns.Contains("Casa Matriz"))
            {
                // Each non-head-office row with an address becomes a branch line. The phone is
                // taken from the first row only.
                foreach (DataRow dr in empresa.Rows)
                    if (!Verdadero(dr["Casa Matriz"]) && Texto(dr["Dirección Sucursal"]) != string.Empty)
                        direcciones.Add("Sucursal: " + Texto(dr["Dirección Sucursal"]) + ", " + Texto(dr["Comuna Sucursal"]));
                if (empresa.Rows.Count > 0 && Texto(empresa.Rows[0]["Teléfono Empresa"]) != string.Empty)
                    direcciones.Add("Teléfono: " + Texto(empresa.Rows[0]["Teléfono Empresa"]));
            }
            foreach (string s in direcciones)
            {
                // Address lines stop before they would pass y0 + 150, which leaves room above the
                // receptor box at y0 + 160. Extra branches are left out.
                if (y + altoLetra > y0 + 150)
                    break;
                g.DrawString(s, fuenteChica, negro, new RectangleF(xEmisor, y, anchoEmisor, altoLetra), recorte);
                y += altoLetra - 2;
            }
            #endregion

            #region Receptor
            y = y0 + 160;
            // Rounds up. For example, 11 entries need 6 rows, and the last row has only a
            // left-hand entry.
            int filas = (datosReceptor.Count + 1) / 2;
            g.DrawRectangle(Pens.Black, x0, y, ancho, filas * altoLetra + 8);
            for (int k = 0; k < datosReceptor.Count; k++)
            {
                // Even indexes go in the left column at x0 + 5 and odd ones in the right column at
                // x0 + 440. Each pair shares row k / 2.
                float x = x0 + 5 + (k % 2) * (ancho / 2 + 50), yFila = y + 4 + (k / 2) * altoLetra;
                // The value width is the column width minus the label area. That gives 385 + 40 -
                // 117 = 308 on the left and 385 - 60 - 117 = 208 on the right.
                float anchoValor = (k % 2 == 0 ? ancho / 2 + 40 : ancho / 2 - 60) - 117;
                g.DrawString(datosReceptor[k][0], fuenteNegrita, negro, x, yFila);
                g.DrawString(": " + datosReceptor[k][1], fuente, negro, new RectangleF(x + 112, yFila, anchoValor, altoLetra), recorte);
            }
            y += filas * altoLetra + 20;
            #endregion

            #region Detalle
            // Column edges for quantity, description, unit price and total. With x0 = 40 they are
            // 40, 115, 580, 700 and 810.
            float[] col = { x0, x0 + 75, x0 + 540, x0 + 660, x0 + ancho };
            g.FillRectangle(Brushes.LightGray, x0, y, ancho, altoLetra + 4);
            g.DrawRectangle(Pens.Black, x0, y, ancho, altoLetra + 4);
            g.DrawString("Cantidad", fuenteNegrita, negro, new RectangleF(col[0], y + 2, col[1] - col[0] - 5, altoLetra), derecha);
            g.DrawString("Descripción", fuenteNegrita, negro, col[1] + 5, y + 2);
            g.DrawString("Precio Unitario", fuenteNegrita, negro, new RectangleF(col[2], y + 2, col[3] - col[2] - 5, altoLetra), derecha);
            g.DrawString("Total", fuenteNegrita, negro, new RectangleF(col[3], y + 2, col[4] - col[3] - 5, altoLetra), derecha);
            y += altoLetra + 8;
            // About 15.07 hundredths per detail row with the 8 pt font.
            float altoFila = altoSansSerif * fuenteChica.Size + 3;
            int restantes = datos.Rows.Count - i;
            // If the remaining rows fit above y0 + inicioPie, this page is the last one and takes
            // them all. Otherwise rows fill down to y0 + finPagina and the totals go to a later
            // page. For example, with six receptor rows y is about 327.1, so up to 28 rows fit on
            // a last page and 49 on another. Thirty rows all go on page 1 and page 2 carries only
            // the footer.
            int capacidadUltima = (int)((y0 + inicioPie - y) / altoFila);
            int capacidad = restantes <= capacidadUltima ? restantes : Math.Min(restantes, (int)((y0 + finPagina - y) / altoFila));
            bool ultima = restantes <= capacidadUltima;
            // i advances together with k, so the next call starts at the first row this page did
            // not draw.
            for (int k = 0; k < capacidad; k++, i++)
            {
                DataRow dr = datos.Rows[i];
                string descripcion = Texto(dr["Descripción"]);
                // The reference quantity, unit and price are appended only when both unit and
                // quantity are present.
                if (Texto(dr["Unidad Referencia"]) != string.Empty && Texto(dr["Cantidad Referencia"]) != string.Empty)
                    descripcion += " (" + Texto(dr["Cantidad Referencia"]).ConvertirAMoneda() + " " + Texto(dr["Unidad Referencia"]) +
                        " a $" + Texto(dr["Precio Referencia"]).ConvertirAMoneda() + ")";
                g.DrawString(Texto(dr["Cantidad"]).ConvertirAMoneda(), fuenteChica, negro, new RectangleF(col[0], y, col[1] - col[0] - 5, altoFila), derecha);
                g.DrawString(descripcion, fuenteChica, negro, new RectangleF(col[1] + 5, y, col[2] - col[1] - 10, altoFila), recorte);
                g.DrawString(Texto(dr["Precio Neto"]).ConvertirAMoneda(), fuenteChica, negro, new RectangleF(col[2], y, col[3] - col[2] - 5, altoFila), derecha);
                g.DrawString(Texto(dr["Total Unitario"]).ConvertirAMoneda(), fuenteChica, negro, new RectangleF(col[3], y, col[4] - col[3] - 5, altoFila), derecha);
                y += altoFila;
            }
            g.DrawLine(Pens.Black, x0, y + 2, x0 + ancho, y + 2);
            // The page number is drawn near the bottom of every page, at y0 + 1055.
            g.DrawString("Página " + nro_hoja, fuenteChica, negro, new RectangleF(x0, y0 + finPagina + 15, ancho, altoLetra), derecha);
            // A page that is not the last one ends here without references, totals or stamp, and
            // nro_hoja is moved to the next page.
            if (!ultima)
            {
                nro_hoja++;
                return true;
            }
            #endregion

            #region Observación y referencias
            // The observation and references take the left 470 of the footer, beside the totals
            // box that starts at the same y on the right.
            y = y0 + inicioPie + 10;
            float anchoIzquierda = 470;
            string observacion = Texto(d["Observación"]);
            if (observacion != string.Empty)
            {
                g.DrawString("Observación: " + observacion, fuenteChica, negro, new RectangleF(x0, y, anchoIzquierda, altoLetra * 3));
                // The observation is capped at three text rows, and y moves below it so the
                // references start after it.
                y += Math.Min(g.MeasureString("Observación: " + observacion, fuenteChica, (int)anchoIzquierda).Height, altoLetra * 3) + 5;
            }
            if (referencias != null && referencias.Rows.Count > 0)
            {
                // Left edges of the type, number, date and reason columns, all within the 470-wide
                // left area.
                float[] cr = { x0, x0 + 175, x0 + 255, x0 + 335 };
                g.DrawString("Referencias", fuenteNegrita, negro, x0, y);
                y += altoLetra;
                g.DrawString("Documento", fuenteNegrita, negro, cr[0], y);
                g.DrawString("N°", fuenteNegrita, negro, cr[1], y);
                g.DrawString("Fecha", fuenteNegrita, negro, cr[2], y);
                g.DrawString("Razón", fuenteNegrita, negro, cr[3], y);
                g.DrawLine(Pens.Black, x0, y + altoLetra, x0 + anchoIzquierda, y + altoLetra);
                y += altoLetra + 2;
                foreach (DataRow dr in referencias.Rows)
                {
                    // References that would pass y0 + 870 are left out, which keeps them above the
                    // stamp at y0 + 880.
                    if (y + altoFila > y0 + 870)
                        break;
                    int tipo;
                    string nombre = Texto(dr["Tipo Documento"]);
                    // A numeric type defined in TipoDT is shown by its description. Any other text
                    // is shown as given.
                    if (int.TryParse(nombre, out tipo) && Enum.IsDefined(typeof(Tipos.TipoDT), tipo))
                        nombre = Tipos.GetDescription((Tipos.TipoDT)tipo);
                    g.DrawString(nombre, fuenteChica, negro, new RectangleF(cr[0], y, cr[1] - cr[0] - 5, altoFila), recorte);
                    g.DrawString(Texto(dr["Número Documento"]), fuenteChica, negro, new RectangleF(cr[1], y, cr[2] - cr[1] - 5, altoFila), recorte);
                    g.DrawString(Fecha(dr["Fecha Documento"]), fuenteChica, negro, cr[2], y);
                    g.DrawString(Texto(dr["Razón Referencia"]), fuenteChica, negro, new RectangleF(cr[3], y, x0 + anchoIzquierda - cr[3], altoFila), recorte);
                    y += altoFila;
                }
            }
            #endregion

            #region Totales
            List<string[]> totales = new List<string[]>();
            // Only a value whose text parses as the boolean true (in any letter case) counts as
            // exempt. With exempt set, the net and VAT lines are left out and the exempt line is
            // always shown. Otherwise the exempt line appears only when its amount is not zero.
            bool exento = Verdadero(d["¿Exento?"]);
            if (!exento)
                totales.Add(new string[] { "Monto Neto", Texto(d["Total Neto"]) });
            if (exento || Monto(d["Total Exento"]) != 0)
                totales.Add(new string[] { "Monto Exento", Texto(d["Total Exento"]) });
            if (!exento)
                totales.Add(new string[] { "I.V.A. 19%", Texto(d["Total Iva"]) });
            // Monto gives 0 for empty or unparsable text, so such values hide this line.
            if (Monto(d["Total Otros Impuestos"]) != 0)
                totales.Add(new string[] { "Otros Impuestos", Texto(d["Total Otros Impuestos"]) });
            totales.Add(new string[] { "TOTAL", Texto(d["Total"]) });
            // The totals box lines up with the right edge, the same x and width as the red box at
            // the top.
            float xTotales = x0 + ancho - 260;
            y = y0 + inicioPie + 10;
            // The box height grows with the number of lines. For example, 3 lines give 3 * (15.58
            // + 4) + 6 ≈ 64.7.
            g.DrawRectangle(Pens.Black, xTotales, y, 260, totales.Count * (altoLetra + 4) + 6);
            y += 4;
            foreach (string[] t in totales)
            {
                // The font is chosen by the label text, so only the TOTAL line is bold.
                Font f = t[0] == "TOTAL" ? fuenteNegrita : fuente;
                g.DrawString(t[0], f, negro, xTotales + 8, y);
                g.DrawString("$", f, negro, xTotales + 130, y);
                string monto = t[1].ConvertirAMoneda();
                // When the formatted amount comes back empty, "0" is drawn in its place.
                g.DrawString(monto == string.Empty ? "0" : monto, f, negro, new RectangleF(xTotales + 140, y, 112, altoLetra), derecha);
                y += altoLetra + 4;
            }
            #endregion

            #region Timbre electrónico
            // El SII pide el timbre abajo a la izquierda, entre 2x5 y 4x9 cm, con la leyenda debajo.
            // El módulo es de 0,2 mm (0,8 centésimas: 2 puntos justos en la imagen de 250 ppp) mientras
            // el timbre quepa en 340x150.
            y = y0 + 880;
            float anchoTimbre = 340, altoTimbre = 150;
            if (timbre != null)
            {
                // Module size is the smaller of 0.8 and the size that fits 340x150. For example,
                // 300x100 modules give 0.8 (240x80), while 500 modules wide give 340 / 500 = 0.68.
                float modulo = Math.Min(0.8f, Math.Min(anchoTimbre / timbre.Width, altoTimbre / timbre.Height));
                // Centres the stamp horizontally in its 340-wide area. For example, a 240-wide
                // stamp starts at x0 + 10 + 50.
                float xt = x0 + 10 + (anchoTimbre - modulo * timbre.Width) / 2;
                for (int fy = 0; fy < timbre.Height; fy++)
                    for (int fx = 0; fx < timbre.Width; fx++)
                    {
                        if (!timbre[fx, fy])
                            continue;
                        // Runs of adjacent dark modules in a row are filled as one rectangle of
                        // length largo, not one per module.
                        int largo = 1;
                        while (fx + largo < timbre.Width && timbre[fx + largo, fy])
                            largo++;
                        g.FillRectangle(negro, xt + fx * modulo, y + fy * modulo, largo * modulo, modulo);
                        // Skips past the run. The loop's own increment then moves fx to the first
                        // module after it.
                        fx += largo - 1;
                    }
                y += modulo * timbre.Height + 4;
            }
            else
                y += altoTimbre + 4;
            RectangleF leyenda = new RectangleF(x0 + 10, y, anchoTimbre, altoLetra);
            g.DrawString("Timbre Electrónico SII", fuenteNegrita, negro, leyenda, centro);
            leyenda.Y += altoLetra;
            // This local string hides the class constant of the same name inside this method. The
            // constant is not used here.
            string resolucion = string.Empty;
            if (empresa != null && empresa.Rows.Count > 0)
            {
                DateTime fechaResolucion;
                resolucion = "Res. N° " + Texto(empresa.Rows[0]["Número Resolución SII"]);
                // The year is added only when the resolution date parses. The " - " separator is
                // added whenever company rows exist, before the verification notice.
                if (DateTime.TryParse(Texto(empresa.Rows[0]["Fecha Resolución SII"]), out fechaResolucion))
                    resolucion += " de " + fechaResolucion.Year;
                resolucion += " - ";
            }
            g.DrawString(resolucion + "Verifique documento: www.sii.cl", fuenteChica, negro, leyenda, centro);
            #endregion

            // Returning false tells printDoc_PrintPage and DibujarHoja that this was the last
            // page.
            return false;
        }
        #endregion

        #region Utilidades
        /// <summary>
        /// Falls back to a generic name when the type is empty, not numeric or not defined in
        /// TipoDT.
        /// </summary>
        private string NombreTipo()
        {
            int tipo;
            if (int.TryParse(Texto(datos.Rows[0]["Tipo Documento"]), out tipo) && Enum.IsDefined(typeof(Tipos.TipoDT), tipo))
                return Tipos.GetDescription((Tipos.TipoDT)tipo);
            return "Documento tributario electrónico";
        }

        /// <summary>
        /// Used as the print job name, for example "&lt;type description&gt; N° &lt;folio&gt;".
        /// </summary>
        private string NombreDocumento()
        {
            return NombreTipo() + " N° " + Texto(datos.Rows[0]["Número Documento"]);
        }

        /// <summary>
        /// DBNull.Value.ToString() is an empty string, so DBNull and null both read as empty, and
        /// other values are trimmed.
        /// </summary>
        private static string Texto(object valor)
        {
            return valor == null ? string.Empty : valor.ToString().Trim();
        }

        /// <summary>
        /// bool.TryParse ignores letter case, so "true" and "True" count as true, while "1", "Sí"
        /// or empty count as false.
        /// </summary>
        private static bool Verdadero(object valor)
        {
            bool b;
            return bool.TryParse(Texto(valor), out b) && b;
        }

        /// <summary>
        /// Parses with the current culture. Empty or unparsable text leaves m at 0.
        /// </summary>
        private static decimal Monto(object valor)
        {
            decimal m;
            decimal.TryParse(Texto(valor), out m);
            return m;
        }

        /// <summary>
        /// DateTime values and parsable text come out as dd-MM-yyyy. Other text is returned trimmed
        /// as it is, and null or DBNull come out empty.
        /// </summary>
        private static string Fecha(object valor)
        {
            DateTime f;
            if (valor is DateTime)
                return ((DateTime)valor).ToString("dd-MM-yyyy");
            if (DateTime.TryParse(Texto(valor), out f))
                return f.ToString("dd-MM-yyyy");
            return Texto(valor);
        }
        #endregion
    }
}
