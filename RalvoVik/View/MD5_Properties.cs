/*
 * Lets the user choose which mail fields count when messages are compared for duplicates. The
 * properties read and write the check boxes directly, so a caller can preset them before showing
 * the dialog and read them afterwards. Only OK copies the ticks into the static flags on
 * MessageClass, which the rest of the program reads. Cancel leaves those flags unchanged.
 * m_IsOKclicked is computed while the form closes, so it is meaningful only after the dialog has
 * closed.
 */
using System;
using System.Windows.Forms;
using RalvoVik.Classes;

namespace RalvoVik.View
{
    /// <summary>
    /// Older criteria dialog: the mail fields compared when duplicates are merged. Its panel2 also
    /// hosts the ContactFields control when contacts are merged.
    /// </summary>
    public partial class MD5_Properties : Form
    {
        #region Variables

        private static readonly log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("MD5_Properties");
        const string CLASS_NAME = "MD5_Properties";
        /// <summary>
        /// Stays false after Cancel, Escape or the close box, because only OK sets DialogResult to
        /// OK.
        /// </summary>
        public bool m_IsOKclicked = false;

        #endregion

        #region Constructor

        public MD5_Properties()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each property reads or writes the check box itself, with no separate copy, so changes
        /// made here are not in MessageClass until OK is pressed.
        /// </summary>
        public bool To_Property
        {
            get { return m_chkTo.Checked; }
            set { m_chkTo.Checked = value; }
        }

        public bool From_Property
        {
            get { return m_chkFrom.Checked; }
            set { m_chkFrom.Checked = value; }
        }

        public bool CC_Property
        {
            get { return m_chkCC.Checked; }
            set { m_chkCC.Checked = value; }
        }

        public bool BCC_Property
        {
            get { return m_chkBCC.Checked; }
            set { m_chkBCC.Checked = value; }
        }

        public bool Subject
        {
            get { return m_chkSubject.Checked; }
            set { m_chkSubject.Checked = value; }
        }

        public bool Body_Property
        {
            get { return m_chkBody.Checked; }
            set { m_chkBody.Checked = value; }
        }

        public bool Attachment
        {
            get { return m_chkAttachment.Checked; }
            set { m_chkAttachment.Checked = value; }
        }

        /// <summary>
        /// Backed by the Transport Header check box.
        /// </summary>
        public bool Transport_Message_Property
        {
            get { return m_chkTransportHeader.Checked; }
            set { m_chkTransportHeader.Checked = value; }
        }

        /// <summary>
        /// Backed by the Message ID check box, which OK copies into MessageClass.Message_ID.
        /// </summary>
        public bool MessegeID_Property
        {
            get { return m_chkMessageID.Checked; }
            set { m_chkMessageID.Checked = value; }
        }

        #endregion

        #region Events

        private void m_btnOK_Click(object sender, EventArgs e)
        {
            const string METHOD_NAME = "m_btnOK_Click";
            try
            {
                MessageClass.To_Property = m_chkTo.Checked;
                MessageClass.From_Property = m_chkFrom.Checked;
                MessageClass.CC_Property = m_chkCC.Checked;
                MessageClass.BCC_Property = m_chkBCC.Checked;
                MessageClass.Subject = m_chkSubject.Checked;
                MessageClass.Body_Property = m_chkBody.Checked;
                MessageClass.Attachment = m_chkAttachment.Checked;
                MessageClass.Transport_Message_Property = m_chkTransportHeader.Checked;
                MessageClass.Message_ID = m_chkMessageID.Checked;
                // DialogResult is set before Close so that the FormClosing handler sees OK.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                // If an assignment throws, the flags written before it stay changed and the dialog
                // stays open.
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME, ex);
            }
        }

        /// <summary>
        /// Runs on every close path, so the flag is recomputed from the final DialogResult each
        /// time the form closes.
        /// </summary>
        private void MD5_Properties_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_IsOKclicked = this.DialogResult == DialogResult.OK;
        }

        #endregion
    }
}
