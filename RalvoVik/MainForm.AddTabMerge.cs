/*
 * Handles the main form's menu, option and button events for merging or joining the files in the
 * grid, and finds the component folder from the Office bitness in the registry. btn_MergePST_Click
 * checks the file grid and the destination folder. It opens the duplicate CSV report when
 * duplicate removal is ticked, caps MessageClass.MaxPSTSize when splitting is on, and checks free
 * disk space. It then locks the input controls and starts a BackgroundWorker whose DoWork calls
 * JoinPST on the batch manager. When the worker ends, f_objBG_RunWorkerCompleted fills the
 * progress bar, reports success if processCompleted is set and empties the temporary folders with
 * ProcessTempPath. The option handlers write static MessageClass settings, and
 * tabMergeOST_Selecting reads form flags such as m_bProcessFlag and m_folderprocess to decide
 * which tab switches to cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Configuration;
using System.Collections;
using Microsoft.Win32;
using RalvoVik.Classes;
using log4net;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using SysFramework.Tools;

namespace RalvoVik
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// function for help link.
        /// </summary>
        private void helpToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Starts the configured help link with its default handler first; if that throws, the
            // same link is passed to IExplore.exe, and a second failure is swallowed so the menu
            // click never raises.
            try
            {
                System.Diagnostics.Process.Start(ConfigurationManager.AppSettings.Get("HelpLink"));
            }
            catch (Exception)
            {
                try
                {
                    System.Diagnostics.Process.Start("IExplore.exe", ConfigurationManager.AppSettings.Get("HelpLink"));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// function for buy now link.
        /// </summary>
        private void buyToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // Reads the buy link from the executable's own config file, opened by path, rather
            // than through ConfigurationManager.AppSettings as the help and support items do.
            System.Configuration.Configuration rootwebConfig = null;
            System.Configuration.ConfigurationSection appSection = null;
            System.Configuration.KeyValueConfigurationCollection rootwebConfig1 = null;
            try
            {
                rootwebConfig = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Windows.Forms.Application.ExecutablePath);
                appSection = rootwebConfig.GetSection("appSettings");
                rootwebConfig1 = rootwebConfig.AppSettings.Settings;
                System.Diagnostics.Process.Start(rootwebConfig1["Buy Link"].Value);
            }

            catch (System.Exception)
            {
                // If the config file could not be read, rootwebConfig1 is still null here, so this
                // fallback throws as well and the inner catch ends the handler silently.
                try
                {
                    System.Diagnostics.Process.Start("IExplore.exe", rootwebConfig1["Buy Link"].Value);
                }
                catch (System.Exception)
                {
                }
            }
        }


        /// <summary>
        /// This function is used to check perequisites in machine.
        /// </summary>
        private void checkRequisition(bool checkOnce)
        {
            // Builds the prerequisite descriptor with file system access and fixed company and
            // product names, then lets SysUtil.CheckPrerequisite act on it; checkOnce is passed
            // through unchanged.
            Requisite objReq = null;
            try
            {
                objReq = new Requisite();
                objReq.AccessToFileSystem = true;
                objReq.CompanyName = "PrinoVex";
                objReq.ProductName = "Outlook Duplicates Remover";

                SysFramework.Tools.SysUtil.CheckPrerequisite(objReq, checkOnce);
            }
            catch (System.Exception objException)
            {
                // Failures are only logged, so the form carries on even when the prerequisite
                // check throws.
                m_objLogFile.Error("MainForm Class ->checkRequisition() :: " + objException.Message);
                m_objLogFile.Error("Stack Strace :: " + objException.StackTrace);
            }
        }

        /// <summary>
        /// This function is used to get redemption file path.
        /// <remarks>
        /// folder path is returned.
        /// </remarks>
        /// </summary>
        private string GetRedemptionDllPath()
        {
            // Because strPath starts empty, an exception before the final append makes the method
            // return "".
            string strPath = "";
            string strBitFormat = "";
            try
            {
                string strFilepath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                // IntPtr.Size is 8 only in a 64-bit process, so this tests the bitness of the
                // running process.
                Boolean IsOS64Bit = IntPtr.Size == 8;
                if (IsOS64Bit)
                {
                    // Only a 64-bit process asks the registry. For example, a program files folder
                    // of C:\Program Files with a Bitness of x86 becomes C:\Program Files (x86).
                    strBitFormat = GetOutlookBitFormat();
                    // The folder name gets the " (x86)" suffix only when the registry reports
                    // 32-bit Outlook. If the bitness is x64 or unknown, the plain program files
                    // folder is used.
                    if (strBitFormat == "x86")
                        strPath = strFilepath + " (" + strBitFormat + ")"; //for X86 Redemption BitFormat
                    else
                        strPath = strFilepath;
                }
                else
                    strPath = strFilepath;

                // The same fixed Common Files subfolder is appended whichever program files folder
                // was chosen above.
                strPath = strPath + @"\Common Files\BRASATRO\PrinoVex Outlook Duplicates Remover";
            }
            catch (Exception objexpectn)
            {
                m_objLogFile.Error(" PstMergeFrmClass - GetRedemptionDllPath() : " + objexpectn.Message);
                m_objLogFile.Error("Stack Strace :: " + objexpectn.StackTrace);
            }
            return strPath;
        }

        /// <summary>
        /// This function is used to get outlook bit format.
        /// </summary>
        internal string GetOutlookBitFormat()
        {
            // strBitFormat holds the raw registry value and decides whether later Office versions
            // are searched; strOutlookBitFormat is the normalized result and stays "" unless a
            // value matches x86 or x64.
            string strBitFormat = "";
            string strOutlookBitFormat = "";
            try
            {
                Boolean Is64Bit = IntPtr.Size == 8;
                Boolean Is32Bit = Is64Bit == false;
                // A 32-bit process returns "x86" at once without touching the registry.
                if (Is32Bit)
                {
                    return "x86";
                }
                else
                {
                    // Office versions are probed under HKLM in the order 14.0, 15.0, 16.0, and the
                    // first key with a Bitness value wins. For example, a 15.0 key holding "x64"
                    // returns "x64", and 16.0 is never opened.
                    string strRegPath = @"SOFTWARE\Microsoft\Office\14.0\Outlook";
                    // The key is opened read-only; a missing key gives null, and the next version
                    // is then tried.
                    RegistryKey outlookBitnessKey = Registry.LocalMachine.OpenSubKey(strRegPath, false);
                    if (outlookBitnessKey != null)
                    {
                        string[] subKeyValues = outlookBitnessKey.GetValueNames();
                        if (subKeyValues != null && subKeyValues.Contains("Bitness"))
                        {
                            // The cast expects a string value; any other value type throws, the
                            // outer catch logs it, and the method returns "".
                            strBitFormat = (string)outlookBitnessKey.GetValue("Bitness");
                            // A Bitness value other than x86 or x64 still stops the later lookups,
                            // because strBitFormat is no longer empty, yet the method returns
                            // "".
                            switch (strBitFormat.ToLower())
                            {
                                case "x86":
                                    strOutlookBitFormat = "x86";
                                    break;
                                case "x64":
                                    strOutlookBitFormat = "x64";
                                    break;
                            }
                        }
                        // The key is closed before the variable is reused for the next version's
                        // probe.
                        outlookBitnessKey.Close();
                    }
                    // Reached only while the raw value is still empty, that is, when there is no
                    // 14.0 key or it has no Bitness value.
                    if (string.IsNullOrEmpty(strBitFormat))
                    {
                        strRegPath = @"SOFTWARE\Microsoft\Office\15.0\Outlook";
                        outlookBitnessKey = Registry.LocalMachine.OpenSubKey(strRegPath, false);
                        if (outlookBitnessKey != null)
                        {
                            string[] subKeyValues = outlookBitnessKey.GetValueNames();
                            if (subKeyValues != null && subKeyValues.Contains("Bitness"))
                            {
                                strBitFormat = (string)outlookBitnessKey.GetValue("Bitness");
                                switch (strBitFormat.ToLower())
                                {
                                    case "x86":
                                        strOutlookBitFormat = "x86";
                                        break;
                                    case "x64":
                                        strOutlookBitFormat = "x64";
                                        break;
                                }
                            }
                            outlookBitnessKey.Close();
                        }
                    }

                    // This is the last probe, for 16.0, reached only when neither earlier version
                    // supplied a Bitness value.
                    if (string.IsNullOrEmpty(strBitFormat))
                    {
                        strRegPath = @"SOFTWARE\Microsoft\Office\16.0\Outlook";
                        outlookBitnessKey = Registry.LocalMachine.OpenSubKey(strRegPath, false);
                        if (outlookBitnessKey != null)
                        {
                            string[] subKeyValues = outlookBitnessKey.GetValueNames();
                            if (subKeyValues != null && subKeyValues.Contains("Bitness"))
                            {
                                strBitFormat = (string)outlookBitnessKey.GetValue("Bitness");
                                switch (strBitFormat.ToLower())
                                {
                                    case "x86":
                                        strOutlookBitFormat = "x86";
                                        break;
                                    case "x64":
                                        strOutlookBitFormat = "x64";
                                        break;
                                }
                            }
                            outlookBitnessKey.Close();
                        }
                    }
                }
            }
            catch (Exception objexpection)
            {
                // After a logged error the method returns whatever was normalized before the
                // exception, which is usually "".
                m_objLogFile.Error(" PstMergeFrmClass - GetOutlookBitFormat() : " + objexpection.Message);
                m_objLogFile.Error("Stack Strace :: " + objexpection.StackTrace);
            }
            return strOutlookBitFormat;
        }

        /// <summary>
        /// function for exit.
        /// </summary>
        private void ToolStripMenuItem_Exit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void dataGridView_Display_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// function to action after joined is enabled.
        /// </summary>
        private void radioButtonJoin_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Runs on both checking and unchecking this radio button, so
                // MessageClass.MergeContacts is cleared whenever the join option changes.
                MessageClass.MergeContacts = false;
                if (radioButtonMerge.Checked == true)
                {
                    // mergejoinoption follows whichever of the merge or join buttons is checked
                    // when this handler runs.
                    mergejoinoption = "Merge";
                    // Clearing the box raises its CheckedChanged handler, which does nothing when
                    // unchecked; the user must tick it again, and that reopens the filter dialog
                    // for the newly chosen mode.
                    chkBox_RemoveDuplicates.Checked = false;

                }
                else
                {
                    mergejoinoption = "Join";
                }
                // The duplicate box is re-enabled after every option change, whichever option is
                // now selected.
                chkBox_RemoveDuplicates.Enabled = true;
            }
            catch (Exception objexception)
            {
                m_objLogFile.Error("MainForm Class ->radioButtonJoin_CheckedChanged() :: " + objexception.Message);
                m_objLogFile.Error("Stack Strace :: " + objexception.StackTrace);
            }
        }

        /// <summary>
        /// function to action after merge join is enabled.
        /// </summary>
        private void radioButtonMerge_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Same rule as the join handler: a plain message merge never sets the contact
                // flag.
                MessageClass.MergeContacts = false;
                if (radioButtonMerge.Checked == true)
                {
                    chkBox_RemoveDuplicates.Checked = false;
                }
                chkBox_RemoveDuplicates.Enabled = true;
            }
            catch (Exception objexception)
            {
                m_objLogFile.Error("MainForm Class ->radioButtonJoin_CheckedChanged() :: " + objexception.Message);
                m_objLogFile.Error("Stack Strace :: " + objexception.StackTrace);
            }
        }

        /// <summary>
        /// function to action after merge join is enabled.
        /// </summary>
        private void radioButtonMergecontact_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Contact merge is the only option that sets MessageClass.MergeContacts to true.
                MessageClass.MergeContacts = true;
                if (radioButtonMergecontact.Checked == true)
                {
                    // As with the other options, any earlier duplicate settings are dropped, so
                    // the filter dialog has to be filled in again for contact fields.
                    chkBox_RemoveDuplicates.Checked = false;
                }
                chkBox_RemoveDuplicates.Enabled = true;
            }
            catch (Exception objexception)
            {
                m_objLogFile.Error("MainForm Class ->radioButtonJoin_CheckedChanged() :: " + objexception.Message);
                m_objLogFile.Error("Stack Strace :: " + objexception.StackTrace);
            }
        }

        /// <summary>
        /// This click event provides browse for folder for save merge PST file.
        /// </summary>
        private void btn_Browse_Click(object sender, EventArgs e)
        {
            try
            {
                // Lets the user create a new destination folder from within the dialog.
                openFolderBrowser.ShowNewFolderButton = true;
                DialogResult folderResult = openFolderBrowser.ShowDialog();
                if (folderResult == DialogResult.OK)
                {
                    txtSavePst.Text = openFolderBrowser.SelectedPath;
                    m_DestinationPath = txtSavePst.Text;
                    try
                    {
                        // Write probe: creates a randomly named file with DeleteOnClose, so it is
                        // removed when the using block ends. Any failure is taken as no write
                        // access, and the chosen path is cleared.
                        using (File.Create(m_DestinationPath + "\\" + Path.GetRandomFileName(), 1, FileOptions.DeleteOnClose)) { }
                    }
                    catch
                    {
                        SysUtil.ShowAlert(MessageClass.strAppTitle, "Access denied on selected destination.", Choice.Ok, IconType.Error);
                        txtSavePst.Text = "";
                        m_DestinationPath = "";
                    }
                }
                // The merge button is enabled whatever the dialog result, because
                // btn_MergePST_Click checks the path text again.
                btn_MergePST.Enabled = true;

            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// This event click provides to cancel program and clears merge folders
        /// </summary>
        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception objException)
            {
                m_objLogFile.Error("MainForm Class ->btn_Cancel_Click() :: " + objException.Message);
                m_objLogFile.Error("Stack Strace :: " + objException.StackTrace);
            }
        }

        /// <summary> 
        /// This event is used to merge the selected PSTs
        /// </summary>
        private void btn_MergePST_Click(object sender, EventArgs e)
        {
            try
            {
                Application.DoEvents();
                // At least two grid rows are needed; fewer stops with a warning before any other
                // check.
                if (dataGridView_Display.RowCount < 2)
                {
                    SysUtil.ShowAlert(MessageClass.strAppTitle, "Please select file to proceed.", Choice.Ok, IconType.Warning);
                    return;
                }
                // An empty destination shows a warning and ends the handler, because all remaining
                // work sits in the else branch.
                if (txtSavePst.Text == "")
                {
                    Application.DoEvents();
                    SysUtil.ShowAlert(MessageClass.strAppName, "", "Please select folder to save merge PST file.", Choice.Ok, IconType.Warning);
                }
                else
                {
                    try
                    {
                        // Accepts a path rooted at a drive letter or a backslash whose segments
                        // avoid / : * ? < > " |. For example, D:\Backup\Merged passes, while
                        // Backup\Merged (no root) and D:\a*b fail.
                        Regex regEx = new Regex(@"^(([a-zA-Z]\:)|(\\))(\\{1}|((\\{1})[^\\]([^/:*?<>""|]*))+)$");
                        if (!regEx.IsMatch(txtSavePst.Text))
                        {
                            Application.DoEvents();
                            SysUtil.ShowAlert(MessageClass.strAppName, "", "Please select proper destination path to export.", Choice.Ok, IconType.Warning);
                            return;
                        }
                    }
                    catch (Exception)
                    {
                    }

                    string strPath = string.Empty;
                    strPath = txtSavePst.Text;
                    // The full path is the same folder in the platform's own form, so the paths
                    // built from it below do not mix separators.
                    m_strfoldrPath = Path.GetFullPath(txtSavePst.Text);
                    // Reports are written to the same destination folder as the merged output.
                    m_ReportDestPath = m_strfoldrPath;

                    // tabMergeOST_Selecting reads m_bProcessFlag when deciding whether tbMergeJoin
                    // may be left.
                    m_bProcessFlag = true;
                    m_bInitialProcessFlag = true;

                    // A typed path may name a folder that does not exist yet, so it is created
                    // here before any file is written to it.
                    if (System.IO.Directory.Exists(strPath) == false)
                        System.IO.Directory.CreateDirectory(strPath);

                    // A join shows the folder tree, and either merge option shows the export grid.
                    if (radioButtonJoin.Checked == true)
                    {
                        Application.DoEvents();
                        tveFolderList.Visible = true;
                        tveFolderList.Enabled = true;
                        Application.DoEvents();
                    }
                    else
                    {
                        Application.DoEvents();
                        dataGridView_DisplayExport.Visible = true;
                        dataGridView_DisplayExport.Enabled = true;
                        if (chkBox_RemoveDuplicates.Checked)
                        {
                            Application.DoEvents();
                            // Duplicate.csv is opened in append mode, so a report left by an
                            // earlier run in the same folder keeps its rows and gets another
                            // header line.
                            m_filepath = m_strfoldrPath + "\\Duplicate.csv";
                            try
                            {
                                m_strmwrFile = new StreamWriter(m_filepath, true);
                                // Message merges get subject and sender address columns, while
                                // contact merge records only a Name column.
                                if (radioButtonMergecontact.Checked == false)
                                    m_strmwrFile.WriteLine("FileName,FolderName,Subject,Senders Address");
                                else
                                {
                                    m_strmwrFile.WriteLine("FileName,FolderName,Name");
                                }
                                // Flushing writes the header at once; m_strmwrFile stays open as a
                                // form field after this handler returns.
                                m_strmwrFile.Flush();
                            }
                            catch (Exception objException)
                            {
                                // Without its duplicate report the merge does not start.
                                m_objLogFile.Error("MainForm Class ->btn_MergePST_Click() :: " + objException.Message);
                                SysUtil.ShowAlert(MessageClass.strAppTitle, "Access denied on selected destination.", Choice.Ok, IconType.Error);
                                return;
                            }
                        }
                        Application.DoEvents();                        
                        Application.DoEvents();
                    }

                    // The demo notices only warn the user; this handler applies no item or folder
                    // limits itself.
                    if (m_IsDemoVersion)
                    {
                        if (radioButtonJoin.Checked == true)
                        { 
                            SysUtil.ShowAlert(MessageClass.strAppTitle, "Demo version joins only first 2 folders of each OST File.", Choice.Ok, IconType.Warning);
                        }
                        else
                        { 
                            SysUtil.ShowAlert(MessageClass.strAppTitle, "Demo version merges only first 15 items of each folder of OST Files.", Choice.Ok, IconType.Warning);
                        }
                    }                    

                    // With splitting on, MaxPSTSize is only lowered, never raised. For example,
                    // 500 MB gives 524,288,000 bytes, which replaces the cap only if it is
                    // smaller.
                    if (chkBox_Splitsize.Checked)
                    {
                        if (string.IsNullOrEmpty(DomainUpDown_Size.Text))
                        {
                            SysUtil.ShowAlert(MessageClass.strAppTitle, "Please select split pst size to continue.", Choice.Ok, IconType.Warning);
                            return;
                        }
                        else
                        {
                            // Any unit other than "MB" is treated as GB. For example, 2 becomes
                            // 2,147,483,648 bytes.
                            if (comboBox_SplitSize.SelectedItem.ToString() == "MB")
                            {
                                if (MessageClass.MaxPSTSize > (long)DomainUpDown_Size.Value * 1024 * 1024)
                                {
                                    MessageClass.MaxPSTSize = ((int)DomainUpDown_Size.Value * 1024 * 1024);
                                }
                            }
                            else
                            {
                                if (MessageClass.MaxPSTSize > (long)DomainUpDown_Size.Value * 1024 * 1024 * 1024)
                                {
                                    MessageClass.MaxPSTSize = ((long)DomainUpDown_Size.Value * 1024 * 1024 * 1024);
                                }
                            }
                        }
                    }

                    if (chkBox_Splitsize.Checked == true)
                    {
                        if (string.IsNullOrEmpty(DomainUpDown_Size.Text))
                        {
                            SysUtil.ShowAlert(MessageClass.strAppName, "Please select split pst size to continue.", Choice.Ok, IconType.Warning);
                            return;
                        }
                    }

                    //disk space checking

                    double totalFileSize = 0;
                    double freeSpace = 0;
                    // GetFreeSpace returns gigabytes rounded to two places, so freeSpace * 1024 is
                    // megabytes and runs stop below 10 MB. For example, 0.01 GB is about 10.24 MB
                    // and passes, while 0.00 fails.
                    freeSpace = GetFreeSpace(txtSavePst.Text);

                    if ((freeSpace * 1024) < 10)
                    {
                        if (SysUtil.ShowAlert(MessageClass.strAppTitle, "Please free up drive space and click YES to continue or NO to cancel.", Choice.YesNo, IconType.Warning) == DialogResult.No)
                        {
                            return;
                        }
                        // Each Yes reads the drive again, and the loop ends only when the space is
                        // enough or No is chosen. Because GetFreeSpace returns 0 on error, an
                        // unreadable drive keeps prompting.
                        freeSpace = GetFreeSpace(txtSavePst.Text);
                        //If disk space is still too low then again the same message box will display 
                        while ((freeSpace * 1024) < 10)
                        {
                            if (SysUtil.ShowAlert(MessageClass.strAppTitle, "Please free up drive space and click YES to continue or NO to cancel.", Choice.YesNo, IconType.Warning) == DialogResult.No)
                            {
                                return;
                            }
                            freeSpace = GetFreeSpace(txtSavePst.Text);
                        }
                    }
                    // disk space checking ends


                    button_AddFile.Enabled = false;
                    // Inputs are locked before the worker starts; f_objBG_RunWorkerCompleted does
                    // not unlock them again.
                    button_AddFolder.Enabled = false;
                    button_Remove.Enabled = false;
                    button_RemoveAll.Enabled = false;
                    ToolStripMenuItem_AddFile.Enabled = false;
                    chkBox_Splitsize.Enabled = false;
                    chkBox_RemoveDuplicates.Enabled = false;
                    btn_MergePST.Enabled = false;
                    radioButtonJoin.Enabled = false;
                    radioButtonMerge.Enabled = false;
                    radioButtonMergecontact.Enabled = false;
                    btn_Browse.Enabled = false;
                    ToolStripMenuItem_AddFolder.Enabled = false;


                    // A new worker is created on each click. DoWork always calls JoinPST on a pool
                    // thread, and RunWorkerCompleted comes back on the UI thread.
                    BackgroundWorker f_objBG = new BackgroundWorker();
                    f_objBG.DoWork += new DoWorkEventHandler(f_objBG_DoWork);
                    f_objBG.RunWorkerCompleted += new RunWorkerCompletedEventHandler(f_objBG_RunWorkerCompleted);
                    f_objBG.RunWorkerAsync();
                    // This switch goes through tabMergeOST_Selecting, so the flags set above
                    // decide whether it takes effect.
                    tabMergeOST.SelectedTab = tpMerge;
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error("MainForm Class ->btn_Cancel_Click() :: " + objException.Message);
                m_objLogFile.Error("Stack Strace :: " + objException.StackTrace);
            }
        }
        /// <summary>
        /// Remove invalid characters from Pst Name
        /// </summary>
        private string RemoveInvalidCharsForPST(string p_strName)
        {
            // A null or empty name is returned unchanged.
            if (!string.IsNullOrEmpty(p_strName))
            {
                // Every character that is invalid in file names is removed. For example, "Q1/Q2:
                // Mail?" becomes "Q1Q2 Mail".
                char[] strInvalidFilechars = System.IO.Path.GetInvalidFileNameChars();

                foreach (char c in strInvalidFilechars)
                {
                    if (p_strName.Contains(c.ToString()))
                        p_strName = p_strName.Replace(c.ToString(), "");
                }

                //Replacing ":"(Colon)
                p_strName = p_strName.Replace(":", "");
            }
            return p_strName;
        }

        /// <summary>
        /// Merge background worker completed event. Shows the result and cleans up temporary folders.
        /// </summary>
        private void f_objBG_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                try
                {
                    // The progress bar is forced to 100 whether or not the run succeeded, and UI
                    // errors here are ignored.
                    if (!(progressBar_ExportReport.Value == 100))
                    {
                        progressBar_ExportReport.Value = 100;
                        Application.DoEvents();
                    }

                    btn_stopMerge.Text = "Close";
                }
                catch (Exception)
                {
                }

                // The success message is shown only when processCompleted is true; its text
                // depends on whether join was selected.
                if (processCompleted)
                {
                    if (radioButtonJoin.Checked == true)
                    {
                        SysUtil.ShowAlert(MessageClass.strAppName, "The OST files have been joined successfully.", Choice.Ok, IconType.Warning);
                    }
                    else
                    {
                        SysUtil.ShowAlert(MessageClass.strAppName, "The OST files have been merged successfully.", Choice.Ok, IconType.Warning);
                    }
                }
                try
                {
                    // The temp path is emptied, and the Report and Temp folders under the startup
                    // path are emptied and then deleted. Directory.Delete is not recursive, so
                    // anything left behind makes it throw, and the catch ends the cleanup.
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
                // These flags are set after every completion; clearing m_folderprocess lets
                // tabMergeOST_Selecting allow tab switches again.
                processCompleted = true;
                m_folderprocess = false;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Merge background worker event start.
        /// </summary>
        private void f_objBG_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. An exception thrown here is caught by BackgroundWorker
            // and passed to RunWorkerCompleted instead of ending the process.
            m_objMainFormPresenter.m_objBatchOSTManager.JoinPST();
        }
        /// <summary>
        /// Merge background worker event start.
        /// </summary>
        private void f_objBagW_DoWork(object sender, DoWorkEventArgs e)
        {
            // The flag is raised before MergeJoin starts, so tabMergeOST_Selecting blocks tab
            // switches until the completed handler clears it.
            m_folderprocess = true;
            m_objMainFormPresenter.m_objBatchOSTManager.MergeJoin();
        }
        private void f_objBagW_RunWorkerCompleted(object sender, RunWorkerCompletedEventHandler e)
        {
        }
        /// <summary>
        /// Clears the folder's contents depth first: it recurses into each subfolder, removes that
        /// subfolder once it is empty, then deletes this folder's own files. The folder passed in
        /// is kept, and an exception is logged and stops the rest of the walk at that level.
        /// </summary>
        public void ProcessTempPath(string p_strTempPath)
        {
            string METHOD_NAME = "ProcessTempPath";
            try
            {
                DirectoryInfo dirinfo = new DirectoryInfo(p_strTempPath);
                foreach (DirectoryInfo subdir in dirinfo.GetDirectories())
                {
                    string subdirpath = subdir.FullName;
                    if (Directory.Exists(subdirpath))
                    {
                        ProcessTempPath(subdirpath);
                    }
                    if (File.Exists(subdirpath))
                    {
                        foreach (FileInfo temp in subdir.GetFiles())
                        {
                            temp.Delete();
                        }
                    }
                    // A subfolder is deleted only when it has no files and no folders left after
                    // the recursion.
                    if (Directory.GetFiles(subdirpath).Length == 0 && Directory.GetDirectories(subdirpath).Length == 0)
                    {
                        subdir.Delete();
                    }
                }
                foreach (FileInfo fil in dirinfo.GetFiles())
                {
                    fil.Delete();
                }
            }
            catch (Exception pcException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, pcException);
            }
        }

        /// <summary>
        /// Adds up byte lengths and returns gigabytes to two places. For example, files of 1 GiB
        /// and 512 MiB total 1,610,612,736 bytes, which is 1536 MB with remainder 0, giving 1.5.
        /// Any unreadable path returns 0.
        /// </summary>
        private double GetTotalFileSize(ArrayList p_FileList)
        {
            double dblFilesize = 0;
            double dblOstFilesize = 0;
            double dblSizeInMB = 0;
            double dblRemainderInKB = 0;
            try
            {
                foreach (string strFile in p_FileList)
                {
                    FileInfo f_Info = new FileInfo(strFile);
                    dblOstFilesize += f_Info.Length;
                }
                dblSizeInMB = dblOstFilesize / 1048576;
                dblRemainderInKB = (dblOstFilesize % 1048576) / 1024;
                dblFilesize = Math.Round((dblSizeInMB + dblRemainderInKB / 1024) / 1024, 2);
            }
            catch (Exception objexc)
            {
                m_objLogFile.Error("PstMergeFrmClass-> GetTotalFileSize()", objexc);
                dblFilesize = 0;
            }
            return dblFilesize;
        }

        /// <summary>
        /// Uses only the root of the path, so D:\Backup checks D:\. For example, 5,368,709,120 free
        /// bytes give 5.0; any error gives 0, which the caller treats as too little space.
        /// </summary>
        private double GetFreeSpace(string p_strDestPath)
        {
            double dblFreeSpaceGB = 0;
            double dblFreeSpace = 0;
            double dblSizeInMB = 0;
            double dblRemainderInKB = 0;
            try
            {
                DriveInfo objDestDrive = new DriveInfo(System.IO.Path.GetPathRoot(p_strDestPath));
                dblFreeSpace = objDestDrive.TotalFreeSpace;
                dblSizeInMB = dblFreeSpace / 1048576;
                dblRemainderInKB = (dblFreeSpace % 1048576) / 1024;
                dblFreeSpaceGB = Math.Round((dblSizeInMB + dblRemainderInKB / 1024) / 1024, 2);
            }
            catch (Exception)
            {

            }
            return dblFreeSpaceGB;
        }
        /// <summary>
        /// Takes m_strNewPSTName or a fixed default as the base name. If a folder of that name
        /// already exists under the target, it picks the next free numbered name and points
        /// m_strNwFolderpath and m_strfoldrPath there; otherwise the fields are left as they were.
        /// </summary>
        private void createAltfilename(string p_strPathToSave)
        {
            try
            {
                Application.DoEvents();
                string strPstName = string.Empty;
                if (m_strNewPSTName != null)
                {
                    strPstName = m_strNewPSTName;
                }
                else
                {
                    strPstName = "PrinoVexMerge";
                }                
                string strDestPath = Path.Combine(p_strPathToSave, strPstName);
                bool isFolderExists = Directory.Exists(strDestPath);
                if (isFolderExists)
                {
                    strPstName = getNewPstName(p_strPathToSave, strPstName);
                    Application.DoEvents();
                    strDestPath = Path.Combine(p_strPathToSave, strPstName);
                    m_strNwFolderpath = strDestPath;
                    m_strfoldrPath = m_strNwFolderpath;
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error("MainForm Class -> createAltfilename() : " + objException.Message);
                m_objLogFile.Error(" MainForm Class ->  : " + objException.StackTrace);
            }
        }

        /// <summary>
        /// Get New Pst Name for duplicate Pst
        /// </summary>
        private string getNewPstName(string p_strDestPath, string p_strPstName)
        {
            string strPstName = null;
            try
            {
                // Tries Name(1) through Name(99) and returns the first free one. For example, if
                // Merge and Merge(1) exist, Merge(2) is returned; if all 99 exist, Name(99) is
                // returned anyway.
                for (int i = 1; i < 100; i++)
                {
                    strPstName = null;
                    strPstName = p_strPstName + "(" + i.ToString() + ")";
                    Application.DoEvents();
                    bool isFolderExists = Directory.Exists(Path.Combine(p_strDestPath, strPstName));
                    if (!isFolderExists)
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Please provide another foldername");
            }
            return strPstName;
        }

        private void domainUpDown_Size_Validated(object sender, EventArgs e)
        {
            try
            {
                // An empty size box is refilled with a default: 50 for MB and 1 for any other
                // unit.
                if (string.IsNullOrEmpty(DomainUpDown_Size.Text))
                {
                    if (comboBox_SplitSize.SelectedItem.ToString() == "MB")
                        DomainUpDown_Size.Text = "50";
                    else
                        DomainUpDown_Size.Text = "1";
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error("MainForm Class -> domainUpDown_Size_Validated() : " + objException.Message);
                m_objLogFile.Error(" MainForm Class ->  : " + objException.StackTrace);
            }
        }

       

        private void chkBox_Splitsize_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The size box and unit combo are usable only while splitting is ticked.
                if (chkBox_Splitsize.Checked)
                {
                    DomainUpDown_Size.Enabled = true;
                    comboBox_SplitSize.Enabled = true;
                }
                else
                {
                    DomainUpDown_Size.Enabled = false;
                    comboBox_SplitSize.Enabled = false;
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error("MainForm Class -> chkBox_Splitsize_CheckedChanged() : " + objException.Message);
                m_objLogFile.Error(" MainForm Class ->  : " + objException.StackTrace);
            }
        }

        private void chkBox_RemoveDuplicates_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Acts only when the box is ticked: SetFilterScreen puts the matching panel into
                // the dialog, and the dialog is shown modally; its settings are read after it
                // closes.
                if (chkBox_RemoveDuplicates.Checked)
                {
                    SetFilterScreen();
                    m_MD5_PropertiesObj.ShowDialog();

                    // A message merge copies the MessageClass message flags into the dialog object
                    // and clears the contact flags. Join and contact merge both take the else
                    // branch, which copies the contact check boxes into MessageClass and clears
                    // the message flags.
                    if (radioButtonMerge.Checked == true)
                    {
                        m_MD5_PropertiesObj.BCC_Property = MessageClass.BCC_Property;
                        m_MD5_PropertiesObj.Body_Property = MessageClass.Body_Property;
                        m_MD5_PropertiesObj.CC_Property = MessageClass.CC_Property;
                        m_MD5_PropertiesObj.Attachment = MessageClass.Attachment;
                        m_MD5_PropertiesObj.Transport_Message_Property = MessageClass.Transport_Message_Property;
                        m_MD5_PropertiesObj.From_Property = MessageClass.From_Property;
                        m_MD5_PropertiesObj.To_Property = MessageClass.To_Property;
                        m_MD5_PropertiesObj.Subject = MessageClass.Subject;
                        m_MD5_PropertiesObj.MessegeID_Property = MessageClass.Message_ID;
                        MessageClass.EmailID = false;
                        MessageClass.EmailID2 = false;
                        MessageClass.EmailID3 = false;
                        MessageClass.FileAs = false;
                        MessageClass.IMAddress = false;
                        MessageClass.FirstName = false;
                        MessageClass.LastName = false;
                        MessageClass.GroupMembers = false;
                        MessageClass.GroupName = false;
                    }
                    else
                    {
                        MessageClass.CompanyName = m_objContactFields.Comapny_checkbox.Checked;
                        MessageClass.EmailID = m_objContactFields.Emailid_checkbox.Checked;
                        MessageClass.EmailID2 = m_objContactFields.Emailid2_Ckeckbox.Checked;
                        MessageClass.EmailID3 = m_objContactFields.Emailid3_checkbox.Checked;
                        MessageClass.FileAs = m_objContactFields.Fileas_checkbox.Checked;
                        MessageClass.IMAddress = m_objContactFields.IMAddress_checkbox.Checked;
                        MessageClass.FirstName = m_objContactFields.FN_checkbox.Checked;
                        MessageClass.LastName = m_objContactFields.LN_checkbox.Checked;
                        MessageClass.GroupMembers = m_objContactFields.checkBox_GrpMember.Checked;
                        MessageClass.GroupName = m_objContactFields.checkBox_GrpName.Checked;

                        MessageClass.BCC_Property = false;
                        MessageClass.Body_Property = false;
                        MessageClass.CC_Property = false;
                        MessageClass.From_Property = false;
                        MessageClass.To_Property = false;
                        MessageClass.Transport_Message_Property = false;
                        MessageClass.Subject = false;
                        MessageClass.Attachment = false;
                        MessageClass.Message_ID = false;
                    }

                    // Closing the dialog without OK unticks the box. That re-enters this handler
                    // with Checked false, which does nothing.
                    if (!m_MD5_PropertiesObj.m_IsOKclicked)
                    {
                        ((CheckBox)sender).Checked = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Finds "panel2" anywhere in the dialog and swaps its content: the message group for a
        /// merge, the contact fields for a contact merge. A join leaves the panel as it is, and a
        /// missing panel makes controls[0] throw, which is ignored.
        /// </summary>
        private void SetFilterScreen()
        {
            try
            {
                if (radioButtonMerge.Checked)
                {
                    Control[] controls = m_MD5_PropertiesObj.Controls.Find("panel2", true);

                    controls[0].Controls.Remove(m_objContactFields);

                    m_MD5_PropertiesObj.groupBox1.Dock = DockStyle.Fill;
                    controls[0].Controls.Add(m_MD5_PropertiesObj.groupBox1);
                }
                else if (radioButtonMergecontact.Checked)
                {
                    Control[] controls = m_MD5_PropertiesObj.Controls.Find("panel2", true);
                    controls[0].Controls.Remove(m_MD5_PropertiesObj.groupBox1);

                    m_objContactFields.Dock = DockStyle.Fill;
                    controls[0].Controls.Add(m_objContactFields);
                }

            }
            catch (Exception)
            {
            }
        }

        private void supportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Uses the same fallback as the help item: default handler first, then
                // IExplore.exe, with a second failure ignored.
                System.Diagnostics.Process.Start(ConfigurationManager.AppSettings.Get("SupportLink"));
            }
            catch (Exception)
            {
                try
                {
                    System.Diagnostics.Process.Start("IExplore.exe", ConfigurationManager.AppSettings.Get("SupportLink"));
                }
                catch (Exception)
                { }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The checks run in order and the first match decides. A switch is cancelled while
        /// cancelTabSwitch is set, while tpMerge is selected with an empty grid, while folder
        /// processing runs, once a run has started, or when RestrictMergeTab is false and the
        /// selected tab is not tpAdd.
        /// </summary>
        private void tabMergeOST_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (cancelTabSwitch == true)
            {
                e.Cancel = true;

            }
            else if (tabMergeOST.SelectedTab == tpMerge && dataGridView_Display.RowCount < 1 && m_bProcessFlagStart == false)
            {
                e.Cancel = true;
            }
            else if (tabMergeOST.SelectedTab == tpMerge && dataGridView_Display.RowCount >= 1 && RestrictMergeTab == true)
            {
                // Only SelectedTab is assigned here; e.Cancel is left false, so the switch is not
                // cancelled.
                tabMergeOST.SelectedTab = tpMerge;
            }
            else if (tabMergeOST.SelectedTab == tpMerge && dataGridView_Display.RowCount >= 1 && m_bProcessFlagStart == false && RestrictMergeTab == true)
            {
                tabMergeOST.SelectedTab = tpMerge;
            }
            else if (tabMergeOST.SelectedTab == tbFilter && txtdestMergeNew.Text == "" && txbDestExistingpst.Text == "" && combOutlookProfile.Text == "" && m_bProcessFlagStart == false)
            {
                // Leaving tbFilter is cancelled until a destination, an existing file or an
                // Outlook profile has been entered.
                e.Cancel = true;
            }
            else if (m_folderprocess == true)
            {
                e.Cancel = true;
            }
            else if (tabMergeOST.SelectedTab == tbMergeJoin && m_filterType == false && m_bProcessFlagStart == false)
            {
                // The tbMergeJoin checks apply only before a run starts; either an unset filter or
                // an unset process flag cancels the switch.
                e.Cancel = true;
            }
            else if (tabMergeOST.SelectedTab == tbMergeJoin && m_bProcessFlag == false && m_bProcessFlagStart == false)
            {
                e.Cancel = true;
            }
            else if (m_bProcessFlagStart == true)
            {
                e.Cancel = true;
            }
            else if (RestrictMergeTab == false && tabMergeOST.SelectedTab != tpAdd)
            {
                e.Cancel = true;
            }
        }

        private void lnklbl_MergedPSTPathvalue_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Opens the folder that holds the path shown in the link text; an invalid path is
                // ignored.
                Process.Start(Path.GetDirectoryName(lnklbl_MergedPSTPathvalue.Text));
            }
            catch (Exception)
            {
            }
        }
    }
}
