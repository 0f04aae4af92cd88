using System.Drawing;
using System.Windows.Forms;

namespace Ventas
{
    partial class G_CentroBusquedas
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
            this.comboBox_busqueda = new ComboBox();
            this.label2 = new Label();
            this.comboBox_columna = new ComboBox();
            this.comboBox_operador = new ComboBox();
            this.textBox_valor = new TextBox();
            this.checkBox_primeros200 = new CheckBox();
            this.button_buscar = new Button();
            this.dataGridView_resultados = new DataGridView();
            this.label_cantidad = new Label();
            this.button_cerrar = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_resultados)).BeginInit();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Text = "Buscar:";
            this.label1.Name = "label1";
            this.comboBox_busqueda.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_busqueda.Location = new Point(80, 12);
            this.comboBox_busqueda.Size = new Size(300, 21);
            this.comboBox_busqueda.TabIndex = 0;
            this.comboBox_busqueda.Name = "comboBox_busqueda";
            this.comboBox_busqueda.SelectedIndexChanged += new System.EventHandler(this.comboBox_busqueda_SelectedIndexChanged);
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 44);
            this.label2.Text = "Donde:";
            this.label2.Name = "label2";
            this.comboBox_columna.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_columna.Location = new Point(80, 41);
            this.comboBox_columna.Size = new Size(200, 21);
            this.comboBox_columna.TabIndex = 1;
            this.comboBox_columna.Name = "comboBox_columna";
            this.comboBox_operador.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_operador.Location = new Point(286, 41);
            this.comboBox_operador.Size = new Size(140, 21);
            this.comboBox_operador.TabIndex = 2;
            this.comboBox_operador.Name = "comboBox_operador";
            this.textBox_valor.Location = new Point(432, 41);
            this.textBox_valor.Size = new Size(200, 20);
            this.textBox_valor.TabIndex = 3;
            this.textBox_valor.Name = "textBox_valor";
            this.checkBox_primeros200.AutoSize = true;
            this.checkBox_primeros200.Checked = true;
            this.checkBox_primeros200.Location = new Point(640, 43);
            this.checkBox_primeros200.Text = "200 primeros";
            this.checkBox_primeros200.TabIndex = 4;
            this.checkBox_primeros200.Name = "checkBox_primeros200";
            this.button_buscar.Location = new Point(752, 39);
            this.button_buscar.Size = new Size(90, 25);
            this.button_buscar.TabIndex = 5;
            this.button_buscar.Text = "Buscar";
            this.button_buscar.Name = "button_buscar";
            this.button_buscar.Click += new System.EventHandler(this.button_buscar_Click);
            this.dataGridView_resultados.AllowUserToAddRows = false;
            this.dataGridView_resultados.AllowUserToDeleteRows = false;
            this.dataGridView_resultados.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            this.dataGridView_resultados.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_resultados.Location = new Point(12, 72);
            this.dataGridView_resultados.ReadOnly = true;
            this.dataGridView_resultados.RowHeadersVisible = false;
            this.dataGridView_resultados.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_resultados.Size = new Size(830, 400);
            this.dataGridView_resultados.TabIndex = 6;
            this.dataGridView_resultados.Name = "dataGridView_resultados";
            this.dataGridView_resultados.ColumnAdded += new DataGridViewColumnEventHandler(Util.Utilidades.OcultarDocumentosFirmados);
            this.label_cantidad.AutoSize = true;
            this.label_cantidad.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.label_cantidad.Location = new Point(12, 485);
            this.label_cantidad.Name = "label_cantidad";
            this.button_cerrar.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.button_cerrar.Location = new Point(752, 480);
            this.button_cerrar.Size = new Size(90, 25);
            this.button_cerrar.TabIndex = 7;
            this.button_cerrar.Text = "Cerrar";
            this.button_cerrar.Name = "button_cerrar";
            this.button_cerrar.Click += new System.EventHandler(this.button_cerrar_Click);
            this.AcceptButton = this.button_buscar;
            this.CancelButton = this.button_cerrar;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(854, 515);
            this.MinimumSize = new Size(700, 300);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox_busqueda);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBox_columna);
            this.Controls.Add(this.comboBox_operador);
            this.Controls.Add(this.textBox_valor);
            this.Controls.Add(this.checkBox_primeros200);
            this.Controls.Add(this.button_buscar);
            this.Controls.Add(this.dataGridView_resultados);
            this.Controls.Add(this.label_cantidad);
            this.Controls.Add(this.button_cerrar);
            this.Name = "G_CentroBusquedas";
            this.Text = "Centro de Búsquedas";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_resultados)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label label1;
        private ComboBox comboBox_busqueda;
        private Label label2;
        private ComboBox comboBox_columna;
        private ComboBox comboBox_operador;
        private TextBox textBox_valor;
        private CheckBox checkBox_primeros200;
        private Button button_buscar;
        private DataGridView dataGridView_resultados;
        private Label label_cantidad;
        private Button button_cerrar;
    }
}
