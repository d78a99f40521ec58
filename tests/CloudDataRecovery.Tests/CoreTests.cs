/*
 * Exercises the Garverio.Core helpers one call at a time: compression, ciphers, hashes, signed
 * files, SQL text, connection strings, the database update list, Excel export, and XML and JSON
 * serialization. Cryptographic inputs are made on the spot with BouncyCastle, and certificate()
 * supplies the certificate and key pair shared by the signed-file and RSA tests. Files go in fresh
 * directories from TestHelper.NewDirectory.
 */
using ClosedXML.Excel;
using Garverio.Core.Abstract;
using Garverio.Core.Compression;
using Garverio.Core.Cryptography;
using Garverio.Core.Data;
using Garverio.Core.Helpers;
using Garverio.Core.Helpers.Export;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace CloudDataRecovery.Tests
{
    /// <summary>
    /// Garverio.Core, call by call.
    /// </summary>
    public class CoreTests
    {
        /// <summary>
        /// Public so that XmlSerializer can handle it; used by the XML and JSON tests.
        /// </summary>
        public class Sample : SerializableClass
        {
            public string Name { get; set; }
            public int Rooms { get; set; }
        }

        /// <summary>
        /// A self-signed certificate with its key pair.
        /// </summary>
        private static (Org.BouncyCastle.X509.X509Certificate certificate, AsymmetricCipherKeyPair keys) certificate()
        {
            var generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            var keys = generator.GenerateKeyPair();

            var certificateGenerator = new X509V3CertificateGenerator();
            var name = new X509Name("CN=Prova");
            // Issuer and subject are the same name, so the certificate is self-signed; serial 1 is
            // enough for a single certificate.
            certificateGenerator.SetSerialNumber(BigInteger.One);
            certificateGenerator.SetIssuerDN(name);
            certificateGenerator.SetSubjectDN(name);
            // Valid from a day before now to a day after, so it is current whenever the test runs.
            certificateGenerator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            certificateGenerator.SetNotAfter(DateTime.UtcNow.AddDays(1));
            certificateGenerator.SetPublicKey(keys.Public);
            return (certificateGenerator.Generate(new Asn1SignatureFactory("SHA256WithRSA", keys.Private)), keys);
        }

        [Fact]
        public void Gzip_CompressThenDecompress_GivesTheTextBack()
        {
            // Accented text checks that non-ASCII characters survive the round trip.
            Assert.Equal("Perché è così", Gzip.Decompress(Gzip.Compress("Perché è così")));
        }

        [Fact]
        public void PKZip_ExtractsTheFilesItCompressed_AndFailsWithError001OnAFileTheArchiveLacks()
        {
            // Builds a zip in memory with one entry named customUI1.xml that holds the given text.
            byte[] zip = PKZip.GetCompressedFileBytes("customUI1.xml", "<customUI>\n<ribbon/>\n</customUI>");
            Assert.Equal("<customUI>\n<ribbon/>\n</customUI>", PKZip.ExtractTextContentFromFile("customUI1.xml", new MemoryStream(zip)));

            // A missing entry throws a plain Exception in the [code] message form of
            // ErrorHelper.PrintError; its text names customUI1.xml as an example, whatever name
            // was asked for.
            var ex = Assert.Throws<Exception>(() => PKZip.ExtractTextContentFromFile("customUI2.xml", new MemoryStream(zip)));
            Assert.Equal("[Error001] Il file selezionato con i dati selezionati non è stato trovato (es. customUI1.xml).", ex.Message);

            string directory = TestHelper.NewDirectory();
            File.WriteAllText(Path.Combine(directory, "a.txt"), "uno");
            File.WriteAllText(Path.Combine(directory, "b.txt"), "due");
            PKZip.CompressFiles(Path.Combine(directory, "ab.zip"), new[] { Path.Combine(directory, "a.txt"), Path.Combine(directory, "b.txt") });
            // The out directory does not exist yet, and the files are read back directly under it,
            // so the entries carry no folder path.
            PKZip.ExtractAllFilesToDirectory(Path.Combine(directory, "ab.zip"), Path.Combine(directory, "out"));
            Assert.Equal(new[] { "uno", "due" }, new[] { "a.txt", "b.txt" }.Select(x => File.ReadAllText(Path.Combine(directory, "out", x))));
        }

        [Fact]
        public void AESDelphi_XorAesAndAngularCiphers_GiveTheTextBack()
        {
            // The XOR pair takes a numeric key and gives back ASCII bytes rather than a string.
            Assert.Equal(Encoding.ASCII.GetBytes("Password1"), AESDelphi.XorDecryptString(AESDelphi.XorEncryptString("Password1", 1234), 1234));

            string key = "0123456789ABCDEF";
            string cipher = AESDelphi.Encrypt("Dati riservati", key);
            Assert.NotEqual("Dati riservati", cipher);
            Assert.Equal("Dati riservati", AESDelphi.Decrypt(cipher, key));

            // Builds a cipher text with AES-128 (16-byte key, default 128-bit block) in CBC mode
            // with PKCS7 padding and base64 output; DecryptAngular must use this same key and IV
            // to read it.
            using (var aes = new RijndaelManaged() { Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7, Key = Encoding.UTF8.GetBytes("YOUR_16_CHAR_KEY"), IV = Encoding.UTF8.GetBytes("YOUR_16_CHAR_IV_") })
            {
                byte[] plain = Encoding.UTF8.GetBytes("da Angular");
                string angularCipher = Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
                Assert.Equal("da Angular", AESDelphi.DecryptAngular(angularCipher));
            }
            // Input that is not base64 yields an empty string rather than an exception.
            Assert.Equal("", AESDelphi.DecryptAngular("non base64!"));
        }

        [Fact]
        public void Hash_Md5AndSha1_OfAKnownText()
        {
            // MD5 is expected as lowercase hex and SHA-1 as uppercase hex, so callers comparing
            // digests must mind the case.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Hash.Md5("abc"));
            Assert.Equal("A9993E364706816ABA3E25717850C26C9CD0D89D", Hash.Sha1("abc"));
        }

        [Fact]
        public void P7m_ReadsTheContentOfASignedFile()
        {
            var (cert, keys) = certificate();
            var generator = new CmsSignedDataGenerator();
            generator.AddSigner(keys.Private, cert, CmsSignedGenerator.DigestSha256);
            generator.AddCertificates(X509StoreFactory.Create("Certificate/Collection", new X509CollectionStoreParameters(new[] { cert })));
            // true encapsulates the content inside the signature, as a .p7m carries it, and the
            // certificate is included so that the signer can be found.
            byte[] p7m = generator.Generate(new CmsProcessableByteArray(Encoding.UTF8.GetBytes("<Fattura/>")), true).GetEncoded();

            Assert.Equal("<Fattura/>", P7m.ReadP7mFile(p7m));
            // Bytes that are not CMS data throw an Exception whose message starts with the method
            // name.
            Assert.StartsWith("ReadP7mFile() => exception", Assert.Throws<Exception>(() => P7m.ReadP7mFile(new byte[] { 1, 2, 3 })).Message);
        }

        [Fact]
        public void RSA_EncryptsWithTheCertificate_AndDecryptsWithItsKey()
        {
            var (cert, keys) = certificate();
            var store = new Pkcs12StoreBuilder().Build();
            // A PKCS#12 store holding the key and certificate, saved under a password, gives the
            // .pfx bytes that both static RSA calls need.
            store.SetKeyEntry("prova", new AsymmetricKeyEntry(keys.Private), new[] { new X509CertificateEntry(cert) });
            byte[] pfx;
            using (var stream = new MemoryStream())
            {
                store.Save(stream, "segreto".ToCharArray(), new SecureRandom());
                pfx = stream.ToArray();
            }

            string cipher = Garverio.Core.Cryptography.RSA.RSAEncrypt(pfx, "segreto", "testo in chiaro");
            Assert.Equal("testo in chiaro", Garverio.Core.Cryptography.RSA.RSADecrypt(pfx, "segreto", cipher));

            string certificateFileName = Path.Combine(TestHelper.NewDirectory(), "prova.cer");
            File.WriteAllBytes(certificateFileName, cert.GetEncoded());
            var rsa = new Garverio.Core.Cryptography.RSA(certificateFileName);
            var privateKey = new System.Security.Cryptography.X509Certificates.X509Certificate2(pfx, "segreto", System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.Exportable).PrivateKey;
            // Decrypt with fOAEP false uses PKCS#1 v1.5 padding, so the test requires Encrypt to
            // use that padding and return base64.
            Assert.Equal("ciao", Encoding.ASCII.GetString(((RSACryptoServiceProvider)privateKey).Decrypt(Convert.FromBase64String(rsa.Encrypt("ciao")), false)));
        }

        [Fact]
        public void Rijndael_EncryptThenDecrypt_GivesTheTextBack()
        {
            string cipher = Garverio.Core.Cryptography.Rijndael.Encrypt("Testo segreto", "chiave");
            Assert.NotEqual("Testo segreto", cipher);
            Assert.Equal("Testo segreto", Garverio.Core.Cryptography.Rijndael.Decrypt(cipher, "chiave"));
        }

        [Fact]
        public void SqlBuilder_EscapesNamesAndLiterals()
        {
            // Names are bracketed and a closing bracket inside them is doubled: Ospiti]x becomes
            // [Ospiti]]x].
            Assert.Equal("DELETE FROM [Ospiti]]x]", SqlBuilder.Delete("Ospiti]x"));
            // Columns are joined by a comma without spaces; WHERE 1 = 0 returns no rows, only the
            // column metadata.
            Assert.Equal("SELECT Id,Nome FROM [Ospiti] WHERE 1 = 0", SqlBuilder.SelectForMetadata("Ospiti", new[] { "Id", "Nome" }.ToList()));
            // String literals double single quotes: O'Hara becomes 'O''Hara'.
            Assert.Equal("SELECT count(*) from sys.databases WHERE name = 'O''Hara'", SqlBuilder.DatabaseExists("O'Hara"));
            // Spaces in the name stay inside the brackets, and the seed goes back to 0.
            Assert.Equal("DBCC CHECKIDENT ([Dettaglio Ospiti] , RESEED, 0)", SqlBuilder.ResetSeed("Dettaglio Ospiti"));
            // A key with no value becomes two single quotes, while a given value is inserted as
            // is, unquoted.
            Assert.Equal("A='',B=1", SqlBuilder.GetFieldsValuesList(new[] { SqlBuilder.GetKeyValue("A"), SqlBuilder.GetKeyValue("B", "1") }.ToList()));
        }

        [Fact]
        public void DatabaseSqlClient_ExecuteStoreProcedure_FailsWhenTheServerCannotBeReached()
        {
            // Port 1 on localhost with a 2-second timeout makes the connection fail quickly; any
            // exception type passes.
            var client = new DatabaseSqlClient("Data Source=localhost,1;Connect Timeout=2;User Id=utente;Password=pwd");
            Assert.ThrowsAny<Exception>(() => client.ExecuteStoreProcedure("AggiornaOspiti", null));
        }

        [Fact]
        public void SqlConnectionString_BuildsSqlAuthenticationStrings()
        {
            var connectionString = new SqlConnectionString("srv\\SQL", "utente", "pwd");
            var builder = new SqlConnectionStringBuilder(connectionString.GetConnectionString("Hotel", true));
            // The application name is built from the catalog name, integrated security is off and,
            // with true passed above, multiple active result sets are on.
            Assert.Equal("srv\\SQL:Hotel:utente:pwd:MCH-Hotel:False:True", $"{builder.DataSource}:{builder.InitialCatalog}:{builder.UserID}:{builder.Password}:{builder.ApplicationName}:{builder.IntegratedSecurity}:{builder.MultipleActiveResultSets}");

            string entity = connectionString.GetEntityConnectionString("Hotel", "res://*/Model.csdl");
            // The entity form wraps the SQL string with the given metadata and the SqlClient
            // provider.
            Assert.Contains("metadata=res://*/Model.csdl", entity);
            Assert.Contains("provider=System.Data.SqlClient", entity);
        }

        [Fact]
        public void DatabaseManager_ReadsTheUpdateList()
        {
            string fileName = Path.Combine(TestHelper.NewDirectory(), "update.xml");
            var manager = new DatabaseManager(new DatabaseManagerParams() { UpdateFilePathName = fileName });
            // The manager is built before the file exists and reads it again on each call: no file
            // gives an empty list, not an error.
            Assert.Empty(manager.GetDbVersionUpdateList());

            File.WriteAllText(fileName, @"<UpdateXmlDataSchema><DbVersionUpdates>
                <DbVersionUpdate Version=""2""><Queries><Query><Sql><![CDATA[ALTER TABLE T ADD C INT]]></Sql></Query></Queries></DbVersionUpdate>
                <DbVersionUpdate Version=""3""><Queries><Query><Sql><![CDATA[UPDATE T SET C = 1 WHERE N < 'x']]></Sql></Query></Queries></DbVersionUpdate>
                </DbVersionUpdates></UpdateXmlDataSchema>");
            // Updates come back in file order with their version and CDATA text, and the CDATA
            // lets '<' appear in the SQL unescaped.
            Assert.Equal(new[] { "2:ALTER TABLE T ADD C INT", "3:UPDATE T SET C = 1 WHERE N < 'x'" },
                manager.GetDbVersionUpdateList().Select(x => x.Version + ":" + x.Queries.Single().Sql.InnerText));
        }

        [Fact]
        public void ExcelHelper_WritesEachTableToItsSheet()
        {
            var table = new DataTable("Ospiti");
            table.Columns.Add("Nome");
            table.Columns.Add("Notti", typeof(int));
            table.Rows.Add("Rossi", 3);
            var dataset = new DataSet();
            dataset.Tables.Add(table);

            var output = new MemoryStream();
            // Each DataTable becomes a sheet named after it, with headers in row 1 and data from
            // row 2.
            ExcelHelper.ExportToExcel(output, dataset);
            output.Position = 0;

            using (var workbook = new XLWorkbook(output))
            {
                var sheet = workbook.Worksheet("Ospiti");
                Assert.Equal("Nome:Notti:Rossi:3", $"{sheet.Cell(1, 1).Value}:{sheet.Cell(1, 2).Value}:{sheet.Cell(2, 1).Value}:{sheet.Cell(2, 2).Value}");
                // The data is written as an Excel table with the filter buttons turned off.
                Assert.False(sheet.Tables.Single().ShowAutoFilter);
            }
        }

        [Fact]
        public void XmlHelper_SerializesDeserializesValidatesAndFormats()
        {
            // With these arguments the text has no XML declaration, no namespace attributes and no
            // indentation.
            string xml = XmlHelper.Serialize(new Sample() { Name = "Rossi", Rooms = 2 }, null, true, true, false);
            Assert.Equal("<Sample><Name>Rossi</Name><Rooms>2</Rooms></Sample>", xml);
            Assert.Equal(2, ((Sample)XmlHelper.Deserialize(xml, typeof(Sample))).Rooms);
            // The last argument overrides the root element name, so <Camera> maps onto Sample.
            Assert.Equal("Bianchi", ((Sample)XmlHelper.Deserialize("<Camera><Name>Bianchi</Name></Camera>", typeof(Sample), "Camera")).Name);
            int assemblies = AppDomain.CurrentDomain.GetAssemblies().Length;
            // An XmlSerializer built with a custom root generates a new assembly each time unless
            // it is cached, so ten calls must add fewer than ten assemblies.
            for (int i = 0; i < 10; i++)
                XmlHelper.Deserialize("<Camera><Name>Bianchi</Name></Camera>", typeof(Sample), "Camera");
            Assert.True(AppDomain.CurrentDomain.GetAssemblies().Length - assemblies < 10, "a serializer generated for each call");

            // Prefixes and xmlns declarations are removed, leaving plain element names.
            Assert.Equal("<a><b>1</b></a>", XmlHelper.RemoveAllNamespaces("<x:a xmlns:x=\"urn:x\"><x:b>1</x:b></x:a>").ToString(System.Xml.Linq.SaveOptions.DisableFormatting));
            // Formatting indents by two spaces and writes empty elements as <b />; the expected
            // newlines follow the platform.
            Assert.Equal("<a>\r\n  <b />\r\n</a>".Replace("\r\n", Environment.NewLine), XmlHelper.FormatXml("<a><b/></a>"));
            // Text that is not XML comes back unchanged.
            Assert.Equal("<non xml", XmlHelper.FormatXml("<non xml"));

            string xsd = "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\"><xs:element name=\"n\" type=\"xs:int\"/></xs:schema>";
            // A valid document passes silently, while an int element holding letters throws.
            XmlHelper.XsdValidateSchema("<n>5</n>", new MemoryStream(Encoding.UTF8.GetBytes(xsd)));
            Assert.ThrowsAny<Exception>(() => XmlHelper.XsdValidateSchema("<n>cinque</n>", new MemoryStream(Encoding.UTF8.GetBytes(xsd))));
        }

        [Fact]
        public void SerializableClass_ToJsonAndToXml()
        {
            var sample = new Sample() { Name = "Rossi", Rooms = 2 };
            // ToJson is compact, with properties in declaration order.
            Assert.Equal("{\"Name\":\"Rossi\",\"Rooms\":2}", sample.ToJson());
            Assert.Contains("<Name>Rossi</Name>", sample.ToXml());
        }
    }
}
