/*
 * Shows one tab per item kind, each with a kind checkbox and a checked list of fields, and lets
 * the user choose which fields must match for two items to count as duplicates. The constructor
 * enables only the tabs the caller allows, then LoadSettings reads the stored settings and SetPage
 * ticks each list by position. On OK, the ticked fields are written both into the shared
 * MessageClass flags and back into the settings object, which is then saved.
 * EventcheckChangeSkipCheckbox then reports whether any enabled kind ended up with criteria. Field
 * order must stay the same in three places: each list, the SetPage calls and the f[i] indices of
 * the OK handler.
 */
using System;
using System.Windows.Forms;
using RalvoVik.Classes;

namespace RalvoVik.View
{
    /// <summary>
    /// Dialog that picks, per item kind, the fields two items must share to count as duplicates.
    /// </summary>
    public partial class RemoveDuplicateOptionForm : Form
    {
        #region Variables

        private static readonly log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("RemoveDuplicateOptionForm");
        const string CLASS_NAME = "RemoveDuplicateOptionForm";
        /// <summary>
        /// The initializer keeps this non-null even if loading throws in the constructor, so the OK
        /// handler can still fill and save it; after a successful load it is the loaded instance.
        /// </summary>
        private RemoveDuplicateOptionFormSettings m_objSettings = new RemoveDuplicateOptionFormSettings();

        #endregion

        #region Delegates and Events

        /// <summary>
        /// Raised from the OK handler with true when at least one kind whose tab is enabled has its
        /// checkbox on and at least one field ticked, and with false otherwise.
        /// </summary>
        public delegate void checkChangeSkipCheckbox(bool val);
        public event checkChangeSkipCheckbox EventcheckChangeSkipCheckbox;

        #endregion

        #region Constructor

        /// <summary>
        /// Each flag enables one tab page, and a disabled page's controls cannot be edited; the OK
        /// handler also leaves kinds on disabled tabs out of the value sent to
        /// EventcheckChangeSkipCheckbox. Tabs are set before LoadSettings, and any exception from
        /// loading is logged so the dialog still opens with whatever had been applied.
        /// </summary>
        public RemoveDuplicateOptionForm(bool p_Mail, bool p_Calendar, bool p_Contacts, bool p_Task, bool p_Journal, bool p_Notes)
        {
            const string METHOD_NAME = "RemoveDuplicateOptionForm";
            InitializeComponent();
            try
            {
                m_tpMail.Enabled = p_Mail;
                m_tpCalendar.Enabled = p_Calendar;
                m_tpContact.Enabled = p_Contacts;
                m_tpTask.Enabled = p_Task;
                m_tpJournal.Enabled = p_Journal;
                m_tpNotes.Enabled = p_Notes;
                LoadSettings();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME, ex);
            }
        }

        #endregion

        #region Settings

