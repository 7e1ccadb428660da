using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using RalvoVik.Classes;
using Xunit;

namespace RalvoVik.Tests
{
    /// <summary>
    /// The Merge job's duplicate rules and actions, run through the form on Data\dup_kinds.pst with
    /// the default criteria. Each kind's folder holds copies "1" and "2" of one item and an item
    /// "odd" that differs in one compared field (the appointment and the journal only in the time
    /// of day); Inbox\Old holds copy "3" of the mail; the mark is the item's Categories, which no
    /// default criterion compares. The two equal distribution lists stay: no rule compares them.
    /// </summary>
    public class DuplicateRuleTests : IDisposable
    {
        private const string KEEP_DELETE = "Permanently Delete duplicates & keep one copy";
        private const string ALL_DELETE = "Permanently Delete all duplicate copies";
        // Each kind's folder, its element and its column in the export report.
        private static readonly string[,] m_strKinds = { { "Inbox", "Mail", "2" }, { "Calendar", "AppointmentItem", "3" }, { "Contacts", "ContactItem", "4" },
            { "Tasks", "TaskItem", "7" }, { "Notes", "NoteItem", "8" }, { "Journal", "JournalItem", "6" } };
        private readonly string m_strDest = Path.Combine(Path.GetTempPath(), "dup" + Guid.NewGuid().ToString("N"));
        private XElement m_objStore;
        private List<string[]> m_lstDuplicates;
        private List<string[]> m_lstExport;

        public void Dispose()
        {
            if (Directory.Exists(m_strDest))
                Directory.Delete(m_strDest, true);
        }

        /// <summary>Scans the file, picks the action and the folder rule on the filter tab, clicks Start and reads what was written.</summary>
        private void Run(string p_strAction, bool p_bAcross, Action<FormDriver> p_objSetUp = null, string p_strFile = "dup_kinds.pst")
        {
            using (FormDriver f_objDriver = new FormDriver())
            {
                f_objDriver.Form.m_objMainFormPresenter.AddFile(Path.GetFullPath(Path.Combine("Data", p_strFile)));
                f_objDriver.Click("btnNext_Click");
                f_objDriver.WaitUntil(() => !f_objDriver.Get<bool>("m_folderprocess"));
                f_objDriver.Get<TextBox>("txtdestMergeNew").Text = m_strDest;
                f_objDriver.Form.m_DestinationPath = m_strDest;
                f_objDriver.Click("btnselectNext_Click");
                f_objDriver.Get<ComboBox>("comboBoxMultipleAction").SelectedItem = p_strAction;
                f_objDriver.Get<RadioButton>("rdobtnAcrossFldr").Checked = p_bAcross;
                f_objDriver.Get<TextBox>("txbFolderPathforCopy").Text = "Dups";
                if (p_objSetUp != null)
                    p_objSetUp(f_objDriver);
                f_objDriver.Click("btnNextafterFilter_Click");
                f_objDriver.WaitUntil(() => f_objDriver.Get<Button>("btnstop").Text == "Close");
            }
            m_objStore = XDocument.Load(Path.Combine(m_strDest, p_strFile)).Root;
            m_lstDuplicates = Csv("Duplicate Report", "Duplicate.csv");
            m_lstExport = Csv("Export Report", p_strFile + ".csv");
        }

        private List<string[]> Csv(string p_strFolder, string p_strFile)
        {
            string f_strPath = Path.Combine(m_strDest, "Report", p_strFolder, p_strFile);
            return !File.Exists(f_strPath) ? new List<string[]>() : File.ReadAllLines(f_strPath).Skip(1).Where(l => l.Trim().Length > 0)
                .Select(l => l.Split(',').Select(v => v.Trim().Trim('"')).ToArray()).ToList();
        }

        /// <summary>The items of that kind written into the folder.</summary>
        private List<XElement> Items(string p_strFolder, string p_strKind)
        {
            XElement f_objFolder = m_objStore.Descendants("Folder").FirstOrDefault(f => (string)f.Attribute("Name") == p_strFolder);
            return f_objFolder == null ? new List<XElement>() : f_objFolder.Elements(p_strKind).ToList();
        }

        private string Marks(string p_strFolder, string p_strKind)
        {
            return string.Join(",", Items(p_strFolder, p_strKind).Select(e => (string)e.Attribute("Categories")));
        }

        /// <summary>The count the export report gives for that kind in the folder's row.</summary>
        private int Exported(int p_iKind)
        {
            return int.Parse(m_lstExport.Last(r => r[0].EndsWith("\\" + m_strKinds[p_iKind, 0]))[int.Parse(m_strKinds[p_iKind, 2])]);
        }

        [Theory]
        [InlineData(KEEP_DELETE, false, "1,odd", "3")]
        [InlineData(KEEP_DELETE, true, "1,odd", "")]
        [InlineData(ALL_DELETE, false, "odd", "3")]
        [InlineData(ALL_DELETE, true, "odd", "")]
        public void DeleteKeepsTheFirstCopyOrNoneOfEachKindWithinOrAcrossFolders(string p_strAction, bool p_bAcross, string p_strKept, string p_strKeptInOld)
        {
            Run(p_strAction, p_bAcross);

            for (int f_iKind = 0; f_iKind < m_strKinds.GetLength(0); f_iKind++)
            {
                Assert.Equal(p_strKept, Marks(m_strKinds[f_iKind, 0], m_strKinds[f_iKind, 1]));
            }
            Assert.Equal(p_strKeptInOld, Marks("Old", "Mail"));
            Assert.Equal(2, Items("Contacts", "DistListItem").Count);
            // One row (file, folder, subject, sender) for each copy deleted.
            Assert.Equal((p_strKept == "odd" ? 12 : 6) + (p_bAcross ? 1 : 0), m_lstDuplicates.Count);
            Assert.Contains(m_lstDuplicates, r => r.SequenceEqual(new[] { "dup_kinds.pst", "\\Inbox\\", "Budget", "bob@x.com" }));
            Assert.Equal(p_bAcross, m_lstDuplicates.Any(r => r[1] == "\\Inbox\\Old\\"));
        }

