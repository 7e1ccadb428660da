/*
 * Runs the Merge tab from end to end against sample stores in a Data folder. Each test scans
 * sources, picks a destination, starts the run and waits for it to finish. Besides the output
 * stores, which the tests read as XML (Store and nested Folder elements holding items with Subject
 * attributes), the tests check the CSV reports, grid rows, labels and alerts. Some tests go Home
 * and run again on the same form, which checks what a run leaves behind for the next one. Each
 * test instance works in its own temporary destination folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using RalvoVik.View;
using Xunit;

namespace RalvoVik.Tests
{
    /// <summary>
    /// The Merge tab job as a user runs it: Next (scan), folder selection and destination, the
    /// filter tab, Start, Stop and Home.
    /// </summary>
    public class MergeTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so the Guid gives every test its own
        /// destination folder.
        /// </summary>
        private readonly string m_strDest = Path.Combine(Path.GetTempPath(), "merge" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The folder may be missing when a test failed before anything was written.
            if (Directory.Exists(m_strDest))
                Directory.Delete(m_strDest, true);
        }

        private static string Data(string p_strFile)
        {
            // The path is resolved against the current directory, so a Data folder of sample
            // stores must sit there.
            return Path.GetFullPath(Path.Combine("Data", p_strFile));
        }

        /// <summary>Adds the files and scans them (Next).</summary>
        private static FormDriver Scan(params string[] p_strFiles)
        {
            FormDriver f_objDriver = new FormDriver();
            foreach (string f_strFile in p_strFiles)
                f_objDriver.Form.m_objMainFormPresenter.AddFile(f_strFile);
            f_objDriver.Click("btnNext_Click");
            // The scan runs in the background; it counts as finished once the form's
            // m_folderprocess flag reads false.
            f_objDriver.WaitUntil(() => !f_objDriver.Get<bool>("m_folderprocess"));
            return f_objDriver;
        }

        /// <summary>Picks the destination, as Browse does, and goes on to the filter tab.</summary>
        private FormDriver ScanAndSelect(params string[] p_strFiles)
        {
            FormDriver f_objDriver = Scan(p_strFiles.Select(Data).ToArray());
            // The destination is set in both the text box and m_DestinationPath, since the form
            // keeps it in both places.
            f_objDriver.Get<TextBox>("txtdestMergeNew").Text = m_strDest;
            f_objDriver.Form.m_DestinationPath = m_strDest;
            f_objDriver.Click("btnselectNext_Click");
            return f_objDriver;
        }

        private static void Start(FormDriver p_objDriver)
        {
            p_objDriver.Click("btnNextafterFilter_Click");
            // The stop button reading Close is the one end signal for a run that completed, failed
            // or was stopped.
            p_objDriver.WaitUntil(() => p_objDriver.Get<Button>("btnstop").Text == "Close");
        }

        private static List<string> Subjects(string p_strFile, string p_strFolder)
        {
            // Every Folder with that Name, at any depth, is taken. Of each one only the direct
            // children that are not folders count, in document order. Two matching folders give
            // one joined list, and an item with no Subject gives null. For example, an Inbox
            // holding Mail Subject="Kept" gives ["Kept"].
            return XDocument.Load(p_strFile).Descendants("Folder").Where(f => (string)f.Attribute("Name") == p_strFolder)
                .SelectMany(f => f.Elements().Where(e => e.Name != "Folder")).Select(e => (string)e.Attribute("Subject")).ToList();
        }

        /// <summary>
        /// Depth-first, with each parent yielded before its children.
        /// </summary>
        private static IEnumerable<TreeNode> Flatten(TreeNodeCollection p_objNodes)
        {
            foreach (TreeNode f_objNode in p_objNodes)
            {
                yield return f_objNode;
                foreach (TreeNode f_objChild in Flatten(f_objNode.Nodes))
                    yield return f_objChild;
            }
        }

        [Fact]
        public void NextScansEachFileIntoACheckedFolderTreeWithNoOutlookProfile()
        {
            using (FormDriver f_objDriver = Scan(Data("a.pst"), Data("b.pst")))
            {
                List<TreeNode> f_lstNodes = Flatten(f_objDriver.Form.tveFolderList.Nodes).ToList();
                Assert.Contains(f_lstNodes, n => n.Text == "a.pst");
                Assert.Contains(f_lstNodes, n => n.Text == "b.pst");
                // Each source has its own Inbox\Projects node, so there are exactly two.
                Assert.Equal(2, f_lstNodes.Count(n => n.Text == "Projects" && n.Parent.Text == "Inbox"));
                Assert.All(f_lstNodes, n => Assert.True(n.Checked));
                Assert.Equal(0, f_objDriver.Get<ComboBox>("combOutlookProfile").Items.Count);
                Assert.Same(f_objDriver.Get<TabPage>("tpMerge"), f_objDriver.Get<TabControl>("tabMergeOST").SelectedTab);
            }
        }

        [Fact]
        public void StartKeepsOneCopyWritesReportsAndEndsCompleted()
        {
            using (FormDriver f_objDriver = ScanAndSelect("a.pst", "b.pst"))
            {
                // The action is chosen by its exact display text.
                f_objDriver.Get<ComboBox>("comboBoxMultipleAction").SelectedItem = "Permanently Delete duplicates & keep one copy";
                Start(f_objDriver);

                // Each source is written to its own store named after it. Budget stays in both
                // outputs, so duplicates are dropped within a source, not across sources.
                Assert.Equal(new[] { "Budget", "Report" }, Subjects(Path.Combine(m_strDest, "a.pst"), "Inbox"));
                Assert.Equal(new[] { "Budget", "Minutes" }, Subjects(Path.Combine(m_strDest, "b.pst"), "Inbox"));
                Assert.True(File.Exists(Path.Combine(m_strDest, "DuplicateCriteriaSettings.txt")));
                // The export report is a CSV per source, named after it, under Report\Export
                // Report in the destination.
                string[] f_strExport = File.ReadAllLines(Path.Combine(m_strDest, "Report", "Export Report", "a.pst.csv"));
                // The first column is the folder path from the store's name down; the next column
                // is a count.
                Assert.Contains(f_strExport, l => l.StartsWith("a.pst\\Top of Personal Folders\\Inbox,3,"));
                // After the header, every row names its folder.
                Assert.DoesNotContain(f_strExport.Skip(1), l => l.StartsWith(","));
                // A duplicate report row holds the source, the folder path between backslashes,
                // the subject and the sender.
                Assert.Contains("b.pst,\\Inbox\\,Budget,bob@example.com", File.ReadAllLines(Path.Combine(m_strDest, "Report", "Duplicate Report", "Duplicate.csv")));
                DataGridView f_objRows = f_objDriver.Form.dataGridView_ExportDisplyReport;
                // Column 3 of the report grid holds each source's status.
                Assert.Equal(new[] { "Completed", "Completed" }, f_objRows.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[3].Value));
                Assert.Equal(100, f_objDriver.Form.progressBarMeregJoin.Value);
                Assert.Equal("Completed", f_objDriver.Get<Label>("lblProgressbar").Text);
                Assert.Contains("Duplicate Removed successfully.", f_objDriver.Alerts);

                // Home, then the add tab's Merge PST leaves out what its own criteria find, not what the Filter tab chose.
                f_objDriver.Click("Homebtn_Click");
                f_objDriver.Form.m_objMainFormPresenter.AddFile(Data("a.pst"));
                f_objDriver.Form.m_objMainFormPresenter.AddFile(Data("b.pst"));
                // Merged.pst is written into this folder, where it is read below.
                f_objDriver.Get<TextBox>("txtSavePst").Text = "\\" + Path.Combine(m_strDest, "m").Replace('/', '\\');
                f_objDriver.RemoveDuplicatesBySubject();
                f_objDriver.Click("btn_MergePST_Click");
                f_objDriver.WaitUntil(() => f_objDriver.Get<Button>("btn_stopMerge").Text == "Close");
                // The criteria are static, so subject matching is switched off before the asserts.
                // A failing assert then cannot leave it on for later tests.
                Classes.MessageClass.Subject = false;
                // With Subject as the criterion across both sources merged into one store, Budget
                // appears once: Budget and Report come from a.pst and Minutes from b.pst.
                Assert.Equal(new[] { "Budget", "Report", "Minutes" }, Subjects(Path.Combine(m_strDest, "m", "Merged.pst"), "Inbox"));
                // The first row reads 9 items with 1 duplicate, the second 5 items with 5
                // duplicates.
                Assert.Equal(new[] { "9/1", "5/5" }, f_objDriver.MergeReportCounts());
            }
        }

        [Fact]
        public void UncheckedAndExcludedFoldersAndMailsOutsideTheDateRangesAreLeftOut()
        {
            using (FormDriver f_objDriver = Scan(Data("a.pst")))
            {
                TreeNode f_objJunk = Flatten(f_objDriver.Form.tveFolderList.Nodes).First(n => n.Text == "Junk E-mail");
                f_objJunk.Checked = false;
                f_objDriver.Get<CheckBox>("chbExludeDelItems").Checked = true;
                f_objDriver.Form.m_DestinationPath = m_strDest;
                f_objDriver.Click("btnselectNext_Click");
                // DialogResult is set to Cancel first so that the dialog closes even if the Add
                // handler sets no result; a result set by the handler replaces it.
                f_objDriver.Dialog = f_objDialog =>
                {
                    f_objDialog.DialogResult = DialogResult.Cancel;
                    // Both pickers get the same day, so the range is a single day.
                    FormDriver.Field<DateTimePicker>(f_objDialog, "m_dtpStartDate").Value = new DateTime(2024, 3, 2);
                    FormDriver.Field<DateTimePicker>(f_objDialog, "m_dtpEndDate").Value = new DateTime(2024, 3, 2);
                    FormDriver.Invoke(f_objDialog, "m_btnAdd_Click");
                };
                f_objDriver.Click("btnAddDateRange_Click");
                // With duplicates no longer skipped, only the folder choices and the date range
                // decide what is left out.
                f_objDriver.Get<CheckBox>("sysChbSkipDuplicateItems").Checked = false;
                Start(f_objDriver);

                string f_strOut = Path.Combine(m_strDest, "a.pst");
                // Only Report lies inside the one-day range among the Inbox mails.
                Assert.Equal(new[] { "Report" }, Subjects(f_strOut, "Inbox"));
                Assert.Empty(Subjects(f_strOut, "Junk E-mail"));
                Assert.Empty(Subjects(f_strOut, "Deleted Items"));
                // Calendar items still come through while a date range is set.
                Assert.Equal(2, Subjects(f_strOut, "Calendar").Count);
            }
        }

        [Fact]
        public void MergeIntoAnExistingFileAppendsToItAndAJoinAfterHomeWritesBesideItsOwnDestination()
        {
            Directory.CreateDirectory(m_strDest);
            string f_strExisting = Path.Combine(m_strDest, "old.pst");
            // The destination store is plain XML here, so an existing one is written as text; Kept
            // marks what was there before the run.
            File.WriteAllText(f_strExisting, "<Store Name=\"old.pst\"><Folder Name=\"Inbox\" Type=\"INBOX\"><Mail Subject=\"Kept\" /></Folder></Store>");
            using (FormDriver f_objDriver = Scan(Data("a.pst")))
            {
                f_objDriver.Get<RadioButton>("rdobtnMergeExistingPst").Checked = true;
                f_objDriver.Get<TextBox>("txbDestExistingpst").Text = f_strExisting;
                f_objDriver.Click("btnselectNext_Click");
                Start(f_objDriver);

                // The run appends after what the store already held.
                Assert.Equal(new[] { "Kept", "Report" }, Subjects(f_strExisting, "Inbox"));

                // Home, then a run that leaves the file shown in the box goes into it, reports beside it.
                f_objDriver.Click("Homebtn_Click");
                f_objDriver.Form.m_objMainFormPresenter.AddFile(Data("b.pst"));
                f_objDriver.Click("btnNext_Click");
                f_objDriver.WaitUntil(() => !f_objDriver.Get<bool>("m_folderprocess"));
                // No destination is chosen again: the radio button and the text box still name the
                // existing store.
                f_objDriver.Click("btnselectNext_Click");
                Start(f_objDriver);

                // Minutes from b.pst is appended after the items of the earlier run.
                Assert.Equal(new[] { "Kept", "Report", "Minutes" }, Subjects(f_strExisting, "Inbox"));
                // This run's reports go into the existing store's folder.
                Assert.True(File.Exists(Path.Combine(m_strDest, "Report", "Export Report", "b.pst.csv")));

                // Home, then a Join into the default new destination: its items sit under the source's
                // name and its reports beside that destination, not beside the earlier file.
                f_objDriver.Click("Homebtn_Click");
                f_objDriver.Form.m_objMainFormPresenter.AddFile(Data("a.pst"));
                f_objDriver.Get<RadioButton>("radioButtonJoin").Checked = true;
                f_objDriver.Click("btnNext_Click");
                f_objDriver.WaitUntil(() => !f_objDriver.Get<bool>("m_folderprocess"));
                // The default destination is read after the scan, before the run; it lies outside
                // m_strDest, which is why the finally block deletes it.
                string f_strNew = f_objDriver.Form.m_DestinationPath;
                try
                {
                    f_objDriver.Get<RadioButton>("rdobtnMergePst").Checked = true;
                    f_objDriver.Click("btnselectNext_Click");
                    Start(f_objDriver);

                    // In a Join the first folder of the output is named after the source file.
                    Assert.Equal("a.pst", (string)XDocument.Load(Path.Combine(f_strNew, "a.pst")).Root.Element("Folder").Attribute("Name"));
                    Assert.True(File.Exists(Path.Combine(f_strNew, "Report", "Export Report", "a.pst.csv")));
                }
                finally
                {
                    if (Directory.Exists(f_strNew))
                        Directory.Delete(f_strNew, true);
                }
            }
        }

        [Fact]
        public void AMergeThatFailsIsNotShownAsCompleted()
        {
            Directory.CreateDirectory(m_strDest);
            string f_strExisting = Path.Combine(m_strDest, "old.pst");
            // A broken store is the existing destination, so the append fails.
            File.Copy(Data("broken.pst"), f_strExisting);
            using (FormDriver f_objDriver = Scan(Data("a.pst")))
            {
                f_objDriver.Get<RadioButton>("rdobtnMergeExistingPst").Checked = true;
                f_objDriver.Get<TextBox>("txbDestExistingpst").Text = f_strExisting;
                f_objDriver.Click("btnselectNext_Click");
                Start(f_objDriver);

                // A failed run gives neither the success alert nor the Completed label.
                Assert.DoesNotContain("Duplicate Removed successfully.", f_objDriver.Alerts);
                Assert.NotEqual("Completed", f_objDriver.Get<Label>("lblProgressbar").Text);
            }
        }

        [Fact]
        public void OutlookProfileDestinationAsksForAProfileAndBackClearsTheTree()
        {
            using (FormDriver f_objDriver = Scan(Data("a.pst")))
            {
                f_objDriver.Get<RadioButton>("rdobtnMergeOF").Checked = true;
                f_objDriver.Click("btnselectNext_Click");
                // No Outlook profile is set up, so the choice is refused and the Merge tab stays
                // selected.
                Assert.Contains("Please configure outlook profile.", f_objDriver.Alerts);
                Assert.Same(f_objDriver.Get<TabPage>("tpMerge"), f_objDriver.Get<TabControl>("tabMergeOST").SelectedTab);

                f_objDriver.Click("btnBack_Click");
                // Answer is still Yes, so the confirmation is accepted.
                Assert.Contains("Are you sure you want to go back ?", f_objDriver.Alerts);
                Assert.Same(f_objDriver.Get<TabPage>("tpAdd"), f_objDriver.Get<TabControl>("tabMergeOST").SelectedTab);
                Assert.Empty(f_objDriver.Form.tveFolderList.Nodes);
            }
        }

        [Fact]
        public void CriteriaDialogChoicesPersistAndClearingThemAllWarns()
        {
            using (FormDriver f_objDriver = ScanAndSelect("a.pst"))
            {
                f_objDriver.Dialog = f_objDialog =>
                {
                    CheckedListBox f_objMail = FormDriver.Field<CheckedListBox>(f_objDialog, "m_clbMail");
                    for (int i = 0; i < f_objMail.Items.Count; i++)
                        f_objMail.SetItemChecked(i, false);
                    FormDriver.Invoke(f_objDialog, "m_btnOK_Click");
                };
                f_objDriver.Click("sysbtnSpecifyCriteria_Click");
                // The dialog's choices end up in a static Mail flag, which is read here straight
                // after OK.
                Assert.False(Classes.MessageClass.Mail);

                List<bool> f_lstSaved = null;
                f_objDriver.Dialog = f_objDialog =>
                {
                    CheckedListBox f_objMail = FormDriver.Field<CheckedListBox>(f_objDialog, "m_clbMail");
                    // The check states the dialog opened with show that the earlier choices were
                    // kept.
                    f_lstSaved = Enumerable.Range(0, f_objMail.Items.Count).Select(f_objMail.GetItemChecked).ToList();
                    foreach (string f_strList in new[] { "m_clbMail", "m_clbContact", "m_clbCalendar", "m_clbTask", "m_clbNotes", "m_clbJournal" })
                    {
                        CheckedListBox f_objList = FormDriver.Field<CheckedListBox>(f_objDialog, f_strList);
                        for (int i = 0; i < f_objList.Items.Count; i++)
                            f_objList.SetItemChecked(i, false);
                    }
                    FormDriver.Invoke(f_objDialog, "m_btnOK_Click");
                };
                f_objDriver.Click("sysbtnSpecifyCriteria_Click");
                // Deletes the settings file that the dialog saved under an XML folder in the
                // current directory, so later tests start from defaults. It is deleted before the
                // asserts so that a failure cannot leave it behind.
                File.Delete(Path.Combine("XML", "RemoveDuplicateOptionFormSettings.xml"));
                Assert.All(f_lstSaved, Assert.False);
                Assert.Contains(f_objDriver.Alerts, a => a.StartsWith("You have unselected all the criteria"));
            }
        }

        [Fact]
        public void StopDuringARunMarksItStoppedAndHomeResetsForAnotherRun()
        {
            Directory.CreateDirectory(m_strDest);
            string f_strBig = Path.Combine(m_strDest, "big.pst");
            new XElement("Store", Enumerable.Range(0, 60).Select(f => new XElement("Folder", new XAttribute("Name", "F" + f),
                Enumerable.Range(0, 15).Select(i => new XElement("Mail", new XAttribute("Subject", f + "-" + i)))))).Save(f_strBig);
            using (FormDriver f_objDriver = Scan(f_strBig))
            {
                // Starts a run of the scanned file into that folder, writing every copy, and leaves it running.
                Action<string> f_objStart = p_strOut =>
                {
                    f_objDriver.Form.m_DestinationPath = Path.Combine(m_strDest, p_strOut);
                    f_objDriver.Click("btnselectNext_Click");
                    f_objDriver.Get<CheckBox>("sysChbSkipDuplicateItems").Checked = false;
                    // Invoke rather than Click, so it returns at once without pumping and the run
                    // stays going.
                    FormDriver.Invoke(f_objDriver.Form, "btnNextafterFilter_Click");
                };
                Action f_objStop = () =>
                {
                    // The run gets 300 ms to start writing before Stop, whose confirmation Answer
                    // accepts.
                    f_objDriver.Pump(300);
                    f_objDriver.Click("btnstop_Click");
                    f_objDriver.WaitUntil(() => f_objDriver.Get<Button>("btnstop").Text == "Close");
                };
                Action f_objScanAgain = () =>
                {
                    f_objDriver.Form.m_objMainFormPresenter.AddFile(f_strBig);
                    f_objDriver.Click("btnNext_Click");
                    f_objDriver.WaitUntil(() => !f_objDriver.Get<bool>("m_folderprocess"));
                };
                f_objStart("out");
                f_objStop();

                Assert.Contains("Are you sure that you want to stop the process ?", f_objDriver.Alerts);
                Assert.Equal("Stopped", f_objDriver.Form.dataGridView_ExportDisplyReport.Rows[0].Cells[3].Value);
                Assert.Equal("Stopped", f_objDriver.Get<Label>("lblProgressbar").Text);
                // The export report is written for a stopped run too.
                Assert.True(File.Exists(Path.Combine(m_strDest, "out", "Report", "Export Report", "big.pst.csv")));

                f_objDriver.Click("Homebtn_Click");
                Assert.Same(f_objDriver.Get<TabPage>("tpAdd"), f_objDriver.Get<TabControl>("tabMergeOST").SelectedTab);
                // Home empties both grids for the next run.
                Assert.Equal(0, f_objDriver.Form.dataGridView_Display.RowCount);
                Assert.Equal(0, f_objDriver.Form.dataGridView_ExportDisplyReport.RowCount);

                // Another run: Home pressed while it runs is refused and leaves its counts alone.
                f_objScanAgain();
                f_objStart("out2");
                // The static item count becoming positive shows that writing has begun before Home
                // is pressed.
                f_objDriver.WaitUntil(() => Model.WriterManager.m_AllItemcnt > 0);
                f_objDriver.Click("Homebtn_Click");
                f_objDriver.WaitUntil(() => f_objDriver.Get<Button>("btnstop").Text == "Close");
                Assert.Contains("Please wait removing duplicate item in process.", f_objDriver.Alerts);
                // The source's item count still reads 60 × 15 = 900 after the refused Home.
                Assert.Equal(60 * 15, f_objDriver.Form.dataGridView_ExportDisplyReport.Rows[0].Cells["Column_Item_count"].Value);

                // A Join stopped in its turn reads no folder after the stop.
                f_objDriver.Click("Homebtn_Click");
                f_objDriver.Get<RadioButton>("radioButtonJoin").Checked = true;
                f_objScanAgain();
                f_objStart("join");
                f_objStop();
                // Fewer than 60 F folders in the output shows that the Join read no more folders
                // after the stop.
                Assert.True(XDocument.Load(Path.Combine(m_strDest, "join", "big.pst")).Root.Descendants("Folder").Count(f => ((string)f.Attribute("Name")).StartsWith("F")) < 60);
            }
        }
    }
}
