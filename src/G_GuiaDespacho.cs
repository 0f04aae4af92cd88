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
        /// Saves the customer and the guide, then prints. Electronic guides also get their tax
        /// envelope built, stored and sent. Afterwards the form is disposed and, when inserting,
        /// reopened empty for the next guide.
        /// </summary>
        private void Imprimir(string opcion)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                Obj_Sucursal oBJSucursal = new Obj_Sucursal();
                Obj_Empresa oBJEmpresa = new Obj_Empresa();
                if (this.contexto == Listados.Opciones.Insertar)
                {
                    oBJEmpresa.CodEmpresa = this.dataGridView_empresa.SelectedCells[0].OwningRow.Cells["Código Empresa"].Value.ToString();
                    // The literal text "null" stands for "no branch" and is passed as is to the
                    // guide save below.
                    oBJSucursal.CodSucursal = "null";
                    // The branch code is taken only when the customer grid has a data source and
                    // the selected row's branch cell is not empty.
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
                // The customer is saved before the guide, so the guide save can refer to it.
                Obj_Cliente oBJDespacho = this.guardarCliente();
                Obj_GuiaDespacho oBJGuiaDespacho = this.guardarGuia(true);
                EnvioDTE eDTE = new EnvioDTE();
                Obj_EnvioDTE oBJEDTE = new Obj_EnvioDTE();
                if (this.checkElectronica(this.comboBox_tipoDocumento.Text))
                {
                    if (!opcion.Contains("NO Enviar"))
                    {
                        // This saves an envelope row before the envelope exists, only to get a
                        // code for the guide. The save at 113 stores the full envelope.
                        oBJEDTE.CodEnvioDTE = new BD_EnvioDTE().setEnvioDTE(oBJEDTE, "Guardar");
                        oBJGuiaDespacho.CodEnvioDTE = oBJEDTE.CodEnvioDTE;
                    }
                    // Stays null when neither purchase order nor order note is filled in, so no
                    // references are passed on.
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
                        // Line numbers follow the references already added. With a purchase order
                        // present the order note becomes line 2, otherwise line 1.
                        int count = listaReferencia.Count;
                        listaReferencia.Add(new DTE_ReferenciaDocumento(false)
                        {
                            NumeroLineaReferencia = count + 1,
                            TipoDocumentoReferencia = 802,
                            FolioReferencia = this.textBox_notaPedido.Text,
                            FechaReferencia = this.dateTimePicker_fechaNP.Value.ToShortDateString()
                        });
                    }
                    eDTE = this.ghg.getEnvioDTE(oBJGuiaDespacho, oBJDespacho, this.empresaDireccion, listaReferencia);
                    // Only the first included document is read, because the envelope carries this
                    // one guide.
                    oBJGuiaDespacho.DTE = eDTE.DTEincluidos.ElementAt(0).DTETimbradoFirmado;
                    oBJGuiaDespacho.TED = eDTE.DTEincluidos.ElementAt(0).TimbreTED;
                    oBJEDTE.EnvioDTEXML = eDTE.EnvioDTEFirmado.OuterXml;
                    oBJEDTE.RutEmisor = eDTE.Caratula.RutEmisor;
                    oBJEDTE.RazonSocialEmisor = this.empresaDireccion.Rows[0]["Razón Social"].ToString();
                    oBJEDTE.RutEnvia = eDTE.Caratula.RutEnvia;
                    oBJEDTE.RutReceptor = eDTE.Caratula.RutReceptor;
                    oBJEDTE.RutCliente = oBJDespacho.RutCompleto;
                    oBJEDTE.RazonSocialCliente = oBJDespacho.RazonSocial;
                    try
                    {
                        DataTable emailFacturacionDTE = new BD_Cliente().getEmailFacturacionDTE(oBJEDTE.RutCliente.ToString());
                        if (emailFacturacionDTE.Rows.Count > 0)
                        {
                            oBJEDTE.EmailCliente = emailFacturacionDTE.Rows[0]["Email Intercambio"].ToString();
                        }
                        else
                        {
                            // A missing row is handled the same way as a failed lookup: one shared
                            // alert, and the guide keeps going without a client email.
                            throw new Exception();
                        }
                    }
                    catch
                    {
                        new Mensaje(TipoMensaje.Alerta, "No se encuentra el email de intercambio del cliente.", null, this);
                    }
                    oBJEDTE.Vigente = true;
                    // When the option contains "NO Enviar", nothing is stored here, so the guide
                    // keeps no envelope code.
                    if (!opcion.Contains("NO Enviar"))
                    {
                        oBJEDTE.CodEnvioDTE = new BD_EnvioDTE().setEnvioDTE(oBJEDTE, "Guardar");
                        oBJGuiaDespacho.CodEnvioDTE = oBJEDTE.CodEnvioDTE;
                    }
                }
                // For a new guide the returned text is the new guide code, and it is used below to
                // read the guide back for printing.
                string text = new BD_GuiaDespacho().setGuiaDespacho(oBJGuiaDespacho, oBJEmpresa, oBJDespacho, oBJSucursal, this.contexto);
                new S_Excepcion("I", "Guía de despacho código " + text + " guardada con éxito.\nHaga click en aceptar para comenzar la impresión.");
                // This is a second call to checkElectronica, which again reads the
                // authorized-document codes and resets the guide-number box and item limit.
                if (!this.checkElectronica(this.comboBox_tipoDocumento.Text))
                {
                    if (this.contexto == Listados.Opciones.Insertar)
                    {
                        // When editing, the guide already has its code, so it is only filled in
                        // here for a new guide.
                        oBJGuiaDespacho.CodGuia = text;
                    }
                    DataTable guiaDespacho = new BD_GuiaDespacho().getGuiaDespacho(oBJGuiaDespacho.CodGuia.ToString(), "Código Guía", false, null, false);
                    DataTable detalleGuia = new BD_GuiaDespacho().getDetalleGuia(oBJGuiaDespacho);
                    // The order matters to the print layout: driver, driver RUT, vehicle plate,
                    // trailer plate, guide type, dispatch type.
                    List<string> list = new List<string>();
                    list.Add(this.comboBox_chofer.Text);
                    list.Add(this.textBox_rutChofer.Text);
                    list.Add(this.comboBox_patenteVehiculo.Text);
                    list.Add(this.textBox_patenteAcoplado.Text);
                    list.Add(this.comboBox_tipoGuia.Text);
                    list.Add(this.comboBox_tipoDespacho.Text);
                    new P_PrintHelper(new P_GuiaDespacho(), guiaDespacho, detalleGuia, null, list).ShowDialog(this);
                    S_Excepcion s_Excepcion = new S_Excepcion();
                    if (DialogResult.Yes == s_Excepcion.Pregunta("¿Desea imprimir la planilla FIFO para estos productos?\nOjo: NO use papel timbrado SII", "¿Imprimir FIFO?"))
                    {
                        new P_Fifo().Imprimir(detalleGuia, oBJGuiaDespacho.NumeroGuia.ToString());
                    }
                }
                else
                {
                    this.ghg.ImprimiryEnviarGuiaElectronica(oBJGuiaDespacho, this.empresaDireccion, oBJEDTE, eDTE, this.p, opcion);
                }
                // Disposing here closes this form before a new one is shown, so every save starts
                // from a fresh form.
                base.Dispose();
                if (this.contexto == Listados.Opciones.Insertar)
                {
                    new G_GuiaDespacho(this.contexto, this.p).Show(this.p);
                }
            }
            catch (Exception ex)
            {
                // An exception with the message "selecciona punto" ends the save without showing
                // an error.
                if (ex.Message != "selecciona punto")
                {
                    new Mensaje(TipoMensaje.Peligro, ex.Message, ex, this);
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Accepts either the long description or the type code. A matching long description is
        /// first turned into its code. Also sets the guide-number box and item limit as a side
        /// effect.
        /// </summary>
        private bool checkElectronica(string tipo)
        {
            bool result = false;
            try
            {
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
                // Electronic guides get their number elsewhere, so the box is disabled and
                // cleared.
                this.textBox_numeroGuia.Enabled = !result;
                if (result)
                {
                    // Electronic guides allow 35 detail lines and paper guides allow 40.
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
