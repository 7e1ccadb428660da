// Stand-in for the maker's PST writer (CDT.Writer, named in XML/Writer.xml, made by
// CDT.WriterManager.WriterManager with one CreateWriterParams): writes the data-file stand-in format
// (DataFile.cs, README). A folder path "\a\b\" is the folder chain from the <Store>; the store-root
// names "Top of Personal Folders", "Top of Outlook data file" and "IPMRoot" are skipped (a merge has
// cut them, a join keeps "\alice.pst\..." apart per source file). The file is written after every
// change, as a PST store keeps what is added (a merge leaves its earlier writers unreleased), and
// through a temporary file, so a full disk leaves the last good file.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using CDT.SysMessagingItems;
using CDT.Writer.SysWriterCommon;
using PAW;

namespace CDT.Writer
{
    public class PstWriter : IWriter
    {
        private static readonly string[] m_strRootNames = { "Top of Personal Folders", "Top of Outlook data file", "IPMRoot" };
        private readonly string m_strFirstPath;
        private readonly long m_lSizeLimit;
        private string m_strPath;
        private XDocument m_objDocument;

        public bool DiskFullContinue { get; set; }
        public event ExportDriveFull OnExportDriveFull;
        public event ExportFailure OnExportFailure;
        public event ExportSuccess OnExportSuccess;
        public event ExportFileNameChanged onExportFileNameChanged;

        public PstWriter(CreateWriterParams p_objParams)
        {
            m_strFirstPath = m_strPath = p_objParams.p_strPath;
            m_lSizeLimit = p_objParams.SizeLimit;
            DiskFullContinue = true;
            if (p_objParams.objMode == Mode.Append && File.Exists(m_strPath))
            {
                m_objDocument = DataFile.Load(m_strPath);
            }
            else
            {
                StartStore();
            }
        }

