using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_AutorizarUsuario : Form
    {
        public G_AutorizarUsuario()
        {
            throw new NotImplementedException();
        }
    }
}
