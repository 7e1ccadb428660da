/*
 * Handles the MainForm events for choosing source folders and a destination. btnNext_Click resets
 * the folder tree, lists Outlook profiles through an RDOSession and starts a background folder
 * scan; when the scan completes, an empty tree is flagged as a corrupted file. btnselectNext_Click
 * then checks the folder selection and the chosen destination (a new folder, an existing PST or an
 * Outlook profile) before moving to the filter tab, and btnBack_Click returns to the add step.
 * Duplicate-removal criteria are static MessageClass flags: the skip-duplicates checkbox switches
 * them on or off together, and mailProperty and calendarPropery turn them into text. Several
 * fields are shared across handlers: m_folderprocess and m_fileCorrupted gate the next step,
 * m_FolderList and m_flagSelectedFolder describe the folder choice, and m_DestinationPath holds
 * the target. Every tab change made in code clears cancelTabSwitch around the SelectedTab
 * assignment and sets it back to true afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using log4net;
using Redemption;
using SysFramework;
using SysFramework.Tools;
using RalvoVik.Classes;
using RalvoVik.Model;
using RalvoVik.View;


namespace RalvoVik
{
    /// <summary>
    /// Defines the <see cref="MainForm" />.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// The btn_stopMerge_Click.
        /// </summary>
        /// <param name="sender">The sender<see cref="Object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void btn_stopMerge_Click(object sender, EventArgs e)
        {
            try
            {
                // processCompleted only decides which question is asked. Answering No to either
                // one returns before anything is saved or stopped, and answering Yes continues to
                // the same save-and-kill steps.
                if (processCompleted == true)
                {
                    if (SysUtil.ShowAlert("PrinoVex Outlook Duplicate Remover", "Are you sure you want to close the application ?", Choice.YesNo, IconType.Question) == DialogResult.No)
                    {

                        return;
                    }
                }

                else
                {
                    if (SysUtil.ShowAlert("PrinoVex Outlook Duplicate Remover", "Are you sure that you want to stop the process ?", Choice.YesNo, IconType.Question) == DialogResult.No)
                    {

                        return;
                    }
                }
                try
                {
                    // The bar is forced to 100, and Application.DoEvents lets the form repaint
                    // before the report saving and process termination that follow.
                    if (progressBar_ExportReport.Value != 100)
                    {
                        progressBar_ExportReport.Value = 100;

                        Application.DoEvents();
                    }

                    // Each report goes through the same m_obj_report.SaveReport call, and only
                    // when it is non-null. The surrounding catch swallows a failed save so that
                    // the processes below are still stopped.
                    if (this.m_objMainFormPresenter.m_objBatchOSTManager != null)
                    {
                        if (this.m_objMainFormPresenter.m_objBatchOSTManager.ExportReport != null)
                            this.m_objMainFormPresenter.m_objBatchOSTManager.m_obj_report.SaveReport(this.m_objMainFormPresenter.m_objBatchOSTManager.ExportReport);

                        if (this.m_objMainFormPresenter.m_objBatchOSTManager.FailedReport != null)
                            this.m_objMainFormPresenter.m_objBatchOSTManager.m_obj_report.SaveReport(this.m_objMainFormPresenter.m_objBatchOSTManager.FailedReport);
                    }
                }
                catch (Exception) { }

                // Every running process whose name begins with the executing assembly's name is
                // killed. This can include this process itself and any other process whose name
                // shares that prefix. The reports are saved first because Kill ends a process at
                // once, without its normal shutdown.
                string sProcessName = Assembly.GetExecutingAssembly().GetName().Name;
                foreach (Process oProcess in Process.GetProcesses())
                {
                    if (oProcess.ProcessName.StartsWith(sProcessName))
                    {
                        oProcess.Kill();
                    }
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// The prerequisiteToolStripMenuItem_Click.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void prerequisiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The file is looked for in the application's startup folder and deleted before
                // checkRequisition(true) runs, so the check runs without it present. If the delete
                // fails, the check is skipped and the error is logged with its stack trace.
                string strRqPath = Application.StartupPath + @"\Prerequisite.txt";
                if (File.Exists(strRqPath))
                    File.Delete(strRqPath);
                checkRequisition(true);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("MainForm Class -> checkPrerequisiteToolStripMenuItem_Click() :: " + ex.Message);
                m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// The comboBox_SplitSize_SelectedValueChanged.
        /// </summary>
        /// <param name="sender">The sender<see cref="Object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void comboBox_SplitSize_SelectedValueChanged(object sender, EventArgs e)
        {
            // Switching unit resets both the allowed range and the value to the lowest size. In MB
            // mode the floor is 50 and the ceiling is 1024 times
            // MessageClass.Max_sizeSupportedByOutlook. Every other unit uses that value directly,
            // with a floor of 1. For example, if the value were 20, MB would allow 50 to 20480 and
            // the other unit 1 to 20.
            if (comboBox_SplitSize.SelectedItem.ToString() == "MB")
            {
                DomainUpDown_Size.Minimum = 50;
                DomainUpDown_Size.Maximum = (MessageClass.Max_sizeSupportedByOutlook * 1024);
                DomainUpDown_Size.Value = 50;
            }
            else
            {
                DomainUpDown_Size.Minimum = (decimal)1;
                DomainUpDown_Size.Maximum = MessageClass.Max_sizeSupportedByOutlook;
                DomainUpDown_Size.Value = (decimal)1;
            }
        }

        /// <summary>
        /// The ToolStripMenuItem_AddFolder_Click.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void ToolStripMenuItem_AddFolder_Click(object sender, EventArgs e)
        {

            try
            {
                // The menu item does what the Add Folder button does.
                button_AddFolder_Click(sender, e);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged here, not the stack trace.
                m_objLogFile.Error("ToolStripMenuItem_AddFolder_Click()-> :" + ex.Message);
            }
        }

        /// <summary>
        /// The ProcessCmdKey.
        /// </summary>
        /// <param name="msg">The msg<see cref="Message"/>.</param>
        /// <param name="keyData">The keyData<see cref="Keys"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Keys is a flags enum, so Alt+M formats as "M, Alt" and Alt+L as "L, Alt", and the
            // matching button is clicked. The key still goes on to the base handler, and its
            // result is returned, so all other keys keep their normal command-key handling.
            switch (keyData.ToString())
            {
                case "M, Alt":
                    button_Remove.PerformClick();
                    break;

                case "L, Alt":
                    button_RemoveAll.PerformClick();
                    break;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// The lnklbl_ReportPathvalue_LinkClicked.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="e">The e<see cref="LinkLabelLinkClickedEventArgs"/>.</param>
        private void lnklbl_ReportPathvalue_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The label text is handed to Process.Start as a path. A missing or empty path
                // throws and the exception is ignored, so the click then does nothing visible.
                Process.Start(lnklbl_ReportPathvalue.Text);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The lnklbl_ReportPathvalue_LinkClicked_1.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="e">The e<see cref="LinkLabelLinkClickedEventArgs"/>.</param>
        private void lnklbl_ReportPathvalue_LinkClicked_1(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // This behaves like the other link handler: the label text is opened and any
                // failure is ignored.
                Process.Start(lnklbl_ReportPathvalue.Text);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The toolstrip_displayname_Click.
        /// </summary>
        /// <param name="sender">The sender<see cref="Object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void toolstrip_displayname_Click(object sender, EventArgs e)
        {
            Name frm_name = new Name();
            frm_name.ShowDialog();
            // The name is kept only if the dialog set m_strFileName. A null keeps the previous
            // value.
            if (frm_name.m_strFileName != null)
            {
                this.m_strNewPSTName = frm_name.m_strFileName;
            }
        }

        /// <summary>
        /// The groupBoxAdvanceOption_Enter.
        /// </summary>
        /// <param name="sender">The sender<see cref="Object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void groupBoxAdvanceOption_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The lbl_Join_Click.
        /// </summary>
        /// <param name="sender">The sender<see cref="Object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void lbl_Join_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The btnselectNext_Click.
        /// </summary>
        /// <param name="sender">The sender<see cref="Object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void btnselectNext_Click(object sender, EventArgs e)
        {
            // These settings run before any of the checks below. Even a refused click therefore
            // leaves the first action selected, the copy-folder path disabled, and every duplicate
            // category and default criterion switched on.
            this.comboBoxMultipleAction.SelectedIndex = 0;

            this.lblFolderss.Enabled = false;
            this.txbFolderPathforCopy.Enabled = false;

            // m_removeDuplicateFlag follows the checkbox, but the category flags are forced to
            // true whatever the checkbox shows.
            this.m_removeDuplicateFlag = this.sysChbSkipDuplicateItems.Checked;
            MessageClass.Mail = true;
            MessageClass.Contact = true;
            MessageClass.Calendar = true;
            MessageClass.Notes = true;
            MessageClass.Task = true;
            MessageClass.Journal = true;
            this.setDefaultValueRemoveDup();

            // The two exclude flags copy their checkboxes as they stand at this click.
            if (this.chbExludeDelItems.Checked == true)
            {
                this.m_ExcludeDeletedItems = true;
            }
            else
            {
                this.m_ExcludeDeletedItems = false;
            }

            if (this.chbExcludJunksFldr.Checked == true)
            {
                this.m_ExcludeJunksFolder = true;
            }
            else
            {
                this.m_ExcludeJunksFolder = false;
            }

            // The checks run in a fixed order and stop at the first failure. First comes a folder
            // scan still running (m_folderprocess, cleared by F_objBagW_RunWorkerCompleted or
            // stopScan), then a file marked corrupted by that completion handler, then an empty
            // folder selection.
            if (this.m_folderprocess == true)
            {
                SysUtil.ShowAlert(MessageClass.strAppTitle, " Folder still loading please do not proceed.");
                return;
            }
            else if (this.m_fileCorrupted == true)
            {
                SysUtil.ShowAlert(MessageClass.strAppTitle, "File is highly corrupted so you can\'t proceed.");

                return;
            }
            else
            {
                // Merge and Join apply the same test and differ only in wording. An empty
                // m_FolderList blocks only when m_flagSelectedFolder marks selected-folders mode,
                // so all-folders mode passes with an empty list.
                if (this.radioButtonMerge.Checked == true)
                {
                    if (this.m_flagSelectedFolder == true && this.m_FolderList.Count == 0)
                    {
                        SysUtil.ShowAlert(MessageClass.strAppTitle, "There is no Folder(s) selected. Please select Folder(s) for Merge.");

                        return;
                    }
                }
                else
                {
                    if (this.m_flagSelectedFolder == true && this.m_FolderList.Count == 0)
                    {
                        SysUtil.ShowAlert(MessageClass.strAppTitle, "There is no Folder(s) selected. Please select Folder(s) for Join.");

                        return;
                    }
                }

                // The three destination options are tested one after another rather than as
                // else-if, so each checked option applies its own check. m_newpstcreate is set
                // before its path is checked, so a refused click still leaves it changed.
                if (this.rdobtnMergePst.Checked == true)
                {
                    this.m_newpstcreate = true;

                    // Only emptiness is tested here. The path itself was filled in by
                    // btnNext_Click, or built and probed for write access by
                    // btnDestNewPSTPath_Click.
                    if (this.txtdestMergeNew.Text == string.Empty)
                    {
                        SysUtil.ShowAlert(MessageClass.strAppName, "Destination path should not be empty.");
                        return;
                    }
                    else
                    {
                        this.sysSplitPSTChkb.Enabled = true;
                        this.m_OutlookProfName = "";
                    }
                }

                if (rdobtnMergeExistingPst.Checked == true)
                {
                    this.m_newpstcreate = false;
                    if (this.txbDestExistingpst.Text == string.Empty)
                    {
                        SysUtil.ShowAlert(MessageClass.strAppName, "Please select Existing PST file for merge into it.");
                        return;
                    }
                    else
                    {
                        // The run goes into the file the box shows, with its reports beside it.
                        this.m_DestinationPath = this.txbDestExistingpst.Text;
                        // Path.GetDirectoryName gives the folder holding the chosen PST; for
                        // example, D:\Mail\old.pst gives D:\Mail.
                        this.m_destinationDirPath = Path.GetDirectoryName(this.txbDestExistingpst.Text);
                        this.sysSplitPSTChkb.Enabled = true;
                        this.m_OutlookProfName = "";
                    }
                }

                if (rdobtnMergeOF.Checked == true)
                {
                    this.m_newpstcreate = false;

                    // btnNext_Click fills this list from the RDOSession profiles, so an empty list
                    // means none were listed or the session could not be created. For this
                    // destination, splitting is turned off and its checkbox disabled.
                    if (this.combOutlookProfile.Items.Count == 0)
                    {
                        SysUtil.ShowAlert(MessageClass.strAppName, "Please configure outlook profile.");
                        return;
                    }

                    if (this.combOutlookProfile.Text == string.Empty)
                    {
                        SysUtil.ShowAlert(MessageClass.strAppName, "Please select outlook profile.");
                        return;
                    }
                    else
                    {
                        this.sysSplitPSTChkb.Enabled = false;
                        this.sysSplitPSTChkb.Checked = false;
                        this.m_OutlookProfName = this.combOutlookProfile.Text;
                    }
                }

                // cancelTabSwitch is cleared only for the SelectedTab assignment and then set back
                // to true, which is the state every code-driven tab change in this file leaves it
                // in.
                this.cancelTabSwitch = false;
                tabMergeOST.SelectedTab = this.tbFilter;
                this.cancelTabSwitch = true;
            }
        }

        /// <summary>
        /// The btnBack_Click.
        /// </summary>
        /// <param name="sender">The sender<see cref="Object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void btnBack_Click(object sender, EventArgs e)
        {
            try
            {
                // Going back re-enables adding files and folders, stops the scan and drops the
                // folder choice. The profile list is cleared because btnNext_Click adds profiles
                // without clearing, so the list would otherwise gain duplicates on each pass.
                if (SysUtil.ShowAlert(MessageClass.strAppTitle, "Are you sure you want to go back ?", Choice.YesNo, IconType.Question) == DialogResult.Yes)
                {
                    ToolStripMenuItem_AddFile.Enabled = true;
                    ToolStripMenuItem_AddFolder.Enabled = true;

                    if (this.combOutlookProfile.Items.Count > 0)
                    {
                        this.combOutlookProfile.Items.Clear();
                    }

                    // stopScan runs before the tab change, so a running scan is asked to stop and
                    // m_folderprocess is cleared before the add tab is shown.
                    this.stopScan();
                    this.m_flagSelectedFolder = false;
                    RestrictMergeTab = false;

                    this.cancelTabSwitch = false;
                    tabMergeOST.SelectedTab = tpAdd;
                    this.cancelTabSwitch = true;

                    // Only the first root node is removed, matching the other handlers here, which
                    // also use only Nodes[0].
                    if (tveFolderList.Nodes.Count > 0)
                    {
                        tveFolderList.Nodes.RemoveAt(0);
                    }

                    // rdoMergeAllFolders is checked again so that the next visit starts in
                    // all-folders mode.
                    chkboxUseOutlookMode.Checked = false;
                    pictureBox1.Visible = true;
                    this.rdoMergeAllFolders.Checked = true;
                }
            }
            catch (Exception)
            {
            }
        }

        private void stopScanSet()
        {
            this.m_objMainFormPresenter.m_objBatchOSTManager.stopScanSet(false); // false  to set false for scanning banch process
        }

        /// <summary>
        /// The stopScan.
        /// </summary>
        private void stopScan()
        {
            try
            {
                // If stopScanFile throws, the catch logs it, and m_folderprocess and the spinner
                // keep their previous state. btnselectNext_Click can then still see a scan as
                // running.
                this.m_objMainFormPresenter.m_objBatchOSTManager.stopScanFile(true);

                this.m_folderprocess = false;
                this.pictureBox1.Visible = false;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("stopScan()-> :" + ex.Message);
            }
        }

        /// <summary>
        /// The SetDuplicateSpinnerVisible.
        /// </summary>
        /// <param name="isVisible">The isVisible<see cref="bool"/>.</param>
        public void SetDuplicateSpinnerVisible(bool isVisible)
        {
            // This may be called from any thread. A disposed picture box is left alone. A call
            // made off the UI thread is re-sent through Invoke, which waits for the UI thread to
            // run it; on that thread it takes the else branch.
            if (pictureBox1.IsDisposed)
                return;
            if (pictureBox1.InvokeRequired)
            {
                pictureBox1.Invoke(new Action(() => SetDuplicateSpinnerVisible(isVisible)));
            }
            else
            {
                // pictureBox1 is the default spinner. m_dedupeSpinner is used instead only while
                // tbMergeJoin is the selected tab and that spinner exists.
                PictureBox spinner = pictureBox1;

                // Use Deduplicate spinner if it's
                if (tabMergeOST != null && tabMergeOST.SelectedTab == tbMergeJoin && m_dedupeSpinner != null)
                    spinner = m_dedupeSpinner;

                // Refresh paints the spinner at once rather than waiting for the message loop, and
                // BringToFront keeps it above sibling controls. Hiding is skipped while
                // m_folderprocess is true, so a running folder scan keeps its spinner even if
                // another caller asks to hide it.
                if (isVisible)
                {
                    spinner.Visible = true;
                    spinner.BringToFront();
                    spinner.Refresh();
                }
                else
                {
                    if (!m_folderprocess)
                        spinner.Visible = false;
                }
            }
        }

        /// <summary>
        /// The button4_Click.
        /// </summary>
        /// <param name="sender">The sender<see cref="Object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void button4_Click(object sender, EventArgs e)
        {
            // Returns to the merge tab with the same cancelTabSwitch bracketing and clears
            // m_filterType.
            this.cancelTabSwitch = false;
            tabMergeOST.SelectedTab = tpMerge;
            this.cancelTabSwitch = true;
            m_filterType = false;
        }

        /// <summary>
        /// The sysbtnSpecifyCriteria_Click.
        /// </summary>
        /// <param name="sender">The sender<see cref="Object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void sysbtnSpecifyCriteria_Click(object sender, EventArgs e)
        {
            // A new options form is built on every click, seeded with the six category filter
            // checkboxes. The event is attached to that instance before the modal ShowDialog, so
            // the warning below can fire while the dialog is still open.
            this.removeDuplicateform = new RemoveDuplicateOptionForm(this.chbMailFilter.Checked, this.ckbCalFilter.Checked, this.chbContactsFilter.Checked, this.chbTaskFilter.Checked, this.chbJournalFilter.Checked, this.chbNotesFilter.Checked);
            this.removeDuplicateform.EventcheckChangeSkipCheckbox += new RemoveDuplicateOptionForm.checkChangeSkipCheckbox(RemoveDuplicateform_EventcheckChangeSkipCheckbox);
            this.removeDuplicateform.ShowDialog();
        }

        /// <summary>
        /// The RemoveDuplicateform_EventcheckChangeSkipCheckbox.
        /// </summary>
        /// <param name="p_anyCriteria">The p_anyCriteria<see cref="bool"/>.</param>
        private void RemoveDuplicateform_EventcheckChangeSkipCheckbox(bool p_anyCriteria)
        {
            // DoEvents lets pending paint and input messages run before the warning. The warning
            // appears only when p_anyCriteria is false, and no flag is changed here.
            Application.DoEvents();
            try
            {
                if (p_anyCriteria == false)
                {
                    SysUtil.ShowAlert(MessageClass.strAppTitle, "You have unselected all the criteria for remove duplicate,so It will not remove duplicate items.", Choice.OK, IconType.Warning);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The btnDestNewPSTPath_Click.
        /// </summary>
        /// <param name="sender">The sender<see cref="Object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void btnDestNewPSTPath_Click(object sender, EventArgs e)
        {
            try
            {
                // The probe file below is created in the folder the user picked, not in the added
                // subfolder, because GetUniqueDirPath only builds that subfolder's name and does
                // not create it.
                this.openFolderBrowser.ShowNewFolderButton = true;
                DialogResult result = this.openFolderBrowser.ShowDialog();

                if (result == DialogResult.OK)
                {
                    string dirPath = this.openFolderBrowser.SelectedPath;
                    string actSelectedPath = dirPath;
                    // A fixed subfolder name is appended and made unique. For example, if that
                    // subfolder already exists under the picked folder, "(1)" is added to its
                    // name. m_destinationDirPath is emptied for a new destination, as
                    // btnNext_Click also does.
                    dirPath = Path.Combine(dirPath, "PrinoVex Outlook Duplicates Remover");

                    dirPath = GetUniqueDirPath(dirPath);
                    this.m_DestinationPath = (this.txtdestMergeNew.Text = dirPath);
                    this.m_destinationDirPath = "";
                    try
                    {
                        // File.Create with a buffer size of 1 and DeleteOnClose makes an empty
                        // file that disappears when the using block closes it. If creation fails
                        // for any reason, the alert is shown and both the text box and
                        // m_DestinationPath are cleared.
                        string tempFile = actSelectedPath + @"\" + Path.GetRandomFileName();
                        using (var fs = File.Create(tempFile, 1, FileOptions.DeleteOnClose))
                        {
                        }
                    }
                    catch
                    {
                        SysUtil.ShowAlert(MessageClass.strAppTitle, "Access denied on selected destination.", Choice.OK, IconType.Error);
                        txtdestMergeNew.Text = "";
                        m_DestinationPath = "";
                    }
                }

                // The merge button is enabled after the dialog whether or not a folder was chosen
                // and whether or not the probe succeeded.
                btn_MergePST.Enabled = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The sysChbSkipDuplicateItems_CheckedChanged.
        /// </summary>
        /// <param name="sender">The sender<see cref="Object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void sysChbSkipDuplicateItems_CheckedChanged(object sender, EventArgs e)
        {
            // Exactly one of the two blocks runs. Checking turns every category on with the
            // default criteria and enables the criteria button. Unchecking turns every category
            // off, clears the criteria and disables the button.
            if (sysChbSkipDuplicateItems.Checked == true)
            {
                this.sysbtnSpecifyCriteria.Enabled = true;
                this.m_removeDuplicateFlag = true;
                MessageClass.Mail = true;
                MessageClass.Contact = true;
                MessageClass.Calendar = true;
                MessageClass.Notes = true;
                MessageClass.Task = true;
                MessageClass.Journal = true;
                this.setDefaultValueRemoveDup();
            }

            if (this.sysChbSkipDuplicateItems.Checked == false)
            {
                this.sysbtnSpecifyCriteria.Enabled = false;
                this.m_removeDuplicateFlag = false;
                MessageClass.Mail = false;
                MessageClass.Contact = false;
                MessageClass.Calendar = false;
                MessageClass.Notes = false;
                MessageClass.Task = false;
                MessageClass.Journal = false;
                this.resetDefaultValueRemoveDup();
            }
        }

        /// <summary>
        /// The setDefaultValueRemoveDup.
        /// </summary>
        private void setDefaultValueRemoveDup()
        {
            // Sets the default subset of criteria to true. Criteria not named here, such as
            // Mail_To or Mail_CC, keep whatever value they had, so mailProperty can list more than
            // these.
            MessageClass.Mail_Subject = true;
            MessageClass.Mail_body = true;

            MessageClass.Contact_FullName = true;
            MessageClass.Contact_MailAddress = true;
            MessageClass.Contact_MobileNo = true;

            MessageClass.Calender_Subject = true;
            MessageClass.Calender_StartDate = true;
            MessageClass.Calender_EndDate = true;

            MessageClass.Task_Subject = true;
            MessageClass.Task_StartDate = true;
            MessageClass.Task_DueDate = true;

            MessageClass.Notes_Body = true;
            MessageClass.Notes_Subject = true;

            MessageClass.Journal_Subject = true;
            MessageClass.Journal_Start = true;

            MessageClass.Contact_Subject = true;
        }

        /// <summary>
        /// The resetDefaultValueRemoveDup.
        /// </summary>
        private void resetDefaultValueRemoveDup()
        {
            // Clears the same criteria that setDefaultValueRemoveDup sets, apart from
            // Contact_Subject, which keeps its value.
            MessageClass.Mail_Subject = false;
            MessageClass.Mail_body = false;

            MessageClass.Contact_FullName = false;
            MessageClass.Contact_MailAddress = false;
            MessageClass.Contact_MobileNo = false;

            MessageClass.Calender_Subject = false;
            MessageClass.Calender_StartDate = false;
            MessageClass.Calender_EndDate = false;

            MessageClass.Task_Subject = false;
            MessageClass.Task_StartDate = false;
            MessageClass.Task_DueDate = false;

            MessageClass.Notes_Body = false;
            MessageClass.Notes_Subject = false;

            MessageClass.Journal_Subject = false;
            MessageClass.Journal_Start = false;
        }

        /// <summary>
        /// The GetUniqueDirPath.
        /// </summary>
        /// <param name="p_dirPath">The p_dirPath<see cref="string"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public static string GetUniqueDirPath(string p_dirPath)
        {
            // First tries the path as given, then appends (1), (2) and so on to the last name part
            // until no directory with that name exists. Each try is built from the original name,
            // so suffixes never stack. For example, if D:\Out\Res and D:\Out\Res(1) both exist,
            // the result is D:\Out\Res(2). Only directories are tested, and nothing is created.
            // The name part is taken without its extension, so when D:\Out\A.B exists the next try
            // is D:\Out\A(1).
            string dirName = Path.GetDirectoryName(p_dirPath);
            string n_dirName = Path.GetFileNameWithoutExtension(p_dirPath);
            string n_dirPath = p_dirPath;

            int dirValue = 1;
            while (Directory.Exists(n_dirPath))
            {
                string n_actdirName = string.Format("{0}({1})", n_dirName, dirValue);
                n_dirPath = Path.Combine(dirName, n_actdirName);
                dirValue = dirValue + 1;
            }

            return n_dirPath;
        }

        /// <summary>
        /// The btnNext_Click.
        /// </summary>
        /// <param name="sender">The sender<see cref="Object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                // The previous scan is stopped and its tree removed, and a failure here is ignored
                // so the step continues. stopScanSet is called outside that try, so a failure
                // there goes to the outer catch and ends the step.
                try
                {
                    this.stopScan();
                    if (this.tveFolderList.Nodes.Count > 0)
                    {
                        this.tveFolderList.Nodes.RemoveAt(0);
                    }
                }
                catch (Exception)
                {
                }

                stopScanSet();

                // The spinner is shown, and adding files or folders stays disabled until
                // btnBack_Click re-enables both menu items.
                pictureBox1.Visible = true;

                ToolStripMenuItem_AddFile.Enabled = false;
                ToolStripMenuItem_AddFolder.Enabled = false;

                // The default destination is a folder on the Desktop. GetUniqueDirPath adds a "(n)"
                // suffix, so an earlier output folder is never reused. The same path is also used
                // for the report.
                string dirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "PrinoVex Outlook Duplicates Remover");
                dirPath = GetUniqueDirPath(dirPath);
                // The same unique path fills the text box, the destination and the report path. A
                // later choice in btnDestNewPSTPath_Click changes the destination but leaves
                // m_ReportDestPath as set here.
                this.txtdestMergeNew.Text = dirPath;
                this.m_DestinationPath = dirPath;
                this.m_ReportDestPath = dirPath;
                this.m_destinationDirPath = "";

                // The Outlook-mode options are hidden and selected-folders mode is forced.
                // m_flagSelectedFolder is set to false after the radio buttons change, so it ends
                // false whatever their change handlers did. The folder list is then emptied for
                // the coming scan.
                this.chkboxUseOutlookMode.Visible = false;
                this.linkLblMSOutlook.Visible = false;
                this.lblMsOutlookProf.Visible = false;
                this.rdoMergeSelectedFolders.Checked = true;
                this.rdoMergeAllFolders.Checked = false;
                this.rdoMergeSelectedFolders.Visible = false;
                this.rdoMergeAllFolders.Visible = false;
                this.m_flagSelectedFolder = false;
                this.m_FolderList.Clear();

                Application.DoEvents();

                // This check comes after the reset above, so on return the tree, folder list and
                // destination text have already been reset.
                if (this.dataGridView_Display.RowCount < 1)
                {
                    SysUtil.ShowAlert(MessageClass.strAppTitle, "Please select at least One file to proceed.", Choice.OK, IconType.Warning);

                    return;
                }

                Application.DoEvents();

                RDOSession session = null;

                try
                {
                    // The COM object created from the CLSID is cast to RDOSession, and each
                    // profile name it lists is added to the combo box. Any failure is logged and
                    // the step goes on with the list empty; btnselectNext_Click then refuses the
                    // Outlook-profile destination with its configure-profile alert.
                    session = (RDOSession)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("29AB7A12-B531-450E-8F7A-EA94C2F3C05F")));

                    if (session != null)
                    {
                        if (session.Profiles.Count > 0)
                        {
                            foreach (string profname in session.Profiles)
                            {
                                this.combOutlookProfile.Items.Add(profname);
                                Application.DoEvents();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.Error(CLASS_NAME + " btnNext_Click()->", ex);
                }

                // The folder scan runs in a BackgroundWorker started from the UI thread, so
                // F_objBagW_RunWorkerCompleted runs back on the UI thread and can touch controls
                // directly.
                BackgroundWorker f_objBagW = new BackgroundWorker();
                f_objBagW.DoWork += new DoWorkEventHandler(this.f_objBagW_DoWork);
                f_objBagW.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.F_objBagW_RunWorkerCompleted);
                f_objBagW.RunWorkerAsync();

                // The tab change and relabelling below happen at once, without waiting for the
                // scan to finish.
                RestrictMergeTab = true;
                this.chbExcludJunksFldr.Enabled = true;
                this.chbExludeDelItems.Enabled = true;
                // The labels are switched between Merge and Join only when they hold the other
                // word, so repeated visits leave them unchanged. When relabelling, Merge enables
                // the skip-duplicates checkbox and Join disables it, and both leave it unchecked.
                if (this.radioButtonMerge.Checked == true)
                {
                    this.cancelTabSwitch = false;
                    tabMergeOST.SelectedTab = tpMerge;
                    this.cancelTabSwitch = true;
                    if (this.rdoMergeAllFolders.Text.Contains("Join"))
                    {
                        this.rdoMergeAllFolders.Text = this.rdoMergeAllFolders.Text.Replace("Join", "Merge");
                        this.rdoMergeSelectedFolders.Text = this.rdoMergeSelectedFolders.Text.Replace("Join", "Merge");
                        this.rdobtnMergePst.Text = this.rdobtnMergePst.Text.Replace("Join", "Merge");
                        this.rdobtnMergeExistingPst.Text = this.rdobtnMergeExistingPst.Text.Replace("Join", "Merge");
                        this.rdobtnMergeOF.Text = this.rdobtnMergeOF.Text.Replace("Join", "Merge");
                        this.sysChbSkipDuplicateItems.Enabled = true;
                        this.sysChbSkipDuplicateItems.Checked = false;
                    }
                }
                else if (this.radioButtonJoin.Checked == true)
                {
                    this.cancelTabSwitch = false;
                    tabMergeOST.SelectedTab = tpMerge;
                    this.cancelTabSwitch = true;
                    if (this.rdoMergeAllFolders.Text.Contains("Merge"))
                    {
                        this.rdoMergeAllFolders.Text = this.rdoMergeAllFolders.Text.Replace("Merge", "Join");
                        this.rdoMergeSelectedFolders.Text = this.rdoMergeSelectedFolders.Text.Replace("Merge", "Join");
                        this.rdobtnMergePst.Text = this.rdobtnMergePst.Text.Replace("Merge", "Join");
                        this.rdobtnMergeExistingPst.Text = this.rdobtnMergeExistingPst.Text.Replace("Merge", "Join");
                        this.rdobtnMergeOF.Text = this.rdobtnMergeOF.Text.Replace("Merge", "Join");
                        this.sysChbSkipDuplicateItems.Enabled = false;
                        this.sysChbSkipDuplicateItems.Checked = false;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " btnNext_Click()->", ex);
            }
        }

        /// <summary>
        /// The F_objBagW_RunWorkerCompleted.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="e">The e<see cref="RunWorkerCompletedEventArgs"/>.</param>
        private void F_objBagW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This runs when the background scan ends, whether or not DoWork threw, and e is not
            // read. It clears the loading flag and hides the spinner first, so btnselectNext_Click
            // stops reporting a folder load.
            m_folderprocess = false;
            pictureBox1.Visible = false;

            // The scanned folders are added already checked. Checking the head node again lists
            // every folder in m_FolderList, so unchecking one leaves the others selected.
            if (tveFolderList.Nodes.Count > 0)
            {
                tveFolderList.Nodes[0].Checked = false;
                tveFolderList.Nodes[0].Checked = true;
            }

            // An empty tree is treated as a corrupted file only when ReaderManager.InvalidFile is
            // not set. The m_fileCorrupted flag set here makes btnselectNext_Click refuse to
            // proceed.
            if (tveFolderList.Nodes.Count < 1 && (!ReaderManager.InvalidFile))
            {
                SysUtil.ShowAlert(MessageClass.strAppTitle, MessageClass.CORRUPTED_FILE_MSG, Choice.OK, IconType.Warning);
                m_fileCorrupted = true;
            }
            else
            {
                m_fileCorrupted = false;
            }
        }

        /// <summary>
        /// The rdoMergeSelectedFolders_CheckedChanged.
        /// </summary>
        /// <param name="sender">The sender<see cref="Object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void rdoMergeSelectedFolders_CheckedChanged(object sender, EventArgs e)
        {
            // The body does not read Checked, so it runs on every change of this radio button. It
            // sets the flag, enables the tree, and clears and disables both exclude checkboxes.
            this.m_flagSelectedFolder = true;
            this.tveFolderList.Enabled = true;
            this.chbExludeDelItems.Checked = false;
            this.chbExludeDelItems.Enabled = false;
            this.chbExcludJunksFldr.Checked = false;
            this.chbExcludJunksFldr.Enabled = false;
        }

        /// <summary>
        /// The rdoMergeAllFolders_CheckedChanged.
        /// </summary>
        /// <param name="sender">The sender<see cref="Object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void rdoMergeAllFolders_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The exclude checkboxes are re-enabled only when this option becomes checked, but
                // the tree is disabled on every change.
                if (this.rdoMergeAllFolders.Checked == true)
                {
                    chbExcludJunksFldr.Enabled = true;
                    chbExludeDelItems.Enabled = true;
                }

                this.tveFolderList.Enabled = false;

                // Re-checking the head node (off then on, or just on) has the same effect as in
                // F_objBagW_RunWorkerCompleted. With no nodes, Nodes[0] throws and the catch logs
                // it.
                TreeNode headNode = this.tveFolderList.Nodes[0];
                if (headNode.Checked)
                {
                    headNode.Checked = false;
                    headNode.Checked = true;
                }
                else
                {
                    headNode.Checked = true;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " rdoMergeAllFolders_CheckedChanged()->", ex);
            }
        }

        /// <summary>
        /// The tveFolderList_AfterSelect.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="e">The e<see cref="TreeViewEventArgs"/>.</param>
        private void tveFolderList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // FullPath joins the node texts with the tree's separator. Taking the text after the
            // first backslash drops the root name; for example, Root\Inbox\Sub gives Inbox\Sub. A
            // node whose path has no backslash keeps its full text, because IndexOf returns -1 and
            // Substring(0) returns the whole string.
            TreeNode treeNode = this.getRootFolder(e.Node);
            string strFolderPath = e.Node.FullPath;
            strFolderPath = strFolderPath.Substring(strFolderPath.IndexOf('\\') + 1);
        }

        /// <summary>
        /// The getRootFolder.
        /// </summary>
        /// <param name="p_node">The p_node<see cref="TreeNode"/>.</param>
        /// <returns>The <see cref="TreeNode"/>.</returns>
        private TreeNode getRootFolder(TreeNode p_node)
        {
            // Follows Parent links up to the top node; a node with no parent is returned as
            // itself. For example, Sub under Inbox under Root returns Root.
            TreeNode treenode = p_node;
            TreeNode parentnode = p_node;

            while (treenode.Parent != null)
            {
                parentnode = treenode.Parent;
                treenode = parentnode;
            }

            return parentnode;
        }

        /// <summary>
        /// The mailProperty.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        private string mailProperty()
        {
            // The heading is always kept, and the criteria appear in the fixed order in which they
            // are tested. If none is set, the result is the heading with a trailing space, because
            // TrimEnd removes only commas. An exception while testing the criteria leaves strNote
            // unextended, so the bare heading is returned.
            string strNote = "Selection criteria for Mail Cetegories are :";

            string strMailProps = "";
            try
            {
                if (MessageClass.Mail_To)
                {
                    // Every selected criterion ends with a comma, and the last one is removed by
                    // the TrimEnd call below. Example: with To and Body selected, the result is
                    // "…are : To,Body".
                    strMailProps = strMailProps + "To,";
                }

                if (MessageClass.Mail_Subject)
                {
                    strMailProps = strMailProps + "Subject,";
                }

                if (MessageClass.Mail_body)
                {
                    strMailProps = strMailProps + "Body,";
                }

                if (MessageClass.Mail_SenderName)
                {
                    strMailProps = strMailProps + "SenderName,";
                }

                if (MessageClass.Mail_From)
                {
                    strMailProps = strMailProps + "From,";
                }

                if (MessageClass.Mail_CC)
                {
                    strMailProps = strMailProps + "CC,";
                }

                if (MessageClass.Mail_Attachment)
                {
                    strMailProps = strMailProps + "Attachment,";
                }

                if (MessageClass.Mail_InternetMsgId)
                {
                    strMailProps = strMailProps + "InternetMessageId,";
                }

                if (MessageClass.Mail_SendDateTime)
                {
                    strMailProps = strMailProps + "Sent Date Time,";
                }

                if (MessageClass.Mail_BCC)
                {
                    strMailProps = strMailProps + "BCC,";
                }

                if (MessageClass.Mail_Recipient_name)
                {
                    strMailProps = strMailProps + "Recepient Name,";
                }

                if (MessageClass.Mail_SenderEmail)
                {
                    strMailProps = strMailProps + "Sender Email,";
                }

                if (MessageClass.Mail_TransportMsgHeader)
                {
                    strMailProps = strMailProps + "Transport Message Header,";
                }

                if (MessageClass.Mail_BillingInformation)
                {
                    strMailProps = strMailProps + "Billing Information,";
                }

                strNote = strNote + " " + strMailProps;

                strNote = strNote.TrimEnd(',');
            }
            catch (Exception excp)
            {
                m_objLogFile.Error("mailProperty()-> :" + excp.Message);
            }
            return strNote;
        }

        /// <summary>
        /// The calendarPropery.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        private string calendarPropery()
        {
            // Built the same way as mailProperty. For example, with Subject and Location set, the
            // result is "Selection criteria for Calendar Cetegories are : Subject,Location".
            string strNote = "Selection criteria for Calendar Cetegories are :";

            string strCalenderProps = "";
            try
            {
                if (MessageClass.Calender_Subject)
                {
                    strCalenderProps = strCalenderProps + "Subject,";
                }

                if (MessageClass.Calender_StartDate)
                {
                    strCalenderProps = strCalenderProps + "Start Date,";
                }

                if (MessageClass.Calender_EndDate)
                {
                    strCalenderProps = strCalenderProps + "End Date,";
                }

                if (MessageClass.Calender_Attachment)
                {
                    strCalenderProps = strCalenderProps + "Attachment,";
                }

                if (MessageClass.Calender_Categories)
                {
                    strCalenderProps = strCalenderProps + "Categories,";
                }

                if (MessageClass.Calender_To)
                {
                    strCalenderProps = strCalenderProps + "To,";
                }

                if (MessageClass.Calender_CC)
                {
                    strCalenderProps = strCalenderProps + "CC,";
                }

                if (MessageClass.Calender_Bcc)
                {
                    strCalenderProps = strCalenderProps + "BCC,";
                }

                if (MessageClass.Calender_SenderName)
                {
                    strCalenderProps = strCalenderProps + "Sender Name,";
                }

                if (MessageClass.Calender_Location)
                {
                    strCalenderProps = strCalenderProps + "Location,";
                }

                if (MessageClass.Calender_CreationTime)
                {
                    strCalenderProps = strCalenderProps + "Creation Time,";
                }

                if (MessageClass.Calender_LastModTime)
                {
                    strCalenderProps = strCalenderProps + "Last Modification Time,";
                }

                if (MessageClass.Calender_BillInfo)
                {
                    strCalenderProps = strCalenderProps + "Billing Information,";
                }

                if (MessageClass.Calender_Companies)
                {
                    strCalenderProps = strCalenderProps + "Companies,";
                }

                strNote = strNote + " " + strCalenderProps;

                strNote = strNote.TrimEnd(',');
            }
            catch (Exception excp)
            {
                m_objLogFile.Error("calendarPropery()-> :" + excp.Message);
            }
            return strNote;
        }
    }
}
