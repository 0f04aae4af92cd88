using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_LibroCompraVenta : Form
    {
        public G_LibroCompraVenta()
        {
            throw new NotImplementedException();
        }
    }
}
