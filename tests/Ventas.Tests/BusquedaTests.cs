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
        private readonly CultureInfo cultura = Thread.CurrentThread.CurrentCulture;
        private readonly int numero = 50000000 + new Random().Next(40000000);

        public BusquedaTests()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("es-CL", false);
            Dialogos.Cerrar();
            BaseDatos.CrearUsuario("prueba_busquedas", "Clave.123", 1);
            BaseDatos.Conectar("prueba_busquedas", "Clave.123");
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
            Dialogos.Control<Button>(g, "button_buscar").PerformClick();
            return Dialogos.Control<DataGridView>(g, "dataGridView_resultados");
        }

        private static string[] Columna(DataGridView grilla, string columna)
        {
            return grilla.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[columna].Value.ToString()).ToArray();
        }

        [Fact]
        public void Centro_de_busquedas_encuentra_un_cliente_por_Contiene_en_cualquier_columna_y_en_una()
        {
            BaseDatos.Ejecutar("INSERT INTO cliente (rut, dv, razon_social, nombre_fantasia) VALUES (" + numero + ", '" + BaseDatos.Dv(numero) +
                "', 'Cliente Búsqueda " + numero + "', 'Fantasía " + numero + "');");
            using (G_CentroBusquedas g = new G_CentroBusquedas())
            {
                g.Show();
                Assert.Equal(new[] { "Cliente Búsqueda " + numero }, Columna(Buscar(g, "Clientes", "Cualquiera", "Contiene", "squeda " + numero), "Razón Social"));
                Assert.Equal(new[] { numero.ToString() }, Columna(Buscar(g, "Clientes", "Nombre Fantasía", "Contiene", "fantasía " + numero), "Rut"));
                Assert.Empty(Columna(Buscar(g, "Clientes", "Razón Social", "Contiene", "Fantasía " + numero), "Rut"));
                Assert.Empty(Dialogos.Mensajes);
            }
        }

        [Fact]
        public void Registro_de_actividades_muestra_el_envio_guardado_por_el_usuario()
        {
            string codigo = new BD_EnvioDTE().setEnvioDTE(new Obj_EnvioDTE { RutEmisor = "76123456-0", FechaEnvio = DateTime.Now }, "Guardar");
            using (G_Registro g = new G_Registro())
            {
                g.Show();
                Dialogos.Control<ComboBox>(g, "comboBox_usuario").SelectedItem = "prueba_busquedas";
                Dialogos.Control<Button>(g, "button_buscar").PerformClick();
                DataGridViewRow fila = Dialogos.Control<DataGridView>(g, "dataGridView_registro").Rows[0];
                Assert.Equal(new[] { "prueba_busquedas", "Guardar", "Envío DTE " + codigo },
                    new[] { "Usuario", "Acción", "Documento" }.Select(c => fila.Cells[c].Value.ToString()));
                Assert.Empty(Dialogos.Mensajes);
            }
        }
    }
}
