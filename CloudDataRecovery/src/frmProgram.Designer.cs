namespace CloudDataRecovery
{
    partial class frmProgram
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblApplication = new System.Windows.Forms.Label();
            this.cbxApplication = new System.Windows.Forms.ComboBox();
            this.lblLicenseNumber = new System.Windows.Forms.Label();
            this.txtLicenseNumber = new System.Windows.Forms.TextBox();
            this.lblVatNumber = new System.Windows.Forms.Label();
            this.txtVatNumber = new System.Windows.Forms.TextBox();
            this.lblBackupType = new System.Windows.Forms.Label();
            this.cbxBackupType = new System.Windows.Forms.ComboBox();
            this.lblBackupTime = new System.Windows.Forms.Label();
            this.cbxBackupTime = new System.Windows.Forms.ComboBox();
            this.lblBackupDayOfWeek = new System.Windows.Forms.Label();
            this.cbxBackupDayOfWeek = new System.Windows.Forms.ComboBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblApplication
            // 
            this.lblApplication.Location = new System.Drawing.Point(12, 18);
            this.lblApplication.Name = "lblApplication";
            this.lblApplication.Size = new System.Drawing.Size(130, 20);
            this.lblApplication.Text = "Programma";
            // 
            // cbxApplication
            // 
            this.cbxApplication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxApplication.Location = new System.Drawing.Point(150, 15);
            this.cbxApplication.Name = "cbxApplication";
            this.cbxApplication.Size = new System.Drawing.Size(250, 21);
            this.cbxApplication.TabIndex = 0;
            // 
            // lblLicenseNumber
            // 
            this.lblLicenseNumber.Location = new System.Drawing.Point(12, 48);
            this.lblLicenseNumber.Name = "lblLicenseNumber";
            this.lblLicenseNumber.Size = new System.Drawing.Size(130, 20);
            this.lblLicenseNumber.Text = "N° Licenza";
            // 
            // txtLicenseNumber
            // 
            this.txtLicenseNumber.Location = new System.Drawing.Point(150, 45);
            this.txtLicenseNumber.Name = "txtLicenseNumber";
            this.txtLicenseNumber.Size = new System.Drawing.Size(250, 21);
            this.txtLicenseNumber.TabIndex = 1;
            // 
            // lblVatNumber
            // 
            this.lblVatNumber.Location = new System.Drawing.Point(12, 78);
            this.lblVatNumber.Name = "lblVatNumber";
            this.lblVatNumber.Size = new System.Drawing.Size(130, 20);
            this.lblVatNumber.Text = "Partita IVA";
            // 
            // txtVatNumber
            // 
            this.txtVatNumber.Location = new System.Drawing.Point(150, 75);
            this.txtVatNumber.Name = "txtVatNumber";
            this.txtVatNumber.Size = new System.Drawing.Size(250, 21);
            this.txtVatNumber.TabIndex = 2;
            // 
            // lblBackupType
            // 
            this.lblBackupType.Location = new System.Drawing.Point(12, 108);
            this.lblBackupType.Name = "lblBackupType";
            this.lblBackupType.Size = new System.Drawing.Size(130, 20);
            this.lblBackupType.Text = "Schedulazione backup";
            // 
            // cbxBackupType
            // 
            this.cbxBackupType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxBackupType.Location = new System.Drawing.Point(150, 105);
            this.cbxBackupType.Name = "cbxBackupType";
            this.cbxBackupType.Size = new System.Drawing.Size(250, 21);
            this.cbxBackupType.TabIndex = 3;
            // 
            // lblBackupTime
            // 
            this.lblBackupTime.Location = new System.Drawing.Point(12, 138);
            this.lblBackupTime.Name = "lblBackupTime";
            this.lblBackupTime.Size = new System.Drawing.Size(130, 20);
            this.lblBackupTime.Text = "Ora backup";
            // 
            // cbxBackupTime
            // 
            this.cbxBackupTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxBackupTime.Location = new System.Drawing.Point(150, 135);
            this.cbxBackupTime.Name = "cbxBackupTime";
            this.cbxBackupTime.Size = new System.Drawing.Size(250, 21);
            this.cbxBackupTime.TabIndex = 4;
            // 
            // lblBackupDayOfWeek
            // 
            this.lblBackupDayOfWeek.Location = new System.Drawing.Point(12, 168);
            this.lblBackupDayOfWeek.Name = "lblBackupDayOfWeek";
            this.lblBackupDayOfWeek.Size = new System.Drawing.Size(130, 20);
            this.lblBackupDayOfWeek.Text = "Giorno backup";
            // 
            // cbxBackupDayOfWeek
            // 
            this.cbxBackupDayOfWeek.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxBackupDayOfWeek.Location = new System.Drawing.Point(150, 165);
            this.cbxBackupDayOfWeek.Name = "cbxBackupDayOfWeek";
            this.cbxBackupDayOfWeek.Size = new System.Drawing.Size(250, 21);
            this.cbxBackupDayOfWeek.TabIndex = 5;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(150, 200);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(250, 30);
            this.btnSave.TabIndex = 6;
            this.btnSave.Text = "Salva";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // frmProgram
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 245);
            this.Controls.Add(this.lblApplication);
            this.Controls.Add(this.cbxApplication);
            this.Controls.Add(this.lblLicenseNumber);
            this.Controls.Add(this.txtLicenseNumber);
            this.Controls.Add(this.lblVatNumber);
            this.Controls.Add(this.txtVatNumber);
            this.Controls.Add(this.lblBackupType);
            this.Controls.Add(this.cbxBackupType);
            this.Controls.Add(this.lblBackupTime);
            this.Controls.Add(this.cbxBackupTime);
            this.Controls.Add(this.lblBackupDayOfWeek);
            this.Controls.Add(this.cbxBackupDayOfWeek);
            this.Controls.Add(this.btnSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProgram";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Aggiungi nuovo programma";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lblApplication;
        private System.Windows.Forms.ComboBox cbxApplication;
        private System.Windows.Forms.Label lblLicenseNumber;
        private System.Windows.Forms.TextBox txtLicenseNumber;
        private System.Windows.Forms.Label lblVatNumber;
        private System.Windows.Forms.TextBox txtVatNumber;
        private System.Windows.Forms.Label lblBackupType;
        private System.Windows.Forms.ComboBox cbxBackupType;
        private System.Windows.Forms.Label lblBackupTime;
        private System.Windows.Forms.ComboBox cbxBackupTime;
        private System.Windows.Forms.Label lblBackupDayOfWeek;
        private System.Windows.Forms.ComboBox cbxBackupDayOfWeek;
        private System.Windows.Forms.Button btnSave;
    }
}
