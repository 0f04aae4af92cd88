/*
 * Main window of the sales application: it decides which menus the current user can reach, and
 * each menu item's Click handler opens another form or runs a database operation. The constructor
 * builds the designer layout, applies permissions through setAcceso2 and positions the logo.
 * setAcceso2 runs again after disconnecting and after the admin shortcut connects. It first hides
 * every module and then shows modules based on the rows of StaticHelper.permisosUsuario, so the
 * result depends only on the current permissions and not on earlier calls. Whenever a database
 * connection exists, applying permissions also starts a background check of DTE send results.
 */
using System;
using System.Data;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Util;
using System.Deployment.Application;

namespace Ventas
{
    public partial class G_Principal : Form
    {

        /// <summary>
        /// Runs once per window; permissions are applied here, before the form is shown, so the
        /// window never appears with the designer's all-visible menus.
        /// </summary>
        public G_Principal()
        {
            InitializeComponent();
            // At this point the user may not be connected yet; permisosUsuario is then null, so
            // every module stays hidden and the title is the plain one.
            setAcceso2();
            // Calls the resize handler directly so the logo is positioned from the initial size
            // before any real SizeChanged event fires; the sender and args are throwaway objects
            // because the handler ignores them.
            G_Principal_SizeChanged(new object(), new EventArgs());
        }

        /// <summary>
        /// Load fires just before the window first appears; the splash is closed here so it is not
        /// left on top of the main window.
        /// </summary>
        private void G_Principal_Load(object sender, EventArgs e)
        {
            Program.CloseSplash();
            // BringToFront and Activate put the window in front and give it focus once the splash
            // is gone.
            BringToFront();
            Activate();
        }

        /// <summary>
        /// Shown fires after the first paint, so the modal dialog opened by DisplayChangeLog
        /// appears over a visible main window rather than before it.
        /// </summary>
        private void G_Principal_Shown(object sender, EventArgs e)
        {
            DisplayChangeLog();
        }

        private void G_Principal_SizeChanged(object sender, EventArgs e)
        {
            // Centres the logo in the window and moves it up by the menu bar height. Integer
            // division applies: with an 800x600 window and a 275x187 picture, x = 400 - 137 = 263
            // and y = 300 - 93 - 24 = 183.
            pictureBox1.Location = new System.Drawing.Point(this.Width / 2 - pictureBox1.Width / 2, this.Height / 2 - pictureBox1.Height / 2 - menuStrip1.Height);
        }

        /// <summary>
        /// Clicking the logo opens the same search form as the menu item. The logo is enabled only
        /// when permission "1" is present, so this is a second entry point to that module.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            try
            {
                new G_CentroBusquedas().Show(this);
            }
            catch { }
        }

