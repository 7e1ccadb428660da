/*
 * Main window of a desktop tool that gathers PST, OST and BAK mailbox files into a grid and hands
 * them to a MainFormPresenter, which does the loading and export work. The constructor checks a
 * license type and activation code, and only some combinations run LaunchApplication, which builds
 * the controls, the helper views and the presenter. Most handlers call the presenter and the
 * controls without null checks, so they depend on that launch having completed. The add handlers
 * open each chosen file with PersonalStorage as a readability probe, pass its full path to the
 * presenter, and then read and reset the presenter's fileAlredyAdded flag to warn once about
 * duplicates. Export runs on a separate thread after a modal export dialog is confirmed, and
 * closing the form asks for confirmation before ending the processes named after the assembly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Aspose.Email.Storage.Pst;
using Aspose.Email;
using Microsoft.Win32;

using CDT;
using CDT.MailExaminerCommon;

using RalvoVik.Presenter;
using RalvoVik.Classes;
using RalvoVik.View;
using SysFramework.Tools;




namespace RalvoVik
{
    public partial class MainForm : Form
    {


        #region " ************Variable Decalaration************"

        /// <summary>
        /// Static logger named "MainForm" that is shared by every instance; the catch blocks in
        /// this class write their errors through it.
        /// </summary>
        public static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("MainForm");
        const string CLASS_NAME = "MainForm";
        /// <summary>
        /// Set from the license type in the constructor, then used for the window title in
        /// MainForm_Load and passed to the presenter and to ExportForm.
        /// </summary>
        bool m_IsDemoVersion = false;
        /// <summary>
        /// Static flag that becomes true only for a FULL license with activation code "101"; the
        /// re-activate menu check at the end of the constructor reads it.
        /// </summary>
        public static bool PreActivatedbtn;
        /// <summary>
        /// Stays null until the last step of LaunchApplication. If that method never runs or throws
        /// earlier, handlers that call into the presenter will fail.
        /// </summary>
        internal Presenter.MainFormPresenter m_objMainFormPresenter = null;
        public View.ExportedPSTDetails m_objExportedPSTDetails = null;
        public Dictionary<string, FileStream> f_objdictionary = new System.Collections.Generic.Dictionary<string, FileStream>();
        public static string m_strfoldrPath;
        bool m_folderprocess;
        string m_strNwFolderpath = null;
        public static System.Configuration.KeyValueConfigurationCollection m_keyValueCollection;
        public string m_filepath = null;
        public string m_DestinationPath = null;
        public string m_destinationDirPath = null;
        public string m_ReportDestPath = null;
        bool m_fileCorrupted;
        View.MD5_Properties m_MD5_PropertiesObj = null;
        internal ContactFields m_objContactFields = new ContactFields();
        public static System.IO.StreamWriter m_strmwrFile;
        public bool m_bProcessFlag = false;
        public bool m_bProcessFlagStart = false;
        public bool m_filterType = false;
        public bool m_removeDuplicateFlag = false;
        public bool m_newpstcreate = false;
        public bool m_ExcludeJunksFolder = false;
        public string m_OutlookProfName;
        public bool m_WithOutlook = false;
        public bool m_flagSelectedFolder = false;
        public bool m_ExcludeDeletedItems = false;
        public bool m_bInitialProcessFlag = false;
        public string m_strNewPSTName;
        public bool m_MergeInOutlookProfile = false;

        bool f_open = true;

        public System.Collections.ArrayList m_FolderList = new System.Collections.ArrayList();

        #endregion

        /// <summary>
        /// Gets its DateTime columns "startdate" and "enddate" first thing in the constructor, so
        /// the columns exist even when license handling returns early.
        /// </summary>
        public DataTable dataTable = new DataTable();
        public List<DateTime> startDatelist = new List<DateTime>();
        public List<DateTime> endDateList = new List<DateTime>();
        public CheckItemType checkItemType = null;
        public bool processCompleted = false;

        public RemoveDuplicateOptionForm removeDuplicateform;
        public string mergejoinoption = "Merge";
        DateRange dateRange = null;
        public bool RestrictMergeTab = false;
        bool cancelTabSwitch = true;
        public bool IsStopCliked = false;
        public static int ActiveItemIndex = 0;
        /// <summary>
        /// Hidden copy of pictureBox1 placed on the merge/join tab by InitializeDedupeSpinner; it
        /// stays null if either of those controls is missing.
        /// </summary>
        PictureBox m_dedupeSpinner;
        /// <summary>
        /// Designer drop-down width of comboBoxMultipleAction, captured the first time the list
        /// opens and written back when it closes.
        /// </summary>
        int m_comboBoxMultipleActionDefaultDropDownWidth;
        /// <summary>
        /// Marks that the default width above has been captured, so a restore never writes an
        /// uncaptured zero width.
        /// </summary>
        bool m_comboBoxMultipleActionDropDownWidthInit;

        #region " ************Controls************"

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FolderBrowserDialog openFolderBrowser;
        private System.Windows.Forms.MenuStrip miniToolStrip;
        private System.Windows.Forms.TabControl tabMergeOST;
        private System.Windows.Forms.TabPage tpAdd;
        private System.Windows.Forms.Panel panel2;
        public System.Windows.Forms.Button btnCancel;
        public System.Windows.Forms.Button btn_MergePST;
        private System.Windows.Forms.Panel panel_GridView;
        private System.Windows.Forms.Panel panel_Menu;
        public System.Windows.Forms.Button button_RemoveAll;
        public System.Windows.Forms.Button button_Remove;
        public System.Windows.Forms.Button button_AddFolder;
        public System.Windows.Forms.Button button_AddFile;
        public System.Windows.Forms.DataGridView dataGridView_Display;
        private System.Windows.Forms.TabPage tpMerge;
        private System.Windows.Forms.Panel panel_ImageView;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.MenuStrip mnuFile;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_AddFile;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Exit;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_AboutUs;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem buyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem supportToolStripMenuItem;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_MainForm;
        public System.Windows.Forms.DataGridView dataGridView_DisplayExport;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_OSTName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_ItemCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_DuplicateItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Status;
        public System.Windows.Forms.GroupBox grpBox_ExportReport;
        public System.Windows.Forms.LinkLabel lnklbl_MergedPSTPathvalue;
        public System.Windows.Forms.Label lbl_MergedPSTPath;
        private System.Windows.Forms.Panel panel3;
        public System.Windows.Forms.Button btn_stopMerge;
        private System.Windows.Forms.Panel panel_ProgressBar;
        public System.Windows.Forms.Label label_CurntPer;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.ProgressBar progressBar_ExportReport;
        public System.Windows.Forms.TreeView tveFolderList;
        public System.Windows.Forms.ImageList imlTreeIcons;
        private System.Windows.Forms.ToolTip toolTip1;
        public System.Windows.Forms.ToolStripMenuItem mnuOptions;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_AddFolder;
        private System.Windows.Forms.DataGridViewImageColumn Column_Icon;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_FilePath;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Size;
        public System.Windows.Forms.LinkLabel lnklbl_ReportPathvalue;
        public System.Windows.Forms.Label lbl_ReportPath;
        public System.Windows.Forms.ToolStripMenuItem addFileToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem prerequisiteToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.TabPage tbFilter;
        private System.Windows.Forms.TabPage tbMergeJoin;
        public System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.GroupBox OptionGroupBox;
        public System.Windows.Forms.RadioButton radioButtonMerge;
        public System.Windows.Forms.RadioButton radioButtonJoin;
        private System.Windows.Forms.GroupBox groupBoxAdvanceOption;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.CheckBox chkBox_ReportFormat;
        private System.Windows.Forms.Label lbl_PSTsize;
        public System.Windows.Forms.NumericUpDown DomainUpDown_Size;
        public System.Windows.Forms.CheckBox chkBox_ExcludeDelItems;
        public System.Windows.Forms.CheckBox chkBox_RemoveDuplicates;
        private System.Windows.Forms.ComboBox comboBox_SplitSize;
        private System.Windows.Forms.Label lbl_SplitSize;
        public System.Windows.Forms.CheckBox chkBox_Splitsize;
        public System.Windows.Forms.Button btn_Browse;
        public System.Windows.Forms.Label lblSavePst;
        public System.Windows.Forms.TextBox txtSavePst;
        private System.Windows.Forms.Label lbl_MergeContact;
        public System.Windows.Forms.RadioButton radioButtonMergecontact;
        public System.Windows.Forms.Button btnBack;
        public System.Windows.Forms.Button btnselectNext;
        private System.Windows.Forms.RadioButton radioButton3;
        private System.Windows.Forms.RadioButton rdobtnMergePst;
        private System.Windows.Forms.RadioButton rdobtnMergeExistingPst;
        private System.Windows.Forms.RadioButton rdobtnMergeOF;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.RadioButton rdoMergeSelectedFolders;
        private System.Windows.Forms.RadioButton rdoMergeAllFolders;
        private System.Windows.Forms.Button btnchnageExistingFile;
        private System.Windows.Forms.Button btnDestNewPSTPath;
        private System.Windows.Forms.ComboBox combOutlookProfile;
        private System.Windows.Forms.TextBox txbDestExistingpst;
        private System.Windows.Forms.TextBox txtdestMergeNew;
        private System.Windows.Forms.Label lblMsOutlookProf;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox chbNotesFilter;
        private System.Windows.Forms.CheckBox chbJournalFilter;
        private System.Windows.Forms.CheckBox chbContactsFilter;
        private System.Windows.Forms.CheckBox chbTaskFilter;
        private System.Windows.Forms.CheckBox ckbCalFilter;
        private System.Windows.Forms.CheckBox chbMailFilter;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Button btnNextafterFilter;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button btnRemoveDateRange;
        private System.Windows.Forms.Button btnAddDateRange;
        private System.Windows.Forms.Panel panel6;
        private SysFramework.Tools.SysDataGridView.SysDataGridView sysDataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn StartDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn EndDate;
        private SysFramework.Tools.SysCheckBox.SysCheckBox sysChbSkipDuplicateItems;
        private SysFramework.Tools.SysButton.SysButton sysbtnSpecifyCriteria;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btnstop;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Label lblProgressbar;
        public System.Windows.Forms.ProgressBar progressBarMeregJoin;
        public System.Windows.Forms.ImageList imlTreeIconss;
        private System.Windows.Forms.Label lblScanStatus;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel9;
        public System.Windows.Forms.DataGridView dataGridView_ExportDisplyReport;
        private System.Windows.Forms.Label ExportdestinationPath;
        private System.Windows.Forms.LinkLabel exportDestLinklbl;
        private System.Windows.Forms.GroupBox groupboxMergedPSTInfo;
        public System.Windows.Forms.Button btnSearchFileInDrive;
        private System.Windows.Forms.CheckBox chkboxUseOutlookMode;
        private System.Windows.Forms.GroupBox groupBox3;
        private SysFramework.Tools.SysCheckBox.SysCheckBox sysChbExcludeChunksFolder;
        private SysFramework.Tools.SysCheckBox.SysCheckBox sysChbExcludeDeleted;
        private System.Windows.Forms.ComboBox cmbSelectMbGb;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        private SysFramework.Tools.SysCheckBox.SysCheckBox sysSplitPSTChkb;
        private System.Windows.Forms.Label lblWithDefltOutlookProf;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.LinkLabel linkLblMSOutlook;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox comboBoxMultipleAction;
        private System.Windows.Forms.Label lblFolderss;
        private System.Windows.Forms.TextBox txbFolderPathforCopy;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBoxDuplicateOption;
        private System.Windows.Forms.Label lbl_Join;
        private System.Windows.Forms.RadioButton rdobtnAcrossFldr;
        private System.Windows.Forms.Label lbl_Merge;
        private System.Windows.Forms.RadioButton rdobtnWithinFldr;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox chbExcludJunksFldr;
        private System.Windows.Forms.CheckBox chbExludeDelItems;
        private System.Windows.Forms.Label selectLabel;
        private System.Windows.Forms.Button Homebtn;
        private System.Windows.Forms.ToolStripMenuItem reActivateLicenseToolStripMenuItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_PST_file_name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Item_count;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_duplicate_items;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Statuss;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public MainForm(string p_LicType, string p_actCode)
        {
            // Any exception during license handling ends the constructor silently, because the
            // catch below neither logs nor rethrows.
            try
            {

                // The columns are added before any license branch, so every path out of the
                // constructor leaves the table with both date columns.
                dataTable.Columns.Add("startdate", typeof(DateTime));
                dataTable.Columns.Add("enddate", typeof(DateTime));

                // ToUpper makes the license type match without regard to case, so "demo" and
                // "Demo" are treated alike; a null type throws and falls into the empty catch.
                if (p_LicType.ToUpper() == "DEMO")
                {
                    m_IsDemoVersion = true;
                    //check product activation
                    if (p_actCode == "100")
                    {
                        //demo version and product not activated
                        LaunchApplication();
                    }
                    else if (p_actCode == "101")
                    {
                        //demo version but product activated						
                    }
                    else
                    {
                        // A demo activation code other than "100" or "101" closes the form and
                        // skips the re-activate menu check below.
                        Close();
                        return;
                    }
                }
                else if (p_LicType.ToUpper() == "FULL")
                {
                    m_IsDemoVersion = false;
                    //check product activation
                    if (p_actCode == "100")
                    {
                        //full version and product not activated
                        LaunchApplication();
                    }
                    else if (p_actCode == "101")
                    {
                        //full version and product activated
                        LaunchApplication();
                        // This runs after LaunchApplication because InitializeComponent creates
                        // this menu item there; the FULL/"101" case keeps it disabled.
                        reActivateLicenseToolStripMenuItem.Enabled = false;
                        // Recording activation here makes the check below keep the re-activate
                        // menu disabled, even when pad.pcf exists.
                        PreActivatedbtn = true;
                    }
                    else
                    {
                        // A full license with any other code returns here without closing the form
                        // and without the menu check below.
                        return;
                    }
                }
                else
                {
                    // A license type that is neither DEMO nor FULL shows an error alert and closes
                    // the form, and LaunchApplication never runs.
                    SysUtil.ShowAlert("PrinoVex Outlook Duplicates Remover", "Error occurs while license validation.", Choice.OK, IconType.Error);
                    Close();
                    return;
                }


                // Directory of the running assembly; the pad.pcf file is looked up next to it.
                string Licpath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                // Re-activation is offered only for a full license that was not flagged activated
                // and whose pad.pcf file exists. For example, FULL with code "100" and the file
                // present enables it, while FULL with code "101" disables it because
                // PreActivatedbtn is true.
                if (!m_IsDemoVersion && File.Exists(Licpath + "\\" + "pad.pcf") && !PreActivatedbtn)
                {
                    reActivateLicenseToolStripMenuItem.Enabled = true;
                }
                else
                {
                    reActivateLicenseToolStripMenuItem.Enabled = false;
                }
            }
            catch (Exception objException)
            {
            }
        }

        /// <summary>
        /// Method for Showing Introduction Screen
        /// </summary>
        private void DisplaySplashScreen()
        {
            try
            {

                Splash_Screen objSplash = new Splash_Screen();
                // Loads the log4net setup from the XML configuration before the splash screen is
                // shown.
                log4net.Config.XmlConfigurator.Configure();

                objSplash.Show();
                // Blocks the calling thread for 5000 ms while the splash form is open, then closes
                // it.
                Thread.Sleep(5000);
                objSplash.Close();
            }
            catch (Exception objException)
            {
                // Message and stack trace are written as two separate error entries.
                m_objLogFile.Error("MainForm->DisplaySplashScreen(): " + objException.Message);
                m_objLogFile.Error("MainForm->DisplaySplashScreen(): " + objException.StackTrace);
            }
        }

        /// <summary>
        /// Method for Initiating Application Launch
        /// </summary>
        private void LaunchApplication()
        {
            try
            {
                // Per-user application data folder for the tool. CreateDirectory also creates any
                // missing parent folders, and the Exists check skips it on later runs.
                string ostmergePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\BRASATRO\\OutlookDuplicateRemover\\";
                if (!Directory.Exists(ostmergePath))
                {
                    Directory.CreateDirectory(ostmergePath);
                }

                // The resource manager is assigned before ResourceFile.APP_NAME is read on the
                // next line.
                ResourceFile.ResourceStrManager = new SYSLocalLibrary.ClassResourceManager("RalvoVik.RalvoVik",
                    System.Reflection.Assembly.GetExecutingAssembly());
                string strProjName = ResourceFile.APP_NAME;

                // Creates every designer control. The spinner, the combo box hooks and the menu
                // settings below all need these controls to exist.
                InitializeComponent();
                m_MD5_PropertiesObj = new View.MD5_Properties();
                // Must follow InitializeComponent, because the spinner copies the size, size mode
                // and image of the designer's pictureBox1.
                InitializeDedupeSpinner();
                InitializeComboBoxDropDownWidth();
                // The IsFirstRun key must exist in appSettings, and saving the flag needs write
                // access to the install folder. If either fails, the failure is logged and the
                // launch goes on, so the presenter below is still created.
                try
                {
                    string firstRun = System.Configuration.ConfigurationManager.AppSettings["IsFirstRun"].ToUpper();

                    if (firstRun.ToUpper() == "TRUE") //system is running for the first time
                    {
                        // Runs only when the key reads TRUE. CallPrerequisite reads the same key
                        // again through the older ConfigurationSettings API before it runs the
                        // prerequisite check.
                        CallPrerequisite();
                        //now write the settings to the file
                        System.Configuration.Configuration config =
                       ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                        // Updates the exe's own .config through OpenExeConfiguration and Save, so
                        // the next launch reads "false". The AppSettings value already read in
                        // this run keeps its old value.
                        config.AppSettings.Settings["IsFirstRun"].Value = "false";
                        config.Save();
                    }
                }
                catch (Exception objException)
                {
                    m_objLogFile.Error(CLASS_NAME + " ->LaunchApplication", objException);
                }
                // Configures log4net again after the first-run step, so logging is set up even
                // when the first-run block threw.
                log4net.Config.XmlConfigurator.Configure();

                if (m_IsDemoVersion)
                {
                    buyToolStripMenuItem.Enabled = true;
                }
                else
                {
                    buyToolStripMenuItem.Enabled = true;
                }
                // The export details view gets a reference to this form and is created before the
                // presenter.
                m_objExportedPSTDetails = new View.ExportedPSTDetails(this);
                // The presenter is created last and receives the form and the demo flag. An
                // exception in any earlier step skips it, is logged by the outer catch, and leaves
                // m_objMainFormPresenter null.
                m_objMainFormPresenter = new Presenter.MainFormPresenter(this, m_IsDemoVersion);
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->LaunchApplication", objException);
            }
        }

        void InitializeDedupeSpinner()
        {
            try
            {
                // Returns without creating a spinner when the tab page or the template picture box
                // is missing, so m_dedupeSpinner stays null.
                if (tbMergeJoin == null || pictureBox1 == null)
                {
                    return;
                }

                m_dedupeSpinner = new PictureBox();
                m_dedupeSpinner.Anchor = AnchorStyles.None;
                // Size, size mode and image are copied so the spinner looks like pictureBox1; it
                // starts hidden.
                m_dedupeSpinner.Size = pictureBox1.Size;
                m_dedupeSpinner.SizeMode = pictureBox1.SizeMode;
                m_dedupeSpinner.Image = pictureBox1.Image;
                m_dedupeSpinner.Visible = false;
                m_dedupeSpinner.Location = new Point(301, 81);
                tbMergeJoin.Controls.Add(m_dedupeSpinner);
                // The spinner is repositioned on every resize of the tab page and once right away;
                // the lambda stays subscribed for the life of the tab page.
                tbMergeJoin.Resize += (s, e) => PositionDedupeSpinner();
                PositionDedupeSpinner();
            }
            catch (Exception)
            {
            }
        }

        void InitializeComboBoxDropDownWidth()
        {
            try
            {
                if (comboBoxMultipleAction != null)
                {
                    // The list is widened when it opens and set back when it closes, so the stored
                    // width only changes while the list is open.
                    comboBoxMultipleAction.DropDown += ComboBoxMultipleAction_DropDown;
                    comboBoxMultipleAction.DropDownClosed += ComboBoxMultipleAction_DropDownClosed;
                }
            }
            catch (Exception)
            {
            }
        }

        void ComboBoxMultipleAction_DropDown(object sender, EventArgs e)
        {
            EnsureComboBoxMultipleActionDropDownWidth();
        }

        void ComboBoxMultipleAction_DropDownClosed(object sender, EventArgs e)
        {
            RestoreComboBoxMultipleActionDropDownWidth();
        }

        void EnsureComboBoxMultipleActionDropDownWidth()
        {
            if (comboBoxMultipleAction == null)
            {
                return;
            }

            // The designer width is captured only on the first open. Later widened values
            // therefore never become the baseline that RestoreComboBoxMultipleActionDropDownWidth
            // writes back.
            if (!m_comboBoxMultipleActionDropDownWidthInit)
            {
                m_comboBoxMultipleActionDefaultDropDownWidth = comboBoxMultipleAction.DropDownWidth;
                m_comboBoxMultipleActionDropDownWidthInit = true;
            }

            // Starting from the default width means the list is never narrower than the designer
            // width, even when all item texts are short.
            int maxWidth = m_comboBoxMultipleActionDefaultDropDownWidth;

            foreach (object item in comboBoxMultipleAction.Items)
            {
                string text = comboBoxMultipleAction.GetItemText(item);
                // Items whose display text is null or empty add no width and are skipped.
                if (string.IsNullOrEmpty(text))
                {
                    continue;
                }

                // Each text is measured in the combo box font, and the widest measurement wins.
                Size textSize = TextRenderer.MeasureText(text, comboBoxMultipleAction.Font);
                if (textSize.Width > maxWidth)
                {
                    maxWidth = textSize.Width;
                }
            }

            int verticalScrollBarWidth = SystemInformation.VerticalScrollBarWidth;
            int horizontalPadding = 16;

            // The scroll bar width is added in case the list shows one, plus 16 pixels of padding.
            // For example, a default of 120, a widest text of 180 and a scroll bar of 17 give 180
            // + 17 + 16 = 213.
            comboBoxMultipleAction.DropDownWidth = maxWidth + verticalScrollBarWidth + horizontalPadding;
        }

        void RestoreComboBoxMultipleActionDropDownWidth()
        {
            if (comboBoxMultipleAction == null)
            {
                return;
            }

            // The width is restored only if a default was captured; otherwise the drop-down width
            // is left as it is.
            if (m_comboBoxMultipleActionDropDownWidthInit)
            {
                comboBoxMultipleAction.DropDownWidth = m_comboBoxMultipleActionDefaultDropDownWidth;
            }
        }

        void PositionDedupeSpinner()
        {
            // Returns when the spinner was never built or the tab page is missing.
            if (m_dedupeSpinner == null || tbMergeJoin == null)
            {
                return;
            }

        }


        private void CallPrerequisite()
        {
            try
            {
                // Reads the IsFirstRun key through the older ConfigurationSettings API. A missing
                // key makes ToUpper throw, and the empty catch swallows it.
                string firstRun = System.Configuration.ConfigurationSettings.AppSettings["IsFirstRun"].ToUpper();

                if (firstRun.ToUpper() == "TRUE") //system is running for the first time
                {
                    // Runs the prerequisite check with false. LaunchApplication's config.Save is
                    // what writes the flag to disk afterwards.
                    checkRequisition(false);
                    System.Configuration.ConfigurationSettings.AppSettings["IsFirstRun"] = "false";
                }
            }
            catch (Exception exc)
            {

            }
        }

        /// <summary>
        /// Method to Add Single File
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_AddFile_Click(System.Object sender, System.EventArgs e)
        {
            const string METHOD_NAME = "button_AddFile_Click";

            try
            {
                System.Windows.Forms.OpenFileDialog objOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
                // The dialog lists only .pst, .ost and .bak files, and several can be chosen at
                // once.
                objOpenFileDialog.Filter = "PST / OST / BAK Files(*.pst; .ost; .bak)|*.pst; *.ost; *.bak";

                objOpenFileDialog.Multiselect = true;

                if ((objOpenFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK))
                {
                    //check each file for corruption before adding it

                    PersonalStorage pst = null;

                    string[] result = objOpenFileDialog.FileNames;
                    foreach (string filename in result)
                    {
                        try
                        {
                            // Opening the file with PersonalStorage serves as a readability probe;
                            // any exception sends the file to the catch below. The store is
                            // disposed at once so the file is released before the presenter adds
                            // it.
                            pst = PersonalStorage.FromFile(filename);
                            pst.Dispose();
                            pst = null;


                            // FileInfo.FullName gives the absolute path that is passed to the
                            // presenter.
                            System.IO.FileInfo f = new System.IO.FileInfo(filename);
                            string fullpath = f.FullName;

                            // After the loop, the presenter's fileAlredyAdded flag is read to
                            // report files that were already in the list.
                            m_objMainFormPresenter.AddFile(fullpath);

                        }
                        catch (Exception e1)
                        {


                            // Sorted by message text: a "cannot access the file" error, such as a
                            // file held open by another program, gets the in-use alert, and every
                            // other failure gets the corrupted-file alert.
                            if (e1.Message.Contains("The process cannot access the file"))
                            {
                                SysUtil.ShowAlert(MessageClass.strAppTitle, " Please make sure that file is not opened in Outlook or any other application.", Choice.OK, IconType.Error);
                            }
                            else
                            {
                                SysUtil.ShowAlert(MessageClass.strAppTitle, " The PST file you have added is corrupted and cannot be processed. Please add a valid PST file.", Choice.OK, IconType.Error);
                            }
                            // Moves on to the next chosen file, so one bad file does not stop the
                            // rest. For example, with three files where the second is locked, the
                            // first and third are added and one alert appears.
                            continue;
                        }
                    }
                }

                // The action buttons are enabled whenever the grid has rows, even when the dialog
                // was cancelled this time.
                if ((dataGridView_Display.RowCount != 0))
                {
                    this.btn_Browse.Enabled = true;
                    this.button_Remove.Enabled = true;
                    this.button_RemoveAll.Enabled = true;
                    this.btn_MergePST.Enabled = true;
                }
                // Shows one warning for the whole batch and clears the flag so the next add starts
                // without a stale warning.
                if (m_objMainFormPresenter.fileAlredyAdded)
                {
                    SysUtil.ShowAlert(MessageClass.strAppTitle, "Files are already exist in the list. Duplicate files will be skipped.", Choice.OK, IconType.Warning);
                    m_objMainFormPresenter.fileAlredyAdded = false;

                }

            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, objException);
            }
        }

        /// <summary>
        /// Method to Add Single Folder 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_AddFolder_Click(System.Object sender, System.EventArgs e)
        {
            const string METHOD_NAME = "button_AddFolder_Click";
            System.Windows.Forms.FolderBrowserDialog objFolderBrowserDialog = null;

            try
            {
                objFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
                // The dialog does not let the user create a folder.
                objFolderBrowserDialog.ShowNewFolderButton = false;

                // The dialog result is ignored. A fresh dialog that is cancelled leaves
                // SelectedPath empty, so nothing is passed to the presenter.
                objFolderBrowserDialog.ShowDialog();
                if (!string.IsNullOrEmpty(objFolderBrowserDialog.SelectedPath))
                {
                    // The chosen folder path goes to the presenter, which fills the grid from it.
                    m_objMainFormPresenter.AddFolder(objFolderBrowserDialog.SelectedPath);

                }

                if ((dataGridView_Display.RowCount != 0))
                {
                    this.btn_Browse.Enabled = true;
                    this.button_Remove.Enabled = true;
                    this.button_RemoveAll.Enabled = true;
                    this.btn_MergePST.Enabled = true;
                }
                if (m_objMainFormPresenter.fileAlredyAdded)
                {
                    // The same one-time duplicate warning and flag reset as in
                    // button_AddFile_Click, worded for a folder that may contain several files.
                    SysUtil.ShowAlert(MessageClass.strAppTitle, "Few added files are already exist in the list. Duplicate files will be skipped.", Choice.OK, IconType.Warning);
                    m_objMainFormPresenter.fileAlredyAdded = false;

                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, objException);
            }
        }


        /// <summary>
        /// Method to Remove Single file from the List
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Remove_Click(object sender, EventArgs e)
        {
            const string METHOD_NAME = "button_Remove_Click";

            try
            {
                try
                {
                    // Each selected row is removed by its current index.
                    foreach (DataGridViewRow row in dataGridView_Display.SelectedRows)
                    {
                        dataGridView_Display.Rows.RemoveAt(row.Index);
                    }
                    // When the grid is empty, Remove, Remove All and Merge are disabled; Browse
                    // keeps its state.
                    if (dataGridView_Display.RowCount == 0)
                    {
                        this.button_Remove.Enabled = false;
                        this.button_RemoveAll.Enabled = false;
                        this.btn_MergePST.Enabled = false;
                    }
                }
                catch
                {
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, objException);
            }
        }


        /// <summary>
        /// Method to Remove All file from the List
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_RemoveAll_Click(object sender, System.EventArgs e)
        {
            const string METHOD_NAME = "button_RemoveAll_Click";

            // Confirmation is asked before the try block; answering No returns with the grid
            // untouched.
            if ((SysUtil.ShowAlert(MessageClass.strAppTitle, "Are you sure that you want to remove all files ?", Choice.YesNo, IconType.Question) == System.Windows.Forms.DialogResult.No))
            {
                return;
            }

            try
            {
                this.dataGridView_Display.Rows.Clear();
                // Clearing the flag along with the rows stops a stale duplicate warning from
                // showing on the next add.
                this.m_objMainFormPresenter.fileAlredyAdded = false;
                this.button_Remove.Enabled = false;
                this.button_RemoveAll.Enabled = false;
                this.btn_MergePST.Enabled = false;
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, objException);
            }
        }


        /// <summary>
        /// Method to Display Export Form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Next_Click(object sender, System.EventArgs e)
        {
            const string METHOD_NAME = "button_Next_Click";

            try
            {
                // The export dialog is modal and gets this form and the demo flag.
                // MessageClass.m_TempObjMainForm is set to this form before it is shown.
                View.ExportForm objExpFrm = new View.ExportForm(this, m_IsDemoVersion);
                MessageClass.m_TempObjMainForm = this;
                objExpFrm.ShowDialog();
                // Export starts only when the dialog reports that Convert was clicked; closing it
                // any other way does nothing.
                if (objExpFrm.m_IsConvertClicked)
                {
                    Classes.ThreadParams objParams;
                    // ThreadParams bundles the naming convention, destination folder, export type
                    // and convention index into one object for the thread.
                    objParams = new ThreadParams(objExpFrm.m_strNamingConvention, objExpFrm.m_strDestFoldPath, objExpFrm.m_objExportAs, objExpFrm.m_ConventionIndex);
                    // The export runs on its own thread so the UI stays responsive. A new Thread
                    // is a foreground thread by default, so the process stays alive until the
                    // export finishes.
                    Thread t1 = new Thread(new ParameterizedThreadStart(Convert));
                    t1.Start(objParams);
                }

            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, objException);
            }
        }


        /// <summary>
        /// Method to Export PST File
        /// </summary>
        /// <param name="p_objParams"></param>
        private void Convert(object p_objParams)
        {
            const string METHOD_NAME = "Convert";

            try
            {
                // Unpacks the object passed to Thread.Start; an object of the wrong type throws
                // here and is logged.
                Classes.ThreadParams objTP = (ThreadParams)p_objParams;
                string oExportAs; //< Export as >
                string strNamingConvention; //< File naming Convention
                string destFoldPath; //< Destination folder Path
                int conventionIndx;

                // The export type is turned into its string form before it is passed on.
                oExportAs = objTP.m_ExportAs.ToString();
                strNamingConvention = objTP.m_strNamingConvention;
                destFoldPath = objTP.m_strDestFoldPath;
                conventionIndx = objTP.m_ConventionIndx;
                // StartExport runs on this worker thread, not on the UI thread.
                m_objMainFormPresenter.StartExport(oExportAs, strNamingConvention, destFoldPath, conventionIndx);
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, objException);
            }
        }


        /// <summary>
        /// Method to Add Single File from Menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolStripMenuItem_AddFile_Click(object sender, System.EventArgs e)
        {
            const string METHOD_NAME = "ToolStripMenuItem_AddFile_Click";

            try
            {
                // The menu item does what the Add File button does.
                button_AddFile_Click(sender, e);
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, objException);
            }
        }


        /// <summary>
        /// Method to Initiate Form Load Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_Load(System.Object sender, System.EventArgs e)
        {
            const string METHOD_NAME = "MainForm_Load";

            // Join is unchecked and Remove is disabled because the grid starts empty.
            radioButtonJoin.Checked = false;
            this.button_Remove.Enabled = false;
            // The start time is written at Error level.
            m_objLogFile.Error("************************  STRAT TIME : " + System.DateTime.Now.TimeOfDay.ToString() + "  ************************");

            try
            {
                // The window title says Demo Version or Full Version according to the license flag
                // set in the constructor.
                if (m_IsDemoVersion)
                {
                    this.Text = MessageClass.strAppTitle + " " + MessageClass.strShortVersion + " - Demo Version";
                }
                else
                {
                    this.Text = MessageClass.strAppTitle + " " + MessageClass.strShortVersion + " - Full Version";
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + METHOD_NAME, objException);
            }
            // This call is outside the try block, so an exception here, including a null
            // presenter, is not handled in this method.
            m_objMainFormPresenter.CheckOutlookDetails();

            // Selects the first entry of the size-unit combo box.
            cmbSelectMbGb.SelectedIndex = 0;
        }



        /// <summary>
        /// Method to Close the Running Processes
        /// </summary>
        /// <param name="sender"></param>
        private void MainForm_FormClosing(System.Object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            try
            {
                // Answering No cancels the close and leaves the form open.
                if ((SysUtil.ShowAlert(MessageClass.strAppTitle, "Are you sure that you want to close the application ?", Choice.YesNo, IconType.Question) == System.Windows.Forms.DialogResult.No))
                {
                    e.Cancel = true;
                    return;
                }

                string strAssemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                // Kills every process whose name starts with the assembly name, which can include
                // this process itself. An exception while going through the list ends the loop in
                // the empty catch.
                foreach (Process pros in System.Diagnostics.Process.GetProcesses())
                {
                    if (pros.ProcessName.StartsWith(strAssemblyName))
                    {
                        pros.Kill();
                    }
                }
            }
            catch (Exception objException)
            {
            }
        }


        /// <summary>
        /// Method to Display About Box Form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolStripMenuItem_AboutUs_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Shows the About box with the app name, version, product page link and the
                // current year.
                SysUtil.ShowAboutUs(MessageClass.strAppName, MessageClass.strAppVersion, "http://www.vendor.example/outlook-duplicates-remover.html", DateTime.Now.Year);
            }
            catch (Exception objException)
            {
                // Message and stack trace are logged as two separate error entries.
                m_objLogFile.Error("MainForm class : aboutUsToolStripMenuItem_Click() : " + objException.Message);
                m_objLogFile.Error("Stack Strace :: " + objException.StackTrace);
            }
        }

    }
}
