/*
 * Handles the main form's home-tab and settings events and reads values from the executable's
 * configuration file. Click handlers open link targets, feed files picked in a search dialog to
 * the presenter, and pick a folder for moving duplicates. The duplicate-action combo box sets the
 * shared MessageClass.IsAllDuplicate flag and turns the folder box on or off. The Home button
 * resets shared counters, grids and flags so that a new run can begin. GetSettingValue encrypts
 * the appSettings section on disk, then decrypts it in memory through the static
 * m_keyValueCollection field before it looks up a key.
 */
using RalvoVik.Classes;
using RalvoVik.Model;
using RalvoVik.Presenter;
using RalvoVik.View;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using log4net;
using System.Runtime.InteropServices;
using SysStartUpHelper;
using SysFramework.Tools;
using System.ComponentModel;
using SysFramework.Tools.SysDataGridView;

namespace RalvoVik
{
    public partial class MainForm : Form
    {
        #region Link Click Event
        private void exportDestLinklbl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Any failure to start the label's target, such as empty or unresolvable text, is
            // swallowed, so a click then does nothing.
            try
            {
                System.Diagnostics.Process.Start(exportDestLinklbl.Text);
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Search Files
        void btnSearchFileInDrive_Click(object sender, EventArgs e)
        {
            try
            {
                SearchFilesForm searchFilesForm = new SearchFilesForm();
                // The handler is attached before the modal dialog opens, so files the dialog
                // reports are added while it is still shown.
                searchFilesForm.EventAddDataTableLstOfFiles += new SearchFilesForm.AddDataTableLstOfFiles(SearchFilesForm_EventAddDataTableLstOfFiles);
                searchFilesForm.ShowDialog();
                searchFilesForm.Dispose();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("btnSearchFileInDrive_Click()-> :" + ex.Message);
            }

            // This runs after the dialog has closed, even if the try block failed, and only ever
            // enables the remove buttons. An empty grid leaves them as they were.
            if (this.dataGridView_Display.RowCount > 0)
            {
                this.button_Remove.Enabled = true;
                this.button_RemoveAll.Enabled = true;
            }
        }

        private void SearchFilesForm_EventAddDataTableLstOfFiles(DataTable dataTable)
        {
            try
            {
                foreach (DataRow objRowDrive in dataTable.Rows)
                {
                    {
                        // Column 0 must hold a boxed true: a DBNull or the string "True" fails
                        // Equals(true), so that row is skipped. Column 2 holds the path, and an
                        // empty one is skipped too.
                        if (objRowDrive[0].Equals(true) && string.IsNullOrEmpty(objRowDrive[2].ToString()) == false)
                        {
                            m_objMainFormPresenter.AddFile(objRowDrive[2].ToString());
                        }
                    }
                }
                // The presenter's flag is read once after the whole table and then cleared, so one
                // batch raises at most one alert however many rows repeat an earlier file.
                if (m_objMainFormPresenter.fileAlredyAdded == true)
                {
                    SysUtil.ShowAlert(MessageClass.strAppTitle, "Files are already exist in the list. Duplicate files will be skipped.", Choice.OK, IconType.Info);
                    m_objMainFormPresenter.fileAlredyAdded = false;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("SearchFilesForm_EventAddDataTableLstOfFiles()-> :" + ex.Message);
            }
        }
        #endregion

        #region Advance Checkbox
        private void chkboxUseOutlookMode_CheckedChanged(object sender, EventArgs e)
        {
            // m_WithOutlook follows the check box, and the help links and labels about Outlook are
            // shown only while this mode is on.
            if (chkboxUseOutlookMode.Checked)
            {
                m_WithOutlook = true;
                linkLblMSOutlook.Visible = true;
                label3.Visible = true;
                label7.Visible = true;
                linkLabel1.Visible = true;
            }
            else
            {
                m_WithOutlook = false;
                linkLblMSOutlook.Visible = false;
                label3.Visible = false;
                label7.Visible = false;
                linkLabel1.Visible = false;
            }
        }
        #endregion

        #region Labels
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://www.support.example/outlook/how-to-increase-data-file-size-limit.html");
            }
            catch (Exception)
            {
            }
        }


        private void linkLblMSOutlook_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://www.support.example/outlook/outlook-not-installed-configured-properly.html");
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Duplicate Action
        private void comboBoxMultipleAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ComboBox comboBox = (ComboBox)sender;
                string selectedItem = (String)comboBoxMultipleAction.SelectedItem;

