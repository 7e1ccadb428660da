using System.Windows.Forms;
using RalvoVik.Classes;

namespace RalvoVik.View
{
    /// <summary>
    /// Borderless start-up screen showing the application name and version.
    /// </summary>
    public partial class Splash_Screen : Form
    {
        #region Constructor

        public Splash_Screen()
        {
            InitializeComponent();
            m_lblAppName.Text = MessageClass.strAppName + "\n" + MessageClass.strAppVersion;
        }

        #endregion
    }
}
