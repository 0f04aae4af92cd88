using System.Drawing;
using System.Windows.Forms;

namespace Ventas
{
    partial class G_DetalleGuia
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
            this.label_estado = new Label();
            this.dataGridView_guia = new DataGridView();
            this.dataGridView_detalle = new DataGridView();
            this.button_reimprimir = new Button();
            this.button_fifo = new Button();
            this.button_desasociar = new Button();
            this.button_anular = new Button();
            this.button_cerrar = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_guia)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_detalle)).BeginInit();
            this.SuspendLayout();
            this.label_estado.AutoSize = true;
            this.label_estado.Location = new Point(12, 12);
            this.label_estado.Font = new Font(this.Font, FontStyle.Bold);
            this.label_estado.Name = "label_estado";
            this.dataGridView_guia.AllowUserToAddRows = false;
            this.dataGridView_guia.AllowUserToDeleteRows = false;
            this.dataGridView_guia.ReadOnly = true;
            this.dataGridView_guia.RowHeadersVisible = false;
            this.dataGridView_guia.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this.dataGridView_guia.Location = new Point(12, 35);
            this.dataGridView_guia.Size = new Size(776, 70);
            this.dataGridView_guia.TabIndex = 0;
            this.dataGridView_guia.Name = "dataGridView_guia";
            this.dataGridView_detalle.AllowUserToAddRows = false;
            this.dataGridView_detalle.AllowUserToDeleteRows = false;
            this.dataGridView_detalle.ReadOnly = true;
            this.dataGridView_detalle.RowHeadersVisible = false;
            this.dataGridView_detalle.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            this.dataGridView_detalle.Location = new Point(12, 115);
            this.dataGridView_detalle.Size = new Size(776, 280);
            this.dataGridView_detalle.TabIndex = 1;
            this.dataGridView_detalle.Name = "dataGridView_detalle";
            this.button_reimprimir.Location = new Point(12, 405);
            this.button_reimprimir.Size = new Size(100, 25);
            this.button_reimprimir.TabIndex = 2;
            this.button_reimprimir.Text = "Reimprimir";
            this.button_reimprimir.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.button_reimprimir.Name = "button_reimprimir";
            this.button_reimprimir.Click += new System.EventHandler(this.button_reimprimir_Click);
            this.button_fifo.Location = new Point(118, 405);
            this.button_fifo.Size = new Size(100, 25);
            this.button_fifo.TabIndex = 3;
            this.button_fifo.Text = "Planilla FIFO";
            this.button_fifo.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.button_fifo.Name = "button_fifo";
            this.button_fifo.Click += new System.EventHandler(this.button_fifo_Click);
            this.button_desasociar.Location = new Point(224, 405);
            this.button_desasociar.Size = new Size(140, 25);
            this.button_desasociar.TabIndex = 4;
            this.button_desasociar.Text = "Desasociar de factura";
            this.button_desasociar.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.button_desasociar.Name = "button_desasociar";
            this.button_desasociar.Click += new System.EventHandler(this.button_desasociar_Click);
            this.button_anular.Location = new Point(370, 405);
            this.button_anular.Size = new Size(100, 25);
            this.button_anular.TabIndex = 5;
            this.button_anular.Text = "Anular guía";
            this.button_anular.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.button_anular.Name = "button_anular";
            this.button_anular.Click += new System.EventHandler(this.button_anular_Click);
            this.button_cerrar.Location = new Point(688, 405);
            this.button_cerrar.Size = new Size(100, 25);
            this.button_cerrar.TabIndex = 6;
            this.button_cerrar.Text = "Cerrar";
            this.button_cerrar.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.button_cerrar.Name = "button_cerrar";
            this.button_cerrar.Click += new System.EventHandler(this.button_cerrar_Click);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 442);
            this.MinimumSize = new Size(600, 300);
            this.CancelButton = this.button_cerrar;
            this.Controls.Add(this.label_estado);
            this.Controls.Add(this.dataGridView_guia);
            this.Controls.Add(this.dataGridView_detalle);
            this.Controls.Add(this.button_reimprimir);
            this.Controls.Add(this.button_fifo);
            this.Controls.Add(this.button_desasociar);
            this.Controls.Add(this.button_anular);
            this.Controls.Add(this.button_cerrar);
            this.Name = "G_DetalleGuia";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_guia)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_detalle)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label label_estado;
        private DataGridView dataGridView_guia;
        private DataGridView dataGridView_detalle;
        private Button button_reimprimir;
        private Button button_fifo;
        private Button button_desasociar;
        private Button button_anular;
        private Button button_cerrar;
    }
}