        [Theory]
        [InlineData("Move duplicates to Deleted Items & keep one copy", "Deleted Items")]
        [InlineData("Move all duplicate copies to selected folder", "Dups")]
        [InlineData("Put flag duplicates & keep one copy", null)]
        [InlineData("Mark all duplicate copies as expired", null)]
        public void HandledCopiesAreMovedFlaggedOrExpiredAndNotCountedAsExported(string p_strAction, string p_strMovedTo)
        {
            DateTime f_dtStart = DateTime.Now.AddSeconds(-1);
            Run(p_strAction, false);

            bool f_bAll = p_strAction.Contains(" all ");
            string f_strHandled = f_bAll ? "1,2" : "2";
            for (int f_iKind = 0; f_iKind < m_strKinds.GetLength(0); f_iKind++)
            {
                string f_strFolder = m_strKinds[f_iKind, 0], f_strKind = m_strKinds[f_iKind, 1];
                if (p_strMovedTo != null)
                {
                    Assert.Equal(f_bAll ? "odd" : "1,odd", Marks(f_strFolder, f_strKind));
                    Assert.Equal(f_strHandled, Marks(p_strMovedTo, f_strKind));
                }
                else
                {
                    Assert.Equal("1,2,odd", Marks(f_strFolder, f_strKind));
                }
                // Only the items kept as they are count as exported, not the copies handled.
                Assert.Equal(f_bAll ? 1 : 2, Exported(f_iKind));
            }
            Assert.Equal(f_bAll ? 12 : 6, m_lstDuplicates.Count);

            foreach (XElement f_objMail in Items("Inbox", "Mail").Concat(Items(p_strMovedTo ?? "Inbox", "Mail").Except(Items("Inbox", "Mail"))))
            {
                bool f_bHandled = f_strHandled.Split(',').Contains((string)f_objMail.Attribute("Categories"));
                bool f_bFlag = f_bHandled && p_strAction.StartsWith("Put flag");
                Assert.Equal(f_bFlag ? DateTime.Today.ToString("s") : null, (string)f_objMail.Attribute("FlagDueBy"));
                Assert.Equal(f_bFlag ? "olFlagMarked" : null, (string)f_objMail.Attribute("FlagStatus"));
                if (f_bHandled && p_strAction.StartsWith("Mark"))
                {
                    DateTime f_dtExpiry = DateTime.Parse((string)f_objMail.Attribute("ExpiryTime"));
                    Assert.InRange(f_dtExpiry, f_dtStart, DateTime.Now);
                }
                else
                {
                    Assert.Null(f_objMail.Attribute("ExpiryTime"));
                }
            }
        }

        [Fact]
        public void KeysAreComparedWithTheSizeAlreadySetAndNonLatinBodiesKeepTheirCharacters()
        {
            // Mails 1 and 2 are copies; "ru1" and "ru2" differ only in their Cyrillic bodies of one length.
            long f_lMax = MessageClass.Max_sizeSupportedByOutlook;
            MessageClass.SetMaxPSTFileSize = true;
            MessageClass.Max_sizeSupportedByOutlook = 50;
            try
            {
                Run(KEEP_DELETE, false, null, "cyrillic_dups.pst");
            }
            finally
            {
                MessageClass.SetMaxPSTFileSize = false;
                MessageClass.Max_sizeSupportedByOutlook = f_lMax;
            }

            Assert.Equal("1,ru1,ru2", Marks("Inbox", "Mail"));
            Assert.Single(m_lstDuplicates);
        }

        [Fact]
        public void JournalItemsAreComparedOnTheirEntryTypeWhenItIsChosen()
        {
            // Copies "1" and "2" are phone calls; "odd" is a meeting, at another time that is not compared here.
            try
            {
                Run(KEEP_DELETE, false, d => { MessageClass.Journal_Start = false; MessageClass.Journal_EntryType = true; });
            }
            finally
            {
                MessageClass.Journal_Start = true;
                MessageClass.Journal_EntryType = false;
            }

            Assert.Equal("1,odd", Marks("Journal", "JournalItem"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ItemsOfKindsNotComparedAreAllWritten(bool p_bRemovalOff)
        {
            // Either the criteria compare no kind, or "Remove duplicate items" is unticked.
            Run(KEEP_DELETE, false, d =>
            {
                if (p_bRemovalOff)
                    d.Get<CheckBox>("sysChbSkipDuplicateItems").Checked = false;
                else
                    MessageClass.Mail = MessageClass.Calendar = MessageClass.Contact = MessageClass.Task = MessageClass.Notes = MessageClass.Journal = false;
            });

            for (int f_iKind = 0; f_iKind < m_strKinds.GetLength(0); f_iKind++)
            {
                Assert.Equal("1,2,odd", Marks(m_strKinds[f_iKind, 0], m_strKinds[f_iKind, 1]));
            }
            Assert.Equal("3", Marks("Old", "Mail"));
            Assert.Empty(m_lstDuplicates);
        }
    }
}
