/*
 * Dialog that keeps the guide data it is given and passes it to the P_GuiaDespacho it receives.
 * The preview button calls Preliminar with this form as owner. The print button calls Imprimir
 * with the vertical adjustment from the numeric control, which ranges from -100 to 100.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Impresión de una guía en papel timbrado: vista previa e impresión con un ajuste vertical para que el texto
    /// calce con el formulario preimpreso.
    /// </summary>
    public partial class P_PrintHelper : Form
    {
        private P_GuiaDespacho impresor;
        private DataTable datos, detalle;
        private List<string> datosImpresion;

        public P_PrintHelper(P_GuiaDespacho impresor, DataTable datos, DataTable detalle, DataTable referencias, List<string> datosImpresion)
        {
            InitializeComponent();
            this.impresor = impresor;
            this.datos = datos;
            this.detalle = detalle;
            this.datosImpresion = datosImpresion;
        }

        private void button_vistaPrevia_Click(object sender, EventArgs e)
        {
            this.impresor.Preliminar(this.datosImpresion, this.datos, this.detalle, this);
        }

        private void button_imprimir_Click(object sender, EventArgs e)
        {
            try
            {
                // The decimal adjustment is cast to float. The dialog closes only when Imprimir
                // returns. If it throws, the form stays open for another try, and the exception is
                // shown through a Mensaje of type Error owned by this form.
                this.impresor.Imprimir(this.datosImpresion, this.datos, this.detalle, (float)this.numericUpDown_ajuste.Value);
                this.Close();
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
