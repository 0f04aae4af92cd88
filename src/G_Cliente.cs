/*
 * Lets the user search clients into a grid, load one into the edit fields, and insert or update it
 * with its branches and consumption points through BD_Cliente and BD_Sucursal. The field cliente
 * holds the loaded client, and branch and point listings and saves attach to it. Their tabs are
 * enabled only after cargarCliente succeeds, and limpiarCliente resets the field and disables them
 * again. In each edit area an empty code box means insert and a filled one means update. After a
 * save the data is read back from the database, and errors are reported through Mensaje.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Util;
using static Ventas.Listados;

namespace Ventas
{
    /// <summary>
    /// Clientes y Sucursales: busca clientes; crea y modifica un cliente (rut, lista de precios, factor
    /// precio), sus sucursales y sus puntos de consumo. Sin código, guardar crea; con código, actualiza.
    /// </summary>
    public partial class G_Cliente : Form
    {
        /// <summary>
        /// Client currently loaded. It starts as an empty object, is replaced only by cargarCliente
        /// after a detail row loads, and is reset by limpiarCliente.
        /// </summary>
        private Obj_Cliente cliente = new Obj_Cliente();

        public G_Cliente()
        {
            InitializeComponent();
            // Selecting the first column keeps comboBox_columna.Text non-empty, since
            // button_buscar_Click passes it as the column to filter on.
            comboBox_columna.SelectedIndex = 0;
            try
            {
                // If loading the list names fails, the error is reported but the form still opens
                // with an empty price list combo.
                comboBox_listaPrecio.DataSource = new BD_ListaPrecio().getNombresListas(false);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al cargar las listas de precio", ex, this);
            }
            // Starting in the new-client state also disables the branch and point tabs until a
            // client is loaded.
            limpiarCliente();
        }

        private void button_buscar_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Passes the trimmed filter text, the selected column name, the vigente checkbox
                // and a fixed sort by Razón Social to the query.
                dataGridView_clientes.DataSource = new BD_Cliente().getClientes(textBox_filtroValor.Text.Trim(), comboBox_columna.Text, checkBox_vigentes.Checked, "", " order by [Razón Social]");
                // Clears the grid's default selection so no row looks chosen before the user
                // clicks one.
                dataGridView_clientes.ClearSelection();
                Utilidades.FillAllCells(dataGridView_clientes, false);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al buscar los clientes", ex, this);
            }
            finally
            {
                // The wait cursor is restored here whether or not the search failed.
                Cursor = Cursors.Default;
            }
        }

        private void dataGridView_clientes_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks arrive with RowIndex -1 and are ignored.
            if (e.RowIndex < 0)
                return;
            DataGridViewRow fila = dataGridView_clientes.Rows[e.RowIndex];
            // The full rut is built from two grid cells: for example, Rut 12345678 and Dv 5 give
            // 12345678-5.
            cargarCliente(fila.Cells["Código Cliente"].Value, fila.Cells["Rut"].Value + "-" + fila.Cells["Dv"].Value);
        }

        /// <summary>
        /// El detalle del cliente trae el rut sin dígito verificador; el rut completo viene de quien llama.
        /// </summary>
        private void cargarCliente(object codigo, string rutCompleto)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                Obj_Cliente cl = new Obj_Cliente();
                cl.CodCliente = codigo.ToString();
                // Rows[0] throws when the code finds no row. The catch reports it, and the field
                // cliente keeps the previous client.
                DataRow r = new BD_Cliente().getDetalleCliente(cl).Rows[0];
                textBox_codigo.Text = r["Código Cliente"].ToString();
                textBox_rut.Text = rutCompleto;
                textBox_razonSocial.Text = r["Razón Social"].ToString();
                textBox_giro.Text = r["Giro"].ToString();
                textBox_nombreFantasia.Text = r["Nombre Fantasía"].ToString();
                textBox_direccion.Text = r["Dirección Facturación"].ToString();
                textBox_comuna.Text = r["Comuna Facturación"].ToString();
                textBox_ciudad.Text = r["Ciudad Facturación"].ToString();
                textBox_telefono.Text = r["Teléfono"].ToString();
                textBox_email.Text = r["Email"].ToString();
                // FindStringExact returns -1 when the stored list name is not in the combo, which
                // leaves no list selected.
                comboBox_listaPrecio.SelectedIndex = comboBox_listaPrecio.FindStringExact(r["Lista Precios"].ToString());
                textBox_factorPrecio.Text = r["Factor Precio"].ToString();
                // A DBNull or non-bool Vigente value reads as unchecked.
                checkBox_vigente.Checked = r["Vigente"] is bool && (bool)r["Vigente"];
                // Assigned only after every field filled without error, so the branch and point
                // loads below query this client's code.
                cliente = cl;
                tabPage_sucursales.Enabled = tabPage_puntosConsumo.Enabled = true;
                cargarSucursales();
                cargarPuntosConsumo();
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al obtener el cliente", ex, this);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void limpiarCliente()
        {
            // Only TextBoxes placed directly on the client tab are cleared, not ones nested inside
            // other containers.
            foreach (Control c in tabPage_cliente.Controls)
                if (c is TextBox)
                    c.Text = "";
            comboBox_listaPrecio.SelectedIndex = -1;
            // Defaults for a new client are a price factor of 1 and vigente checked.
            textBox_factorPrecio.Text = "1";
            checkBox_vigente.Checked = true;
            // A fresh object, together with the disabled tabs below, keeps branches and points
            // from being saved against the previous client.
            cliente = new Obj_Cliente();
            dataGridView_sucursales.DataSource = null;
            dataGridView_puntosConsumo.DataSource = null;
            limpiarSucursal();
            limpiarPunto();
            tabPage_sucursales.Enabled = tabPage_puntosConsumo.Enabled = false;
        }

        private void button_nuevo_Click(object sender, EventArgs e)
        {
            limpiarCliente();
            // Clears the search grid selection so it no longer highlights the previous client.
            dataGridView_clientes.ClearSelection();
            textBox_rut.Focus();
        }

        private void button_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                Obj_Cliente cl = new Obj_Cliente();
                Opciones opcion = Opciones.Insertar;
                // An empty code box means insert. Otherwise the code identifies the client row to
                // update.
                if (textBox_codigo.Text != "")
                {
                    cl.CodCliente = textBox_codigo.Text;
                    opcion = Opciones.Actualizar;
                }
                // Dots are removed before validation, so 12.345.678-5 becomes 12345678-5.
                cl.RutCompleto = textBox_rut.Text.Replace(".", "").Trim();
                // Validation runs before the other fields are read. An S_Excepcion raised in this
                // try is caught below with no further message, while other exceptions are
                // reported.
                cl.Validar_Rut();
                cl.RazonSocial = textBox_razonSocial.Text;
                cl.Giro = textBox_giro.Text;
                cl.NombreFantasia = textBox_nombreFantasia.Text;
                cl.DireccionFacturacion = textBox_direccion.Text;
                cl.ComunaFacturacion = textBox_comuna.Text;
                cl.CiudadFacturacion = textBox_ciudad.Text;
                cl.Telefono = textBox_telefono.Text;
                cl.Email = textBox_email.Text;
                cl.FactorPrecio = textBox_factorPrecio.Text.Trim();
                cl.Vigente = checkBox_vigente.Checked;
                Obj_ListaPrecio l = new Obj_ListaPrecio();
                // With no list chosen, Descripcion stays unset on the Obj_ListaPrecio passed to
                // setCliente.
                if (comboBox_listaPrecio.Text != "")
                    l.Descripcion = comboBox_listaPrecio.Text;

                new BD_Cliente().setCliente(cl, l, opcion);

                // Un cliente nuevo se vuelve a leer por su rut para conocer el código que le dio la base de datos.
                object codigo = cl.CodCliente;
                if (opcion == Opciones.Insertar)
                    codigo = new BD_Cliente().getClientes(cl.Rut.ToString(), "Rut", false, "", " order by [Código Cliente] desc").Rows[0]["Código Cliente"];
                // Reloading rebuilds the rut from cl.Rut and cl.Dv and, for a newly inserted
                // client, enables the branch and point tabs.
                cargarCliente(codigo, cl.Rut + "-" + cl.Dv);
                // Reruns the search with the current filter so the grid shows the saved values.
                button_buscar_Click(sender, e);
                new Mensaje("Cliente guardado.", this);
            }
            catch (S_Excepcion) { }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se puede guardar el cliente.", ex, this);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void cargarSucursales()
        {
            // Lists the branches of the current client, passing false as the second argument.
            dataGridView_sucursales.DataSource = new BD_Sucursal().getSucursal(cliente, false);
            dataGridView_sucursales.ClearSelection();
            Utilidades.FillAllCells(dataGridView_sucursales, false);
            // Clearing the branch fields after every reload means the next branch save inserts
            // unless a row is clicked.
            limpiarSucursal();
        }

        private void limpiarSucursal()
        {
            foreach (Control c in tabPage_sucursales.Controls)
                if (c is TextBox)
                    c.Text = "";
            checkBox_vigenteSucursal.Checked = true;
        }

        private void dataGridView_sucursales_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            try
            {
                Obj_Sucursal su = new Obj_Sucursal();
                // Only the code is taken from the grid. The branch details are read again from the
                // database.
                su.CodSucursal = dataGridView_sucursales.Rows[e.RowIndex].Cells["Código Sucursal"].Value.ToString();
                DataRow r = new BD_Sucursal().getSucursal(su).Rows[0];
                textBox_codSucursal.Text = r["Código Sucursal"].ToString();
                textBox_nombreSucursal.Text = r["Nombre Sucursal"].ToString();
                textBox_direccionSucursal.Text = r["Dirección"].ToString();
                textBox_comunaSucursal.Text = r["Comuna"].ToString();
                textBox_telefono1.Text = r["Teléfono1"].ToString();
                textBox_telefono2.Text = r["Teléfono2"].ToString();
                textBox_fax.Text = r["Fax"].ToString();
                textBox_emailSucursal.Text = r["Email"].ToString();
                // A DBNull or non-bool Vigente value reads as unchecked.
                checkBox_vigenteSucursal.Checked = r["Vigente"] is bool && (bool)r["Vigente"];
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al obtener la sucursal", ex, this);
            }
        }

        private void button_nuevaSucursal_Click(object sender, EventArgs e)
        {
            limpiarSucursal();
            dataGridView_sucursales.ClearSelection();
            textBox_nombreSucursal.Focus();
        }

        private void button_guardarSucursal_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                Obj_Sucursal su = new Obj_Sucursal();
                Opciones opcion = Opciones.Insertar;
                // An empty code box means a new branch. Otherwise that branch is updated.
                if (textBox_codSucursal.Text != "")
                {
                    su.CodSucursal = textBox_codSucursal.Text;
                    opcion = Opciones.Actualizar;
                }
                su.NombreSucursal = textBox_nombreSucursal.Text;
                su.Direccion = textBox_direccionSucursal.Text;
                su.Comuna = textBox_comunaSucursal.Text;
                su.Telefono1 = textBox_telefono1.Text;
                su.Telefono2 = textBox_telefono2.Text;
                su.Fax = textBox_fax.Text;
                su.Email = textBox_emailSucursal.Text;
                su.Vigente = checkBox_vigenteSucursal.Checked;
                // The branch is saved under the client in the field cliente, which holds a loaded
                // client whenever this tab is enabled.
                new BD_Sucursal().setSucursal(su, cliente, opcion);
                // Reloading the list also clears the edit fields, ready for a new branch.
                cargarSucursales();
                new Mensaje("Sucursal guardada.", this);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se puede guardar la sucursal.", ex, this);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void cargarPuntosConsumo()
        {
            // Reached only through cargarCliente after cliente has a code. It filters points on
            // the Código Cliente column with that code.
            dataGridView_puntosConsumo.DataSource = new BD_Cliente().getPuntosConsumo(cliente.CodCliente.ToString(), "Código Cliente", false, "", "[Código Punto]");
            dataGridView_puntosConsumo.ClearSelection();
            Utilidades.FillAllCells(dataGridView_puntosConsumo, false);
            limpiarPunto();
        }

        private void limpiarPunto()
        {
            foreach (Control c in tabPage_puntosConsumo.Controls)
                if (c is TextBox)
                    c.Text = "";
            checkBox_vigentePunto.Checked = true;
        }

        private void dataGridView_puntosConsumo_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            DataGridViewRow fila = dataGridView_puntosConsumo.Rows[e.RowIndex];
            // Points are filled straight from the grid cells with no extra query. DBNull cells
            // become empty text.
            textBox_codPunto.Text = fila.Cells["Código Punto"].Value.ToString();
            textBox_nombrePunto.Text = fila.Cells["Nombre Punto"].Value.ToString();
            textBox_direccionPunto.Text = fila.Cells["Dirección"].Value.ToString();
            textBox_comunaPunto.Text = fila.Cells["Comuna"].Value.ToString();
            textBox_observacion.Text = fila.Cells["Observación"].Value.ToString();
            checkBox_vigentePunto.Checked = fila.Cells["Vigente"].Value is bool && (bool)fila.Cells["Vigente"].Value;
        }

        private void button_nuevoPunto_Click(object sender, EventArgs e)
        {
            limpiarPunto();
            dataGridView_puntosConsumo.ClearSelection();
            textBox_nombrePunto.Focus();
        }

        private void button_guardarPunto_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Un punto nuevo va sin código: lo da la base de datos.
                Obj_PuntoConsumo p = new Obj_PuntoConsumo(true);
                p.CodPunto = textBox_codPunto.Text;
                // An empty code box means insert, and CodPunto is still assigned the empty text.
                Opciones opcion = textBox_codPunto.Text == "" ? Opciones.Insertar : Opciones.Actualizar;
                p.NombrePunto = textBox_nombrePunto.Text;
                p.Direccion = textBox_direccionPunto.Text;
                p.Comuna = textBox_comunaPunto.Text;
                p.Observacion = textBox_observacion.Text;
                p.Vigente = checkBox_vigentePunto.Checked;
                // The point is saved under the client held in the field cliente.
                new BD_Cliente().setPuntoConsumo(p, cliente, opcion);
                // Reloading the list also clears the point fields.
                cargarPuntosConsumo();
                new Mensaje("Punto de consumo guardado.", this);
            }
            catch (S_Excepcion) { }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se puede guardar el punto de consumo.", ex, this);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
