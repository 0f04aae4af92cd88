using System.Drawing;
using System.Windows.Forms;

namespace Ventas
{
    partial class G_DetalleNota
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
            this.textBox_encabezado = new TextBox();
            this.label1 = new Label();
            this.dataGridView_detalle = new DataGridView();
            this.label2 = new Label();
            this.dataGridView_referencias = new DataGridView();
            this.button_imprimir = new Button();
            this.button_anular = new Button();
            this.button_cerrar = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_detalle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_referencias)).BeginInit();
            this.SuspendLayout();
            this.textBox_encabezado.Location = new Point(12, 12);
            this.textBox_encabezado.Multiline = true;
            this.textBox_encabezado.ReadOnly = true;
            this.textBox_encabezado.Size = new Size(760, 110);
            this.textBox_encabezado.TabIndex = 0;
            this.textBox_encabezado.Name = "textBox_encabezado";
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 130);
            this.label1.Text = "Detalle:";
            this.label1.Name = "label1";
            this.dataGridView_detalle.AllowUserToAddRows = false;
            this.dataGridView_detalle.AllowUserToDeleteRows = false;
            this.dataGridView_detalle.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_detalle.Location = new Point(12, 148);
            this.dataGridView_detalle.ReadOnly = true;
            this.dataGridView_detalle.RowHeadersVisible = false;
            this.dataGridView_detalle.Size = new Size(760, 170);
            this.dataGridView_detalle.TabIndex = 1;
            this.dataGridView_detalle.Name = "dataGridView_detalle";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 326);
            this.label2.Text = "Documentos de referencia:";
            this.label2.Name = "label2";
            this.dataGridView_referencias.AllowUserToAddRows = false;
            this.dataGridView_referencias.AllowUserToDeleteRows = false;
            this.dataGridView_referencias.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_referencias.Location = new Point(12, 344);
            this.dataGridView_referencias.ReadOnly = true;
            this.dataGridView_referencias.RowHeadersVisible = false;
            this.dataGridView_referencias.Size = new Size(760, 100);
            this.dataGridView_referencias.TabIndex = 2;
            this.dataGridView_referencias.Name = "dataGridView_referencias";
            this.button_imprimir.Location = new Point(12, 456);
            this.button_imprimir.Size = new Size(110, 26);
            this.button_imprimir.TabIndex = 3;
            this.button_imprimir.Text = "Reimprimir";
            this.button_imprimir.Name = "button_imprimir";
            this.button_imprimir.Click += new System.EventHandler(this.button_imprimir_Click);
            this.button_anular.Location = new Point(130, 456);
            this.button_anular.Size = new Size(110, 26);
            this.button_anular.TabIndex = 4;
            this.button_anular.Text = "Anular";
            this.button_anular.Name = "button_anular";
            this.button_anular.Click += new System.EventHandler(this.button_anular_Click);
            this.button_cerrar.Location = new Point(662, 456);
            this.button_cerrar.Size = new Size(110, 26);
            this.button_cerrar.TabIndex = 5;
            this.button_cerrar.Text = "Cerrar";
            this.button_cerrar.Name = "button_cerrar";
            this.button_cerrar.Click += new System.EventHandler(this.button_cerrar_Click);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(784, 494);
            this.Text = "Detalle de la Nota";
            this.StartPosition = FormStartPosition.CenterParent;
            this.CancelButton = this.button_cerrar;
            this.Controls.Add(this.textBox_encabezado);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dataGridView_detalle);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dataGridView_referencias);
            this.Controls.Add(this.button_imprimir);
            this.Controls.Add(this.button_anular);
            this.Controls.Add(this.button_cerrar);
            this.Name = "G_DetalleNota";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_detalle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_referencias)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private TextBox textBox_encabezado;
        private Label label1;
        private DataGridView dataGridView_detalle;
        private Label label2;
        private DataGridView dataGridView_referencias;
        private Button button_imprimir;
        private Button button_anular;
        private Button button_cerrar;
    }
}
