using System;
using System.Collections.Generic;

namespace dte
{
    /// <summary>
    /// Encabezado, totales y transporte de un DTE. Los valores pueden ser texto, números, fechas,
    /// enumeraciones o DBNull; se convierten al escribir el XML.
    /// </summary>
    public class DTE_EncabezadoDocumento
    {
        /// <summary>Los valores vacíos o DBNull se omiten del XML; los que el SII exige se validan al crear el DTE.</summary>
        public DTE_EncabezadoDocumento(bool permiteValoresVacios)
        {
        }

        public object DTEid { get; set; }
        public object TipoDTE { get; set; }
        public object Folio { get; set; }
        public object Fecha { get; set; }
        public object IndicadorServicio { get; set; }
        public object TipoTransaccionVenta { get; set; }
        public object TipoDespacho { get; set; }
        public object TipoGuia { get; set; }
        public object FormaPago { get; set; }
        public object TerminosPagoDias { get; set; }
        public object FechaVencimiento { get; set; }

        public object RutEmisor { get; set; }
        public object RazonSocialEmisor { get; set; }
        public object GiroEmisor { get; set; }
        public object CodigoActividadEconomica { get; set; }
        public object CodigoSucursalSII { get; set; }
        public object DireccionEmisor { get; set; }
        public object ComunaEmisor { get; set; }
        public object CiudadEmisor { get; set; }

        public object RutReceptor { get; set; }
        public object RazonSocialReceptor { get; set; }
        public object GiroReceptor { get; set; }
        public object DireccionReceptor { get; set; }
        public object ComunaReceptor { get; set; }
        public object CiudadReceptor { get; set; }

        public object MontoExento { get; set; }
        public object MontoNeto { get; set; }
        public object IVA { get; set; }
        public object TasaIVA { get; set; }
        public object MontoTotal { get; set; }
        public object TimeStamp { get; set; }

        public object Patente { get; set; }
        public object PatenteCarro { get; set; }
        public object RutTransportista { get; set; }
        public object NombreChofer { get; set; }
        public object RutChofer { get; set; }
        public object ComunaDestino { get; set; }
        public object DireccionDestino { get; set; }
        public object FechaSalida { get; set; }
        public object FechaLlegada { get; set; }
    }

    /// <summary>Línea de detalle (Detalle) de un DTE.</summary>
    public class DTE_DetalleDocumento
    {
        /// <summary>Los valores vacíos o DBNull se omiten del XML; los que el SII exige se validan al crear el DTE.</summary>
        public DTE_DetalleDocumento(bool permiteValoresVacios)
        {
        }

        public object NumeroLineaDetalle { get; set; }
        public object NombreItem { get; set; }
        public object CantidadItem { get; set; }
        public object UnidadMedida { get; set; }
        public object PrecioUnitarioItem { get; set; }
        public object MontoItem { get; set; }
        public Tipos.IndicadorExencion IndicadorExencion { get; set; }
        public object UnidadReferencia { get; set; }
        public object CantidadReferencia { get; set; }
        public object PrecioReferencia { get; set; }
    }

    /// <summary>Descuento o recargo global (DscRcgGlobal).</summary>
    public class DTE_DescuentosRecargos
    {
        public int NumeroLinea { get; set; }
        public Tipos.TipoDescuentoRecargo TipoMovimiento { get; set; }
        public Tipos.TipoValor TipoValor { get; set; }
        public decimal Valor { get; set; }
        public string Glosa { get; set; }
    }

    /// <summary>Referencia a otro documento (Referencia).</summary>
    public class DTE_ReferenciaDocumento
    {
        /// <summary>Los valores vacíos o DBNull se omiten del XML; los que el SII exige se validan al crear el DTE.</summary>
        public DTE_ReferenciaDocumento(bool permiteValoresVacios)
        {
        }

        public int NumeroLineaReferencia { get; set; }
        public object TipoDocumentoReferencia { get; set; }
        public object FolioReferencia { get; set; }
        public object FechaReferencia { get; set; }
        public object CodigoReferencia { get; set; }
    }
}
