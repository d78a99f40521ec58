/*
 * Hashes the UTF-8 bytes of a string and returns the digest as hex text. Md5 and Sha1 differ in
 * letter case, so the outputs must be compared with matching case.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Text;

namespace Garverio.Core.Cryptography
{
    [ExcludeFromCodeCoverage]
    public static class Hash
    {
        public static string Md5(string input)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] inputBytes = Encoding.UTF8.GetBytes(input);
                byte[] hash = md5.ComputeHash(inputBytes);

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    // The "x2" format gives two lowercase hex digits per byte, so the result is 32
                    // characters.
                    sb.Append(hash[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <remarks>https://stackoverflow.com/questions/16202731/sha1-hashing-of-files/16202861#16202861</remarks>
        public static string Sha1(string input)
        {
            using (SHA1Managed algo = new SHA1Managed())
            {
                var hash = algo.ComputeHash(Encoding.UTF8.GetBytes(input));
                var hashString = new StringBuilder(hash.Length * 2);

                foreach (var x in hash)
                {
                    // The "X2" format gives uppercase hex, so the 20-byte digest becomes 40
                    // characters.
                    hashString.Append(x.ToString("X2"));
                }
                return hashString.ToString();
            }
        }
    }
}
