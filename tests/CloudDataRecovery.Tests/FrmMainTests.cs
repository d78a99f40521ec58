/*
 * Drives frmMain as a user would, on the UI thread, with message boxes answered and their texts
 * kept. The tests cover starting with no settings, saving settings through their checks, listing
 * programs in the grid, the grid's stop, delete, recovery, download and level-zero actions, and
 * the service restart button. Each test first deletes or rebuilds the local database file, so it
 * sees only its own programs. Grid clicks and key presses go straight to the form's private
 * handlers by reflection.
 */
using CloudDataRecoveryService.Helpers;
using CloudDataRecoveryService.Models;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CloudDataRecovery.Tests
{
    /// <summary>
    /// The desktop program's window, as a user drives it (message boxes answered by the test).
    /// </summary>
    public class FrmMainTests
    {
        /// <summary>
        /// A fresh licence per test instance, given to the scheduled program below.
        /// </summary>
        private readonly string licenseNumber = "MN" + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// The tab titles, in order, show which parts of the window are offered.
        /// </summary>
        private static string[] tabs(frmMain frm)
        {
            return TestHelper.Field<TabControl>(frm, "tabsControl").TabPages.Cast<TabPage>().Select(x => x.Text).ToArray();
        }

        /// <summary>
        /// The first program is scheduled three hours ahead under this test's licence; the second
        /// is suspended and has "SOSPESO" as its licence.
        /// </summary>
        private void resetWithPrograms()
        {
            TestHelper.ResetLocalDatabase(
                new ApplicationItem() { LicenseNumber = licenseNumber, Name = "Hotel", Prefix = "H", BackupType = "Giorno", NextBackupDateTimeUtc = DateTime.UtcNow.AddHours(3) },
                new ApplicationItem() { LicenseNumber = "SOSPESO", Name = "Beach", Prefix = "S", BackupType = "Sospeso" });
        }

        private static void clickCell(frmMain frm, string columnName, int rowIndex = 0)
        {
            var gvApplication = TestHelper.Field<DataGridView>(frm, "gvApplication");
            // Column indexes are looked up by name, so the clicks still hit the right cells if the
            // column order changes.
            TestHelper.Invoke(frm, "gvApplication_CellClick", gvApplication, new DataGridViewCellEventArgs(gvApplication.Columns[columnName].Index, rowIndex));
        }

        [Fact]
        public void Start_WithNoSavedSettings_ShowsOnlyTheSettingsTab_WithAWarning()
        {
            // With the file gone, the form finds no saved settings.
            File.Delete(LocalDatabase.LocalDatabaseFilename);

            TestHelper.OnUiThread(() =>
            {
                // The answerer must exist before frmMain is built, since the warning is already
                // among its texts right after construction.
                using (var boxes = new TestHelper.MessageBoxAnswerer(DialogResult.OK))
                using (var frm = new frmMain())
                {
                    Assert.Equal(new[] { "Settings non trovati. Imposta tutti i valori correttamente." }, boxes.Texts);
                    // Only the settings tab is offered until settings are saved.
                    Assert.Equal(new[] { "Impostazioni" }, tabs(frm));
                }
            });
        }

        [Fact]
        public void SaveSettings_RefusesAnEmptyFieldAndAFolderThatCannotBeWritten_ThenSavesAndStoresTheFirebirdVersion()
        {
            File.Delete(LocalDatabase.LocalDatabaseFilename);
            // A folder that does not exist yet, inside a new folder the test can write to.
            string workingSpaceDirectory = Path.Combine(TestHelper.NewDirectory(), "lavoro");

            TestHelper.OnUiThread(() =>
            {
                using (var boxes = new TestHelper.MessageBoxAnswerer(DialogResult.OK))
                using (var frm = new frmMain())
                {
                    frm.Show();
                    TestHelper.Field<Button>(frm, "btnUpdateSettings").Focus();
                    TestHelper.Field<TextBox>(frm, "txtFirebirdHost").Text = "localhost";
                    TestHelper.Field<TextBox>(frm, "txtWorkingSpaceDirectory").Text = workingSpaceDirectory;
                    TestHelper.Invoke(frm, "btnUpdateSettings_Click", null, EventArgs.Empty);
                    // The first save is refused because the API key is empty.
                    Assert.Equal("Api key è un campo obbligatorio.", boxes.Texts.Last());

                    TestHelper.Field<TextBox>(frm, "txtApiKey").Text = "chiave-api";
                    // A path under a file cannot be a writable folder, so the second save is
                    // refused by the write check and nothing is stored.
                    TestHelper.Field<TextBox>(frm, "txtWorkingSpaceDirectory").Text = "/etc/hostname/cartella";
                    TestHelper.Invoke(frm, "btnUpdateSettings_Click", null, EventArgs.Empty);
                    Assert.StartsWith("La directory di lavoro deve avere i diritti di scrittura", boxes.Texts.Last());
                    Assert.Null(LocalDatabase.Get().ApiKey);

                    TestHelper.Field<TextBox>(frm, "txtWorkingSpaceDirectory").Text = workingSpaceDirectory;
                    TestHelper.Invoke(frm, "btnUpdateSettings_Click", null, EventArgs.Empty);
                    Assert.StartsWith("Impostazioni aggiornate.", boxes.Texts.Last());
                    // Once the settings are saved, the programs tab appears before the settings
                    // tab and the window stays open.
                    Assert.Equal(new[] { "Programmi", "Impostazioni" }, tabs(frm));
                    Assert.True(frm.Visible);
                    // The Firebird version is not stored at once, so the test pumps messages until
                    // it appears.
                    TestHelper.WaitFor(() => LocalDatabase.Get().FirebirdConfiguration.FBMajorVersion != null);
                }
            });

            var model = LocalDatabase.Get();
            // The expected 3.0 is the version of the server on localhost that the tests run
            // against.
            Assert.Equal($"chiave-api:localhost:{workingSpaceDirectory}:3.0", $"{model.ApiKey}:{model.FirebirdConfiguration.Host}:{model.WorkingSpaceDirectory}:{model.FirebirdConfiguration.FBMajorVersion}.{model.FirebirdConfiguration.FBMinorVersion}");
        }

        [Fact]
        public void ProgramsGrid_ListsThePrograms_SuspendedRowsRed_WithTooltips()
        {
            resetWithPrograms();

            TestHelper.OnUiThread(() =>
            {
                using (var frm = new frmMain())
                {
                    frm.Show();
                    var gvApplication = TestHelper.Field<DataGridView>(frm, "gvApplication");
                    // The suspended row turns light red only after messages are pumped, so the
                    // test waits for that before reading the grid.
                    TestHelper.WaitFor(() => gvApplication.Rows[1].DefaultCellStyle.BackColor == Color.FromArgb(255, 204, 204));
                    Assert.Equal("Programma", gvApplication.Columns[0].HeaderText);

                    Assert.Equal(new[] { $"Hotel:{licenseNumber}:Giorno", "Beach:SOSPESO:Sospeso" },
                        gvApplication.Rows.Cast<DataGridViewRow>().Select(x => $"{x.Cells["Name"].Value}:{x.Cells["LicenseNumber"].Value}:{x.Cells["BackupType"].Value}"));
                    // The scheduled program's next backup is shown as a time later than now.
                    Assert.True((DateTime)gvApplication.Rows[0].Cells["NextBackupDateTime"].Value > DateTime.Now);
                    // A program that is not suspended keeps the default row colour.
                    Assert.Equal(Color.Empty, gvApplication.Rows[0].DefaultCellStyle.BackColor);

                    // The tooltip is set when the pointer enters the stop cell, so the handler is
                    // called before the tooltip is read.
                    TestHelper.Invoke(frm, "gvApplication_CellMouseEnter", gvApplication, new DataGridViewCellEventArgs(gvApplication.Columns["Stop"].Index, 0));
                    Assert.Equal("Interrompi processo di backup schedulato", gvApplication.Rows[0].Cells["Stop"].ToolTipText);
                }
            });
        }

        [Fact]
        public void StopIcon_SuspendsTheProgramsBackup()
        {
            resetWithPrograms();

            TestHelper.OnUiThread(() =>
            {
                using (var boxes = new TestHelper.MessageBoxAnswerer(DialogResult.Yes))
                using (var frm = new frmMain())
                {
                    frm.Show();
                    clickCell(frm, "Stop");
                    // The Yes answer confirms the stop, and the last box shown is the note about
                    // applying all changes.
                    Assert.Equal("Per rendere effettive le modifiche premere applica tutte le modifiche.", boxes.Texts.Last());
                    Assert.Equal("Sospeso", TestHelper.Field<DataGridView>(frm, "gvApplication").Rows[0].Cells["BackupType"].Value);
                }
            });

            // The stop is stored at once: the local database drops the program's next backup.
            Assert.Null(LocalDatabase.Get().Applications.Single(x => x.LicenseNumber == licenseNumber).NextBackupDateTimeUtc);
        }

        [Fact]
        public void DeleteKey_RemovesTheSelectedProgram_AndTheLastOneHidesTheLevelZeroBackup()
        {
            resetWithPrograms();

            TestHelper.OnUiThread(() =>
            {
                using (new TestHelper.MessageBoxAnswerer(DialogResult.Yes))
                using (var frm = new frmMain())
                {
                    frm.Show();
                    // With Yes answering the confirmation, the first Delete removes the scheduled
                    // program and leaves the suspended one.
                    TestHelper.Invoke(frm, "gvApplication_KeyDown", null, new KeyEventArgs(Keys.Delete));
                    Assert.Single(TestHelper.Field<DataGridView>(frm, "gvApplication").Rows);
                    Assert.Equal("SOSPESO", LocalDatabase.Get().Applications.Single().LicenseNumber);

                    TestHelper.Invoke(frm, "gvApplication_KeyDown", null, new KeyEventArgs(Keys.Delete));
                    // Removing the last program hides the level-zero backup button.
                    Assert.False(TestHelper.Field<Button>(frm, "btnBackupLevelZero").Visible);
                }
            });
        }

        [Fact]
        public void RecoveryDeleteDownloadAndLevelZero_StopAtTheLicenceCheck()
        {
            resetWithPrograms();

            TestHelper.OnUiThread(() =>
            {
                using (var boxes = new TestHelper.MessageBoxAnswerer(DialogResult.Yes))
                using (var frm = new frmMain())
                {
                    frm.Show();
                    foreach (var columnName in new[] { "Recovery", "Delete", "Download" })
                    {
                        // The count taken before each click makes sure the awaited message is a
                        // new one and not an earlier one.
                        int count = boxes.Texts.Count;
                        clickCell(frm, columnName);
                        // These actions may finish after the click returns, so the test pumps
                        // messages until the licence failure appears.
                        TestHelper.WaitFor(() => boxes.Texts.Count > count && boxes.Texts.Last().Contains("Licenza non valida"));
                    }

                    TestHelper.Invoke(frm, "btnBackupLevelZero_Click", null, EventArgs.Empty);
                    TestHelper.WaitFor(() => boxes.Texts.Last().StartsWith("Errore durante il backup controllare il log. Licenza non valida"));
                    // Only frmMain is left open, so none of these actions left another form open.
                    Assert.Single(Application.OpenForms);
                }
            });

            // The failed level-zero backup records no backup time for the first program.
            Assert.Null(LocalDatabase.Get().Applications[0].LastBackupDateTimeUtc);
        }

        [Fact]
        public void ApplyChanges_WithNoServiceControlManager_EndsInItsMessage()
        {
            resetWithPrograms();

            TestHelper.OnUiThread(() =>
            {
                using (var boxes = new TestHelper.MessageBoxAnswerer(DialogResult.OK))
                using (var frm = new frmMain())
                {
                    // The expected outcome on the test host is this single failure message.
                    TestHelper.Invoke(frm, "btnRestartService_Click", null, EventArgs.Empty);
                    Assert.Equal(new[] { "Impossibile riavviare il servizio" }, boxes.Texts);
                }
            });
        }
    }
}
