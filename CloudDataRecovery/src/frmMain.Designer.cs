namespace CloudDataRecovery
{
    partial class frmMain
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tabsControl = new System.Windows.Forms.TabControl();
            this.tpPrograms = new System.Windows.Forms.TabPage();
            this.panelLoading = new System.Windows.Forms.Panel();
            this.lblLoading = new System.Windows.Forms.Label();
            this.progressBarLoading = new System.Windows.Forms.ProgressBar();
            this.btnBackupLevelZero = new System.Windows.Forms.Button();
            this.btnRestartService = new System.Windows.Forms.Button();
            this.btnAddApplication = new System.Windows.Forms.Button();
            this.gvApplication = new System.Windows.Forms.DataGridView();
            this.tpSettings = new System.Windows.Forms.TabPage();
            this.lblLocalDbPath = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.txtFirebirdHost = new System.Windows.Forms.TextBox();
            this.txtWorkingSpaceDirectory = new System.Windows.Forms.TextBox();
            this.txtApiKey = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtFirebirdDirectory = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.btnUpdateSettings = new System.Windows.Forms.Button();
            this.tpDebug = new System.Windows.Forms.TabPage();
            this.btnShowRecoveryBackup = new System.Windows.Forms.Button();
            this.cbxTestLevel = new System.Windows.Forms.ComboBox();
            this.btnBackup = new System.Windows.Forms.Button();
            this.btnShowInsertProgram = new System.Windows.Forms.Button();
            this.txtTestLicenseKey = new System.Windows.Forms.TextBox();
            this.tabsControl.SuspendLayout();
            this.tpPrograms.SuspendLayout();
            this.panelLoading.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvApplication)).BeginInit();
            this.tpSettings.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tpDebug.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabsControl
            // 
            this.tabsControl.Controls.Add(this.tpPrograms);
            this.tabsControl.Controls.Add(this.tpSettings);
            this.tabsControl.Controls.Add(this.tpDebug);
            this.tabsControl.Location = new System.Drawing.Point(0, 0);
            this.tabsControl.Name = "tabsControl";
            this.tabsControl.SelectedIndex = 0;
            this.tabsControl.Size = new System.Drawing.Size(995, 626);
            this.tabsControl.TabIndex = 0;
            // 
            // tpPrograms
            // 
            this.tpPrograms.Controls.Add(this.panelLoading);
            this.tpPrograms.Controls.Add(this.btnBackupLevelZero);
            this.tpPrograms.Controls.Add(this.btnRestartService);
            this.tpPrograms.Controls.Add(this.btnAddApplication);
            this.tpPrograms.Controls.Add(this.gvApplication);
            this.tpPrograms.Location = new System.Drawing.Point(4, 22);
            this.tpPrograms.Name = "tpPrograms";
            this.tpPrograms.Padding = new System.Windows.Forms.Padding(3);
            this.tpPrograms.Size = new System.Drawing.Size(987, 600);
            this.tpPrograms.TabIndex = 0;
            this.tpPrograms.Text = "Programmi";
            this.tpPrograms.UseVisualStyleBackColor = true;
            // 
            // panelLoading
            // 
            this.panelLoading.Controls.Add(this.lblLoading);
            this.panelLoading.Controls.Add(this.progressBarLoading);
            this.panelLoading.Location = new System.Drawing.Point(216, 208);
            this.panelLoading.Name = "panelLoading";
            this.panelLoading.Size = new System.Drawing.Size(548, 101);
            this.panelLoading.TabIndex = 14;
            this.panelLoading.Visible = false;
            this.panelLoading.Paint += new System.Windows.Forms.PaintEventHandler(this.panelLoading_Paint);
            // 
            // lblLoading
            // 
            this.lblLoading.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLoading.Location = new System.Drawing.Point(18, 10);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new System.Drawing.Size(513, 26);
            this.lblLoading.TabIndex = 6;
            this.lblLoading.Text = "Backup cloud in corso....";
            this.lblLoading.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // progressBarLoading
            // 
            this.progressBarLoading.Location = new System.Drawing.Point(18, 49);
            this.progressBarLoading.Name = "progressBarLoading";
            this.progressBarLoading.Size = new System.Drawing.Size(513, 25);
            this.progressBarLoading.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBarLoading.TabIndex = 5;
            // 
            // btnBackupLevelZero
            // 
            this.btnBackupLevelZero.Location = new System.Drawing.Point(207, 554);
            this.btnBackupLevelZero.Margin = new System.Windows.Forms.Padding(2);
            this.btnBackupLevelZero.Name = "btnBackupLevelZero";
            this.btnBackupLevelZero.Size = new System.Drawing.Size(200, 40);
            this.btnBackupLevelZero.TabIndex = 13;
            this.btnBackupLevelZero.Text = "Backup livello zero";
            this.btnBackupLevelZero.UseVisualStyleBackColor = true;
            this.btnBackupLevelZero.Click += new System.EventHandler(this.btnBackupLevelZero_Click);
            // 
            // btnRestartService
            // 
            this.btnRestartService.BackColor = System.Drawing.Color.Lime;
            this.btnRestartService.Location = new System.Drawing.Point(784, 554);
            this.btnRestartService.Margin = new System.Windows.Forms.Padding(2);
            this.btnRestartService.Name = "btnRestartService";
            this.btnRestartService.Size = new System.Drawing.Size(200, 40);
            this.btnRestartService.TabIndex = 12;
            this.btnRestartService.Text = "Applica tutte le modifiche";
            this.btnRestartService.UseVisualStyleBackColor = false;
            this.btnRestartService.Click += new System.EventHandler(this.btnRestartService_Click);
            // 
            // btnAddApplication
            // 
            this.btnAddApplication.Location = new System.Drawing.Point(3, 554);
            this.btnAddApplication.Margin = new System.Windows.Forms.Padding(2);
            this.btnAddApplication.Name = "btnAddApplication";
            this.btnAddApplication.Size = new System.Drawing.Size(200, 40);
            this.btnAddApplication.TabIndex = 11;
            this.btnAddApplication.Text = "Aggiungi nuovo programma";
            this.btnAddApplication.UseVisualStyleBackColor = true;
            this.btnAddApplication.Click += new System.EventHandler(this.btnAddApplication_Click);
            // 
            // gvApplication
            // 
            this.gvApplication.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gvApplication.DefaultCellStyle = dataGridViewCellStyle1;
            this.gvApplication.Location = new System.Drawing.Point(3, 3);
            this.gvApplication.MultiSelect = false;
            this.gvApplication.Name = "gvApplication";
            this.gvApplication.ReadOnly = true;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.gvApplication.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.gvApplication.RowTemplate.Height = 35;
            this.gvApplication.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gvApplication.Size = new System.Drawing.Size(981, 546);
            this.gvApplication.TabIndex = 0;
            this.gvApplication.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gvApplication_CellClick);
            this.gvApplication.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gvApplication_CellContentClick);
            this.gvApplication.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.gvApplication_CellMouseEnter);
            this.gvApplication.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.gvApplication_RowPrePaint);
            this.gvApplication.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gvApplication_KeyDown);
            // 
            // tpSettings
            // 
            this.tpSettings.Controls.Add(this.lblLocalDbPath);
            this.tpSettings.Controls.Add(this.tableLayoutPanel1);
            this.tpSettings.Controls.Add(this.btnUpdateSettings);
            this.tpSettings.Location = new System.Drawing.Point(4, 22);
            this.tpSettings.Name = "tpSettings";
            this.tpSettings.Padding = new System.Windows.Forms.Padding(3);
            this.tpSettings.Size = new System.Drawing.Size(987, 600);
            this.tpSettings.TabIndex = 1;
            this.tpSettings.Text = "Impostazioni";
            this.tpSettings.UseVisualStyleBackColor = true;
            // 
            // lblLocalDbPath
            // 
            this.lblLocalDbPath.AutoSize = true;
            this.lblLocalDbPath.Location = new System.Drawing.Point(15, 140);
            this.lblLocalDbPath.Name = "lblLocalDbPath";
            this.lblLocalDbPath.Size = new System.Drawing.Size(35, 13);
            this.lblLocalDbPath.TabIndex = 14;
            this.lblLocalDbPath.Text = "label3";
            this.lblLocalDbPath.Visible = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 815F));
            this.tableLayoutPanel1.Controls.Add(this.txtFirebirdHost, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtWorkingSpaceDirectory, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtApiKey, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtFirebirdDirectory, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.label6, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 27);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(965, 104);
            this.tableLayoutPanel1.TabIndex = 13;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.Location = new System.Drawing.Point(3, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(144, 26);
            this.label2.TabIndex = 2;
            this.label2.Text = "API KEY (NotificationHub)";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFirebirdHost
            // 
            this.txtFirebirdHost.Location = new System.Drawing.Point(153, 29);
            this.txtFirebirdHost.Name = "txtFirebirdHost";
            this.txtFirebirdHost.Size = new System.Drawing.Size(809, 20);
            this.txtFirebirdHost.TabIndex = 6;
            // 
            // txtWorkingSpaceDirectory
            // 
            this.txtWorkingSpaceDirectory.Location = new System.Drawing.Point(153, 55);
            this.txtWorkingSpaceDirectory.Name = "txtWorkingSpaceDirectory";
            this.txtWorkingSpaceDirectory.ReadOnly = true;
            this.txtWorkingSpaceDirectory.Size = new System.Drawing.Size(809, 20);
            this.txtWorkingSpaceDirectory.TabIndex = 10;
            this.txtWorkingSpaceDirectory.Enter += new System.EventHandler(this.txtWorkingSpaceDirectory_Enter);
            // 
            // txtApiKey
            // 
            this.txtApiKey.Location = new System.Drawing.Point(153, 3);
            this.txtApiKey.Name = "txtApiKey";
            this.txtApiKey.Size = new System.Drawing.Size(809, 20);
            this.txtApiKey.TabIndex = 5;
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label5.Location = new System.Drawing.Point(3, 52);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(85, 26);
            this.label5.TabIndex = 9;
            this.label5.Text = "Cartella di lavoro";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.Location = new System.Drawing.Point(3, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 26);
            this.label1.TabIndex = 1;
            this.label1.Text = "Server DB";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFirebirdDirectory
            // 
            this.txtFirebirdDirectory.Location = new System.Drawing.Point(153, 81);
            this.txtFirebirdDirectory.Name = "txtFirebirdDirectory";
            this.txtFirebirdDirectory.ReadOnly = true;
            this.txtFirebirdDirectory.Size = new System.Drawing.Size(809, 20);
            this.txtFirebirdDirectory.TabIndex = 12;
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label6.Location = new System.Drawing.Point(3, 78);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(104, 26);
            this.label6.TabIndex = 11;
            this.label6.Text = "Firebird Bin Directory";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnUpdateSettings
            // 
            this.btnUpdateSettings.Location = new System.Drawing.Point(12, 159);
            this.btnUpdateSettings.Margin = new System.Windows.Forms.Padding(2);
            this.btnUpdateSettings.Name = "btnUpdateSettings";
            this.btnUpdateSettings.Size = new System.Drawing.Size(965, 28);
            this.btnUpdateSettings.TabIndex = 12;
            this.btnUpdateSettings.Text = "Salva modifiche";
            this.btnUpdateSettings.UseVisualStyleBackColor = true;
            this.btnUpdateSettings.Click += new System.EventHandler(this.btnUpdateSettings_Click);
            // 
            // tpDebug
            // 
            this.tpDebug.Controls.Add(this.btnShowRecoveryBackup);
            this.tpDebug.Controls.Add(this.cbxTestLevel);
            this.tpDebug.Controls.Add(this.btnBackup);
            this.tpDebug.Controls.Add(this.btnShowInsertProgram);
            this.tpDebug.Controls.Add(this.txtTestLicenseKey);
            this.tpDebug.Location = new System.Drawing.Point(4, 22);
            this.tpDebug.Name = "tpDebug";
            this.tpDebug.Padding = new System.Windows.Forms.Padding(3);
            this.tpDebug.Size = new System.Drawing.Size(987, 600);
            this.tpDebug.TabIndex = 2;
            this.tpDebug.Text = "Debug";
            this.tpDebug.UseVisualStyleBackColor = true;
            // 
            // btnShowRecoveryBackup
            // 
            this.btnShowRecoveryBackup.Location = new System.Drawing.Point(13, 152);
            this.btnShowRecoveryBackup.Margin = new System.Windows.Forms.Padding(2);
            this.btnShowRecoveryBackup.Name = "btnShowRecoveryBackup";
            this.btnShowRecoveryBackup.Size = new System.Drawing.Size(960, 28);
            this.btnShowRecoveryBackup.TabIndex = 14;
            this.btnShowRecoveryBackup.Text = "btnRecoveryBackup";
            this.btnShowRecoveryBackup.UseVisualStyleBackColor = true;
            this.btnShowRecoveryBackup.Click += new System.EventHandler(this.btnRecoveryBackup_Click);
            // 
            // cbxTestLevel
            // 
            this.cbxTestLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxTestLevel.FormattingEnabled = true;
            this.cbxTestLevel.Items.AddRange(new object[] {
            "0",
            "1",
            "2"});
            this.cbxTestLevel.Location = new System.Drawing.Point(13, 44);
            this.cbxTestLevel.Name = "cbxTestLevel";
            this.cbxTestLevel.Size = new System.Drawing.Size(187, 21);
            this.cbxTestLevel.TabIndex = 13;
            // 
            // btnBackup
            // 
            this.btnBackup.Location = new System.Drawing.Point(13, 73);
            this.btnBackup.Margin = new System.Windows.Forms.Padding(2);
            this.btnBackup.Name = "btnBackup";
            this.btnBackup.Size = new System.Drawing.Size(960, 28);
            this.btnBackup.TabIndex = 11;
            this.btnBackup.Text = "btnBackup";
            this.btnBackup.UseVisualStyleBackColor = true;
            this.btnBackup.Click += new System.EventHandler(this.btnBackup_Click);
            // 
            // btnShowInsertProgram
            // 
            this.btnShowInsertProgram.Location = new System.Drawing.Point(13, 111);
            this.btnShowInsertProgram.Margin = new System.Windows.Forms.Padding(2);
            this.btnShowInsertProgram.Name = "btnShowInsertProgram";
            this.btnShowInsertProgram.Size = new System.Drawing.Size(960, 28);
            this.btnShowInsertProgram.TabIndex = 10;
            this.btnShowInsertProgram.Text = "btnShowInsertProgram";
            this.btnShowInsertProgram.UseVisualStyleBackColor = true;
            this.btnShowInsertProgram.Click += new System.EventHandler(this.btnShowInsertProgram_Click);
            // 
            // txtTestLicenseKey
            // 
            this.txtTestLicenseKey.Location = new System.Drawing.Point(13, 12);
            this.txtTestLicenseKey.Name = "txtTestLicenseKey";
            this.txtTestLicenseKey.Size = new System.Drawing.Size(960, 20);
            this.txtTestLicenseKey.TabIndex = 5;
            this.txtTestLicenseKey.Text = "0000000000";
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(995, 626);
            this.Controls.Add(this.tabsControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.Text = "Cloud Backup";
            this.tabsControl.ResumeLayout(false);
            this.tpPrograms.ResumeLayout(false);
            this.panelLoading.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gvApplication)).EndInit();
            this.tpSettings.ResumeLayout(false);
            this.tpSettings.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tpDebug.ResumeLayout(false);
            this.tpDebug.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TabControl tabsControl;
        private System.Windows.Forms.TabPage tpPrograms;
        private System.Windows.Forms.TabPage tpSettings;
        private System.Windows.Forms.TabPage tpDebug;
        private System.Windows.Forms.TextBox txtTestLicenseKey;
        private System.Windows.Forms.Button btnShowInsertProgram;
        private System.Windows.Forms.DataGridView gvApplication;
        private System.Windows.Forms.Button btnAddApplication;
        private System.Windows.Forms.Button btnBackup;
        private System.Windows.Forms.Button btnUpdateSettings;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtApiKey;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtFirebirdDirectory;
        private System.Windows.Forms.ComboBox cbxTestLevel;
        private System.Windows.Forms.Button btnShowRecoveryBackup;
        private System.Windows.Forms.Button btnRestartService;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox txtFirebirdHost;
        private System.Windows.Forms.TextBox txtWorkingSpaceDirectory;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblLocalDbPath;
        private System.Windows.Forms.Button btnBackupLevelZero;
        private System.Windows.Forms.Panel panelLoading;
        private System.Windows.Forms.Label lblLoading;
        private System.Windows.Forms.ProgressBar progressBarLoading;
    }
}
