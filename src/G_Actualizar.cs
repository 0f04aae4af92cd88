using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_Actualizar : Form
    {
        public G_Actualizar(G_Principal principal, Listados.TipoBusqueda tipo)
        {
            throw new NotImplementedException();
        }
    }
}
