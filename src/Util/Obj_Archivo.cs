using System.IO;

namespace Util
{
    /// <summary>
    /// Archivo de un documento (p. ej. el PDF de un DTE) para adjuntarlo a un correo.
    /// </summary>
    public class Obj_Archivo
    {
        private readonly string carpeta;
        public string NombreArchivo { get; set; }
        /// <summary>Extensión sin punto ("pdf").</summary>
        public string ExtensionArchivo { get; set; }
        public string NumeroDocumento { get; set; }
        public string TipoDocumento { get; set; }
        public string DescripcionTipoDocumento { get; set; }
        public string FechaDocumento { get; set; }
        public string MontoTotal { get; set; }
        public byte[] DatosArchivo { get; set; }

        public string RutaCompleta
        {
            get { return Path.Combine(carpeta, NombreArchivo + "." + ExtensionArchivo); }
        }

        public Obj_Archivo(string carpeta, string nombreArchivo, string extension)
        {
            this.carpeta = carpeta;
            NombreArchivo = nombreArchivo;
            ExtensionArchivo = extension.TrimStart('.');
        }
    }
}
