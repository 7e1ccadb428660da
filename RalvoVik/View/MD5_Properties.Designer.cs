namespace RalvoVik.View
{
    partial class MD5_Properties
    {
        #region Designer Variables

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel2;
        internal System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox m_chkTo;
        private System.Windows.Forms.CheckBox m_chkFrom;
        private System.Windows.Forms.CheckBox m_chkCC;
        private System.Windows.Forms.CheckBox m_chkBCC;
        private System.Windows.Forms.CheckBox m_chkSubject;
        private System.Windows.Forms.CheckBox m_chkBody;
        private System.Windows.Forms.CheckBox m_chkAttachment;
        private System.Windows.Forms.CheckBox m_chkTransportHeader;
        private System.Windows.Forms.CheckBox m_chkMessageID;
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
            this.panel2 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_chkTo = new System.Windows.Forms.CheckBox();
            this.m_chkFrom = new System.Windows.Forms.CheckBox();
            this.m_chkCC = new System.Windows.Forms.CheckBox();
            this.m_chkBCC = new System.Windows.Forms.CheckBox();
            this.m_chkSubject = new System.Windows.Forms.CheckBox();
            this.m_chkBody = new System.Windows.Forms.CheckBox();
            this.m_chkAttachment = new System.Windows.Forms.CheckBox();
            this.m_chkTransportHeader = new System.Windows.Forms.CheckBox();
            this.m_chkMessageID = new System.Windows.Forms.CheckBox();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.panel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // check boxes
            // 
            this.InitializeCheckBox(this.m_chkTo, "m_chkTo", "To", 16, 24);
            this.InitializeCheckBox(this.m_chkFrom, "m_chkFrom", "From", 16, 52);
            this.InitializeCheckBox(this.m_chkCC, "m_chkCC", "CC", 16, 80);
            this.InitializeCheckBox(this.m_chkBCC, "m_chkBCC", "BCC", 16, 108);
            this.InitializeCheckBox(this.m_chkSubject, "m_chkSubject", "Subject", 16, 136);
            this.InitializeCheckBox(this.m_chkBody, "m_chkBody", "Body", 150, 24);
            this.InitializeCheckBox(this.m_chkAttachment, "m_chkAttachment", "Attachment", 150, 52);
            this.InitializeCheckBox(this.m_chkTransportHeader, "m_chkTransportHeader", "Transport Header", 150, 80);
            this.InitializeCheckBox(this.m_chkMessageID, "m_chkMessageID", "Message ID", 150, 108);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_chkTo);
            this.groupBox1.Controls.Add(this.m_chkFrom);
            this.groupBox1.Controls.Add(this.m_chkCC);
            this.groupBox1.Controls.Add(this.m_chkBCC);
            this.groupBox1.Controls.Add(this.m_chkSubject);
            this.groupBox1.Controls.Add(this.m_chkBody);
            this.groupBox1.Controls.Add(this.m_chkAttachment);
            this.groupBox1.Controls.Add(this.m_chkTransportHeader);
            this.groupBox1.Controls.Add(this.m_chkMessageID);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Compare mails by";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Location = new System.Drawing.Point(12, 12);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(296, 176);
            this.panel2.TabIndex = 0;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Location = new System.Drawing.Point(152, 198);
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
            this.m_btnCancel.Location = new System.Drawing.Point(233, 198);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 26);
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // MD5_Properties
            // 
            this.AcceptButton = this.m_btnOK;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(320, 236);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MD5_Properties";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Duplicate Criteria";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MD5_Properties_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void InitializeCheckBox(System.Windows.Forms.CheckBox p_chkBox, string p_strName, string p_strText, int p_X, int p_Y)
        {
            p_chkBox.AutoSize = true;
            p_chkBox.Location = new System.Drawing.Point(p_X, p_Y);
            p_chkBox.Name = p_strName;
            p_chkBox.Text = p_strText;
            p_chkBox.UseVisualStyleBackColor = true;
        }

        #endregion
    }
}
