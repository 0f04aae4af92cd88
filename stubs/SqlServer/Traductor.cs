// Stand-in for Microsoft SQL Server, for running the program on this machine: turns the T-SQL the
// program sends into MariaDB SQL (run with sql_mode=MSSQL, so || joins strings).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>One token: T is 'p' word, 'i' quoted identifier, 's' string, 'n' number, '@' parameter, 'o' symbol.</summary>
class Tok
{
    public char T;
    public string V;
    public Tok(char t, string v) { T = t; V = v; }
    public string Min { get { return V.ToLowerInvariant(); } }
    public bool Es(string v) { return (T == 'o' || T == 'p') && string.Equals(V, v, StringComparison.OrdinalIgnoreCase); }
}

/// <summary>A value written as is into the SQL (a number or an expression of an exec argument).</summary>
class Crudo
{
    public string Texto;
    public Crudo(string t) { Texto = t; }
}

static class Lexico
{
    public static List<Tok> Tokens(string sql)
    {
        var l = new List<Tok>();
        int i = 0, n = sql.Length;
        while (i < n)
        {
            char c = sql[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && i + 1 < n && sql[i + 1] == '-') { while (i < n && sql[i] != '\n') i++; continue; }
            if (c == '/' && i + 1 < n && sql[i + 1] == '*') { int f = sql.IndexOf("*/", i + 2); i = f < 0 ? n : f + 2; continue; }
            if (c == '[' || c == '"' || c == '`') { char fin = c == '[' ? ']' : c; l.Add(new Tok('i', Hasta(sql, ref i, fin))); continue; }
            if ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\'') i++;
            if (sql[i] == '\'') { l.Add(new Tok('s', Hasta(sql, ref i, '\''))); continue; }
            c = sql[i];
            int ini = i;
            if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(sql[i + 1])))
            {
                if (c == '0' && i + 1 < n && (sql[i + 1] == 'x' || sql[i + 1] == 'X')) { i += 2; while (i < n && Uri.IsHexDigit(sql[i])) i++; }
                else
                {
                    while (i < n && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                    if (i + 1 < n && (sql[i] == 'e' || sql[i] == 'E') && (char.IsDigit(sql[i + 1]) || sql[i + 1] == '-' || sql[i + 1] == '+'))
                    { i += 2; while (i < n && char.IsDigit(sql[i])) i++; }
                }
                l.Add(new Tok('n', sql.Substring(ini, i - ini)));
                continue;
            }
            if (c == '@' || char.IsLetter(c) || c == '_' || c == '#')
            {
                i++;
                if (c == '@' && i < n && sql[i] == '@') i++;
                while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '#' || sql[i] == '$')) i++;
                var v = sql.Substring(ini, i - ini);
                l.Add(new Tok(c == '@' && !v.StartsWith("@@") ? '@' : 'p', v));
                continue;
            }
            string dos = i + 1 < n ? sql.Substring(i, 2) : "";
            if (dos == "<=" || dos == ">=" || dos == "<>" || dos == "!=" || dos == "||") { l.Add(new Tok('o', dos)); i += 2; continue; }
            l.Add(new Tok('o', c.ToString()));
            i++;
        }
        return l;
    }

    static string Hasta(string sql, ref int i, char fin)
    {
        var sb = new StringBuilder();
        i++;
        while (i < sql.Length)
        {
            if (sql[i] == fin)
            {
                if (i + 1 < sql.Length && sql[i + 1] == fin) { sb.Append(fin); i += 2; continue; }
                i++;
                break;
            }
            sb.Append(sql[i++]);
        }
        return sb.ToString();
    }

    static readonly HashSet<string> Inicios = new HashSet<string> {
        "select", "update", "delete", "insert", "exec", "execute", "revert", "declare", "commit", "rollback",
        "begin", "use", "print", "truncate", "create", "drop", "alter", "set", "merge" };

    /// <summary>Splits a T-SQL batch into statements, at ';' and where a new statement begins without one.</summary>
    public static List<List<Tok>> Sentencias(List<Tok> t)
    {
        var r = new List<List<Tok>>();
        var s = new List<Tok>();
        int nivel = 0;
        foreach (var k in t)
        {
            if (k.T == 'o' && k.V == ";" && nivel == 0) { if (s.Count > 0) r.Add(s); s = new List<Tok>(); continue; }
            if (k.T == 'o' && k.V == "(") nivel++;
            if (k.T == 'o' && k.V == ")") nivel--;
            if (nivel == 0 && s.Count > 0 && k.T == 'p' && Inicios.Contains(k.Min))
            {
                string pri = s[0].Min, ant = s[s.Count - 1].Min;
                bool corta = ant != "on" && ant != "for" && ant != "union" && ant != "all" && ant != "except" && ant != "intersect";
                if (k.Min == "select") corta &= pri != "insert" && pri != "with";
                if (k.Min == "set") corta &= pri != "update";
                if (corta) { r.Add(s); s = new List<Tok>(); }
            }
            s.Add(k);
        }
        if (s.Count > 0) r.Add(s);
        return r;
    }
}

