namespace RalvoVik.View
{
    partial class ContactFields
    {
        #region Designer Variables

        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.CheckBox Comapny_checkbox;
        public System.Windows.Forms.CheckBox Emailid_checkbox;
        public System.Windows.Forms.CheckBox Emailid2_Ckeckbox;
        public System.Windows.Forms.CheckBox Emailid3_checkbox;
        public System.Windows.Forms.CheckBox Fileas_checkbox;
        public System.Windows.Forms.CheckBox IMAddress_checkbox;
        public System.Windows.Forms.CheckBox FN_checkbox;
        public System.Windows.Forms.CheckBox LN_checkbox;
        public System.Windows.Forms.CheckBox checkBox_GrpMember;
        public System.Windows.Forms.CheckBox checkBox_GrpName;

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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.Comapny_checkbox = new System.Windows.Forms.CheckBox();
            this.Emailid_checkbox = new System.Windows.Forms.CheckBox();
            this.Emailid2_Ckeckbox = new System.Windows.Forms.CheckBox();
            this.Emailid3_checkbox = new System.Windows.Forms.CheckBox();
            this.Fileas_checkbox = new System.Windows.Forms.CheckBox();
            this.IMAddress_checkbox = new System.Windows.Forms.CheckBox();
            this.FN_checkbox = new System.Windows.Forms.CheckBox();
            this.LN_checkbox = new System.Windows.Forms.CheckBox();
            this.checkBox_GrpMember = new System.Windows.Forms.CheckBox();
            this.checkBox_GrpName = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // check boxes
            // 
            this.InitializeCheckBox(this.FN_checkbox, "FN_checkbox", "First Name", 16, 12);
            this.InitializeCheckBox(this.LN_checkbox, "LN_checkbox", "Last Name", 16, 40);
            this.InitializeCheckBox(this.Fileas_checkbox, "Fileas_checkbox", "File As", 16, 68);
            this.InitializeCheckBox(this.Comapny_checkbox, "Comapny_checkbox", "Company", 16, 96);
            this.InitializeCheckBox(this.IMAddress_checkbox, "IMAddress_checkbox", "IM Address", 16, 124);
            this.InitializeCheckBox(this.Emailid_checkbox, "Emailid_checkbox", "Email ID", 150, 12);
            this.InitializeCheckBox(this.Emailid2_Ckeckbox, "Emailid2_Ckeckbox", "Email ID 2", 150, 40);
            this.InitializeCheckBox(this.Emailid3_checkbox, "Emailid3_checkbox", "Email ID 3", 150, 68);
            this.InitializeCheckBox(this.checkBox_GrpName, "checkBox_GrpName", "Group Name", 150, 96);
            this.InitializeCheckBox(this.checkBox_GrpMember, "checkBox_GrpMember", "Group Members", 150, 124);
            // 
            // ContactFields
            // 
            this.Name = "ContactFields";
            this.Size = new System.Drawing.Size(296, 176);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void InitializeCheckBox(System.Windows.Forms.CheckBox p_chkBox, string p_strName, string p_strText, int p_X, int p_Y)
        {
            p_chkBox.AutoSize = true;
            p_chkBox.Location = new System.Drawing.Point(p_X, p_Y);
            p_chkBox.Name = p_strName;
            p_chkBox.Text = p_strText;
            p_chkBox.UseVisualStyleBackColor = true;
            this.Controls.Add(p_chkBox);
        }

        #endregion
    }
}
