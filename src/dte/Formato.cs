/*
 * Converts loosely typed input values (strings, numbers, enums, dates, DBNull) into the text forms
 * written into SII XML. Vacio is the shared emptiness test: every converter returns null for an
 * empty value, and Libro's nodo then omits that element. Numero is the parser behind Entero and
 * Decimal, and LeerFecha is the parser behind Fecha and FechaHora. Unparseable input throws, with
 * the offending value in the message.
 */
using System;
using System.Globalization;

namespace dte
{
    /// <summary>Convierte los valores recibidos (texto, números, fechas, enumeraciones, DBNull) al formato del SII.</summary>
    internal static class Formato
    {
        /// <summary>
        /// The exact formats are tried first with the invariant culture; the es-CL and invariant
        /// free-form parses are used only if none of them matches.
        /// </summary>
        private static readonly string[] formatosFecha = { "yyyy-MM-dd", "dd-MM-yyyy", "dd/MM/yyyy", "yyyy-MM-ddTHH:mm:ss",
            "yyyy-MM-dd HH:mm:ss", "dd-MM-yyyy HH:mm:ss", "dd/MM/yyyy HH:mm:ss", "dd-MM-yyyy H:mm:ss", "dd/MM/yyyy H:mm:ss" };

        internal static bool Vacio(object valor)
        {
            // A string holding only whitespace also counts as empty.
            return valor == null || valor == DBNull.Value || valor.ToString().Trim() == string.Empty;
        }

        internal static string Texto(object valor, int largoMaximo)
        {
            if (Vacio(valor)) return null;
            // Solo caracteres ISO-8859-1: el envío viaja en ese juego y la firma debe calzar.
            string s = Firma.ISO88591.GetString(Firma.ISO88591.GetBytes(valor.ToString().Trim()));
            // Unmappable characters come back from the encoding as '?', and truncation counts
            // characters after that conversion.
            return s.Length > largoMaximo ? s.Substring(0, largoMaximo) : s;
        }

        internal static decimal? Numero(object valor)
        {
            if (Vacio(valor)) return null;
            // An enum gives its underlying number.
            if (valor is Enum) return Convert.ToInt32(valor);
            // Non-string values such as int or double are converted directly, with no separator
            // handling.
            if (!(valor is string)) return Convert.ToDecimal(valor, CultureInfo.InvariantCulture);
            string s = valor.ToString().Trim().Replace(" ", "");
            // When both separators appear, the dot is taken as thousands and the comma as the
            // decimal mark, so '1.234,56' becomes '1234.56'. A lone comma is a decimal mark, so
            // '12,5' becomes '12.5'.
            if (s.Contains(",") && s.Contains(".")) s = s.Replace(".", "").Replace(",", ".");
            else if (s.Contains(",")) s = s.Replace(",", ".");
            decimal d;
            if (!decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d))
                throw new Exception("El valor '" + valor + "' no es numérico.");
            return d;
        }

        /// <summary>Monto entero (pesos), redondeado como lo pide el SII.</summary>
        internal static string Entero(object valor)
        {
            decimal? d = Numero(valor);
            // Rounds half away from zero: 2.5 gives '3' and -2.5 gives '-3', whereas the default
            // banker's rounding would give 2 and -2.
            return d == null ? null : Math.Round(d.Value, 0, MidpointRounding.AwayFromZero).ToString("0", CultureInfo.InvariantCulture);
        }

        /// <summary>Cantidad o precio con hasta 6 decimales.</summary>
        internal static string Decimal(object valor)
        {
            decimal? d = Numero(valor);
            // The format drops trailing zeros, so 1.2345678 gives '1.234568' and 3.10 gives '3.1'.
            return d == null ? null : Math.Round(d.Value, 6, MidpointRounding.AwayFromZero).ToString("0.######", CultureInfo.InvariantCulture);
        }

        internal static DateTime? LeerFecha(object valor)
        {
            if (Vacio(valor)) return null;
            // A DateTime passes through with its time part kept; FechaHora writes it out.
            if (valor is DateTime) return (DateTime)valor;
            string s = valor.ToString().Trim();
            DateTime f;
            if (DateTime.TryParseExact(s, formatosFecha, CultureInfo.InvariantCulture, DateTimeStyles.None, out f)
                || DateTime.TryParse(s, new CultureInfo("es-CL"), DateTimeStyles.None, out f)
                || DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out f))
                return f;
            throw new Exception("El valor '" + s + "' no es una fecha válida.");
        }

        internal static string Fecha(object valor)
        {
            DateTime? f = LeerFecha(valor);
            return f == null ? null : f.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        internal static string FechaHora(object valor)
        {
            DateTime? f = LeerFecha(valor);
            return f == null ? null : f.Value.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>RUT como lo pide el SII: sin puntos, con guion y K mayúscula (12345678-K).</summary>
        internal static string Rut(object valor)
        {
            if (Vacio(valor)) return null;
            // For example, '12.345.678-k' becomes '12345678K', and then '12345678-K'.
            string s = valor.ToString().Replace(".", "").Replace("-", "").Replace(" ", "").ToUpperInvariant();
            // At least one body digit plus the check digit is required.
            if (s.Length < 2) throw new Exception("El RUT '" + valor + "' no es válido.");
            return s.Substring(0, s.Length - 1) + "-" + s.Substring(s.Length - 1);
        }

        /// <summary>Código de una tabla del SII: número, enumeración, nombre o descripción de T.</summary>
        internal static string Codigo<T>(object valor)
        {
            if (Vacio(valor)) return null;
            if (valor is Enum) return Convert.ToInt32(valor).ToString(CultureInfo.InvariantCulture);
            string s = valor.ToString().Trim();
            int n;
            // Un código 0 significa "no se informa".
            if (int.TryParse(s, out n)) return n == 0 ? null : n.ToString(CultureInfo.InvariantCulture);
            if (Enum.IsDefined(typeof(T), s)) return Convert.ToInt32(Enum.Parse(typeof(T), s)).ToString(CultureInfo.InvariantCulture);
            // Anything else is treated as a description of T and resolved by
            // Tipos.GetValueFromDescription.
            return Convert.ToInt32(Tipos.GetValueFromDescription<T>(s)).ToString(CultureInfo.InvariantCulture);
        }
    }
}