class Traductor
{
    class Marco { public string Limite; public bool EnFrom, CierreCadena; }
    class Sal { public string V; public bool Cad; public Sal(string v, bool c) { V = v; Cad = c; } }

    static readonly HashSet<string> FuncionesTexto = new HashSet<string> {
        "right", "left", "substring", "upper", "lower", "ltrim", "rtrim", "replace", "concat", "replicate", "str" };
    static readonly HashSet<string> TiposTexto = new HashSet<string> {
        "varchar", "nvarchar", "char", "nchar", "text", "ntext", "sysname", "xml" };

    readonly Sesion ses;
    readonly Dictionary<string, object> pars;
    /// <summary>Tables of the current database named in the statement, and select items isnull(column, n) by position.</summary>
    public List<string> Tablas = new List<string>();
    public List<KeyValuePair<int, string>> IsNull = new List<KeyValuePair<int, string>>();
    int item = -1;
    List<Sal> o;
    Stack<Marco> pila;

    public Traductor(Sesion s, Dictionary<string, object> p) { ses = s; pars = p; }

    public string Traducir(List<Tok> t) { return Traducir(t, 0, t.Count); }

    public string Traducir(List<Tok> t, int a, int b)
    {
        o = new List<Sal>();
        pila = new Stack<Marco>();
        pila.Push(new Marco());
        Rango(t, a, b);
        var m = pila.Pop();
        if (m.Limite != null) { Emitir("limit"); Emitir(m.Limite); }
        var sb = new StringBuilder();
        for (int i = 0; i < o.Count; i++)
        {
            if (i > 0 && o[i - 1].V != "(" && o[i - 1].V != "." && o[i].V != "." && o[i].V != "(" && o[i].V != ")" && o[i].V != ",") sb.Append(' ');
            sb.Append(o[i].V);
        }
        return sb.ToString();
    }

    /// <summary>A piece of SQL handed over as a parameter value (a filter or an order), translated alone.</summary>
    public string Fragmento(string sql)
    {
        if (string.IsNullOrWhiteSpace(sql)) return sql;
        return " " + Traducir(Lexico.Tokens(sql)) + " ";
    }

    void Emitir(string v, bool cad = false) { o.Add(new Sal(v, cad)); }

    bool UltimoEs(params string[] v) { return o.Count > 0 && v.Contains(o[o.Count - 1].V.ToLowerInvariant()); }

    static int Cierre(List<Tok> t, int i)
    {
        int nivel = 0;
        for (; i < t.Count; i++)
        {
            if (t[i].T != 'o') continue;
            if (t[i].V == "(") nivel++;
            else if (t[i].V == ")" && --nivel == 0) return i;
        }
        return t.Count - 1;
    }

