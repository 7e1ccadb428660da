namespace RalvoVik.View
{
    partial class SearchFilesForm
    {
        #region Designer Variables

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RadioButton m_rdoAllDrives;
        private System.Windows.Forms.RadioButton m_rdoFolder;
        private System.Windows.Forms.TextBox m_txtFolder;
        private System.Windows.Forms.Button m_btnBrowse;
        private System.Windows.Forms.Button m_btnSearch;
        private System.Windows.Forms.Button m_btnStop;
        private System.Windows.Forms.DataGridView m_dgvFiles;
        private System.Windows.Forms.Label m_lblStatus;
        private System.Windows.Forms.Button m_btnAdd;
        private System.Windows.Forms.Button m_btnClose;
        private System.Windows.Forms.FolderBrowserDialog m_fbdFolder;
        private System.ComponentModel.BackgroundWorker m_bgwSearch;

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.m_rdoAllDrives = new System.Windows.Forms.RadioButton();
            this.m_rdoFolder = new System.Windows.Forms.RadioButton();
            this.m_txtFolder = new System.Windows.Forms.TextBox();
            this.m_btnBrowse = new System.Windows.Forms.Button();
            this.m_btnSearch = new System.Windows.Forms.Button();
            this.m_btnStop = new System.Windows.Forms.Button();
            this.m_dgvFiles = new System.Windows.Forms.DataGridView();
            this.m_lblStatus = new System.Windows.Forms.Label();
            this.m_btnAdd = new System.Windows.Forms.Button();
            this.m_btnClose = new System.Windows.Forms.Button();
            this.m_fbdFolder = new System.Windows.Forms.FolderBrowserDialog();
            this.m_bgwSearch = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvFiles)).BeginInit();
            this.SuspendLayout();
            // 
            // m_rdoAllDrives
            // 
            this.m_rdoAllDrives.AutoSize = true;
            this.m_rdoAllDrives.Checked = true;
            this.m_rdoAllDrives.Location = new System.Drawing.Point(12, 12);
            this.m_rdoAllDrives.Name = "m_rdoAllDrives";
            this.m_rdoAllDrives.TabIndex = 0;
            this.m_rdoAllDrives.TabStop = true;
            this.m_rdoAllDrives.Text = "Search all drives";
            // 
            // m_rdoFolder
            // 
            this.m_rdoFolder.AutoSize = true;
            this.m_rdoFolder.Location = new System.Drawing.Point(12, 40);
            this.m_rdoFolder.Name = "m_rdoFolder";
            this.m_rdoFolder.TabIndex = 1;
            this.m_rdoFolder.Text = "Search in folder:";
            // 
            // m_txtFolder
            // 
            this.m_txtFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtFolder.Location = new System.Drawing.Point(130, 39);
            this.m_txtFolder.Name = "m_txtFolder";
            this.m_txtFolder.ReadOnly = true;
            this.m_txtFolder.Size = new System.Drawing.Size(370, 20);
            this.m_txtFolder.TabIndex = 2;
            // 
            // m_btnBrowse
            // 
            this.m_btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnBrowse.Location = new System.Drawing.Point(506, 37);
            this.m_btnBrowse.Name = "m_btnBrowse";
            this.m_btnBrowse.Size = new System.Drawing.Size(82, 24);
            this.m_btnBrowse.TabIndex = 3;
            this.m_btnBrowse.Text = "Browse...";
            this.m_btnBrowse.UseVisualStyleBackColor = true;
            this.m_btnBrowse.Click += new System.EventHandler(this.m_btnBrowse_Click);
            // 
            // m_btnSearch
            // 
            this.m_btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnSearch.Location = new System.Drawing.Point(426, 8);
            this.m_btnSearch.Name = "m_btnSearch";
            this.m_btnSearch.Size = new System.Drawing.Size(75, 24);
            this.m_btnSearch.TabIndex = 4;
            this.m_btnSearch.Text = "Search";
            this.m_btnSearch.UseVisualStyleBackColor = true;
            this.m_btnSearch.Click += new System.EventHandler(this.m_btnSearch_Click);
            // 
            // m_btnStop
            // 
            this.m_btnStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnStop.Enabled = false;
            this.m_btnStop.Location = new System.Drawing.Point(513, 8);
            this.m_btnStop.Name = "m_btnStop";
            this.m_btnStop.Size = new System.Drawing.Size(75, 24);
            this.m_btnStop.TabIndex = 5;
            this.m_btnStop.Text = "Stop";
            this.m_btnStop.UseVisualStyleBackColor = true;
            this.m_btnStop.Click += new System.EventHandler(this.m_btnStop_Click);
            // 
            // m_dgvFiles
            // 
            this.m_dgvFiles.AllowUserToAddRows = false;
            this.m_dgvFiles.AllowUserToDeleteRows = false;
            this.m_dgvFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvFiles.AutoGenerateColumns = false;
            this.m_dgvFiles.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.m_dgvFiles.Location = new System.Drawing.Point(12, 70);
            this.m_dgvFiles.Name = "m_dgvFiles";
            this.m_dgvFiles.RowHeadersVisible = false;
            this.m_dgvFiles.Size = new System.Drawing.Size(576, 296);
            this.m_dgvFiles.TabIndex = 6;
            // 
            // m_lblStatus
            // 
            this.m_lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_lblStatus.AutoSize = true;
            this.m_lblStatus.Location = new System.Drawing.Point(12, 382);
            this.m_lblStatus.Name = "m_lblStatus";
            // 
            // m_btnAdd
            // 
            this.m_btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnAdd.Location = new System.Drawing.Point(426, 376);
            this.m_btnAdd.Name = "m_btnAdd";
            this.m_btnAdd.Size = new System.Drawing.Size(75, 26);
            this.m_btnAdd.TabIndex = 7;
            this.m_btnAdd.Text = "Add Files";
            this.m_btnAdd.UseVisualStyleBackColor = true;
            this.m_btnAdd.Click += new System.EventHandler(this.m_btnAdd_Click);
            // 
            // m_btnClose
            // 
            this.m_btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnClose.Location = new System.Drawing.Point(513, 376);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(75, 26);
            this.m_btnClose.TabIndex = 8;
            this.m_btnClose.Text = "Close";
            this.m_btnClose.UseVisualStyleBackColor = true;
            // 
            // m_bgwSearch
            // 
            this.m_bgwSearch.WorkerReportsProgress = true;
            this.m_bgwSearch.WorkerSupportsCancellation = true;
            this.m_bgwSearch.DoWork += new System.ComponentModel.DoWorkEventHandler(this.m_bgwSearch_DoWork);
            this.m_bgwSearch.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.m_bgwSearch_ProgressChanged);
            this.m_bgwSearch.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.m_bgwSearch_RunWorkerCompleted);
            // 
            // SearchFilesForm
            // 
            this.CancelButton = this.m_btnClose;
            this.ClientSize = new System.Drawing.Size(600, 414);
            this.Controls.Add(this.m_rdoAllDrives);
            this.Controls.Add(this.m_rdoFolder);
            this.Controls.Add(this.m_txtFolder);
            this.Controls.Add(this.m_btnBrowse);
            this.Controls.Add(this.m_btnSearch);
            this.Controls.Add(this.m_btnStop);
            this.Controls.Add(this.m_dgvFiles);
            this.Controls.Add(this.m_lblStatus);
            this.Controls.Add(this.m_btnAdd);
            this.Controls.Add(this.m_btnClose);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(480, 300);
            this.Name = "SearchFilesForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Search Outlook Data Files";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SearchFilesForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvFiles)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
