/*
 * Holds a signing certificate's details: code, descriptive name, serial number, issuer, subject,
 * RUT, validity dates, raw bytes, password and a current flag. Each setter checks its value and
 * stores it as an int, DateTime, bool or trimmed string; null and, for most, the text "null"
 * become DBNull.Value. Getters return DBNull.Value for a field never set, without storing it. The
 * password is kept as given and read back through S_Cifrado().Desencriptar by
 * ContrasenaDescifrada, so Contrasena must be assigned before that read. The RUT is stripped of
 * punctuation, validated with S_Rut and stored with a hyphen before its last character.
 */
using System;
using Util;
using System.Security.Cryptography.X509Certificates;

namespace Ventas
{
    public class Obj_Certificado
    {
        private string separador = new BD_Util().getSeparadorDecimales();

        private object _CodCertificado;
        private object _NombreDescriptivo;
        private object _NumeroSerie;
        private object _EmitidoPor;
        private object _EmitidoPara;
        private object _ValidoDesde;
        private object _ValidoHasta;
        private byte[] _Certificado;
        private object _Contrasena;
        private object _Vigente;
        private object _RutPara;

        public object CodCertificado
        {
            // Unlike Obj_Boleta, an unset field is not overwritten with DBNull.Value here; the
            // getter returns DBNull.Value on each read and leaves the field null.
            get
            {
                if (this._CodCertificado == null)
                    return DBNull.Value;
                else
                    return this._CodCertificado;
            }
            set
            {
                // The 4-character limit applies to the raw text before parsing, so spaces or a
                // sign count toward it and codes run up to 9999. DBNull.Value is not matched by
                // the "null" check; its empty text reaches the empty-value throw.
                int maximoDigitos = 4;
                if (value == null)
                    this._CodCertificado = DBNull.Value;
                else if (value.ToString().Equals("null"))
                    this._CodCertificado = DBNull.Value;
                else
                {
                    if (value.ToString().Equals(""))
                        throw new Exception("El código del certificado no puede estar vacío.");
                    if (value.ToString().Length > maximoDigitos)
                    {
                        throw new Exception("El código del certificado no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    }
                    else
                    {
                        try
                        {
                            int codCertificado = int.Parse(value.ToString());
                            if (codCertificado < 0)
                                throw new Exception("El código del certificado no debe ser menor que cero.");
                            this._CodCertificado = codCertificado;
                        }
                        catch
                        {
                            throw new Exception("El código del certificado debe ser numérico, entero y menor a 2147 millones");
                        }
                    }
                }
            }
        }
        
        public object NombreDescriptivo
        {
            get
            {
                if (this._NombreDescriptivo == null)
                    return DBNull.Value;
                else
                    return this._NombreDescriptivo;
            }
            set
            {
                int maximoCaracteres = 100;
                if (value == null)
                    this._NombreDescriptivo = DBNull.Value;
                else if (value.Equals("null") || value == DBNull.Value)
                    this._NombreDescriptivo = DBNull.Value;
                else
                {
                    if (value.Equals(""))
                        throw new Exception("El nombre descriptivo no puede estar vacío.");
                    // Length is measured before trimming, and the trimmed text is stored, so
                    // surrounding spaces count toward the 100-character limit.
                    if (value.ToString().Length > maximoCaracteres)
                    {
                        throw new Exception("El nombre descriptivo no puede tener más de " + maximoCaracteres.ToString() + " carácteres");
                    }
                    else
                        this._NombreDescriptivo = value.ToString().Trim();
                }
            }
        }
        public object NumeroSerie
        {
            get
            {
                if (this._NumeroSerie == null)
                    return DBNull.Value;
                else
                    return this._NumeroSerie;
            }
            set
            {
                int maximoCaracteres = 50;
                // Same pattern as NombreDescriptivo, with a 50-character limit on the untrimmed
                // text.
                if (value == null)
                    this._NumeroSerie = DBNull.Value;
                else if (value.Equals("null") || value == DBNull.Value)
                    this._NumeroSerie = DBNull.Value;
                else
                {
                    if (value.Equals(""))
                        throw new Exception("El número de serie no puede estar vacío.");
                    if (value.ToString().Length > maximoCaracteres)
                    {
                        throw new Exception("El número de serie no puede tener más de " + maximoCaracteres.ToString() + " carácteres");
                    }
                    else
                        this._NumeroSerie = value.ToString().Trim();
                }
            }
        }
        public object EmitidoPor
        {
            get
            {
                if (this._EmitidoPor == null)
                    return DBNull.Value;
                else
                    return this._EmitidoPor;
            }
            set
            {
                int maximoCaracteres = 200;
                // Same pattern as NombreDescriptivo, with a 200-character limit.
                if (value == null)
                    this._EmitidoPor = DBNull.Value;
                else if (value.Equals("null") || value == DBNull.Value)
                    this._EmitidoPor = DBNull.Value;
                else
                {
                    if (value.Equals(""))
                        throw new Exception("Emitido por no puede estar vacío.");
                    if (value.ToString().Length > maximoCaracteres)
                    {
                        throw new Exception("Emitido por no puede tener más de " + maximoCaracteres.ToString() + " carácteres");
                    }
                    else
                        this._EmitidoPor = value.ToString().Trim();
                }
            }
        }
        public object EmitidoPara
        {
            get
            {
                if (this._EmitidoPara == null)
                    return DBNull.Value;
                else
                    return this._EmitidoPara;
            }
            set
            {
                int maximoCaracteres = 200;
                // Same pattern as EmitidoPor, with a 200-character limit.
                if (value == null)
                    this._EmitidoPara = DBNull.Value;
                else if (value.Equals("null") || value == DBNull.Value)
                    this._EmitidoPara = DBNull.Value;
                else
                {
                    if (value.Equals(""))
                        throw new Exception("Emitido para no puede estar vacío.");
                    if (value.ToString().Length > maximoCaracteres)
                    {
                        throw new Exception("Emitido para no puede tener más de " + maximoCaracteres.ToString() + " carácteres");
                    }
                    else
                        this._EmitidoPara = value.ToString().Trim();
                }
            }
        }
        public object RutPara
        {
            get
            {
                if (this._RutPara == null)
                    return DBNull.Value;
                else
                    return this._RutPara;
            }
            set
            {
                // Dots, commas, hyphens and spaces are removed first, so every later check works
                // on bare characters. For example, "12.345.678-5" becomes "123456785".
                if (value != null)
                    value = value.ToString().Replace(".", "").Replace(",", "").Replace("-", "").Replace(" ", "");
                int maximoDigitos = 9;
                if (value == null)
                    this._RutPara = DBNull.Value;
                else if (value.ToString().Equals("null"))
                    this._RutPara = DBNull.Value;
                else
                {
                    if (value.ToString().Equals(""))
                        throw new Exception("El rut del certificado no puede estar vacío.");
                    // Nine characters covers up to eight body digits plus the check character,
                    // after punctuation is removed.
                    if (value.ToString().Length > maximoDigitos)
                    {
                        throw new Exception("El rut del certificado no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    }
                    else
                    {
                        try
                        {
                            if (!new S_Rut().Validar(value.ToString()))
                                throw new Exception("El rut del certificado esta incorrecto");
                            // The hyphen goes back before the last character, but the dots are not
                            // restored. For example, "123456785" is stored as "12345678-5".
                            this._RutPara = value.ToString().Insert(value.ToString().Length - 1, "-");
                        }
                        catch
                        {
                            throw new Exception("El rut del certificado debe ser numérico, entero y menor a 2147 millones");
                        }
                    }
                }
            }
        }
        public object ValidoDesde
        {
            get
            {
                if (this._ValidoDesde == null)
                    return DBNull.Value;
                else
                    return this._ValidoDesde;
            }
            set
            {
                if (value == null)
                    this._ValidoDesde = DBNull.Value;
                else
                {
                    // Empty text is rejected first. DBNull.Value does not equal "", so it passes
                    // this check and is stored as DBNull.Value by the next one.
                    if (value.Equals(""))
                        throw new Exception("La fecha de validez desde no puede estar vacío.");
                    if (value == DBNull.Value || value.Equals("null"))
                        this._ValidoDesde = DBNull.Value;
                    else
                    {
                        try
                        {
                            // DateTime.Parse uses the current culture, and any failure is reported
                            // with the single format message.
                            this._ValidoDesde = DateTime.Parse(value.ToString());
                        }
                        catch
                        {
                            throw new Exception("La fecha de validez desde debe estar en formato dd-mm-aaaa");
                        }
                    }
                }
            }
        }
        public object ValidoHasta
        {
            get
            {
                if (this._ValidoHasta == null)
                    return DBNull.Value;
                else
                    return this._ValidoHasta;
            }
            set
            {
                if (value == null)
                    this._ValidoHasta = DBNull.Value;
                else
                {
                    // Same order as ValidoDesde: empty text throws, while DBNull.Value and "null"
                    // store DBNull.Value.
                    if (value.Equals(""))
                        throw new Exception("La fecha de validez hasta no puede estar vacío.");
                    if (value == DBNull.Value || value.Equals("null"))
                        this._ValidoHasta = DBNull.Value;
                    else
                    {
                        try
                        {
                            this._ValidoHasta = DateTime.Parse(value.ToString());
                        }
                        catch
                        {
                            throw new Exception("La fecha de validez hasta debe estar en formato dd-mm-aaaa");
                        }
                    }
                }
            }
        }
        public byte[] CertificadoByte
        {
            get
            {
                return this._Certificado;
            }
            set
            {
                // Null is rejected outright rather than mapped to DBNull, and the caller's array
                // itself is kept. Later changes the caller makes to that array are seen through
                // this property.
                if (value == null)
                    throw new Exception("El certificado no puede estar vacío.");
                this._Certificado = value;
            }
        }

        public object Contrasena
        {
            get
            {
                if (this._Contrasena == null)
                    return DBNull.Value;
                else
                    return this._Contrasena;
            }
            set
            {
                int maximoCaracteres = 100;
                // Same pattern as the other text fields: the 100-character limit is checked before
                // trimming, and the trimmed text is stored.
                if (value == null)
                    this._Contrasena = DBNull.Value;
                else if (value.Equals("null") || value == DBNull.Value)
                    this._Contrasena = DBNull.Value;
                else
                {
                    if (value.Equals(""))
                        throw new Exception("La contraseña no puede estar vacía.");
                    if (value.ToString().Length > maximoCaracteres)
                    {
                        throw new Exception("La contraseña no puede tener más de " + maximoCaracteres.ToString() + " carácteres");
                    }
                    else
                        this._Contrasena = value.ToString().Trim();
                }
            }
        }
        public object ContrasenaDescifrada
        {
            get
            {
                // Only a password that was never assigned is caught here. Assigning null or "null"
                // stores DBNull.Value, which passes this check and sends empty text to
                // Desencriptar.
                if (this._Contrasena == null)
                    throw new Exception("Debe proporcionar la contraseña primero");
                return new S_Cifrado().Desencriptar(this._Contrasena.ToString());
            }
        }
        /// <summary>
        /// Set independently of CertificadoByte and Contrasena; nothing in this class builds it
        /// from them.
        /// </summary>
        public X509Certificate2 Certificado
        {
            get;
            set;
        }

        public object Vigente
        {
            get
            {
                if (this._Vigente == null)
                    return DBNull.Value;
                else
                    return this._Vigente;
            }
            set
            {
                // Only null maps to DBNull.Value. DBNull.Value, empty text and "null" all reach
                // bool.Parse, fail, and throw the format message.
                if (value == null)
                    this._Vigente = DBNull.Value;
                else
                {
                    try
                    {
                        this._Vigente = bool.Parse(value.ToString());
                    }
                    catch
                    {
                        throw new Exception("El formato de la vigencia es incorrecto.");
                    }
                }
            }
        }


        /// <summary>
        /// Compares the two strings by content with !=. It returns true when they match and
        /// otherwise throws, so it never returns false.
        /// </summary>
        public bool VerificarContraseña(string pass1, string pass2)
        {
            if (pass1 != pass2)
            {
                throw new Exception("Las constraseñas no coinciden");
            }
            return true;
        }
    }
}
