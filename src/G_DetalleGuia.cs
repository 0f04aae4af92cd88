using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_DetalleGuia : Form
    {
        public G_DetalleGuia(Obj_GuiaDespacho guia)
        {
            throw new NotImplementedException();
        }
    }
}
