/*
 * Fills the main form's file grid from a single file, a folder tree or a list file of paths, and
 * hands export, stop and startup-check requests to a BatchOSTManager. Each add path compares the
 * candidate against column 1 (full path) of the existing rows to skip duplicates, then adds a row
 * of icon, full path and size in KB. AddFile and AddFolder also open each file as a
 * PersonalStorage and dispose it at once, adding the row only if that succeeds. Only the
 * two-argument constructor sets the view and the manager; the other constructors leave both null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using SysFramework.Tools;
using RalvoVik.Classes;
using RalvoVik.Model;
using RalvoVik.View;
using log4net;
using Aspose.Email.Storage.Pst;

namespace RalvoVik.Presenter
{
    /// <summary>
    /// Presenter for the MainForm view
    /// </summary>
    public class MainFormPresenter
    {
        #region Variables

        /// <summary>
        /// One static logger shared by every instance; entries carry CLASS_NAME and the method name
        /// so the source of an error can be found.
        /// </summary>
        public static ILog m_objLogFile = LogManager.GetLogger("MainForm");

        /// <summary>
        /// sets the current class name
        /// </summary>
        private string CLASS_NAME = "MainFormPresenter";

        /// <summary>
        /// sets the reference for the Model class
        /// </summary>
        internal BatchOSTManager m_objBatchOSTManager = null;

        /// <summary>
        /// sets the reference for the MainForm class
        /// </summary>
        private MainForm m_objMainFormView = null;
        internal ExportedPSTDetails m_objExportedPSTDetails = null;

        /// <summary>
        /// Set from StartExport's arguments each time an export starts.
        /// </summary>
        private string m_ExportType;
        private string m_NamingConvntn;
        private string m_DestPath;
        private int m_ConventionIndex = 0;
        private bool m_IsDemoVersion = false;

        /// <summary>
        /// Set true by AddFile and AddFolder when a path is already in the grid; this class never
        /// sets it back to false, so it reports whether any duplicate was seen since it was last
        /// cleared.
        /// </summary>
        public bool fileAlredyAdded = false;
        #endregion

        #region Constructor


        /// <summary>
        /// constructor initialises the MainFormPrenter objects 
        /// </summary>
        public MainFormPresenter(MainForm p_objMainForm, bool p_IsDemoVersion)
        {
            // The view is stored before the manager is built, and the manager gets the same view
            // and demo flag, so both work on one grid.
            m_objMainFormView = p_objMainForm;
            m_IsDemoVersion = p_IsDemoVersion;
            m_objBatchOSTManager = new BatchOSTManager(m_objMainFormView, m_IsDemoVersion);
        }

        /// <summary>
        /// Sets nothing, so the view and manager stay null and the add and export methods only
        /// reach their catch blocks.
        /// </summary>
        public MainFormPresenter(RalvoVik.View.AddFileForm p_objAddFile)
        {
        }

        public MainFormPresenter() { }

        #endregion

        #region Add File/CSV/Folder

        /// <summary>
        /// Adds one file row; an empty or null path does nothing, and any failure is logged rather
        /// than shown to the user.
        /// </summary>
        public void AddFile(string p_strFilePath)
        {
            string strMethodName = "AddFile";
            try
            {
                // Check String Null Or Empty
                if (!string.IsNullOrEmpty(p_strFilePath))
                {
                    int record = 0;

                    FileInfo _objFileInfo = new FileInfo(p_strFilePath);
                    // Length throws for a missing file; the outer catch logs it and no row is
                    // added.
                    long filesize = _objFileInfo.Length;

                    // With an empty grid the duplicate scan is skipped and the else branch adds
                    // the file directly.
                    if (m_objMainFormView.dataGridView_Display.RowCount > 0)
                    {
                        foreach (DataGridViewRow dr in m_objMainFormView.dataGridView_Display.Rows)
                        {
                            try
                            {
                                // The argument is compared as given while rows store
                                // FileInfo.FullName, so a match needs the caller to pass the full
                                // path with the same case. Convert.ToString turns a null cell into
                                // an empty string, so a blank row doesn't throw; the loop stops at
                                // the first match.
                                if (Convert.ToString(dr.Cells[1].Value) == p_strFilePath)
                                {
                                    record++;
                                    break;
                                }
                            }
                            catch (Exception)
                            { }
                        }

                        if (record == 0)
                        {
                            PersonalStorage personalStorage = null;
                            try
                            {
                                // Opening the store and disposing it at once is the check that the
                                // file can be read; the row is added only if this succeeds, so a
                                // locked or unreadable file is logged and left out here.
                                personalStorage = PersonalStorage.FromFile(_objFileInfo.FullName);
                                personalStorage.Dispose();
                                personalStorage = null;
                                // Size is integer-divided by 1024: a 1,500-byte file shows 1 and a
                                // 900-byte file shows 0.
                                m_objMainFormView.dataGridView_Display.Rows.Add(Properties.Resources.Outlook_16, _objFileInfo.FullName, filesize / 1024);
                            }
                            catch (Exception ex)
                            {
                                m_objLogFile.Error(CLASS_NAME + " ->" + strMethodName, ex);
                                personalStorage = null;
                            }
                            finally
                            {
                                personalStorage = null;
                            }
                        }
                        else
                        {
                            // The file is not added again; the caller can read this flag to tell
                            // the user.
                            fileAlredyAdded = true;
                        }
                    }
                    else
                    {
                        // Same open-and-add check as above, taken when the grid has no rows.
                        PersonalStorage personalStorage = null;
                        try
                        {
                            personalStorage = PersonalStorage.FromFile(_objFileInfo.FullName);
                            personalStorage.Dispose();
                            personalStorage = null;
                            m_objMainFormView.dataGridView_Display.Rows.Add(Properties.Resources.Outlook_16, _objFileInfo.FullName, filesize / 1024);
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.Error(CLASS_NAME + " ->" + strMethodName, ex);
                            personalStorage = null;
                        }
                        finally
                        {
                            personalStorage = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + strMethodName, ex);
            }
        }

        /// <summary>
        /// Adds every .pst, .ost and .bak file found under the folder and its subfolders; unlike
        /// AddFile, a file that can't be opened raises an alert to the user instead of a log entry.
        /// </summary>
        public void AddFolder(string p_strFolderPath)
        {
            string strMethodName = "AddFolder";
            try
            {
                List<FileInfo> files = IterateFolder(p_strFolderPath);
                foreach (FileInfo file in files)
                {

                    int record = 0;

                    long filesize = file.Length;

                    if (m_objMainFormView.dataGridView_Display.RowCount > 0)
                    {
                        foreach (DataGridViewRow dr in m_objMainFormView.dataGridView_Display.Rows)
                        {
                            try
                            {
                                // Value.ToString throws on a null cell; the exception is logged
                                // for that row and the scan goes on. Every matching row is
                                // counted, with no early exit.
                                if (dr.Cells[1].Value.ToString() == file.FullName)
                                {
                                    record = record + 1;
                                }
                            }
                            catch (Exception ex)
                            {
                                m_objLogFile.Error(CLASS_NAME + " ->" + strMethodName, ex);
                            }
                        }

                        if (record == 0)
                        {
                            PersonalStorage personalStorage = null;
                            try
                            {
                                personalStorage = PersonalStorage.FromFile(file.FullName);
                                personalStorage.Dispose();
                                personalStorage = null;
                                m_objMainFormView.dataGridView_Display.Rows.Add(Properties.Resources.Outlook_16, file.FullName, filesize / 1024);
                            }
                            catch (Exception ex)
                            {
                                // The exception text decides the alert: a message about file
                                // access is treated as a file held open elsewhere, and any other
                                // failure is reported as a corrupt PST.
                                if (ex.Message.Contains("The process cannot access the file"))
                                {
                                    SysUtil.ShowAlert(MessageClass.strAppTitle, " Please make sure that file is not opened in Outlook or any other application.", Choice.okonly, IconType.Information);
                                }
                                else
                                {
                                    SysUtil.ShowAlert(MessageClass.strAppTitle, " The PST file you have added is corrupted and cannot be processed. Please add a valid PST file.", Choice.okonly, IconType.Information);
                                }
                            }
                            finally
                            {
                                personalStorage = null;
                            }
                        }
                        else
                        {
                            // Duplicates are skipped and the rest of the folder's files are still
                            // processed.
                            fileAlredyAdded = true;
                        }
                    }
                    else
                    {
                        // With an empty grid no duplicate check is needed; a failure to open shows
                        // the same alert as the branch above.
                        PersonalStorage personalStorage = null;
                        try
                        {
                            personalStorage = PersonalStorage.FromFile(file.FullName);
                            personalStorage.Dispose();
                            personalStorage = null;
                            m_objMainFormView.dataGridView_Display.Rows.Add(Properties.Resources.Outlook_16, file.FullName, filesize / 1024);
                        }
                        catch (Exception ex)
                        {
                            if (ex.Message.Contains("The process cannot access the file"))
                            {
                                SysUtil.ShowAlert(MessageClass.strAppTitle, " Please make sure that file is not opened in Outlook or any other application.", Choice.okonly, IconType.Information);
                            }
                            else
                            {
                                SysUtil.ShowAlert(MessageClass.strAppTitle, " The PST file you have added is corrupted and cannot be processed. Please add a valid PST file.", Choice.okonly, IconType.Information);
                            }
                            personalStorage = null;
                        }
                        finally
                        {
                            personalStorage = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + strMethodName, ex);
            }
        }
        /// <summary>
        /// Iterates the folder path and returns the internal files
        /// </summary>
        private List<FileInfo> IterateFolder(string p_FolderPath)
        {

            // Collects this folder's matches first, then recurses into each subfolder, so the list
            // is depth-first with .pst, .ost then .bak per folder.
            List<FileInfo> FileList = new List<FileInfo>();
            DirectoryInfo objDir = null;
            try
            {
                // A failure listing this folder's files is swallowed so that the subfolders are
                // still tried.
                try
                {
                    objDir = new DirectoryInfo(p_FolderPath);
                    // On Windows a three-letter extension pattern also matches longer extensions
                    // that begin with it, such as ".psta".
                    FileList.AddRange(objDir.GetFiles("*.pst"));

                    FileList.AddRange(objDir.GetFiles("*.ost"));

                    FileList.AddRange(objDir.GetFiles("*.bak"));
                }
                catch (Exception)
                { }

                // If DirectoryInfo could not be built, objDir is null here and the outer catch
                // logs the exception, returning whatever was gathered so far.
                foreach (DirectoryInfo objSubDir in objDir.GetDirectories())
                {
                    // Errors in a subfolder are caught inside the recursive call, so one
                    // unreadable subfolder doesn't stop its siblings.
                    FileList.AddRange(IterateFolder(objSubDir.FullName));
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(" RecieverClass - IterateFolder() : " + ex.Message);
            }
            finally
            {
                if (objDir != null)
                    objDir = null;
            }
            return FileList;
        }

        /// <summary>
        /// Reads a list file with one path per line; each whole line is used as the path, without
        /// splitting on commas. Lines naming no existing file are skipped silently, and rows are
        /// added without the PersonalStorage check or the fileAlredyAdded flag.
        /// </summary>
        public void AddCSVFile(string p_strFilePath)
        {
            string strMethodName = "AddCSVFile";
            // The reader and first read sit outside the try, so a missing or unreadable list file
            // throws to the caller.
            StreamReader sr = new StreamReader(p_strFilePath);
            string line = sr.ReadLine();
            try
            {
                while (line != null)
                {
                    // File.Exists is false for blank lines, directories and quoted paths, so such
                    // lines add nothing.
                    if (File.Exists(line))
                    {
                        int record = 0;

                        FileInfo _objFileInfo = new FileInfo(line);
                            long filesize = _objFileInfo.Length;

                        if (m_objMainFormView.dataGridView_Display.RowCount > 0)
                        {
                            foreach (DataGridViewRow dr in m_objMainFormView.dataGridView_Display.Rows)
                            {
                                try
                                {
                                    // Column 1 holds the full path of every row, whichever way it
                                    // was added.
                                    if (dr.Cells[1].Value.ToString() == _objFileInfo.FullName)
                                    {
                                        record = record + 1;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    m_objLogFile.Error(CLASS_NAME + " ->" + strMethodName, ex);
                                }
                            }

                            if (record == 0)
                            {
                                // Rows from the list file carry the same three cells (icon, full
                                // path, size in KB) as the rows added by AddFile and AddFolder.
                                m_objMainFormView.dataGridView_Display.Rows.Add(Properties.Resources.Outlook_16, _objFileInfo.FullName, filesize / 1024);
                            }
                        }
                        else
                        {
                            // An empty grid needs no duplicate scan; later lines of the same file
                            // are still checked against rows added here.
                            m_objMainFormView.dataGridView_Display.Rows.Add(Properties.Resources.Outlook_16, _objFileInfo.FullName, filesize / 1024);
                        }
                    }
                    line = sr.ReadLine();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ReadCSVFile :" + ex.Message);
            }
            finally
            {
                // Closing in finally releases the list file even when a line throws partway
                // through.
                sr.Close();
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Keeps the export settings in fields before handing them to the manager. Any exception
        /// from the export is logged here.
        /// </summary>
        public void StartExport(string p_ExportType, string p_NamingConvntn, string p_DestPath, int p_ConventionIndex)
        {
            // Fields are set before the export call, so they hold these values even if the export
            // fails.
            m_ExportType = p_ExportType;
            m_NamingConvntn = p_NamingConvntn;
            m_DestPath = p_DestPath;
            m_ConventionIndex = p_ConventionIndex;
            try
            {
                // m_ConventionIndex was just set from p_ConventionIndex, so the manager receives
                // the same value.
                m_objBatchOSTManager.Export(p_ExportType, p_NamingConvntn, p_DestPath, m_ConventionIndex);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->StartExport", ex);
            }

        }


        /// <summary>
        /// Stops the execution
        /// </summary>
        public void Mpresenter_StopProcess()
        {
            // No try block here: any exception from the manager reaches the caller.
            m_objBatchOSTManager.StopProcess();
        }

        /// <summary>
        /// Validate the Start Programe of Software
        /// </summary>
        public void CheckOutlookDetails()
        {
            try
            {
                // Any exception from the check is discarded without logging, so the caller cannot
                // tell whether it failed.
                m_objBatchOSTManager.CheckOutlook();
            }
            catch (Exception)
            { }
        }

        #endregion
    }
}
