// Stand-in for the maker's mail-store item library (CDT.SysMessagingItems): the mailbox, folder and
// item classes that the reader hands over and the writer stores, with only the members the program
// uses. The data-file stand-in (see README) stores them as XML elements named after the classes.
using System;
using System.Collections.Generic;

namespace CDT.SysMessagingItems
{
    public enum FolderType { OTHER_FOLDERS, INBOX, SENTITEMS, DRAFTS, DELETEDITEMS, CALENDAR, CONTACTS, JOURNAL, STICKY_NOTES, Deleted = DELETEDITEMS }
    public enum OlFlagStatus { olNoFlag, olFlagMarked }
    public enum OlFlagIcon { olNoFlagIcon, olBlue }
    public enum Status { }

    public class MailboxID { public string m_strMailboxID { get; set; } }

    public class Mailbox
    {
        public string m_strMailboxName { get; set; }
        public MailboxID m_objMailboxID { get; set; }
    }

    public class FolderID { public string m_strFolderID { get; set; } }

    public class Folder
    {
        public string m_folderPath { get; set; }
        public string m_strFolderName { get; set; }
        public string m_strMailboxName { get; set; }
        public string m_parentFolderID { get; set; }
        public FolderID m_objFolderID { get; set; }
        public FolderType m_FolderType { get; set; }
        public int FolderItemCount { get; set; }
    }

    public class MailID { public FolderID m_objFolderID { get; set; } }

    public class Attachment
    {
        public string FileName { get; set; }
        public string DisplayName { get; set; }
    }

    public class GenericMessageItem
    {
        public List<Attachment> Attachments { get; set; }
        public bool IsDeleted { get; set; }
        public string FolderPath { get; set; }
        public string Subject { get; set; }
        public string SenderEmailAddress { get; set; }
        public string SenderName { get; set; }
        public string Body { get; set; }
        public string HTMLBody { get; set; }
        public string Categories { get; set; }
        public string BillingInformation { get; set; }
        public string Companies { get; set; }
        public string ConversationTopic { get; set; }
        public string To { get; set; }
        public string CC { get; set; }
        public string BCC { get; set; }
        public string Location { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public DateTime CreationTime { get; set; }
        public DateTime LastModificationTime { get; set; }
        public DateTime ReceivedTime { get; set; }
    }

    public class Mail : GenericMessageItem
    {
        public string m_strFolderPath { get; set; }
        public string m_strEMLFilePath { get; set; }
        public MailID m_objMail_ID { get; set; }
        public string RTFBody { get; set; }
        public int BodyFormat { get; set; }
        public string InternetMessageID { get; set; }
        public string TransportMessageHeader { get; set; }
        public DateTime SentOn { get; set; }
        public DateTime ReceivedDateTime { get; set; }
        public OlFlagStatus FlagStatus { get; set; }
        public OlFlagIcon FlagIcon { get; set; }
        public bool UnRead { get; set; }
        public DateTime? FlagDueBy { get; set; }
        public DateTime? FlagStartBy { get; set; }
        public DateTime? ExpiryTime { get; set; }
    }

    public class AppointmentItem : GenericMessageItem { }

    public class ContactItem : GenericMessageItem
    {
        public string FoldePath { get; set; }
        public string FullName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FileAs { get; set; }
        public string Email1Address { get; set; }
        public string Email2Address { get; set; }
        public string Email3Address { get; set; }
        public string IMAddress { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string BusinessFaxNumber { get; set; }
        public string JobTitle { get; set; }
        public string CompanyName { get; set; }
        public string BusinessAddress { get; set; }
        public DateTime Birthday { get; set; }
    }

    public class DistListEntry
    {
        public string Name { get; set; }
        public string EmailID { get; set; }
    }

    public class DistListItem : GenericMessageItem
    {
        public string DLName { get; set; }
        public List<DistListEntry> Members { get; set; }
    }

    public class JournalItem : GenericMessageItem { public string Type { get; set; } }

    public class NoteItem : GenericMessageItem { public int Size { get; set; } }

    public class TaskItem : GenericMessageItem
    {
        public DateTime StartDate { get; set; }
        public DateTime DueDate { get; set; }
        public string ConversationIndex { get; set; }
        public Status Status { get; set; }
        public int ActualWork { get; set; }
    }
}
