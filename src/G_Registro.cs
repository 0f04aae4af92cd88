using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_Registro : Form
    {
        public G_Registro()
        {
            throw new NotImplementedException();
        }
    }
}
