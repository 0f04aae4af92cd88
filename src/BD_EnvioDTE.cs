/*
 * Records electronic tax document (DTE) submissions in SQL Server and follows them up. It asks SII
 * for a token with a certificate, saves a submission through the setEnvioDTE stored procedure, and
 * links invoices, notes and dispatch guides to it. It also emails the XML and PDFs to the client.
 * ComprobarResultadosEnvioDTE finds pending submissions, matches their track IDs in SII mails,
 * stores the attached results through the same procedure with the 'Resultado' option, and alerts
 * the sales manager. Database writes run in a transaction on a connection opened here and closed
 * in finally; failures are rethrown with a Spanish message in Source, while the mail routines only
 * report them.
 */
using dte;
using static dte.Tipos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Util;

namespace Ventas
{
    /// <summary>
    /// Holds no fields: every method gets its connection from S_ConexionBD or from a caller
    /// argument, so a new instance can be created wherever one is needed.
    /// </summary>
    public class BD_EnvioDTE
    {
        /// <summary>
        /// Retorna El Token desde el SII
        /// </summary>
        /// <param name="certificado"></param>
        /// <returns></returns>
        internal string getToken(X509Certificate2 certificado)
        {
            string token = string.Empty;
            try
            {
                // Production is the default; only the user named admin is offered the
                // certification environment, and the choice is set on Helper before GetToken is
                // called.
                Helper.AmbienteSii = AmbienteSii.PRODUCCION;
                if (S_NivelAcceso.Nombre_Usuario == "admin")
                {
                    if (DialogResult.Yes == new S_Excepcion().Pregunta("¿Usar servidor de certificacion (pruebas)?", "¿Server de pruebas?"))
                        Helper.AmbienteSii = AmbienteSii.CERTIFICACION;
                }
                // For admin, staying on production needs a second confirmation; answering No
                // throws, and the catch below relabels that exception like any other token
                // failure.
                if (Helper.AmbienteSii == AmbienteSii.PRODUCCION && S_NivelAcceso.Nombre_Usuario == "admin")
                {
                    if (DialogResult.No == new S_Excepcion().Pregunta("Esta conectado al servidor SII: palena\n¿Desea continuar?", "Server palena!!!"))
                        throw new Exception("No usar servidor palena para pruebas");
                }
                token = Helper.GetToken(certificado);
            }
            catch (Exception ex)
            {
                // The same exception object is rethrown with Source replaced by this message, so
                // callers receive the original message text plus a readable context.
                ex.Source = "Error al obtener el token desde SII.";
                throw ex;
            }

            return token;
        }
        /// <summary>
        /// Guardar Envio en la BD
        /// </summary>
        /// <param name="en">Envio DTE</param>
        /// <returns>retorna el codigo de envio en la BD</returns>
        internal string setEnvioDTE(Obj_EnvioDTE en, string opcion)
        {
            // Sends every field of the envio plus the opcion string to setEnvioDTE in one
            // transaction. The first column of the rows the procedure returns is written back into
            // en.CodEnvioDTE, which is the return value.
            SqlConnection con = null;
            SqlTransaction tr = null;

            try
            {
                con = S_ConexionBD.getConexion();
                con.Open();
                tr = con.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.Transaction = tr;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "setEnvioDTE";
                // These parameter names must stay identical to the ones the list overload sends,
                // since both call the same procedure.
                cmd.Parameters.Add("@COD_ENVIODTE", SqlDbType.Decimal).Value = en.CodEnvioDTE;
                cmd.Parameters.Add("@RUT_EMISOR", SqlDbType.VarChar).Value = en.RutEmisor;
                cmd.Parameters.Add("@RAZON_SOCIAL_EMISOR", SqlDbType.VarChar).Value = en.RazonSocialEmisor;
                cmd.Parameters.Add("@RUT_ENVIA", SqlDbType.VarChar).Value = en.RutEnvia;
                cmd.Parameters.Add("@RUT_RECEPTOR", SqlDbType.VarChar).Value = en.RutReceptor;
                cmd.Parameters.Add("@RAZON_SOCIAL_RECEPTOR", SqlDbType.VarChar).Value = en.RazonSocialReceptor;
                cmd.Parameters.Add("@RUT_CLIENTE", SqlDbType.VarChar).Value = en.RutCliente;
                cmd.Parameters.Add("@RAZON_SOCIAL_CLIENTE", SqlDbType.VarChar).Value = en.RazonSocialCliente;
                cmd.Parameters.Add("@EMAIL_CLIENTE", SqlDbType.VarChar).Value = en.EmailCliente;
                cmd.Parameters.Add("@FECHA_ENVIO", SqlDbType.DateTime).Value = en.FechaEnvio;
                cmd.Parameters.Add("@ENVIODTE", SqlDbType.VarChar).Value = en.EnvioDTEXML_SinDeclaracion;
                cmd.Parameters.Add("@RECEPCION", SqlDbType.Xml).Value = en.RespuestaXML;
                cmd.Parameters.Add("@STATUS", SqlDbType.VarChar).Value = en.Status;
                cmd.Parameters.Add("@TRACK_ID", SqlDbType.VarChar).Value = en.TrackID;
                cmd.Parameters.Add("@RESULTADO", SqlDbType.VarChar).Value = en.Resultado;
                cmd.Parameters.Add("@RESULTADO_XML", SqlDbType.Xml).Value = en.ResultadoXML;
                cmd.Parameters.Add("@FACTOR_ACEPTACION", SqlDbType.Decimal).Value = en.FactorAceptacion;
                cmd.Parameters.Add("@FECHA_RESULTADO", SqlDbType.DateTime).Value = en.FechaResultado;
                cmd.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value = en.Vigente;
                // opcion selects what the procedure does; the list overload always passes
                // 'Resultado' with only the result fields filled.
                cmd.Parameters.Add("@opcion", SqlDbType.VarChar).Value = opcion;

                SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    // With several rows only the last value is kept; with no rows CodEnvioDTE
                    // keeps the value passed in, which is then returned.
                    en.CodEnvioDTE = dr[0];
                }

                // The reader is closed before Commit so no open reader is left on the connection
                // that owns the transaction.
                dr.Close();



                tr.Commit();
            }
            catch (SqlException sqlex)
            {
                Console.WriteLine(sqlex.Message);
                // 2627 is SQL Server's unique or primary key violation, reported to the user as an
                // envio that already exists.
                if (sqlex.Number == 2627)
                    sqlex.Source = "El envio DTE ya existe!";
                else
                    sqlex.Source = "Error al guardar el envio DTE";
                throw sqlex;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                ex.Source = "Error al guardar el envio DTE";
                throw ex;
            }
            finally
            {
                // Any path that skips Commit closes the connection with the transaction still
                // open, so SQL Server rolls it back.
                if (con != null)
                    con.Close();
            }
            // Reached only after a successful commit; the code is returned as its ToString text.
            return en.CodEnvioDTE.ToString();
        }

