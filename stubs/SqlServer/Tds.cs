// Stand-in for Microsoft SQL Server, for running the program on this machine: the TDS messages it writes and reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Text;

enum TipoColumna { Bit, Int1, Int2, Int4, Int8, Decimal, Real, Fecha, Texto, Binario }

class Columna
{
    public string Nombre;
    public TipoColumna Tipo;
    public byte Precision, Escala;
}

/// <summary>Builds the tokens of one answer and sends them as TDS packets.</summary>
class Escritor
{
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
    public static readonly string Servidor = Environment.MachineName + "\\SQLEXPRESS";
    MemoryStream s = new MemoryStream();
    long ultimoDone = -1;

    public bool HayDone { get { return ultimoDone >= 0; } }
    public void B(int v) { s.WriteByte((byte)v); }
    public void U16(int v) { B(v); B(v >> 8); }
    public void I32(int v) { U16(v); U16(v >> 16); }
    public void I64(long v) { I32((int)v); I32((int)(v >> 32)); }
    public void Bytes(byte[] b) { s.Write(b, 0, b.Length); }
    public void BVarchar(string t) { B(t.Length); Bytes(Encoding.Unicode.GetBytes(t)); }
    public void UsVarchar(string t) { U16(t.Length); Bytes(Encoding.Unicode.GetBytes(t)); }

    /// <summary>DONE (0xFD), DONEPROC (0xFE) or DONEINPROC (0xFF); written with DONE_MORE, cleared on the last one by Enviar.</summary>
    public void Done(int token, int estado, int comando, long filas)
    {
        ultimoDone = s.Length;
        B(token); U16(estado | 1); U16(comando); I64(filas);
    }

    public void Error(int numero, int clase, string mensaje, bool info = false)
    {
        if (mensaje.Length > 4000) mensaje = mensaje.Substring(0, 4000);
        B(info ? 0xAB : 0xAA);
        U16(4 + 1 + 1 + 2 + mensaje.Length * 2 + 1 + Servidor.Length * 2 + 1 + 4);
        // The error state and the line number are always 1 and the procedure name is always empty.
        // SQL Server sends the error's own state and the line of the failing statement in the
        // batch.
        I32(numero); B(1); B(clase); UsVarchar(mensaje); BVarchar(Servidor); BVarchar(""); I32(1);
    }

    public void EnvChange(int tipo, string nuevo, string viejo)
    {
        B(0xE3); U16(1 + 1 + nuevo.Length * 2 + 1 + viejo.Length * 2); B(tipo); BVarchar(nuevo); BVarchar(viejo);
    }

    public void EnvChangeBytes(int tipo, byte[] nuevo, byte[] viejo)
    {
        B(0xE3); U16(3 + nuevo.Length + viejo.Length); B(tipo); B(nuevo.Length); Bytes(nuevo); B(viejo.Length); Bytes(viejo);
    }

    public void Columnas(List<Columna> cols)
    {
        B(0x81); U16(cols.Count);
        foreach (var c in cols)
        {
            // User type 0 and flags 1 mark every column as nullable, whatever its definition. SQL
            // Server reports each column's own nullability.
            I32(0); U16(1);
            switch (c.Tipo)
            {
                case TipoColumna.Bit: B(0x68); B(1); break;
                case TipoColumna.Int1: B(0x26); B(1); break;
                case TipoColumna.Int2: B(0x26); B(2); break;
                case TipoColumna.Int4: B(0x26); B(4); break;
                case TipoColumna.Int8: B(0x26); B(8); break;
                // Decimal columns are always declared 17 bytes long, whatever the precision. SQL
                // Server declares 5, 9, 13 or 17 bytes depending on the precision.
                case TipoColumna.Decimal: B(0x6A); B(17); B(c.Precision); B(c.Escala); break;
                case TipoColumna.Real: B(0x6D); B(8); break;
                case TipoColumna.Fecha: B(0x6F); B(8); break;
                // Every text column is announced as nvarchar(max) with one fixed collation. SQL
                // Server announces the declared type, length and collation of the column.
                case TipoColumna.Texto: B(0xE7); U16(0xFFFF); Bytes(Collation); break;
                // Every binary column is announced as varbinary(max). SQL Server announces the
                // declared length.
                case TipoColumna.Binario: B(0xA5); U16(0xFFFF); break;
            }
            var n = c.Nombre.Length > 128 ? c.Nombre.Substring(0, 128) : c.Nombre;
            BVarchar(n);
        }
    }

