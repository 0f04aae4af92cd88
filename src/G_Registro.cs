/*
 * Read-only activity log viewer. The constructor sets the range to the last month, fills the user
 * combo with "Cualquiera" followed by the users from BD_Registro, and runs a first search. Each
 * search sends the combo text and both picker dates to getRegistro and binds the returned table to
 * the grid.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Registro de Actividades: lo que los usuarios guardaron (guías, facturas, notas, envíos), por usuario y
    /// fechas. Sólo lectura.
    /// </summary>
    public partial class G_Registro : Form
    {
        public G_Registro()
        {
            InitializeComponent();
            dateTimePicker_desde.Value = DateTime.Today.AddMonths(-1);
            dateTimePicker_hasta.Value = DateTime.Today;
            comboBox_usuario.Items.Add("Cualquiera");
            // Selected before the users are loaded, so the combo still shows "Cualquiera" and the
            // first search still runs if loading the users fails.
            comboBox_usuario.SelectedIndex = 0;
            try
            {
                foreach (DataRow r in new BD_Registro().getUsuariosRegistro().Rows)
                    comboBox_usuario.Items.Add(r["Usuario"].ToString());
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al cargar los usuarios", ex, this);
            }
            buscar();
        }

        private void buscar()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Text is the displayed item, so the first entry reaches getRegistro as the
                // literal "Cualquiera"; what that string matches is decided inside getRegistro.
                dataGridView_registro.DataSource = new BD_Registro().getRegistro(comboBox_usuario.Text, dateTimePicker_desde.Value, dateTimePicker_hasta.Value);
                Utilidades.FillAllCells(dataGridView_registro, true);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al leer el registro de actividades", ex, this);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void button_buscar_Click(object sender, EventArgs e)
        {
            buscar();
        }

        private void button_cerrar_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
