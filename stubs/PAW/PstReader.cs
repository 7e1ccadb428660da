// Stand-in for the maker's PST/OST reader (CDT.Reader.Reader2, named in XML/Reader.xml): reads a
// data file of the stand-in format (DataFile.cs, README); raises its mailbox, its folders and, folder
// by folder, its items.
// Folder paths start with the mailbox, the file's name (".pst" added to a name without the dot that
// BatchOSTManager.GetFolderItems needs), end with "" and run through the store root:
//   .pst/.bak  lice.pst\Top of Personal Folders\Inbox\Projects\  (the root is a folder too)
//   .ost       ob.ost\IPMRoot\Inbox\                             (IPMRoot is not reported)
// so that BatchOSTManager's m_FolderList key (the path less its outer "" and "IPMRoot"), the
// checked tree path of MainForm's tveFolderList_AfterCheck (mailbox node, then folders hung by
// m_parentFolderID; less "Root") and the file-name test of MergePSTStart agree, and WriterManager's
// merge cut (up to "Top of Personal Folders" or "IPMRoot"; the root itself becomes "", skipped)
// leaves "\Inbox\Projects". Ids ("MBX3", "MBX3.5") are unique in the process, as the tree is
// searched by id over all scanned files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using CDT.MailExaminerCommon;
using CDT.SysMessagingItems;
using PAW;

namespace CDT.Reader.Reader2
{
    public class PstReader : IReader2
    {
        private const string PST_ROOT = "Top of Personal Folders";
        private const string OST_ROOT = "IPMRoot";
        private static int m_iScanCount = 0;

        // The program changes the Folder objects it is given (path, id), so the originals are kept here.
        private class FolderEntry
        {
            public XElement m_objElement;
            public FolderID m_objID;
            public string m_strID;
            public string m_strPath;
        }

        private readonly List<FolderEntry> m_lstFolders = new List<FolderEntry>();
        private string m_strMailboxName;
        private string m_strMailboxID;
        private volatile bool m_bStop = false;

        public event ReaderObjectFound OnMailboxFound;
        public event ReaderObjectFound OnFolderFound;
        public event ReaderObjectFound OnItemFound;
        public event ReaderFolderCompleted OnFolderItemsCompletion;

        public void Scan(string p_strPath)
        {
            XElement f_objStore = DataFile.Load(p_strPath).Root;
            m_lstFolders.Clear();
            m_strMailboxName = Path.GetFileName(p_strPath);
            if (m_strMailboxName.IndexOf('.') < 0)
            {
                m_strMailboxName += ".pst";
            }
            m_strMailboxID = "MBX" + Interlocked.Increment(ref m_iScanCount);
            OnMailboxFound?.Invoke(new Mailbox { m_strMailboxName = m_strMailboxName, m_objMailboxID = new MailboxID { m_strMailboxID = m_strMailboxID } });
            bool f_bOst = m_strMailboxName.EndsWith(".ost", StringComparison.OrdinalIgnoreCase);
            string f_strRootPath = "\\" + m_strMailboxName + "\\" + (f_bOst ? OST_ROOT : PST_ROOT) + "\\";
            string f_strParentID = m_strMailboxID;
            if (!f_bOst)
            {
                f_strParentID = ReportFolder(f_objStore, PST_ROOT, FolderType.OTHER_FOLDERS, f_strRootPath, m_strMailboxID);
            }
            ScanFolders(f_objStore, f_strRootPath, f_strParentID);
        }

        private void ScanFolders(XElement p_objParent, string p_strParentPath, string p_strParentID)
        {
            foreach (XElement f_objElement in p_objParent.Elements(DataFile.FOLDER))
            {
                string f_strName = ((string)f_objElement.Attribute("Name") ?? "").Replace('\\', '/').Trim();
                f_strName = f_strName.Length > 0 ? f_strName : "Folder";
                string f_strPath = p_strParentPath + f_strName + "\\";
                string f_strID = ReportFolder(f_objElement, f_strName, DataFile.ParseFolderType((string)f_objElement.Attribute("Type")), f_strPath, p_strParentID);
                ScanFolders(f_objElement, f_strPath, f_strID);
            }
        }

