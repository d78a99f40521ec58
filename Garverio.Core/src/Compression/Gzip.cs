/*
 * Gzip-compresses UTF-8 text into a byte array and decompresses such bytes back to a string. Both
 * directions stage data in memory streams and move it with the private buffered CopyTo loop.
 * Compress and Decompress are symmetric only because both use UTF-8.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Garverio.Core.Compression
{
    [ExcludeFromCodeCoverage]
    public static class Gzip
    {
        private static void CopyTo(Stream src, Stream dest)
        {
            byte[] bytes = new byte[4096];

            int cnt;

            // Read returns 0 only at end of stream, so the loop copies everything in chunks of up
            // to 4096 bytes. Only cnt bytes are written each time, because the last read is
            // usually partial.
            while ((cnt = src.Read(bytes, 0, bytes.Length)) != 0)
            {
                dest.Write(bytes, 0, cnt);
            }
        }

        /// <summary>
        /// Comprime un testo in gzip.
        /// </summary>
        /// <param name="str">Solo testo.</param>
        /// <returns></returns>
        public static byte[] Compress(string str)
        {
            using (var msi = new MemoryStream(Encoding.UTF8.GetBytes(str)))
            {
                using (var mso = new MemoryStream())
                {
                    using (var gs = new GZipStream(mso, CompressionMode.Compress))
                    {
                        CopyTo(msi, gs);
                    }

                    // The GZipStream is disposed before this point, which writes its final block
                    // and footer. ToArray still works after mso has been closed by that disposal.
                    return mso.ToArray();
                }
            }
        }

        /// <summary>
        /// Decomprime un gzip in testo puro.
        /// </summary>
        /// <param name="bytes">Array di bytes.</param>
        /// <returns></returns>
        public static string Decompress(byte[] bytes)
        {
            using (var msi = new MemoryStream(bytes))
            using (var mso = new MemoryStream())
            {
                using (var gs = new GZipStream(msi, CompressionMode.Decompress))
                {
                    CopyTo(gs, mso);
                }

                // The bytes are decoded as UTF-8 to match Compress. A null array makes the
                // MemoryStream constructor throw, and non-gzip input makes GZipStream throw.
                return Encoding.UTF8.GetString(mso.ToArray());
            }
        }
    }
}
