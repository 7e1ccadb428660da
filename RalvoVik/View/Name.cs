/*
 * Asks for a file name, trims it, and accepts it only when it is non-empty and contains no
 * character forbidden in file names. The caller reads m_strFileName after the dialog closes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SysFramework.Tools;
using RalvoVik.Classes;

namespace RalvoVik.View
{
    /// <summary>
    /// Dialog asking for the name of the new PST file; m_strFileName stays null when cancelled.
    /// </summary>
    public partial class Name : Form
    {
        #region Variables

        private static readonly log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("Name");
        const string CLASS_NAME = "Name";
        public string m_strFileName = null;

        #endregion

        #region Constructor

        public Name()
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        private void m_btnOK_Click(object sender, EventArgs e)
        {
            const string METHOD_NAME = "m_btnOK_Click";
            try
            {
                string l_strName = m_txtName.Text.Trim();
                // For example, "  backup  " is accepted as "backup". A name containing a path
                // separator, such as "a\b", is rejected on Windows.
                if (l_strName.Length == 0 || l_strName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    SysUtil.ShowAlert(MessageClass.strAppTitle, "Please enter a valid file name.", Choice.OK, IconType.Warning);
                    return;
                }
                // The name is stored exactly as trimmed, with no extension added here.
                m_strFileName = l_strName;
                // Rejected input returns earlier without closing, so the user can correct the
                // text.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME, ex);
            }
        }

        #endregion
    }
}
