/*
 * Checks how Obj_Conectar validates its connection properties. Empty, null and over-long values
 * throw S_Excepcion, single quotes are doubled, and Servidor gets an instance suffix whose form
 * depends on the shared Internet setting.
 */
using System;
using Util;
using Ventas;
using Xunit;

namespace Ventas.Tests
{
    public class ConectarTests
    {
        [Fact]
        public void Obj_Conectar_rechaza_vacios_y_largos()
        {
            // Starts the Dialogos watcher, so any modal message box that opens during the rejected
            // assignments is closed rather than left blocking the test.
            Dialogos.Cerrar();
            Obj_Conectar c = new Obj_Conectar();
            Assert.Equal("El nombre de usuario no debe estar vacío", Assert.Throws<S_Excepcion>(() => c.Nombre_Usuario = "").Message);
            // 31 characters throw while 30 are kept whole, as the next two lines show, so 30 is
            // the longest password accepted.
            Assert.Throws<S_Excepcion>(() => c.Contrasena = new string('x', 31));
            Assert.Throws<S_Excepcion>(() => c.Base_Datos = null);
            Assert.Throws<S_Excepcion>(() => c.Servidor = "");
            c.Contrasena = new string('x', 30);
            Assert.Equal(30, c.Contrasena.Length);
        }

        [Fact]
        public void Obj_Conectar_duplica_comillas()
        {
            Obj_Conectar c = new Obj_Conectar();
            c.Nombre_Usuario = "O'Brien";
            c.Contrasena = "a'b";
            Assert.Equal("O''Brien", c.Nombre_Usuario);
            Assert.Equal("a''b", c.Contrasena);
        }

        [Fact]
        public void Obj_Conectar_agrega_instancia_segun_Internet()
        {
            Obj_Conectar c = new Obj_Conectar();
            try
            {
                // Internet is a shared application setting. The finally block sets it back to
                // false so later tests see the default.
                Ventas.Properties.Settings.Default.Internet = false;
                c.Servidor = "localhost";
                Assert.Equal("localhost\\SQLEXPRESS", c.Servidor);
                Ventas.Properties.Settings.Default.Internet = true;
                c.Servidor = "servidor.example";
                Assert.Equal("servidor.example\\SQLEXPRESS,1433", c.Servidor);
            }
            finally { Ventas.Properties.Settings.Default.Internet = false; }
        }
    }
}
