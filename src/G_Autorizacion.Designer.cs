namespace Ventas
{
    partial class G_Autorizacion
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox_archivo = new System.Windows.Forms.TextBox();
            this.button_examinar = new System.Windows.Forms.Button();
            this.button_leer = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBox_empresa = new System.Windows.Forms.ComboBox();
            this.checkBox_vigente = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox_rut = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox_razonSocial = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBox_tipoDT = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBox_fecha = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBox_folioDesde = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBox_folioHasta = new System.Windows.Forms.TextBox();
            this.button_guardar = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.dataGridView_autorizaciones = new System.Windows.Forms.DataGridView();
            this.button_cerrar = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_autorizaciones)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.label1, this.textBox_archivo, this.button_examinar, this.button_leer, this.label2, this.comboBox_empresa,
            this.checkBox_vigente, this.label3, this.textBox_rut, this.label4, this.textBox_razonSocial, this.label5,
            this.textBox_tipoDT, this.label6, this.textBox_fecha, this.label7, this.textBox_folioDesde, this.label8,
            this.textBox_folioHasta, this.button_guardar});
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(760, 175);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Cargar autorización de folios (CAF)";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 25);
            this.label1.Name = "label1";
            this.label1.Text = "Archivo (.xml):";
            // 
            // textBox_archivo
            // 
            this.textBox_archivo.Location = new System.Drawing.Point(120, 22);
            this.textBox_archivo.Name = "textBox_archivo";
            this.textBox_archivo.Size = new System.Drawing.Size(480, 20);
            this.textBox_archivo.TabIndex = 0;
            // 
            // button_examinar
            // 
            this.button_examinar.Location = new System.Drawing.Point(606, 20);
            this.button_examinar.Name = "button_examinar";
            this.button_examinar.Size = new System.Drawing.Size(44, 23);
            this.button_examinar.TabIndex = 1;
            this.button_examinar.Text = "...";
            this.button_examinar.Click += new System.EventHandler(this.button_examinar_Click);
            // 
            // button_leer
            // 
            this.button_leer.Location = new System.Drawing.Point(660, 20);
            this.button_leer.Name = "button_leer";
            this.button_leer.Size = new System.Drawing.Size(90, 23);
            this.button_leer.TabIndex = 2;
            this.button_leer.Text = "Leer";
            this.button_leer.Click += new System.EventHandler(this.button_leer_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 55);
            this.label2.Name = "label2";
            this.label2.Text = "Empresa:";
            // 
            // comboBox_empresa
            // 
            this.comboBox_empresa.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_empresa.Location = new System.Drawing.Point(120, 52);
            this.comboBox_empresa.Name = "comboBox_empresa";
            this.comboBox_empresa.Size = new System.Drawing.Size(300, 21);
            this.comboBox_empresa.TabIndex = 3;
            // 
            // checkBox_vigente
            // 
            this.checkBox_vigente.AutoSize = true;
            this.checkBox_vigente.Checked = true;
            this.checkBox_vigente.Location = new System.Drawing.Point(440, 54);
            this.checkBox_vigente.Name = "checkBox_vigente";
            this.checkBox_vigente.TabIndex = 4;
            this.checkBox_vigente.Text = "Vigente";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 85);
            this.label3.Name = "label3";
            this.label3.Text = "RUT emisor:";
            // 
            // textBox_rut
            // 
            this.textBox_rut.Location = new System.Drawing.Point(120, 82);
            this.textBox_rut.Name = "textBox_rut";
            this.textBox_rut.ReadOnly = true;
            this.textBox_rut.Size = new System.Drawing.Size(120, 20);
            this.textBox_rut.TabStop = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(260, 85);
            this.label4.Name = "label4";
            this.label4.Text = "Razón social:";
            // 
            // textBox_razonSocial
            // 
            this.textBox_razonSocial.Location = new System.Drawing.Point(350, 82);
            this.textBox_razonSocial.Name = "textBox_razonSocial";
            this.textBox_razonSocial.ReadOnly = true;
            this.textBox_razonSocial.Size = new System.Drawing.Size(400, 20);
            this.textBox_razonSocial.TabStop = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 115);
            this.label5.Name = "label5";
            this.label5.Text = "Tipo documento:";
            // 
            // textBox_tipoDT
            // 
            this.textBox_tipoDT.Location = new System.Drawing.Point(120, 112);
            this.textBox_tipoDT.Name = "textBox_tipoDT";
            this.textBox_tipoDT.ReadOnly = true;
            this.textBox_tipoDT.Size = new System.Drawing.Size(300, 20);
            this.textBox_tipoDT.TabStop = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(440, 115);
            this.label6.Name = "label6";
            this.label6.Text = "Fecha autorización:";
            // 
            // textBox_fecha
            // 
            this.textBox_fecha.Location = new System.Drawing.Point(560, 112);
            this.textBox_fecha.Name = "textBox_fecha";
            this.textBox_fecha.ReadOnly = true;
            this.textBox_fecha.Size = new System.Drawing.Size(100, 20);
            this.textBox_fecha.TabStop = false;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(10, 145);
            this.label7.Name = "label7";
            this.label7.Text = "Folio desde:";
            // 
            // textBox_folioDesde
            // 
            this.textBox_folioDesde.Location = new System.Drawing.Point(120, 142);
            this.textBox_folioDesde.Name = "textBox_folioDesde";
            this.textBox_folioDesde.ReadOnly = true;
            this.textBox_folioDesde.Size = new System.Drawing.Size(100, 20);
            this.textBox_folioDesde.TabStop = false;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(260, 145);
            this.label8.Name = "label8";
            this.label8.Text = "Folio hasta:";
            // 
            // textBox_folioHasta
            // 
            this.textBox_folioHasta.Location = new System.Drawing.Point(350, 142);
            this.textBox_folioHasta.Name = "textBox_folioHasta";
            this.textBox_folioHasta.ReadOnly = true;
            this.textBox_folioHasta.Size = new System.Drawing.Size(100, 20);
            this.textBox_folioHasta.TabStop = false;
            // 
            // button_guardar
            // 
            this.button_guardar.Enabled = false;
            this.button_guardar.Location = new System.Drawing.Point(670, 140);
            this.button_guardar.Name = "button_guardar";
            this.button_guardar.Size = new System.Drawing.Size(80, 23);
            this.button_guardar.TabIndex = 5;
            this.button_guardar.Text = "Guardar";
            this.button_guardar.Click += new System.EventHandler(this.button_guardar_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.dataGridView_autorizaciones);
            this.groupBox2.Location = new System.Drawing.Point(12, 193);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(760, 270);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Autorizaciones guardadas";
            // 
            // dataGridView_autorizaciones
            // 
            this.dataGridView_autorizaciones.AllowUserToAddRows = false;
            this.dataGridView_autorizaciones.AllowUserToDeleteRows = false;
            this.dataGridView_autorizaciones.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView_autorizaciones.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_autorizaciones.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_autorizaciones.Name = "dataGridView_autorizaciones";
            this.dataGridView_autorizaciones.ReadOnly = true;
            this.dataGridView_autorizaciones.RowHeadersWidth = 15;
            this.dataGridView_autorizaciones.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_autorizaciones.TabIndex = 0;
            this.dataGridView_autorizaciones.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dataGridView_autorizaciones_DataBindingComplete);
            // 
            // button_cerrar
            // 
            this.button_cerrar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_cerrar.Location = new System.Drawing.Point(687, 470);
            this.button_cerrar.Name = "button_cerrar";
            this.button_cerrar.Size = new System.Drawing.Size(85, 23);
            this.button_cerrar.TabIndex = 2;
            this.button_cerrar.Text = "Cerrar";
            this.button_cerrar.Click += new System.EventHandler(this.button_cerrar_Click);
            // 
            // G_Autorizacion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 505);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.button_cerrar);
            this.MinimumSize = new System.Drawing.Size(800, 450);
            this.Name = "G_Autorizacion";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Autorización SII";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_autorizaciones)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox_archivo;
        private System.Windows.Forms.Button button_examinar;
        private System.Windows.Forms.Button button_leer;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBox_empresa;
        private System.Windows.Forms.CheckBox checkBox_vigente;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBox_rut;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBox_razonSocial;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBox_tipoDT;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBox_fecha;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBox_folioDesde;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBox_folioHasta;
        private System.Windows.Forms.Button button_guardar;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.DataGridView dataGridView_autorizaciones;
        private System.Windows.Forms.Button button_cerrar;
    }
}
