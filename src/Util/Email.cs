/*
 * Sends and reads an account's mail through MailKit over SMTP and IMAP, authenticating with an
 * OAuth2 access token (XOAUTH2). EnviarEmail and GetEmails both await ValidarConexionOAuth first.
 * It loads tokens from email_token, keeps them while more than a minute remains, otherwise tries
 * the refresh token and falls back to a browser sign-in, then writes the result back to the table.
 * Tokens are cached in the instance's fields, so later calls on the same instance skip the
 * database read. All database work goes through EnConexion, which opens the shared connection only
 * when it is closed and closes it again afterwards.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Mail;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Threading.Tasks;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Search;
using MailKit.Security;
using MimeKit;

namespace Util
{
    /// <summary>
    /// Correo de una cuenta: envía por SMTP y lee por IMAP con OAuth2 (XOAUTH2). Los tokens se guardan en la
    /// tabla email_token a través de la conexión recibida. En appSettings, una clave con el nombre de un
    /// servidor (p. ej. "smtp.gmail.com") lo reemplaza por "host:puerto", y "oauth.autorizacion" y
    /// "oauth.token" reemplazan los endpoints de OAuth2 de Google.
    /// </summary>
    public class Email
    {
        private readonly EmailConfig config;
        private readonly SqlConnection conexion;
        /// <summary>
        /// One-slot semaphore so that concurrent calls validate tokens one at a time, instead of
        /// each refreshing or starting a sign-in.
        /// </summary>
        private readonly SemaphoreSlim candado = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Null means the tokens have not been loaded yet, or were cleared, which makes the next
        /// validation read them from the database.
        /// </summary>
        private string accessToken;
        private string refreshToken;
        /// <summary>
        /// Local time, compared against DateTime.Now.
        /// </summary>
        private DateTime expira;

        public Email(EmailConfig config, SqlConnection conexion)
        {
            this.config = config;
            this.conexion = conexion;
        }

        /// <summary>
        /// Deja un token de acceso vigente: lo lee de la base de datos, lo renueva si venció, o inicia sesión
        /// si no hay tokens o la renovación es rechazada.
        /// </summary>
        public async Task ValidarConexionOAuth()
        {
            // Taken before the token fields are read, so a second caller waits and then sees the
            // tokens the first caller saved.
            await candado.WaitAsync();
            try
            {
                // If no row exists for the user, both tokens stay null and the flow falls through
                // to a browser sign-in.
                if (accessToken == null)
                    LeerTokens();
                // One-minute margin: for example, a token expiring 30 seconds from now is renewed
                // rather than used.
                if (accessToken != null && expira > DateTime.Now.AddMinutes(1))
                    return;
                RespuestaToken r = null;
                if (refreshToken != null)
                    r = await PedirToken(new Dictionary<string, string> {
                        { "grant_type", "refresh_token" }, { "refresh_token", refreshToken },
                        { "client_id", config.ClientID }, { "client_secret", config.ClientSecret } });
                // r is null when there is no refresh token or when the token endpoint answered 400
                // or 401. IniciarSesion either returns tokens or throws.
                if (r == null)
                    r = await IniciarSesion();
                accessToken = r.access_token;
                // A refresh response may omit refresh_token, and in that case the stored one is
                // kept.
                if (!string.IsNullOrEmpty(r.refresh_token))
                    refreshToken = r.refresh_token;
                // expires_in is in seconds, so 3600 sets expiry one hour from now.
                expira = DateTime.Now.AddSeconds(r.expires_in);
                GuardarTokens();
            }
            finally
            {
                candado.Release();
            }
        }

        /// <summary>
        /// Borra los tokens guardados de todas las cuentas: el próximo uso pedirá iniciar sesión.
        /// </summary>
        public void ClearTokens()
        {
            // Deletes rows for every user. Only this instance's cached tokens are reset, and the
            // null accessToken forces a reload on the next use.
            EnConexion(() => new SqlCommand("delete from email_token", conexion).ExecuteNonQuery());
            accessToken = refreshToken = null;
        }

        public async Task EnviarEmail(EmailMensaje mensaje)
        {
            await ValidarConexionOAuth();
            MimeMessage m = new MimeMessage();
            m.From.Add(Direccion(mensaje.De));
            m.To.AddRange(mensaje.Para.Select(Direccion));
            if (mensaje.ResponderA != null)
                m.ReplyTo.AddRange(mensaje.ResponderA.Select(Direccion));
            m.Subject = mensaje.Asunto;
            BodyBuilder cuerpo = new BodyBuilder { TextBody = mensaje.Mensaje };
            if (mensaje.Adjuntos != null)
                foreach (EmailAdjunto a in mensaje.Adjuntos)
                    cuerpo.Attachments.Add(a.NombreArchivo, a.Adjunto);
            m.Body = cuerpo.ToMessageBody();

            using (MailKit.Net.Smtp.SmtpClient smtp = new MailKit.Net.Smtp.SmtpClient())
            {
                var s = Servidor(config.ServidorSaliente, config.PuertoSaliente);
                // Auto lets MailKit choose the TLS mode for the port. The appSettings override
                // from Servidor may change both host and port.
                await smtp.ConnectAsync(s.Item1, s.Item2, SecureSocketOptions.Auto);
                // Authenticates with the account's user name and the token just validated.
                await smtp.AuthenticateAsync(new SaslMechanismOAuth2(config.UsuarioMail, accessToken));
                await smtp.SendAsync(m);
                await smtp.DisconnectAsync(true);
            }
        }

        /// <summary>
        /// Correos de la carpeta recibidos desde la fecha dada; los filtros nulos no se aplican.
        /// </summary>
        public async Task<List<EmailMensaje>> GetEmails(string carpeta, string remitente, string asunto, string texto, bool soloNoLeidos, DateTime desde)
        {
            await ValidarConexionOAuth();
            List<EmailMensaje> lista = new List<EmailMensaje>();
            using (ImapClient imap = new ImapClient())
            {
                var s = Servidor(config.ServidorEntrante, config.PuertoEntrante);
                await imap.ConnectAsync(s.Item1, s.Item2, config.SSLentrante ? SecureSocketOptions.Auto : SecureSocketOptions.None);
                await imap.AuthenticateAsync(new SaslMechanismOAuth2(config.UsuarioMail, accessToken));
                IMailFolder f = await imap.GetFolderAsync(carpeta);
                // Opened read-only, so reading messages does not change their flags.
                await f.OpenAsync(FolderAccess.ReadOnly);

                // Only the date part of desde is used, so its time of day has no effect. Each
                // non-null filter narrows the query with And.
                SearchQuery q = SearchQuery.DeliveredAfter(desde.Date);
                if (remitente != null)
                    q = q.And(SearchQuery.FromContains(remitente));
                if (asunto != null)
                    q = q.And(SearchQuery.SubjectContains(asunto));
                if (texto != null)
                    q = q.And(SearchQuery.BodyContains(texto));
                if (soloNoLeidos)
                    q = q.And(SearchQuery.NotSeen);

                // Each match is downloaded in full, one message per request.
                foreach (UniqueId uid in await f.SearchAsync(q))
                {
                    MimeMessage m = await f.GetMessageAsync(uid);
                    lista.Add(new EmailMensaje
                    {
                        De = m.From.Mailboxes.Select(Direccion).FirstOrDefault(),
                        Para = m.To.Mailboxes.Select(Direccion).ToList(),
                        ResponderA = m.ReplyTo.Mailboxes.Select(Direccion).ToList(),
                        Asunto = m.Subject ?? "",
                        Mensaje = m.TextBody ?? m.HtmlBody ?? "",
                        Adjuntos = m.Attachments.OfType<MimePart>().Select(p =>
                        {
                            MemoryStream datos = new MemoryStream();
                            p.Content.DecodeTo(datos);
                            return new EmailAdjunto { NombreArchivo = p.FileName ?? "", Adjunto = datos.ToArray() };
                        }).ToList()
                    });
                }
                await imap.DisconnectAsync(true);
            }
            return lista;
        }

        /// <summary>
        /// Flujo OAuth2 de aplicación instalada: la autorización vuelve con el código a un puerto local. Si el
        /// servidor de autorización no aprueba de inmediato, la persona inicia sesión en el navegador.
        /// </summary>
        private async Task<RespuestaToken> IniciarSesion()
        {
            // Port 0 makes the system pick a free loopback port. The listener is stopped right
            // away so HttpListener can bind that port for the redirect.
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            string redirect = "http://127.0.0.1:" + ((IPEndPoint)libre.LocalEndpoint).Port + "/";
            libre.Stop();
            // Random value sent as state and checked on the redirect, so a callback from another
            // request is rejected.
            string estado = Guid.NewGuid().ToString("N");
            // offline access with prompt=consent asks the server to return a refresh token along
            // with the access token. login_hint preselects the configured account.
            string url = Ajuste("oauth.autorizacion", "https://accounts.google.com/o/oauth2/v2/auth")
                + "?response_type=code&access_type=offline&prompt=consent&scope=" + Uri.EscapeDataString("https://mail.google.com/")
                + "&client_id=" + Uri.EscapeDataString(config.ClientID) + "&redirect_uri=" + Uri.EscapeDataString(redirect)
                + "&login_hint=" + Uri.EscapeDataString(config.UsuarioMail) + "&state=" + estado;

            string codigo;
            using (HttpListener oyente = new HttpListener())
            using (HttpClient http = new HttpClient())
            {
                oyente.Prefixes.Add(redirect);
                oyente.Start();
                Task<HttpListenerContext> contexto = oyente.GetContextAsync();
                // The authorization URL is fetched in the background. If that request finishes
                // before any redirect arrives, the browser is opened on the URL. A faulted request
                // is awaited first so its exception propagates.
                Task<HttpResponseMessage> pagina = http.GetAsync(url);
                if (await Task.WhenAny(contexto, pagina) == pagina)
                {
                    if (pagina.IsFaulted)
                        await pagina;
                    System.Diagnostics.Process.Start(url);
                }
                // Waits with no timeout until a request reaches the loopback address.
                HttpListenerContext ctx = await contexto;
                codigo = ctx.Request.QueryString["code"];
                bool valido = codigo != null && ctx.Request.QueryString["state"] == estado;
                // The browser gets a plain-text page saying whether the sign-in succeeded.
                byte[] html = System.Text.Encoding.UTF8.GetBytes(valido ? "Inicio de sesión terminado, puede cerrar esta ventana." : "Inicio de sesión rechazado.");
                ctx.Response.ContentType = "text/plain; charset=utf-8";
                ctx.Response.OutputStream.Write(html, 0, html.Length);
                ctx.Response.Close();
                // The background request's result or failure no longer matters once the redirect
                // has arrived.
                try { await pagina; } catch { }
                if (!valido)
                    throw new Exception("Inicio de sesión de " + config.UsuarioMail + " rechazado: " + ctx.Request.QueryString["error"]);
            }

            // redirect_uri must match the one in the authorization URL for the code to be
            // accepted.
            RespuestaToken r = await PedirToken(new Dictionary<string, string> {
                { "grant_type", "authorization_code" }, { "code", codigo }, { "redirect_uri", redirect },
                { "client_id", config.ClientID }, { "client_secret", config.ClientSecret } });
            if (r == null)
                throw new Exception("El servicio de inicio de sesión rechazó el código de autorización de " + config.UsuarioMail);
            return r;
        }

        /// <summary>
        /// Pide tokens al endpoint de tokens; null si rechaza la concesión (código o refresh token inválido).
        /// </summary>
        private async Task<RespuestaToken> PedirToken(Dictionary<string, string> datos)
        {
            using (HttpClient http = new HttpClient())
            using (HttpResponseMessage r = await http.PostAsync(Ajuste("oauth.token", "https://oauth2.googleapis.com/token"), new FormUrlEncodedContent(datos)))
            {
                // 400 and 401 mean the grant was refused. Returning null lets ValidarConexionOAuth
                // fall back to signing in, while other error statuses throw.
                if (r.StatusCode == HttpStatusCode.BadRequest || r.StatusCode == HttpStatusCode.Unauthorized)
                    return null;
                r.EnsureSuccessStatusCode();
                using (Stream s = await r.Content.ReadAsStreamAsync())
                    return (RespuestaToken)new DataContractJsonSerializer(typeof(RespuestaToken)).ReadObject(s);
            }
        }

        private void LeerTokens()
        {
            EnConexion(() =>
            {
                SqlCommand c = new SqlCommand("select access_token, refresh_token, expira from email_token where usuario = @usuario", conexion);
                c.Parameters.AddWithValue("@usuario", config.UsuarioMail);
                using (SqlDataReader dr = c.ExecuteReader())
                    if (dr.Read())
                    {
                        // as string yields null for DBNull columns.
                        accessToken = dr["access_token"] as string;
                        refreshToken = dr["refresh_token"] as string;
                        // A null or non-date expira becomes MinValue, which counts as expired and
                        // forces a renewal.
                        expira = dr["expira"] is DateTime ? (DateTime)dr["expira"] : DateTime.MinValue;
                    }
                return 0;
            });
        }

        private void GuardarTokens()
        {
            EnConexion(() =>
            {
                // The delete followed by the insert keeps a single row per user.
                SqlCommand borrar = new SqlCommand("delete from email_token where usuario = @usuario", conexion);
                borrar.Parameters.AddWithValue("@usuario", config.UsuarioMail);
                borrar.ExecuteNonQuery();
                SqlCommand insertar = new SqlCommand("insert into email_token (usuario, access_token, refresh_token, expira) values (@usuario, @access_token, @refresh_token, @expira)", conexion);
                insertar.Parameters.AddWithValue("@usuario", config.UsuarioMail);
                insertar.Parameters.AddWithValue("@access_token", accessToken);
                // The refresh token may still be null, and it is then stored as DBNull.
                insertar.Parameters.AddWithValue("@refresh_token", (object)refreshToken ?? DBNull.Value);
                insertar.Parameters.AddWithValue("@expira", expira);
                return insertar.ExecuteNonQuery();
            });
        }

        private T EnConexion<T>(Func<T> accion)
        {
            // A connection the caller already opened is left open. Otherwise it is opened here and
            // closed in finally, even if accion throws.
            bool abrir = conexion.State != ConnectionState.Open;
            if (abrir)
                conexion.Open();
            try
            {
                return accion();
            }
            finally
            {
                if (abrir)
                    conexion.Close();
            }
        }

        /// <summary>
        /// An appSettings value keyed by the host name replaces both host and port, split at the
        /// last colon. For example, a value ending in ":2525" gives port 2525 and everything before
        /// that colon as the host.
        /// </summary>
        private static Tuple<string, int> Servidor(string host, int puerto)
        {
            string valor = ConfigurationManager.AppSettings[host];
            if (string.IsNullOrEmpty(valor))
                return Tuple.Create(host, puerto);
            int i = valor.LastIndexOf(':');
            return Tuple.Create(valor.Substring(0, i), int.Parse(valor.Substring(i + 1)));
        }

        private static string Ajuste(string clave, string predeterminado)
        {
            return ConfigurationManager.AppSettings[clave] ?? predeterminado;
        }

        /// <summary>
        /// Converts a System.Net.Mail address to MimeKit for outgoing mail. The overload below
        /// converts back for messages read by IMAP.
        /// </summary>
        private static MailboxAddress Direccion(MailAddress d)
        {
            return new MailboxAddress(d.DisplayName, d.Address);
        }

        private static MailAddress Direccion(MailboxAddress d)
        {
            return new MailAddress(d.Address, d.Name);
        }

        /// <summary>
        /// Token endpoint response. expires_in is in seconds, and refresh_token may be absent on a
        /// refresh.
        /// </summary>
        [DataContract]
        private class RespuestaToken
        {
            [DataMember] public string access_token;
            [DataMember] public string refresh_token;
            [DataMember] public int expires_in;
        }
    }
}
