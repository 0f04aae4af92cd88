using System;
using System.Windows.Forms;

namespace Ventas
{
    partial class G_FacturaManual
    {
        private System.ComponentModel.IContainer components = null;
        private GH_Factura ghf;
        private Listados.Opciones contexto;
        private int maxItemsDetalle;
        private DataGridView dataGridView_detalleFactura;
        private DataGridView dataGridView_docRef;
        private DataGridView dataGridView_clientes;
        private DataGridView dataGridView_guiasDespacho;
        private DataGridView dataGridView_resultadoProductos;
        private DataGridView dataGridView_resumenFactura;
        private DataGridViewTextBoxColumn DGVCodGuia;
        private DataGridViewTextBoxColumn DGVCodProducto;
        private DataGridViewTextBoxColumn DGVDescripcion;
        private DataGridViewTextBoxColumn DGVCantidad;
        private DataGridViewTextBoxColumn DGVPrecioNeto;
        private DataGridViewTextBoxColumn DGVTamano;
        private DataGridViewTextBoxColumn DGVMedida;
        private DataGridViewTextBoxColumn DGVCantidadReferencia;
        private DataGridViewTextBoxColumn DGVPrecioReferencia;
        private DataGridViewTextBoxColumn DGVSubTotal;
        private DataGridViewCheckBoxColumn DGVExento;
        private DataGridViewComboBoxColumn DGVUnidadReferencia;
        private ListBox listBox_emisores;
        private TabControl tabControl1;
        private TabPage tabPage_factura;
        private TabPage tabPage_detalleFactura;
        private ComboBox comboBox_operador;
        private ComboBox comboBox_tipoDocumento;
        private ComboBox comboBox_formaPago;
        private ComboBox comboBox_indicadorServicio;
        private ComboBox comboBox_tipoDespacho;
        private TextBox textBox_valorOpera;
        private TextBox textBox_diasCredito;
        private Button button_imprimir;
        private ContextMenuStrip contextMenuStrip1;

        public G_FacturaManual(Listados.Opciones contexto, G_Principal principal)
        {
            throw new NotImplementedException();
        }

        public G_FacturaManual(Listados.Opciones contexto, G_Principal principal, string codFactura)
        {
            throw new NotImplementedException();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void validar() { throw new NotImplementedException(); }
        private bool checkExenta() { throw new NotImplementedException(); }
        private bool checkElectronica(string tipoDocumento) { throw new NotImplementedException(); }
        private void EvaluarEstadoTransporte(bool habilitar) { throw new NotImplementedException(); }
        private void Imprimir(string opcion) { throw new NotImplementedException(); }
        private Obj_Factura guardarFactura(bool proForma) { throw new NotImplementedException(); }
        private Obj_Cliente guardarCliente() { throw new NotImplementedException(); }
        private Obj_Sucursal guardarSucursal() { throw new NotImplementedException(); }
        private void tabControl1_Selected(object sender, TabControlEventArgs e) { throw new NotImplementedException(); }
    }
}
