using System.Windows.Forms;

namespace RalvoVik.View
{
    /// <summary>
    /// Add-file view of the older presenter constructor.
    /// </summary>
    public partial class AddFileForm : Form
    {
        #region Constructor

        public AddFileForm()
        {
            InitializeComponent();
        }

        #endregion
    }
}
