using System.Drawing.Printing;

namespace Util
{
    /// <summary>
    /// Márgenes físicos de la impresora (zona que no imprime), en centésimas de pulgada.
    /// </summary>
    public class S_PrinterBounds
    {
        public int HardMarginLeft { get; private set; }
        public int HardMarginTop { get; private set; }

        public S_PrinterBounds(PrintPageEventArgs e)
        {
            HardMarginLeft = (int)e.PageSettings.HardMarginX;
            HardMarginTop = (int)e.PageSettings.HardMarginY;
        }
    }
}
