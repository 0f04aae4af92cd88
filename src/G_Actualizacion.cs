using System;
using System.Deployment.Application;
using System.Reflection;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Buscar Actualizaciones: pregunta a ClickOnce si hay una versión nueva y la instala cuando el usuario
    /// acepta. Si el programa no fue instalado por ClickOnce la búsqueda lanza una excepción, y
    /// G_Principal avisa que no se pueden buscar actualizaciones.
    /// </summary>
    public partial class G_Actualizacion : Form
    {
        private readonly ApplicationDeployment despliegue;

        public G_Actualizacion()
        {
            InitializeComponent();
            label_versionActual.Text = "Versión instalada: " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            despliegue = ApplicationDeployment.CurrentDeployment;
            UpdateCheckInfo info = despliegue.CheckForUpdate();
            if (info.UpdateAvailable)
            {
                label_resultado.Text = "Hay una versión nueva disponible: " + info.AvailableVersion.ToString() + ". ¿Desea actualizar?";
                button_actualizar.Enabled = true;
            }
            else
                label_resultado.Text = "El programa está actualizado.";
        }

        private void button_actualizar_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                despliegue.Update();
                button_actualizar.Enabled = false;
                new Mensaje("Actualización instalada. Reinicie el programa para usar la versión nueva.", this);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se puede actualizar el programa.", ex, this);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void button_cerrar_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
