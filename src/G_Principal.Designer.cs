namespace Ventas
{
    partial class G_Principal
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(G_Principal));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.archivoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.conectarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.desconectarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.salirToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.búsquedasEInformaciónToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.centroDeBúsquedasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.estadísticasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.registroDeActividadesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ventasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nuevaVentaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.modificarVentaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imprimirDetallesAnularVentasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.nuevaDevoluciónToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.modificarDevoluciónToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imprimirGuíaDeDevoluciónToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.documentosToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nuevaFacturaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.modificarFacturaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.facturarCierreDeMesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.detalleFacturaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imprimirFacturaPendienteDeImpresiónToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.detalleGuíaDeDespachoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.nuevaNotaDeCréditoODébitoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.modificarNotaDeCréditoODébitoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imprimirDetalleAnularNotasDeCréditoODébitoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.registrarResumenDeBoletasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.modificarResumenDeBoletasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.enviosDTEToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.comprobarResultadosEnvioDTEToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loginEmailDTEToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.libroDeCompraVentasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.libroDeGuíasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cesionesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.detalleCesionesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configuraciónToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.preciosToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.clientesYSucursalesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.productosYFormatosToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.administrarEmpresasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.certificadosDigitalesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autorizacionSIIToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contribuyentesElectrónicosToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.autorizacionesDeUsuarioToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cambiarEmisorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.desbloqueoDeGuíasDeDespachoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.restablecerLoginsDeEmailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ayudaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.acercaDeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buscarActualizacionesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.adminToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.monthCalendar1 = new System.Windows.Forms.MonthCalendar();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.menuStrip1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.archivoToolStripMenuItem,
            this.búsquedasEInformaciónToolStripMenuItem,
            this.ventasToolStripMenuItem,
            this.documentosToolStripMenuItem,
            this.configuraciónToolStripMenuItem,
            this.ayudaToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.menuStrip1.Size = new System.Drawing.Size(784, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // archivoToolStripMenuItem
            // 
            this.archivoToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.conectarToolStripMenuItem,
            this.desconectarToolStripMenuItem,
            this.toolStripSeparator1,
            this.salirToolStripMenuItem});
            this.archivoToolStripMenuItem.Name = "archivoToolStripMenuItem";
            this.archivoToolStripMenuItem.Size = new System.Drawing.Size(60, 20);
            this.archivoToolStripMenuItem.Text = "Archivo";
            // 
            // conectarToolStripMenuItem
            // 
            this.conectarToolStripMenuItem.Image = global::Ventas.Properties.Resources.plug_connect;
            this.conectarToolStripMenuItem.Name = "conectarToolStripMenuItem";
            this.conectarToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.conectarToolStripMenuItem.Text = "Conectar...";
            this.conectarToolStripMenuItem.Click += new System.EventHandler(this.conectarToolStripMenuItem_Click);
            // 
            // desconectarToolStripMenuItem
            // 
            this.desconectarToolStripMenuItem.Image = global::Ventas.Properties.Resources.plug_disconnect;
            this.desconectarToolStripMenuItem.Name = "desconectarToolStripMenuItem";
            this.desconectarToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.desconectarToolStripMenuItem.Text = "Desconectar...";
            this.desconectarToolStripMenuItem.Click += new System.EventHandler(this.desconectarToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(145, 6);
            // 
            // salirToolStripMenuItem
            // 
            this.salirToolStripMenuItem.Image = global::Ventas.Properties.Resources.door_open_in;
            this.salirToolStripMenuItem.Name = "salirToolStripMenuItem";
            this.salirToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.salirToolStripMenuItem.Text = "Salir";
            this.salirToolStripMenuItem.Click += new System.EventHandler(this.salirToolStripMenuItem_Click);
            // 
            // búsquedasEInformaciónToolStripMenuItem
            // 
            this.búsquedasEInformaciónToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.centroDeBúsquedasToolStripMenuItem,
            this.estadísticasToolStripMenuItem,
            this.registroDeActividadesToolStripMenuItem});
            this.búsquedasEInformaciónToolStripMenuItem.Name = "búsquedasEInformaciónToolStripMenuItem";
            this.búsquedasEInformaciónToolStripMenuItem.Size = new System.Drawing.Size(153, 20);
            this.búsquedasEInformaciónToolStripMenuItem.Text = "Búsquedas e Información";
            // 
            // centroDeBúsquedasToolStripMenuItem
            // 
            this.centroDeBúsquedasToolStripMenuItem.Image = global::Ventas.Properties.Resources.information;
            this.centroDeBúsquedasToolStripMenuItem.Name = "centroDeBúsquedasToolStripMenuItem";
            this.centroDeBúsquedasToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
            this.centroDeBúsquedasToolStripMenuItem.Text = "Centro de Búsquedas...";
            this.centroDeBúsquedasToolStripMenuItem.Click += new System.EventHandler(this.centroDeBúsquedasToolStripMenuItem_Click);
            // 
            // estadísticasToolStripMenuItem
            // 
            this.estadísticasToolStripMenuItem.Enabled = false;
            this.estadísticasToolStripMenuItem.Name = "estadísticasToolStripMenuItem";
            this.estadísticasToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
            this.estadísticasToolStripMenuItem.Text = "Estadísticas...";
            this.estadísticasToolStripMenuItem.Click += new System.EventHandler(this.estadísticasToolStripMenuItem_Click);
            // 
            // registroDeActividadesToolStripMenuItem
            // 
            this.registroDeActividadesToolStripMenuItem.Name = "registroDeActividadesToolStripMenuItem";
            this.registroDeActividadesToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
            this.registroDeActividadesToolStripMenuItem.Text = "Registro de Actividades...";
            this.registroDeActividadesToolStripMenuItem.Click += new System.EventHandler(this.registroDeActividadesToolStripMenuItem_Click);
            // 
            // ventasToolStripMenuItem
            // 
            this.ventasToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.nuevaVentaToolStripMenuItem,
            this.modificarVentaToolStripMenuItem,
            this.imprimirDetallesAnularVentasToolStripMenuItem,
            this.toolStripSeparator7,
            this.nuevaDevoluciónToolStripMenuItem,
            this.modificarDevoluciónToolStripMenuItem,
            this.imprimirGuíaDeDevoluciónToolStripMenuItem});
            this.ventasToolStripMenuItem.Name = "ventasToolStripMenuItem";
            this.ventasToolStripMenuItem.Size = new System.Drawing.Size(119, 20);
            this.ventasToolStripMenuItem.Text = "Guías de Despacho";
            // 
            // nuevaVentaToolStripMenuItem
            // 
            this.nuevaVentaToolStripMenuItem.Image = global::Ventas.Properties.Resources.cash_register;
            this.nuevaVentaToolStripMenuItem.Name = "nuevaVentaToolStripMenuItem";
            this.nuevaVentaToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.nuevaVentaToolStripMenuItem.Text = "Nueva Guía...";
            this.nuevaVentaToolStripMenuItem.Click += new System.EventHandler(this.nuevaVentaToolStripMenuItem_Click);
            // 
            // modificarVentaToolStripMenuItem
            // 
            this.modificarVentaToolStripMenuItem.Image = global::Ventas.Properties.Resources.cash_register_edit;
            this.modificarVentaToolStripMenuItem.Name = "modificarVentaToolStripMenuItem";
            this.modificarVentaToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.modificarVentaToolStripMenuItem.Text = "Modificar Guía... (No Impresa)";
            this.modificarVentaToolStripMenuItem.Click += new System.EventHandler(this.modificarVentaToolStripMenuItem_Click);
            // 
            // imprimirDetallesAnularVentasToolStripMenuItem
            // 
            this.imprimirDetallesAnularVentasToolStripMenuItem.Image = global::Ventas.Properties.Resources.printer;
            this.imprimirDetallesAnularVentasToolStripMenuItem.Name = "imprimirDetallesAnularVentasToolStripMenuItem";
            this.imprimirDetallesAnularVentasToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.imprimirDetallesAnularVentasToolStripMenuItem.Text = "Imprimir, Detalles, Anular Guía...";
            this.imprimirDetallesAnularVentasToolStripMenuItem.Click += new System.EventHandler(this.imprimirDetallesAnularVentasToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(241, 6);
            // 
            // nuevaDevoluciónToolStripMenuItem
            // 
            this.nuevaDevoluciónToolStripMenuItem.Image = global::Ventas.Properties.Resources.arrow_return_270;
            this.nuevaDevoluciónToolStripMenuItem.Name = "nuevaDevoluciónToolStripMenuItem";
            this.nuevaDevoluciónToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.nuevaDevoluciónToolStripMenuItem.Text = "Nueva Devolución...";
            this.nuevaDevoluciónToolStripMenuItem.Click += new System.EventHandler(this.nuevaDevoluciónToolStripMenuItem_Click);
            // 
            // modificarDevoluciónToolStripMenuItem
            // 
            this.modificarDevoluciónToolStripMenuItem.Image = global::Ventas.Properties.Resources.arrow_return_270_pencil;
            this.modificarDevoluciónToolStripMenuItem.Name = "modificarDevoluciónToolStripMenuItem";
            this.modificarDevoluciónToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.modificarDevoluciónToolStripMenuItem.Text = "Modificar Devolución...";
            this.modificarDevoluciónToolStripMenuItem.Click += new System.EventHandler(this.modificarDevoluciónToolStripMenuItem_Click);
            // 
            // imprimirGuíaDeDevoluciónToolStripMenuItem
            // 
            this.imprimirGuíaDeDevoluciónToolStripMenuItem.Image = global::Ventas.Properties.Resources.printer;
            this.imprimirGuíaDeDevoluciónToolStripMenuItem.Name = "imprimirGuíaDeDevoluciónToolStripMenuItem";
            this.imprimirGuíaDeDevoluciónToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.imprimirGuíaDeDevoluciónToolStripMenuItem.Text = "Imprimir Guía de Devolución...";
            this.imprimirGuíaDeDevoluciónToolStripMenuItem.Click += new System.EventHandler(this.imprimirGuíaDeDevoluciónToolStripMenuItem_Click);
            // 
            // documentosToolStripMenuItem
            // 
            this.documentosToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.nuevaFacturaToolStripMenuItem,
            this.modificarFacturaToolStripMenuItem,
            this.facturarCierreDeMesToolStripMenuItem,
            this.detalleFacturaToolStripMenuItem,
            this.imprimirFacturaPendienteDeImpresiónToolStripMenuItem,
            this.toolStripSeparator5,
            this.detalleGuíaDeDespachoToolStripMenuItem,
            this.toolStripSeparator2,
            this.nuevaNotaDeCréditoODébitoToolStripMenuItem,
            this.modificarNotaDeCréditoODébitoToolStripMenuItem,
            this.imprimirDetalleAnularNotasDeCréditoODébitoToolStripMenuItem,
            this.toolStripSeparator3,
            this.registrarResumenDeBoletasToolStripMenuItem,
            this.modificarResumenDeBoletasToolStripMenuItem,
            this.toolStripSeparator10,
            this.enviosDTEToolStripMenuItem,
            this.comprobarResultadosEnvioDTEToolStripMenuItem,
            this.loginEmailDTEToolStripMenuItem,
            this.toolStripSeparator11,
            this.libroDeCompraVentasToolStripMenuItem,
            this.libroDeGuíasToolStripMenuItem,
            this.cesionesToolStripMenuItem,
            this.detalleCesionesToolStripMenuItem});
            this.documentosToolStripMenuItem.Name = "documentosToolStripMenuItem";
            this.documentosToolStripMenuItem.Size = new System.Drawing.Size(87, 20);
            this.documentosToolStripMenuItem.Text = "Documentos";
            // 
            // nuevaFacturaToolStripMenuItem
            // 
            this.nuevaFacturaToolStripMenuItem.Image = global::Ventas.Properties.Resources.document_invoice;
            this.nuevaFacturaToolStripMenuItem.Name = "nuevaFacturaToolStripMenuItem";
            this.nuevaFacturaToolStripMenuItem.Size = new System.Drawing.Size(374, 22);
            this.nuevaFacturaToolStripMenuItem.Text = "Nueva Factura...";
            this.nuevaFacturaToolStripMenuItem.Click += new System.EventHandler(this.nuevaFacturaToolStripMenuItem_Click);
            // 
            // modificarFacturaToolStripMenuItem
            // 
            this.modificarFacturaToolStripMenuItem.Image = global::Ventas.Properties.Resources.document_invoice_pencil;
            this.modificarFacturaToolStripMenuItem.Name = "modificarFacturaToolStripMenuItem";
            this.modificarFacturaToolStripMenuItem.Size = new System.Drawing.Size(374, 22);
            this.modificarFacturaToolStripMenuItem.Text = "Modificar Factura...";
            this.modificarFacturaToolStripMenuItem.Click += new System.EventHandler(this.modificarFacturaToolStripMenuItem_Click);
            // 
            // facturarCierreDeMesToolStripMenuItem
            // 
            this.facturarCierreDeMesToolStripMenuItem.Image = global::Ventas.Properties.Resources.gear;
            this.facturarCierreDeMesToolStripMenuItem.Name = "facturarCierreDeMesToolStripMenuItem";
            this.facturarCierreDeMesToolStripMenuItem.Size = new System.Drawing.Size(374, 22);
            this.facturarCierreDeMesToolStripMenuItem.Text = "Facturar Cierre de Mes...";
            this.facturarCierreDeMesToolStripMenuItem.Click += new System.EventHandler(this.facturarCierreDeMesToolStripMenuItem_Click);
            // 
            // detalleFacturaToolStripMenuItem
            // 
            this.detalleFacturaToolStripMenuItem.Image = global::Ventas.Properties.Resources.printer;
            this.detalleFacturaToolStripMenuItem.Name = "detalleFacturaToolStripMenuItem";
            this.detalleFacturaToolStripMenuItem.Size = new System.Drawing.Size(374, 22);
            this.detalleFacturaToolStripMenuItem.Text = "Imprimir, Detalle, Anular Factura...";
            this.detalleFacturaToolStripMenuItem.Click += new System.EventHandler(this.detalleFacturaToolStripMenuItem_Click);
            // 
            // imprimirFacturaPendienteDeImpresiónToolStripMenuItem
            // 
            this.imprimirFacturaPendienteDeImpresiónToolStripMenuItem.Image = global::Ventas.Properties.Resources.printer;
            this.imprimirFacturaPendienteDeImpresiónToolStripMenuItem.Name = "imprimirFacturaPendienteDeImpresiónToolStripMenuItem";
            this.imprimirFacturaPendienteDeImpresiónToolStripMenuItem.Size = new System.Drawing.Size(374, 22);
            this.imprimirFacturaPendienteDeImpresiónToolStripMenuItem.Text = "Imprimir Factura Pendiente de Impresión...";
            this.imprimirFacturaPendienteDeImpresiónToolStripMenuItem.Click += new System.EventHandler(this.imprimirFacturaPendienteDeImpresiónToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(371, 6);
            // 
            // detalleGuíaDeDespachoToolStripMenuItem
            // 
            this.detalleGuíaDeDespachoToolStripMenuItem.Image = global::Ventas.Properties.Resources.application_detail;
            this.detalleGuíaDeDespachoToolStripMenuItem.Name = "detalleGuíaDeDespachoToolStripMenuItem";
            this.detalleGuíaDeDespachoToolStripMenuItem.Size = new System.Drawing.Size(374, 22);
            this.detalleGuíaDeDespachoToolStripMenuItem.Text = "Modificar, Imprimir, Detalle o Anular Guía de Despacho...";
            this.detalleGuíaDeDespachoToolStripMenuItem.Click += new System.EventHandler(this.detalleGuíaDeDespachoToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(371, 6);
            // 
            // nuevaNotaDeCréditoODébitoToolStripMenuItem
            // 
            this.nuevaNotaDeCréditoODébitoToolStripMenuItem.Image = global::Ventas.Properties.Resources.document_invoice;
            this.nuevaNotaDeCréditoODébitoToolStripMenuItem.Name = "nuevaNotaDeCréditoODébitoToolStripMenuItem";
            this.nuevaNotaDeCréditoODébitoToolStripMenuItem.Size = new System.Drawing.Size(374, 22);
            this.nuevaNotaDeCréditoODébitoToolStripMenuItem.Text = "Nueva Nota de Crédito o Débito...";
            this.nuevaNotaDeCréditoODébitoToolStripMenuItem.Click += new System.EventHandler(this.nuevaNotaDeCréditoODébitoToolStripMenuItem_Click);
            // 
            // modificarNotaDeCréditoODébitoToolStripMenuItem
            // 
            this.modificarNotaDeCréditoODébitoToolStripMenuItem.Image = global::Ventas.Properties.Resources.document_text_pencil;
            this.modificarNotaDeCréditoODébitoToolStripMenuItem.Name = "modificarNotaDeCréditoODébitoToolStripMenuItem";
            this.modificarNotaDeCréditoODébitoToolStripMenuItem.Size = new System.Drawing.Size(374, 22);
            this.modificarNotaDeCréditoODébitoToolStripMenuItem.Text = "Modificar Nota de Crédito o Débito...";
            this.modificarNotaDeCréditoODébitoToolStripMenuItem.Click += new System.EventHandler(this.modificarNotaDeCréditoODébitoToolStripMenuItem_Click);
            // 
            // imprimirDetalleAnularNotasDeCréditoODébitoToolStripMenuItem
            // 
            this.imprimirDetalleAnularNotasDeCréditoODébitoToolStripMenuItem.Image = global::Ventas.Properties.Resources.printer;
            this.imprimirDetalleAnularNotasDeCréditoODébitoToolStripMenuItem.Name = "imprimirDetalleAnularNotasDeCréditoODébitoToolStripMenuItem";
            this.imprimirDetalleAnularNotasDeCréditoODébitoToolStripMenuItem.Size = new System.Drawing.Size(374, 22);
            this.imprimirDetalleAnularNotasDeCréditoODébitoToolStripMenuItem.Text = "Imprimir, Detalle, Anular Notas de Crédito o Débito...";
            this.imprimirDetalleAnularNotasDeCréditoODébitoToolStripMenuItem.Click += new System.EventHandler(this.imprimirDetalleAnularNotasDeCréditoODébitoToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(371, 6);
            // 
            // registrarResumenDeBoletasToolStripMenuItem
            // 
            this.registrarResumenDeBoletasToolStripMenuItem.Image = global::Ventas.Properties.Resources.document_invoice;
            this.registrarResumenDeBoletasToolStripMenuItem.Name = "registrarResumenDeBoletasToolStripMenuItem";
            this.registrarResumenDeBoletasToolStripMenuItem.Size = new System.Drawing.Size(374, 22);
            this.registrarResumenDeBoletasToolStripMenuItem.Text = "Registrar Resumen de Boletas...";
            this.registrarResumenDeBoletasToolStripMenuItem.Click += new System.EventHandler(this.registrarResumenDeBoletasToolStripMenuItem_Click);
            // 
            // modificarResumenDeBoletasToolStripMenuItem
            // 
            this.modificarResumenDeBoletasToolStripMenuItem.Image = global::Ventas.Properties.Resources.document_invoice_pencil;
            this.modificarResumenDeBoletasToolStripMenuItem.Name = "modificarResumenDeBoletasToolStripMenuItem";
            this.modificarResumenDeBoletasToolStripMenuItem.Size = new System.Drawing.Size(374, 22);
            this.modificarResumenDeBoletasToolStripMenuItem.Text = "Modificar Resumen de Boletas...";
            this.modificarResumenDeBoletasToolStripMenuItem.Click += new System.EventHandler(this.modificarResumenDeBoletasToolStripMenuItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(371, 6);
            // 
            // enviosDTEToolStripMenuItem
            // 
            this.enviosDTEToolStripMenuItem.Image = global::Ventas.Properties.Resources.mail_send;
            this.enviosDTEToolStripMenuItem.Name = "enviosDTEToolStripMenuItem";
            this.enviosDTEToolStripMenuItem.Size = new System.Drawing.Size(374, 22);
            this.enviosDTEToolStripMenuItem.Text = "Envios DTE...";
            this.enviosDTEToolStripMenuItem.Click += new System.EventHandler(this.enviosDTEToolStripMenuItem_Click);
            // 
            // comprobarResultadosEnvioDTEToolStripMenuItem
            // 
            this.comprobarResultadosEnvioDTEToolStripMenuItem.Image = global::Ventas.Properties.Resources.mail_send_receive;
            this.comprobarResultadosEnvioDTEToolStripMenuItem.Name = "comprobarResultadosEnvioDTEToolStripMenuItem";
            this.comprobarResultadosEnvioDTEToolStripMenuItem.Size = new System.Drawing.Size(374, 22);
            this.comprobarResultadosEnvioDTEToolStripMenuItem.Text = "Comprobar Resultados Envio DTE (sistema)";
            this.comprobarResultadosEnvioDTEToolStripMenuItem.Click += new System.EventHandler(this.comprobarResultadosEnvioDTEToolStripMenuItem_Click);
            // 
            // loginEmailDTEToolStripMenuItem
            // 
            this.loginEmailDTEToolStripMenuItem.Image = global::Ventas.Properties.Resources.mail_at_sign;
            this.loginEmailDTEToolStripMenuItem.Name = "loginEmailDTEToolStripMenuItem";
            this.loginEmailDTEToolStripMenuItem.Size = new System.Drawing.Size(374, 22);
            this.loginEmailDTEToolStripMenuItem.Text = "Login email facturación DTE";
            this.loginEmailDTEToolStripMenuItem.Click += new System.EventHandler(this.loginEmailDTEToolStripMenuItem_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(371, 6);
            // 
            // libroDeCompraVentasToolStripMenuItem
            // 
            this.libroDeCompraVentasToolStripMenuItem.Image = global::Ventas.Properties.Resources.book_open;
            this.libroDeCompraVentasToolStripMenuItem.Name = "libroDeCompraVentasToolStripMenuItem";
            this.libroDeCompraVentasToolStripMenuItem.Size = new System.Drawing.Size(374, 22);
            this.libroDeCompraVentasToolStripMenuItem.Text = "Libro de CompraVentas...";
            this.libroDeCompraVentasToolStripMenuItem.Click += new System.EventHandler(this.libroDeCompraVentasToolStripMenuItem_Click);
            // 
            // libroDeGuíasToolStripMenuItem
            // 
            this.libroDeGuíasToolStripMenuItem.Image = global::Ventas.Properties.Resources.book_open;
            this.libroDeGuíasToolStripMenuItem.Name = "libroDeGuíasToolStripMenuItem";
            this.libroDeGuíasToolStripMenuItem.Size = new System.Drawing.Size(374, 22);
            this.libroDeGuíasToolStripMenuItem.Text = "Libro de Guías...";
            this.libroDeGuíasToolStripMenuItem.Click += new System.EventHandler(this.libroDeGuíasToolStripMenuItem_Click);
            // 
            // cesionesToolStripMenuItem
            // 
            this.cesionesToolStripMenuItem.Image = global::Ventas.Properties.Resources.document_share;
            this.cesionesToolStripMenuItem.Name = "cesionesToolStripMenuItem";
            this.cesionesToolStripMenuItem.Size = new System.Drawing.Size(374, 22);
            this.cesionesToolStripMenuItem.Text = "Cesiones...";
            this.cesionesToolStripMenuItem.Click += new System.EventHandler(this.cesionesToolStripMenuItem_Click);
            // 
            // detalleCesionesToolStripMenuItem
            // 
            this.detalleCesionesToolStripMenuItem.Name = "detalleCesionesToolStripMenuItem";
            this.detalleCesionesToolStripMenuItem.Size = new System.Drawing.Size(374, 22);
            this.detalleCesionesToolStripMenuItem.Text = "Detalle Cesiones...";
            this.detalleCesionesToolStripMenuItem.Click += new System.EventHandler(this.detalleCesionesToolStripMenuItem_Click);
            // 
            // configuraciónToolStripMenuItem
            // 
            this.configuraciónToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.preciosToolStripMenuItem,
            this.toolStripSeparator4,
            this.clientesYSucursalesToolStripMenuItem,
            this.toolStripSeparator9,
            this.productosYFormatosToolStripMenuItem,
            this.toolStripSeparator6,
            this.administrarEmpresasToolStripMenuItem,
            this.certificadosDigitalesToolStripMenuItem,
            this.autorizacionSIIToolStripMenuItem,
            this.contribuyentesElectrónicosToolStripMenuItem,
            this.toolStripSeparator8,
            this.autorizacionesDeUsuarioToolStripMenuItem,
            this.cambiarEmisorToolStripMenuItem,
            this.desbloqueoDeGuíasDeDespachoToolStripMenuItem,
            this.restablecerLoginsDeEmailsToolStripMenuItem});
            this.configuraciónToolStripMenuItem.Name = "configuraciónToolStripMenuItem";
            this.configuraciónToolStripMenuItem.Size = new System.Drawing.Size(95, 20);
            this.configuraciónToolStripMenuItem.Text = "Configuración";
            // 
            // preciosToolStripMenuItem
            // 
            this.preciosToolStripMenuItem.Image = global::Ventas.Properties.Resources.currency;
            this.preciosToolStripMenuItem.Name = "preciosToolStripMenuItem";
            this.preciosToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
            this.preciosToolStripMenuItem.Text = "Precios...";
            this.preciosToolStripMenuItem.Click += new System.EventHandler(this.preciosToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(229, 6);
            // 
            // clientesYSucursalesToolStripMenuItem
            // 
            this.clientesYSucursalesToolStripMenuItem.Image = global::Ventas.Properties.Resources.users;
            this.clientesYSucursalesToolStripMenuItem.Name = "clientesYSucursalesToolStripMenuItem";
            this.clientesYSucursalesToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
            this.clientesYSucursalesToolStripMenuItem.Text = "Clientes y Sucursales...";
            this.clientesYSucursalesToolStripMenuItem.Click += new System.EventHandler(this.clientesYSucursalesToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(229, 6);
            // 
            // productosYFormatosToolStripMenuItem
            // 
            this.productosYFormatosToolStripMenuItem.Image = global::Ventas.Properties.Resources.box;
            this.productosYFormatosToolStripMenuItem.Name = "productosYFormatosToolStripMenuItem";
            this.productosYFormatosToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
            this.productosYFormatosToolStripMenuItem.Text = "Sincronizar Productos...";
            this.productosYFormatosToolStripMenuItem.Click += new System.EventHandler(this.productosYFormatosToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(229, 6);
            // 
            // administrarEmpresasToolStripMenuItem
            // 
            this.administrarEmpresasToolStripMenuItem.Image = global::Ventas.Properties.Resources.building;
            this.administrarEmpresasToolStripMenuItem.Name = "administrarEmpresasToolStripMenuItem";
            this.administrarEmpresasToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
            this.administrarEmpresasToolStripMenuItem.Text = "Administrar Empresas...";
            this.administrarEmpresasToolStripMenuItem.Click += new System.EventHandler(this.administrarEmpresasToolStripMenuItem_Click);
            // 
            // certificadosDigitalesToolStripMenuItem
            // 
            this.certificadosDigitalesToolStripMenuItem.Image = global::Ventas.Properties.Resources.certificate;
            this.certificadosDigitalesToolStripMenuItem.Name = "certificadosDigitalesToolStripMenuItem";
            this.certificadosDigitalesToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
            this.certificadosDigitalesToolStripMenuItem.Text = "Certificados digitales...";
            this.certificadosDigitalesToolStripMenuItem.Click += new System.EventHandler(this.certificadosDigitalesToolStripMenuItem_Click);
            // 
            // autorizacionSIIToolStripMenuItem
            // 
            this.autorizacionSIIToolStripMenuItem.Image = global::Ventas.Properties.Resources.stamp;
            this.autorizacionSIIToolStripMenuItem.Name = "autorizacionSIIToolStripMenuItem";
            this.autorizacionSIIToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
            this.autorizacionSIIToolStripMenuItem.Text = "Autorización SII...";
            this.autorizacionSIIToolStripMenuItem.Click += new System.EventHandler(this.autorizacionSIIToolStripMenuItem_Click);
            // 
            // contribuyentesElectrónicosToolStripMenuItem
            // 
            this.contribuyentesElectrónicosToolStripMenuItem.Name = "contribuyentesElectrónicosToolStripMenuItem";
            this.contribuyentesElectrónicosToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
            this.contribuyentesElectrónicosToolStripMenuItem.Text = "Contribuyentes electrónicos...";
            this.contribuyentesElectrónicosToolStripMenuItem.Click += new System.EventHandler(this.contribuyentesElectrónicosToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(229, 6);
            // 
            // autorizacionesDeUsuarioToolStripMenuItem
            // 
            this.autorizacionesDeUsuarioToolStripMenuItem.Image = global::Ventas.Properties.Resources.user;
            this.autorizacionesDeUsuarioToolStripMenuItem.Name = "autorizacionesDeUsuarioToolStripMenuItem";
            this.autorizacionesDeUsuarioToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
            this.autorizacionesDeUsuarioToolStripMenuItem.Text = "Autorizaciones de Usuario...";
            this.autorizacionesDeUsuarioToolStripMenuItem.Click += new System.EventHandler(this.autorizacionesDeUsuarioToolStripMenuItem_Click);
            // 
            // cambiarEmisorToolStripMenuItem
            // 
            this.cambiarEmisorToolStripMenuItem.Name = "cambiarEmisorToolStripMenuItem";
            this.cambiarEmisorToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
            this.cambiarEmisorToolStripMenuItem.Text = "Cambiar Emisor...";
            this.cambiarEmisorToolStripMenuItem.Click += new System.EventHandler(this.cambiarEmisorToolStripMenuItem_Click);
            // 
            // desbloqueoDeGuíasDeDespachoToolStripMenuItem
            // 
            this.desbloqueoDeGuíasDeDespachoToolStripMenuItem.Image = global::Ventas.Properties.Resources.lock_unlock;
            this.desbloqueoDeGuíasDeDespachoToolStripMenuItem.Name = "desbloqueoDeGuíasDeDespachoToolStripMenuItem";
            this.desbloqueoDeGuíasDeDespachoToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
            this.desbloqueoDeGuíasDeDespachoToolStripMenuItem.Text = "Desbloqueo de documentos...";
            this.desbloqueoDeGuíasDeDespachoToolStripMenuItem.Click += new System.EventHandler(this.desbloqueoDeGuíasDeDespachoToolStripMenuItem_Click);
            // 
            // restablecerLoginsDeEmailsToolStripMenuItem
            // 
            this.restablecerLoginsDeEmailsToolStripMenuItem.Image = global::Ventas.Properties.Resources.broom;
            this.restablecerLoginsDeEmailsToolStripMenuItem.Name = "restablecerLoginsDeEmailsToolStripMenuItem";
            this.restablecerLoginsDeEmailsToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
            this.restablecerLoginsDeEmailsToolStripMenuItem.Text = "Restablecer logins de emails";
            this.restablecerLoginsDeEmailsToolStripMenuItem.Click += new System.EventHandler(this.restablecerLoginsDeEmailsToolStripMenuItem_Click);
            // 
            // ayudaToolStripMenuItem
            // 
            this.ayudaToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.acercaDeToolStripMenuItem,
            this.buscarActualizacionesToolStripMenuItem,
            this.adminToolStripMenuItem});
            this.ayudaToolStripMenuItem.Name = "ayudaToolStripMenuItem";
            this.ayudaToolStripMenuItem.Size = new System.Drawing.Size(53, 20);
            this.ayudaToolStripMenuItem.Text = "Ayuda";
            // 
            // acercaDeToolStripMenuItem
            // 
            this.acercaDeToolStripMenuItem.Name = "acercaDeToolStripMenuItem";
            this.acercaDeToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
            this.acercaDeToolStripMenuItem.Text = "Acerca de...";
            this.acercaDeToolStripMenuItem.Click += new System.EventHandler(this.acercaDeToolStripMenuItem_Click);
            // 
            // buscarActualizacionesToolStripMenuItem
            // 
            this.buscarActualizacionesToolStripMenuItem.Image = global::Ventas.Properties.Resources.arrow_circle_double;
            this.buscarActualizacionesToolStripMenuItem.Name = "buscarActualizacionesToolStripMenuItem";
            this.buscarActualizacionesToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
            this.buscarActualizacionesToolStripMenuItem.Text = "Buscar Actualizaciones...";
            this.buscarActualizacionesToolStripMenuItem.Click += new System.EventHandler(this.buscarActualizacionesToolStripMenuItem_Click);
            // 
            // adminToolStripMenuItem
            // 
            this.adminToolStripMenuItem.Name = "adminToolStripMenuItem";
            this.adminToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
            this.adminToolStripMenuItem.Text = "Admin";
            this.adminToolStripMenuItem.Click += new System.EventHandler(this.adminToolStripMenuItem_Click);
            // 
            // monthCalendar1
            // 
            this.monthCalendar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.monthCalendar1.FirstDayOfWeek = System.Windows.Forms.Day.Monday;
            this.monthCalendar1.Location = new System.Drawing.Point(532, 9);
            this.monthCalendar1.Margin = new System.Windows.Forms.Padding(0, 9, 0, 0);
            this.monthCalendar1.Name = "monthCalendar1";
            this.monthCalendar1.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32.05128F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35.89743F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32.05128F));
            this.tableLayoutPanel1.Controls.Add(this.monthCalendar1, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.pictureBox1, 1, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 24);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 32.05128F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 35.89743F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 32.05128F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(784, 538);
            this.tableLayoutPanel1.TabIndex = 12;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Image = global::Ventas.Properties.Resources.Logo_con_letras_ventas;
            this.pictureBox1.Location = new System.Drawing.Point(254, 175);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(275, 187);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 11;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // G_Principal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "G_Principal";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Sistema de Ventas";
            this.Load += new System.EventHandler(this.G_Principal_Load);
            this.Shown += new System.EventHandler(this.G_Principal_Shown);
            this.SizeChanged += new System.EventHandler(this.G_Principal_SizeChanged);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem archivoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem conectarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem desconectarToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem salirToolStripMenuItem;
        private System.Windows.Forms.MonthCalendar monthCalendar1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolStripMenuItem ventasToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem configuraciónToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ayudaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem acercaDeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem búsquedasEInformaciónToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clientesYSucursalesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem productosYFormatosToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nuevaVentaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem modificarVentaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem documentosToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem detalleGuíaDeDespachoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem detalleFacturaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem centroDeBúsquedasToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem modificarFacturaToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem imprimirDetallesAnularVentasToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem preciosToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nuevaFacturaToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem nuevaNotaDeCréditoODébitoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem imprimirDetalleAnularNotasDeCréditoODébitoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem registroDeActividadesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem facturarCierreDeMesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem estadísticasToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem administrarEmpresasToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem buscarActualizacionesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nuevaDevoluciónToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem cambiarEmisorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem desbloqueoDeGuíasDeDespachoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem modificarDevoluciónToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem imprimirGuíaDeDevoluciónToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem imprimirFacturaPendienteDeImpresiónToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem autorizacionesDeUsuarioToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem modificarNotaDeCréditoODébitoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem certificadosDigitalesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem autorizacionSIIToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem adminToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem enviosDTEToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem comprobarResultadosEnvioDTEToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem libroDeCompraVentasToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem registrarResumenDeBoletasToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem modificarResumenDeBoletasToolStripMenuItem;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ToolStripMenuItem libroDeGuíasToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cesionesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem detalleCesionesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loginEmailDTEToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contribuyentesElectrónicosToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem restablecerLoginsDeEmailsToolStripMenuItem;
    }
}
