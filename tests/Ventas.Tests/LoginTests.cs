/*
 * Connects through G_Conectar with database users made for each test and checks what the
 * connection leaves in shared static state. That state is the permission table, the VAT parameter,
 * the main window title and menus, and the saved server. Dispose clears it, and tests call Dispose
 * themselves when they connect more than once. Failed logins must leave no connection or
 * permissions behind.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Util;
using Ventas;
using Xunit;

namespace Ventas.Tests
{
    public class LoginTests : IDisposable
    {
        public void Dispose()
        {
            // Permissions and connection data are static, so they are cleared to keep one test's
            // login from leaking into the next.
            StaticHelper.permisosUsuario = null;
            StaticHelper.DatosConexion = null;
            new BD_Util().Desconectar();
        }

        [Fact]
        public void Conectar_en_G_Conectar_muestra_los_menus_del_usuario_y_carga_el_IVA()
        {
            Dialogos.Cerrar();
            // The numbers after the password are the permission codes the user receives.
            BaseDatos.CrearUsuario("prueba_vendedor", "Clave.123", 2, 4);
            using (G_Principal principal = new G_Principal())
            using (G_Conectar g = new G_Conectar(principal))
            {
                Ventanas.Conectar(g, "prueba_vendedor", "Clave.123");

                Assert.Equal(new[] { "2", "4" }, StaticHelper.permisosUsuario.Rows.Cast<System.Data.DataRow>().Select(r => r["Código Permiso"].ToString()));
                // Connecting loads VAT from the parameters table; the parameters test restores
                // 0.19 after changing it.
                Assert.Equal(0.19m, Obj_Parametros.Iva);
                Assert.Equal("Sistema de Ventas - prueba_vendedor@localhost\\SQLEXPRESS", principal.Text);
                ToolStripItemCollection menu = Dialogos.Control<MenuStrip>(principal, "menuStrip1").Items;
                // Of the four permission-driven menus, only sales and configuration show for
                // permissions 2 and 4.
                Assert.Equal(new[] { "ventasToolStripMenuItem", "configuraciónToolStripMenuItem" },
                    new[] { "búsquedasEInformaciónToolStripMenuItem", "ventasToolStripMenuItem", "documentosToolStripMenuItem", "configuraciónToolStripMenuItem" }
                    .Where(m => menu[m].Available));
                Assert.Equal("localhost", Ventas.Properties.Settings.Default.Server);

                // The Archivo menu is opened first, then Desconectar is clicked in it.
                // Disconnecting hides the menus again and resets the title.
                menu["archivoToolStripMenuItem"].PerformClick();
                ((ToolStripMenuItem)menu["archivoToolStripMenuItem"]).DropDownItems["desconectarToolStripMenuItem"].PerformClick();
                Assert.False(menu["ventasToolStripMenuItem"].Available);
                Assert.Equal("Sistema de Ventas", principal.Text);
            }
        }

        [Fact]
        public void Autorizaciones_de_Usuario_se_muestra_solo_con_el_permiso_13()
        {
            // Runs the same login without and then with permission 13. Dispose and Cerrar clear
            // the previous login before the user is recreated.
            foreach (int[] permisos in new[] { new[] { 4 }, new[] { 4, 13 } })
            {
                Dispose();
                Dialogos.Cerrar();
                BaseDatos.CrearUsuario("prueba_permiso13", "Clave.123", permisos);
                using (G_Principal principal = new G_Principal())
                using (G_Conectar g = new G_Conectar(principal))
                {
                    Ventanas.Conectar(g, "prueba_permiso13", "Clave.123");
                    ToolStripMenuItem configuracion = (ToolStripMenuItem)Dialogos.Control<MenuStrip>(principal, "menuStrip1").Items["configuraciónToolStripMenuItem"];
                    Assert.Equal(permisos.Contains(13), configuracion.DropDownItems["autorizacionesDeUsuarioToolStripMenuItem"].Available);
                }
            }
        }

        [Fact]
        public void Conectar_con_clave_incorrecta_es_rechazado()
        {
            Dialogos.Cerrar();
            BaseDatos.CrearUsuario("prueba_clave", "Clave.123");
            // A wrong password raises S_Excepcion with this message and leaves no connection or
            // permissions.
            S_Excepcion ex = Assert.Throws<S_Excepcion>(() => BaseDatos.Conectar("prueba_clave", "otra"));

            Assert.Equal("Error al conectar, verifique su nombre de usuario y contraseña", ex.Message);
            Assert.Null(S_ConexionBD.getConexion());
            Assert.Null(StaticHelper.permisosUsuario);
        }

        [Fact]
        public void Conectar_sin_poder_leer_los_parametros_es_rechazado()
        {
            Dialogos.Cerrar();
            // Un login que entra a la base, pero no puede leer la tabla parametros.
            BaseDatos.Ejecutar("DROP USER IF EXISTS 'prueba_parametros'@'%'; CREATE USER 'prueba_parametros'@'%' IDENTIFIED BY 'Clave.123';" +
                "GRANT SELECT ON Ventas.usuario TO 'prueba_parametros'@'%';");
            // A failure reading the parameters must also drop the connection, not leave it half
            // open.
            Assert.ThrowsAny<Exception>(() => BaseDatos.Conectar("prueba_parametros", "Clave.123"));
            Assert.Null(S_ConexionBD.getConexion());

            // Un IVA sin valor numérico.
            BaseDatos.CrearUsuario("prueba_iva", "Clave.123");
            BaseDatos.Ejecutar("UPDATE parametros SET VALOR_NUMERICO=NULL WHERE PARAMETRO='IVA';");
            // finally restores VAT to 0.19 even when the assertion fails, since other tests read
            // that value.
            try { Assert.ThrowsAny<Exception>(() => BaseDatos.Conectar("prueba_iva", "Clave.123")); }
            finally { BaseDatos.Ejecutar("UPDATE parametros SET VALOR_NUMERICO=0.19 WHERE PARAMETRO='IVA';"); }
            Assert.Null(S_ConexionBD.getConexion());
        }

        [Fact]
        public void Clave_expirada_se_cambia_y_la_nueva_conecta()
        {
            BaseDatos.CrearUsuario("prueba_expira", "Clave.123", 3);
            // Expires the password, so the next login must go through the password change form.
            BaseDatos.Ejecutar("ALTER USER 'prueba_expira'@'%' PASSWORD EXPIRE;");
            // Registers a handler for the password change form. When the form opens, it types and
            // confirms the new password and accepts.
            Dialogos.Responder("G_CambiaPassword", f =>
            {
                Dialogos.Control<TextBox>(f, "textBox_contrasena").Text = "Nueva.456";
                Dialogos.Control<TextBox>(f, "textBox_confirmacion").Text = "Nueva.456";
                Ventanas.Clic(f, "button_aceptar");
            });
            BaseDatos.Conectar("prueba_expira", "Clave.123");
            Assert.Equal("3", StaticHelper.permisosUsuario.Rows[0]["Código Permiso"].ToString());

            // Clears the first session before logging in with the new password.
            Dispose();
            BaseDatos.Conectar("prueba_expira", "Nueva.456");
            Assert.Equal("prueba_expira", S_NivelAcceso.Nombre_Usuario);
        }
    }
}
