using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_ContribuyentesElectronicos : Form
    {
        public G_ContribuyentesElectronicos()
        {
            throw new NotImplementedException();
        }
    }
}
