namespace RalvoVik.View
{
    partial class Splash_Screen
    {
        #region Designer Variables

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_lblAppName;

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
            this.m_lblAppName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_lblAppName
            // 
            this.m_lblAppName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lblAppName.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.m_lblAppName.Name = "m_lblAppName";
            this.m_lblAppName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Splash_Screen
            // 
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(420, 200);
            this.Controls.Add(this.m_lblAppName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.ControlBox = false;
            this.Name = "Splash_Screen";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
