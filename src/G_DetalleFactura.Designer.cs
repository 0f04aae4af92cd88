using System.Drawing;
using System.Windows.Forms;

namespace Ventas
{
    partial class G_DetalleFactura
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
            this.dataGridView_factura = new DataGridView();
            this.label_detalle = new Label();
            this.dataGridView_detalle = new DataGridView();
            this.label_referencias = new Label();
            this.dataGridView_referencias = new DataGridView();
            this.label_anulada = new Label();
            this.button_preliminar = new Button();
            this.button_imprimir = new Button();
            this.button_proForma = new Button();
            this.button_anular = new Button();
            this.button_cerrar = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_factura)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_detalle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_referencias)).BeginInit();
            this.SuspendLayout();
            this.dataGridView_factura.AllowUserToAddRows = false;
            this.dataGridView_factura.AllowUserToDeleteRows = false;
            this.dataGridView_factura.ReadOnly = true;
            this.dataGridView_factura.RowHeadersVisible = false;
            this.dataGridView_factura.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_factura.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left));
            this.dataGridView_factura.Location = new Point(12, 12);
            this.dataGridView_factura.Size = new Size(330, 500);
            this.dataGridView_factura.Name = "dataGridView_factura";
            this.label_detalle.AutoSize = true;
            this.label_detalle.Location = new Point(355, 12);
            this.label_detalle.Name = "label_detalle";
            this.label_detalle.Text = "Detalle:";
            this.dataGridView_detalle.AllowUserToAddRows = false;
            this.dataGridView_detalle.AllowUserToDeleteRows = false;
            this.dataGridView_detalle.ReadOnly = true;
            this.dataGridView_detalle.RowHeadersVisible = false;
            this.dataGridView_detalle.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_detalle.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this.dataGridView_detalle.Location = new Point(355, 30);
            this.dataGridView_detalle.Size = new Size(620, 300);
            this.dataGridView_detalle.Name = "dataGridView_detalle";
            this.label_referencias.AutoSize = true;
            this.label_referencias.Location = new Point(355, 340);
            this.label_referencias.Name = "label_referencias";
            this.label_referencias.Text = "Guías de referencia:";
            this.dataGridView_referencias.AllowUserToAddRows = false;
            this.dataGridView_referencias.AllowUserToDeleteRows = false;
            this.dataGridView_referencias.ReadOnly = true;
            this.dataGridView_referencias.RowHeadersVisible = false;
            this.dataGridView_referencias.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_referencias.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this.dataGridView_referencias.Location = new Point(355, 358);
            this.dataGridView_referencias.Size = new Size(620, 120);
            this.dataGridView_referencias.Name = "dataGridView_referencias";
            this.label_anulada.AutoSize = true;
            this.label_anulada.Font = new Font(this.Font, FontStyle.Bold);
            this.label_anulada.ForeColor = Color.Red;
            this.label_anulada.Location = new Point(355, 490);
            this.label_anulada.Name = "label_anulada";
            this.label_anulada.Text = "FACTURA ANULADA";
            this.label_anulada.Visible = false;
            this.button_preliminar.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.button_preliminar.Location = new Point(12, 525);
            this.button_preliminar.Size = new Size(120, 27);
            this.button_preliminar.Name = "button_preliminar";
            this.button_preliminar.Text = "Vista Preliminar";
            this.button_preliminar.Click += new System.EventHandler(this.button_preliminar_Click);
            this.button_imprimir.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.button_imprimir.Location = new Point(140, 525);
            this.button_imprimir.Size = new Size(120, 27);
            this.button_imprimir.Name = "button_imprimir";
            this.button_imprimir.Text = "Imprimir";
            this.button_imprimir.Click += new System.EventHandler(this.button_imprimir_Click);
            this.button_proForma.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.button_proForma.Location = new Point(268, 525);
            this.button_proForma.Size = new Size(120, 27);
            this.button_proForma.Name = "button_proForma";
            this.button_proForma.Text = "Ver Proforma";
            this.button_proForma.Click += new System.EventHandler(this.button_proForma_Click);
            this.button_anular.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.button_anular.Location = new Point(396, 525);
            this.button_anular.Size = new Size(120, 27);
            this.button_anular.Name = "button_anular";
            this.button_anular.Text = "Anular Factura";
            this.button_anular.Click += new System.EventHandler(this.button_anular_Click);
            this.button_cerrar.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.button_cerrar.Location = new Point(875, 525);
            this.button_cerrar.Size = new Size(100, 27);
            this.button_cerrar.Name = "button_cerrar";
            this.button_cerrar.Text = "Cerrar";
            this.button_cerrar.Click += new System.EventHandler(this.button_cerrar_Click);
            this.ClientSize = new Size(987, 564);
            this.Controls.Add(this.dataGridView_factura);
            this.Controls.Add(this.label_detalle);
            this.Controls.Add(this.dataGridView_detalle);
            this.Controls.Add(this.label_referencias);
            this.Controls.Add(this.dataGridView_referencias);
            this.Controls.Add(this.label_anulada);
            this.Controls.Add(this.button_preliminar);
            this.Controls.Add(this.button_imprimir);
            this.Controls.Add(this.button_proForma);
            this.Controls.Add(this.button_anular);
            this.Controls.Add(this.button_cerrar);
            this.Name = "G_DetalleFactura";
            this.Text = "Detalle de la Factura";
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_factura)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_detalle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_referencias)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DataGridView dataGridView_factura;
        private Label label_detalle;
        private DataGridView dataGridView_detalle;
        private Label label_referencias;
        private DataGridView dataGridView_referencias;
        private Label label_anulada;
        private Button button_preliminar;
        private Button button_imprimir;
        private Button button_proForma;
        private Button button_anular;
        private Button button_cerrar;
    }
}
