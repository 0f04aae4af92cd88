/*
 * Maintains price lists in a single form: the grid lists them all, a row click loads one into the
 * editor, and Guardar writes it. The read-only code box decides the operation. It is empty after
 * Nueva or after a save, which makes Guardar insert, and it holds a list's code after a grid
 * click, which makes Guardar update that list.
 */
using System;
using System.Windows.Forms;
using Util;
using static Ventas.Listados;

namespace Ventas
{
    /// <summary>
    /// Administrar Listas de Precio: crea una lista, le cambia el nombre o la retira (sin vigencia).
    /// Sin código, guardar crea la lista; con código, la actualiza.
    /// </summary>
    public partial class G_ListaPrecio : Form
    {
        public G_ListaPrecio()
        {
            InitializeComponent();
            cargarListas();
            limpiar();
        }

        private void cargarListas()
        {
            try
            {
                // FillAllCells runs after binding so the columns fit the loaded data.
                dataGridView_listas.DataSource = new BD_ListaPrecio().getListaPrecio("", "Cualquiera", false, null);
                Utilidades.FillAllCells(dataGridView_listas, true);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al obtener las listas de precio", ex, this);
            }
        }

        /// <summary>
        /// Clearing the code box is what switches the next Guardar back to an insert.
        /// </summary>
        private void limpiar()
        {
            textBox_codigo.Clear();
            textBox_descripcion.Clear();
            checkBox_vigente.Checked = true;
            dataGridView_listas.ClearSelection();
        }

        private void dataGridView_listas_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            DataGridViewRow fila = dataGridView_listas.Rows[e.RowIndex];
            textBox_codigo.Text = fila.Cells["Código Lista"].Value.ToString();
            textBox_descripcion.Text = fila.Cells["Descripción Lista"].Value.ToString();
            // A Vigente value that is not a bool, such as a database null, loads as unchecked.
            checkBox_vigente.Checked = fila.Cells["Vigente"].Value is bool && (bool)fila.Cells["Vigente"].Value;
        }

        private void button_nueva_Click(object sender, EventArgs e)
        {
            limpiar();
            textBox_descripcion.Focus();
        }

        private void button_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                Obj_ListaPrecio l = new Obj_ListaPrecio();
                Opciones opcion = Opciones.Insertar;
                // The code box is read-only, so it only gets a value from a grid click.
                if (textBox_codigo.Text != "")
                {
                    l.CodLista = textBox_codigo.Text;
                    opcion = Opciones.Actualizar;
                }
                l.Descripcion = textBox_descripcion.Text;
                l.Vigente = checkBox_vigente.Checked;
                new BD_ListaPrecio().setListaPrecio(l, opcion);
                // The grid is reloaded and the editor cleared, so a second Guardar does not update
                // the same list again.
                cargarListas();
                limpiar();
                new Mensaje("Lista de precios guardada.", this);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se puede guardar la lista de precios.", ex, this);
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
