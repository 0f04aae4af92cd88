using System.Drawing;
using System.Windows.Forms;

namespace Ventas
{
    partial class G_AutorizarUsuario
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
            this.dataGridView_usuarios = new DataGridView();
            this.label1 = new Label();
            this.dataGridView_empresas = new DataGridView();
            this.DGVAutorizado = new DataGridViewCheckBoxColumn();
            this.DGVCodEmpresa = new DataGridViewTextBoxColumn();
            this.DGVEmpresa = new DataGridViewTextBoxColumn();
            this.label2 = new Label();
            this.dataGridView_permisos = new DataGridView();
            this.DGVPermitido = new DataGridViewCheckBoxColumn();
            this.DGVCodPermiso = new DataGridViewTextBoxColumn();
            this.DGVPermiso = new DataGridViewTextBoxColumn();
            this.label_usuario = new Label();
            this.button_guardar = new Button();
            this.button_cerrar = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_usuarios)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_empresas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_permisos)).BeginInit();
            this.SuspendLayout();
            this.dataGridView_usuarios.AllowUserToAddRows = false;
            this.dataGridView_usuarios.AllowUserToDeleteRows = false;
            this.dataGridView_usuarios.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left));
            this.dataGridView_usuarios.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView_usuarios.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_usuarios.Location = new Point(12, 30);
            this.dataGridView_usuarios.MultiSelect = false;
            this.dataGridView_usuarios.ReadOnly = true;
            this.dataGridView_usuarios.RowHeadersVisible = false;
            this.dataGridView_usuarios.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_usuarios.Size = new Size(260, 372);
            this.dataGridView_usuarios.TabIndex = 0;
            this.dataGridView_usuarios.Name = "dataGridView_usuarios";
            this.dataGridView_usuarios.CellClick += new DataGridViewCellEventHandler(this.dataGridView_usuarios_CellClick);
            this.label1.AutoSize = true;
            this.label1.Location = new Point(284, 12);
            this.label1.Text = "Empresas que puede emitir:";
            this.label1.Name = "label1";
            this.dataGridView_empresas.AllowUserToAddRows = false;
            this.dataGridView_empresas.AllowUserToDeleteRows = false;
            this.dataGridView_empresas.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left));
            this.dataGridView_empresas.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_empresas.Columns.AddRange(new DataGridViewColumn[] { this.DGVAutorizado, this.DGVCodEmpresa, this.DGVEmpresa });
            this.dataGridView_empresas.Location = new Point(284, 30);
            this.dataGridView_empresas.RowHeadersVisible = false;
            this.dataGridView_empresas.Size = new Size(300, 372);
            this.dataGridView_empresas.TabIndex = 1;
            this.dataGridView_empresas.Name = "dataGridView_empresas";
            this.DGVAutorizado.HeaderText = "Autorizada";
            this.DGVAutorizado.Width = 65;
            this.DGVAutorizado.Name = "DGVAutorizado";
            this.DGVCodEmpresa.HeaderText = "Código";
            this.DGVCodEmpresa.ReadOnly = true;
            this.DGVCodEmpresa.Width = 50;
            this.DGVCodEmpresa.Name = "DGVCodEmpresa";
            this.DGVEmpresa.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.DGVEmpresa.HeaderText = "Empresa";
            this.DGVEmpresa.ReadOnly = true;
            this.DGVEmpresa.Name = "DGVEmpresa";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(596, 12);
            this.label2.Text = "Permisos:";
            this.label2.Name = "label2";
            this.dataGridView_permisos.AllowUserToAddRows = false;
            this.dataGridView_permisos.AllowUserToDeleteRows = false;
            this.dataGridView_permisos.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            this.dataGridView_permisos.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_permisos.Columns.AddRange(new DataGridViewColumn[] { this.DGVPermitido, this.DGVCodPermiso, this.DGVPermiso });
            this.dataGridView_permisos.Location = new Point(596, 30);
            this.dataGridView_permisos.RowHeadersVisible = false;
            this.dataGridView_permisos.Size = new Size(312, 372);
            this.dataGridView_permisos.TabIndex = 2;
            this.dataGridView_permisos.Name = "dataGridView_permisos";
            this.DGVPermitido.HeaderText = "Permitido";
            this.DGVPermitido.Width = 60;
            this.DGVPermitido.Name = "DGVPermitido";
            this.DGVCodPermiso.HeaderText = "Código";
            this.DGVCodPermiso.ReadOnly = true;
            this.DGVCodPermiso.Width = 50;
            this.DGVCodPermiso.Name = "DGVCodPermiso";
            this.DGVPermiso.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.DGVPermiso.HeaderText = "Permiso";
            this.DGVPermiso.ReadOnly = true;
            this.DGVPermiso.Name = "DGVPermiso";
            this.label_usuario.AutoSize = true;
            this.label_usuario.Location = new Point(12, 12);
            this.label_usuario.Text = "Usuario:";
            this.label_usuario.Name = "label_usuario";
            this.button_guardar.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.button_guardar.Enabled = false;
            this.button_guardar.Location = new Point(722, 412);
            this.button_guardar.Size = new Size(90, 25);
            this.button_guardar.TabIndex = 3;
            this.button_guardar.Text = "Guardar";
            this.button_guardar.Name = "button_guardar";
            this.button_guardar.Click += new System.EventHandler(this.button_guardar_Click);
            this.button_cerrar.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.button_cerrar.Location = new Point(818, 412);
            this.button_cerrar.Size = new Size(90, 25);
            this.button_cerrar.TabIndex = 4;
            this.button_cerrar.Text = "Cerrar";
            this.button_cerrar.Name = "button_cerrar";
            this.button_cerrar.Click += new System.EventHandler(this.button_cerrar_Click);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(920, 449);
            this.MinimumSize = new Size(936, 300);
            this.Text = "Autorizaciones de Usuario";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.CancelButton = this.button_cerrar;
            this.Controls.Add(this.label_usuario);
            this.Controls.Add(this.dataGridView_usuarios);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dataGridView_empresas);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dataGridView_permisos);
            this.Controls.Add(this.button_guardar);
            this.Controls.Add(this.button_cerrar);
            this.Name = "G_AutorizarUsuario";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_usuarios)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_empresas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_permisos)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DataGridView dataGridView_usuarios;
        private Label label1;
        private DataGridView dataGridView_empresas;
        private DataGridViewCheckBoxColumn DGVAutorizado;
        private DataGridViewTextBoxColumn DGVCodEmpresa;
        private DataGridViewTextBoxColumn DGVEmpresa;
        private Label label2;
        private DataGridView dataGridView_permisos;
        private DataGridViewCheckBoxColumn DGVPermitido;
        private DataGridViewTextBoxColumn DGVCodPermiso;
        private DataGridViewTextBoxColumn DGVPermiso;
        private Label label_usuario;
        private Button button_guardar;
        private Button button_cerrar;
    }
}
