/*
 * Carries one mail message; every list and text starts empty rather than null, so callers can add
 * recipients or attachments directly.
 */
using System.Collections.Generic;
using System.Net.Mail;

namespace Util
{
    /// <summary>
    /// Un correo por enviar o leído.
    /// </summary>
    public class EmailMensaje
    {
        /// <summary>
        /// Only the sender starts out null.
        /// </summary>
        public MailAddress De { get; set; }
        public List<MailAddress> Para { get; set; } = new List<MailAddress>();
        public List<MailAddress> ResponderA { get; set; } = new List<MailAddress>();
        public string Asunto { get; set; } = "";
        public string Mensaje { get; set; } = "";
        public List<EmailAdjunto> Adjuntos { get; set; } = new List<EmailAdjunto>();
    }
}
