namespace RalvoVik.View
{
    partial class DateRange
    {
        #region Designer Variables

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_lblStartDate;
        private System.Windows.Forms.Label m_lblEndDate;
        private System.Windows.Forms.DateTimePicker m_dtpStartDate;
        private System.Windows.Forms.DateTimePicker m_dtpEndDate;
        private System.Windows.Forms.Button m_btnAdd;
        private System.Windows.Forms.Button m_btnClose;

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
            this.m_lblStartDate = new System.Windows.Forms.Label();
            this.m_lblEndDate = new System.Windows.Forms.Label();
            this.m_dtpStartDate = new System.Windows.Forms.DateTimePicker();
            this.m_dtpEndDate = new System.Windows.Forms.DateTimePicker();
            this.m_btnAdd = new System.Windows.Forms.Button();
            this.m_btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_lblStartDate
            // 
            this.m_lblStartDate.AutoSize = true;
            this.m_lblStartDate.Location = new System.Drawing.Point(12, 18);
            this.m_lblStartDate.Name = "m_lblStartDate";
            this.m_lblStartDate.Text = "Start Date:";
            // 
            // m_dtpStartDate
            // 
            this.m_dtpStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.m_dtpStartDate.Location = new System.Drawing.Point(90, 14);
            this.m_dtpStartDate.Name = "m_dtpStartDate";
            this.m_dtpStartDate.Size = new System.Drawing.Size(160, 20);
            this.m_dtpStartDate.TabIndex = 0;
            // 
            // m_lblEndDate
            // 
            this.m_lblEndDate.AutoSize = true;
            this.m_lblEndDate.Location = new System.Drawing.Point(12, 52);
            this.m_lblEndDate.Name = "m_lblEndDate";
            this.m_lblEndDate.Text = "End Date:";
            // 
            // m_dtpEndDate
            // 
            this.m_dtpEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.m_dtpEndDate.Location = new System.Drawing.Point(90, 48);
            this.m_dtpEndDate.Name = "m_dtpEndDate";
            this.m_dtpEndDate.Size = new System.Drawing.Size(160, 20);
            this.m_dtpEndDate.TabIndex = 1;
            // 
            // m_btnAdd
            // 
            this.m_btnAdd.Location = new System.Drawing.Point(94, 86);
            this.m_btnAdd.Name = "m_btnAdd";
            this.m_btnAdd.Size = new System.Drawing.Size(75, 26);
            this.m_btnAdd.TabIndex = 2;
            this.m_btnAdd.Text = "Add";
            this.m_btnAdd.UseVisualStyleBackColor = true;
            this.m_btnAdd.Click += new System.EventHandler(this.m_btnAdd_Click);
            // 
            // m_btnClose
            // 
            this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnClose.Location = new System.Drawing.Point(175, 86);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(75, 26);
            this.m_btnClose.TabIndex = 3;
            this.m_btnClose.Text = "Close";
            this.m_btnClose.UseVisualStyleBackColor = true;
            // 
            // DateRange
            // 
            this.AcceptButton = this.m_btnAdd;
            this.CancelButton = this.m_btnClose;
            this.ClientSize = new System.Drawing.Size(264, 124);
            this.Controls.Add(this.m_lblStartDate);
            this.Controls.Add(this.m_dtpStartDate);
            this.Controls.Add(this.m_lblEndDate);
            this.Controls.Add(this.m_dtpEndDate);
            this.Controls.Add(this.m_btnAdd);
            this.Controls.Add(this.m_btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DateRange";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Date Range";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
