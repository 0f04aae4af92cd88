using System.Drawing;
using System.Windows.Forms;

namespace Ventas
{
    partial class G_Actualizacion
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
            this.label_versionActual = new Label();
            this.label_resultado = new Label();
            this.button_actualizar = new Button();
            this.button_cerrar = new Button();
            this.SuspendLayout();
            this.label_versionActual.AutoSize = true;
            this.label_versionActual.Location = new Point(12, 15);
            this.label_versionActual.Name = "label_versionActual";
            this.label_resultado.AutoSize = true;
            this.label_resultado.Location = new Point(12, 45);
            this.label_resultado.Name = "label_resultado";
            this.button_actualizar.Enabled = false;
            this.button_actualizar.Location = new Point(192, 85);
            this.button_actualizar.Size = new Size(90, 25);
            this.button_actualizar.TabIndex = 0;
            this.button_actualizar.Text = "Actualizar";
            this.button_actualizar.Name = "button_actualizar";
            this.button_actualizar.Click += new System.EventHandler(this.button_actualizar_Click);
            this.button_cerrar.Location = new Point(292, 85);
            this.button_cerrar.Size = new Size(90, 25);
            this.button_cerrar.TabIndex = 1;
            this.button_cerrar.Text = "Cerrar";
            this.button_cerrar.Name = "button_cerrar";
            this.button_cerrar.Click += new System.EventHandler(this.button_cerrar_Click);
            this.CancelButton = this.button_cerrar;
            this.ClientSize = new Size(394, 122);
            this.Controls.Add(this.label_versionActual);
            this.Controls.Add(this.label_resultado);
            this.Controls.Add(this.button_actualizar);
            this.Controls.Add(this.button_cerrar);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Buscar Actualizaciones";
            this.Name = "G_Actualizacion";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label label_versionActual;
        private Label label_resultado;
        private Button button_actualizar;
        private Button button_cerrar;
    }
}