    /// <summary>The arguments (ranges) between positions a and b, split at the commas of that level.</summary>
    static List<int[]> Argumentos(List<Tok> t, int a, int b)
    {
        var r = new List<int[]>();
        int nivel = 0, ini = a;
        for (int i = a; i < b; i++)
        {
            if (t[i].T != 'o') continue;
            if (t[i].V == "(") nivel++;
            else if (t[i].V == ")") nivel--;
            else if (t[i].V == "," && nivel == 0) { r.Add(new[] { ini, i }); ini = i + 1; }
        }
        if (b > ini) r.Add(new[] { ini, b });
        return r;
    }

    static string Identificador(string v) { return "`" + v.Replace("`", "``") + "`"; }

    static string Nombre(Tok k) { return k.T == 'i' || k.V.Any(c => c > 127) ? Identificador(k.V) : k.V; }

    /// <summary>A T-SQL type of convert/cast as a MariaDB cast type; texto tells whether it is a string type.</summary>
    static string Tipo(List<Tok> t, int a, int b, out bool texto, out bool entero)
    {
        string w = t[a].Min;
        var dentro = new List<string>();
        for (int i = a + 2; i < b && t[i].V != ")"; i++) if (t[i].T != 'o') dentro.Add(t[i].V);
        texto = TiposTexto.Contains(w);
        entero = w == "int" || w == "bigint" || w == "smallint" || w == "tinyint" || w == "bit";
        // A string type with no length becomes an unbounded char here. SQL Server's CAST or
        // CONVERT to varchar with no length keeps only 30 characters.
        if (texto) return dentro.Count == 1 && dentro[0].ToLowerInvariant() != "max" ? "char(" + dentro[0] + ")" : "char";
        if (entero) return "signed";
        switch (w)
        {
            case "decimal": case "numeric": return "decimal(" + (dentro.Count > 0 ? string.Join(",", dentro) : "18,0") + ")";
            case "money": case "smallmoney": return "decimal(19,4)";
            // Real becomes double here, so the value keeps double precision. SQL Server's real is
            // a 4-byte float and rounds the value to single precision.
            case "float": case "real": return "double";
            // Datetimeoffset becomes datetime, which drops the offset. SQL Server keeps the offset
            // in the result.
            case "datetime": case "datetime2": case "smalldatetime": case "datetimeoffset": return "datetime";
            // Binary types get no length here. SQL Server keeps only 30 bytes when CAST or CONVERT
            // names binary or varbinary without one.
            case "varbinary": case "binary": case "image": return "binary";
            case "uniqueidentifier": return "char(36)";
        }
        return w;
    }

    static readonly Dictionary<string, string> Partes = new Dictionary<string, string> {
        { "year", "year" }, { "yy", "year" }, { "yyyy", "year" }, { "month", "month" }, { "mm", "month" }, { "m", "month" },
        { "day", "day" }, { "dd", "day" }, { "d", "day" }, { "hour", "hour" }, { "hh", "hour" }, { "minute", "minute" },
        { "mi", "minute" }, { "n", "minute" }, { "second", "second" }, { "ss", "second" }, { "s", "second" },
        { "week", "week" }, { "wk", "week" }, { "quarter", "quarter" }, { "qq", "quarter" } };

    static string Parte(Tok k) { string p; return Partes.TryGetValue(k.Min, out p) ? p : k.V; }

    bool ParamTexto(Tok k)
    {
        object v;
        return k.T == '@' && pars != null && pars.TryGetValue(k.V, out v) && v is string;
    }

