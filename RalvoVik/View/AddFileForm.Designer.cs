namespace RalvoVik.View
{
    partial class AddFileForm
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
            // AddFileForm
            // 
            this.ClientSize = new System.Drawing.Size(400, 200);
            this.Name = "AddFileForm";
            this.Text = "Add File";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
