using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_ImprimeDevolucion : Form
    {
        public G_ImprimeDevolucion()
        {
            throw new NotImplementedException();
        }
    }
}
