namespace Util
{
    /// <summary>
    /// Datos de una cuenta de correo: servidores SMTP/IMAP y cliente OAuth2.
    /// </summary>
    public class EmailConfig
    {
        public string UsuarioMail { get; set; }
        public string ServidorSaliente { get; set; }
        public int PuertoSaliente { get; set; }
        public string ServidorEntrante { get; set; }
        public int PuertoEntrante { get; set; }
        public bool SSLentrante { get; set; }
        public string ClientID { get; set; }
        public string ClientSecret { get; set; }
    }
}
