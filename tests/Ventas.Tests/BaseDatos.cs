using System;
using System.Diagnostics;
using System.IO;
using Ventas;

namespace Ventas.Tests
{
    /// <summary>
    /// Prepara los datos de una prueba como administrador de la base (MariaDB, por su socket) e inicia
    /// sesión en el programa como lo hace Archivo > Conectar.
    /// </summary>
    public static class BaseDatos
    {
        public static string Ejecutar(string sql)
        {
            string run = Environment.GetEnvironmentVariable("VENTAS_RUN") ?? "/tmp/ventas-run";
            ProcessStartInfo psi = new ProcessStartInfo("mariadb", "--socket=" + Path.Combine(run, "mariadb.sock") + " -N -B Ventas")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
            };
            using (Process p = Process.Start(psi))
            {
                p.StandardInput.Write(sql);
                p.StandardInput.Close();
                string salida = p.StandardOutput.ReadToEnd();
                string error = p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0) throw new Exception(error);
                return salida.Trim();
            }
        }

        /// <summary>Dígito verificador (módulo 11) de un RUT, para que las pruebas hagan RUT válidos.</summary>
        public static char Dv(int numero)
        {
            int suma = 0, factor = 2;
            for (; numero > 0; numero /= 10, factor = factor == 7 ? 2 : factor + 1)
                suma += numero % 10 * factor;
            int dv = 11 - suma % 11;
            return dv == 11 ? '0' : dv == 10 ? 'K' : (char)('0' + dv);
        }

        /// <summary>Crea un login del programa con los permisos dados.</summary>
        public static void CrearUsuario(string nombre, string clave, params int[] permisos)
        {
            string sql = "DROP USER IF EXISTS '" + nombre + "'@'%'; DELETE FROM usuario WHERE nombre_usuario='" + nombre + "';" +
                "CREATE USER '" + nombre + "'@'%' IDENTIFIED BY '" + clave + "'; GRANT rol_ventas TO '" + nombre + "'@'%';" +
                "SET DEFAULT ROLE rol_ventas FOR '" + nombre + "'@'%';" +
                "INSERT INTO usuario (nombre_usuario, nombre_completo) VALUES ('" + nombre + "', 'Prueba');";
            foreach (int p in permisos)
                sql += "INSERT INTO acceso (NOMBRE_USUARIO, COD_PERMISO) VALUES ('" + nombre + "', " + p + ");";
            Ejecutar(sql);
        }

        public static void Conectar(string usuario, string clave)
        {
            Obj_Conectar con = new Obj_Conectar();
            con.Servidor = "localhost";
            con.Base_Datos = "Ventas";
            con.Nombre_Usuario = usuario;
            con.Contrasena = clave;
            new BD_Conectar().Conectar(con);
        }
    }
}
