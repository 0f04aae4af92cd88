/*
 * Shows one dispatch guide's header and lines. leer loads them into cabecera and detalle, and
 * reprinting and the FIFO preview reuse those tables. leer also copies the guide number into the
 * guide object it was given and enables the unlink and void buttons from the Vigente and Código
 * Factura fields. Unlinking and voiding write through BD_GuiaDespacho and then call leer again, so
 * the state text and the buttons follow the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using dte;
using Util;

namespace Ventas
{
    /// <summary>
    /// Cabecera y líneas de una guía de despacho: reimpresión (papel o electrónica), vista previa de la planilla
    /// FIFO, desasociar de su factura y anular.
    /// </summary>
    public partial class G_DetalleGuia : Form
    {
        private Obj_GuiaDespacho guia;
        private DataTable cabecera, detalle;

        public G_DetalleGuia(Obj_GuiaDespacho guia)
        {
            InitializeComponent();
            this.guia = guia;
            this.leer();
        }

        private void leer()
        {
            try
            {
                // The header is looked up by the guide's code, and the next lines read Rows[0], so
                // an empty result throws into the catch.
                this.cabecera = new BD_GuiaDespacho().getGuiaDespacho(this.guia.CodGuia.ToString(), "Código Guía", false, null, false);
                this.detalle = new BD_GuiaDespacho().getDetalleGuia(this.guia);
                DataRow g = this.cabecera.Rows[0];
                // The number is copied only when it is present, so an unnumbered guide keeps the
                // number its object already had; the title still uses the database value.
                if (g["Número Guía"] != DBNull.Value)
                    this.guia.NumeroGuia = g["Número Guía"];
                this.Text = "Guía de Despacho N° " + g["Número Guía"] + " (código " + g["Código Guía"] + ")";
                // For example, a valid guide with Código Factura 57 reads "Vigente, asociada a la
                // factura código 57". A null invoice code gives empty text and so ", sin factura".
                this.label_estado.Text = ((bool)g["Vigente"] ? "Vigente" : "ANULADA")
                    + (g["Código Factura"].ToString() == "" ? ", sin factura" : ", asociada a la factura código " + g["Código Factura"]);
                this.dataGridView_guia.DataSource = this.cabecera;
                this.dataGridView_detalle.DataSource = this.detalle;
                this.button_anular.Enabled = (bool)g["Vigente"];
                // Unlinking is possible only while the guide has an invoice code.
                this.button_desasociar.Enabled = g["Código Factura"].ToString() != "";
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
        }

        private void button_reimprimir_Click(object sender, EventArgs e)
        {
            try
            {
                DataRow g = this.cabecera.Rows[0];
                // Reads the "Eléctronica" column; this key must match the column name exactly as
                // returned by the header query.
                if ((bool)g["Eléctronica"])
                {
                    DataTable empresa = new BD_Empresa().getDirecciones(g["Código Empresa"].ToString(), "Código Empresa", true, "");
                    P_DocumentoElectronico pde = new P_DocumentoElectronico();
                    pde.Imprimir(new GH_Guia().getDatosImprime(this.guia, pde), empresa, null, true, this);
                }
                else
                {
                    // The paper path builds the extra print values in this order: driver, driver
                    // RUT, plate, trailer plate, guide type and dispatch type.
                    List<string> datosImpresion = new List<string>();
                    datosImpresion.Add(g["Chofer"].ToString());
                    datosImpresion.Add(g["Rut Chofer"].ToString());
                    datosImpresion.Add(g["Patente"].ToString());
                    datosImpresion.Add(g["Patente Acoplado"].ToString());
                    // The stored integer is cast to the enum to get its description; a null type
                    // becomes empty text.
                    datosImpresion.Add(g["Tipo Guía"] == DBNull.Value ? "" : ((Tipos.TipoGuia)Convert.ToInt32(g["Tipo Guía"])).GetDescription());
                    datosImpresion.Add(g["Tipo Despacho"] == DBNull.Value ? "" : ((Tipos.TipoDespacho)Convert.ToInt32(g["Tipo Despacho"])).GetDescription());
                    new P_PrintHelper(new P_GuiaDespacho(), this.cabecera, this.detalle, null, datosImpresion).ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
        }

        private void button_fifo_Click(object sender, EventArgs e)
        {
            // Uses the lines from the last leer. Convert.ToString turns a null guide number into
            // empty text.
            new P_Fifo().Preliminar(this.detalle, Convert.ToString(this.guia.NumeroGuia), this);
        }

        private void button_desasociar_Click(object sender, EventArgs e)
        {
            // Confirmation comes before the try; the prompt warns that the invoice lines that came
            // from this guide are deleted.
            if (DialogResult.Yes != new S_Excepcion().Pregunta("¿Desea desasociar la guía de su factura?\nLas líneas de la factura que vienen de esta guía se eliminan.", "¿Desasociar?"))
                return;
            try
            {
                new BD_GuiaDespacho().desAsociarFactura(this.guia);
                this.leer();
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Source + ": " + ex.Message, ex, this);
            }
        }

        private void button_anular_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes != new S_Excepcion().Pregunta("¿Desea anular la guía de despacho N° " + this.guia.NumeroGuia + "?", "¿Anular?"))
                return;
            try
            {
                Obj_Empresa em = new Obj_Empresa();
                // Only the company code, taken from the loaded header, is set on the company
                // object sent with the void.
                em.CodEmpresa = this.cabecera.Rows[0]["Código Empresa"];
                new BD_GuiaDespacho().setGuiaDespacho(this.guia, em, new Obj_Cliente(), new Obj_Sucursal(), Listados.Opciones.Anular);
                // Reloads so the state shows ANULADA and the void button is disabled.
                this.leer();
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
        }

        private void button_cerrar_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
