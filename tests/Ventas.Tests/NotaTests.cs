/*
 * Creates credit and debit notes in G_Nota for a fresh company allowed types 33, 55, 56 and 61,
 * each against an invoice seeded for the test's client. Nota fills the window: company, note type,
 * an optional reference found by client name, and detail lines. The save option is then invoked
 * through Imprimir. NotaGuardada reads back the company's newest note, which the tests check for
 * totals, the signed XML, reopening, annulment, and null handling in Obj_Nota.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Ventas;
using Xunit;

namespace Ventas.Tests
{
    /// <summary>
    /// Notas de crédito y débito hechas en G_Nota sobre una factura de la empresa de cada prueba; detalle y anulación
    /// en G_DetalleNota.
    /// </summary>
    public class NotaTests : IDisposable
    {
        /// <summary>
        /// The client name contains the company number, so the reference search finds only this
        /// test's invoices.
        /// </summary>
        private readonly string nombre, codEmpresa, cliente;
        private readonly int numero;

        public NotaTests()
        {
            BaseDatos.Entrar("prueba_notas", 1);
            numero = 50000000 + new Random().Next(40000000);
            nombre = "Notas " + numero;
            cliente = "Cliente Ñuñoa " + numero;
            codEmpresa = BaseDatos.Empresa(numero, nombre, 33, 55, 56, 61);
        }

        public void Dispose()
        {
            new BD_Util().Desconectar();
        }

        /// <summary>Factura 33 de la empresa al cliente de la prueba: neto 10.000, IVA 1.900.</summary>
        private void Factura(int folio)
        {
            // The folio is the only thing that changes, so each test's invoice is told apart by
            // its number.
            BaseDatos.Ejecutar("INSERT INTO factura (cod_empresa, tipo_dt, numero_factura, electronica, fecha, rut_cliente, dv_cliente, " +
                "razon_social_cliente, giro_cliente, direccion, comuna, neto, iva, total, total_exento) VALUES (" + codEmpresa + ", 33, " + folio +
                ", 1, '2026-11-30', 12345678, '5', '" + cliente + "', 'Comercio', 'Calle 1', 'Santiago', 10000, 1900, 11900, 0);");
        }

        /// <summary>G_Nota nueva de la empresa de la prueba, del tipo dado, con las líneas dadas (cantidad, descripción, precio y, si se da, exento)
        /// y, si se pide, la factura del cliente como referencia.</summary>
        private G_Nota Nota(string tipo, bool conReferencia, params object[][] lineas)
        {
            // No main window is passed; only the tests that send electronic notes supply one.
            return Nota(null, tipo, conReferencia, lineas);
        }

        private G_Nota Nota(G_Principal principal, string tipo, bool conReferencia, params object[][] lineas)
        {
            G_Nota g = new G_Nota(Listados.Opciones.Insertar, principal);
            g.Show();
            Ventanas.Elegir(Dialogos.Control<ListBox>(g, "listBox_emisores"), "Código Empresa", codEmpresa);
            Ventanas.Elegir(Dialogos.Control<ComboBox>(g, "comboBox_tipoDocumento"), "Tipo Documento", tipo);
            if (conReferencia)
            {
                // Searches by client name and takes the first row as the reference.
                Dialogos.Control<TextBox>(g, "textBox_buscar").Text = cliente;
                Ventanas.Clic(g, "button_buscar");
                DataGridView documentos = Dialogos.Control<DataGridView>(g, "dataGridView_documentos");
                documentos.CurrentCell = documentos.Rows[0].Cells["Número Documento"];
                Ventanas.Clic(g, "button_agregarReferencia");
            }
            DataGridView detalle = Dialogos.Control<DataGridView>(g, "dataGridView_detalleNota");
            foreach (object[] l in lineas)
                detalle.Rows.Add(l[0], l[1], l[2], null, l.Length > 3);
            return g;
        }

        private DataRow NotaGuardada()
        {
            // Filters by company name, newest first, so row 0 is the note just saved. Returns null
            // when the company has none.
            DataTable t = new BD_Nota().getNota(nombre, "Nombre Empresa", false, " order by [Código Nota] desc");
            return t.Rows.Count == 0 ? null : t.Rows[0];
        }

        [Fact]
        public void Nota_de_credito_electronica_llega_al_SII_con_la_referencia_a_la_factura()
        {
            BaseDatos.PrepararEmisor(nombre, codEmpresa, 61);
            Factura(4321);
            using (G_Principal principal = new G_Principal())
            {
                // Type 61, one line of 2000 with a reference, saved and sent without printing.
                Ventanas.Invocar(Nota(principal, "61", true, new object[] { 1, "Descuento por diferencia de precio", 2000 }), "Imprimir", "Guardar, Enviar y NO Imprimir");
            }
            DataRow nota = NotaGuardada();
            Assert.Equal("1", nota["Número Nota"].ToString());
            // 2000 net plus 19% VAT of 380 gives 2380.
            Assert.Equal(2380L, Convert.ToInt64(nota["Total"]));
            DataRow envio = BaseDatos.Envio(nota["Código EnvioDTE"]);
            Assert.Equal("0", envio["Status"].ToString());
            XmlDocument recibido = BaseDatos.Recibido(envio);
            XmlNamespaceManager ns = BaseDatos.EspacioSii(recibido);
            XmlNode referencia = recibido.SelectSingleNode("//s:DTE/s:Documento/s:Referencia", ns);
            Assert.Equal("61", recibido.SelectSingleNode("//s:IdDoc/s:TipoDTE", ns).InnerText);
            Assert.Equal("33", referencia["TpoDocRef", "http://www.sii.cl/SiiDte"].InnerText);
            Assert.Equal("4321", referencia["FolioRef", "http://www.sii.cl/SiiDte"].InnerText);
            // The reference points to invoice 33/4321, with the reference code the note form sets.
            Assert.Equal("3", referencia["CodRef", "http://www.sii.cl/SiiDte"].InnerText);
        }

        [Fact]
        public void Linea_exenta_de_nota_de_debito_electronica_va_marcada_exenta_en_el_DTE()
        {
            BaseDatos.PrepararEmisor(nombre, codEmpresa, 56);
            Factura(4322);
            using (G_Principal principal = new G_Principal())
            {
                // Flete is taxable. Seguro has a fourth value, so it is exempt. The option saves
                // without sending.
                Ventanas.Invocar(Nota(principal, "56", true, new object[] { 1, "Flete", 4500 }, new object[] { 1, "Seguro", 3200, true }),
                    "Imprimir", "Guardar, NO Enviar y NO Imprimir");
            }
            XmlDocument dte = new XmlDocument();
            // Unsent, so the signed DTE is read from the nota table.
            dte.LoadXml(BaseDatos.Ejecutar("SELECT dte FROM nota WHERE cod_nota=" + NotaGuardada()["Código Nota"] + ";"));
            Assert.Equal(new[] { "4500", "3200" }, new[] { "MntNeto", "MntExe" }.Select(n => dte.SelectSingleNode("//*[local-name()='" + n + "']").InnerText));
            // Only the exempt line carries IndExe. The taxable line has none, so ?. gives null and
            // the text ends in a space.
            Assert.Equal(new[] { "Flete ", "Seguro 1" }, dte.SelectNodes("//*[local-name()='Detalle']").Cast<XmlNode>()
                .Select(d => d.SelectSingleNode("*[local-name()='NmbItem']").InnerText + " " + d.SelectSingleNode("*[local-name()='IndExe']")?.InnerText));
        }

        [Fact]
        public void Nota_de_debito_en_papel_se_imprime_y_se_abre_con_sus_lineas()
        {
            // No emitter is prepared here, since type 55 is the paper note and a number is typed
            // in by hand.
            Factura(77);
            G_Nota g = Nota("55", true, new object[] { 2, "Flete adicional", 1500 }, new object[] { 1, "Intereses", 1000 });
            Dialogos.Control<TextBox>(g, "textBox_numeroNota").Text = "901";
            // Answers the DialogForm opened while saving and printing.
            Dialogos.Responder("DialogForm", f => f.DialogResult = DialogResult.OK);
            Ventanas.Invocar(g, "Imprimir", "Guardar, Enviar e Imprimir");
            Assert.Contains(Dialogos.Mensajes, m => m.Contains("guardada con éxito"));

            DataRow nota = NotaGuardada();
            Assert.Equal("901", nota["Número Nota"].ToString());
            Assert.Equal("Débito", nota["Tipo Nota"]);
            Assert.Equal(4760L, Convert.ToInt64(nota["Total"]));
            Assert.NotEqual(DBNull.Value, nota["Fecha Impresión"]);
            using (G_Nota abierta = new G_Nota(Listados.Opciones.Actualizar, null, nota["Código Nota"].ToString()))
            {
                abierta.Show();
                DataGridView detalle = Dialogos.Control<DataGridView>(abierta, "dataGridView_detalleNota");
                Assert.Equal(new[] { "Flete adicional 3000", "Intereses 1000" }, detalle.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                    .Select(r => r.Cells["DGVDetalle"].Value + " " + r.Cells["DGVTotalUnitario"].Value));
                // Formatted with the current culture, so the expected text is built with the same
                // N0 format.
                Assert.Equal(4760.ToString("N0"), Dialogos.Control<TextBox>(abierta, "textBox_total").Text);
                Assert.Equal("77", Dialogos.Control<DataGridView>(abierta, "dataGridView_referencias").Rows[0].Cells["DGVNumeroDocumento"].Value.ToString());
            }
        }

        [Fact]
        public void Nota_sin_documento_de_referencia_no_se_guarda()
        {
            G_Nota g = Nota("55", false, new object[] { 1, "Flete", 1000 });
            Dialogos.Control<TextBox>(g, "textBox_numeroNota").Text = "902";
            Ventanas.Invocar(g, "Imprimir", "Guardar, Enviar e Imprimir");
            // Without a reference, saving stops with this message and writes no note.
            Assert.Contains("Error: Debe agregar al menos un documento de referencia.", Dialogos.Mensajes);
            Assert.Null(NotaGuardada());
            g.Dispose();
        }

        [Fact]
        public void Nota_anulada_en_G_DetalleNota_deja_de_estar_vigente()
        {
            Factura(78);
            G_Nota g = Nota("55", true, new object[] { 1, "Flete", 1000 });
            Dialogos.Control<TextBox>(g, "textBox_numeroNota").Text = "903";
            Dialogos.Responder("DialogForm", f => f.DialogResult = DialogResult.OK);
            Ventanas.Invocar(g, "Imprimir", "Guardar, Enviar e Imprimir");
            Obj_Nota n = new Obj_Nota();
            n.CodNota = NotaGuardada()["Código Nota"].ToString();
            using (G_DetalleNota d = new G_DetalleNota(n))
            {
                d.Show();
                // Confirms the question asked before annulling; afterwards the button is disabled.
                Dialogos.Responder("MessageBoxForm", m => m.DialogResult = DialogResult.Yes);
                Ventanas.Clic(d, "button_anular");
                Assert.False(Dialogos.Control<Button>(d, "button_anular").Enabled);
            }
            Assert.False(Convert.ToBoolean(NotaGuardada()["Vigente"]));
            // The latest log entry for this note records the annulment.
            Assert.Equal("Anular", BaseDatos.Ejecutar("SELECT accion FROM registro WHERE documento='Nota " + n.CodNota + "' ORDER BY cod_registro DESC LIMIT 1;"));
        }

        [Fact]
        public void Nota_guarda_nulos_como_DBNull_y_su_tipo_aparte_del_de_la_referencia()
        {
            Obj_Nota n = new Obj_Nota();
            n.CodNota = null;
            n.Cantidad = null;
            n.PrecioUnitario = null;
            // Writing back an unset value still reads DBNull, the same as assigning null or an
            // empty DTE.
            n.FechaDocumentoReferencia = n.FechaDocumentoReferencia;
            n.TotalExento = n.TotalExento;
            n.CodigoReferenciaSII = n.CodigoReferenciaSII;
            n.DTE = "";
            Assert.Equal(Enumerable.Repeat<object>(DBNull.Value, 7),
                new[] { n.CodNota, n.Cantidad, n.PrecioUnitario, n.FechaDocumentoReferencia, n.TotalExento, n.CodigoReferenciaSII, n.DTE });
            // The note type and the reference type are stored separately; setting one leaves the
            // other unchanged.
            n.TipoDT = 61;
            n.TipoDTRef = 33;
            Assert.Equal("61 33", n.TipoDT + " " + n.TipoDTRef);
        }
    }
}
