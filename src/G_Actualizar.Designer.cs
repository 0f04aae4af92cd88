using System.Drawing;
using System.Windows.Forms;

namespace Ventas
{
    partial class G_Actualizar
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
            this.dataGridView_resultados = new DataGridView();
            this.button_seleccionar = new Button();
            this.button_cerrar = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_resultados)).BeginInit();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Text = "Buscar:";
            this.label1.Name = "label1";
            this.textBox_buscar.Location = new Point(70, 12);
            this.textBox_buscar.Size = new Size(300, 20);
            this.textBox_buscar.TabIndex = 0;
            this.textBox_buscar.Name = "textBox_buscar";
            this.textBox_buscar.KeyDown += new KeyEventHandler(this.textBox_buscar_KeyDown);
            this.button_buscar.Location = new Point(376, 10);
            this.button_buscar.Size = new Size(90, 25);
            this.button_buscar.TabIndex = 1;
            this.button_buscar.Text = "Buscar";
            this.button_buscar.Name = "button_buscar";
            this.button_buscar.Click += new System.EventHandler(this.button_buscar_Click);
            this.dataGridView_resultados.AllowUserToAddRows = false;
            this.dataGridView_resultados.AllowUserToDeleteRows = false;
            this.dataGridView_resultados.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            this.dataGridView_resultados.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_resultados.Location = new Point(12, 44);
            this.dataGridView_resultados.ReadOnly = true;
            this.dataGridView_resultados.RowHeadersVisible = false;
            this.dataGridView_resultados.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_resultados.Size = new Size(776, 360);
            this.dataGridView_resultados.TabIndex = 2;
            this.dataGridView_resultados.Name = "dataGridView_resultados";
            this.dataGridView_resultados.CellDoubleClick += new DataGridViewCellEventHandler(this.dataGridView_resultados_CellDoubleClick);
            this.dataGridView_resultados.ColumnAdded += new DataGridViewColumnEventHandler(Util.Utilidades.OcultarDocumentosFirmados);
            this.button_seleccionar.Location = new Point(602, 413);
            this.button_seleccionar.Size = new Size(90, 25);
            this.button_seleccionar.TabIndex = 3;
            this.button_seleccionar.Text = "Seleccionar";
            this.button_seleccionar.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.button_seleccionar.Name = "button_seleccionar";
            this.button_seleccionar.Click += new System.EventHandler(this.button_seleccionar_Click);
            this.button_cerrar.Location = new Point(698, 413);
            this.button_cerrar.Size = new Size(90, 25);
            this.button_cerrar.TabIndex = 4;
            this.button_cerrar.Text = "Cerrar";
            this.button_cerrar.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.button_cerrar.Name = "button_cerrar";
            this.button_cerrar.Click += new System.EventHandler(this.button_cerrar_Click);
            this.AcceptButton = this.button_buscar;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 450);
            this.StartPosition = FormStartPosition.CenterParent;
            this.CancelButton = this.button_cerrar;
            this.MinimumSize = new Size(500, 300);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_buscar);
            this.Controls.Add(this.button_buscar);
            this.Controls.Add(this.dataGridView_resultados);
            this.Controls.Add(this.button_seleccionar);
            this.Controls.Add(this.button_cerrar);
            this.Name = "G_Actualizar";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_resultados)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label label1;
        private TextBox textBox_buscar;
        private Button button_buscar;
        private DataGridView dataGridView_resultados;
        private Button button_seleccionar;
        private Button button_cerrar;
    }
}
