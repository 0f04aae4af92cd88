using System.Drawing;
using System.Windows.Forms;

namespace Ventas
{
    partial class G_EnvioDTE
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
            this.button_comprobar = new Button();
            this.button_reenviar = new Button();
            this.dataGridView_envios = new DataGridView();
            this.label2 = new Label();
            this.textBox_xml = new TextBox();
            this.label3 = new Label();
            this.textBox_resultado = new TextBox();
            this.label4 = new Label();
            this.textBox_email = new TextBox();
            this.button_cambiarEmail = new Button();
            this.button_notificar = new Button();
            this.label5 = new Label();
            this.dataGridView_documentos = new DataGridView();
            this.button_asociar = new Button();
            this.button_cerrar = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_envios)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_documentos)).BeginInit();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "Buscar:";
            this.textBox_buscar.Location = new Point(70, 12);
            this.textBox_buscar.Name = "textBox_buscar";
            this.textBox_buscar.Size = new Size(200, 20);
            this.textBox_buscar.TabIndex = 0;
            this.button_buscar.Location = new Point(280, 10);
            this.button_buscar.Name = "button_buscar";
            this.button_buscar.Size = new Size(90, 24);
            this.button_buscar.TabIndex = 1;
            this.button_buscar.Text = "Buscar";
            this.button_buscar.Click += new System.EventHandler(this.button_buscar_Click);
            this.button_comprobar.Location = new Point(380, 10);
            this.button_comprobar.Name = "button_comprobar";
            this.button_comprobar.Size = new Size(180, 24);
            this.button_comprobar.TabIndex = 2;
            this.button_comprobar.Text = "Comprobar resultados SII";
            this.button_comprobar.Click += new System.EventHandler(this.button_comprobar_Click);
            this.button_reenviar.Location = new Point(570, 10);
            this.button_reenviar.Name = "button_reenviar";
            this.button_reenviar.Size = new Size(150, 24);
            this.button_reenviar.TabIndex = 3;
            this.button_reenviar.Text = "Reenviar al SII";
            this.button_reenviar.Click += new System.EventHandler(this.button_reenviar_Click);
            this.dataGridView_envios.AllowUserToAddRows = false;
            this.dataGridView_envios.AllowUserToDeleteRows = false;
            this.dataGridView_envios.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this.dataGridView_envios.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_envios.Location = new Point(12, 42);
            this.dataGridView_envios.MultiSelect = false;
            this.dataGridView_envios.Name = "dataGridView_envios";
            this.dataGridView_envios.ReadOnly = true;
            this.dataGridView_envios.RowHeadersVisible = false;
            this.dataGridView_envios.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_envios.Size = new Size(976, 250);
            this.dataGridView_envios.TabIndex = 4;
            this.dataGridView_envios.SelectionChanged += new System.EventHandler(this.dataGridView_envios_SelectionChanged);
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 300);
            this.label2.Name = "label2";
            this.label2.Text = "XML del envío:";
            this.textBox_xml.Location = new Point(12, 318);
            this.textBox_xml.Multiline = true;
            this.textBox_xml.Name = "textBox_xml";
            this.textBox_xml.ReadOnly = true;
            this.textBox_xml.ScrollBars = ScrollBars.Both;
            this.textBox_xml.Size = new Size(600, 200);
            this.textBox_xml.TabIndex = 5;
            this.textBox_xml.WordWrap = false;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(625, 300);
            this.label3.Name = "label3";
            this.label3.Text = "Resultado del SII:";
            this.textBox_resultado.Location = new Point(625, 318);
            this.textBox_resultado.Multiline = true;
            this.textBox_resultado.Name = "textBox_resultado";
            this.textBox_resultado.ReadOnly = true;
            this.textBox_resultado.ScrollBars = ScrollBars.Vertical;
            this.textBox_resultado.Size = new Size(363, 120);
            this.textBox_resultado.TabIndex = 6;
            this.label4.AutoSize = true;
            this.label4.Location = new Point(625, 448);
            this.label4.Name = "label4";
            this.label4.Text = "Email de intercambio del cliente:";
            this.textBox_email.Location = new Point(625, 466);
            this.textBox_email.Name = "textBox_email";
            this.textBox_email.Size = new Size(363, 20);
            this.textBox_email.TabIndex = 7;
            this.button_cambiarEmail.Location = new Point(625, 492);
            this.button_cambiarEmail.Name = "button_cambiarEmail";
            this.button_cambiarEmail.Size = new Size(175, 24);
            this.button_cambiarEmail.TabIndex = 8;
            this.button_cambiarEmail.Text = "Guardar email";
            this.button_cambiarEmail.Click += new System.EventHandler(this.button_cambiarEmail_Click);
            this.button_notificar.Location = new Point(813, 492);
            this.button_notificar.Name = "button_notificar";
            this.button_notificar.Size = new Size(175, 24);
            this.button_notificar.TabIndex = 9;
            this.button_notificar.Text = "Enviar email al cliente";
            this.button_notificar.Click += new System.EventHandler(this.button_notificar_Click);
            this.label5.AutoSize = true;
            this.label5.Location = new Point(12, 528);
            this.label5.Name = "label5";
            this.label5.Text = "Documentos electrónicos sin envío:";
            this.dataGridView_documentos.AllowUserToAddRows = false;
            this.dataGridView_documentos.AllowUserToDeleteRows = false;
            this.dataGridView_documentos.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_documentos.Location = new Point(12, 546);
            this.dataGridView_documentos.Name = "dataGridView_documentos";
            this.dataGridView_documentos.ReadOnly = true;
            this.dataGridView_documentos.RowHeadersVisible = false;
            this.dataGridView_documentos.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_documentos.Size = new Size(976, 120);
            this.dataGridView_documentos.TabIndex = 10;
            this.button_asociar.Location = new Point(12, 672);
            this.button_asociar.Name = "button_asociar";
            this.button_asociar.Size = new Size(230, 24);
            this.button_asociar.TabIndex = 11;
            this.button_asociar.Text = "Asociar al envío seleccionado";
            this.button_asociar.Click += new System.EventHandler(this.button_asociar_Click);
            this.button_cerrar.Location = new Point(898, 672);
            this.button_cerrar.Name = "button_cerrar";
            this.button_cerrar.Size = new Size(90, 24);
            this.button_cerrar.TabIndex = 12;
            this.button_cerrar.Text = "Cerrar";
            this.button_cerrar.Click += new System.EventHandler(this.button_cerrar_Click);
            this.ClientSize = new Size(1000, 706);
            this.Controls.AddRange(new Control[] { this.label1, this.textBox_buscar, this.button_buscar, this.button_comprobar,
                this.button_reenviar, this.dataGridView_envios, this.label2, this.textBox_xml, this.label3, this.textBox_resultado,
                this.label4, this.textBox_email, this.button_cambiarEmail, this.button_notificar, this.label5,
                this.dataGridView_documentos, this.button_asociar, this.button_cerrar });
            this.Name = "G_EnvioDTE";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Envíos DTE";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_envios)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_documentos)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label label1;
        private TextBox textBox_buscar;
        private Button button_buscar;
        private Button button_comprobar;
        private Button button_reenviar;
        private DataGridView dataGridView_envios;
        private Label label2;
        private TextBox textBox_xml;
        private Label label3;
        private TextBox textBox_resultado;
        private Label label4;
        private TextBox textBox_email;
        private Button button_cambiarEmail;
        private Button button_notificar;
        private Label label5;
        private DataGridView dataGridView_documentos;
        private Button button_asociar;
        private Button button_cerrar;
    }
}
