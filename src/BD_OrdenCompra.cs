/*
 * Reads the detail lines of one purchase order from dbo.getDetallesOrdenesCompra, with the order
 * code passed as a parameter. The select runs between EXECUTE AS USER='usuario_consulta' and
 * REVERT in the same batch, so it uses that database user's permissions and the session returns to
 * the caller's context afterwards.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Util;

namespace Ventas
{
    class BD_OrdenCompra
    {
        #region Métodos

        #region Métodos Privados

        #endregion

        #region Métodos Internos

        #endregion

        #endregion

        /// <summary>
        /// Returns one row per product line, with order header fields such as supplier, dates and
        /// approver repeated on each line.
        /// </summary>
        internal DataTable getOrdenesCompra(string codOrden)
        {
            try
            {
                SqlCommand cmd = new SqlCommand(
                    @" execute as user='usuario_consulta' select " +
                    @" [Código Orden], " +
                    @" [Código Producto], " +
                    @" [Producto], " +
                    @" [Descripción], " +
                    @" [Tamaño], " +
                    @" [Unidad Medida], " +
                    @" [Tipo Producto], " +
                    @" [Cantidad], " +
                    @" [Precio Unitario], " +
                    @" [Precio Total], " +
                    @" Impuesto, " +
                    @" [Valor Impuesto], " +
                    @" [Precio Lista], " +
                    @" [Peso Bruto], " +
                    @" [Total Producto], " +
                    @" [Precio Lt/Kg/Un], " +
                    @" [Empresa], " +
                    @" [Dirección Empresa], " +
                    @" [Proveedor], " +
                    @" [Fecha de Compra], " +
                    @" [Fecha de Pago], " +
                    @" [Fecha de Entrega/Retiro], " +
                    @" [Aprobada por], " +
                    @" [Observación], " +
                    @" [Observación Interna] " +
                    @" from dbo.getDetallesOrdenesCompra where [Código Orden]=@codOrden revert ", S_ConexionBD.getConexion());
                // The code is compared as VarChar text against [Código Orden].
                cmd.Parameters.Add("@codOrden", SqlDbType.VarChar).Value = codOrden;
                return ConsultaBD.GetTabla(cmd);
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener las ordenes de compra";
                throw ex;
            }
        }
    }
}
