/*
 * Backs a Windows Forms window for creating or editing a dispatch guide (guía de despacho), in
 * paper or electronic form. The user picks the issuing company, which loads its addresses and
 * document types. They then pick a client and branch, a transport crew and product lines, and
 * totals are recomputed from the detail grid. Imprimir collects the client and guide objects,
 * builds and stores the electronic envelope when the type is electronic, saves the guide, then
 * prints it locally or hands it to GH_Guia to print and send. In update mode, `guia_update` must
 * be loaded by `cargarGuia` before saving, because both `Imprimir` and `guardarGuia` read its
 * first row.
 */
using dte;
using static Ventas.Listados;
using Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Ventas
{
    public partial class G_GuiaDespacho : Form
    {
        /// <summary>
        /// Saves the guide and then prints and/or sends it. `opcion` is one of the four menu
        /// strings; this method only checks it for the substring "NO Enviar", which skips storing
        /// the envelope, and passes the whole string on for electronic guides. Any exception stops
        /// the sequence and is shown to the user, except the consumption-point sentinel, whose
        /// alert `guardarCliente` has already shown.
        /// </summary>
        private void Imprimir(string opcion)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                Obj_Sucursal oBJSucursal = new Obj_Sucursal();
                Obj_Empresa oBJEmpresa = new Obj_Empresa();
                // When inserting, the company and branch come from the grids' current selection;
                // otherwise they come from the stored guide. The literal string "null" is what
                // goes to the data layer when there is no branch.
                if (this.contexto == Listados.Opciones.Insertar)
                {
                    oBJEmpresa.CodEmpresa = this.dataGridView_empresa.SelectedCells[0].OwningRow.Cells["Código Empresa"].Value.ToString();
                    oBJSucursal.CodSucursal = "null";
                    // A client row without a branch carries an empty branch code, so the branch
                    // stays "null" in that case.
                    if (this.dataGridView_cliente.DataSource != null && !this.dataGridView_cliente.SelectedCells[0].OwningRow.Cells["Código Sucursal"].Value.ToString().Equals(""))
                    {
                        oBJSucursal.CodSucursal = this.dataGridView_cliente.SelectedCells[0].OwningRow.Cells["Código Sucursal"].Value.ToString();
                    }
                }
                else
                {
                    oBJEmpresa.CodEmpresa = this.guia_update.Rows[0]["Código Empresa"].ToString();
                    if (this.guia_update.Rows[0]["Código Sucursal"].ToString().Equals(""))
                    {
                        oBJSucursal.CodSucursal = "null";
                    }
                    else
                    {
                        oBJSucursal.CodSucursal = this.guia_update.Rows[0]["Código Sucursal"].ToString();
                    }
                }
                // The client is built first so that a missing consumption point aborts before
                // `guardarGuia` takes an electronic folio. The `true` argument stamps the print
                // time on the guide.
                Obj_Cliente oBJCliente = this.guardarCliente();
                Obj_GuiaDespacho oBJGuiaDespacho = this.guardarGuia(true);
                EnvioDTE eDTE = new EnvioDTE();
                Obj_EnvioDTE oBJEDTE = new Obj_EnvioDTE();
                if (this.checkElectronica(this.comboBox_tipoDocumento.Text))
                {
                    if (!opcion.Contains("NO Enviar"))
                    {
                        // This saves an envelope row before the envelope exists, only to get a
                        // code for the guide. The second setEnvioDTE call below stores the full envelope.
                        oBJEDTE.CodEnvioDTE = new BD_EnvioDTE().setEnvioDTE(oBJEDTE, "Guardar");
                        oBJGuiaDespacho.CodEnvioDTE = oBJEDTE.CodEnvioDTE;
                    }
                    // References stay null when neither a purchase order nor an order note is
                    // typed. Line numbers are consecutive: OC alone gets 1, a note alone gets 1,
                    // and both get 1 for the OC and 2 for the note.
                    List<DTE_ReferenciaDocumento> listaReferencia = null;
                    if (this.textBox_ordenCompra.Text != string.Empty)
                    {
                        listaReferencia = new List<DTE_ReferenciaDocumento>();
                        listaReferencia.Add(new DTE_ReferenciaDocumento(false)
                        {
                            NumeroLineaReferencia = 1,
                            TipoDocumentoReferencia = 801,
                            FolioReferencia = this.textBox_ordenCompra.Text,
                            FechaReferencia = this.dateTimePicker_fechaOC.Value.ToShortDateString()
                        });
                    }
                    if (this.textBox_notaPedido.Text != string.Empty)
                    {
                        if (listaReferencia == null)
                        {
                            listaReferencia = new List<DTE_ReferenciaDocumento>();
                        }
                        int count = listaReferencia.Count;
                        listaReferencia.Add(new DTE_ReferenciaDocumento(false)
                        {
                            NumeroLineaReferencia = count + 1,
                            TipoDocumentoReferencia = 802,
                            FolioReferencia = this.textBox_notaPedido.Text,
                            FechaReferencia = this.dateTimePicker_fechaNP.Value.ToShortDateString()
                        });
                    }
                    // Only the first DTE in the envelope is used; its signed XML and stamp (TED)
                    // are stored on the guide itself, while the envelope XML and the sender,
                    // receiver and client data go to the envelope record.
                    eDTE = this.ghg.getEnvioDTE(oBJGuiaDespacho, oBJCliente, this.empresaDireccion, listaReferencia);
                    oBJGuiaDespacho.DTE = eDTE.DTEincluidos.ElementAt(0).DTETimbradoFirmado;
                    oBJGuiaDespacho.TED = eDTE.DTEincluidos.ElementAt(0).TimbreTED;
                    oBJEDTE.EnvioDTEXML = eDTE.EnvioDTEFirmado.OuterXml;
                    oBJEDTE.RutEmisor = eDTE.Caratula.RutEmisor;
                    oBJEDTE.RazonSocialEmisor = this.empresaDireccion.Rows[0]["Razón Social"].ToString();
                    oBJEDTE.RutEnvia = eDTE.Caratula.RutEnvia;
                    oBJEDTE.RutReceptor = eDTE.Caratula.RutReceptor;
                    oBJEDTE.RutCliente = oBJCliente.RutCompleto;
                    oBJEDTE.RazonSocialCliente = oBJCliente.RazonSocial;
                    // A client without an exchange email only produces an alert. The envelope is
                    // still saved without the email, and the flow continues.
                    try
                    {
                        DataTable emailFacturacionDTE = new BD_Cliente().getEmailFacturacionDTE(oBJEDTE.RutCliente.ToString());
                        if (emailFacturacionDTE.Rows.Count > 0)
                        {
                            oBJEDTE.EmailCliente = emailFacturacionDTE.Rows[0]["Email Intercambio"].ToString();
                        }
                        else
                        {
                            throw new Exception();
                        }
                    }
                    catch
                    {
                        new Mensaje(TipoMensaje.Alerta, "No se encuentra el email de intercambio del cliente.", null, this);
                    }
                    // The envelope is marked current before it is stored. With "NO Enviar" it is
                    // never stored, and the guide keeps whatever envelope code it already had.
                    oBJEDTE.Vigente = true;
                    if (!opcion.Contains("NO Enviar"))
                    {
                        oBJEDTE.CodEnvioDTE = new BD_EnvioDTE().setEnvioDTE(oBJEDTE, "Guardar");
                        oBJGuiaDespacho.CodEnvioDTE = oBJEDTE.CodEnvioDTE;
                    }
                }
                // The context tells the data layer whether to insert or update. The returned code
                // is shown to the user and, for new paper guides, is used to read the guide back
                // for printing.
                string codGuia = new BD_GuiaDespacho().setGuiaDespacho(oBJGuiaDespacho, oBJEmpresa, oBJCliente, oBJSucursal, this.contexto);
                new S_Excepcion("I", "Guía de despacho código " + codGuia + " guardada con éxito.\nHaga click en aceptar para comenzar la impresión.");
                // Paper guides are printed here from the rows read back from the database rather
                // than from the form objects. In update mode, CodGuia was already set by
                // `guardarGuia`.
                if (!this.checkElectronica(this.comboBox_tipoDocumento.Text))
                {
                    if (this.contexto == Listados.Opciones.Insertar)
                    {
                        oBJGuiaDespacho.CodGuia = codGuia;
                    }
                    DataTable guiaDespacho = new BD_GuiaDespacho().getGuiaDespacho(oBJGuiaDespacho.CodGuia.ToString(), "Código Guía", false, null, false);
                    DataTable detalleGuia = new BD_GuiaDespacho().getDetalleGuia(oBJGuiaDespacho);
                    // Transport and type values are passed by position, in this order: driver,
                    // driver RUT, vehicle plate, trailer plate, guide type, dispatch type.
                    List<string> datosImpresion = new List<string>();
                    datosImpresion.Add(this.comboBox_chofer.Text);
                    datosImpresion.Add(this.textBox_rutChofer.Text);
                    datosImpresion.Add(this.comboBox_patenteVehiculo.Text);
                    datosImpresion.Add(this.textBox_patenteAcoplado.Text);
                    datosImpresion.Add(this.comboBox_tipoGuia.Text);
                    datosImpresion.Add(this.comboBox_tipoDespacho.Text);
                    new P_PrintHelper(new P_GuiaDespacho(), guiaDespacho, detalleGuia, null, datosImpresion).ShowDialog(this);
                    // The FIFO sheet is optional and uses the same detail rows and the guide
                    // number.
                    if (DialogResult.Yes == new S_Excepcion().Pregunta("¿Desea imprimir la planilla FIFO para estos productos?\nOjo: NO use papel timbrado SII", "¿Imprimir FIFO?"))
                    {
                        new P_Fifo().Imprimir(detalleGuia, oBJGuiaDespacho.NumeroGuia.ToString());
                    }
                }
                else
                {
                    // Electronic guides are printed and/or sent by GH_Guia, which receives the
                    // stored envelope, the built envelope and the chosen option string.
                    this.ghg.ImprimiryEnviarGuiaElectronica(oBJGuiaDespacho, this.empresaDireccion, oBJEDTE, eDTE, this.principal, opcion);
                }
                // Closes this window once saving succeeds. In insert mode a blank form opens in
                // its place, owned by the main window, ready for the next guide; on failure the
                // window stays open with its data.
                base.Dispose();
                if (this.contexto == Listados.Opciones.Insertar)
                {
                    new G_GuiaDespacho(this.contexto, this.principal).Show(this.principal);
                }
            }
            catch (Exception ex)
            {
                // "selecciona punto" is the sentinel thrown by `guardarCliente` after its own
                // alert, so it is not reported twice.
                if (ex.Message != "selecciona punto")
                {
                    new Mensaje(TipoMensaje.Peligro, ex.Message, ex, this);
                }
            }
            finally
            {
                // The wait cursor is reset on every path, including errors.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns whether the chosen document type is electronic, and adjusts the form to match.
        /// Electronic types lock and clear the guide number, since the folio is assigned on saving,
        /// and cap the detail at 35 lines; paper types unlock the number field and allow 40. Any
        /// failure, such as no authorized-documents table yet, leaves the result false.
        /// </summary>
        private bool checkElectronica(string tipo)
        {
            bool result = false;
            try
            {
                // Turns the long description shown in the combo into its type code. If no row
                // matches, the description text itself is compared against the codes.
                foreach (DataRow row in this.documentosAutorizados.Rows)
                {
                    if (row["Descripcion Larga"].ToString() == tipo)
                    {
                        tipo = row["Tipo Documento"].ToString();
                        break;
                    }
                }
                string[] codigosTipoDTElectronicos = new BD_Util()
                    .getCodigosTipoDTElectronicos();
                if (codigosTipoDTElectronicos.Contains(tipo))
                {
                    result = true;
                }
                // These side effects repeat on every call. `maxItemsDetalle` therefore reflects
                // the most recent call, which the type combo triggers whenever its selection
                // changes.
                this.textBox_numeroGuia.Enabled = !result;
                if (result)
                {
                    this.maxItemsDetalle = 35;
                    this.textBox_numeroGuia.Clear();
                }
                else
                {
                    this.maxItemsDetalle = 40;
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Insert or update mode. It decides where the company and branch come from and whether a
        /// new blank form follows a save.
        /// </summary>
        private Listados.Opciones contexto;
        private G_Principal principal;
        private GH_Guia ghg = new GH_Guia();
        /// <summary>
        /// Holds the stored guide; it is set only by `cargarGuia`, so update mode depends on the
        /// three-argument constructor.
        /// </summary>
        private DataTable guia_update;
        private DataTable empresaDireccion;
        /// <summary>
        /// Rows are in the same order as the items of `comboBox_tipoDocumento`, so a combo index
        /// addresses a row directly.
        /// </summary>
        private DataTable documentosAutorizados;
        /// <summary>
        /// Stays null until a client row is selected; its row order matches
        /// `comboBox_puntoConsumo`.
        /// </summary>
        private DataTable puntosConsumo;
        /// <summary>
        /// Driver, plate and transporter rows used both to fill the combos and to autofill the crew
        /// when a driver is picked.
        /// </summary>
        private DataTable transporte;
        private int maxItemsDetalle = 40;

        /// <summary>
        /// Fills the combos and grids that do not depend on a selection. Errors are shown, and the
        /// form still opens.
        /// </summary>
        public G_GuiaDespacho(Listados.Opciones contexto, G_Principal principal)
        {
            InitializeComponent();
            this.contexto = contexto;
            this.principal = principal;
            try
            {
                // The empty first entry lets a detail line have no reference unit.
                this.DGVUnidadReferencia.Items.Add(string.Empty);
                this.DGVUnidadReferencia.Items.AddRange(new BD_UnidadMedida().getListaUnidadesMedida().ToArray());
                // Enum descriptions are added in declaration order. Saving stores index + 1 and
                // loading uses the stored value − 1, so that order must match the stored codes: a
                // stored 2 selects index 1 and is saved back as 2.
                foreach (Tipos.TipoGuia t in Enum.GetValues(typeof(Tipos.TipoGuia)))
                    this.comboBox_tipoGuia.Items.Add(t.GetDescription());
                foreach (Tipos.TipoDespacho t in Enum.GetValues(typeof(Tipos.TipoDespacho)))
                    this.comboBox_tipoDespacho.Items.Add(t.GetDescription());
                this.comboBox_tipoGuia.SelectedIndex = 0;
                this.comboBox_tipoDespacho.SelectedIndex = 0;
                this.transporte = new BD_GuiaDespacho().GetDatosTransporte();
                // Empty and repeated drivers and plates are skipped, so each appears once.
                foreach (DataRow r in this.transporte.Rows)
                {
                    if (r["Chofer"].ToString() != "" && !this.comboBox_chofer.Items.Contains(r["Chofer"].ToString()))
                        this.comboBox_chofer.Items.Add(r["Chofer"].ToString());
                    if (r["Patente"].ToString() != "" && !this.comboBox_patenteVehiculo.Items.Contains(r["Patente"].ToString()))
                        this.comboBox_patenteVehiculo.Items.Add(r["Patente"].ToString());
                }
                this.dataGridView_empresa.DataSource = new BD_Empresa().getEmpresas("", "Cualquiera", true, "");
                // An empty search text lists products from the start.
                this.buscarProductos();
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
        }

        /// <summary>
        /// Abre una guía guardada para modificarla (desde G_Actualizar).
        /// </summary>
        public G_GuiaDespacho(Listados.Opciones contexto, G_Principal principal, string codGuia)
            : this(contexto, principal)
        {
            // Las grillas enlazadas eligen su primera fila al mostrarse: la guía se carga después.
            this.Load += (s, e) => this.cargarGuia(codGuia);
        }

        /// <summary>
        /// Fills the form from a stored guide. Selecting the company row raises
        /// `dataGridView_empresa_SelectionChanged`, which loads `documentosAutorizados` before it
        /// is used two lines later.
        /// </summary>
        private void cargarGuia(string codGuia)
        {
            try
            {
                this.guia_update = new BD_GuiaDespacho().getGuiaDespacho(codGuia, "Código Guía", false, null, false);
                DataRow g = this.guia_update.Rows[0];
                this.Text = "Guía de Despacho código " + codGuia;
                this.dataGridView_empresa.Enabled = false;
                foreach (DataGridViewRow r in this.dataGridView_empresa.Rows)
                    if (r.Cells["Código Empresa"].Value.ToString() == g["Código Empresa"].ToString())
                        r.Selected = true;
                // The combo index equals the row index of the stored type in
                // `documentosAutorizados`; if the company no longer authorizes that type, `Select`
                // returns nothing and loading stops with an error.
                this.comboBox_tipoDocumento.SelectedIndex = this.documentosAutorizados.Rows.IndexOf(
                    this.documentosAutorizados.Select("[Tipo Documento]=" + g["Tipo Documento"])[0]);
                // The client grid is rebound to this client alone. Selecting the stored branch
                // (empty when there is none) raises the client handler, which loads the
                // consumption points and overwrites the dispatch address.
                this.dataGridView_cliente.DataSource = new BD_Cliente().getClienteSucursal(g["Código Cliente"].ToString(), "Código Cliente", true, "");
                foreach (DataGridViewRow r in this.dataGridView_cliente.Rows)
                    if (r.Cells["Código Sucursal"].Value.ToString() == g["Código Sucursal"].ToString())
                        r.Selected = true;
                this.textBox_numeroGuia.Text = g["Número Guía"].ToString();
                this.dateTimePicker_fecha.Value = (DateTime)g["Fecha Guía"];
                this.comboBox_tipoGuia.SelectedIndex = int.Parse(g["Tipo Guía"].ToString()) - 1;
                this.comboBox_tipoDespacho.SelectedIndex = int.Parse(g["Tipo Despacho"].ToString()) - 1;
                // The stored address is set after the branch selection, so it wins over the
                // address the client handler filled in.
                this.textBox_direccionDespacho.Text = g["Dirección Despacho"].ToString();
                this.textBox_comunaDespacho.Text = g["Comuna Despacho"].ToString();
                // The consumption point is matched by code after the client handler has reloaded
                // `puntosConsumo`; if there is no match, nothing is selected.
                for (int i = 0; i < this.puntosConsumo.Rows.Count; i++)
                    if (this.puntosConsumo.Rows[i]["Código Punto"].ToString() == g["Código Punto Consumo"].ToString())
                        this.comboBox_puntoConsumo.SelectedIndex = i;
                this.comboBox_chofer.Text = g["Chofer"].ToString();
                // Set after the driver, so stored values win over anything the driver handler
                // fills in.
                this.textBox_rutChofer.Text = g["Rut Chofer"].ToString();
                this.comboBox_patenteVehiculo.Text = g["Patente"].ToString();
                this.textBox_patenteAcoplado.Text = g["Patente Acoplado"].ToString();
                this.textBox_rutTransportista.Text = g["Rut Transportista"].ToString();
                this.textBox_ordenCompra.Text = g["Orden Compra"].ToString();
                // Stored nulls leave the date pickers at their current value.
                if (g["Fecha OC"] != DBNull.Value) this.dateTimePicker_fechaOC.Value = (DateTime)g["Fecha OC"];
                this.textBox_notaPedido.Text = g["Nota Pedido"].ToString();
                if (g["Fecha Nota Pedido"] != DBNull.Value) this.dateTimePicker_fechaNP.Value = (DateTime)g["Fecha Nota Pedido"];
                this.textBox_observacion.Text = g["Observación"].ToString();
                // After the detail is loaded, totals are recomputed from the grid, not read from
                // the stored guide.
                this.ghg.setDetalleGuia(new BD_GuiaDespacho().getDetalleGuia(new Obj_GuiaDespacho() { CodGuia = codGuia }), this.dataGridView_detalleGuia);
                this.calcularTotales();
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
        }

        /// <summary>
        /// A company change reloads its addresses and, restricted by the filter to types 50 and 52,
        /// its authorized documents. Selecting the first type then runs `checkElectronica` through
        /// the combo handler.
        /// </summary>
        private void dataGridView_empresa_SelectionChanged(object sender, EventArgs e)
        {
            if (this.dataGridView_empresa.SelectedRows.Count == 0) return;
            try
            {
                string codEmpresa = this.dataGridView_empresa.SelectedRows[0].Cells["Código Empresa"].Value.ToString();
                this.empresaDireccion = new BD_Empresa().getDirecciones(codEmpresa, "Código Empresa", true, "");
                this.documentosAutorizados = new BD_Empresa().getDocumentosAutorizados(codEmpresa, "Código Empresa", " and [Tipo Documento] in (50,52)");
                this.comboBox_tipoDocumento.Items.Clear();
                foreach (DataRow r in this.documentosAutorizados.Rows)
                    this.comboBox_tipoDocumento.Items.Add(r["Descripcion Larga"].ToString());
                if (this.comboBox_tipoDocumento.Items.Count > 0)
                    this.comboBox_tipoDocumento.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
        }

        /// <summary>
        /// Las grillas se enlazan al mostrarse la ventana: las columnas visibles se eligen entonces.
        /// </summary>
        private void dataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Shared by both grids: any grid other than the company grid gets the client column
            // list.
            string[] visibles = sender == this.dataGridView_empresa ? new[] { "Nombre Fantasía", "Rut Empresa" }
                : new[] { "Razón Social", "Rut", "Dv", "Nombre Sucursal", "Dirección Sucursal", "Comuna Sucursal" };
            foreach (DataGridViewColumn c in ((DataGridView)sender).Columns)
                c.Visible = visibles.Contains(c.Name);
        }

        private void comboBox_tipoDocumento_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.checkElectronica(this.comboBox_tipoDocumento.Text);
        }

        private void textBox_buscarCliente_KeyDown(object sender, KeyEventArgs e)
        {
            // The search runs only on Enter, matching the text in any field.
            if (e.KeyCode != Keys.Enter) return;
            try
            {
                this.dataGridView_cliente.DataSource = new BD_Cliente().getClienteSucursal(this.textBox_buscarCliente.Text, "Cualquiera", true, "");
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
        }

        /// <summary>
        /// La dirección de despacho es la de la sucursal elegida o, sin sucursal, la de facturación.
        /// </summary>
        private void dataGridView_cliente_SelectionChanged(object sender, EventArgs e)
        {
            // The dispatch address defaults from the selected row. Consumption points are reloaded
            // and the combo is cleared, so a point must be chosen again for each client.
            if (this.dataGridView_cliente.SelectedRows.Count == 0) return;
            try
            {
                DataGridViewRow r = this.dataGridView_cliente.SelectedRows[0];
                bool sucursal = r.Cells["Código Sucursal"].Value.ToString() != "";
                this.textBox_direccionDespacho.Text = r.Cells[sucursal ? "Dirección Sucursal" : "Dirección Facturación"].Value.ToString();
                this.textBox_comunaDespacho.Text = r.Cells[sucursal ? "Comuna Sucursal" : "Comuna Facturación"].Value.ToString();
                this.puntosConsumo = new BD_Cliente().getPuntosConsumo(r.Cells["Código Cliente"].Value.ToString(), "Código Cliente", true, "", "");
                this.comboBox_puntoConsumo.Items.Clear();
                foreach (DataRow pc in this.puntosConsumo.Rows)
                    this.comboBox_puntoConsumo.Items.Add(pc["Nombre Punto"].ToString());
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
        }

        /// <summary>
        /// The first transport row with this driver fills the rest of the crew; a driver typed by
        /// hand that is not in the list changes nothing.
        /// </summary>
        private void comboBox_chofer_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (DataRow r in this.transporte.Rows)
                if (r["Chofer"].ToString() == this.comboBox_chofer.Text)
                {
                    this.textBox_rutChofer.Text = r["Rut Chofer"].ToString();
                    this.comboBox_patenteVehiculo.Text = r["Patente"].ToString();
                    this.textBox_patenteAcoplado.Text = r["Patente Acoplado"].ToString();
                    this.textBox_rutTransportista.Text = r["Rut Transportista"].ToString();
                    break;
                }
        }

        private void textBox_buscarProducto_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter) this.buscarProductos();
        }

        private void buscarProductos()
        {
            try
            {
                this.dataGridView_productos.DataSource = new BD_Producto().getProductos(this.textBox_buscarProducto.Text, "Cualquiera", true, "", true);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
        }

        /// <summary>
        /// Agrega el producto elegido al detalle; la cantidad y el precio se escriben en la grilla.
        /// </summary>
        private void dataGridView_productos_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A negative row index means a header click, which is ignored.
            if (e.RowIndex < 0) return;
            DataRow pr = ((DataRowView)this.dataGridView_productos.Rows[e.RowIndex].DataBoundItem).Row;
            DataTable dt = this.ghg.getDTDetalleGuia();
            DataRow d = dt.NewRow();
            // Only columns that share a name with the product row are copied, as text; detail
            // columns with no matching product column stay empty.
            foreach (DataColumn c in dt.Columns)
                if (pr.Table.Columns.Contains(c.ColumnName))
                    d[c.ColumnName] = pr[c.ColumnName].ToString();
            dt.Rows.Add(d);
            this.ghg.setDetalleGuia(dt, this.dataGridView_detalleGuia);
        }

        private void dataGridView_detalleGuia_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            this.calcularTotales();
        }

        private void button_quitar_Click(object sender, EventArgs e)
        {
            if (this.dataGridView_detalleGuia.CurrentRow != null)
                this.dataGridView_detalleGuia.Rows.Remove(this.dataGridView_detalleGuia.CurrentRow);
            this.calcularTotales();
        }

        /// <summary>
        /// Reads a cell as decimal using the current culture. Empty or non-numeric cells count as
        /// 0, because a failed TryParse leaves `v` at zero.
        /// </summary>
        private static decimal valor(DataGridViewRow r, string columna)
        {
            decimal v;
            decimal.TryParse(Convert.ToString(r.Cells[columna].Value), out v);
            return v;
        }

        /// <summary>
        /// Precio total e impuesto de cada línea (redondeados a pesos) y los totales de la guía.
        /// </summary>
        private long[] calcularTotales()
        {
            // Each line is rounded to whole pesos before summing, away from zero. For example,
            // quantity 3 × price 1250.5 = 3751.5, which rounds to 3752, and a tax of 10 % gives
            // 375.2, which rounds to 375. IVA is then one rounded product of the whole net and the
            // Iva parameter.
            decimal neto = 0, otros = 0;
            foreach (DataGridViewRow r in this.dataGridView_detalleGuia.Rows)
            {
                decimal total = decimal.Round(valor(r, "DGVCantidad") * valor(r, "DGVPrecioUnitario"), 0, MidpointRounding.AwayFromZero);
                decimal impuesto = decimal.Round(total * valor(r, "DGVImpuesto") / 100, 0, MidpointRounding.AwayFromZero);
                r.Cells["DGVPrecioTotal"].Value = total;
                r.Cells["DGVValorImpuesto"].Value = impuesto;
                neto += total;
                otros += impuesto;
            }
            decimal iva = decimal.Round(neto * Obj_Parametros.Iva, 0, MidpointRounding.AwayFromZero);
            // Order of the returned totals: net, IVA, other taxes, total. `guardarGuia` reads them
            // by these indexes.
            long[] totales = { (long)neto, (long)iva, (long)otros, (long)(neto + iva + otros) };
            this.textBox_neto.Text = totales[0].ToString("N0");
            this.textBox_iva.Text = totales[1].ToString("N0");
            this.textBox_otrosImpuestos.Text = totales[2].ToString("N0");
            this.textBox_total.Text = totales[3].ToString("N0");
            return totales;
        }

        /// <summary>
        /// El cliente elegido (con su sucursal y punto de consumo) tal como va en la guía. Un cliente con puntos
        /// de consumo debe elegir uno.
        /// </summary>
        private Obj_Cliente guardarCliente()
        {
            // Throws a plain message when no client is selected. When the client has consumption
            // points, a missing choice shows an alert and then throws the sentinel that `Imprimir`
            // stays silent about.
            if (this.dataGridView_cliente.SelectedRows.Count == 0)
                throw new Exception("Seleccione el cliente de la guía de despacho.");
            DataGridViewRow r = this.dataGridView_cliente.SelectedRows[0];
            if (this.puntosConsumo.Rows.Count > 0 && this.comboBox_puntoConsumo.SelectedIndex < 0)
            {
                new Mensaje(TipoMensaje.Alerta, "Seleccione el punto de consumo del cliente.", null, this);
                throw new Exception("selecciona punto");
            }
            Obj_Cliente c = new Obj_Cliente();
            c.CodCliente = r.Cells["Código Cliente"].Value;
            c.Rut = r.Cells["Rut"].Value;
            c.Dv = r.Cells["Dv"].Value;
            // Joins RUT and check digit with a hyphen; for example, 12345678 and 9 give
            // "12345678-9".
            c.RutCompleto = c.Rut + "-" + c.Dv;
            c.RazonSocial = r.Cells["Razón Social"].Value;
            c.Giro = r.Cells["Giro"].Value;
            c.Telefono = r.Cells["Teléfono"].Value;
            c.DireccionFacturacion = r.Cells["Dirección Facturación"].Value;
            c.ComunaFacturacion = r.Cells["Comuna Facturación"].Value;
            c.CiudadFacturacion = r.Cells["Ciudad Facturación"].Value;
            if (this.comboBox_puntoConsumo.SelectedIndex >= 0)
                c.CodPunto = this.puntosConsumo.Rows[this.comboBox_puntoConsumo.SelectedIndex]["Código Punto"];
            return c;
        }

        /// <summary>
        /// La guía con sus líneas y totales. Una guía electrónica recibe aquí su folio del CAF (al final, para no
        /// gastar folios en guías con errores); una en papel lleva el número escrito.
        /// </summary>
        private Obj_GuiaDespacho guardarGuia(bool imprimir)
        {
            Obj_GuiaDespacho g = new Obj_GuiaDespacho();
            // In update mode the guide keeps its code and its current envelope code, so saving
            // overwrites the same record.
            if (this.contexto == Listados.Opciones.Actualizar)
            {
                g.CodGuia = this.guia_update.Rows[0]["Código Guía"].ToString();
                g.CodEnvioDTE = this.guia_update.Rows[0]["Código EnvioDTE"];
            }
            if (this.comboBox_tipoDocumento.SelectedIndex < 0)
                throw new Exception("Seleccione la empresa emisora y el tipo de documento.");
            // Type, dispatch type and guide type come from combo positions: the document type
            // through `documentosAutorizados`, the other two as index + 1.
            g.TipoDT = this.documentosAutorizados.Rows[this.comboBox_tipoDocumento.SelectedIndex]["Tipo Documento"].ToString();
            g.TipoDespacho = this.comboBox_tipoDespacho.SelectedIndex + 1;
            g.TipoGuia = this.comboBox_tipoGuia.SelectedIndex + 1;
            g.Fecha = this.dateTimePicker_fecha.Value.Date;
            g.DireccionDespacho = this.textBox_direccionDespacho.Text;
            g.ComunaDespacho = this.textBox_comunaDespacho.Text;
            g.Chofer = this.comboBox_chofer.Text;
            g.RutChofer = this.textBox_rutChofer.Text;
            g.Patente = this.comboBox_patenteVehiculo.Text;
            g.PatenteCarro = this.textBox_patenteAcoplado.Text;
            g.RutTransportista = this.textBox_rutTransportista.Text;
            g.Observacion = this.textBox_observacion.Text;
            g.OrdenCompra = this.textBox_ordenCompra.Text;
            // Reference dates are stored only when their number is filled in.
            if (this.textBox_ordenCompra.Text != "") g.FechaOC = this.dateTimePicker_fechaOC.Value.Date;
            g.NotaPedido = this.textBox_notaPedido.Text;
            if (this.textBox_notaPedido.Text != "") g.FechaNotaPedido = this.dateTimePicker_fechaNP.Value.Date;
            g.Traspaso = false;
            g.Vigente = true;
            g.FechaImpresion = imprimir ? (object)DateTime.Now : null;

            // Totals are recomputed from the grid at save time, so edits not yet committed by
            // CellEndEdit are still picked up when the cell values have been set.
            long[] totales = this.calcularTotales();
            g.Neto = totales[0];
            g.Iva = totales[1];
            g.OtrosImpuestos = totales[2];
            g.Total = totales[3];
            g.Detalle = new List<Obj_GuiaDespacho>();
            foreach (DataGridViewRow r in this.dataGridView_detalleGuia.Rows)
            {
                Obj_GuiaDespacho d = new Obj_GuiaDespacho();
                d.CodProducto = r.Cells["DGVCodProducto"].Value;
                d.Producto = r.Cells["DGVProducto"].Value;
                d.Descripcion = Convert.ToString(r.Cells["DGVDescripcion"].Value);
                d.Tamano = r.Cells["DGVTamano"].Value;
                d.UnidadMedida = r.Cells["DGVUnidadMedida"].Value;
                d.Cantidad = Convert.ToString(r.Cells["DGVCantidad"].Value);
                d.PrecioUnitarioNeto = Convert.ToString(r.Cells["DGVPrecioUnitario"].Value);
                d.PrecioLista = Convert.ToString(r.Cells["DGVPrecioLista"].Value);
                d.PesoBruto = r.Cells["DGVPesoBruto"].Value;
                d.Impuesto = r.Cells["DGVImpuesto"].Value;
                d.UnidadMedidaReferencia = Convert.ToString(r.Cells["DGVUnidadReferencia"].Value);
                d.CantidadReferencia = Convert.ToString(r.Cells["DGVCantidadReferencia"].Value);
                d.PrecioReferencia = Convert.ToString(r.Cells["DGVPrecioReferencia"].Value);
                g.Detalle.Add(d);
            }
            // The line count is checked against the limit set by the last `checkElectronica` call.
            if (g.Detalle.Count == 0)
                throw new Exception("La guía de despacho debe tener al menos un producto.");
            if (g.Detalle.Count > this.maxItemsDetalle)
                throw new Exception("La guía de despacho no puede tener más de " + this.maxItemsDetalle + " productos.");

            // The folio is requested only after every other check has passed. The company is
            // identified to the data layer by the trade name in its first address row, and the
            // first returned value is used.
            if (this.checkElectronica(this.comboBox_tipoDocumento.Text))
            {
                Obj_Empresa em = new Obj_Empresa();
                em.NombreFantasia = this.empresaDireccion.Rows[0]["Nombre Fantasía"].ToString();
                g.NumeroGuia = new BD_GuiaDespacho().getNumeroGuiaElectronica(g, em)[0];
            }
            else
                g.NumeroGuia = this.textBox_numeroGuia.Text;
            return g;
        }

        private void button_imprimir_Click(object sender, EventArgs e)
        {
            Imprimir("Guardar, Enviar e Imprimir");
        }

        /// <summary>
        /// Clic derecho: las opciones de envío e impresión, sólo para documentos electrónicos.
        /// </summary>
        private void button_imprimir_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click opens the send/print menu, but only for electronic types; paper types
            // ignore it. The menu's y offset puts it above the button, overlapping its top edge by
            // 10 pixels. Any other button behaves like a normal click.
            if (e.Button == MouseButtons.Right)
            {
                if (checkElectronica(this.comboBox_tipoDocumento.Text))
                    this.contextMenuStrip1.Show(this.button_imprimir, e.Location.X, -this.contextMenuStrip1.Height + 10);
            }
            else
                this.button_imprimir_Click(sender, new EventArgs());
        }

        /// <summary>
        /// Same option as the plain button click.
        /// </summary>
        private void toolStripMenuItem_guardaEnviaImprime_Click(object sender, EventArgs e)
        {
            Imprimir("Guardar, Enviar e Imprimir");
        }

        /// <summary>
        /// Saves and sends without printing.
        /// </summary>
        private void toolStripMenuItem_guardaEnvia_Click(object sender, EventArgs e)
        {
            Imprimir("Guardar, Enviar y NO Imprimir");
        }

        /// <summary>
        /// "NO Enviar" skips storing the envelope, but the guide is still saved and printed.
        /// </summary>
        private void toolStripMenuItem_guardaImprime_Click(object sender, EventArgs e)
        {
            Imprimir("Guardar, NO Enviar e Imprimir");
        }

        /// <summary>
        /// Saves only; electronic guides are still stamped but not stored as an envelope or sent.
        /// </summary>
        private void toolStripMenuItem_guarda_Click(object sender, EventArgs e)
        {
            Imprimir("Guardar, NO Enviar y NO Imprimir");
        }

        private void button_cerrar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Disposes the designer components before releasing the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
