using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_ListaPrecio : Form
    {
        public G_ListaPrecio()
        {
            throw new NotImplementedException();
        }
    }
}
