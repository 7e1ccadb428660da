/*
 * Holds option values as plain settable properties: an integer tab index, one select-all flag for
 * each of six item kinds (mails, contacts, calendar, tasks, notes, journals), and a group of
 * per-field flags for each kind. The parameterless constructor is the only code with behaviour and
 * sets every starting value. No setter checks its value or updates another property, so any
 * consistency between a kind's select-all flag and its field flags rests with the code that reads
 * or writes them.
 */
namespace RalvoVik.View
{
    public class RemoveDuplicateOptionFormSettings
    {
        /// <summary>
        /// Any int is accepted, including negative or out-of-range values, and the constructor
        /// starts it at 0.
        /// </summary>
        public int TabSelectedIndex { get; set; }

        /// <summary>
        /// Each select-all flag is stored independently of the field flags of its kind, so setting
        /// it does not change them.
        /// </summary>
        public bool SelectAllMails { get; set; }

        public bool SelectAllContact { get; set; }

        public bool SelectAllCalendar { get; set; }

        public bool SelectAllTask { get; set; }

        public bool SelectAllNotes { get; set; }

        public bool SelectAllJournals { get; set; }

        /// <summary>
        /// The mail group has 14 field flags, from MailSubject through MailBillingInformation.
        /// </summary>
        public bool MailSubject { get; set; }

        public bool MailBody { get; set; }

        public bool MailTo { get; set; }

        public bool MailFrom { get; set; }

        public bool MailCc { get; set; }

        public bool MailAttachment { get; set; }

        public bool MailSenderName { get; set; }

        public bool MailInternetMessageId { get; set; }

        public bool MailSentDate { get; set; }

        public bool MailBcc { get; set; }

        public bool MailRecipientName { get; set; }

        public bool MailTransportHeader { get; set; }

        public bool MailSenderEmail { get; set; }

        public bool MailBillingInformation { get; set; }

        /// <summary>
        /// The contact group also has 14 field flags, ending with ContactBillingInformation.
        /// </summary>
        public bool ContactSubject { get; set; }

        public bool ContactFullName { get; set; }

        public bool ContactMailAddress { get; set; }

        public bool ContactMobileNo { get; set; }

        public bool ContactJobTitle { get; set; }

        public bool ContactCategory { get; set; }

        public bool ContactCompany { get; set; }

        public bool ContactBirthDay { get; set; }

        public bool ContactBusinessAddress { get; set; }

        public bool ContactHomePhone { get; set; }

        public bool ContactBusinessPhone { get; set; }

        public bool ContactBusinessFax { get; set; }

        public bool ContactLocation { get; set; }

        public bool ContactBillingInformation { get; set; }

        /// <summary>
        /// The calendar group has 14 field flags, from CalendarSubject through
        /// CalendarLastModifiedTime.
        /// </summary>
        public bool CalendarSubject { get; set; }

        public bool CalendarStartDate { get; set; }

        public bool CalendarEndDate { get; set; }

        public bool CalendarAttachment { get; set; }

        public bool CalendarCategories { get; set; }

        public bool CalendarTo { get; set; }

        public bool CalendarCc { get; set; }

        public bool CalendarBcc { get; set; }

        public bool CalendarSenderName { get; set; }

        public bool CalendarLocation { get; set; }

        public bool CalendarBillingInformation { get; set; }

        public bool CalendarCompanies { get; set; }

        public bool CalendarCreationTime { get; set; }

        public bool CalendarLastModifiedTime { get; set; }

        /// <summary>
        /// The task group has 14 field flags; its last is named TaskLastModificationTime, not
        /// LastModifiedTime as in the calendar and journal groups.
        /// </summary>
        public bool TaskSubject { get; set; }

        public bool TaskStartDate { get; set; }

        public bool TaskDueDate { get; set; }

        public bool TaskCompanies { get; set; }

        public bool TaskCategories { get; set; }

        public bool TaskBody { get; set; }

        public bool TaskStatus { get; set; }

        public bool TaskAttachment { get; set; }

        public bool TaskActualWork { get; set; }

        public bool TaskBillingInformation { get; set; }

        public bool TaskConversationIndex { get; set; }

        public bool TaskCreationTime { get; set; }

        public bool TaskConversationTopic { get; set; }

        public bool TaskLastModificationTime { get; set; }

        /// <summary>
        /// The notes group is the smallest, with 5 field flags.
        /// </summary>
        public bool NotesSubject { get; set; }

