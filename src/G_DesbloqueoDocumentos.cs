/*
 * A two-tab Windows Forms dialog for document maintenance. The first tab unlocks a dispatch guide,
 * invoice or credit/debit note through BD_Util.desbloquearDocumento. The second tab assigns a
 * number to an electronic invoice or note for a chosen company through
 * BD_Util.asignarNumeroDocumento. Every handler branches on the selected combo text, compared
 * against the fixed strings loaded in InitializeComponent, and builds the matching Obj_ object
 * from the typed code. The constructor loads the company table once into the empresa field, which
 * fills the company combo and is later searched to turn a displayed name back into its code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    public class G_DesbloqueoDocumentos : Form
    {
        private HelpProvider ayuda;
        /// <summary>
        /// Evaluated at field initialisation, before the constructor body runs, so the HelpProvider
        /// and the help icon both use the same path.
        /// </summary>
        private readonly string rutaAyuda = new BD_Util().getRutaAyuda();
        private readonly string topico = "DesbloqueodeDocumentos.htm";
        /// <summary>
        /// Filled once in the constructor. button_guardarAN_Click scans its rows to map the "Nombre
        /// Fantasía" shown in comboBox_empresa back to "Código Empresa".
        /// </summary>
        private DataTable empresa;
        private GroupBox groupBox1;
        private Label label1;
        private ComboBox comboBox_tipoDocumento;
        private TextBox textBox_codigo;
        private LinkLabel linkLabel_ver;
        private Label label_codigo;
        private Button button_desbloquear;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        private TableLayoutPanel tableLayoutPanel4;
        private TableLayoutPanel tableLayoutPanel1;
        private PictureBox pictureBox_ayuda;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TableLayoutPanel tableLayoutPanel5;
        private ComboBox comboBox_tipoDocumentoAN;
        private Label label2;
        private TextBox textBox_codDocumento;
        private Label label3;
        private TextBox textBox_numeroAsignado;
        private Label label4;
        private Button button_guardarAN;
        private LinkLabel linkLabel_verDocumento;
        private Label label5;
        private ComboBox comboBox_empresa;
        private CheckBox checkBox_blanquearNumero;
        private IContainer components = null;

        public G_DesbloqueoDocumentos()
        {
            InitializeComponent();
            // The code, view and unlock controls stay disabled until
            // comboBox_tipoDocumento_SelectedIndexChanged sees a non-empty document type.
            tableLayoutPanel4.Enabled = false;
            // Pressing F1 on the form opens the topic page in rutaAyuda.
            ayuda = new HelpProvider();
            ayuda.HelpNamespace = rutaAyuda;
            ayuda.SetShowHelp(this, true);
            ayuda.SetHelpNavigator(this, HelpNavigator.Topic);
            ayuda.SetHelpKeyword(this, topico);

            System.Collections.ArrayList lista = new System.Collections.ArrayList();
            // The leading empty entry lets the user pick no company. button_guardarAN_Click turns
            // that choice into an empty CodEmpresa.
            lista.Add("");
            empresa = new BD_Empresa().getEmpresas("", "Cualquiera", true, " order by [Nombre Fantasía]");
            foreach (DataRow row in empresa.Rows)
                lista.Add(row["Nombre Fantasía"].ToString());
            // The combo is bound to a shallow copy of the list, so lista itself is not the bound
            // object.
            comboBox_empresa.DataSource = lista.Clone();


        }

        private void pictureBox_ayuda_Click(object sender, EventArgs e)
        {
            // Any failure opening the help file is ignored, and the click does nothing.
            try
            {
                Help.ShowHelp(this, rutaAyuda, topico);
            }
            catch { }
        }

        private void comboBox_tipoDocumento_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The checkbox is hidden on every change and shown again only in the dispatch-guide
            // branch, so its value matters only for guides.
            checkBox_blanquearNumero.Visible = false;
            // The empty entry disables the panel but leaves label_codigo with the text of the
            // previous selection.
            if (comboBox_tipoDocumento.Text.Equals(""))
            {
                tableLayoutPanel4.Enabled = false;
            }
            else if (comboBox_tipoDocumento.Text.Equals("Guias de despacho"))
            {
                tableLayoutPanel4.Enabled = true;
                label_codigo.Text = "Código Guía de Despacho:";
                checkBox_blanquearNumero.Visible = true;
            }
            else if (comboBox_tipoDocumento.Text.Equals("Facturas"))
            {
                tableLayoutPanel4.Enabled = true;
                label_codigo.Text = "Código de Factura:";
            }
            else if (comboBox_tipoDocumento.Text.Equals("Notas de Crédito / Débito"))
            {
                tableLayoutPanel4.Enabled = true;
                label_codigo.Text = "Código Nota:";
            }
        }

        /// <summary>
        /// Builds an object holding only the typed code and lets the detail form load the rest.
        /// Exceptions are swallowed, and with no type selected nothing opens.
        /// </summary>
        private void linkLabel_ver_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (comboBox_tipoDocumento.Text.Equals("Guias de despacho"))
                {
                    Obj_GuiaDespacho g = new Obj_GuiaDespacho();
                    g.CodGuia = textBox_codigo.Text;
                    new G_DetalleGuia(g).ShowDialog(this);
                }
                else if (comboBox_tipoDocumento.Text.Equals("Facturas"))
                {
                    Obj_Factura f = new Obj_Factura();
                    f.CodFactura = textBox_codigo.Text;
                    new G_DetalleFactura(f).ShowDialog(this);
                }
                else if (comboBox_tipoDocumento.Text.Equals("Notas de Crédito / Débito"))
                {
                    Obj_Nota n = new Obj_Nota();
                    n.CodNota = textBox_codigo.Text;
                    new G_DetalleNota(n).ShowDialog(this);
                }
            }
            catch { }
        }

        private void button_desbloquear_Click(object sender, EventArgs e)
        {
            try
            {
                // Answering anything but Yes leaves the document untouched.
                if (new S_Excepcion().Pregunta("Esto cambiará la fecha de impresión a la hora actual,\npor lo que la restricción de 1 hora volverá a cero,\neste cambio es valido para todos los usuarios." +
                    "\n\n¿Seguro que desea continuar?", "¿Desea continuar?") == DialogResult.Yes)
                {
                    if (comboBox_tipoDocumento.Text.Equals("Guias de despacho"))
                    {
                        Obj_GuiaDespacho guia = new Obj_GuiaDespacho();
                        guia.CodGuia = textBox_codigo.Text;
                        guia.BlanqueaNumeroGuia = checkBox_blanquearNumero.Checked;

                        // An empty or unknown code returns no row, so Rows[0] throws and the catch
                        // below reports it as an unlock error.
                        DataTable verGuia = new BD_GuiaDespacho().getGuiaDespacho(guia.CodGuia.ToString(), "Código Guía", true, "", true);
                        // A guide whose "Código Factura" is non-empty is refused before any change
                        // is made.
                        if (!verGuia.Rows[0]["Código Factura"].ToString().Equals(""))
                            throw new S_Excepcion("E","La guía de despacho esta facturada, no se puede desbloquear");

                        // Runs only after the invoiced check, and passes the BlanqueaNumeroGuia
                        // flag taken from the checkbox.
                        new BD_Util().desbloquearDocumento(guia);
                        new Mensaje("Guía de despacho código " + guia.CodGuia.ToString() + " esta desbloqueada.\nHaga click en aceptar para ver el detalle de la guía", this);
                        // The detail form is opened modeless after the confirmation message, so
                        // the user can keep this dialog open.
                        new G_DetalleGuia(guia).Show(this);
                    }
                    else if (comboBox_tipoDocumento.Text.Equals("Facturas"))
                    {
                        // Invoices and notes are unlocked without any prior lookup or status
                        // check.
                        Obj_Factura factura = new Obj_Factura();
                        factura.CodFactura = textBox_codigo.Text;
                        new BD_Util().desbloquearDocumento(factura);
                        new Mensaje("Factura código " + factura.CodFactura.ToString() + " esta desbloqueada.\nHaga click en aceptar para ver el detalle de la factura", this);
                        new G_DetalleFactura(factura).Show(this);
                    }
                    else if (comboBox_tipoDocumento.Text.Equals("Notas de Crédito / Débito"))
                    {
                        Obj_Nota nota = new Obj_Nota();
                        nota.CodNota = textBox_codigo.Text;
                        new BD_Util().desbloquearDocumento(nota);
                        new Mensaje("Nota código " + nota.CodNota.ToString() + " esta desbloqueada.\nHaga click en aceptar para ver el detalle de la nota", this);
                        new G_DetalleNota(nota).Show(this);
                    }
                }
            }
            catch (Exception ex)
            {
                // Also catches the S_Excepcion thrown for invoiced guides, so that refusal is
                // shown through the same error message.
                new Mensaje(TipoMensaje.Error, "Error al desbloquear el documento", ex, this);
            }
        }

        private void linkLabel_verDocumento_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Both electronic note types open the same note detail form. A blank or other type
                // opens nothing.
                if (comboBox_tipoDocumentoAN.Text == "Nota de Crédito electrónica" || comboBox_tipoDocumentoAN.Text == "Nota de Débito electrónica")
                {
                    Obj_Nota nota = new Obj_Nota();
                    nota.CodNota = textBox_codDocumento.Text;
                    new G_DetalleNota(nota).ShowDialog(this);
                }
                else if (comboBox_tipoDocumentoAN.Text == "Factura electrónica" || comboBox_tipoDocumentoAN.Text == "Factura exenta electrónica")
                {
                    Obj_Factura factura = new Obj_Factura();
                    factura.CodFactura = textBox_codDocumento.Text;
                    new G_DetalleFactura(factura).ShowDialog(this);
                }
            }
            catch { }
        }

        private void button_guardarAN_Click(object sender, EventArgs e)
        {
            // The outer try/finally restores the cursor on every path, including the swallowed
            // exceptions.
            try
            {
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    // With an empty type neither branch runs, so the click ends silently with no
                    // message.
                    if (comboBox_tipoDocumentoAN.Text == "Factura electrónica" || comboBox_tipoDocumentoAN.Text == "Factura exenta electrónica")
                    {
                        Obj_Factura factura = new Obj_Factura();
                        factura.CodFactura = textBox_codDocumento.Text;
                        factura.NumeroDesignado = textBox_numeroAsignado.Text;
                        // The dte TipoDT enum value is stored as an int on the document.
                        if (comboBox_tipoDocumentoAN.Text == "Factura electrónica")
                            factura.TipoDT = (int)dte.Tipos.TipoDT.FacturaElectronica;
                        else
                            factura.TipoDT = (int)dte.Tipos.TipoDT.FacturaExentaElectronica;
                        Obj_Empresa empresa = new Obj_Empresa();
                        // Linear scan over the company rows. If two rows share a name, the last
                        // one wins. If none matches, CodEmpresa keeps the value Obj_Empresa starts
                        // with.
                        foreach (DataRow row in this.empresa.Rows)
                            if (row["Nombre Fantasía"].ToString() == comboBox_empresa.Text)
                                empresa.CodEmpresa = row["Código Empresa"].ToString();
                        // The blank combo entry maps to an empty company code rather than to a row
                        // of the table.
                        if (comboBox_empresa.Text == string.Empty)
                            empresa.CodEmpresa = comboBox_empresa.Text;

                        // Sends the document code, the number typed as text and the resolved
                        // company code in one call. Nothing here checks that the number is numeric
                        // or non-empty.
                        new BD_Util().asignarNumeroDocumento(factura, empresa);
                        new Mensaje("Número asignado correctamente", this);
                    }
                    else if (comboBox_tipoDocumentoAN.Text == "Nota de Crédito electrónica" || comboBox_tipoDocumentoAN.Text == "Nota de Débito electrónica")
                    {
                        // Mirrors the invoice branch. Only the object type and the TipoDT values
                        // differ.
                        Obj_Nota nota = new Obj_Nota();
                        nota.CodNota = textBox_codDocumento.Text;
                        nota.NumeroDesignado = textBox_numeroAsignado.Text;
                        if (comboBox_tipoDocumentoAN.Text == "Nota de Crédito electrónica")
                            nota.TipoDT = (int)dte.Tipos.TipoDT.NotaCreditoElectronica;
                        else
                            nota.TipoDT = (int)dte.Tipos.TipoDT.NotaDebitoElectronica;
                        Obj_Empresa empresa = new Obj_Empresa();
                        foreach (DataRow row in this.empresa.Rows)
                            if (row["Nombre Fantasía"].ToString() == comboBox_empresa.Text)
                                empresa.CodEmpresa = row["Código Empresa"].ToString();
                        if (comboBox_empresa.Text == string.Empty)
                            empresa.CodEmpresa = comboBox_empresa.Text;

                        new BD_Util().asignarNumeroDocumento(nota, empresa);
                        new Mensaje("Número asignado correctamente", this);
                    }
                }
                catch (S_Excepcion) { }
                catch (Exception ex)
                {
                    new Mensaje(TipoMensaje.Error, "Error al asignar el numero de documento", ex, this);
                }
            }
            finally {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Releases designer components before the base form disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and hooks the four event handlers: type change, both Ver links,
        /// Desbloquear, Guardar and the help icon. comboBox_tipoDocumentoAN has no handler, so the
        /// second tab reads its text only when a link or Guardar is clicked.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.comboBox_tipoDocumento = new ComboBox();
            this.label1 = new Label();
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.label_codigo = new Label();
            this.textBox_codigo = new TextBox();
            this.button_desbloquear = new Button();
            this.linkLabel_ver = new LinkLabel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.pictureBox_ayuda = new PictureBox();
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.tabPage2 = new TabPage();
            this.tableLayoutPanel5 = new TableLayoutPanel();
            this.comboBox_tipoDocumentoAN = new ComboBox();
            this.label2 = new Label();
            this.textBox_codDocumento = new TextBox();
            this.label3 = new Label();
            this.textBox_numeroAsignado = new TextBox();
            this.label4 = new Label();
            this.button_guardarAN = new Button();
            this.linkLabel_verDocumento = new LinkLabel();
            this.label5 = new Label();
            this.comboBox_empresa = new ComboBox();
            this.checkBox_blanquearNumero = new CheckBox();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox_ayuda)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tableLayoutPanel2);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Location = new Point(3, 3);
            this.groupBox1.Margin = new Padding(3, 0, 3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(3, 0, 3, 3);
            this.groupBox1.Size = new Size(393, 158);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel4, 0, 1);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Location = new Point(3, 13);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new Size(387, 142);
            this.tableLayoutPanel2.TabIndex = 2;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.comboBox_tipoDocumento, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.Location = new Point(0, 0);
            this.tableLayoutPanel3.Margin = new Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new Size(387, 30);
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // comboBox_tipoDocumento
            // 
            this.comboBox_tipoDocumento.Anchor = AnchorStyles.Left;
            this.comboBox_tipoDocumento.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_tipoDocumento.FormattingEnabled = true;
            this.comboBox_tipoDocumento.Items.AddRange(new object[] {
            "",
            "Guias de despacho",
            "Facturas",
            "Notas de Crédito / Débito"});
            this.comboBox_tipoDocumento.Location = new Point(103, 4);
            this.comboBox_tipoDocumento.Name = "comboBox_tipoDocumento";
            this.comboBox_tipoDocumento.Size = new Size(121, 21);
            this.comboBox_tipoDocumento.TabIndex = 0;
            this.comboBox_tipoDocumento.SelectedIndexChanged += new EventHandler(this.comboBox_tipoDocumento_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 8);
            this.label1.Name = "label1";
            this.label1.Size = new Size(87, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Tipo documento:";
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 3;
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.tableLayoutPanel4.Controls.Add(this.label_codigo, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.textBox_codigo, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.button_desbloquear, 2, 1);
            this.tableLayoutPanel4.Controls.Add(this.linkLabel_ver, 2, 0);
            this.tableLayoutPanel4.Controls.Add(this.checkBox_blanquearNumero, 1, 1);
            this.tableLayoutPanel4.Dock = DockStyle.Fill;
            this.tableLayoutPanel4.Location = new Point(0, 30);
            this.tableLayoutPanel4.Margin = new Padding(0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 2;
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel4.Size = new Size(387, 112);
            this.tableLayoutPanel4.TabIndex = 1;
            // 
            // label_codigo
            // 
            this.label_codigo.AutoSize = true;
            this.label_codigo.Location = new Point(3, 0);
            this.label_codigo.Name = "label_codigo";
            this.label_codigo.Size = new Size(58, 13);
            this.label_codigo.TabIndex = 6;
            this.label_codigo.Text = "Código de ";
            // 
            // textBox_codigo
            // 
            this.textBox_codigo.Location = new Point(103, 3);
            this.textBox_codigo.Name = "textBox_codigo";
            this.textBox_codigo.Size = new Size(100, 20);
            this.textBox_codigo.TabIndex = 4;
            // 
            // button_desbloquear
            // 
            this.button_desbloquear.Image = Properties.Resources.lock_unlock;
            this.button_desbloquear.ImageAlign = ContentAlignment.MiddleLeft;
            this.button_desbloquear.Location = new Point(290, 59);
            this.button_desbloquear.Name = "button_desbloquear";
            this.button_desbloquear.Size = new Size(89, 23);
            this.button_desbloquear.TabIndex = 7;
            this.button_desbloquear.Text = "Desbloquear";
            this.button_desbloquear.TextAlign = ContentAlignment.MiddleRight;
            this.button_desbloquear.UseVisualStyleBackColor = true;
            this.button_desbloquear.Click += new EventHandler(this.button_desbloquear_Click);
            // 
            // linkLabel_ver
            // 
            this.linkLabel_ver.AutoSize = true;
            this.linkLabel_ver.Location = new Point(290, 0);
            this.linkLabel_ver.Name = "linkLabel_ver";
            this.linkLabel_ver.Size = new Size(23, 13);
            this.linkLabel_ver.TabIndex = 5;
            this.linkLabel_ver.TabStop = true;
            this.linkLabel_ver.Text = "Ver";
            this.linkLabel_ver.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel_ver_LinkClicked);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.pictureBox_ayuda, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tabControl1, 0, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(10, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new Size(413, 236);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // pictureBox_ayuda
            // 
            this.pictureBox_ayuda.Dock = DockStyle.Right;
            this.pictureBox_ayuda.Image = Properties.Resources.question;
            this.pictureBox_ayuda.Location = new Point(393, 0);
            this.pictureBox_ayuda.Margin = new Padding(0);
            this.pictureBox_ayuda.Name = "pictureBox_ayuda";
            this.pictureBox_ayuda.Size = new Size(20, 20);
            this.pictureBox_ayuda.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBox_ayuda.TabIndex = 1;
            this.pictureBox_ayuda.TabStop = false;
            this.pictureBox_ayuda.Click += new EventHandler(this.pictureBox_ayuda_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Location = new Point(3, 23);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(407, 190);
            this.tabControl1.TabIndex = 2;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Location = new Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(399, 164);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Desbloqueo de documentos";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.tableLayoutPanel5);
            this.tabPage2.Location = new Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new Size(399, 164);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Asignación de número";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnCount = 3;
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 155F));
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel5.Controls.Add(this.comboBox_tipoDocumentoAN, 1, 1);
            this.tableLayoutPanel5.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel5.Controls.Add(this.textBox_codDocumento, 1, 2);
            this.tableLayoutPanel5.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel5.Controls.Add(this.textBox_numeroAsignado, 1, 3);
            this.tableLayoutPanel5.Controls.Add(this.label4, 0, 3);
            this.tableLayoutPanel5.Controls.Add(this.button_guardarAN, 1, 4);
            this.tableLayoutPanel5.Controls.Add(this.linkLabel_verDocumento, 2, 2);
            this.tableLayoutPanel5.Controls.Add(this.label5, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.comboBox_empresa, 1, 0);
            this.tableLayoutPanel5.Dock = DockStyle.Fill;
            this.tableLayoutPanel5.Location = new Point(3, 3);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 5;
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel5.Size = new Size(393, 158);
            this.tableLayoutPanel5.TabIndex = 0;
            // 
            // comboBox_tipoDocumentoAN
            // 
            this.comboBox_tipoDocumentoAN.Anchor = AnchorStyles.Left;
            this.comboBox_tipoDocumentoAN.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_tipoDocumentoAN.FormattingEnabled = true;
            this.comboBox_tipoDocumentoAN.Items.AddRange(new object[] {
            "",
            "Factura electrónica",
            "Factura exenta electrónica",
            "Nota de Crédito electrónica",
            "Nota de Débito electrónica"});
            this.comboBox_tipoDocumentoAN.Location = new Point(158, 36);
            this.comboBox_tipoDocumentoAN.Name = "comboBox_tipoDocumentoAN";
            this.comboBox_tipoDocumentoAN.Size = new Size(121, 21);
            this.comboBox_tipoDocumentoAN.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(3, 40);
            this.label2.Name = "label2";
            this.label2.Size = new Size(142, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Tipo documento electrónico:";
            // 
            // textBox_codDocumento
            // 
            this.textBox_codDocumento.Anchor = AnchorStyles.Left;
            this.textBox_codDocumento.Location = new Point(158, 67);
            this.textBox_codDocumento.Name = "textBox_codDocumento";
            this.textBox_codDocumento.Size = new Size(100, 20);
            this.textBox_codDocumento.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.Anchor = AnchorStyles.Left;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(3, 71);
            this.label3.Name = "label3";
            this.label3.Size = new Size(99, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Código documento:";
            // 
            // textBox_numeroAsignado
            // 
            this.textBox_numeroAsignado.Anchor = AnchorStyles.Left;
            this.textBox_numeroAsignado.Location = new Point(158, 98);
            this.textBox_numeroAsignado.Name = "textBox_numeroAsignado";
            this.textBox_numeroAsignado.Size = new Size(100, 20);
            this.textBox_numeroAsignado.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.Anchor = AnchorStyles.Left;
            this.label4.AutoSize = true;
            this.label4.Location = new Point(3, 102);
            this.label4.Name = "label4";
            this.label4.Size = new Size(93, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Número a asignar:";
            // 
            // button_guardarAN
            // 
            this.button_guardarAN.Anchor = AnchorStyles.Right;
            this.button_guardarAN.Image = Properties.Resources.disk_black;
            this.button_guardarAN.ImageAlign = ContentAlignment.MiddleLeft;
            this.button_guardarAN.Location = new Point(275, 129);
            this.button_guardarAN.Name = "button_guardarAN";
            this.button_guardarAN.Size = new Size(75, 23);
            this.button_guardarAN.TabIndex = 6;
            this.button_guardarAN.Text = "Guardar ";
            this.button_guardarAN.TextAlign = ContentAlignment.MiddleRight;
            this.button_guardarAN.UseVisualStyleBackColor = true;
            this.button_guardarAN.Click += new EventHandler(this.button_guardarAN_Click);
            // 
            // linkLabel_verDocumento
            // 
            this.linkLabel_verDocumento.Anchor = AnchorStyles.Left;
            this.linkLabel_verDocumento.AutoSize = true;
            this.linkLabel_verDocumento.Location = new Point(356, 71);
            this.linkLabel_verDocumento.Name = "linkLabel_verDocumento";
            this.linkLabel_verDocumento.Size = new Size(23, 13);
            this.linkLabel_verDocumento.TabIndex = 7;
            this.linkLabel_verDocumento.TabStop = true;
            this.linkLabel_verDocumento.Text = "Ver";
            this.linkLabel_verDocumento.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel_verDocumento_LinkClicked);
            // 
            // label5
            // 
            this.label5.Anchor = AnchorStyles.Left;
            this.label5.AutoSize = true;
            this.label5.Location = new Point(3, 9);
            this.label5.Name = "label5";
            this.label5.Size = new Size(51, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Empresa:";
            // 
            // comboBox_empresa
            // 
            this.comboBox_empresa.Anchor = AnchorStyles.Left;
            this.comboBox_empresa.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_empresa.FormattingEnabled = true;
            this.comboBox_empresa.Location = new Point(158, 5);
            this.comboBox_empresa.Name = "comboBox_empresa";
            this.comboBox_empresa.Size = new Size(121, 21);
            this.comboBox_empresa.TabIndex = 9;
            // 
            // checkBox_blanquearNumero
            // 
            this.checkBox_blanquearNumero.AutoSize = true;
            this.checkBox_blanquearNumero.Location = new Point(103, 59);
            this.checkBox_blanquearNumero.Name = "checkBox_blanquearNumero";
            this.checkBox_blanquearNumero.Size = new Size(141, 30);
            this.checkBox_blanquearNumero.TabIndex = 8;
            this.checkBox_blanquearNumero.Text = "Blanquear el número de \r\ndocumento";
            this.checkBox_blanquearNumero.UseVisualStyleBackColor = true;
            this.checkBox_blanquearNumero.Visible = false;
            // 
            // G_DesbloqueoDocumentos
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new Size(433, 246);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "G_DesbloqueoDocumentos";
            this.Padding = new Padding(10, 0, 10, 10);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Desbloqueo de Documentos";
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((ISupportInitialize)(this.pictureBox_ayuda)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
