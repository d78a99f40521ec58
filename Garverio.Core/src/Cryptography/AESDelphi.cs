/*
 * Provides three independent reversible transforms that share no state. XorEncryptString and
 * XorDecryptString build the same keystream from the key, so each undoes the other. Encrypt and
 * Decrypt wrap AES in ECB mode with a key taken from the UTF-16 bytes of a string, and Base64
 * carries the ciphertext. DecryptAngular reverses AES-CBC with PKCS7 padding using a key and IV
 * fixed in code.
 */
using Garverio.Core.Helpers;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Garverio.Core.Cryptography
{
    /// <summary>
    /// Encrypt/Decrypt Helper da applicazionit scritte in DELPHI
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AESDelphi
    {
        public static byte[] XorEncryptString(string text, int keyCode)
        {
            byte[] result = new byte[text.Length];

            var x = keyCode;

            // The index i is 1-based and is mixed into the keystream. For example, with keyCode 1
            // the first step gives x = 1 ^ 2 ^ 1 = 2, and the second gives x = 2 ^ 4 ^ 2 = 4.
            for (int i = 1; i <= text.Length; i++)
            {
                x = x ^ (x << 1) ^ i;
                // Only the low 8 bits survive the cast. A round trip therefore restores characters
                // up to U+00FF only, so 'A' (65) with x = 2 becomes 67.
                result[i - 1] = (byte)((text[i - 1]) ^ x);
            }

            return result;
        }

        /// <summary>
        /// The keystream is identical to XorEncryptString's, so XOR with the same keyCode restores
        /// the original bytes.
        /// </summary>
        public static byte[] XorDecryptString(byte[] text, int keyCode)
        {
            byte[] result = new byte[text.Length];

            var x = keyCode;

            for (int i = 1; i <= text.Length; i++)
            {
                x = x ^ (x << 1) ^ i;
                result[i - 1] = (byte)((text[i - 1]) ^ x);
            }

            return result;
        }

        /// <summary>
        /// Cifratura Delphi
        /// </summary>
        /// <param name="textToEncode">Testo.</param>
        /// <param name="keyCode">Chiave.</param>
        /// <returns></returns>
        public static string Encrypt(string textToEncode, string keyCode)
        {
            // AES-256 needs a 32-byte key, so keyCode must be exactly 16 UTF-16 characters.
            byte[] key = Encoding.Unicode.GetBytes(keyCode);
            byte[] iv = new byte[16];
            // Array.Copy needs at least 16 key bytes, otherwise it throws.
            Array.Copy(key, iv, 16);
            AesManaged aes = new AesManaged();
            aes.KeySize = 256;
            aes.BlockSize = 128;
            aes.Mode = CipherMode.ECB;
            using (aes)
            using (var stream = StringHelper.GenerateStreamFromString(textToEncode))
            {
                // In Read mode, the CryptoStream encrypts the plaintext as CopyTo pulls it. The
                // final padded block is emitted at end of stream.
                using (CryptoStream cryptoStream = new CryptoStream(stream,
                    aes.CreateEncryptor(key, iv), CryptoStreamMode.Read))
                using (var resultStream = new MemoryStream())
                {
                    cryptoStream.CopyTo(resultStream);
                    return Convert.ToBase64String(resultStream.ToArray());
                }
            }
        }

        /// <summary>
        /// Decifratura Delphi.
        /// </summary>
        /// <param name="cyphertext">Testo cifrato.</param>
        /// <param name="keyCode">Chiave.</param>
        /// <returns></returns>
        public static string Decrypt(string cyphertext, string keyCode)
        {
            byte[] iv = new byte[16];
            byte[] buffer = Convert.FromBase64String(cyphertext);

            using (Aes aes = Aes.Create())
            {
                // AES accepts 16-, 24- or 32-byte keys, so keyCode must be 8, 12 or 16 characters.
                // Only a 16-character key matches Encrypt.
                aes.Key = Encoding.Unicode.GetBytes(keyCode);
                aes.IV = iv;
                aes.Mode = CipherMode.ECB;
                ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);
                using (MemoryStream memStream = new MemoryStream(buffer))
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memStream, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader streamReader = new StreamReader(cryptoStream))
                        {
                            return streamReader.ReadToEnd();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Helper per la decriptazione di un criptato effettuato in Angular 8.
        /// </summary>
        /// <param name="cyphertext"></param>
        /// <returns></returns>
        public static string DecryptAngular(string cyphertext)
        {
            try
            {
                byte[] key = Encoding.UTF8.GetBytes("YOUR_16_CHAR_KEY");

                byte[] IV = Encoding.UTF8.GetBytes("YOUR_16_CHAR_IV_");
                byte[] buffer = Convert.FromBase64String(cyphertext);

                // Stays null until the reader finishes. Any failure skips the assignment and goes
                // to the catch block.
                string plaintext = null;
                //The RijndaelManaged do the trick, we recommend greater number of bytes at least 32.
                using (var rij = new RijndaelManaged
                {
                    Mode = CipherMode.CBC,
                    Padding = PaddingMode.PKCS7,//PKCS7 is PHP Compliant
                    FeedbackSize = 128, //Sets wich size is shifted, cool!
                    Key = key,
                    IV = IV
                })
                {
                    var decryptor = rij.CreateDecryptor(rij.Key, rij.IV);

                    using (var memStream = new MemoryStream(buffer))
                    {
                        using (var cryptoStream = new CryptoStream(memStream, decryptor, CryptoStreamMode.Read))
                        {
                            using (var reader = new StreamReader(cryptoStream))
                                plaintext = reader.ReadToEnd();

                        }
                    }
                }

                return plaintext;
            }
            catch (Exception)
            {
                // Every exception, whether bad Base64, a wrong padding or a wrong key, comes back
                // as an empty string. Callers cannot tell a failure from empty plaintext.
                return "";
            }
        }
    }
}
