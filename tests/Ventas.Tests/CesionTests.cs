/*
 * Drives the boleta summary form and the invoice cession form against a test database, then checks
 * what was stored. The constructor switches the thread to es-CL, connects, and registers a new
 * company with a random RUT. Each test's summaries and invoices are therefore filtered to rows it
 * created itself. Dispose disconnects and restores the culture. Tests fill controls through the
 * Ventanas helpers, read message-box titles and texts collected in Dialogos, and verify rows
 * through BD_Boleta and BD_Cesion. The cession test needs the issuer prepared and a signed invoice
 * inserted before the form can find anything to cede.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using dte;
using Ventas;
using Xunit;

namespace Ventas.Tests
{
    /// <summary>
    /// Resúmenes de boletas (G_BoletaResumen) y cesiones de facturas electrónicas (G_Cesiones, el AEC y su
    /// subida al SII de reemplazo). Cada prueba crea su propia empresa; corre con la cultura es-CL.
    /// </summary>
    public class CesionTests : IDisposable
    {
        /// <summary>
        /// Read when the instance is created, before the constructor replaces the culture, so
        /// Dispose can put back whatever the test runner had.
        /// </summary>
        private readonly CultureInfo cultura = Thread.CurrentThread.CurrentCulture;
        private readonly string rut, nombre, codEmpresa;

        public CesionTests()
        {
            // Under es-CL decimals print with a comma, which is what expected strings such as
            // "19,00" depend on.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("es-CL", false);
            BaseDatos.Entrar("prueba_cesiones", 1);
            // The RUT body falls in [50000000, 90000000), and its check digit from BaseDatos.Dv is
            // appended after a hyphen. The same number also seeds the company name.
            int numero = 50000000 + new Random().Next(40000000);
            rut = numero + "-" + BaseDatos.Dv(numero);
            nombre = "Cedente " + numero;
            // The company code returned here filters every summary query and is the value the
            // company combo is set to.
            codEmpresa = BaseDatos.Empresa(numero, nombre);
        }

        public void Dispose()
        {
            new BD_Util().Desconectar();
            Thread.CurrentThread.CurrentCulture = cultura;
        }

        private DataTable Resumenes()
        {
            // Summaries filtered by "Código Empresa" for this test's company, so only rows saved
            // by the running test appear.
            return new BD_Boleta().getBoletasResumen(codEmpresa, "Código Empresa", "", "", false);
        }

        private void LlenarResumen(G_BoletaResumen g)
        {
            // The combo is set by value, with the code string parsed to a short.
            Dialogos.Control<ComboBox>(g, "comboBox_empresa").SelectedValue = short.Parse(codEmpresa);
            // The period is picked on day 17; the first test expects it stored as the first day of
            // that month.
            Dialogos.Control<DateTimePicker>(g, "dateTimePicker_periodo").Value = new DateTime(2026, 11, 17);
            Dialogos.Control<ComboBox>(g, "comboBox_tipoDT").SelectedItem = "Boleta electrónica";
            // Escribir takes alternating control-name/text pairs. The amounts are consistent: 500
            // exempt + 10000 net + 1900 VAT = 12400 total.
            Ventanas.Escribir(g, "textBox_cantidadBoletas", "25", "textBox_cantidadAnuladas", "2", "textBox_tasaIVA", "19", "textBox_totalExento", "500",
                "textBox_totalNeto", "10000", "textBox_totalIVA", "1900", "textBox_total", "12400", "textBox_ajusteIVA", "-1", "textBox_observacion", "Noviembre");
        }

        /// <summary>
        /// Three saves in sequence. A new summary is stored, a second one with the same company,
        /// period and type is refused, and opening the stored code edits that same row instead of
        /// adding one.
        /// </summary>
        [Fact]
        public void Resumen_de_boletas_se_guarda_se_lee_el_mismo_periodo_se_rechaza_y_se_modifica()
        {
            using (G_BoletaResumen g = new G_BoletaResumen())
            {
                g.Show();
                LlenarResumen(g);
                Ventanas.Clic(g, "button_guardar");
            }
            // Distinct collapses the collected titles, so the assertion means every dialog shown
            // was informational.
            Assert.Equal(new[] { "Información" }, Dialogos.Titulos.Distinct());
            DataRow r = Assert.Single(Resumenes().Rows.Cast<DataRow>());
            // The row shows day 17 moved to day 1, "Boleta electrónica" stored as type 39, and the
            // VAT rate rendered with two decimals under es-CL.
            Assert.Equal("01-11-2026 39 25 2 19,00 500 10000 1900 12400 -1 Noviembre",
                string.Join(" ", ((DateTime)r["Periodo"]).ToString("dd-MM-yyyy"), r["Tipo DT"], r["Cantidad Boletas"], r["Cantidad Boletas Anuladas"], r["Tasa IVA"],
                    r["Total Exento"], r["Total Neto"], r["Total IVA"], r["Total"], r["Ajuste IVA"], r["Observación"]));

            // El mismo periodo y tipo de la empresa otra vez: el mensaje de la clave repetida, y nada nuevo.
            Dialogos.Cerrar();
            // A second form filled identically collides with the first summary on company, period
            // and type.
            using (G_BoletaResumen g = new G_BoletaResumen())
            {
                g.Show();
                LlenarResumen(g);
                Ventanas.Clic(g, "button_guardar");
            }
            Assert.Equal(new[] { "Error" }, Dialogos.Titulos.Distinct());
            Assert.Contains("La boleta ya existe!", Dialogos.Mensajes[0]);
            Assert.Single(Resumenes().Rows);

            // Abierto desde Modificar Resumen de Boletas: muestra lo guardado y guarda el cambio sobre el mismo resumen.
            Dialogos.Cerrar();
            // r still holds the row read before the refused save; its code opens the form in edit
            // mode.
            string codigo = r["Código Boleta Resumen"].ToString();
            using (G_BoletaResumen g = new G_BoletaResumen(codigo))
            {
                g.Show();
                Assert.Equal(new[] { "Boleta electrónica", "12400", "Noviembre" },
                    new[] { "comboBox_tipoDT", "textBox_total", "textBox_observacion" }.Select(c => Dialogos.Control<Control>(g, c).Text));
                Ventanas.Escribir(g, "textBox_cantidadBoletas", "30", "textBox_total", "13000");
                Ventanas.Clic(g, "button_guardar");
            }
            Assert.Equal(new[] { "Información" }, Dialogos.Titulos.Distinct());
            r = Assert.Single(Resumenes().Rows.Cast<DataRow>());
            // The same code with the new count and total shows the edit updated the existing row
            // rather than inserting another.
            Assert.Equal(codigo + " 30 13000", string.Join(" ", r["Código Boleta Resumen"], r["Cantidad Boletas"], r["Total"]));
        }

        /// <summary>Factura electrónica folio 3 por 11.900, timbrada y firmada por GH_Factura, guardada con su DTE.</summary>
        private string FacturaElectronica()
        {
            // SobreFactura produces an envelope whose first DTE carries the stamped, signed XML.
            // That XML goes into the dte column with single quotes doubled for the SQL literal.
            // Net 10000 + VAT 1900 = 11900, due 30 days after today, and LAST_INSERT_ID returns
            // the new invoice's code.
            EnvioDTE envio = BaseDatos.SobreFactura(codEmpresa, 3, 0, 11900, "Deudor de Prueba", Tipos.FormaPago.Credito);
            return BaseDatos.Ejecutar("INSERT INTO factura (cod_empresa, tipo_dt, numero_factura, electronica, fecha, rut_cliente, dv_cliente, " +
                "razon_social_cliente, neto, iva, total, fecha_vencimiento, dte) VALUES (" + codEmpresa + ", 33, 3, 1, CURDATE(), 12345678, '5', " +
                "'Deudor de Prueba', 10000, 1900, 11900, CURDATE() + INTERVAL 30 DAY, '" + envio.DTEincluidos[0].DTETimbradoFirmado.Replace("'", "''") + "');" +
                "SELECT LAST_INSERT_ID();");
        }

        [Fact]
        public void Cesion_de_factura_electronica_firma_el_AEC_lo_sube_al_SII_y_se_encuentra()
        {
            // The issuer is prepared for document type 33 before the invoice exists, since cession
            // signs the AEC as that company.
            BaseDatos.PrepararEmisor(nombre, codEmpresa, 33);
            string codFactura = FacturaElectronica();
            using (G_Cesiones g = new G_Cesiones())
            {
                g.Show();
                // Searching by the company name finds only the invoice inserted above.
                Ventanas.Escribir(g, "textBox_buscar", nombre);
                Ventanas.Clic(g, "button_buscar");
                DataGridView grilla = Dialogos.Control<DataGridView>(g, "dataGridView_facturas");
                DataGridViewRow fila = Assert.Single(grilla.Rows.Cast<DataGridViewRow>());
                // Moving the current cell onto the row selects the invoice; the form then fills
                // the cession amount with its full total and sequence 1.
                grilla.CurrentCell = fila.Cells["Código Factura"];
                Assert.Equal(new[] { "11900", "1" }, new[] { "textBox_montoCesion", "textBox_secuencia" }.Select(c => Dialogos.Control<Control>(g, c).Text));
                Ventanas.Escribir(g, "textBox_nombreContacto", "Ana Pérez", "textBox_telefonoContacto", "+56 2 2222 3333", "textBox_emailContacto", "ana@cedente.example",
                    "textBox_emailCedente", "cobranza@cedente.example", "textBox_rutAutorizado", "11111111-1", "textBox_nombreAutorizado", "Ana Pérez",
                    "textBox_rutCesionario", "96666666-7", "textBox_nombreCesionario", "Factoring Ñuble S.A.", "textBox_direccionCesionario", "Huérfanos 100",
                    "textBox_emailCesionario", "cesiones@factoring.example", "textBox_emailDeudor", "pagos@deudor.example");
                // Ceding builds and signs the AEC and uploads it; the success message includes the
                // Track ID returned by the upload.
                Ventanas.Clic(g, "button_ceder");
                Assert.Equal(new[] { "Información" }, Dialogos.Titulos.Distinct());
                Assert.Contains("Track ID", Dialogos.Mensajes[0]);

                // Ceder más que el total de la factura se rechaza y no se guarda.
                Dialogos.Cerrar();
                // After a successful cession the form proposes the next sequence, 2.
                Assert.Equal("2", Dialogos.Control<TextBox>(g, "textBox_secuencia").Text);
                // 11901 is one more than the invoice total of 11900, so this save must be refused.
                Ventanas.Escribir(g, "textBox_montoCesion", "11901");
                Ventanas.Clic(g, "button_ceder");
                Assert.Equal(new[] { "Error" }, Dialogos.Titulos.Distinct());
                Assert.Contains("no puede ser mayor que el monto del documento", Dialogos.Mensajes[0]);
            }

            // Only the first cession is stored, with sequence 1 and the full amount.
            DataRow cesion = Assert.Single(new BD_Cesion().getCesion(codFactura, "Código Factura", "", false, "").Rows.Cast<DataRow>());
            Assert.Equal("1 3 11900 96666666-7 Deudor de Prueba", string.Join(" ", cesion["Secuencia"], cesion["Folio"], cesion["Monto Cesión"], cesion["Rut Cesionario"], cesion["Deudor"]));
            XmlDocument aec = new XmlDocument();
            // Whitespace must be kept because the signatures cover the exact XML text;
            // reformatting on load would make verification fail.
            aec.PreserveWhitespace = true;
            aec.LoadXml(cesion["XML Cesion"].ToString());
            // The stored AEC must hold four XML-DSig signatures, each checked against the whole
            // document; the parent element name identifies a failing one.
            XmlNodeList firmas = aec.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#");
            Assert.Equal(4, firmas.Count);
            foreach (XmlElement firma in firmas)
                Assert.True(Firma.VerificarFirmaXml(aec, firma), firma.ParentNode.LocalName);
            Assert.Equal(rut, aec.GetElementsByTagName("RutCedente")[0].InnerText);
            Assert.Equal("11900", aec.GetElementsByTagName("MontoCesion")[0].InnerText);
            // The sworn declaration text starts with "Comercial" followed by the company name.
            Assert.StartsWith("Se declara bajo juramento que Comercial " + nombre, aec.GetElementsByTagName("DeclaracionJurada")[0].InnerText);
        }

        /// <summary>
        /// A VAT rate typed with a leading space is still stored as 19,00, and a five-digit
        /// negative adjustment is kept in full.
        /// </summary>
        [Fact]
        public void Resumen_de_boletas_con_tasa_tecleada_tras_un_espacio_y_ajuste_negativo_de_cinco_cifras()
        {
            using (G_BoletaResumen g = new G_BoletaResumen())
            {
                g.Show();
                LlenarResumen(g);
                Ventanas.Escribir(g, "textBox_tasaIVA", " 19", "textBox_ajusteIVA", "-12000");
                Ventanas.Clic(g, "button_guardar");
            }
            DataRow r = Assert.Single(Resumenes().Rows.Cast<DataRow>());
            Assert.Equal("19,00 -12000", r["Tasa IVA"] + " " + r["Ajuste IVA"]);
            // Un periodo nulo de la base de datos queda nulo.
            Obj_Boleta b = new Obj_Boleta();
            // Obj_Boleta.Periodo accepts DBNull and returns it unchanged.
            b.Periodo = DBNull.Value;
            Assert.Equal(DBNull.Value, b.Periodo);
        }
    }
}
