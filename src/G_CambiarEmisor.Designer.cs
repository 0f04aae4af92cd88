using System.Drawing;
using System.Windows.Forms;

namespace Ventas
{
    partial class G_CambiarEmisor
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
            this.label1 = new Label();
            this.comboBox_tipoDocumento = new ComboBox();
            this.label2 = new Label();
            this.textBox_codigo = new TextBox();
            this.label3 = new Label();
            this.comboBox_empresa = new ComboBox();
            this.button_cambiar = new Button();
            this.button_cerrar = new Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Text = "Tipo de documento:";
            this.label1.Name = "label1";
            this.comboBox_tipoDocumento.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_tipoDocumento.Items.AddRange(new object[] { "", "Guias de despacho", "Facturas", "Notas de Crédito / Débito" });
            this.comboBox_tipoDocumento.Location = new Point(150, 12);
            this.comboBox_tipoDocumento.Size = new Size(200, 21);
            this.comboBox_tipoDocumento.TabIndex = 0;
            this.comboBox_tipoDocumento.Name = "comboBox_tipoDocumento";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 43);
            this.label2.Text = "Código documento:";
            this.label2.Name = "label2";
            this.textBox_codigo.Location = new Point(150, 40);
            this.textBox_codigo.Size = new Size(100, 20);
            this.textBox_codigo.TabIndex = 1;
            this.textBox_codigo.Name = "textBox_codigo";
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 70);
            this.label3.Text = "Nueva empresa emisora:";
            this.label3.Name = "label3";
            this.comboBox_empresa.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_empresa.Location = new Point(150, 67);
            this.comboBox_empresa.Size = new Size(200, 21);
            this.comboBox_empresa.TabIndex = 2;
            this.comboBox_empresa.Name = "comboBox_empresa";
            this.button_cambiar.Location = new Point(150, 100);
            this.button_cambiar.Size = new Size(110, 25);
            this.button_cambiar.TabIndex = 3;
            this.button_cambiar.Text = "Cambiar emisor";
            this.button_cambiar.Name = "button_cambiar";
            this.button_cambiar.Click += new System.EventHandler(this.button_cambiar_Click);
            this.button_cerrar.Location = new Point(266, 100);
            this.button_cerrar.Size = new Size(84, 25);
            this.button_cerrar.TabIndex = 4;
            this.button_cerrar.Text = "Cerrar";
            this.button_cerrar.Name = "button_cerrar";
            this.button_cerrar.Click += new System.EventHandler(this.button_cerrar_Click);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(364, 137);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Text = "Cambiar Emisor";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.AcceptButton = this.button_cambiar;
            this.CancelButton = this.button_cerrar;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox_tipoDocumento);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox_codigo);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBox_empresa);
            this.Controls.Add(this.button_cambiar);
            this.Controls.Add(this.button_cerrar);
            this.Name = "G_CambiarEmisor";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label label1;
        private ComboBox comboBox_tipoDocumento;
        private Label label2;
        private TextBox textBox_codigo;
        private Label label3;
        private ComboBox comboBox_empresa;
        private Button button_cambiar;
        private Button button_cerrar;
    }
}
