/*
 * Builds and sends the monthly purchase or sales book of one company. Buscar queries the period's
 * documents and sent-book totals for every company, keeps only the chosen company's rows through
 * deLaEmpresa, and stores the documents in a field. Enviar turns those stored rows into Obj_Libro
 * items and copies them into a Libro whose cover comes from nuevoLibro. It then builds the XML and
 * passes the book to enviarLibro, which records the envío, lets a callback save the book rows,
 * uploads it and records the reply. Buscar must run before Enviar, because Enviar reads only the
 * stored rows.
 */
using dte;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Libro de compras y ventas (IECV): por empresa y periodo muestra los documentos del libro de ventas (facturas y
    /// notas) o del de compras (documentos de proveedores en Compras) y los libros ya enviados; "Enviar" guarda el libro,
    /// lo firma con el certificado de la empresa, lo sube al SII y lo registra como envío DTE.
    /// </summary>
    public partial class G_LibroCompraVenta : Form
    {
        /// <summary>
        /// Last search result, already filtered to one company. It keeps its rows if the combos
        /// change afterwards, while getLibro reads company, period and book settings from the
        /// controls at send time.
        /// </summary>
        private DataTable documentos;

        public G_LibroCompraVenta()
        {
            InitializeComponent();
            try
            {
                this.comboBox_empresa.DataSource = new BD_Empresa().getEmpresas("", "Cualquiera", true, "");
                this.comboBox_empresa.DisplayMember = "Nombre Fantasía";
                this.comboBox_empresa.ValueMember = "Código Empresa";
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se pudieron obtener las empresas.", ex, this);
            }
            this.comboBox_libro.SelectedIndex = 0;
            this.comboBox_tipoLibro.SelectedIndex = 0;
            this.comboBox_tipoEnvio.SelectedIndex = 0;
        }

        private bool compras { get { return this.comboBox_libro.Text == "Compras"; } }

        /// <summary>
        /// Year and month only, as in the "MM-yyyy" picker format. The day is dropped, and getLibro
        /// appends "-01" when it needs a full date.
        /// </summary>
        private string periodo { get { return this.dateTimePicker_periodo.Value.ToString("yyyy-MM"); } }

        /// <summary>
        /// Requires a selected company. With no selection, reading Row fails, and each caller's try
        /// block turns that into an error message.
        /// </summary>
        private DataRow empresa { get { return ((DataRowView)this.comboBox_empresa.SelectedItem).Row; } }

        /// <summary>Las filas de la empresa elegida (las vistas se consultan por periodo).</summary>
        internal static DataTable deLaEmpresa(DataTable dt, DataRow empresa)
        {
            // The period queries return every company's rows, so the company is filtered here on
            // the client. For example, a company code of 3 gives the filter "[Código Empresa] =
            // 3". The filter runs on a copy, so the source table is left unchanged.
            DataView v = new DataView(dt);
            v.RowFilter = "[Código Empresa] = " + Convert.ToInt32(empresa["Código Empresa"]);
            return v.ToTable();
        }

        private void button_buscar_Click(object sender, EventArgs e)
        {
            try
            {
                string orden = "order by [Tipo Documento], [Número Documento]";
                // The two queries take their arguments in a different order: purchases pass the
                // period first, sales pass the field name first.
                if (this.compras)
                    this.documentos = new BD_Estadistica().getDocumentosTributariosCompras(this.periodo, "Periodo", "", orden);
                else
                    this.documentos = new BD_Estadistica().getLibroVentasDetalleDocumento("Periodo", this.periodo, "", orden);
                this.documentos = deLaEmpresa(this.documentos, this.empresa);
                this.dataGridView_documentos.DataSource = this.documentos;
                // Reloads the sent-book totals with the same company and period, so both grids
                // match the search.
                this.cargarLibros();
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se pudieron obtener los documentos del periodo.", ex, this);
            }
        }

        private void cargarLibros()
        {
            string orden = "order by [Código Libro] desc, [Tipo Documento]";
            // Totals are ordered newest book first, and by document type within each book.
            DataTable libros = this.compras ? new BD_Estadistica().getLibroComprasResumenPeriodo("Periodo", this.periodo, "", orden)
                : new BD_Estadistica().getLibroVentasResumenPeriodo("Periodo", this.periodo, "", orden);
            this.dataGridView_libros.DataSource = deLaEmpresa(libros, this.empresa);
        }

        /// <summary>Un Obj_Libro por documento mostrado.</summary>
        private List<Obj_Libro> getLibro()
        {
            List<Obj_Libro> lista = new List<Obj_Libro>();
            foreach (DataRow dr in this.documentos.Rows)
            {
                Obj_Libro l = new Obj_Libro();
                l.CodEmpresa = this.empresa["Código Empresa"];
                // Gives a day-1 date string for the period.
                l.Periodo = this.periodo + "-01";
                l.TipoLibro = this.comboBox_tipoLibro.Text;
                l.TipoEnvio = this.comboBox_tipoEnvio.Text;
                // An empty folio is sent as null rather than as an empty string.
                l.FolioNotificacion = this.textBox_folioNotificacion.Text == string.Empty ? null : this.textBox_folioNotificacion.Text;
                l.TipoDocumento = dr["Tipo Documento"].ToString();
                l.NumeroDocumento = dr["Número Documento"];
                l.FechaDocumento = dr["Fecha Documento"];
                l.FolioAnulado = dr["Anulado"];
                l.TasaImpuesto = dr["Tasa Impuesto"];
                l.MontoExento = dr["Monto Exento"];
                l.MontoNeto = dr["Monto Neto"];
                l.MontoIVA = dr["Monto IVA"];
                l.MontoTotal = dr["Monto Total"];
                // Only purchase rows carry emitter data and the extra tax columns. For sales,
                // those fields stay unset and the receptor is read instead. The Libro_Detalle copy
                // below picks emitter or receptor the same way.
                if (this.compras)
                {
                    l.RutEmisor = dr["Rut Emisor"];
                    l.RazonSocialEmisor = dr["Razón Social Emisor"];
                    l.TipoImpuesto = dr["Tipo Impuesto"];
                    l.CodIVANoRecuperable = dr["Código IVA No Recuperable"];
                    l.MontoIVANoRecuperable = dr["Monto IVA No Recuperable"];
                    l.IVAUsoComun = dr["IVA Uso Común"];
                    l.CodOtroImpuestoConCredito = dr["Código Otro Impuesto"];
                    l.TasaOtroImpuestoConCredito = dr["Tasa Otro Impuesto"];
                    l.MontoOtroImpuestoConCredito = dr["Monto Otro Impuesto Con Crédito"];
                    l.MontoOtroImpuestoSinCredito = dr["Monto Otro Impuesto Sin Crédito"];
                    l.MontoActivoFijo = dr["Monto Activo Fijo"];
                    l.MontoIVAActivoFijo = dr["Monto IVA Activo Fijo"];
                    l.IVANoRetenido = dr["IVA No Retenido"];
                }
                else
                {
                    l.RutReceptor = dr["Rut Receptor"];
                    l.RazonSocialReceptor = dr["Razón Social Receptor"];
                }
                lista.Add(l);
            }
            return lista;
        }

        private void button_enviar_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // This guard also ensures lista[0] exists for the cover below.
                if (this.documentos == null || this.documentos.Rows.Count == 0)
                    throw new Exception("No hay documentos del periodo para el libro; presione Buscar.");
                List<Obj_Libro> lista = this.getLibro();
                // lista[0] supplies the cover's book type, shipment type and notification folio.
                // Every item holds the same values, because getLibro reads them from the same
                // controls.
                Libro libro = nuevoLibro(this.empresa, this.periodo, this.compras ? "COMPRA" : "VENTA", lista[0]);
                foreach (Obj_Libro l in lista)
                    libro.Detalles.Add(new Libro_Detalle
                    {
                        TipoDocumento = l.TipoDocumento, NumeroDocumento = l.NumeroDocumento, Anulado = l.FolioAnulado,
                        TasaImpuesto = l.TasaImpuesto, FechaDocumento = l.FechaDocumento,
                        RutDocumento = this.compras ? l.RutEmisor : l.RutReceptor,
                        RazonSocial = this.compras ? l.RazonSocialEmisor : l.RazonSocialReceptor,
                        MontoExento = l.MontoExento, MontoNeto = l.MontoNeto, MontoIVA = l.MontoIVA, MontoTotal = l.MontoTotal,
                        MontoActivoFijo = l.MontoActivoFijo, MontoIVAActivoFijo = l.MontoIVAActivoFijo,
                        CodIVANoRecuperable = l.CodIVANoRecuperable, MontoIVANoRecuperable = l.MontoIVANoRecuperable,
                        IVAUsoComun = l.IVAUsoComun, CodOtroImpuesto = l.CodOtroImpuestoConCredito,
                        TasaOtroImpuesto = l.TasaOtroImpuestoConCredito, MontoOtroImpuesto = l.MontoOtroImpuestoConCredito,
                        MontoSinCredito = l.MontoOtroImpuestoSinCredito, IVANoRetenido = l.IVANoRetenido
                    });
                libro.crearLibroCompraVentaXML();
                bool compras = this.compras;
                string mensaje = enviarLibro(libro, this.empresa, Tipos.TipoDocumentoEnvioSII.LibroCompraVenta, edte =>
                {
                    // Purchases store every item along with the envío. Sales pass only the first
                    // item, which holds the shared cover data.
                    if (compras)
                        new BD_Estadistica().setLibroCompras(lista, edte, "Guardar");
                    else
                        new BD_Estadistica().setLibroVentas(lista[0], edte, "Guardar");
                });
                // Refreshes the totals so the book just registered appears.
                this.cargarLibros();
                new Mensaje(TipoMensaje.Informacion, mensaje, this);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "No se pudo enviar el libro: " + ex.Message, ex, this);
            }
            finally { this.Cursor = Cursors.Default; }
        }

        /// <summary>Libro con la carátula de la empresa y el periodo (tipo de libro, envío y folio de notificación de l), y el certificado de la empresa.</summary>
        internal static Libro nuevoLibro(DataRow empresa, string periodo, string tipoOperacion, Obj_Libro l)
        {
            Obj_Empresa em = new Obj_Empresa();
            em.CodEmpresa = empresa["Código Empresa"];
            Libro libro = new Libro();
            // The certificate is looked up by company code, while RutEnvia comes from the
            // certificate row named by the company's "Código Certificado". Rows[0] throws if that
            // row is missing.
            libro.Certificado = new BD_Certificado().getCertificado(em);
            libro.Caratula = new Libro_Caratula
            {
                RutEmisorLibro = empresa["Rut Empresa"].ToString(),
                RutEnvia = new BD_Certificado().getCertificados(empresa["Código Certificado"].ToString(), "Código Certificado", false, "").Rows[0]["Rut Certificado"].ToString(),
                PeriodoTributario = periodo,
                FechaResolucion = Convert.ToDateTime(empresa["Fecha Resolución SII"]),
                NumeroResolucion = empresa["Número Resolución SII"].ToString(),
                TipoOperacion = tipoOperacion,
                TipoLibro = l.TipoLibro.ToString(),
                TipoEnvio = l.TipoEnvio.ToString(),
                FolioNotificacion = l.FolioNotificacion
            };
            // Starts empty; the caller adds one detail per document.
            libro.Detalles = new List<Libro_Detalle>();
            return libro;
        }

        /// <summary>
        /// Registra el libro firmado como envío DTE al SII, lo guarda con guardarLibro (que recibe el envío), lo sube al
        /// SII y guarda la recepción. Devuelve el mensaje del SII para el usuario.
        /// </summary>
        internal static string enviarLibro(Libro libro, DataRow empresa, Tipos.TipoDocumentoEnvioSII tipo, Action<Obj_EnvioDTE> guardarLibro)
        {
            Obj_EnvioDTE edte = new Obj_EnvioDTE();
            edte.EnvioDTEXML = libro.LibroFirmado.OuterXml;
            edte.RutEmisor = libro.Caratula.RutEmisorLibro;
            edte.RazonSocialEmisor = empresa["Razón Social"];
            edte.RutEnvia = libro.Caratula.RutEnvia;
            // The receiver is always the tax service, whatever the company.
            edte.RutReceptor = "60803000-K";
            edte.RazonSocialReceptor = "Servicio de Impuestos Internos";
            edte.FechaEnvio = DateTime.Now;
            edte.Vigente = true;
            // Saving first yields CodEnvioDTE before the upload, so the callback can link the book
            // rows to this envío. If the upload throws, the envío and book stay saved without a
            // reply and the exception reaches the caller.
            edte.CodEnvioDTE = new BD_EnvioDTE().setEnvioDTE(edte, "Guardar");
            guardarLibro(edte);
            // The upload result is read as a pair: element 0 is the reply XML stored on the envío,
            // element 1 is the text shown to the user.
            List<string> resultado = Helper.EnviarDocumento(libro.LibroFirmado, new BD_EnvioDTE().getToken(libro.Certificado),
                empresa["Sitio Web"].ToString(), tipo);
            edte.RespuestaXML = resultado[0];
            // The same envío object is saved again with the "Recepcion" option, now carrying the
            // reply XML.
            new BD_EnvioDTE().setEnvioDTE(edte, "Recepcion");
            // The envío code is appended so the user can find the record later.
            return resultado[1] + "\nCódigo EnvioDTE: " + edte.CodEnvioDTE;
        }

        private void button_cerrar_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
