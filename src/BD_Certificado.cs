/*
 * Reads and stores digital certificates kept in SQL Server. getCertificados builds a filtered
 * query over the dbo.getCertificado view and returns the rows through ConsultaBD.GetTabla. The
 * lookup overloads of getCertificado then take the first row, decrypt its stored password with
 * S_Cifrado and build an X509Certificate2 from the bytes. setCertificado runs the
 * dbo.setCertificado stored procedure inside a transaction on a connection it opens and closes
 * itself.
 */
namespace Ventas {
	using Util;
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Windows.Forms;
	using System.Security.Cryptography.X509Certificates;

	public class BD_Certificado{
		internal DataTable getCertificados(String filtroValor,String columna,Boolean vigentes,String filtroAdicional) {
			try{	
				SqlCommand cmd = new SqlCommand();
				cmd.Connection = S_ConexionBD.getConexion();
				// The caller's text is kept here because filtroValor is reused below to hold the
				// SQL fragment.
				String valor=filtroValor;
				// "Cualquiera" searches for the value as a substring in every column. Any other
				// name is bracketed, with "]" doubled, and compared with LIKE only. For example,
				// "Vigente" gives " and [Vigente] like @valor".
				if(columna.Equals("Cualquiera"))
					filtroValor=" and ([Código Certificado] like '%'+@valor+'%' or [Nombre Descriptivo] like '%'+@valor+'%' or [Numero Serie] like '%'+@valor+'%' or [Emitido Para] like '%'+@valor+'%' or [Rut Certificado] like '%'+@valor+'%' or [Emitido Por] like '%'+@valor+'%' or [Válido Desde] like '%'+@valor+'%' or [Válido Hasta] like '%'+@valor+'%' or [Certificado] like '%'+@valor+'%' or [Contraseña Certificado] like '%'+@valor+'%' or [Vigente]  like '%'+@valor+'%') "; 
				else
					filtroValor=" and ["+columna.Replace("]","]]")+"] like @valor"; 
				// Null becomes an empty string, so under "Cualquiera" each pattern becomes '%%'
				// and matches any non-null column.
				cmd.Parameters.Add("@valor",System.Data.SqlDbType.VarChar).Value = valor ?? "";
				String and_vigentes="";
				if(vigentes)
					and_vigentes=" and Vigente=1 ";
				if(filtroAdicional==null)
					filtroAdicional="";
				// The self-comparison in the where clause lets every appended fragment start with
				// " and". Rows come newest expiry first, so Rows[0] in the callers is the
				// latest-expiring match.
				cmd.CommandText = "select [Código Certificado], [Nombre Descriptivo], [Numero Serie], [Emitido Para], [Rut Certificado], [Emitido Por], [Válido Desde], [Válido Hasta], [Certificado], [Contraseña Certificado], [Vigente]  from dbo.getCertificado where [Código Certificado]=[Código Certificado] "+filtroValor+and_vigentes+filtroAdicional+" order by [Válido Hasta] desc ";
				return ConsultaBD.GetTabla(cmd);
			}catch(Exception e){
				// Source is replaced with a description of the operation before the exception goes
				// back up to the caller.
				e.Source="Obteneción de certificados digitales desde base de datos (getCertificado)";
				throw e;
			}
		}
		internal X509Certificate2 getCertificado(byte[] certificado,String contraseña) {
			return new X509Certificate2(certificado,contraseña);
		}
		internal X509Certificate2 getCertificado(Obj_Certificado codCertificado) {
			// Exact match on the code with vigentes false, so expired certificates are found too.
			// A matching row must exist, because Rows[0] throws on an empty table.
			DataTable certificado=this.getCertificados(codCertificado.CodCertificado.ToString(),"Código Certificado",false,"");
			return this.getCertificado((Byte[])certificado.Rows[0]["Certificado"],new S_Cifrado().Desencriptar(certificado.Rows[0]["Contraseña Certificado"].ToString()));
		}
		internal X509Certificate2 getCertificado(Obj_Empresa empresa) {
			String filtroAdicional=String.Empty;
			// Only one filter applies, in this order: company code, then RUT joined to DV with a
			// dash, then razón social. Single quotes are doubled in the text filters.
			if(empresa.CodEmpresa.ToString()!=String.Empty)
				filtroAdicional=" and [Código Certificado] in (select COD_CERTIFICADO from EMPRESA where COD_EMPRESA="+empresa.CodEmpresa?.ToString()+")";
			else if(empresa.RutCompleto.ToString()!=String.Empty)
				filtroAdicional=" and [Código Certificado] in (select COD_CERTIFICADO from EMPRESA where (Convert(varchar,RUT)+'-'+DV)='"+empresa.RutCompleto?.ToString()?.Replace("'","''")+"')";
			else if(empresa.RazonSocial.ToString()!=String.Empty)
				filtroAdicional=" and [Código Certificado] in (select COD_CERTIFICADO from EMPRESA where RAZON_SOCIAL='"+empresa.RazonSocial?.ToString()?.Replace("'","''")+"')";
			// With an empty value and "Cualquiera", only filtroAdicional narrows the rows. If no
			// company field is set, this is the latest-expiring certificate of all.
			DataTable certificado=this.getCertificados("","Cualquiera",false,filtroAdicional);
			return this.getCertificado((Byte[])certificado.Rows[0]["Certificado"],new S_Cifrado().Desencriptar(certificado.Rows[0]["Contraseña Certificado"].ToString()));
		}

