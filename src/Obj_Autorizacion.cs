/*
 * Holds seven untyped properties for an authorization record, with no validation or conversion of
 * assigned values.
 */
using System;

namespace Ventas
{
    public class Obj_Autorizacion
    {
        public object CodAutorizacion { get; set; }
        public object TipoDT { get; set; }
        public object FolioDesde { get; set; }
        public object FolioHasta { get; set; }
        public object Fecha { get; set; }
        public object XML { get; set; }
        public object Vigente { get; set; }
    }
}
