using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_Empresa : Form
    {
        public G_Empresa()
        {
            throw new NotImplementedException();
        }
    }
}
