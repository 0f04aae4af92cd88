using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Ventas
{
    public class P_PrintHelper : Form
    {
        public P_PrintHelper(P_GuiaDespacho impresor, DataTable datos, DataTable detalle, DataTable referencias, List<string> datosImpresion)
        {
            throw new NotImplementedException();
        }
    }
}
