using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_GuiaDespachoDevolucion : Form
    {
        public G_GuiaDespachoDevolucion(Listados.Opciones contexto)
        {
            throw new NotImplementedException();
        }

        public G_GuiaDespachoDevolucion(Listados.Opciones contexto, string codGuia)
        {
            throw new NotImplementedException();
        }
    }
}
