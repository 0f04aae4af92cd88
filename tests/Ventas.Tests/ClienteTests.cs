/*
 * Tests the client form with its branches and consumption points, the price and list-clone forms,
 * product synchronisation from the Produccion schema, and how value objects handle null. Each test
 * runs in es-CL and gets its own random number, which serves as a client RUT, as a product-name
 * suffix, and as the seed for product codes. Price lists are shared across runs by description and
 * only created when missing. Setup rows are written with BaseDatos.Ejecutar. Results are read back
 * through the BD_ classes or straight SQL.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ventas;
using Xunit;

namespace Ventas.Tests
{
    /// <summary>
    /// Clientes, sucursales y puntos de consumo (G_Cliente), precios (G_Precio), listas clonadas
    /// (G_PrecioClonar) y la sincronización de productos desde Produccion. Corre con la cultura es-CL,
    /// como el programa.
    /// </summary>
    public class ClienteTests : IDisposable
    {
        /// <summary>
        /// Saved before the constructor switches to es-CL so Dispose can restore it.
        /// </summary>
        private readonly CultureInfo cultura = Thread.CurrentThread.CurrentCulture;
        /// <summary>
        /// xUnit builds a new instance per test, so every test gets its own number in [50000000,
        /// 90000000).
        /// </summary>
        private readonly int numero = 50000000 + new Random().Next(40000000);

        public ClienteTests()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("es-CL", false);
            BaseDatos.Entrar("prueba_clientes", 1);
        }

        public void Dispose()
        {
            new BD_Util().Desconectar();
            Thread.CurrentThread.CurrentCulture = cultura;
        }

        /// <summary>Lista de precios de las pruebas; se crea si falta (los códigos de lista tienen 3 dígitos).</summary>
        private static string Lista(string nombre)
        {
            // INSERT … SELECT … WHERE NOT EXISTS adds the list only if no list has that
            // description. Repeated runs therefore reuse one row. The name is returned because the
            // forms select lists by description.
            BaseDatos.Ejecutar("INSERT INTO lista_precio (descripcion) SELECT '" + nombre + "' FROM DUAL WHERE NOT EXISTS " +
                "(SELECT 1 FROM lista_precio WHERE descripcion='" + nombre + "');");
            return nombre;
        }

        private static string CodLista(string nombre)
        {
            // Ejecutar returns the query's single value as a string.
            return BaseDatos.Ejecutar("SELECT cod_lista FROM lista_precio WHERE descripcion='" + nombre + "';");
        }

        private int Producto(int i)
        {
            // Maps the test number to an eight-digit code: 10000000 + (numero·7 + i) mod 90000000.
            // For numero 50000000 and i 1, 350000001 mod 90000000 is 80000001, giving code
            // 90000001. The product name ends in "numero-i" so the forms can filter for it.
            int cod = 10000000 + (numero * 7 + i) % 90000000;
            BaseDatos.Ejecutar("INSERT INTO producto (cod_producto, producto, tipo_producto, tamano, unidad_medida) VALUES (" +
                cod + ", 'Producto " + numero + "-" + i + "', 'Abarrote', 500, 'GR');");
            return cod;
        }

        private static void LlenarCliente(G_Cliente g, string rut)
        {
            // Alternating control-name/text pairs, with accented and Ñ characters in the text.
            Ventanas.Escribir(g, "textBox_rut", rut, "textBox_razonSocial", "Cliente " + rut, "textBox_giro", "Comercio",
                "textBox_nombreFantasia", "Ñandú", "textBox_direccion", "Los Aromos 123", "textBox_comuna", "Ñuñoa");
        }

        [Fact]
        public void Validar_Rut_acepta_digito_correcto_y_rechaza_incorrecto()
        {
            // Body 12345678 passes with check digit 5 and throws with 9, carrying the message the
            // client form later shows.
            Obj_Cliente cliente = new Obj_Cliente();
            cliente.Rut = "12345678";
            cliente.Dv = "5";
            cliente.Validar_Rut();
            cliente.Dv = "9";
            Assert.Equal("El Rut del cliente es incorrecto", Assert.Throws<Exception>(() => cliente.Validar_Rut()).Message);
        }

        [Fact]
        public void Cliente_guardado_en_G_Cliente_se_encuentra_por_columna_y_por_Cualquiera_y_se_modifica()
        {
            string lista = Lista("Prueba clientes");
            using (G_Cliente g = new G_Cliente())
            {
                g.Show();
                // The RUT is written with its correct check digit, so the save succeeds.
                LlenarCliente(g, numero + "-" + BaseDatos.Dv(numero));
                Ventanas.Clic(g, "button_guardar");
                // A successful save writes the new client code into textBox_codigo.
                string codigo = Dialogos.Control<TextBox>(g, "textBox_codigo").Text;
                Assert.NotEqual("", codigo);

                DataGridView grilla = Dialogos.Control<DataGridView>(g, "dataGridView_clientes");
                // The client must be found alone both by a named column and by "Cualquiera" with
                // only the RUT digits. The list column is still empty because none has been
                // assigned yet.
                foreach (string[] busqueda in new[] { new[] { "Razón Social", "Cliente " + numero }, new[] { "Cualquiera", numero.ToString() } })
                {
                    Ventanas.Escribir(g, "comboBox_columna", busqueda[0], "textBox_filtroValor", busqueda[1]);
                    Ventanas.Clic(g, "button_buscar");
                    DataGridViewRow fila = Assert.Single(grilla.Rows.Cast<DataGridViewRow>());
                    Assert.Equal(new object[] { codigo, numero.ToString(), BaseDatos.Dv(numero).ToString(), "", "Ñuñoa" },
                        new[] { "Código Cliente", "Rut", "Dv", "Lista Precios", "Comuna Facturación" }.Select(c => fila.Cells[c].Value.ToString()));
                }

                // Con código, guardar modifica el mismo cliente; aquí le asigna una lista de precios.
                Dialogos.Control<ComboBox>(g, "comboBox_listaPrecio").SelectedItem = lista;
                // Saving with a code already in the form updates that client; here the new list
                // and comuna are stored.
                Ventanas.Escribir(g, "textBox_comuna", "Providencia");
                Ventanas.Clic(g, "button_guardar");
                // Exactly two dialogs, one per save; the searches show none.
                Assert.Equal(new[] { "Información", "Información" }, Dialogos.Titulos);
                // CONCAT_WS joins code, list code and comuna with spaces for a single comparison.
                Assert.Equal(codigo + " " + CodLista(lista) + " Providencia",
                    BaseDatos.Ejecutar("SELECT CONCAT_WS(' ', cod_cliente, cod_lista, comuna_facturacion) FROM cliente WHERE rut=" + numero + ";"));
            }
        }

        [Fact]
        public void Rut_invalido_en_G_Cliente_se_rechaza_con_su_mensaje_y_no_se_guarda()
        {
            using (G_Cliente g = new G_Cliente())
            {
                g.Show();
                // Chooses a check digit that is always wrong: '2' when the correct one is '1',
                // otherwise '1'.
                LlenarCliente(g, numero + "-" + (BaseDatos.Dv(numero) == '1' ? '2' : '1'));
                Ventanas.Clic(g, "button_guardar");

                // The form's message is its own prefix followed by the exception text from
                // Validar_Rut.
                Assert.Equal(new[] { "Error: No se puede guardar el cliente.\n\nEl Rut del cliente es incorrecto" }, Dialogos.Mensajes);
                Assert.Equal("", Dialogos.Control<TextBox>(g, "textBox_codigo").Text);
                // No row exists for this RUT, confirming the rejected save wrote nothing.
                Assert.Equal("0", BaseDatos.Ejecutar("SELECT COUNT(*) FROM cliente WHERE rut=" + numero + ";"));
            }
        }

        [Fact]
        public void Sucursal_y_punto_de_consumo_guardados_en_G_Cliente_se_leen_del_cliente()
        {
            // The client is inserted directly, so the form only has to find and load it.
            BaseDatos.Cliente(numero, "Cliente " + numero, "Cliente " + numero);
            using (G_Cliente g = new G_Cliente())
            {
                g.Show();
                Ventanas.Escribir(g, "comboBox_columna", "Rut", "textBox_filtroValor", numero.ToString());
                Ventanas.Clic(g, "button_buscar");
                // ClicFila picks the grid row whose Rut cell matches, which loads the client that
                // the branch and point saves belong to.
                Ventanas.ClicFila(g, "dataGridView_clientes", "Rut", numero.ToString());
                TabControl pestanas = Dialogos.Control<TabControl>(g, "tabControl1");

                // The branch tab is selected before its fields are written.
                pestanas.SelectedTab = Dialogos.Control<TabPage>(g, "tabPage_sucursales");
                Ventanas.Escribir(g, "textBox_nombreSucursal", "Casa Matriz", "textBox_direccionSucursal", "Av. Matta 45", "textBox_comunaSucursal", "Santiago",
                    "textBox_emailSucursal", "matriz@cliente.example");
                Ventanas.Clic(g, "button_guardarSucursal");
                pestanas.SelectedTab = Dialogos.Control<TabPage>(g, "tabPage_puntosConsumo");
                Ventanas.Escribir(g, "textBox_nombrePunto", "Casino", "textBox_direccionPunto", "Av. Matta 45", "textBox_observacion", "Entrada por calle lateral");
                Ventanas.Clic(g, "button_guardarPunto");

                // One information dialog for the branch save and one for the point save.
                Assert.Equal(new[] { "Información", "Información" }, Dialogos.Titulos);
                DataGridViewRow sucursal = Assert.Single(Dialogos.Control<DataGridView>(g, "dataGridView_sucursales").Rows.Cast<DataGridViewRow>());
                Assert.Equal(new[] { "Casa Matriz", "Av. Matta 45", "Santiago", "matriz@cliente.example", "True" },
                    new[] { "Nombre Sucursal", "Dirección", "Comuna", "Email", "Vigente" }.Select(c => sucursal.Cells[c].Value.ToString()));
                DataGridViewRow punto = Assert.Single(Dialogos.Control<DataGridView>(g, "dataGridView_puntosConsumo").Rows.Cast<DataGridViewRow>());
                Assert.Equal(new[] { "Casino", "Av. Matta 45", "Entrada por calle lateral", "True" },
                    new[] { "Nombre Punto", "Dirección", "Observación", "Vigente" }.Select(c => punto.Cells[c].Value.ToString()));
            }
            // Sin vigentes, un cliente dado de baja también se lee con sus sucursales.
            BaseDatos.Ejecutar("UPDATE cliente SET vigente=0 WHERE rut=" + numero + ";");
            // With the client set to vigente=0 and the flag passed as false, its branch is still
            // returned.
            Assert.Equal(new[] { "Casa Matriz" }, new BD_Cliente().getClienteSucursal(numero.ToString(), "Rut", false, "").Rows.Cast<DataRow>()
                .Select(r => r["Nombre Sucursal"].ToString()));
        }

        [Fact]
        public void Precios_guardados_en_G_Precio_se_leen_con_getPrecioProductos()
        {
            string lista = Lista("Prueba precios");
            int[] productos = { Producto(1), Producto(2) };
            using (G_Precio g = new G_Precio())
            {
                g.Show();
                // DoEvents runs the window messages queued by Show before the list combo is set.
                Application.DoEvents();
                Dialogos.Control<ComboBox>(g, "comboBox_listaPrecio").SelectedItem = lista;
                DataGridView encontrados = Dialogos.Control<DataGridView>(g, "dataGridView_productos");
                for (int i = 1; i <= 2; i++)
                {
                    Ventanas.Escribir(g, "textBox_filtroValor", "Producto " + numero + "-" + i);
                    Ventanas.Clic(g, "button_filtrar");
                    // Selecting the first cell of the filtered grid marks that product for
                    // button_agregar.
                    encontrados.Rows[0].Cells[0].Selected = true;
                    Ventanas.Clic(g, "button_agregar");
                }
                DataGridView precios = Dialogos.Control<DataGridView>(g, "dataGridView_precios");
                // The shared list can already contain other products from earlier runs, so only
                // this test's two rows get a new price.
                foreach (DataGridViewRow fila in precios.Rows)
                    if (fila.Cells["DGVCodProducto"].Value.Equals(productos[0]) || fila.Cells["DGVCodProducto"].Value.Equals(productos[1]))
                        fila.Cells["DGVPrecioNuevo"].Value = fila.Cells["DGVCodProducto"].Value.Equals(productos[0]) ? 1500m : 2990.5m;
                Ventanas.Clic(g, "button_guardar");
                Assert.Equal(new[] { "Información" }, Dialogos.Titulos);
            }

            string cod = CodLista(lista);
            // Reads the prices of this list by its code.
            DataTable dt = new BD_Producto().getPrecioProductos(cod, "Código Lista", true, "", cod, false);
            // Prices come back with two comma decimals and today's price date; ordering makes the
            // comparison independent of row order.
            Assert.Equal(new[] { productos[0] + " 1500,00 " + DateTime.Today.ToShortDateString(), productos[1] + " 2990,50 " + DateTime.Today.ToShortDateString() },
                dt.Rows.Cast<DataRow>().Where(r => productos.Contains(Convert.ToInt32(r["Código Producto"])))
                    .Select(r => r["Código Producto"] + " " + r["Precio"] + " " + ((DateTime)r["Fecha Precio"]).ToShortDateString()).OrderBy(s => s));
            // En una columna, el valor se busca como parte del texto, como en Cualquiera.
            Assert.Equal(2, new BD_Producto().getPrecioProductos("Producto " + numero + "-", "Producto", true, "", cod, false).Rows.Count);
        }

        [Fact]
        public void Precios_de_cada_pestana_de_G_Precio_van_a_la_lista_elegida_en_esa_pestana()
        {
            // Two lists: one for the first tab and one as the copy target in the second tab.
            string primera = Lista("Prueba pestaña precios"), destino = Lista("Prueba pestaña copia");
            int[] productos = { Producto(3), Producto(4) };
            using (G_Precio g = new G_Precio())
            {
                g.Show();
                Application.DoEvents();
                TabControl pestanas = Dialogos.Control<TabControl>(g, "tabControl1");
                ComboBox lista2 = Dialogos.Control<ComboBox>(g, "comboBox_listaPrecio2");
                // Copia a la lista de destino, elegida antes que la lista de la primera pestaña.
                pestanas.SelectedTab = Dialogos.Control<TabPage>(g, "tabPage2");
                // The destination is chosen and its Leave handler invoked before the first tab's
                // list is set. The copy must still go to the list chosen in its own tab.
                lista2.SelectedItem = destino;
                Ventanas.Invocar(g, "comboBox_listaPrecio2_Leave", lista2, EventArgs.Empty);
                Dialogos.Control<ComboBox>(g, "comboBox_listaPrecio").SelectedItem = primera;
                Ventanas.Escribir(g, "textBox_filtroValor2", "Producto " + numero + "-3");
                Ventanas.Clic(g, "button_filtrar2");
                Dialogos.Control<DataGridView>(g, "dataGridView_productos2").Rows[0].Cells[0].Selected = true;
                Ventanas.Clic(g, "button_agregar2");
                Dialogos.Control<DataGridView>(g, "dataGridView_precios2").Rows[0].Cells["DGVPrecio2"].Value = "2000";
                // The product priced 2000 in the second tab is copied into the destination list.
                Ventanas.Clic(g, "button_copiarEnLista");
                // Un producto agregado en la primera pestaña después de dejar otra vez la lista de copia.
                Ventanas.Invocar(g, "comboBox_listaPrecio2_Leave", lista2, EventArgs.Empty);
                pestanas.SelectedTab = Dialogos.Control<TabPage>(g, "tabPage1");
                Ventanas.Escribir(g, "textBox_filtroValor", "Producto " + numero + "-4");
                Ventanas.Clic(g, "button_filtrar");
                Dialogos.Control<DataGridView>(g, "dataGridView_productos").Rows[0].Cells[0].Selected = true;
                Ventanas.Clic(g, "button_agregar");
                DataGridView precios = Dialogos.Control<DataGridView>(g, "dataGridView_precios");
                // Single locates the row of the product added in the first tab; a missing or
                // repeated row fails here.
                precios.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["DGVCodProducto"].Value.Equals(productos[1])).Cells["DGVPrecioNuevo"].Value = 1000m;
                Ventanas.Clic(g, "button_guardar");
                // One dialog for the copy and one for the save.
                Assert.Equal(new[] { "Información", "Información" }, Dialogos.Titulos);
            }

            // Returns "code price" for this test's products in the named list only.
            Func<string, string[]> precios2 = nombre =>
            {
                string cod = CodLista(nombre);
                return new BD_Producto().getPrecioProductos(cod, "Código Lista", true, "", cod, false).Rows.Cast<DataRow>()
                    .Where(r => productos.Contains(Convert.ToInt32(r["Código Producto"]))).Select(r => r["Código Producto"] + " " + r["Precio"]).ToArray();
            };
            // Each product appears only in the list of the tab where it was priced.
            Assert.Equal(new[] { productos[1] + " 1000,00" }, precios2(primera));
            Assert.Equal(new[] { productos[0] + " 2000,00" }, precios2(destino));
        }

        [Fact]
        public void Lista_clonada_en_G_PrecioClonar_tiene_los_mismos_precios()
        {
            string origen = Lista("Prueba clonar");
            int[] productos = { Producto(1), Producto(2) };
            // Seeds one price with a description and a fixed date, and one with NULL description
            // and the current time, so the clone is checked on both.
            BaseDatos.Ejecutar("INSERT INTO precio (cod_producto, cod_lista, descripcion, precio, fecha_precio) VALUES (" +
                productos[0] + ", " + CodLista(origen) + ", 'Oferta', 1200, '2024-03-01'), (" + productos[1] + ", " + CodLista(origen) + ", NULL, 990.9, NOW());");
            // The clone form receives the source list identified only by its description.
            Obj_ListaPrecio l = new Obj_ListaPrecio();
            l.Descripcion = origen;
            using (G_PrecioClonar g = new G_PrecioClonar(l))
            {
                g.Show();
                Ventanas.Escribir(g, "textBox_nuevaLista", "Clon " + numero);
                Ventanas.Clic(g, "button_clonar");
            }
            Assert.Equal(new[] { "Información" }, Dialogos.Titulos);

            Func<string, string[]> precios = nombre =>
            {
                string cod = CodLista(nombre);
                return new BD_Producto().getPrecioProductos(cod, "Código Lista", false, "", cod, false).Rows.Cast<DataRow>()
                    .Select(r => r["Código Producto"] + " " + r["Descripción"] + " " + r["Precio"] + " " + r["Fecha Precio"]).OrderBy(s => s).ToArray();
            };
            string[] esperados = precios(origen);
            // The seeded date is read back as a DateTime in es-CL format.
            Assert.Contains(productos[0] + " Oferta 1200,00 01-03-2024 0:00:00", esperados);
            // The NULL description renders as an empty string, leaving two spaces between code and
            // price.
            Assert.Contains(esperados, p => p.StartsWith(productos[1] + "  990,90 "));
            // The clone must match the source row for row, including descriptions and dates.
            Assert.Equal(esperados, precios("Clon " + numero));
        }

        [Fact]
        public void Producto_lista_de_precios_y_sucursal_guardan_DBNull_cuando_reciben_null_o_DBNull()
        {
            // Each of these setters stores DBNull when given null.
            Obj_Producto p = new Obj_Producto();
            p.Merma = null;
            p.Tamano = null;
            p.Impuesto = null;
            p.PesoBruto = null;
            p.Precio = null;
            Assert.Equal(new object[] { DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value },
                new[] { p.Merma, p.Tamano, p.Impuesto, p.PesoBruto, p.Precio });
            // A fresh object checks that passing DBNull is also kept as DBNull, including Vigente.
            p = new Obj_Producto();
            p.Tamano = DBNull.Value;
            p.Impuesto = DBNull.Value;
            p.PesoBruto = DBNull.Value;
            p.Vigente = DBNull.Value;
            Assert.Equal(new object[] { DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value }, new[] { p.Tamano, p.Impuesto, p.PesoBruto, p.Vigente });
            Obj_ListaPrecio l = new Obj_ListaPrecio();
            l.CodLista = DBNull.Value;
            l.Vigente = DBNull.Value;
            Obj_Sucursal su = new Obj_Sucursal();
            su.CodSucursal = DBNull.Value;
            su.Vigente = DBNull.Value;
            Assert.Equal(new object[] { DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value }, new[] { l.CodLista, l.Vigente, su.CodSucursal, su.Vigente });
        }

        [Fact]
        public void Factor_de_unidad_de_medida_con_punto_decimal_se_lee_igual_en_cultura_con_punto()
        {
            Obj_UnidadMedida u = new Obj_UnidadMedida();
            // The factor is written under en-US and es-CL is restored in finally, so a throwing
            // setter cannot leave the thread in en-US for later tests.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US", false);
            try { u.Factor = "1.25"; }
            finally { Thread.CurrentThread.CurrentCulture = new CultureInfo("es-CL", false); }
            // Read back under es-CL, the factor keeps its point instead of becoming "1,25".
            Assert.Equal("1.25", u.Factor);
        }

        [Fact]
        public void Sincronizar_trae_un_producto_nuevo_de_Produccion_y_retira_el_que_ya_no_esta()
        {
            // A product and its format are created in the Produccion schema, both keyed by the
            // test number.
            BaseDatos.Ejecutar("INSERT INTO Produccion.producto (cod_producto, nombre, marca, tipo_producto, merma, impuesto) VALUES (" +
                numero + ", 'Harina " + numero + "', 'Selecta', 'Abarrote', 0.02, 19);" +
                "INSERT INTO Produccion.formato (cod_formato, cod_producto, descripcion, tamano, unidad_medida, embalaje, unidades_embalaje) VALUES (" +
                numero + ", " + numero + ", 'Bolsa 1 kg', 1, 'KG', 'Caja', 10);");
            // Synchronisation brings in the product with its format's description, size, unit and
            // packaging.
            new BD_Producto().sincronizarProductos();

            DataRow p = Assert.Single(new BD_Producto().getProductos("Harina " + numero, "Cualquiera", true, null, false).Rows.Cast<DataRow>());
            // The size of 1 reads as "1,00" under es-CL, and the product comes in as vigente.
            Assert.Equal(new[] { numero.ToString(), "Harina " + numero, "Bolsa 1 kg", "Selecta", "1,00", "KG", "Caja", "10", "True" },
                new[] { "Código Producto", "Producto", "Descripción", "Marca", "Tamaño", "Unidad Medida", "Embalaje", "Unidades Embalaje", "Vigente" }
                    .Select(c => p[c].ToString()));

            // Removing the format from Produccion and syncing again leaves no row for the same
            // query.
            BaseDatos.Ejecutar("DELETE FROM Produccion.formato WHERE cod_formato=" + numero + ";");
            new BD_Producto().sincronizarProductos();
            Assert.Empty(new BD_Producto().getProductos("Harina " + numero, "Cualquiera", true, null, false).Rows);
        }
    }
}