    void Rango(List<Tok> t, int a, int b)
    {
        bool posTabla = false, funcionTexto = false;
        string esquema = null;
        for (int i = a; i < b; i++)
        {
            var k = t[i];
            string w = k.Min;
            bool abre = i + 1 < b && t[i + 1].Es("(");
            if ((k.T == 'p' || k.T == 'i') && w == "dbo" && i + 1 < b && t[i + 1].Es(".")) { i++; continue; }
            if (k.T == 'p')
            {
                if (w == "top" && UltimoEs("select", "distinct", "all"))
                {
                    if (abre) { pila.Peek().Limite = Valor(t[i + 2]); i += 3; }
                    else { pila.Peek().Limite = Valor(t[i + 1]); i++; }
                    continue;
                }
                if (abre && !posTabla)
                {
                    int j = Cierre(t, i + 1);
                    var args = Argumentos(t, i + 2, j);
                    bool texto, entero;
                    switch (w)
                    {
                        // SQL Server's ISNULL converts its result to the type of the first
                        // argument, so a longer replacement is cut to that length. MariaDB's
                        // ifnull does not convert or cut the result.
                        case "isnull":
                            if (pila.Count == 1 && item >= 0 && args.Count == 2 && args[0][1] - args[0][0] == 1 && t[args[0][0]].T != 's')
                                IsNull.Add(new KeyValuePair<int, string>(item, t[args[0][0]].V));
                            Emitir("ifnull");
                            continue;
                        case "len": Emitir("char_length"); continue;
                        case "getdate": case "sysdatetime":
                            if (j + 2 < b && (t[j + 1].V == "-" || t[j + 1].V == "+") && t[j + 2].T == 'n')
                            { Emitir("(now() " + t[j + 1].V + " interval " + t[j + 2].V + " day)"); i = j + 2; }
                            else { Emitir("now()"); i = j; }
                            continue;
                        case "convert":
                        case "cast":
                            int[] tipo, expr;
                            // Any third argument of convert, the style, is ignored. For example,
                            // convert(varchar, d, 103) yields MariaDB's default date text rather
                            // than the dd/mm/yyyy text SQL Server gives for style 103.
                            if (w == "convert") { tipo = args[0]; expr = args[1]; }
                            else
                            {
                                int k2 = i + 2, nivel = 0;
                                for (; k2 < j; k2++) { if (t[k2].Es("(")) nivel++; if (t[k2].Es(")")) nivel--; if (nivel == 0 && t[k2].Es("as")) break; }
                                expr = new[] { i + 2, k2 }; tipo = new[] { k2 + 1, j };
                            }
                            string tm = Tipo(t, tipo[0], tipo[1], out texto, out entero);
                            Emitir("cast"); Emitir("(");
                            if (entero) { Emitir("truncate"); Emitir("("); }
                            Rango(t, expr[0], expr[1]);
                            if (entero) { Emitir(","); Emitir("0"); Emitir(")"); }
                            Emitir("as"); Emitir(tm); Emitir(")", texto);
                            i = j;
                            continue;
                        case "datepart":
                            Emitir("extract"); Emitir("("); Emitir(Parte(t[args[0][0]])); Emitir("from");
                            Rango(t, args[1][0], args[1][1]); Emitir(")");
                            i = j;
                            continue;
                        case "dateadd":
                            Emitir("date_add"); Emitir("("); Rango(t, args[2][0], args[2][1]); Emitir(","); Emitir("interval");
                            Emitir("("); Rango(t, args[1][0], args[1][1]); Emitir(")"); Emitir(Parte(t[args[0][0]])); Emitir(")");
                            i = j;
                            continue;
                        // Timestampdiff counts whole units elapsed, while SQL Server's DATEDIFF
                        // counts unit boundaries crossed. For example, from the last day of one
                        // year to the first day of the next, the difference in years is 0 here but
                        // 1 in SQL Server.
                        case "datediff":
                            Emitir("timestampdiff"); Emitir("("); Emitir(Parte(t[args[0][0]])); Emitir(",");
                            Rango(t, args[1][0], args[1][1]); Emitir(","); Rango(t, args[2][0], args[2][1]); Emitir(")");
                            i = j;
                            continue;
                    }
                    if (FuncionesTexto.Contains(w)) { funcionTexto = true; Emitir(k.V); continue; }
                }
                switch (w)
                {
                    case "from": case "join": case "update": case "into":
                        if (pila.Count == 1) item = -1;
                        pila.Peek().EnFrom = true; posTabla = true; Emitir(k.V); continue;
                    case "where": case "on": case "set": case "group": case "order": case "having":
                    case "union": case "values": case "limit": case "select":
                        if (pila.Count == 1) item = w == "select" ? 0 : -1;
                        pila.Peek().EnFrom = false; posTabla = false; Emitir(k.V); continue;
                }
            }
            if (k.T == 'p' || k.T == 'i')
            {
                bool calificador = i + 1 < b && t[i + 1].Es(".");
                string real = null;
                if (calificador && ses != null)
                {
                    real = ses.Esquema(k.V);
                    if (real != null) esquema = real;
                    else real = ses.Tabla(esquema, k.V);
                }
                else if (posTabla && ses != null)
                {
                    real = ses.Tabla(esquema, k.V);
                    if (abre && !UltimoEs("into"))
                    {
                        // A table-valued function is a view whose first columns are its parameters.
                        int j = Cierre(t, i + 1);
                        var args = Argumentos(t, i + 2, j);
                        var cols = ses.Columnas(esquema, real ?? k.V);
                        string nom = (esquema != null ? Identificador(esquema) + "." : "") + Identificador(real ?? k.V);
                        Emitir("("); Emitir("select"); Emitir("*"); Emitir("from"); Emitir(nom);
                        for (int x = 0; x < args.Count && x < cols.Count; x++)
                        {
                            Emitir(x == 0 ? "where" : "and"); Emitir(Identificador(cols[x])); Emitir("<=>");
                            Rango(t, args[x][0], args[x][1]);
                        }
                        Emitir(")");
                        bool alias = j + 1 < b && (t[j + 1].T == 'i' || (t[j + 1].T == 'p' && !EsClave(t[j + 1].Min)));
                        if (!alias) Emitir(Identificador(real ?? k.V));
                        i = j; posTabla = false; esquema = null;
                        continue;
                    }
                    if (esquema == null) Tablas.Add(real ?? k.V);
                    posTabla = false;
                }
                if (!calificador) esquema = null;
                var sal = real ?? k.V;
                Emitir(real != null || k.T == 'i' || sal.Any(c => c > 127) ? Identificador(sal) : sal);
                continue;
            }
            if (k.T == 's') { Emitir("'" + k.V.Replace("\\", "\\\\").Replace("'", "''") + "'", true); continue; }
            if (k.T == '@')
            {
                object v;
                if (pars != null && pars.TryGetValue(k.V, out v)) Emitir(Literal(Fecha(v)), v is string);
                else Emitir(k.V);
                continue;
            }
            if (k.T == 'o')
            {
                switch (k.V)
                {
                    case "(":
                        pila.Push(new Marco { CierreCadena = funcionTexto });
                        funcionTexto = false; posTabla = false;
                        Emitir("(");
                        continue;
                    case ")":
                        if (pila.Count > 1)
                        {
                            var m = pila.Pop();
                            if (m.Limite != null) { Emitir("limit"); Emitir(m.Limite); }
                            Emitir(")", m.CierreCadena);
                        }
                        else Emitir(")");
                        continue;
                    case ",":
                        if (pila.Peek().EnFrom) posTabla = true;
                        if (pila.Count == 1 && item >= 0) item++;
                        Emitir(",");
                        continue;
                    // The choice between || and + rests only on the neighbouring tokens, so adding
                    // two varchar columns gives numeric addition. SQL Server picks concatenation
                    // from the data types of the operands.
                    case "+":
                        bool cadena = o.Count > 0 && o[o.Count - 1].Cad;
                        if (i + 1 < b)
                        {
                            var s = t[i + 1];
                            cadena |= s.T == 's' || ParamTexto(s) || (s.T == 'p' && FuncionesTexto.Contains(s.Min));
                            cadena |= (s.Es("convert") && i + 3 < b && TiposTexto.Contains(t[i + 3].Min));
                        }
                        Emitir(cadena ? "||" : "+");
                        continue;
                }
            }
            Emitir(k.V);
        }
    }

