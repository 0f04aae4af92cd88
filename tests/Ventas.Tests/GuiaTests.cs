/*
 * UI-driven xUnit tests for dispatch guides, run against a seeded test database. Most tests fill
 * G_GuiaDespacho through Llenar, save it through a menu option, then verify through
 * BD_GuiaDespacho or raw SQL. Others build guides directly with GuardarGuia and cover anulment,
 * returns in G_GuiaDespachoDevolucion, printing, value-object conversions and an electronic
 * emitter set up per test. A random guide number set per instance keeps saved guides apart. The
 * constructor opens the session in es-CL, and Dispose closes any G_GuiaDespacho still open, then
 * the main form and the connection, and restores the original culture.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Ventas;
using Xunit;

namespace Ventas.Tests
{
    /// <summary>
    /// Guías de despacho (G_GuiaDespacho en papel y electrónica), anulación y devoluciones
    /// (G_GuiaDespachoDevolucion), sobre los datos de partida de db/50_guias.sql (empresa 1, cliente 1,
    /// productos 1001-1003). Corre con la cultura es-CL, como el programa.
    /// </summary>
    public class GuiaTests : IDisposable
    {
        private readonly CultureInfo cultura = Thread.CurrentThread.CurrentCulture;
        /// <summary>
        /// A value from 100000 to 899999 used as the guide number, so queries by number find only
        /// this test's guide.
        /// </summary>
        private readonly int numero = 100000 + new Random().Next(800000);
        /// <summary>
        /// Initialized before the constructor body runs, so it is created before the culture change
        /// and before BaseDatos.Entrar.
        /// </summary>
        private readonly G_Principal principal = new G_Principal();

        public GuiaTests()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("es-CL", false);
            BaseDatos.Entrar("prueba_guias", 1, 2, 3);
        }

        public void Dispose()
        {
            // ToList copies the open forms first, because disposing a form removes it from
            // Application.OpenForms while the loop runs. Llenar's forms are not wrapped in using,
            // so they are closed here.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f is G_GuiaDespacho).ToList())
                f.Dispose();
            principal.Dispose();
            new BD_Util().Desconectar();
            Thread.CurrentThread.CurrentCulture = cultura;
        }

        /// <summary>Llena G_GuiaDespacho como un usuario: empresa, tipo, cliente y punto de consumo, y productos con cantidad y precio.</summary>
        private G_GuiaDespacho Llenar(string codEmpresa, string tipoDocumento, params object[] productos)
        {
            // productos is read in triples (code, quantity, unit price), so its length must be a
            // multiple of three.
            G_GuiaDespacho g = new G_GuiaDespacho(Listados.Opciones.Insertar, principal);
            g.Show();
            Ventanas.ElegirFila(Dialogos.Control<DataGridView>(g, "dataGridView_empresa"), r => r.Cells["Código Empresa"].Value.ToString() == codEmpresa);
            Dialogos.Control<ComboBox>(g, "comboBox_tipoDocumento").Text = tipoDocumento;
            Dialogos.Control<TextBox>(g, "textBox_numeroGuia").Text = numero.ToString();
            // The client is found by RUT. Its KeyDown handler is invoked with Enter because
            // setting Text alone does not run the search, and the first row is taken.
            Dialogos.Control<TextBox>(g, "textBox_buscarCliente").Text = "77777777";
            Ventanas.Invocar(g, "textBox_buscarCliente_KeyDown", null, new KeyEventArgs(Keys.Enter));
            Ventanas.ElegirFila(Dialogos.Control<DataGridView>(g, "dataGridView_cliente"), r => true);
            Dialogos.Control<ComboBox>(g, "comboBox_puntoConsumo").SelectedIndex = 0;
            Dialogos.Control<ComboBox>(g, "comboBox_chofer").Text = "Juan Pérez";
            Dialogos.Control<TextBox>(g, "textBox_rutChofer").Text = "11111111-1";
            Dialogos.Control<ComboBox>(g, "comboBox_patenteVehiculo").Text = "ABCD12";
            // The carrier RUT gets the check digit computed by BaseDatos.Dv, so it passes the RUT
            // validation.
            Dialogos.Control<TextBox>(g, "textBox_rutTransportista").Text = "76123456-" + BaseDatos.Dv(76123456);
            DataGridView detalle = Dialogos.Control<DataGridView>(g, "dataGridView_detalleGuia");
            for (int i = 0; i < productos.Length; i += 3)
            {
                Dialogos.Control<TextBox>(g, "textBox_buscarProducto").Text = productos[i].ToString();
                Ventanas.Invocar(g, "textBox_buscarProducto_KeyDown", null, new KeyEventArgs(Keys.Enter));
                DataGridView lista = Dialogos.Control<DataGridView>(g, "dataGridView_productos");
                // First throws if the search did not return the product's code, which stops the
                // test at the right step.
                int fila = lista.Rows.Cast<DataGridViewRow>().First(r => r.Cells["Código Producto"].Value.ToString() == productos[i].ToString()).Index;
                // Double-clicking the product row appends it to the detail grid. The new line is
                // the last row, where quantity and price are then written.
                Ventanas.Invocar(g, "dataGridView_productos_CellDoubleClick", null, new DataGridViewCellEventArgs(0, fila));
                detalle.Rows[detalle.Rows.Count - 1].Cells["DGVCantidad"].Value = productos[i + 1];
                detalle.Rows[detalle.Rows.Count - 1].Cells["DGVPrecioUnitario"].Value = productos[i + 2];
            }
            return g;
        }

        private static DataRow Guia(string codGuia)
        {
            // Rows[0] throws when the code does not exist, rather than returning null.
            return new BD_GuiaDespacho().getGuiaDespacho(codGuia, "Código Guía", false, null, false).Rows[0];
        }

        private string CodGuia(string codEmpresa, string tipo)
        {
            // Returns the newest guide of that company and document type, or an empty result if
            // none exists.
            return BaseDatos.Ejecutar("SELECT cod_guia FROM guia_despacho WHERE cod_empresa=" + codEmpresa + " AND tipo_dt=" + tipo +
                " ORDER BY cod_guia DESC LIMIT 1;");
        }

        [Fact]
        public void Guia_en_papel_guardada_en_G_GuiaDespacho_se_lee_con_sus_lineas_y_se_modifica()
        {
            // 2 × 5990 + 3 × 4250 = 11980 + 12750 = 24730 net. IVA is 4698.7, stored rounded as
            // 4699, for a total of 29429.
            G_GuiaDespacho g = Llenar("1", "Guía de Despacho", 1001, 2m, 5990m, 1002, 3m, 4250m);
            // The print helper that opens after saving is closed, so no printing is done.
            Dialogos.Responder("P_PrintHelper", f => f.Close());
            Ventanas.Opcion(g, "Guardar, NO Enviar y NO Imprimir");

            // Type 50 is the paper guide; its number is the test's random number typed in Llenar.
            string cod = BaseDatos.Ejecutar("SELECT cod_guia FROM guia_despacho WHERE cod_empresa=1 AND tipo_dt=50 AND numero_guia=" + numero + ";");
            Assert.Contains("Información: Guía de despacho código " + cod + " guardada con éxito.\nHaga click en aceptar para comenzar la impresión.", Dialogos.Mensajes);
            DataRow guia = Guia(cod);
            Assert.Equal(new object[] { 24730L, 4699L, 29429L, "Camino a Melipilla 9000", "Maipú", "Comercial Los Andes SpA", true },
                new[] { guia["Neto"], guia["Iva"], guia["Total"], guia["Dirección Despacho"], guia["Comuna Despacho"], guia["Razón Social Cliente"], guia["Vigente"] });
            // Index 0 of the consumption-point combo maps to point 1, whose address fills the
            // dispatch address and commune.
            Assert.Equal("1", guia["Código Punto Consumo"].ToString());
            DataTable lineas = new BD_GuiaDespacho().getDetalleGuia(cod, "Código Guía", "");
            Assert.Equal(new[] { "1001 2,00 5990,00 11980", "1002 3,00 4250,00 12750" },
                lineas.Rows.Cast<DataRow>().Select(r => r["Código Producto"] + " " + r["Cantidad"] + " " + r["Precio Unitario"] + " " + r["Precio Total"]));

            // Recién impresa se puede modificar (G_Actualizar la abre así): las líneas se reemplazan.
            using (G_GuiaDespacho e = new G_GuiaDespacho(Listados.Opciones.Actualizar, principal, cod))
            {
                e.Show();
                DataGridView detalle = Dialogos.Control<DataGridView>(e, "dataGridView_detalleGuia");
                Assert.Equal(2, detalle.Rows.Count);
                detalle.Rows.RemoveAt(1);
                detalle.Rows[0].Cells["DGVCantidad"].Value = 1m;
                Dialogos.Responder("P_PrintHelper", f => f.Close());
                Ventanas.Opcion(e, "Guardar, NO Enviar y NO Imprimir");
            }
            Assert.Equal(new object[] { 5990L, 7128L }, new[] { Guia(cod)["Neto"], Guia(cod)["Total"] });
            Assert.Single(new BD_GuiaDespacho().getDetalleGuia(cod, "Código Guía", "").Rows);
        }

        [Fact]
        public void Guia_despachada_por_el_receptor_se_guarda_sin_rut_de_transportista()
        {
            G_GuiaDespacho g = Llenar("1", "Guía de Despacho", 1001, 1m, 1000m);
            // The dispatch type defaults to dispatch by the receiver, and that is the case in
            // which the carrier RUT may be left blank.
            Assert.Equal("Despacho por cuenta del receptor del documento", Dialogos.Control<ComboBox>(g, "comboBox_tipoDespacho").Text);
            Dialogos.Control<TextBox>(g, "textBox_rutTransportista").Text = "";
            Dialogos.Responder("P_PrintHelper", f => f.Close());
            Ventanas.Opcion(g, "Guardar, NO Enviar y NO Imprimir");

            string cod = BaseDatos.Ejecutar("SELECT cod_guia FROM guia_despacho WHERE cod_empresa=1 AND tipo_dt=50 AND numero_guia=" + numero + ";");
            Assert.Contains("Información: Guía de despacho código " + cod + " guardada con éxito.\nHaga click en aceptar para comenzar la impresión.", Dialogos.Mensajes);
            // The blank carrier RUT is stored as NULL, which IFNULL turns into an empty string.
            Assert.Equal("", BaseDatos.Ejecutar("SELECT IFNULL(rut_transportista, '') FROM guia_despacho WHERE cod_guia=" + cod + ";"));
        }

        [Fact]
        public void Guia_impresa_despues_de_la_vista_previa_llega_a_la_impresora()
        {
            // La impresora por omisión es cups-pdf: cada trabajo queda como un PDF en ~/PDF.
            string carpeta = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            // Counts files in the PDF folder under HOME, or 0 while it does not exist; a new file
            // means a job reached the printer.
            Func<int> pdfs = () => Directory.Exists(carpeta) ? Directory.GetFiles(carpeta).Length : 0;
            int antes = pdfs();
            G_GuiaDespacho g = Llenar("1", "Guía de Despacho", 1001, 1m, 1000m);
            // The print helper opens the preview first and refreshes it so the pages render. The
            // DialogForm handler is registered before Imprimir is clicked, so the dialog that
            // click opens is accepted with OK.
            Dialogos.Responder("P_PrintHelper", f =>
            {
                Ventanas.Clic(f, "button_vistaPrevia");
                using (PrintPreviewDialog vista = Application.OpenForms.OfType<PrintPreviewDialog>().Single())
                    vista.PrintPreviewControl.Refresh();
                Dialogos.Responder("DialogForm", d => d.DialogResult = DialogResult.OK);
                Ventanas.Clic(f, "button_imprimir");
            });
            Ventanas.Opcion(g, "Guardar, NO Enviar e Imprimir");
            // Polls up to 50 times at 200 ms, about 10 seconds in all, stopping as soon as a file
            // appears.
            for (int i = 0; i < 50 && pdfs() == antes; i++)
                Thread.Sleep(200);
            Assert.Equal(antes + 1, pdfs());
        }

        [Fact]
        public void Guia_sin_productos_es_rechazada_con_su_mensaje()
        {
            // No triples are passed, so the guide is saved with an empty detail.
            G_GuiaDespacho g = Llenar("1", "Guía de Despacho");
            Ventanas.Opcion(g, "Guardar, NO Enviar y NO Imprimir");

            // Exactly one message is expected, and no row with this number exists.
            Assert.Equal(new[] { "Peligro: La guía de despacho debe tener al menos un producto." }, Dialogos.Mensajes);
            Assert.Equal("", BaseDatos.Ejecutar("SELECT cod_guia FROM guia_despacho WHERE cod_empresa=1 AND tipo_dt=50 AND numero_guia=" + numero + ";"));
            g.Dispose();
        }

        /// <summary>Guía en papel guardada por BD_GuiaDespacho, como lo hace G_GuiaDespacho.</summary>
        private string GuardarGuia(int numeroGuia)
        {
            // Mirrors what the form stores for a paper guide: type 50, 1000 net + 190 IVA = 1190
            // total, and one line of product 1002 for the seeded company and client.
            Obj_GuiaDespacho g = new Obj_GuiaDespacho();
            g.TipoDT = 50;
            g.TipoDespacho = 2;
            g.TipoGuia = 1;
            g.NumeroGuia = numeroGuia;
            g.Fecha = DateTime.Today;
            g.DireccionDespacho = "Calle Los Aromos 456";
            g.ComunaDespacho = "Providencia";
            g.Neto = 1000;
            g.Iva = 190;
            g.OtrosImpuestos = 0;
            g.Total = 1190;
            g.Vigente = true;
            Obj_GuiaDespacho d = new Obj_GuiaDespacho();
            d.CodProducto = 1002;
            d.Producto = "Arroz grado 1";
            d.Tamano = 5;
            d.UnidadMedida = "KG";
            // Detail quantity and price are set as text, as the form's grid cells supply them.
            d.Cantidad = "1";
            d.PrecioUnitarioNeto = "1000";
            g.Detalle = new System.Collections.Generic.List<Obj_GuiaDespacho> { d };
            Obj_Empresa em = new Obj_Empresa();
            em.CodEmpresa = 1;
            Obj_Cliente cl = new Obj_Cliente();
            cl.CodCliente = 1;
            cl.Rut = 77777777;
            cl.Dv = "7";
            cl.RazonSocial = "Comercial Los Andes SpA";
            Obj_Sucursal su = new Obj_Sucursal();
            // CodSucursal is the text "null", which stands for a guide with no branch.
            su.CodSucursal = "null";
            return new BD_GuiaDespacho().setGuiaDespacho(g, em, cl, su, Listados.Opciones.Insertar);
        }

        private static void Anular(string codGuia)
        {
            Obj_Empresa em = new Obj_Empresa();
            em.CodEmpresa = 1;
            Obj_Sucursal su = new Obj_Sucursal();
            su.CodSucursal = "null";
            // Only the guide code is filled; anulment needs nothing else from the guide or client.
            new BD_GuiaDespacho().setGuiaDespacho(new Obj_GuiaDespacho() { CodGuia = codGuia }, em, new Obj_Cliente(), su, Listados.Opciones.Anular);
        }

        [Fact]
        public void Guia_anulada_deja_de_estar_vigente_y_una_facturada_no_se_anula()
        {
            string cod = GuardarGuia(numero);
            Anular(cod);
            Assert.Equal(false, Guia(cod)["Vigente"]);
            // Anulment keeps the detail line and writes an "Anular" entry in registro, labeled
            // with the guide code.
            Assert.Single(new BD_GuiaDespacho().getDetalleGuia(cod, "Código Guía", "").Rows);
            Assert.Equal("Anular", BaseDatos.Ejecutar("SELECT accion FROM registro WHERE documento='Guía de despacho " + cod + "' ORDER BY cod_registro DESC LIMIT 1;"));

            string facturada = GuardarGuia(numero + 1);
            // Any non-null cod_factura marks the guide as invoiced; this blocks anulment, and the
            // guide stays current.
            BaseDatos.Ejecutar("UPDATE guia_despacho SET cod_factura=999999 WHERE cod_guia=" + facturada + ";");
            Exception ex = Assert.ThrowsAny<Exception>(() => Anular(facturada));
            Assert.Contains("asociada a una factura", ex.Message);
            Assert.Equal(true, Guia(facturada)["Vigente"]);
        }

        [Fact]
        public void Devolucion_guardada_en_G_GuiaDespachoDevolucion_se_encuentra_con_getDevoluciones()
        {
            // Both guides are saved the same way; the second acts as the return document and the
            // first as the guide it returns.
            string devuelta = GuardarGuia(numero), devolucion = GuardarGuia(numero + 1);
            using (G_GuiaDespachoDevolucion f = new G_GuiaDespachoDevolucion(Listados.Opciones.Insertar))
            {
                f.Show();
                DataGridView guias = Dialogos.Control<DataGridView>(f, "dataGridView_guias");
                Ventanas.ElegirFila(guias, r => r.Cells["Código Guía"].Value.ToString() == devolucion);
                // The selected guide is made the return document first; the next selection is
                // added as a returned guide.
                Ventanas.Clic(f, "button_guiaDevolucion");
                Ventanas.ElegirFila(guias, r => r.Cells["Código Guía"].Value.ToString() == devuelta);
                Ventanas.Clic(f, "button_agregar");
                Dialogos.Control<DataGridView>(f, "dataGridView_devolucion").Rows[0].Cells["DGVMotivo"].Value = "Cliente cerrado";
                Ventanas.Clic(f, "button_guardar");
            }
            Assert.Equal(new[] { "Información: Devolución de la guía código " + devolucion + " guardada con éxito." }, Dialogos.Mensajes);
            DataRow r0 = new BD_GuiaDespacho().getDevoluciones(devolucion, "Código Guía", "").Rows.Cast<DataRow>().Single();
            // The row carries the returned guide's code and number, today's date as the return
            // date, and the reason typed in.
            Assert.Equal(new object[] { devuelta, numero.ToString(), DateTime.Today, "Cliente cerrado" },
                new object[] { r0["Código Guía Devuelta"].ToString(), r0["Número Guía Devuelta"].ToString(), r0["Fecha Devolución"], r0["Motivo"] });

            // Modificar Devolución... la abre con sus guías devueltas; si una fila falla, no se guarda ninguna.
            using (G_GuiaDespachoDevolucion f = new G_GuiaDespachoDevolucion(Listados.Opciones.Actualizar, devolucion))
            {
                f.Show();
                DataGridView filas = Dialogos.Control<DataGridView>(f, "dataGridView_devolucion");
                Assert.Equal(devuelta, filas.Rows[0].Cells["DGVCodGuia"].Value);
                filas.Rows[0].Cells["DGVMotivo"].Value = "Otro motivo";
                // Adding the return guide as one of its own returned guides makes that row fail on
                // save. The edited reason on the other row is then not stored either.
                Ventanas.ElegirFila(Dialogos.Control<DataGridView>(f, "dataGridView_guias"), r => r.Cells["Código Guía"].Value.ToString() == devolucion);
                Ventanas.Clic(f, "button_agregar");
                Ventanas.Clic(f, "button_guardar");
            }
            Assert.Equal("Cliente cerrado", new BD_GuiaDespacho().getDevoluciones(devolucion, "Código Guía", "").Rows[0]["Motivo"]);

            // La fecha se lee en la cultura del usuario.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US", false);
            using (G_GuiaDespachoDevolucion f = new G_GuiaDespachoDevolucion(Listados.Opciones.Actualizar, devolucion))
            {
                f.Show();
                Dialogos.Control<DataGridView>(f, "dataGridView_devolucion").Rows[0].Cells["DGVFechaDevolucion"].Value = "1/2/2026";
                Ventanas.Clic(f, "button_guardar");
            }
            Assert.Equal(new DateTime(2026, 1, 2), new BD_GuiaDespacho().getDevoluciones(devolucion, "Código Guía", "").Rows[0]["Fecha Devolución"]);
        }

        [Fact]
        public void Detalle_de_guia_con_un_producto_sin_tamano_muestra_el_error()
        {
            DataTable dt = new GH_Guia().getDTDetalleGuia();
            // The size and unit-related columns are left empty, which setDetalleGuia cannot load;
            // it reports an error message instead of throwing.
            dt.Rows.Add("1001", "Aceite de oliva", "", "", "LT", "Abarrote", "1", "5990", "5990", "19", "1138", "5990", "1,2");
            new GH_Guia().setDetalleGuia(dt, new DataGridView());
            Assert.Contains(Dialogos.Mensajes, m => m.StartsWith("Error: Error al cargar el detalle de la guía de despacho."));
        }

        [Fact]
        public void Guia_en_papel_de_50_lineas_se_imprime_en_dos_hojas_para_que_el_pie_quepa_en_la_hoja()
        {
            // Con 50 líneas en una hoja, el pie (chofer, patentes) termina bajo el borde de la hoja (1100).
            Assert.Equal(2, Ventanas.Hojas(new P_GuiaDespacho(), 0, 0, "datosImpresion", Enumerable.Repeat("x", 6).ToList(),
                "datos", Ventanas.Tabla(1, "Fecha Guía", "Razón Social Cliente", "Rut Cliente", "Dirección Despacho", "Comuna Despacho", "Observación"),
                "detalle", Ventanas.Tabla(50, "Cantidad", "Tamaño", "Unidad Medida", "Producto", "Descripción", "Precio Unitario", "Precio Total", "Peso Bruto"),
                "cantidad_registros", 50));
        }

        /// <summary>Empresa propia con certificado y CAF de guías electrónicas (52, folios 1 a 50).</summary>
        private string EmisorElectronico()
        {
            // A new company is created with type 52 allowed, then prepared with a certificate and
            // folios under its own code.
            string cod = BaseDatos.Empresa(50000000 + numero, "Distribuidora " + numero, 52);
            BaseDatos.PrepararEmisor("Guías " + numero, cod, 52);
            return cod;
        }

        [Fact]
        public void Guia_electronica_llega_al_SII_con_su_folio_y_sus_totales()
        {
            string codEmpresa = EmisorElectronico();
            // 10 × 390 = 3900 net, IVA 741, total 4641. The first folio of the new emitter is 1.
            G_GuiaDespacho g = Llenar(codEmpresa, "Guía de Despacho Electrónica", 1001, 10m, 390m);
            Ventanas.Opcion(g, "Guardar, Enviar y NO Imprimir");

            DataRow guia = Guia(CodGuia(codEmpresa, "52"));
            Assert.Equal(new object[] { 1L, 3900L, 741L, 4641L, true }, new[] { Convert.ToInt64(guia["Número Guía"]), guia["Neto"], guia["Iva"], guia["Total"], guia["Eléctronica"] });
            DataRow envio = BaseDatos.Envio(guia["Código EnvioDTE"]);
            Assert.Equal("0", envio["Status"].ToString());
            // The upload must return a numeric Track ID. The client RUT and email are copied into
            // the sending record.
            Assert.Matches("^[0-9]+$", envio["Track ID"].ToString());
            Assert.Equal(new[] { "77777777-7", "dte@losandes.example" }, new[] { envio["Rut Cliente"].ToString(), envio["Email Cliente"].ToString() });
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(envio["EnvioDTE"].ToString());
            XmlNamespaceManager ns = BaseDatos.EspacioSii(doc);
            // Each tag is looked up inside Documento, in the SII namespace, within the sent XML.
            Assert.Equal(new[] { "52", "1", "3900", "741", "4641" }, new[] { "TipoDTE", "Folio", "MntNeto", "IVA", "MntTotal" }
                .Select(n => doc.SelectSingleNode("//s:Documento//s:" + n, ns).InnerText));
        }

        [Fact]
        public void Guia_con_valores_nulos_o_vacios_los_guarda_nulos()
        {
            // Obj_GuiaDespacho(true) builds the object whose setters turn null, DBNull and empty
            // text into DBNull.
            Obj_GuiaDespacho g = new Obj_GuiaDespacho(true);
            g.NumeroGuia = null;
            g.PrecioUnitarioNeto = DBNull.Value;
            g.PrecioLista = null;
            g.FechaLlegada = "";
            g.TipoDespacho = null;
            // This day-first text is parsed under es-CL into a DateTime, while the other
            // properties read back as DBNull.
            g.FechaSalida = "01-12-2026";
            g.DTE = "";
            Assert.Equal(new object[] { DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, new DateTime(2026, 12, 1), DBNull.Value },
                new[] { g.NumeroGuia, g.PrecioUnitarioNeto, g.PrecioLista, g.FechaLlegada, g.FechaSalida, g.DTE });
        }
    }
}
