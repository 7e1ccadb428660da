/*
 * Holds process-wide settings as static fields: fixed display strings and file names, a per-user
 * working folder, size and version numbers, and boolean option flags grouped by item kind. No
 * logic runs here except the static initialisers, which build TempPath once when the class is
 * first used. Every member is a mutable static field with no locking, so a value written by one
 * caller is what every later reader sees. This means the order of writes and reads across forms
 * and workers decides which option values a comparison uses.
 */
using System;
using System.Data;

using CDT.Reader.Reader2;

namespace RalvoVik.Classes
{
    /// <summary>
    /// Application-wide static state shared by every form and worker: titles, file names, paths,
    /// and the option flags that pick which fields are compared.
    /// </summary>
    public static class MessageClass
    {
        #region Appllication Name

        /// <summary>
        /// Propery that will return the application name that will be displayed in all
        /// message boxes.
        /// </summary>
        public static string strAppTitle = "PrinoVex Outlook Duplicates Remover";
        /// <summary>
        /// The full and short version strings are separate literals, so changing one leaves the
        /// other unchanged; both need editing together.
        /// </summary>
        public static string strAppVersion = "v6.0.0.0";
        public static string strShortVersion = "v6.0";
        /// <summary>
        /// Holds the same text as strAppTitle but is a separate field, so editing one does not
        /// change the other.
        /// </summary>
        public static string strAppName = "PrinoVex Outlook Duplicates Remover";

        #region XML file Name
        /// <summary>
        /// These are bare file names with no folder. If passed unchanged to file APIs, they resolve
        /// against the current working directory, not TempPath.
        /// </summary>
        public static string ReaderXMLFileName = "Reader.xml";
        public static string ReaderName = "OSTReader";
        public static string WriterXmlFilePath = "Writer.xml";
        public static string WriterXMLTagName = "Writer";
        public static string ReaderXMLTagName = "Reader";

        /// <summary>
        /// Holds the same literal as ReaderXMLFileName but is its own field, so code reading one
        /// will not see a change made to the other.
        /// </summary>
        public static string ReaderXmlFilePath = "Reader.xml";

        #endregion XML file Name
        /// <summary>
        /// Starts null, so any reader must check for null until something assigns a reader
        /// instance.
        /// </summary>
        public static IReader2 TempReaderobject = null;
        /// <summary>
        /// Null until a form stores itself here; code that reaches the main form through this field
        /// fails with a null reference if it runs before that assignment.
        /// </summary>
        public static MainForm m_TempObjMainForm = null;
        /// <summary>
        /// Per-user working folder under the roaming application data folder, ending with a
        /// separator so a file name can be appended directly.
        /// </summary>
        public static string TempPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                                        System.IO.Path.DirectorySeparatorChar + "BRASATRO" +
                                        System.IO.Path.DirectorySeparatorChar + "OutlookDuplicateRemover" +
                                        System.IO.Path.DirectorySeparatorChar;

        /// <summary>
        /// Null until assigned, so the table must be created before rows are read from it.
        /// </summary>
        public static DataTable dataTable = null;
        /// <summary>
        /// Starts true, unlike the bool fields without an initialiser, which start false.
        /// </summary>
        public static bool f_open = true;
        /// <summary>
        /// These three numbers start at zero and are not derived from one another here; each keeps
        /// whatever value was last written.
        /// </summary>
        internal static long MaxPSTSize = 0;
        internal static long Max_sizeSupportedByOutlook = 0;
        internal static int OutlookVersion = 0;
        internal static bool SetMaxPSTFileSize = false;
        /// <summary>
        /// No initialiser, so this is false until the user sets it.
        /// </summary>
        internal static bool AccrossFolders;
        /// <summary>
        /// Plain folder names stored as literals. DeletedItems and DeletedItemsFolderName hold the
        /// same text in two separate fields.
        /// </summary>
        internal static string DeletedItems = "Deleted Items";
        internal static string JunkFolders = "Junk E-mail";
        internal static string FreebusyData = "freebusy data";

        #endregion Appllication Name

        #region Feilds


        /// <summary>
        /// Starts as an empty string rather than null, so string methods can be called on it before
        /// the user makes a choice.
        /// </summary>
        internal static string FolderName = "";
        internal static string ActionOptionSelected = "";
        internal static string DeletedItemsFolderName = "Deleted Items";

        #endregion Feilds

        #region error message

        /// <summary>
        /// Fixed user-facing message texts; they include no file name or detail, so callers must
        /// add any context themselves.
        /// </summary>
        internal static string INVALID_FILE_MSG = "Please make sure that file is not opened in Outlook or any other application.";
        internal static string CORRUPTED_FILE_MSG = "The Selected Files is highly corrupted. Please contact to PrinoVex support team.";


        #endregion

        /// <summary>
        /// Starts true, while most other flags in this class start false.
        /// </summary>
        public static bool IsAllDuplicate = true;
        #region Contact

