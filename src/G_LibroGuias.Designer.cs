using System.Drawing;
using System.Windows.Forms;

namespace Ventas
{
    partial class G_LibroGuias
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
            this.comboBox_empresa = new ComboBox();
            this.label3 = new Label();
            this.dateTimePicker_periodo = new DateTimePicker();
            this.button_buscar = new Button();
            this.label4 = new Label();
            this.comboBox_tipoLibro = new ComboBox();
            this.label5 = new Label();
            this.comboBox_tipoEnvio = new ComboBox();
            this.label6 = new Label();
            this.textBox_folioNotificacion = new TextBox();
            this.button_enviar = new Button();
            this.label7 = new Label();
            this.dataGridView_guias = new DataGridView();
            this.label8 = new Label();
            this.dataGridView_libros = new DataGridView();
            this.dataGridView_detalle = new DataGridView();
            this.button_cerrar = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_guias)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_libros)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_detalle)).BeginInit();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "Empresa:";
            this.comboBox_empresa.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_empresa.Location = new Point(85, 12);
            this.comboBox_empresa.Name = "comboBox_empresa";
            this.comboBox_empresa.Size = new Size(200, 21);
            this.comboBox_empresa.TabIndex = 0;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(300, 15);
            this.label3.Name = "label3";
            this.label3.Text = "Periodo:";
            this.dateTimePicker_periodo.CustomFormat = "MM-yyyy";
            this.dateTimePicker_periodo.Format = DateTimePickerFormat.Custom;
            this.dateTimePicker_periodo.Location = new Point(360, 12);
            this.dateTimePicker_periodo.Name = "dateTimePicker_periodo";
            this.dateTimePicker_periodo.Size = new Size(90, 20);
            this.dateTimePicker_periodo.TabIndex = 1;
            this.button_buscar.Location = new Point(465, 10);
            this.button_buscar.Name = "button_buscar";
            this.button_buscar.Size = new Size(90, 24);
            this.button_buscar.TabIndex = 2;
            this.button_buscar.Text = "Buscar";
            this.button_buscar.Click += new System.EventHandler(this.button_buscar_Click);
            this.label4.AutoSize = true;
            this.label4.Location = new Point(12, 46);
            this.label4.Name = "label4";
            this.label4.Text = "Tipo libro:";
            this.comboBox_tipoLibro.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_tipoLibro.Items.AddRange(new object[] { "ESPECIAL", "MENSUAL" });
            this.comboBox_tipoLibro.Location = new Point(85, 43);
            this.comboBox_tipoLibro.Name = "comboBox_tipoLibro";
            this.comboBox_tipoLibro.Size = new Size(110, 21);
            this.comboBox_tipoLibro.TabIndex = 3;
            this.label5.AutoSize = true;
            this.label5.Location = new Point(210, 46);
            this.label5.Name = "label5";
            this.label5.Text = "Tipo envío:";
            this.comboBox_tipoEnvio.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_tipoEnvio.Items.AddRange(new object[] { "TOTAL", "PARCIAL", "FINAL" });
            this.comboBox_tipoEnvio.Location = new Point(285, 43);
            this.comboBox_tipoEnvio.Name = "comboBox_tipoEnvio";
            this.comboBox_tipoEnvio.Size = new Size(100, 21);
            this.comboBox_tipoEnvio.TabIndex = 4;
            this.label6.AutoSize = true;
            this.label6.Location = new Point(400, 46);
            this.label6.Name = "label6";
            this.label6.Text = "Folio notificación:";
            this.textBox_folioNotificacion.Location = new Point(510, 43);
            this.textBox_folioNotificacion.Name = "textBox_folioNotificacion";
            this.textBox_folioNotificacion.Size = new Size(90, 20);
            this.textBox_folioNotificacion.TabIndex = 5;
            this.button_enviar.Location = new Point(615, 41);
            this.button_enviar.Name = "button_enviar";
            this.button_enviar.Size = new Size(160, 24);
            this.button_enviar.TabIndex = 6;
            this.button_enviar.Text = "Firmar y enviar al SII";
            this.button_enviar.Click += new System.EventHandler(this.button_enviar_Click);
            this.label7.AutoSize = true;
            this.label7.Location = new Point(12, 78);
            this.label7.Name = "label7";
            this.label7.Text = "Guías electrónicas del periodo:";
            this.dataGridView_guias.AllowUserToAddRows = false;
            this.dataGridView_guias.AllowUserToDeleteRows = false;
            this.dataGridView_guias.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_guias.Location = new Point(12, 96);
            this.dataGridView_guias.Name = "dataGridView_guias";
            this.dataGridView_guias.ReadOnly = true;
            this.dataGridView_guias.RowHeadersVisible = false;
            this.dataGridView_guias.Size = new Size(866, 220);
            this.dataGridView_guias.TabIndex = 7;
            this.label8.AutoSize = true;
            this.label8.Location = new Point(12, 326);
            this.label8.Name = "label8";
            this.label8.Text = "Libros guardados del periodo (elija uno para ver sus guías):";
            this.dataGridView_libros.AllowUserToAddRows = false;
            this.dataGridView_libros.AllowUserToDeleteRows = false;
            this.dataGridView_libros.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_libros.Location = new Point(12, 344);
            this.dataGridView_libros.MultiSelect = false;
            this.dataGridView_libros.Name = "dataGridView_libros";
            this.dataGridView_libros.ReadOnly = true;
            this.dataGridView_libros.RowHeadersVisible = false;
            this.dataGridView_libros.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_libros.Size = new Size(866, 110);
            this.dataGridView_libros.TabIndex = 8;
            this.dataGridView_libros.CellClick += new DataGridViewCellEventHandler(this.dataGridView_libros_CellClick);
            this.dataGridView_detalle.AllowUserToAddRows = false;
            this.dataGridView_detalle.AllowUserToDeleteRows = false;
            this.dataGridView_detalle.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_detalle.Location = new Point(12, 462);
            this.dataGridView_detalle.Name = "dataGridView_detalle";
            this.dataGridView_detalle.ReadOnly = true;
            this.dataGridView_detalle.RowHeadersVisible = false;
            this.dataGridView_detalle.Size = new Size(866, 110);
            this.dataGridView_detalle.TabIndex = 9;
            this.button_cerrar.Location = new Point(788, 580);
            this.button_cerrar.Name = "button_cerrar";
            this.button_cerrar.Size = new Size(90, 24);
            this.button_cerrar.TabIndex = 10;
            this.button_cerrar.Text = "Cerrar";
            this.button_cerrar.Click += new System.EventHandler(this.button_cerrar_Click);
            this.ClientSize = new Size(890, 614);
            this.Controls.AddRange(new Control[] { this.label1, this.comboBox_empresa, this.label3, this.dateTimePicker_periodo,
                this.button_buscar, this.label4, this.comboBox_tipoLibro, this.label5, this.comboBox_tipoEnvio, this.label6,
                this.textBox_folioNotificacion, this.button_enviar, this.label7, this.dataGridView_guias, this.label8,
                this.dataGridView_libros, this.dataGridView_detalle, this.button_cerrar });
            this.Name = "G_LibroGuias";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Libro de Guías";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_guias)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_libros)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_detalle)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label label1;
        private ComboBox comboBox_empresa;
        private Label label3;
        private DateTimePicker dateTimePicker_periodo;
        private Button button_buscar;
        private Label label4;
        private ComboBox comboBox_tipoLibro;
        private Label label5;
        private ComboBox comboBox_tipoEnvio;
        private Label label6;
        private TextBox textBox_folioNotificacion;
        private Button button_enviar;
        private Label label7;
        private DataGridView dataGridView_guias;
        private Label label8;
        private DataGridView dataGridView_libros;
        private DataGridView dataGridView_detalle;
        private Button button_cerrar;
    }
}
