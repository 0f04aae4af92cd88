using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_PrecioClonar : Form
    {
        public G_PrecioClonar(Obj_ListaPrecio lista)
        {
            throw new NotImplementedException();
        }
    }
}
