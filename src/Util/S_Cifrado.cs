/*
 * Encrypts stored passwords with AES, using a key derived by PBKDF2 from a constant phrase and
 * salt, so any instance can decrypt what another encrypted. Encriptar puts a fresh random IV in
 * front of the ciphertext and Base64-encodes both; Desencriptar splits the first 16 bytes back off
 * as the IV.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Util
{
    /// <summary>
    /// Cifrado reversible de las contraseñas guardadas (AES-256 con clave derivada de una frase
    /// fija del programa; IV aleatorio al inicio del texto cifrado, todo en Base64).
    /// </summary>
    public class S_Cifrado
    {
        private static readonly byte[] sal = Encoding.ASCII.GetBytes("Ventas.S_Cifrado");
        private const string frase = "Ventas - contraseñas de certificados digitales";

        private static Aes crearAes()
        {
            Aes aes = Aes.Create();
            // 1000 PBKDF2 iterations; 32 bytes gives a 256-bit key. The IV is left for each caller
            // to set.
            using (Rfc2898DeriveBytes derivador = new Rfc2898DeriveBytes(frase, sal, 1000))
                aes.Key = derivador.GetBytes(32);
            return aes;
        }

        public string Encriptar(string texto)
        {
            using (Aes aes = crearAes())
            {
                aes.GenerateIV();
                byte[] datos = Encoding.UTF8.GetBytes(texto ?? string.Empty);
                byte[] cifrado;
                using (ICryptoTransform t = aes.CreateEncryptor())
                    cifrado = t.TransformFinalBlock(datos, 0, datos.Length);
                // Layout is the 16-byte IV followed by the ciphertext. An empty text still yields
                // one padding block, so 32 bytes and 44 Base64 characters.
                byte[] salida = new byte[aes.IV.Length + cifrado.Length];
                Buffer.BlockCopy(aes.IV, 0, salida, 0, aes.IV.Length);
                Buffer.BlockCopy(cifrado, 0, salida, aes.IV.Length, cifrado.Length);
                return Convert.ToBase64String(salida);
            }
        }

        public string Desencriptar(string texto)
        {
            // Null or empty input returns empty without touching the cipher.
            if (string.IsNullOrEmpty(texto))
                return string.Empty;
            try
            {
                byte[] entrada = Convert.FromBase64String(texto);
                using (Aes aes = crearAes())
                {
                    byte[] iv = new byte[16];
                    Buffer.BlockCopy(entrada, 0, iv, 0, 16);
                    aes.IV = iv;
                    using (ICryptoTransform t = aes.CreateDecryptor())
                        return Encoding.UTF8.GetString(t.TransformFinalBlock(entrada, 16, entrada.Length - 16));
                }
            }
            catch (Exception ex)
            {
                // Bad Base64, input shorter than 16 bytes, or a padding failure all surface as
                // this single exception, with the cause kept inside.
                throw new Exception("No se pudo descifrar la contraseña.", ex);
            }
        }
    }
}
