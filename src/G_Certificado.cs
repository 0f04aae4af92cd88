using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_Certificado : Form
    {
        public G_Certificado()
        {
            throw new NotImplementedException();
        }
    }
}
