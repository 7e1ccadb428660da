/*
 * Accepts report rows through IReport, buffers them by report type in DataTables and writes them
 * out in batches as CSV or PDF. GenerateReport must come first: it picks a free file name, stores
 * it back into the ReportDetails, starts the output file with its header and builds the empty
 * table for that report type. AddDetails adds a row and may flush that table once it passes a size
 * threshold. IReport SaveReport then writes what is left and, for PDF, finishes the document. The
 * three tables are the state shared across these calls, so one instance holds one live report per
 * type at a time.
 */
using System;
using System.Collections.Generic;
using CDT;
using System.IO;
using System.Data;
using PrinoVexReport;
using CDT.MailExaminerCommon;
using Logger;

namespace BelteNia
{
    public class ReportGenerator : IReport
    {
        #region Private Variables
        public static ExceptionLogger m_objLogFile = new ExceptionLogger("ReportGenerator");
        /// <summary>
        /// These hold the buffered rows for each report type. Each is null until GenerateReport has
        /// run for that type, and a new GenerateReport for the same type replaces it, dropping any
        /// rows not yet written.
        /// </summary>
        private DataTable m_ExportReportTable;
        private DataTable m_FailureReportTable;
        private DataTable m_NameChangeRepportTable;
        #endregion

        #region Public Functions
        /// <summary>
        /// The path is made unique first and written back into p_reportDetails. Later AddDetails
        /// and SaveReport calls must reuse this same object so that they write to the renamed file.
        /// Returns false when no path could be made or the report file could not be created.
        /// </summary>
        bool IReport.GenerateReport(ReportDetails p_reportDetails, List<string> p_ColumnNames)
        {
            string FilePath = string.Empty;
            bool retVal = false;

            try
            {
                // A null result, from an empty path or an error, is still stored and passed on.
                // The writers then skip creating a file, and the final check below returns false.
                FilePath = GetFileNameifAlreadyExists(p_reportDetails.m_reportPath);
                p_reportDetails.m_reportPath = FilePath;
                // A format other than CSV or PDF creates no file and leaves retVal false.
                switch (p_reportDetails.m_format)
                {
                    case m_ReportFormat.CSV:
                        {
                            GenerateCSVReport l_objGenerateCSVReport = new GenerateCSVReport();
                            retVal = l_objGenerateCSVReport.GenerateReport(FilePath, p_ColumnNames);
                        }
                        break;
                    case m_ReportFormat.PDF:
                        {
                            GeneratePDFReport l_objGeneratePDFReport = new GeneratePDFReport();
                            retVal = l_objGeneratePDFReport.GenerateReport(p_reportDetails, p_ColumnNames);
                        }
                        break;
                }
                // The table is built even when the file could not be created, so later AddDetails
                // calls for this type still find a table.
                InitializeDataTable(p_reportDetails, p_ColumnNames);
            }
            catch (System.Exception exp)
            {
                m_objLogFile.LogError("ReportGenerator", "GenerateReport", exp);
                return false;
            }
            // Both checks are needed because the writers return true when given no path. For
            // example, a null path from the renaming step gives retVal true but a false result.
            return retVal && !string.IsNullOrEmpty(FilePath);
        }

