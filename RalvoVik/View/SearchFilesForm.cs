/*
 * Lets the user search either every fixed, ready drive or one chosen folder for .pst, .ost and
 * .bak files, listing them in a grid whose columns come from an XML description. The Search button
 * gathers the root folders on the UI thread and hands them to a BackgroundWorker, which walks the
 * tree and reports each match. On the UI thread, the progress handler turns each match into a
 * DataTable row, skipping paths already seen. On Add Files, the whole table, ticked and unticked
 * rows alike, goes to EventAddDataTableLstOfFiles and the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using SysFramework.Tools;
using RalvoVik.Classes;

namespace RalvoVik.View
{
    /// <summary>
    /// Dialog that searches the fixed drives or a chosen folder for .pst, .ost and .bak files and
    /// hands the list, with the ticked rows, to the caller.
    /// </summary>
    public partial class SearchFilesForm : Form
    {
        #region Variables

        private static readonly log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("SearchFilesForm");
        const string CLASS_NAME = "SearchFilesForm";
        /// <summary>
        /// Compared against the lowercased file extension, so entries must stay lowercase and keep
        /// the leading dot.
        /// </summary>
        private static readonly string[] m_arrExtensions = { ".pst", ".ost", ".bak" };
        /// <summary>
        /// Bound to the grid. Its column order comes from the XML, and the progress handler fills
        /// values by position, so the tick column must be first.
        /// </summary>
        private DataTable m_dtFiles = new DataTable("SearchFiles");
        /// <summary>
        /// Full paths already added during the current search, compared without regard to case, so
        /// one file reported twice or in another casing gives a single row; cleared at each new
        /// search.
        /// </summary>
        private HashSet<string> m_setFound = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Delegates and Events

        /// <summary>
        /// Receives the complete search table; rows whose first column is true are the ones the
        /// user ticked.
        /// </summary>
        public delegate void AddDataTableLstOfFiles(DataTable dataTable);
        public event AddDataTableLstOfFiles EventAddDataTableLstOfFiles;

        #endregion

        #region Constructor

        /// <summary>
        /// Errors while building columns, such as an unreadable XML file, are logged and the dialog
        /// still opens.
        /// </summary>
        public SearchFilesForm()
        {
            const string METHOD_NAME = "SearchFilesForm";
            InitializeComponent();
            try
            {
                CreateColumns();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME, ex);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds one DataTable column and one matching grid column per XML element, reading its
        /// name, its type and a hidden flag. An unknown or empty type name makes Type.GetType
        /// return null, and the column falls back to string. Boolean columns become narrow,
        /// editable checkbox columns, and every other column is read-only text, so the ticks are
        /// the only thing the user can edit. DataPropertyName ties each grid column to its table
        /// column by name, and the grid is bound only after all columns exist.
        /// </summary>
        private void CreateColumns()
        {
            XmlDocument l_xmlDoc = new XmlDocument();
            l_xmlDoc.Load(UserInput.SearchGridXmlFilePath);
            foreach (XmlElement l_xmlCol in l_xmlDoc.GetElementsByTagName(UserInput.SearchXMLTagName))
            {
                string l_strName = l_xmlCol.GetAttribute(UserInput.SearchGridAttributes.Name);
                Type l_objType = Type.GetType(l_xmlCol.GetAttribute(UserInput.SearchGridAttributes.Type), false) ?? typeof(string);
                m_dtFiles.Columns.Add(l_strName, l_objType);
                DataGridViewColumn l_dgcCol;
                if (l_objType == typeof(bool))
                {
                    l_dgcCol = new DataGridViewCheckBoxColumn();
                    l_dgcCol.FillWeight = 20;
                }
                else
                {
                    l_dgcCol = new DataGridViewTextBoxColumn();
                    l_dgcCol.ReadOnly = true;
                }
                l_dgcCol.DataPropertyName = l_dgcCol.Name = l_dgcCol.HeaderText = l_strName;
                // Only the text true, in any case, hides a column; a missing attribute reads as
                // empty and leaves it visible.
                l_dgcCol.Visible = !string.Equals(l_xmlCol.GetAttribute(UserInput.SearchGridAttributes.Hidden), "true", StringComparison.OrdinalIgnoreCase);
                m_dgvFiles.Columns.Add(l_dgcCol);
            }
            m_dgvFiles.DataSource = m_dtFiles;
        }

        /// <summary>
        /// While a search runs only Stop is usable, which keeps Search from starting the busy
        /// worker again and keeps Add Files from reading a table still being filled.
        /// </summary>
        private void SetSearching(bool p_Searching)
        {
            m_btnSearch.Enabled = m_btnBrowse.Enabled = m_rdoAllDrives.Enabled = m_rdoFolder.Enabled = m_btnAdd.Enabled = !p_Searching;
            m_btnStop.Enabled = p_Searching;
        }

        #endregion

        #region Events

        private void m_btnBrowse_Click(object sender, EventArgs e)
        {
            const string METHOD_NAME = "m_btnBrowse_Click";
            try
            {
                // Picking a folder also selects the folder option, so the next search uses it.
                if (m_fbdFolder.ShowDialog() == DialogResult.OK)
                {
                    m_txtFolder.Text = m_fbdFolder.SelectedPath;
                    m_rdoFolder.Checked = true;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME, ex);
            }
        }

        /// <summary>
        /// Roots are chosen on the UI thread before the worker starts. In folder mode the path must
        /// exist; an empty text box fails that test and shows the alert. In drive mode only fixed
        /// drives that report ready are searched.
        /// </summary>
        private void m_btnSearch_Click(object sender, EventArgs e)
        {
            const string METHOD_NAME = "m_btnSearch_Click";
            try
            {
                List<DirectoryInfo> l_lstRoots = new List<DirectoryInfo>();
                if (m_rdoFolder.Checked)
                {
                    if (!Directory.Exists(m_txtFolder.Text))
                    {
                        SysUtil.ShowAlert(MessageClass.strAppTitle, "Please select a folder to search.", Choice.OK, IconType.Warning);
                        return;
                    }
                    l_lstRoots.Add(new DirectoryInfo(m_txtFolder.Text));
                }
                else
                {
                    foreach (DriveInfo l_diDrive in DriveInfo.GetDrives())
                    {
                        if (l_diDrive.DriveType == DriveType.Fixed && l_diDrive.IsReady)
                        {
                            l_lstRoots.Add(l_diDrive.RootDirectory);
                        }
                    }
                }
                // Rows and seen paths from a previous search are both dropped, so files found
                // before can be found again.
                m_dtFiles.Rows.Clear();
                m_setFound.Clear();
                m_lblStatus.Text = "Searching...";
                SetSearching(true);
                m_bgwSearch.RunWorkerAsync(l_lstRoots);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME, ex);
            }
        }

        private void m_btnStop_Click(object sender, EventArgs e)
        {
            m_bgwSearch.CancelAsync();
        }

        /// <summary>
        /// Runs on a worker thread and walks the tree depth-first with an explicit stack instead of
        /// recursion, so deep folder trees cannot overflow the call stack. Cancellation is checked
        /// once per folder, so Stop takes effect after the current folder's files and subfolders
        /// are listed. Each match is passed as a FileInfo through ReportProgress, and only the
        /// progress handler touches the table.
        /// </summary>
        private void m_bgwSearch_DoWork(object sender, DoWorkEventArgs e)
        {
            const string METHOD_NAME = "m_bgwSearch_DoWork";
            try
            {
                BackgroundWorker l_bgwSearch = (BackgroundWorker)sender;
                // The stack is seeded from the root list in order, so the last root in the list is
                // searched first.
                Stack<DirectoryInfo> l_stkDirs = new Stack<DirectoryInfo>((List<DirectoryInfo>)e.Argument);
                while (l_stkDirs.Count > 0)
                {
                    if (l_bgwSearch.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                    DirectoryInfo l_diDir = l_stkDirs.Pop();
                    // An error on one folder, such as access denied or a folder removed
                    // mid-search, skips only that folder, and the walk continues with the rest of
                    // the stack.
                    try
                    {
                        foreach (FileInfo l_fiFile in l_diDir.GetFiles())
                        {
                            if (Array.IndexOf(m_arrExtensions, l_fiFile.Extension.ToLowerInvariant()) >= 0)
                            {
                                l_bgwSearch.ReportProgress(0, l_fiFile);
                            }
                        }
                        foreach (DirectoryInfo l_diSub in l_diDir.GetDirectories())
                        {
                            // Reparse points such as junctions and symbolic links are not entered,
                            // which keeps the walk from looping or visiting the same tree twice.
                            if ((l_diSub.Attributes & FileAttributes.ReparsePoint) == 0)
                            {
                                l_stkDirs.Push(l_diSub);
                            }
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                    catch (System.Security.SecurityException)
                    {
                    }
                    catch (IOException)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME, ex);
            }
        }

        /// <summary>
        /// Runs on the UI thread for each reported match and ignores paths already in m_setFound.
        /// </summary>
        private void m_bgwSearch_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            const string METHOD_NAME = "m_bgwSearch_ProgressChanged";
            try
            {
                FileInfo l_fiFile = (FileInfo)e.UserState;
                if (m_setFound.Add(l_fiFile.FullName))
                {
                    // Values go by column position: the tick (initially false), file name, full
                    // path and size in KB. The size uses integer division, so a 1536-byte file
                    // shows 1 and anything under 1024 bytes shows 0. The loop stops at the shorter
                    // of the values and the table's columns.
                    object[] l_arrValues = { false, l_fiFile.Name, l_fiFile.FullName, l_fiFile.Length / 1024 };
                    DataRow l_drRow = m_dtFiles.NewRow();
                    for (int i = 0; i < l_arrValues.Length && i < m_dtFiles.Columns.Count; i++)
                    {
                        l_drRow[i] = l_arrValues[i];
                    }
                    m_dtFiles.Rows.Add(l_drRow);
                    m_lblStatus.Text = "Searching... " + m_dtFiles.Rows.Count + " file(s) found.";
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME, ex);
            }
        }

        private void m_bgwSearch_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetSearching(false);
            // e.Cancelled is true when DoWork set e.Cancel after Stop or closing; the count covers
            // the rows added up to that point.
            m_lblStatus.Text = (e.Cancelled ? "Search stopped. " : "Search completed. ") + m_dtFiles.Rows.Count + " file(s) found.";
        }

        /// <summary>
        /// Commits any checkbox edit still open in the grid, then in the binding to the DataRow, so
        /// the last tick clicked is in the table before it is read. At least one row's first column
        /// must hold true; DBNull and false do not count.
        /// </summary>
        private void m_btnAdd_Click(object sender, EventArgs e)
        {
            const string METHOD_NAME = "m_btnAdd_Click";
            try
            {
                m_dgvFiles.EndEdit();
                this.BindingContext[m_dtFiles].EndCurrentEdit();
                bool l_AnyChecked = false;
                foreach (DataRow l_drRow in m_dtFiles.Rows)
                {
                    l_AnyChecked = l_AnyChecked || l_drRow[0].Equals(true);
                }
                if (!l_AnyChecked)
                {
                    SysUtil.ShowAlert(MessageClass.strAppTitle, "Please select at least one file.", Choice.OK, IconType.Warning);
                    return;
                }
                if (EventAddDataTableLstOfFiles != null)
                {
                    // The whole table is passed, not only the ticked rows.
                    EventAddDataTableLstOfFiles(m_dtFiles);
                }
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME, ex);
            }
        }

        /// <summary>
        /// Only requests cancellation and does not wait; the worker stops at its next per-folder
        /// check.
        /// </summary>
        private void SearchFilesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_bgwSearch.IsBusy)
            {
                m_bgwSearch.CancelAsync();
            }
        }

        #endregion
    }
}
