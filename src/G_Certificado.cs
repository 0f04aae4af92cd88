/*
 * Opens a PKCS#12 file with the typed password, shows the holder, issuer, serial number, RUT and
 * validity, and stores it. It also lists the stored certificates. Leer builds an Obj_Certificado,
 * keeps it in the certificado field and enables Guardar. Guardar saves that object, clears it and
 * the password boxes, and reloads the grid, so each save needs a successful Leer first. Probar
 * works only from the code in the selected grid row and never touches the held object.
 */
using System;
using System.Data;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Certificados digitales para firmar los DTE: carga un .pfx con su contraseña (dos veces), lee sus
    /// datos, lo guarda con la contraseña cifrada y lista los guardados; "Probar" abre el seleccionado
    /// desde la base de datos.
    /// </summary>
    public partial class G_Certificado : Form
    {
        /// <summary>
        /// Holds the certificate read by Leer until it is saved. It is null before any read, after
        /// a failed read and after a save.
        /// </summary>
        private Obj_Certificado certificado;

        public G_Certificado()
        {
            InitializeComponent();
            this.cargarCertificados();
        }

        private void cargarCertificados()
        {
            // El archivo y la contraseña cifrada no se muestran; "Probar" los lee de la base.
            DataTable dt = new BD_Certificado().getCertificados("", "Cualquiera", false, "");
            // Both columns must exist in the returned table, because Remove throws for an unknown
            // column name.
            dt.Columns.Remove("Certificado");
            dt.Columns.Remove("Contraseña Certificado");
            this.dataGridView_certificados.DataSource = dt;
        }

        private void button_examinar_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Certificado digital (*.pfx;*.p12)|*.pfx;*.p12|Todos los archivos (*.*)|*.*";
            if (ofd.ShowDialog(this) == DialogResult.OK)
                this.textBox_archivo.Text = ofd.FileName;
        }

        /// <summary>Abre el archivo con la contraseña y muestra sus datos.</summary>
        private void button_leer_Click(object sender, EventArgs e)
        {
            try
            {
                // Dropping the previous certificate first means any failure below leaves nothing
                // for Guardar to save.
                this.certificado = null;
                new Obj_Certificado().VerificarContraseña(this.textBox_contrasena.Text, this.textBox_confirmacion.Text);
                if (this.textBox_contrasena.Text == string.Empty)
                    throw new Exception("Debe ingresar la contraseña del certificado.");
                // An empty or missing path makes ReadAllBytes throw, and that exception's message
                // is what the catch shows.
                byte[] datos = File.ReadAllBytes(this.textBox_archivo.Text);
                X509Certificate2 x509;
                try
                {
                    // Any failure to open the bytes with the password is rewrapped with a readable
                    // message. The original exception becomes the InnerException that Mensaje
                    // receives.
                    x509 = new BD_Certificado().getCertificado(datos, this.textBox_contrasena.Text);
                }
                catch (Exception ex)
                {
                    throw new Exception("No se pudo abrir el certificado, revise el archivo y la contraseña.", ex);
                }
                // A certificate without its private key still opens but cannot sign, so it is
                // refused before anything is kept.
                if (!x509.HasPrivateKey)
                    throw new Exception("El certificado no trae su clave privada, no sirve para firmar.");

                Obj_Certificado ce = new Obj_Certificado();
                ce.CodCertificado = null;
                // The name comes from the first of these that applies: the typed name if it is not
                // blank after trimming (stored untrimmed), then a non-empty FriendlyName, then the
                // subject's simple name. For example, a blank box and an empty FriendlyName give
                // the subject's simple name.
                ce.NombreDescriptivo = this.textBox_nombreDescriptivo.Text.Trim() != string.Empty ? this.textBox_nombreDescriptivo.Text :
                    x509.FriendlyName != string.Empty ? x509.FriendlyName : x509.GetNameInfo(X509NameType.SimpleName, false);
                ce.NumeroSerie = x509.SerialNumber;
                ce.EmitidoPara = x509.GetNameInfo(X509NameType.SimpleName, false);
                ce.EmitidoPor = x509.GetNameInfo(X509NameType.SimpleName, true);
                // getRut throws when no RUT is found, so such a certificate never reaches the
                // form.
                ce.RutPara = this.getRut(x509);
                ce.ValidoDesde = x509.NotBefore;
                ce.ValidoHasta = x509.NotAfter;
                ce.CertificadoByte = datos;
                // The object keeps the raw file bytes and only the encrypted form of the password.
                ce.Contrasena = new S_Cifrado().Encriptar(this.textBox_contrasena.Text);
                ce.Vigente = this.checkBox_vigente.Checked;
                ce.Certificado = x509;
                this.certificado = ce;

                this.textBox_nombreDescriptivo.Text = ce.NombreDescriptivo.ToString();
                this.textBox_numeroSerie.Text = ce.NumeroSerie.ToString();
                this.textBox_emitidoPara.Text = ce.EmitidoPara.ToString();
                this.textBox_rut.Text = ce.RutPara.ToString();
                this.textBox_emitidoPor.Text = ce.EmitidoPor.ToString();
                this.textBox_validoDesde.Text = ((DateTime)ce.ValidoDesde).ToString("dd-MM-yyyy");
                this.textBox_validoHasta.Text = ((DateTime)ce.ValidoHasta).ToString("dd-MM-yyyy");
                this.button_guardar.Enabled = true;
            }
            catch (Exception ex)
            {
                // Together with clearing the field above, this leaves Guardar unusable after any
                // failed read.
                this.button_guardar.Enabled = false;
                new Mensaje(TipoMensaje.Error, ex.Message, ex.InnerException, this);
            }
        }

        /// <summary>
        /// RUT del titular: los certificados para el SII lo traen en subjectAltName (otherName
        /// 1.3.6.1.4.1.8321.1) o en el sujeto (serialNumber).
        /// </summary>
        private string getRut(X509Certificate2 x509)
        {
            // The pattern is one or two digits, optional dots between the groups of three, a dash,
            // and a digit or k. Both 12.345.678-k and 1234567-8 match. Matches are returned
            // upper-cased, so the first becomes 12.345.678-K.
            Regex rut = new Regex(@"\d{1,2}\.?\d{3}\.?\d{3}-[\dkK]");
            foreach (X509Extension ext in x509.Extensions)
                if (ext.Oid.Value == "2.5.29.17")
                {
                    Match m = rut.Match(Encoding.ASCII.GetString(ext.RawData));
                    if (m.Success) return m.Value.ToUpper();
                }
            Match s = rut.Match(x509.Subject);
            if (s.Success) return s.Value.ToUpper();
            throw new Exception("El certificado no trae el RUT de su titular.");
        }

        private void button_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                if (this.certificado == null)
                    throw new Exception("Primero lea el certificado.");
                // Only the name and the Vigente flag are read again from the form. The file, the
                // password and the certificate data that get saved are those captured at the last
                // Leer.
                this.certificado.NombreDescriptivo = this.textBox_nombreDescriptivo.Text;
                this.certificado.Vigente = this.checkBox_vigente.Checked;
                new BD_Certificado().setCertificado(this.certificado);
                this.certificado = null;
                this.button_guardar.Enabled = false;
                this.textBox_contrasena.Clear();
                this.textBox_confirmacion.Clear();
                this.cargarCertificados();
                new Mensaje(TipoMensaje.Informacion, "Certificado guardado con éxito.", this);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se pudo guardar el certificado.", ex, this);
            }
            finally { this.Cursor = Cursors.Default; }
        }

        /// <summary>Abre el certificado seleccionado tal como lo usarán los documentos: desde la base y con la contraseña descifrada.</summary>
        private void button_probar_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.dataGridView_certificados.CurrentRow == null)
                    throw new Exception("Seleccione un certificado.");
                Obj_Certificado ce = new Obj_Certificado();
                ce.CodCertificado = this.dataGridView_certificados.CurrentRow.Cells["Código Certificado"].Value.ToString();
                X509Certificate2 x509 = new BD_Certificado().getCertificado(ce);
                if (!x509.HasPrivateKey)
                    throw new Exception("El certificado no trae su clave privada.");
                // NotBefore and NotAfter are local times, comparable with DateTime.Now. An expired
                // or not-yet-valid certificate still gets the success message, with its state
                // shown in parentheses.
                string estado = DateTime.Now > x509.NotAfter ? "VENCIDO" : DateTime.Now < x509.NotBefore ? "aún no válido" : "válido";
                new Mensaje(TipoMensaje.Informacion, "El certificado se abre correctamente y puede firmar.\n" + x509.Subject +
                    "\nVálido hasta: " + x509.NotAfter.ToString("dd-MM-yyyy") + " (" + estado + ")", this);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se pudo abrir el certificado.", ex, this);
            }
        }

        private void button_cerrar_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
