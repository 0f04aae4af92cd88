using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Ventas.Tests
{
    /// <summary>
    /// Hace de usuario frente a las ventanas modales que el programa abre durante una prueba: cierra
    /// los cuadros de mensaje (y guarda su título y su texto, que Mono tiene en el campo msgbox_text) y responde
    /// los formularios que la prueba indica (también un cuadro de mensaje, por "MessageBoxForm").
    /// </summary>
    public static class Dialogos
    {
        public static readonly List<string> Titulos = new List<string>();
        public static readonly List<string> Mensajes = new List<string>();
        private static readonly Dictionary<string, Action<Form>> respuestas = new Dictionary<string, Action<Form>>();
        private static Thread vigilante;
        // Un cuadro que tarda en cerrarse sigue visible en la vuelta siguiente: se anota una sola vez.
        private static readonly HashSet<Form> vistos = new HashSet<Form>();

        public static void Cerrar()
        {
            lock (Titulos)
            {
                Titulos.Clear();
                Mensajes.Clear();
                respuestas.Clear();
                if (vigilante != null) return;
                vigilante = new Thread(Vigilar) { IsBackground = true };
                vigilante.Start();
            }
        }

        public static void Responder(string formulario, Action<Form> respuesta)
        {
            Cerrar();
            lock (Titulos) respuestas[formulario] = respuesta;
        }

        public static T Control<T>(Form f, string nombre) where T : Control
        {
            return (T)f.Controls.Find(nombre, true)[0];
        }

        private static void Vigilar()
        {
            while (true)
            {
                Thread.Sleep(100);
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList().Where(f => f.Modal && f.Visible))
                {
                    Action<Form> respuesta;
                    lock (Titulos)
                    {
                        if (f.GetType().Name == "MessageBoxForm")
                        {
                            bool nuevo = vistos.Add(f);
                            if (nuevo)
                            {
                                Titulos.Add(f.Text);
                                Mensajes.Add(f.Text + ": " + f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                            }
                            // Uno que aún no se cierra se vuelve a cerrar.
                            if (nuevo && respuestas.TryGetValue(f.GetType().Name, out respuesta))
                                respuestas.Remove(f.GetType().Name);
                            else
                                respuesta = m => m.Close();
                        }
                        else if (respuestas.TryGetValue(f.GetType().Name, out respuesta))
                            respuestas.Remove(f.GetType().Name);
                        else
                            continue;
                    }
                    f.BeginInvoke(respuesta, f);
                }
            }
        }
    }
}
