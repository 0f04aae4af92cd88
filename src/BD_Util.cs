using System;
using System.Globalization;

namespace Ventas
{
    public class BD_Util
    {
        public string getSeparadorDecimales()
        {
            return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        }

        public void Desconectar()
        {
            S_ConexionBD.Desconectar();
        }

        public string[] getCodigosTipoDTfacturas()
        {
            return new string[] { "33", "34" };
        }

        public string[] getCodigosTipoDTnotas()
        {
            return new string[] { "56", "61" };
        }

        public string[] getCodigosTipoDTElectronicos()
        {
            return new string[] { "33", "34", "52", "56", "61" };
        }

        /// <summary>
        /// Archivo de ayuda junto al programa; cada ventana abre en él su tópico (un ancla del archivo).
        /// </summary>
        public string getRutaAyuda()
        {
            return System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Ayuda.html");
        }

        /// <summary>
        /// Nombre impreso de un tipo de documento del SII (p. ej. 61: "Nota de Crédito electrónica").
        /// </summary>
        public string getNombreDocumentoImpresoSII(int tipoDocumento)
        {
            return dte.Tipos.GetDescription((dte.Tipos.TipoDT)tipoDocumento);
        }

        public void desbloquearDocumento(Obj_GuiaDespacho guia)
        {
            throw new NotImplementedException();
        }

        public void desbloquearDocumento(Obj_Factura factura)
        {
            throw new NotImplementedException();
        }

        public void desbloquearDocumento(Obj_Nota nota)
        {
            throw new NotImplementedException();
        }

        public void asignarNumeroDocumento(Obj_Factura factura, Obj_Empresa empresa)
        {
            throw new NotImplementedException();
        }

        public void asignarNumeroDocumento(Obj_Nota nota, Obj_Empresa empresa)
        {
            throw new NotImplementedException();
        }
    }
}
