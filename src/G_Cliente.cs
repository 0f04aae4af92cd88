using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_Cliente : Form
    {
        public G_Cliente()
        {
            throw new NotImplementedException();
        }
    }
}
