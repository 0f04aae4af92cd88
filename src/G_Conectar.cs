/*
 * Collects the connection data, passes it to BD_Conectar, and treats a non-null
 * StaticHelper.DatosConexion as success. Only then are the server and database names saved to the
 * application settings and the main window registered in StaticHelper. Its menus are then
 * refreshed through setAcceso2, and the dialog closes. Otherwise the dialog stays open.
 */
using System;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Inicio de sesión: servidor, base de datos, usuario y contraseña. Recuerda el servidor y la base
    /// de datos, y al conectar muestra en la ventana principal los menús que permite el usuario.
    /// </summary>
    public partial class G_Conectar : Form
    {
        /// <summary>
        /// Main window whose menus are refreshed after a successful connection.
        /// </summary>
        private G_Principal principal;

        public G_Conectar(G_Principal principal)
        {
            InitializeComponent();
            this.principal = principal;
            // Prefills the server and database from the last successful connection.
            this.textBox_servidor.Text = Properties.Settings.Default.Server;
            this.textBox_baseDatos.Text = Properties.Settings.Default.baseDatos;
        }

        private void button_conectar_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                Obj_Conectar con = new Obj_Conectar();
                con.Servidor = textBox_servidor.Text.Trim();
                con.Base_Datos = textBox_baseDatos.Text.Trim();
                con.Nombre_Usuario = textBox_usuario.Text.Trim();
                con.Contrasena = textBox_contrasena.Text;
                new BD_Conectar().Conectar(con);
                // A null connection after Conectar means the login did not succeed. The dialog
                // stays open and the settings are left unchanged.
                if (StaticHelper.DatosConexion == null)
                    return;

                Properties.Settings.Default.Server = textBox_servidor.Text.Trim();
                Properties.Settings.Default.baseDatos = textBox_baseDatos.Text.Trim();
                Properties.Settings.Default.Save();
                new BD_Usuario().setVersion();
                // The main window is registered in StaticHelper before setAcceso2 runs.
                StaticHelper.VentanaPrincipal = principal;
                principal.setAcceso2();
                this.Close();
            }
            catch (S_Excepcion) { }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
            finally { this.Cursor = Cursors.Default; }
        }

        private void button_cancelar_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
