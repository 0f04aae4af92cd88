/*
 * Holds process-wide state for the sales application: cached mail clients for two accounts, shared
 * connection data, the main window, a permission table, and static checks of the current user's
 * access level. The two mail getters build a fixed configuration, create the client once with a
 * database connection from S_ConexionBD, and block until its OAuth connection is validated.
 * LimpiarTokens drops both cached clients, so the next getter call rebuilds them. S_NivelAcceso
 * reads the user's flags from the usuario table on every call, keyed by Nombre_Usuario, and each
 * check returns false when no name is set or the query fails.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;
using Util;
using System.Net.NetworkInformation;
using System.Net.Mail;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Threading.Tasks;

namespace Ventas
{
    /// <summary>
    /// Guarda objetos static, que siguen vigentes mientras dure la ejecución de la aplicacion
    /// y pueden ser llamados desde cualquier clase.
    /// </summary>
    public static class StaticHelper
    {
        #region Metodos_Email
        //Metodo para obtener configuracion de correo sistema con ClientID y ClientSecret, por ahora en duro en este metodo
        private static Email emlSis;
        /// <summary>
        /// Builds the configuration on every call but uses it only the first time, while emlSis is
        /// null; later calls return the cached client and ignore the values above.
        /// </summary>
        public static Email GetEmailConfigSistema()
        {
            EmailConfig emlCfg = new EmailConfig();
            emlCfg.UsuarioMail = "sistema@empresa.example";
            emlCfg.ServidorSaliente = "smtp.gmail.com";
            emlCfg.PuertoSaliente = 587;
            emlCfg.ServidorEntrante = "imap.gmail.com";
            emlCfg.PuertoEntrante = 993;
            emlCfg.SSLentrante = true;
            emlCfg.ClientID = "YOUR_SYSTEM_CLIENT_ID";
            emlCfg.ClientSecret = "YOUR_SYSTEM_CLIENT_SECRET";
            if (emlSis == null)
            {
                emlSis = new Email(emlCfg, S_ConexionBD.getConexion2());
                // Blocks the caller until ValidarConexionOAuth completes. Task.Run keeps the await
                // off the calling thread's synchronization context, and Wait surfaces a failure as
                // an AggregateException.
                Task.Run(async () => await emlSis.ValidarConexionOAuth()).Wait();
            }
            
            return emlSis;
        }

        //Metodo para obtener configuracion de correo facturacion con ClientID y ClientSecret, por ahora en duro en este metodo
        private static Email emlFac;
        /// <summary>
        /// Follows the same lazy, cached pattern as GetEmailConfigSistema, but keeps its client in
        /// its own field, emlFac, so the two accounts never share a client.
        /// </summary>
        public static Email GetEmailConfigFacturacion()
        {
            EmailConfig emlCfg = new EmailConfig();
            emlCfg.UsuarioMail = "facturacion@empresa.example";
            emlCfg.ServidorSaliente = "smtp.gmail.com";
            emlCfg.PuertoSaliente = 587;
            emlCfg.ServidorEntrante = "imap.gmail.com";
            emlCfg.PuertoEntrante = 993;
            emlCfg.SSLentrante = true;
            emlCfg.ClientID = "YOUR_BILLING_CLIENT_ID";
            emlCfg.ClientSecret = "YOUR_BILLING_CLIENT_SECRET";
            if (emlFac == null)
            {
                emlFac = new Email(emlCfg, S_ConexionBD.getConexion2());
                Task.Run(async () => await emlFac.ValidarConexionOAuth()).Wait();
            }

            return emlFac;
        }

        /// <summary>
        /// Nulling both fields forces the next call to either getter to build a new client and
        /// validate OAuth again.
        /// </summary>
        public static void LimpiarTokens()
        {
            EmailConfig emlCfg = new EmailConfig();
            emlCfg.UsuarioMail = "facturacion@empresa.example";
            emlCfg.ServidorSaliente = "smtp.gmail.com";
            emlCfg.PuertoSaliente = 587;
            emlCfg.ServidorEntrante = "imap.gmail.com";
            emlCfg.PuertoEntrante = 993;
            emlCfg.SSLentrante = true;
            emlCfg.ClientID = "YOUR_BILLING_CLIENT_ID";
            emlCfg.ClientSecret = "YOUR_BILLING_CLIENT_SECRET";
            //FACTURAS
            emlFac = null;
            //SISTEMA
            emlSis = null;

            // This client, built with the billing configuration, is used only for ClearTokens and
            // is not cached.
            Email mail = new Email(emlCfg, S_ConexionBD.getConexion2());
            mail.ClearTokens();

        }
        #endregion

        public static Obj_Conectar DatosConexion { get; set; }
        public static G_Principal VentanaPrincipal { get; set; }

        public static System.Data.DataTable permisosUsuario { get; set; }
    }
    
    /// <summary>
    /// Answers role and permission questions for the user named in Nombre_Usuario by querying the
    /// database on each call; the static fields only hold the last answer of each check.
    /// </summary>
    public static class S_NivelAcceso
    {
        static string nombre_usuario;
        static bool administrador;
        static bool usuario;
        static bool jefe;
        static bool ventas;
        static bool facturas;

        public static bool Administrador()
        {
            // Resetting first means an early return or a caught exception never leaves a previous
            // answer in the field.
            administrador = false;
            try
            {
                if (Nombre_Usuario == null) return false;
                var admin = "";

                // Single quotes are doubled before concatenation, so a name such as O'Neil is sent
                // as O''Neil. When no row matches, isnull yields 0, which equals neither "true"
                // nor "false", so administrador stays false.
                admin = new S_ConsultasGenericas().Consultas_1_Dimension(S_ConexionBD.getConexion(), "select isnull((select case when administrador=1 then 'true' else 'false' end from usuario where nombre_usuario='" + Nombre_Usuario.Replace("'", "''") + "'),0)").ToArray().GetValue(0).ToString();

                if (admin.Equals("true"))
                    administrador = true;
                else if (admin.Equals("false"))
                    administrador = false;
            }
            catch
            {
                administrador = false;
            }

            return administrador;
        }

        public static bool Usuario()
        {
            usuario = false;
            try
            {
                if (Nombre_Usuario == null) return false;
                var usu = "";

                // True only for users who are neither administrador nor jefe; a missing user again
                // yields 0 and a false result.
                usu = new S_ConsultasGenericas().Consultas_1_Dimension(S_ConexionBD.getConexion(), "select isnull((select case when administrador=0 and jefe=0 then 'true' else 'false' end from usuario where nombre_usuario='" + Nombre_Usuario.Replace("'", "''") + "'),0)").ToArray().GetValue(0).ToString();

                if (usu.Equals("true"))
                    usuario = true;
                else if (usu.Equals("false"))
                    usuario = false;
            }
            catch
            {
                usuario = false;
            }

            return usuario;
        }

        public static bool Jefe()
        {
            jefe = false;
            try
            {
                if (Nombre_Usuario == null) return false;
                var je = "";

                // True only for a jefe who is not also administrador, so Administrador and Jefe
                // never both return true for one user.
                je = new S_ConsultasGenericas().Consultas_1_Dimension(S_ConexionBD.getConexion(), "select isnull((select case when administrador=0 and jefe=1 then 'true' else 'false' end from usuario where nombre_usuario='" + Nombre_Usuario.Replace("'", "''") + "'),0)").ToArray().GetValue(0).ToString();
                
                if (je.Equals("true"))
                    jefe = true;
                else if (je.Equals("false"))
                    jefe = false;
            }
            catch
            {
                jefe = false;
            }

            return jefe;
        }

        public static bool Ventas()
        {
            ventas = false;
            try
            {
                if (Nombre_Usuario == null) return false;
                // Unlike the role checks, this parses the column value directly with bool.Parse.
                // Any exception from the query, from reading the first value or from the parse is
                // caught below and yields false.
                ventas = bool.Parse(new S_ConsultasGenericas().Consultas_1_Dimension(S_ConexionBD.getConexion(), "select isnull(ventas,0) from usuario where nombre_usuario='" + nombre_usuario.Replace("'", "''") + "'").ToArray().GetValue(0).ToString());
                
            }
            catch
            {
                ventas = false;
            }

            return ventas;
        }

        public static bool Facturas()
        {
            facturas = false;
            try
            {
                if(Nombre_Usuario == null) return false;
                // Uses the same read-and-parse pattern as Ventas, applied to the facturas column.
                facturas = bool.Parse(new S_ConsultasGenericas().Consultas_1_Dimension(S_ConexionBD.getConexion(), "select isnull(facturas,0) from usuario where nombre_usuario='" + nombre_usuario.Replace("'", "''") + "'").ToArray().GetValue(0).ToString());
            }
            catch
            {
                facturas = false;
            }
            return facturas;
        }

        /// <summary>
        /// Must be set before any check runs; while it is null, every check returns false without
        /// querying.
        /// </summary>
        public static string Nombre_Usuario { get { return nombre_usuario; } set { nombre_usuario = value; } }
    }

}
