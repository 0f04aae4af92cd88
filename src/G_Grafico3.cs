using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Util;

namespace Ventas
{
    /// <summary>
    /// Estadísticas: ventas netas por mes (facturas vigentes) de un cliente o de todos ("Cualquiera"), entre dos
    /// fechas; una fecha vacía no limita.
    /// </summary>
    public partial class G_Grafico3 : Form
    {
        public G_Grafico3()
        {
            InitializeComponent();
            comboBox_cliente.Items.Add("Cualquiera");
            comboBox_cliente.SelectedIndex = 0;
            try
            {
                DataTable clientes = new BD_Cliente().getClientes("", "Cualquiera", true, "", " order by [Nombre Fantasía]");
                comboBox_cliente.Items.AddRange(clientes.Rows.Cast<DataRow>().Select(r => r["Nombre Fantasía"].ToString())
                    .Where(n => n != "").Distinct().ToArray());
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al cargar los clientes", ex, this);
            }
        }

        /// <summary>
        /// Las ventas del último gráfico: [Fecha] (aaaa-mm) y [Ventas Netas].
        /// </summary>
        internal DataTable ventas;

        private void button_graficar_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                ventas = new BD_Estadistica().getVentasMensuales(comboBox_cliente.Text, maskedTextBox_desde.Text, maskedTextBox_hasta.Text);
                chart_ventas.Invalidate();
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al obtener las ventas mensuales", ex, this);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// El Chart de Mono no agrega series ni puntos (lanza NotImplementedException) y no dibuja datos: las columnas
        /// de cada mes, con su monto, se dibujan sobre él.
        /// </summary>
        private void chart_ventas_Paint(object sender, PaintEventArgs e)
        {
            if (ventas == null || ventas.Rows.Count == 0)
                return;
            Rectangle area = Rectangle.Inflate(chart_ventas.ClientRectangle, -30, -30);
            double maximo = Math.Max(1, ventas.Rows.Cast<DataRow>().Max(r => Convert.ToDouble(r["Ventas Netas"])));
            int ancho = area.Width / ventas.Rows.Count;
            for (int i = 0; i < ventas.Rows.Count; i++)
            {
                double monto = Convert.ToDouble(ventas.Rows[i]["Ventas Netas"]);
                int alto = (int)(Math.Max(0, monto) / maximo * (area.Height - 20));
                Rectangle barra = new Rectangle(area.Left + i * ancho + ancho / 6, area.Bottom - alto, ancho * 2 / 3, alto);
                e.Graphics.FillRectangle(Brushes.SteelBlue, barra);
                e.Graphics.DrawString(ventas.Rows[i]["Fecha"].ToString(), Font, Brushes.Black, barra.Left, area.Bottom + 4);
                e.Graphics.DrawString(monto.ToString("N0"), Font, Brushes.Black, barra.Left, barra.Top - 16);
            }
            e.Graphics.DrawLine(Pens.Black, area.Left, area.Bottom, area.Right, area.Bottom);
        }

        private void button_cerrar_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
