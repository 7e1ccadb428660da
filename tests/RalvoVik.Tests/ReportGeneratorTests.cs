/*
 * These tests drive ReportGenerator only through IReport, always in the order GenerateReport with
 * the header columns, AddDetails once per row, then SaveReport, and then read back the files it
 * wrote. Each test gets a fresh temporary folder, and Dispose deletes that folder with everything
 * in it. The tests cover CSV contents, numbered names when a path is reused, PDF output with its
 * html removed, rows kept apart when two reports are open at once, and a failed save when no
 * converter can be found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelteNia;
using CDT.MailExaminerCommon;
using PrinoVexReport;
using Xunit;

namespace RalvoVik.Tests
{
    /// <summary>
    /// The report generator as BatchOSTManager uses it: GenerateReport, AddDetails, SaveReport through IReport.
    /// </summary>
    public class ReportGeneratorTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens. xUnit builds a new instance for
        /// every test, so no two tests share a folder.
        /// </summary>
        private readonly string m_strDir = Path.Combine(Path.GetTempPath(), "rg" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(m_strDir, true);
        }

        /// <summary>
        /// Only the file name, format and type vary between tests. The source and destination are
        /// fixed, and every path sits under the temporary folder.
        /// </summary>
        private ReportDetails Details(string p_strName, m_ReportFormat p_objFormat, ReportType p_objType)
        {
            return new ReportDetails { m_reportPath = Path.Combine(m_strDir, p_strName), m_format = p_objFormat, m_ReportType = p_objType, m_Source = "a.pst", m_Destination = m_strDir };
        }

        [Fact]
        public void CsvReportHoldsHeaderAndEveryRowAndASecondReportGetsANumberedName()
        {
            IReport f_objReport = new ReportGenerator();
            ReportDetails f_objFirst = Details("r.csv", m_ReportFormat.CSV, ReportType.EWSCloudReport);
            f_objReport.GenerateReport(f_objFirst, new List<string> { "Folder", "Items" });
            f_objReport.AddDetails(f_objFirst, new List<string> { "Inbox", "3" });
            f_objReport.AddDetails(f_objFirst, new List<string> { "Calendar", "1" });
            f_objReport.SaveReport(f_objFirst);

            // The header comes first and the rows follow in the order AddDetails received them.
            // Columns are joined by plain commas, with no quoting for these values.
            Assert.Equal(new[] { "Folder,Items", "Inbox,3", "Calendar,1" }, File.ReadAllLines(f_objFirst.m_reportPath));

            // This asks for the same name again while r.csv already exists.
            ReportDetails f_objSecond = Details("r.csv", m_ReportFormat.CSV, ReportType.EWSCloudReport);
            f_objReport.GenerateReport(f_objSecond, new List<string> { "Folder", "Items" });
            // GenerateReport rewrites m_reportPath on the ReportDetails it is given, so the test
            // reads the chosen name back from that object. The first clash becomes "r(1).csv".
            Assert.Equal(Path.Combine(m_strDir, "r(1).csv"), f_objSecond.m_reportPath);
        }

        [Fact]
        public void PdfReportEndsAsAPdfFileAndItsHtmlIsGone()
        {
            IReport f_objReport = new ReportGenerator();
            // The name lies inside an "Export Report" subfolder of the temporary folder.
            ReportDetails f_objDetails = Details("Export Report" + Path.DirectorySeparatorChar + "r.pdf", m_ReportFormat.PDF, ReportType.EWSCloudReport);
            f_objReport.GenerateReport(f_objDetails, new List<string> { "Folder", "Items" });
            f_objReport.AddDetails(f_objDetails, new List<string> { "Inbox", "3" });
            f_objReport.SaveReport(f_objDetails);

            byte[] f_bytPdf = File.ReadAllBytes(f_objDetails.m_reportPath);
            // A PDF file begins with the ASCII signature "%PDF".
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(f_bytPdf, 0, 4));
            // The whole tree under the current directory is searched, so a leftover intermediate
            // "r.html" anywhere below it fails the test.
            Assert.Empty(Directory.GetFiles(Environment.CurrentDirectory, "r.html", SearchOption.AllDirectories));

            // Saved again, as closing after the run does, the PDF stays as it is.
            f_objReport.SaveReport(f_objDetails);
            Assert.Equal(f_bytPdf, File.ReadAllBytes(f_objDetails.m_reportPath));
        }

        [Fact]
        public void FailureAndDuplicateReportsKeepTheirRowsInTheirOwnFiles()
        {
            IReport f_objReport = new ReportGenerator();
            ReportDetails f_objFail = Details("fail.csv", m_ReportFormat.CSV, ReportType.FailReport);
            ReportDetails f_objDuplicate = Details("dup.csv", m_ReportFormat.CSV, ReportType.DuplicateReport);
            f_objReport.GenerateReport(f_objFail, new List<string> { "Folder Path", "Type", "Subject" });
            f_objReport.GenerateReport(f_objDuplicate, new List<string> { "FileName", "FolderName", "Subject", "Sender Address" });
            f_objReport.AddDetails(f_objDuplicate, new List<string> { "a.pst", "Inbox", "Budget", "bob@example.com" });
            // Eleven failure rows are added between the two duplicate rows to check that rows do
            // not leak from one open report into the other.
            for (int i = 0; i < 11; i++)
                f_objReport.AddDetails(f_objFail, new List<string> { "Inbox", "Mail", "Failed " + i });
            f_objReport.AddDetails(f_objDuplicate, new List<string> { "a.pst", "Inbox", "Plan", "eve@example.com" });
            f_objReport.SaveReport(f_objFail);
            f_objReport.SaveReport(f_objDuplicate);

            string[] f_strFail = File.ReadAllLines(f_objFail.m_reportPath);
            string[] f_strDuplicate = File.ReadAllLines(f_objDuplicate.m_reportPath);
            // 12 is the header plus the 11 failure rows.
            Assert.Equal(12, f_strFail.Length);
            Assert.All(f_strFail.Skip(1), l => Assert.StartsWith("Inbox,Mail,Failed", l));
            Assert.Equal(new[] { "FileName,FolderName,Subject,Sender Address", "a.pst,Inbox,Budget,bob@example.com", "a.pst,Inbox,Plan,eve@example.com" }, f_strDuplicate);
        }

        [Fact]
        public void PdfReportThatCannotBeConvertedIsNotSaved()
        {
            IReport f_objReport = new ReportGenerator();
            ReportDetails f_objDetails = Details("r.pdf", m_ReportFormat.PDF, ReportType.EWSCloudReport);
            f_objReport.GenerateReport(f_objDetails, new List<string> { "Folder", "Items" });
            f_objReport.AddDetails(f_objDetails, new List<string> { "Inbox", "3" });
            // PATH is saved so that it can be restored afterwards.
            string f_strPath = Environment.GetEnvironmentVariable("PATH");
            // No converter can be found.
            Environment.SetEnvironmentVariable("PATH", m_strDir);
            try
            {
                // SaveReport reports the failed conversion by returning false rather than
                // throwing.
                Assert.False(f_objReport.SaveReport(f_objDetails));
            }
            finally
            {
                // PATH is restored in the finally block so that the change never outlives this
                // test, even when the assertion fails.
                Environment.SetEnvironmentVariable("PATH", f_strPath);
            }
        }
    }
}
