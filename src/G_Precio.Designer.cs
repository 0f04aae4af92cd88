using System.ComponentModel;
using System.Windows.Forms;
namespace Ventas
{
    partial class G_Precio
    {
        private DataGridViewTextBoxColumn DGVCodProducto;
        private DataGridViewTextBoxColumn DGVCodLista;
        private DataGridViewTextBoxColumn DGVProducto;
        private DataGridViewTextBoxColumn DGVDescripcion;
        private DataGridViewTextBoxColumn DGVTamano;
        private DataGridViewTextBoxColumn DGVUnidadMedida;
        private DataGridViewTextBoxColumn DGVTipoProducto;
        private DataGridViewTextBoxColumn DGVPrecioActual;
        private DataGridViewTextBoxColumn DGVFecha;
        private DataGridViewTextBoxColumn DGVPrecioNuevo;
        private DataGridViewTextBoxColumn DGVPrecioGranel;
        private HelpProvider ayuda;
        private GroupBox groupBox2;
        private DataGridView dataGridView_precios;
        private Button button_guardar;
        private Button button_quitar;
        private Label label3;
        private ToolTip toolTip1;
        private TableLayoutPanel tableLayoutPanel1;
        private ComboBox comboBox_listaPrecio;
        private GroupBox groupBox1;
        private Button button_filtrar;
        private Label label1;
        private TextBox textBox_filtroValor;
        private DataGridView dataGridView_productos;
        private TableLayoutPanel tableLayoutPanel2;
        private Button button_agregar;
        private Button button_clonar;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TableLayoutPanel tableLayoutPanel3;
        private Button button_quitar2;
        private Button button_agregar2;
        private GroupBox groupBox4;
        private Button button_copiarEnLista;
        private DataGridView dataGridView_precios2;
        private GroupBox groupBox3;
        private Button button_filtrar2;
        private Label label2;
        private TextBox textBox_filtroValor2;
        private DataGridView dataGridView_productos2;
        private GroupBox groupBox5;
        private ComboBox comboBox_listaPrecio2;
        private Label label4;
        private DataGridViewTextBoxColumn DGVCodProducto2;
        private DataGridViewTextBoxColumn DGVCodLista2;
        private DataGridViewTextBoxColumn DGVProducto2;
        private DataGridViewTextBoxColumn DGVDescripcion2;
        private DataGridViewTextBoxColumn DGVTamano2;
        private DataGridViewTextBoxColumn DGVUnidad2;
        private DataGridViewTextBoxColumn DGVTipoProducto2;
        private DataGridViewTextBoxColumn DGVFecha2;
        private DataGridViewTextBoxColumn DGVPrecio2;
        private CheckBox checkBox_200Resultados;
        private CheckBox checkBox_200resultados2;
        private LinkLabel linkLabel_adminListas;
        private TableLayoutPanel tableLayoutPanel4;
        private PictureBox pictureBox_ayuda;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(G_Precio));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.button_clonar = new System.Windows.Forms.Button();
            this.button_guardar = new System.Windows.Forms.Button();
            this.dataGridView_precios = new System.Windows.Forms.DataGridView();
            this.DGVCodProducto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVCodLista = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVProducto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVDescripcion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVTamano = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVUnidadMedida = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVTipoProducto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVPrecioActual = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVFecha = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVPrecioNuevo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVPrecioGranel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label3 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.dataGridView_precios2 = new System.Windows.Forms.DataGridView();
            this.DGVCodProducto2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVCodLista2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVProducto2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVDescripcion2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVTamano2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVUnidad2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVTipoProducto2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVFecha2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGVPrecio2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.comboBox_listaPrecio = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.linkLabel_adminListas = new System.Windows.Forms.LinkLabel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBox_200Resultados = new System.Windows.Forms.CheckBox();
            this.button_filtrar = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox_filtroValor = new System.Windows.Forms.TextBox();
            this.dataGridView_productos = new System.Windows.Forms.DataGridView();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.button_quitar = new System.Windows.Forms.Button();
            this.button_agregar = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.comboBox_listaPrecio2 = new System.Windows.Forms.ComboBox();
            this.button_copiarEnLista = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.button_quitar2 = new System.Windows.Forms.Button();
            this.button_agregar2 = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.checkBox_200resultados2 = new System.Windows.Forms.CheckBox();
            this.button_filtrar2 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_filtroValor2 = new System.Windows.Forms.TextBox();
            this.dataGridView_productos2 = new System.Windows.Forms.DataGridView();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBox_ayuda = new System.Windows.Forms.PictureBox();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_precios)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_precios2)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_productos)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_productos2)).BeginInit();
            this.tableLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ayuda)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.button_clonar);
            this.groupBox2.Controls.Add(this.button_guardar);
            this.groupBox2.Controls.Add(this.dataGridView_precios);
            this.groupBox2.Location = new System.Drawing.Point(6, 276);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(922, 365);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Productos en la lista de precios";
            // 
            // button_clonar
            // 
            this.button_clonar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_clonar.Image = global::Ventas.Properties.Resources.document_copy;
            this.button_clonar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_clonar.Location = new System.Drawing.Point(6, 336);
            this.button_clonar.Name = "button_clonar";
            this.button_clonar.Size = new System.Drawing.Size(75, 23);
            this.button_clonar.TabIndex = 2;
            this.button_clonar.Text = "Clonar  ";
            this.button_clonar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button_clonar.UseVisualStyleBackColor = true;
            this.button_clonar.Click += new System.EventHandler(this.button_clonar_Click);
            // 
            // button_guardar
            // 
            this.button_guardar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_guardar.Image = global::Ventas.Properties.Resources.disk_black;
            this.button_guardar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_guardar.Location = new System.Drawing.Point(841, 336);
            this.button_guardar.Name = "button_guardar";
            this.button_guardar.Size = new System.Drawing.Size(75, 23);
            this.button_guardar.TabIndex = 1;
            this.button_guardar.Text = "Guardar";
            this.button_guardar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button_guardar.UseVisualStyleBackColor = true;
            this.button_guardar.Click += new System.EventHandler(this.button_guardar_Click);
            // 
            // dataGridView_precios
            // 
            this.dataGridView_precios.AllowUserToAddRows = false;
            this.dataGridView_precios.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView_precios.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView_precios.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_precios.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DGVCodProducto,
            this.DGVCodLista,
            this.DGVProducto,
            this.DGVDescripcion,
            this.DGVTamano,
            this.DGVUnidadMedida,
            this.DGVTipoProducto,
            this.DGVPrecioActual,
            this.DGVFecha,
            this.DGVPrecioNuevo,
            this.DGVPrecioGranel});
            this.dataGridView_precios.Location = new System.Drawing.Point(6, 19);
            this.dataGridView_precios.Name = "dataGridView_precios";
            this.dataGridView_precios.RowHeadersWidth = 15;
            this.dataGridView_precios.Size = new System.Drawing.Size(910, 311);
            this.dataGridView_precios.StandardTab = true;
            this.dataGridView_precios.TabIndex = 0;
            this.toolTip1.SetToolTip(this.dataGridView_precios, resources.GetString("dataGridView_precios.ToolTip"));
            this.dataGridView_precios.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_precios_CellEndEdit);
            this.dataGridView_precios.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridView_precios_CellValidating);
            this.dataGridView_precios.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_precios_CellValueChanged);
            // 
            // DGVCodProducto
            // 
            this.DGVCodProducto.HeaderText = "Código Producto";
            this.DGVCodProducto.Name = "DGVCodProducto";
            this.DGVCodProducto.ReadOnly = true;
            this.DGVCodProducto.Visible = false;
            // 
            // DGVCodLista
            // 
            this.DGVCodLista.HeaderText = "Código Lista";
            this.DGVCodLista.Name = "DGVCodLista";
            this.DGVCodLista.ReadOnly = true;
            this.DGVCodLista.Visible = false;
            // 
            // DGVProducto
            // 
            this.DGVProducto.HeaderText = "Producto";
            this.DGVProducto.Name = "DGVProducto";
            this.DGVProducto.ReadOnly = true;
            // 
            // DGVDescripcion
            // 
            this.DGVDescripcion.HeaderText = "Desc. o Marca";
            this.DGVDescripcion.Name = "DGVDescripcion";
            // 
            // DGVTamano
            // 
            this.DGVTamano.HeaderText = "Tamaño";
            this.DGVTamano.Name = "DGVTamano";
            this.DGVTamano.ReadOnly = true;
            // 
            // DGVUnidadMedida
            // 
            this.DGVUnidadMedida.HeaderText = "Unidad Medida";
            this.DGVUnidadMedida.Name = "DGVUnidadMedida";
            this.DGVUnidadMedida.ReadOnly = true;
            // 
            // DGVTipoProducto
            // 
            this.DGVTipoProducto.HeaderText = "Tipo Producto";
            this.DGVTipoProducto.Name = "DGVTipoProducto";
            this.DGVTipoProducto.ReadOnly = true;
            // 
            // DGVPrecioActual
            // 
            this.DGVPrecioActual.HeaderText = "Precio Actual";
            this.DGVPrecioActual.Name = "DGVPrecioActual";
            this.DGVPrecioActual.ReadOnly = true;
            // 
            // DGVFecha
            // 
            this.DGVFecha.HeaderText = "Fecha Precio";
            this.DGVFecha.Name = "DGVFecha";
            this.DGVFecha.ReadOnly = true;
            // 
            // DGVPrecioNuevo
            // 
            this.DGVPrecioNuevo.HeaderText = "Precio Nuevo";
            this.DGVPrecioNuevo.Name = "DGVPrecioNuevo";
            // 
            // DGVPrecioGranel
            // 
            this.DGVPrecioGranel.HeaderText = "Precio Granel";
            this.DGVPrecioGranel.Name = "DGVPrecioGranel";
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(234, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(102, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Lista de Precios:";
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 50000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ReshowDelay = 100;
            // 
            // dataGridView_precios2
            // 
            this.dataGridView_precios2.AllowUserToAddRows = false;
            this.dataGridView_precios2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView_precios2.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView_precios2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_precios2.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DGVCodProducto2,
            this.DGVCodLista2,
            this.DGVProducto2,
            this.DGVDescripcion2,
            this.DGVTamano2,
            this.DGVUnidad2,
            this.DGVTipoProducto2,
            this.DGVFecha2,
            this.DGVPrecio2});
            this.dataGridView_precios2.Location = new System.Drawing.Point(6, 19);
            this.dataGridView_precios2.Name = "dataGridView_precios2";
            this.dataGridView_precios2.RowHeadersWidth = 15;
            this.dataGridView_precios2.Size = new System.Drawing.Size(931, 203);
            this.dataGridView_precios2.StandardTab = true;
            this.dataGridView_precios2.TabIndex = 0;
            this.toolTip1.SetToolTip(this.dataGridView_precios2, resources.GetString("dataGridView_precios2.ToolTip"));
            // 
            // DGVCodProducto2
            // 
            this.DGVCodProducto2.HeaderText = "Código Producto";
            this.DGVCodProducto2.Name = "DGVCodProducto2";
            this.DGVCodProducto2.ReadOnly = true;
            this.DGVCodProducto2.Visible = false;
            // 
            // DGVCodLista2
            // 
            this.DGVCodLista2.HeaderText = "Código Lista";
            this.DGVCodLista2.Name = "DGVCodLista2";
            this.DGVCodLista2.ReadOnly = true;
            this.DGVCodLista2.Visible = false;
            // 
            // DGVProducto2
            // 
            this.DGVProducto2.FillWeight = 200F;
            this.DGVProducto2.HeaderText = "Producto";
            this.DGVProducto2.Name = "DGVProducto2";
            this.DGVProducto2.ReadOnly = true;
            // 
            // DGVDescripcion2
            // 
            this.DGVDescripcion2.HeaderText = "Desc. o Marca";
            this.DGVDescripcion2.Name = "DGVDescripcion2";
            // 
            // DGVTamano2
            // 
            this.DGVTamano2.FillWeight = 200F;
            this.DGVTamano2.HeaderText = "Tamaño";
            this.DGVTamano2.Name = "DGVTamano2";
            this.DGVTamano2.ReadOnly = true;
            // 
            // DGVUnidad2
            // 
            this.DGVUnidad2.HeaderText = "Unidad Medida";
            this.DGVUnidad2.Name = "DGVUnidad2";
            this.DGVUnidad2.ReadOnly = true;
            // 
            // DGVTipoProducto2
            // 
            this.DGVTipoProducto2.HeaderText = "Tipo Producto";
            this.DGVTipoProducto2.Name = "DGVTipoProducto2";
            this.DGVTipoProducto2.ReadOnly = true;
            // 
            // DGVFecha2
            // 
            this.DGVFecha2.HeaderText = "Fecha";
            this.DGVFecha2.Name = "DGVFecha2";
            this.DGVFecha2.ReadOnly = true;
            this.DGVFecha2.Visible = false;
            // 
            // DGVPrecio2
            // 
            this.DGVPrecio2.HeaderText = "Precio";
            this.DGVPrecio2.Name = "DGVPrecio2";
            // 
            // comboBox_listaPrecio
            // 
            this.comboBox_listaPrecio.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.comboBox_listaPrecio.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_listaPrecio.FormattingEnabled = true;
            this.comboBox_listaPrecio.Location = new System.Drawing.Point(344, 5);
            this.comboBox_listaPrecio.Name = "comboBox_listaPrecio";
            this.comboBox_listaPrecio.Size = new System.Drawing.Size(329, 21);
            this.comboBox_listaPrecio.TabIndex = 9;
            this.comboBox_listaPrecio.SelectedIndexChanged += new System.EventHandler(this.comboBox_listaPrecio_SelectedIndexChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 350F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.comboBox_listaPrecio, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.label3, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.linkLabel_adminListas, 3, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(6, 6);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(922, 31);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // linkLabel_adminListas
            // 
            this.linkLabel_adminListas.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.linkLabel_adminListas.AutoSize = true;
            this.linkLabel_adminListas.Location = new System.Drawing.Point(694, 9);
            this.linkLabel_adminListas.Name = "linkLabel_adminListas";
            this.linkLabel_adminListas.Size = new System.Drawing.Size(136, 13);
            this.linkLabel_adminListas.TabIndex = 10;
            this.linkLabel_adminListas.TabStop = true;
            this.linkLabel_adminListas.Text = "Administrar Listas de Precio";
            this.linkLabel_adminListas.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_adminListas_LinkClicked);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.checkBox_200Resultados);
            this.groupBox1.Controls.Add(this.button_filtrar);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.textBox_filtroValor);
            this.groupBox1.Controls.Add(this.dataGridView_productos);
            this.groupBox1.Location = new System.Drawing.Point(6, 43);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(922, 193);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Busque los productos que desea agregar";
            // 
            // checkBox_200Resultados
            // 
            this.checkBox_200Resultados.AutoSize = true;
            this.checkBox_200Resultados.Checked = true;
            this.checkBox_200Resultados.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_200Resultados.Location = new System.Drawing.Point(309, 19);
            this.checkBox_200Resultados.Name = "checkBox_200Resultados";
            this.checkBox_200Resultados.Size = new System.Drawing.Size(213, 17);
            this.checkBox_200Resultados.TabIndex = 11;
            this.checkBox_200Resultados.Text = "Mostrar sólo los primeros 200 resultados";
            this.checkBox_200Resultados.UseVisualStyleBackColor = true;
            // 
            // button_filtrar
            // 
            this.button_filtrar.Image = global::Ventas.Properties.Resources.magnifier;
            this.button_filtrar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_filtrar.Location = new System.Drawing.Point(228, 17);
            this.button_filtrar.Name = "button_filtrar";
            this.button_filtrar.Size = new System.Drawing.Size(75, 23);
            this.button_filtrar.TabIndex = 1;
            this.button_filtrar.Text = "Filtrar    ";
            this.button_filtrar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button_filtrar.UseVisualStyleBackColor = true;
            this.button_filtrar.Click += new System.EventHandler(this.button_filtrar_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Productos:";
            // 
            // textBox_filtroValor
            // 
            this.textBox_filtroValor.Location = new System.Drawing.Point(70, 19);
            this.textBox_filtroValor.Name = "textBox_filtroValor";
            this.textBox_filtroValor.Size = new System.Drawing.Size(152, 20);
            this.textBox_filtroValor.TabIndex = 0;
            this.textBox_filtroValor.Enter += new System.EventHandler(this.textBox_filtroValor_Enter);
            // 
            // dataGridView_productos
            // 
            this.dataGridView_productos.AllowUserToAddRows = false;
            this.dataGridView_productos.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView_productos.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_productos.Location = new System.Drawing.Point(6, 46);
            this.dataGridView_productos.Name = "dataGridView_productos";
            this.dataGridView_productos.ReadOnly = true;
            this.dataGridView_productos.RowHeadersWidth = 15;
            this.dataGridView_productos.Size = new System.Drawing.Size(910, 140);
            this.dataGridView_productos.StandardTab = true;
            this.dataGridView_productos.TabIndex = 2;
            this.dataGridView_productos.DoubleClick += new System.EventHandler(this.dataGridView_productos_DoubleClick);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel2.ColumnCount = 4;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.button_quitar, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.button_agregar, 1, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(6, 242);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(922, 28);
            this.tableLayoutPanel2.TabIndex = 2;
            // 
            // button_quitar
            // 
            this.button_quitar.Image = global::Ventas.Properties.Resources.arrow_090;
            this.button_quitar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_quitar.Location = new System.Drawing.Point(464, 3);
            this.button_quitar.Name = "button_quitar";
            this.button_quitar.Size = new System.Drawing.Size(74, 22);
            this.button_quitar.TabIndex = 1;
            this.button_quitar.Text = "Quitar   ";
            this.button_quitar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button_quitar.UseVisualStyleBackColor = true;
            this.button_quitar.Click += new System.EventHandler(this.button_quitar_Click);
            // 
            // button_agregar
            // 
            this.button_agregar.Image = global::Ventas.Properties.Resources.arrow_270;
            this.button_agregar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_agregar.Location = new System.Drawing.Point(384, 3);
            this.button_agregar.Name = "button_agregar";
            this.button_agregar.Size = new System.Drawing.Size(74, 22);
            this.button_agregar.TabIndex = 0;
            this.button_agregar.Text = "Agregar  ";
            this.button_agregar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button_agregar.UseVisualStyleBackColor = true;
            this.button_agregar.Click += new System.EventHandler(this.button_agregar_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(3, 23);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(946, 673);
            this.tabControl1.TabIndex = 4;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.tableLayoutPanel1);
            this.tabPage1.Controls.Add(this.tableLayoutPanel2);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(938, 647);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Precios para una lista";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox5);
            this.tabPage2.Controls.Add(this.tableLayoutPanel3);
            this.tabPage2.Controls.Add(this.groupBox4);
            this.tabPage2.Controls.Add(this.groupBox3);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(955, 656);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Precios para varias listas";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox5.Controls.Add(this.comboBox_listaPrecio2);
            this.groupBox5.Controls.Add(this.button_copiarEnLista);
            this.groupBox5.Controls.Add(this.label4);
            this.groupBox5.Location = new System.Drawing.Point(6, 506);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(943, 53);
            this.groupBox5.TabIndex = 6;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Elegir lista de precios de destino";
            // 
            // comboBox_listaPrecio2
            // 
            this.comboBox_listaPrecio2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_listaPrecio2.FormattingEnabled = true;
            this.comboBox_listaPrecio2.Location = new System.Drawing.Point(249, 19);
            this.comboBox_listaPrecio2.Name = "comboBox_listaPrecio2";
            this.comboBox_listaPrecio2.Size = new System.Drawing.Size(223, 21);
            this.comboBox_listaPrecio2.TabIndex = 3;
            this.comboBox_listaPrecio2.SelectedIndexChanged += new System.EventHandler(this.comboBox_listaPrecio2_SelectedIndexChanged);
            this.comboBox_listaPrecio2.Leave += new System.EventHandler(this.comboBox_listaPrecio2_Leave);
            // 
            // button_copiarEnLista
            // 
            this.button_copiarEnLista.Enabled = false;
            this.button_copiarEnLista.Image = global::Ventas.Properties.Resources.disk_black;
            this.button_copiarEnLista.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_copiarEnLista.Location = new System.Drawing.Point(478, 17);
            this.button_copiarEnLista.Name = "button_copiarEnLista";
            this.button_copiarEnLista.Size = new System.Drawing.Size(75, 23);
            this.button_copiarEnLista.TabIndex = 1;
            this.button_copiarEnLista.Text = "Copiar  ";
            this.button_copiarEnLista.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button_copiarEnLista.UseVisualStyleBackColor = true;
            this.button_copiarEnLista.Click += new System.EventHandler(this.button_copiarEnLista_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(237, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Copiar el listado de productos en lista de precios:";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel3.ColumnCount = 4;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.Controls.Add(this.button_quitar2, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.button_agregar2, 1, 0);
            this.tableLayoutPanel3.Location = new System.Drawing.Point(6, 244);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(943, 28);
            this.tableLayoutPanel3.TabIndex = 4;
            // 
            // button_quitar2
            // 
            this.button_quitar2.Image = global::Ventas.Properties.Resources.arrow_090;
            this.button_quitar2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_quitar2.Location = new System.Drawing.Point(474, 3);
            this.button_quitar2.Name = "button_quitar2";
            this.button_quitar2.Size = new System.Drawing.Size(74, 22);
            this.button_quitar2.TabIndex = 1;
            this.button_quitar2.Text = "Quitar   ";
            this.button_quitar2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button_quitar2.UseVisualStyleBackColor = true;
            this.button_quitar2.Click += new System.EventHandler(this.button_quitar2_Click);
            // 
            // button_agregar2
            // 
            this.button_agregar2.Image = global::Ventas.Properties.Resources.arrow_270;
            this.button_agregar2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_agregar2.Location = new System.Drawing.Point(394, 3);
            this.button_agregar2.Name = "button_agregar2";
            this.button_agregar2.Size = new System.Drawing.Size(74, 22);
            this.button_agregar2.TabIndex = 0;
            this.button_agregar2.Text = "Agregar  ";
            this.button_agregar2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button_agregar2.UseVisualStyleBackColor = true;
            this.button_agregar2.Click += new System.EventHandler(this.button_agregar2_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox4.Controls.Add(this.dataGridView_precios2);
            this.groupBox4.Location = new System.Drawing.Point(6, 270);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(943, 230);
            this.groupBox4.TabIndex = 5;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Productos que se copiarán a la lista de precios";
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.checkBox_200resultados2);
            this.groupBox3.Controls.Add(this.button_filtrar2);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.textBox_filtroValor2);
            this.groupBox3.Controls.Add(this.dataGridView_productos2);
            this.groupBox3.Location = new System.Drawing.Point(6, 6);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(943, 232);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Busque los productos que desea agregar";
            // 
            // checkBox_200resultados2
            // 
            this.checkBox_200resultados2.AutoSize = true;
            this.checkBox_200resultados2.Checked = true;
            this.checkBox_200resultados2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_200resultados2.Location = new System.Drawing.Point(309, 21);
            this.checkBox_200resultados2.Name = "checkBox_200resultados2";
            this.checkBox_200resultados2.Size = new System.Drawing.Size(213, 17);
            this.checkBox_200resultados2.TabIndex = 12;
            this.checkBox_200resultados2.Text = "Mostrar sólo los primeros 200 resultados";
            this.checkBox_200resultados2.UseVisualStyleBackColor = true;
            // 
            // button_filtrar2
            // 
            this.button_filtrar2.Image = global::Ventas.Properties.Resources.magnifier;
            this.button_filtrar2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_filtrar2.Location = new System.Drawing.Point(228, 17);
            this.button_filtrar2.Name = "button_filtrar2";
            this.button_filtrar2.Size = new System.Drawing.Size(75, 23);
            this.button_filtrar2.TabIndex = 1;
            this.button_filtrar2.Text = "Filtrar    ";
            this.button_filtrar2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button_filtrar2.UseVisualStyleBackColor = true;
            this.button_filtrar2.Click += new System.EventHandler(this.button_filtrar2_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Productos:";
            // 
            // textBox_filtroValor2
            // 
            this.textBox_filtroValor2.Location = new System.Drawing.Point(70, 19);
            this.textBox_filtroValor2.Name = "textBox_filtroValor2";
            this.textBox_filtroValor2.Size = new System.Drawing.Size(152, 20);
            this.textBox_filtroValor2.TabIndex = 0;
            this.textBox_filtroValor2.Enter += new System.EventHandler(this.textBox_filtroValor2_Enter);
            // 
            // dataGridView_productos2
            // 
            this.dataGridView_productos2.AllowUserToAddRows = false;
            this.dataGridView_productos2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView_productos2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_productos2.Location = new System.Drawing.Point(6, 46);
            this.dataGridView_productos2.Name = "dataGridView_productos2";
            this.dataGridView_productos2.ReadOnly = true;
            this.dataGridView_productos2.RowHeadersWidth = 15;
            this.dataGridView_productos2.Size = new System.Drawing.Size(931, 177);
            this.dataGridView_productos2.StandardTab = true;
            this.dataGridView_productos2.TabIndex = 2;
            this.dataGridView_productos2.DoubleClick += new System.EventHandler(this.dataGridView_productos2_DoubleClick);
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 1;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel4.Controls.Add(this.tabControl1, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.pictureBox_ayuda, 0, 0);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(10, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 2;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(952, 699);
            this.tableLayoutPanel4.TabIndex = 5;
            // 
            // pictureBox_ayuda
            // 
            this.pictureBox_ayuda.Dock = System.Windows.Forms.DockStyle.Right;
            this.pictureBox_ayuda.Image = global::Ventas.Properties.Resources.question;
            this.pictureBox_ayuda.Location = new System.Drawing.Point(932, 0);
            this.pictureBox_ayuda.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox_ayuda.Name = "pictureBox_ayuda";
            this.pictureBox_ayuda.Size = new System.Drawing.Size(20, 20);
            this.pictureBox_ayuda.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox_ayuda.TabIndex = 5;
            this.pictureBox_ayuda.TabStop = false;
            this.pictureBox_ayuda.Click += new System.EventHandler(this.pictureBox_ayuda_Click);
            // 
            // G_Precio
            // 
            this.AcceptButton = this.button_filtrar;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(972, 709);
            this.Controls.Add(this.tableLayoutPanel4);
            this.HelpButton = true;
            this.Name = "G_Precio";
            this.Padding = new System.Windows.Forms.Padding(10, 0, 10, 10);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Actualización de Precios";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.G_Precio_HelpButtonClicked);
            this.Shown += new System.EventHandler(this.G_Precio_Shown);
            this.ResizeEnd += new System.EventHandler(this.G_Precio_ResizeEnd);
            this.Resize += new System.EventHandler(this.G_Precio_Resize);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_precios)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_precios2)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_productos)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_productos2)).EndInit();
            this.tableLayoutPanel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ayuda)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
