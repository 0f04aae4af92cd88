using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_GuiaDespachoImportador : Form
    {
        public Obj_GuiaDespacho guia;

        public G_GuiaDespachoImportador(int modo)
        {
            throw new NotImplementedException();
        }
    }
}
