using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_LibroGuias : Form
    {
        public G_LibroGuias()
        {
            throw new NotImplementedException();
        }
    }
}
