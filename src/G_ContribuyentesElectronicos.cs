using System;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Contribuyentes electrónicos: consulta el registro del SII (RUT, razón social, resolución y email de
    /// intercambio de DTE); el texto buscado puede ser parte del RUT, del nombre o del email.
    /// </summary>
    public partial class G_ContribuyentesElectronicos : Form
    {
        public G_ContribuyentesElectronicos()
        {
            InitializeComponent();
            buscar();
        }

        private void buscar()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                dataGridView_contribuyentes.DataSource = new BD_Cliente().getContribuyentesElectronicos(textBox_filtroValor.Text, "Cualquiera");
                Utilidades.FillAllCells(dataGridView_contribuyentes, true);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al obtener los contribuyentes electrónicos", ex, this);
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