		internal void setCertificado(Obj_Certificado ce) {
			SqlConnection conn=null;
			SqlTransaction transaction = null;
			try{
				conn = S_ConexionBD.getConexion();
				conn.Open();
				// The procedure runs inside this transaction, and Commit is reached only if
				// ExecuteNonQuery does not throw.
				transaction = conn.BeginTransaction();
				SqlCommand cmd = new SqlCommand();
				cmd.Connection = conn;
				cmd.Transaction=transaction;
				cmd.CommandType = System.Data.CommandType.StoredProcedure;
				cmd.CommandText = "dbo.setCertificado";
				cmd.Parameters.Add("@COD_CERTIFICADO",System.Data.SqlDbType.Decimal).Value = ce.CodCertificado;
				cmd.Parameters.Add("@NOMBRE_DESCRIPTIVO",System.Data.SqlDbType.VarChar).Value = ce.NombreDescriptivo;
				cmd.Parameters.Add("@NUMERO_SERIE",System.Data.SqlDbType.VarChar).Value = ce.NumeroSerie;
				cmd.Parameters.Add("@EMITIDO_PARA",System.Data.SqlDbType.VarChar).Value = ce.EmitidoPara;
				cmd.Parameters.Add("@RUT_PARA",System.Data.SqlDbType.VarChar).Value = ce.RutPara;
				cmd.Parameters.Add("@EMITIDO_POR",System.Data.SqlDbType.VarChar).Value = ce.EmitidoPor;
				cmd.Parameters.Add("@VALIDO_DESDE",System.Data.SqlDbType.DateTime).Value = ce.ValidoDesde;
				cmd.Parameters.Add("@VALIDO_HASTA",System.Data.SqlDbType.DateTime).Value = ce.ValidoHasta;
				cmd.Parameters.Add("@CERTIFICADO",System.Data.SqlDbType.VarBinary).Value = ce.CertificadoByte;
				cmd.Parameters.Add("@CONTRASENA_CERTIFICADO",System.Data.SqlDbType.VarChar).Value = ce.Contrasena;
				cmd.Parameters.Add("@VIGENTE",System.Data.SqlDbType.Bit).Value = ce.Vigente;
				cmd.ExecuteNonQuery();
				transaction.Commit();
			}catch(SqlException e){
				Console.WriteLine(e.Message);
				e.Source="Guardado de certificado digital en la base de datos (setCertificado)";
				throw e;
			}catch (Exception e){
				Console.WriteLine(e.Message);
				e.Source="Guardado de certificado digital en la base de datos (setCertificado)";
				throw e;
			}finally{
				// The null check covers a failure in getConexion, which happens before conn is
				// assigned.
				if(conn != null)
					conn.Close(); 
			}
		}

	}
}
