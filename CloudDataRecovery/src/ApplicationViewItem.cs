using System;

namespace CloudDataRecovery
{
    /// <summary>
    /// Riga della griglia dei programmi: l'ordine delle proprietà è l'ordine delle colonne.
    /// </summary>
    public class ApplicationViewItem
    {
        public string Name { get; set; }
        public string LicenseNumber { get; set; }
        public DateTime LastBackupDateTime { get; set; }
        public DateTime NextBackupDateTime { get; set; }
        public string BackupType { get; set; }
    }
}
