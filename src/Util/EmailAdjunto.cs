namespace Util
{
    /// <summary>
    /// Archivo adjunto de un correo.
    /// </summary>
    public class EmailAdjunto
    {
        public string NombreArchivo { get; set; }
        public byte[] Adjunto { get; set; }
    }
}
