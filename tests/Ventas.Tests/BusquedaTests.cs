/*
 * Tests drive the search centre, the statistics chart and the activity register against rows
 * inserted straight into the database. Each instance draws its own numero and uses it as the
 * client RUT and inside the client's names, so searches match only this test's rows. The
 * constructor switches the thread to es-CL and logs in, and Dispose restores the culture that was
 * saved earlier.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ventas;
using Xunit;

namespace Ventas.Tests
{
    /// <summary>
    /// Centro de Búsquedas (G_CentroBusquedas), Estadísticas (G_Grafico3) y Registro de Actividades (G_Registro),
    /// con la cultura es-CL como el programa.
    /// </summary>
    public class BusquedaTests : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so this holds the culture that was
        /// in force before es-CL is set.
        /// </summary>
        private readonly CultureInfo cultura = Thread.CurrentThread.CurrentCulture;
        /// <summary>
        /// Next(40000000) gives 0 to 39,999,999, so numero lies between 50,000,000 and 89,999,999,
        /// an eight-digit RUT that fits in an int.
        /// </summary>
        private readonly int numero = 50000000 + new Random().Next(40000000);

        public BusquedaTests()
        {
            // With useUserOverride false, the formats come from es-CL alone and not from the
            // machine's settings. The decimal comma in "3,00" below depends on this.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("es-CL", false);
            BaseDatos.Entrar("prueba_busquedas", 1);
        }

        public void Dispose()
        {
            new BD_Util().Desconectar();
            Thread.CurrentThread.CurrentCulture = cultura;
        }

        /// <summary>Busca en el Centro de Búsquedas como el usuario y devuelve la grilla de resultados.</summary>
        private static DataGridView Buscar(G_CentroBusquedas g, string busqueda, string columna, string operador, string valor)
        {
            Dialogos.Control<ComboBox>(g, "comboBox_busqueda").SelectedItem = busqueda;
            Dialogos.Control<ComboBox>(g, "comboBox_columna").SelectedItem = columna;
            Dialogos.Control<ComboBox>(g, "comboBox_operador").SelectedItem = operador;
            Dialogos.Control<TextBox>(g, "textBox_valor").Text = valor;
            Ventanas.Clic(g, "button_buscar");
            return Dialogos.Control<DataGridView>(g, "dataGridView_resultados");
        }

        private static string[] Columna(DataGridView grilla, string columna)
        {
            // Every cell in the column must hold a value, because Value.ToString() is called on
            // each one.
            return grilla.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[columna].Value.ToString()).ToArray();
        }

        [Fact]
        public void Centro_de_busquedas_encuentra_un_cliente_por_Contiene_en_cualquier_columna_y_en_una()
        {
            Cliente();
            using (G_CentroBusquedas g = new G_CentroBusquedas())
            {
                g.Show();
                // "squeda N" and the lower-case "fantasía N" are expected to match inside longer
                // text regardless of case. The fantasy name searched in Razón Social alone must
                // find nothing, which shows that choosing a column narrows the search.
                Assert.Equal(new[] { "Cliente Búsqueda " + numero }, Columna(Buscar(g, "Clientes", "Cualquiera", "Contiene", "squeda " + numero), "Razón Social"));
                Assert.Equal(new[] { numero.ToString() }, Columna(Buscar(g, "Clientes", "Nombre Fantasía", "Contiene", "fantasía " + numero), "Rut"));
                Assert.Empty(Columna(Buscar(g, "Clientes", "Razón Social", "Contiene", "Fantasía " + numero), "Rut"));
                Assert.Empty(Dialogos.Mensajes);
            }
        }

        /// <summary>Cliente de la prueba, con nombre de fantasía propio; devuelve su código.</summary>
        private string Cliente()
        {
            return BaseDatos.Cliente(numero, "Cliente Búsqueda " + numero, "Fantasía " + numero);
        }

        /// <summary>Factura del cliente de la prueba; devuelve su código.</summary>
        private string Factura(string cliente, string fecha, long neto, long total, int vigente = 1)
        {
            // The client code is inserted unquoted, and iva is total minus neto: neto 1000 with
            // total 1190 gives iva 190.
            return BaseDatos.Ejecutar("INSERT INTO factura (cod_empresa, tipo_dt, fecha, cod_cliente, rut_cliente, dv_cliente, razon_social_cliente, " +
                "neto, iva, total, vigente) VALUES (1, 33, '" + fecha + "', " + cliente + ", " + numero + ", '" + BaseDatos.Dv(numero) + "', 'Cliente Búsqueda " +
                numero + "', " + neto + ", " + (total - neto) + ", " + total + ", " + vigente + "); SELECT LAST_INSERT_ID();");
        }

        [Fact]
        public void Centro_de_busquedas_encuentra_facturas_por_Mayor_que_en_el_total_y_sus_productos_vendidos()
        {
            string cliente = Cliente();
            // The base of 3,000,000,000 is above int.MaxValue, so the Total filter must handle
            // 64-bit amounts. The invoice menor totals exactly total and must be excluded by the
            // strict Mayor que.
            long total = 3000000000L + numero;
            string menor = Factura(cliente, "2026-05-02", total - 100, total);
            string mayor = Factura(cliente, "2026-05-03", total - 99, total + 1);
            // The stored description is "Botella", yet the expected Producto is "Aceite de oliva".
            // The grid is therefore expected to show the name of product 1001.
            BaseDatos.Ejecutar("INSERT INTO detalle_factura (cod_factura, cod_producto, descripcion, cantidad, precio_neto) VALUES (" + mayor + ", 1001, 'Botella', 3, 5990);");
            using (G_CentroBusquedas g = new G_CentroBusquedas())
            {
                g.Show();
                DataGridView facturas = Buscar(g, "Facturas", "Total", "Mayor que", total.ToString());
                Assert.Contains(mayor, Columna(facturas, "Código Factura"));
                Assert.DoesNotContain(menor, Columna(facturas, "Código Factura"));
                Assert.All(Columna(facturas, "Total"), t => Assert.True(long.Parse(t) > total));

                DataGridView productos = Buscar(g, "Productos Vendidos (Factura)", "Código Factura", "Igual a", mayor);
                Assert.Equal(new[] { "Aceite de oliva 3,00" }, productos.Rows.Cast<DataGridViewRow>()
                    .Select(r => r.Cells["Producto"].Value + " " + r.Cells["Cantidad Producto"].FormattedValue));
                Assert.Empty(Dialogos.Mensajes);
            }
        }

        private static string[] Ventas(G_Grafico3 g)
        {
            return g.ventas.Rows.Cast<System.Data.DataRow>().Select(r => r["Fecha"] + " " + r["Ventas Netas"]).ToArray();
        }

        [Fact]
        public void Estadisticas_grafican_las_ventas_netas_mensuales_del_cliente_entre_las_fechas()
        {
            string cliente = Cliente();
            // January sums to 1000 + 500 = 1500 and March to 2000. The 6 March invoice has vigente
            // 0 and is left out, and February has no rows, so no February point appears.
            Factura(cliente, "2026-01-15", 1000, 1190);
            Factura(cliente, "2026-01-20", 500, 595);
            Factura(cliente, "2026-03-05", 2000, 2380);
            Factura(cliente, "2026-03-06", 9999, 11899, 0);
            using (G_Grafico3 g = new G_Grafico3())
            {
                g.Show();
                Dialogos.Control<ComboBox>(g, "comboBox_cliente").SelectedItem = "Fantasía " + numero;
                Ventanas.Clic(g, "button_graficar");
                Assert.Equal(new[] { "2026-01 1500", "2026-03 2000" }, Ventas(g));

                // The masked dates are day-month-year. Starting from 1 February drops the January
                // point.
                Dialogos.Control<MaskedTextBox>(g, "maskedTextBox_desde").Text = "01-02-2026";
                Dialogos.Control<MaskedTextBox>(g, "maskedTextBox_hasta").Text = "31-12-2026";
                Ventanas.Clic(g, "button_graficar");
                Assert.Equal(new[] { "2026-03 2000" }, Ventas(g));
                Assert.Empty(Dialogos.Mensajes);
            }
        }

        [Fact]
        public void Registro_de_actividades_muestra_la_guia_guardada_por_el_usuario()
        {
            Obj_Cliente cl = new Obj_Cliente();
            cl.CodCliente = Cliente();
            cl.Rut = numero.ToString();
            cl.Dv = BaseDatos.Dv(numero).ToString();
            Obj_GuiaDespacho guia = new Obj_GuiaDespacho();
            guia.TipoDT = 50;
            guia.Fecha = DateTime.Today;
            string codigo = new BD_GuiaDespacho().setGuiaDespacho(guia, new Obj_Empresa { CodEmpresa = 1 }, cl, new Obj_Sucursal(), Listados.Opciones.Insertar);
            using (G_Registro g = new G_Registro())
            {
                g.Show();
                Dialogos.Control<ComboBox>(g, "comboBox_usuario").SelectedItem = "prueba_busquedas";
                Ventanas.Clic(g, "button_buscar");
                // The first row is expected to be the guide just saved, showing the user, Insertar
                // and the returned code.
                DataGridViewRow fila = Dialogos.Control<DataGridView>(g, "dataGridView_registro").Rows[0];
                Assert.Equal(new[] { "prueba_busquedas", "Insertar", "Guía de despacho " + codigo },
                    new[] { "Usuario", "Acción", "Documento" }.Select(c => fila.Cells[c].Value.ToString()));
                Assert.Empty(Dialogos.Mensajes);
            }
        }
    }
}
