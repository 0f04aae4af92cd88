using System.Drawing;
using System.Windows.Forms;

namespace Ventas
{
    partial class G_Acercade
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.pictureBox_logo = new PictureBox();
            this.label_nombre = new Label();
            this.label_version = new Label();
            this.label_copyright = new Label();
            this.label1 = new Label();
            this.textBox_cambios = new TextBox();
            this.button_cerrar = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_logo)).BeginInit();
            this.SuspendLayout();
            this.pictureBox_logo.Image = global::Ventas.Properties.Resources.Logo_con_letras_ventas;
            this.pictureBox_logo.Location = new Point(12, 12);
            this.pictureBox_logo.Size = new Size(128, 128);
            this.pictureBox_logo.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox_logo.Name = "pictureBox_logo";
            this.label_nombre.AutoSize = true;
            this.label_nombre.Font = new Font(this.Font.FontFamily, 12F, FontStyle.Bold);
            this.label_nombre.Location = new Point(156, 20);
            this.label_nombre.Name = "label_nombre";
            this.label_version.AutoSize = true;
            this.label_version.Location = new Point(158, 55);
            this.label_version.Name = "label_version";
            this.label_copyright.AutoSize = true;
            this.label_copyright.Location = new Point(158, 80);
            this.label_copyright.Name = "label_copyright";
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 152);
            this.label1.Text = "Cambios de esta versión:";
            this.label1.Name = "label1";
            this.textBox_cambios.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            this.textBox_cambios.Location = new Point(12, 172);
            this.textBox_cambios.Multiline = true;
            this.textBox_cambios.ReadOnly = true;
            this.textBox_cambios.ScrollBars = ScrollBars.Vertical;
            this.textBox_cambios.Size = new Size(456, 200);
            this.textBox_cambios.TabIndex = 1;
            this.textBox_cambios.Name = "textBox_cambios";
            this.button_cerrar.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.button_cerrar.Location = new Point(378, 384);
            this.button_cerrar.Size = new Size(90, 25);
            this.button_cerrar.TabIndex = 0;
            this.button_cerrar.Text = "Cerrar";
            this.button_cerrar.Name = "button_cerrar";
            this.button_cerrar.Click += new System.EventHandler(this.button_cerrar_Click);
            this.AcceptButton = this.button_cerrar;
            this.CancelButton = this.button_cerrar;
            this.ClientSize = new Size(480, 421);
            this.Controls.Add(this.pictureBox_logo);
            this.Controls.Add(this.label_nombre);
            this.Controls.Add(this.label_version);
            this.Controls.Add(this.label_copyright);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_cambios);
            this.Controls.Add(this.button_cerrar);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Acerca de";
            this.Name = "G_Acercade";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_logo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private PictureBox pictureBox_logo;
        private Label label_nombre;
        private Label label_version;
        private Label label_copyright;
        private Label label1;
        private TextBox textBox_cambios;
        private Button button_cerrar;
    }
}
