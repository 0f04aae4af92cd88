/*
 * Checks a set of shared values (a tax document type, a guide type, a month and a year) and stores
 * each one as an int or DBNull.Value. The two type setters accept either a description or a
 * numeric code from the dte.Tipos enums and reduce it to the enum's integer code. The flag passed
 * to the constructor decides whether empty text for the guide type, month and year is stored as
 * DBNull or rejected. TipoDT rejects empty text either way.
 */
using System;

namespace Ventas
{
    public class Obj_DatosComunes
    {
        #region Variable Declarations

        private object _TipoDT;
        /// <summary>
        /// Set only by the constructor and read by TipoGuia, Mes and Anio.
        /// </summary>
        private bool permiteValoresVacios = false;
        private object _Mes;
        private object _Anio;
        private object _TipoGuia = null;
        #endregion  // Variable Declarations
        #region Property Implementations

        public Obj_DatosComunes(bool permiteValoresVacios)
        {
            this.permiteValoresVacios = permiteValoresVacios;
        }

        public object TipoDT
        {
            get 
            {
                // Throws only while no setter has run; after that the field holds DBNull or a
                // code.
                if (_TipoDT == null)
                    throw new Exception("El código del tipo de documento tributario no puede estar vacío.");
                return _TipoDT;
            }
            set
            {
                // Null and "null" store DBNull and return early, skipping the code checks.
                // DBNull.Value is not handled specially here: its text is empty, so it is rejected
                // as empty.
                if (value == null)
                {
                    _TipoDT = DBNull.Value;
                    return;
                }
                else if (value.ToString().Equals("null"))
                {
                    _TipoDT = System.DBNull.Value;
                    return;
                }
                else
                {
                    if (value.ToString().Equals(""))
                        throw new Exception("El código del tipo de documento tributario no puede estar vacío.");
                    try
                    {
                        // The text is first looked up as an enum description. If
                        // GetValueFromDescription throws, the exception is swallowed and value
                        // keeps the original text.
                        value = dte.Tipos.GetValueFromDescription<dte.Tipos.TipoDT>(value.ToString());
                    }
                    catch { }

                    // A value that is a defined member name is replaced by its numeric code as
                    // text. Otherwise the text must be an integer that is a defined member:
                    // casting an undefined number gives digits from ToString, which IsDefined does
                    // not find as a name, so that code is rejected.
                    if (Enum.IsDefined(typeof(dte.Tipos.TipoDT), value.ToString()))
                        value = ((int)((dte.Tipos.TipoDT)value)).ToString();
                    else
                    {
                        int result;
                        if (Int32.TryParse(value.ToString(), out result))
                        {
                            if (!Enum.IsDefined(typeof(dte.Tipos.TipoDT), ((dte.Tipos.TipoDT)result).ToString()))
                                throw new Exception("El tipo de documento no corresponde a ninguno de los códigos disponibles");
                        }
                        else throw new Exception("El valor de El tipo de documento proporcionado no es numérico");
                    }
                }

                int maximaParteEntera = 5; // debe corresponder al máximo de dígitos del campo short de la BD
                // Both paths reach this point with numeric text, and more than 5 characters is
                // rejected before Int16.Parse.
                if (value.ToString().Length > maximaParteEntera)
                    throw new Exception("El código del tipo de documento tributario no puede tener más de " + maximaParteEntera.ToString() + " dígitos.");
                // The bare catch turns every failure here, including the negative-value Exception,
                // into the "numérico, entero y menor a 32000" message; Int16 can go no higher than
                // 32767.
                try
                {
                    int cod = Int16.Parse(value.ToString());
                    if (cod < 0) throw new Exception("El código del tipo de documento tributario no debe ser menor que cero.");
                    _TipoDT = cod;
                }
                catch
                {
                    throw new Exception("El código del tipo de documento tributario debe ser numérico, entero y menor a 32000");
                }
            }
        }

