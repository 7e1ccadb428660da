/*
 * Checks the start and end dates picked in the form and passes them to the subscribers of
 * EventAddDateRange. The form keeps no list of ranges itself. Times of day are dropped, so only
 * calendar dates are compared and passed on.
 */
using System;
using System.Windows.Forms;
using SysFramework.Tools;
using RalvoVik.Classes;

namespace RalvoVik.View
{
    /// <summary>
    /// Dialog that adds date ranges to the filter, one event per range added.
    /// </summary>
    public partial class DateRange : Form
    {
        #region Variables

        private static readonly log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("DateRange");
        const string CLASS_NAME = "DateRange";

        #endregion

        #region Delegates and Events

        /// <summary>
        /// Handlers always receive dates with the time set to midnight, and startDate is never
        /// later than endDate.
        /// </summary>
        public delegate void addDateRange(DateTime startDate, DateTime endDate);
        public event addDateRange EventAddDateRange;

        #endregion

        #region Constructor

        public DateRange()
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        /// <summary>
        /// The dialog stays open after each click, so pressing Add twice with the same dates raises
        /// the event twice.
        /// </summary>
        private void m_btnAdd_Click(object sender, EventArgs e)
        {
            const string METHOD_NAME = "m_btnAdd_Click";
            try
            {
                // Date drops the time of day. For example, 5 March 14:30 as start and 5 March
                // 09:00 as end become the same day and pass the check.
                DateTime l_dtStart = m_dtpStartDate.Value.Date;
                DateTime l_dtEnd = m_dtpEndDate.Value.Date;
                if (l_dtStart > l_dtEnd)
                {
                    SysUtil.ShowAlert(MessageClass.strAppTitle, "Start date must not be later than end date.", Choice.OK, IconType.Warning);
                    return;
                }
                // When no handler has subscribed, a valid click does nothing.
                if (EventAddDateRange != null)
                {
                    EventAddDateRange(l_dtStart, l_dtEnd);
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown by subscribers also end up here and are logged, not shown.
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME, ex);
            }
        }

        #endregion
    }
}
