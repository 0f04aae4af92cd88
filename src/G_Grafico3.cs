using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_Grafico3 : Form
    {
        public G_Grafico3()
        {
            throw new NotImplementedException();
        }
    }
}
