namespace CloudDataRecovery
{
    partial class frmRecoveryDatabase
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
            this.lblYear = new System.Windows.Forms.Label();
            this.cbxYear = new System.Windows.Forms.ComboBox();
            this.gvBackups = new System.Windows.Forms.DataGridView();
            this.btnRecovery = new System.Windows.Forms.Button();
            this.lblResult = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gvBackups)).BeginInit();
            this.SuspendLayout();
            // 
            // lblYear
            // 
            this.lblYear.Location = new System.Drawing.Point(12, 15);
            this.lblYear.Name = "lblYear";
            this.lblYear.Size = new System.Drawing.Size(40, 20);
            this.lblYear.Text = "Anno";
            // 
            // cbxYear
            // 
            this.cbxYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxYear.Location = new System.Drawing.Point(60, 12);
            this.cbxYear.Name = "cbxYear";
            this.cbxYear.Size = new System.Drawing.Size(120, 21);
            this.cbxYear.TabIndex = 1;
            this.cbxYear.SelectedIndexChanged += new System.EventHandler(this.cbxYear_SelectedIndexChanged);
            // 
            // gvBackups
            // 
            this.gvBackups.AllowUserToAddRows = false;
            this.gvBackups.AllowUserToDeleteRows = false;
            this.gvBackups.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gvBackups.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gvBackups.Location = new System.Drawing.Point(12, 45);
            this.gvBackups.MultiSelect = false;
            this.gvBackups.Name = "gvBackups";
            this.gvBackups.ReadOnly = true;
            this.gvBackups.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gvBackups.Size = new System.Drawing.Size(660, 300);
            this.gvBackups.TabIndex = 2;
            // 
            // btnRecovery
            // 
            this.btnRecovery.Location = new System.Drawing.Point(12, 355);
            this.btnRecovery.Name = "btnRecovery";
            this.btnRecovery.Size = new System.Drawing.Size(660, 30);
            this.btnRecovery.TabIndex = 3;
            this.btnRecovery.Text = "Ripristina database";
            this.btnRecovery.UseVisualStyleBackColor = true;
            this.btnRecovery.Click += new System.EventHandler(this.btnRecovery_Click);
            // 
            // lblResult
            // 
            this.lblResult.Location = new System.Drawing.Point(12, 395);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new System.Drawing.Size(660, 40);
            this.lblResult.TabIndex = 4;
            // 
            // frmRecoveryDatabase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 445);
            this.Controls.Add(this.lblYear);
            this.Controls.Add(this.cbxYear);
            this.Controls.Add(this.gvBackups);
            this.Controls.Add(this.btnRecovery);
            this.Controls.Add(this.lblResult);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRecoveryDatabase";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.frmRecoveryDatabase_Load);
            this.Text = "Ripristino database";
            ((System.ComponentModel.ISupportInitialize)(this.gvBackups)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label lblYear;
        private System.Windows.Forms.ComboBox cbxYear;
        private System.Windows.Forms.DataGridView gvBackups;
        private System.Windows.Forms.Button btnRecovery;
        private System.Windows.Forms.Label lblResult;
    }
}
