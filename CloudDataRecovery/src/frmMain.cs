/*
 * Main window of a settings and backup tool. On construction it reads the local database model,
 * fills and checks the settings fields, and shows the programs grid beside the settings page only
 * when those checks pass. The grid lists each stored application in five bound columns followed by
 * five image columns. Clicking an image cell opens the edit, recovery or delete dialogs, suspends
 * a schedule, or downloads and runs a setup. Slow work runs through Task.Run and comes back as a
 * result object carrying Success and a message. setLoadingUi brackets the grid-driven waits and
 * the level-zero backup, disabling the grid and buttons until it is called again with false.
 */
using CloudDataRecovery.Properties;
using CloudDataRecoveryService.Common;
using CloudDataRecoveryService.Helpers;
using Garverio.Core.Helpers;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CloudDataRecovery
{
    public partial class frmMain : Form
    {
        public frmMain()
        {
            this.InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            // Index 0 selects the "0" entry of the three items the designer puts in the debug
            // level box; the DropDownList style means nothing else can be typed there.
            cbxTestLevel.SelectedIndex = 0;
            // Runs after InitializeComponent because it reads and removes the designer-built tab
            // pages and fills the settings text boxes.
            initializeGUI();
            // Under Mono a grid bound before its form is shown rebuilds its columns on show, so the
            // programs grid is bound again once the form has loaded.
            Load += (s, e) => { if (tabsControl.TabPages.Contains(tpPrograms)) refreshGridViewApplications(); };
        }

        /// <summary>
        /// Sets which tab pages are visible. The programs page appears only when the stored
        /// settings load and validate. On any exception only the settings page is left, and a
        /// warning is shown.
        /// </summary>
        private void initializeGUI()
        {
            // Both pages are dropped first so that a failure below leaves just settings. This
            // method never adds tpDebug back.
            tabsControl.TabPages.Remove(tpPrograms);
            tabsControl.TabPages.Remove(tpDebug);

            try
            {
                // checkFBVersion is async void and is not awaited, so the steps below run while
                // its version query may still be in flight.
                checkFBVersion();
                bindSettings();
                // Must follow bindSettings, since it checks the text boxes that bindSettings has
                // just filled from the model.
                validateSettings();
                // Removing and re-adding settings puts it after programs, so the tab order is
                // programs then settings.
                tabsControl.TabPages.Remove(tpSettings);
                tabsControl.TabPages.Add(tpPrograms);
                tabsControl.TabPages.Add(tpSettings);

                refreshGridViewApplications();
            }
            catch
            {
                MessageBox.Show("Settings non trovati. Imposta tutti i valori correttamente.", "Attenzione", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Rebuilds the grid from the stored applications. Clearing the columns first drops the
        /// five image columns added on the last call. Without that, each refresh would stack
        /// another set and shift the indexes 5–9 used below.
        /// </summary>
        private void refreshGridViewApplications()
        {
            gvApplication.Columns.Clear();

            // Missing UTC timestamps become default(DateTime). With the format set below, such a
            // cell shows 01/01/0001 00:00. Present values are converted to local time.
            var source = LocalDatabase.Get().Applications.Select(x => new ApplicationViewItem
            {
                Name = x.Name,
                LicenseNumber = x.LicenseNumber,
                LastBackupDateTime = x.LastBackupDateTimeUtc.HasValue ? x.LastBackupDateTimeUtc.Value.ToLocalTime() : default(DateTime),
                NextBackupDateTime = x.NextBackupDateTimeUtc.HasValue ? x.NextBackupDateTimeUtc.Value.ToLocalTime() : default(DateTime),
                BackupType = x.BackupType
            }).ToList();

            gvApplication.DataSource = source;

            // Columns 0–4 are generated from ApplicationViewItem's properties. The headers here
            // assume the order name, license, last backup, next backup, backup type.
            gvApplication.Columns[0].HeaderText = "Programma";
            gvApplication.Columns[0].Width = 100;
            gvApplication.Columns[1].HeaderText = "N° Licenza";
            gvApplication.Columns[1].Width = 150;
            gvApplication.Columns[2].HeaderText = "Ultimo Backup Effettuato";
            gvApplication.Columns[2].DefaultCellStyle.Format = "dd/MM/yyyy HH:mm";
            gvApplication.Columns[2].Width = 150;
            gvApplication.Columns[3].HeaderText = "Prossimo Backup";
            gvApplication.Columns[3].DefaultCellStyle.Format = "dd/MM/yyyy HH:mm";
            gvApplication.Columns[3].Width = 150;
            gvApplication.Columns[4].HeaderText = "Schedulazione Backup";
            gvApplication.Columns[4].Width = 150;

            // Image columns are appended after binding, so they take indexes 5 to 9. Their Name
            // values ("Recovery", "Update", "Stop", "Download", "Delete") are what the click and
            // tooltip handlers compare against.
            gvApplication.Columns.Add(new DataGridViewImageColumn() { Image = Resources.recovery_icon, Name = "Recovery", HeaderText = "" });
            gvApplication.Columns[5].Width = 35;

            gvApplication.Columns.Add(new DataGridViewImageColumn() { Image = Resources.update_icon, Name = "Update", HeaderText = "" });
            gvApplication.Columns[6].Width = 35;

            gvApplication.Columns.Add(new DataGridViewImageColumn { Image = Resources.stop_icon, Name = "Stop", HeaderText = "" });
            gvApplication.Columns[7].Width = 35;

            gvApplication.Columns.Add(new DataGridViewImageColumn { Image = Properties.Resources.download_icon, Name = "Download", HeaderText = "" });
            gvApplication.Columns[8].Width = 35;

            gvApplication.Columns.Add(new DataGridViewImageColumn { Image = Properties.Resources.trash_icon, Name = "Delete", HeaderText = "" });
            gvApplication.Columns[9].Width = 35;
            // The level-zero button reads SelectedRows[0], so it is hidden whenever there is no
            // row to select.
            btnBackupLevelZero.Visible = gvApplication.Rows.Count > 0;
        }

        private void gvApplication_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            var senderGrid = (DataGridView)sender;
            if (senderGrid.Columns[e.ColumnIndex] is DataGridViewButtonColumn && e.RowIndex >= 0)
            {
                var btnName = senderGrid.Columns[e.ColumnIndex].Name;
            }
        }

        /// <summary>
        /// Dispatches on the Name of the clicked image column, compared in lower case. Clicks on
        /// headers or the row-header strip give a negative index and are ignored.
        /// </summary>
        private async void gvApplication_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0)     //check if you select only the grid
                return;

            if (e.RowIndex < 0)     //check if you select only the grid
                return;

            try
            {

                var senderGrid = (DataGridView)sender;
                if (senderGrid.Columns[e.ColumnIndex] is DataGridViewImageColumn && e.RowIndex >= 0)
                {
                    var btnName = senderGrid.Columns[e.ColumnIndex].Name;

                    if (btnName.ToLower() == "update")
                    {
                        // frmProgram is loaded with this row's license and switched to update mode
                        // before being shown modally. The grid is rebuilt after it closes so any
                        // edits appear.
                        var frm = new frmProgram();
                        frm.BindData(Convert.ToString(senderGrid.Rows[e.RowIndex].Cells["LicenseNumber"].Value));
                        frm.SetUpdateMode();
                        frm.ShowDialog();

                        refreshGridViewApplications();
                    }

                    if (btnName.ToLower() == "recovery" || btnName.ToLower() == "delete")
                    {
                        // Recovery and delete both check the license first. If the check fails,
                        // its message is raised, the inner catch clears the loading panel and
                        // shows the text, and no dialog opens.
                        try
                        {
                            setLoadingUi(true, "Caricamento dati...");
                            // Reads SelectedRows rather than e.RowIndex. With FullRowSelect and
                            // MultiSelect off, the clicked row is the single selected row.
                            var licenseNumber = Convert.ToString(gvApplication.SelectedRows[0].Cells["LicenseNumber"].Value);
                            var asynchResult = await Task.Run(() => ValidateLicenseAsych(licenseNumber, 30));

                            Thread.Sleep(500);
                            if (!asynchResult.Success)
                                throw new Exception(asynchResult.Message);

                            // The panel is cleared before the modal dialog opens, so the grid is
                            // usable again once the dialog closes.
                            setLoadingUi(false, "");
                            switch (btnName.ToLower())
                            {
                                case "recovery":
                                    var frmRecoveryDatabase = new frmRecoveryDatabase(Convert.ToString(senderGrid.Rows[e.RowIndex].Cells["LicenseNumber"].Value));
                                    frmRecoveryDatabase.ShowDialog();
                                    break;
                                case "delete":
                                    var frmDelete = new frmDeleteBackups(Convert.ToString(senderGrid.Rows[e.RowIndex].Cells["LicenseNumber"].Value));
                                    frmDelete.ShowDialog();
                                    break;
                                default:
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            setLoadingUi(false, "");
                            MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                    if (btnName.ToLower() == "stop")
                    {
                        if (MessageBox.Show("Attenzione vuoi veramente sospendere il backup selezionato?", "Conferma sospendi backup", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // Only the local database is changed here. The message that follows
                            // tells the user the Apply button makes it take effect. A row whose
                            // BackupType reads "Sospeso" is then painted red by
                            // gvApplication_RowPrePaint.
                            LocalDatabase.SuspendBackup(Convert.ToString(senderGrid.Rows[e.RowIndex].Cells["LicenseNumber"].Value));
                            MessageBox.Show("Per rendere effettive le modifiche premere applica tutte le modifiche.", "Attenzione", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            refreshGridViewApplications();
                        }
                    }

                    if (btnName.ToLower() == "download")
                    {
                        // Declining returns before the loading panel is shown, so no UI state
                        // needs to be reset.
                        if (MessageBox.Show("Attenzione la procedura potrebbe durare qualche minuto. Si desidera proseguire?", "Conferma download  setup", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                            return;

                        setLoadingUi(true, "Download in corso...");

                        // Carriage returns and tabs are stripped from the stored license text
                        // before the download lookup. DownloadSetupAsynch matches this cleaned
                        // value exactly.
                        var licenseNumber = Convert.ToString(gvApplication.SelectedRows[0].Cells["LicenseNumber"].Value).Replace("\r", "").Replace("\t", "");

                        var result = await Task.Run(() => DownloadSetupAsynch(licenseNumber));

                        // Cleared before the result is checked, so the grid and buttons come back
                        // on both success and failure.
                        setLoadingUi(false, "");

                        if (!result.Success)
                        {
                            MessageBox.Show(result.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }

                        var fileName = Path.GetFileName(result.SetupPathFileName);

                        MessageBox.Show($"Verrà ora eseguito il setup {fileName}, assicurarsi di aver lanciato questo progamma come amministratore computer.", "Attenzione", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        
                        Utils.ProcessWaitForExit(result.SetupPathFileName, null);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error gvApplication_CellClick: {ex}", ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// The loading panel and the enabled state of the grid and the three buttons always move
        /// together. A caller that passes true must call again with false on every exit path, or
        /// the programs page stays locked.
        /// </summary>
        private void setLoadingUi(bool isLoading, string label)
        {
            lblLoading.Text = label;
            panelLoading.Visible = isLoading;
            btnAddApplication.Enabled = !isLoading;
            btnBackupLevelZero.Enabled = !isLoading;
            btnRestartService.Enabled = !isLoading;
            gvApplication.Enabled = !isLoading;
        }

        /// <summary>
        /// Tooltips are set lazily on the hovered cell by matching its column index against each
        /// named image column. Rows below zero (headers) are skipped.
        /// </summary>
        private void gvApplication_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            var senderGrid = (DataGridView)sender;

            if (e.RowIndex < 0)
                return;

            if (e.ColumnIndex == senderGrid.Columns["Download"].Index)
                senderGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = "Scarica setup";

            if (e.ColumnIndex == senderGrid.Columns["Update"].Index)
                senderGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = "Modifica impostazioni backup";

            if (e.ColumnIndex == senderGrid.Columns["Recovery"].Index)
                senderGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = "Ripristina database";

            if (e.ColumnIndex == senderGrid.Columns["Stop"].Index)
                senderGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = "Interrompi processo di backup schedulato";

            if (e.ColumnIndex == senderGrid.Columns["Delete"].Index)
                senderGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = "Elimina backup";
        }

        /// <summary>
        /// The add dialog is modal, so the refresh runs only after it closes and picks up whatever
        /// it stored.
        /// </summary>
        private void btnAddApplication_Click(object sender, EventArgs e)
        {
            try
            {
                var frmProgram = new frmProgram();
                frmProgram.ShowDialog();

                refreshGridViewApplications();
            }
            catch (Exception ex)
            {
                Log.Error("Error btnAddApplication_Click: {ex}", ex);
                MessageBox.Show("Local database is corrupted.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Queries the Firebird version only while FBMajorVersion is null. On success it stores
        /// major and minor as strings, so later starts skip the query.
        /// </summary>
        private async void checkFBVersion()
        {
            var localDbModel = LocalDatabase.Get();
            if (localDbModel.FirebirdConfiguration.FBMajorVersion == null)
            {
                try
                {
                    // Uses the first stored application's license. With no applications, the ?.
                    // passes null through to DatabaseManagerHelper.
                    var asynchResult = await Task.Run(() => GetFBVersion(localDbModel.Applications.FirstOrDefault()?.LicenseNumber));
                    if (asynchResult.Success)
                    {
                        // Data is cast to FirebirdProvider.FBVersion; the cast holds only when
                        // Success is true.
                        localDbModel.FirebirdConfiguration.FBMajorVersion = ((FirebirdProvider.FBVersion)asynchResult.Data).MajorVersion.ToString();
                        localDbModel.FirebirdConfiguration.FBMinorVersion = ((FirebirdProvider.FBVersion)asynchResult.Data).MinorVersion.ToString();
                        LocalDatabase.Set(localDbModel);
                    }
                }
                catch (Exception ex)
                {
                    // Catches exceptions that escape GetFBVersion, such as one thrown by the
                    // DatabaseManagerHelper constructor, which sits outside its try.
                    MessageBox.Show(ex.Message ?? "", "FB Version Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Copies the stored model into the settings boxes. lblLocalDbPath receives the database
        /// file path even though the label is hidden.
        /// </summary>
        private void bindSettings()
        {
            var model = LocalDatabase.Get();

            this.txtApiKey.Text = model.ApiKey;
            this.txtFirebirdDirectory.Text = model.FirebirdConfiguration.BinDirectory;
            this.txtFirebirdHost.Text = model.FirebirdConfiguration.Host;
            this.txtWorkingSpaceDirectory.Text = model.WorkingSpaceDirectory;
            this.lblLocalDbPath.Text = LocalDatabase.LocalDatabaseFilename;
        }

        /// <summary>
        /// Runs the version query synchronously and wraps the outcome in a completed task.
        /// Exceptions from the query become a result with Success false and the exception message.
        /// </summary>
        private Task<AsynchVersionResult> GetFBVersion(string licenseNumber)
        {
            var databaseManagerHelper = new DatabaseManagerHelper(licenseNumber);

            try
            {
                return Task.FromResult(databaseManagerHelper.GetFBVersion());
            }
            catch (Exception ex)
            {
                return Task.FromResult(new AsynchVersionResult
                {
                    Success = false,
                    Message = ex.Message
                });
            }
        }

        /// <summary>
        /// Writes back only the API key, host and working directory. BinDirectory is not saved; its
        /// box is read-only and just shows the stored value.
        /// </summary>
        private void saveSettings()
        {
            var localDbModel = LocalDatabase.Get();
            localDbModel.ApiKey = this.txtApiKey.Text;
            localDbModel.FirebirdConfiguration.Host = this.txtFirebirdHost.Text;
            localDbModel.WorkingSpaceDirectory = this.txtWorkingSpaceDirectory.Text;
            LocalDatabase.Set(localDbModel);
        }

        private void btnUpdateSettings_Click(object sender, EventArgs e)
        {
            try
            {
                // Validation runs before saving, so invalid values never reach the local database.
                // initializeGUI then rebinds from the saved model and validates again.
                validateSettings();
                saveSettings();
                // Focus leaves the settings page first: under Mono, removing the tab page that holds
                // the focused button hides the whole form.
                tabsControl.Focus();
                initializeGUI();
                MessageBox.Show($"Impostazioni aggiornate.\r\n{LocalDatabase.LocalDatabaseFilename}", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                Log.Error("Error btnUpdateSettings_Click: {ex}", ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Checks the three required fields in this order and throws on the first empty one; its
        /// message is what callers display.
        /// </summary>
        public void validateSettings()
        {
            if (string.IsNullOrEmpty(this.txtApiKey.Text))
                throw new Exception("Api key è un campo obbligatorio.");
            if (string.IsNullOrEmpty(this.txtWorkingSpaceDirectory.Text))
                throw new Exception("La directory di lavoro è un campo obbligatorio.");
            if (string.IsNullOrEmpty(this.txtFirebirdHost.Text))
                throw new Exception("Server DB è un campo obbligatorio.");

            try
            {
                // The directory is created if missing, then test.txt is written into it. The path
                // is built with a backslash, so C:\Work gives C:\Work\test.txt, overwritten on
                // every check.
                if (!Directory.Exists(this.txtWorkingSpaceDirectory.Text))
                    Directory.CreateDirectory(this.txtWorkingSpaceDirectory.Text);

                var txtTest = $"This is a writing text.{Environment.NewLine}";
                File.WriteAllText(this.txtWorkingSpaceDirectory.Text + @"\test.txt", txtTest);
            }
            catch (Exception)
            {
                // Any failure while creating the folder or writing the file is replaced by this
                // rights message, and the original exception text is dropped.
                throw new Exception("La directory di lavoro deve avere i diritti di scrittura per questa applicazione e per l'utente del servizio. Verifica i diritti di scrittura per dell'utente corrente.");
            }
        }

        /// <summary>
        /// Debug action that takes its license from the test text box and awaits the backup on the
        /// UI context. It uses no loading panel.
        /// </summary>
        private async void btnBackup_Click(object sender, EventArgs e)
        {
            try
            {
                var licenseNumber = txtTestLicenseKey.Text;
                var helper = new DatabaseManagerHelper(licenseNumber);

                await helper.BackupAsync();
                MessageBox.Show("Backup effettuato correttamente.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                Log.Error("Error btnBackup_Click: {ex}", ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void btnRecoveryBackup_Click(object sender, EventArgs e)
        {
            var frmRecoveryDatabase = new frmRecoveryDatabase(txtTestLicenseKey.Text);
            frmRecoveryDatabase.ShowDialog();
        }

        private void btnShowInsertProgram_Click(object sender, EventArgs e)
        {
            var frm = new frmProgram();
            frm.ShowDialog();
        }

        private void gvApplication_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && MessageBox.Show("Attenzione vuoi veramente eliminare l'elemento selezionato?", "Conferma elimina elemento", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
            {
                try
                {
                    LocalDatabase.Delete(Convert.ToString(gvApplication.SelectedRows[0].Cells["LicenseNumber"].Value));
                    refreshGridViewApplications();
                }
                catch (Exception ex)
                {
                    Log.Error("Error btnRestartService_Click: {ex}", ex);
                    MessageBox.Show($"Errore durante l'eliminazione.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Restarts the Windows service named here, passing 20000 to WindowsServiceHelper.Restart.
        /// This is the "Applica tutte le modifiche" button that the Stop handler refers to.
        /// </summary>
        private void btnRestartService_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                WindowsServiceHelper.Restart("CloudDataRecoveryService", 20000);
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Servizio [CloudDataRecoveryService] riavviato correttamente.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                Log.Error("Error btnRestartService_Click: {ex}", ex);
                MessageBox.Show("Impossibile riavviare il servizio", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// The box is read-only, so entering it opens a folder picker instead. Cancelling, or a
        /// blank selection, keeps the previous path.
        /// </summary>
        private void txtWorkingSpaceDirectory_Enter(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK && !string.IsNullOrWhiteSpace(dialog.SelectedPath))
                    this.txtWorkingSpaceDirectory.Text = dialog.SelectedPath;
            }
        }

        private async void btnBackupLevelZero_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Attenzione la procedura potrebbe durare qualche minuto. Si desidera proseguire?", "Conferma ripristino database", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                return;

            setLoadingUi(true, "Backup cloud in corso...");

            // This acts on the selected row. The button is shown only when the grid has rows.
            var licenseNumber = Convert.ToString(gvApplication.SelectedRows[0].Cells["LicenseNumber"].Value);

            // The backup runs off the UI thread and reports through a BackupResult instead of
            // throwing, so the lines after it always run.
            var result = await Task.Run(async () => await BackupLevelZeroAsynch(licenseNumber));

            setLoadingUi(false, "");

            if (!result.Success)
            {
                MessageBox.Show($"Errore durante il backup controllare il log. {result.ErrorMessage}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // On success only LastBackupDateTimeUtc is stamped with the current UTC time and
            // saved. The refresh shows it converted to local time.
            var item = LocalDatabase.Get().Applications.FirstOrDefault(x => x.LicenseNumber == licenseNumber);
            item.LastBackupDateTimeUtc = DateTime.UtcNow;
            LocalDatabase.InsertOrUpdateApplicationItem(item);
            refreshGridViewApplications();

            MessageBox.Show($"Backup eseguito correttamente.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Runs the license check synchronously. Success or the thrown message is returned as a
        /// completed task, so callers read Success instead of catching.
        /// </summary>
        private Task<AsynchTaskResult> ValidateLicenseAsych(string licenseNumber, int addDaysToExpirationDate)
        {
            try
            {
                Utils.ValidateAndGetLicense(licenseNumber, null, addDaysToExpirationDate, false, 0);
                return Task.FromResult(new AsynchTaskResult
                {
                    Success = true,
                });
            }
            catch (Exception ex)
            {
                return Task.FromResult(new AsynchTaskResult { Success = false, Message = ex.Message });
            }
        }

        /// <summary>
        /// Looks up the application by exact license match and passes it, together with the stored
        /// working directory, to Utils.DownloadSetup. Errors are logged and returned with a
        /// "Download Setup error" prefix.
        /// </summary>
        private Task<DownloadSetupAsynchResult> DownloadSetupAsynch(string licenseNumber)
        {
            try
            {
                var db = LocalDatabase.Get();
                var applicationItem = db.Applications.FirstOrDefault(x => x.LicenseNumber == licenseNumber);

                return Task.FromResult(Utils.DownloadSetup(db.WorkingSpaceDirectory, applicationItem));
            }
            catch (Exception ex)
            {
                Log.Error("DownloadSetup error {ex}", ex);
                return Task.FromResult(new DownloadSetupAsynchResult { Success = false, Message = "Download Setup error " + ex.Message });
            }
        }

        /// <summary>
        /// Measures database usage first, because that size is passed into the license check. The
        /// level-zero backup starts only if both steps succeed.
        /// </summary>
        private async Task<BackupResult> BackupLevelZeroAsynch(string licenseNumber)
        {
            try
            {
                var databaseSize = await Utils.CalculateKBUsed(licenseNumber);
                Utils.ValidateAndGetLicense(licenseNumber, null, 0, true, databaseSize);

                var helper = new DatabaseManagerHelper(licenseNumber);

                await helper.BackupLevelZeroAsynch();

                return new BackupResult() { Success = true };
            }
            catch (Exception ex)
            {
                // Every failure, whether in sizing, licensing or the backup itself, is logged and
                // returned as a result with the exception message.
                Log.Error("BackupLevelZeroAsynch error {ex}", ex);
                return new BackupResult() { Success = false, ErrorMessage = ex.Message };
            }
        }

        private void gvApplication_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            // Only rows whose BackupType text is exactly "Sospeso" get a row-level style. It
            // overrides the light green RowsDefaultCellStyle from the designer, while other rows
            // keep that default.
            if (Convert.ToString((sender as DataGridView).Rows[e.RowIndex].Cells["BackupType"].Value) == "Sospeso")
            {
                (sender as DataGridView).Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.FromArgb(255, 204, 204);
                (sender as DataGridView).Rows[e.RowIndex].DefaultCellStyle.SelectionBackColor = Color.Red;
                (sender as DataGridView).Rows[e.RowIndex].DefaultCellStyle.SelectionForeColor = Color.White;
            }
        }

        private void panelLoading_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}