        /// <summary>
        /// Reads the saved settings for this application title and pushes each kind's values into
        /// its tab. The argument order of every SetPage call is the list-item order: the first
        /// value ticks item 0 of the CheckedListBox and must correspond to f[0] in the OK handler.
        /// </summary>
        private void LoadSettings()
        {
            // Keeps the loaded instance in m_objSettings so the OK handler writes into and saves
            // this same object.
            RemoveDuplicateOptionFormSettings s = m_objSettings = RemoveDuplicateOptionFormSettingsStore.Load(MessageClass.strAppTitle);
            SetPage(m_chkMail, m_clbMail, s.SelectAllMails, s.MailSubject, s.MailBody, s.MailTo, s.MailFrom, s.MailCc, s.MailAttachment, s.MailSenderName,
                s.MailInternetMessageId, s.MailSentDate, s.MailBcc, s.MailRecipientName, s.MailTransportHeader, s.MailSenderEmail, s.MailBillingInformation);
            SetPage(m_chkContact, m_clbContact, s.SelectAllContact, s.ContactSubject, s.ContactFullName, s.ContactMailAddress, s.ContactMobileNo, s.ContactJobTitle,
                s.ContactCategory, s.ContactCompany, s.ContactBirthDay, s.ContactBusinessAddress, s.ContactHomePhone, s.ContactBusinessPhone, s.ContactBusinessFax,
                s.ContactLocation, s.ContactBillingInformation);
            SetPage(m_chkCalendar, m_clbCalendar, s.SelectAllCalendar, s.CalendarSubject, s.CalendarStartDate, s.CalendarEndDate, s.CalendarAttachment,
                s.CalendarCategories, s.CalendarTo, s.CalendarCc, s.CalendarBcc, s.CalendarSenderName, s.CalendarLocation, s.CalendarBillingInformation,
                s.CalendarCompanies, s.CalendarCreationTime, s.CalendarLastModifiedTime);
            SetPage(m_chkTask, m_clbTask, s.SelectAllTask, s.TaskSubject, s.TaskStartDate, s.TaskDueDate, s.TaskCompanies, s.TaskCategories, s.TaskBody,
                s.TaskStatus, s.TaskAttachment, s.TaskActualWork, s.TaskBillingInformation, s.TaskConversationIndex, s.TaskCreationTime, s.TaskConversationTopic,
                s.TaskLastModificationTime);
            SetPage(m_chkNotes, m_clbNotes, s.SelectAllNotes, s.NotesSubject, s.NotesBody, s.NotesCategories, s.NotesCreationTime, s.NotesSize);
            SetPage(m_chkJournal, m_clbJournal, s.SelectAllJournals, s.JournalSubject, s.JournalStart, s.JournalAttachment, s.JournalBody, s.JournalCategories,
                s.JournalEntryType, s.JournalCompany, s.JournalBillingInformation, s.JournalEnd, s.JournalLastModifiedTime, s.JournalCreationTime,
                s.JournalConversationTopic);
            // Clamps the stored tab index into range: if TabCount is 6, a stored 9 becomes 5 and a
            // stored -1 becomes 0, so a stale value never throws.
            m_tabCriteria.SelectedIndex = Math.Max(0, Math.Min(s.TabSelectedIndex, m_tabCriteria.TabCount - 1));
        }

        /// <summary>
        /// Ticks list items by position from p_arrFields and mirrors the kind checkbox in both its
        /// Checked state and the list's Enabled state. The loop stops at the shorter of the two, so
        /// extra stored values or extra list items are left alone rather than throwing. The
        /// explicit Enabled assignment makes the list's state correct whether or not setting
        /// Checked raises a change handler.
        /// </summary>
        private void SetPage(CheckBox p_chkKind, CheckedListBox p_clbFields, bool p_SelectAll, params bool[] p_arrFields)
        {
            for (int i = 0; i < p_arrFields.Length && i < p_clbFields.Items.Count; i++)
            {
                p_clbFields.SetItemChecked(i, p_arrFields[i]);
            }
            p_chkKind.Checked = p_SelectAll;
            p_clbFields.Enabled = p_SelectAll;
        }

        /// <summary>
        /// Snapshot of the list's ticks by item position; the array has exactly as many entries as
        /// the list has items, so an empty list gives an empty array.
        /// </summary>
        private static bool[] GetFields(CheckedListBox p_clbFields)
        {
            bool[] l_arrFields = new bool[p_clbFields.Items.Count];
            for (int i = 0; i < l_arrFields.Length; i++)
            {
                l_arrFields[i] = p_clbFields.GetItemChecked(i);
            }
            return l_arrFields;
        }

        /// <summary>
        /// A kind counts as on only if its checkbox is checked and at least one field is ticked;
        /// for example, a checked kind with every field cleared gives false.
        /// </summary>
        private static bool IsKindOn(CheckBox p_chkKind, bool[] p_arrFields)
        {
            return p_chkKind.Checked && Array.IndexOf(p_arrFields, true) >= 0;
        }

        #endregion

        #region Events

