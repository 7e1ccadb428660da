/*
 * The main form is started through FormDriver, which checks the demo title, then one readable data
 * file and one broken data file are added through the presenter. Only the readable file may reach
 * the grid, with its full path and its size.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace RalvoVik.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainFormStartsAsDemoAndAddsDataFilesButNotOthers()
        {
            using (FormDriver f_objDriver = new FormDriver())
            {
                Assert.EndsWith(" - Demo Version", f_objDriver.Form.Text);
                string f_strGood = Path.GetFullPath(Path.Combine("Data", "a.pst"));
                string f_strBad = Path.GetFullPath(Path.Combine("Data", "broken.pst"));
                f_objDriver.Form.m_objMainFormPresenter.AddFile(f_strGood);
                f_objDriver.Form.m_objMainFormPresenter.AddFile(f_strBad);
                f_objDriver.Pump(300);

                DataGridView f_objGrid = f_objDriver.Form.dataGridView_Display;
                Assert.Equal(1, f_objGrid.RowCount);
                Assert.Equal(f_strGood, f_objGrid.Rows[0].Cells[1].Value);
                // The size column holds whole kilobytes from integer division, so a file of 2047
                // bytes shows 1.
                Assert.Equal(new FileInfo(f_strGood).Length / 1024, (long)f_objGrid.Rows[0].Cells[2].Value);
            }
        }
    }
}
