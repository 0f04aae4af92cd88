using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_CentroBusquedas : Form
    {
        public G_CentroBusquedas()
        {
            throw new NotImplementedException();
        }
    }
}
