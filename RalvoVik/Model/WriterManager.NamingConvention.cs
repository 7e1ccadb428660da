/*
 * Turns one mail item, appointment, journal entry, task or contact into a file name, and empties a
 * temporary folder tree. SelectNamingConvention reads the item together with the shared fields
 * m_ConventionIndex, m_NewConventionIndex, Count and m_FinalFolderPath, and leaves its answer in
 * m_NamingConv and the sender in m_NamingConvSender instead of returning them. A caller must
 * therefore read the field right after the call and before the next one. Every name built there
 * passes through ReplaceFileNameChars as the last step, while RemoveSpecialChars is the looser
 * cleaner for whole paths. ProcessTempPath recurses over a folder tree and has a catch at each
 * level.
 */
using System;
using System.Threading.Tasks;
using CDT.SysMessagingItems;
using System.IO;
using log4net;
using System.Windows.Forms;
using System.Security.Principal;
using SysStartUpHelper;
using SysFramework;
using System.Security.AccessControl;

namespace RalvoVik.Model
{
    public partial class WriterManager
    {
        /// <summary>
        /// Builds a file name for one item and stores it in m_NamingConv, which is the method's
        /// only output. p_NamingConvention chooses the item kind, and a convention index chooses
        /// the layout. The Mail and Contact branches read m_ConventionIndex, while Appointment,
        /// Journal and Task read m_NewConventionIndex. The type check uses exact GetType equality,
        /// so a subclass instance does not match. An unknown kind, a type that does not match, or a
        /// null Subject gives "No Subject", never the name from the previous call.
        /// </summary>
        public void SelectNamingConvention(object p_MailType, string p_NamingConvention)
        {
            // Used only in the log text of the catch below.
            string FUNCTION_NAME = "SelectNamingConvention";
            try
            {
                // Set first so that each call starts from the fallback; m_NamingConvSender is not
                // reset, so after a call that ends on the fallback it still holds an earlier
                // item's sender.
                m_NamingConv = "No Subject";
                // The switch compares the exact, case-sensitive text of p_NamingConvention, so
                // "mail" or any other text matches no case and keeps the fallback.
                switch (p_NamingConvention)
                {
                    case "Mail":

                        // p_MailType is read before any null test, so a null item throws here; the
                        // catch logs it and m_NamingConv stays "No Subject".
                        if (p_MailType.GetType() == typeof(Mail))
                        {
                            // A null Subject skips the whole layout switch, even layout 7, so
                            // Count does not advance for such a mail.
                            if (((Mail)p_MailType).Subject != null)
                            {
                                // Day, month and year are written with ToString and no padding.
                                // Day 5 and month 3 give "5" and "3", not "05" and "03", so names
                                // from different dates do not line up in width. Hour, minute and
                                // second are computed but no layout uses them.
                                string strDay = ((Mail)p_MailType).ReceivedDateTime.Day.ToString();
                                string strMonth = ((Mail)p_MailType).ReceivedDateTime.Month.ToString();
                                string strYear = ((Mail)p_MailType).ReceivedDateTime.Year.ToString();
                                string strHr = ((Mail)p_MailType).ReceivedDateTime.Hour.ToString();
                                string strMin = ((Mail)p_MailType).ReceivedDateTime.Minute.ToString();
                                string strSec = ((Mail)p_MailType).ReceivedDateTime.Second.ToString();

                                // m_NamingConv holds the subject and m_NamingConvSender holds the
                                // sender at this point. The "" tests below read these two fields.
                                // Empty and null are different here: a null SenderName is not
                                // equal to "", so it takes the last branch. In string
                                // concatenation a null adds nothing.
                                m_NamingConv = ((Mail)p_MailType).Subject;
                                m_NamingConvSender = ((Mail)p_MailType).SenderName;

                                // The cases below trace one mail with Subject "Report" and
                                // SenderName "Sales", received on 5 March 2021, which gives strDay
                                // "5", strMonth "3" and strYear "2021".
                                switch (m_ConventionIndex)
                                {
                                    case 0:
                                        // The subject is used as it stands, so "Re: Report" stays
                                        // here and becomes "Re_ Report" on Windows after the final
                                        // ReplaceFileNameChars step.
                                        m_NamingConv = ((Mail)p_MailType).Subject;
                                        // An empty subject gets the fixed text "NO SUBJECT". An
                                        // index outside 0 to 7 falls to default and gives "No
                                        // Subject" in a different case.
                                        if (m_NamingConv == "")
                                        {
                                            m_NamingConv = "NO SUBJECT";
                                        }
                                        break;

                                    case 1:
                                        // With an empty subject the name is only day_month_year,
                                        // for example "5_3_2021". Every other empty-subject mail
                                        // received that day gets the same name.
                                        if (m_NamingConv == "")
                                        {
                                            m_NamingConv = strDay + "_" + strMonth + "_" + strYear;
                                        }
                                        else
                                        {
                                            // Subject first, then day_month_year: the traced mail
                                            // gives "Report_5_3_2021". A subject "Q1/Q2" gives
                                            // "Q1_Q2_5_3_2021" after cleaning, so a replaced
                                            // character looks the same as a separator.
                                            m_NamingConv = ((Mail)p_MailType).Subject + "_" + strDay + "_" + strMonth + "_" + strYear;
                                        }

                                        break;

                                    case 2:
                                        // The test order matters: an empty subject is checked
                                        // before an empty sender. When both are empty, the first
                                        // branch gives "_2021_3_5", which starts with an
                                        // underscore.
                                        if (m_NamingConv == "")
                                        {
                                            // With an empty subject the sender leads: an
                                            // empty-subject mail from "Sales" gives
                                            // "Sales_2021_3_5".
                                            m_NamingConv = ((Mail)p_MailType).SenderName + "_" + strYear + "_" + strMonth + "_" + strDay;
                                        }
                                        else if (m_NamingConvSender == "")
                                        {
                                            // An empty sender with the traced subject gives
                                            // "Report_2021_3_5".
                                            m_NamingConv = ((Mail)p_MailType).Subject + "_" + strYear + "_" + strMonth + "_" + strDay;
                                        }
                                        else
                                        {
                                            // Sender, subject, then year_month_day gives
                                            // "Sales_Report_2021_3_5". A null SenderName also
                                            // takes this branch and gives "_Report_2021_3_5".
                                            m_NamingConv = ((Mail)p_MailType).SenderName + "_" + ((Mail)p_MailType).Subject + "_" + strYear + "_" + strMonth + "_" + strDay;
                                        }
                                        break;

                                    case 3:
                                        // Layout 3 puts the date first as day_month_year, then the
                                        // sender, then the subject. If the subject is empty, only
                                        // the sender follows the date.
                                        if (m_NamingConv == "")
                                        {
                                            // An empty-subject mail from "Sales" gives
                                            // "5_3_2021_Sales".
                                            m_NamingConv = strDay + "_" + strMonth + "_" + strYear + "_" + ((Mail)p_MailType).SenderName;
                                        }
                                        else if (m_NamingConvSender == "")
                                        {
                                            // An empty sender gives "5_3_2021_Report".
                                            m_NamingConv = strDay + "_" + strMonth + "_" + strYear + "_" + ((Mail)p_MailType).Subject;
                                        }
                                        else
                                        {
                                            // The traced mail gives "5_3_2021_Sales_Report"; a
                                            // null sender gives "5_3_2021__Report", with two
                                            // underscores in a row.
                                            m_NamingConv = strDay + "_" + strMonth + "_" + strYear + "_" + ((Mail)p_MailType).SenderName + "_" + ((Mail)p_MailType).Subject;
                                        }
                                        break;

                                    case 4:
                                        // Layout 4 is year_month_day, then the sender and the
                                        // subject. When the sender is empty, only the subject
                                        // follows the date, for example "2021_3_5_Report".
                                        if (m_NamingConv == "")
                                        {
                                            // An empty-subject mail from "Sales" gives
                                            // "2021_3_5_Sales".
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay + "_" + ((Mail)p_MailType).SenderName;
                                        }
                                        else if (m_NamingConvSender == "")
                                        {
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay + "_" + ((Mail)p_MailType).Subject;
                                        }
                                        else
                                        {
                                            // The traced mail gives "2021_3_5_Sales_Report"; a
                                            // null sender gives "2021_3_5__Report".
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay + "_" + ((Mail)p_MailType).SenderName + "_" + ((Mail)p_MailType).Subject;
                                        }
                                        break;

                                    case 5:
                                        // Layout 5 is month_day_year. In the full form the subject
                                        // comes before the sender, which is the reverse of layouts
                                        // 2 to 4.
                                        if (m_NamingConv == "")
                                        {
                                            // An empty-subject mail from "Sales" gives
                                            // "3_5_2021_Sales".
                                            m_NamingConv = strMonth + "_" + strDay + "_" + strYear + "_" + ((Mail)p_MailType).SenderName;
                                        }
                                        else if (m_NamingConvSender == "")
                                        {
                                            // An empty sender gives "3_5_2021_Report".
                                            m_NamingConv = strMonth + "_" + strDay + "_" + strYear + "_" + ((Mail)p_MailType).Subject;
                                        }
                                        else
                                        {
                                            // The traced mail gives "3_5_2021_Report_Sales"; a
                                            // null sender leaves a trailing underscore,
                                            // "3_5_2021_Report_".
                                            m_NamingConv = strMonth + "_" + strDay + "_" + strYear + "_" + ((Mail)p_MailType).Subject + "_" + ((Mail)p_MailType).SenderName;
                                        }
                                        break;

                                    case 6:
                                        // Layout 6 never uses the sender. An empty subject gives
                                        // only year_month_day.
                                        if (m_NamingConv == "")
                                        {
                                            // The traced date alone, "2021_3_5", is shared by
                                            // every empty-subject mail of that day under this
                                            // layout.
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay;
                                        }
                                        else
                                        {
                                            // The traced mail gives "2021_3_5_Report"; the sender
                                            // "Sales" plays no part.
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay + "_" + ((Mail)p_MailType).Subject;
                                        }
                                        break;

                                    case 7:
                                        // The post-increment means the name is the value of Count
                                        // before it goes up. Count starting at 0 gives "0", then
                                        // "1", and so on. Count is shared across calls and is not
                                        // reset here.
                                        m_NamingConv = (Count++).ToString();
                                        break;

                                    default:
                                        m_NamingConv = "No Subject";
                                        break;
                                }
                            }
                        }
                        // Also reached when the type check or the Subject test fails, which leaves
                        // the fallback set at the top.
                        break;

                    // Appointments, journal entries, tasks and contacts read ReceivedTime where
                    // Mail reads ReceivedDateTime; otherwise each builds the same layouts 0 to 6
                    // from its own Subject and SenderName.
                    case "Appointment":

                        // A Mail object passed with "Appointment" fails this check and keeps the
                        // fallback, so p_NamingConvention and the item's type must agree.
                        if (p_MailType.GetType() == typeof(AppointmentItem))
                        {
                            if (((AppointmentItem)p_MailType).Subject != null)
                            {
                                // The cases below trace an appointment with Subject "Review" and
                                // SenderName "Desk", received on 20 June 2024, which gives "20",
                                // "6" and "2024" without padding.
                                string strDay = ((AppointmentItem)p_MailType).ReceivedTime.Day.ToString();
                                string strMonth = ((AppointmentItem)p_MailType).ReceivedTime.Month.ToString();
                                string strYear = ((AppointmentItem)p_MailType).ReceivedTime.Year.ToString();
                                string strHr = ((AppointmentItem)p_MailType).ReceivedTime.Hour.ToString();
                                string strMin = ((AppointmentItem)p_MailType).ReceivedTime.Minute.ToString();
                                string strSec = ((AppointmentItem)p_MailType).ReceivedTime.Second.ToString();

                                m_NamingConv = ((AppointmentItem)p_MailType).Subject;
                                // Stored before the switch so that the "" tests on
                                // m_NamingConvSender see this item's sender and not an earlier
                                // one.
                                m_NamingConvSender = ((AppointmentItem)p_MailType).SenderName;

                                // This branch and the Journal and Task branches switch on
                                // m_NewConventionIndex, not m_ConventionIndex. Changing one index
                                // does not affect these kinds.
                                switch (m_NewConventionIndex)
                                {
                                    case 0:
                                        // The traced appointment gives "Review"; an empty subject
                                        // gives the upper-case "NO SUBJECT".
                                        m_NamingConv = ((AppointmentItem)p_MailType).Subject;
                                        if (m_NamingConv == "")
                                        {
                                            m_NamingConv = "NO SUBJECT";
                                        }
                                        break;

                                    case 1:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty-subject appointment of that day gives
                                            // "20_6_2024".
                                            m_NamingConv = strDay + "_" + strMonth + "_" + strYear;
                                        }
                                        else
                                        {
                                            // The traced appointment gives "Review_20_6_2024".
                                            m_NamingConv = ((AppointmentItem)p_MailType).Subject + "_" + strDay + "_" + strMonth + "_" + strYear;
                                        }
                                        break;

                                    case 2:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty-subject appointment from "Desk" gives
                                            // "Desk_2024_6_20".
                                            m_NamingConv = ((AppointmentItem)p_MailType).SenderName + "_" + strYear + "_" + strMonth + "_" + strDay;
                                        }
                                        else if (m_NamingConvSender == "")
                                        {
                                            // An empty sender gives "Review_2024_6_20".
                                            m_NamingConv = ((AppointmentItem)p_MailType).Subject + "_" + strYear + "_" + strMonth + "_" + strDay;
                                        }
                                        else
                                        {
                                            // The traced appointment gives
                                            // "Desk_Review_2024_6_20".
                                            m_NamingConv = ((AppointmentItem)p_MailType).SenderName + "_" + ((AppointmentItem)p_MailType).Subject + "_" + strYear + "_" + strMonth + "_" + strDay;
                                        }
                                        break;

                                    case 3:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty subject gives "20_6_2024_Desk".
                                            m_NamingConv = strDay + "_" + strMonth + "_" + strYear + "_" + ((AppointmentItem)p_MailType).SenderName;
                                        }
                                        else if (m_NamingConvSender == "")
                                        {
                                            // An empty sender gives "20_6_2024_Review".
                                            m_NamingConv = strDay + "_" + strMonth + "_" + strYear + "_" + ((AppointmentItem)p_MailType).Subject;
                                        }
                                        else
                                        {
                                            // The traced appointment gives
                                            // "20_6_2024_Desk_Review".
                                            m_NamingConv = strDay + "_" + strMonth + "_" + strYear + "_" + ((AppointmentItem)p_MailType).SenderName + "_" + ((AppointmentItem)p_MailType).Subject;
                                        }
                                        break;

                                    case 4:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty subject gives "2024_6_20_Desk".
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay + "_" + ((AppointmentItem)p_MailType).SenderName;
                                        }
                                        else if (m_NamingConvSender == "")
                                        {
                                            // An empty sender gives "2024_6_20_Review".
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay + "_" + ((AppointmentItem)p_MailType).Subject;
                                        }
                                        else
                                        {
                                            // The traced appointment gives
                                            // "2024_6_20_Desk_Review".
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay + "_" + ((AppointmentItem)p_MailType).SenderName + "_" + ((AppointmentItem)p_MailType).Subject;
                                        }
                                        break;

                                    case 5:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty subject gives "6_20_2024_Desk".
                                            m_NamingConv = strMonth + "_" + strDay + "_" + strYear + "_" + ((AppointmentItem)p_MailType).SenderName;
                                        }
                                        else if (m_NamingConvSender == "")
                                        {
                                            // An empty sender gives "6_20_2024_Review".
                                            m_NamingConv = strMonth + "_" + strDay + "_" + strYear + "_" + ((AppointmentItem)p_MailType).Subject;
                                        }
                                        else
                                        {
                                            // The traced appointment gives
                                            // "6_20_2024_Review_Desk", with the subject ahead of
                                            // the sender as in the Mail branch.
                                            m_NamingConv = strMonth + "_" + strDay + "_" + strYear + "_" + ((AppointmentItem)p_MailType).Subject + "_" + ((AppointmentItem)p_MailType).SenderName;
                                        }
                                        break;

                                    case 6:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty-subject appointment gives the date alone,
                                            // "2024_6_20".
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay;
                                        }
                                        else
                                        {
                                            // The traced appointment gives "2024_6_20_Review".
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay + "_" + ((AppointmentItem)p_MailType).Subject;
                                        }
                                        break;

