/*
 * Drives the Windows Forms screens for the sales, purchases and dispatch-guide books end to end.
 * Each test seeds rows for its own company, picks that company and the period month in the window,
 * then clicks search and send. It checks the grids, the stored summaries and the signed book XML.
 * The DTE envelope tests save an invoice envelope, open it in G_EnvioDTE, then resend it or mail
 * it to a corrected interchange address. Every test depends on the company and emitter that the
 * constructor creates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Util;
using Ventas;
using Xunit;

namespace Ventas.Tests
{
    /// <summary>
    /// Libros para el SII (ventas, compras, guías) y envíos DTE, por sus ventanas. Cada prueba crea su empresa con
    /// certificado y documentos de noviembre de 2026; las ventanas filtran por la empresa elegida.
    /// </summary>
    public class LibroTests : IDisposable
    {
        /// <summary>
        /// First day of the period month. The seeded documents and the period strings passed to the
        /// summary queries use this same month.
        /// </summary>
        private static readonly DateTime Periodo = new DateTime(2026, 11, 1);
        private readonly int numero;
        private readonly string nombre, codEmpresa;

        /// <summary>
        /// Runs once per test, since xUnit creates a new instance for each one, so every test gets
        /// its own company.
        /// </summary>
        public LibroTests()
        {
            BaseDatos.Entrar("prueba_libro", 1);
            // Draws from 50,000,000 up to 89,999,999. Each run then seeds under a fresh company
            // number and name, and rows left by earlier runs do not match the filters.
            numero = 50000000 + new Random().Next(40000000);
            nombre = "Libros " + numero;
            // Later inserts and filters concatenate the returned code unquoted, so it must be
            // numeric.
            codEmpresa = BaseDatos.Empresa(numero, nombre);
            // Gives the company an emitter setup; the send buttons and G_EnvioDTE rely on it.
            BaseDatos.PrepararEmisor(nombre, codEmpresa);
        }

        public void Dispose()
        {
            // Closes the shared connection opened by BaseDatos.Entrar, so the next test starts
            // disconnected.
            new BD_Util().Desconectar();
        }

        /// <summary>
        /// Every window here lists all companies. Both controls must be set before button_buscar,
        /// or the search uses another company or month.
        /// </summary>
        private void Elegir(Form g)
        {
            Ventanas.Elegir(Dialogos.Control<ComboBox>(g, "comboBox_empresa"), "Código Empresa", codEmpresa);
            // Sets a day inside the month; the tests then expect only that month's documents.
            Dialogos.Control<DateTimePicker>(g, "dateTimePicker_periodo").Value = Periodo.AddDays(9);
        }

        private void SinErrores()
        {
            // Fails if any dialog was titled "Error", and puts all dialog messages in the failure
            // text to show what went wrong.
            Assert.True(!Dialogos.Titulos.Contains("Error"), string.Join("\n", Dialogos.Mensajes));
        }

        /// <summary>
        /// The statistics queries return rows for every company. This keeps only this test's rows,
        /// comparing the code as a number inside the row filter.
        /// </summary>
        private static DataTable DeLaEmpresa(DataTable dt, string codEmpresa)
        {
            return new DataView(dt, "[Código Empresa] = " + codEmpresa, "", DataViewRowState.CurrentRows).ToTable();
        }

        [Fact]
        public void Libro_de_ventas_del_periodo_totaliza_por_tipo_de_documento_y_el_SII_lo_acepta()
        {
            // Invoice 3 falls in the next month, so it must stay out of the book. Grid and summary
            // then hold invoices 1 and 2 plus note 61.
            BaseDatos.Ejecutar("INSERT INTO factura (cod_empresa, tipo_dt, numero_factura, electronica, fecha, rut_cliente, dv_cliente, razon_social_cliente, neto, iva, total_exento, total) VALUES " +
                "(" + codEmpresa + ", 33, 1, 1, '2026-11-05', 12345678, '5', 'Cliente Uno', 10000, 1900, 0, 11900)," +
                "(" + codEmpresa + ", 33, 2, 1, '2026-11-20', 12345678, '5', 'Cliente Uno', 20000, 3800, 1000, 24800)," +
                "(" + codEmpresa + ", 33, 3, 1, '2026-12-01', 12345678, '5', 'Otro mes', 5000, 950, 0, 5950);" +
                "INSERT INTO nota (cod_empresa, tipo_documento, numero_nota, nota_electronica, fecha_nota, rut_cliente, dv_cliente, razon_social_cliente, neto, iva, total_exento, total) VALUES " +
                "(" + codEmpresa + ", 61, 1, 1, '2026-11-25', 12345678, '5', 'Cliente Uno', 5000, 950, 0, 5950);");
            using (G_LibroCompraVenta g = new G_LibroCompraVenta())
            {
                g.Show();
                Elegir(g);
                Ventanas.Clic(g, "button_buscar");
                // The grid shows the two in-month invoices and the note, but not the next-month
                // invoice.
                Assert.Equal(3, Dialogos.Control<DataGridView>(g, "dataGridView_documentos").Rows.Count);
                Ventanas.Clic(g, "button_enviar");
                SinErrores();
                Assert.Equal(2, Dialogos.Control<DataGridView>(g, "dataGridView_libros").Rows.Count);
            }

            // Sorted by document type, so row 0 is type 33. Its envelope code is the one checked
            // below.
            DataTable resumen = DeLaEmpresa(new BD_Estadistica().getLibroVentasResumenPeriodo("Periodo", "2026-11", "", "order by [Tipo Documento]"), codEmpresa);
            // Type 33 sums invoices 1 and 2: exempt 0+1000=1000, net 10000+20000=30000, VAT
            // 1900+3800=5700, total 11900+24800=36700. The note adds a separate type 61 row.
            Assert.Equal(new[] { "33 2 1000 30000 5700 36700", "61 1 0 5000 950 5950" }, resumen.Rows.Cast<DataRow>().Select(r => string.Join(" ",
                r["Tipo Documento"], r["Total Documentos"], r["Monto Exento"], r["Monto Neto"], r["Monto IVA"], r["Monto Total"])));

            // El libro firmado trae los mismos totales, el SII (stand-in) lo recibe y lo da por cuadrado.
            DataRow envio = BaseDatos.Envio(resumen.Rows[0]["Código EnvioDTE"]);
            // A status of "0" is what every envelope check in these tests expects after a
            // successful send.
            Assert.Equal("0", envio["Status"].ToString());
            XmlDocument libro = new XmlDocument();
            libro.LoadXml(envio["EnvioDTE"].ToString());
            // The book's elements are in the SII namespace, so each XPath uses the "s" prefix
            // mapped here.
            XmlNamespaceManager ns = BaseDatos.EspacioSii(libro);
            Assert.Equal("VENTA", libro.SelectSingleNode("//s:Caratula/s:TipoOperacion", ns).InnerText);
            // The XML total for type 33 must match the 36700 in the stored summary.
            Assert.Equal("36700", libro.SelectSingleNode("//s:TotalesPeriodo[s:TpoDoc='33']/s:TotMntTotal", ns).InnerText);
            // An acceptance factor of 1 is what the test name calls an accepted book.
            Assert.Equal(1m, BaseDatos.Resultado(envio["Código EnvioDTE"])["Factor Aceptación"]);
        }

        [Fact]
        public void Libro_de_compras_guarda_los_documentos_del_proveedor_en_Compras()
        {
            // Purchases are keyed by rut_empresa, which takes the raw company number, not
            // codEmpresa. Only the second document has a non-recoverable VAT code and amount.
            BaseDatos.Ejecutar("INSERT INTO Compras.documento_tributario (rut_empresa, tipo_documento, numero_documento, fecha_documento, rut_emisor, " +
                "razon_social_emisor, tasa_impuesto, monto_exento, monto_neto, monto_iva, monto_total, cod_iva_no_recuperable, monto_iva_no_recuperable) VALUES " +
                "(" + numero + ", 33, 501, '2026-11-03', '96543210-1', 'Proveedor Harinas S.A.', 19, 0, 100000, 19000, 119000, NULL, NULL)," +
                "(" + numero + ", 33, 77, '2026-11-15', '77777777-7', 'Ferretería Ñuble Ltda.', 19, 0, 10000, 1900, 11900, 1, 1900);");
            using (G_LibroCompraVenta g = new G_LibroCompraVenta())
            {
                g.Show();
                Elegir(g);
                // Switches the window from its default book to purchases before searching.
                Dialogos.Control<ComboBox>(g, "comboBox_libro").SelectedItem = "Compras";
                Ventanas.Clic(g, "button_buscar");
                Assert.Equal(2, Dialogos.Control<DataGridView>(g, "dataGridView_documentos").Rows.Count);
                Ventanas.Clic(g, "button_enviar");
                SinErrores();
            }

            DataRow resumen = DeLaEmpresa(new BD_Estadistica().getLibroComprasResumenPeriodo("Periodo", "2026-11", "", ""), codEmpresa).Rows.Cast<DataRow>().Single();
            // Net 100000+10000=110000, VAT 19000+1900=20900, non-recoverable VAT 1900 from the
            // second document only, total 119000+11900=130900.
            Assert.Equal("2 110000 20900 1900 130900", string.Join(" ", resumen["Total Documentos"], resumen["Monto Neto"], resumen["Monto IVA"],
                resumen["Monto IVA No Recuperable"], resumen["Monto Total"]));
            DataTable detalle = new BD_Estadistica().getLibroComprasDetalleDocumento("Código Libro", resumen["Código Libro"].ToString(), "", "order by [Número Documento]");
            // 77 sorts before 501, so the order by [Número Documento] compares numbers, not text.
            Assert.Equal(new[] { "77 Ferretería Ñuble Ltda.", "501 Proveedor Harinas S.A." },
                detalle.Rows.Cast<DataRow>().Select(r => r["Número Documento"] + " " + r["Razón Social Emisor"]));
            DataRow envio = BaseDatos.Envio(resumen["Código EnvioDTE"]);
            Assert.Equal("0", envio["Status"].ToString());
            // The non-recoverable VAT code from the seeded row must reach the sent XML.
            Assert.Contains("<CodIVANoRec>1</CodIVANoRec>", envio["EnvioDTE"].ToString());
        }

        [Fact]
        public void Libro_de_guias_del_periodo_separa_ventas_traslados_y_anuladas()
        {
            // Guide 10 is in force with tipo_guia 1. Guide 11 has tipo_guia 5. Guide 12 has
            // tipo_guia 1 but vigente 0, so it counts as annulled.
            BaseDatos.Ejecutar("INSERT INTO guia_despacho (cod_empresa, tipo_dt, numero_guia, electronica, fecha, rut_cliente, dv_cliente, razon_social_cliente, neto, iva, total, tipo_guia, vigente) VALUES " +
                "(" + codEmpresa + ", 52, 10, 1, '2026-11-02', 12345678, '5', 'Cliente Uno', 10000, 1900, 11900, 1, 1)," +
                "(" + codEmpresa + ", 52, 11, 1, '2026-11-09', 12345678, '5', 'Cliente Uno', 3000, 570, 3570, 5, 1)," +
                "(" + codEmpresa + ", 52, 12, 1, '2026-11-10', 12345678, '5', 'Cliente Uno', 4000, 760, 4760, 1, 0);");
            using (G_LibroGuias g = new G_LibroGuias())
            {
                g.Show();
                Elegir(g);
                Ventanas.Clic(g, "button_buscar");
                Assert.Equal(3, Dialogos.Control<DataGridView>(g, "dataGridView_guias").Rows.Count);
                Ventanas.Clic(g, "button_enviar");
                SinErrores();
                DataGridView libros = Dialogos.Control<DataGridView>(g, "dataGridView_libros");
                Assert.Equal(1, libros.Rows.Count);
                // Total 3 counts all guides. Annulled 1 is guide 12. Sales 1 and its amount 11900
                // come only from guide 10, so an annulled type-1 guide is not a sale.
                Assert.Equal("3 1 1 11900", string.Join(" ", new[] { "Total Guías", "Guías Anuladas", "Guías Venta", "Monto Guías Venta" }.Select(c => libros.Rows[0].Cells[c].Value)));
                // The click handler is invoked directly, so the cell is selected first. The
                // handler reads the book from the current selection.
                libros.Rows[0].Cells[0].Selected = true;
                Ventanas.Invocar(g, "dataGridView_libros_CellClick", libros, new DataGridViewCellEventArgs(0, 0));
                // The selected book's detail lists all three guides, the annulled one included.
                Assert.Equal(3, Dialogos.Control<DataGridView>(g, "dataGridView_detalle").Rows.Count);
                DataRow envio = BaseDatos.Envio(libros.Rows[0].Cells["Código EnvioDTE"].Value);
                Assert.Equal("0", envio["Status"].ToString());
                Assert.Contains("<TotGuiaVenta>1</TotGuiaVenta>", envio["EnvioDTE"].ToString());
            }
        }

        /// <summary>
        /// With no guides seeded, the send must stop with a message and store nothing.
        /// </summary>
        [Fact]
        public void Libro_sin_documentos_no_se_envia()
        {
            using (G_LibroGuias g = new G_LibroGuias())
            {
                g.Show();
                Elegir(g);
                Ventanas.Clic(g, "button_buscar");
                Ventanas.Clic(g, "button_enviar");
                Assert.Contains(Dialogos.Mensajes, m => m.Contains("No hay guías del periodo"));
            }
            // Ejecutar returns the scalar as text; "0" means no guide book row was written for
            // this company.
            Assert.Equal("0", BaseDatos.Ejecutar("SELECT COUNT(*) FROM libro_guias WHERE cod_empresa=" + codEmpresa + ";"));
        }

        /// <summary>Sobre de una factura electrónica (folio del CAF del SII de reemplazo), guardado sin subir, como el de GH_Factura.</summary>
        private Obj_EnvioDTE SobreFactura(string emailCliente)
        {
            // Authorizes folios of type 33 for the company; the envelope below is built for folio
            // 1.
            BaseDatos.Autorizar(codEmpresa, 33);
            // A null email saves the envelope without a client address, as the resend test does.
            return BaseDatos.GuardarEnvio(BaseDatos.SobreFactura(codEmpresa, 1), "Comercial " + nombre + " Ltda.", emailCliente);
        }

        /// <summary>
        /// Selects the grid row whose code matches the envelope; the caller owns and disposes the
        /// returned form.
        /// </summary>
        private static G_EnvioDTE AbrirEnvio(Obj_EnvioDTE edte)
        {
            G_EnvioDTE g = new G_EnvioDTE(null);
            g.Show();
            Ventanas.ElegirFila(Dialogos.Control<DataGridView>(g, "dataGridView_envios"), r => r.Cells["Código EnvioDTE"].Value.ToString() == edte.CodEnvioDTE.ToString());
            return g;
        }

        [Fact]
        public void Envio_DTE_guardado_se_reenvia_al_SII_desde_G_EnvioDTE()
        {
            Obj_EnvioDTE edte = SobreFactura(null);
            // Before the resend, the saved envelope has no track ID.
            Assert.Equal(DBNull.Value, BaseDatos.Envio(edte.CodEnvioDTE)["Track ID"]);
            using (G_EnvioDTE g = AbrirEnvio(edte))
            {
                Assert.Contains("<Folio>1</Folio>", Dialogos.Control<TextBox>(g, "textBox_xml").Text);
                Ventanas.Clic(g, "button_reenviar");
                SinErrores();
            }
            DataRow guardado = BaseDatos.Envio(edte.CodEnvioDTE);
            Assert.Equal("0", guardado["Status"].ToString());
            // After the resend, the track ID is all digits.
            Assert.Matches("^[0-9]+$", guardado["Track ID"].ToString());
            Assert.Equal(1m, BaseDatos.Resultado(edte.CodEnvioDTE)["Factor Aceptación"]);
        }

        [Fact]
        public void Email_de_intercambio_corregido_recibe_de_nuevo_el_sobre()
        {
            // INSERT IGNORE keeps an existing row for this taxpayer and does not fail on the
            // duplicate key.
            BaseDatos.Ejecutar("INSERT IGNORE INTO DatosComunes.contribuyente_electronico (rut, dv, razon_social, email_intercambio) VALUES (12345678, '5', 'Cliente de Prueba', 'viejo@cliente.example');");
            Obj_EnvioDTE edte = SobreFactura("viejo@cliente.example");
            // The new address includes the company code, so mail from other runs cannot match it.
            string nuevo = "dte." + codEmpresa + "@cliente.example";
            using (G_EnvioDTE g = AbrirEnvio(edte))
            {
                Assert.Equal("viejo@cliente.example", Dialogos.Control<TextBox>(g, "textBox_email").Text);
                Dialogos.Control<TextBox>(g, "textBox_email").Text = nuevo;
                // The address is saved first; button_notificar then sends to the saved value.
                Ventanas.Clic(g, "button_cambiarEmail");
                Ventanas.Clic(g, "button_notificar");
                List<EmailMensaje> correos = new List<EmailMensaje>();
                // Polls up to 50 times at 200 ms, about 10 seconds. DoEvents keeps the form's
                // pending UI work moving between checks.
                for (int i = 0; i < 50 && correos.Count == 0; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(200);
                    // The lookup runs on a pool thread, so blocking on Result does not wait for a
                    // continuation that needs this UI thread. Only mail whose subject carries this
                    // envelope's code counts.
                    correos = Task.Run(() => BaseDatos.Correos(nuevo)).Result.Where(c => c.Asunto.Contains("(Cod " + edte.CodEnvioDTE + ")")).ToList();
                }
                SinErrores();
                Assert.Equal("Envio_DTE_" + edte.CodEnvioDTE + ".xml", correos.Single().Adjuntos.Single().NombreArchivo);
            }
            // The change is stored on the envelope and on the shared taxpayer record.
            Assert.Equal(nuevo, BaseDatos.Envio(edte.CodEnvioDTE)["Email Cliente"]);
            Assert.Equal(nuevo, BaseDatos.Ejecutar("SELECT email_intercambio FROM DatosComunes.contribuyente_electronico WHERE rut=12345678;"));
        }

        [Fact]
        public void Libro_rechaza_una_tasa_negativa_y_guarda_nulos_la_fecha_y_el_mes()
        {
            Obj_Libro l = new Obj_Libro(false);
            // The setter rejects a negative rate with this exact message.
            Assert.Equal("La tasa del impuesto no puede ser menor que cero.", Assert.Throws<Exception>(() => l.TasaImpuesto = "-5").Message);
            l.FechaDocumento = DBNull.Value;
            Obj_DatosComunes dc = new Obj_DatosComunes(false);
            dc.Mes = DBNull.Value;
            // Both objects accept DBNull and return it unchanged.
            Assert.Equal(new object[] { DBNull.Value, DBNull.Value }, new[] { l.FechaDocumento, dc.Mes });
        }
    }
}
