using System;
using System.Data.SqlClient;
using System.Globalization;

namespace Ventas
{
    public class BD_Util
    {
        public string getSeparadorDecimales()
        {
            return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        }

        public void Desconectar()
        {
            S_ConexionBD.Desconectar();
        }

        public string[] getCodigosTipoDTfacturas()
        {
            return new string[] { "33", "34" };
        }

        public string[] getCodigosTipoDTnotas()
        {
            return new string[] { "56", "61" };
        }

        public string[] getCodigosTipoDTElectronicos()
        {
            return new string[] { "33", "34", "52", "56", "61" };
        }

        /// <summary>
        /// Archivo de ayuda junto al programa; cada ventana abre en él su tópico (un ancla del archivo).
        /// </summary>
        public string getRutaAyuda()
        {
            return System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Ayuda.html");
        }

        /// <summary>
        /// Nombre impreso de un tipo de documento del SII (p. ej. 61: "Nota de Crédito electrónica").
        /// </summary>
        public string getNombreDocumentoImpresoSII(int tipoDocumento)
        {
            return dte.Tipos.GetDescription((dte.Tipos.TipoDT)tipoDocumento);
        }

        /// <summary>
        /// Desbloquea un documento impreso: su fecha de impresión pasa a ser la hora actual, con lo que la
        /// restricción de una hora vuelve a cero. La guía puede además quedar sin número.
        /// </summary>
        public void desbloquearDocumento(Obj_GuiaDespacho guia)
        {
            if (actualizar("update guia_despacho set fecha_impresion=getdate()" + ((bool)guia.BlanqueaNumeroGuia ? ", numero_guia=null" : "") +
                " where cod_guia=@codigo and fecha_impresion is not null", "@codigo", guia.CodGuia) == 0)
                throw new Exception("La guía de despacho código " + guia.CodGuia + " no existe o no está impresa");
        }

        public void desbloquearDocumento(Obj_Factura factura)
        {
            if (actualizar("update factura set fecha_impresion=getdate() where cod_factura=@codigo and fecha_impresion is not null", "@codigo", factura.CodFactura) == 0)
                throw new Exception("La factura código " + factura.CodFactura + " no existe o no está impresa");
        }

        public void desbloquearDocumento(Obj_Nota nota)
        {
            if (actualizar("update nota set fecha_impresion=getdate() where cod_nota=@codigo and fecha_impresion is not null", "@codigo", nota.CodNota) == 0)
                throw new Exception("La nota código " + nota.CodNota + " no existe o no está impresa");
        }

        /// <summary>
        /// Da a la factura electrónica (tipo 33 o 34) de la empresa el número (folio) indicado.
        /// </summary>
        public void asignarNumeroDocumento(Obj_Factura factura, Obj_Empresa empresa)
        {
            if (actualizar("update factura set numero_factura=@numero where cod_factura=@codigo and tipo_dt=@tipo and cod_empresa=@empresa and electronica=1",
                "@numero", factura.NumeroDesignado, "@codigo", factura.CodFactura, "@tipo", factura.TipoDT, "@empresa", empresa.CodEmpresa) == 0)
                throw new Exception("La empresa elegida no tiene una factura electrónica tipo " + factura.TipoDT + " con código " + factura.CodFactura);
        }

        public void asignarNumeroDocumento(Obj_Nota nota, Obj_Empresa empresa)
        {
            if (actualizar("update nota set numero_nota=@numero where cod_nota=@codigo and tipo_documento=@tipo and cod_empresa=@empresa and nota_electronica=1",
                "@numero", nota.NumeroDesignado, "@codigo", nota.CodNota, "@tipo", nota.TipoDT, "@empresa", empresa.CodEmpresa) == 0)
                throw new Exception("La empresa elegida no tiene una nota electrónica tipo " + nota.TipoDT + " con código " + nota.CodNota);
        }

        /// <summary>
        /// Cambia la empresa emisora de una guía ("guia_despacho"), factura ("factura") o nota ("nota") que no
        /// está impresa ni enviada al SII.
        /// </summary>
        public void cambiarEmisor(string documento, object codigo, Obj_Empresa empresa)
        {
            string clave = documento == "guia_despacho" ? "cod_guia" : "cod_" + documento;
            if (actualizar("update " + documento + " set cod_empresa=@empresa where " + clave + "=@codigo and fecha_impresion is null and cod_enviodte is null",
                "@empresa", empresa.CodEmpresa, "@codigo", codigo) == 0)
                throw new Exception("El documento código " + codigo + " no existe, está impreso o fue enviado al SII");
        }

        /// <summary>Ejecuta una actualización con sus parámetros (nombre, valor, ...) y devuelve las filas cambiadas.</summary>
        private int actualizar(string sql, params object[] parametros)
        {
            SqlConnection cn = null;
            try
            {
                cn = S_ConexionBD.getConexion();
                cn.Open();
                SqlCommand cm = new SqlCommand(sql, cn);
                for (int i = 0; i < parametros.Length; i += 2)
                    cm.Parameters.AddWithValue((string)parametros[i], parametros[i + 1]);
                return cm.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                if (ex.Number == 2627)
                    throw new Exception("El número ya está asignado a otro documento de la empresa", ex);
                throw;
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }
        }
    }
}
