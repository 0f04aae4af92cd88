using System;
using System.Data;
using System.Windows.Forms;

namespace Ventas
{
    partial class G_GuiaDespacho
    {
        private System.ComponentModel.IContainer components = null;
        private Listados.Opciones contexto;
        private G_Principal p;
        private GH_Guia ghg;
        private DataTable guia_update;
        private DataTable empresaDireccion;
        private DataTable documentosAutorizados;
        private int maxItemsDetalle;
        private DataGridView dataGridView_empresa;
        private DataGridView dataGridView_cliente;
        private ComboBox comboBox_tipoDocumento;
        private ComboBox comboBox_chofer;
        private ComboBox comboBox_patenteVehiculo;
        private ComboBox comboBox_tipoGuia;
        private ComboBox comboBox_tipoDespacho;
        private TextBox textBox_ordenCompra;
        private TextBox textBox_notaPedido;
        private TextBox textBox_rutChofer;
        private TextBox textBox_patenteAcoplado;
        private TextBox textBox_numeroGuia;
        private DateTimePicker dateTimePicker_fechaOC;
        private DateTimePicker dateTimePicker_fechaNP;

        public G_GuiaDespacho(Listados.Opciones contexto, G_Principal principal)
        {
            throw new NotImplementedException();
        }

        public G_GuiaDespacho(Listados.Opciones contexto, G_Principal principal, string codGuia)
        {
            throw new NotImplementedException();
        }

        private Obj_Cliente guardarCliente() { throw new NotImplementedException(); }
        private Obj_GuiaDespacho guardarGuia(bool imprimir) { throw new NotImplementedException(); }
    }
}
