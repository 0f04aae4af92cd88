using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_DetalleFactura : Form
    {
        public G_DetalleFactura(Obj_Factura factura)
        {
            throw new NotImplementedException();
        }
    }
}
