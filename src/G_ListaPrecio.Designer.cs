using System.Drawing;
using System.Windows.Forms;

namespace Ventas
{
    partial class G_ListaPrecio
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
            this.dataGridView_listas = new DataGridView();
            this.label1 = new Label();
            this.textBox_codigo = new TextBox();
            this.label2 = new Label();
            this.textBox_descripcion = new TextBox();
            this.checkBox_vigente = new CheckBox();
            this.button_nueva = new Button();
            this.button_guardar = new Button();
            this.button_cerrar = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_listas)).BeginInit();
            this.SuspendLayout();
            this.dataGridView_listas.AllowUserToAddRows = false;
            this.dataGridView_listas.AllowUserToDeleteRows = false;
            this.dataGridView_listas.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            this.dataGridView_listas.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_listas.Location = new Point(12, 12);
            this.dataGridView_listas.MultiSelect = false;
            this.dataGridView_listas.ReadOnly = true;
            this.dataGridView_listas.RowHeadersVisible = false;
            this.dataGridView_listas.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_listas.Size = new Size(436, 250);
            this.dataGridView_listas.TabIndex = 0;
            this.dataGridView_listas.Name = "dataGridView_listas";
            this.dataGridView_listas.CellClick += new DataGridViewCellEventHandler(this.dataGridView_listas_CellClick);
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 278);
            this.label1.Text = "Código:";
            this.label1.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.label1.Name = "label1";
            this.textBox_codigo.Location = new Point(110, 275);
            this.textBox_codigo.Size = new Size(80, 20);
            this.textBox_codigo.TabIndex = 1;
            this.textBox_codigo.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.textBox_codigo.ReadOnly = true;
            this.textBox_codigo.Name = "textBox_codigo";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 306);
            this.label2.Text = "Descripción:";
            this.label2.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.label2.Name = "label2";
            this.textBox_descripcion.Location = new Point(110, 303);
            this.textBox_descripcion.Size = new Size(338, 20);
            this.textBox_descripcion.TabIndex = 2;
            this.textBox_descripcion.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.textBox_descripcion.Name = "textBox_descripcion";
            this.checkBox_vigente.AutoSize = true;
            this.checkBox_vigente.Location = new Point(110, 331);
            this.checkBox_vigente.TabIndex = 3;
            this.checkBox_vigente.Text = "Vigente";
            this.checkBox_vigente.Checked = true;
            this.checkBox_vigente.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.checkBox_vigente.Name = "checkBox_vigente";
            this.button_nueva.Location = new Point(110, 360);
            this.button_nueva.Size = new Size(90, 25);
            this.button_nueva.TabIndex = 4;
            this.button_nueva.Text = "Nueva";
            this.button_nueva.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.button_nueva.Name = "button_nueva";
            this.button_nueva.Click += new System.EventHandler(this.button_nueva_Click);
            this.button_guardar.Location = new Point(206, 360);
            this.button_guardar.Size = new Size(90, 25);
            this.button_guardar.TabIndex = 5;
            this.button_guardar.Text = "Guardar";
            this.button_guardar.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.button_guardar.Name = "button_guardar";
            this.button_guardar.Click += new System.EventHandler(this.button_guardar_Click);
            this.button_cerrar.Location = new Point(358, 360);
            this.button_cerrar.Size = new Size(90, 25);
            this.button_cerrar.TabIndex = 6;
            this.button_cerrar.Text = "Cerrar";
            this.button_cerrar.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.button_cerrar.Name = "button_cerrar";
            this.button_cerrar.Click += new System.EventHandler(this.button_cerrar_Click);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(460, 397);
            this.Text = "Listas de Precio";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.CancelButton = this.button_cerrar;
            this.MinimumSize = new Size(400, 300);
            this.Controls.Add(this.dataGridView_listas);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_codigo);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox_descripcion);
            this.Controls.Add(this.checkBox_vigente);
            this.Controls.Add(this.button_nueva);
            this.Controls.Add(this.button_guardar);
            this.Controls.Add(this.button_cerrar);
            this.Name = "G_ListaPrecio";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_listas)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DataGridView dataGridView_listas;
        private Label label1;
        private TextBox textBox_codigo;
        private Label label2;
        private TextBox textBox_descripcion;
        private CheckBox checkBox_vigente;
        private Button button_nueva;
        private Button button_guardar;
        private Button button_cerrar;
    }
}