                                    case 7:
                                        // For non-mail kinds the counter layout takes its name
                                        // from GetLastCounterFromDestination on m_FinalFolderPath.
                                        // It does not use Count, so m_FinalFolderPath must already
                                        // be set before this call.
                                        m_NamingConv = GetLastCounterFromDestination(m_FinalFolderPath);
                                        break;

                                    default:
                                        m_NamingConv = "No Subject";
                                        break;
                                }
                            }
                        }
                        break;

                    // Journal entries follow the Appointment branch step for step, reading
                    // m_NewConventionIndex and ReceivedTime from a JournalItem.
                    case "Journal":

                        if (p_MailType.GetType() == typeof(JournalItem))
                        {
                            // A null journal subject skips the switch, so not even layout 7 calls
                            // GetLastCounterFromDestination for it.
                            if (((JournalItem)p_MailType).Subject != null)
                            {
                                // The cases below trace a journal entry with Subject "Call" and
                                // SenderName "Sales", received on 12 November 2020, which gives
                                // "12", "11" and "2020".
                                string strDay = ((JournalItem)p_MailType).ReceivedTime.Day.ToString();
                                string strMonth = ((JournalItem)p_MailType).ReceivedTime.Month.ToString();
                                string strYear = ((JournalItem)p_MailType).ReceivedTime.Year.ToString();
                                string strHr = ((JournalItem)p_MailType).ReceivedTime.Hour.ToString();
                                string strMin = ((JournalItem)p_MailType).ReceivedTime.Minute.ToString();
                                string strSec = ((JournalItem)p_MailType).ReceivedTime.Second.ToString();

                                m_NamingConv = ((JournalItem)p_MailType).Subject;
                                m_NamingConvSender = ((JournalItem)p_MailType).SenderName;

                                switch (m_NewConventionIndex)
                                {
                                    case 0:
                                        m_NamingConv = ((JournalItem)p_MailType).Subject;
                                        // Only the empty string is replaced in layout 0; a subject
                                        // made of spaces is not empty and is kept, since a space
                                        // is not among Path.GetInvalidFileNameChars.
                                        if (m_NamingConv == "")
                                        {
                                            m_NamingConv = "NO SUBJECT";
                                        }
                                        break;

                                    case 1:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty-subject entry of that day gives
                                            // "12_11_2020".
                                            m_NamingConv = strDay + "_" + strMonth + "_" + strYear;
                                        }
                                        else
                                        {
                                            // The traced entry gives "Call_12_11_2020".
                                            m_NamingConv = ((JournalItem)p_MailType).Subject + "_" + strDay + "_" + strMonth + "_" + strYear;
                                        }
                                        break;

                                    case 2:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty-subject entry from "Sales" gives
                                            // "Sales_2020_11_12".
                                            m_NamingConv = ((JournalItem)p_MailType).SenderName + "_" + strYear + "_" + strMonth + "_" + strDay;
                                        }
                                        else if (m_NamingConvSender == "")
                                        {
                                            // An empty sender gives "Call_2020_11_12".
                                            m_NamingConv = ((JournalItem)p_MailType).Subject + "_" + strYear + "_" + strMonth + "_" + strDay;
                                        }
                                        else
                                        {
                                            // The traced entry gives "Sales_Call_2020_11_12".
                                            m_NamingConv = ((JournalItem)p_MailType).SenderName + "_" + ((JournalItem)p_MailType).Subject + "_" + strYear + "_" + strMonth + "_" + strDay;
                                        }
                                        break;

                                    case 3:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty subject gives "12_11_2020_Sales".
                                            m_NamingConv = strDay + "_" + strMonth + "_" + strYear + "_" + ((JournalItem)p_MailType).SenderName;
                                        }
                                        else if (m_NamingConvSender == "")
                                        {
                                            m_NamingConv = strDay + "_" + strMonth + "_" + strYear + "_" + ((JournalItem)p_MailType).Subject;
                                        }
                                        else
                                        {
                                            // The traced entry gives "12_11_2020_Sales_Call".
                                            m_NamingConv = strDay + "_" + strMonth + "_" + strYear + "_" + ((JournalItem)p_MailType).SenderName + "_" + ((JournalItem)p_MailType).Subject;
                                        }
                                        break;

                                    case 4:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty subject gives "2020_11_12_Sales".
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay + "_" + ((JournalItem)p_MailType).SenderName;
                                        }
                                        else if (m_NamingConvSender == "")
                                        {
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay + "_" + ((JournalItem)p_MailType).Subject;
                                        }
                                        else
                                        {
                                            // The traced entry gives "2020_11_12_Sales_Call".
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay + "_" + ((JournalItem)p_MailType).SenderName + "_" + ((JournalItem)p_MailType).Subject;
                                        }
                                        break;

                                    case 5:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty subject gives "11_12_2020_Sales".
                                            m_NamingConv = strMonth + "_" + strDay + "_" + strYear + "_" + ((JournalItem)p_MailType).SenderName;
                                        }
                                        else if (m_NamingConvSender == "")
                                        {
                                            m_NamingConv = strMonth + "_" + strDay + "_" + strYear + "_" + ((JournalItem)p_MailType).Subject;
                                        }
                                        else
                                        {
                                            // The traced entry gives "11_12_2020_Call_Sales",
                                            // which reads the same as a layout 3 date of 11
                                            // December 2020.
                                            m_NamingConv = strMonth + "_" + strDay + "_" + strYear + "_" + ((JournalItem)p_MailType).Subject + "_" + ((JournalItem)p_MailType).SenderName;
                                        }
                                        break;

                                    case 6:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty-subject entry gives "2020_11_12".
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay;
                                        }
                                        else
                                        {
                                            // The traced entry gives "2020_11_12_Call".
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay + "_" + ((JournalItem)p_MailType).Subject;
                                        }
                                        break;

                                    case 7:
                                        m_NamingConv = GetLastCounterFromDestination(m_FinalFolderPath);
                                        break;

                                    default:
                                        m_NamingConv = "No Subject";
                                        break;
                                }
                            }
                        }
                        break;

                    // Tasks follow the same scheme, read from TaskItem.ReceivedTime and switched
                    // on m_NewConventionIndex, so one index setting names appointments, journal
                    // entries and tasks alike.
                    case "Task":

                        if (p_MailType.GetType() == typeof(TaskItem))
                        {
                            if (((TaskItem)p_MailType).Subject != null)
                            {
                                // ReceivedTime is read even when the chosen layout, such as 0 or
                                // 7, uses no date. The cases below trace a task with Subject
                                // "Plan" and SenderName "Desk", received on 1 January 2022.
                                string strDay = ((TaskItem)p_MailType).ReceivedTime.Day.ToString();
                                string strMonth = ((TaskItem)p_MailType).ReceivedTime.Month.ToString();
                                string strYear = ((TaskItem)p_MailType).ReceivedTime.Year.ToString();
                                string strHr = ((TaskItem)p_MailType).ReceivedTime.Hour.ToString();
                                string strMin = ((TaskItem)p_MailType).ReceivedTime.Minute.ToString();
                                string strSec = ((TaskItem)p_MailType).ReceivedTime.Second.ToString();

                                m_NamingConv = ((TaskItem)p_MailType).Subject;
                                m_NamingConvSender = ((TaskItem)p_MailType).SenderName;

                                switch (m_NewConventionIndex)
                                {
                                    case 0:
                                        // The traced task gives "Plan"; an empty subject gives "NO
                                        // SUBJECT".
                                        m_NamingConv = ((TaskItem)p_MailType).Subject;
                                        if (m_NamingConv == "")
                                        {
                                            m_NamingConv = "NO SUBJECT";
                                        }
                                        break;

                                    case 1:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty-subject task of that day gives "1_1_2022".
                                            m_NamingConv = strDay + "_" + strMonth + "_" + strYear;
                                        }
                                        else
                                        {
                                            // The traced task gives "Plan_1_1_2022".
                                            m_NamingConv = ((TaskItem)p_MailType).Subject + "_" + strDay + "_" + strMonth + "_" + strYear;
                                        }
                                        break;

                                    case 2:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty-subject task from "Desk" gives
                                            // "Desk_2022_1_1".
                                            m_NamingConv = ((TaskItem)p_MailType).SenderName + "_" + strYear + "_" + strMonth + "_" + strDay;
                                        }
                                        else if (m_NamingConvSender == "")
                                        {
                                            // An empty sender gives "Plan_2022_1_1".
                                            m_NamingConv = ((TaskItem)p_MailType).Subject + "_" + strYear + "_" + strMonth + "_" + strDay;
                                        }
                                        else
                                        {
                                            // The traced task gives "Desk_Plan_2022_1_1".
                                            m_NamingConv = ((TaskItem)p_MailType).SenderName + "_" + ((TaskItem)p_MailType).Subject + "_" + strYear + "_" + strMonth + "_" + strDay;
                                        }
                                        break;

                                    case 3:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty subject gives "1_1_2022_Desk".
                                            m_NamingConv = strDay + "_" + strMonth + "_" + strYear + "_" + ((TaskItem)p_MailType).SenderName;
                                        }
                                        else if (m_NamingConvSender == "")
                                        {
                                            m_NamingConv = strDay + "_" + strMonth + "_" + strYear + "_" + ((TaskItem)p_MailType).Subject;
                                        }
                                        else
                                        {
                                            // The traced task gives "1_1_2022_Desk_Plan".
                                            m_NamingConv = strDay + "_" + strMonth + "_" + strYear + "_" + ((TaskItem)p_MailType).SenderName + "_" + ((TaskItem)p_MailType).Subject;
                                        }
                                        break;

                                    case 4:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty subject gives "2022_1_1_Desk".
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay + "_" + ((TaskItem)p_MailType).SenderName;
                                        }
                                        else if (m_NamingConvSender == "")
                                        {
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay + "_" + ((TaskItem)p_MailType).Subject;
                                        }
                                        else
                                        {
                                            // The traced task gives "2022_1_1_Desk_Plan".
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay + "_" + ((TaskItem)p_MailType).SenderName + "_" + ((TaskItem)p_MailType).Subject;
                                        }
                                        break;

                                    case 5:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty subject gives "1_1_2022_Desk", the same as
                                            // layout 3, because day and month are both 1.
                                            m_NamingConv = strMonth + "_" + strDay + "_" + strYear + "_" + ((TaskItem)p_MailType).SenderName;
                                        }
                                        else if (m_NamingConvSender == "")
                                        {
                                            m_NamingConv = strMonth + "_" + strDay + "_" + strYear + "_" + ((TaskItem)p_MailType).Subject;
                                        }
                                        else
                                        {
                                            // The traced task gives "1_1_2022_Plan_Desk"; with day
                                            // and month both 1, layouts 3 and 5 differ here only
                                            // in the order of sender and subject.
                                            m_NamingConv = strMonth + "_" + strDay + "_" + strYear + "_" + ((TaskItem)p_MailType).Subject + "_" + ((TaskItem)p_MailType).SenderName;
                                        }
                                        break;

                                    case 6:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty-subject task gives "2022_1_1".
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay;
                                        }
                                        else
                                        {
                                            // The traced task gives "2022_1_1_Plan".
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay + "_" + ((TaskItem)p_MailType).Subject;
                                        }
                                        break;

                                    case 7:
                                        m_NamingConv = GetLastCounterFromDestination(m_FinalFolderPath);
                                        break;

                                    default:
                                        m_NamingConv = "No Subject";
                                        break;
                                }
                            }
                        }
                        break;

                    // Contacts are named from their Subject, SenderName and ReceivedTime in the
                    // same layouts as the other kinds.
                    case "Contact":

                        if (p_MailType.GetType() == typeof(ContactItem))
                        {
                            // A contact with a null Subject keeps "No Subject" whatever layout is
                            // set.
                            if (((ContactItem)p_MailType).Subject != null)
                            {
                                // The cases below trace a contact with Subject "Team" and
                                // SenderName "Sales", received on 9 August 2023, which gives "9",
                                // "8" and "2023".
                                string strDay = ((ContactItem)p_MailType).ReceivedTime.Day.ToString();
                                string strMonth = ((ContactItem)p_MailType).ReceivedTime.Month.ToString();
                                string strYear = ((ContactItem)p_MailType).ReceivedTime.Year.ToString();
                                string strHr = ((ContactItem)p_MailType).ReceivedTime.Hour.ToString();
                                string strMin = ((ContactItem)p_MailType).ReceivedTime.Minute.ToString();
                                string strSec = ((ContactItem)p_MailType).ReceivedTime.Second.ToString();

                                m_NamingConv = ((ContactItem)p_MailType).Subject;
                                m_NamingConvSender = ((ContactItem)p_MailType).SenderName;

                                // Contacts switch on m_ConventionIndex, the same index as Mail,
                                // not the index used by the other non-mail kinds.
                                switch (m_ConventionIndex)
                                {
                                    case 0:
                                        // The traced contact gives "Team"; an empty subject gives
                                        // "NO SUBJECT".
                                        m_NamingConv = ((ContactItem)p_MailType).Subject;
                                        if (m_NamingConv == "")
                                        {
                                            m_NamingConv = "NO SUBJECT";
                                        }
                                        break;

                                    case 1:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty-subject contact of that day gives
                                            // "9_8_2023".
                                            m_NamingConv = strDay + "_" + strMonth + "_" + strYear;
                                        }
                                        else
                                        {
                                            // The traced contact gives "Team_9_8_2023".
                                            m_NamingConv = ((ContactItem)p_MailType).Subject + "_" + strDay + "_" + strMonth + "_" + strYear;
                                        }

                                        break;

                                    case 2:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty-subject contact from "Sales" gives
                                            // "Sales_2023_8_9".
                                            m_NamingConv = ((ContactItem)p_MailType).SenderName + "_" + strYear + "_" + strMonth + "_" + strDay;
                                        }
                                        else if (m_NamingConvSender == "")
                                        {
                                            // An empty sender gives "Team_2023_8_9".
                                            m_NamingConv = ((ContactItem)p_MailType).Subject + "_" + strYear + "_" + strMonth + "_" + strDay;
                                        }
                                        else
                                        {
                                            // The traced contact gives "Sales_Team_2023_8_9".
                                            m_NamingConv = ((ContactItem)p_MailType).SenderName + "_" + ((ContactItem)p_MailType).Subject + "_" + strYear + "_" + strMonth + "_" + strDay;
                                        }
                                        break;

                                    case 3:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty subject gives "9_8_2023_Sales".
                                            m_NamingConv = strDay + "_" + strMonth + "_" + strYear + "_" + ((ContactItem)p_MailType).SenderName;
                                        }
                                        else if (m_NamingConvSender == "")
                                        {
                                            m_NamingConv = strDay + "_" + strMonth + "_" + strYear + "_" + ((ContactItem)p_MailType).Subject;
                                        }
                                        else
                                        {
                                            // The traced contact gives "9_8_2023_Sales_Team".
                                            m_NamingConv = strDay + "_" + strMonth + "_" + strYear + "_" + ((ContactItem)p_MailType).SenderName + "_" + ((ContactItem)p_MailType).Subject;
                                        }
                                        break;

                                    case 4:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty subject gives "2023_8_9_Sales".
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay + "_" + ((ContactItem)p_MailType).SenderName;
                                        }
                                        else if (m_NamingConvSender == "")
                                        {
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay + "_" + ((ContactItem)p_MailType).Subject;
                                        }
                                        else
                                        {
                                            // The traced contact gives "2023_8_9_Sales_Team".
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay + "_" + ((ContactItem)p_MailType).SenderName + "_" + ((ContactItem)p_MailType).Subject;
                                        }
                                        break;

                                    case 5:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty subject gives "8_9_2023_Sales".
                                            m_NamingConv = strMonth + "_" + strDay + "_" + strYear + "_" + ((ContactItem)p_MailType).SenderName;
                                        }
                                        else if (m_NamingConvSender == "")
                                        {
                                            m_NamingConv = strMonth + "_" + strDay + "_" + strYear + "_" + ((ContactItem)p_MailType).Subject;
                                        }
                                        else
                                        {
                                            // The traced contact gives "8_9_2023_Team_Sales".
                                            m_NamingConv = strMonth + "_" + strDay + "_" + strYear + "_" + ((ContactItem)p_MailType).Subject + "_" + ((ContactItem)p_MailType).SenderName;
                                        }

                                        break;

                                    case 6:
                                        if (m_NamingConv == "")
                                        {
                                            // An empty-subject contact gives "2023_8_9".
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay;
                                        }
                                        else
                                        {
                                            // The traced contact gives "2023_8_9_Team".
                                            m_NamingConv = strYear + "_" + strMonth + "_" + strDay + "_" + ((ContactItem)p_MailType).Subject;
                                        }
                                        break;

                                    case 7:
                                        // As with the other non-mail kinds, the counter name comes
                                        // from the destination folder, not from Count.
                                        m_NamingConv = GetLastCounterFromDestination(m_FinalFolderPath);
                                        break;

                                    default:
                                        m_NamingConv = "No Subject";
                                        break;
                                }
                            }
                        }
                        break;
                }

                // This runs for every path, including when no branch matched.
                m_NamingConv = ReplaceFileNameChars(m_NamingConv);
            }
            catch (Exception ex)
            {
                // Errors are only logged and are not rethrown. The caller cannot tell a failure
                // from success, and m_NamingConv may hold "No Subject" or a partly built name.
                m_objLogFile.Error(CLASS_NAME + " ->" + FUNCTION_NAME, ex);
            }
        }

        /// <summary>
        /// Replaces every character that Path.GetInvalidFileNameChars reports with '_'. That set
        /// includes '\' and '/', so a subject such as "Q1/Q2" becomes "Q1_Q2" and can never add a
        /// folder level. A null name stays null, so callers that got no name still see null.
        /// </summary>
        private static string ReplaceFileNameChars(string p_Name)
        {
            // Tested first because Replace cannot be called on null. Of the assignments in
            // SelectNamingConvention, only the GetLastCounterFromDestination result can be null;
            // every other one is a subject or a concatenation.
            if (p_Name == null)
            {
                return null;
            }

            // Each invalid character is replaced in turn across the whole string; the order does
            // not matter, because every replacement is the same '_' and '_' is itself valid.
            foreach (char illegal in Path.GetInvalidFileNameChars())
            {
                // Replace returns a new string, so the result is assigned back; on Windows "a:b*c"
                // becomes "a_b_c".
                p_Name = p_Name.Replace(illegal, '_');
            }

            return p_Name;
        }

        /// <summary>
        /// Uses Path.GetInvalidPathChars, which does not include '\', '/' or ':'. Directory
        /// separators therefore survive, and a full path can be passed in. File-name-only
        /// characters such as '?' or '*' may not all be covered by this set.
        /// </summary>
        public string RemoveSpecialChars(string str)
        {
            string FUNCTION_NAME = "RemoveSpecialChars";
            try
            {
                // The set is fetched once per call; it includes '|', so "C:\Out|1" becomes
                // "C:\Out_1" while the drive colon and the backslash stay.
                char[] chars = Path.GetInvalidPathChars();
                foreach (var illegal in chars)
                {
                    // A null str throws here. The exception is caught and logged, and null is
                    // returned.
                    str = str.Replace(illegal, '_');
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + FUNCTION_NAME, ex);
            }

            // Each replacement swaps one character for one, so the returned string always has the
            // input's length.
            return str;
        }

        /// <summary>
        /// Empties the folder tree under p_strTempPath depth-first. Subfolders are deleted, but
        /// p_strTempPath itself is only emptied of files and never removed.
        /// </summary>
        public void ProcessTempPath(string p_strTempPath)
        {
            string FUNCTION_NAME = "ProcessTempPath";
            try
            {
                // Building the DirectoryInfo does not touch the disk; a missing p_strTempPath
                // throws at GetDirectories below, and the catch logs it.
                DirectoryInfo dir = new DirectoryInfo(p_strTempPath);
                // The subfolder list is read once before the loop. For Temp\A\B\x.txt, the call
                // for B deletes x.txt, the call for A then removes the empty B, the top call
                // removes the empty A, and files directly in Temp go last.
                foreach (DirectoryInfo subDir in dir.GetDirectories())
                {
                    string fullSubDirPath = subDir.FullName;

                    if (Directory.Exists(fullSubDirPath))
                    {
                        // The recursion runs before the emptiness test below. Without it, a
                        // subfolder that still holds nested folders would never count as empty and
                        // would be kept.
                        ProcessTempPath(fullSubDirPath);
                    }

                    if (File.Exists(fullSubDirPath))
                    {
                        foreach (FileInfo file in subDir.GetFiles())
                        {
                            file.Delete();
                        }
                    }

                    // A subfolder is removed only when it has no files and no subfolders left.
                    // DirectoryInfo.Delete without recursion would throw on a folder that still
                    // has content.
                    if (Directory.GetFiles(fullSubDirPath).Length == 0 && Directory.GetDirectories(fullSubDirPath).Length == 0)
                    {
                        // Delete with no argument does not recurse; a subfolder that kept a file,
                        // for example one that could not be deleted, stays, and so does every
                        // folder above it up to p_strTempPath.
                        subDir.Delete();
                    }
                }

                // Files at this level are deleted after all subfolders have been handled.
                foreach (FileInfo file in dir.GetFiles())
                {
                    file.Delete();
                }
            }
            catch (Exception ex)
            {
                // One failure, such as a locked or read-only file, ends the work at this level.
                // Because each recursive call has its own catch, the parent level goes on with its
                // remaining subfolders and files.
                m_objLogFile.Error(CLASS_NAME + " ->" + FUNCTION_NAME, ex);
            }
        }
    }
}
