using System.Drawing;
using System.Windows.Forms;

namespace Ventas
{
    partial class G_ImprimeDevolucion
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
            this.textBox_buscar = new TextBox();
            this.button_buscar = new Button();
            this.dataGridView_guias = new DataGridView();
            this.label2 = new Label();
            this.numericUpDown_ajuste = new NumericUpDown();
            this.button_vistaPrevia = new Button();
            this.button_imprimir = new Button();
            this.button_cerrar = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_guias)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ajuste)).BeginInit();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Text = "Buscar guías:";
            this.label1.Name = "label1";
            this.textBox_buscar.Location = new Point(95, 12);
            this.textBox_buscar.Size = new Size(250, 20);
            this.textBox_buscar.TabIndex = 0;
            this.textBox_buscar.Name = "textBox_buscar";
            this.textBox_buscar.KeyDown += new KeyEventHandler(this.textBox_buscar_KeyDown);
            this.button_buscar.Location = new Point(351, 10);
            this.button_buscar.Size = new Size(75, 23);
            this.button_buscar.TabIndex = 1;
            this.button_buscar.Text = "Buscar";
            this.button_buscar.Name = "button_buscar";
            this.button_buscar.Click += new System.EventHandler(this.button_buscar_Click);
            this.dataGridView_guias.AllowUserToAddRows = false;
            this.dataGridView_guias.AllowUserToDeleteRows = false;
            this.dataGridView_guias.ReadOnly = true;
            this.dataGridView_guias.MultiSelect = false;
            this.dataGridView_guias.RowHeadersVisible = false;
            this.dataGridView_guias.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_guias.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            this.dataGridView_guias.Location = new Point(12, 40);
            this.dataGridView_guias.Size = new Size(676, 300);
            this.dataGridView_guias.TabIndex = 2;
            this.dataGridView_guias.Name = "dataGridView_guias";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 356);
            this.label2.Text = "Ajuste vertical:";
            this.label2.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.label2.Name = "label2";
            this.numericUpDown_ajuste.Location = new Point(100, 353);
            this.numericUpDown_ajuste.Size = new Size(60, 20);
            this.numericUpDown_ajuste.Minimum = -100;
            this.numericUpDown_ajuste.Maximum = 100;
            this.numericUpDown_ajuste.TabIndex = 3;
            this.numericUpDown_ajuste.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.numericUpDown_ajuste.Name = "numericUpDown_ajuste";
            this.button_vistaPrevia.Location = new Point(402, 350);
            this.button_vistaPrevia.Size = new Size(90, 25);
            this.button_vistaPrevia.TabIndex = 4;
            this.button_vistaPrevia.Text = "Vista previa";
            this.button_vistaPrevia.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.button_vistaPrevia.Name = "button_vistaPrevia";
            this.button_vistaPrevia.Click += new System.EventHandler(this.button_vistaPrevia_Click);
            this.button_imprimir.Location = new Point(498, 350);
            this.button_imprimir.Size = new Size(90, 25);
            this.button_imprimir.TabIndex = 5;
            this.button_imprimir.Text = "Imprimir";
            this.button_imprimir.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.button_imprimir.Name = "button_imprimir";
            this.button_imprimir.Click += new System.EventHandler(this.button_imprimir_Click);
            this.button_cerrar.Location = new Point(598, 350);
            this.button_cerrar.Size = new Size(90, 25);
            this.button_cerrar.TabIndex = 6;
            this.button_cerrar.Text = "Cerrar";
            this.button_cerrar.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.button_cerrar.Name = "button_cerrar";
            this.button_cerrar.Click += new System.EventHandler(this.button_cerrar_Click);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(700, 387);
            this.MinimumSize = new Size(600, 300);
            this.Text = "Imprimir Guía de Devolución";
            this.CancelButton = this.button_cerrar;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_buscar);
            this.Controls.Add(this.button_buscar);
            this.Controls.Add(this.dataGridView_guias);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numericUpDown_ajuste);
            this.Controls.Add(this.button_vistaPrevia);
            this.Controls.Add(this.button_imprimir);
            this.Controls.Add(this.button_cerrar);
            this.Name = "G_ImprimeDevolucion";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_guias)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ajuste)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label label1;
        private TextBox textBox_buscar;
        private Button button_buscar;
        private DataGridView dataGridView_guias;
        private Label label2;
        private NumericUpDown numericUpDown_ajuste;
        private Button button_vistaPrevia;
        private Button button_imprimir;
        private Button button_cerrar;
    }
}
