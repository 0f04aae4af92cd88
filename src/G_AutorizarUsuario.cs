/*
 * Edits which companies and permissions a user has. The constructor fills the user grid and adds
 * each company and permission as an unchecked row. Clicking a user row stores the name in usuario
 * and checks the rows that user already has, and Guardar sends the checked rows back. Guardar
 * stays disabled until the first user click, so usuario is set whenever a save runs. Checkbox
 * state lives only in the grids, and clicking another user overwrites it with that user's stored
 * values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Autorizaciones de usuario: del usuario elegido se marcan las empresas para las que puede emitir y sus
    /// permisos (los códigos con que G_Principal.setAcceso2 muestra los menús); guardar reemplaza ambos.
    /// </summary>
    public partial class G_AutorizarUsuario : Form
    {
        /// <summary>
        /// Name of the user last clicked; all reads and saves use it.
        /// </summary>
        private string usuario;

        public G_AutorizarUsuario()
        {
            InitializeComponent();
            // ToTable(false, ...) keeps every row but only the two named columns, so the click
            // handler can read Nombre Usuario by column name.
            dataGridView_usuarios.DataSource = new BD_Usuario().getUsuarios("", "Cualquiera", false, "").DefaultView.ToTable(false, "Nombre Usuario", "Nombre Completo");
            foreach (DataRow r in new BD_Empresa().getEmpresas("", "Cualquiera", true, " order by [Nombre Fantasía]").Rows)
                dataGridView_empresas.Rows.Add(false, r["Código Empresa"], r["Nombre Fantasía"]);
            foreach (DataRow r in new BD_Usuario().getPermisos("", "Cualquiera", "", "[Código Permiso]", true, false).Rows)
                dataGridView_permisos.Rows.Add(false, r["Código Permiso"], r["Permiso"]);
        }

        private void dataGridView_usuarios_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A click on the column header gives index -1 and is ignored.
            if (e.RowIndex < 0)
                return;
            try
            {
                usuario = dataGridView_usuarios.Rows[e.RowIndex].Cells["Nombre Usuario"].Value.ToString();
                label_usuario.Text = "Usuario: " + usuario;
                List<string> empresas = new List<string>();
                foreach (DataRow r in new BD_Usuario().getUsuariosAutorizados(usuario, "Nombre Usuario", "").Rows)
                    empresas.Add(r["Código Empresa"].ToString());
                // Matching is by company code as text; a company absent from the user's list is
                // unchecked.
                foreach (DataGridViewRow fila in dataGridView_empresas.Rows)
                    fila.Cells["DGVAutorizado"].Value = empresas.Contains(fila.Cells["DGVCodEmpresa"].Value.ToString());
                List<string> permisos = new List<string>();
                foreach (DataRow r in new BD_Usuario().getPermisosUsuario(usuario, "Nombre Usuario", "", "").Rows)
                    permisos.Add(r["Código Permiso"].ToString());
                foreach (DataGridViewRow fila in dataGridView_permisos.Rows)
                    fila.Cells["DGVPermitido"].Value = permisos.Contains(fila.Cells["DGVCodPermiso"].Value.ToString());
                button_guardar.Enabled = true;
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al leer las autorizaciones del usuario", ex, this);
            }
        }

        private void button_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Commits a checkbox still in edit mode; otherwise the last click may not yet be
                // in the cell Value read below.
                dataGridView_empresas.EndEdit();
                dataGridView_permisos.EndEdit();
                Obj_Usuario u = new Obj_Usuario();
                u.Nombre_usuario = usuario;
                // One row per checked company, holding the user name and the company code; with
                // none checked, the table is empty.
                DataTable autorizados = new DataTable();
                autorizados.Columns.Add("DGVNombreUsuario");
                autorizados.Columns.Add("DGVCodEmpresa");
                foreach (DataGridViewRow fila in dataGridView_empresas.Rows)
                    if (true.Equals(fila.Cells["DGVAutorizado"].Value))
                        autorizados.Rows.Add(usuario, fila.Cells["DGVCodEmpresa"].Value);
                new BD_Usuario().setUsuarioAutorizado(u, autorizados);

                // Each checked permission becomes its own Obj_Usuario carrying the user name and
                // the permission code.
                List<Obj_Usuario> permisos = new List<Obj_Usuario>();
                foreach (DataGridViewRow fila in dataGridView_permisos.Rows)
                    if (true.Equals(fila.Cells["DGVPermitido"].Value))
                    {
                        Obj_Usuario p = new Obj_Usuario();
                        p.Nombre_usuario = usuario;
                        p.CodPermiso = fila.Cells["DGVCodPermiso"].Value;
                        permisos.Add(p);
                    }
                // Companies are written before permissions. If this call throws, the company call
                // has already run, and the catch shows a single error message.
                new BD_Usuario().setPermisosUsuario(permisos);
                new Mensaje("Autorizaciones del usuario " + usuario + " guardadas.", this);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se pueden guardar las autorizaciones del usuario.", ex, this);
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
