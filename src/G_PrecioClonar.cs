/*
 * Dialog that clones a price list. The constructor takes the source list and shows its description
 * read-only. The Clonar button builds a new list object that carries only the typed name, then
 * passes both lists to BD_ListaPrecio.clonarLista.
 */
using System;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Clona una lista de precios con sus precios en una lista nueva con el nombre que se indique.
    /// </summary>
    public partial class G_PrecioClonar : Form
    {
        private Obj_ListaPrecio lista;

        public G_PrecioClonar(Obj_ListaPrecio lista)
        {
            InitializeComponent();
            this.lista = lista;
            textBox_listaOrigen.Text = lista.Descripcion.ToString();
        }

        private void button_clonar_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                Obj_ListaPrecio nueva = new Obj_ListaPrecio();
                nueva.Descripcion = textBox_nuevaLista.Text;
                // Close runs only when this call returns without throwing; on an exception the
                // error is shown and the dialog stays open, so the user can change the name and
                // retry.
                new BD_ListaPrecio().clonarLista(lista, nueva);
                new Mensaje("Se clonó " + lista.Descripcion + " en " + nueva.Descripcion + ".", this);
                Close();
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se puede clonar la lista.", ex, this);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void button_cancelar_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
