/*
 * Tests for the service's licence checks, choice of setup download prefix, zip round trip,
 * child-process output reading, cloud usage total and local database edits. The constructor resets
 * the local database before each test, and each test instance gets its own licence number, so
 * outbox lines and cloud backups are matched only to that instance. Licence cases start from one
 * valid response built by a helper and change a single field, so each refusal can be traced to
 * that field.
 */
using CloudDataRecoveryService.Common;
using CloudDataRecoveryService.Helpers;
using CloudDataRecoveryService.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace CloudDataRecovery.Tests
{
    /// <summary>
    /// 002's Common and Helpers: licence rules, download prefix, zip, cloud usage, local database.
    /// </summary>
    public class UtilsTests
    {
        /// <summary>
        /// "UT" plus eight hex characters from a new Guid is the key that outbox filtering and the
        /// cloud backup queries rely on to ignore other tests' data.
        /// </summary>
        private readonly string licenseNumber = "UT" + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// xUnit builds a new instance for every test, so this reset runs before each one.
        /// </summary>
        public UtilsTests()
        {
            TestHelper.ResetLocalDatabase();
        }

        /// <summary>
        /// Builds a response that passes every check: Status true, LicenseStatus 1, and an expiry
        /// of tomorrow at 23:59:59 written as yyyyMMddHHmmss. The module codes passed in become the
        /// licence items.
        /// </summary>
        private ApiResponseLicense license(params string[] modules)
        {
            return new ApiResponseLicense()
            {
                Status = true,
                Response = new ApiLicense()
                {
                    LicenseNumber = licenseNumber,
                    ExpirationDate = DateTime.Now.AddDays(1).ToString("yyyyMMdd") + "235959",
                    LicenseStatus = 1,
                    Customer = new ApiLicenseContact() { VatNumber = "01234567890", Email = "cliente@example.com" },
                    Supplier = new ApiLicenseContact() { Email = "rivenditore@example.com" },
                    LicenseModules = modules.Select(x => new ApiLicenseItem() { ItemCode = x }).ToList()
                }
            };
        }

        /// <summary>
        /// Returns only the outbox.txt lines in the hub folder that contain this instance's licence
        /// number. If the file does not exist, the list is empty rather than an exception.
        /// </summary>
        private List<string> outbox()
        {
            string fileName = Path.Combine(TestHelper.HubFolder, "outbox.txt");
            return File.Exists(fileName) ? File.ReadAllLines(fileName).Where(x => x.Contains(licenseNumber)).ToList() : new List<string>();
        }

        [Fact]
        public void ValidateLicense_RefusesWhatTheLicenceDoesNotAllow()
        {
            // When Status is false, the response's own Message becomes the exception text
            // unchanged.
            var refused = license("LTD MODULOCLOUDREC");
            refused.Status = false;
            refused.Message = "Licenza sconosciuta";
            Assert.Equal("Licenza sconosciuta", Assert.Throws<Exception>(() => Utils.ValidateLicense(refused)).Message);

            var badStatus = license("LTD MODULOCLOUDREC");
            badStatus.Response.LicenseStatus = 3;
            Assert.Contains("Status licenza errato", Assert.Throws<Exception>(() => Utils.ValidateLicense(badStatus)).Message);

            var expired = license("LTD MODULOCLOUDREC");
            // This expiry has only the yyyyMMdd part and is ten days past. The call with 30 as the
            // third argument accepts the same licence, so that argument widens the allowed
            // lateness.
            expired.Response.ExpirationDate = DateTime.Now.AddDays(-10).ToString("yyyyMMdd");
            Assert.Contains("risulta essere scaduta", Assert.Throws<Exception>(() => Utils.ValidateLicense(expired)).Message);
            Utils.ValidateLicense(expired, null, 30);

            // A VAT number that differs from Customer.VatNumber is refused, and the matching one
            // passes.
            Assert.Contains("partita iva", Assert.Throws<Exception>(() => Utils.ValidateLicense(license("LTD MODULOCLOUDREC"), "99999999999")).Message);
            Utils.ValidateLicense(license("LTD MODULOCLOUDREC"), "01234567890");

            // Without one of the cloud backup module codes, the licence is refused even though
            // every other field is valid.
            Assert.Contains("non è presente il modulo di backup cloud", Assert.Throws<Exception>(() => Utils.ValidateLicense(license("LTD ALTRO"))).Message);
        }

        [Theory]
        [InlineData("LTD MODULOCLOUDREC", 3)]
        [InlineData("LTD MODULOCLOUDREC10", 10)]
        [InlineData("LTD MODULOCLOUDREC50", 50)]
        public void ValidateLicense_QuotaOfEachCloudModule_WarnsFrom80PercentAndRefusesAt100(string module, int gigaBytes)
        {
            // The quota is counted in KB at 1048576 KB per gigabyte. The warning threshold is 80%
            // rounded up: for 3 GB, the quota is 3145728 KB and the threshold is ceil(2516582.4) =
            // 2516583 KB.
            int quotaKB = 1048576 * gigaBytes;
            int warningKB = (int)Math.Ceiling(quotaKB * 0.8);

            // One KB below the threshold writes nothing to the outbox.
            Utils.ValidateLicense(license(module), null, 0, true, warningKB - 1);
            Assert.Empty(outbox());

            // Reaching the threshold writes exactly one outbox line, addressed to both the
            // customer and the supplier email.
            Utils.ValidateLicense(license(module), null, 0, true, warningKB);
            var message = Assert.Single(outbox());
            Assert.Contains("cliente@example.com", message);
            Assert.Contains("rivenditore@example.com", message);

            // Usage equal to the full quota is refused while the fourth argument is true. With it
            // false, the next call lets the same usage pass.
            Assert.Contains("spazio disponibile è terminato", Assert.Throws<Exception>(() => Utils.ValidateLicense(license(module), null, 0, true, quotaKB)).Message);
            Utils.ValidateLicense(license(module), null, 0, false, quotaKB);
        }

        [Fact]
        public void ValidateAndGetLicense_ThroughTheLicenceServer_IsRefused()
        {
            // A random licence number is expected to come back as invalid.
            var ex = Assert.Throws<Exception>(() => Utils.ValidateAndGetLicense(licenseNumber));
            Assert.Contains("Licenza non valida", ex.Message);
        }

        [Fact]
        public void GetPrefixFilenameDownloadSetup_RetailWithAnEasyModuleOnly_IsEasyAutomation()
        {
            // One unrelated item and one EASYCON item, so the prefix depends on the presence of
            // the second.
            var easy = new List<ApiLicenseItem>() { new ApiLicenseItem() { ItemCode = "LTD ALTRO" }, new ApiLicenseItem() { ItemCode = "LS EASYCON" } };

            Assert.Equal("EasyAutomation", Utils.GetPrefixFilenameDownloadSetup(easy, "R"));
            // Dropping the EASYCON item turns the "R" result back into the retail prefix. Passing
            // "H" gives Hospitality even with the easy module present.
            Assert.Equal("RetailShopAutomation", Utils.GetPrefixFilenameDownloadSetup(easy.Take(1).ToList(), "R"));
            Assert.Equal("Hospitality", Utils.GetPrefixFilenameDownloadSetup(easy, "H"));
        }

        [Fact]
        public void Compress_ThenExtractAll_GivesTheFilesBack_AndSkipsAnEntryOutsideTheFolder()
        {
            string directory = LocalDatabase.Get().WorkingSpaceDirectory;
            string source = Path.Combine(directory, "DATABASE.nbk");
            // The values cycle modulo 251, so the content is not uniform and a byte mismatch after
            // extraction would show up.
            File.WriteAllBytes(source, Enumerable.Range(0, 100000).Select(x => (byte)(x % 251)).ToArray());
            string zipFileName = Path.Combine(directory, "backup.zip");
            // A larger file already sits at the zip path, so the round trip only succeeds if
            // Compress replaces the old content.
            File.WriteAllBytes(zipFileName, new byte[200000]);
            Utils.Compress(zipFileName, new[] { source });

            string target = Path.Combine(directory, "out");
            Directory.CreateDirectory(target);
            Utils.ExtractAll(zipFileName, target);
            // The entry is extracted under the bare file name directly into the target folder.
            Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(Path.Combine(target, "DATABASE.nbk")));

            string evilZipFileName = Path.Combine(directory, "evil.zip");
            // A hand-made archive whose first entry name climbs out of the target with "../".
            using (var archive = ZipFile.Open(evilZipFileName, ZipArchiveMode.Create))
            {
                using (var writer = new StreamWriter(archive.CreateEntry("../outside.txt").Open()))
                    writer.Write("fuori");
                using (var writer = new StreamWriter(archive.CreateEntry("inside.txt").Open()))
                    writer.Write("dentro");
            }
            // Extraction keeps the normal entry and writes nothing into the parent folder.
            Utils.ExtractAll(evilZipFileName, target);
            Assert.True(File.Exists(Path.Combine(target, "inside.txt")));
            Assert.False(File.Exists(Path.Combine(directory, "outside.txt")));

            string occupied = Path.Combine(directory, "occupata");
            // A directory already has the entry's file name, so extraction into this folder is
            // expected to throw.
            Directory.CreateDirectory(Path.Combine(occupied, "DATABASE.nbk"));
            Assert.ThrowsAny<Exception>(() => Utils.ExtractAll(zipFileName, occupied));
        }

        [Fact]
        public void ProcessWaitForExit_ReadsALongErrorOutputWithoutHanging()
        {
            // Writing 100000 lines to stderr fills the pipe. If that stream were not drained while
            // waiting, the child would block. The 30-second Wait turns such a hang into a test
            // failure. The test needs /bin/sh.
            Assert.True(Task.Run(() => Utils.ProcessWaitForExit("/bin/sh", "-c \"seq 100000 >&2\"")).Wait(30000));
        }

        [Fact]
        public void CalculateKBUsed_SumsTheBackupsInTheCloud_LeavingDeletedOnesOut()
        {
            var model = LocalDatabase.Get();
            var notificationHubHelper = new NotificationHubHelper(model.ApiKey, licenseNumber);
            // Uploads of 2, 5 and 7 KB. Deleting the 5 KB one leaves 2 + 7 = 9 KB expected.
            foreach (int kb in new[] { 2, 5, 7 })
            {
                string fileName = Path.Combine(model.WorkingSpaceDirectory, $"{kb}.zip");
                File.WriteAllBytes(fileName, new byte[kb * 1024]);
                notificationHubHelper.UploadCloudDataRecoveryBackup(fileName, 0);
            }
            var backups = Utils.getRecoveryBackups(licenseNumber, model).Result.Response;
            // The backup to delete is found by its KBSize, which must be unique among this
            // licence's backups.
            notificationHubHelper.DeleteCloudDataRecoveryBackups(new List<int>() { backups.Single(x => x.KBSize == 5).Id });

            Assert.Equal(9, Utils.CalculateKBUsed(licenseNumber).Result);
        }

        [Fact]
        public void LocalDatabase_InsertUpdateSuspendAndDelete_LeaveTheFileAsExpected()
        {
            // Without the file, Get returns defaults: bin directory /usr/bin, no Firebird major
            // version and no applications.
            File.Delete(LocalDatabase.LocalDatabaseFilename);
            var empty = LocalDatabase.Get();
            Assert.Equal("/usr/bin", empty.FirebirdConfiguration.BinDirectory);
            Assert.Null(empty.FirebirdConfiguration.FBMajorVersion);
            Assert.Empty(empty.Applications);

            var next = DateTime.UtcNow.AddDays(1);
            LocalDatabase.InsertOrUpdateApplicationItem(new ApplicationItem() { LicenseNumber = "A1", Name = "Hotel", BackupType = "Giorno", NextBackupDateTimeUtc = next });
            LocalDatabase.InsertOrUpdateApplicationItem(new ApplicationItem() { LicenseNumber = "B2", Name = "Beach", BackupType = "Giorno", NextBackupDateTimeUtc = next });
            // A second insert for A1 replaces its name and backup type in place. It keeps first
            // position ahead of B2, and B2 is untouched.
            LocalDatabase.InsertOrUpdateApplicationItem(new ApplicationItem() { LicenseNumber = "A1", Name = "Plus", BackupType = "Mese", NextBackupDateTimeUtc = next });
            Assert.Equal(new[] { "A1:Plus:Mese", "B2:Beach:Giorno" }, LocalDatabase.Get().Applications.Select(x => $"{x.LicenseNumber}:{x.Name}:{x.BackupType}"));

            // Suspending sets the type to "Sospeso" and clears the next backup time, only for the
            // given licence.
            LocalDatabase.SuspendBackup("A1");
            var suspended = LocalDatabase.Get().Applications[0];
            Assert.Equal("Sospeso", suspended.BackupType);
            Assert.Null(suspended.NextBackupDateTimeUtc);
            Assert.NotNull(LocalDatabase.Get().Applications[1].NextBackupDateTimeUtc);

            // Deleting by licence number leaves B2 as the only application.
            LocalDatabase.Delete("A1");
            Assert.Equal("B2", LocalDatabase.Get().Applications.Single().LicenseNumber);
        }
    }
}