        /// <summary>
        /// Applies access from the permission table. It starts by hiding every module, then shows
        /// each one whose code appears in a row. Because it only ever switches modules on after the
        /// reset, a user with several rows gets the union of their permissions. Duplicate rows
        /// change nothing.
        /// </summary>
        internal void setAcceso2()
        {
            //Habilitar a usuario admin acceder al sistema
            adminToolStripMenuItem.Visible = false;
            // The Admin menu entry is shown only when the computer name matches this exact
            // literal. On any other machine it stays hidden regardless of permissions.
            if (System.Environment.MachineName == "DEV-WORKSTATION")
                adminToolStripMenuItem.Visible = true;

            //Todos los modulos deshabilitados por defecto
            pictureBox1.Enabled = false;
            búsquedasEInformaciónToolStripMenuItem.Visible = false;
            registroDeActividadesToolStripMenuItem.Visible = false;
            ventasToolStripMenuItem.Visible = false;
            documentosToolStripMenuItem.Visible = false;
            configuraciónToolStripMenuItem.Visible = false;
            cambiarEmisorToolStripMenuItem.Visible = false;
            autorizacionesDeUsuarioToolStripMenuItem.Visible = false;

            // A null table means no user is logged in; it is set to null on disconnect. In that
            // case every module stays hidden and the title drops the user and server part.
            if (StaticHelper.permisosUsuario != null)
            {
                foreach (DataRow d in StaticHelper.permisosUsuario.Rows)
                {
                    // Each row is compared as text, so the column must hold exactly "1", "2" and
                    // so on. Code "1" is the only one that does two things: it shows the search
                    // menu and enables the logo shortcut. Codes not listed here are ignored.
                    if (d["Código Permiso"].ToString() == "1")
                    {
                        búsquedasEInformaciónToolStripMenuItem.Visible = true;
                        pictureBox1.Enabled = true;
                    }
                    else if (d["Código Permiso"].ToString() == "5")
                        registroDeActividadesToolStripMenuItem.Visible = true;
                    else if (d["Código Permiso"].ToString() == "2")
                        ventasToolStripMenuItem.Visible = true;
                    else if (d["Código Permiso"].ToString() == "3")
                        documentosToolStripMenuItem.Visible = true;
                    else if (d["Código Permiso"].ToString() == "4")
                        configuraciónToolStripMenuItem.Visible = true;
                    else if (d["Código Permiso"].ToString() == "12")
                        cambiarEmisorToolStripMenuItem.Visible = true;
                    else if (d["Código Permiso"].ToString() == "13")
                        autorizacionesDeUsuarioToolStripMenuItem.Visible = true;
                }
                // The title shows user@server. The suffix ",1433\SQLEXPRESS" is removed, so a
                // server value of "host,1433\SQLEXPRESS" is shown as "host". A server string
                // without that suffix is shown unchanged.
                this.Text = "Sistema de Ventas - " + S_NivelAcceso.Nombre_Usuario + "@" + StaticHelper.DatosConexion.Servidor.Replace(",1433\\SQLEXPRESS", "");
            }
            else
                this.Text = "Sistema de Ventas";

            // The DTE result check runs only when getConexion returns a connection, so calling
            // this method while disconnected makes no database work.
            if (S_ConexionBD.getConexion() != null)
                ComprobarResultadosEnvioDTE();
        }

        /// <summary>
        /// Role-based variant of the access logic. It resets the same modules, then enables them
        /// from the S_NivelAcceso role checks instead of permission rows.
        /// </summary>
        internal void setAcceso()
        {
            //Habilitar a usuario admin acceder al sistema
            adminToolStripMenuItem.Visible = false;
            if (System.Environment.MachineName == "DEV-WORKSTATION")
                adminToolStripMenuItem.Visible = true;

            //Todos los modulos deshabilitados por defecto
            búsquedasEInformaciónToolStripMenuItem.Visible = false;
            registroDeActividadesToolStripMenuItem.Visible = false;
            ventasToolStripMenuItem.Visible = false;
            documentosToolStripMenuItem.Visible = false;
            configuraciónToolStripMenuItem.Visible = false;
            pictureBox1.Enabled = false;
            cambiarEmisorToolStripMenuItem.Visible = false;

            // Administrator and Jefe are mutually exclusive branches, but the Ventas and Facturas
            // checks below are separate ifs. A Jefe who also has Ventas therefore gets the sales
            // menu as well.
            if (S_NivelAcceso.Administrador())
            {
                //Habilita todos los modulos
                búsquedasEInformaciónToolStripMenuItem.Visible = true;
                registroDeActividadesToolStripMenuItem.Visible = true;
                ventasToolStripMenuItem.Visible = true;
                documentosToolStripMenuItem.Visible = true;
                configuraciónToolStripMenuItem.Visible = true;
                pictureBox1.Enabled = true;
                // Even among administrators, Cambiar Emisor is shown only for the user literally
                // named "admin". The comparison is case-sensitive.
                if (S_NivelAcceso.Nombre_Usuario.Equals("admin"))
                    cambiarEmisorToolStripMenuItem.Visible = true;
            }
            else if (S_NivelAcceso.Jefe())
            {
                //Habilitar a un jefe
                búsquedasEInformaciónToolStripMenuItem.Visible = true;
                registroDeActividadesToolStripMenuItem.Visible = true;
                configuraciónToolStripMenuItem.Visible = true;
                pictureBox1.Enabled = true;
            }
            if (S_NivelAcceso.Ventas())
            {
                ////Habilitar a un vendedor
                búsquedasEInformaciónToolStripMenuItem.Visible = true;
                ventasToolStripMenuItem.Visible = true;
                pictureBox1.Enabled = true;
            }
            if (S_NivelAcceso.Facturas())
            {
                //Habilitar a un facturador
                búsquedasEInformaciónToolStripMenuItem.Visible = true;
                documentosToolStripMenuItem.Visible = true;
                pictureBox1.Enabled = true;
            }

            // With no user name the plain title is used. Otherwise the title follows the same
            // user@server format, with the same suffix stripped, as setAcceso2.
            if (S_NivelAcceso.Nombre_Usuario == null)
                this.Text = "Sistema de Ventas";
            else
                this.Text = "Sistema de Ventas - " + S_NivelAcceso.Nombre_Usuario + "@" + StaticHelper.DatosConexion.Servidor.Replace(",1433\\SQLEXPRESS", "");

            if (S_ConexionBD.getConexion() != null)
                ComprobarResultadosEnvioDTE();
        }

