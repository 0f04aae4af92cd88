/*
 * Runs a chosen search and shows the rows in a grid. The two arrays fix the order of both combos,
 * so a combo index is read straight back as an enum value. buscar decides whether the reader can
 * filter on its own or whether rows must be read without a value and filtered locally through
 * cumple; the 200-row limit then moves to the local loop. The column list is filled only from the
 * first result after each change of search.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Util;
using static Ventas.Listados;

namespace Ventas
{
    /// <summary>
    /// Centro de Búsquedas: elige qué buscar (Listados.CentroBusquedas), una columna, un operador
    /// (Listados.OperadoresBusqueda) y un valor. "Contiene" busca con el parámetro de cada lector; los demás
    /// operadores se aplican a las filas leídas, así el valor nunca va en el texto SQL.
    /// </summary>
    public partial class G_CentroBusquedas : Form
    {
        /// <summary>
        /// The order comes from Enum.GetValues, and the constructor adds descriptions in this same
        /// order, so busquedas[i] is the search shown at combo index i.
        /// </summary>
        private readonly CentroBusquedas[] busquedas = (CentroBusquedas[])Enum.GetValues(typeof(CentroBusquedas));
        private readonly OperadoresBusqueda[] operadores = (OperadoresBusqueda[])Enum.GetValues(typeof(OperadoresBusqueda));

        public G_CentroBusquedas()
        {
            InitializeComponent();
            // The descriptions are added in array order, which keeps index lookups in buscar
            // valid.
            comboBox_busqueda.Items.AddRange(busquedas.Select(b => (object)b.GetDescription()).ToArray());
            comboBox_operador.Items.AddRange(operadores.Select(o => (object)o.GetDescription()).ToArray());
            comboBox_operador.SelectedIndex = 0;
            // Until the first search fills in the real column names, "Cualquiera" is the only
            // column choice.
            comboBox_columna.Items.Add("Cualquiera");
            comboBox_columna.SelectedIndex = 0;
        }

        /// <summary>
        /// Las filas de la búsqueda elegida; valor se busca como parte de cualquier columna.
        /// </summary>
        private DataTable leer(CentroBusquedas busqueda, string valor, bool primeros200)
        {
            // Each reader gets the value together with "Cualquiera"; the consolidated price list
            // takes neither the value nor the limit, which is why buscar always filters it
            // locally.
            switch (busqueda)
            {
                case CentroBusquedas.BoletasResumen:
                    return new BD_Boleta().getBoletasResumen(valor, "Cualquiera", "", "", primeros200);
                case CentroBusquedas.Clientes:
                    return new BD_Cliente().getClientes(valor, "Cualquiera", false, "", " order by [Razón Social]");
                case CentroBusquedas.Facturas:
                    return new BD_Factura().getFactura(valor, "Cualquiera", false, "", primeros200, " order by [Código Factura] desc");
                case CentroBusquedas.FacturasCorta:
                    return new BD_Factura().getFacturaCorta(valor, "Cualquiera", "", primeros200, "");
                case CentroBusquedas.GuiasDespacho:
                    return new BD_GuiaDespacho().getGuiaDespacho(valor, "Cualquiera", false, " order by [Código Guía] desc", primeros200);
                case CentroBusquedas.GuiasPendientes:
                    // Pending guides differ from all guides only by this extra clause, which keeps
                    // rows with no invoice code.
                    return new BD_GuiaDespacho().getGuiaDespacho(valor, "Cualquiera", true, " and [Código Factura] is null order by [Código Guía] desc", primeros200);
                case CentroBusquedas.ListaPrecioConsolidada:
                    return new BD_ListaPrecio().getListaPreciosConsolidada();
                case CentroBusquedas.Notas:
                    return new BD_Nota().getNota(valor, "Cualquiera", false, "");
                case CentroBusquedas.NotasCorta:
                    return new BD_Nota().getNotaCorta(valor, "Cualquiera", "");
                case CentroBusquedas.Productos:
                    return new BD_Producto().getProductos(valor, "Cualquiera", false, "", primeros200);
                case CentroBusquedas.ProductosVendidosGuia:
                    return new BD_Estadistica().getProductosVendidos(valor, "Cualquiera", "", primeros200);
                case CentroBusquedas.ProductosVendidosFactura:
                    return new BD_Estadistica().getProductosVendidosFactura(valor, "Cualquiera", "", primeros200);
                case CentroBusquedas.ProductosVendidosTotalizado:
                    return new BD_Estadistica().getProductosVendidosTotalizados(valor, "Cualquiera", "", primeros200);
                // Every search not named above is read as cessions.
                default:
                    return new BD_Cesion().getCesion(valor, "Cualquiera", "", primeros200, "");
            }
        }

        private void buscar()
        {
            if (comboBox_busqueda.SelectedIndex < 0)
            {
                new Mensaje(TipoMensaje.Advertencia, "Seleccione qué buscar.", this);
                return;
            }
            try
            {
                Cursor = Cursors.WaitCursor;
                CentroBusquedas busqueda = busquedas[comboBox_busqueda.SelectedIndex];
                // The operator combo is set to index 0 in the constructor and is a drop-down list,
                // so this index always points into the array.
                OperadoresBusqueda operador = operadores[comboBox_operador.SelectedIndex];
                string columna = comboBox_columna.Text, valor = textBox_valor.Text.Trim();
                bool contiene = operador == OperadoresBusqueda.Contiene;
                // Sólo "Contiene" en cualquier columna lo resuelve entero el lector; lo demás se filtra aquí.
                bool filtrarAqui = valor != "" && (!contiene || columna != "Cualquiera" || busqueda == CentroBusquedas.ListaPrecioConsolidada);
                // The limit is passed to the reader only when it filters alone; otherwise the
                // whole table is read so that the limit can apply to matches.
                DataTable t = leer(busqueda, contiene ? valor : "", checkBox_primeros200.Checked && !filtrarAqui);
                if (filtrarAqui)
                {
                    // Clone copies only the columns, so the matching rows can be imported into an
                    // empty table with the same schema.
                    DataTable filtrada = t.Clone();
                    foreach (DataRow r in t.Rows)
                        if (columna == "Cualquiera" ? t.Columns.Cast<DataColumn>().Any(c => cumple(r[c], operador, valor)) : cumple(r[columna], operador, valor))
                            if (!checkBox_primeros200.Checked || filtrada.Rows.Count < 200)
                                filtrada.ImportRow(r);
                    t = filtrada;
                }
                dataGridView_resultados.DataSource = t;
                Utilidades.FillAllCells(dataGridView_resultados, false);
                label_cantidad.Text = t.Rows.Count + " registros";
                // A single item means the list was reset, so only the first result after a reset
                // supplies the column names.
                if (comboBox_columna.Items.Count == 1)
                    comboBox_columna.Items.AddRange(t.Columns.Cast<DataColumn>().Select(c => (object)c.ColumnName).ToArray());
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al buscar", ex, this);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Compara la celda con el valor: como número o fecha cuando la celda lo es y el valor se lee así;
        /// si no, como texto sin distinguir mayúsculas.
        /// </summary>
        private static bool cumple(object celda, OperadoresBusqueda operador, string valor)
        {
            // An empty cell never matches, under any operator.
            if (celda == DBNull.Value)
                return false;
            if (operador == OperadoresBusqueda.Contiene)
                return celda.ToString().IndexOf(valor, StringComparison.OrdinalIgnoreCase) >= 0;
            int c;
            decimal numero;
            DateTime fecha;
            // Dates and numbers are compared by value, so a numeric cell 15 against "9" is
            // greater, while as text "15" would sort before "9". TryParse uses the current
            // culture.
            if (celda is DateTime && DateTime.TryParse(valor, out fecha))
                c = ((DateTime)celda).CompareTo(fecha);
            else if (!(celda is string) && !(celda is bool) && celda is IConvertible && decimal.TryParse(valor, out numero))
                c = Convert.ToDecimal(celda).CompareTo(numero);
            else
                c = string.Compare(celda.ToString(), valor, StringComparison.OrdinalIgnoreCase);
            switch (operador)
            {
                case OperadoresBusqueda.IgualA: return c == 0;
                case OperadoresBusqueda.MayorQue: return c > 0;
                case OperadoresBusqueda.MayorIgualQue: return c >= 0;
                case OperadoresBusqueda.MenorQue: return c < 0;
                case OperadoresBusqueda.MenorIgualQue: return c <= 0;
                // Any operator not listed above, other than Contiene, which returned earlier,
                // matches when the comparison is not equal.
                default: return c != 0;
            }
        }

        private void comboBox_busqueda_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Las columnas son las de la nueva búsqueda: se leen sus 200 primeras filas sin filtro.
            comboBox_columna.Items.Clear();
            comboBox_columna.Items.Add("Cualquiera");
            comboBox_columna.SelectedIndex = 0;
            // The value is blanked so that filtrarAqui is false and the search after it is a plain
            // read that refills the columns. The typed text is then put back without being
            // searched.
            string valor = textBox_valor.Text;
            textBox_valor.Text = "";
            buscar();
            textBox_valor.Text = valor;
        }

        private void button_buscar_Click(object sender, EventArgs e)
        {
            buscar();
        }

        private void button_cerrar_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
