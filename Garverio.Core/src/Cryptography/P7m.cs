/*
 * Parses a CMS signed (p7m) blob, checks its signatures and returns the embedded content as text.
 * A failed signature check only raises the OnError event, and the content is still returned. Parse
 * errors are rethrown as a plain Exception that carries only the original message.
 */
using Garverio.Core.Errors;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace Garverio.Core.Cryptography
{
    [ExcludeFromCodeCoverage]
    public static class P7m
    {
        /// <summary>
        /// The default handler does nothing, so invoking it is harmless. Subscribers can replace it
        /// to log invalid signatures.
        /// </summary>
        public static EventHandler<LogErrorEventArgs> OnError = (d, e) => { return; };

        /// <summary>
        /// Gestisce la lettura di un p7m estraendone il contenuto soltanto. 
        /// </summary>
        /// <param name="file">file p7m</param>
        /// <returns>Il contenuto leggibile.</returns>
        public static string ReadP7mFile(byte[] file)
        {
            bool verified = true;
            try
            {
                CmsSignedData data = new CmsSignedData(file);
                ICollection certificates = data.GetCertificates("Collection").GetMatches(new X509CertStoreSelector());
                // Every signer is checked against every certificate. One failed Verify clears the
                // flag and leaves the inner loop, but the outer loop goes on, and the flag never
                // returns to true.
                foreach (X509Certificate certificate in certificates)
                {
                    foreach (SignerInformation signer in data.GetSignerInfos().GetSigners())
                    {
                        if (!signer.Verify(certificate.GetPublicKey()))
                        { verified = false; break; }
                    }
                }


                // Verification failure is reported only, not enforced, so callers that need trust
                // must hook OnError.
                if (!verified)
                {
                    OnError?.Invoke(null, new LogErrorEventArgs("ReadP7mFile() => P7m is not valid!"));
                }

                using (var mem = new MemoryStream())
                {
                    data.SignedContent.Write(mem);
                    // The position is rewound after writing so the reader starts at the first
                    // byte.
                    mem.Position = 0;
                    using (var reader = new StreamReader(mem))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                // The original exception type and stack trace are dropped here. Only its message
                // is kept.
                throw new Exception($"ReadP7mFile() => exception {ex.Message}");
            }
        }
    }
}
