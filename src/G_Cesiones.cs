using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_Cesiones : Form
    {
        public G_Cesiones()
        {
            throw new NotImplementedException();
        }
    }
}
