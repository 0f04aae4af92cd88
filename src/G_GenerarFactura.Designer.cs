using System.Drawing;
using System.Windows.Forms;

namespace Ventas
{
    partial class G_GenerarFactura
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.label_empresa = new Label();
            this.comboBox_empresa = new ComboBox();
            this.label_periodo = new Label();
            this.dateTimePicker_periodo = new DateTimePicker();
            this.button_generar = new Button();
            this.label_facturas = new Label();
            this.dataGridView_facturas = new DataGridView();
            this.button_cerrar = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_facturas)).BeginInit();
            this.SuspendLayout();
            this.label_empresa.AutoSize = true;
            this.label_empresa.Location = new Point(12, 15);
            this.label_empresa.Name = "label_empresa";
            this.label_empresa.Text = "Empresa:";
            this.comboBox_empresa.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_empresa.Location = new Point(80, 12);
            this.comboBox_empresa.Size = new Size(250, 21);
            this.comboBox_empresa.Name = "comboBox_empresa";
            this.label_periodo.AutoSize = true;
            this.label_periodo.Location = new Point(345, 15);
            this.label_periodo.Name = "label_periodo";
            this.label_periodo.Text = "Período:";
            this.dateTimePicker_periodo.Format = DateTimePickerFormat.Custom;
            this.dateTimePicker_periodo.CustomFormat = "MM-yyyy";
            this.dateTimePicker_periodo.ShowUpDown = true;
            this.dateTimePicker_periodo.Location = new Point(400, 12);
            this.dateTimePicker_periodo.Size = new Size(90, 20);
            this.dateTimePicker_periodo.Name = "dateTimePicker_periodo";
            this.button_generar.Location = new Point(505, 10);
            this.button_generar.Size = new Size(130, 25);
            this.button_generar.Name = "button_generar";
            this.button_generar.Text = "Generar Facturas";
            this.button_generar.Click += new System.EventHandler(this.button_generar_Click);
            this.label_facturas.AutoSize = true;
            this.label_facturas.Location = new Point(12, 48);
            this.label_facturas.Name = "label_facturas";
            this.label_facturas.Text = "Facturas pendientes de impresión:";
            this.dataGridView_facturas.AllowUserToAddRows = false;
            this.dataGridView_facturas.AllowUserToDeleteRows = false;
            this.dataGridView_facturas.ReadOnly = true;
            this.dataGridView_facturas.RowHeadersVisible = false;
            this.dataGridView_facturas.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_facturas.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            this.dataGridView_facturas.Location = new Point(12, 66);
            this.dataGridView_facturas.Size = new Size(760, 330);
            this.dataGridView_facturas.Name = "dataGridView_facturas";
            this.button_cerrar.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.button_cerrar.Location = new Point(672, 405);
            this.button_cerrar.Size = new Size(100, 25);
            this.button_cerrar.Name = "button_cerrar";
            this.button_cerrar.Text = "Cerrar";
            this.button_cerrar.Click += new System.EventHandler(this.button_cerrar_Click);
            this.ClientSize = new Size(784, 442);
            this.Controls.Add(this.label_empresa);
            this.Controls.Add(this.comboBox_empresa);
            this.Controls.Add(this.label_periodo);
            this.Controls.Add(this.dateTimePicker_periodo);
            this.Controls.Add(this.button_generar);
            this.Controls.Add(this.label_facturas);
            this.Controls.Add(this.dataGridView_facturas);
            this.Controls.Add(this.button_cerrar);
            this.Name = "G_GenerarFactura";
            this.Text = "Facturar Cierre de Mes";
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_facturas)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label label_empresa;
        private ComboBox comboBox_empresa;
        private Label label_periodo;
        private DateTimePicker dateTimePicker_periodo;
        private Button button_generar;
        private Label label_facturas;
        private DataGridView dataGridView_facturas;
        private Button button_cerrar;
    }
}
