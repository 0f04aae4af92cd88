using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Util
{
    public static class Utilidades
    {
        /// <summary>
        /// Con relleno, las columnas ocupan todo el ancho de la grilla; sin él, cada columna toma el
        /// ancho de su contenido.
        /// </summary>
        public static void FillAllCells(DataGridView dgv, bool relleno)
        {
            dgv.AutoSizeColumnsMode = relleno ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.AllCells;
        }

        /// <summary>
        /// Para el evento ColumnAdded de una grilla de búsqueda: los documentos firmados (XML del DTE, su timbre y
        /// el AEC) no caben en la grilla y se ocultan.
        /// </summary>
        public static void OcultarDocumentosFirmados(object sender, DataGridViewColumnEventArgs e)
        {
            if (e.Column.Name == "DTE" || e.Column.Name == "TED" || e.Column.Name == "XML Cesion")
                e.Column.Visible = false;
        }

        /// <summary>
        /// RUT en la forma del SII, sin puntos y con guion: "12.345.678-k" → "12345678-K".
        /// </summary>
        public static string FormatearRut(string rut)
        {
            rut = rut.Replace(".", "").Replace("-", "").Replace(" ", "").ToUpper();
            return rut.Substring(0, rut.Length - 1).TrimStart('0') + "-" + rut.Substring(rut.Length - 1);
        }

        public static byte[] GetBytesDesdeArchivo(string ruta)
        {
            return File.ReadAllBytes(ruta);
        }

        /// <summary>
        /// Bytes en ISO-8859-1, la codificación que declaran los XML del SII.
        /// </summary>
        public static byte[] GetBytesDesdeString(string texto)
        {
            return Encoding.GetEncoding("ISO-8859-1").GetBytes(texto);
        }

        /// <summary>
        /// Tamaño del envase convertido a KG o LT según la tabla de conversiones (Desde, Hasta,
        /// Operando, Factor): 500 GR con GR→KG "/" 1000 da 0,5. Sin conversión queda el tamaño.
        /// </summary>
        public static decimal GetTamanoGranel(DataTable conversiones, string tamano, string unidadMedida)
        {
            decimal numTam = decimal.Parse(tamano);
            foreach (DataRow dr in conversiones.Rows)
            {
                if (dr["Desde"].ToString().Equals(unidadMedida) && (dr["Hasta"].ToString().Equals("KG") || dr["Hasta"].ToString().Equals("LT")))
                {
                    if (dr["Operando"].ToString().Equals("*"))
                        numTam = decimal.Parse(tamano) * decimal.Parse(dr["Factor"].ToString());
                    else if (dr["Operando"].ToString().Equals("/"))
                        numTam = decimal.Parse(tamano) / decimal.Parse(dr["Factor"].ToString());
                }
            }
            return numTam;
        }

        /// <summary>
        /// Separa las palabras de un nombre escrito junto: "FacturaElectronica" → "Factura Electronica".
        /// Con preservarAcronimos las mayúsculas seguidas quedan juntas ("DTEFactura" → "DTE Factura");
        /// sin él, cada mayúscula comienza palabra.
        /// </summary>
        public static string AgregarEspaciosEnLetraCapital(this string texto, bool preservarAcronimos = false)
        {
            if (string.IsNullOrEmpty(texto))
                return texto;
            StringBuilder resultado = new StringBuilder(texto.Length * 2);
            resultado.Append(texto[0]);
            for (int i = 1; i < texto.Length; i++)
            {
                if (char.IsUpper(texto[i]) && texto[i - 1] != ' ' &&
                    (!preservarAcronimos || !char.IsUpper(texto[i - 1]) || (i + 1 < texto.Length && char.IsLower(texto[i + 1]))))
                    resultado.Append(' ');
                resultado.Append(texto[i]);
            }
            return resultado.ToString();
        }

        public static string ConvertirAMoneda(this string valor)
        {
            return new S_Convertir().ToMoneda(valor);
        }
    }
}
