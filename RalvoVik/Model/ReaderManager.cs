/*
 * Builds one reader per source path and relays what it finds. GetReader creates the reader from
 * the configured DLL, attaches the four handlers, scans the path and, for a writing run, narrows
 * the item filter before asking BatchOSTManager for the folder items. The handlers update
 * ScanCount and m_recordCount and raise each object again through this class's own events, so
 * subscribers must attach before GetReader runs. The static InvalidFile and the saved paths
 * describe the latest call, and StopReaderProcess covers every reader kept in ReaderList.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using log4net;
using CDT.MailExaminerCommon;
using CDT.Reader;
using CDT.Reader.Reader2;
using CDT.SysMessagingItems;
using SysFramework.Common;
using RalvoVik.Classes;

namespace RalvoVik.Model
{
    /// <summary>
    /// Loads the reader named in XML\Reader.xml, keeps one reader a source file and raises the
    /// reader's mailbox, folder, item and completion events to BatchOSTManager. A run that writes
    /// (a destination other than the scan-only "\Temp") hands the mailbox on to the writer manager
    /// and reads every folder's items through BatchOSTManager.GetFolderItems.
    /// </summary>
    public class ReaderManager
    {
        #region Variable Declaration

        const string CLASS_NAME = "ReaderManager";
        /// <summary>
        /// Compared with != against the destination path, so only this exact, case-sensitive string
        /// means a scan without writing; "\temp" would be treated as a writing run.
        /// </summary>
        internal const string SCAN_ONLY_DESTINATION = "\\Temp";
        public static ILog m_objLogFile = LogManager.GetLogger("ReaderManager");
        /// <summary>
        /// Static, so every ReaderManager shares it; GetReader clears it before each scan and sets
        /// it only when Scan throws an IOException.
        /// </summary>
        public static bool InvalidFile = false;

        public delegate void ScanComplete();
        public delegate void MailboxFound(object p_objMailbox);
        public delegate void FolderFound(object p_objFolder);
        public delegate void MailFound(object p_objMail);
        public delegate void CalFound(AppointmentItem p_objAppointment);
        public delegate void ContFound(ContactItem p_objContact);
        public delegate void DistListFound(DistListItem p_objDistList);
        public delegate void JrnlFound(JournalItem p_objJournal);
        public delegate void NotesFound(NoteItem p_objNote);
        public delegate void TskFound(TaskItem p_objTask);
        public delegate void FolderItemsCompletion(ClsFolderCompletion p_objCompletion);

        public event ScanComplete eveScanComplete;
        public event MailboxFound eveMailBoxFound;
        public event FolderFound eveFolderFound;
        public event MailFound eveMailFound;
        public event CalFound eveCalFound;
        public event ContFound eveContFound;
        public event DistListFound eveDistListFound;
        public event JrnlFound eveJrnlFound;
        public event NotesFound eveNotesFound;
        public event TskFound eveTskFound;
        public event FolderItemsCompletion eveFolderItemsCompletion;

        public IReader2 m_objIReader2 = null;
        public GetScanParams m_objGetScanParams = null;
        /// <summary>
        /// Every reader that GetReader created, keyed by source path; StopReaderProcess walks its
        /// values.
        /// </summary>
        public Dictionary<string, IReader2> ReaderList = new Dictionary<string, IReader2>();
        /// <summary>
        /// Incremented once per folder event and never reset here, so it totals folders over every
        /// scan made by this instance.
        /// </summary>
        public int ScanCount = 0;
        public int m_recordCount = 0;
        private BatchOSTManager m_objBatchOSTManager = null;
        private MainForm m_objMainForm = null;
        private string m_strSrcPath = null;
        private string m_strDestPath = null;

        #endregion

        /// <summary>
        /// Leaves the batch manager and the scan parameters null, and GetReader and the mailbox
        /// handler read both, so only the two-argument constructor prepares an instance for
        /// scanning.
        /// </summary>
        public ReaderManager()
        {
        }

        public ReaderManager(BatchOSTManager p_objBatchOSTManager, MainForm p_objMainForm)
        {
            m_objBatchOSTManager = p_objBatchOSTManager;
            m_objMainForm = p_objMainForm;
            m_objGetScanParams = new GetScanParams();
            m_objGetScanParams.m_objGetParams = new GetParams();
            m_objGetScanParams.m_objGetParams.ObjectFilter = new FilterOption();
            // Every item kind is read until a run sets its own filter (MergePSTStart).
            m_objGetScanParams.m_objGetParams.ObjectFilter.ObjChkItemType = ItemKinds(false);
        }

        #region GetReader

        /// <summary>
        /// Scans p_SrcPath with a new reader: the mailbox and each folder are raised, the reader is
        /// kept in ReaderList under p_SrcPath, and a writing run goes on with the folders' items.
        /// </summary>
        public void GetReader(string p_SrcPath, string p_DestPath)
        {
            string METHOD_NAME = "GetReader";
            try
            {
                m_strSrcPath = p_SrcPath;
                m_strDestPath = p_DestPath;
                InvalidFile = false;
                // CreateReader logs its own errors and gives null when nothing matches or loading
                // fails; the early return then leaves InvalidFile false and raises no
                // eveScanComplete.
                IReader2 f_objReader = CreateReader();
                if (f_objReader == null)
                {
                    return;
                }
                // Handlers are attached before Scan so that events raised by it reach this class;
                // each new reader gets its own subscriptions.
                f_objReader.OnMailboxFound += Reader_OnMailboxFound;
                f_objReader.OnFolderFound += Reader_OnFolderFound;
                f_objReader.OnItemFound += Reader_OnItemFound;
                f_objReader.OnFolderItemsCompletion += Reader_OnFolderItemsCompletion;
                m_objIReader2 = f_objReader;
                ReaderList[p_SrcPath] = f_objReader;
                try
                {
                    f_objReader.Scan(p_SrcPath);
                }
                catch (IOException ex)
                {
                    // Only an IOException marks the file invalid; any other exception from Scan
                    // goes to the outer catch, which logs it and leaves InvalidFile false. In both
                    // cases eveScanComplete is not raised.
                    InvalidFile = true;
                    m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME, ex);
                    return;
                }
                // The same test as in Reader_OnMailboxFound, so the mailbox is handed to the
                // writer only in runs that also go on to read folder items.
                if (p_DestPath != SCAN_ONLY_DESTINATION)
                {
                    // The filter is set before GetFolderItems so that the item read uses it; it
                    // stays set for later calls, since nothing here puts it back to every kind.
                    m_objGetScanParams.m_objGetParams.ObjectFilter.ObjChkItemType = ItemKinds(MessageClass.MergeContacts);
                    m_objBatchOSTManager.GetFolderItems();
                }
                if (eveScanComplete != null)
                {
                    eveScanComplete();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME, ex);
            }
        }

        /// <summary>
        /// Creates the reader class that XML\Reader.xml names for MessageClass.ReaderName, from
        /// the DLL it names beside the executable, as WriterManager does for writers.
        /// </summary>
        private IReader2 CreateReader()
        {
            string METHOD_NAME = "CreateReader";
            string f_strExeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            try
            {
                XmlDocument f_objXML = new XmlDocument();
                f_objXML.XmlResolver = null;
                f_objXML.LoadXml(new FileProtection().DecryptXMLFile(f_strExeDir + @"\XML\" + MessageClass.ReaderXmlFilePath));
                foreach (XmlNode f_objNode in f_objXML.GetElementsByTagName(MessageClass.ReaderXMLTagName))
                {
                    // The first element whose name attribute equals MessageClass.ReaderName wins;
                    // an element without that attribute is skipped instead of throwing.
                    if (f_objNode.Attributes[RdrWriXMlAttributes.Name] != null && f_objNode.Attributes[RdrWriXMlAttributes.Name].Value == MessageClass.ReaderName)
                    {
                        // The DLL path is the executable's folder joined with the attribute value;
                        // a missing Dll or ClassName attribute throws here, is logged, and the
                        // method gives null.
                        Assembly f_objAssembly = Assembly.LoadFrom(f_strExeDir + "\\" + f_objNode.Attributes[RdrWriXMlAttributes.Dll].Value);
                        return (IReader2)Activator.CreateInstance(f_objAssembly.GetType(f_objNode.Attributes[RdrWriXMlAttributes.ClassName].Value, true));
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME, ex);
            }
            return null;
        }

        /// <summary>
        /// Every item kind, or only contacts and contact groups when contacts alone are merged.
        /// </summary>
        private static CheckItemType ItemKinds(bool p_bContactsOnly)
        {
            // Contacts and distribution lists are always on; the flag switches only the other five
            // kinds. For example, ItemKinds(true) sets bCkhContact and bCkhDistList true and the
            // rest false.
            return new CheckItemType { bCkhMail = !p_bContactsOnly, bCkhCalendar = !p_bContactsOnly, bCkhContact = true, bCkhDistList = true, bCkhTask = !p_bContactsOnly, bCkhNote = !p_bContactsOnly, bCkhJournal = !p_bContactsOnly };
        }

        #endregion

        #region Reader Events

        private void Reader_OnMailboxFound(object p_objMailbox)
        {
            // Reads the destination saved by GetReader, so the handler follows the paths of the
            // latest call.
            if (m_strDestPath != SCAN_ONLY_DESTINATION)
            {
                m_objBatchOSTManager.m_objWriterManager.MailBoxFound(p_objMailbox, m_strSrcPath, m_strDestPath);
            }
            if (eveMailBoxFound != null)
            {
                eveMailBoxFound(p_objMailbox);
            }
        }

        private void Reader_OnFolderFound(object p_objFolder)
        {
            ScanCount++;
            if (eveFolderFound != null)
            {
                eveFolderFound(p_objFolder);
            }
        }

        private void Reader_OnItemFound(object p_objItem)
        {
            m_recordCount++;
            // Types are tested with is, so a subclass also matches; the first matching test wins.
            // An item whose event has no subscriber falls through the later tests and raises
            // nothing.
            if (p_objItem is Mail && eveMailFound != null)
                eveMailFound(p_objItem);
            else if (p_objItem is AppointmentItem && eveCalFound != null)
                eveCalFound((AppointmentItem)p_objItem);
            else if (p_objItem is ContactItem && eveContFound != null)
                eveContFound((ContactItem)p_objItem);
            else if (p_objItem is DistListItem && eveDistListFound != null)
                eveDistListFound((DistListItem)p_objItem);
            else if (p_objItem is JournalItem && eveJrnlFound != null)
                eveJrnlFound((JournalItem)p_objItem);
            else if (p_objItem is NoteItem && eveNotesFound != null)
                eveNotesFound((NoteItem)p_objItem);
            else if (p_objItem is TaskItem && eveTskFound != null)
                eveTskFound((TaskItem)p_objItem);
        }

        private void Reader_OnFolderItemsCompletion(ClsFolderCompletion p_objCompletion)
        {
            if (eveFolderItemsCompletion != null)
            {
                eveFolderItemsCompletion(p_objCompletion);
            }
        }

        #endregion

        /// <summary>
        /// Stops every reader of this run; true once they have stopped.
        /// </summary>
        public bool StopReaderProcess()
        {
            string METHOD_NAME = "StopReaderProcess";
            // Starts true, so with no readers and no current reader the method reports stopped.
            bool f_bStopped = true;
            try
            {
                foreach (IReader2 f_objReader in ReaderList.Values)
                {
                    // StopProcess is called before the && so every reader is asked to stop even
                    // after one has returned false.
                    f_bStopped = f_objReader.StopProcess() && f_bStopped;
                }
                if (m_objIReader2 != null)
                {
                    f_bStopped = m_objIReader2.StopProcess() && f_bStopped;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME, ex);
            }
            // An exception ends the loop early and returns the result so far, which is true only
            // if every reader asked before it agreed.
            return f_bStopped;
        }
    }
}