        /// <summary>
        /// Stores the SII result of every envio in the list in a single transaction, so one failing
        /// row leaves none of the list saved. A null con is replaced by a new connection. A
        /// supplied one must not be open yet, because Open is called on it, and it is closed in
        /// finally.
        /// </summary>
        internal void setEnvioDTE(List<Obj_EnvioDTE> lista, SqlConnection con)
        {
            SqlTransaction tr = null;

            try
            {
                if (con == null)
                    con = S_ConexionBD.getConexion();

                con.Open();
                tr = con.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.Transaction = tr;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "setEnvioDTE";

                // The first six parameters change per envio and are filled in the loop; the rest
                // are fixed to DBNull so the procedure receives the same twenty names the
                // single-envio overload sends.
                cmd.Parameters.Clear();
                cmd.Parameters.Add("@COD_ENVIODTE", SqlDbType.Decimal);
                cmd.Parameters.Add("@RESULTADO", SqlDbType.VarChar);
                cmd.Parameters.Add("@RESULTADO_XML", SqlDbType.Xml);
                cmd.Parameters.Add("@FACTOR_ACEPTACION", SqlDbType.Decimal);
                cmd.Parameters.Add("@FECHA_RESULTADO", SqlDbType.DateTime);
                cmd.Parameters.Add("@opcion", SqlDbType.VarChar);

                cmd.Parameters.Add("@RUT_EMISOR", SqlDbType.VarChar).Value = DBNull.Value;
                cmd.Parameters.Add("@RAZON_SOCIAL_EMISOR", SqlDbType.VarChar).Value = DBNull.Value;
                cmd.Parameters.Add("@RUT_ENVIA", SqlDbType.VarChar).Value = DBNull.Value;
                cmd.Parameters.Add("@RUT_RECEPTOR", SqlDbType.VarChar).Value = DBNull.Value;
                cmd.Parameters.Add("@RAZON_SOCIAL_RECEPTOR", SqlDbType.VarChar).Value = DBNull.Value;
                cmd.Parameters.Add("@RUT_CLIENTE", SqlDbType.VarChar).Value = DBNull.Value;
                cmd.Parameters.Add("@RAZON_SOCIAL_CLIENTE", SqlDbType.VarChar).Value = DBNull.Value;
                cmd.Parameters.Add("@EMAIL_CLIENTE", SqlDbType.VarChar).Value = DBNull.Value;
                cmd.Parameters.Add("@FECHA_ENVIO", SqlDbType.DateTime).Value = DBNull.Value;
                cmd.Parameters.Add("@ENVIODTE", SqlDbType.VarChar).Value = DBNull.Value;
                cmd.Parameters.Add("@RECEPCION", SqlDbType.Xml).Value = DBNull.Value;
                cmd.Parameters.Add("@STATUS", SqlDbType.VarChar).Value = DBNull.Value;
                cmd.Parameters.Add("@TRACK_ID", SqlDbType.VarChar).Value = DBNull.Value;
                cmd.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value = DBNull.Value;

                // One command and its parameter objects are reused and only their values change.
                // An empty list executes nothing and commits an empty transaction.
                foreach (Obj_EnvioDTE en in lista)
                {
                    cmd.Parameters["@COD_ENVIODTE"].Value = en.CodEnvioDTE;
                    cmd.Parameters["@RESULTADO"].Value = en.Resultado;
                    cmd.Parameters["@RESULTADO_XML"].Value = en.ResultadoXML;
                    cmd.Parameters["@FACTOR_ACEPTACION"].Value = en.FactorAceptacion;
                    cmd.Parameters["@FECHA_RESULTADO"].Value = en.FechaResultado;
                    cmd.Parameters["@opcion"].Value = "Resultado";
                    cmd.ExecuteNonQuery();
                }

                tr.Commit();
            }
            catch (SqlException sqlex)
            {
                Console.WriteLine(sqlex.Message);
                if (sqlex.Number == 2627)
                    sqlex.Source = "El envio DTE ya existe!";
                else
                    sqlex.Source = "Error al guardar el o los envios DTE";
                throw sqlex;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                ex.Source = "Error al guardar el o los envios DTE";
                throw ex;
            }
            finally
            {
                // This closes the connection even when the caller supplied it.
                if (con != null)
                    con.Close();
            }
        }