    public void Valor(Columna c, object v)
    {
        bool nulo = v == null || v is DBNull;
        switch (c.Tipo)
        {
            case TipoColumna.Bit:
                if (nulo) B(0); else { B(1); B(v is bool ? ((bool)v ? 1 : 0) : (Convert.ToInt64(v) != 0 ? 1 : 0)); }
                break;
            case TipoColumna.Int1: case TipoColumna.Int2: case TipoColumna.Int4: case TipoColumna.Int8:
                int n = c.Tipo == TipoColumna.Int1 ? 1 : c.Tipo == TipoColumna.Int2 ? 2 : c.Tipo == TipoColumna.Int4 ? 4 : 8;
                if (nulo) { B(0); break; }
                long l = Convert.ToInt64(v);
                B(n); for (int i = 0; i < n; i++) B((int)(l >> (8 * i)));
                break;
            case TipoColumna.Decimal:
                if (nulo) { B(0); break; }
                decimal d = Convert.ToDecimal(v, CultureInfo.InvariantCulture);
                var m = BigInteger.Parse(Math.Abs(d).ToString("F" + c.Escala, CultureInfo.InvariantCulture).Replace(".", ""));
                var mb = m.ToByteArray();
                B(17); B(d < 0 ? 0 : 1);
                for (int i = 0; i < 16; i++) B(i < mb.Length ? mb[i] : 0);
                break;
            case TipoColumna.Real:
                if (nulo) B(0); else { B(8); Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); }
                break;
            case TipoColumna.Fecha:
                if (nulo) { B(0); break; }
                DateTime f = (DateTime)v;
                int dias = (int)Math.Floor((f.Date - new DateTime(1900, 1, 1)).TotalDays);
                long tics = (long)Math.Round(f.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                if (tics >= 300L * 86400) { dias++; tics = 0; }
                B(8); I32(dias); I32((int)tics);
                break;
            case TipoColumna.Texto:
                Plp(nulo ? null : Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture)));
                break;
            case TipoColumna.Binario:
                Plp(nulo ? null : (byte[])v);
                break;
        }
    }

    void Plp(byte[] b)
    {
        if (b == null) { I64(-1); return; }
        I64(b.Length);
        if (b.Length > 0) { I32(b.Length); Bytes(b); }
        I32(0);
    }

    /// <summary>Sends what was written as TABULAR RESULT packets and starts over.</summary>
    public void Enviar(Stream red)
    {
        if (ultimoDone >= 0)
        {
            var b = s.GetBuffer();
            b[ultimoDone + 1] &= 0xFE;
        }
        var datos = s.ToArray();
        const int max = 4096 - 8;
        int pos = 0, id = 1;
        do
        {
            int n = Math.Min(max, datos.Length - pos);
            var p = new byte[n + 8];
            p[0] = 4; p[1] = (byte)(pos + n == datos.Length ? 1 : 0);
            // Byte 5 holds a fixed value where SQL Server puts the session's own SPID, so every
            // packet carries the same one.
            p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[5] = 0x34; p[6] = (byte)id++;
            Buffer.BlockCopy(datos, pos, p, 8, n);
            red.Write(p, 0, p.Length);
            pos += n;
        } while (pos < datos.Length);
        red.Flush();
        s = new MemoryStream();
        ultimoDone = -1;
    }
}

/// <summary>Reads the parts of a request: numbers, texts and the typed values of RPC parameters.</summary>
class Lector
{
    static readonly Encoding Cp1252 = Encoding.GetEncoding(1252);
    public byte[] D;
    public int P;
    public Lector(byte[] d) { D = d; }
    public bool Fin { get { return P >= D.Length; } }
    public int B() { return D[P++]; }
    public int U16() { int v = D[P] | D[P + 1] << 8; P += 2; return v; }
    public int I32() { int v = BitConverter.ToInt32(D, P); P += 4; return v; }
    public long I64() { long v = BitConverter.ToInt64(D, P); P += 8; return v; }
    public byte[] Bytes(int n) { var b = new byte[n]; Buffer.BlockCopy(D, P, b, 0, n); P += n; return b; }
    public string Unicode(int chars) { var t = Encoding.Unicode.GetString(D, P, chars * 2); P += chars * 2; return t; }
    public string BVarchar() { return Unicode(B()); }
    public void SaltarCabeceras() { P += BitConverter.ToInt32(D, P); }

    byte[] Plp()
    {
        long total = I64();
        if (total == -1) return null;
        var m = new MemoryStream();
        for (int n = I32(); n != 0; n = I32()) m.Write(Bytes(n), 0, n);
        return m.ToArray();
    }

