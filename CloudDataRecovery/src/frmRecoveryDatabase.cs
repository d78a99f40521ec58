/*
 * Dialog that lists a license's backups for a chosen year and restores the selected one through
 * DatabaseManagerHelper. BindYears and BindBackups are static so frmDeleteBackups shares them, and
 * selecting the first year triggers the grid load. The restore runs asynchronously, with the
 * button disabled until it ends.
 */
using CloudDataRecoveryService.Common;
using CloudDataRecoveryService.Helpers;
using CloudDataRecoveryService.Models;
using Serilog;
using System;
using System.Linq;
using System.Windows.Forms;

namespace CloudDataRecovery
{
    public partial class frmRecoveryDatabase : Form
    {
        private readonly string licenseNumber;

        public frmRecoveryDatabase(string licenseNumber)
        {
            InitializeComponent();

            this.licenseNumber = licenseNumber;
            Text += " - " + licenseNumber;
        }

        private void frmRecoveryDatabase_Load(object sender, EventArgs e)
        {
            BindYears(cbxYear);
        }

        /// <summary>
        /// Anni selezionabili, dal corrente: il cambio di anno ricarica la lista dei backup.
        /// </summary>
        internal static void BindYears(ComboBox cbxYear)
        {
            // Adds the current year and the four before it, newest first; items are appended, not
            // replaced.
            for (int year = DateTime.Now.Year; year > DateTime.Now.Year - 5; year--)
                cbxYear.Items.Add(year);

            // Raises SelectedIndexChanged, which loads the backups for that year.
            cbxYear.SelectedIndex = 0;
        }

        /// <summary>
        /// I backup non eliminati della licenza nell'anno scelto.
        /// </summary>
        internal static void BindBackups(DataGridView gvBackups, string licenseNumber, int year)
        {
            try
            {
                // .Result waits on the UI thread for the backup list. A false Status becomes an
                // exception carrying the response message, caught below.
                var dataResponse = Utils.getRecoveryBackups(licenseNumber, LocalDatabase.Get(), year).Result;
                if (!dataResponse.Status)
                    throw new Exception(dataResponse.Message);

                // Deleted backups are dropped and the rest sorted newest first; callers read
                // DataBoundItem as CloudDataRecoveryBackup from these rows.
                gvBackups.DataSource = dataResponse.Response.Where(x => !x.Deleted).OrderByDescending(x => x.BackupDateTimeUtc).ToList();
                // Columns are generated from the backup's property names, so these lookups follow
                // those names; a missing column fails here and is shown as an error.
                gvBackups.Columns["Id"].Visible = false;
                gvBackups.Columns["LicenseNumber"].Visible = false;
                gvBackups.Columns["FileName"].Visible = false;
                gvBackups.Columns["Deleted"].Visible = false;
                gvBackups.Columns["BackupDateTimeUtc"].HeaderText = "Data backup (UTC)";
                // Times are shown as stored, in UTC, not converted to local time.
                gvBackups.Columns["BackupDateTimeUtc"].DefaultCellStyle.Format = "dd/MM/yyyy HH:mm:ss";
                gvBackups.Columns["Level"].HeaderText = "Livello";
                gvBackups.Columns["KBSize"].HeaderText = "Dimensione (KB)";
            }
            catch (Exception ex)
            {
                Log.Error("Error BindBackups: {ex}", ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void cbxYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindBackups(gvBackups, licenseNumber, (int)cbxYear.SelectedItem);
        }

        private async void btnRecovery_Click(object sender, EventArgs e)
        {
            if (gvBackups.SelectedRows.Count == 0)
            {
                MessageBox.Show("Selezionare il backup da ripristinare.", "Attenzione", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (MessageBox.Show("Attenzione la procedura potrebbe durare qualche minuto. Si desidera proseguire?", "Conferma ripristino database", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                return;

            // MultiSelect is off, so the first selected row is the only one.
            var backup = (CloudDataRecoveryBackup)gvBackups.SelectedRows[0].DataBoundItem;
            // Stays disabled until the await finishes, so a second restore cannot start meanwhile;
            // it is re-enabled after success or failure.
            btnRecovery.Enabled = false;
            lblResult.Text = "Ripristino in corso...";

            try
            {
                string databaseFileName = await new DatabaseManagerHelper(licenseNumber).RecoveryAsync(backup);
                lblResult.Text = "Database ripristinato in " + databaseFileName;
            }
            catch (Exception ex)
            {
                Log.Error("Error btnRecovery_Click: {ex}", ex);
                lblResult.Text = "";
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            btnRecovery.Enabled = true;
        }
    }
}
