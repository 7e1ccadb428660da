/*
 * Builds a PDF report in two stages through an HTML file kept beside the target path.
 * GenerateReport starts that file with its styles, the Source and Destination lines and the header
 * cells. SaveReport with end false appends rows to it and may be called any number of times. A
 * final SaveReport with end true closes the markup and converts the file to the PDF, and when
 * conversion succeeds it deletes the HTML. Text placed in the markup is HTML-encoded, so a value
 * such as "a<b" shows as written.
 */
using System;
using System.Collections.Generic;
using CDT;
using System.Data;
using System.IO;
using System.Net;
using NReco.PdfGenerator;
using Logger;

namespace BelteNia
{
    class GeneratePDFReport
    {
        #region PublicVariables
        public static ExceptionLogger m_objLogFile = new ExceptionLogger("ReportGenerator");
        #endregion

        #region PublicFunctions
        /// <summary>
        /// Starts the HTML file afresh, deleting any copy left from an earlier run so its rows
        /// cannot leak into this report. The table is left open for SaveReport to fill. An empty
        /// report path writes nothing and still returns true.
        /// </summary>
        internal bool GenerateReport(CDT.MailExaminerCommon.ReportDetails p_reportDetails, List<string> p_ColumnNames)
        {
            string l_filepath = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(p_reportDetails.m_reportPath))
                {
                    // The rows gather in an HTML file beside the report, for example
                    // "D:\Out\Job1\r.pdf" gathers in "D:\Out\Job1\r.html".
                    l_filepath = GetHtmlPath(p_reportDetails);
                    if (File.Exists(l_filepath))
                    {
                        File.Delete(l_filepath);
                    }
                    StreamWriter stremWriter = new StreamWriter(l_filepath);
                    string l_Tablebody = string.Empty;
                    l_Tablebody += "<html><style type=text/css>";
                    l_Tablebody += "table {page-break-inside:auto;table-layout: fixed; width:100px}";
                    l_Tablebody += "tr{ page-break-inside:avoid; page-break-after:auto }";
                    l_Tablebody += "th,td {width: 100px; word-wrap: break-word; font-family: Arial; font-size: 15 pt;}</style>";
                    l_Tablebody = l_Tablebody + "<body style=font-family: Arial; font-size: 30><b><p> Source      :  " + WebUtility.HtmlEncode(p_reportDetails.m_Source) + "</p><p>Destination :  " + WebUtility.HtmlEncode(p_reportDetails.m_Destination) + "</p></b>";
                    l_Tablebody += "<table border=1 cellpadding=2 cellspacing=0>";
                    l_Tablebody += "<col width=400>";
                    // SaveReport writes row cells by column index, so they line up under these
                    // headers only when the names come in the same order as the table's columns.
                    foreach (string l_ColumnName in p_ColumnNames)
                    {
                        l_Tablebody = l_Tablebody + "<th>" + WebUtility.HtmlEncode(l_ColumnName) + "</th>";
                    }
                    stremWriter.Write(l_Tablebody);
                    stremWriter.Close();
                    stremWriter = null;
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError("GeneratePDFReport", "GenerateReport", exp);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Each row becomes a table row, one cell per column, and is appended to the HTML file.
        /// With end true the result also depends on the conversion. An empty report path does
        /// nothing and returns true.
        /// </summary>
        public bool SaveReport(CDT.MailExaminerCommon.ReportDetails p_reportDetails, DataTable p_dataTable, bool end=false)
        {
            string l_Tablebody = string.Empty;
            string l_filepath = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(p_reportDetails.m_reportPath))
                {
                    l_filepath = GetHtmlPath(p_reportDetails);
                    // A report already converted has no HTML file left, and closing it again would
                    // replace its PDF with an empty one.
                    if (end && !File.Exists(l_filepath))
                    {
                        return true;
                    }
                    foreach (DataRow l_dataRow in p_dataTable.Rows)
                    {
                        l_Tablebody += "<tr>";
                        for (int index = 0; index < p_dataTable.Columns.Count; index++)
                        {
                            l_Tablebody = l_Tablebody + "<td>" + WebUtility.HtmlEncode(l_dataRow[index].ToString()) + "</td>";
                        }
                        l_Tablebody += "</tr>";
                    }
                    // Append mode keeps the header and the rows written before. If the HTML file
                    // is missing, it is created holding only these rows.
                    StreamWriter stremWriter = new StreamWriter(l_filepath,true);
                    if (end)
                    {
                        l_Tablebody += "</table></body></html>";
                        stremWriter.Write(l_Tablebody);
                        stremWriter.Close();
                        // A failed conversion leaves the HTML file in place, so a later call with
                        // end true finds it and tries again.
                        if (!ConvertHTMLtoPDF(l_filepath, p_reportDetails.m_reportPath))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        stremWriter.Write(l_Tablebody);
                        stremWriter.Close();
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError("GeneratePDFReport", "SaveReport", exp);
                return false;
            }
            return true;
        }

        private string GetHtmlPath(CDT.MailExaminerCommon.ReportDetails p_reportDetails)
        {
            return Path.ChangeExtension(p_reportDetails.m_reportPath, ".html");
        }

        /// <summary>
        /// A conversion failure is logged and returns false, and the HTML file is then left on
        /// disk.
        /// </summary>
        private bool ConvertHTMLtoPDF(string p_temp_htmlPath, string p_pdfReportPath)
        {
            try
            {
                HtmlToPdfConverter l_pdfConvertor = new HtmlToPdfConverter();

                PageMargins l_pageMrgin = new PageMargins();
                // Only the top and bottom margins are set, so left and right keep the converter's
                // defaults.
                l_pageMrgin.Top = 10;
                l_pageMrgin.Bottom = 10;

                l_pdfConvertor.Margins = l_pageMrgin;
                l_pdfConvertor.Orientation = PageOrientation.Portrait;
                // The null second argument means no cover page is added.
                l_pdfConvertor.GeneratePdfFromFile(p_temp_htmlPath, null, p_pdfReportPath);
                // The HTML is deleted only after the PDF has been written. Its absence is what
                // makes a later SaveReport with end true return at once.
                if (File.Exists(p_temp_htmlPath))
                {
                    File.Delete(p_temp_htmlPath);
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError("GeneratePDFReport", "ConvertHTMLtoPDF", exp);
                return false;
            }
            return true;
        }

        #endregion
    }
}
