using System;
using System.Windows.Forms;

namespace Util
{
    /// <summary>
    /// Muestra un mensaje al usuario, sobre la ventana indicada. El tipo decide el título y el icono;
    /// el mensaje de la excepción, si dice algo más, se agrega al texto.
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
            if (ex != null && ex.Message != mensaje)
                texto += "\n\n" + ex.Message;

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
    }
}
