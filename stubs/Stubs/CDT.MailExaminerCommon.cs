// Stand-in for the maker's common library (CDT.MailExaminerCommon): report details and types, and
// the item-kind filter, with only the members the program and its report generator use.
namespace CDT.MailExaminerCommon
{
    public enum m_ReportFormat { CSV, PDF }

    public enum ReportType
    {
        EWSCloudReport = 0,
        FailureReport,
        NameChangeReport,
        FailReport = FailureReport,
        DuplicateReport = NameChangeReport
    }

    public class ReportDetails
    {
        public string m_reportPath { get; set; }
        public m_ReportFormat m_format { get; set; }
        public ReportType m_ReportType { get; set; }
        public string m_Source { get; set; }
        public string m_Destination { get; set; }
    }

    public class CheckItemType
    {
        public bool bCkhMail { get; set; }
        public bool bCkhCalendar { get; set; }
        public bool bCkhTask { get; set; }
        public bool bCkhContact { get; set; }
        public bool bCkhDistList { get; set; }
        public bool bCkhNote { get; set; }
        public bool bCkhJournal { get; set; }
    }
}

namespace PrinoVexReport
{
    using System.Collections.Generic;
    using CDT.MailExaminerCommon;

    public interface IReport
    {
        bool GenerateReport(ReportDetails details, List<string> columnNames);
        bool AddDetails(ReportDetails details, List<string> values);
        bool SaveReport(ReportDetails details);
    }
}
