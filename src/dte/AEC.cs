using System.Collections.Generic;

namespace dte
{
    /// <summary>Carátula de un archivo electrónico de cesión (AEC).</summary>
    public class AEC_Caratula
    {
        public object NombreContacto { get; set; }
        public object TelefonoContacto { get; set; }
        public object EmailContacto { get; set; }
    }

    /// <summary>Persona autorizada por el cedente (Cedente/RUTAutorizado).</summary>
    public class AEC_PersonaAutorizada
    {
        public object RutAutorizado { get; set; }
        public object NombreAutorizado { get; set; }
    }

    /// <summary>Cesión de un DTE.</summary>
    public class AEC_Cesion
    {
        public AEC_Cesion()
        {
            this.PersonasAutorizadas = new List<AEC_PersonaAutorizada>();
        }

        public object SecuenciaCesion { get; set; }
        public object TipoDTE { get; set; }
        public object RutEmisor { get; set; }
        public object RutReceptor { get; set; }
        public object Folio { get; set; }
        public object FechaEmision { get; set; }
        public object MontoTotal { get; set; }
        public object RutCedente { get; set; }
        public object RazonSocialNombreCedente { get; set; }
        public object DireccionCedente { get; set; }
        public object EmailCedente { get; set; }
        public List<AEC_PersonaAutorizada> PersonasAutorizadas { get; set; }
        public object RutCesionario { get; set; }
        public object NombreCesionario { get; set; }
        public object DireccionCesionario { get; set; }
        public object EmailCesionario { get; set; }
        public object DeclaracionJurada { get; set; }
        public object MontoCesion { get; set; }
        public object UltimoVencimiento { get; set; }
        public object OtrasCondiciones { get; set; }
        public object NombreDeudor { get; set; }
        public object RutDeudor { get; set; }
        public object EmailDeudor { get; set; }
    }

    /// <summary>DTE cedido (DTECedido) de un AEC.</summary>
    public class AEC_DTECedido
    {
    }
}
