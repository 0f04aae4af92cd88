/*
 * Reads the DescriptionAttribute text attached to an enum member and defines the enums used by the
 * sales searches, listings and actions. GetDescription works on any enum: it finds the member's
 * name, looks up the matching field by reflection and returns its Description text.
 * CentroBusquedas, OperadoresBusqueda and TipoProductoPrecioFijo carry such labels; Opciones and
 * TipoBusqueda carry none, so GetDescription returns null for their members.
 */
using System;
using System.ComponentModel;

namespace Ventas
{
    public static class Listados
    {
        public static string GetDescription(this Enum value)
        {
            Type type = value.GetType();
            // Enum.GetName yields null when the value matches no declared member, such as
            // (OperadoresBusqueda)99, so such values fall through to the null result.
            string name = Enum.GetName(type, value);
            if (name != null)
            {
                // The member name is needed to reach the FieldInfo, because attributes on enum
                // members are attached to their static fields.
                System.Reflection.FieldInfo field = type.GetField(name);
                if (field != null)
                {
                    DescriptionAttribute attr =
                           Attribute.GetCustomAttribute(field,
                             typeof(DescriptionAttribute)) as DescriptionAttribute;

                    // The result is null when the member has no Description; for example,
                    // OperadoresBusqueda.IgualA returns "Igual a", while Opciones.Ver returns
                    // null.
                    return attr?.Description;
                }
            }

            // For a string return type, default is null.
            return default;
        }
        /// <summary>
        /// The Description texts here are what GetDescription returns for display.
        /// </summary>
        public enum CentroBusquedas
        {
            [Description("Resumen de Boletas")]
            BoletasResumen,
            [Description("Clientes")]
            Clientes,
            [Description("Facturas")]
            Facturas,
            [Description("Facturas versión corta")]
            FacturasCorta,
            [Description("Guías de Despacho")]
            GuiasDespacho,
            [Description("Guias Pendientes de Facturación")]
            GuiasPendientes,
            [Description("Listas de Precios Consolidadas")]
            ListaPrecioConsolidada,
            [Description("Notas de Crédito y Débito")]
            Notas,
            [Description("Notas de Crédio y Débito versión corta")]
            NotasCorta,
            [Description("Productos")]
            Productos,
            [Description("Productos Vendidos (Guia)")]
            ProductosVendidosGuia,
            [Description("Productos Vendidos (Factura)")]
            ProductosVendidosFactura,
            [Description("Productos Vendidos Totalizado")]
            ProductosVendidosTotalizado,
            [Description("Cesiones de DTE")]
            Cesiones
        }
        public enum Opciones
        {
            Insertar,
            Actualizar,
            Eliminar,
            Anular,
            Guardar,
            Imprimir,
            Ver,
            Admin,
            XmlUpdate
        }

        public enum OperadoresBusqueda
        {
            [Description("Contiene")]
            Contiene,
            [Description("Igual a")]
            IgualA,
            [Description("Mayor que")]
            MayorQue,
            [Description("Mayor o igual que")]
            MayorIgualQue,
            [Description("Menor que")]
            MenorQue,
            [Description("Menor o igual que")]
            MenorIgualQue,
            [Description("Distinto de")]
            DistintoDe
        }
        public enum TipoBusqueda
        {
            Cliente,
            Sucursal,
            Cotización,
            DetalleCotización,
            GuiaDespacho,
            DetalleGuia,
            Factura,
            DetalleFactura,
            Nota,
            DetalleNota,
            PlantillaGuia,
            Devolucion,
            FacturaPendienteImpresion,
            BoletaResumen,
            Cesiones
        }
        /// <summary>
        /// The Description keeps punctuation that the identifier cannot hold, so COOKCHILL maps to
        /// "COOK &amp; CHILL".
        /// </summary>
        public enum TipoProductoPrecioFijo
        {
            [Description("COOK & CHILL")]
            COOKCHILL,
            [Description("PRE-ELABORADO")]
            PREELABORADO
        }
    }
}
