using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_Actualizacion : Form
    {
        public G_Actualizacion()
        {
            throw new NotImplementedException();
        }
    }
}
