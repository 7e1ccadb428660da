using System.Windows.Forms;

namespace RalvoVik.View
{
    /// <summary>
    /// Check boxes of the contact and group fields compared when contacts are merged.
    /// </summary>
    public partial class ContactFields : UserControl
    {
        #region Constructor

        public ContactFields()
        {
            InitializeComponent();
        }

        #endregion
    }
}