        /// <summary>
        /// Creates a fresh table for the given report type with one column per name, in list order,
        /// which is the order AddDetails fills and the writers print. A report type outside the
        /// three handled leaves all tables untouched. A repeated column name throws and is logged,
        /// and the table keeps the columns added before it.
        /// </summary>
        private void InitializeDataTable(ReportDetails p_reportDetails, List<string> p_ColumnNames)
        {
            try
            {
                switch (p_reportDetails.m_ReportType)
                {
                    case ReportType.EWSCloudReport:
                        {
                            m_ExportReportTable = new DataTable();
                            foreach (string l_ColumnName in p_ColumnNames)
                            {
                                m_ExportReportTable.Columns.Add(l_ColumnName);
                            }
                            break;
                        }
                    case ReportType.FailureReport:
                        {
                            m_FailureReportTable = new DataTable();
                            foreach (string l_ColumnName in p_ColumnNames)
                            {
                                m_FailureReportTable.Columns.Add(l_ColumnName);
                            }
                            break;
                        }
                    case ReportType.NameChangeReport:
                        {
                            m_NameChangeRepportTable = new DataTable();
                            foreach (string l_ColumnName in p_ColumnNames)
                            {
                                m_NameChangeRepportTable.Columns.Add(l_ColumnName);
                            }
                            break;
                        }
                }
            }
            catch (System.Exception exp)
            {
                m_objLogFile.LogError("ReportGenerator", "InitializeDataTable", exp);
            }
        }

