using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Garverio.Core.Cryptography
{
    [ExcludeFromCodeCoverage]
    public class RSA
    {
        private X509Certificate2 x509Certificate;
        
        [System.Obsolete]
        public RSA(string X509CertificateFilenamePath) => x509Certificate = new X509Certificate2(X509CertificateFilenamePath);

        [System.Obsolete]
        public RSA(Stream X509CertificateStream)
        {
            // The stream is read as ASCII, so only text certificate forms such as Base64 survive.
            // A BOM can override ASCII. The reader also disposes the caller's stream.
            using (StreamReader reader = new StreamReader(X509CertificateStream, Encoding.ASCII, true))
            {
                x509Certificate = new X509Certificate2();
                x509Certificate.Import(Encoding.ASCII.GetBytes(reader.ReadToEnd()));
            }
        }
        
        [System.Obsolete]
        public string Encrypt(string stringToEncrypt)
        {
            var encoder = new UTF8Encoding();
            byte[] bytes = encoder.GetBytes(stringToEncrypt);
            return Encrypt(bytes);
        }
        
        /// <summary>
        /// The public key must cast to RSACryptoServiceProvider. PKCS#1 v1.5 allows key bytes minus
        /// 11, for example 245 bytes for a 2048-bit key.
        /// </summary>
        [System.Obsolete]
        public string Encrypt(byte[] stringToEncrypt) => System.Convert.ToBase64String(((RSACryptoServiceProvider)x509Certificate.PublicKey.Key).Encrypt(stringToEncrypt, RSAEncryptionPadding.Pkcs1)); 

        /// <summary>
        /// Cifra un testo utilizzando il certificato speciale appositamente passato.
        /// </summary>
        /// <param name="fileContent">File contenente il certificato.</param>
        /// <param name="certificatePassword">Password dell'eventuale certificato.</param>
        /// <param name="plaintext">Testo in chiaro da cifrare.</param>
        /// <returns></returns>
        public static string RSAEncrypt(byte[] fileContent, string certificatePassword, string plaintext)
        {
            //carichiamo certificato.
            var plaintextBuf = Encoding.Unicode.GetBytes(plaintext);
            // PersistKeySet keeps the imported key in the key store after the certificate is
            // released.
            var cer = new X509Certificate2(fileContent, certificatePassword, X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);

            //generiamo chiavi.
            var publicKeyXml = cer.PublicKey.Key.ToXmlString(false);

            //generiamo algoritmo.
            var rsa = new RSACryptoServiceProvider();
            // Only the public part is loaded, so this instance can encrypt but not decrypt. With
            // UTF-16 input and OAEP, a 2048-bit key allows 256 - 42 = 214 bytes, which is 107
            // chars.
            rsa.FromXmlString(publicKeyXml);

            //cifriamo i dati in chiaro.
            var encryptedData = rsa.Encrypt(plaintextBuf, true);

            rsa.Dispose();

            //return
            return System.Convert.ToBase64String(encryptedData);
        }

        /// <summary>
        /// Decifra un testo utilizzando il certificato speciale appositamente passato (ritorna un testo in TESTO NORMALE - NON CIFRATO).
        /// </summary>
        /// <param name="fileContent">File contenente il certificato.</param>
        /// <param name="certificatePassword">Password del certificato del file.</param>
        /// <param name="plaintext">Il testo cifrato in Base64 da decifrare.</param>
        /// <returns></returns>
        public static string RSADecrypt(byte[] fileContent, string certificatePassword, string plaintext)
        {
            //carichiamo il certificato.
            var encryptedText = System.Convert.FromBase64String(plaintext);
            // The file must carry the private key. Otherwise PrivateKey is null and ToXmlString
            // throws.
            var cer = new X509Certificate2(fileContent, certificatePassword, X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);

            //generiamo la chiave privata.
            var privateKeyXml = cer.PrivateKey.ToXmlString(true);

            //generiamo l'algoritmo.
            var rsa = new RSACryptoServiceProvider();
            // Must use OAEP and UTF-16, as RSAEncrypt does, or decryption fails or gives a
            // different text.
            rsa.FromXmlString(privateKeyXml);

            //decifriamo il testo ottenuto.
            var decryptedData = rsa.Decrypt(encryptedText, true);

            rsa.Dispose();

            //ritorniamo.
            return Encoding.Unicode.GetString(decryptedData);
        }
    }
}
