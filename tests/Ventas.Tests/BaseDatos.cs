using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using dte;
using Util;
using Ventas;
using Xunit;

namespace Ventas.Tests
{
    /// <summary>
    /// Prepara los datos de una prueba como administrador de la base (MariaDB, por su socket) e inicia
    /// sesión en el programa como lo hace Archivo > Conectar. También hace el emisor electrónico de las pruebas
    /// (certificado y CAF del SII de reemplazo), sus sobres, y lee lo que recibieron el SII y el correo.
    /// </summary>
    public static class BaseDatos
    {
        /// <summary>Carpeta de los servicios de la prueba (VENTAS_RUN).</summary>
        public static readonly string Run = Environment.GetEnvironmentVariable("VENTAS_RUN") ?? "/tmp/ventas-run";

        public static string Ejecutar(string sql)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mariadb", "--socket=" + Path.Combine(Run, "mariadb.sock") + " -N -B Ventas")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
            };
            using (Process p = Process.Start(psi))
            {
                p.StandardInput.Write(sql);
                p.StandardInput.Close();
                string salida = p.StandardOutput.ReadToEnd();
                string error = p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0) throw new Exception(error);
                return salida.Trim();
            }
        }

        /// <summary>Dígito verificador (módulo 11) de un RUT, para que las pruebas hagan RUT válidos.</summary>
        public static char Dv(int numero)
        {
            int suma = 0, factor = 2;
            for (; numero > 0; numero /= 10, factor = factor == 7 ? 2 : factor + 1)
                suma += numero % 10 * factor;
            int dv = 11 - suma % 11;
            return dv == 11 ? '0' : dv == 10 ? 'K' : (char)('0' + dv);
        }

        /// <summary>Crea un login del programa con los permisos dados, autorizado para todas las empresas.</summary>
        public static void CrearUsuario(string nombre, string clave, params int[] permisos)
        {
            string sql = "DROP USER IF EXISTS '" + nombre + "'@'%'; DELETE FROM usuario WHERE nombre_usuario='" + nombre + "';" +
                "CREATE USER '" + nombre + "'@'%' IDENTIFIED BY '" + clave + "'; GRANT rol_ventas TO '" + nombre + "'@'%';" +
                "SET DEFAULT ROLE rol_ventas FOR '" + nombre + "'@'%';" +
                "INSERT INTO usuario (nombre_usuario, nombre_completo) VALUES ('" + nombre + "', 'Prueba');" +
                "INSERT INTO usuario_autorizado SELECT '" + nombre + "', cod_empresa FROM empresa;";
            foreach (int p in permisos)
                sql += "INSERT INTO acceso (NOMBRE_USUARIO, COD_PERMISO) VALUES ('" + nombre + "', " + p + ");";
            Ejecutar(sql);
        }

        /// <summary>Cierra los cuadros que queden y entra al programa con un login nuevo (clave Clave.123) con los permisos dados.</summary>
        public static void Entrar(string usuario, params int[] permisos)
        {
            Dialogos.Cerrar();
            CrearUsuario(usuario, "Clave.123", permisos);
            Conectar(usuario, "Clave.123");
        }

        public static void Conectar(string usuario, string clave)
        {
            Obj_Conectar con = new Obj_Conectar();
            con.Servidor = "localhost";
            con.Base_Datos = "Ventas";
            con.Nombre_Usuario = usuario;
            con.Contrasena = clave;
            new BD_Conectar().Conectar(con);
        }

        /// <summary>Clave de los certificados de prueba.</summary>
        public const string Clave = "Clave123";

        /// <summary>Empresa con facturación electrónica (RUT numero-Dv, "Comercial nombre Ltda.", casa matriz y contacto),
        /// autorizada para los tipos dados y para todos los usuarios; devuelve su código.</summary>
        public static string Empresa(int numero, string nombre, params int[] tipos)
        {
            string sql = "INSERT INTO empresa (rut, dv, razon_social, nombre_fantasia, giro, direccion_facturacion, " +
                "comuna_facturacion, facturacion_electronica, fecha_resolucion_sii, numero_resolucion_sii, codigo_sucursal_sii, " +
                "nombre_sucursal_sii, codigo_actividad_economica, sitio_web, contacto, telefono) VALUES (" + numero + ", '" + Dv(numero) + "', 'Comercial " + nombre +
                " Ltda.', '" + nombre + "', 'Venta de alimentos', 'Los Aromos 123', 'Ñuñoa', 1, '2014-08-22', '0', '0', 'Casa Matriz', '463020', 'www.empresa.example', " +
                "'Ana Pérez', '+56 2 2222 3333');" +
                "SET @e = LAST_INSERT_ID();" +
                "INSERT INTO direccion_empresa (cod_empresa, direccion, comuna, sucursal_sii, casa_matriz) VALUES (@e, 'Los Aromos 123', 'Ñuñoa', 1, 1);" +
                "INSERT INTO usuario_autorizado SELECT nombre_usuario, @e FROM usuario;";
            foreach (int t in tipos)
                sql += "INSERT INTO documento_autorizado (cod_empresa, cod_tipo) VALUES (@e, " + t + ");";
            return Ejecutar(sql + "SELECT @e;");
        }

        /// <summary>Cliente con RUT rut-Dv, giro, dirección de facturación en Macul, teléfono y correo; devuelve su código.</summary>
        public static string Cliente(int rut, string razonSocial, string nombreFantasia)
        {
            return Ejecutar("INSERT INTO cliente (rut, dv, razon_social, giro, nombre_fantasia, direccion_facturacion, comuna_facturacion, ciudad_facturacion, " +
                "telefono, email) VALUES (" + rut + ", '" + Dv(rut) + "', '" + razonSocial + "', 'Restaurante', '" + nombreFantasia + "', 'Av. Grecia 100', 'Macul', " +
                "'Santiago', '22223333', 'compras@cliente.example'); SELECT LAST_INSERT_ID();");
        }

        /// <summary>Archivo firma.pfx de prueba en la carpeta, hecho por stubs/Sii/certificado.sh con la Clave.</summary>
        public static string CrearPfx(string carpeta, [CallerFilePath] string fuente = "")
        {
            string pfx = Path.Combine(carpeta, "firma.pfx");
            string script = Path.Combine(Path.GetDirectoryName(fuente), "../../stubs/Sii/certificado.sh");
            using (Process p = Process.Start(new ProcessStartInfo("bash", "\"" + script + "\" \"" + pfx + "\" " + Clave) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
            return pfx;
        }

        /// <summary>Certificado de prueba guardado como lo hace Configuración > Certificados digitales, asignado a la empresa;
        /// y un CAF (folios 1 a 50) por cada tipo dado.</summary>
        public static X509Certificate2 PrepararEmisor(string nombre, string codEmpresa, params int[] tipos)
        {
            string carpeta = Path.Combine(Path.GetTempPath(), "emisor_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(carpeta);
            byte[] datos = File.ReadAllBytes(CrearPfx(carpeta));
            Directory.Delete(carpeta, true);
            X509Certificate2 x509 = new X509Certificate2(datos, Clave);
            Obj_Certificado ce = new Obj_Certificado();
            ce.CodCertificado = null;
            ce.NombreDescriptivo = nombre;
            ce.NumeroSerie = x509.SerialNumber;
            ce.EmitidoPara = ce.EmitidoPor = "USUARIO DE PRUEBA";
            ce.RutPara = "11111111-1";
            ce.ValidoDesde = x509.NotBefore;
            ce.ValidoHasta = x509.NotAfter;
            ce.CertificadoByte = datos;
            ce.Contrasena = new S_Cifrado().Encriptar(Clave);
            ce.Vigente = true;
            new BD_Certificado().setCertificado(ce);
            Ejecutar("UPDATE empresa SET cod_certificado=(SELECT cod_certificado FROM certificado WHERE numero_serie='" + x509.SerialNumber +
                "') WHERE cod_empresa=" + codEmpresa + ";");
            foreach (int tipo in tipos)
                Autorizar(codEmpresa, tipo);
            return x509;
        }

        /// <summary>CAF de la empresa para el tipo dado (folios 1 a 50), pedido al SII de reemplazo y guardado como lo hace G_Autorizacion.</summary>
        public static void Autorizar(string codEmpresa, int tipo)
        {
            string rut = Ejecutar("SELECT CONCAT(rut, '-', dv) FROM empresa WHERE cod_empresa=" + codEmpresa + ";");
            XmlDocument caf = new XmlDocument();
            caf.LoadXml(new WebClient().DownloadString("http://127.0.0.1:8088/caf?rut=" + rut + "&tipo=" + tipo + "&desde=1&hasta=50"));
            Obj_Empresa em = new Obj_Empresa();
            em.CodEmpresa = codEmpresa;
            new BD_Autorizacion().setAutorizacion(new Obj_Autorizacion { CodAutorizacion = DBNull.Value, TipoDT = tipo, FolioDesde = 1, FolioHasta = 50,
                Fecha = DateTime.Today, XML = caf.DocumentElement.OuterXml, Vigente = true }, em);
        }

        /// <summary>Sobre de una factura electrónica 33 de la empresa, timbrado y firmado por GH_Factura: una línea afecta
        /// (2 x 5.000) y, si hay total exento, una exenta por ese monto.</summary>
        public static EnvioDTE SobreFactura(string codEmpresa, int folio, long totalExento = 0, long total = 11900, string cliente = "Cliente de Prueba",
            Tipos.FormaPago formaPago = Tipos.FormaPago.Contado)
        {
            Obj_Factura f = new Obj_Factura();
            f.TipoDT = 33;
            f.NumeroFactura = folio;
            f.Fecha = DateTime.Today;
            f.FechaImpresion = DateTime.Now;
            f.FormaPago = formaPago;
            f.Neto = 10000;
            f.Iva = 1900;
            f.TotalExento = totalExento;
            f.Total = total;
            DataTable detalle = new DataTable();
            foreach (string c in new[] { "Descripción", "Cantidad", "Precio Neto", "Exento", "Unidad Referencia", "Cantidad Referencia", "Precio Referencia" })
                detalle.Columns.Add(c);
            detalle.Rows.Add("Harina", "2", "5000", "False", "", "", "");
            if (totalExento > 0)
                detalle.Rows.Add("Libro", "1", totalExento.ToString(), "True", "", "", "");
            f.DetalleFactura = detalle;
            Obj_Cliente cl = new Obj_Cliente();
            cl.Rut = "12345678";
            cl.Dv = "5";
            cl.RazonSocial = cliente;
            cl.Giro = "Comercio";
            cl.DireccionFacturacion = "Calle 1";
            cl.ComunaFacturacion = "Santiago";
            cl.CiudadFacturacion = "Santiago";
            return new GH_Factura().getEnvioDTE(f, cl, new BD_Empresa().getDirecciones(codEmpresa, "Código Empresa", true, ""), null);
        }

        /// <summary>Envío del sobre guardado sin subir, como lo guarda GH_Factura.</summary>
        public static Obj_EnvioDTE GuardarEnvio(EnvioDTE envio, string razonSocialEmisor, string emailCliente)
        {
            Obj_EnvioDTE edte = new Obj_EnvioDTE();
            edte.EnvioDTEXML = envio.EnvioDTEFirmado.OuterXml;
            edte.RutEmisor = envio.Caratula.RutEmisor;
            edte.RazonSocialEmisor = razonSocialEmisor;
            edte.RutEnvia = envio.Caratula.RutEnvia;
            edte.RutReceptor = envio.Caratula.RutReceptor;
            edte.RutCliente = "12345678-5";
            edte.RazonSocialCliente = "Cliente de Prueba";
            edte.EmailCliente = emailCliente;
            edte.Vigente = true;
            edte.CodEnvioDTE = new BD_EnvioDTE().setEnvioDTE(edte, "Guardar");
            return edte;
        }

        /// <summary>Sobre del envío tal como lo recibió el SII de reemplazo.</summary>
        public static XmlDocument Recibido(DataRow envio)
        {
            XmlDocument recibido = new XmlDocument();
            recibido.Load(Path.Combine(Run, "sii", "recibidos", envio["Track ID"] + "_envio.xml"));
            return recibido;
        }

        /// <summary>Espacio de nombres del SII con el prefijo "s", para buscar en un sobre.</summary>
        public static XmlNamespaceManager EspacioSii(XmlDocument doc)
        {
            XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("s", "http://www.sii.cl/SiiDte");
            return ns;
        }

        public static DataRow Envio(object codEnvio)
        {
            return new BD_EnvioDTE().getEnvioDTE(codEnvio.ToString(), "Código EnvioDTE", true, "", "", true, null).Rows[0];
        }

        /// <summary>Como lo hace el programa: revisa el correo del sistema hasta encontrar el resultado del SII del envío.</summary>
        public static DataRow Resultado(object codEnvio)
        {
            DataRow guardado = null;
            for (int i = 0; i < 30 && (guardado == null || guardado["Factor Aceptación"] == DBNull.Value); i++)
            {
                Thread.Sleep(500);
                Task.Run(() => new BD_EnvioDTE().ComprobarResultadosEnvioDTE()).Wait();
                guardado = Envio(codEnvio);
            }
            return guardado;
        }

        /// <summary>Correos recibidos hoy en el buzón de una cuenta, leídos con el cliente de correo del programa.</summary>
        public static List<EmailMensaje> Correos(string cuenta)
        {
            EmailConfig cfg = new EmailConfig { UsuarioMail = cuenta, ServidorSaliente = "smtp.gmail.com", PuertoSaliente = 587,
                ServidorEntrante = "imap.gmail.com", PuertoEntrante = 993, SSLentrante = true, ClientID = "pruebas", ClientSecret = "pruebas" };
            Email email = new Email(cfg, S_ConexionBD.getConexion2());
            email.ValidarConexionOAuth().Wait();
            return email.GetEmails("Inbox", null, null, null, false, DateTime.Today).Result;
        }
    }
}
