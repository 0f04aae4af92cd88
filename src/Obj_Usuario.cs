/*
 * Holds one user's data and checks each value as it is set, throwing an Exception with a Spanish
 * message when a rule is broken so the caller can show that text. Getters return what was stored
 * with no further checks, so string fields that were never set stay null. CodPermiso and Permiso
 * are typed object and store DBNull.Value, the ADO.NET null marker, for a null value, DBNull or
 * the text "null".
 */
using System;
using System.Linq;
namespace Ventas {
    public class Obj_Usuario {
        private string nombre_usuario;
        private string contrasena;
        private string monto;
        private string nombre_completo;
        private string telefono;
        private bool administrador;
        private bool jefe;
        public string Nombre_usuario {
            get { return nombre_usuario; }
            set {
                // The checks run in order: empty, then longer than 30, then any space. Length is
                // measured before quotes are removed, so "ab'c" counts as 4 characters and is
                // stored as "abc".
                if (value == null || value.Equals("")) throw new Exception("El nombre de usuario no debe estar vacío.\nIngrese o seleccione el nombre de usuario.");
                if (value.Length > 30) throw new Exception("El nombre de usuario no debe tener más de 30 caracteres");
                if (value.Contains(" ")) throw new Exception("El nombre de usuario no debe contener espacios");
                nombre_usuario = value.Replace("'", "");
            }
        }
        public string Nombre_Completo {
            get { return nombre_completo; }
            set {
                if (value == null || value.Equals("")) throw new Exception("El nombre completo no debe estar vacío");
                if (value.Length > 30) throw new Exception("El nombre completo no debe tener más de 30 caracteres");
                nombre_completo = value.Replace("'", "");
            }
        }
        public string Contrasena {
            get { return contrasena; }
            set {
                if (value == null || value.Equals("")) throw new Exception("La contraseña no debe estar vacía");
                if (value.Length > 30) throw new Exception("La contraseña no debe tener más de 30 caracteres");
                // Unlike the name setters, quotes are doubled here, so "a'b" is stored as "a''b"
                // and the stored text can be longer than 30 characters.
                contrasena = value.Replace("'", "''");
            }
        }
        public bool Administrador {
            get { return administrador; }
            set { administrador = value; }
        }
        public bool Jefe {
            get { return jefe; }
            set { jefe = value; }
        }
        public string Monto_Autorizado {
            get { return monto; }
            set {
                if (value.Equals("")) throw new Exception("El monto autorizado no puede estar vacio");
                int valor;
                try {
                    // Any parse failure, including a value above int.MaxValue, is reported with
                    // the numeric message. Leading zeros and surrounding blanks are dropped, so "
                    // 007" is stored as "7".
                    valor = int.Parse(value);
                } catch {
                    throw new Exception("El monto autorizado debe ser numérico");
                }
                if (valor < 0) throw new Exception("El monto autorizado no puede ser menor que cero");
                monto = valor.ToString();
            }
        }
        public string Telefono {
            get { return telefono; }
            set {
                // Any non-empty text up to 20 characters is kept as given, with no numeric check
                // and no quote handling.
                if (value.Equals("")) throw new Exception("El teléfono del usuario no puede estar vacío");
                if (value.Length > 20) throw new Exception("El teléfono del usuario no puede tener más de 20 carácteres");
                telefono = value;
            }
        }

        private object _CodPermiso;
        public object CodPermiso {
            get {
                // An unset code reads as DBNull.Value, never null.
                if (this._CodPermiso == null) _CodPermiso = System.DBNull.Value;
                return this._CodPermiso;
            }
            set {
                int intlargo = 5;
                if (value == null)
                    this._CodPermiso = System.DBNull.Value;
                else if ((value.ToString().Equals("null") | value == System.DBNull.Value))
                    this._CodPermiso = System.DBNull.Value;
                else {
                    if (value.ToString() == string.Empty)
                        throw new Exception("El código del permiso no puede estar vacío.");
                    short intresult = 0;
                    // The text is trimmed before parsing, so "12 " gives 12. Values outside the
                    // short range, such as 40000, and non-integers fail here. "-5" parses and is
                    // then rejected by the next test.
                    if (short.TryParse(value.ToString().Trim(), out intresult) == false)
                        throw new Exception("El código del permiso debe ser numérico, entero y menor a 32000");
                    else if (intresult < 0)
                        throw new Exception("El código del permiso no debe ser menor que cero.");
                    else if (intresult.ToString().Length > intlargo)
                        throw new Exception("El código del permiso no puede tener más de " + intlargo.ToString() + " dígitos.");
                    // The code is stored as a boxed int, not a short, so "42" is held as int 42.
                    this._CodPermiso = (int)intresult;
                }
            }
        }
        private object _Permiso;
        public object Permiso {
            get {
                if (this._Permiso == null) _Permiso = System.DBNull.Value;
                return this._Permiso;
            }
            set {
                int intlargo = 100;
                if (value == null)
                    this._Permiso = System.DBNull.Value;
                else if ((value.ToString().Equals("null") | value == System.DBNull.Value))
                    this._Permiso = System.DBNull.Value;
                else {
                    // The empty test and the 100-character limit use the untrimmed text, so "  abc
                    // " passes and is stored as "abc".
                    if (value.ToString() == string.Empty)
                        throw new Exception("La descripción del permiso no puede estar vacía.");
                    else if (value.ToString().Length > intlargo)
                        throw new Exception("La descripción del permiso no puede tener más de " + intlargo.ToString() + " carácteres");
                    this._Permiso = value.ToString().Trim();
                }
            }
        }

    }
}
