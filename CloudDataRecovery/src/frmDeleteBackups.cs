/*
 * Dialog that lists a license's non-deleted backups by year and deletes the selected ones through
 * the notification hub helper. It reuses frmRecoveryDatabase's static binders, so the grid holds
 * CloudDataRecoveryBackup rows and loads when the year list selects its first item.
 */
using CloudDataRecoveryService.Helpers;
using CloudDataRecoveryService.Models;
using Serilog;
using System;
using System.Linq;
using System.Windows.Forms;

namespace CloudDataRecovery
{
    public partial class frmDeleteBackups : Form
    {
        private readonly string licenseNumber;

        public frmDeleteBackups(string licenseNumber)
        {
            InitializeComponent();

            this.licenseNumber = licenseNumber;
            Text += " - " + licenseNumber;
        }

        private void frmDeleteBackups_Load(object sender, EventArgs e)
        {
            // Selecting the first year raises SelectedIndexChanged, which fills the grid.
            frmRecoveryDatabase.BindYears(cbxYear);
        }

        private void cbxYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            frmRecoveryDatabase.BindBackups(gvBackups, licenseNumber, (int)cbxYear.SelectedItem);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (gvBackups.SelectedRows.Count == 0)
            {
                MessageBox.Show("Selezionare almeno un backup da eliminare.", "Attenzione", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (MessageBox.Show("Attenzione vuoi veramente eliminare i backup selezionati?", "Conferma elimina backup", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            try
            {
                // Each row's DataBoundItem is the backup object bound by BindBackups, and the ids
                // of all selected rows go in one delete call.
                var ids = gvBackups.SelectedRows.Cast<DataGridViewRow>().Select(x => ((CloudDataRecoveryBackup)x.DataBoundItem).Id).ToList();
                new NotificationHubHelper(LocalDatabase.Get().ApiKey, licenseNumber).DeleteCloudDataRecoveryBackups(ids);
            }
            catch (Exception ex)
            {
                Log.Error("Error btnDelete_Click: {ex}", ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            // Reloads after success or failure, so the grid is refreshed whether or not the delete
            // worked.
            frmRecoveryDatabase.BindBackups(gvBackups, licenseNumber, (int)cbxYear.SelectedItem);
        }
    }
}
