using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Ventas
{
    partial class G_Grafico3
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
            this.comboBox_cliente = new ComboBox();
            this.label2 = new Label();
            this.maskedTextBox_desde = new MaskedTextBox();
            this.label3 = new Label();
            this.maskedTextBox_hasta = new MaskedTextBox();
            this.button_graficar = new Button();
            this.chart_ventas = new Chart();
            this.button_cerrar = new Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Text = "Cliente:";
            this.label1.Name = "label1";
            this.comboBox_cliente.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_cliente.Location = new Point(66, 12);
            this.comboBox_cliente.Size = new Size(220, 21);
            this.comboBox_cliente.TabIndex = 0;
            this.comboBox_cliente.Name = "comboBox_cliente";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(300, 15);
            this.label2.Text = "Desde:";
            this.label2.Name = "label2";
            this.maskedTextBox_desde.Location = new Point(346, 12);
            this.maskedTextBox_desde.Mask = "00-00-0000";
            this.maskedTextBox_desde.Size = new Size(80, 20);
            this.maskedTextBox_desde.TabIndex = 1;
            this.maskedTextBox_desde.Name = "maskedTextBox_desde";
            this.label3.AutoSize = true;
            this.label3.Location = new Point(436, 15);
            this.label3.Text = "Hasta:";
            this.label3.Name = "label3";
            this.maskedTextBox_hasta.Location = new Point(480, 12);
            this.maskedTextBox_hasta.Mask = "00-00-0000";
            this.maskedTextBox_hasta.Size = new Size(80, 20);
            this.maskedTextBox_hasta.TabIndex = 2;
            this.maskedTextBox_hasta.Name = "maskedTextBox_hasta";
            this.button_graficar.Location = new Point(576, 10);
            this.button_graficar.Size = new Size(90, 25);
            this.button_graficar.TabIndex = 3;
            this.button_graficar.Text = "Graficar";
            this.button_graficar.Name = "button_graficar";
            this.button_graficar.Click += new System.EventHandler(this.button_graficar_Click);
            this.chart_ventas.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            this.chart_ventas.BackColor = Color.White;
            this.chart_ventas.Location = new Point(12, 44);
            this.chart_ventas.Size = new Size(760, 360);
            this.chart_ventas.TabIndex = 4;
            this.chart_ventas.Name = "chart_ventas";
            this.chart_ventas.Paint += new PaintEventHandler(this.chart_ventas_Paint);
            this.button_cerrar.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.button_cerrar.Location = new Point(682, 413);
            this.button_cerrar.Size = new Size(90, 25);
            this.button_cerrar.TabIndex = 5;
            this.button_cerrar.Text = "Cerrar";
            this.button_cerrar.Name = "button_cerrar";
            this.button_cerrar.Click += new System.EventHandler(this.button_cerrar_Click);
            this.AcceptButton = this.button_graficar;
            this.CancelButton = this.button_cerrar;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(784, 450);
            this.MinimumSize = new Size(600, 300);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox_cliente);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.maskedTextBox_desde);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.maskedTextBox_hasta);
            this.Controls.Add(this.button_graficar);
            this.Controls.Add(this.chart_ventas);
            this.Controls.Add(this.button_cerrar);
            this.Name = "G_Grafico3";
            this.Text = "Estadísticas: Ventas Netas Mensuales";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label label1;
        private ComboBox comboBox_cliente;
        private Label label2;
        private MaskedTextBox maskedTextBox_desde;
        private Label label3;
        private MaskedTextBox maskedTextBox_hasta;
        private Button button_graficar;
        private Chart chart_ventas;
        private Button button_cerrar;
    }
}
