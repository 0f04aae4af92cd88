using System;
using System.Collections.Generic;
using Util;

namespace Ventas
{
    public class Obj_EnvioDTE
    {
        public object CodEnvioDTE { get; set; }
        public object RutEmisor { get; set; }
        public object RazonSocialEmisor { get; set; }
        public object RutEnvia { get; set; }
        public object RutReceptor { get; set; }
        public object RazonSocialReceptor { get; set; }
        public object RutCliente { get; set; }
        public object RazonSocialCliente { get; set; }
        public object EmailCliente { get; set; }
        public object FechaEnvio { get; set; }
        public object EnvioDTEXML { get; set; }
        public object EnvioDTEXML_SinDeclaracion { get { throw new NotImplementedException(); } }
        public object RespuestaXML { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public object Status { get; set; }
        public object TrackID { get; set; }
        public List<string> Errores { get { throw new NotImplementedException(); } }
        public object Resultado { get; set; }
        public object ResultadoXML { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public object FactorAceptacion { get; set; }
        public object FechaResultado { get; set; }
        public object Vigente { get; set; }
        public List<Obj_Archivo> ArchivosPDF { get; set; }
    }
}
