using System;
using System.Windows.Forms;

namespace Ventas
{
    public class G_DetalleNota : Form
    {
        public G_DetalleNota(Obj_Nota nota)
        {
            throw new NotImplementedException();
        }
    }
}
