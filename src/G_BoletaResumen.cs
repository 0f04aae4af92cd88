using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_BoletaResumen : Form
    {
        public G_BoletaResumen()
        {
            throw new NotImplementedException();
        }

        public G_BoletaResumen(string codBoletaResumen)
        {
            throw new NotImplementedException();
        }
    }
}
