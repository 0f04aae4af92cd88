// Stand-in for Microsoft SQL Server (instance SQLEXPRESS), for running the program on this machine:
// a small TDS server on 127.0.0.1:1433, with the SQL Browser on UDP 1434, that hands every request on
// to MariaDB (127.0.0.1:3306) as the user who logged in.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

static class Programa
{
    static void Main()
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        new Thread(Navegador) { IsBackground = true }.Start();
        var l = new TcpListener(IPAddress.Loopback, 1433);
        l.Start();
        Console.WriteLine("SQL Server (stand-in) escuchando en 127.0.0.1:1433, SQL Browser en UDP 1434");
        while (true)
        {
            var c = l.AcceptTcpClient();
            c.NoDelay = true;
            new Thread(() => new Sesion(c).Atender()) { IsBackground = true }.Start();
        }
    }

    /// <summary>SQL Browser (SSRP): tells where instance SQLEXPRESS listens.</summary>
    static void Navegador()
    {
        var u = new UdpClient(new IPEndPoint(IPAddress.Loopback, 1434));
        var texto = Encoding.ASCII.GetBytes("ServerName;" + Environment.MachineName +
            ";InstanceName;SQLEXPRESS;IsClustered;No;Version;15.0.2000.5;tcp;1433;;");
        var r = new byte[texto.Length + 3];
        r[0] = 5; r[1] = (byte)texto.Length; r[2] = (byte)(texto.Length >> 8);
        Buffer.BlockCopy(texto, 0, r, 3, texto.Length);
        while (true)
        {
            IPEndPoint de = null;
            byte[] d;
            try { d = u.Receive(ref de); } catch (SocketException) { continue; }
            if (d.Length == 0) continue;
            // 2/3: all instances; 4: one instance by name
            if (d[0] == 4 && !Encoding.ASCII.GetString(d, 1, d.Length - 1).TrimEnd('\0').Equals("SQLEXPRESS", StringComparison.OrdinalIgnoreCase)) continue;
            if (d[0] < 2 || d[0] > 4) continue;
            u.Send(r, r.Length, de);
        }
    }
}
