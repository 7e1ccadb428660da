/*
 * Drives the main window through FormDriver to check the jobs around the file list. These are
 * adding files and folders by dialog, searching a drive, removing rows by shortcut, the join and
 * merge runs, output naming and splitting, the contacts merge, a start without the first-run
 * setting, the menus and exit. Each test gets its own temporary folder, made in the constructor
 * and deleted in Dispose. The tests hand FormDriver a Dialog action that fills and closes the open
 * dialog and an Answer for questions, then read the texts it gathered in Alerts. Runs are started
 * by calling a click handler and polled with WaitUntil until a stop button reads Close. Their XML
 * stores are then read back with XDocument.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using RalvoVik.Classes;
using RalvoVik.Model;
using Xunit;

namespace RalvoVik.Tests
{
    /// <summary>Add, search and remove files, merge into one file, join, the menus and exit.</summary>
    public class OtherJobsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the GUID in the name keeps every test's
        /// files apart, even when tests run side by side.
        /// </summary>
        private readonly string m_strDir = Path.Combine(Path.GetTempPath(), "jobs" + Guid.NewGuid().ToString("N"));

        public OtherJobsTests()
        {
            // Made before any test body runs; MakeTree, the merge outputs and the report files all
            // go under it.
            Directory.CreateDirectory(m_strDir);
        }

        public void Dispose()
        {
            // The recursive delete also removes the subfolders that merges write, such as Report
            // and out.
            Directory.Delete(m_strDir, true);
        }

        private static string Data(string p_strFile)
        {
            // Resolves a name under the Data folder against the current directory to a full path,
            // so it compares equal to the full paths the grid rows hold.
            return Path.GetFullPath(Path.Combine("Data", p_strFile));
        }

        /// <summary>Data files a.pst, sub/b.ost, sub/deep/c.bak and a text file.</summary>
        private string[] MakeTree()
        {
            // All three are copies of a.pst under different extensions and depths, so a folder add
            // must find .ost and .bak files and nested ones. This order, top level first and then
            // deeper, is the order the folder tests expect in the grid.
            string[] f_strFiles = { Path.Combine(m_strDir, "a.pst"), Path.Combine(m_strDir, "sub", "b.ost"), Path.Combine(m_strDir, "sub", "deep", "c.bak") };
            // Creating the deepest folder also creates sub, so every copy and the text file below
            // have a parent.
            Directory.CreateDirectory(Path.Combine(m_strDir, "sub", "deep"));
            foreach (string f_strFile in f_strFiles)
                File.Copy(Data("a.pst"), f_strFile);
            // An empty .txt beside the data files; no add may pick it up, since only the three
            // copies are expected back.
            File.WriteAllText(Path.Combine(m_strDir, "sub", "notes.txt"), "");
            return f_strFiles;
        }

        private static IEnumerable<Control> All(Control p_objParent)
        {
            // Walks the control tree depth first, yielding each child before its own descendants;
            // Pick uses it to reach controls nested inside the open-file dialog.
            foreach (Control f_objChild in p_objParent.Controls)
                foreach (Control f_objControl in new[] { f_objChild }.Concat(All(f_objChild)))
                    yield return f_objControl;
        }

        /// <summary>Types the files into the open-file dialog and presses Open.</summary>
        private static Action<Form> Pick(params string[] p_strFiles)
        {
            // The action quotes each path and joins them with spaces, the form the file-name box
            // takes for several files at once. It writes them into the first drop-down combo box
            // and then clicks Open.
            return f =>
            {
                All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = string.Join(" ", p_strFiles.Select(s => "\"" + s + "\""));
                All(f).OfType<Button>().First(b => b.Text == "Open").PerformClick();
            };
        }

        private static void AddAB(FormDriver p_objDriver)
        {
            // Adds the two sample stores straight through the presenter, with no dialog and no
            // alerts; most merge tests start from this pair.
            p_objDriver.Form.m_objMainFormPresenter.AddFile(Data("a.pst"));
            p_objDriver.Form.m_objMainFormPresenter.AddFile(Data("b.pst"));
        }

        private static List<string> Rows(FormDriver p_objDriver)
        {
            // Column 1 of the main grid holds the file path; the list keeps row order, so tests
            // check both content and order.
            return p_objDriver.Form.dataGridView_Display.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).ToList();
        }

        private static IEnumerable<object> Statuses(DataGridView p_objGrid)
        {
            // Column 3 of a report grid holds each source's status, which reads Completed once a
            // run ends.
            return p_objGrid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[3].Value);
        }

        [Fact]
        public void AddFileButtonAndMenuAddValidFilesAlertOnCorruptOnesAndSkipDuplicates()
        {
            using (FormDriver f_objDriver = new FormDriver())
            {
                // First round: one good and one corrupt file through the button; only a.pst
                // becomes a row.
                f_objDriver.Dialog = Pick(Data("a.pst"), Data("broken.pst"));
                f_objDriver.Click("button_AddFile_Click");
                Assert.Equal(new[] { Data("a.pst") }, Rows(f_objDriver));
                // RemoveAll turns on as soon as the list has a row.
                Assert.True(f_objDriver.Get<Button>("button_RemoveAll").Enabled);

                // Second round through the menu: a.pst repeats, b.pst is new and the corrupt file
                // comes again.
                f_objDriver.Dialog = Pick(Data("a.pst"), Data("b.pst"), Data("broken.pst"));
                f_objDriver.Click("ToolStripMenuItem_AddFile_Click");
                Assert.Equal(new[] { Data("a.pst"), Data("b.pst") }, Rows(f_objDriver));
                // Each round raised the corrupt-file alert once, two in all.
                Assert.Equal(2, f_objDriver.Alerts.Count(a => a.Contains("The PST file you have added is corrupted")));
                Assert.Equal("Files are already exist in the list. Duplicate files will be skipped.", f_objDriver.Alerts.Last());
                // The duplicate notice is the last alert, and fileAlredyAdded is false again
                // afterwards, so the flag does not carry into the next add.
                Assert.False(f_objDriver.Form.m_objMainFormPresenter.fileAlredyAdded);
            }
        }

        [Fact]
        public void AddFolderButtonAndMenuAddEveryDataFileBelowTheFolder()
        {
            string[] f_strFiles = MakeTree();
            using (FormDriver f_objDriver = new FormDriver())
            {
                f_objDriver.Dialog = f =>
                {
                    ((FolderBrowserDialog)FormDriver.Field<CommonDialog>(f, "owner")).SelectedPath = m_strDir;
                    f.DialogResult = DialogResult.OK;
                };
                f_objDriver.Click("button_AddFolder_Click");
                // The grid lists the three data files in MakeTree order and leaves out notes.txt.
                Assert.Equal(f_strFiles, Rows(f_objDriver));

                // Adding the same folder again through the menu finds every file already there, so
                // the rows stay unchanged.
                f_objDriver.Click("ToolStripMenuItem_AddFolder_Click");
                Assert.Equal(f_strFiles, Rows(f_objDriver));
                // This is the only alert of the test, so the first folder add raised none.
                Assert.Equal(new[] { "Few added files are already exist in the list. Duplicate files will be skipped." }, f_objDriver.Alerts);
            }
        }

        [Fact]
        public void SearchFilesListsTheDataFilesOfTheFolderAndAddsTheCheckedOnes()
        {
            string[] f_strFiles = MakeTree();
            using (FormDriver f_objDriver = new FormDriver())
            {
                // The a.pst copy is in the list before the search, so adding the found files must
                // meet one duplicate.
                f_objDriver.Form.m_objMainFormPresenter.AddFile(f_strFiles[0]);
                List<string> f_lstFound = null;
                f_objDriver.Dialog = f =>
                {
                    // The folder box is filled and the folder option chosen before Search.
                    FormDriver.Field<TextBox>(f, "m_txtFolder").Text = m_strDir;
                    FormDriver.Field<RadioButton>(f, "m_rdoFolder").Checked = true;
                    FormDriver.Invoke(f, "m_btnSearch_Click");
                    // Search runs on m_bgwSearch, so the table is read only after that worker
                    // stops.
                    f_objDriver.WaitUntil(() => !FormDriver.Field<System.ComponentModel.BackgroundWorker>(f, "m_bgwSearch").IsBusy);
                    DataRow[] f_objFound = FormDriver.Field<DataTable>(f, "m_dtFiles").Select();
                    // Column 2 of each found row holds the path and column 0 its check mark; every
                    // row is checked before Add is pressed.
                    f_lstFound = f_objFound.Select(r => (string)r[2]).ToList();
                    foreach (DataRow f_objRow in f_objFound)
                        f_objRow[0] = true;
                    FormDriver.Invoke(f, "m_btnAdd_Click");
                };
                // The search dialog opens from this handler, and the Dialog action above runs
                // inside it before the asserts below.
                f_objDriver.Click("btnSearchFileInDrive_Click");

                // The sorted comparison ignores search order; the found list must hold exactly the
                // three data files.
                Assert.Equal(f_strFiles.OrderBy(s => s), f_lstFound.OrderBy(s => s));
                Assert.Equal(f_strFiles.OrderBy(s => s), Rows(f_objDriver).OrderBy(s => s));
                // Contains is used because the duplicate notice need not be the only alert.
                Assert.Contains("Files are already exist in the list. Duplicate files will be skipped.", f_objDriver.Alerts);
            }
        }

        [Fact]
        public void AltMRemovesTheSelectedRowAndAltLRemovesAllAfterAsking()
        {
            using (FormDriver f_objDriver = new FormDriver())
            {
                f_objDriver.Dialog = Pick(Data("a.pst"), Data("b.pst"));
                f_objDriver.Click("button_AddFile_Click");
                // ProcessCmdKey is protected, so reflection calls it with an empty Message and Alt
                // plus a letter, the way a real shortcut arrives.
                MethodInfo f_objCmdKey = typeof(MainForm).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance);
                Action<Keys> f_objPress = k => f_objCmdKey.Invoke(f_objDriver.Form, new object[] { new Message(), Keys.Alt | k });
                // Only the first row is selected, so Alt+M has exactly a.pst to remove.
                f_objDriver.Form.dataGridView_Display.ClearSelection();
                f_objDriver.Form.dataGridView_Display.Rows[0].Selected = true;
                f_objPress(Keys.M);
                Assert.Equal(new[] { Data("b.pst") }, Rows(f_objDriver));

                // No on the remove-all question leaves b.pst in the list.
                f_objDriver.Answer = DialogResult.No;
                f_objPress(Keys.L);
                Assert.Equal(new[] { Data("b.pst") }, Rows(f_objDriver));
                f_objDriver.Answer = DialogResult.Yes;
                f_objPress(Keys.L);
                Assert.Empty(Rows(f_objDriver));
                // The question was asked on both presses, and once the list is empty the Remove,
                // RemoveAll and Merge PST buttons are all off.
                Assert.Equal(2, f_objDriver.Alerts.Count(a => a == "Are you sure that you want to remove all files ?"));
                Assert.False(f_objDriver.Get<Button>("button_Remove").Enabled || f_objDriver.Get<Button>("button_RemoveAll").Enabled || f_objDriver.Get<Button>("btn_MergePST").Enabled);
            }
        }

        [Fact]
        public void JoinThroughNextWritesEachSourceWholeUnderAFolderOfItsNameAndMergePstAfterHomeMergesEveryFolder()
        {
            using (FormDriver f_objDriver = new FormDriver())
            {
                // dup_kinds.pst joins a.pst and b.pst to bring task and journal items.
                AddAB(f_objDriver);
                f_objDriver.Form.m_objMainFormPresenter.AddFile(Data("dup_kinds.pst"));
                f_objDriver.Get<RadioButton>("radioButtonJoin").Checked = true;
                f_objDriver.Click("btnNext_Click");
                // Next starts a folder scan, and the destination is set only after m_folderprocess
                // turns false.
                f_objDriver.WaitUntil(() => !f_objDriver.Get<bool>("m_folderprocess"));
                f_objDriver.Form.m_DestinationPath = m_strDir;
                f_objDriver.Click("btnselectNext_Click");
                f_objDriver.Click("btnNextafterFilter_Click");
                // The stop button reads Close once the run is over, which every run test uses as
                // its finished signal.
                f_objDriver.WaitUntil(() => f_objDriver.Get<Button>("btnstop").Text == "Close");

                foreach (string f_strSource in new[] { "a.pst", "b.pst" })
                    Assert.Equal(f_strSource, (string)XDocument.Load(Path.Combine(m_strDir, f_strSource)).Root.Element("Folder").Attribute("Name"));
                // Both Budget mails of a.pst are kept, in source order, beside Report.
                Assert.Equal(new[] { "Budget", "Budget", "Report" }, XDocument.Load(Path.Combine(m_strDir, "a.pst")).Root.Element("Folder").Element("Folder").Elements("Mail").Select(e => (string)e.Attribute("Subject")));
                XElement f_objKinds = XDocument.Load(Path.Combine(m_strDir, "dup_kinds.pst")).Root.Element("Folder");
                // Task and journal categories are copied as they stand, the odd value included.
                Assert.Equal(new[] { "1", "2", "odd" }, f_objKinds.Descendants("TaskItem").Select(e => (string)e.Attribute("Categories")));
                Assert.Equal(new[] { "1", "2", "odd" }, f_objKinds.Descendants("JournalItem").Select(e => (string)e.Attribute("Categories")));
                // One Completed status for each of the three sources.
                Assert.Equal(new[] { "Completed", "Completed", "Completed" }, Statuses(f_objDriver.Form.dataGridView_ExportDisplyReport));

                // Home, then the add tab's Merge PST with Merge chosen: no folder is left out as the demo's Join does.
                f_objDriver.Click("Homebtn_Click");
                AddAB(f_objDriver);
                f_objDriver.Get<RadioButton>("radioButtonMerge").Checked = true;
                // The save box takes a leading backslash and backslash separators, as in the other
                // merge tests; here the output goes to subfolder m.
                f_objDriver.Get<TextBox>("txtSavePst").Text = "\\" + Path.Combine(m_strDir, "m").Replace('/', '\\');
                f_objDriver.Click("btn_MergePST_Click");
                f_objDriver.WaitUntil(() => f_objDriver.Get<Button>("btn_stopMerge").Text == "Close");

                // Descendants lists folder names in document order, nested ones included, so all
                // six folders must be in the merged store.
                Assert.Equal(new[] { "Inbox", "Projects", "Calendar", "Contacts", "Deleted Items", "Junk E-mail" }, XDocument.Load(Path.Combine(m_strDir, "m", "Merged.pst")).Root.Descendants("Folder").Select(e => (string)e.Attribute("Name")));
            }
        }

        [Fact]
        public void MergePstWritesBothSourcesIntoOneFileWithoutDeletedItemsWithReportsAndDuplicateCsv()
        {
            using (FormDriver f_objDriver = new FormDriver())
            {
                AddAB(f_objDriver);
                // No split size is set, so the output lands as Merged.pst directly in the chosen
                // folder.
                f_objDriver.Get<TextBox>("txtSavePst").Text = "\\" + m_strDir.Replace('/', '\\');
                f_objDriver.RemoveDuplicatesBySubject();
                // The subject-duplicate choice shows up on the static MessageClass.Subject, which
                // is set back to false after the run so later tests start without it.
                Assert.True(MessageClass.Subject);
                // Excluding deleted items must keep the Deleted Items folder out of the output.
                f_objDriver.Get<CheckBox>("chkBox_ExcludeDelItems").Checked = true;
                f_objDriver.Click("btn_MergePST_Click");
                f_objDriver.WaitUntil(() => f_objDriver.Get<Button>("btn_stopMerge").Text == "Close");
                MessageClass.Subject = false;

                string f_strMerged = Path.Combine(m_strDir, "Merged.pst");
                XElement f_objInbox = XDocument.Load(f_strMerged).Root.Elements("Folder").First(e => (string)e.Attribute("Name") == "Inbox");
                Assert.DoesNotContain("Deleted Items", f_objInbox.Parent.Elements("Folder").Select(e => (string)e.Attribute("Name")));
                // Each subject appears once in the merged Inbox, in this order.
                Assert.Equal(new[] { "Budget", "Report", "Minutes" }, f_objInbox.Elements("Mail").Select(e => (string)e.Attribute("Subject")));
                string[] f_strDuplicates = File.ReadAllLines(Path.Combine(m_strDir, "Duplicate.csv"));
                Assert.Equal("FileName,FolderName,Subject,Senders Address", f_strDuplicates[0]);
                // After the header, Duplicate.csv has one line per skipped item, starting with the
                // source path: one from a.pst and four from b.pst.
                Assert.Equal(new[] { "a.pst", "b.pst", "b.pst", "b.pst", "b.pst" }, f_strDuplicates.Skip(1).Select(l => Path.GetFileName(l.Split(',')[0])));
                // Each source also gets its own report under Report\Export Report.
                Assert.True(File.Exists(Path.Combine(m_strDir, "Report", "Export Report", "b.pst.csv")));
                Assert.Equal(new[] { "Completed", "Completed" }, Statuses(f_objDriver.Form.dataGridView_DisplayExport));
                // MergeReportCounts gives one pair per source, compared as text.
                Assert.Equal(new[] { "8/1", "5/4" }, f_objDriver.MergeReportCounts());
                Assert.Contains("The OST files have been merged successfully.", f_objDriver.Alerts);
                Assert.Equal(f_strMerged, f_objDriver.Get<LinkLabel>("lnklbl_MergedPSTPathvalue").Text);
                // The report link is the chosen folder joined to Report with a backslash.
                Assert.Equal(m_strDir + "\\Report", f_objDriver.Get<LinkLabel>("lnklbl_ReportPathvalue").Text);
            }
        }

        [Fact]
        public void MergePstSplitsTheOutputAtTheChosenSize()
        {
            string f_strBig = Path.Combine(m_strDir, "big.pst");
            // Each body is 1 MiB of 'x', so 4 folders × 14 mails make about 56 MiB, more than the
            // 50 that the split box shows.
            string f_strBody = new string('x', 1024 * 1024);
            new XDocument(new XElement("Store", new XAttribute("Name", "big.pst"), Enumerable.Range(0, 4).Select(f => new XElement("Folder", new XAttribute("Name", "F" + f),
                Enumerable.Range(0, 14).Select(i => new XElement("Mail", new XAttribute("Subject", f + "_" + i), new XAttribute("Body", f_strBody))))))).Save(f_strBig);
            string f_strOut = Path.Combine(m_strDir, "out");
            using (FormDriver f_objDriver = new FormDriver())
            {
                f_objDriver.Form.m_objMainFormPresenter.AddFile(f_strBig);
                f_objDriver.Form.m_objMainFormPresenter.AddFile(Data("a.pst"));
                // Turning the split on keeps the default size of 50, as the next assert checks.
                f_objDriver.Get<CheckBox>("chkBox_Splitsize").Checked = true;
                Assert.Equal(50, f_objDriver.Get<NumericUpDown>("DomainUpDown_Size").Value);
                f_objDriver.Get<TextBox>("txtSavePst").Text = "\\" + f_strOut.Replace('/', '\\');
                f_objDriver.Click("btn_MergePST_Click");
                // The large write gets a longer wait limit than the other runs.
                f_objDriver.WaitUntil(() => f_objDriver.Get<Button>("btn_stopMerge").Text == "Close", 300);
            }

            // The split output is Merged.pst followed by Merged(1).pst.
            XElement[] f_objStores = { XDocument.Load(Path.Combine(f_strOut, "Merged.pst")).Root, XDocument.Load(Path.Combine(f_strOut, "Merged(1).pst")).Root };
            // 40L << 20 is 40 × 1,048,576 bytes, so the first part must hold between 40 and 50 MiB
            // and so stays within the limit.
            Assert.InRange(new FileInfo(Path.Combine(f_strOut, "Merged.pst")).Length, 40L << 20, 50L << 20);
            // The two parts together hold the 56 big mails plus 10 items from a.pst, so the split
            // neither loses nor repeats an item.
            Assert.Equal(56 + 10, f_objStores.Sum(r => r.Descendants().Count(e => e.Name != "Folder")));
        }

        [Fact]
        public void MergePstInJoinModeWritesTheDemosFirstTwoFoldersOfEachSourceUnderItsName()
        {
            using (FormDriver f_objDriver = new FormDriver())
            {
                AddAB(f_objDriver);
                // Join mode chosen on the add tab and run through Merge PST, not through the Next
                // steps.
                f_objDriver.Get<RadioButton>("radioButtonJoin").Checked = true;
                f_objDriver.Get<TextBox>("txtSavePst").Text = "\\" + m_strDir.Replace('/', '\\');
                f_objDriver.Click("btn_MergePST_Click");
                f_objDriver.WaitUntil(() => f_objDriver.Get<Button>("btn_stopMerge").Text == "Close");

                XElement f_objStore = XDocument.Load(Path.Combine(m_strDir, "Merged.pst")).Root;
                // One top folder for each source, named after it, and only Inbox and Projects
                // under each.
                Assert.Equal(new[] { "a.pst", "b.pst" }, f_objStore.Elements("Folder").Select(e => (string)e.Attribute("Name")));
                foreach (XElement f_objSource in f_objStore.Elements("Folder"))
                    Assert.Equal(new[] { "Inbox", "Projects" }, f_objSource.Descendants("Folder").Select(e => (string)e.Attribute("Name")));
                Assert.Contains("The OST files have been joined successfully.", f_objDriver.Alerts);
            }
        }

        [Fact]
        public void MergeContactsWritesOnlyContactsAndGroupsLeavingOutThoseItsFieldsFindAgain()
        {
            using (FormDriver f_objDriver = new FormDriver())
            {
                f_objDriver.Form.m_objMainFormPresenter.AddFile(Data("a.pst"));
                f_objDriver.Form.m_objMainFormPresenter.AddFile(Data("dup_kinds.pst"));
                f_objDriver.Get<TextBox>("txtSavePst").Text = "\\" + m_strDir.Replace('/', '\\');
                // Contacts mode keeps only contacts and groups in the output.
                f_objDriver.Get<RadioButton>("radioButtonMergecontact").Checked = true;
                View.ContactFields f_objFields = f_objDriver.Get<View.ContactFields>("m_objContactFields");
                // The checked fields, email and group name, are what mark two entries as the same;
                // the fields dialog is closed with OK when the run opens it.
                f_objFields.Emailid_checkbox.Checked = f_objFields.checkBox_GrpName.Checked = true;
                f_objDriver.Dialog = f => FormDriver.Invoke(f, "m_btnOK_Click");
                f_objDriver.Get<CheckBox>("chkBox_RemoveDuplicates").Checked = true;
                try
                {
                    f_objDriver.Click("btn_MergePST_Click");
                    f_objDriver.WaitUntil(() => f_objDriver.Get<Button>("btn_stopMerge").Text == "Close");
                }
                finally
                {
                    // The run sets these static switches, so they are cleared in finally; a failed
                    // wait would otherwise leave them on for other tests.
                    MessageClass.MergeContacts = MessageClass.EmailID = MessageClass.GroupName = false;
                }

                XElement f_objStore = XDocument.Load(Path.Combine(m_strDir, "Merged.pst")).Root;
                // All contacts and groups go into one Contacts folder.
                Assert.Equal("Contacts", (string)f_objStore.Elements("Folder").Single().Attribute("Name"));
                // Contacts are named by Email1Address and groups by DLName; ?? falls back to the
                // group name where there is no email.
                Assert.Equal(new[] { "bob@example.com", "bob@x.com", "Team" }, f_objStore.Element("Folder").Elements().Select(e => (string)e.Attribute("Email1Address") ?? (string)e.Attribute("DLName")));
                string[] f_strDuplicates = File.ReadAllLines(Path.Combine(m_strDir, "Duplicate.csv"));
                // The contacts report has only a Name column after the file and folder.
                Assert.Equal("FileName,FolderName,Name", f_strDuplicates[0]);
                // One skipped entry from a.pst and three from dup_kinds.pst.
                Assert.Equal(new[] { "a.pst", "dup_kinds.pst", "dup_kinds.pst", "dup_kinds.pst" }, f_strDuplicates.Skip(1).Select(l => Path.GetFileName(l.Split(',')[0])));
                Assert.Equal(new[] { "1/1", "2/3" }, f_objDriver.MergeReportCounts());
            }
        }

        [Fact]
        public void MergePstNumbersTheOutputNameWhileThatFileExists()
        {
            // Empty files take the first two names, so the next free one must be used.
            File.WriteAllText(Path.Combine(m_strDir, "Merged.pst"), "");
            File.WriteAllText(Path.Combine(m_strDir, "Merged(1).pst"), "");
            using (FormDriver f_objDriver = new FormDriver())
            {
                // The WriterManager is reached through the presenter's private BatchOSTManager
                // field, and mergePst is called directly with the static folder path set.
                WriterManager f_objWriter = FormDriver.Field<BatchOSTManager>(f_objDriver.Form.m_objMainFormPresenter, "m_objBatchOSTManager").m_objWriterManager;
                MainForm.m_strfoldrPath = m_strDir;
                f_objWriter.mergePst();
                // The number goes up while the file exists: Merged.pst and Merged(1).pst are
                // taken, so (2) is chosen for both path and name.
                Assert.Equal(Path.Combine(m_strDir, "Merged(2).pst"), f_objWriter.m_strDestPstPath);
                Assert.Equal("Merged(2).pst", f_objWriter.m_strDestPstName);
            }
        }

        [Fact]
        public void PresenterAddsEachReadableFileOnceAndFlagsDuplicates()
        {
            using (FormDriver f_objDriver = new FormDriver())
            {
                Presenter.MainFormPresenter f_objPresenter = f_objDriver.Form.m_objMainFormPresenter;
                // A corrupt file, a missing one, a good one and the corrupt file again.
                foreach (string f_strFile in new[] { Data("broken.pst"), Path.Combine(m_strDir, "missing.pst"), Data("a.pst"), Data("broken.pst") })
                    f_objPresenter.AddFile(f_strFile);
                // Neither unreadable nor missing files set the flag or add a row, and adding
                // through the presenter shows no alert.
                Assert.False(f_objPresenter.fileAlredyAdded);
                f_objPresenter.AddFile(Data("a.pst"));
                // Only a second add of a.pst sets the flag.
                Assert.True(f_objPresenter.fileAlredyAdded);
                Assert.Equal(new[] { Data("a.pst") }, Rows(f_objDriver));
                Assert.Empty(f_objDriver.Alerts);

                // A list file adds each data file it names once, whichever way it came in first.
                string f_strList = Path.Combine(m_strDir, "list.txt");
                // The list file names one path per line.
                File.WriteAllLines(f_strList, new[] { Data("a.pst"), Data("b.pst") });
                // The flag stays set until cleared, so it is reset before the list is read.
                f_objPresenter.fileAlredyAdded = false;
                f_objPresenter.AddCSVFile(f_strList);
                // b.pst came in from the list, so adding it by hand now counts as a duplicate.
                f_objPresenter.AddFile(Data("b.pst"));
                Assert.True(f_objPresenter.fileAlredyAdded);
                Assert.Equal(new[] { Data("a.pst"), Data("b.pst") }, Rows(f_objDriver));
            }
        }

        [Fact]
        public void AStartWithoutTheFirstRunSettingStillMakesTheWindowWork()
        {
            // Settings are read once a domain, so the start runs in a domain of its own.
            string f_strConfig = Path.Combine(m_strDir, "NoFirstRun.config");
            // Copies the test config without the IsFirstRun entry; the next assert makes sure the
            // exact line was removed, so the start really runs without it.
            File.WriteAllText(f_strConfig, File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile).Replace("<add key=\"IsFirstRun\" value=\"false\" />", ""));
            Assert.DoesNotContain("IsFirstRun", File.ReadAllText(f_strConfig));
            // The same base directory lets the new domain load the program's assemblies; only the
            // config file differs.
            AppDomain f_objDomain = AppDomain.CreateDomain("NoFirstRun", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = f_strConfig });
            try
            {
                f_objDomain.DoCallBack(StartWithoutDriver);
                // DoCallBack runs the static method inside the new domain, and its bool result
                // comes back through SetData and GetData.
                Assert.Equal(true, f_objDomain.GetData("presenter"));
            }
            finally
            {
                // Unloading in finally keeps the domain from staying loaded when an assert fails.
                AppDomain.Unload(f_objDomain);
            }
        }

        private static void StartWithoutDriver()
        {
            // Builds the form outside the driver and records only whether its presenter was made.
            using (MainForm f_objForm = new MainForm("DEMO", "100"))
                AppDomain.CurrentDomain.SetData("presenter", f_objForm.m_objMainFormPresenter != null);
        }

        [Fact]
        public void MenusShowAboutCheckPrerequisitesAgainAndOpenLinksQuietly()
        {
            string f_strResult = Path.Combine(Application.StartupPath, "Prerequisite.txt");
            // The prerequisite check overwrites this file, so its earlier text is kept and put
            // back in finally, or the file is deleted if it was not there.
            string f_strKept = File.Exists(f_strResult) ? File.ReadAllText(f_strResult) : null;
            try
            {
                using (FormDriver f_objDriver = new FormDriver())
                {
                    // The reactivate-license menu starts off.
                    Assert.False(f_objDriver.Get<ToolStripMenuItem>("reActivateLicenseToolStripMenuItem").Enabled);
                    foreach (string f_strLink in new[] { "helpToolStripMenuItem1_Click", "supportToolStripMenuItem_Click", "buyToolStripMenuItem_Click" })
                        f_objDriver.Click(f_strLink);
                    f_objDriver.Click("ToolStripMenuItem_AboutUs_Click");
                    // The About text is three lines joined by Environment.NewLine, the last one
                    // ending with the current year.
                    Assert.Equal("PrinoVex Outlook Duplicates Remover v6.0.0.0" + Environment.NewLine + "http://www.vendor.example/outlook-duplicates-remover.html"
                        + Environment.NewLine + "(c) " + DateTime.Now.Year, f_objDriver.Alerts.Single());

                    // Writing "kept" first proves that the check writes OK itself.
                    File.WriteAllText(f_strResult, "kept");
                    f_objDriver.Click("prerequisiteToolStripMenuItem_Click");
                    Assert.Equal("Prerequisite check: OK", f_objDriver.Alerts.Last());
                    Assert.Equal("OK", File.ReadAllText(f_strResult));
                }
            }
            finally
            {
                if (f_strKept == null)
                    File.Delete(f_strResult);
                else
                    File.WriteAllText(f_strResult, f_strKept);
            }
        }

        [Fact]
        public void ExitAndTheCloseBoxAskFirstAndNoKeepsTheWindowOpen()
        {
            // Yes would kill every process named like the program: never answered here.
            Assert.False(Process.GetCurrentProcess().ProcessName.StartsWith(typeof(MainForm).Assembly.GetName().Name));
            using (FormDriver f_objDriver = new FormDriver())
            {
                // No is the answer to both questions: the Exit menu asks once and Form.Close asks
                // again through the closing prompt.
                f_objDriver.Answer = DialogResult.No;
                f_objDriver.Click("ToolStripMenuItem_Exit_Click");
                f_objDriver.Form.Close();
                Assert.Equal(2, f_objDriver.Alerts.Count(a => a == "Are you sure that you want to close the application ?"));
                // After two refusals the window is still shown and not disposed.
                Assert.True(f_objDriver.Form.Visible && !f_objDriver.Form.IsDisposed);
            }
        }
    }
}