        public bool NotesBody { get; set; }

        public bool NotesCategories { get; set; }

        public bool NotesCreationTime { get; set; }

        public bool NotesSize { get; set; }

        /// <summary>
        /// The journal group has 12 field flags, using JournalStart and JournalEnd rather than the
        /// StartDate and EndDate names of the calendar group.
        /// </summary>
        public bool JournalSubject { get; set; }

        public bool JournalStart { get; set; }

        public bool JournalAttachment { get; set; }

        public bool JournalBody { get; set; }

        public bool JournalCategories { get; set; }

        public bool JournalEntryType { get; set; }

        public bool JournalCompany { get; set; }

        public bool JournalBillingInformation { get; set; }

        public bool JournalEnd { get; set; }

        public bool JournalLastModifiedTime { get; set; }

        public bool JournalCreationTime { get; set; }

        public bool JournalConversationTopic { get; set; }

        /// <summary>
        /// A new instance holds the same defaults every time, so code that builds a fresh object
        /// gets a known starting state instead of all-false flags.
        /// </summary>
        public RemoveDuplicateOptionFormSettings()
        {
            // Tab index 0 is the first tab.
            TabSelectedIndex = 0;
            // All six select-all flags start true, so every item kind is selected in the default
            // state.
            SelectAllMails = true;
            SelectAllContact = true;
            SelectAllCalendar = true;
            SelectAllTask = true;
            SelectAllNotes = true;
            SelectAllJournals = true;
            // Mail defaults turn on only Subject and Body, 2 of its 14 flags; every other mail
            // flag is explicitly set false.
            MailSubject = true;
            MailBody = true;
            MailTo = false;
            MailFrom = false;
            MailCc = false;
            MailAttachment = false;
            MailSenderName = false;
            MailInternetMessageId = false;
            MailSentDate = false;
            MailBcc = false;
            MailRecipientName = false;
            MailTransportHeader = false;
            MailSenderEmail = false;
            MailBillingInformation = false;
            // Contacts default to 4 of 14 flags on: Subject, FullName, MailAddress and MobileNo.
            ContactSubject = true;
            ContactFullName = true;
            ContactMailAddress = true;
            ContactMobileNo = true;
            ContactJobTitle = false;
            ContactCategory = false;
            ContactCompany = false;
            ContactBirthDay = false;
            ContactBusinessAddress = false;
            ContactHomePhone = false;
            ContactBusinessPhone = false;
            ContactBusinessFax = false;
            ContactLocation = false;
            ContactBillingInformation = false;
            // Calendar defaults turn on 3 of 14 flags: Subject, StartDate and EndDate.
            CalendarSubject = true;
            CalendarStartDate = true;
            CalendarEndDate = true;
            CalendarAttachment = false;
            CalendarCategories = false;
            CalendarTo = false;
            CalendarCc = false;
            CalendarBcc = false;
            CalendarSenderName = false;
            CalendarLocation = false;
            CalendarBillingInformation = false;
            CalendarCompanies = false;
            CalendarCreationTime = false;
            CalendarLastModifiedTime = false;
            // Tasks mirror the calendar pattern with 3 of 14 flags on, using DueDate where
            // calendar uses EndDate.
            TaskSubject = true;
            TaskStartDate = true;
            TaskDueDate = true;
            TaskCompanies = false;
            TaskCategories = false;
            TaskBody = false;
            TaskStatus = false;
            TaskAttachment = false;
            TaskActualWork = false;
            TaskBillingInformation = false;
            TaskConversationIndex = false;
            TaskCreationTime = false;
            TaskConversationTopic = false;
            TaskLastModificationTime = false;
            // Notes default to 2 of 5 flags on, Subject and Body, matching the mail defaults.
            NotesSubject = true;
            NotesBody = true;
            NotesCategories = false;
            NotesCreationTime = false;
            NotesSize = false;
            // Journals default to 2 of 12 flags on, Subject and Start; unlike calendar and tasks,
            // the end value (JournalEnd) stays off.
            JournalSubject = true;
            JournalStart = true;
            JournalAttachment = false;
            JournalBody = false;
            JournalCategories = false;
            JournalEntryType = false;
            JournalCompany = false;
            JournalBillingInformation = false;
            JournalEnd = false;
            JournalLastModifiedTime = false;
            JournalCreationTime = false;
            JournalConversationTopic = false;
        }
    }
}
