// Stand-in for the maker's writer library (CDT.Writer, CDT.Writer.SysWriterCommon, CDT.WriterManager):
// the writer interface, its parameters and events, and the loader that creates a writer class from a
// plug-in assembly. The data-file writer itself is in stubs/PAW (PstWriter).
using System;
using System.Reflection;
using CDT.SysMessagingItems;

namespace CDT.Writer
{
    public enum ItemType { Mail, Calendar, Contact, ContactGroup, Journal, Note, Task, DistributionList = ContactGroup, Notes = Note }
    public enum Export_Mode { Toal_Source_To_Multiple_Destination }

    public class ItemInfo
    {
        public ItemType Type { get; set; }
        public string EmlPath { get; set; }
        public string FolderPath { get; set; }
        public string Subject { get; set; }
    }

    public class ExportFileInfo { public string ChangedFileName { get; set; } }

    public delegate void ExportDriveFull();
    public delegate void ExportFailure(ItemInfo info);
    public delegate void ExportSuccess(ItemInfo info);
    public delegate void ExportFileNameChanged(ExportFileInfo info);

    public class CreateParams
    {
        public string TempStorageFolderPath { get; set; }
        public GenericMessageItem objGenericMsgItem { get; set; }
        public string DestinationFileNameWithoutExtension { get; set; }
        public string DestinationFolderPath { get; set; }
        public string ShortFolderPath { get; set; }
        public SysWriterCommon.PDFSettings pdfPageDetails { get; set; }
        public bool ShowSubject { get; set; }
        public bool ShowCC { get; set; }
        public bool ShowDate { get; set; }
        public bool ShowImages { get; set; }
        public bool ShowReceiver { get; set; }
        public bool ShowAttachment { get; set; }
        public bool ShowRfcHeaders { get; set; }
        public string HtmlContent { get; set; }
        public Export_Mode ExportMode { get; set; }
    }

    public interface IWriter
    {
        bool DiskFullContinue { get; set; }
        event ExportDriveFull OnExportDriveFull;
        event ExportFailure OnExportFailure;
        event ExportSuccess OnExportSuccess;
        event ExportFileNameChanged onExportFileNameChanged;
        void AddFolder(Folder p_objFolder);
        void AddItem(Folder p_objFolder, CreateParams p_objParams);
        void Release();
    }
}

namespace CDT.Writer.SysWriterCommon
{
    public enum Mode { Append, Create }

    public class CreateWriterParams
    {
        public string OutlooProfileName { get; set; }
        public string p_strPath { get; set; }
        public Mode objMode { get; set; }
        public long SizeLimit { get; set; }
    }

    public class PDFSettings
    {
        public string Top_Margin { get; set; }
        public string Left_Margin { get; set; }
        public string Bottom_Margin { get; set; }
        public string Right_Margin { get; set; }
        public string Paper_Size { get; set; }
        public string Paper_Orientation { get; set; }
        public bool MIMEView { get; set; }
    }
}

namespace CDT.WriterManager
{
    public class WriterManager
    {
        /// <summary>Creates p_strClassName from the assembly at p_strDllPath, passing p_objArgs to its constructor.</summary>
        public object GetWriter(string p_strDllPath, string p_strClassName, object[] p_objArgs)
        {
            return Activator.CreateInstance(Assembly.LoadFrom(p_strDllPath).GetType(p_strClassName, true), p_objArgs);
        }
    }
}

namespace CDT.MessagingHelper
{
    public class MailManipulator
    {
        /// <summary>Writes the mail again as its temporary EML file at p_strTargetPath.</summary>
        public void convertEmailItemToEml(ref Mail p_objMail, string p_strSourcePath, string p_strTargetPath)
        {
            string f_strText = "Subject: " + p_objMail.Subject + "\r\nFrom: " + p_objMail.SenderName + " <" + p_objMail.SenderEmailAddress + ">\r\nTo: " + p_objMail.To + "\r\n\r\n" + p_objMail.Body;
            System.IO.File.WriteAllText(p_strTargetPath, f_strText);
            p_objMail.m_strEMLFilePath = p_strTargetPath;
        }
    }
}
