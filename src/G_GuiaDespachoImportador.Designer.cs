using System.Drawing;
using System.Windows.Forms;

namespace Ventas
{
    partial class G_GuiaDespachoImportador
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
            this.label_numeroGuia = new Label();
            this.textBox_numeroGuia = new TextBox();
            this.comboBox_tipoDocumento = new ComboBox();
            this.button_buscar = new Button();
            this.dataGridView_productos = new DataGridView();
            this.button_aceptar = new Button();
            this.button_cancelar = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_productos)).BeginInit();
            this.SuspendLayout();
            this.label_numeroGuia.AutoSize = true;
            this.label_numeroGuia.Location = new Point(12, 15);
            this.label_numeroGuia.Name = "label_numeroGuia";
            this.label_numeroGuia.Text = "Guía CookChill N°:";
            this.textBox_numeroGuia.Location = new Point(120, 12);
            this.textBox_numeroGuia.Size = new Size(100, 20);
            this.textBox_numeroGuia.Name = "textBox_numeroGuia";
            this.comboBox_tipoDocumento.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_tipoDocumento.Location = new Point(230, 12);
            this.comboBox_tipoDocumento.Size = new Size(200, 21);
            this.comboBox_tipoDocumento.Name = "comboBox_tipoDocumento";
            this.button_buscar.Location = new Point(440, 10);
            this.button_buscar.Size = new Size(80, 23);
            this.button_buscar.Name = "button_buscar";
            this.button_buscar.Text = "Buscar";
            this.button_buscar.Click += new System.EventHandler(this.button_buscar_Click);
            this.dataGridView_productos.AllowUserToAddRows = false;
            this.dataGridView_productos.AllowUserToDeleteRows = false;
            this.dataGridView_productos.ReadOnly = true;
            this.dataGridView_productos.RowHeadersVisible = false;
            this.dataGridView_productos.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_productos.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            this.dataGridView_productos.Location = new Point(12, 42);
            this.dataGridView_productos.Size = new Size(660, 300);
            this.dataGridView_productos.Name = "dataGridView_productos";
            this.button_aceptar.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.button_aceptar.DialogResult = DialogResult.OK;
            this.button_aceptar.Enabled = false;
            this.button_aceptar.Location = new Point(486, 352);
            this.button_aceptar.Size = new Size(90, 25);
            this.button_aceptar.Name = "button_aceptar";
            this.button_aceptar.Text = "Importar";
            this.button_cancelar.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.button_cancelar.DialogResult = DialogResult.Cancel;
            this.button_cancelar.Location = new Point(582, 352);
            this.button_cancelar.Size = new Size(90, 25);
            this.button_cancelar.Name = "button_cancelar";
            this.button_cancelar.Text = "Cancelar";
            this.AcceptButton = this.button_buscar;
            this.CancelButton = this.button_cancelar;
            this.ClientSize = new Size(684, 389);
            this.Controls.Add(this.label_numeroGuia);
            this.Controls.Add(this.textBox_numeroGuia);
            this.Controls.Add(this.comboBox_tipoDocumento);
            this.Controls.Add(this.button_buscar);
            this.Controls.Add(this.dataGridView_productos);
            this.Controls.Add(this.button_aceptar);
            this.Controls.Add(this.button_cancelar);
            this.Name = "G_GuiaDespachoImportador";
            this.Text = "Importar Guía CookChill";
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_productos)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label label_numeroGuia;
        private TextBox textBox_numeroGuia;
        private ComboBox comboBox_tipoDocumento;
        private Button button_buscar;
        private DataGridView dataGridView_productos;
        private Button button_aceptar;
        private Button button_cancelar;
    }
}