        /// <summary>
        /// Shared handler for the kind checkboxes: each one's Tag must hold the control it
        /// switches, and that control is enabled exactly while the box is checked. A checkbox wired
        /// here without a Control in its Tag would make the cast throw.
        /// </summary>
        private void KindCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox l_chkKind = (CheckBox)sender;
            ((Control)l_chkKind.Tag).Enabled = l_chkKind.Checked;
        }

        /// <summary>
        /// Collects each tab's ticks with GetFields, then for every field assigns the same value to
        /// the shared MessageClass flag and to the settings object in one chained assignment. The
        /// fixed indices assume the Mail, Contact, Calendar and Task lists hold at least 14 items,
        /// Notes at least 5 and Journal at least 12. With fewer, indexing throws and the catch logs
        /// it. The dialog then stays open, though flags already assigned keep their new values.
        /// Settings are saved before the event is raised, and the dialog closes with OK only after
        /// both.
        /// </summary>
        private void m_btnOK_Click(object sender, EventArgs e)
        {
            const string METHOD_NAME = "m_btnOK_Click";
            try
            {
                RemoveDuplicateOptionFormSettings s = m_objSettings;
                bool[] f = GetFields(m_clbMail);
                // The kind checkbox state is stored exactly as shown, while the MessageClass kind
                // flag additionally requires a ticked field.
                s.SelectAllMails = m_chkMail.Checked;
                MessageClass.Mail = IsKindOn(m_chkMail, f);
                MessageClass.Mail_Subject = s.MailSubject = f[0];
                MessageClass.Mail_body = s.MailBody = f[1];
                MessageClass.Mail_To = s.MailTo = f[2];
                MessageClass.Mail_From = s.MailFrom = f[3];
                MessageClass.Mail_CC = s.MailCc = f[4];
                MessageClass.Mail_Attachment = s.MailAttachment = f[5];
                MessageClass.Mail_SenderName = s.MailSenderName = f[6];
                MessageClass.Mail_InternetMsgId = s.MailInternetMessageId = f[7];
                MessageClass.Mail_SendDateTime = s.MailSentDate = f[8];
                MessageClass.Mail_BCC = s.MailBcc = f[9];
                MessageClass.Mail_Recipient_name = s.MailRecipientName = f[10];
                MessageClass.Mail_TransportMsgHeader = s.MailTransportHeader = f[11];
                MessageClass.Mail_SenderEmail = s.MailSenderEmail = f[12];
                MessageClass.Mail_BillingInformation = s.MailBillingInformation = f[13];

                f = GetFields(m_clbContact);
                s.SelectAllContact = m_chkContact.Checked;
                MessageClass.Contact = IsKindOn(m_chkContact, f);
                MessageClass.Contact_Subject = s.ContactSubject = f[0];
                MessageClass.Contact_FullName = s.ContactFullName = f[1];
                MessageClass.Contact_MailAddress = s.ContactMailAddress = f[2];
                MessageClass.Contact_MobileNo = s.ContactMobileNo = f[3];
                MessageClass.Contact_JobTitles = s.ContactJobTitle = f[4];
                MessageClass.Contact_Category = s.ContactCategory = f[5];
                MessageClass.Contact_Company = s.ContactCompany = f[6];
                MessageClass.Contact_BirthDay = s.ContactBirthDay = f[7];
                MessageClass.Contact_BusinessAddress = s.ContactBusinessAddress = f[8];
                MessageClass.Contact_HomePhoneNo = s.ContactHomePhone = f[9];
                MessageClass.Contact_BusinessPhoneNo = s.ContactBusinessPhone = f[10];
                MessageClass.Contact_BusinessFaxNo = s.ContactBusinessFax = f[11];
                MessageClass.Contact_Location = s.ContactLocation = f[12];
                MessageClass.Contact_BillingInfo = s.ContactBillingInformation = f[13];

                f = GetFields(m_clbCalendar);
                s.SelectAllCalendar = m_chkCalendar.Checked;
                MessageClass.Calendar = IsKindOn(m_chkCalendar, f);
                MessageClass.Calender_Subject = s.CalendarSubject = f[0];
                MessageClass.Calender_StartDate = s.CalendarStartDate = f[1];
                MessageClass.Calender_EndDate = s.CalendarEndDate = f[2];
                MessageClass.Calender_Attachment = s.CalendarAttachment = f[3];
                MessageClass.Calender_Categories = s.CalendarCategories = f[4];
                MessageClass.Calender_To = s.CalendarTo = f[5];
                MessageClass.Calender_CC = s.CalendarCc = f[6];
                MessageClass.Calender_Bcc = s.CalendarBcc = f[7];
                MessageClass.Calender_SenderName = s.CalendarSenderName = f[8];
                MessageClass.Calender_Location = s.CalendarLocation = f[9];
                MessageClass.Calender_BillInfo = s.CalendarBillingInformation = f[10];
                MessageClass.Calender_Companies = s.CalendarCompanies = f[11];
                MessageClass.Calender_CreationTime = s.CalendarCreationTime = f[12];
                MessageClass.Calender_LastModTime = s.CalendarLastModifiedTime = f[13];

                f = GetFields(m_clbTask);
                s.SelectAllTask = m_chkTask.Checked;
                MessageClass.Task = IsKindOn(m_chkTask, f);
                MessageClass.Task_Subject = s.TaskSubject = f[0];
                MessageClass.Task_StartDate = s.TaskStartDate = f[1];
                MessageClass.Task_DueDate = s.TaskDueDate = f[2];
                MessageClass.Task_Companies = s.TaskCompanies = f[3];
                MessageClass.Task_Categories = s.TaskCategories = f[4];
                MessageClass.Task_Body = s.TaskBody = f[5];
                MessageClass.Task_status = s.TaskStatus = f[6];
                MessageClass.Task_Attachment = s.TaskAttachment = f[7];
                MessageClass.Task_ActualWork = s.TaskActualWork = f[8];
                MessageClass.Task_BillInfo = s.TaskBillingInformation = f[9];
                MessageClass.Task_ConversationIndex = s.TaskConversationIndex = f[10];
                MessageClass.Task_CreationTime = s.TaskCreationTime = f[11];
                MessageClass.Task_ConversationTopic = s.TaskConversationTopic = f[12];
                MessageClass.Task_LastModificationTime = s.TaskLastModificationTime = f[13];

                f = GetFields(m_clbNotes);
                s.SelectAllNotes = m_chkNotes.Checked;
                MessageClass.Notes = IsKindOn(m_chkNotes, f);
                MessageClass.Notes_Subject = s.NotesSubject = f[0];
                MessageClass.Notes_Body = s.NotesBody = f[1];
                MessageClass.Notes_Categories = s.NotesCategories = f[2];
                MessageClass.Notes_CreationTime = s.NotesCreationTime = f[3];
                MessageClass.Notes_Size = s.NotesSize = f[4];

                f = GetFields(m_clbJournal);
                s.SelectAllJournals = m_chkJournal.Checked;
                MessageClass.Journal = IsKindOn(m_chkJournal, f);
                MessageClass.Journal_Subject = s.JournalSubject = f[0];
                MessageClass.Journal_Start = s.JournalStart = f[1];
                MessageClass.Journal_Attachment = s.JournalAttachment = f[2];
                MessageClass.Journal_Body = s.JournalBody = f[3];
                MessageClass.Journal_Categories = s.JournalCategories = f[4];
                MessageClass.Journal_EntryType = s.JournalEntryType = f[5];
                MessageClass.Journal_Companies = s.JournalCompany = f[6];
                MessageClass.Journal_BillInfo = s.JournalBillingInformation = f[7];
                MessageClass.Journal_End = s.JournalEnd = f[8];
                MessageClass.Journal_LastModTime = s.JournalLastModifiedTime = f[9];
                MessageClass.Journal_CreationTime = s.JournalCreationTime = f[10];
                MessageClass.Journal_ConversationTopic = s.JournalConversationTopic = f[11];

                // Remembers the open tab so LoadSettings reopens it next time, after clamping.
                s.TabSelectedIndex = m_tabCriteria.SelectedIndex;
                RemoveDuplicateOptionFormSettingsStore.Save(s, MessageClass.strAppTitle, CLASS_NAME);

                // Only kinds whose tab page the constructor enabled count here, so a kind left on
                // by saved settings on a disabled tab is ignored even though its MessageClass flag
                // was set above. Example: with only Mail and Notes enabled, Mail on with Subject
                // ticked gives true, while Mail off and Notes on with no fields ticked gives
                // false.
                bool l_AnyCriteria = (m_tpMail.Enabled && MessageClass.Mail) || (m_tpContact.Enabled && MessageClass.Contact)
                    || (m_tpCalendar.Enabled && MessageClass.Calendar) || (m_tpTask.Enabled && MessageClass.Task)
                    || (m_tpNotes.Enabled && MessageClass.Notes) || (m_tpJournal.Enabled && MessageClass.Journal);
                // Without a subscriber the result is not reported, but the dialog still closes
                // with OK.
                if (EventcheckChangeSkipCheckbox != null)
                {
                    EventcheckChangeSkipCheckbox(l_AnyCriteria);
                }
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