        /// <summary>
        /// Most handlers below follow this pattern. They show a wait cursor and open the target
        /// form non-modally, owned by this window so it stays on top of it and is minimised with
        /// it. Any exception is swallowed, and the finally block restores the cursor. The cursor
        /// resets as soon as Show returns, not when the opened form closes.
        /// </summary>
        private void conectarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Conectar(this).Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        /// <summary>
        /// Order matters here: clearing permisosUsuario before calling setAcceso2 makes it hide
        /// every module and reset the title. If it were cleared afterwards, the menus of the
        /// previous user would stay visible.
        /// </summary>
        private void desconectarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                StaticHelper.permisosUsuario = null;
                new BD_Util().Desconectar();
                setAcceso2();
                this.Text = "Sistema de Ventas";
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        /// <summary>
        /// Asks for confirmation. On Yes it closes the database connection, ignoring any failure,
        /// then releases and closes the window.
        /// </summary>
        private void salirToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult salir = MessageBox.Show("¿Seguro que desea Salir?", "¿Salir?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (salir == DialogResult.Yes)
            {
                try { S_ConexionBD.Desconectar(); }
                catch { }
                Dispose();
                Close();
            }
            else if (salir == DialogResult.No)
            {
                try
                {
                    // When this handler receives FormClosingEventArgs, setting Cancel keeps the
                    // form open. For any other argument type the cast throws, and the empty catch
                    // absorbs it, so answering No simply leaves the window as it is.
                    FormClosingEventArgs cuadrodial = (FormClosingEventArgs)e;
                    cuadrodial.Cancel = true;
                }
                catch { }
            }
        }

