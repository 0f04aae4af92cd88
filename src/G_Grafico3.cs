using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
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

        private void button_graficar_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                DataTable ventas = new BD_Estadistica().getVentasMensuales(comboBox_cliente.Text, maskedTextBox_desde.Text, maskedTextBox_hasta.Text);
                Series serie = chart_ventas.Series["Ventas Netas"];
                serie.Points.Clear();
                foreach (DataRow r in ventas.Rows)
                    serie.Points.AddXY(r["Fecha"].ToString(), Convert.ToDouble(r["Ventas Netas"]));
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
        /// El Chart de Mono no dibuja las series: allí las columnas se dibujan aquí, con su mes y su monto.
        /// </summary>
        private void chart_ventas_PostPaint(object sender, ChartPaintEventArgs e)
        {
            Series serie = e.ChartElement as Series;
            if (serie == null || Type.GetType("Mono.Runtime") == null || serie.Points.Count == 0)
                return;
            Graphics g = e.ChartGraphics.Graphics;
            Rectangle area = Rectangle.Inflate(chart_ventas.ClientRectangle, -30, -30);
            double maximo = Math.Max(1, serie.Points.Max(p => p.YValues[0]));
            int ancho = area.Width / serie.Points.Count;
            for (int i = 0; i < serie.Points.Count; i++)
            {
                DataPoint p = serie.Points[i];
                int alto = (int)(p.YValues[0] / maximo * (area.Height - 20));
                Rectangle barra = new Rectangle(area.Left + i * ancho + ancho / 6, area.Bottom - alto, ancho * 2 / 3, alto);
                g.FillRectangle(Brushes.SteelBlue, barra);
                g.DrawString(p.AxisLabel, Font, Brushes.Black, barra.Left, area.Bottom + 4);
                g.DrawString(p.YValues[0].ToString("N0"), Font, Brushes.Black, barra.Left, barra.Top - 16);
            }
            g.DrawLine(Pens.Black, area.Left, area.Bottom, area.Right, area.Bottom);
        }

        private void button_cerrar_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
