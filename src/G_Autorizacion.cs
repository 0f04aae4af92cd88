using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_Autorizacion : Form
    {
        public G_Autorizacion()
        {
            throw new NotImplementedException();
        }
    }
}