        /// <summary>
        /// This is the final flush, which writes whatever rows remain, whatever their count. Unlike
        /// the private SaveReport, it clears the table even when the write returns false, so those
        /// rows are not kept. For PDF it passes end true, which closes the HTML and converts it,
        /// and any format other than CSV takes that branch. A report type whose table was never
        /// built ends in the catch, which logs and returns false.
        /// </summary>
        bool IReport.SaveReport(ReportDetails p_reportDetails)
        {
            bool retVal = false;
            try
            {
                if (p_reportDetails.m_format == m_ReportFormat.CSV)
                {
                    GenerateCSVReport l_objGenerateCSVReport = new GenerateCSVReport();
                    switch (p_reportDetails.m_ReportType)
                    {
                        case ReportType.EWSCloudReport:
                            {
                                retVal = l_objGenerateCSVReport.SaveReport(p_reportDetails.m_reportPath, m_ExportReportTable);
                                m_ExportReportTable.Clear();
                                break;
                            }
                        case ReportType.FailureReport:
                            {
                                retVal = l_objGenerateCSVReport.SaveReport(p_reportDetails.m_reportPath, m_FailureReportTable);
                                m_FailureReportTable.Clear();
                                break;
                            }
                        case ReportType.NameChangeReport:
                            {
                                retVal = l_objGenerateCSVReport.SaveReport(p_reportDetails.m_reportPath, m_NameChangeRepportTable);
                                m_NameChangeRepportTable.Clear();
                                break;
                            }
                    }
                }
                else
                {
                    GeneratePDFReport l_objGeneratePDFReport = new GeneratePDFReport();
                    switch (p_reportDetails.m_ReportType)
                    {
                        case ReportType.EWSCloudReport:
                            {
                                retVal = l_objGeneratePDFReport.SaveReport(p_reportDetails, m_ExportReportTable, true);
                                m_ExportReportTable.Clear();
                                break;
                            }
                        case ReportType.FailureReport:
                            {
                                retVal = l_objGeneratePDFReport.SaveReport(p_reportDetails, m_FailureReportTable, true);
                                m_FailureReportTable.Clear();
                                break;
                            }
                        case ReportType.NameChangeReport:
                            {
                                retVal = l_objGeneratePDFReport.SaveReport(p_reportDetails, m_NameChangeRepportTable, true);
                                m_NameChangeRepportTable.Clear();
                                break;
                            }
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError("ReportGenerator", "SaveReport", exp);
                m_objLogFile.LogError("ReportGenerator", "SaveReport", exp.StackTrace);
            }
            return retVal;
        }

        /// <summary>
        /// Values in p_records are taken by position, one per column, and extra values are ignored.
        /// A list shorter than the columns throws before the row is added, so nothing is stored and
        /// false is returned, as it is when GenerateReport has not built this type's table. A true
        /// result covers only adding the row: a failed flush leaves the rows buffered and does not
        /// change it. A report type outside the three handled adds nothing and still returns true.
        /// </summary>
        bool IReport.AddDetails(ReportDetails p_reportDetails, List<string> p_records)
        {
            try
            {
                if (p_reportDetails.m_ReportType == ReportType.EWSCloudReport)
                {
                    DataRow l_dataRow = m_ExportReportTable.NewRow();
                    for (int l_column = 0; l_column < m_ExportReportTable.Columns.Count; l_column++)
                    {
                        l_dataRow[l_column] = p_records[l_column];
                    }
                    m_ExportReportTable.Rows.Add(l_dataRow);
                }
                else if (p_reportDetails.m_ReportType == ReportType.FailureReport)
                {
                    DataRow l_dataRow = m_FailureReportTable.NewRow();
                    for (int l_column = 0; l_column < m_FailureReportTable.Columns.Count; l_column++)
                    {
                        l_dataRow[l_column] = p_records[l_column];
                    }
                    m_FailureReportTable.Rows.Add(l_dataRow);
                }
                else if (p_reportDetails.m_ReportType == ReportType.NameChangeReport)
                {
                    DataRow l_dataRow = m_NameChangeRepportTable.NewRow();
                    for (int l_column = 0; l_column < m_NameChangeRepportTable.Columns.Count; l_column++)
                    {
                        l_dataRow[l_column] = p_records[l_column];
                    }
                    m_NameChangeRepportTable.Rows.Add(l_dataRow);
                }
                // Flushes the table of this report once it is past its threshold.
                SaveReport(p_reportDetails);
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError("ReportGenerator", "AddDetails", exp);
                m_objLogFile.LogError("ReportGenerator", "AddDetails", exp.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Flush thresholds: for CSV, more than 10 rows for export and failure, and at least 1 for
        /// name change; for PDF, more than 50 rows. Only the table of p_reportDetails' report type
        /// is written, and it is cleared only once written, so rows whose write failed are kept for
        /// the next flush.
        /// </summary>
        private void SaveReport(ReportDetails p_reportDetails)
        {
            try
            {
                // A format other than CSV or PDF writes nothing here, so its rows only accumulate
                // until the final SaveReport.
                switch (p_reportDetails.m_format)
                {
                    case m_ReportFormat.CSV:
                        {
                            GenerateCSVReport l_objGenerateCSVReport = new GenerateCSVReport();
                            // For example, the 11th buffered export row triggers the write of all
                            // 11 rows. If that write fails they stay, and the next call tries
                            // again with 12.
                            if (p_reportDetails.m_ReportType == ReportType.EWSCloudReport && m_ExportReportTable != null && m_ExportReportTable.Rows.Count > 10)
                            {
                                bool retVal = l_objGenerateCSVReport.SaveReport(p_reportDetails.m_reportPath, m_ExportReportTable);
                                if (retVal)
                                    m_ExportReportTable.Clear();
                            }
                            if (p_reportDetails.m_ReportType == ReportType.FailureReport && m_FailureReportTable != null && m_FailureReportTable.Rows.Count > 10)
                            {
                                bool retVal = l_objGenerateCSVReport.SaveReport(p_reportDetails.m_reportPath, m_FailureReportTable);
                                if (retVal)
                                    m_FailureReportTable.Clear();
                            }
                            // Any non-empty table qualifies, so name-change rows are written on
                            // every call, one row at a time.
                            if (p_reportDetails.m_ReportType == ReportType.NameChangeReport && m_NameChangeRepportTable != null && m_NameChangeRepportTable.Rows.Count >= 1)
                            {
                                bool retVal = l_objGenerateCSVReport.SaveReport(p_reportDetails.m_reportPath, m_NameChangeRepportTable);
                                if (retVal)
                                    m_NameChangeRepportTable.Clear();
                            }
                            break;
                        }
                    case m_ReportFormat.PDF:
                        {
                            GeneratePDFReport l_objGeneratePDFReport = new GeneratePDFReport();

                            // A PDF flush passes end false, so rows go into the open HTML table
                            // and conversion waits for the final IReport SaveReport. The 51st
                            // buffered row triggers the first write.
                            if (p_reportDetails.m_ReportType == ReportType.EWSCloudReport && m_ExportReportTable != null && m_ExportReportTable.Rows.Count > 50)
                            {
                                bool retVal = l_objGeneratePDFReport.SaveReport(p_reportDetails, m_ExportReportTable, false);
                                if (retVal)
                                    m_ExportReportTable.Clear();
                            }
                            if (p_reportDetails.m_ReportType == ReportType.FailureReport && m_FailureReportTable !=null && m_FailureReportTable.Rows.Count > 50)
                            {
                                bool retVal = l_objGeneratePDFReport.SaveReport(p_reportDetails, m_FailureReportTable, false);
                                if (retVal)
                                    m_FailureReportTable.Clear();
                            }
                            if (p_reportDetails.m_ReportType == ReportType.NameChangeReport && m_NameChangeRepportTable != null && m_NameChangeRepportTable.Rows.Count > 50)
                            {
                                bool retVal = l_objGeneratePDFReport.SaveReport(p_reportDetails, m_NameChangeRepportTable, false);
                                if (retVal)
                                    m_NameChangeRepportTable.Clear();
                            }
                            break;
                        }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError("ReportGenerator", "SaveReport", exp);
            }
        }

        /// <summary>
        /// Returns a path that does not yet exist, creating the directory if needed; a bare file
        /// name is taken in the current directory. For example,
        /// with r.csv and r(1).csv present, "D:\Out\r.csv" becomes "D:\Out\r(2).csv". Returns null
        /// for an empty input or on error.
        /// </summary>
        private string GetFileNameifAlreadyExists(string p_filepath)
        {
            string l_filepath = null;
            int i = 0;
            string l_DirectoryPath = string.Empty;
            string l_filename = string.Empty;
            string l_Extension = string.Empty;
            string l_newfilename = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(p_filepath))
                {
                    l_DirectoryPath = Path.GetDirectoryName(Path.GetFullPath(p_filepath));
                    // Creating the directory here lets the writers open the new file directly.
                    if (!Directory.Exists(l_DirectoryPath))
                    {
                        Directory.CreateDirectory(l_DirectoryPath);
                    }
                    l_filename = Path.GetFileNameWithoutExtension(p_filepath);
                    // Only the name part is cleaned. The directory part and the extension are used
                    // as given.
                    l_filename = RemoveInvalidCharsFromFileName(l_filename);
                    l_Extension = Path.GetExtension(p_filepath);
                    l_newfilename = l_filename;
                    l_filepath = l_filename;
                    // Any trailing backslash is trimmed before one is added, so a directory ending
                    // in a separator is not probed with a doubled one. The counter starts at 1 and
                    // only rises, so the first free suffix is taken.
                    while (File.Exists(l_DirectoryPath.TrimEnd(new char[] { '\\' }) + "\\" + l_newfilename + l_Extension))
                    {
                        i++;
                        l_newfilename = l_filename + "(" + i.ToString() + ")";
                    }
                    l_filepath = l_DirectoryPath + Path.DirectorySeparatorChar + l_newfilename + l_Extension;
                }
            }
            catch (System.Exception exp)
            {
                m_objLogFile.LogError("ReportGenerator", "GetFileNameifAlreadyExists", exp);
            }
            return l_filepath;
        }

        /// <summary>
        /// Replaces each character listed by Path.GetInvalidFileNameChars with '_', so for example
        /// "a:b" becomes "a_b", and the rest of the name is left as it was. On an error, the name
        /// is returned with the replacements made so far.
        /// </summary>
        private string RemoveInvalidCharsFromFileName(string filename)
        {
            string sanitisedNamePart = filename;
            try
            {
                foreach (char invalidChar in Path.GetInvalidFileNameChars())
                {
                    sanitisedNamePart = sanitisedNamePart.Replace(invalidChar, '_');
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError("ReportGenerator", "RemoveInvalidCharsFromFileName", exp);
            }
            return sanitisedNamePart;
        }

        #endregion
    }
}
