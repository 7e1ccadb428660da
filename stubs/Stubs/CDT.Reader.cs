// Stand-in for the maker's reader library (CDT.Reader): the reader interface that the program's
// ReaderManager loads through XML/Reader.xml, its scan parameters and the folder-completion record.
// The data-file reader itself is in stubs/PAW (PstReader).
using CDT.MailExaminerCommon;
using CDT.SysMessagingItems;

namespace CDT.Reader
{
    public class FilterOption
    {
        public CheckItemType ObjChkItemType { get; set; }
    }

    public class GetParams
    {
        public FilterOption ObjectFilter { get; set; }
    }

    public class GetScanParams
    {
        public GetParams m_objGetParams { get; set; }
    }

    public class ClsFolderCompletion
    {
        public uint m_uiFolderItemsCnt { get; set; }
    }
}

namespace CDT.Reader.Reader2
{
    public delegate void ReaderObjectFound(object p_obj);
    public delegate void ReaderFolderCompleted(CDT.Reader.ClsFolderCompletion p_objCompletion);

    public interface IReader2
    {
        /// <summary>Raised once per scan with the data file's Mailbox.</summary>
        event ReaderObjectFound OnMailboxFound;
        /// <summary>Raised per Folder, parents before their children.</summary>
        event ReaderObjectFound OnFolderFound;
        /// <summary>Raised per item (Mail, AppointmentItem, ContactItem, DistListItem, JournalItem, NoteItem, TaskItem).</summary>
        event ReaderObjectFound OnItemFound;
        /// <summary>Raised after the items of one folder.</summary>
        event ReaderFolderCompleted OnFolderItemsCompletion;

        /// <summary>Opens the data file and raises the mailbox and its folders; throws for a file that can't be read.</summary>
        void Scan(string p_strPath);
        void GetFolderItems(CDT.Reader.GetParams p_objParams, FolderID p_objFolderID);
        bool StopProcess();
        void Reset();
    }
}
