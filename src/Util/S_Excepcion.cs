using System;
using System.Windows.Forms;

namespace Util
{
    /// <summary>
    /// Excepción que además muestra su mensaje al usuario: "E" como error, "I" como información.
    /// Sin mensaje no muestra nada (se usa para hacer preguntas con Pregunta).
    /// </summary>
    public class S_Excepcion : Exception
    {
        public S_Excepcion()
        {
        }

        public S_Excepcion(string tipo, string mensaje) : base(mensaje)
        {
            if (tipo == "I")
                MessageBox.Show(mensaje, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show(mensaje, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public DialogResult Pregunta(string pregunta, string titulo)
        {
            return MessageBox.Show(pregunta, titulo, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
    }
}
