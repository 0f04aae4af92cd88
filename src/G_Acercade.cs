using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_Acercade : Form
    {
        public G_Acercade()
        {
            throw new NotImplementedException();
        }
    }
}