        public object TipoGuia
        {
            get 
            {
                if (_TipoGuia == null)
                    _TipoGuia = System.DBNull.Value;
                return _TipoGuia;
            }
            set
            {
                if (value == null)
                    _TipoGuia = DBNull.Value;
                else if (value.ToString().Equals("null") | (value == DBNull.Value))
                    _TipoGuia = DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _TipoGuia = System.DBNull.Value;
                else
                {
                    if (!permiteValoresVacios && value.ToString() == string.Empty)
                        throw new Exception("El tipo de guía no puede estar vacío.");
                    try
                    {
                        // Uses the same description-then-code resolution as TipoDT, against the
                        // TipoGuia enum.
                        value = dte.Tipos.GetValueFromDescription<dte.Tipos.TipoGuia>(value.ToString());
                    }
                    catch { }

                    if (Enum.IsDefined(typeof(dte.Tipos.TipoGuia), value.ToString()))
                        value = ((int)((dte.Tipos.TipoGuia)value)).ToString();
                    else
                    {
                        int result;
                        if (Int32.TryParse(value.ToString(), out result))
                        {
                            if (!Enum.IsDefined(typeof(dte.Tipos.TipoGuia), ((dte.Tipos.TipoGuia)result).ToString()))
                                throw new Exception("El tipo de guia no corresponde a ninguno de los códigos disponibles");
                        }
                        else throw new Exception("El valor de El tipo de guia proporcionado no es numérico");
                    }

                    // The resolved code is parsed again as a short and stored as an int. Digits
                    // are counted after reformatting, so leading zeros don't count.
                    int maximoDigitos = 5;
                    short num = 0;
                    if (!short.TryParse(value.ToString().Trim(), out num)) throw new Exception("El tipo de guía debe ser numérico, entero y menor a 32000");
                    if (num < 0) throw new Exception("El tipo de guía no debe ser menor que cero.");
                    if (num.ToString().Length > maximoDigitos) throw new Exception("El tipo de guía no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    _TipoGuia = (int)num;
                }
            }
        }

        public object Mes
        {
            get 
            {
                if (_Mes == null)
                    return System.DBNull.Value;
                else
                    return _Mes;
            }
            set
            {
                // Checks run in order, each with its own message: "-3" gets the negative message,
                // "123" the digit-count message, and "13" or "0" reaches the final range check of
                // 1 to 12.
                int maximoDigitos = 2;
                if (value == null)
                    _Mes = System.DBNull.Value;
                else if (value.ToString().Equals("null") | (value == DBNull.Value))
                    _Mes = System.DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _Mes = System.DBNull.Value;
                else
                {
                    if (!permiteValoresVacios && value.ToString().Equals(""))
                        throw new Exception("El mes no puede estar vacío.");
                    short num = 0;
                    if (!short.TryParse(value.ToString().Trim(), out num)) throw new Exception("El mes debe ser numérico, entero y menor a 32000");
                    if (num < 0) throw new Exception("El mes no debe ser menor que cero.");
                    if (num.ToString().Length > maximoDigitos) throw new Exception("El mes no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    if (num < 1 || num > 12) throw new Exception("El mes debe estar entre 1 y 12.");
                    _Mes = (int)num;
                }
            }
        }

        public object Anio
        {
            get 
            {
                // Like CodPunto, the getter writes DBNull into the field on the first read of an
                // unset value.
                if (_Anio == null)
                    _Anio = System.DBNull.Value;
                return _Anio;
            }
            set 
            {
                // Years from 0 to 9999 are accepted. "12345" fits a short and fails the 4-digit
                // check, while "99999" is larger than a short can hold and fails TryParse with the
                // "numérico" message.
                int maximoDigitos = 4;
                if (value == null)
                    _Anio = System.DBNull.Value;
                else if (value.ToString().Equals("null") | (value == DBNull.Value))
                    _Anio = System.DBNull.Value;
                else if (permiteValoresVacios && value.ToString() == string.Empty)
                    _Anio = System.DBNull.Value;
                else
                {
                    if (!permiteValoresVacios && value.ToString() == string.Empty)
                        throw new Exception("El año no puede estar vacío.");
                    short num = 0;
                    if (!short.TryParse(value.ToString().Trim(), out num)) throw new Exception("El año debe ser numérico, entero y menor a 32000");
                    if (num < 0) throw new Exception("El año no debe ser menor que cero.");
                    if (num.ToString().Length > maximoDigitos) throw new Exception("El año no puede tener más de " + maximoDigitos.ToString() + " dígitos.");
                    _Anio = (int)num;
                }
            }
        }

        #endregion  // Property Implementations

    }
}