        private void centroDeBúsquedasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_CentroBusquedas().Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        /// <summary>
        /// This handler has no catch, so an exception raised while creating the form leaves the
        /// handler after the finally restores the cursor. The designer creates this menu item
        /// disabled.
        /// </summary>
        private void estadísticasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Grafico3().Show(this);
            }
            finally { this.Cursor = Cursors.Default; }
        }

        private void registroDeActividadesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Registro().Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        /// <summary>
        /// Insert-mode forms receive this window as well as owning it. Search-and-update forms are
        /// built with G_Actualizar and a TipoBusqueda value that selects which kind of document to
        /// list.
        /// </summary>
        private void nuevaVentaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_GuiaDespacho(Listados.Opciones.Insertar, this).Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void modificarVentaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Actualizar(this, Listados.TipoBusqueda.GuiaDespacho).Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void imprimirDetallesAnularVentasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // DetalleGuia is also used by the Documentos menu handler further down, so both
                // menu items open the same search.
                new G_Actualizar(this, Listados.TipoBusqueda.DetalleGuia).Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void nuevaDevoluciónToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Unlike the sale and invoice insert forms, the return form is constructed without
                // a reference to this window.
                new G_GuiaDespachoDevolucion(Listados.Opciones.Insertar).Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void modificarDevoluciónToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Actualizar(this, Listados.TipoBusqueda.Devolucion).Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void imprimirGuíaDeDevoluciónToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_ImprimeDevolucion().Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        /// <summary>
        /// Opens the same insert form as nuevaNotaDeCréditoODébitoToolStripMenuItem_Click further
        /// down.
        /// </summary>
        private void nuevaNotaDeCréditoODébitoToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Nota(Listados.Opciones.Insertar, this).Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        /// <summary>
        /// Opens the same DetalleNota search as
        /// imprimirDetalleAnularNotasDeCréditoODébitoToolStripMenuItem_Click.
        /// </summary>
        private void imprimirDetallesAnularNotasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Actualizar(this, Listados.TipoBusqueda.DetalleNota).Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void nuevaFacturaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_FacturaManual(Listados.Opciones.Insertar, this).Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void modificarFacturaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Actualizar(this, Listados.TipoBusqueda.Factura).Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void facturarCierreDeMesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // The month-end invoicing form receives this window, in the same way as the other
                // forms built with this.
                new G_GenerarFactura(this).Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void detalleFacturaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Actualizar(this, Listados.TipoBusqueda.DetalleFactura).Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void imprimirFacturaPendienteDeImpresiónToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Actualizar(this, Listados.TipoBusqueda.FacturaPendienteImpresion).Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void detalleGuíaDeDespachoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Actualizar(this, Listados.TipoBusqueda.DetalleGuia).Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void nuevaNotaDeCréditoODébitoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Nota(Listados.Opciones.Insertar, this).Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void modificarNotaDeCréditoODébitoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Actualizar(this, Listados.TipoBusqueda.Nota).Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void imprimirDetalleAnularNotasDeCréditoODébitoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Actualizar(this, Listados.TipoBusqueda.DetalleNota).Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void registrarResumenDeBoletasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_BoletaResumen().Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void modificarResumenDeBoletasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Actualizar(this, Listados.TipoBusqueda.BoletaResumen).Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void enviosDTEToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_EnvioDTE(this).Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        /// <summary>
        /// Also reached from ComprobarResultadosEnvioDTE, which passes dummy sender and args, so
        /// the handler must not rely on them.
        /// </summary>
        private void comprobarResultadosEnvioDTEToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The check runs on a thread-pool task that is not awaited, so the handler returns
                // at once and the UI stays responsive. The catch below only sees errors raised
                // while starting the task, not errors inside the check itself. The cursor is never
                // changed here.
                Task.Run(async () =>
                {
                    await new BD_EnvioDTE().ComprobarResultadosEnvioDTE();
                });
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
            finally
            {
            }
        }

        private void loginEmailDTEToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The billing login runs first and must finish before the system login starts; a
                // message between the two tells the user which one comes next.
                Email emailFacturacion = StaticHelper.GetEmailConfigFacturacion();
                new Mensaje("Login facturacion terminado\nAhora comenzará el login de sistema.", this);
                Email emailSistema = StaticHelper.GetEmailConfigSistema();
                new Mensaje("Login sistema terminado", this);
            }
            catch (S_Excepcion) { }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
            finally { this.Cursor = Cursors.Default; }
        }

        private void libroDeCompraVentasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_LibroCompraVenta().Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void libroDeGuíasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_LibroGuias().Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void cesionesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Cesiones().Show(this);
            }
            catch (S_Excepcion) { }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
            finally { this.Cursor = Cursors.Default; }
        }

        private void detalleCesionesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Actualizar(this, Listados.TipoBusqueda.Cesiones).Show(this);
            }
            catch (S_Excepcion) { }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
            finally { this.Cursor = Cursors.Default; }
        }

        private void preciosToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Precio().Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void clientesYSucursalesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Cliente().Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void productosYFormatosToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Runs the product sync synchronously on the UI thread, so the window stays
                // unresponsive, with the wait cursor, until it finishes.
                new BD_Producto().sincronizarProductos();
                // The S_Excepcion is created but not thrown, so any visible effect comes from its
                // constructor. "I" is used for this success text, while "E" is used for the update
                // error below.
                new S_Excepcion("I", "Productos sincronizados con éxito.");
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
            finally { this.Cursor = Cursors.Default; }
        }

        private void administrarEmpresasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Empresa().Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void certificadosDigitalesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Certificado().Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void autorizacionSIIToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Autorizacion().Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void contribuyentesElectrónicosToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_ContribuyentesElectronicos().Show(this);
            }
            catch (S_Excepcion) { }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
            finally { this.Cursor = Cursors.Default; }
        }

        private void autorizacionesDeUsuarioToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_AutorizarUsuario().Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void cambiarEmisorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_CambiarEmisor().Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void desbloqueoDeGuíasDeDespachoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_DesbloqueoDocumentos().Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void restablecerLoginsDeEmailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Clears the stored tokens and tells the user a new sign-in will be requested. A
                // failure of the clearing call skips the confirmation message.
                StaticHelper.LimpiarTokens();
                new Mensaje("Tokens limpiados con éxito, se solicitará inicio de sesion nuevamente", this);
            }
            catch (S_Excepcion) { }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
            finally { this.Cursor = Cursors.Default; }
        }

        private void acercaDeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                new G_Acercade().Show(this);
            }
            catch { }
            finally { this.Cursor = Cursors.Default; }
        }

        private void buscarActualizacionesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // The update form is opened modally, unlike the other forms, so the cursor is
                // reset only after it closes. Any exception is reported with the "E" message
                // instead of being swallowed.
                new G_Actualizacion().ShowDialog(this);
            }
            catch
            {
                new S_Excepcion("E", "No se pueden buscar actualizaciones, asegúrese de que la instalación este correcta.");
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Shows the About dialog once after a new installation, as a change log. Only deployed
        /// copies qualify: run directly, IsNetworkDeployed is false and nothing is shown.
        /// </summary>
        void DisplayChangeLog()
        {
            // only display if new installation detected!
            if (!ApplicationDeployment.IsNetworkDeployed) return;
            ApplicationDeployment currentDeployment =
                ApplicationDeployment.CurrentDeployment;
            // IsFirstRun is true only on the first launch after the deployment was installed or
            // updated, so later launches skip the dialog.
            if (!currentDeployment.IsFirstRun) return;
            new G_Acercade().ShowDialog(this);
        }

        /// <summary>
        /// Gives setAcceso and setAcceso2 a named way to start the same background check as the
        /// menu item.
        /// </summary>
        internal void ComprobarResultadosEnvioDTE()
        {
            comprobarResultadosEnvioDTEToolStripMenuItem_Click(new object(), new EventArgs());
        }

        private void adminToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Connects only when there is no current connection, so clicking while already
                // connected does nothing.
                if (S_ConexionBD.getConexion() == null)
                {
                    // The connection data are fixed in code: user "admin", server "localhost" and
                    // database "Ventas".
                    Obj_Conectar c = new Obj_Conectar();
                    c.Contrasena = "<ADMIN_PASSWORD>";
                    c.Nombre_Usuario = "admin";
                    c.Servidor = "localhost";
                    c.Base_Datos = "Ventas";
                    new BD_Conectar().Conectar(c);
                    // Reapplies access after connecting so the menus and title reflect the new
                    // session.
                    setAcceso2();
                }
            }
            catch (Exception ex)
            {
                // Errors are written only to the console, so a failed connection gives no visible
                // message in the window.
                Console.WriteLine(ex.Message);
            }
        }
    }
}
