/*
 * Drives frmProgram and frmDeleteBackups on the UI thread, setting their private controls by
 * reflection and calling their click handlers, then checks what reached the local database or the
 * hub. frmProgram is tested saving a new program under three schedules, editing one in update
 * mode, and refusing a missing licence. frmDeleteBackups is tested listing two uploaded backups,
 * refusing an empty selection and deleting one of them.
 */
using CloudDataRecoveryService.Common;
using CloudDataRecoveryService.Helpers;
using CloudDataRecoveryService.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CloudDataRecovery.Tests
{
    /// <summary>
    /// frmProgram and frmDeleteBackups, as frmMain opens them.
    /// </summary>
    public class FormsTests
    {
        /// <summary>
        /// A fresh licence per test instance keeps each test's programs and hub backups apart.
        /// </summary>
        private readonly string licenseNumber = "FM" + Guid.NewGuid().ToString("N").Substring(0, 8);

        private static void select(ComboBox comboBox, string text)
        {
            // FindStringExact returns -1 when no item matches, and setting that index clears the
            // selection instead of throwing.
            comboBox.SelectedIndex = comboBox.FindStringExact(text);
        }

        /// <summary>
        /// The days value is the furthest the next backup may lie from now; 0 means the schedule
        /// has no next backup at all.
        /// </summary>
        [Theory]
        [InlineData("Sospeso", 0)]
        [InlineData("Giorno", 1)]
        [InlineData("1 Settimana", 7)]
        public void frmProgram_SavesANewProgram_WithTheNextBackupOfItsSchedule(string backupType, int days)
        {
            TestHelper.ResetLocalDatabase();

            TestHelper.OnUiThread(() =>
            {
                using (var frm = new frmProgram())
                {
                    // Picking "Beach" is what leads to the prefix "S" that the assertion below
                    // expects.
                    select(TestHelper.Field<ComboBox>(frm, "cbxApplication"), "Beach");
                    TestHelper.Field<TextBox>(frm, "txtLicenseNumber").Text = licenseNumber;
                    TestHelper.Field<TextBox>(frm, "txtVatNumber").Text = "01234567890";
                    select(TestHelper.Field<ComboBox>(frm, "cbxBackupType"), backupType);
                    select(TestHelper.Field<ComboBox>(frm, "cbxBackupTime"), "22:00");
                    // A weekday is chosen in every case, but it is checked only for the weekly
                    // schedule.
                    select(TestHelper.Field<ComboBox>(frm, "cbxBackupDayOfWeek"), "Mercoledì");
                    TestHelper.Invoke(frm, "btnSave_Click", null, EventArgs.Empty);
                    Assert.Equal(DialogResult.OK, frm.DialogResult);
                }
            });

            var item = LocalDatabase.Get().Applications.Single();
            // All saved fields are joined into one string so a single assertion shows any
            // mismatch; the time is stored as the hour 22 and Wednesday as 3, the value of
            // DayOfWeek.Wednesday.
            Assert.Equal($"{licenseNumber}:01234567890:Beach:S:{backupType}:22:3", $"{item.LicenseNumber}:{item.VatNumber}:{item.Name}:{item.Prefix}:{item.BackupType}:{item.BackupTime}:{item.BackupDayOfWeek}");
            if (days == 0)
            {
                Assert.Null(item.NextBackupDateTimeUtc);
                return;
            }

            // The check uses local time, because the 22:00 chosen in the form is a local hour.
            var next = item.NextBackupDateTimeUtc.Value.ToLocalTime();
            // With "Giorno" the next backup must fall within one day, and with "1 Settimana"
            // within seven.
            Assert.InRange(next, DateTime.Now, DateTime.Now.AddDays(days));
            Assert.Equal(22, next.Hour);
            if (days > 1)
                Assert.Equal(DayOfWeek.Wednesday, next.DayOfWeek);
        }

        [Fact]
        public void frmProgram_InUpdateMode_EditsTheScheduleButNotTheLicenceNumber()
        {
            // The last backup is set two days back, so the assertion at the end can tell the kept
            // value from a newly written one.
            var lastBackup = DateTime.UtcNow.AddDays(-2);
            TestHelper.ResetLocalDatabase(new ApplicationItem()
            {
                LicenseNumber = licenseNumber, VatNumber = "01234567890", Name = "Deluxe", Prefix = "P", BackupType = "Giorno", BackupTime = 4,
                LastBackupDateTimeUtc = lastBackup, NextBackupDateTimeUtc = DateTime.UtcNow.AddHours(5)
            });

            TestHelper.OnUiThread(() =>
            {
                using (var frm = new frmProgram())
                {
                    // BindData loads the stored program into the form before SetUpdateMode locks
                    // the licence field.
                    frm.BindData(licenseNumber);
                    frm.SetUpdateMode();
                    Assert.True(TestHelper.Field<TextBox>(frm, "txtLicenseNumber").ReadOnly);
                    Assert.Equal("Deluxe", TestHelper.Field<ComboBox>(frm, "cbxApplication").Text);
                    // The stored BackupTime of 4 is shown as the hour "04:00".
                    Assert.Equal("04:00", TestHelper.Field<ComboBox>(frm, "cbxBackupTime").Text);

                    select(TestHelper.Field<ComboBox>(frm, "cbxBackupType"), "Sospeso");
                    TestHelper.Invoke(frm, "btnSave_Click", null, EventArgs.Empty);
                }
            });

            var item = LocalDatabase.Get().Applications.Single();
            // Name and prefix keep their stored values while only the schedule changes.
            Assert.Equal($"{licenseNumber}:Deluxe:P:Sospeso", $"{item.LicenseNumber}:{item.Name}:{item.Prefix}:{item.BackupType}");
            // Switching to "Sospeso" clears the next backup but, as the next line checks, keeps
            // the last one to within a second.
            Assert.Null(item.NextBackupDateTimeUtc);
            Assert.Equal(lastBackup, item.LastBackupDateTimeUtc.Value, TimeSpan.FromSeconds(1));
        }

        [Fact]
        public void frmProgram_WithNoLicenceNumber_IsRefusedWithAMessage()
        {
            TestHelper.ResetLocalDatabase();

            TestHelper.OnUiThread(() =>
            {
                using (var frm = new frmProgram())
                using (var boxes = new TestHelper.MessageBoxAnswerer(DialogResult.OK))
                {
                    TestHelper.Invoke(frm, "btnSave_Click", null, EventArgs.Empty);
                    // The message box is answered so the handler can return, and its text is the
                    // only one shown.
                    Assert.Equal(new[] { "N° Licenza è un campo obbligatorio." }, boxes.Texts);
                }
            });

            // The refused save stores no program.
            Assert.Empty(LocalDatabase.Get().Applications);
        }

        [Fact]
        public void frmDeleteBackups_DeletesThePickedBackup_AndListsTheOthers()
        {
            var model = TestHelper.ResetLocalDatabase();
            var notificationHubHelper = new NotificationHubHelper(model.ApiKey, licenseNumber);
            foreach (int level in new[] { 0, 1 })
            {
                // Each file sits in the working folder, is named after its level, and is uploaded
                // with that level.
                string fileName = Path.Combine(model.WorkingSpaceDirectory, $"{level}.zip");
                File.WriteAllText(fileName, "backup");
                notificationHubHelper.UploadCloudDataRecoveryBackup(fileName, level);
            }

            TestHelper.OnUiThread(() =>
            {
                using (var frm = new frmDeleteBackups(licenseNumber))
                using (var boxes = new TestHelper.MessageBoxAnswerer(DialogResult.Yes))
                {
                    frm.Show();
                    var gvBackups = TestHelper.Field<DataGridView>(frm, "gvBackups");
                    // Only these three columns are visible, in this order.
                    Assert.Equal(new[] { "Data backup (UTC)", "Livello", "Dimensione (KB)" }, gvBackups.Columns.Cast<DataGridViewColumn>().Where(x => x.Visible).Select(x => x.HeaderText));
                    Assert.Equal(2, gvBackups.Rows.Count);

                    gvBackups.ClearSelection();
                    TestHelper.Invoke(frm, "btnDelete_Click", null, EventArgs.Empty);
                    // With nothing selected, delete shows this message and removes nothing.
                    Assert.Equal(new[] { "Selezionare almeno un backup da eliminare." }, boxes.Texts);

                    gvBackups.Rows.Cast<DataGridViewRow>().Single(x => ((CloudDataRecoveryBackup)x.DataBoundItem).Level == 1).Selected = true;
                    TestHelper.Invoke(frm, "btnDelete_Click", null, EventArgs.Empty);
                    // After level one is deleted, the grid holds only the level-zero backup.
                    Assert.Equal(0, ((CloudDataRecoveryBackup)gvBackups.Rows.Cast<DataGridViewRow>().Single().DataBoundItem).Level);
                }
            });

            var backups = Utils.getRecoveryBackups(licenseNumber, model).Result.Response;
            // The hub still lists both backups but marks level one as deleted, so deleting flags a
            // backup rather than removing it from the list.
            Assert.Equal(new[] { "0:False", "1:True" }, backups.Select(x => $"{x.Level}:{x.Deleted}"));
        }
    }
}