                // Only these two entries need a target folder. Every other choice disables the box
                // and clears its text, so a path left over from an earlier choice is not kept.
                if (selectedItem.Equals("Move all duplicate copies to selected folder") || selectedItem.Equals("Move duplicates to selected folder & keep one copy"))
                {
                    lblFolderss.Enabled = true;
                    txbFolderPathforCopy.Enabled = true;
                }
                else
                {
                    lblFolderss.Enabled = false;
                    txbFolderPathforCopy.Enabled = false;
                    txbFolderPathforCopy.Text = "";
                }
                // These five entries act on all copies, and the comparison ignores case. A "keep
                // one copy" entry such as the one above is not in the set, so choosing it sets
                // IsAllDuplicate to false.
                var selectedItemList = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
                                     {
                                          "Permanently Delete all duplicate copies",
                                          "Move all duplicate copies to Deleted Items",
                                          "Move all duplicate copies to selected folder",
                                          "Put flag all duplicate copies",
                                          "Mark all duplicate copies as expired"
                                     };
                // A null selection makes the Equals call above throw, and the catch then leaves
                // this flag and the folder controls as they were.
                MessageClass.IsAllDuplicate = selectedItemList.Contains(selectedItem);
            }
            catch (Exception)
            {
            }

        }

        private void txbFolderPathforCopy_TextChanged(object sender, EventArgs e)
        {
        }
        #endregion

        #region Browse Folder 
        void btnSelectFolderToCopy_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbdPSTFilePath = null;
            try
            {
                fbdPSTFilePath = new FolderBrowserDialog();
                fbdPSTFilePath.ShowNewFolderButton = false;
                fbdPSTFilePath.ShowDialog();
                // The dialog's result is not checked. A fresh dialog that is cancelled keeps an
                // empty SelectedPath, so the text box keeps its old value.
                if (string.IsNullOrEmpty(fbdPSTFilePath.SelectedPath) == false)
                {
                    txbFolderPathforCopy.Text = fbdPSTFilePath.SelectedPath;
                }
                fbdPSTFilePath.Dispose();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Home button
        void Homebtn_Click(Object sender, EventArgs e)
        {
            if (SysUtil.ShowAlert(MessageClass.strAppName, "Are you sure that you want to go home?", Choice.YesNo, IconType.Warning) == DialogResult.Yes)
            {
                // The stop button reads "Close" only once a run has ended. While it runs, going
                // home is refused so the reader, the writer and the counters are not reset
                // mid-process.
                if (btnstop.Text == "Close")
                {
                    // These static counters and the progress value are shared with the batch and
                    // writer managers, so they are zeroed here before the next run reads them.
                    BatchOSTManager.m_iPercentage = 0;
                    WriterManager.m_AllItemcnt = 0;
                    WriterManager.m_FolderDuplicateCntGridV = 0;
                    processCompleted = false;
                    this.dataGridView_Display.Rows.Clear();
                    this.dataGridView_Display.Refresh();
                    this.dataGridView_ExportDisplyReport.Rows.Clear();
                    this.dataGridView_ExportDisplyReport.Refresh();
                    m_bProcessFlagStart = false;
                    m_bProcessFlag = false;
                    // The flag is cleared only for this switch back to tpAdd and set again right
                    // after, so it ends up true whatever it was before.
                    cancelTabSwitch = false;
                    tabMergeOST.SelectedTab = this.tpAdd;
                    cancelTabSwitch = true;
                    this.progressBarMeregJoin.Value = 5;
                    this.progressBarMeregJoin.Refresh();
                    this.sysDataGridView1.Rows.Clear();
                    this.sysDataGridView1.Refresh();
                    // A new table replaces the old one instead of being emptied, and it gets its
                    // two date columns again.
                    this.dataTable = new DataTable();
                    // The next run's action list starts again at its first entry, which acts on all copies,
                    // and the Filter tab's duplicate choice is read again only by a run through Next.
                    MessageClass.IsAllDuplicate = true;
                    m_removeDuplicateFlag = false;
                    this.dataGridView_Display.Columns[1].Visible = true;
                    ToolStripMenuItem_AddFile.Enabled = true;
                    ToolStripMenuItem_AddFolder.Enabled = true;
                    dataTable.Columns.Add("startdate", typeof(DateTime));
                    dataTable.Columns.Add("enddate", typeof(DateTime));

                    this.button_Remove.Enabled = false;
                    this.button_RemoveAll.Enabled = false;
                    // The writer manager may never have been created, so its writer is released
                    // only when it exists. The reader is stopped on every reset.
                    if (m_objMainFormPresenter.m_objBatchOSTManager.m_objWriterManager != null)
                    {
                        m_objMainFormPresenter.m_objBatchOSTManager.m_objWriterManager.m_IWriterObj.Release();
                    }
                    m_objMainFormPresenter.m_objBatchOSTManager.m_objReaderManager.StopReaderProcess();
                    RestrictMergeTab =  false;
                    ActiveItemIndex = 0;
                    IsStopCliked = false;
                    // The shared status is put back to "In Progress" for the next run.
                    m_objMainFormPresenter.m_objBatchOSTManager.m_Status = "In Progress";

                }
                else
                    SysUtil.ShowAlert(MessageClass.strAppName, "Please wait removing duplicate item in process.", Choice.OK, IconType.Info);
            }
        }
        #endregion

        #region Encrypt Config File
        public static bool encryptConfigSection(string p_strSectName)
        {
            try
            {
                // Get the application configuration file.
                Configuration config =
                    ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);

                // Define the Dpapi provider name.
                string strProvider = "DataProtectionConfigurationProvider";

                // Get the section to protect.
                ConfigurationSection configSection =
                    config.GetSection(p_strSectName);

                // A section that is already protected is left alone and still counts as success,
                // so the file is written only the first time. A missing section makes
                // configSection null, which throws, and the method then returns false.
                if (!(configSection.SectionInformation.IsProtected))
                {
                    // ProtectSection uses the DPAPI provider named above. ForceSave together with
                    // a full save writes the encrypted section back to the executable's .config
                    // file.
                    configSection.SectionInformation.ProtectSection(strProvider);
                    configSection.SectionInformation.ForceSave = true;
                    config.Save(ConfigurationSaveMode.Full);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region Decrypt Config File
        public static bool decryptConfigSection(string p_strSectName)
        {
            try
            {
                // The configuration is opened again, so this object does not share the in-memory
                // state of the one that encryptConfigSection saved.
                Configuration config = ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);

                ConfigurationSection configSection = config.GetSection(p_strSectName);

                // Unprotect the section.
                if (configSection.SectionInformation.IsProtected)
                    configSection.SectionInformation.UnprotectSection();

                // Get the kay value collection
                m_keyValueCollection = config.AppSettings.Settings;
            }
            catch (Exception)
            {
                // On any failure the static collection keeps whatever the caller put in it. For
                // GetSettingValue that is the empty collection it made.
                return false;
            }

            return true;
        }
        #endregion

        #region Get Config File Value
        public static string GetSettingValue(string keyName)
        {
            string value = null;
            try
            {
                // The field starts empty so that the Count check below stays at zero unless
                // decryptConfigSection succeeds and fills it.
                m_keyValueCollection = new KeyValueConfigurationCollection();
                // Encrypt the Appsettings section in the application configuration file.
                encryptConfigSection("appSettings");

                // Decrypt the Appsettings section in the application configuration file
                decryptConfigSection("appSettings");

                // Get the application configuration file.
                Configuration config =
                    ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);

                // This third opening of the file reads the section only to test and unprotect it.
                // The value itself comes from the collection that decryptConfigSection filled.
                ConfigurationSection appSettingsSection =
                    config.GetSection("appSettings");

                // Example: if the encryption step succeeds but the decryption step fails, Count
                // stays 0 and null is returned without reading any key.
                if (!m_keyValueCollection.Count.Equals(0))
                {
                    // Unprotect the section.
                    if (appSettingsSection != null)
                    {
                        if ((appSettingsSection.SectionInformation.IsProtected))
                        {
                            appSettingsSection.SectionInformation.UnprotectSection();
                        }
                        // The indexer returns null for a key that is not present, so .Value
                        // throws. The empty catch then makes the method return null.
                        value = m_keyValueCollection[keyName].Value;
                    }     
                }
            }
            catch (Exception)
            {
            }
            finally
            {
            }
            // Null means the key is missing, the section is missing, or a configuration step
            // failed. Callers cannot tell these cases apart.
            return value;
        }
        #endregion

        #region License Remove
        private void reActivateLicenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if ((SysUtil.ShowAlert(MessageClass.strAppName, "Do you want to activate the product using new activation key?", Choice.YesNo, IconType.Warning) == DialogResult.Yes))
                {
                    // The file is looked for in the folder of the running assembly, not in the
                    // working directory. Answering No returns without touching it.
                    ValidateParameters.DeletePCFFile(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\pad.pcf");
                }
                else
                    return;

            }
            catch (Exception ex)
            {
                // Failures are logged and not shown to the user, so the menu item can give no
                // visible result.
                m_objLogFile.Error("Class Name: " + CLASS_NAME + "Function Name: reactivateLicenceToolStripMenuItem()" + ex);
            }
        }
        #endregion

        #region Tab MouseClick
        private void tabMergeOST_MouseClick(object sender, MouseEventArgs e)
        {
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // The standard Form dispose pattern: components is disposed only when called from
            // Dispose() and not from a finalizer, and the base class runs in both cases.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
