using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Ventas.Tests
{
    /// <summary>
    /// Cierra, como lo haría el usuario, los cuadros de mensaje que el programa muestra durante una
    /// prueba, y guarda su título para que la prueba lo revise.
    /// </summary>
    public static class Dialogos
    {
        public static readonly List<string> Titulos = new List<string>();
        private static Thread vigilante;

        public static void Cerrar()
        {
            lock (Titulos)
            {
                Titulos.Clear();
                if (vigilante != null) return;
                vigilante = new Thread(Vigilar) { IsBackground = true };
                vigilante.Start();
            }
        }

        private static void Vigilar()
        {
            while (true)
            {
                Thread.Sleep(100);
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList().Where(f => f.Modal && f.GetType().Name == "MessageBoxForm"))
                {
                    lock (Titulos) Titulos.Add(f.Text);
                    f.BeginInvoke(new Action(f.Close));
                }
            }
        }
    }
}
