using System;
using System.Data;

namespace Ventas
{
    public class P_DocumentoElectronicoPDF
    {
        public void Imprimir(DataTable documento, DataTable empresa, DataTable referencias, bool mostrarDialogo, string rutaArchivo)
        {
            throw new NotImplementedException();
        }
    }
}
