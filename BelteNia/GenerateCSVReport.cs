using System;
using System.Collections.Generic;
using CDT;
using System.Data;
using System.IO;
using System.Text;
using Logger;

namespace BelteNia
{
    class GenerateCSVReport
    {
        #region PublicVariables
        public static ExceptionLogger m_objLogFile = new ExceptionLogger("ReportGenerator");
        #endregion

        #region PublicFunctions
        /// <summary>
        /// This function Converts Datatable to CSV and writes it to file
        /// </summary>
        public bool SaveReport(string p_reportPath, DataTable p_dataTable)
        {
            bool retVal = false;
            StringBuilder sb = null;
            try
            {
                if (!string.IsNullOrEmpty(p_reportPath))
                {
                    sb = new StringBuilder();
                    // Each row goes on its own line, led by a newline so it follows the header
                    // line, which is written without a trailing newline. Values are separated by
                    // commas, as in the header.
                    foreach (DataRow dataRow in p_dataTable.Rows)
                    {
                        sb.AppendLine();
                        for (int i = 0; i < p_dataTable.Columns.Count; i++)
                        {
                            // A value holding a comma, quote or line break is quoted, with its
                            // quotes doubled, so it stays one column.
                            string l_value = dataRow[i].ToString();
                            if (l_value.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) >= 0)
                                l_value = "\"" + l_value.Replace("\"", "\"\"") + "\"";
                            sb.Append((i > 0 ? "," : "") + l_value);
                        }
                    }
                    // Opened in append mode so that each batch adds to the header and earlier
                    // batches rather than replacing them.
                    StreamWriter stremWriter = new StreamWriter(p_reportPath, true);
                    stremWriter.Write(sb.ToString());
                    stremWriter.Flush();
                    stremWriter.Close();
                    retVal = true;
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError("GenerateCSVReport", "SaveReport", exp);
            }
            finally
            {
                sb = null;
            }
            return retVal;
        }

        /// <summary>
        /// This function Generates Report in the form of CSV at specified file path 
        /// </summary>
        /// <param name="p_reportPath">File path where file should be created</param>
        /// <returns>Returns true on Success and False on error</returns>
        public bool GenerateReport(string p_reportPath, List<string> p_ColumnNames)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                if (!string.IsNullOrEmpty(p_reportPath))
                {
                    foreach (string p_ColumnName in p_ColumnNames)
                    {
                        sb.Append(p_ColumnName + ",");
                    }
                    // Opened in overwrite mode, so this must run before any SaveReport call on the
                    // same path, or the batches already written are lost.
                    StreamWriter stremWriter = new StreamWriter(p_reportPath, false);
                    stremWriter.Write(sb.ToString().TrimEnd(new char[] { ',' }));
                    stremWriter.Flush();
                    stremWriter.Close();
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError("GenerateCSVReport", "GenerateReport", exp);
                return false;
            }
            return true;
        }
        #endregion
    }
}
