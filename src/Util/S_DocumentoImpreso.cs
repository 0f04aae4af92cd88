using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Util
{
    /// <summary>
    /// Documento de impresión que, bajo Mono, dibuja cada hoja en una imagen y la imprime: libgdiplus ubica
    /// el texto impreso en puntos y no en centésimas de pulgada, así que el texto quedaba corrido y fuera de
    /// la hoja. Además, la vista previa de Mono deja su controlador en el documento (.NET repone el anterior),
    /// y lo que se imprimía después de una vista previa no llegaba a la impresora. En .NET imprime como
    /// PrintDocument.
    /// </summary>
    public class S_DocumentoImpreso : PrintDocument
    {
        private const int resolucion = 200;
        private static readonly bool mono = Type.GetType("Mono.Runtime") != null;

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            if (mono && PrintController is PrintControllerWithStatusDialog)
                PrintController = new VistaPrevia(PrintController);
        }

        /// <summary>El controlador de la vista previa por una pasada; al terminarla el documento vuelve a la impresora.</summary>
        private class VistaPrevia : PrintController
        {
            private readonly PrintController vista;

            public VistaPrevia(PrintController vista)
            {
                this.vista = vista;
            }

            public override void OnStartPrint(PrintDocument documento, PrintEventArgs e)
            {
                vista.OnStartPrint(documento, e);
            }

            public override Graphics OnStartPage(PrintDocument documento, PrintPageEventArgs e)
            {
                return vista.OnStartPage(documento, e);
            }

            public override void OnEndPage(PrintDocument documento, PrintPageEventArgs e)
            {
                vista.OnEndPage(documento, e);
            }

            public override void OnEndPrint(PrintDocument documento, PrintEventArgs e)
            {
                vista.OnEndPrint(documento, e);
                documento.PrintController = new StandardPrintController();
            }
        }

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
