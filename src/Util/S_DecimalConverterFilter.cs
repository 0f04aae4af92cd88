using System.Globalization;
using System.Windows.Forms;

namespace Util
{
    /// <summary>
    /// La tecla decimal del teclado numérico escribe el separador decimal de la cultura actual.
    /// </summary>
    public class S_DecimalConverterFilter : IMessageFilter
    {
        private const int WM_KEYDOWN = 0x0100;

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_KEYDOWN && (Keys)m.WParam.ToInt32() == Keys.Decimal)
            {
                SendKeys.Send(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                return true;
            }
            return false;
        }
    }
}
