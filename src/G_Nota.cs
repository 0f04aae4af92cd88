using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_Nota : Form
    {
        public G_Nota(Listados.Opciones contexto, G_Principal principal)
        {
            throw new NotImplementedException();
        }

        public G_Nota(Listados.Opciones contexto, G_Principal principal, string codNota)
        {
            throw new NotImplementedException();
        }
    }
}
