namespace RalvoVik.View
{
    partial class ExportForm
    {
        #region Designer Variables

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_lblDestination;
        private System.Windows.Forms.TextBox m_txtDestination;
        private System.Windows.Forms.Button m_btnBrowse;
        private System.Windows.Forms.Label m_lblExportAs;
        private System.Windows.Forms.ComboBox m_cmbExportAs;
        private System.Windows.Forms.Label m_lblNamingConvention;
        private System.Windows.Forms.ComboBox m_cmbNamingConvention;
        private System.Windows.Forms.Label m_lblDemo;
        private System.Windows.Forms.Button m_btnConvert;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.FolderBrowserDialog m_fbdDestination;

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
            this.m_lblDestination = new System.Windows.Forms.Label();
            this.m_txtDestination = new System.Windows.Forms.TextBox();
            this.m_btnBrowse = new System.Windows.Forms.Button();
            this.m_lblExportAs = new System.Windows.Forms.Label();
            this.m_cmbExportAs = new System.Windows.Forms.ComboBox();
            this.m_lblNamingConvention = new System.Windows.Forms.Label();
            this.m_cmbNamingConvention = new System.Windows.Forms.ComboBox();
            this.m_lblDemo = new System.Windows.Forms.Label();
            this.m_btnConvert = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_fbdDestination = new System.Windows.Forms.FolderBrowserDialog();
            this.SuspendLayout();
            // 
            // m_lblDestination
            // 
            this.m_lblDestination.AutoSize = true;
            this.m_lblDestination.Location = new System.Drawing.Point(12, 18);
            this.m_lblDestination.Name = "m_lblDestination";
            this.m_lblDestination.Text = "Destination:";
            // 
            // m_txtDestination
            // 
            this.m_txtDestination.Location = new System.Drawing.Point(130, 15);
            this.m_txtDestination.Name = "m_txtDestination";
            this.m_txtDestination.ReadOnly = true;
            this.m_txtDestination.Size = new System.Drawing.Size(250, 20);
            this.m_txtDestination.TabIndex = 0;
            // 
            // m_btnBrowse
            // 
            this.m_btnBrowse.Location = new System.Drawing.Point(386, 13);
            this.m_btnBrowse.Name = "m_btnBrowse";
            this.m_btnBrowse.Size = new System.Drawing.Size(82, 24);
            this.m_btnBrowse.TabIndex = 1;
            this.m_btnBrowse.Text = "Browse...";
            this.m_btnBrowse.UseVisualStyleBackColor = true;
            this.m_btnBrowse.Click += new System.EventHandler(this.m_btnBrowse_Click);
            // 
            // m_lblExportAs
            // 
            this.m_lblExportAs.AutoSize = true;
            this.m_lblExportAs.Location = new System.Drawing.Point(12, 52);
            this.m_lblExportAs.Name = "m_lblExportAs";
            this.m_lblExportAs.Text = "Export as:";
            // 
            // m_cmbExportAs
            // 
            this.m_cmbExportAs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbExportAs.Location = new System.Drawing.Point(130, 49);
            this.m_cmbExportAs.Name = "m_cmbExportAs";
            this.m_cmbExportAs.Size = new System.Drawing.Size(250, 21);
            this.m_cmbExportAs.TabIndex = 2;
            // 
            // m_lblNamingConvention
            // 
            this.m_lblNamingConvention.AutoSize = true;
            this.m_lblNamingConvention.Location = new System.Drawing.Point(12, 86);
            this.m_lblNamingConvention.Name = "m_lblNamingConvention";
            this.m_lblNamingConvention.Text = "Naming convention:";
            // 
            // m_cmbNamingConvention
            // 
            this.m_cmbNamingConvention.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbNamingConvention.Items.AddRange(new object[] { "Subject", "Subject_DD_MM_YYYY", "From_Subject_YYYY_MM_DD",
                "DD_MM_YYYY_From_Subject", "YYYY_MM_DD_From_Subject", "MM_DD_YYYY_Subject_From", "YYYY_MM_DD_Subject", "Auto Increment" });
            this.m_cmbNamingConvention.Location = new System.Drawing.Point(130, 83);
            this.m_cmbNamingConvention.Name = "m_cmbNamingConvention";
            this.m_cmbNamingConvention.Size = new System.Drawing.Size(250, 21);
            this.m_cmbNamingConvention.TabIndex = 3;
            // 
            // m_lblDemo
            // 
            this.m_lblDemo.AutoSize = true;
            this.m_lblDemo.Location = new System.Drawing.Point(12, 120);
            this.m_lblDemo.Name = "m_lblDemo";
            this.m_lblDemo.Text = "Demo version exports only 15 items of each folder.";
            // 
            // m_btnConvert
            // 
            this.m_btnConvert.Location = new System.Drawing.Point(312, 146);
            this.m_btnConvert.Name = "m_btnConvert";
            this.m_btnConvert.Size = new System.Drawing.Size(75, 26);
            this.m_btnConvert.TabIndex = 4;
            this.m_btnConvert.Text = "Convert";
            this.m_btnConvert.UseVisualStyleBackColor = true;
            this.m_btnConvert.Click += new System.EventHandler(this.m_btnConvert_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(393, 146);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 26);
            this.m_btnCancel.TabIndex = 5;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // ExportForm
            // 
            this.AcceptButton = this.m_btnConvert;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(480, 184);
            this.Controls.Add(this.m_lblDestination);
            this.Controls.Add(this.m_txtDestination);
            this.Controls.Add(this.m_btnBrowse);
            this.Controls.Add(this.m_lblExportAs);
            this.Controls.Add(this.m_cmbExportAs);
            this.Controls.Add(this.m_lblNamingConvention);
            this.Controls.Add(this.m_cmbNamingConvention);
            this.Controls.Add(this.m_lblDemo);
            this.Controls.Add(this.m_btnConvert);
            this.Controls.Add(this.m_btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
