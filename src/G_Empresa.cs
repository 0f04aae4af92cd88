/*
 * Lists the issuing companies in a grid. Clicking a row copies its SII fields into the editing
 * controls and loads its addresses and authorized document types. Saving builds an Obj_Empresa
 * from those controls, writes it with the Actualizar option and may add the one document type
 * chosen in the combo, then reloads the lists. Sincronizar asks the data layer to refresh the
 * companies and then reloads the grid. Both combos are filled once in the constructor, each with a
 * blank first entry that stands for no selection.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Administrar Empresas: las empresas emisoras y sus direcciones (copiadas de la base maestra con
    /// "Sincronizar"); de la empresa elegida se editan sus datos SII (certificado, resolución, sucursal SII,
    /// actividad económica, sitio web) y se le agrega un tipo de DTE autorizado.
    /// </summary>
    public partial class G_Empresa : Form
    {
        public G_Empresa()
        {
            InitializeComponent();
            // Every certificate is loaded. A new empty row is inserted at index 0 so that a
            // company can show no certificate.
            DataTable certificados = new BD_Certificado().getCertificados("", "Cualquiera", false, "");
            certificados.Rows.InsertAt(certificados.NewRow(), 0);
            comboBox_certificado.DisplayMember = "Nombre Descriptivo";
            comboBox_certificado.ValueMember = "Código Certificado";
            // DataSource is set after DisplayMember and ValueMember, so the binding uses those
            // columns from the start.
            comboBox_certificado.DataSource = certificados;
            // An empty first item means no document type is added. button_guardar checks for Text
            // != "".
            comboBox_tipoDocumento.Items.Add("");
            comboBox_tipoDocumento.Items.AddRange(new BD_Util().getCodigosTipoDTElectronicos());
            cargarEmpresas();
        }

        private void cargarEmpresas()
        {
            // Loads every company ordered by code. CellClick reads this grid's cells by column
            // name.
            dataGridView_empresas.DataSource = new BD_Empresa().getEmpresas("", "Cualquiera", false, " order by [Código Empresa]");
        }

        private void dataGridView_empresas_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on the column header arrive with RowIndex -1 and are ignored.
            if (e.RowIndex < 0)
                return;
            try
            {
                DataGridViewRow fila = dataGridView_empresas.Rows[e.RowIndex];
                string codigo = fila.Cells["Código Empresa"].Value.ToString();
                textBox_codigo.Text = codigo;
                textBox_razonSocial.Text = fila.Cells["Razón Social"].Value.ToString();
                // Resets to the blank row first. A company whose certificate is not in the list
                // then shows blank, not the previous company's certificate. The loop compares
                // codes as strings.
                comboBox_certificado.SelectedIndex = 0;
                foreach (DataRowView c in comboBox_certificado.Items)
                    if (c["Código Certificado"].ToString() == fila.Cells["Código Certificado"].Value.ToString())
                        comboBox_certificado.SelectedItem = c;
                // Equals(true) shows DBNull and false both as unchecked.
                checkBox_facturacionElectronica.Checked = fila.Cells["Facturación Electrónica"].Value.Equals(true);
                textBox_numeroResolucion.Text = fila.Cells["Número Resolución SII"].Value.ToString();
                // A null resolution date shows today's date. Saving then writes that date, because
                // button_guardar reads the picker.
                dateTimePicker_fechaResolucion.Value = fila.Cells["Fecha Resolución SII"].Value as DateTime? ?? DateTime.Today;
                textBox_codigoSucursal.Text = fila.Cells["Código Sucursal SII"].Value.ToString();
                textBox_nombreSucursal.Text = fila.Cells["Nombre Sucursal SII"].Value.ToString();
                textBox_codigoActividad.Text = fila.Cells["Código Actividad Económica"].Value.ToString();
                textBox_sitioWeb.Text = fila.Cells["Sitio Web"].Value.ToString();
                // Reset so that a type chosen for a previous company is not added to this one on
                // save.
                comboBox_tipoDocumento.SelectedIndex = 0;

                DataTable direcciones = new BD_Empresa().getDirecciones(codigo, "Código Empresa", false, "");
                dataGridView_direcciones.DataSource = direcciones;
                // De cada dirección se muestran sus columnas; las de la empresa ya están arriba.
                foreach (DataGridViewColumn c in dataGridView_direcciones.Columns)
                    c.Visible = c.Index >= direcciones.Columns["Código Dirección"].Ordinal;
                // Keeps only the type and description columns. Passing false to ToTable keeps
                // duplicate rows.
                dataGridView_documentos.DataSource = new BD_Empresa().getDocumentosAutorizados(codigo, "Código Empresa", "").DefaultView.ToTable(false, "Tipo Documento", "Descripción");
                // Enabled once a company's fields are loaded, so textBox_codigo holds a code when
                // saving.
                button_guardar.Enabled = true;
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al leer la empresa", ex, this);
            }
        }

        private void button_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                Obj_Empresa em = new Obj_Empresa();
                em.CodEmpresa = textBox_codigo.Text;
                // When the blank first row is selected, the value comes from that empty row.
                em.CodCertificado = comboBox_certificado.SelectedValue;
                em.FacturacionElectronica = checkBox_facturacionElectronica.Checked;
                em.NumeroResolucionSII = textBox_numeroResolucion.Text;
                // Only the date part is stored, without the time.
                em.FechaResolucionSII = dateTimePicker_fechaResolucion.Value.Date;
                em.CodigoSucursalSII = textBox_codigoSucursal.Text;
                em.NombreSucursalSII = textBox_nombreSucursal.Text;
                em.CodigoActividadEconomica = textBox_codigoActividad.Text;
                em.SitioWeb = textBox_sitioWeb.Text;
                // DocumentosAutorizados is set only when a type is chosen, so each save adds at
                // most one authorized type. Example: with code "7" in textBox_codigo and a type
                // chosen, the table gets one row ("7", combo text).
                if (comboBox_tipoDocumento.Text != "")
                {
                    em.DocumentosAutorizados = new DataTable();
                    em.DocumentosAutorizados.Columns.Add("Código Empresa");
                    em.DocumentosAutorizados.Columns.Add("Código TipoDT");
                    em.DocumentosAutorizados.Rows.Add(em.CodEmpresa, comboBox_tipoDocumento.Text);
                }
                // The option is passed as the enum member's name string.
                new BD_Empresa().setEmpresa(em, Listados.Opciones.Actualizar.ToString());
                cargarEmpresas();
                // Refreshes the authorized types in the same two-column form as CellClick. The
                // combo is reset so that a repeated save does not submit the same type again.
                dataGridView_documentos.DataSource = new BD_Empresa().getDocumentosAutorizados(textBox_codigo.Text, "Código Empresa", "").DefaultView.ToTable(false, "Tipo Documento", "Descripción");
                comboBox_tipoDocumento.SelectedIndex = 0;
                new Mensaje("Empresa guardada.", this);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se puede guardar la empresa.", ex, this);
            }
            finally
            {
                // Runs after both success and error, so the wait cursor never stays on.
                Cursor = Cursors.Default;
            }
        }

        private void button_sincronizar_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Only the company grid is reloaded afterwards. The controls of the selected
                // company keep their old values until a row is clicked again.
                new BD_Empresa().sincronizarEmpresas();
                cargarEmpresas();
                new Mensaje("Empresas sincronizadas con éxito.", this);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al sincronizar las empresas.", ex, this);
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
