using System;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Util
{
    /// <summary>
    /// Muestra un mensaje al usuario, sobre la ventana indicada. El tipo decide el título y el icono;
    /// la explicación de la excepción (su Source) y su mensaje, si dicen algo más, se agregan al texto.
    /// </summary>
    public class Mensaje
    {
        public Mensaje(string mensaje, IWin32Window ventana)
            : this(TipoMensaje.Informacion, mensaje, null, ventana)
        {
        }

        public Mensaje(TipoMensaje tipo, string mensaje, IWin32Window ventana)
            : this(tipo, mensaje, null, ventana)
        {
        }

        public Mensaje(TipoMensaje tipo, string mensaje, Exception ex, IWin32Window ventana)
        {
            string texto = mensaje;
            string explicacion = Explicacion(ex);
            if (explicacion != null && explicacion != mensaje)
                texto += "\n\n" + explicacion;
            if (ex != null && ex.Message != mensaje)
                texto += "\n\n" + Detalle(ex);

            string titulo;
            MessageBoxIcon icono;
            switch (tipo)
            {
                case TipoMensaje.Error: titulo = "Error"; icono = MessageBoxIcon.Error; break;
                case TipoMensaje.INTERNO: titulo = "Error interno"; icono = MessageBoxIcon.Error; break;
                case TipoMensaje.Peligro: titulo = "Peligro"; icono = MessageBoxIcon.Error; break;
                case TipoMensaje.Advertencia: titulo = "Advertencia"; icono = MessageBoxIcon.Warning; break;
                case TipoMensaje.Alerta: titulo = "Alerta"; icono = MessageBoxIcon.Warning; break;
                case TipoMensaje.Aviso: titulo = "Aviso"; icono = MessageBoxIcon.Information; break;
                default: titulo = "Información"; icono = MessageBoxIcon.Information; break;
            }

            // Desde otro hilo el mensaje se muestra en el hilo de la ventana dueña.
            Control control = ventana as Control;
            if (control != null && control.InvokeRequired)
                control.Invoke((MethodInvoker)delegate { MessageBox.Show(ventana, texto, titulo, MessageBoxButtons.OK, icono); });
            else
                MessageBox.Show(ventana, texto, titulo, MessageBoxButtons.OK, icono);
        }

        /// <summary>
        /// El mensaje de la excepción; de una SqlException, los textos del servidor, una vez cada uno (el
        /// Message de la SqlException de Mono los repite).
        /// </summary>
        private static string Detalle(Exception ex)
        {
            SqlException sql = ex as SqlException;
            if (sql == null || sql.Errors.Count == 0)
                return ex.Message;
            return string.Join("\n", sql.Errors.Cast<SqlError>().Select(e => e.Message));
        }

        /// <summary>
        /// La explicación que los BD_* dejan en Source ("Esa lista de precio ya existe!"). Se lee del campo de
        /// Exception porque SqlException responde Source con el nombre de su proveedor; sin explicación el
        /// campo está vacío o nombra el ensamblado que lanzó la excepción.
        /// </summary>
        private static string Explicacion(Exception ex)
        {
            if (ex == null)
                return null;
            string fuente = (string)typeof(Exception).GetField("_source", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ex);
            if (string.IsNullOrEmpty(fuente))
                return null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                if (a.GetName().Name == fuente)
                    return null;
            return fuente;
        }
    }
}
