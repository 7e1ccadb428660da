/*
 * Holds the filter-tab and run-control logic of the main form. The first group of methods turns
 * the per-type duplicate criteria flags in MessageClass into report lines, and createSettingFile
 * writes them to DuplicateCriteriaSettings.txt. The Next click collects the tab's options into
 * MessageClass, a fresh CheckItemType and form fields, switches to the progress tab and starts a
 * BackgroundWorker. That worker hands m_FolderList, checkItemType and the date-range dataTable to
 * MergePSTStart, and the completion handler then updates the UI and empties temporary folders. The
 * remaining handlers keep m_FolderList in step with the folder tree, the date grid in step with
 * dataTable, the split-size limits with the chosen unit, and the destination controls with the
 * chosen mode; the Stop button either halts the run or closes the application, depending on
 * processCompleted.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using CDT;
using CDT.MailExaminerCommon;
using log4net;
using log4net.Core;
using SysFramework.Tools;
using RalvoVik;
using RalvoVik.Classes;
using RalvoVik.View;
using Microsoft.Win32;

namespace RalvoVik
{
    /// <summary>
    /// Main form of the "PrinoVex Outlook Duplicates Remover".
    /// </summary>
    public partial class MainForm : Form
    {
        #region export filter checkbox value property's

        /*contact*/
        private string contactProperty()
        {
            // Builds one report line such as "Selection criteria for Contact Cetegories are : Full
            // Name,Subject". Each ticked flag adds its label plus a comma, and TrimEnd then drops
            // the final comma. With nothing ticked, the line ends with ": " and no labels.
            string strfilter = "Selection criteria for Contact Cetegories are :";
            string result = "";
            try
            {
                if (MessageClass.Contact_FullName) { result += "Full Name,"; }
                if (MessageClass.Contact_Subject) { result += "Subject,"; }
                if (MessageClass.Contact_MailAddress) { result += "Mailing Address,"; }
                if (MessageClass.Contact_MobileNo) { result += "Mobile number,"; }
                if (MessageClass.Contact_JobTitles) { result += "job Title,"; }
                if (MessageClass.Contact_Category) { result += "Category,"; }
                if (MessageClass.Contact_Company) { result += "Company,"; }
                if (MessageClass.Contact_BirthDay) { result += "Birthday,"; }
                if (MessageClass.Contact_BusinessAddress) { result += "Business Address,"; }
                if (MessageClass.Contact_HomePhoneNo) { result += "Home Phone,"; }
                if (MessageClass.Contact_Location) { result += "Location,"; }
                if (MessageClass.Contact_BusinessFaxNo) { result += "Business Fax Number,"; }
                if (MessageClass.Contact_BusinessPhoneNo) { result += "Business Phone Number,"; }
                if (MessageClass.Contact_BillingInfo) { result += "Billing Information,"; }

                strfilter = strfilter + " " + result;
                strfilter = strfilter.TrimEnd(',');
            }
            catch (Exception ex)
            {
                // On an exception, strfilter has not yet been reassigned, so the caller gets the
                // bare header line with no labels at all.
                m_objLogFile.Error("contactProperty()-> :" + ex.Message);
            }
            return strfilter;
        }

        /*task*/
        private string TaskProperty()
        {
            // Uses the same pattern as contactProperty. Labels appear in the order of the checks
            // below, not the order they were ticked. Example: with Task_DueDate and Task_Subject
            // set, the result is "Selection criteria for Task Cetegories are : Subject,Due Date".
            string strfilter = "Selection criteria for Task Cetegories are :";
            string result = "";
            try
            {
                if (MessageClass.Task_Subject) { result += "Subject,"; }
                if (MessageClass.Task_StartDate) { result += "Start Date,"; }
                if (MessageClass.Task_Body) { result += "Body,"; }
                if (MessageClass.Task_DueDate) { result += "Due Date,"; }
                if (MessageClass.Task_Categories) { result += "Categories,"; }
                if (MessageClass.Task_Companies) { result += "Company,"; }
                if (MessageClass.Task_status) { result += "Status,"; }
                if (MessageClass.Task_Attachment) { result += "Attachment,"; }
                if (MessageClass.Task_ActualWork) { result += "Actual Work,"; }
                if (MessageClass.Task_BillInfo) { result += "Billing Information,"; }
                if (MessageClass.Task_ConversationIndex) { result += "Conversion Index,"; }
                if (MessageClass.Task_ConversationTopic) { result += "Conversion Topic,"; }
                if (MessageClass.Task_CreationTime) { result += "Creation Time,"; }
                if (MessageClass.Task_LastModificationTime) { result += "Last Modification Time,"; }

                // The single space separates the colon from the first label. TrimEnd then removes
                // only the comma left by the last label that was added.
                strfilter = strfilter + " " + result;
                strfilter = strfilter.TrimEnd(',');
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("TaskProperty()-> :" + ex.Message);
            }
            return strfilter;
        }

        /*note*/
        private string NotesProperty()
        {
            // Covers five note flags. Example: with Notes_Body and Notes_Size set, it returns
            // "Selection criteria for Note Cetegories are : Body,Size". On an exception it returns
            // the header alone.
            string strfilter = "Selection criteria for Note Cetegories are :";
            string result = "";
            try
            {
                if (MessageClass.Notes_Subject) { result += "Subject,"; }
                if (MessageClass.Notes_Body) { result += "Body,"; }
                if (MessageClass.Notes_Categories) { result += "Category,"; }
                if (MessageClass.Notes_CreationTime) { result += "Creation Time,"; }
                if (MessageClass.Notes_Size) { result += "Size,"; }

                strfilter = strfilter + " " + result;
                strfilter = strfilter.TrimEnd(',');
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("NotesProperty()-> :" + ex.Message);
            }
            return strfilter;
        }

        /*journal*/
        private string JournalProperty()
        {
            // Covers twelve journal flags in fixed order. Example: with Journal_Start and
            // Journal_End set, it returns "Selection criteria for Journal Cetegories are :
            // Start,End". With none set, the line ends after the colon and space.
            string strfilter = "Selection criteria for Journal Cetegories are :";
            string result = "";
            try
            {
                if (MessageClass.Journal_Subject) { result += "Subject,"; }
                if (MessageClass.Journal_Start) { result += "Start,"; }
                if (MessageClass.Journal_Attachment) { result += "Attachment,"; }
                if (MessageClass.Journal_Body) { result += "Body,"; }
                if (MessageClass.Journal_Categories) { result += "Category,"; }
                if (MessageClass.Journal_Companies) { result += "Company,"; }
                if (MessageClass.Journal_EntryType) { result += "Entry Type,"; }
                if (MessageClass.Journal_End) { result += "End,"; }
                if (MessageClass.Journal_LastModTime) { result += "Last Modification Time,"; }
                if (MessageClass.Journal_ConversationTopic) { result += "Conversion Topic,"; }
                if (MessageClass.Journal_BillInfo) { result += "Billing Information,"; }
                if (MessageClass.Journal_CreationTime) { result += "Creation Time,"; }

                strfilter = strfilter + " " + result;
                strfilter = strfilter.TrimEnd(',');
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("JournalProperty()-> :" + ex.Message);
            }
            return strfilter;
        }

        /// <summary>
        /// Rewrites the criteria summary file on each call. Sections are written only when
        /// m_removeDuplicateFlag is set, in the order mail, contact, calendar, task, journal,
        /// notes. When that flag is clear, the file is still created but left empty. Any failure is
        /// logged and not rethrown, so the caller carries on either way.
        /// </summary>
        private void createSettingFile()
        {
            // Declared outside the try so the finally block can close whatever writer was opened,
            // even when a later write throws.
            StreamWriter strwrt = null;

            try
            {
                // The file goes beside a chosen existing PST, as the reports do, else into the
                // destination folder. That folder may not exist yet, and File.CreateText would
                // fail without it.
                string strSettingDir = String.IsNullOrEmpty(m_destinationDirPath) ? m_DestinationPath : m_destinationDirPath;
                if (!Directory.Exists(strSettingDir))
                {
                    Directory.CreateDirectory(strSettingDir);
                }
                // Stays false unless at least one item type section is written, which decides
                // whether the fallback sentence is added.
                bool bflags = false;
                string filePath = strSettingDir + "\\DuplicateCriteriaSettings.txt";

                // Any file from an earlier run is removed first, so the file only ever reflects
                // the current selection.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                if (!string.IsNullOrEmpty(filePath))
                {
                    // File.CreateText opens the file for UTF-8 text. It is disposed only through
                    // the Close call in the finally block.
                    strwrt = File.CreateText(filePath);

                    // check the duplicate check folder is selected
                    if (m_removeDuplicateFlag)
                    {
                        // The header shows the mode chosen on the filter tab for this run.
                        if (rdobtnAcrossFldr.Checked)
                        {
                            strwrt.WriteLine("================================ Accross Folder(s) =============================");
                        }
                        else
                        {
                            strwrt.WriteLine("================================ Within Folder(s) =============================");
                        }

                        //check mail type is selected
                        if (MessageClass.Mail)
                        {
                            // mailProperty and calendarPropery are expected to return one finished
                            // line each, in the same way as the contact, task, journal and notes
                            // builders in this file.
                            strwrt.WriteLine(mailProperty());
                            bflags = true;
                        }

                        // Check Contact Type is selected
                        if (MessageClass.Contact)
                        {
                            strwrt.WriteLine(contactProperty());
                            bflags = true;
                        }

                        //check calender Type is selected
                        if (MessageClass.Calendar)
                        {
                            strwrt.WriteLine(calendarPropery());
                            bflags = true;

                        }

                        // Check Task Type is selected
                        if (MessageClass.Task)
                        {
                            strwrt.WriteLine(TaskProperty());
                            bflags = true;
                        }

                        //check journal Type is selected
                        if (MessageClass.Journal)
                        {
                            strwrt.WriteLine(JournalProperty());
                            bflags = true;
                        }

                        //check for notes Type is selected
                        if (MessageClass.Notes)
                        {
                            strwrt.WriteLine(NotesProperty());
                            bflags = true;
                        }

                        //if nothing selected write default message
                        if (!bflags)
                        {
                            // Reached only when every item type flag in MessageClass is false, so
                            // the file still states why nothing will be removed.
                            strwrt.WriteLine("Criteria is not Specified for all categories. So it will not remove duplicate items.");
                        }

                        // The closing rule is written whether or not any section was written, so
                        // each file that has a header also has a footer.
                        strwrt.WriteLine("================================*********============================================");
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("createSettingFile()-> :" + ex.Message);
            }
            finally
            {
                // Close has its own try so that an error while flushing is logged with the same
                // method tag instead of escaping the finally block.
                try
                {
                    if (strwrt != null)
                    {
                        strwrt.Close();
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.Error("createSettingFile()-> :" + ex.Message);
                }
            }
        }

        #endregion

        #region Filter Button Handler

        private void btnNextafterFilter_Click(object sender, EventArgs e)
        {
            // A new CheckItemType on each click means item types ticked on an earlier attempt do
            // not carry over; only the flags set below are true.
            this.checkItemType = new CheckItemType();
            // The settings file reads the across-folders radio button itself, as it is copied into
            // MessageClass only below.
            createSettingFile();

            // MessageClass.AccrossFolders is set only after the settings file is written. Code
            // reading it later sees the same choice as the file header.
            if (rdobtnAcrossFldr.Checked)
            {
                MessageClass.AccrossFolders = true;
            }
            else
            {
                MessageClass.AccrossFolders = false;
            }

            // These two fields are also written by the sysChb checkbox handlers. The values set
            // here are the ones in place when the worker starts.
            if (this.chbExludeDelItems.Checked)
            {
                m_ExcludeDeletedItems = true;
            }
            else
            {
                m_ExcludeDeletedItems = false;
            }

            if (this.chbExcludJunksFldr.Checked)
            {
                m_ExcludeJunksFolder = true;
            }
            else
            {
                m_ExcludeJunksFolder = false;
            }

            // In demo mode the warning is shown before any validation, so it appears even if the
            // click then stops on a missing item type.
            if (m_IsDemoVersion)
            {
                if (radioButtonJoin.Checked)
                {
                    SysUtil.ShowAlert(MessageClass.strAppTitle, "Demo version export only 15 items of each folder of Source Files.", Choice.OK, IconType.WARN);
                }
                else
                {
                    SysUtil.ShowAlert(MessageClass.strAppTitle, "Demo version export only 15 items of each folder of Source Files.", Choice.OK, IconType.WARN);

                }
            }

            // With no item type ticked, the user is warned and no worker starts. The settings file
            // and the flags above have already been updated by this point.
            if (this.chbMailFilter.Checked == false && this.ckbCalFilter.Checked == false &&
                this.chbTaskFilter.Checked == false && this.chbContactsFilter.Checked == false && this.chbNotesFilter.Checked == false && !chbJournalFilter.Checked)
            {
                SysUtil.ShowAlert(MessageClass.strAppTitle, "Please select at least one Item type.");
            }
            else
            {
                if (chbMailFilter.Checked)
                {
                    checkItemType.bCkhMail = true;
                }
                if (ckbCalFilter.Checked)
                {
                    checkItemType.bCkhCalendar = true;
                }
                if (chbTaskFilter.Checked)
                {
                    checkItemType.bCkhTask = true;
                }
                if (chbContactsFilter.Checked)
                {
                    checkItemType.bCkhContact = true;
                    // Ticking contacts also turns on distribution lists, so both kinds are checked
                    // together.
                    checkItemType.bCkhDistList = true;
                }
                if (chbNotesFilter.Checked)
                {
                    checkItemType.bCkhNote = true;
                }
                if (chbJournalFilter.Checked)
                {
                    checkItemType.bCkhJournal = true;
                }

                if (this.chbMailFilter.Checked == true || this.ckbCalFilter.Checked == true || this.chbTaskFilter.Checked == true
                    || this.chbContactsFilter.Checked == true || this.chbNotesFilter.Checked == true || chbJournalFilter.Checked)
                {
                    // m_filterType records that at least one item type filter is in force for this
                    // run.
                    m_filterType = true;
                }
                m_bProcessFlag = true;

                //check the split pst controll
                if (sysSplitPSTChkb.Checked)
                {
                    //check value selected in both combo                              
                    if (String.IsNullOrEmpty(numericUpDown1.Text))
                    {
                        SysUtil.ShowAlert(MessageClass.strAppTitle, "Please select split pst size to continue.", Choice.OK, IconType.WARN);
                        return;
                    }
                    if (cmbSelectMbGb.SelectedItem.ToString() == "MB")
                    {
                        if (MessageClass.MaxPSTSize > (long)this.numericUpDown1.Value * 1024 * 1024)
                        {
                            MessageClass.MaxPSTSize = (long)this.numericUpDown1.Value * 1024 * 1024;
                        }
                    }
                    else
                    {
                        if (MessageClass.MaxPSTSize > (long)this.numericUpDown1.Value * 1024 * 1024 * 1024)
                        {
                            MessageClass.MaxPSTSize = (long)this.numericUpDown1.Value * 1024 * 1024 * 1024;
                        }
                    }
                }

                if (sysSplitPSTChkb.Checked)
                {
                    //check value selected in both combo                              
                    if (String.IsNullOrEmpty(numericUpDown1.Text))
                    {
                        SysUtil.ShowAlert(MessageClass.strAppName, "Please select split pst size to continue.", Choice.OK, IconType.WARN);
                        return;
                    }
                }

                // The report folder is chosen the same way as in createSettingFile: the folder of
                // a chosen existing PST if there is one, else m_DestinationPath. The link label
                // shows that same path.
                if (String.IsNullOrEmpty(m_destinationDirPath))
                {
                    this.exportDestLinklbl.Text = m_DestinationPath;
                    m_ReportDestPath = m_DestinationPath;
                }
                else
                {
                    this.exportDestLinklbl.Text = m_destinationDirPath;
                    m_ReportDestPath = m_destinationDirPath;
                }

                //check the option selected by the user
                if (comboBoxMultipleAction.Text.Equals("Move all duplicate copies to selected folder") || comboBoxMultipleAction.Text.Equals("Move duplicates to selected folder & keep one copy"))
                {
                    if (String.IsNullOrEmpty(txbFolderPathforCopy.Text))
                    {
                        SysUtil.ShowAlert(MessageClass.strAppName, "Please Enter Folder Name.", Choice.OK, IconType.WARN);
                        return;
                    }
                    MessageClass.FolderName = txbFolderPathforCopy.Text;
                    MessageClass.ActionOptionSelected = comboBoxMultipleAction.Text;
                }
                else
                {
                    MessageClass.ActionOptionSelected = comboBoxMultipleAction.Text;
                    MessageClass.FolderName = "";
                }

                // In Outlook-profile mode the report path is replaced by
                // Desktop\OutlookProfile\<profile name>, and that folder is created if it is
                // missing.
                if (m_MergeInOutlookProfile && !string.IsNullOrEmpty(m_OutlookProfName))
                {
                    string deskpath = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    deskpath = deskpath + @"\OutlookProfile\" + m_OutlookProfName;
                    if (!(Directory.Exists(deskpath)))
                    {
                        Directory.CreateDirectory(deskpath);
                    }

                    this.exportDestLinklbl.Text = deskpath;
                    m_ReportDestPath = deskpath;
                }

                // cancelTabSwitch is cleared only for this programmatic switch to the progress tab
                // and set again right after it.
                this.btnstop.Text = "Stop";
                // The bar starts at 5 so the progress tab does not look idle before the worker
                // reports anything.
                this.progressBarMeregJoin.Value = 5;
                this.progressBarMeregJoin.Refresh();
                this.cancelTabSwitch = false;
                this.tabMergeOST.SelectedTab = tbMergeJoin;
                this.cancelTabSwitch = true;

                BackgroundWorker F_objBGWork;

                // A new worker is created on each run. DoWork runs on a pool thread, and
                // RunWorkerCompleted is raised back on the UI thread because the worker is started
                // from a UI event.
                F_objBGWork = new BackgroundWorker();
                F_objBGWork.DoWork += new System.ComponentModel.DoWorkEventHandler(F_objBGWork_DoWork);
                F_objBGWork.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.F_objBGWork_RunWorkerCompleted);
                F_objBGWork.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs after the worker ends, whether it finished, failed or was stopped. The success
        /// message and the "Completed" label are skipped when the user pressed Stop or the run
        /// failed; a failure is logged and shown instead.
        /// </summary>
        private void F_objBGWork_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {

                if (!IsStopCliked && e.Error == null)
                {
                    this.lblProgressbar.Text = "Completed";
                }
                this.Homebtn.Enabled = true;

                try
                {
                    // The bar is forced to 100 whatever the outcome. The button becomes "Close",
                    // matching the close path that btnstop_Click takes once processCompleted is
                    // true.
                    if (!(this.progressBarMeregJoin.Value == 100))
                    {
                        this.progressBarMeregJoin.Value = 100;
                        Application.DoEvents();
                    }
                    this.btnstop.Text = "Close";

                }
                catch (Exception)
                {

                }

                // The success alert appears only when the run was neither stopped nor ended by an
                // exception. A stopped run shows neither alert, since btnstop_Click has already
                // set the "Stopped" label.
                if (!IsStopCliked && e.Error == null)
                {
                    processCompleted = true;
                    if (processCompleted)
                    {
                        if (radioButtonMerge.Checked)
                        {
                            SysUtil.ShowAlert(MessageClass.strAppName, "Duplicate Removed successfully.", Choice.OK, IconType.WARN);
                        }
                        else
                        {
                            SysUtil.ShowAlert(MessageClass.strAppName, "Duplicate Removed successfully.", Choice.OK, IconType.WARN);

                        }
                    }
                }
                else if (e.Error != null)
                {
                    m_objLogFile.Error("F_objBGWork_RunWorkerCompleted()-> :" + e.Error.Message);
                    SysUtil.ShowAlert(MessageClass.strAppName, e.Error.Message, Choice.OK, IconType.Error);
                }

                // Each folder is emptied through ProcessTempPath before Directory.Delete, which
                // without the recursive flag deletes only an empty directory. Any failure in this
                // cleanup is dropped silently.
                try
                {

                    ProcessTempPath(MessageClass.TempPath);
                    if (Directory.Exists(Application.StartupPath + "\\Report"))
                    {
                        ProcessTempPath(Application.StartupPath + "\\Report");
                        Directory.Delete(Application.StartupPath + "\\Report");
                    }


                    if (Directory.Exists(Application.StartupPath + "\\Temp"))
                    {
                        ProcessTempPath(Application.StartupPath + "\\Temp");
                        Directory.Delete(Application.StartupPath + "\\Temp");
                    }
                }
                catch (Exception)
                {
                }
                // Set on every path that reaches this line, so the next press of the Stop button
                // offers to close the application instead of stopping a run.
                processCompleted = true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("F_objBGWork_RunWorkerCompleted()-> :" + ex.Message);
            }
        }

        /// <summary>
        /// Runs on the worker thread and blocks until MergePSTStart returns. It uses the folder
        /// list, checkItemType and the dataTable of date ranges prepared on the UI thread by
        /// btnNextafterFilter_Click and the tree and date-range handlers.
        /// </summary>
        private void F_objBGWork_DoWork(object sender, DoWorkEventArgs e)
        {
            // Marks that the worker has actually begun, as distinct from m_bProcessFlag, which is
            // set during validation on the UI thread.
            m_bProcessFlagStart = true;
            m_objMainFormPresenter.m_objBatchOSTManager.MergePSTStart(m_FolderList, mergejoinoption, m_objMainFormPresenter.m_objBatchOSTManager.m_ScannedFolderPaths, checkItemType, dataTable);
        }

        #endregion

        #region chkbox5 event
        private void checkBox5_CheckedChanged(object sender, EventArgs e)
        {

        }
        #endregion

        #region add Date Range

        /// <summary>
        /// Any error while building or showing the dialog is logged, and the form stays as it was.
        /// </summary>
        private void btnAddDateRange_Click(object sender, EventArgs e)
        {
            try
            {
                showDateRangeFilter();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("btnAddDateRange_Click()-> :" + ex.Message);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Creates a fresh DateRange dialog on each call and subscribes to its event before
        /// ShowDialog. The dialog is modal, so the added range is stored by the handler before this
        /// method returns.
        /// </summary>
        public void showDateRangeFilter()
        {
            Application.DoEvents();
            dateRange = new DateRange();
            dateRange.EventAddDateRange += new RalvoVik.View.DateRange.addDateRange(DateRange_EventAddDateRange);
            dateRange.ShowDialog();
            Application.DoEvents();
        }

        /// <summary>
        /// Adds one range in three places: the visible grid, dataTable (the copy handed to
        /// MergePSTStart) and the two date lists. Within each store the entries follow the order in
        /// which they were added.
        /// </summary>
        private void DateRange_EventAddDateRange(DateTime startDate, DateTime endDate)
        {

            this.sysDataGridView1.Rows.Add(new object[] { startDate, endDate });

            // The column names "startdate" and "enddate" must match dataTable's schema and the
            // lookup in btnRemoveDateRange_Click.
            DataRow row = dataTable.NewRow();
            row["startdate"] = startDate;
            row["enddate"] = endDate;
            dataTable.Rows.Add(row);

            startDatelist.Add(startDate);
            endDateList.Add(endDate);

            // Drops the form's reference to the dialog once the range is stored;
            // showDateRangeFilter creates a new one next time.
            if (dateRange != null)
            {
                dateRange = null;
            }
        }
        #endregion

        #region this.tveFolderList_AfterCheck/this.tveFolderList_BeforeCheck/TreeViewEventArgs

        /// <summary>
        /// Keeps m_FolderList in step with the tree. The first path segment is cut off, so
        /// "Store\Inbox\Sub" becomes "Inbox\Sub". A node with no backslash gives IndexOf -1, so the
        /// whole text is kept, and "Root" is never added. A path that is already in the list is not
        /// added twice.
        /// </summary>
        private void tveFolderList_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {

                if (e.Node.Checked == true)
                {
                    try
                    {
                        // m_flagSelectedFolder is the opposite of the node's new check state:
                        // false after a check, true after an uncheck.
                        m_flagSelectedFolder = false;
                        string FolderToAdd = e.Node.FullPath;
                        FolderToAdd = FolderToAdd.Substring(FolderToAdd.IndexOf('\\') + 1);
                        if (!this.m_FolderList.Contains(FolderToAdd))
                            if (!FolderToAdd.Equals("Root"))
                                this.m_FolderList.Add(FolderToAdd);
                    }
                    catch (Exception)
                    {

                    }

                    //Select All Child Nodes
                    checkTreeViewNode(e.Node, e.Node.Checked);
                }
                else
                {
                    try
                    {
                        m_flagSelectedFolder = true;
                        string FolderToRemove = e.Node.FullPath;
                        FolderToRemove = FolderToRemove.Substring(FolderToRemove.IndexOf('\\') + 1);
                        this.m_FolderList.Remove(FolderToRemove);
                    }
                    catch (Exception)
                    {

                    }
                    //Select All Child Nodes
                    checkTreeViewNode(e.Node, e.Node.Checked);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("tveFolderList_AfterCheck :" + ex.Message);
                m_objLogFile.Error("tveFolderList_AfterCheck : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Changes only the direct children; the recursion through the subtree comes from the
        /// AfterCheck events that each change raises. Children already in the target state are
        /// skipped, so no extra event is raised for them.
        /// </summary>
        private void checkTreeViewNode(TreeNode node, bool isChecked)
        {
            try
            {
                foreach (TreeNode child in node.Nodes)
                {
                    if (!(child.Checked == isChecked))
                        child.Checked = isChecked;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("checkTreeViewNode :" + ex.Message);
                m_objLogFile.Error("checkTreeViewNode : " + ex.StackTrace);
            }
        }

        private void tveFolderList_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {

        }


        #endregion

        #region split pst size validated

        /// <summary>
        /// Refills an emptied size box with the unit's minimum, 50 for MB or 1 for GB, the same
        /// values CmbSelectMbGb_SelectedValueChanged sets as Minimum.
        /// </summary>
        private void NumericUpDown1_Validated(object sender, EventArgs e)
        {
            try
            {
                if (String.IsNullOrEmpty(numericUpDown1.Text))
                {
                    if (cmbSelectMbGb.SelectedItem.ToString() == "MB")
                        numericUpDown1.Text = "50";
                    else
                        numericUpDown1.Text = "1";
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.Error("MainForm Class -> numericUpDown1_Validated() : " + ex.Message);
                m_objLogFile.Error(" MainForm Class ->  : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Switching units resets both the range and the value. MB allows 50 up to
        /// Max_sizeSupportedByOutlook*1024, and GB allows 1 up to Max_sizeSupportedByOutlook.
        /// Example: if that setting were 50, MB would allow 50 to 51,200.
        /// </summary>
        private void CmbSelectMbGb_SelectedValueChanged(object sender, EventArgs e)
        {
            if (cmbSelectMbGb.SelectedItem.ToString() == "MB")
            {
                numericUpDown1.Minimum = new decimal(50);
                numericUpDown1.Maximum = MessageClass.Max_sizeSupportedByOutlook * 1024L;
                numericUpDown1.Value = new decimal(50);
            }
            else
            {
                numericUpDown1.Minimum = new decimal(1);
                numericUpDown1.Maximum = MessageClass.Max_sizeSupportedByOutlook;
                numericUpDown1.Value = new decimal(1);
            }
        }


        #endregion

        #region exclude deleted items/chunks folder/ date range

        /// <summary>
        /// Writes the same field as the Next click. The Next click sets it again from
        /// chbExludeDelItems, so that checkbox's state is the one in force for a run.
        /// </summary>
        private void sysChbExcludeDeleted_CheckedChanged(object sender, EventArgs e)
        {
            if (this.sysChbExcludeDeleted.Checked)
            {
                m_ExcludeDeletedItems = true;
            }
            else
            {
                m_ExcludeDeletedItems = false;
            }
        }

        /// <summary>
        /// Writes the same field as the Next click, which sets it again from chbExcludJunksFldr
        /// before the worker starts.
        /// </summary>
        private void sysChbExcludeChunksFolder_CheckedChanged(object sender, EventArgs e)
        {
            if (this.sysChbExcludeChunksFolder.Checked)
            {
                m_ExcludeJunksFolder = true;
            }
            else
            {
                m_ExcludeJunksFolder = false;
            }
        }

        /// <summary>
        /// For each selected grid row, the grid row is removed first. Its cells stay readable
        /// through grRow, and the first dataTable row with an equal start and end date is then
        /// deleted. If the same range was added twice, one table row goes per grid row removed.
        /// </summary>
        private void btnRemoveDateRange_Click(object sender, EventArgs e)
        {
            try
            {

                foreach (DataGridViewRow grRow in this.sysDataGridView1.SelectedRows)
                {
                    this.sysDataGridView1.Rows.RemoveAt(grRow.Index);
                    DateTime selectedStartDate = (DateTime)grRow.Cells[0].Value;
                    DateTime selectedEndDate = (DateTime)grRow.Cells[1].Value;
                    // Remove in the table
                    foreach (DataRow row in this.dataTable.Rows)
                    {
                        if (row["startdate"].Equals(selectedStartDate) && row["enddate"].Equals(selectedEndDate))
                        {
                            row.Delete();
                            // The break ends the inner loop right after Delete, so the table's row
                            // collection is not enumerated any further after it changes.
                            break;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.Error("btnRemoveDateRange_Click()-> :" + ex.Message);

            }
        }

        #endregion

        #region Choose File/ Directory Button

        /// <summary>
        /// The dialog allows a single file, so FileNames[0] is the chosen PST. m_DestinationPath
        /// keeps the full file path, and m_destinationDirPath keeps its folder, which the settings
        /// file and the report path both prefer.
        /// </summary>
        private void btnchnageExistingFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "PST Files (*.pst)|*.PST";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string[] fileNames = dlg.FileNames;
                this.txbDestExistingpst.Text = fileNames[0];
                m_DestinationPath = this.txbDestExistingpst.Text;
                FileInfo file = new FileInfo(this.txbDestExistingpst.Text);
                m_destinationDirPath = file.DirectoryName;

            }

        }

        /// <summary>
        /// Acts only when the radio button becomes checked. A new PST defaults to the Desktop
        /// folder, and any chosen existing-PST path is cleared from the text box.
        /// </summary>
        private void rdobtnMergePst_CheckedChanged(object sender, EventArgs e)
        {
            if (rdobtnMergePst.Checked)
            {
                this.txtdestMergeNew.Visible = true;
                string deskpath = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                this.txtdestMergeNew.Text = deskpath;
                this.btnDestNewPSTPath.Visible = true;
                this.txbDestExistingpst.Visible = false;
                this.txbDestExistingpst.Text = "";
                this.btnchnageExistingFile.Visible = false;
                this.combOutlookProfile.Visible = false;
                this.lblWithDefltOutlookProf.Visible = false;
                this.chkboxUseOutlookMode.Checked = true;
                this.chkboxUseOutlookMode.Enabled = true;
                linkLblMSOutlook.Enabled = true;
                m_MergeInOutlookProfile = false;
            }
        }

        /// <summary>
        /// Runs on both check and uncheck. Each time, it shows the existing-PST picker, hides and
        /// clears the new-PST path, and turns off Outlook-profile mode.
        /// </summary>
        private void rdobtnMergeExistingPst_CheckedChanged(object sender, EventArgs e)
        {
            this.txtdestMergeNew.Visible = false;
            this.txtdestMergeNew.Text = "";
            this.btnDestNewPSTPath.Visible = false;
            this.txbDestExistingpst.Visible = true;
            this.btnchnageExistingFile.Visible = true;
            this.combOutlookProfile.Visible = false;
            this.lblWithDefltOutlookProf.Visible = false;
            this.chkboxUseOutlookMode.Enabled = false;
            linkLblMSOutlook.Enabled = true;
            this.chkboxUseOutlookMode.Checked = true;
            m_MergeInOutlookProfile = false;
        }

        /// <summary>
        /// The visibility changes run on every change event. m_MergeInOutlookProfile follows the
        /// radio button's own state, and btnNextafterFilter_Click reads it together with
        /// m_OutlookProfName to pick the profile report folder.
        /// </summary>
        private void rdobtnMergeOF_CheckedChanged(object sender, EventArgs e)
        {
            this.txtdestMergeNew.Visible = false;
            this.txtdestMergeNew.Text = "";
            this.btnDestNewPSTPath.Visible = false;
            this.txbDestExistingpst.Visible = false;
            this.txbDestExistingpst.Text = "";
            this.btnchnageExistingFile.Visible = false;
            this.combOutlookProfile.Visible = true;
            this.chkboxUseOutlookMode.Enabled = false;
            linkLblMSOutlook.Enabled = true;
            this.chkboxUseOutlookMode.Checked = true;
            if (rdobtnMergeOF.Checked)
            {
                m_MergeInOutlookProfile = true;
            }
            else
            {
                m_MergeInOutlookProfile = false;
            }
        }

        #endregion

        #region StopEvent

        /// <summary>
        /// Has two modes. Once processCompleted is true, confirming ends every process whose name
        /// starts with this assembly's name, including the current one. Otherwise, confirming sets
        /// IsStopCliked, asks the manager to stop, relabels rows in the grid, saves any reports
        /// that exist and releases the writer.
        /// </summary>
        private void btnstop_Click(object sender, EventArgs e)
        {

            try
            {
                if (processCompleted)
                {
                    if (SysUtil.ShowAlert(MessageClass.strAppName, "Are you sure you want to close the application ?", Choice.YesNo, IconType.QUESTION) == DialogResult.No)
                    {
                        return;
                    }
                    string progName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                    foreach (Process p in Process.GetProcesses())
                    {
                        if (p.ProcessName.StartsWith(progName))
                        {
                            p.Kill();
                        }
                    }
                }
                else
                {
                    // IsStopCliked is set before StopProcess, so the completion handler sees it
                    // and skips the success message.
                    if (SysUtil.ShowAlert(MessageClass.strAppName, "Are you sure that you want to stop the process ?", Choice.YesNo, IconType.QUESTION) == DialogResult.No)
                    {
                        return;
                    }
                    IsStopCliked = true;
                    m_objMainFormPresenter.m_objBatchOSTManager.StopProcess();

                    // Every row still shown as "In Progress" is relabelled "Stopped"; ActiveItemIndex
                    // counts the rows passed.
                    foreach (DataGridViewRow row in dataGridView_ExportDisplyReport.Rows)
                    {
                        if (row.Cells[3].Value == "In Progress")
                        {
                            row.Cells[3].Value = "Stopped";
                            dataGridView_ExportDisplyReport.Refresh();
                        }
                        else
                        { }
                        ActiveItemIndex++;
                    }
                }

                // Saves each of the export, failed and long-path reports that exists, then
                // releases the writer. It also clears the destination fields, so the next run
                // needs a new PST chosen. Errors in this block are dropped silently.
                try
                {
                    if (!(this.progressBar_ExportReport.Value == 100))
                    {
                        this.progressBar_ExportReport.Value = 100;
                        Application.DoEvents();
                    }
                    if (m_objMainFormPresenter.m_objBatchOSTManager != null)
                    {
                        if (m_objMainFormPresenter.m_objBatchOSTManager.ExportReport != null)
                            m_objMainFormPresenter.m_objBatchOSTManager.m_obj_report.SaveReport(m_objMainFormPresenter.m_objBatchOSTManager.ExportReport);
                        if (m_objMainFormPresenter.m_objBatchOSTManager.FailedReport != null)
                            m_objMainFormPresenter.m_objBatchOSTManager.m_obj_report.SaveReport(m_objMainFormPresenter.m_objBatchOSTManager.FailedReport);
                        if (m_objMainFormPresenter.m_objBatchOSTManager.LongPathReport != null)
                            m_objMainFormPresenter.m_objBatchOSTManager.m_obj_report.SaveReport(m_objMainFormPresenter.m_objBatchOSTManager.LongPathReport);


                        if (m_objMainFormPresenter.m_objBatchOSTManager.m_objWriterManager != null)
                        {
                            m_objMainFormPresenter.m_objBatchOSTManager.m_objWriterManager.m_IWriterObj.Release();
                        }
                        m_DestinationPath = "";
                        txbDestExistingpst.Text = "";
                    }
                }
                catch (Exception)
                {

                }
                // Runs in both modes of this handler, once any confirmation has been given.
                this.lblProgressbar.Text = "Stopped";
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("btnstop_Click()-> :" + ex.Message);
            }
        }

        private void comboBox_SplitSize_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        #endregion

        /// <summary>
        /// The size box and the unit list can be used only while splitting is ticked, matching the
        /// checks in btnNextafterFilter_Click.
        /// </summary>
        private void sysSplitPSTChkb_CheckedChanged(object sender, EventArgs e)
        {
            if (sysSplitPSTChkb.Checked)
            {
                this.numericUpDown1.Enabled = true;
                this.cmbSelectMbGb.Enabled = true;
            }
            else
            {
                this.numericUpDown1.Enabled = false;
                this.cmbSelectMbGb.Enabled = false;
            }
        }

        private void cmbSelectMbGb_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}
