using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

namespace Util
{
    public class S_Convertir
    {
        private static readonly CultureInfo culturaChile = new CultureInfo("es-CL");

        /// <summary>
        /// Formatea un monto como en Chile: "1234567" → "1.234.567", "1234,5" → "1.234,50".
        /// En un RUT sólo se formatea el número: "76123456-7" → "76.123.456-7". Lo que no es número
        /// queda igual.
        /// </summary>
        public string ToMoneda(string valor)
        {
            decimal numero;
            if (decimal.TryParse(valor, NumberStyles.Number, CultureInfo.CurrentCulture, out numero))
                return numero.ToString(numero == decimal.Truncate(numero) ? "N0" : "N2", culturaChile);

            int guion = valor == null ? -1 : valor.LastIndexOf('-');
            if (guion > 0 && decimal.TryParse(valor.Substring(0, guion), NumberStyles.Number, CultureInfo.CurrentCulture, out numero))
                return ToMoneda(valor.Substring(0, guion)) + valor.Substring(guion);
            return valor;
        }

        /// <summary>
        /// Copia las filas de la grilla (sin la fila nueva) a una tabla con una columna por cada
        /// columna de la grilla, con su nombre y en el mismo orden de filas.
        /// </summary>
        public DataTable DataGridView_a_DataTable(DataGridView dgv)
        {
            DataTable tabla = new DataTable();
            foreach (DataGridViewColumn columna in dgv.Columns)
                tabla.Columns.Add(columna.Name, typeof(object));

            foreach (DataGridViewRow fila in dgv.Rows)
            {
                if (fila.IsNewRow)
                    continue;
                DataRow dr = tabla.NewRow();
                foreach (DataGridViewColumn columna in dgv.Columns)
                    dr[columna.Name] = fila.Cells[columna.Index].Value ?? DBNull.Value;
                tabla.Rows.Add(dr);
            }
            return tabla;
        }
    }
}
