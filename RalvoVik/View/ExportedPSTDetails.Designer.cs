namespace RalvoVik.View
{
    partial class ExportedPSTDetails
    {
        #region Designer Variables

        private System.ComponentModel.IContainer components = null;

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
            this.SuspendLayout();
            // 
            // ExportedPSTDetails
            // 
            this.ClientSize = new System.Drawing.Size(480, 300);
            this.Name = "ExportedPSTDetails";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Exported PST Details";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
