using System.Drawing;
using System.Windows.Forms;

namespace Ventas
{
    partial class G_ContribuyentesElectronicos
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
            this.textBox_filtroValor = new TextBox();
            this.button_buscar = new Button();
            this.dataGridView_contribuyentes = new DataGridView();
            this.button_cerrar = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_contribuyentes)).BeginInit();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Text = "RUT o razón social:";
            this.label1.Name = "label1";
            this.textBox_filtroValor.Location = new Point(130, 12);
            this.textBox_filtroValor.Size = new Size(250, 20);
            this.textBox_filtroValor.TabIndex = 0;
            this.textBox_filtroValor.Name = "textBox_filtroValor";
            this.button_buscar.Location = new Point(386, 10);
            this.button_buscar.Size = new Size(90, 24);
            this.button_buscar.TabIndex = 1;
            this.button_buscar.Text = "Buscar";
            this.button_buscar.Name = "button_buscar";
            this.button_buscar.Click += new System.EventHandler(this.button_buscar_Click);
            this.dataGridView_contribuyentes.AllowUserToAddRows = false;
            this.dataGridView_contribuyentes.AllowUserToDeleteRows = false;
            this.dataGridView_contribuyentes.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            this.dataGridView_contribuyentes.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_contribuyentes.Location = new Point(12, 42);
            this.dataGridView_contribuyentes.ReadOnly = true;
            this.dataGridView_contribuyentes.RowHeadersVisible = false;
            this.dataGridView_contribuyentes.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_contribuyentes.Size = new Size(696, 340);
            this.dataGridView_contribuyentes.TabIndex = 2;
            this.dataGridView_contribuyentes.Name = "dataGridView_contribuyentes";
            this.button_cerrar.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.button_cerrar.Location = new Point(618, 390);
            this.button_cerrar.Size = new Size(90, 25);
            this.button_cerrar.TabIndex = 3;
            this.button_cerrar.Text = "Cerrar";
            this.button_cerrar.Name = "button_cerrar";
            this.button_cerrar.Click += new System.EventHandler(this.button_cerrar_Click);
            this.AcceptButton = this.button_buscar;
            this.CancelButton = this.button_cerrar;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(720, 427);
            this.MinimumSize = new Size(500, 300);
            this.Text = "Contribuyentes electrónicos";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_filtroValor);
            this.Controls.Add(this.button_buscar);
            this.Controls.Add(this.dataGridView_contribuyentes);
            this.Controls.Add(this.button_cerrar);
            this.Name = "G_ContribuyentesElectronicos";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_contribuyentes)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label label1;
        private TextBox textBox_filtroValor;
        private Button button_buscar;
        private DataGridView dataGridView_contribuyentes;
        private Button button_cerrar;
    }
}
