/*
 * Handles the case where the server requires a new password. The form holds the connection string
 * it was given. Accept checks that both boxes match, changes the password through that connection,
 * and only then stores the new password in the shared connection settings. It ends with
 * DialogResult OK. If the boxes differ, the S_Excepcion branch is empty, so the form stays open.
 * SQL and other errors are shown and also leave the form open.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Se abre cuando el servidor exige cambiar la contraseña (error 18488): pide la nueva dos veces,
    /// la cambia y deja la conexión lista con ella.
    /// </summary>
    public partial class G_CambiaPassword : Form
    {
        private string connectionString;

        public G_CambiaPassword(string connectionString)
        {
            InitializeComponent();
            this.connectionString = connectionString;
        }

        private void button_aceptar_Click(object sender, EventArgs e)
        {
            try
            {
                if (textBox_contrasena.Text != textBox_confirmacion.Text)
                    throw new S_Excepcion("E", "Las contraseñas no coinciden");
                Obj_Usuario nueva = new Obj_Usuario();
                nueva.Contrasena = textBox_contrasena.Text;
                new BD_Usuario().setCambiaContrasena(connectionString, nueva);
                // This runs after the change succeeds, so a failed change keeps the old password
                // in the connection settings.
                S_ConexionBD.setConnectionString(connectionString, nueva.Contrasena);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (S_Excepcion) { }
            catch (SqlException ex)
            {
                // For SQL errors the message text is the exception's Source; the exception itself
                // is passed along too.
                new Mensaje(TipoMensaje.Error, ex.Source, ex, this);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
        }

        private void button_cancelar_Click(object sender, EventArgs e)
        {
            // DialogResult is not set to OK here, so a caller checking for OK treats cancelling as
            // no change.
            this.Close();
        }
    }
}
