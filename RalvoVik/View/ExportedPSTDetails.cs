using System.Windows.Forms;

namespace RalvoVik.View
{
    /// <summary>
    /// Window for the details of the exported PST files, created with the main form.
    /// </summary>
    public partial class ExportedPSTDetails : Form
    {
        #region Variables

        private MainForm m_objMainForm = null;

        #endregion

        #region Constructor

        public ExportedPSTDetails(MainForm p_objMainForm)
        {
            InitializeComponent();
            m_objMainForm = p_objMainForm;
        }

        #endregion
    }
}
