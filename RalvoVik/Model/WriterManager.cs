/*
 * Drives an export by creating a writer object from a DLL chosen for the export type, then
 * reacting to the writer's events and to mailbox, folder and mail notifications. GetWriter fills a
 * CreateWriterParams with the path, Create or Append mode and size limit, and loads the writer
 * through CDT.WriterManager.WriterManager. GetWriterObj then subscribes the success, failure,
 * drive-full and file-name-changed handlers. The success handler adds to per-type counters and the
 * static m_AllItemcnt, passes them to m_objBatchOSTManager.DisplayCount and deletes the item's
 * temporary EML file; the failure handler adds a row to the failed-items report. MailBoxFound and
 * EveFolderFound zero those counters when a new mailbox starts, and in merge mode EveFolderFound
 * trims store-root prefixes from folder paths before giving folders to the writer. A writer must
 * exist before folder notifications arrive, because folders are added only when m_IWriterObj is
 * non-null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace RalvoVik.Model
{
    /// <summary>
    /// Writes items to specified destination
    /// </summary>
    #region class WriterManager
    /// <summary>
    /// Writes items to specified destination
    /// </summary>
    public partial class WriterManager
    {
        #region Data Members

        /// <summary>
        /// Static, so every instance logs through the same logger. Each entry is prefixed with
        /// CLASS_NAME and the method name.
        /// </summary>
        public static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("WriterManager");
        Logger.ExceptionLogger m_LogFileObj = new Logger.ExceptionLogger("WriterManager");
        string CLASS_NAME = "WriterManager";
        public string m_strDestPstName = "";
        /// <summary>
        /// The file-name-changed handler overwrites this whenever the writer reports a renamed
        /// export file, so it holds the latest name the writer gave.
        /// </summary>
        public string m_strDestPstPath = "";

        /// <summary>
        /// The form supplies m_MergeInOutlookProfile and m_ReportDestPath. The drive-full handler
        /// also disables and re-enables it around the prompt.
        /// </summary>
        MainForm m_objMainForm = null;
        /// <summary>
        /// Only the Calendar branch of the success handler assigns this; other item types leave it
        /// holding the last calendar item.
        /// </summary>
        CDT.Writer.ItemInfo m_objItemInfo = null;
        /// <summary>
        /// Replaced with a new instance on every GetWriter call, so settings from an earlier writer
        /// do not carry over.
        /// </summary>
        CDT.Writer.SysWriterCommon.CreateWriterParams m_objWriterParams = null;
        /// <summary>
        /// The last folder passed to EveFolderFound.
        /// </summary>
        CDT.SysMessagingItems.Folder m_Folder = null;
        /// <summary>
        /// Receives count updates, report rows and the stop request when the user cancels on a full
        /// drive.
        /// </summary>
        BatchOSTManager m_objBatchOSTManager = null;
        CDT.SysMessagingItems.Mail m_objMail = null;
        public string m_FinalPath = null;


        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WriterManager"/> class.
        /// </summary>
        /// <param name="p_objBatchOSTManager">The p_obj batch PST manager.</param>
        /// <param name="p_objMainForm">The p_obj main form.</param>
        public WriterManager(BatchOSTManager p_objBatchOSTManager, MainForm p_objMainForm)
        {
            m_objBatchOSTManager = p_objBatchOSTManager;
            m_objMainForm = p_objMainForm;
        }

        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Set by GetWriterObj. EveFolderFound adds folders only while this is non-null, so
        /// GetWriter has to succeed before folder notifications arrive.
        /// </summary>
        public CDT.Writer.IWriter m_IWriterObj = null;
        bool m_PathChanged = false;
        /// <summary>
        /// GetWriter clears both flags at the start of each call, and m_IsWrtObj is copied from
        /// m_IsWrtResult only on success.
        /// </summary>
        public bool m_IsWrtObj = false;
        public bool m_IsWrtResult = false;
        public string m_strPstName = null;
        public int m_UpdateCount = 0;
        /// <summary>
        /// Per-type success counters. The success handler increments them, and MailBoxFound and
        /// resetToZero zero them for each mailbox.
        /// </summary>
        public int m_MailCnt = 0;
        public int m_ConCount = 0;
        public int m_CalCount = 0;
        public int m_TaskCnt = 0;
        public int m_NoteCnt = 0;
        public int m_JournalCnt = 0;
        public int m_DistListCnt = 0;
        /// <summary>
        /// Incremented by the failure handler for every failed item, including types that get no
        /// label.
        /// </summary>
        public int m_FailCnt = 0;
        public int m_FolderDuplicateCnt = 0;
        /// <summary>
        /// Static, so it is shared by all instances. Both MailBoxFound and resetToZero zero it.
        /// </summary>
        public static int m_FolderDuplicateCntGridV = 0;
        public int Count = 1;
        public int MailCount = 1;
        public int m_iCount = 1;
        public int m_MailBoxNameCnt = 0;
        public int m_NewConventionIndex = 0;
        public static int m_FolderCount = 0;

        /// <summary>
        /// Static running total across all item types, passed to DisplayCount after each success.
        /// Every instance adds to and resets the same value.
        /// </summary>
        public static int m_AllItemcnt = 0;
        private static bool m_DiskFullContinue = false;

        private int m_iMailCount = 0;
        private int m_ConventionIndex = 0;

        public string m_objExportAs = null;
        private string m_NamingConv = null;
        private string m_NamingConvSender = null;
        private string m_FinalFolderPath = null;
        private string m_TempFolderPath = null;
        public string m_MailBoxName = null;
        private string m_NamingConvention = null;
        private string m_NewMailBoxName = null;
        private string m_strLastDestPath = null;
        private string m_strFinalPath = null;
        public static int m_emlfileCount = 0;
        public bool m_bJoin = false;
        public bool m_bIsMerge = false;
        private bool m_bMergeContacts = false;
        internal bool m_bExcludeDeletedItems = false;
        private bool m_bRemoveDuplicates = false;
        /// <summary>
        /// While a flag is false, the success handler counts and displays items of that type.
        /// ContactGroup items have no flag and are counted in every case.
        /// </summary>
        private bool flagMailReport = false;
        private bool flagCalReport = false;
        private bool flagContactReport = false;
        private bool flagTaskReport = false;
        private bool flagNoteReport = false;
        private bool flagJournalReport = false;
        public Redemption.RDOSession m_objDestRDOSession = null;
        public Redemption.RDOPstStore m_objDestinationStore = null;
        /// <summary>
        /// Roaming application-data folder plus a fixed subpath ending in a backslash. MailBoxFound
        /// creates it if it is missing.
        /// </summary>
        string TempApplicationPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\CDTPL\OutlookDuplicateRemover\";

        /// <summary>
        /// Case-insensitive keys. The second GetWriter overload clears it whenever the destination
        /// path differs from the previous call's.
        /// </summary>
        private Dictionary<string, int> f_objdict = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Case-insensitive keys, emptied at the start of each EveFolderFound call so its contents
        /// apply to one folder at a time.
        /// </summary>
        private Dictionary<string, int> str_Mail = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, int> m_MailDupCounts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, int> m_CalendarDupCounts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, int> m_ContactDupCounts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, int> m_NoteDupCounts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, int> m_JournalDupCounts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, int> m_TaskDupCounts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private bool m_IsMailDupCountPass = false;
        private bool m_IsCalendarDupCountPass = false;
        private bool m_IsContactDupCountPass = false;
        private bool m_IsNoteDupCountPass = false;
        private bool m_IsJournalDupCountPass = false;
        private bool m_IsTaskDupCountPass = false;
        public System.Data.DataTable m_DupItemsDataTable = new System.Data.DataTable();

        /// <summary>
        /// Creates a writer only when p_ExportType is "pst"; for any other type nothing is built
        /// and the call returns false. The destination gets ".pst" appended, for example D:\Out\Box
        /// becomes D:\Out\Box.pst.
        /// </summary>
        public bool GetWriter(string p_ExportType, string p_SrcPath, string p_DestPath, bool p_WithOutlook, string p_OutlookProfileName)
        {
            string METHOD_NAME = "GetWriter";
            // Recorded before anything else, so it holds the requested type even when writer
            // creation fails.
            m_objExportAs = p_ExportType;
            string strWriterDllName = null;
            string WriterfactoryClass = null;
            string strName = null;
            string strPstName = p_DestPath;
            object[] objWriterParams = new object[1];
            // This is a different type from the enclosing class. Its GetWriter receives the DLL
            // path, the factory class name and the parameter array.
            CDT.WriterManager.WriterManager objWriterManager = new CDT.WriterManager.WriterManager();
            try
            {
                // Each call answers for its own writer, so an earlier success is not returned.
                m_IsWrtObj = m_IsWrtResult = false;
                m_objWriterParams = null;
                m_objWriterParams = new CDT.Writer.SysWriterCommon.CreateWriterParams();
                if (p_ExportType == "pst")
                {
                    // Fills the factory class name and the writer DLL file name for the export
                    // type. The DLL name may be replaced just below.
                    GetClassNameFromWriterXMLFile(p_ExportType, out WriterfactoryClass, out strWriterDllName, "");

                    // Without the mail-client option, PAW.dll is used in place of the looked-up
                    // DLL, while the looked-up factory class name is kept.
                    if (p_WithOutlook == false)
                    {
                        strWriterDllName = "PAW.dll";
                    }

                    // A profile name is passed only when the form asks to merge into a profile,
                    // the writer is not PAW.dll, and a non-empty name was given.
                    if (m_objMainForm.m_MergeInOutlookProfile && !strWriterDllName.Equals("PAW.dll") && !string.IsNullOrEmpty(p_OutlookProfileName))
                    {
                        m_objWriterParams.OutlooProfileName = p_OutlookProfileName;
                    }
                    // The writer DLL is resolved in the same directory as the running assembly.
                    string strWriterDLLPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\" + strWriterDllName;
                    strName = p_DestPath + ".pst";
                    m_objWriterParams.p_strPath = strName;

                    // The mode is decided by whether the file exists at call time: an existing
                    // .pst is appended to, and a missing one is created.
                    if (System.IO.File.Exists(strName))
                        m_objWriterParams.objMode = CDT.Writer.SysWriterCommon.Mode.Append;
                    else
                        m_objWriterParams.objMode = CDT.Writer.SysWriterCommon.Mode.Create;

                    m_objWriterParams.SizeLimit = RalvoVik.Classes.MessageClass.MaxPSTSize;
                    // The writer factory takes its settings as a one-element object array holding
                    // the CreateWriterParams.
                    objWriterParams[0] = m_objWriterParams;
                    m_IsWrtResult = this.GetWriterObj(p_ExportType, WriterfactoryClass, strWriterDLLPath, objWriterManager, objWriterParams);
                }

                if (m_IsWrtResult)
                {
                    m_IsWrtObj = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception leaves m_IsWrtObj false, because it is set to true only after
                // GetWriterObj succeeds.
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }
            // The return value is m_IsWrtObj: true only when this call created the writer.
            return m_IsWrtObj;
        }

        /// <summary>
        /// Accepts any export type and uses p_DestPath exactly as given, with no extension added.
        /// It also stores the naming convention and index for later use.
        /// </summary>
        public bool GetWriter(string p_ExportType, string p_SrcPath, string p_DestPath, string p_NamingConvention, int p_ConventionIndex)
        {
            string METHOD_NAME = "GetWriter";
            m_objExportAs = p_ExportType;
            string strWriterDllName = null;
            string WriterfactoryClass = null;
            string strName = null;
            string strPstName = p_DestPath;
            m_NamingConvention = p_NamingConvention;
            m_ConventionIndex = p_ConventionIndex;

            object[] objWriterParams = new object[1];
            // On the first call the last path is seeded with this destination, so the comparison
            // below does not clear f_objdict.
            if (m_strLastDestPath == null)
            {
                m_strLastDestPath = p_DestPath;
            }
            // An ordinal, case-sensitive comparison. For calls with "A", then "B", then "B", the
            // dictionary is cleared only on the second call.
            if (m_strLastDestPath != p_DestPath)
            {
                f_objdict.Clear();
                m_strLastDestPath = p_DestPath;
            }

            CDT.WriterManager.WriterManager objWriterManager = new CDT.WriterManager.WriterManager();
            try
            {
                m_IsWrtObj = m_IsWrtResult = false;
                m_objWriterParams = null;
                m_objWriterParams = new CDT.Writer.SysWriterCommon.CreateWriterParams();

                // ToString on a string returns the same string, so the lookup gets p_ExportType
                // unchanged.
                GetClassNameFromWriterXMLFile(p_ExportType.ToString(), out WriterfactoryClass, out strWriterDllName, "");
                string strWriterDLLPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\" + strWriterDllName;

                // Unlike the "pst" overload, no ".pst" suffix is appended here.
                strName = p_DestPath;
                m_objWriterParams.p_strPath = strName;

                if (System.IO.File.Exists(strName))
                    m_objWriterParams.objMode = CDT.Writer.SysWriterCommon.Mode.Append;
                else
                    m_objWriterParams.objMode = CDT.Writer.SysWriterCommon.Mode.Create;

                // The same size limit as the other overload, whatever the export type.
                m_objWriterParams.SizeLimit = RalvoVik.Classes.MessageClass.MaxPSTSize;
                objWriterParams[0] = m_objWriterParams;
                m_IsWrtResult = this.GetWriterObj(p_ExportType, WriterfactoryClass, strWriterDLLPath, objWriterManager, objWriterParams);

                if (m_IsWrtResult)
                {
                    m_IsWrtObj = true;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }
            return m_IsWrtObj;
        }

        /// <summary>
        /// Gets the writer object.
        /// </summary>
        /// <param name="p_ExportType">Type of the p_export.</param>
        /// <param name="p_WriterFactoryClass">The p_ writer factory class.</param>
        /// <param name="p_WriterDllPath">The p_ writer DLL path.</param>
        /// <param name="p_WriterManagerObj">The p_ writer manager obj.</param>
        /// <returns></returns>
        private bool GetWriterObj(string p_ExportType, string p_WriterFactoryClass,
                                                     string p_WriterDllPath,
                                                     CDT.WriterManager.WriterManager p_WriterManagerObj, object[] p_objParams)
        {
            // Returns true only when the factory returned a writer and its handlers were attached.
            // If the returned object is not an IWriter, the cast throws, the error is logged and
            // false is returned.
            bool blwriter = false;
            try
            {
                
                m_IWriterObj = (CDT.Writer.IWriter)p_WriterManagerObj.GetWriter(p_WriterDllPath, p_WriterFactoryClass, p_objParams);
                
                m_IWriterObj.DiskFullContinue = true;

                if (m_IWriterObj != null)
                {
                    // Each handler is removed before it is added. Delegates on the same target and
                    // method compare equal, so repeated calls on the same writer do not leave the
                    // handler subscribed twice.
                    m_IWriterObj.OnExportDriveFull -= new CDT.Writer.ExportDriveFull(m_IWriterObj_OnExportDriveFull);
                    m_IWriterObj.OnExportDriveFull += new CDT.Writer.ExportDriveFull(m_IWriterObj_OnExportDriveFull);

                    m_IWriterObj.OnExportFailure -= new CDT.Writer.ExportFailure(m_IWriterObj_OnExportFailure);
                    m_IWriterObj.OnExportFailure += new CDT.Writer.ExportFailure(m_IWriterObj_OnExportFailure);

                    m_IWriterObj.OnExportSuccess -= new CDT.Writer.ExportSuccess(m_IWriterObj_OnExportSuccess);
                    m_IWriterObj.OnExportSuccess += new CDT.Writer.ExportSuccess(m_IWriterObj_OnExportSuccess);

                    // Renames reported by the writer update m_strDestPstPath through
                    // m_IWriterObj_OnFileNameChanged.
                    m_IWriterObj.onExportFileNameChanged += new CDT.Writer.ExportFileNameChanged(m_IWriterObj_OnFileNameChanged);
                    blwriter = true;
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->GetWriterObj()", ex);
            }
            return blwriter;
        }

        /// <summary>
        /// Keeps only the new name from the event. No other state changes when the writer renames
        /// its file.
        /// </summary>
        void m_IWriterObj_OnFileNameChanged(CDT.Writer.ExportFileInfo p_objEptFileInfo)
        {
            m_strDestPstPath = p_objEptFileInfo.ChangedFileName;
        }
        /// <summary>
        /// M_s the i_ObjWriter_ export success.
        /// </summary>
        /// <param name="p_objItemInfo">The p_obj item info.</param>
        void m_IWriterObj_OnExportSuccess(CDT.Writer.ItemInfo p_objItemInfo)
        {
            try
            {
               
               
                // The duplicate-items report is created lazily, on the first successful item after
                // it is found to be null.
                if (m_objBatchOSTManager.DuplicateItemsReport == null)
                        m_objBatchOSTManager.InitializeDuplicateItemsReport(m_objBatchOSTManager.m_FileNameReport, m_objMainForm.m_ReportDestPath);
                // Every listed type adds one to its own counter and to the static total, then
                // calls DisplayCount with the new total. For example, the first mail after a reset
                // moves m_MailCnt and m_AllItemcnt from 0 to 1 and displays 1. Types not listed
                // here are neither counted nor cleaned up.
                switch (p_objItemInfo.Type)
                {

                    case CDT.Writer.ItemType.Calendar:
                        m_objItemInfo = p_objItemInfo;
                        if (flagCalReport == false)
                        {
                            m_CalCount++;
                            m_AllItemcnt++;
                            m_objBatchOSTManager.DisplayCount(m_AllItemcnt, p_objItemInfo, m_MailBoxName);
                        }
                        // The temporary EML file is deleted whether or not the item was counted.
                        // File.Exists returns false for a null or missing path, so items without
                        // an EML file skip the delete.
                        if (File.Exists(p_objItemInfo.EmlPath))
                            File.Delete(p_objItemInfo.EmlPath);
                        break;


                    case CDT.Writer.ItemType.Contact:
                        if (flagContactReport == false)
                        {
                            m_ConCount++;
                            m_AllItemcnt++;
                            m_objBatchOSTManager.DisplayCount(m_AllItemcnt, p_objItemInfo, m_MailBoxName);
                        }
                        if (File.Exists(p_objItemInfo.EmlPath))
                            File.Delete(p_objItemInfo.EmlPath);
                        break;

                    case CDT.Writer.ItemType.Journal:
                        if (flagJournalReport == false)
                        {
                            m_JournalCnt++;
                            m_AllItemcnt++;
                            m_objBatchOSTManager.DisplayCount(m_AllItemcnt, p_objItemInfo, m_MailBoxName);
                        }
                        if (File.Exists(p_objItemInfo.EmlPath))
                            File.Delete(p_objItemInfo.EmlPath);
                        break;


                    case CDT.Writer.ItemType.Mail:
                        if (flagMailReport == false)
                        {
                            m_MailCnt++;
                            m_AllItemcnt++;
                            m_objBatchOSTManager.DisplayCount(m_AllItemcnt, p_objItemInfo, m_MailBoxName);
                        }
                        if (File.Exists(p_objItemInfo.EmlPath))
                            File.Delete(p_objItemInfo.EmlPath);
                        break;

                    case CDT.Writer.ItemType.Task:
                        if (flagTaskReport == false)
                        {
                            m_TaskCnt++;
                            m_AllItemcnt++;
                            m_objBatchOSTManager.DisplayCount(m_AllItemcnt, p_objItemInfo, m_MailBoxName);
                        }
                        if (File.Exists(p_objItemInfo.EmlPath))
                            File.Delete(p_objItemInfo.EmlPath);
                        break;
                    // ContactGroup has no report flag, so it is counted and displayed on every
                    // success.
                    case CDT.Writer.ItemType.ContactGroup:
                        m_AllItemcnt++;
                        m_DistListCnt++;
                        m_objBatchOSTManager.DisplayCount(m_AllItemcnt, p_objItemInfo, m_MailBoxName);

                        if (File.Exists(p_objItemInfo.EmlPath))
                            File.Delete(p_objItemInfo.EmlPath);
                        break;
                    case CDT.Writer.ItemType.Note:
                        if (flagNoteReport == false)
                        {
                            m_NoteCnt++;
                            m_AllItemcnt++;
                            m_objBatchOSTManager.DisplayCount(m_AllItemcnt, p_objItemInfo, m_MailBoxName);
                        }
                        if (File.Exists(p_objItemInfo.EmlPath))
                            File.Delete(p_objItemInfo.EmlPath);
                        break;

                }

            }
            catch (Exception ex)
            {
                // Only the message and stack trace are logged, and nothing is rethrown, so the
                // writer continues raising events.
                m_objLogFile.Error("WritingManger class : m_ObjWriter_OnExportSuccess() : " + ex.Message);
                m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }

        }

        /// <summary>
        /// Handles the OnExportFailure event of the m_IWriterObj control.
        /// </summary>
        /// <param name="p_objItemInfo">The p_obj item info.</param>
        void m_IWriterObj_OnExportFailure(CDT.Writer.ItemInfo p_objItemInfo)
        {
            List<string> lstDetails = new List<string>();
            string item = string.Empty;
            try
            {
                // Counted before the type switch, so failures of unlisted types still add to
                // m_FailCnt, with an empty label.
                m_FailCnt++;
                switch (p_objItemInfo.Type)
                {
                    case CDT.Writer.ItemType.Mail:
                        item = "Mail";
                        break;


                    case CDT.Writer.ItemType.Calendar:
                        item = "Calendar";
                        break;


                    case CDT.Writer.ItemType.Contact:
                        item = "Contact";
                        break;


                    case CDT.Writer.ItemType.ContactGroup:
                        item = "Contact Group";
                        break;


                    case CDT.Writer.ItemType.Journal:
                        item = "Journal";
                        break;


                    case CDT.Writer.ItemType.Task:
                        item = "Task";
                        break;


                    case CDT.Writer.ItemType.Note:
                        // Note items are labelled "Sticky Note" in the report.
                        item = "Sticky Note";
                        break;


                }
                // The failed-items report is created lazily on the first failure.
                if (m_objBatchOSTManager.FailedReport == null)
                    m_objBatchOSTManager.InitailizeFailReportDetails(m_objBatchOSTManager.m_FileNameReport, m_objMainForm.m_ReportDestPath);
                // Each report row holds the folder path, the item label and the subject. TrimStart
                // removes every leading backslash, so \Inbox\Sub becomes Inbox\Sub.
                lstDetails.Add(p_objItemInfo.FolderPath.TrimStart('\\'));
                lstDetails.Add(item);
                lstDetails.Add(p_objItemInfo.Subject);
                m_objBatchOSTManager.updateReport(m_objBatchOSTManager.FailedReport, lstDetails);
            }

            catch (Exception ex)
            {
                // Only the stack trace is recorded; the failed item is not added to the report
                // when any step above throws.
                m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }

        }




        /// <summary>
        /// Handles the OnExportDriveFull event of the m_IWriterObj control.
        /// </summary>
        void m_IWriterObj_OnExportDriveFull()
        {
            // The form is disabled only when the event arrives off the UI thread. Invoke is
            // synchronous, so the form is disabled before the prompt appears.
            try
            {
                if (m_objMainForm.InvokeRequired)
                {
                    m_objMainForm.Invoke(new EnableOrDisableForm(this.DisableForm));
                }

                // A No answer sets DiskFullContinue to false and asks m_objBatchOSTManager to
                // stop. A Yes answer leaves DiskFullContinue as GetWriterObj set it.
                if (SysFramework.Tools.SysUtil.ShowAlert(RalvoVik.Classes.MessageClass.strAppName, " Please free up drive space and click YES to continue or NO to cancel process. ", SysFramework.Tools.Choice.YesNo, SysFramework.Tools.IconType.Question) == System.Windows.Forms.DialogResult.No)
                {
                    if (m_IWriterObj != null)
                    {
                        m_IWriterObj.DiskFullContinue = false;
                        /* Stop process started */
                        m_objBatchOSTManager.StopProcess();
                        /* Stop process ended */

                    }

                }

                // Re-enabled through the same thread check once the prompt is closed, whichever
                // answer was given.
                if (m_objMainForm.InvokeRequired)
                {
                    m_objMainForm.Invoke(new EnableOrDisableForm(this.EnableForm));
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("WritingManger class : m_ObjWriter_OnExportDriveFull() : " + ex.Message);
                m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }


        }

        /// <summary>
        /// Disables the form while showing disk full message box.
        /// </summary>
        public void DisableForm()
        {
            // Called through Invoke from the drive-full handler, so the Enabled change runs on the
            // form's thread.
            m_objMainForm.Enabled = false;
        }

        /// <summary>
        /// Enables the form once message box is cancelled.
        /// </summary>
        public void EnableForm()
        {
            m_objMainForm.Enabled = true;
        }

        /// <summary>
        /// Mails the box found.
        /// </summary>
        /// <param name="p_MailBoxInfo">The p_ mail box info.</param>
        /// <param name="p_SrcPath">The p_ source path.</param>
        /// <param name="p_DestPath">The p_ dest path.</param>
        public void MailBoxFound(object p_MailBoxInfo, string p_SrcPath, string p_DestPath)
        {
            
            // Prepares for a new mailbox. It records the mailbox name, works out a free subfolder
            // name under the destination, and zeroes all item counters.
            m_iMailCount = 0;
            string METHOD_NAME = "MailBoxFound";
            try
            {
                // The temporary folder under application data is created on demand before the
                // first mailbox is handled.
                if(!Directory.Exists(TempApplicationPath))
                    Directory.CreateDirectory(TempApplicationPath);
                // If the payload is not a Mailbox, the cast throws and the outer catch logs it, so
                // the counters below are not reset.
                CDT.SysMessagingItems.Mailbox objMailInfo = (CDT.SysMessagingItems.Mailbox)p_MailBoxInfo;
                m_MailBoxName = objMailInfo.m_strMailboxName;


                string strFolName = Path.GetFileNameWithoutExtension(p_SrcPath);
                m_iMailCount = 0;

               
                try
                {
                    m_MailBoxName = objMailInfo.m_strMailboxName;
                    m_FinalPath = p_DestPath + "\\" + strFolName;
                    
                }

                catch (Exception ex)
                {
                    m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
                }
                // m_FinalPath ends up as the destination folder itself. The collision-free
                // subfolder is kept separately in m_strFinalPath.
                m_FinalPath = p_DestPath;
                
                // When the destination exists, a free name is found by suffixing. With source
                // C:\x\Box.ost and D:\Out already holding Box and Box(1), the loop tries
                // D:\Out\Box, then Box(1), then Box(2), and stops at Box(2). If the destination
                // does not exist, m_strFinalPath and m_NewMailBoxName keep their earlier values.
                if (Directory.Exists(m_FinalPath))
                {
                    int iFileCounter = 1;
                    string strTempFileName = System.IO.Path.GetFileNameWithoutExtension(p_SrcPath);
                    string strTempPath = m_FinalPath + "\\" + strTempFileName;

                    while (Directory.Exists(strTempPath))
                    {
                        strTempFileName = System.IO.Path.GetFileNameWithoutExtension(p_SrcPath);
                        strTempPath = m_FinalPath + "\\" + strTempFileName + "(" + iFileCounter.ToString() + ")";
                        iFileCounter++;
                    }
                    m_strFinalPath = strTempPath;
                    // Only the last path segment is kept, for example Box(2), as the new mailbox
                    // name. The directory itself is not created here.
                    m_NewMailBoxName = Path.GetFileName(strTempPath);
                }

                // Counters start from zero for each mailbox, the static grid duplicate count too.
                m_FolderDuplicateCntGridV = 0;
                m_MailCnt = 0;
                m_ConCount = 0;
                m_CalCount = 0;
                m_TaskCnt = 0;
                m_NoteCnt = 0;
                m_JournalCnt = 0;
                m_DistListCnt = 0;
                m_FolderDuplicateCnt = 0;
                m_FailCnt = 0;
                m_AllItemcnt = 0;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }

        }
        /// <summary>
        /// Zeroes the same counters as MailBoxFound, including the static grid duplicate count and
        /// the static total. EveFolderFound uses it when the folder's mailbox differs from the
        /// current one.
        /// </summary>
        private void resetToZero()
        {
            m_MailCnt = 0;
            m_ConCount = 0;
            m_CalCount = 0;
            m_TaskCnt = 0;
            m_NoteCnt = 0;
            m_JournalCnt = 0;
            m_DistListCnt = 0;
            m_FolderDuplicateCnt = 0;
            m_FolderDuplicateCntGridV = 0;
            m_FailCnt = 0;
            m_AllItemcnt = 0;
        }

        /// <summary>
        /// Eves the folder found.
        /// </summary>
        /// <param name="p_FldrFound">The p_FLDR found.</param>
        public void EveFolderFound(object p_FldrFound)
        {
            string METHOD_NAME = "EveFolderFound";
            try
            {
                // Per-folder state is cleared on each folder notification, before the cast, so a
                // payload that fails the cast still clears it.
                m_iCount = 0;
                str_Mail.Clear();

                CDT.SysMessagingItems.Folder objFolder = (CDT.SysMessagingItems.Folder)p_FldrFound;
                m_Folder = objFolder;
                string strFolName = objFolder.m_folderPath;
                // The first folder seeds the mailbox name when MailBoxFound has not set it. A
                // later folder from a different mailbox (compared case-sensitively) resets all
                // counters first.
                if (m_MailBoxName == null)
                    m_MailBoxName = objFolder.m_strMailboxName;
                else if (!m_MailBoxName.Equals( objFolder.m_strMailboxName))
                {
                    resetToZero();
                    m_MailBoxName = objFolder.m_strMailboxName;
                }
                    
                // Join mode adds the folder unchanged. Merge mode first trims the store root from
                // the path. When neither branch applies, the folder is only recorded in m_Folder.
                if (m_bJoin == true && m_bIsMerge == false && m_bMergeContacts == false)
                {
                    if (m_IWriterObj != null)
                    {
                        m_IWriterObj.AddFolder(objFolder);
                    }
                }
                else if (m_bIsMerge == true && m_bMergeContacts == false)
                {
                    try
                    {

                        // The store type is taken from the mailbox name, not the folder path. For
                        // .pst, the first occurrence of either root marker and everything before
                        // it are removed. For example, \Top of Personal Folders\Inbox becomes
                        // \Inbox: the marker starts at index 1 and is 23 characters long, so the
                        // substring starts at 24.
                        if (m_MailBoxName.ToLower().Contains(".pst"))
                        {
                            string strTopOfPersonalFolder = "Top of Personal Folders";
                            string strTopOfPersonalFolder2013 = "Top of Outlook data file";
                            if (objFolder.m_folderPath.Contains(strTopOfPersonalFolder))
                            {
                                int length = strTopOfPersonalFolder.Length;
                                int index = objFolder.m_folderPath.IndexOf(strTopOfPersonalFolder) + length;
                                objFolder.m_folderPath = objFolder.m_folderPath.Substring(index);
                                // A path left as a single backslash is the store root itself, so
                                // it returns without adding a folder.
                                if (objFolder.m_folderPath.Equals("\\"))
                                    return;
                            }
                            else if (objFolder.m_folderPath.Contains(strTopOfPersonalFolder2013))
                            {
                                int length1 = strTopOfPersonalFolder2013.Length;
                                int index1 = objFolder.m_folderPath.IndexOf(strTopOfPersonalFolder2013) + length1;
                                objFolder.m_folderPath = objFolder.m_folderPath.Substring(index1);
                                if (objFolder.m_folderPath.Equals("\\"))
                                    return;
                            }
                        }
                        // For .ost the root marker is IPMRoot. For example, \Root\IPMRoot\Inbox is
                        // cut after the marker to \Inbox.
                        if (m_MailBoxName.ToLower().Contains(".ost"))
                        {
                            string strOst = "IPMRoot";
                            if(objFolder.m_folderPath.Contains(strOst))
                            {
                                int length2 = strOst.Length;
                                int index2 = (objFolder.m_folderPath.IndexOf(strOst) + length2);
                                objFolder.m_folderPath = objFolder.m_folderPath.Substring(index2);
                                if (objFolder.m_folderPath.Equals("\\"))
                                    return;
                            }
                        }
                        // For .bak the three markers are tried in order, both .pst markers first
                        // and then IPMRoot, and only the first one found is removed.
                        if (m_MailBoxName.ToLower().Contains(".bak"))
                        {
                            string strTopOfPersonalFolder = "Top of Personal Folders";
                            string strTopOfPersonalFolder2013 = "Top of Outlook data file";
                            string strOst = "IPMRoot";
                            if (objFolder.m_folderPath.Contains(strTopOfPersonalFolder))
                            {
                                int length = strTopOfPersonalFolder.Length;
                                int index = objFolder.m_folderPath.IndexOf(strTopOfPersonalFolder) + length;
                                objFolder.m_folderPath = objFolder.m_folderPath.Substring(index);
                                if (objFolder.m_folderPath.Equals("\\"))
                                    return;
                            }
                            else if (objFolder.m_folderPath.Contains(strTopOfPersonalFolder2013))
                            {
                                int length1 = strTopOfPersonalFolder2013.Length;
                                int index1 = objFolder.m_folderPath.IndexOf(strTopOfPersonalFolder2013) + length1;
                                      objFolder.m_folderPath = objFolder.m_folderPath.Substring(index1);
                                if (objFolder.m_folderPath.Equals("\\")) 
                                    return;
                            }
                            else if (objFolder.m_folderPath.Contains(strOst))
                            {
                                if (objFolder.m_folderPath.Contains(strOst))
                                {
                                    int length2 = strOst.Length;
                                    int index2 = (objFolder.m_folderPath.IndexOf(strOst) + length2);
                                    objFolder.m_folderPath = objFolder.m_folderPath.Substring(index2);
                                    if (objFolder.m_folderPath.Equals("\\"))
                                        return;
                                }
                            }
                        }

                        // In merge mode the trimmed path is what reaches the writer, and it is
                        // written back into the folder object received.
                        if (m_IWriterObj != null)
                        {
                            m_IWriterObj.AddFolder(objFolder);
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }
        }

        /// <summary>
        /// Eves the mail found.
        /// </summary>
        /// <param name="p_MailFound">The p_ mail found.</param>
        public void EveMailFound(object p_MailFound)
        {
            // Casts the payload to a Mail and passes it to ConvertOstToPst. A payload of another
            // type throws on the cast and is only logged.
            string METHOD_NAME = "WriteMailFound";
            CDT.SysMessagingItems.Mail objTempMail = null;
                       
            try
            {
               
                objTempMail = (CDT.SysMessagingItems.Mail)p_MailFound;

                ConvertOstToPst(objTempMail);

            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, ex);
            }

        }

        /// <summary>
        /// Returns new folder object.
        /// </summary>
        /// <param name="objFolder">The obj folder.</param>
        /// <param name="deletedFolderpath">The deleted folder path.</param>
        /// <returns></returns>

        private CDT.SysMessagingItems.Folder returnDeletedItemsFolderObj(CDT.SysMessagingItems.Folder objFolder, string deletedFolderpath)
        {
            // Builds a folder typed Deleted under the given name, with leading and trailing
            // backslashes; for example, Recovered gives \Recovered\. It takes the mailbox name and
            // folder-ID object from objFolder, then sets a fixed ID string on that ID object.
            CDT.SysMessagingItems.Folder deletedItemfolderObj = new CDT.SysMessagingItems.Folder();

            deletedItemfolderObj.m_FolderType = CDT.SysMessagingItems.FolderType.Deleted;
            deletedItemfolderObj.m_folderPath = "\\" + deletedFolderpath + "\\";
            deletedItemfolderObj.m_strFolderName = deletedFolderpath;
            deletedItemfolderObj.m_objFolderID = objFolder.m_objFolderID;
            deletedItemfolderObj.m_strMailboxName = objFolder.m_strMailboxName;
            deletedItemfolderObj.m_objFolderID.m_strFolderID = "004777";
            return deletedItemfolderObj;
        }

        public CDT.SysMessagingItems.Folder returnNewFolderObject(CDT.SysMessagingItems.Folder objFolder, string p_FolderPath)
        {
            // Builds the same shape as returnDeletedItemsFolderObj, but the name comes from
            // MessageClass.FolderName and the fixed ID string is different. The folder is also
            // typed Deleted.
            CDT.SysMessagingItems.Folder objNewFolder = null;

            objNewFolder = new CDT.SysMessagingItems.Folder();
            objNewFolder.m_FolderType = CDT.SysMessagingItems.FolderType.Deleted;
            objNewFolder.m_folderPath = "\\" + RalvoVik.Classes.MessageClass.FolderName + "\\";
            objNewFolder.m_strFolderName = RalvoVik.Classes.MessageClass.FolderName;

            objNewFolder.m_objFolderID = objFolder.m_objFolderID;
            objNewFolder.m_strMailboxName = objFolder.m_strMailboxName;
            objNewFolder.m_objFolderID.m_strFolderID = "00477";

            return objNewFolder;
        }



        #endregion

        #endregion
       
    }
    #endregion
}
