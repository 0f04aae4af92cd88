using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Ventas
{
    /// <summary>
    /// Acerca de: nombre, versión y copyright del programa leídos del ensamblado (como SplashForm), el logo
    /// y los cambios de esta versión (Cambios.txt, junto al programa). Se muestra también en la primera
    /// ejecución de una versión nueva instalada por ClickOnce (G_Principal.DisplayChangeLog).
    /// </summary>
    public partial class G_Acercade : Form
    {
        public G_Acercade()
        {
            InitializeComponent();
            Assembly a = Assembly.GetExecutingAssembly();
            label_nombre.Text = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(a, typeof(AssemblyProductAttribute))).Product;
            label_version.Text = string.Format("Versión {0}", a.GetName().Version.ToString());
            label_copyright.Text = ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(a, typeof(AssemblyCopyrightAttribute))).Copyright;
            textBox_cambios.Text = File.ReadAllText(Path.Combine(Path.GetDirectoryName(a.Location), "Cambios.txt"));
        }

        private void button_cerrar_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
