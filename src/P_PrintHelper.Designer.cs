using System.Drawing;
using System.Windows.Forms;

namespace Ventas
{
    partial class P_PrintHelper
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
            this.numericUpDown_ajuste = new NumericUpDown();
            this.button_vistaPrevia = new Button();
            this.button_imprimir = new Button();
            this.button_cerrar = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ajuste)).BeginInit();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 16);
            this.label1.Text = "Ajuste vertical (+ baja, - sube):";
            this.label1.Name = "label1";
            this.numericUpDown_ajuste.Location = new Point(190, 13);
            this.numericUpDown_ajuste.Size = new Size(70, 20);
            this.numericUpDown_ajuste.Minimum = -100;
            this.numericUpDown_ajuste.Maximum = 100;
            this.numericUpDown_ajuste.TabIndex = 0;
            this.numericUpDown_ajuste.Name = "numericUpDown_ajuste";
            this.button_vistaPrevia.Location = new Point(12, 50);
            this.button_vistaPrevia.Size = new Size(90, 25);
            this.button_vistaPrevia.TabIndex = 1;
            this.button_vistaPrevia.Text = "Vista previa";
            this.button_vistaPrevia.Name = "button_vistaPrevia";
            this.button_vistaPrevia.Click += new System.EventHandler(this.button_vistaPrevia_Click);
            this.button_imprimir.Location = new Point(108, 50);
            this.button_imprimir.Size = new Size(90, 25);
            this.button_imprimir.TabIndex = 2;
            this.button_imprimir.Text = "Imprimir";
            this.button_imprimir.Name = "button_imprimir";
            this.button_imprimir.Click += new System.EventHandler(this.button_imprimir_Click);
            this.button_cerrar.Location = new Point(204, 50);
            this.button_cerrar.Size = new Size(90, 25);
            this.button_cerrar.TabIndex = 3;
            this.button_cerrar.Text = "Cerrar";
            this.button_cerrar.Name = "button_cerrar";
            this.button_cerrar.Click += new System.EventHandler(this.button_cerrar_Click);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(306, 87);
            this.Text = "Imprimir Guía de Despacho";
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.CancelButton = this.button_cerrar;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.numericUpDown_ajuste);
            this.Controls.Add(this.button_vistaPrevia);
            this.Controls.Add(this.button_imprimir);
            this.Controls.Add(this.button_cerrar);
            this.Name = "P_PrintHelper";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ajuste)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label label1;
        private NumericUpDown numericUpDown_ajuste;
        private Button button_vistaPrevia;
        private Button button_imprimir;
        private Button button_cerrar;
    }
}
