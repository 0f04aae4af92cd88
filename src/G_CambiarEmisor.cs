using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_CambiarEmisor : Form
    {
        public G_CambiarEmisor()
        {
            throw new NotImplementedException();
        }
    }
}
