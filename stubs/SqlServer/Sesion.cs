// Stand-in for Microsoft SQL Server, for running the program on this machine: one client connection,
// with its own MariaDB session opened as the user who logged in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using MySqlConnector;

/// <summary>An error with SQL Server's number, raised by the stand-in itself.</summary>
class ErrorSql : Exception
{
    public int Numero;
    public ErrorSql(int n, string m) : base(m) { Numero = n; }
}

class Sesion
{
    static readonly string Run = Environment.GetEnvironmentVariable("VENTAS_RUN") ?? "/tmp/ventas-run";
    static readonly string[] Niveles = { null, "read uncommitted", "read committed", "repeatable read", "serializable", "repeatable read" };
    const StringComparison Igual = StringComparison.OrdinalIgnoreCase;

    readonly TcpClient cliente;
    Stream red;
    readonly Escritor w = new Escritor();
    MySqlConnection bd;
    string usuario, baseInicial, baseActual, rolPrevio;
    bool enTransaccion, rolCambiado;
    long idTransaccion;
    Dictionary<string, Dictionary<string, string>> tablas;
    Dictionary<string, string> esquemas;
    readonly Dictionary<string, List<string[]>> parametros = new Dictionary<string, List<string[]>>(StringComparer.OrdinalIgnoreCase);

    public Sesion(TcpClient c) { cliente = c; }

    public void Atender()
    {
        try
        {
            red = cliente.GetStream();
            while (true)
            {
                int tipo, estado;
                var datos = Leer(out tipo, out estado);
                if (datos == null) break;
                // On a reset-connection flag the stub only rolls back the transaction (unless bit
                // 0x10 is set), drops the role and returns to the login database, whereas SQL
                // Server's reset also drops temporary tables and restores SET options and other
                // session state.
                if ((estado & 0x08) != 0 && bd != null) Reiniciar((estado & 0x10) == 0);
                switch (tipo)
                {
                    case 0x12: Prelogin(); break;
                    case 0x10:
                        if (!Login(datos)) { w.Enviar(red); return; }
                        break;
                    case 0x01:
                        var l = new Lector(datos);
                        l.SaltarCabeceras();
                        Lote(l.Unicode((datos.Length - l.P) / 2), null, 0xFD);
                        if (!w.HayDone) w.Done(0xFD, 0, 0, 0);
                        break;
                    case 0x03: Rpc(datos); break;
                    case 0x0E: Transaccion(datos); break;
                    // The attention packet is only read after the previous request has run to its
                    // end, so nothing is cancelled and it just gets an acknowledging DONE, unlike
                    // SQL Server, which stops the running batch.
                    case 0x06: w.Done(0xFD, 0x20, 0, 0); break;
                    default: w.Error(4002, 16, "Tipo de mensaje TDS no soportado: " + tipo); w.Done(0xFD, 2, 0, 0); break;
                }
                w.Enviar(red);
            }
        }
        catch (IOException) { }
        catch (Exception e) { Console.WriteLine(e); }
        finally
        {
            if (bd != null) bd.Dispose();
            cliente.Close();
        }
    }

    byte[] Leer(out int tipo, out int estado)
    {
        var m = new MemoryStream();
        var h = new byte[8];
        tipo = estado = 0;
        while (true)
        {
            if (!Completo(h)) return null;
            if (m.Length == 0) { tipo = h[0]; estado = h[1]; }
            var b = new byte[(h[2] << 8 | h[3]) - 8];
            if (!Completo(b)) return null;
            m.Write(b, 0, b.Length);
            if ((h[1] & 1) != 0) return m.ToArray();
        }
    }

    bool Completo(byte[] b)
    {
        for (int n = 0, r; n < b.Length; n += r)
            if ((r = red.Read(b, n, b.Length - n)) == 0) return false;
        return true;
    }

