/*
 * Runs DatabaseManagerHelper against a real Firebird server. Each test starts from a fresh local
 * database holding one "H" program, a new database file whose GUESTS table holds row 1, and a
 * registry value pointing at that file. The constructor sets all of this up and Dispose drops the
 * file. The tests back the file up to the hub at levels zero and one, restore it through
 * frmRecoveryDatabase, read the server version, and check that a backup fails when the registry
 * holds no path.
 */
using CloudDataRecoveryService.Common;
using CloudDataRecoveryService.Helpers;
using CloudDataRecoveryService.Models;
using FirebirdSql.Data.FirebirdClient;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace CloudDataRecovery.Tests
{
    /// <summary>
    /// Backups of a Firebird database that the test makes, on the real server, to the stand-in hub, and their restore.
    /// </summary>
    public class DatabaseManagerHelperTests : IDisposable
    {
        /// <summary>
        /// Eight hex characters of a new GUID give each test instance its own licence, so the
        /// backups listed on the hub for it come from this test only.
        /// </summary>
        private readonly string licenseNumber = "FB" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string databaseFileName = Path.Combine(Path.GetTempPath(), $"cdr-{Guid.NewGuid():N}.fdb");

        /// <summary>
        /// xunit builds a new instance for each test, so every test starts from this setup and uses
        /// its own database file.
        /// </summary>
        public DatabaseManagerHelperTests()
        {
            TestHelper.ResetLocalDatabase(new ApplicationItem() { LicenseNumber = licenseNumber, Prefix = "H", Name = "Hotel", BackupType = "Giorno" });
            FbConnection.CreateDatabase(connectionString(databaseFileName));
            execute(databaseFileName, "CREATE TABLE GUESTS (ID INTEGER)");
            execute(databaseFileName, "INSERT INTO GUESTS VALUES (1)");
            setRegistryDatabasePath(databaseFileName);
        }

        public void Dispose()
        {
            // Pools are cleared first, since a database with connections still attached cannot be
            // dropped.
            FbConnection.ClearAllPools();
            FbConnection.DropDatabase(connectionString(databaseFileName));
        }

        private static string connectionString(string database)
        {
            // Keeps the app's own server settings but points at the given file and turns pooling
            // off, so each helper connection detaches when it is disposed.
            return new FbConnectionStringBuilder(Constants.GetFirebirdConnectionString()) { Database = database, Pooling = false }.ToString();
        }

        private static void setRegistryDatabasePath(string value)
        {
            // The key is the one mapped to prefix "H", the prefix of the program set up in the
            // constructor; CreateSubKey opens the key or creates it.
            using (var key = Registry.LocalMachine.CreateSubKey(Constants.GetRegistryKey()["H"]))
                key.SetValue(DatabaseManagerHelper.DatabasePathRegistryValue, value);
        }

        private static void execute(string database, string sql)
        {
            using (var connection = new FbConnection(connectionString(database)))
            {
                connection.Open();
                new FbCommand(sql, connection).ExecuteNonQuery();
            }
        }

        private static List<int> guests(string database)
        {
            using (var connection = new FbConnection(connectionString(database)))
            {
                connection.Open();
                // Rows are ordered by ID so the list can be compared directly with the expected
                // arrays.
                var reader = new FbCommand("SELECT ID FROM GUESTS ORDER BY ID", connection).ExecuteReader();
                var ids = new List<int>();
                while (reader.Read())
                    ids.Add(reader.GetInt32(0));
                return ids;
            }
        }

        [Fact]
        public void LevelZeroThenLevelOne_ReachTheHub_AndTheLevelOneRestoredThroughTheFormHoldsItsRows()
        {
            var helper = new DatabaseManagerHelper(licenseNumber);
            // Task.Run unwraps the returned task, so Wait blocks until the whole backup is done;
            // row 1 is the only row at this point.
            Task.Run(() => helper.BackupLevelZeroAsynch()).Wait();
            execute(databaseFileName, "INSERT INTO GUESTS VALUES (2)");
            Task.Run(() => helper.BackupAsync()).Wait();
            // Row 3 is added after both backups, so a correct restore must not contain it.
            execute(databaseFileName, "INSERT INTO GUESTS VALUES (3)");

            var backups = Utils.getRecoveryBackups(licenseNumber, LocalDatabase.Get()).Result.Response;
            Assert.Equal(new[] { 0, 1 }, backups.Select(x => x.Level));
            // No backup file made in the working folder is left there once the uploads are done.
            Assert.Empty(Directory.GetFiles(LocalDatabase.Get().WorkingSpaceDirectory, "*.nbk"));

            string restoredFileName = null;
            TestHelper.OnUiThread(() =>
            {
                using (var frm = new frmRecoveryDatabase(licenseNumber))
                using (new TestHelper.MessageBoxAnswerer(DialogResult.Yes))
                {
                    frm.Show();
                    var gvBackups = TestHelper.Field<DataGridView>(frm, "gvBackups");
                    gvBackups.ClearSelection();
                    // Only the level-one row is picked, so the restored rows must be the ones
                    // present when that backup was taken: 1 and 2.
                    gvBackups.Rows.Cast<DataGridViewRow>().Single(x => ((CloudDataRecoveryBackup)x.DataBoundItem).Level == 1).Selected = true;

                    TestHelper.Invoke(frm, "btnRecovery_Click", null, EventArgs.Empty);
                    var lblResult = TestHelper.Field<Label>(frm, "lblResult");
                    // WaitFor pumps messages for up to two minutes while the restore runs; the
                    // label then ends with the restored file's path, which the next line cuts out.
                    TestHelper.WaitFor(() => lblResult.Text.StartsWith("Database ripristinato in "));
                    restoredFileName = lblResult.Text.Substring("Database ripristinato in ".Length);
                }
            });

            // Gives everyone read and write rights on the restored file before the test opens it
            // through the server.
            TestHelper.Chmod("666", restoredFileName);
            Assert.Equal(new[] { 1, 2 }, guests(restoredFileName));
        }

        [Fact]
        public void GetFBVersion_GivesTheServersMajorAndMinor()
        {
            string engineVersion;
            using (var connection = new FbConnection(connectionString(databaseFileName)))
            {
                connection.Open();
                engineVersion = (string)new FbCommand("SELECT RDB$GET_CONTEXT('SYSTEM', 'ENGINE_VERSION') FROM RDB$DATABASE", connection).ExecuteScalar();
            }

            var version = (FirebirdProvider.FBVersion)new DatabaseManagerHelper(null).GetFBVersion().Data;

            // With an engine version such as 3.0.10, both sides become 3.0, because only the major
            // and minor parts are compared.
            Assert.Equal(engineVersion.Split('.')[0] + "." + engineVersion.Split('.')[1], version.MajorVersion + "." + version.MinorVersion);
        }

        [Fact]
        public void Backup_WithNoDatabasePathInTheRegistry_FailsAndUploadsNothing()
        {
            setRegistryDatabasePath("");

            // The empty registry value must make the level-zero backup fail; Wait wraps the
            // failure in an AggregateException, and its inner exception carries the message.
            var ex = Assert.Throws<AggregateException>(() => new DatabaseManagerHelper(licenseNumber).BackupLevelZeroAsynch().Wait());

            Assert.Contains("non trovato nel registro", ex.InnerException.Message);
            // The failure comes before any upload, so the hub lists nothing for this licence.
            Assert.Empty(Utils.getRecoveryBackups(licenseNumber, LocalDatabase.Get()).Result.Response);
        }
    }
}
