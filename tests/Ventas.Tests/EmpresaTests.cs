/*
 * Exercises company administration through its forms and the database. This covers editing SII
 * data, syncing from the DatosComunes schema, limiting companies and menus by user authorization,
 * and unlocking, numbering or reassigning guides and invoices. The constructor switches the thread
 * to es-CL, starts the dialog watcher, and creates and logs in a user, and Dispose undoes all of
 * it. Some tests call Dispose midway to log out and enter as another user. Rows are inserted with
 * raw SQL through BaseDatos.Ejecutar, whose returned value the tests use as the result of the last
 * query.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Util;
using Ventas;
using Xunit;

namespace Ventas.Tests
{
    /// <summary>
    /// Empresas (G_Empresa y su sincronización desde DatosComunes), contribuyentes electrónicos, autorizaciones de
    /// usuario, cambio de emisor y desbloqueo / numeración de documentos (G_DesbloqueoDocumentos).
    /// </summary>
    public class EmpresaTests : IDisposable
    {
        /// <summary>
        /// Captures the culture in force before the constructor changes it, so Dispose can restore
        /// it.
        /// </summary>
        private readonly CultureInfo cultura = Thread.CurrentThread.CurrentCulture;
        /// <summary>
        /// A random eight-digit RUT body from 50000000 to 89999999 keeps companies, guide numbers
        /// and invoice numbers from separate runs apart.
        /// </summary>
        private readonly int numero = 50000000 + new Random().Next(40000000);

        public EmpresaTests()
        {
            // With es-CL, dates and numbers shown in or read from the forms follow Chilean
            // formatting.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("es-CL", false);
            Dialogos.Cerrar();
            // The trailing numbers are the permission codes given to the user, as the permissions
            // grid in a later test shows for code 5.
            BaseDatos.CrearUsuario("prueba_empresas", "Clave.123", 3, 4, 12, 13);
            BaseDatos.Conectar("prueba_empresas", "Clave.123");
        }

        public void Dispose()
        {
            // Clearing the static permissions and connection data logs the user out, so the next
            // login starts from scratch.
            StaticHelper.permisosUsuario = null;
            StaticHelper.DatosConexion = null;
            new BD_Util().Desconectar();
            Thread.CurrentThread.CurrentCulture = cultura;
        }

        /// <summary>Empresa nueva en Ventas, con una dirección; devuelve su código.</summary>
        private string Empresa()
        {
            // Three inserts and a select run as one batch. LAST_INSERT_ID() must still hold the
            // new empresa key when the address is inserted. The company is also authorized for the
            // logged-in user, and the final SELECT by RUT supplies the returned code.
            return BaseDatos.Ejecutar("INSERT INTO empresa (rut, dv, razon_social, nombre_fantasia) VALUES (" + numero + ", '" + BaseDatos.Dv(numero) +
                "', 'Empresa " + numero + " SpA', 'Empresa " + numero + "');" +
                "INSERT INTO usuario_autorizado VALUES ('prueba_empresas', LAST_INSERT_ID());" +
                "INSERT INTO direccion_empresa (cod_empresa, direccion, comuna) VALUES (LAST_INSERT_ID(), 'Los Aromos 123', 'Ñuñoa');" +
                "SELECT cod_empresa FROM empresa WHERE rut=" + numero + ";");
        }

        [Fact]
        public void Datos_SII_guardados_en_G_Empresa_se_leen_de_vuelta()
        {
            string cod = Empresa();
            using (G_Empresa g = new G_Empresa())
            {
                g.Show();
                // ClicFila selects the row whose Código Empresa matches, which loads that
                // company's addresses into the address grid.
                Ventanas.ClicFila(g, "dataGridView_empresas", "Código Empresa", cod);
                Assert.Equal("Los Aromos 123", Dialogos.Control<DataGridView>(g, "dataGridView_direcciones").Rows[0].Cells["Dirección Sucursal"].Value);
                Dialogos.Control<CheckBox>(g, "checkBox_facturacionElectronica").Checked = true;
                Dialogos.Control<TextBox>(g, "textBox_numeroResolucion").Text = "80";
                Dialogos.Control<DateTimePicker>(g, "dateTimePicker_fechaResolucion").Value = new DateTime(2020, 1, 15);
                Dialogos.Control<TextBox>(g, "textBox_codigoSucursal").Text = "81234";
                Dialogos.Control<TextBox>(g, "textBox_nombreSucursal").Text = "Ñuñoa";
                Dialogos.Control<TextBox>(g, "textBox_codigoActividad").Text = "472101";
                Dialogos.Control<TextBox>(g, "textBox_sitioWeb").Text = "www.prueba.example";
                Dialogos.Control<ComboBox>(g, "comboBox_tipoDocumento").SelectedItem = "34";
                Ventanas.Clic(g, "button_guardar");

                Assert.Equal(new[] { "Información" }, Dialogos.Titulos);
                // After saving, exactly one Información box must appear, and the documents grid
                // must list only the chosen type 34.
                Assert.Equal(new[] { "34" }, Dialogos.Control<DataGridView>(g, "dataGridView_documentos").Rows.Cast<DataGridViewRow>()
                    .Select(r => r.Cells["Tipo Documento"].Value.ToString()));
            }
            DataRow e = new BD_Empresa().getEmpresas(cod, "Código Empresa", false, "").Rows[0];
            // Each expected value is compared with the column in the same position, read back
            // through getEmpresas. Facturación Electrónica comes back as a boolean and the
            // resolution date as a DateTime.
            Assert.Equal(new object[] { true, "80", new DateTime(2020, 1, 15), "81234", "Ñuñoa", "472101", "www.prueba.example" },
                new[] { "Facturación Electrónica", "Número Resolución SII", "Fecha Resolución SII", "Código Sucursal SII", "Nombre Sucursal SII",
                    "Código Actividad Económica", "Sitio Web" }.Select(c => e[c]));
        }

        [Fact]
        public void Sincronizar_en_G_Empresa_trae_la_empresa_nueva_de_la_base_maestra()
        {
            // Keeps the master code between 20000 and 29999; e.g. numero 51234567 gives 20000 +
            // 4567 = 24567.
            int cod = 20000 + numero % 10000;
            // The company and its head-office address go straight into the DatosComunes schema,
            // and numero doubles as the address key.
            BaseDatos.Ejecutar("INSERT INTO DatosComunes.empresa (cod_empresa, rut, dv, razon_social, nombre_fantasia, giro) VALUES (" + cod + ", " + numero +
                ", '" + BaseDatos.Dv(numero) + "', 'Maestra " + numero + " Ltda.', 'Maestra " + numero + "', 'Comercio');" +
                "INSERT INTO DatosComunes.direccion (cod_direccion, cod_empresa, direccion, comuna, casa_matriz) VALUES (" + numero + ", " + cod + ", 'Av. Matta 45', 'Santiago', 1);");
            using (G_Empresa g = new G_Empresa())
            {
                g.Show();
                Ventanas.Clic(g, "button_sincronizar");
                Assert.Equal(new[] { "Información: Empresas sincronizadas con éxito." }, Dialogos.Mensajes);
                Ventanas.ClicFila(g, "dataGridView_empresas", "Código Empresa", cod.ToString());
                Assert.Equal("Maestra " + numero + " Ltda.", Dialogos.Control<TextBox>(g, "textBox_razonSocial").Text);
                // Single() requires exactly one synced address, the head office, shown with Casa
                // Matriz True.
                DataGridViewRow d = Dialogos.Control<DataGridView>(g, "dataGridView_direcciones").Rows.Cast<DataGridViewRow>().Single();
                Assert.Equal(new[] { "Av. Matta 45", "Santiago", "True" }, new[] { "Dirección Sucursal", "Comuna Sucursal", "Casa Matriz" }.Select(c => d.Cells[c].Value.ToString()));
            }
            // Rut Empresa is the body and the check digit joined by a hyphen.
            Assert.Equal(numero + "-" + BaseDatos.Dv(numero), new BD_Empresa().getEmpresas(cod.ToString(), "Código Empresa", true, "").Rows[0]["Rut Empresa"]);
        }

        [Fact]
        public void Facturar_Cierre_de_Mes_ofrece_solo_las_empresas_autorizadas_del_login()
        {
            // Logs out the constructor's user before entering as prueba_emisoras.
            Dispose();
            BaseDatos.Entrar("prueba_emisoras");
            // Leaves the user authorized only for company 2.
            BaseDatos.Ejecutar("DELETE FROM usuario_autorizado WHERE nombre_usuario='prueba_emisoras' AND cod_empresa<>2;");
            Func<string[]> empresas = () =>
            {
                // A new form is built on each call, so the combo is reloaded from the
                // authorizations current at that moment.
                using (G_GenerarFactura g = new G_GenerarFactura(null))
                    return Dialogos.Control<ComboBox>(g, "comboBox_empresa").Items.Cast<DataRowView>().Select(r => r["Nombre Fantasía"].ToString()).ToArray();
            };
            Assert.Equal(new[] { "Comercial Segunda" }, empresas());
            // Authorizing company 1 as well adds Empresa Demo to the list.
            BaseDatos.Ejecutar("INSERT INTO usuario_autorizado VALUES ('prueba_emisoras', 1);");
            Assert.Equal(new[] { "Comercial Segunda", "Empresa Demo" }, empresas());
        }

        [Fact]
        public void G_ContribuyentesElectronicos_busca_por_nombre_y_muestra_el_email_de_intercambio()
        {
            using (G_ContribuyentesElectronicos g = new G_ContribuyentesElectronicos())
            {
                g.Show();
                // A lower-case fragment of the name must still find the single matching taxpayer.
                Dialogos.Control<TextBox>(g, "textBox_filtroValor").Text = "segunda";
                Ventanas.Clic(g, "button_buscar");
                DataGridViewRow r = Dialogos.Control<DataGridView>(g, "dataGridView_contribuyentes").Rows.Cast<DataGridViewRow>().Single();
                Assert.Equal(new[] { "77654321-7", "dte@segunda.example" }, new[] { "Rut", "Email Intercambio" }.Select(c => r.Cells[c].Value.ToString()));
            }
        }

        [Fact]
        public void Usuario_autorizado_en_G_AutorizarUsuario_ve_sus_menus_y_su_empresa_al_conectarse()
        {
            // The new user starts with permission 5 only, and the permissions grid must show it as
            // the one checked row.
            BaseDatos.CrearUsuario("prueba_autorizado", "Clave.123", 5);
            using (G_AutorizarUsuario g = new G_AutorizarUsuario())
            {
                g.Show();
                Ventanas.ClicFila(g, "dataGridView_usuarios", "Nombre Usuario", "prueba_autorizado");
                Assert.Equal(new[] { "5" }, Dialogos.Control<DataGridView>(g, "dataGridView_permisos").Rows.Cast<DataGridViewRow>()
                    .Where(r => true.Equals(r.Cells["DGVPermitido"].Value)).Select(r => r.Cells["DGVCodPermiso"].Value.ToString()));
                // Only company 2 stays authorized.
                foreach (DataGridViewRow r in Dialogos.Control<DataGridView>(g, "dataGridView_empresas").Rows)
                    r.Cells["DGVAutorizado"].Value = r.Cells["DGVCodEmpresa"].Value.ToString() == "2";
                // Permissions 1 and 3 replace 5.
                foreach (DataGridViewRow r in Dialogos.Control<DataGridView>(g, "dataGridView_permisos").Rows)
                    r.Cells["DGVPermitido"].Value = new[] { "1", "3" }.Contains(r.Cells["DGVCodPermiso"].Value.ToString());
                Ventanas.Clic(g, "button_guardar");
                Assert.Equal(new[] { "Información: Autorizaciones del usuario prueba_autorizado guardadas." }, Dialogos.Mensajes);
            }
            // Logs out the administrating user so that the login below runs as prueba_autorizado.
            Dispose();

            using (G_Principal principal = new G_Principal())
            using (G_Conectar c = new G_Conectar(principal))
            {
                Ventanas.Conectar(c, "prueba_autorizado", "Clave.123");
                ToolStripItemCollection menu = Dialogos.Control<MenuStrip>(principal, "menuStrip1").Items;
                // Of the four top menus checked, only búsquedas and documentos must remain
                // available.
                Assert.Equal(new[] { "búsquedasEInformaciónToolStripMenuItem", "documentosToolStripMenuItem" },
                    new[] { "búsquedasEInformaciónToolStripMenuItem", "ventasToolStripMenuItem",
                        "documentosToolStripMenuItem", "configuraciónToolStripMenuItem" }.Where(m => menu[m].Available));
            }
            // The emitter list must offer only the one authorized company.
            using (G_CambiarEmisor g = new G_CambiarEmisor())
                Assert.Equal(new[] { "Comercial Segunda" }, Dialogos.Control<ComboBox>(g, "comboBox_empresa").Items.Cast<DataRowView>().Select(r => r["Empresa"]));

            // Si una empresa no se puede autorizar, el usuario conserva las autorizaciones que tenía.
            DataTable autorizados = new DataTable();
            autorizados.Columns.Add("DGVNombreUsuario");
            autorizados.Columns.Add("DGVCodEmpresa");
            autorizados.Rows.Add("prueba_autorizado", 32000);
            // Company 32000 cannot be authorized, so saving throws. The query that follows must
            // still find company 2 as the user's only authorization.
            Assert.ThrowsAny<Exception>(() => new BD_Usuario().setUsuarioAutorizado(new Obj_Usuario() { Nombre_usuario = "prueba_autorizado" }, autorizados));
            Assert.Equal("2", new BD_Usuario().getUsuariosAutorizados("prueba_autorizado", "Nombre Usuario", "").Rows.Cast<DataRow>().Single()["Código Empresa"].ToString());
        }
        /// <summary>Inserta un documento (guía, factura o nota) y devuelve su código.</summary>
        private static string Documento(string insert)
        {
            // Appends SELECT LAST_INSERT_ID() to the insert so Ejecutar returns the new key.
            return BaseDatos.Ejecutar(insert + " SELECT LAST_INSERT_ID();");
        }

        private static string Guia(string empresa, string numeroGuia, string impresion, string factura)
        {
            // numeroGuia, impresion and factura are spliced in as SQL text, so callers pass NULL,
            // NOW() or an expression. The type is always 50.
            return Documento("INSERT INTO guia_despacho (cod_empresa, tipo_dt, numero_guia, fecha, fecha_impresion, cod_factura) VALUES (" +
                empresa + ", 50, " + numeroGuia + ", NOW(), " + impresion + ", " + factura + ");");
        }

        private static void Desbloquear(G_DesbloqueoDocumentos g, string tipo, string codigo)
        {
            Dialogos.Control<ComboBox>(g, "comboBox_tipoDocumento").SelectedItem = tipo;
            Dialogos.Control<TextBox>(g, "textBox_codigo").Text = codigo;
            // Responder answers Yes to the next confirmation box. It also calls Cerrar, which
            // clears the recorded messages, so Mensajes only holds messages from the latest
            // unlock.
            Dialogos.Responder("MessageBoxForm", m => m.DialogResult = DialogResult.Yes);
            Ventanas.Clic(g, "button_desbloquear");
        }

        [Fact]
        public void Guia_impresa_se_desbloquea_con_su_numero_blanqueado_y_la_facturada_se_rechaza()
        {
            // A guide printed two hours ago and not invoiced, then another of the same age linked
            // to invoice numero.
            string guia = Guia("2", numero.ToString(), "NOW() - INTERVAL 2 HOUR", "NULL");
            string facturada = Guia("2", "NULL", "NOW() - INTERVAL 2 HOUR", numero.ToString());
            using (G_DesbloqueoDocumentos g = new G_DesbloqueoDocumentos())
            {
                g.Show();
                Dialogos.Control<CheckBox>(g, "checkBox_blanquearNumero").Checked = true;
                Desbloquear(g, "Guias de despacho", guia);
                Assert.Contains("Información: Guía de despacho código " + guia + " esta desbloqueada.\nHaga click en aceptar para ver el detalle de la guía", Dialogos.Mensajes);
                // CONCAT_WS yields the number, or NULL, followed by 1 when fecha_impresion lies
                // within the last minute. So the unlock must blank the number and leave that date
                // recent.
                Assert.Equal("NULL 1", BaseDatos.Ejecutar("SELECT CONCAT_WS(' ', COALESCE(numero_guia, 'NULL'), fecha_impresion > NOW() - INTERVAL 1 MINUTE) FROM guia_despacho WHERE cod_guia=" + guia + ";"));

                Desbloquear(g, "Guias de despacho", facturada);
                Assert.Contains("Error: La guía de despacho esta facturada, no se puede desbloquear", Dialogos.Mensajes);
                // 0 means fecha_impresion is still older than an hour, so the rejected guide was
                // left as it was.
                Assert.Equal("0", BaseDatos.Ejecutar("SELECT fecha_impresion > NOW() - INTERVAL 1 HOUR FROM guia_despacho WHERE cod_guia=" + facturada + ";"));
            }
        }

        [Fact]
        public void Numero_asignado_a_factura_electronica_de_su_empresa_y_rechazado_en_otra()
        {
            // An electronic type 33 invoice of company 2 with no number yet.
            string factura = Documento("INSERT INTO factura (cod_empresa, tipo_dt, electronica, fecha) VALUES (2, 33, 1, NOW());");
            using (G_DesbloqueoDocumentos g = new G_DesbloqueoDocumentos())
            {
                g.Show();
                // The second tab holds the number-assignment fields.
                Dialogos.Control<TabControl>(g, "tabControl1").SelectedIndex = 1;
                Dialogos.Control<ComboBox>(g, "comboBox_tipoDocumentoAN").SelectedItem = "Factura electrónica";
                Dialogos.Control<TextBox>(g, "textBox_codDocumento").Text = factura;
                Dialogos.Control<TextBox>(g, "textBox_numeroAsignado").Text = numero.ToString();
                // Empresa Demo is tried first and must fail because the invoice belongs to company
                // 2, Comercial Segunda. The second try succeeds, giving the two messages in that
                // order.
                foreach (string empresa in new[] { "Empresa Demo", "Comercial Segunda" })
                {
                    Dialogos.Control<ComboBox>(g, "comboBox_empresa").SelectedItem = empresa;
                    Ventanas.Clic(g, "button_guardarAN");
                }
            }
            Assert.Equal(new[] { "Error: Error al asignar el numero de documento\n\nLa empresa elegida no tiene una factura electrónica tipo 33 con código " + factura,
                "Información: Número asignado correctamente" }, Dialogos.Mensajes);
            Assert.Equal(numero.ToString(), BaseDatos.Ejecutar("SELECT numero_factura FROM factura WHERE cod_factura=" + factura + ";"));
        }

        [Fact]
        public void G_CambiarEmisor_cambia_la_guia_sin_imprimir_y_rechaza_la_impresa()
        {
            // Two guides of company 1, one never printed and one printed now.
            string guia = Guia("1", "NULL", "NULL", "NULL");
            string impresa = Guia("1", "NULL", "NOW()", "NULL");
            using (G_CambiarEmisor g = new G_CambiarEmisor())
            {
                g.Show();
                Dialogos.Control<ComboBox>(g, "comboBox_tipoDocumento").SelectedItem = "Guias de despacho";
                // FindStringExact locates the displayed name, because the combo's items are data
                // rows.
                Dialogos.Control<ComboBox>(g, "comboBox_empresa").SelectedIndex = Dialogos.Control<ComboBox>(g, "comboBox_empresa").FindStringExact("Comercial Segunda");
                foreach (string codigo in new[] { guia, impresa })
                {
                    Dialogos.Control<TextBox>(g, "textBox_codigo").Text = codigo;
                    Ventanas.Clic(g, "button_cambiar");
                }
            }
            Assert.Equal(new[] { "Información: El documento código " + guia + " tiene ahora como emisor a Comercial Segunda.",
                "Error: No se puede cambiar el emisor del documento.\n\nEl documento código " + impresa + " no existe, está impreso o fue enviado al SII" }, Dialogos.Mensajes);
            // GROUP_CONCAT in cod_guia order lists the unprinted guide first. "2 1" means it moved
            // to company 2 while the printed one stayed with company 1.
            Assert.Equal("2 1", BaseDatos.Ejecutar("SELECT GROUP_CONCAT(cod_empresa ORDER BY cod_guia SEPARATOR ' ') FROM guia_despacho WHERE cod_guia IN (" + guia + ", " + impresa + ");"));
        }
    }
}