        private string ReportFolder(XElement p_objElement, string p_strName, FolderType p_objType, string p_strPath, string p_strParentID)
        {
            FolderEntry f_objEntry = new FolderEntry { m_objElement = p_objElement, m_strID = m_strMailboxID + "." + m_lstFolders.Count, m_strPath = p_strPath };
            f_objEntry.m_objID = new FolderID { m_strFolderID = f_objEntry.m_strID };
            m_lstFolders.Add(f_objEntry);
            Folder f_objFolder = new Folder { m_strFolderName = p_strName, m_folderPath = p_strPath, m_strMailboxName = m_strMailboxName, m_parentFolderID = p_strParentID,
                m_objFolderID = f_objEntry.m_objID, m_FolderType = p_objType, FolderItemCount = p_objElement.Elements().Count(DataFile.IsItem) };
            OnFolderFound?.Invoke(f_objFolder);
            return f_objEntry.m_strID;
        }

        /// <summary>Raises the items of that folder (not its subfolders) that the filter admits, then its completion.</summary>
        public void GetFolderItems(GetParams p_objParams, FolderID p_objFolderID)
        {
            FolderEntry f_objEntry = m_lstFolders.FirstOrDefault(e => e.m_objID == p_objFolderID)
                ?? m_lstFolders.FirstOrDefault(e => p_objFolderID != null && e.m_strID == p_objFolderID.m_strFolderID);
            if (f_objEntry == null)
            {
                throw new ArgumentException("The folder is not in the scanned data file.");
            }
            CheckItemType f_objFilter = p_objParams == null || p_objParams.ObjectFilter == null ? null : p_objParams.ObjectFilter.ObjChkItemType;
            uint f_uiCount = 0;
            foreach (XElement f_objElement in f_objEntry.m_objElement.Elements().Where(DataFile.IsItem).ToList())
            {
                if (m_bStop)
                {
                    break;
                }
                if (!Admits(f_objFilter, f_objElement.Name.LocalName))
                {
                    continue;
                }
                GenericMessageItem f_objItem = DataFile.ReadItem(f_objElement);
                f_objItem.FolderPath = f_objEntry.m_strPath;
                if (f_objItem is ContactItem)
                {
                    ((ContactItem)f_objItem).FoldePath = f_objEntry.m_strPath;
                }
                Mail f_objMail = f_objItem as Mail;
                if (f_objMail != null)
                {
                    f_objMail.m_strFolderPath = f_objEntry.m_strPath;
                    f_objMail.m_objMail_ID = new MailID { m_objFolderID = new FolderID { m_strFolderID = f_objEntry.m_strID } };
                }
                f_uiCount++;
                OnItemFound?.Invoke(f_objItem);
            }
            OnFolderItemsCompletion?.Invoke(new ClsFolderCompletion { m_uiFolderItemsCnt = f_uiCount });
        }

        private static bool Admits(CheckItemType p_objFilter, string p_strKind)
        {
            return p_objFilter == null || (p_strKind == "Mail" ? p_objFilter.bCkhMail : p_strKind == "AppointmentItem" ? p_objFilter.bCkhCalendar
                : p_strKind == "ContactItem" ? p_objFilter.bCkhContact : p_strKind == "DistListItem" ? p_objFilter.bCkhDistList
                : p_strKind == "TaskItem" ? p_objFilter.bCkhTask : p_strKind == "NoteItem" ? p_objFilter.bCkhNote : p_strKind == "JournalItem" && p_objFilter.bCkhJournal);
        }

        public bool StopProcess()
        {
            m_bStop = true;
            return true;
        }

        public void Reset()
        {
            m_bStop = false;
        }
    }
}
