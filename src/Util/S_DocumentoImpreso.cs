using System;
using System.Drawing;
using System.Drawing.Printing;

namespace Util
{
    /// <summary>
    /// Documento de impresión que, bajo Mono, dibuja cada hoja en una imagen y la imprime: libgdiplus ubica
    /// el texto impreso en puntos y no en centésimas de pulgada, así que el texto quedaba corrido y fuera de
    /// la hoja. En .NET imprime como PrintDocument.
    /// </summary>
    public class S_DocumentoImpreso : PrintDocument
    {
        private const int resolucion = 200;
        private static readonly bool mono = Type.GetType("Mono.Runtime") != null;

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            if (!mono)
            {
                base.OnPrintPage(e);
                return;
            }
            Rectangle hojaBounds = e.PageBounds;
            using (Bitmap hoja = new Bitmap(hojaBounds.Width * resolucion / 100, hojaBounds.Height * resolucion / 100))
            {
                hoja.SetResolution(resolucion, resolucion);
                PrintPageEventArgs pagina;
                using (Graphics g = Graphics.FromImage(hoja))
                {
                    g.Clear(Color.White);
                    // Centésimas de pulgada, como en la impresora.
                    g.ScaleTransform(resolucion / 100f, resolucion / 100f);
                    pagina = new PrintPageEventArgs(g, e.MarginBounds, e.PageBounds, e.PageSettings);
                    base.OnPrintPage(pagina);
                }
                e.HasMorePages = pagina.HasMorePages;
                e.Cancel = pagina.Cancel;
                S_PrinterBounds bounds = new S_PrinterBounds(e);
                e.Graphics.DrawImage(hoja, new RectangleF(-bounds.HardMarginLeft, -bounds.HardMarginTop, hojaBounds.Width, hojaBounds.Height));
            }
        }
    }
}
