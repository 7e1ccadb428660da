namespace RalvoVik.View
{
    partial class RemoveDuplicateOptionForm
    {
        #region Designer Variables

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl m_tabCriteria;
        private System.Windows.Forms.TabPage m_tpMail;
        private System.Windows.Forms.TabPage m_tpContact;
        private System.Windows.Forms.TabPage m_tpCalendar;
        private System.Windows.Forms.TabPage m_tpTask;
        private System.Windows.Forms.TabPage m_tpNotes;
        private System.Windows.Forms.TabPage m_tpJournal;
        private System.Windows.Forms.CheckBox m_chkMail;
        private System.Windows.Forms.CheckBox m_chkContact;
        private System.Windows.Forms.CheckBox m_chkCalendar;
        private System.Windows.Forms.CheckBox m_chkTask;
        private System.Windows.Forms.CheckBox m_chkNotes;
        private System.Windows.Forms.CheckBox m_chkJournal;
        private System.Windows.Forms.CheckedListBox m_clbMail;
        private System.Windows.Forms.CheckedListBox m_clbContact;
        private System.Windows.Forms.CheckedListBox m_clbCalendar;
        private System.Windows.Forms.CheckedListBox m_clbTask;
        private System.Windows.Forms.CheckedListBox m_clbNotes;
        private System.Windows.Forms.CheckedListBox m_clbJournal;
        private System.Windows.Forms.Button m_btnOK;
        private System.Windows.Forms.Button m_btnCancel;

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
            this.m_tabCriteria = new System.Windows.Forms.TabControl();
            this.m_tpMail = new System.Windows.Forms.TabPage();
            this.m_tpContact = new System.Windows.Forms.TabPage();
            this.m_tpCalendar = new System.Windows.Forms.TabPage();
            this.m_tpTask = new System.Windows.Forms.TabPage();
            this.m_tpNotes = new System.Windows.Forms.TabPage();
            this.m_tpJournal = new System.Windows.Forms.TabPage();
            this.m_chkMail = new System.Windows.Forms.CheckBox();
            this.m_chkContact = new System.Windows.Forms.CheckBox();
            this.m_chkCalendar = new System.Windows.Forms.CheckBox();
            this.m_chkTask = new System.Windows.Forms.CheckBox();
            this.m_chkNotes = new System.Windows.Forms.CheckBox();
            this.m_chkJournal = new System.Windows.Forms.CheckBox();
            this.m_clbMail = new System.Windows.Forms.CheckedListBox();
            this.m_clbContact = new System.Windows.Forms.CheckedListBox();
            this.m_clbCalendar = new System.Windows.Forms.CheckedListBox();
            this.m_clbTask = new System.Windows.Forms.CheckedListBox();
            this.m_clbNotes = new System.Windows.Forms.CheckedListBox();
            this.m_clbJournal = new System.Windows.Forms.CheckedListBox();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_tabCriteria.SuspendLayout();
            this.SuspendLayout();
            // 
            // pages
            // 
            this.InitializePage(this.m_tpMail, this.m_chkMail, this.m_clbMail, "Mail", "Mail", new string[] { "Subject", "Body", "To", "From", "CC", "Attachment",
                "Sender Name", "Internet Message ID", "Sent Date", "BCC", "Recipient Name", "Transport Message Header", "Sender Email", "Billing Information" });
            this.InitializePage(this.m_tpContact, this.m_chkContact, this.m_clbContact, "Contact", "Contacts", new string[] { "Subject", "Full Name", "Mailing Address",
                "Mobile Number", "Job Title", "Category", "Company", "Birthday", "Business Address", "Home Phone", "Business Phone Number",
                "Business Fax Number", "Location", "Billing Information" });
            this.InitializePage(this.m_tpCalendar, this.m_chkCalendar, this.m_clbCalendar, "Calendar", "Calendar", new string[] { "Subject", "Start Date", "End Date",
                "Attachment", "Categories", "To", "CC", "BCC", "Sender Name", "Location", "Billing Information", "Companies", "Creation Time",
                "Last Modification Time" });
            this.InitializePage(this.m_tpTask, this.m_chkTask, this.m_clbTask, "Task", "Tasks", new string[] { "Subject", "Start Date", "Due Date", "Company",
                "Categories", "Body", "Status", "Attachment", "Actual Work", "Billing Information", "Conversation Index", "Creation Time",
                "Conversation Topic", "Last Modification Time" });
            this.InitializePage(this.m_tpNotes, this.m_chkNotes, this.m_clbNotes, "Notes", "Notes", new string[] { "Subject", "Body", "Category", "Creation Time", "Size" });
            this.InitializePage(this.m_tpJournal, this.m_chkJournal, this.m_clbJournal, "Journal", "Journal", new string[] { "Subject", "Start", "Attachment", "Body",
                "Category", "Entry Type", "Company", "Billing Information", "End", "Last Modification Time", "Creation Time", "Conversation Topic" });
            // 
            // m_tabCriteria
            // 
            this.m_tabCriteria.Controls.Add(this.m_tpMail);
            this.m_tabCriteria.Controls.Add(this.m_tpContact);
            this.m_tabCriteria.Controls.Add(this.m_tpCalendar);
            this.m_tabCriteria.Controls.Add(this.m_tpTask);
            this.m_tabCriteria.Controls.Add(this.m_tpNotes);
            this.m_tabCriteria.Controls.Add(this.m_tpJournal);
            this.m_tabCriteria.Location = new System.Drawing.Point(12, 12);
            this.m_tabCriteria.Name = "m_tabCriteria";
            this.m_tabCriteria.SelectedIndex = 0;
            this.m_tabCriteria.Size = new System.Drawing.Size(400, 330);
            this.m_tabCriteria.TabIndex = 0;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Location = new System.Drawing.Point(256, 352);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(75, 26);
            this.m_btnOK.TabIndex = 1;
            this.m_btnOK.Text = "OK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(337, 352);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 26);
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // RemoveDuplicateOptionForm
            // 
            this.AcceptButton = this.m_btnOK;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(424, 390);
            this.Controls.Add(this.m_tabCriteria);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RemoveDuplicateOptionForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Remove Duplicate Criteria";
            this.m_tabCriteria.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void InitializePage(System.Windows.Forms.TabPage p_tpPage, System.Windows.Forms.CheckBox p_chkKind,
            System.Windows.Forms.CheckedListBox p_clbFields, string p_strKey, string p_strKind, string[] p_arrFields)
        {
            p_tpPage.Name = "m_tp" + p_strKey;
            p_chkKind.Name = "m_chk" + p_strKey;
            p_clbFields.Name = "m_clb" + p_strKey;
            p_chkKind.AutoSize = true;
            p_chkKind.Location = new System.Drawing.Point(8, 8);
            p_chkKind.Tag = p_clbFields;
            p_chkKind.Text = "Find duplicate " + p_strKind.ToLower() + " by the fields ticked below";
            p_chkKind.CheckedChanged += new System.EventHandler(this.KindCheckBox_CheckedChanged);
            p_clbFields.CheckOnClick = true;
            p_clbFields.Items.AddRange(p_arrFields);
            p_clbFields.Location = new System.Drawing.Point(8, 34);
            p_clbFields.Size = new System.Drawing.Size(376, 260);
            p_tpPage.Controls.Add(p_chkKind);
            p_tpPage.Controls.Add(p_clbFields);
            p_tpPage.Padding = new System.Windows.Forms.Padding(3);
            p_tpPage.Text = p_strKind;
            p_tpPage.UseVisualStyleBackColor = true;
        }

        #endregion
    }
}
