/*
 * Plain holder for company data: every property but one is an untyped object with no validation,
 * and DocumentosAutorizados is a DataTable.
 */
using System;
using System.Data;

namespace Ventas
{
    public class Obj_Empresa
    {
        public object CodEmpresa { get; set; }
        public object CodCertificado { get; set; }
        public object NombreFantasia { get; set; }
        public object RazonSocial { get; set; }
        public object RutCompleto { get; set; }
        public object FacturacionElectronica { get; set; }
        public object FechaResolucionSII { get; set; }
        public object NumeroResolucionSII { get; set; }
        public object CodigoSucursalSII { get; set; }
        public object NombreSucursalSII { get; set; }
        public object CodigoActividadEconomica { get; set; }
        public object SitioWeb { get; set; }
        /// <summary>
        /// Starts null, and nothing here creates the table, so callers must check it before reading
        /// rows.
        /// </summary>
        public DataTable DocumentosAutorizados { get; set; }
    }
}
