/*
 * Moves an unprinted guide, invoice or note to another issuing company. The company list holds the
 * ones authorized for the connected user, sorted by name. The button maps the chosen document type
 * to a table word, checks the selected company and the numeric code, then hands all three to
 * cambiarEmisor. After a success the form stays open, so several documents can be changed in turn.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Cambiar Emisor: una guía, factura o nota que aún no está impresa ni enviada al SII pasa a otra empresa
    /// emisora, de las que el usuario conectado tiene autorizadas.
    /// </summary>
    public partial class G_CambiarEmisor : Form
    {
        public G_CambiarEmisor()
        {
            InitializeComponent();
            // Only companies authorized for the user name in S_NivelAcceso are listed; the last
            // argument orders them by the Empresa column.
            DataTable empresas = new BD_Usuario().getUsuariosAutorizados(S_NivelAcceso.Nombre_Usuario, "Nombre Usuario", " order by [Empresa]");
            comboBox_empresa.DisplayMember = "Empresa";
            comboBox_empresa.ValueMember = "Código Empresa";
            comboBox_empresa.DataSource = empresas;
        }

        private void button_cambiar_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Los textos del tipo son los de G_DesbloqueoDocumentos; cada uno nombra su tabla.
                string documento;
                // The designer's blank first item reaches the final else, so leaving the type
                // unchosen is reported instead of sent.
                if (comboBox_tipoDocumento.Text == "Guias de despacho")
                    documento = "guia_despacho";
                else if (comboBox_tipoDocumento.Text == "Facturas")
                    documento = "factura";
                else if (comboBox_tipoDocumento.Text == "Notas de Crédito / Débito")
                    documento = "nota";
                else
                    throw new Exception("Seleccione el tipo de documento");
                if (comboBox_empresa.SelectedValue == null)
                    throw new Exception("Seleccione la nueva empresa emisora");
                long codigo;
                // The text is trimmed first, so " 123 " is accepted; "12a" and an empty box fail
                // with the message below.
                if (!long.TryParse(textBox_codigo.Text.Trim(), out codigo))
                    throw new Exception("El código del documento debe ser numérico");
                Obj_Empresa empresa = new Obj_Empresa();
                empresa.CodEmpresa = comboBox_empresa.SelectedValue;
                new BD_Util().cambiarEmisor(documento, codigo, empresa);
                // The confirmation names the company by the text shown in the combo, not by its
                // code.
                new Mensaje("El documento código " + codigo + " tiene ahora como emisor a " + comboBox_empresa.Text + ".", this);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se puede cambiar el emisor del documento.", ex, this);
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
