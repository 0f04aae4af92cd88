using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_GenerarFactura : Form
    {
        public G_GenerarFactura(G_Principal principal)
        {
            throw new NotImplementedException();
        }
    }
}
