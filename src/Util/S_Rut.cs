/*
 * Checks a Chilean RUT's check digit with the modulo-11 rule.
 */
namespace Util
{
    public class S_Rut
    {
        /// <summary>
        /// Verifica el dígito verificador (módulo 11) de un RUT. Acepta puntos, guion y K o k:
        /// "12.345.678-5", "12345678-5", "123456785".
        /// </summary>
        public bool Validar(string rut)
        {
            if (rut == null)
                return false;
            rut = rut.Replace(".", "").Replace("-", "").Trim().ToUpper();
            if (rut.Length < 2 || rut.Length > 9)
                return false;

            int suma = 0, factor = 2;
            // Walks the body from right to left, skipping the check digit, with weights 2 through
            // 7 that then repeat.
            for (int i = rut.Length - 2; i >= 0; i--)
            {
                if (!char.IsDigit(rut[i]))
                    return false;
                suma += (rut[i] - '0') * factor;
                factor = factor == 7 ? 2 : factor + 1;
            }
            // For 12345678-5 the weighted sum is 138; 138 % 11 = 6 and 11 - 6 = 5, so the digit
            // must be 5. A result of 11 maps to 0 and 10 maps to K.
            int resto = 11 - suma % 11;
            char dv = resto == 11 ? '0' : resto == 10 ? 'K' : (char)('0' + resto);
            return rut[rut.Length - 1] == dv;
        }
    }
}
