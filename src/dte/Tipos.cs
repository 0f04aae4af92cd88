/*
 * Keeps the SII code tables as enums. Each member's integer value is the SII code, and its
 * Description attribute holds the display text. Two reflection helpers convert between the two:
 * GetDescription turns a member into its text, and GetValueFromDescription finds the member whose
 * text matches. Both read the DescriptionAttribute on the enum's public static fields, so when a
 * member's text is added or changed, both helpers pick it up with no other change.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace dte
{
    /// <summary>
    /// Ambiente del SII al que se conecta Helper: producción (palena) o certificación (maullin).
    /// </summary>
    public enum AmbienteSii
    {
        /// <summary>
        /// With no explicit values, PRODUCCION is 0 and CERTIFICACION is 1, so default(AmbienteSii)
        /// is PRODUCCION.
        /// </summary>
        PRODUCCION,
        CERTIFICACION
    }

    /// <summary>
    /// Tablas de códigos del SII. El valor de cada miembro es el código del SII.
    /// </summary>
    public static class Tipos
    {
        /// <summary>
        /// Example: (int)TipoDT.FacturaElectronica is 33, and
        /// GetDescription(TipoDT.FacturaElectronica) gives "Factura electrónica".
        /// </summary>
        public enum TipoDT
        {
            [Description("Factura")] Factura = 30,
            [Description("Factura exenta")] FacturaExenta = 32,
            [Description("Factura electrónica")] FacturaElectronica = 33,
            [Description("Factura exenta electrónica")] FacturaExentaElectronica = 34,
            [Description("Boleta")] Boleta = 35,
            [Description("Boleta exenta")] BoletaExenta = 38,
            [Description("Boleta electrónica")] BoletaElectronica = 39,
            [Description("Liquidación factura")] LiquidacionFactura = 40,
            [Description("Boleta exenta electrónica")] BoletaExentaElectronica = 41,
            [Description("Liquidación factura electrónica")] LiquidacionFacturaElectronica = 43,
            [Description("Factura de compra")] FacturaCompra = 45,
            [Description("Factura de compra electrónica")] FacturaCompraElectronica = 46,
            [Description("Guía de despacho")] GuiaDespacho = 50,
            [Description("Guía de despacho electrónica")] GuiaDespachoElectronica = 52,
            [Description("Nota de Débito")] NotaDebito = 55,
            [Description("Nota de Débito electrónica")] NotaDebitoElectronica = 56,
            [Description("Nota de Crédito")] NotaCredito = 60,
            [Description("Nota de Crédito electrónica")] NotaCreditoElectronica = 61,
            [Description("Factura de exportación electrónica")] FacturaExportacionElectronica = 110,
            [Description("Nota de Débito de exportación electrónica")] NotaDebitoExportacionElectronica = 111,
            [Description("Nota de Crédito de exportación electrónica")] NotaCreditoExportacionElectronica = 112
        }

        /// <summary>IndTraslado de la guía de despacho.</summary>
        public enum TipoGuia
        {
            [Description("Operación constituye venta")] OperacionConstituyeVenta = 1,
            [Description("Ventas por efectuar")] VentasPorEfectuar = 2,
            [Description("Consignaciones")] Consignaciones = 3,
            [Description("Entrega gratuita")] EntregaGratuita = 4,
            [Description("Traslados internos")] TrasladosInternos = 5,
            [Description("Otros traslados no venta")] OtrosTrasladosNoVenta = 6,
            [Description("Guía de devolución")] GuiaDevolucion = 7,
            [Description("Traslado para exportación")] TrasladoParaExportacion = 8,
            [Description("Venta para exportación")] VentaParaExportacion = 9
        }

        /// <summary>
        /// TipoDespacho, TipoTransaccionVenta, FormaPago and CodigoReferencia each start at 1. The
        /// default value 0 of any of them is therefore not a defined member, and GetDescription
        /// returns "0" for it.
        /// </summary>
        public enum TipoDespacho
        {
            [Description("Despacho por cuenta del receptor del documento")] PorCuentaDelReceptor = 1,
            [Description("Despacho por cuenta del emisor a instalaciones del cliente")] BodegadelClienteSucursal = 2,
            [Description("Despacho por cuenta del emisor a otras instalaciones")] OtrasInstalaciones = 3
        }

        public enum TipoTransaccionVenta
        {
            [Description("Ventas del giro")] VentasDelGiro = 1,
            [Description("Venta activo fijo")] VentaActivoFijo = 2,
            [Description("Venta bien raíz")] VentaBienRaiz = 3
        }

        public enum FormaPago
        {
            [Description("Contado")] Contado = 1,
            [Description("Crédito")] Credito = 2,
            [Description("Sin costo (entrega gratuita)")] SinCosto = 3
        }

        public enum CodigoReferencia
        {
            [Description("Anula documento de referencia")] AnulaDocumento = 1,
            [Description("Corrige texto documento de referencia")] CorrigeTexto = 2,
            [Description("Corrige montos")] CorrigeMontos = 3
        }

        /// <summary>Textos de transporte que no se informan al SII.</summary>
        public enum GlosaTransporte
        {
            /// <summary>
            /// With no explicit values, these members take 0 to 3 in declaration order.
            /// </summary>
            [Description("Origen propiedad destino")] OrigenPropiedadDestino,
            [Description("Devolución de envases")] DevolucionEnvases,
            [Description("Flete")] Flete,
            [Description("Flete externo")] FleteExterno
        }

        /// <summary>IndExe del detalle; 0 no se informa (ítem afecto).</summary>
        public enum IndicadorExencion
        {
            [Description("Afecto")] Afecto = 0,
            /// <summary>
            /// Afecto and NoSeIndicaAfecto share the value 0, so at run time they are the same
            /// value. Enum.ToString on 0 is not guaranteed to give either particular name, so
            /// GetDescription may return either text. GetValueFromDescription returns 0 for both
            /// texts.
            /// </summary>
            [Description("No se indica (afecto)")] NoSeIndicaAfecto = 0,
            [Description("No afecto o exento de IVA")] Exento = 1,
            [Description("Producto o servicio no facturable")] NoFacturable = 2,
            [Description("Garantía de depósito por envases")] GarantiaDeposito = 3,
            [Description("Ítem no venta")] ItemNoVenta = 4,
            [Description("Ítem a rebajar")] ItemARebajar = 5,
            [Description("No facturable negativo")] NoFacturableNegativo = 6
        }

        /// <summary>TpoMov del descuento o recargo global.</summary>
        public enum TipoDescuentoRecargo
        {
            /// <summary>
            /// Char constants are stored as their character codes, so casting a member back to char
            /// gives 'D' or 'R'. TipoValor below works the same way with '%' and '$'.
            /// </summary>
            [Description("Descuento")] Descuento = 'D',
            [Description("Recargo")] Recargo = 'R'
        }

        /// <summary>TpoValor del descuento o recargo global.</summary>
        public enum TipoValor
        {
            [Description("Porcentaje")] Porcentaje = '%',
            [Description("Monto")] Monto = '$'
        }

        public enum TipoDocumentoEnvioSII
        {
            /// <summary>
            /// There are no explicit values here, so these members are 0 to 4 in declaration order.
            /// </summary>
            [Description("Envío de DTE")] EnvioDTE,
            [Description("Set de documentos")] Set,
            [Description("Archivo electrónico de cesión")] AEC,
            [Description("Libro de compras y ventas")] LibroCompraVenta,
            [Description("Libro de guías")] LibroGuia
        }

        public static string GetDescription(Enum value)
        {
            // The field is looked up by the member's name. A value with no name, such as
            // (TipoDT)99, makes ToString give "99". No field has that name, so campo is null and
            // the method returns "99".
            FieldInfo campo = value.GetType().GetField(value.ToString());
            DescriptionAttribute atributo = campo == null ? null :
                (DescriptionAttribute)Attribute.GetCustomAttribute(campo, typeof(DescriptionAttribute));
            // A member without a Description falls back to its own name. For example,
            // AmbienteSii.CERTIFICACION gives "CERTIFICACION".
            return atributo == null ? value.ToString() : atributo.Description;
        }

        /// <summary>
        /// T is not constrained to Enum. For an enum, its public static fields are exactly its
        /// members; the hidden value__ field is an instance field and is skipped. For any other
        /// type, only static fields that carry a Description are considered. The first match found
        /// is returned.
        /// </summary>
        public static T GetValueFromDescription<T>(string description)
        {
            foreach (FieldInfo campo in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                DescriptionAttribute atributo = (DescriptionAttribute)Attribute.GetCustomAttribute(campo, typeof(DescriptionAttribute));
                // Matching ignores case but not accents or spacing. "FACTURA electrónica" finds
                // FacturaElectronica (33), while "Factura electronica" without the accent matches
                // nothing.
                if (atributo != null && string.Equals(atributo.Description, description, StringComparison.OrdinalIgnoreCase))
                    return (T)campo.GetValue(null);
            }
            // Any text that matches no member's Description ends here with an ArgumentException
            // naming the type.
            throw new ArgumentException("No se encuentra la descripción '" + description + "' en " + typeof(T).Name + ".");
        }
    }
}