    void Prelogin()
    {
        // VERSION, ENCRYPTION (not supported), INSTOPT (instance matches), THREADID, MARS (off)
        var opciones = new[] { new byte[] { 15, 0, 7, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
        int pos = opciones.Length * 5 + 1;
        for (int i = 0; i < opciones.Length; i++)
        {
            w.B(i); w.B(pos >> 8); w.B(pos); w.B(0); w.B(opciones[i].Length);
            pos += opciones[i].Length;
        }
        w.B(0xFF);
        foreach (var o in opciones) w.Bytes(o);
    }

    static string Campo(byte[] d, int pos) { return Encoding.Unicode.GetString(d, d[pos] | d[pos + 1] << 8, (d[pos + 2] | d[pos + 3] << 8) * 2); }

    static string Clave(byte[] d, int pos)
    {
        int ib = d[pos] | d[pos + 1] << 8, n = (d[pos + 2] | d[pos + 3] << 8) * 2;
        var b = new byte[n];
        for (int i = 0; i < n; i++) { int x = d[ib + i] ^ 0xA5; b[i] = (byte)((x & 0x0F) << 4 | x >> 4); }
        return Encoding.Unicode.GetString(b);
    }

    /// <summary>
    /// Only the user name, password and database are taken from the login, whereas SQL Server also
    /// offers Windows authentication and honours other login fields such as language.
    /// </summary>
    bool Login(byte[] d)
    {
        usuario = Campo(d, 40);
        string clave = Clave(d, 44);
        baseInicial = Campo(d, 68);
        try
        {
            if ((d[27] & 1) != 0) { clave = CambiarClave(usuario, clave, Clave(d, 86)); }
            bd = Abrir(usuario, clave, baseInicial);
        }
        catch (MySqlException e)
        {
            Console.WriteLine("login de " + usuario + " rechazado: " + e.Number + " " + e.Message);
            int n = 18456;
            string m = "Login failed for user '" + usuario + "'.";
            if (e.Number == 1820 || e.Number == 1862) { n = 18488; m += " Reason: The password of the account must be changed."; }
            else if (e.Number == 1044 || e.Number == 1049) { n = 4060; m = "Cannot open database \"" + baseInicial + "\" requested by the login. The login failed."; }
            else if (e.Number == 1819) { n = 15118; m = "Password validation failed. " + e.Message; }
            w.Error(n, 14, m);
            w.Done(0xFD, 2, 0, 0);
            return false;
        }
        baseActual = baseInicial;
        // When the login names no database, no database change is sent here, whereas SQL Server
        // always reports the database the session starts in.
        if (baseActual != "") w.EnvChange(1, baseActual, "master");
        w.EnvChangeBytes(7, Escritor.Collation, new byte[0]);
        w.EnvChange(2, "us_english", "");
        const string prog = "Microsoft SQL Server";
        // The acknowledgement carries the same fixed protocol and server version bytes whatever
        // the client asked for, whereas SQL Server answers with the protocol version it agreed
        // with the client.
        w.B(0xAD); w.U16(1 + 4 + 1 + prog.Length * 2 + 4); w.B(1);
        w.Bytes(new byte[] { 0x74, 0, 0, 4 }); w.BVarchar(prog); w.Bytes(new byte[] { 15, 0, 7, 0xD0 });
        // The packet size is always 4096 here, whereas SQL Server grants the size the client
        // requests within its limits.
        w.EnvChange(4, "4096", "4096");
        w.Done(0xFD, 0, 0, 0);
        return true;
    }

    static MySqlConnection Abrir(string u, string clave, string db)
    {
        var cs = new MySqlConnectionStringBuilder
        {
            Server = "127.0.0.1", Port = 3306, UserID = u, Password = clave, Pooling = false,
            GuidFormat = MySqlGuidFormat.None, ConvertZeroDateTime = true, DefaultCommandTimeout = 0,
            AllowUserVariables = true, IgnoreCommandTransaction = true
        };
        if (!string.IsNullOrEmpty(db)) cs.Database = db;
        var c = new MySqlConnection(cs.ConnectionString);
        try
        {
            c.Open();
            new MySqlCommand("do 1", c).ExecuteNonQuery();
        }
        catch { c.Dispose(); throw; }
        return c;
    }

    /// <summary>SqlConnection.ChangePassword: checks the old password, then sets the new one as root.</summary>
    static string CambiarClave(string u, string vieja, string nueva)
    {
        try { Abrir(u, vieja, null).Dispose(); }
        catch (MySqlException e) when (e.Number == 1820 || e.Number == 1862) { }
        using (var root = new MySqlConnection("Server=" + Path.Combine(Run, "mariadb.sock") + ";Protocol=Unix;User ID=root;Pooling=false"))
        {
            root.Open();
            var hosts = new List<string>();
            using (var c = new MySqlCommand("select host from mysql.user where user = @u", root))
            {
                c.Parameters.AddWithValue("@u", u);
                using (var r = c.ExecuteReader()) while (r.Read()) hosts.Add(r.GetString(0));
            }
            foreach (var h in hosts)
                using (var c = new MySqlCommand("alter user " + Traductor.Literal(u) + "@" + Traductor.Literal(h) + " identified by @p", root))
                {
                    c.Parameters.AddWithValue("@p", nueva);
                    c.ExecuteNonQuery();
                }
        }
        return nueva;
    }

    void Exec(string sql)
    {
        using (var c = new MySqlCommand(sql, bd)) c.ExecuteNonQuery();
    }

    void Reiniciar(bool transaccion)
    {
        try
        {
            if (transaccion && enTransaccion) { enTransaccion = false; Exec("rollback"); }
            if (rolCambiado) Revertir();
            if (baseActual != baseInicial && baseInicial != "") { Exec("use " + Escapar(baseInicial)); baseActual = baseInicial; }
        }
        catch (MySqlException e) { Console.WriteLine("reinicio: " + e.Message); }
    }

    static string Escapar(string id) { return "`" + id.Replace("`", "``") + "`"; }

    byte[] Descriptor() { return BitConverter.GetBytes(idTransaccion); }

    void Transaccion(byte[] d)
    {
        var l = new Lector(d);
        l.SaltarCabeceras();
        int tipo = l.U16();
        try
        {
            if (tipo == 5) Comenzar(l.B());
            else if (tipo == 7 || tipo == 8)
            {
                string nombre = l.BVarchar();
                int flags = l.Fin ? 0 : l.B();
                if (tipo == 8 && nombre != "") Exec("rollback to savepoint " + Escapar(nombre));
                else
                {
                    enTransaccion = false;
                    Exec(tipo == 7 ? "commit" : "rollback");
                    w.EnvChangeBytes(tipo == 7 ? 9 : 10, new byte[0], Descriptor());
                    if ((flags & 1) != 0) Comenzar(l.B());
                }
            }
            else if (tipo == 9) Exec("savepoint " + Escapar(l.BVarchar()));
            else throw new ErrorSql(3933, "Transacción distribuida no soportada.");
            w.Done(0xFD, 0, 0, 0);
        }
        catch (Exception e) when (e is MySqlException || e is ErrorSql)
        {
            Error(e, null);
            w.Done(0xFD, 2, 0, 0);
        }
    }

    void Comenzar(int nivel)
    {
        // Isolation level 5 (snapshot) runs here as MariaDB's repeatable read, not as SQL Server's
        // row-versioned snapshot isolation.
        if (nivel > 0 && nivel < Niveles.Length) Exec("set transaction isolation level " + Niveles[nivel]);
        Exec("start transaction");
        enTransaccion = true;
        idTransaccion++;
        w.EnvChangeBytes(8, Descriptor(), new byte[0]);
    }

    void Rpc(byte[] d)
    {
        var l = new Lector(d);
        l.SaltarCabeceras();
        while (!l.Fin)
        {
            int n = l.U16();
            // Of the procedures called by number, only sp_executesql is known. Others, such as
            // sp_prepare or sp_execute, are looked up as a procedure named sp_desconocido, whereas
            // SQL Server runs them.
            string nombre = n == 0xFFFF ? (l.U16() == 10 ? "sp_executesql" : "sp_desconocido") : l.Unicode(n);
            l.U16();
            var pars = new List<KeyValuePair<string, object>>();
            bool ok = true;
            try
            {
                while (!l.Fin && l.D[l.P] < 0x80)
                {
                    string pn = l.BVarchar();
                    // The status byte that marks output parameters is dropped and no output value
                    // is ever written, whereas SQL Server returns a value for each output
                    // parameter.
                    l.B();
                    pars.Add(new KeyValuePair<string, object>(pn, l.Valor()));
                }
                if (!l.Fin) l.B();
                if (nombre.Equals("sp_executesql", Igual))
                {
                    var dic = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    // The statement text and its declaration string are the first two parameters.
                    // The declarations are skipped, so values bind by name without the type checks
                    // SQL Server makes against them.
                    foreach (var p in pars.Skip(2)) dic[p.Key] = p.Value;
                    ok = Lote(pars.Count > 0 ? pars[0].Value as string ?? "" : "", dic, 0xFF);
                }
                else ok = Llamar(Lexico.Tokens(nombre), pars, 0xFF);
            }
            catch (Exception e) when (e is NotSupportedException || e is ErrorSql || e is MySqlException)
            {
                Error(e, nombre);
                ok = false;
                l.P = l.D.Length;
            }
            w.B(0x79); w.I32(ok ? 0 : -6);
            w.Done(0xFE, ok ? 0 : 2, 0, 0);
        }
    }

    /// <summary>Runs a T-SQL batch statement by statement; false after the first error.</summary>
    bool Lote(string sql, Dictionary<string, object> pars, int done)
    {
        foreach (var s in Lexico.Sentencias(Lexico.Tokens(sql)))
            if (!Sentencia(s, pars, done)) return false;
        return true;
    }

    bool Sentencia(List<Tok> s, Dictionary<string, object> pars, int done)
    {
        string texto = null;
        for (int intento = 0; ; intento++)
        {
            try
            {
                string p0 = s[0].Min, p1 = s.Count > 1 ? s[1].Min : "";
                if ((p0 == "exec" || p0 == "execute") && p1 == "as")
                {
                    // EXECUTE AS becomes a MariaDB role named by the first quoted or plain name in
                    // the statement, whereas SQL Server switches to a user or login.
                    var u = s.FirstOrDefault(k => k.T == 's' || k.T == 'i');
                    if (u != null) EjecutarComo(u.V);
                    return true;
                }
                if (p0 == "revert") { Revertir(); return true; }
                if (p0 == "exec" || p0 == "execute")
                {
                    int i = 1;
                    while (i < s.Count && (s[i].T == 'p' || s[i].T == 'i' || s[i].Es("."))
                           && (s[i].Es(".") || i == 1 || s[i - 1].Es("."))) i++;
                    var args = new Traductor(this, pars).ArgumentosExec(s, i);
                    return Llamar(s.GetRange(1, i - 1), args, done);
                }
                var tr = new Traductor(this, pars);
                texto = tr.Traducir(s);
                return Ejecutar(texto, done, Booleanas(tr));
            }
            catch (MySqlException e) when (e.Number == 1146 && intento == 0) { tablas = null; }
            catch (Exception e) when (e is MySqlException || e is ErrorSql)
            {
                Error(e, texto);
                w.Done(done, 2, 0, 0);
                return false;
            }
        }
    }

    void Error(Exception e, string sql)
    {
        int n = e is ErrorSql ? ((ErrorSql)e).Numero : 0, clase = 16;
        string m = e.Message;
        var my = e as MySqlException;
        if (my != null)
        {
            // Apart from the few numbers mapped here, MariaDB's error numbers and message texts
            // pass through as if they came from SQL Server.
            n = my.Number;
            if (n == 1062 || n == 1586) { n = 2627; clase = 14; m = "Violation of UNIQUE KEY constraint. Cannot insert duplicate key. " + m; }
            else if (n == 1644) n = 50000;
            else if (n == 1305) n = 2812;
            else if (n == 1146) n = 208;
            else if (n == 1819) n = 15118;
        }
        Console.WriteLine("[" + usuario + "] error " + n + ": " + m + (sql != null ? "\n    " + sql : ""));
        w.Error(n, clase, m);
    }

    void EjecutarComo(string rol)
    {
        if (!rolCambiado)
            using (var c = new MySqlCommand("select current_role()", bd)) rolPrevio = c.ExecuteScalar() as string;
        // A role that cannot be set leaves the session unchanged with no error, whereas SQL
        // Server's EXECUTE AS raises an error when the switch is refused.
        try { Exec("set role " + Escapar(rol)); rolCambiado = true; }
        catch (MySqlException) { }
    }

    void Revertir()
    {
        if (!rolCambiado) return;
        rolCambiado = false;
        try { Exec("set role " + (rolPrevio == null ? "none" : Escapar(rolPrevio))); }
        catch (MySqlException) { }
    }

    /// <summary>Calls a procedure by name with named or positional arguments, as CALL with every parameter in its place.</summary>
    bool Llamar(List<Tok> nombre, List<KeyValuePair<string, object>> args, int done)
    {
        // A two-part name is read here as database and procedure, with dbo dropped, whereas SQL
        // Server reads it as schema and procedure.
        var partes = nombre.Where(k => (k.T == 'p' || k.T == 'i') && !k.V.Equals("dbo", Igual)).Select(k => k.V).ToList();
        if (partes.Count == 0) throw new ErrorSql(102, "Incorrect syntax near 'exec'.");
        string proc = partes[partes.Count - 1];
        string esquema = partes.Count > 1 ? Esquema(partes[0]) ?? partes[0] : baseActual;
        var defs = Parametros(esquema, proc);
        // Parameters that are not given stay NULL here, whereas SQL Server uses the declared
        // default or raises error 201 when there is none.
        var valores = Enumerable.Repeat("NULL", defs.Count).ToArray();
        int pos = 0;
        bool buscar = proc.Equals("BuscarCualquierColumna", Igual);
        foreach (var a in args)
        {
            int i = pos++;
            if (!string.IsNullOrEmpty(a.Key))
            {
                string n = a.Key.TrimStart('@');
                i = defs.FindIndex(p => p[0].Equals(n, Igual) || p[0].Equals("p_" + n, Igual));
                if (i < 0) throw new ErrorSql(8145, a.Key + " is not a parameter for procedure " + proc + ".");
            }
            if (i >= defs.Count) throw new ErrorSql(8144, "Procedure or function " + proc + " has too many arguments specified.");
            object v = a.Value;
            if (buscar && v is string && new[] { "vigente", "filtrosAdicionales", "orderBy" }.Any(x => defs[i][0].EndsWith(x, Igual)))
                v = new Traductor(this, null).Fragmento((string)v);
            valores[i] = Traductor.Literal(v, defs[i][1]);
        }
        return Ejecutar("call " + Escapar(esquema) + "." + Escapar(proc) + "(" + string.Join(", ", valores) + ")", done);
    }

    /// <summary>Select items isnull(column, n) on a BIT column stay BIT, as in SQL Server (MariaDB's ifnull gives an int).</summary>
    HashSet<int> Booleanas(Traductor tr)
    {
        if (tr.IsNull.Count == 0 || tr.Tablas.Count == 0) return null;
        var r = new HashSet<int>();
        using (var c = new MySqlCommand("", bd))
        {
            var ts = tr.Tablas.Select((t, i) => "@t" + i).ToList();
            for (int i = 0; i < ts.Count; i++) c.Parameters.AddWithValue(ts[i], tr.Tablas[i]);
            c.Parameters.AddWithValue("@e", baseActual);
            c.Parameters.Add("@c", MySqlDbType.VarChar);
            c.CommandText = "select count(*) from information_schema.columns where table_schema = @e and column_name = @c and table_name in ("
                + string.Join(",", ts) + ") and (data_type = 'bit' or column_type like 'tinyint(1)%')";
            foreach (var k in tr.IsNull)
            {
                c.Parameters["@c"].Value = k.Value;
                if (Convert.ToInt32(c.ExecuteScalar()) > 0) r.Add(k.Key);
            }
        }
        return r;
    }

    List<string[]> Parametros(string esquema, string proc)
    {
        List<string[]> l;
        if (parametros.TryGetValue(esquema + "." + proc, out l)) return l;
        l = new List<string[]>();
        using (var c = new MySqlCommand("select parameter_name, data_type from information_schema.parameters where specific_schema = @e and specific_name = @p and routine_type = 'PROCEDURE' and ordinal_position > 0 order by ordinal_position", bd))
        {
            c.Parameters.AddWithValue("@e", esquema);
            c.Parameters.AddWithValue("@p", proc);
            using (var r = c.ExecuteReader()) while (r.Read()) l.Add(new[] { r.GetString(0), r.GetString(1) });
        }
        if (l.Count > 0) parametros[esquema + "." + proc] = l;
        return l;
    }

    void CargarNombres()
    {
        tablas = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
        esquemas = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        using (var c = new MySqlCommand("select schema_name, null from information_schema.schemata union all select table_schema, table_name from information_schema.tables", bd))
        using (var r = c.ExecuteReader())
            while (r.Read())
            {
                string e = r.GetString(0);
                esquemas[e] = e;
                if (!tablas.ContainsKey(e)) tablas[e] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                if (!r.IsDBNull(1)) tablas[e][r.GetString(1)] = r.GetString(1);
            }
    }

    /// <summary>The real name of a database named in any case, or null.</summary>
    public string Esquema(string nombre)
    {
        if (tablas == null) CargarNombres();
        string r;
        return esquemas.TryGetValue(nombre, out r) ? r : null;
    }

    /// <summary>The real name of a table or view named in any case, or null.</summary>
    public string Tabla(string esquema, string nombre)
    {
        if (tablas == null) CargarNombres();
        Dictionary<string, string> m;
        string r;
        return tablas.TryGetValue(esquema ?? baseActual ?? "", out m) && m.TryGetValue(nombre, out r) ? r : null;
    }

    public List<string> Columnas(string esquema, string vista)
    {
        var l = new List<string>();
        using (var c = new MySqlCommand("select column_name from information_schema.columns where table_schema = @e and table_name = @t order by ordinal_position", bd))
        {
            c.Parameters.AddWithValue("@e", esquema ?? baseActual);
            c.Parameters.AddWithValue("@t", vista);
            using (var r = c.ExecuteReader()) while (r.Read()) l.Add(r.GetString(0));
        }
        return l;
    }

    /// <summary>Runs one MariaDB statement and writes its result sets (or its row count) with SQL Server's types.</summary>
    bool Ejecutar(string sql, int done, HashSet<int> bits = null)
    {
        using (var c = new MySqlCommand(sql, bd))
        using (var r = c.ExecuteReader())
        {
            bool filas = false;
            do
            {
                if (r.FieldCount == 0) continue;
                filas = true;
                var cols = r.GetColumnSchema().Select(Columna).ToList();
                if (bits != null) foreach (var i in bits) if (i < cols.Count) cols[i].Tipo = TipoColumna.Bit;
                bits = null;
                w.Columnas(cols);
                long n = 0;
                while (r.Read())
                {
                    w.B(0xD1);
                    for (int i = 0; i < cols.Count; i++) w.Valor(cols[i], r.IsDBNull(i) ? null : r.GetValue(i));
                    n++;
                }
                w.Done(done, 0x10, 0xC1, n);
            } while (r.NextResult());
            if (!filas) w.Done(done, r.RecordsAffected >= 0 ? 0x10 : 0, 0, Math.Max(0, r.RecordsAffected));
        }
        return true;
    }

    static Columna Columna(System.Data.Common.DbColumn d)
    {
        var c = new Columna { Nombre = d.ColumnName ?? "", Tipo = TipoColumna.Texto };
        var t = d.DataType;
        var my = d as MySqlDbColumn;
        if (t == typeof(bool) || (my != null && my.ProviderType == MySqlDbType.Bit && d.ColumnSize == 1)) c.Tipo = TipoColumna.Bit;
        else if (t == typeof(byte)) c.Tipo = TipoColumna.Int1;
        else if (t == typeof(sbyte) || t == typeof(short)) c.Tipo = TipoColumna.Int2;
        else if (t == typeof(ushort) || t == typeof(int)) c.Tipo = TipoColumna.Int4;
        else if (t == typeof(uint) || t == typeof(long)) c.Tipo = TipoColumna.Int8;
        else if (t == typeof(ulong) || t == typeof(decimal))
        {
            c.Tipo = TipoColumna.Decimal;
            c.Precision = (byte)Math.Min(38, t == typeof(ulong) ? 20 : d.NumericPrecision ?? 38);
            c.Escala = (byte)Math.Min(c.Precision, d.NumericScale ?? 0);
        }
        else if (t == typeof(float) || t == typeof(double)) c.Tipo = TipoColumna.Real;
        else if (t == typeof(DateTime)) c.Tipo = TipoColumna.Fecha;
        else if (t == typeof(byte[])) c.Tipo = TipoColumna.Binario;
        return c;
    }
}
