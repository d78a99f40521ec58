/*
 * Encrypts and decrypts strings with Rijndael, whose key and IV are derived from a password and
 * salt through PBKDF2. The two-argument overloads fall back to the class-wide DEFAULT_SALT.
 * Decrypt restores text only when it is given the same password and salt as Encrypt.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Garverio.Core.Cryptography
{
    [ExcludeFromCodeCoverage]
    public static class Rijndael
    {
        /// <summary>
        /// Salt MUST NOT be static - Sto usando questa costante soltantoo per semplicità.
        /// Comunque consiglio di ottenere il salt direttamente dalla key, o, se troppo corta, usare l'IV.
        /// </summary>
        static byte[] DEFAULT_SALT = Encoding.ASCII.GetBytes("YOUR_DEFAULT_SALT_AT_LEAST_8_BYTES");

        public static string Encrypt(string plainText, string keyString) => Encrypt(plainText, keyString, DEFAULT_SALT);
        public static string Decrypt(string base64Text, string keyString) => Decrypt(base64Text, keyString, DEFAULT_SALT);
       

        public static string Encrypt(string plainText, string keyString, byte[] salt)
        {
            // Rfc2898DeriveBytes requires a salt of at least 8 bytes and throws otherwise.
            using (Rfc2898DeriveBytes keyAndIV = new Rfc2898DeriveBytes(keyString, salt))
            {
                using (MemoryStream memStream = new MemoryStream())
                {
                    // Successive GetBytes calls continue the same derived stream, so the first 32
                    // bytes become the key and the next 16 the IV. Decrypt must request them in
                    // the same order.
                    using (StreamWriter streamWriter = new StreamWriter(new CryptoStream(memStream, new RijndaelManaged().CreateEncryptor(keyAndIV.GetBytes(32), keyAndIV.GetBytes(16)), CryptoStreamMode.Write)))
                    {
                        streamWriter.Write(plainText);
                    }
                    // Disposing the StreamWriter closes the CryptoStream, which writes the final
                    // padded block. ToArray must therefore come after the using block.
                    return System.Convert.ToBase64String(memStream.ToArray());
                }
            }
        }

        public static string Decrypt(string base64Text, string keyString, byte[] salt)
        {
            using (Rfc2898DeriveBytes keyAndIV = new Rfc2898DeriveBytes(keyString, salt))
            {
                // The default RijndaelManaged settings must match those used by Encrypt. A wrong
                // password or salt makes reading throw on the padding.
                using (var algorithm = new RijndaelManaged())
                using (var decryptor = algorithm.CreateDecryptor(keyAndIV.GetBytes(32), keyAndIV.GetBytes(16)))
                using (var reader = new StreamReader(new CryptoStream(new MemoryStream(System.Convert.FromBase64String(base64Text)), decryptor, CryptoStreamMode.Read)))
                    return reader.ReadToEnd();
            }
        }
    }
}
