using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_EnvioDTE : Form
    {
        public G_EnvioDTE(G_Principal principal)
        {
            throw new NotImplementedException();
        }
    }
}
