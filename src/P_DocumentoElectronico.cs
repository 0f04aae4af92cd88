using System;
using System.Data;
using System.Windows.Forms;

namespace Ventas
{
    public class P_DocumentoElectronico
    {
        public DataTable getDTDocumento()
        {
            throw new NotImplementedException();
        }

        public DataTable getDTReferenciasAdicionales()
        {
            throw new NotImplementedException();
        }

        public void Imprimir(DataTable documento, DataTable empresa, DataTable referencias, bool mostrarDialogo, IWin32Window owner)
        {
            throw new NotImplementedException();
        }

        public void Preliminar(DataTable documento, DataTable empresa, DataTable referencias, IWin32Window owner)
        {
            throw new NotImplementedException();
        }
    }
}
