using System.Drawing;
using System.Windows.Forms;

namespace Ventas
{
    partial class G_Registro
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
            this.comboBox_usuario = new ComboBox();
            this.label2 = new Label();
            this.dateTimePicker_desde = new DateTimePicker();
            this.label3 = new Label();
            this.dateTimePicker_hasta = new DateTimePicker();
            this.button_buscar = new Button();
            this.dataGridView_registro = new DataGridView();
            this.button_cerrar = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_registro)).BeginInit();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Text = "Usuario:";
            this.label1.Name = "label1";
            this.comboBox_usuario.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_usuario.Location = new Point(70, 12);
            this.comboBox_usuario.Size = new Size(150, 21);
            this.comboBox_usuario.TabIndex = 0;
            this.comboBox_usuario.Name = "comboBox_usuario";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(236, 15);
            this.label2.Text = "Desde:";
            this.label2.Name = "label2";
            this.dateTimePicker_desde.Format = DateTimePickerFormat.Short;
            this.dateTimePicker_desde.Location = new Point(286, 12);
            this.dateTimePicker_desde.Size = new Size(110, 20);
            this.dateTimePicker_desde.TabIndex = 1;
            this.dateTimePicker_desde.Name = "dateTimePicker_desde";
            this.label3.AutoSize = true;
            this.label3.Location = new Point(410, 15);
            this.label3.Text = "Hasta:";
            this.label3.Name = "label3";
            this.dateTimePicker_hasta.Format = DateTimePickerFormat.Short;
            this.dateTimePicker_hasta.Location = new Point(456, 12);
            this.dateTimePicker_hasta.Size = new Size(110, 20);
            this.dateTimePicker_hasta.TabIndex = 2;
            this.dateTimePicker_hasta.Name = "dateTimePicker_hasta";
            this.button_buscar.Location = new Point(582, 10);
            this.button_buscar.Size = new Size(90, 25);
            this.button_buscar.TabIndex = 3;
            this.button_buscar.Text = "Buscar";
            this.button_buscar.Name = "button_buscar";
            this.button_buscar.Click += new System.EventHandler(this.button_buscar_Click);
            this.dataGridView_registro.AllowUserToAddRows = false;
            this.dataGridView_registro.AllowUserToDeleteRows = false;
            this.dataGridView_registro.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            this.dataGridView_registro.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_registro.Location = new Point(12, 44);
            this.dataGridView_registro.ReadOnly = true;
            this.dataGridView_registro.RowHeadersVisible = false;
            this.dataGridView_registro.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_registro.Size = new Size(760, 360);
            this.dataGridView_registro.TabIndex = 4;
            this.dataGridView_registro.Name = "dataGridView_registro";
            this.button_cerrar.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.button_cerrar.Location = new Point(682, 413);
            this.button_cerrar.Size = new Size(90, 25);
            this.button_cerrar.TabIndex = 5;
            this.button_cerrar.Text = "Cerrar";
            this.button_cerrar.Name = "button_cerrar";
            this.button_cerrar.Click += new System.EventHandler(this.button_cerrar_Click);
            this.AcceptButton = this.button_buscar;
            this.CancelButton = this.button_cerrar;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(784, 450);
            this.MinimumSize = new Size(600, 300);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox_usuario);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dateTimePicker_desde);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.dateTimePicker_hasta);
            this.Controls.Add(this.button_buscar);
            this.Controls.Add(this.dataGridView_registro);
            this.Controls.Add(this.button_cerrar);
            this.Name = "G_Registro";
            this.Text = "Registro de Actividades";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_registro)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label label1;
        private ComboBox comboBox_usuario;
        private Label label2;
        private DateTimePicker dateTimePicker_desde;
        private Label label3;
        private DateTimePicker dateTimePicker_hasta;
        private Button button_buscar;
        private DataGridView dataGridView_registro;
        private Button button_cerrar;
    }
}
