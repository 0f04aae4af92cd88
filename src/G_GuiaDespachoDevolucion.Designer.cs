using System.Drawing;
using System.Windows.Forms;

namespace Ventas
{
    partial class G_GuiaDespachoDevolucion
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
            this.dataGridView_guias = new DataGridView();
            this.button_guiaDevolucion = new Button();
            this.button_agregar = new Button();
            this.label_guiaDevolucion = new Label();
            this.dataGridView_devolucion = new DataGridView();
            this.DGVCodGuia = new DataGridViewTextBoxColumn();
            this.DGVNumeroGuia = new DataGridViewTextBoxColumn();
            this.DGVFechaDevolucion = new DataGridViewTextBoxColumn();
            this.DGVMotivo = new DataGridViewTextBoxColumn();
            this.button_quitar = new Button();
            this.button_guardar = new Button();
            this.button_cerrar = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_guias)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_devolucion)).BeginInit();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Text = "Buscar guías:";
            this.label1.Name = "label1";
            this.textBox_buscar.Location = new Point(95, 12);
            this.textBox_buscar.Size = new Size(250, 20);
            this.textBox_buscar.TabIndex = 0;
            this.textBox_buscar.Name = "textBox_buscar";
            this.textBox_buscar.KeyDown += new KeyEventHandler(this.textBox_buscar_KeyDown);
            this.button_buscar.Location = new Point(351, 10);
            this.button_buscar.Size = new Size(75, 23);
            this.button_buscar.TabIndex = 1;
            this.button_buscar.Text = "Buscar";
            this.button_buscar.Name = "button_buscar";
            this.button_buscar.Click += new System.EventHandler(this.button_buscar_Click);
            this.dataGridView_guias.AllowUserToAddRows = false;
            this.dataGridView_guias.AllowUserToDeleteRows = false;
            this.dataGridView_guias.ReadOnly = true;
            this.dataGridView_guias.MultiSelect = false;
            this.dataGridView_guias.RowHeadersVisible = false;
            this.dataGridView_guias.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_guias.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this.dataGridView_guias.Location = new Point(12, 40);
            this.dataGridView_guias.Size = new Size(676, 200);
            this.dataGridView_guias.TabIndex = 2;
            this.dataGridView_guias.Name = "dataGridView_guias";
            this.button_guiaDevolucion.Location = new Point(12, 246);
            this.button_guiaDevolucion.Size = new Size(200, 25);
            this.button_guiaDevolucion.TabIndex = 3;
            this.button_guiaDevolucion.Text = "Es la guía de devolución";
            this.button_guiaDevolucion.Name = "button_guiaDevolucion";
            this.button_guiaDevolucion.Click += new System.EventHandler(this.button_guiaDevolucion_Click);
            this.button_agregar.Location = new Point(218, 246);
            this.button_agregar.Size = new Size(200, 25);
            this.button_agregar.TabIndex = 4;
            this.button_agregar.Text = "Agregar como guía devuelta";
            this.button_agregar.Name = "button_agregar";
            this.button_agregar.Click += new System.EventHandler(this.button_agregar_Click);
            this.label_guiaDevolucion.AutoSize = true;
            this.label_guiaDevolucion.Location = new Point(12, 282);
            this.label_guiaDevolucion.Font = new Font(this.Font, FontStyle.Bold);
            this.label_guiaDevolucion.Text = "Guía de devolución: (elija una)";
            this.label_guiaDevolucion.Name = "label_guiaDevolucion";
            this.DGVCodGuia.HeaderText = "Código Guía";
            this.DGVCodGuia.Name = "DGVCodGuia";
            this.DGVCodGuia.ReadOnly = true;
            this.DGVNumeroGuia.HeaderText = "N° Guía";
            this.DGVNumeroGuia.Name = "DGVNumeroGuia";
            this.DGVNumeroGuia.ReadOnly = true;
            this.DGVFechaDevolucion.HeaderText = "Fecha Devolución";
            this.DGVFechaDevolucion.Name = "DGVFechaDevolucion";
            this.DGVMotivo.HeaderText = "Motivo";
            this.DGVMotivo.Name = "DGVMotivo";
            this.DGVMotivo.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridView_devolucion.AllowUserToAddRows = false;
            this.dataGridView_devolucion.RowHeadersVisible = false;
            this.dataGridView_devolucion.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            this.dataGridView_devolucion.Columns.AddRange(new DataGridViewColumn[] { this.DGVCodGuia, this.DGVNumeroGuia, this.DGVFechaDevolucion, this.DGVMotivo });
            this.dataGridView_devolucion.Location = new Point(12, 305);
            this.dataGridView_devolucion.Size = new Size(676, 150);
            this.dataGridView_devolucion.TabIndex = 5;
            this.dataGridView_devolucion.Name = "dataGridView_devolucion";
            this.button_quitar.Location = new Point(12, 465);
            this.button_quitar.Size = new Size(90, 25);
            this.button_quitar.TabIndex = 6;
            this.button_quitar.Text = "Quitar";
            this.button_quitar.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.button_quitar.Name = "button_quitar";
            this.button_quitar.Click += new System.EventHandler(this.button_quitar_Click);
            this.button_guardar.Location = new Point(502, 465);
            this.button_guardar.Size = new Size(90, 25);
            this.button_guardar.TabIndex = 7;
            this.button_guardar.Text = "Guardar";
            this.button_guardar.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.button_guardar.Name = "button_guardar";
            this.button_guardar.Click += new System.EventHandler(this.button_guardar_Click);
            this.button_cerrar.Location = new Point(598, 465);
            this.button_cerrar.Size = new Size(90, 25);
            this.button_cerrar.TabIndex = 8;
            this.button_cerrar.Text = "Cerrar";
            this.button_cerrar.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.button_cerrar.Name = "button_cerrar";
            this.button_cerrar.Click += new System.EventHandler(this.button_cerrar_Click);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(700, 502);
            this.MinimumSize = new Size(600, 400);
            this.Text = "Devolución de Guías de Despacho";
            this.CancelButton = this.button_cerrar;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_buscar);
            this.Controls.Add(this.button_buscar);
            this.Controls.Add(this.dataGridView_guias);
            this.Controls.Add(this.button_guiaDevolucion);
            this.Controls.Add(this.button_agregar);
            this.Controls.Add(this.label_guiaDevolucion);
            this.Controls.Add(this.dataGridView_devolucion);
            this.Controls.Add(this.button_quitar);
            this.Controls.Add(this.button_guardar);
            this.Controls.Add(this.button_cerrar);
            this.Name = "G_GuiaDespachoDevolucion";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_guias)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_devolucion)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label label1;
        private TextBox textBox_buscar;
        private Button button_buscar;
        private DataGridView dataGridView_guias;
        private Button button_guiaDevolucion;
        private Button button_agregar;
        private Label label_guiaDevolucion;
        private DataGridView dataGridView_devolucion;
        private DataGridViewTextBoxColumn DGVCodGuia;
        private DataGridViewTextBoxColumn DGVNumeroGuia;
        private DataGridViewTextBoxColumn DGVFechaDevolucion;
        private DataGridViewTextBoxColumn DGVMotivo;
        private Button button_quitar;
        private Button button_guardar;
        private Button button_cerrar;
    }
}
