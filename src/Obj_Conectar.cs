/*
 * Holds the user name, password, server and database name for a connection, and validates each
 * value as it is set. Each setter rejects null or empty input by throwing Util.S_Excepcion with
 * kind "E". Accepted values are stored with each single quote doubled, so the getters return the
 * escaped form. Length limits are checked on the raw input, before escaping.
 */
using System;

namespace Ventas
{
    public class Obj_Conectar
    {
        private string nombre_usuario;
        private string contrasena;
        private string server;
        private string baseDatos;

        public string Nombre_Usuario
        {
            get
            {
                return nombre_usuario;
            }
            set
            {
                // The 30-character limit is checked before quotes are doubled, so "O'Neil" (6
                // characters) is stored as "O''Neil" (7 characters).
                if (value == null || value.Equals(""))
                    throw new Util.S_Excepcion("E", "El nombre de usuario no debe estar vacío");
                else if (value.Length > 30)
                    throw new Util.S_Excepcion("E", "El nombre de usuario no puede tener más de 30 caracteres");
                else
                    nombre_usuario = value.Replace("'", "''");
            }
        }
        public string Contrasena
        {
            get
            {
                return contrasena;
            }
            set
            {
                if (value == null || value.Equals(""))
                    throw new Util.S_Excepcion("E", "La contraseña no debe estar vacía");
                else if (value.Length > 30)
                    throw new Util.S_Excepcion("E", "La contraseña no puede tener más de 30 caracteres");
                else
                    contrasena = value.Replace("'", "''");
            }
        }
        public string Servidor
        {
            get
            {
                return server;
            }
            set
            {
                // Server names have no length limit. The SQLEXPRESS instance name is appended in
                // both branches, and port 1433 is added only when the Internet setting is true:
                // "srv" becomes "srv\SQLEXPRESS,1433".
                if (value == null || value.Equals(""))
                    throw new Util.S_Excepcion("E", "El nombre o dirección IP del servidor no debe estar vacío");
                else if (global::Ventas.Properties.Settings.Default.Internet)
                    server = value.Replace("'", "''") + "\\SQLEXPRESS,1433";
                else
                    server = value.Replace("'", "''") + "\\SQLEXPRESS";
            }
        }
        public string Base_Datos
        {
            get
            {
                return baseDatos;
            }
            set
            {
                if (value == null || value.Equals(""))
                    throw new Util.S_Excepcion("E", "El nombre de la base de datos no debe estar vacío");
                else if (value.Length > 30)
                    throw new Util.S_Excepcion("E", "El nombre de la base de datos no puede tener más de 30 caracteres");
                else
                    baseDatos = value.Replace("'", "''");
            }
        }
    }
}