        /// <summary>
        /// A bool field with no initialiser gets the C# default of false, so these behave the same
        /// as the fields given an explicit false below.
        /// </summary>
        internal static bool To_Property;
        internal static bool From_Property;
        internal static bool CC_Property;
        internal static bool BCC_Property;
        internal static bool Body_Property;
        internal static bool Transport_Message_Property;
        internal static bool Message_ID;
        internal static bool Subject;
        internal static bool Attachment;
        /// <summary>
        /// OnlyContacts and OnlyGroups are two independent flags, and this class does not stop both
        /// being true at once.
        /// </summary>
        internal static bool OnlyContacts = false;
        internal static bool OnlyGroups = false;
        /// <summary>
        /// Each flag, when true, adds that field to the duplicate key in mergeContactItems or
        /// mergeDistributionItems. All start false, so a key holds only the folder path until the
        /// user picks fields.
        /// </summary>
        internal static bool FirstName = false;
        internal static bool LastName = false;
        internal static bool FileAs = false;
        internal static bool CompanyName = false;
        internal static bool EmailID2 = false;
        internal static bool EmailID3 = false;
        internal static bool EmailID = false;
        internal static bool IMAddress = false;
        internal static bool GroupName = false;
        internal static bool GroupMembers = false;
        /// <summary>
        /// Starts false like the key-field flags, so contact merging stays off until the user sets
        /// it.
        /// </summary>
        internal static bool MergeContacts = false;
        #endregion Contact

        #region Filter Options 

        //Common Options
        internal static bool Mail;
        internal static bool Mail_SenderName;
        internal static bool Mail_Subject;
        internal static bool Mail_body;
        internal static bool Mail_To;
        internal static bool Mail_From;
        internal static bool Mail_CC;
        internal static bool Mail_Attachment;
        internal static bool Mail_InternetMsgId;
        internal static bool Mail_SendDateTime;
        internal static bool Mail_BCC;
        internal static bool Mail_Recipient_name;
        internal static bool Mail_SenderEmail;
        internal static bool Mail_TransportMsgHeader;
        internal static bool Mail_BillingInformation;
        //About
        internal static bool Contact;
        internal static bool Contact_FullName;
        internal static bool Contact_MailAddress;
        internal static bool Contact_MobileNo;
        internal static bool Contact_JobTitles;
        internal static bool Contact_Category;
        internal static bool Contact_Company;
        internal static bool Contact_BirthDay;
        internal static bool Contact_Subject;
        internal static bool Contact_BillingInfo;
        internal static bool Contact_BusinessAddress;
        internal static bool Contact_HomePhoneNo;
        internal static bool Contact_Location;
        internal static bool Contact_BusinessFaxNo;
        internal static bool Contact_BusinessPhoneNo;

        /// <summary>
        /// The calendar field flags use the spelling Calender_ as written, so code that refers to
        /// them must use that exact spelling.
        /// </summary>
        internal static bool Calendar;
        internal static bool Calender_Subject;
        internal static bool Calender_StartDate;
        internal static bool Calender_Attachment;
        internal static bool Calender_Categories;
        internal static bool Calender_To;
        internal static bool Calender_CC;
        internal static bool Calender_Bcc;
        internal static bool Calender_SenderName;
        internal static bool Calender_Location;
        internal static bool Calender_EndDate;
        internal static bool Calender_Body;
        internal static bool Calender_CreationTime;
        internal static bool Calender_LastModTime;
        internal static bool Calender_BillInfo;
        internal static bool Calender_Companies;

        /// <summary>
        /// Task flags start false. No flag in this class turns on another, so selecting a kind does
        /// not select any of its fields.
        /// </summary>
        internal static bool Task;
        internal static bool Task_Subject;
        internal static bool Task_StartDate;
        internal static bool Task_Body;
        internal static bool Task_DueDate;
        internal static bool Task_Categories;
        internal static bool Task_Companies;
        internal static bool Task_status;
        internal static bool Task_Attachment;
        internal static bool Task_ActualWork;
        internal static bool Task_BillInfo;
        internal static bool Task_ConversationIndex;
        internal static bool Task_ConversationTopic;
        internal static bool Task_CreationTime;
        internal static bool Task_LastModificationTime;

        /// <summary>
        /// Notes has the fewest field flags of the groups here. Notes_Size is the only flag that
        /// names a size.
        /// </summary>
        internal static bool Notes;
        internal static bool Notes_Body;
        internal static bool Notes_Categories;
        internal static bool Notes_CreationTime;
        internal static bool Notes_Size;
        internal static bool Notes_Subject;

        /// <summary>
        /// Journal flags follow the same pattern as the other groups: one kind flag, then per-field
        /// flags, all defaulting to false.
        /// </summary>
        internal static bool Journal;
        internal static bool Journal_Subject;
        internal static bool Journal_Start;
        internal static bool Journal_Attachment;
        internal static bool Journal_Body;
        internal static bool Journal_Categories;
        internal static bool Journal_Companies;
        internal static bool Journal_EntryType;
        internal static bool Journal_End;
        internal static bool Journal_LastModTime;
        internal static bool Journal_ConversationTopic;
        internal static bool Journal_BillInfo;
        internal static bool Journal_CreationTime;

        #endregion
    }
}
