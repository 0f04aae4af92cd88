namespace Ventas
{
    partial class G_Certificado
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
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_contrasena = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox_confirmacion = new System.Windows.Forms.TextBox();
            this.button_leer = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox_nombreDescriptivo = new System.Windows.Forms.TextBox();
            this.checkBox_vigente = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBox_numeroSerie = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBox_emitidoPara = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBox_rut = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBox_emitidoPor = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.textBox_validoDesde = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.textBox_validoHasta = new System.Windows.Forms.TextBox();
            this.button_guardar = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.dataGridView_certificados = new System.Windows.Forms.DataGridView();
            this.button_probar = new System.Windows.Forms.Button();
            this.button_cerrar = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_certificados)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.label1, this.textBox_archivo, this.button_examinar, this.label2, this.textBox_contrasena, this.label3,
            this.textBox_confirmacion, this.button_leer, this.label4, this.textBox_nombreDescriptivo, this.checkBox_vigente,
            this.label5, this.textBox_numeroSerie, this.label6, this.textBox_emitidoPara, this.label7, this.textBox_rut,
            this.label8, this.textBox_emitidoPor, this.label9, this.textBox_validoDesde, this.label10, this.textBox_validoHasta,
            this.button_guardar});
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(760, 215);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Cargar certificado";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 25);
            this.label1.Name = "label1";
            this.label1.Text = "Archivo (.pfx):";
            // 
            // textBox_archivo
            // 
            this.textBox_archivo.Location = new System.Drawing.Point(140, 22);
            this.textBox_archivo.Name = "textBox_archivo";
            this.textBox_archivo.Size = new System.Drawing.Size(560, 20);
            this.textBox_archivo.TabIndex = 0;
            // 
            // button_examinar
            // 
            this.button_examinar.Location = new System.Drawing.Point(706, 20);
            this.button_examinar.Name = "button_examinar";
            this.button_examinar.Size = new System.Drawing.Size(44, 23);
            this.button_examinar.TabIndex = 1;
            this.button_examinar.Text = "...";
            this.button_examinar.Click += new System.EventHandler(this.button_examinar_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 55);
            this.label2.Name = "label2";
            this.label2.Text = "Contraseña:";
            // 
            // textBox_contrasena
            // 
            this.textBox_contrasena.Location = new System.Drawing.Point(140, 52);
            this.textBox_contrasena.Name = "textBox_contrasena";
            this.textBox_contrasena.PasswordChar = '*';
            this.textBox_contrasena.Size = new System.Drawing.Size(180, 20);
            this.textBox_contrasena.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(340, 55);
            this.label3.Name = "label3";
            this.label3.Text = "Confirmar contraseña:";
            // 
            // textBox_confirmacion
            // 
            this.textBox_confirmacion.Location = new System.Drawing.Point(470, 52);
            this.textBox_confirmacion.Name = "textBox_confirmacion";
            this.textBox_confirmacion.PasswordChar = '*';
            this.textBox_confirmacion.Size = new System.Drawing.Size(180, 20);
            this.textBox_confirmacion.TabIndex = 3;
            // 
            // button_leer
            // 
            this.button_leer.Location = new System.Drawing.Point(660, 50);
            this.button_leer.Name = "button_leer";
            this.button_leer.Size = new System.Drawing.Size(90, 23);
            this.button_leer.TabIndex = 4;
            this.button_leer.Text = "Leer";
            this.button_leer.Click += new System.EventHandler(this.button_leer_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 85);
            this.label4.Name = "label4";
            this.label4.Text = "Nombre descriptivo:";
            // 
            // textBox_nombreDescriptivo
            // 
            this.textBox_nombreDescriptivo.Location = new System.Drawing.Point(140, 82);
            this.textBox_nombreDescriptivo.MaxLength = 100;
            this.textBox_nombreDescriptivo.Name = "textBox_nombreDescriptivo";
            this.textBox_nombreDescriptivo.Size = new System.Drawing.Size(510, 20);
            this.textBox_nombreDescriptivo.TabIndex = 5;
            // 
            // checkBox_vigente
            // 
            this.checkBox_vigente.AutoSize = true;
            this.checkBox_vigente.Checked = true;
            this.checkBox_vigente.Location = new System.Drawing.Point(660, 84);
            this.checkBox_vigente.Name = "checkBox_vigente";
            this.checkBox_vigente.TabIndex = 6;
            this.checkBox_vigente.Text = "Vigente";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 115);
            this.label5.Name = "label5";
            this.label5.Text = "Número de serie:";
            // 
            // textBox_numeroSerie
            // 
            this.textBox_numeroSerie.Location = new System.Drawing.Point(140, 112);
            this.textBox_numeroSerie.Name = "textBox_numeroSerie";
            this.textBox_numeroSerie.ReadOnly = true;
            this.textBox_numeroSerie.Size = new System.Drawing.Size(310, 20);
            this.textBox_numeroSerie.TabStop = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 145);
            this.label6.Name = "label6";
            this.label6.Text = "Emitido para:";
            // 
            // textBox_emitidoPara
            // 
            this.textBox_emitidoPara.Location = new System.Drawing.Point(140, 142);
            this.textBox_emitidoPara.Name = "textBox_emitidoPara";
            this.textBox_emitidoPara.ReadOnly = true;
            this.textBox_emitidoPara.Size = new System.Drawing.Size(310, 20);
            this.textBox_emitidoPara.TabStop = false;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(470, 145);
            this.label7.Name = "label7";
            this.label7.Text = "RUT:";
            // 
            // textBox_rut
            // 
            this.textBox_rut.Location = new System.Drawing.Point(560, 142);
            this.textBox_rut.Name = "textBox_rut";
            this.textBox_rut.ReadOnly = true;
            this.textBox_rut.Size = new System.Drawing.Size(190, 20);
            this.textBox_rut.TabStop = false;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(10, 175);
            this.label8.Name = "label8";
            this.label8.Text = "Emitido por:";
            // 
            // textBox_emitidoPor
            // 
            this.textBox_emitidoPor.Location = new System.Drawing.Point(140, 172);
            this.textBox_emitidoPor.Name = "textBox_emitidoPor";
            this.textBox_emitidoPor.ReadOnly = true;
            this.textBox_emitidoPor.Size = new System.Drawing.Size(310, 20);
            this.textBox_emitidoPor.TabStop = false;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(470, 115);
            this.label9.Name = "label9";
            this.label9.Text = "Válido desde:";
            // 
            // textBox_validoDesde
            // 
            this.textBox_validoDesde.Location = new System.Drawing.Point(560, 112);
            this.textBox_validoDesde.Name = "textBox_validoDesde";
            this.textBox_validoDesde.ReadOnly = true;
            this.textBox_validoDesde.Size = new System.Drawing.Size(190, 20);
            this.textBox_validoDesde.TabStop = false;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(470, 175);
            this.label10.Name = "label10";
            this.label10.Text = "Válido hasta:";
            // 
            // textBox_validoHasta
            // 
            this.textBox_validoHasta.Location = new System.Drawing.Point(560, 172);
            this.textBox_validoHasta.Name = "textBox_validoHasta";
            this.textBox_validoHasta.ReadOnly = true;
            this.textBox_validoHasta.Size = new System.Drawing.Size(100, 20);
            this.textBox_validoHasta.TabStop = false;
            // 
            // button_guardar
            // 
            this.button_guardar.Enabled = false;
            this.button_guardar.Location = new System.Drawing.Point(670, 170);
            this.button_guardar.Name = "button_guardar";
            this.button_guardar.Size = new System.Drawing.Size(80, 23);
            this.button_guardar.TabIndex = 7;
            this.button_guardar.Text = "Guardar";
            this.button_guardar.Click += new System.EventHandler(this.button_guardar_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.dataGridView_certificados);
            this.groupBox2.Location = new System.Drawing.Point(12, 233);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(760, 230);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Certificados guardados";
            // 
            // dataGridView_certificados
            // 
            this.dataGridView_certificados.AllowUserToAddRows = false;
            this.dataGridView_certificados.AllowUserToDeleteRows = false;
            this.dataGridView_certificados.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_certificados.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView_certificados.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_certificados.Name = "dataGridView_certificados";
            this.dataGridView_certificados.ReadOnly = true;
            this.dataGridView_certificados.RowHeadersWidth = 15;
            this.dataGridView_certificados.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_certificados.TabIndex = 0;
            // 
            // button_probar
            // 
            this.button_probar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_probar.Location = new System.Drawing.Point(596, 470);
            this.button_probar.Name = "button_probar";
            this.button_probar.Size = new System.Drawing.Size(85, 23);
            this.button_probar.TabIndex = 2;
            this.button_probar.Text = "Probar";
            this.button_probar.Click += new System.EventHandler(this.button_probar_Click);
            // 
            // button_cerrar
            // 
            this.button_cerrar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_cerrar.Location = new System.Drawing.Point(687, 470);
            this.button_cerrar.Name = "button_cerrar";
            this.button_cerrar.Size = new System.Drawing.Size(85, 23);
            this.button_cerrar.TabIndex = 3;
            this.button_cerrar.Text = "Cerrar";
            this.button_cerrar.Click += new System.EventHandler(this.button_cerrar_Click);
            // 
            // G_Certificado
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 505);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.button_probar);
            this.Controls.Add(this.button_cerrar);
            this.MinimumSize = new System.Drawing.Size(800, 450);
            this.Name = "G_Certificado";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Certificados digitales";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_certificados)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox_archivo;
        private System.Windows.Forms.Button button_examinar;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_contrasena;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBox_confirmacion;
        private System.Windows.Forms.Button button_leer;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBox_nombreDescriptivo;
        private System.Windows.Forms.CheckBox checkBox_vigente;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBox_numeroSerie;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBox_emitidoPara;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBox_rut;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBox_emitidoPor;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox textBox_validoDesde;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox textBox_validoHasta;
        private System.Windows.Forms.Button button_guardar;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.DataGridView dataGridView_certificados;
        private System.Windows.Forms.Button button_probar;
        private System.Windows.Forms.Button button_cerrar;
    }
}
