// Stand-in for the maker's UI library (SysFramework.Tools): message boxes, the About box, the
// prerequisite check and three plain controls, with only the members the program uses.
using System;
using System.IO;
using System.Windows.Forms;

namespace SysFramework.Tools
{
    public enum Choice { OK, YesNo, OkCancel, Ok = OK, okonly = OK }

    public enum IconType { Error, Warning, Question, Info, WARN = Warning, QUESTION = Question, Information = Info }

    public class Requisite
    {
        public bool AccessToFileSystem { get; set; }
        public string CompanyName { get; set; }
        public string ProductName { get; set; }
    }

    public static class SysUtil
    {
        public static DialogResult ShowAlert(string p_strTitle, string p_strMessage, Choice p_objChoice = Choice.OK, IconType p_objIcon = IconType.Info)
        {
            MessageBoxButtons f_objButtons = p_objChoice == Choice.YesNo ? MessageBoxButtons.YesNo : p_objChoice == Choice.OkCancel ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK;
            MessageBoxIcon f_objIcon = p_objIcon == IconType.Error ? MessageBoxIcon.Error : p_objIcon == IconType.Warning ? MessageBoxIcon.Warning : p_objIcon == IconType.Question ? MessageBoxIcon.Question : MessageBoxIcon.Information;
            return MessageBox.Show(p_strMessage, p_strTitle, f_objButtons, f_objIcon);
        }

        public static DialogResult ShowAlert(string p_strTitle, string p_strSubTitle, string p_strMessage, Choice p_objChoice, IconType p_objIcon)
        {
            return ShowAlert(p_strTitle, string.IsNullOrEmpty(p_strSubTitle) ? p_strMessage : p_strSubTitle + Environment.NewLine + p_strMessage, p_objChoice, p_objIcon);
        }

        public static void ShowAboutUs(string p_strProductName, string p_strVersion, string p_strUrl, int p_iYear)
        {
            ShowAlert("About " + p_strProductName, p_strProductName + " " + p_strVersion + Environment.NewLine + p_strUrl + Environment.NewLine + "(c) " + p_iYear, Choice.OK, IconType.Info);
        }

        /// <summary>
        /// Checks that the per-user folder of the company and product can be written, tells the
        /// user the outcome and keeps it in Prerequisite.txt beside the program; with p_bCheckOnce
        /// a kept result is not checked again.
        /// </summary>
        public static void CheckPrerequisite(Requisite p_objRequisite, bool p_bCheckOnce)
        {
            string f_strResultFile = Path.Combine(Application.StartupPath, "Prerequisite.txt");
            if (p_bCheckOnce && File.Exists(f_strResultFile))
                return;
            string f_strResult = "OK";
            if (p_objRequisite.AccessToFileSystem)
            {
                try
                {
                    string f_strFolder = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), p_objRequisite.CompanyName), p_objRequisite.ProductName);
                    Directory.CreateDirectory(f_strFolder);
                    string f_strProbe = Path.Combine(f_strFolder, Guid.NewGuid().ToString() + ".tmp");
                    File.WriteAllText(f_strProbe, "");
                    File.Delete(f_strProbe);
                }
                catch (Exception p_objEx)
                {
                    f_strResult = "No access to the file system: " + p_objEx.Message;
                }
            }
            ShowAlert(p_objRequisite.ProductName, "Prerequisite check: " + f_strResult, Choice.OK, f_strResult == "OK" ? IconType.Info : IconType.Error);
            File.WriteAllText(f_strResultFile, f_strResult);
        }
    }
}

namespace SysFramework.Tools.SysDataGridView
{
    public class SysDataGridView : System.Windows.Forms.DataGridView { }
}

namespace SysFramework.Tools.SysCheckBox
{
    public class SysCheckBox : System.Windows.Forms.CheckBox { }
}

namespace SysFramework.Tools.SysButton
{
    public class SysButton : System.Windows.Forms.Button { }
}