        private void StartStore()
        {
            string f_strName = m_strPath.Substring(m_strPath.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
            m_objDocument = new XDocument(new XElement(DataFile.STORE, new XAttribute("Name", f_strName)));
            Save(null);
        }

        private static string[] Segments(string p_strFolderPath)
        {
            return (p_strFolderPath ?? "").Split('\\').Select(s => s.Trim()).Where(s => s.Length > 0 && !m_strRootNames.Contains(s, StringComparer.OrdinalIgnoreCase)).ToArray();
        }

        /// <summary>The path's folder element, made with its parents where missing.</summary>
        private XElement FolderElement(string[] p_strSegments, FolderType p_objType)
        {
            XElement f_objFolder = m_objDocument.Root;
            for (int f_iIndex = 0; f_iIndex < p_strSegments.Length; f_iIndex++)
            {
                XElement f_objChild = f_objFolder.Elements(DataFile.FOLDER).FirstOrDefault(e => string.Equals((string)e.Attribute("Name"), p_strSegments[f_iIndex], StringComparison.OrdinalIgnoreCase));
                if (f_objChild == null)
                {
                    f_objChild = new XElement(DataFile.FOLDER, new XAttribute("Name", p_strSegments[f_iIndex]),
                        new XAttribute("Type", f_iIndex == p_strSegments.Length - 1 ? p_objType : FolderType.OTHER_FOLDERS));
                    f_objFolder.Add(f_objChild);
                }
                f_objFolder = f_objChild;
            }
            return f_objFolder;
        }

        public void AddFolder(Folder p_objFolder)
        {
            if (p_objFolder != null)
            {
                FolderElement(Segments(p_objFolder.m_folderPath), p_objFolder.m_FolderType);
                Save(null);
            }
        }

        /// <summary>Writes the item under its folder's path (without a folder, the item's FolderPath).</summary>
        public void AddItem(Folder p_objFolder, CreateParams p_objParams)
        {
            GenericMessageItem f_objItem = p_objParams == null ? null : p_objParams.objGenericMsgItem;
            string[] f_strSegments = Segments(p_objFolder != null ? p_objFolder.m_folderPath : (f_objItem != null ? f_objItem.FolderPath : null));
            FolderType f_objType = p_objFolder != null ? p_objFolder.m_FolderType : FolderType.OTHER_FOLDERS;
            ItemInfo f_objInfo = new ItemInfo { FolderPath = "\\" + string.Join("\\", f_strSegments), Type = KindOf(f_objItem, f_objType), Subject = "" };
            XElement f_objElement = null;
            try
            {
                if (f_objItem == null)
                {
                    throw new ArgumentException("No item to write.");
                }
                f_objInfo.Subject = !string.IsNullOrEmpty(f_objItem.Subject) ? f_objItem.Subject
                    : f_objItem is ContactItem ? ((ContactItem)f_objItem).FullName : f_objItem is DistListItem ? ((DistListItem)f_objItem).DLName : "";
                f_objInfo.EmlPath = f_objItem is Mail ? ((Mail)f_objItem).m_strEMLFilePath : null;
                f_objElement = DataFile.WriteItem(f_objItem);
                FolderElement(f_strSegments, f_objType).Add(f_objElement);
                byte[] f_bytData = DataFile.ToBytes(m_objDocument);
                // Past SizeLimit the item opens the next file, unless it would be its file's only item.
                if (m_lSizeLimit > 0 && f_bytData.Length > m_lSizeLimit && m_objDocument.Root.Descendants().Count(DataFile.IsItem) > 1)
                {
                    f_objElement.Remove();
                    NextFile();
                    FolderElement(f_strSegments, f_objType).Add(f_objElement);
                    f_bytData = null;
                }
                Save(f_bytData);
            }
            catch (Exception)
            {
                if (f_objElement != null && f_objElement.Parent != null)
                {
                    f_objElement.Remove();
                }
                OnExportFailure?.Invoke(f_objInfo);
                return;
            }
            OnExportSuccess?.Invoke(f_objInfo);
        }

        private static ItemType KindOf(GenericMessageItem p_objItem, FolderType p_objFolderType)
        {
            if (p_objItem == null)
            {
                // No item: the folder's kind is the best guess.
                return p_objFolderType == FolderType.CALENDAR ? ItemType.Calendar : p_objFolderType == FolderType.CONTACTS ? ItemType.Contact
                    : p_objFolderType == FolderType.JOURNAL ? ItemType.Journal : p_objFolderType == FolderType.STICKY_NOTES ? ItemType.Note : ItemType.Mail;
            }
            return p_objItem is AppointmentItem ? ItemType.Calendar : p_objItem is ContactItem ? ItemType.Contact : p_objItem is DistListItem ? ItemType.ContactGroup
                : p_objItem is JournalItem ? ItemType.Journal : p_objItem is NoteItem ? ItemType.Note : p_objItem is TaskItem ? ItemType.Task : ItemType.Mail;
        }

        /// <summary>Goes on in a new "name(n).ext" beside the first file (the current one is written).</summary>
        private void NextFile()
        {
            string f_strExt = Path.GetExtension(m_strFirstPath);
            string f_strBase = Regex.Replace(m_strFirstPath.Substring(0, m_strFirstPath.Length - f_strExt.Length), @"\(\d+\)$", "");
            int f_iCounter = 1;
            while (File.Exists(f_strBase + "(" + f_iCounter + ")" + f_strExt))
            {
                f_iCounter++;
            }
            m_strPath = f_strBase + "(" + f_iCounter + ")" + f_strExt;
            StartStore();
            onExportFileNameChanged?.Invoke(new ExportFileInfo { ChangedFileName = m_strPath });
        }

        /// <summary>Writes the store out; on a full disk (Win32 error 112 or 39) asks through OnExportDriveFull and retries while DiskFullContinue.</summary>
        private void Save(byte[] p_bytData)
        {
            byte[] f_bytData = p_bytData ?? DataFile.ToBytes(m_objDocument);
            string f_strTemp = m_strPath + ".tmp";
            while (true)
            {
                try
                {
                    File.WriteAllBytes(f_strTemp, f_bytData);
                    File.Delete(m_strPath);
                    File.Move(f_strTemp, m_strPath);
                    return;
                }
                catch (IOException ex) when ((ex.HResult & 0xFFFF) == 112 || (ex.HResult & 0xFFFF) == 39)
                {
                    File.Delete(f_strTemp);
                    if (OnExportDriveFull == null)
                    {
                        throw;
                    }
                    OnExportDriveFull();
                    if (!DiskFullContinue)
                    {
                        throw;
                    }
                }
            }
        }

        public void Release()
        {
            Save(null);
        }
    }
}