    /// <summary>TYPE_INFO and value of one RPC parameter, as a .NET value (null for NULL).</summary>
    public object Valor()
    {
        int tipo = B();
        switch (tipo)
        {
            case 0x26: // INTN
            {
                B(); int n = B();
                if (n == 0) return null;
                if (n == 1) return (int)D[P++];
                if (n == 2) { short v = BitConverter.ToInt16(D, P); P += 2; return v; }
                if (n == 4) return I32();
                return I64();
            }
            case 0x68: { B(); int n = B(); if (n == 0) return null; return B() != 0; }
            case 0x6A: case 0x6C:
            {
                B(); B(); int escala = B(); int n = B();
                if (n == 0) return null;
                bool positivo = B() == 1;
                var mag = Bytes(n - 1);
                Array.Resize(ref mag, mag.Length + 1);
                var txt = new BigInteger(mag).ToString().PadLeft(escala + 1, '0');
                if (escala > 0) txt = txt.Insert(txt.Length - escala, ".");
                return decimal.Parse((positivo ? "" : "-") + txt, CultureInfo.InvariantCulture);
            }
            case 0x6D: { B(); int n = B(); if (n == 0) return null; if (n == 4) { var f = BitConverter.ToSingle(D, P); P += 4; return (double)f; } var d = BitConverter.ToDouble(D, P); P += 8; return d; }
            case 0x6E:
            {
                B(); int n = B();
                if (n == 0) return null;
                if (n == 4) return I32() / 10000m;
                long alto = (uint)I32(), bajo = (uint)I32();
                return (alto << 32 | bajo) / 10000m;
            }
            case 0x6F:
            {
                B(); int n = B();
                if (n == 0) return null;
                if (n == 4) { int dd = U16(), mm = U16(); return new DateTime(1900, 1, 1).AddDays(dd).AddMinutes(mm); }
                int dias = I32(); uint tics = (uint)I32();
                return new DateTime(1900, 1, 1).AddDays(dias).AddTicks((long)Math.Round(tics * (double)TimeSpan.TicksPerSecond / 300));
            }
            case 0x28: { int n = B(); if (n == 0) return null; return Dia(); }
            case 0x29: { int esc = B(); int n = B(); if (n == 0) return null; return Hora(n, esc); }
            case 0x2A: { int esc = B(); int n = B(); if (n == 0) return null; var h = Hora(n - 3, esc); return Dia().Add(h); }
            case 0x2B:
            {
                int esc = B(); int n = B();
                if (n == 0) return null;
                var h = Hora(n - 5, esc); var f = Dia().Add(h); int min = (short)U16();
                return f.AddMinutes(min);
            }
            case 0x24: { B(); int n = B(); if (n == 0) return null; return new Guid(Bytes(16)).ToString(); }
            case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xA5: case 0xAD:
            {
                int max = U16();
                bool texto = tipo != 0xA5 && tipo != 0xAD, unicode = tipo == 0xE7 || tipo == 0xEF;
                // The collation of a character parameter is skipped, and non-Unicode bytes are
                // always decoded as code page 1252. SQL Server decodes them with the collation
                // given in the TYPE_INFO.
                if (texto) P += 5;
                byte[] b;
                if (max == 0xFFFF) b = Plp();
                else { int n = U16(); b = n == 0xFFFF ? null : Bytes(n); }
                if (b == null) return null;
                if (!texto) return b;
                return unicode ? Encoding.Unicode.GetString(b) : Cp1252.GetString(b);
            }
            case 0xF1:
            {
                if (B() != 0) { BVarchar(); BVarchar(); Unicode(U16()); }
                var b = Plp();
                return b == null ? null : Encoding.Unicode.GetString(b).TrimStart('\uFEFF');
            }
            case 0x23: case 0x63: case 0x22:
            {
                I32();
                if (tipo != 0x22) P += 5;
                int n = I32();
                if (n == -1) return null;
                var b = Bytes(n);
                return tipo == 0x22 ? (object)b : tipo == 0x63 ? Encoding.Unicode.GetString(b) : Cp1252.GetString(b);
            }
        }
        // Any type not handled above, such as sql_variant or a table-valued parameter, throws
        // here. SQL Server accepts these types.
        throw new NotSupportedException("Tipo de parámetro TDS no soportado: 0x" + tipo.ToString("X2"));
    }

    DateTime Dia() { int d = D[P] | D[P + 1] << 8 | D[P + 2] << 16; P += 3; return new DateTime(1, 1, 1).AddDays(d); }

    TimeSpan Hora(int n, int escala)
    {
        long v = 0;
        for (int i = 0; i < n; i++) v |= (long)D[P + i] << (8 * i);
        P += n;
        for (int i = escala; i < 7; i++) v *= 10;
        return new TimeSpan(v);
    }
}