    static bool EsClave(string w)
    {
        return w == "where" || w == "order" || w == "group" || w == "inner" || w == "left" || w == "right" || w == "join"
            || w == "on" || w == "union" || w == "having" || w == "limit" || w == "as" || w == "cross" || w == "outer";
    }

    string Valor(Tok k)
    {
        object v;
        if (k.T == '@' && pars != null && pars.TryGetValue(k.V, out v)) return Literal(v);
        return k.V;
    }

    /// <summary>Arguments of "exec proc a, @b, @p = c" from position a: name (null when positional) and value.</summary>
    public List<KeyValuePair<string, object>> ArgumentosExec(List<Tok> t, int a)
    {
        var r = new List<KeyValuePair<string, object>>();
        foreach (var g in Argumentos(t, a, t.Count))
        {
            int x = g[0];
            string nombre = null;
            if (g[1] - x >= 3 && t[x].T == '@' && t[x + 1].Es("=")) { nombre = t[x].V; x += 2; }
            object v;
            var k = t[x];
            if (g[1] - x == 1 && k.T == '@' && pars != null && pars.TryGetValue(k.V, out v)) { }
            else if (g[1] - x == 1 && k.T == 's') v = k.V;
            else if (g[1] - x == 1 && k.Es("null")) v = null;
            else if (g[1] - x == 1 && (k.Es("true") || k.Es("false"))) v = k.Es("true");
            else if (g[1] - x == 1 && k.Es("default")) continue;
            else v = new Crudo(Traducir(t, x, g[1]));
            r.Add(new KeyValuePair<string, object>(nombre, v));
        }
        return r;
    }