        /// <summary>
        /// Retorna la tabla ENVIO_DTE
        /// </summary>
        /// <returns>ENVIO_DTE</returns>
        internal DataTable getEnvioDTE(string filtroValor, string columna, bool vigente, string filtroAdicional, string orderBy, bool top200, SqlConnection con)
        {
            // Delegates to ConsultaBD.BuscarCualquierColumna on the getEnvioDTE source, passing
            // the column, value, extra filter, ordering, top200 flag and 'Código EnvioDTE'
            // straight through.
            try
            {
                // vigente travels as text here: the word 'Vigente' when true and an empty string
                // otherwise.
                string vig = "";
                if (vigente)
                    vig = "Vigente";

                // A null connection is replaced by the default one; ComprobarResultadosEnvioDTE
                // passes the getConexion2 connection instead.
                if (con == null)
                    con = S_ConexionBD.getConexion();

                return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, vig, filtroAdicional, orderBy, "getEnvioDTE", "Código EnvioDTE", top200, con);
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener el envio DTE (getEnvioDTE)";
                throw ex;
            }

        }

        /// <summary>
        /// Checks pending envios: those in force, with Status '0', no Resultado yet and sent within
        /// 15 days. It looks for SII mails naming each Track ID, saves their attachments as results
        /// and notifies about envios accepted below 1. Every exception ends up in the catch and is
        /// only written to the console, so the envios that were not saved stay pending.
        /// </summary>
        internal async Task ComprobarResultadosEnvioDTE()
        {
            try
            {
                // The extra filter is SQL text: GETDATE()-15 limits the rows to the last 15 days,
                // the same window used for the mail search below.
                DataTable enviosPendientes = getEnvioDTE("", "Cualquiera", true, " and Resultado is null and Status='0' and [Fecha Envío]>GETDATE()-15", "order by [Fecha Envío] desc", true, S_ConexionBD.getConexion2());

                if (enviosPendientes.Rows.Count > 0)
                {
                    Util.Email emailManager = StaticHelper.GetEmailConfigSistema();
                    // Mails are read once, from Inbox with 'sii.cl' and a start date 15 days back,
                    // and then searched in memory for every pending row.
                    List<EmailMensaje> emails = await emailManager.GetEmails("Inbox", "sii.cl", null, null, false, DateTime.Now.AddDays(-15));
                    List<Obj_EnvioDTE> lista = new List<Obj_EnvioDTE>();
                    List<Obj_EnvioDTE> noAceptados = new List<Obj_EnvioDTE>();

                    foreach (DataRow dr in enviosPendientes.Rows)
                    {
                        string track = dr["Track ID"].ToString();
                        // A match is any mail whose subject or body contains the track ID. One
                        // envio may match several mails and then gets one result object per mail,
                        // all with the same code, saved in that order.
                        var resultados = emails.Where(m => m.Asunto.Contains(track) || m.Mensaje.Contains(track)).ToList();
                        foreach (var men in resultados)
                        {
                            Obj_EnvioDTE e = new Obj_EnvioDTE();
                            e.CodEnvioDTE = dr["Código EnvioDTE"].ToString();
                            if (men.Adjuntos.Count > 0)
                            {
                                foreach (EmailAdjunto attachment in men.Adjuntos)
                                {
                                    // Attachment bytes are decoded with code page 28591
                                    // (ISO-8859-1), which maps each byte to one character. A name
                                    // containing .txt fills Resultado and one containing .xml
                                    // fills ResultadoXML; a later attachment of the same kind
                                    // overwrites an earlier one.
                                    string contenido = System.Text.Encoding.GetEncoding(28591).GetString(attachment.Adjunto);
                                    if (attachment.NombreArchivo.Contains(".txt"))
                                        e.Resultado = contenido;
                                    else if (attachment.NombreArchivo.Contains(".xml"))
                                        e.ResultadoXML = contenido;
                                }
                            }
                            // A matching mail without attachments still adds an entry, with the
                            // result fields left as the Obj_EnvioDTE constructor sets them.
                            lista.Add(e);
                            // An envio counts as not accepted only when FactorAceptacion has
                            // non-empty text below 1, e.g. '0.5'. Text that decimal.Parse rejects
                            // throws and ends the whole check in the catch.
                            if (e.FactorAceptacion.ToString() != string.Empty)
                                if (decimal.Parse(e.FactorAceptacion.ToString()) < 1)
                                    noAceptados.Add(e);
                        }

                    }

                    // Results are saved before any mail goes out, so a failed save also skips the
                    // notification.
                    if (lista.Count > 0)
                        setEnvioDTE(lista, S_ConexionBD.getConexion2());

                    if (noAceptados.Count > 0)
                        await notificarJefeVentas(noAceptados);
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so the returned task always completes
                // successfully.
                Console.WriteLine(ex.StackTrace + ex.Message);
            }
        }

        /// <summary>
        /// Sends one mail per not-accepted envio to Obj_Parametros.CorreoJefeVentas, giving its
        /// code and Resultado text. A null or empty list returns at once.
        /// </summary>
        internal async Task notificarJefeVentas(List<Obj_EnvioDTE> noAceptados)
        {
            if (noAceptados == null || noAceptados.Count == 0) return;

            try
            {
                Util.Email eml = StaticHelper.GetEmailConfigSistema();
                // Select with an async lambda starts each send when the sequence is enumerated;
                // Task.WhenAll enumerates it and waits for every send.
                var tareasEnvio = noAceptados.Select(async e =>
                {
                    var men = new EmailMensaje
                    {
                        De = new System.Net.Mail.MailAddress("sistema@empresa.example", "Sistemas"),
                        Para = new List<System.Net.Mail.MailAddress>
            {
                new System.Net.Mail.MailAddress(Obj_Parametros.CorreoJefeVentas)
            },
                        Asunto = $"Sistema de Ventas: Envio DTE {e.CodEnvioDTE} tiene rechazo o reparo",
                        Mensaje = "Puede revisar el Envio DTE en Documentos > Envios DTE...\n" +
                                     $"Código EnvioDTE: {e.CodEnvioDTE}\n\n" +
                                     $"Mensaje:\n{e.Resultado}\n\n" +
                                     $"Este es un correo generado automáticamente, favor no responder.",
                        ResponderA = new List<System.Net.Mail.MailAddress>
            {
                new System.Net.Mail.MailAddress(Obj_Parametros.CorreoJefeVentas)
            }
                    };
                    await eml.EnviarEmail(men);
                });

                // If any send fails, including a bad manager address rejected by MailAddress,
                // WhenAll throws and the catch only writes a console line.
                await Task.WhenAll(tareasEnvio);
            }
            catch
            {
                Console.WriteLine("Error al notificar al jefe de ventas");
            }
        }

        /// <summary>
        /// Queries the getDTE source. The column 'Cualquiera' runs the BuscarCualquierColumna
        /// procedure over all columns, and any other column name filters only that column with
        /// LIKE. filtroAdicional and orderBy are used as SQL fragments, e.g. ' and Tipo=33' and '
        /// order by Folio'.
        /// </summary>
        internal DataTable getDTE(string filtroValor, string columna, bool vigente, string filtroAdicional, string orderBy)
        {
            try
            {
                SqlCommand comando = new SqlCommand();
                comando.Connection = S_ConexionBD.getConexion();
                // Unlike getEnvioDTE, vigente becomes the SQL fragment ' and Vigente=1' here.
                string vigente_ = "";
                if (vigente)
                    vigente_ = " and Vigente=1";

                if (filtroAdicional == null)
                    filtroAdicional = "";

                if (columna.Equals("Cualquiera"))
                {
                    comando.CommandType = CommandType.StoredProcedure;
                    comando.CommandText = "BuscarCualquierColumna";
                    comando.Parameters.Add("@buscarTermino", SqlDbType.VarChar).Value = filtroValor;
                    comando.Parameters.Add("@tabla", SqlDbType.VarChar).Value = "getDTE";
                    comando.Parameters.Add("@vigente", SqlDbType.VarChar).Value = vigente_;
                    comando.Parameters.Add("@filtrosAdicionales", SqlDbType.VarChar).Value = filtroAdicional;
                    // The procedure search never asks for the top-200 limit.
                    comando.Parameters.Add("@top200", SqlDbType.Bit).Value = false;
                    comando.Parameters.Add("@orderBy", SqlDbType.VarChar).Value = orderBy;
                }
                else
                {
                    comando.Parameters.Add("@filtroValor", SqlDbType.VarChar).Value = filtroValor ?? "";
                    // Column 'Folio' gives " and [Folio] like '%' + @filtroValor + '%'". The value
                    // stays a parameter, and any ']' in the column name is doubled so it can't
                    // close the bracket. The always-true [Código Documento]=[Código Documento]
                    // lets every following fragment start with ' and'.
                    filtroValor = " and [" + columna.Replace("]", "]]") + "] like '%' + @filtroValor + '%'";
                    comando.CommandText = "select * from getDTE where [Código Documento]=[Código Documento] " + filtroValor + vigente_ + filtroAdicional + orderBy;
                }

                return new S_ConsultasGenericas().Consultas_2_Dimensiones_DT(comando);
            }
            catch (Exception ex)
            {
                ex.Source = "Error al obtener los DTE (getDTE)";
                throw ex;
            }
        }

        /// <summary>
        /// Asocia los documentos al envio DTE en la BD
        /// </summary>
        /// <param name="docs">contiene codigo documentos de las facturas a buscar y el codigo de envio dte para setear al envio dte en la bd</param>
        internal void actualizarDocumentos(DataTable docs, Obj_EnvioDTE edte)
        {
            // Sets COD_ENVIODTE on every document row of docs in one transaction, so a failure on
            // any row saves none of them. The table follows the row's 'Tipo': invoice type codes
            // update factura, note type codes update nota and '52' updates guia_despacho. docs
            // needs 'Código' and 'Tipo' columns.
            SqlConnection con = null;
            SqlTransaction tr = null;

            try
            {
                string documentos = string.Empty;

                con = S_ConexionBD.getConexion();

                con.Open();
                tr = con.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.Transaction = tr;
                cmd.Parameters.Add("@CodE", SqlDbType.Decimal);
                cmd.Parameters.Add("@CodD", SqlDbType.Decimal);
                foreach (DataRow dr in docs.Rows)
                {
                    // The envio code is the same for every row, while the document code is passed
                    // as text into a Decimal parameter.
                    cmd.Parameters["@CodE"].Value = edte.CodEnvioDTE;
                    cmd.Parameters["@CodD"].Value = dr["Código"].ToString();
                    // A new BD_Util is created for each check, and the note list is consulted only
                    // when the type is not an invoice type.
                    if (new BD_Util().getCodigosTipoDTfacturas().Contains(dr["Tipo"].ToString()))
                    {
                        cmd.CommandText = "update factura set COD_ENVIODTE=@codE where cod_factura=@CodD ; ";
                    }
                    else if (new BD_Util().getCodigosTipoDTnotas().Contains(dr["Tipo"].ToString()))
                    {
                        cmd.CommandText = "update nota set COD_ENVIODTE=@CodE where cod_nota=@CodD; ";
                    }
                    else if (dr["Tipo"].ToString() == "52")
                    {
                        cmd.CommandText = "update guia_despacho set COD_ENVIODTE=@CodE where cod_guia=@CodD; ";
                    }
                    cmd.ExecuteNonQuery();
                }


                // Commit happens only after every row has been updated.
                tr.Commit();
            }
            catch (SqlException sqlex)
            {
                Console.WriteLine(sqlex.Message);
                if (sqlex.Number == 2627)
                    sqlex.Source = "Documento ya existe!";
                else
                    sqlex.Source = "Error al guardar";
                throw sqlex;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                ex.Source = "Error al guardar";
                throw ex;
            }
            finally
            {
                if (con != null)
                    con.Close();
            }
        }

        /// <summary>
        /// Mails the client the envio XML and every file in ArchivosPDF from the billing account,
        /// with a body listing each document. Nothing is rethrown: a failure is shown through
        /// Util.Mensaje, so callers see only that message.
        /// </summary>
        internal async Task notificarCliente(Obj_EnvioDTE edte, bool mostrarMensajeDeExito)
        {
            try
            {
                Util.Email eml = StaticHelper.GetEmailConfigFacturacion();
                EmailMensaje men = new EmailMensaje();
                men.De = new System.Net.Mail.MailAddress("facturacion@empresa.example", "Sistema de Facturación");
                // EmailCliente must hold one valid address; otherwise MailAddress throws and the
                // catch reports it.
                men.Para = new List<System.Net.Mail.MailAddress> { new System.Net.Mail.MailAddress(edte.EmailCliente.ToString()) };
                men.Asunto = $" Envio Documento Tributario Electrónico de {edte.RazonSocialEmisor} (Cod {edte.CodEnvioDTE})";

                // Construcción del mensaje con StringBuilder.
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("Se adjunta documento tributario electrónico:");
                sb.AppendLine($"Emisor: {edte.RazonSocialEmisor}");
                sb.AppendLine($"Rut Emisor: {edte.RutEmisor}");
                sb.AppendLine($"Receptor: {edte.RazonSocialCliente}");
                sb.AppendLine($"Rut Receptor: {edte.RutCliente}");
                sb.AppendLine();

                // Listamos los documentos incluidos en este envío.
                foreach (var arc in edte.ArchivosPDF)
                    sb.AppendLine($"{arc.DescripcionTipoDocumento} N°: {arc.NumeroDocumento} con fecha: {arc.FechaDocumento} y total de ${arc.MontoTotal}");

                // The leading \n plus AppendLine leaves a blank line before the closing note.
                sb.AppendLine("\nEste es un correo generado automáticamente por el sistema.");
                men.Mensaje = sb.ToString();

                // Si hay un correo de Jefe de Ventas parametrizado, se usa para responder.
                if (!string.IsNullOrEmpty(Obj_Parametros.CorreoJefeVentas))
                    men.ResponderA = new List<System.Net.Mail.MailAddress>
            {
                new System.Net.Mail.MailAddress(Obj_Parametros.CorreoJefeVentas)
            };

                // Ahora llenamos la lista de adjuntos.
                List<EmailAdjunto> Adjuntos = new List<EmailAdjunto>();

                // 1) Adjuntamos el XML
                Adjuntos.Add(new EmailAdjunto
                {
                    Adjunto = Utilidades.GetBytesDesdeString(edte.EnvioDTEXML.ToString()),
                    NombreArchivo = "Envio_DTE_" + edte.CodEnvioDTE.ToString() + ".xml",
                });

                // 2) Adjuntamos los PDFs (u otros archivos) directamente
                //    usando la propiedad DatosArchivo del objeto Obj_Archivo.
                foreach (var a in edte.ArchivosPDF)
                {
                    // Each file is attached as NombreArchivo + '.' + ExtensionArchivo, e.g. 'F123'
                    // and 'pdf' give 'F123.pdf'; the XML goes first as Envio_DTE_ followed by the
                    // code.
                    Adjuntos.Add(new EmailAdjunto
                    {
                        Adjunto = a.DatosArchivo,  // directamente el array de bytes
                        NombreArchivo = a.NombreArchivo.ToString() + "." + a.ExtensionArchivo.ToString()
                    });
                }

                // The list replaces any attachments the message held.
                men.Adjuntos = Adjuntos;

                // Enviamos el correo.
                await eml.EnviarEmail(men);

                // Mensaje de confirmación (si procede)
                if (mostrarMensajeDeExito)
                    new Util.Mensaje("Se ha enviado un email al cliente con el EnvioDTE", null);
            }
            catch (Exception ex)
            {
                // The error text lists the type and number of every document in the envio, so the
                // user can tell which documents did not reach the client.
                var detalleDocumentos = string.Join("\n", edte.ArchivosPDF
      .Select(a => $"{a.DescripcionTipoDocumento} N°: {a.NumeroDocumento}"));

                new Util.Mensaje(TipoMensaje.Error,
                    $"Error al notificar al cliente\nReceptor: {edte.RazonSocialReceptor}\n\n{detalleDocumentos}\n\nError: {ex.Message}",
                    ex, null);
            }
        }

        /// <summary>
        /// Calls setEmailIntercambio with the envio's email, code and client RUT in its own
        /// transaction. A 2627 unique-key violation is reported as an email that already exists.
        /// </summary>
        internal void cambiarEmailCliente(Obj_EnvioDTE en)
        {
            SqlConnection con = null;
            SqlTransaction tr = null;

            try
            {
                con = S_ConexionBD.getConexion();
                con.Open();
                tr = con.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.Transaction = tr;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "setEmailIntercambio";

                cmd.Parameters.Add("@EMAIL", SqlDbType.VarChar).Value = en.EmailCliente;
                cmd.Parameters.Add("@COD_ENVIODTE", SqlDbType.Decimal).Value = en.CodEnvioDTE;
                cmd.Parameters.Add("@RUT", SqlDbType.VarChar).Value = en.RutCliente;

                cmd.ExecuteNonQuery();
                
                // Commit follows the single procedure call; without it, closing the connection in
                // finally rolls the change back.
                tr.Commit();
            }
            catch (SqlException sqlex)
            {
                Console.WriteLine(sqlex.Message);
                if (sqlex.Number == 2627)
                    sqlex.Source = "Email ya existe!";
                else
                    sqlex.Source = "Error al guardar el email del cliente";
                throw sqlex;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                ex.Source = "Error al guardar el email del cliente";
                throw ex;
            }
            finally
            {
                if (con != null)
                    con.Close();
            }
        }
    }
}
