/*
 * UI-driven xUnit tests for the invoicing forms, run against a test database: each test inserts
 * its own dispatch guides, drives G_FacturaManual, G_GenerarFactura, G_Actualizar or
 * G_DetalleFactura as a user would, then reads the stored invoice back through BD_Factura or raw
 * SQL. The constructor switches the thread to es-CL, opens the database session and creates an
 * emitter and a client whose names carry a random number. The helpers depend on those names,
 * because the forms look both up by name. The expected strings such as "1,00" and "10000,00"
 * assume that comma-decimal culture. Dispose closes the main form and the connection, then
 * restores the culture it captured.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Ventas;
using Xunit;

namespace Ventas.Tests
{
    /// <summary>
    /// Facturas: G_FacturaManual (de guías, electrónica, exenta, proforma), G_GenerarFactura (cierre de mes),
    /// las facturas pendientes de impresión de G_Actualizar y la anulación. Cada prueba crea su empresa emisora,
    /// su cliente y sus guías; corre con la cultura es-CL, como el programa.
    /// </summary>
    public class FacturaTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the runner's
        /// culture before it is replaced with es-CL; Dispose puts it back.
        /// </summary>
        private readonly CultureInfo cultura = Thread.CurrentThread.CurrentCulture;
        /// <summary>
        /// A value from 50000000 to 89999999, drawn once per test instance, so the emitter "Emisor
        /// n" and client "Cliente n+1" only match this test's rows when the forms search by name.
        /// </summary>
        private readonly int numero = 50000000 + new Random().Next(40000000);
        private readonly G_Principal principal;
        /// <summary>
        /// codEmpresa and codCliente are the database keys returned on creation; Guia and Factura
        /// filter by them.
        /// </summary>
        private readonly string empresa, codEmpresa, codCliente;

        public FacturaTests()
        {
            // The second argument false makes the culture ignore user overrides, so the decimal
            // comma stays fixed.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("es-CL", false);
            BaseDatos.Entrar("prueba_facturas", 1, 2, 3);
            principal = new G_Principal();
            empresa = "Emisor " + numero;
            // The emitter's display name must equal empresa, because NuevaFactura selects it by
            // that exact text in listBox_emisores.
            codEmpresa = BaseDatos.Empresa(numero, empresa);
            // The client gets number numero+1 and its search name "Cliente n+1" is what
            // NuevaFactura types into the client search box.
            codCliente = BaseDatos.Cliente(numero + 1, "Cliente " + (numero + 1) + " SpA", "Cliente " + (numero + 1));
        }

        public void Dispose()
        {
            // Only the main form is disposed here; G_FacturaManual windows opened without using
            // are not closed explicitly.
            principal.Dispose();
            new BD_Util().Desconectar();
            Thread.CurrentThread.CurrentCulture = cultura;
        }

        /// <summary>Guía de despacho ya impresa del cliente (tipoGuia 1: venta, 7: devolución); devuelve su código.</summary>
        private string Guia(int numeroGuia, long neto, int tipoGuia, string fecha = "2026-11-10")
        {
            // IVA and total are computed with long integer division, so 10000 gives 1900 and
            // 11900, and 7000 gives 1330 and 8330. The guide is stored with type 52, marked
            // electronic, and its print date equals its date, so it counts as already printed. The
            // client's RUT, DV and business name are copied from the cliente row, and
            // LAST_INSERT_ID returns the new cod_guia.
            return BaseDatos.Ejecutar("INSERT INTO guia_despacho (cod_empresa, tipo_dt, numero_guia, electronica, fecha, cod_cliente, " +
                "rut_cliente, dv_cliente, razon_social_cliente, neto, iva, total, tipo_guia, fecha_impresion) SELECT " + codEmpresa +
                ", 52, " + numeroGuia + ", 1, '" + fecha + "', c.cod_cliente, c.rut, c.dv, c.razon_social, " + neto + ", " + neto * 19 / 100 +
                ", " + neto * 119 / 100 + ", " + tipoGuia + ", '" + fecha + "' FROM cliente c WHERE c.cod_cliente=" + codCliente + ";" +
                "SELECT LAST_INSERT_ID();");
        }

        /// <summary>
        /// Links a return guide to the guide it returns; once the returned guide is invoiced, the
        /// return is pulled into the invoice as a negative line.
        /// </summary>
        private static void Devolucion(string codGuia, string codGuiaDevuelta)
        {
            // The first column is the return guide and the second the guide being returned, so the
            // call order is (return, original).
            BaseDatos.Ejecutar("INSERT INTO devolucion (cod_guia, cod_guia_devuelta) VALUES (" + codGuia + ", " + codGuiaDevuelta + ");");
        }

        /// <summary>Nueva factura del tipo dado para el cliente de la prueba, como la llena el usuario.</summary>
        private G_FacturaManual NuevaFactura(string tipoDocumento)
        {
            // The form is shown before any control is touched, so it loads its emitters and
            // document types first.
            G_FacturaManual g = new G_FacturaManual(Listados.Opciones.Insertar, principal);
            g.Show();
            Dialogos.Control<ListBox>(g, "listBox_emisores").SelectedItem = empresa;
            Dialogos.Control<TextBox>(g, "textBox_buscarCliente").Text = "Cliente " + (numero + 1);
            Ventanas.Clic(g, "button_buscarCliente");
            Dialogos.Control<ComboBox>(g, "comboBox_tipoDocumento").SelectedItem = tipoDocumento;
            // Setting SelectedItem does not raise SelectionChangeCommitted, so the handler is
            // invoked by hand to apply the chosen type.
            Ventanas.Invocar(g, "comboBox_tipoDocumento_SelectionChangeCommitted", g, EventArgs.Empty);
            return g;
        }

        /// <summary>Busca las guías sin facturar del cliente y agrega la del número dado.</summary>
        private static void AgregarGuia(G_FacturaManual g, int numeroGuia)
        {
            Ventanas.Clic(g, "button_buscarGuias");
            // Picks the row by its displayed guide number, compared as text, from the list that
            // button_buscarGuias just filled.
            Ventanas.ElegirFila(Dialogos.Control<DataGridView>(g, "dataGridView_guiasDespacho"), r => r.Cells["Número Guía"].Value.ToString() == numeroGuia.ToString());
            Ventanas.Clic(g, "button_agregaGuia");
        }

        /// <summary>
        /// Returns the client's invoice with the highest code, meaning the newest, or null when
        /// none matches. filtroAdicional is appended to the query, for example to reach an older
        /// invoice.
        /// </summary>
        private DataRow Factura(string filtroAdicional = "")
        {
            DataTable dt = new BD_Factura().getFactura(codCliente, "Código Cliente", false, filtroAdicional, false, " order by [Código Factura] desc");
            return dt.Rows.Count == 0 ? null : dt.Rows[0];
        }

        /// <summary>
        /// Only CodFactura is filled, which is all that the detail and reference queries below use.
        /// </summary>
        private static Obj_Factura Codigo(DataRow factura)
        {
            Obj_Factura f = new Obj_Factura();
            f.CodFactura = factura["Código Factura"].ToString();
            return f;
        }

        private static string[] Lineas(DataRow factura)
        {
            // Each detail line is flattened to "description | quantity | net price | subtotal".
            // Quantities and prices are formatted with the current culture, which gives "1,00"
            // under es-CL.
            return new BD_Factura().getDetalleFactura(Codigo(factura)).Rows.Cast<DataRow>()
                .Select(r => r["Descripción"] + " | " + r["Cantidad"] + " | " + r["Precio Neto"] + " | " + r["SubTotal"]).ToArray();
        }

        [Fact]
        public void Factura_de_dos_guias_descuenta_la_devolucion_y_deja_las_guias_facturadas()
        {
            // Net 10000 + 5000 − 2000 = 13000, so IVA 2470 and total 15470. The return guide (type
            // 7) is linked to guide 100, not to guide 101.
            string g1 = Guia(100, 10000, 1), g2 = Guia(101, 5000, 1), dev = Guia(102, 2000, 7);
            Devolucion(dev, g1);
            G_FacturaManual g = NuevaFactura("Factura");
            AgregarGuia(g, 100);
            AgregarGuia(g, 101);
            // Adding guides 100 and 101 yields three references, because the return linked to
            // guide 100 is brought in with it.
            Assert.Equal(3, Dialogos.Control<DataGridView>(g, "dataGridView_docRef").Rows.Count);
            // Registered before saving, so the DialogForm that appears during the save is closed
            // rather than blocking the test.
            Dialogos.Responder("DialogForm", f => f.Close());
            Ventanas.Opcion(g, "Guardar, NO Enviar y NO Imprimir");

            DataRow factura = Factura();
            // Type 30 is the paper invoice, so Electrónica is false. The expected address is the
            // client's stored billing address.
            Assert.Equal(new object[] { 30, 13000L, 2470L, 15470L, false, "Av. Grecia 100" },
                new[] { Convert.ToInt32(factura["Tipo Documento"]), factura["Neto"], factura["Iva"], factura["Total"], factura["Electrónica"], factura["Dirección"] });
            Assert.NotEqual(DBNull.Value, factura["Número Factura"]);
            Assert.Contains("Información: Factura código " + factura["Código Factura"] + " guardada, haga click en Aceptar para comenzar la impresión", Dialogos.Mensajes);
            Assert.Equal(new[] {
                "Venta según guía de despacho número: 100 | 1,00 | 10000,00 | 10000",
                "Venta según guía de despacho número: 101 | 1,00 | 5000,00 | 5000",
                "Menos devolución según guía de despacho número: 102 | 1,00 | -2000,00 | -2000" }, Lineas(factura));
            // References are sorted as strings; with three-digit numbers that matches numeric
            // order.
            Assert.Equal(new[] { "100", "101", "102" }, new BD_Factura().getReferenciasFactura(Codigo(factura)).Rows.Cast<DataRow>()
                .Select(r => r["Número Guía"].ToString()).OrderBy(n => n));
            // MIN over cod_factura equals the new invoice code, and COUNT(*) confirms that all
            // three guides were matched.
            Assert.Equal(factura["Código Factura"].ToString() + " 3", BaseDatos.Ejecutar("SELECT CONCAT(MIN(cod_factura), ' ', COUNT(*)) FROM guia_despacho " +
                "WHERE cod_guia IN (" + g1 + "," + g2 + "," + dev + ");"));
        }

        [Fact]
        public void Factura_electronica_33_sube_al_SII_con_su_folio_y_totales()
        {
            // PrepararEmisor sets up the emitter for document type 33; the first folio it hands
            // out is 1, as the assertion below shows.
            BaseDatos.PrepararEmisor(empresa, codEmpresa, 33);
            Guia(200, 20000, 1);
            G_FacturaManual g = NuevaFactura("Factura electrónica");
            AgregarGuia(g, 200);
            Ventanas.Opcion(g, "Guardar, Enviar y NO Imprimir");

            DataRow factura = Factura();
            // 20000 net gives IVA 3800 and total 23800. Sending also stamps the print date.
            Assert.Equal(new object[] { 33, "1", 20000L, 3800L, 23800L, true }, new[] { Convert.ToInt32(factura["Tipo Documento"]),
                factura["Número Factura"].ToString(), factura["Neto"], factura["Iva"], factura["Total"], factura["Electrónica"] });
            Assert.NotEqual(DBNull.Value, factura["Fecha Impresión"]);
            // Status "0" on the linked EnvioDTE record is the outcome this test expects after the
            // upload.
            DataRow envio = BaseDatos.Envio(factura["Código EnvioDTE"]);
            Assert.Equal("0", envio["Status"].ToString());
            // El sobre que recibió el SII (stand-in) lleva el folio, los totales y la guía como referencia.
            XmlDocument recibido = BaseDatos.Recibido(envio);
            XmlNamespaceManager ns = BaseDatos.EspacioSii(recibido);
            // The path is prefixed with "//s:", so "IdDoc/s:TipoDTE" searches for any IdDoc in the
            // SII namespace. SelectSingleNode returns null when nothing matches, so a missing node
            // fails with a NullReferenceException.
            Func<string, string> v = ruta => recibido.SelectSingleNode("//s:" + ruta, ns).InnerText;
            // The reference section points back to guide type 52, number 200.
            Assert.Equal(new[] { "33", "1", "20000", "3800", "23800", "52", "200" }, new[] { v("IdDoc/s:TipoDTE"), v("IdDoc/s:Folio"),
                v("Totales/s:MntNeto"), v("Totales/s:IVA"), v("Totales/s:MntTotal"), v("Referencia/s:TpoDocRef"), v("Referencia/s:FolioRef") });
        }

        [Fact]
        public void Factura_exenta_34_marca_sus_lineas_exentas_y_no_lleva_IVA()
        {
            BaseDatos.PrepararEmisor(empresa, codEmpresa, 34);
            Guia(300, 7000, 1);
            // The guide is added while the type is still a plain invoice, so it enters as a
            // taxable line. Switching to the exempt type afterwards converts it.
            G_FacturaManual g = NuevaFactura("Factura");
            AgregarGuia(g, 300);
            // Al elegir el tipo exento, las líneas quedan exentas.
            Dialogos.Control<ComboBox>(g, "comboBox_tipoDocumento").SelectedItem = "Factura exenta electrónica";
            Ventanas.Invocar(g, "comboBox_tipoDocumento_SelectionChangeCommitted", g, EventArgs.Empty);
            Ventanas.Opcion(g, "Guardar, NO Enviar y NO Imprimir");

            DataRow factura = Factura();
            // The whole 7000 moves to Total Exento: Neto and Iva are 0 and Total equals the exempt
            // amount.
            Assert.Equal(new object[] { 34, true, 0L, 0L, 7000L, 7000L }, new[] { Convert.ToInt32(factura["Tipo Documento"]), factura["Exenta"],
                factura["Neto"], factura["Iva"], factura["Total Exento"], factura["Total"] });
            Assert.Equal("True", new BD_Factura().getDetalleFactura(Codigo(factura)).Rows[0]["Exento"].ToString());
            XmlDocument dte = new XmlDocument();
            dte.LoadXml(factura["DTE"].ToString());
            // local-name() ignores namespaces, so the stored DTE XML can be queried without a
            // namespace manager.
            Assert.Equal("7000", dte.SelectSingleNode("//*[local-name()='MntExe']").InnerText);
            Assert.Equal("7000", dte.SelectSingleNode("//*[local-name()='MntTotal']").InnerText);
        }

        [Fact]
        public void Exenta_con_lineas_afectas_es_rechazada()
        {
            Guia(310, 7000, 1);
            // Here the exempt type is chosen before the guide is added, so the guide arrives as a
            // taxable line and is refused right away.
            G_FacturaManual g = NuevaFactura("Factura exenta");
            AgregarGuia(g, 310);
            Assert.Contains("Error: Una factura exenta no puede tener líneas afectas, márquelas como exentas.", Dialogos.Mensajes);
            Ventanas.Opcion(g, "Guardar, NO Enviar y NO Imprimir");
            // Saving after that error stores nothing for the client.
            Assert.Null(Factura());
        }

        [Fact]
        public void Proforma_queda_guardada_sin_folio_ni_impresion_y_se_abre_para_modificar()
        {
            Guia(400, 3000, 1);
            G_FacturaManual g = NuevaFactura("Factura electrónica");
            AgregarGuia(g, 400);
            Dialogos.Responder("DialogForm", f => f.Close());
            // button_proForma saves without assigning a folio or print date, even though the
            // selected type is electronic.
            Ventanas.Clic(g, "button_proForma");

            DataRow factura = Factura();
            // Net 3000 gives total 3570 at 19% IVA; the number and print date stay DBNull.
            Assert.Equal(new object[] { 33, DBNull.Value, DBNull.Value, 3570L }, new[] { Convert.ToInt32(factura["Tipo Documento"]),
                factura["Número Factura"], factura["Fecha Impresión"], factura["Total"] });
            Assert.Contains("Información: Factura ProForma " + factura["Código Factura"] + " guardada, haga click en Aceptar para comenzar la impresión", Dialogos.Mensajes);
            // Sin imprimir, aparece en Modificar Factura, que la abre con su línea.
            using (G_FacturaManual e = new G_FacturaManual(Listados.Opciones.Actualizar, principal, factura["Código Factura"].ToString()))
            {
                e.Show();
                DataGridView detalle = Dialogos.Control<DataGridView>(e, "dataGridView_detalleFactura");
                Assert.Equal("Venta según guía de despacho número: 400", detalle.Rows[0].Cells["DGVDescripcion"].Value);
                Assert.Equal("Factura electrónica", Dialogos.Control<ComboBox>(e, "comboBox_tipoDocumento").Text);
            }
        }

        [Fact]
        public void Factura_sin_lineas_es_rechazada_con_su_mensaje()
        {
            G_FacturaManual g = NuevaFactura("Factura");
            // With no detail lines, the pro forma save is refused before anything is written.
            Ventanas.Clic(g, "button_proForma");
            Assert.Contains("Error: Debe agregar al menos 1 ítem.", Dialogos.Mensajes);
            Assert.Null(Factura());
        }

        [Fact]
        public void Cierre_de_mes_factura_las_guias_del_periodo_y_se_imprimen_como_pendientes()
        {
            // The three guides dated in the closing month give 8000 + 2000 − 1000 = 9000 net, 1710
            // IVA and 10710 total. The return is linked to the second guide.
            string g1 = Guia(500, 8000, 1, "2026-10-03"), g2 = Guia(501, 2000, 1, "2026-10-28"), dev = Guia(502, 1000, 7, "2026-10-29");
            // This guide falls in the following month, so the closing must leave it uninvoiced.
            string otroMes = Guia(503, 9999, 1, "2026-11-02");
            Devolucion(dev, g2);
            using (G_GenerarFactura g = new G_GenerarFactura(principal))
            {
                g.Show();
                Dialogos.Control<ComboBox>(g, "comboBox_empresa").Text = empresa;
                // The period is set to the first day of the month; the generated invoice takes
                // only guides inside that month.
                Dialogos.Control<DateTimePicker>(g, "dateTimePicker_periodo").Value = new DateTime(2026, 10, 1);
                Ventanas.Clic(g, "button_generar");
                // One invoice is generated for the single client that has guides in the period.
                Assert.Single(Dialogos.Control<DataGridView>(g, "dataGridView_facturas").Rows);
            }
            DataRow factura = Factura();
            // The closing run leaves the print date empty, which is what makes the invoice show up
            // as pending printing below.
            Assert.Equal(new object[] { 30, 9000L, 1710L, 10710L, DBNull.Value }, new[] { Convert.ToInt32(factura["Tipo Documento"]),
                factura["Neto"], factura["Iva"], factura["Total"], factura["Fecha Impresión"] });
            Assert.Equal(3, Lineas(factura).Length);
            Assert.Equal("", BaseDatos.Ejecutar("SELECT IFNULL(cod_factura, '') FROM guia_despacho WHERE cod_guia=" + otroMes + ";"));

            // Documentos > Imprimir Factura Pendiente de Impresión: impresa, deja la lista.
            using (G_Actualizar a = new G_Actualizar(principal, Listados.TipoBusqueda.FacturaPendienteImpresion))
            {
                // Searching by the client's business name lists the pending invoice. Printing
                // removes it from the results and sets its print date.
                a.Show();
                Dialogos.Control<TextBox>(a, "textBox_buscar").Text = factura["Razón Social Cliente"].ToString();
                Ventanas.Clic(a, "button_buscar");
                DataGridView resultados = Dialogos.Control<DataGridView>(a, "dataGridView_resultados");
                // Setting CurrentCell chooses the row that button_seleccionar acts on.
                resultados.CurrentCell = resultados.Rows[0].Cells["Código Factura"];
                Dialogos.Responder("DialogForm", f => f.Close());
                Ventanas.Clic(a, "button_seleccionar");
                Assert.Empty(resultados.Rows);
            }
            Assert.NotEqual(DBNull.Value, Factura()["Fecha Impresión"]);
        }

        [Fact]
        public void Modificar_una_factura_deja_las_lineas_de_las_otras()
        {
            Guia(700, 1000, 1);
            Guia(701, 2000, 1);
            // Two separate invoices, one per guide, are saved in order; the second gets the higher
            // code.
            foreach (int numeroGuia in new[] { 700, 701 })
            {
                G_FacturaManual g = NuevaFactura("Factura");
                AgregarGuia(g, numeroGuia);
                Dialogos.Responder("DialogForm", f => f.Close());
                Ventanas.Opcion(g, "Guardar, NO Enviar y NO Imprimir");
            }
            // Factura() returns the newest invoice (guide 701). The extra filter on a lower code
            // returns the one for guide 700.
            DataRow otra = Factura(), modificada = Factura(" and [Código Factura] < " + otra["Código Factura"]);
            using (G_FacturaManual e = new G_FacturaManual(Listados.Opciones.Actualizar, principal, modificada["Código Factura"].ToString()))
            {
                e.Show();
                // Doubling the quantity of guide 700's line gives a subtotal of 2000. The test
                // then checks that saving rewrites only this invoice's lines.
                Dialogos.Control<DataGridView>(e, "dataGridView_detalleFactura").Rows[0].Cells["DGVCantidad"].Value = 2m;
                Dialogos.Responder("DialogForm", f => f.Close());
                Ventanas.Opcion(e, "Guardar, NO Enviar y NO Imprimir");
            }
            Assert.Equal(new[] { "Venta según guía de despacho número: 700 | 2,00 | 1000,00 | 2000" }, Lineas(modificada));
            Assert.Equal(new[] { "Venta según guía de despacho número: 701 | 1,00 | 2000,00 | 2000" }, Lineas(otra));
        }

        [Fact]
        public void Guia_quitada_de_una_factura_con_una_linea_sin_guia_queda_sin_facturar()
        {
            string g1 = Guia(710, 1000, 1);
            G_FacturaManual g = NuevaFactura("Factura");
            AgregarGuia(g, 710);
            // A free product line is added after the guide line, so it sits at row index 1 of the
            // detail grid.
            Ventanas.Escribir(g, "textBox_buscarProducto", "Aceite de oliva");
            Ventanas.Clic(g, "button_buscarProducto");
            Ventanas.Clic(g, "button_agregarProducto");
            DataGridViewRow producto = Dialogos.Control<DataGridView>(g, "dataGridView_detalleFactura").Rows[1];
            producto.Cells["DGVCantidad"].Value = 1m;
            producto.Cells["DGVPrecioNeto"].Value = 500m;
            Dialogos.Responder("DialogForm", f => f.Close());
            Ventanas.Opcion(g, "Guardar, NO Enviar y NO Imprimir");
            using (G_FacturaManual e = new G_FacturaManual(Listados.Opciones.Actualizar, principal, Factura()["Código Factura"].ToString()))
            {
                e.Show();
                // Selecting a cell in row 0 marks the guide line for button_quitar.
                Dialogos.Control<DataGridView>(e, "dataGridView_detalleFactura").Rows[0].Cells["DGVDescripcion"].Selected = true;
                Ventanas.Clic(e, "button_quitar");
                Dialogos.Responder("DialogForm", f => f.Close());
                Ventanas.Opcion(e, "Guardar, NO Enviar y NO Imprimir");
            }
            Assert.Equal(new[] { "Aceite de oliva 1,00LT | 1,00 | 500,00 | 500" }, Lineas(Factura()));
            // Removing the guide line clears the guide's cod_factura, so it can be invoiced again;
            // only the product line remains.
            Assert.Equal("", BaseDatos.Ejecutar("SELECT IFNULL(cod_factura, '') FROM guia_despacho WHERE cod_guia=" + g1 + ";"));
        }

        [Fact]
        public void Factura_anulada_libera_sus_guias_y_el_detalle_la_muestra_anulada()
        {
            string g1 = Guia(600, 4000, 1);
            G_FacturaManual g = NuevaFactura("Factura");
            AgregarGuia(g, 600);
            Dialogos.Responder("DialogForm", f => f.Close());
            Ventanas.Opcion(g, "Guardar, NO Enviar y NO Imprimir");
            Obj_Factura f1 = Codigo(Factura());
            // Anulment goes straight through BD_Factura. The invoice object carries only its code
            // and the non-electronic flag, and the client, branch and company objects are empty.
            f1.Electronica = false;

            new BD_Factura().setFactura(f1, new Obj_Cliente(), new Obj_Sucursal(), new Obj_Empresa(), Listados.Opciones.Anular);

            // After anulment the invoice is no longer current, and its guide has cod_factura
            // cleared.
            Assert.Equal(false, Factura()["Vigente"]);
            Assert.Equal("", BaseDatos.Ejecutar("SELECT IFNULL(cod_factura, '') FROM guia_despacho WHERE cod_guia=" + g1 + ";"));
            using (G_DetalleFactura d = new G_DetalleFactura(Codigo(Factura())))
            {
                d.Show();
                // The detail window shows the anulled label, disables a second anulment and still
                // lists the single line.
                Assert.True(Dialogos.Control<Label>(d, "label_anulada").Visible);
                Assert.False(Dialogos.Control<Button>(d, "button_anular").Enabled);
                Assert.Single(Dialogos.Control<DataGridView>(d, "dataGridView_detalle").Rows);
            }
        }

        [Fact]
        public void Factura_de_tres_hojas_impresa_con_rango_2_a_2_imprime_solo_la_segunda()
        {
            P_Factura p = new P_Factura();
            // Builds a 61-row data table with the columns the invoice printer reads.
            DataTable datos = Ventanas.Tabla(61, "Fecha Factura", "Rut Cliente", "Razón Social Cliente", "Comuna Facturación", "Dirección Facturación",
                "Teléfono", "Giro Cliente", "Condiciones Venta", "Orden Compra", "Cantidad", "Descripción", "Precio Neto", "Total Unitario",
                "Observación", "Exenta", "Neto", "Total Exento", "Iva", "Total");
            // Hojas sets datos and cantidad_registros on the printer and prints pages 2 to 2; it
            // reports that one page was printed.
            Assert.Equal(1, Ventanas.Hojas(p, 2, 2, "datos", datos, "cantidad_registros", 61));
            // La hoja impresa lleva las filas 31 a 60.
            Assert.Equal(60, Ventanas.Campo<int>(p, "i"));
        }

        [Fact]
        public void Factura_sin_despacho_forma_de_pago_ni_electronica_acepta_transporte_dias_de_credito_y_DTE_vacio()
        {
            Obj_Factura f = new Obj_Factura();
            // A new Obj_Factura reports DBNull for DTE_SinDeclaracion before anything is assigned.
            Assert.Equal(DBNull.Value, f.DTE_SinDeclaracion);
            // DiasCredito accepts text and reads back as the integer 30. A null TipoDespacho is
            // accepted, and an empty DTE reads back as DBNull.
            f.DiasCredito = "30";
            f.TipoDespacho = null;
            f.Chofer = "Juan Pérez";
            f.DTE = "";
            // Reading the unset TotalExento and writing it back must not throw; it stays DBNull.
            f.TotalExento = f.TotalExento;
            Assert.Equal(new object[] { 30, "Juan Pérez", DBNull.Value, DBNull.Value }, new[] { f.DiasCredito, f.Chofer, f.DTE, f.TotalExento });
        }

        [Fact]
        public void Cotizacion_lee_la_coma_decimal_tambien_con_una_cultura_de_punto()
        {
            // Switched to a period-decimal culture. The comma input must still parse, and the
            // values print back with periods.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US", false);
            Obj_Cotizacion c = new Obj_Cotizacion();
            c.Cantidad = "12,5";
            c.PrecioUnitario = "1500,25";
            Assert.Equal("12.5 1500.25", c.Cantidad + " " + c.PrecioUnitario);
        }
    }
}
