/*
 * Tests drive the About dialog, the update check, the Admin shortcut and the price-list and
 * synchronisation menus through the real forms and a live database, and compare Dialogos.Mensajes
 * with the exact texts expected. Private menu handlers are reached through Menu by reflection.
 * xUnit builds a new instance for every test, so the constructor and Dispose run around each one.
 * Dispose clears the static permission and connection data and disconnects, so no test inherits
 * another's login.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Util;
using Ventas;
using Xunit;

namespace Ventas.Tests
{
    /// <summary>
    /// Ayuda > Acerca de (G_Acercade), Buscar Actualizaciones (G_Actualizacion), el atajo Admin de
    /// G_Principal, las explicaciones de los BD_* en los mensajes (Util.Mensaje) y la sincronización de los
    /// productos del Produccion de reemplazo.
    /// </summary>
    public class AcercaTests : IDisposable
    {
        public AcercaTests()
        {
            Dialogos.Cerrar();
        }

        public void Dispose()
        {
            StaticHelper.permisosUsuario = null;
            StaticHelper.DatosConexion = null;
            new BD_Util().Desconectar();
        }

        private static void Menu(G_Principal p, string item)
        {
            // The handler must be a private instance method named item + "_Click". A misspelled
            // item makes GetMethod return null, and the call then fails with a
            // NullReferenceException.
            typeof(G_Principal).GetMethod(item + "_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(p, new object[] { p, EventArgs.Empty });
        }

        private static int Veces(string texto, string parte)
        {
            // Regex.Escape makes the part match literally, so Veces("a.b axb", "a.b") is 1 and not
            // 2.
            return Regex.Matches(texto, Regex.Escape(parte)).Count;
        }

        [Fact]
        public void Acercade_muestra_la_version_del_ensamblado_y_los_cambios_de_esa_version()
        {
            string version = typeof(G_Acercade).Assembly.GetName().Version.ToString();
            using (G_Acercade g = new G_Acercade())
            {
                g.Show();
                Assert.Equal("Versión " + version, Dialogos.Control<Label>(g, "label_version").Text);
                Assert.Equal("Sistema de Ventas", Dialogos.Control<Label>(g, "label_nombre").Text);
                Assert.Contains("versión " + version, Dialogos.Control<TextBox>(g, "textBox_cambios").Text);
            }
        }

        [Fact]
        public void Buscar_actualizaciones_sin_ClickOnce_termina_en_el_mensaje_de_G_Principal()
        {
            using (G_Principal p = new G_Principal())
            {
                Menu(p, "buscarActualizacionesToolStripMenuItem");
                // The ApplicationDeployment shown reports IsNetworkDeployed as false and throws
                // from CurrentDeployment, so the menu is expected to end in exactly this one
                // message.
                Assert.Equal(new[] { "Error: No se pueden buscar actualizaciones, asegúrese de que la instalación este correcta." }, Dialogos.Mensajes);
            }
        }

        [Fact]
        public void Admin_conecta_sin_conexion_y_deja_una_conexion_abierta()
        {
            using (G_Principal p = new G_Principal())
            {
                Menu(p, "adminToolStripMenuItem");
                Assert.NotNull(S_ConexionBD.getConexion());
                Assert.Equal("admin", S_NivelAcceso.Nombre_Usuario);
                Assert.True(Dialogos.Control<MenuStrip>(p, "menuStrip1").Items["configuraciónToolStripMenuItem"].Available);

                // With a connection already open as prueba_admin, Admin must leave it in place, so
                // both the access level and the stored connection data still name that user.
                new BD_Util().Desconectar();
                BaseDatos.CrearUsuario("prueba_admin", "Clave.123", 1);
                BaseDatos.Conectar("prueba_admin", "Clave.123");
                Menu(p, "adminToolStripMenuItem");
                Assert.Equal("prueba_admin", S_NivelAcceso.Nombre_Usuario);
                Assert.Equal("prueba_admin", StaticHelper.DatosConexion.Nombre_Usuario);
            }
        }

        [Fact]
        public void Guardar_lista_de_precio_con_nombre_existente_explica_una_vez_que_ya_existe()
        {
            // The random suffix keeps the name from clashing with rows left by earlier runs. The
            // direct insert makes the form's save hit a name that already exists.
            string nombre = "Lista repetida " + new Random().Next(1000000);
            BaseDatos.Ejecutar("INSERT INTO lista_precio (descripcion) VALUES ('" + nombre + "');");
            BaseDatos.Entrar("prueba_listas", 4);
            using (G_ListaPrecio g = new G_ListaPrecio())
            {
                g.Show();
                Dialogos.Control<TextBox>(g, "textBox_descripcion").Text = nombre;
                Ventanas.Clic(g, "button_guardar");

                // Exactly one message is expected, holding the explanation once and the database's
                // "Duplicate entry" text once. The count query then shows that no second row was
                // saved.
                string m = Assert.Single(Dialogos.Mensajes);
                Assert.StartsWith("Error: No se puede guardar la lista de precios.\n\nEsa lista de precio ya existe!\n\n", m);
                Assert.Equal(1, Veces(m, "Esa lista de precio ya existe!"));
                Assert.Equal(1, Veces(m, "Duplicate entry"));
                Assert.Equal("1", BaseDatos.Ejecutar("SELECT COUNT(*) FROM lista_precio WHERE descripcion='" + nombre + "';"));
            }
        }

        [Fact]
        public void Sincronizar_productos_trae_los_productos_de_Produccion()
        {
            // Ejecutar returns one code per line with no header. An empty result splits into a
            // single empty string, which is why "" is filtered out before checking that the list
            // is not empty.
            string[] produccion = BaseDatos.Ejecutar("SELECT f.cod_formato FROM Produccion.formato f JOIN Produccion.producto p " +
                "ON p.cod_producto = f.cod_producto WHERE p.vigente AND f.vigente ORDER BY 1;").Split('\n');
            BaseDatos.Entrar("prueba_sincro", 4);
            using (G_Principal p = new G_Principal())
            {
                Menu(p, "productosYFormatosToolStripMenuItem");
                Assert.Equal(new[] { "Información: Productos sincronizados con éxito." }, Dialogos.Mensajes);
            }
            DataTable ventas = new BD_Producto().getProductos("", "Cualquiera", true, null, false);
            Assert.NotEmpty(produccion.Where(c => c != ""));
            // Except keeps the Produccion codes missing from Ventas, so an empty result means all
            // of them were brought over. Extra Ventas products are allowed.
            Assert.Empty(produccion.Except(ventas.Rows.Cast<DataRow>().Select(r => r["Código Producto"].ToString())));
            Assert.Contains(ventas.Rows.Cast<DataRow>(), r => r["Unidad Medida"].ToString() == "KG");
            Assert.Contains(ventas.Rows.Cast<DataRow>(), r => r["Unidad Medida"].ToString() == "UN");
        }
    }
}