    static readonly Regex Dmy = new Regex(@"^\s*(\d{1,2})[-/](\d{1,2})[-/](\d{4})(?:\s+(\d{1,2}):(\d{2})(?::(\d{2}))?)?\s*$");

    /// <summary>A date written day first (es-CL text, as SQL Server reads it with dateformat dmy) as a DateTime.</summary>
    public static object Fecha(object v)
    {
        var s = v as string;
        if (s == null) return v;
        var m = Dmy.Match(s);
        if (!m.Success) return v;
        try
        {
            var g = m.Groups;
            return new DateTime(int.Parse(g[3].Value), int.Parse(g[2].Value), int.Parse(g[1].Value),
                g[4].Success ? int.Parse(g[4].Value) : 0, g[5].Success ? int.Parse(g[5].Value) : 0, g[6].Success ? int.Parse(g[6].Value) : 0);
        }
        catch (ArgumentOutOfRangeException) { return v; }
    }

    /// <summary>A value as a MariaDB literal; tipo is the MariaDB type of the procedure parameter it goes to.</summary>
    public static string Literal(object v, string tipo = null)
    {
        if (tipo != null)
        {
            tipo = tipo.ToLowerInvariant();
            if (tipo.StartsWith("date") || tipo == "timestamp") v = Fecha(v);
            var s = v as string;
            if (s != null && (tipo.Contains("int") || tipo == "bit" || tipo == "decimal" || tipo == "double") &&
                (s.Equals("true", StringComparison.OrdinalIgnoreCase) || s.Equals("false", StringComparison.OrdinalIgnoreCase)))
                v = s.Equals("true", StringComparison.OrdinalIgnoreCase);
        }
        if (v == null || v is DBNull) return "NULL";
        if (v is Crudo) return ((Crudo)v).Texto;
        if (v is bool) return (bool)v ? "1" : "0";
        if (v is string) return "'" + ((string)v).Replace("\\", "\\\\").Replace("'", "''").Replace("\0", "\\0") + "'";
        if (v is DateTime)
        {
            var f = (DateTime)v;
            return "'" + f.ToString(f.Ticks % TimeSpan.TicksPerSecond == 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd HH:mm:ss.ffffff", CultureInfo.InvariantCulture) + "'";
        }
        if (v is byte[]) return "X'" + Convert.ToHexString((byte[])v) + "'";
        if (v is double) return ((double)v).ToString("R", CultureInfo.InvariantCulture);
        return Convert.ToString(v, CultureInfo.InvariantCulture);
    }
}
