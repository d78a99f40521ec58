/*
 * Add-or-edit dialog for one program entry in the local database. The constructor fills the combo
 * boxes; for editing, the caller loads an entry with BindData and locks the license with
 * SetUpdateMode. Saving copies the fields back into the same item, recomputes its next backup
 * time, stores it and closes with OK. On any error the form stays open.
 */
using CloudDataRecoveryService.Common;
using CloudDataRecoveryService.Helpers;
using CloudDataRecoveryService.Models;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace CloudDataRecovery
{
    public partial class frmProgram : Form
    {
        /// <summary>
        /// A fresh item when adding; BindData replaces it with the stored one, so saving edits that
        /// entry.
        /// </summary>
        private ApplicationItem applicationItem = new ApplicationItem();

        public frmProgram()
        {
            InitializeComponent();

            cbxApplication.DisplayMember = "Value";
            cbxApplication.ValueMember = "Key";
            cbxApplication.DataSource = Constants.GetApplications().ToList();
            bindComboBox(cbxBackupType, Constants.GetCbxBackupTypeDatasource);
            bindComboBox(cbxBackupTime, Constants.GetCbxBackupTimeDatasource());
            bindComboBox(cbxBackupDayOfWeek, Constants.GetCbxBackupDayOfWeekDatasource);
        }

        /// <summary>
        /// Every ComboBoxItem list shows Text and yields Value.
        /// </summary>
        private static void bindComboBox(ComboBox comboBox, List<ComboBoxItem> items)
        {
            comboBox.DisplayMember = "Text";
            comboBox.ValueMember = "Value";
            comboBox.DataSource = items;
        }

        public void BindData(string licenseNumber)
        {
            // First throws if no stored entry has this license number.
            applicationItem = LocalDatabase.Get().Applications.First(x => x.LicenseNumber == licenseNumber);

            // Selection is by display text; a name not in the list gives -1 and leaves nothing
            // selected.
            cbxApplication.SelectedIndex = cbxApplication.FindStringExact(applicationItem.Name);
            txtLicenseNumber.Text = applicationItem.LicenseNumber;
            txtVatNumber.Text = applicationItem.VatNumber;
            cbxBackupType.SelectedIndex = cbxBackupType.FindStringExact(applicationItem.BackupType);
            // SelectedValue matches against the ints held in each item's Value.
            cbxBackupTime.SelectedValue = applicationItem.BackupTime;
            cbxBackupDayOfWeek.SelectedValue = applicationItem.BackupDayOfWeek;
        }

        /// <summary>
        /// Il numero di licenza è la chiave del programma: in modifica non si cambia.
        /// </summary>
        public void SetUpdateMode()
        {
            Text = "Modifica programma";
            txtLicenseNumber.ReadOnly = true;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtLicenseNumber.Text))
            {
                MessageBox.Show("N° Licenza è un campo obbligatorio.", "Attenzione", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            try
            {
                // Items come from GetApplications as key/value string pairs: the value is the
                // shown name, and the key picks the database alias.
                var application = (KeyValuePair<string, string>)cbxApplication.SelectedItem;

                applicationItem.Name = application.Value;
                applicationItem.Prefix = Constants.GetHotelDatabaseAliases()[application.Key];
                applicationItem.LicenseNumber = txtLicenseNumber.Text;
                applicationItem.VatNumber = txtVatNumber.Text;
                // The schedule is stored as its display text, the same text BindData searches for.
                applicationItem.BackupType = ((ComboBoxItem)cbxBackupType.SelectedItem).Text;
                applicationItem.BackupTime = (int)cbxBackupTime.SelectedValue;
                applicationItem.BackupDayOfWeek = (int)cbxBackupDayOfWeek.SelectedValue;
                // La schedulazione può essere cambiata: il prossimo backup si ricalcola da zero.
                applicationItem.NextBackupDateTimeUtc = null;
                // Computed from the item after all fields above are assigned.
                applicationItem.NextBackupDateTimeUtc = Utils.GetNextBackupDateTimeUtc(applicationItem);

                LocalDatabase.InsertOrUpdateApplicationItem(applicationItem);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error("Error btnSave_Click: {ex}", ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
