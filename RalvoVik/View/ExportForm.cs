/*
 * Collects export settings and exposes them through public fields that the caller reads after the
 * dialog closes. The constructor fills the output-type list with every OperationParam.ExportAs
 * value, then preselects the default held in m_objExportAs and the first naming convention.
 * Convert copies the choices into the fields only when the destination folder exists. Until then
 * the fields keep their initial values, so the caller should check m_IsConvertClicked or
 * DialogResult before using them.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SysFramework.Tools;
using RalvoVik.Classes;

namespace RalvoVik.View
{
    /// <summary>
    /// Export dialog of the older flow: destination folder, output type and file naming convention.
    /// </summary>
    public partial class ExportForm : Form
    {
        #region Variables

        private static readonly log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("ExportForm");
        const string CLASS_NAME = "ExportForm";
        private MainForm m_objMainForm = null;
        public string m_strDestFoldPath = null;
        public bool m_IsConvertClicked = false;
        public string m_strNamingConvention = null;
        public OperationParam.ExportAs m_objExportAs = OperationParam.ExportAs.PST_WithoutOutlook;
        /// <summary>
        /// This is an index into the naming-convention list filled by the designer. For example, 0
        /// is "Subject" and 7 is "Auto Increment".
        /// </summary>
        public int m_ConventionIndex = 0;

        #endregion

        #region Constructor

        public ExportForm(MainForm p_objMainForm, bool p_IsDemo)
        {
            const string METHOD_NAME = "ExportForm";
            InitializeComponent();
            try
            {
                m_objMainForm = p_objMainForm;
                // The demo notice is visible only when the caller passes true.
                m_lblDemo.Visible = p_IsDemo;
                foreach (OperationParam.ExportAs l_objExportAs in Enum.GetValues(typeof(OperationParam.ExportAs)))
                {
                    m_cmbExportAs.Items.Add(l_objExportAs);
                }
                // The list items are the enum values themselves, not strings, so selecting by
                // value finds the matching entry.
                m_cmbExportAs.SelectedItem = m_objExportAs;
                m_cmbNamingConvention.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME, ex);
            }
        }

        #endregion

        #region Events

        private void m_btnBrowse_Click(object sender, EventArgs e)
        {
            const string METHOD_NAME = "m_btnBrowse_Click";
            try
            {
                if (m_fbdDestination.ShowDialog() == DialogResult.OK)
                {
                    m_txtDestination.Text = m_fbdDestination.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME, ex);
            }
        }

        private void m_btnConvert_Click(object sender, EventArgs e)
        {
            const string METHOD_NAME = "m_btnConvert_Click";
            try
            {
                // The text box is read-only and only Browse fills it. This test therefore requires
                // a folder to have been picked and to still exist.
                if (!Directory.Exists(m_txtDestination.Text))
                {
                    SysUtil.ShowAlert(MessageClass.strAppTitle, "Please select the destination folder.", Choice.OK, IconType.Warning);
                    return;
                }
                m_strDestFoldPath = m_txtDestination.Text;
                // Only ExportAs values were added to this list, and the constructor preselects
                // one, so the cast gets an enum value.
                m_objExportAs = (OperationParam.ExportAs)m_cmbExportAs.SelectedItem;
                m_ConventionIndex = m_cmbNamingConvention.SelectedIndex;
                m_strNamingConvention = m_cmbNamingConvention.SelectedItem.ToString();
                // All result fields are set before the dialog closes, so a caller seeing this flag
                // true can rely on the others.
                m_IsConvertClicked = true;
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
