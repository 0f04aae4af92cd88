using System.Drawing;
using System.Windows.Forms;

namespace Ventas
{
    partial class G_PrecioClonar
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
            this.textBox_listaOrigen = new TextBox();
            this.label2 = new Label();
            this.textBox_nuevaLista = new TextBox();
            this.button_clonar = new Button();
            this.button_cancelar = new Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Text = "Lista de origen:";
            this.label1.Name = "label1";
            this.textBox_listaOrigen.Location = new Point(130, 12);
            this.textBox_listaOrigen.Size = new Size(250, 20);
            this.textBox_listaOrigen.TabIndex = 0;
            this.textBox_listaOrigen.ReadOnly = true;
            this.textBox_listaOrigen.TabStop = false;
            this.textBox_listaOrigen.Name = "textBox_listaOrigen";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 45);
            this.label2.Text = "Nombre nueva lista:";
            this.label2.Name = "label2";
            this.textBox_nuevaLista.Location = new Point(130, 42);
            this.textBox_nuevaLista.Size = new Size(250, 20);
            this.textBox_nuevaLista.TabIndex = 1;
            this.textBox_nuevaLista.Name = "textBox_nuevaLista";
            this.button_clonar.Location = new Point(194, 80);
            this.button_clonar.Size = new Size(90, 25);
            this.button_clonar.TabIndex = 2;
            this.button_clonar.Text = "Clonar";
            this.button_clonar.Name = "button_clonar";
            this.button_clonar.Click += new System.EventHandler(this.button_clonar_Click);
            this.button_cancelar.Location = new Point(290, 80);
            this.button_cancelar.Size = new Size(90, 25);
            this.button_cancelar.TabIndex = 3;
            this.button_cancelar.Text = "Cancelar";
            this.button_cancelar.Name = "button_cancelar";
            this.button_cancelar.Click += new System.EventHandler(this.button_cancelar_Click);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(394, 120);
            this.Text = "Clonar Lista de Precios";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.AcceptButton = this.button_clonar;
            this.CancelButton = this.button_cancelar;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_listaOrigen);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox_nuevaLista);
            this.Controls.Add(this.button_clonar);
            this.Controls.Add(this.button_cancelar);
            this.Name = "G_PrecioClonar";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label label1;
        private TextBox textBox_listaOrigen;
        private Label label2;
        private TextBox textBox_nuevaLista;
        private Button button_clonar;
        private Button button_cancelar;
    }
}
