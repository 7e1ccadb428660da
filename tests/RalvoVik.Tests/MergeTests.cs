using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace RalvoVik.Tests
{
    public class MergeTests : IDisposable
    {
        private readonly string m_strDest = Path.Combine(Path.GetTempPath(), "merge" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(m_strDest))
                Directory.Delete(m_strDest, true);
        }

        /// <summary>Adds the files, scans them (Next), picks the destination and goes to the filter tab.</summary>
        private FormDriver ScanAndSelect(params string[] p_strFiles)
        {
            FormDriver f_objDriver = new FormDriver();
            foreach (string f_strFile in p_strFiles)
                f_objDriver.Form.m_objMainFormPresenter.AddFile(Path.GetFullPath(Path.Combine("Data", f_strFile)));
            f_objDriver.Click("btnNext_Click");
            f_objDriver.WaitUntil(() => !f_objDriver.Get<bool>("m_folderprocess"));
            f_objDriver.Get<TextBox>("txtdestMergeNew").Text = m_strDest;
            f_objDriver.Form.m_DestinationPath = m_strDest;
            f_objDriver.Click("btnselectNext_Click");
            return f_objDriver;
        }

        private void Start(FormDriver p_objDriver)
        {
            p_objDriver.Click("btnNextafterFilter_Click");
            p_objDriver.WaitUntil(() => p_objDriver.Get<Button>("btnstop").Text == "Close");
        }

        private static List<XElement> Items(string p_strFile, string p_strFolder)
        {
            return XDocument.Load(p_strFile).Descendants("Folder").Where(f => (string)f.Attribute("Name") == p_strFolder).SelectMany(f => f.Elements().Where(e => e.Name != "Folder")).ToList();
        }

        [Fact]
        public void MergeKeepsOneCopyOfEachDuplicateAndWritesReports()
        {
            using (FormDriver f_objDriver = ScanAndSelect("a.pst", "b.pst"))
            {
                Assert.True(f_objDriver.Form.tveFolderList.Nodes.Count > 0);
                f_objDriver.Get<ComboBox>("comboBoxMultipleAction").SelectedItem = "Permanently Delete duplicates & keep one copy";
                Start(f_objDriver);

                string f_strOut = Path.Combine(m_strDest, "a.pst");
                Assert.True(File.Exists(f_strOut), string.Join(" | ", f_objDriver.Alerts) + " :: " + string.Join(",", Directory.GetFileSystemEntries(Path.GetTempPath(), "*", SearchOption.AllDirectories).Where(p => p.Contains(Path.GetFileName(m_strDest)))));
                Assert.Equal(2, Items(f_strOut, "Inbox").Count);
                Assert.Contains("Duplicate Removed successfully.", f_objDriver.Alerts);
            }
        }
    }
}
