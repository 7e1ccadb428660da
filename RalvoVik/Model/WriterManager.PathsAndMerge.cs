/*
 * Builds output file and PST paths that fit length limits, cleans names of invalid characters,
 * looks up a writer's factory class and DLL in an encrypted XML list, and detects duplicate mail
 * items during a merge. The path helpers cut file names until a path fits, add "(n)" counters to
 * avoid existing files, and fall back to a CDTPL subfolder when cutting alone is not enough.
 * mergePst reads the form's options into shared m_b flags and sets m_strDestPstName and
 * m_strDestPstPath; createNewMergePst then opens that PST through an RDOSession, so mergePst runs
 * first. mergeMailItems joins chosen mail properties, several of them MD5-hashed, into a key held
 * in m_DupItemsDataTable, filtering on the DuplicateStr column that CheckOutlookVersion adds.
 * GetMaxPstSize turns the Outlook version read from the registry into a size limit.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Configuration;
using System.Text.RegularExpressions;

using log4net;
using System.Xml;
using System.Reflection;
using System.Data;
using CDT.SysMessagingItems;
using CDT.MailExaminerCommon;

using RalvoVik.Classes;
using SysFramework.Tools;

using SysFramework.Common;
using Redemption;
using System.Windows.Forms;
using System.Collections;

using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;


namespace RalvoVik.Model
{
    public partial class WriterManager
    {
        #region" Write files "
        /// <summary>
        /// Returns p_Path unchanged unless its name part is over 260 characters or the rest of the
        /// path is over 248. In those cases it builds an .EML path with a free "(n)" counter,
        /// either beside the original or under p_DestPath\CDTPL, and passes any result over 248
        /// characters to ProcessFinalPath. An exception in the checks is swallowed, and whatever
        /// path was built before it is used.
        /// </summary>
        public string ProcessLongPath(string p_Path, string p_DestPath)
        {
            int i = 1;
            string strOriPath = null, strDir = null;
            string strFileName = null;
            string strFinalPath = null;
            string strTemp_Destpath = null;
            try
            {
                strOriPath = p_Path;
                strTemp_Destpath = p_DestPath;
                // A null p_Path makes Length throw; the catch leaves strFinalPath null, so p_Path
                // itself is returned.
                strFileName = Path.GetFileNameWithoutExtension(strOriPath);
                if (strFileName.Length > 260)
                {
                    i = 1;
                    strDir = Path.GetDirectoryName(strOriPath);
                    // Keeps the first 260 characters of the name. The original extension is
                    // dropped and .EML is used in its place.
                    strFileName = strFileName.Substring(0, 260);
                    strFinalPath = strDir + @"\" + strFileName + ".EML";

                    // Counts up until a name is free: name.EML, then name(1).EML, name(2).EML and
                    // so on.
                    while (File.Exists(strFinalPath))
                    {
                        strFinalPath = strDir + @"\" + strFileName + "(" + i++.ToString() + ").EML";
                    }
                }
                // Measures the folder and extension part by subtracting the name length, which may
                // already be cut to 260. Example: a 300-character path with a 30-character name
                // leaves 270, which is over 248, so the file moves to CDTPL.
                if (p_Path.Length - strFileName.Length > 248)
                {
                    i = 1;
                    // strTemp_Destpath now ends in CDTPL, and this changed folder is what
                    // ProcessFinalPath receives below.
                    strTemp_Destpath = strTemp_Destpath + @"\CDTPL";
                    if (!Directory.Exists(strTemp_Destpath))
                        Directory.CreateDirectory(strTemp_Destpath);

                    // The counter restarts at 1 here, and this result replaces any path built by
                    // the first branch.
                    strFinalPath = strTemp_Destpath + @"\" + strFileName + ".EML";

                    while (File.Exists(strFinalPath))
                    {
                        strFinalPath = strTemp_Destpath + @"\" + strFileName + "(" + i++.ToString() + ").EML";
                    }
                }
            }
            catch (Exception)
            {
            }
            // strFinalPath is still null only when neither limit was hit, meaning p_Path was
            // already short enough.
            if (!string.IsNullOrEmpty(strFinalPath))
            {
                int intFinalPathlength = strFinalPath.Length;
                // Example: a 270-character result is handed to ProcessFinalPath, which takes 22
                // characters off its name.
                if (intFinalPathlength > 248)
                {
                    strFinalPath = ProcessFinalPath(strFinalPath, strTemp_Destpath);
                    return strFinalPath;
                }
                else
                    return strFinalPath;


            }

            else
            {
                strFinalPath = p_Path;
                return strFinalPath;
            }


        }
        /// <summary>
        /// Cuts the file name, without its extension, by as many characters as the path is over
        /// 248, then adds ".EML" again under p_DestPath. Example: a 270-character path with a
        /// 60-character name keeps the first 38 characters. If the excess is larger than the name,
        /// Substring throws and the input path is returned.
        /// </summary>
        public string ProcessFinalPath(string p_FinalPath, string p_DestPath)
        {

            string strFinalPath = p_FinalPath;
            try
            {
                string strFileName = Path.GetFileNameWithoutExtension(strFinalPath);
                string strFilePath = p_DestPath;

                int length1 = strFileName.Length;
                int length2 = strFinalPath.Length;
                // excesslength is how far past 248 the whole path runs; finallen is the name
                // length left after removing that many characters.
                int excesslength = length2 - 248;
                int finallen = length1 - excesslength;
                strFileName = strFileName.Substring(0, finallen);
                // The shortened name is placed under p_DestPath, whichever folder p_FinalPath was
                // in.
                strFinalPath = strFilePath + @"\" + strFileName + ".EML";
            }
            catch (Exception)
            {
            }
            return strFinalPath;
        }
        /// <summary>
        /// Cleans the path and name of DestinationFilePath, makes sure its folder exists, and
        /// returns the first usable candidate. It tries the cleaned path, then one with the name
        /// cut by GetShortFilePath, and then a CDTPL fallback under m_FinalPath.
        /// DestinationFolderPath comes back unchanged if the folder cannot be made, or if the cut
        /// path is still long and ShortFolderPath is empty.
        /// </summary>
        public string GetValidPath(string DestinationFolderPath, string DestinationFilePath, string ShortFolderPath)
        {
            string strExtension = string.Empty;
            string strFileName = string.Empty;
            string strRemainingPath = string.Empty;
            string strDirPath = string.Empty;
            string strRename = string.Empty;

            // Cleaning happens before any splitting, so the LastIndexOf calls below see the
            // cleaned text. The part before the first backslash, such as the drive, is kept as it
            // is.
            DestinationFilePath = RemoveInvalidCharsFromFilePath(DestinationFilePath);

            // The input needs both a dot and a backslash; otherwise LastIndexOf gives -1 and
            // Substring throws to the caller. Example: C:\out\a.b.msg gives extension .msg, name
            // a.b.msg and folder C:\out.
            strExtension = DestinationFilePath.Substring(DestinationFilePath.LastIndexOf("."));
            strFileName = DestinationFilePath.Substring(DestinationFilePath.LastIndexOf(@"\") + 1);

            strDirPath = DestinationFilePath.Substring(0, DestinationFilePath.LastIndexOf("\\"));

            // Removes the extension, then outer spaces, then leading and trailing dots. Example:
            // "..notes.  .eml" becomes "..notes.  ", then "..notes.", then "notes".
            strRename = strFileName.Substring(0, strFileName.LastIndexOf(".")).Trim();
            strRename = strRename.Trim(new char[] { '.' });
            // Characters that file names reject become underscores before the path is rebuilt from
            // the cleaned parts.
            strRename = RemoveInvalidCharsFromFileName(strRename);

            strRemainingPath = strDirPath + @"\" + strRename + strExtension;
            // CheckIfFolderIsPresent also creates a missing folder. If that fails it returns
            // false, and the input DestinationFolderPath is returned.
            if (CheckIfFolderIsPresent(strRemainingPath))
            {
                bool blnFilePath = IsLongFilePath(strRemainingPath);
                if (blnFilePath)
                {
                    // Cuts the name until folder plus name is at most 242 characters. With a
                    // four-character extension the result is at most 246, well under the 254 test.
                    strRemainingPath = GetShortFilePath(strDirPath, strRename, strExtension);

                    // Still over 254 here means the folder itself is too long, because
                    // GetShortFilePath stops at a one-character name.
                    if (IsLongFilePath(strRemainingPath))
                    {
                        if (!string.IsNullOrEmpty(ShortFolderPath))
                        {
                            // EML export with convention index 7 replaces the name with a running
                            // number: the count of files already in CDTPL plus one. Example: three
                            // files there give 4 followed by the extension.
                            if (m_objExportAs == "EML" && m_ConventionIndex == 7)
                            {
                                strRemainingPath = m_FinalPath + "\\CDTPL";

                                if (!Directory.Exists(strRemainingPath))
                                    Directory.CreateDirectory(strRemainingPath);

                                // Directory.GetFiles counts only files directly inside CDTPL, not
                                // files in its subfolders.
                                int count = Directory.GetFiles(strRemainingPath).Length;
                                strRemainingPath = m_FinalPath + @"\CDTPL\" + (++count).ToString() + strExtension;
                                DestinationFolderPath = strRemainingPath;
                            }
                            else
                            {
                                // Other modes keep the cleaned name and only move the file into
                                // m_FinalPath\CDTPL, creating that folder first if needed.
                                if (!Directory.Exists(m_FinalPath + "\\CDTPL"))
                                    Directory.CreateDirectory(m_FinalPath + "\\CDTPL");
                                strRemainingPath = m_FinalPath + @"\CDTPL\" + strRename + strExtension;
                                DestinationFolderPath = strRemainingPath;
                            }
                        }
                    }
                    else
                    {
                        // The cut name fits, so that shortened path is used.
                        DestinationFolderPath = strRemainingPath;
                    }
                }
                else
                {
                    DestinationFolderPath = strRemainingPath;
                }
            }
            return DestinationFolderPath;
        }
        /// <summary>
        /// Joins ShortFolderPath, without trailing backslashes, to the name and cuts one character
        /// off the name while the result is over 242; the extension is then added. Example: a
        /// 200-character folder and a 60-character name give 261, so 19 characters are cut, leaving
        /// a 41-character name and 242 before the extension.
        /// </summary>
        internal string GetShortFilePath(string ShortFolderPath, string FileNameWithoutExtension, string FileExtension)
        {
            string NewDestLongDirPath = null;
            try
            {

                // TrimEnd removes every trailing backslash so exactly one separator joins the
                // parts. Example: "D:\out\\" and "mail" give "D:\out\mail".
                NewDestLongDirPath = ShortFolderPath.TrimEnd(new char[] { '\\' }) + "\\" + FileNameWithoutExtension;
                int iFileNameLength = FileNameWithoutExtension.Length;

                if (NewDestLongDirPath.Length > 242)
                {
                    while (NewDestLongDirPath.Length > 242)
                    {
                        // With a one-character name the loop stops even if the path is still over
                        // 242. GetValidPath checks the length again afterwards.
                        if (iFileNameLength == 1)
                        {
                            break;
                        }
                        NewDestLongDirPath = ShortFolderPath.TrimEnd(new char[] { '\\' }) + "\\" + FileNameWithoutExtension.Substring(0, iFileNameLength - 1);
                        iFileNameLength--;
                    }
                }
                else
                {
                    return NewDestLongDirPath + FileExtension;
                }
            }
            catch (Exception ex)
            {
                // After a failure, such as a null argument, the error is logged and whatever
                // NewDestLongDirPath holds is returned with the extension. A null path plus an
                // extension concatenates to just the extension.
                m_objLogFile.Error(CLASS_NAME + "->GetShortFilePath :: " + ex.Message);
                m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
            finally
            {
                // Setting the parameters to null changes only this method's copies of the
                // references, not the caller's strings.
                ShortFolderPath = null;
                FileNameWithoutExtension = null;
            }
            return NewDestLongDirPath + FileExtension;
        }

        /// <summary>
        /// True only for a non-empty path longer than 254 characters; null and empty count as not
        /// long.
        /// </summary>
        private bool IsLongFilePath(string DestinationFilePath)
        {
            bool blnPath = false;

            try
            {
                if (!string.IsNullOrEmpty(DestinationFilePath))
                {
                    if (DestinationFilePath.Length > 254)
                    {
                        blnPath = true;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->IsLongFilePath :: " ,ex);   
            }
            finally
            {
                DestinationFilePath = null;
            }
            return blnPath;
        }
        ///method to create the folder path if not present for the path provided
        private bool CheckIfFolderIsPresent(string DestinationFilePath)
        {
            bool blnFlag = false;
            try
            {
                if (!string.IsNullOrEmpty(DestinationFilePath))
                {
                    // Everything before the last backslash is treated as the folder. A path
                    // without a backslash makes Substring throw, which is logged and gives false.
                    string path = DestinationFilePath.Substring(0, DestinationFilePath.LastIndexOf(@"\"));
                    bool Exists = System.IO.Directory.Exists(path);
                    if (Exists)
                    {
                        blnFlag = true;
                    }
                    else
                    {
                        // CreateDirectory also makes any missing parent folders, so true means the
                        // whole folder chain now exists.
                        System.IO.Directory.CreateDirectory(path);
                        blnFlag = true;
                    }
                }
            }
            catch (Exception exception)
            {
                m_objLogFile.Error(CLASS_NAME + " ->CheckIfFolderIsPresent", exception);
            }
            return blnFlag;
        }

        /// <summary>
        /// Method made to remvoe invalid characters from the file name//
        /// </summary>
        /// <param name="filename"></param>
        /// <returns>method returns the string</returns>
        private string RemoveInvalidCharsFromFileName(string filename)
        {
            string tmpFilename = filename;
            try
            {
                // Each character from Path.GetInvalidFileNameChars becomes '_', including path
                // separators, so a name cannot add folder levels. A null name throws in Replace,
                // is logged, and null is returned.
                char[] invalidFileChars = Path.GetInvalidFileNameChars();

                foreach (char invalidChar in invalidFileChars)
                {
                    tmpFilename = tmpFilename.Replace(invalidChar, '_');
                }
            }
            catch (Exception exception)
            {
                m_objLogFile.Error(CLASS_NAME + " ->RemoveInvalidCharsFromFileName", exception);
            }
            return tmpFilename;
        }

        /// <summary>
        /// Method to remove inavlid file path.
        /// </summary>
        /// <param name="p_strFilePath"></param>
        /// <returns>method returns the string</returns>
        private string RemoveInvalidCharsFromFilePath(string p_strFilePath)
        {
            string tmpFilePath = p_strFilePath;
            string strToIgnore = null;
            string strToValidate = null;
            try
            {
                // Splits at the first backslash and cleans only from that backslash on, so a
                // drive's colon such as "C:" survives. Example: C:\a?b\c.msg becomes C:\a_b\c.msg.
                // With no backslash the first Substring throws, both parts stay null, and their
                // concatenation returns an empty string.
                strToIgnore = p_strFilePath.Substring(0, p_strFilePath.IndexOf(@"\", 0));
                strToValidate = p_strFilePath.Substring(p_strFilePath.IndexOf(@"\", 0));

                char[] invalidPathChars = Path.GetInvalidPathChars();

                foreach (char invalidChar in invalidPathChars)
                {
                    strToValidate = strToValidate.Replace(invalidChar, '_');
                }
                // These are replaced whether or not GetInvalidPathChars lists them. After the
                // first backslash, wildcards, quotes, angle brackets, colons and forward slashes
                // all become '_'.
                strToValidate = strToValidate.Replace("*", "_");
                strToValidate = strToValidate.Replace("\"", "_");
                strToValidate = strToValidate.Replace("?", "_");
                strToValidate = strToValidate.Replace("/", "_");
                strToValidate = strToValidate.Replace(">", "_");
                strToValidate = strToValidate.Replace("<", "_");
                strToValidate = strToValidate.Replace(":", "_");
            }
            catch (Exception exception)
            {
                m_objLogFile.Error(CLASS_NAME + " ->RemoveInvalidCharsFromFilePath", exception);
            }
            return strToIgnore + strToValidate;
        }

        /// <summary>
        /// Finds the first writer element whose Name matches p_WriterName case-insensitively, and
        /// whose Version also matches when p_Version is empty-string-different, then returns its
        /// ClassName and Dll attributes. Both outputs stay empty when the file is missing, decrypts
        /// to nothing, has no match, or any step throws.
        /// </summary>
        private void GetClassNameFromWriterXMLFile(string p_WriterName, out string p_FactoryClassName, out string p_DllName,string p_Version)
        {
            // The outputs are set first so every exit, including the catch, leaves them defined;
            // callers can test them for empty.
            p_FactoryClassName = string.Empty;
            p_DllName = string.Empty;

            FileProtection fileProtection = null;
            XmlDocument objXML = null;
            XmlNodeList oListOfNodes = null;

            try
            {
                // The file is looked up in an XML folder next to the running assembly, under the
                // name held in MessageClass.WriterXmlFilePath.
                string strWriterXMLpath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\XML\" + MessageClass.WriterXmlFilePath;

                if (File.Exists(strWriterXMLpath))
                {
                    fileProtection = new FileProtection();
                    // An empty or null decrypted result skips parsing entirely and leaves both
                    // outputs empty.
                    string strXML = fileProtection.DecryptXMLFile(strWriterXMLpath);

                    if (!string.IsNullOrEmpty(strXML))
                    {
                        objXML = new XmlDocument();
                        // With XmlResolver set to null, LoadXml does not fetch external DTDs or
                        // entities.
                        objXML.XmlResolver = null;
                        objXML.LoadXml(strXML);

                        // Matching elements are visited in document order, so the first one that
                        // passes the checks below wins.
                        oListOfNodes = objXML.GetElementsByTagName(MessageClass.WriterXMLTagName);

                        foreach (XmlNode Node in oListOfNodes)
                        {
                            // Elements missing Name, Dll or ClassName are skipped instead of
                            // throwing on a null attribute.
                            if (Node != null && Node.Name.ToLower() == MessageClass.WriterXMLTagName.ToLower() && Node.Attributes[RdrWriXMlAttributes.Name] != null && Node.Attributes[RdrWriXMlAttributes.Dll] != null && Node.Attributes[RdrWriXMlAttributes.ClassName] != null)
                            {
                                if (string.Empty == p_Version)
                                {
                                    if (Node.Attributes[RdrWriXMlAttributes.Name].Value.ToLower() == p_WriterName.ToLower())
                                    {
                                        p_FactoryClassName = Node.Attributes[RdrWriXMlAttributes.ClassName].Value;
                                        p_DllName = Node.Attributes[RdrWriXMlAttributes.Dll].Value;

                                        break;
                                    }
                                }
                                else
                                {
                                    // A null p_Version reaches this branch and throws in ToLower,
                                    // as does a name match without a Version attribute. The catch
                                    // logs it and leaves both outputs empty.
                                    if (Node.Attributes[RdrWriXMlAttributes.Name].Value.ToLower() == p_WriterName.ToLower() && Node.Attributes[RdrWriXMlAttributes.Version].Value.ToLower() == p_Version.ToLower())
                                    {
                                        p_FactoryClassName = Node.Attributes[RdrWriXMlAttributes.ClassName].Value;
                                        p_DllName = Node.Attributes[RdrWriXMlAttributes.Dll].Value;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                m_objLogFile.Error(CLASS_NAME + "->GetClassNameFromWriterXMLFile: ", exception);
            }
        }
        #endregion

        #region PST

        /// <summary>
        /// Reads the form options into flags and builds a destination PST path that does not
        /// overwrite an existing file.
        /// </summary>
        public void mergePst()
        {
            try
            {
                // Each flag takes the choice made for this run, so no earlier run's mode is kept.
                // Contacts are merged as items are: into the destination's own folders.
                m_bJoin = m_objMainForm.radioButtonJoin.Checked;
                m_bIsMerge = m_objMainForm.radioButtonMerge.Checked || m_objMainForm.radioButtonMergecontact.Checked;
                m_bMergeContacts = m_objMainForm.radioButtonMergecontact.Checked;
                m_bRemoveDuplicates = m_objMainForm.chkBox_RemoveDuplicates.Checked;
                m_bExcludeDeletedItems = m_objMainForm.chkBox_ExcludeDelItems.Checked;
                // Every item the run writes is counted, whatever an earlier run's duplicate actions left.
                flagMailReport = flagCalReport = flagContactReport = flagTaskReport = flagNoteReport = flagJournalReport = false;

                try
                {
                    // Take the PST name from the program options if it was set
                    if (m_objMainForm.m_strNewPSTName != null)
                    {
                        // Only a null option falls back to the config setting; an empty string set
                        // on the form is used as it is.
                        m_strDestPstName = m_objMainForm.m_strNewPSTName;
                    }
                    else
                    {
                        // A missing OutputFileName key gives null, and Regex.Replace then throws;
                        // the inner catch only logs it.
                        m_strDestPstName = ConfigurationSettings.AppSettings["OutputFileName"];
                    }
                    
                    // Replace illegal characters in the output file name
                    char[] f_strInvalidChars = System.IO.Path.GetInvalidFileNameChars();
                    // Regex.Escape lets the invalid characters sit inside a [...] class, so each
                    // one becomes '_'. Example: "Q1/Q2" becomes "Q1_Q2".
                    string invalidcharstring = System.Text.RegularExpressions.Regex.Escape(new string(f_strInvalidChars));
                    m_strDestPstName = Regex.Replace(m_strDestPstName, "[" + invalidcharstring + "]", "_");
                }
                catch (Exception ex)
                {
                    m_objLogFile.Error(" WriterManager - mergePst() : " + ex.Message);
                    m_objLogFile.Error("Stacktrace : " + ex.StackTrace);
                }
                // The destination is the folder from MainForm.m_strfoldrPath joined to the cleaned
                // name plus .pst.
                m_strDestPstPath = MainForm.m_strfoldrPath + Path.DirectorySeparatorChar + m_strDestPstName + ".pst";

                // Shorten the name when the path is too long
                if (m_strDestPstPath.Length > 250)
                {
                    // Cuts the name to 240 minus the folder length. Example: a 100-character
                    // folder keeps 140 characters, giving 100 + 1 + 140 + 4 = 245. A folder over
                    // 240 characters makes Substring throw, and the outer catch skips both the
                    // .pst suffix and the exists check.
                    m_strDestPstName = m_strDestPstName.Substring(0, 240 - MainForm.m_strfoldrPath.Length);
                    m_strDestPstPath = MainForm.m_strfoldrPath + Path.DirectorySeparatorChar + m_strDestPstName + ".pst";
                }

                // From here m_strDestPstName holds the file name with .pst, which
                // createNewMergePst passes to LogonPstStore.
                m_strDestPstName += ".pst";
                m_strDestPstName = m_strDestPstName.Trim();

                //Check if the file exists. If the file is alreay present then do not overwrite the file user selcted
                try
                {
                    // The counter loop runs only when the first choice already exists, so a free
                    // name gets no "(n)".
                    if (File.Exists(m_strDestPstPath))
                    {
                        string file = m_strDestPstPath;
                        string fileName = string.Empty;
                        int i = 1;
                        // Each pass rebuilds from the original path, so counters replace each
                        // other rather than stack: out.pst, then out(1).pst, out(2).pst until one
                        // is free. The chosen file name also replaces m_strDestPstName.
                        while (File.Exists(file))
                        {
                            fileName = Path.GetFileNameWithoutExtension(m_strDestPstPath);
                            fileName = fileName + "(" + i++ + ")" + ".pst";
                            file = Path.GetDirectoryName(m_strDestPstPath);
                            file = file + Path.DirectorySeparatorChar + fileName;
                        }
                        m_strDestPstPath = file;
                        m_strDestPstName = fileName;
                    }
                }
                catch (Exception)
                {
                    
                }
            }

            catch (Exception exp)
            {
                m_objLogFile.Error(" WriterManager - mergePst() : " + exp.Message);
                m_objLogFile.Error("Stacktrace : " + exp.StackTrace);
            }

        }



        /// <summary>
        /// Logs on to the PST at p_strDestPstPath in a new RDOSession, using m_strDestPstName from
        /// mergePst. The session and store are kept in fields for later writes. Returns true on
        /// success, or false after logging a failure.
        /// </summary>
        public bool createNewMergePst(string p_strDestPstPath)
        {
            bool flag = false;
            try
            {
                p_strDestPstPath.Trim();
                m_objDestRDOSession = new RDOSession();
                m_objDestinationStore = m_objDestRDOSession.LogonPstStore(p_strDestPstPath, 2, m_strDestPstName, null, null);
                flag = true;
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(" RedemptionClass - createNewMergePst() : " + exp.Message);
                m_objLogFile.Error("Stacktrace : " + exp.StackTrace);
            }


            return flag;
        }

        #endregion


        #region" Junk Part "
        /// <summary>
        /// Joins the enabled subject, To, CC and sender fields into strMailMapiLog, each preceded
        /// by a comma. blnToDeleteOldMailLogFromDb is cleared when any enabled field is empty.
        /// Example: subject "Hi" and To "b@x;a@x" give ",Hi,a@x;b@x". Any exception is swallowed.
        /// </summary>
        public void CheckDuplicateItems(Mail f_objMail)
        {
            try
            {
                string strMailMapiLog = "";
                string strMailSubject = "";
                string strSenderEmailAddress = "";
                bool blnToDeleteOldMailLogFromDb = true;


                // MessageClass flags choose which fields join the string, and only the fields that
                // are switched on are checked for emptiness.
                if (MessageClass.Subject)
                {
                    if (string.IsNullOrEmpty(f_objMail.Subject))
                    {
                        strMailSubject = "";
                        blnToDeleteOldMailLogFromDb = false;
                    }
                    else
                    {
                        strMailSubject = f_objMail.Subject;
                        strMailSubject = strMailSubject.Trim();
                        // Single quotes are doubled, the form a quoted DataTable filter literal
                        // needs.
                        strMailSubject = strMailSubject.Replace("'", "''");
                    }

                    strMailMapiLog = strMailMapiLog + "," + strMailSubject;
                }

                if (MessageClass.To_Property)
                {
                    if (!string.IsNullOrEmpty(f_objMail.To))
                    {
                        strMailMapiLog = strMailMapiLog + "," + GetEmailIDsSorted(f_objMail.To.Replace(" ", string.Empty));
                    }
                    else
                        blnToDeleteOldMailLogFromDb = false;
                }

                if (MessageClass.CC_Property)
                {
                    if (!string.IsNullOrEmpty(f_objMail.CC))
                    {
                        strMailMapiLog = strMailMapiLog + "," + GetEmailIDsSorted(f_objMail.CC.Replace(" ", string.Empty));
                    }
                    else
                        blnToDeleteOldMailLogFromDb = false;
                }

                if (MessageClass.From_Property)
                {
                    if (string.IsNullOrEmpty(f_objMail.SenderEmailAddress))
                    {
                        strSenderEmailAddress = "";
                        blnToDeleteOldMailLogFromDb = false;

                    }
                    else
                    {
                        // The sender also goes through GetEmailIDsSorted, which sorts only when it
                        // holds several ';'-separated addresses.
                        strSenderEmailAddress = GetEmailIDsSorted(f_objMail.SenderEmailAddress);
                        strSenderEmailAddress = strSenderEmailAddress.Replace("'", "''");
                    }

                    strMailMapiLog = strMailMapiLog + "," + strSenderEmailAddress;
                }




            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Only input containing ';' is split, with empty parts dropped, then sorted with
        /// Array.Sort's default string order and rejoined with ';'. Other input, including null,
        /// comes back unchanged. Example: "b@x;a@x;" becomes "a@x;b@x", so recipient order does not
        /// change a key.
        /// </summary>
        private string GetEmailIDsSorted(string p_EmailIds)
        {
            string strSortedEmailIds = "";
            string[] strarrUnSortedEmailIds = null;
            try
            {
                if (!string.IsNullOrEmpty(p_EmailIds) && p_EmailIds.Contains(";"))
                {
                    char[] charSeparator = new char[] { ';' };
                    strarrUnSortedEmailIds = p_EmailIds.Split(charSeparator, StringSplitOptions.RemoveEmptyEntries);

                    System.Array.Sort(strarrUnSortedEmailIds);
                    foreach (string str in strarrUnSortedEmailIds)
                    {
                        strSortedEmailIds = strSortedEmailIds + str + ";";
                    }
                    // TrimEnd removes the separator appended after the last address.
                    strSortedEmailIds = strSortedEmailIds.TrimEnd(new char[] { ';' });
                }
                else
                {
                    // Returning here keeps null as null rather than turning it into an empty
                    // string.
                    return p_EmailIds;
                }
            }
            catch (Exception)
            {

            }
            return strSortedEmailIds;
        }

        #endregion

        #region " HELPER FUNCTIONS "
        /// <summary>
        /// Builds a duplicate key for objEmailItem from its folder path and the properties enabled
        /// in MessageClass. If the key is already in m_DupItemsDataTable, it writes a CSV line and
        /// returns true. Otherwise it stores the key and returns false. The lookup uses a
        /// lowercased, quote-escaped copy of the key, while the stored row keeps the key as built.
        /// </summary>
        internal bool mergeMailItems(Folder p_ObjRDOFolder, Mail objEmailItem)
        {
            string strMailSubject = "";
            string strSenderEmailAddress = "";
            string strFolderPath;
            bool blnflag = true;
            bool isEmailDupe = false;
            try
            {
                string strAttachmentLog = "";
                string strMD5String = "";
                string temp = null;

                strFolderPath = p_ObjRDOFolder.m_folderPath;
                if (string.IsNullOrEmpty(strFolderPath))
                {
                    strFolderPath = p_ObjRDOFolder.m_folderPath;
                }
                // The key begins with the folder path, so the same message in two folders gives
                // two different keys.
                strMD5String += p_ObjRDOFolder.m_folderPath;

                if (MessageClass.Body_Property)
                {
                    // Only the body that matches BodyFormat is hashed; any other format hashes
                    // every body present, joined by commas. Spaces are removed before hashing, so
                    // bodies that differ only in spaces match.
                    if (objEmailItem.BodyFormat == 1 /*olFormatPlain*/)
                    {
                        if (!string.IsNullOrEmpty(objEmailItem.Body))
                        {
                            temp = objEmailItem.Body.Trim();
                            // The first body hash follows the folder path with no comma between
                            // them.
                            strMD5String = strMD5String + createMD5Hash(temp.Replace(" ", string.Empty));
                        }
                    }
                    else if (objEmailItem.BodyFormat == 2 /*olFormatHtml*/)
                    {
                        if (!string.IsNullOrEmpty(objEmailItem.HTMLBody))
                        {
                            temp = objEmailItem.HTMLBody.Trim();
                            strMD5String = strMD5String + createMD5Hash(temp.Replace(" ", string.Empty));
                        }
                    }
                    else if (objEmailItem.BodyFormat == 3 /*olFormatRichText*/)
                    {
                        if (!string.IsNullOrEmpty(objEmailItem.RTFBody))
                        {
                            temp = objEmailItem.RTFBody.Trim();
                            strMD5String = strMD5String + createMD5Hash(temp.Replace(" ", string.Empty));
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(objEmailItem.Body))
                        {
                            temp = objEmailItem.Body.Trim();
                            strMD5String = strMD5String + createMD5Hash(temp.Replace(" ", string.Empty));
                        }
                        if (!string.IsNullOrEmpty(objEmailItem.HTMLBody))
                        {
                            temp = objEmailItem.HTMLBody.Trim();
                            strMD5String = strMD5String + "," + createMD5Hash(temp.Replace(" ", string.Empty));
                        }
                        if (!string.IsNullOrEmpty(objEmailItem.RTFBody))
                        {
                            temp = objEmailItem.RTFBody.Trim();
                            strMD5String = strMD5String + "," + createMD5Hash(temp.Replace(" ", string.Empty));
                        }
                    }
                }
                if (MessageClass.Transport_Message_Property)
                {
                    string Message = string.Empty;
                    try
                    {
                        // Reading the transport header can throw; the inner catch drops only this
                        // part of the key and continues.
                        Message = objEmailItem.TransportMessageHeader;
                        if (!string.IsNullOrEmpty(Message))
                            strMD5String = strMD5String + "," + createMD5Hash(Message.Replace(" ", string.Empty));
                    }
                    catch (System.Exception)
                    {
                    }
                }

                if (MessageClass.To_Property)
                {
                    if (!string.IsNullOrEmpty(objEmailItem.To))
                    {
                        // Spaces are removed and addresses sorted, so "a; b" and "b;a" both give
                        // "a;b".
                        strMD5String = strMD5String + "," + GetEmailIDsSorted(objEmailItem.To.Replace(" ", string.Empty));
                    }
                }
                if (MessageClass.CC_Property)
                {
                    if (!string.IsNullOrEmpty(objEmailItem.CC))
                    {
                        strMD5String = strMD5String + "," + GetEmailIDsSorted(objEmailItem.CC.Replace(" ", string.Empty));
                    }
                }
                if (MessageClass.BCC_Property)
                {
                    if (!string.IsNullOrEmpty(objEmailItem.BCC))
                    {
                        strMD5String = strMD5String + "," + GetEmailIDsSorted(objEmailItem.BCC.Replace(" ", string.Empty));
                    }
                }
                if (MessageClass.Subject)
                {
                    if (!string.IsNullOrEmpty(objEmailItem.Subject))
                    {
                        strMailSubject = objEmailItem.Subject;
                        strMailSubject = strMailSubject.Trim();
                        strMailSubject = strMailSubject.Replace("'", "''");
                    }
                    // The comma is added even for an empty subject, so later fields keep their
                    // positions in the key.
                    strMD5String = strMD5String + "," + strMailSubject;
                }
                if (MessageClass.From_Property)
                {
                    if (!string.IsNullOrEmpty(objEmailItem.SenderEmailAddress))
                    {
                        strSenderEmailAddress = GetEmailIDsSorted(objEmailItem.SenderEmailAddress);
                        strSenderEmailAddress = strSenderEmailAddress.Replace("'", "''");
                    }
                    strMD5String = strMD5String + "," + strSenderEmailAddress;
                }
                if (MessageClass.Message_ID)
                {
                    string IDnum = string.Empty;
                    if (!string.IsNullOrEmpty(objEmailItem.InternetMessageID))
                    {
                        // The message ID goes through the same sorting and quote doubling as the
                        // addresses.
                        IDnum = GetEmailIDsSorted(objEmailItem.InternetMessageID);
                        IDnum = IDnum.Replace("'", "''");
                    }

                    strMD5String = strMD5String + "," + IDnum;
                }
                if (MessageClass.Attachment)
                {
                    // Attachments add their count and their display names joined by '-'. Example:
                    // a.pdf and b.txt give ",2,a.pdf-b.txt". Items with no attachments add
                    // nothing.
                    if (((GenericMessageItem)objEmailItem).Attachments != null)
                    {
                        foreach (Attachment attachmentItem in ((GenericMessageItem)objEmailItem).Attachments)
                        {
                            strAttachmentLog = strAttachmentLog + attachmentItem.DisplayName + "-";
                        }
                        strAttachmentLog = strAttachmentLog.TrimEnd(new char[] { '-' });
                        if (!string.IsNullOrEmpty(strAttachmentLog))
                            strMD5String = strMD5String + "," + ((GenericMessageItem)objEmailItem).Attachments.Count.ToString() + "," + strAttachmentLog.Trim();
                    }
                }
                // If nothing beyond the folder path was added, a hash of the message ID is used
                // instead. Without an ID, blnflag becomes false and the key is never stored.
                if (strMD5String == p_ObjRDOFolder.m_folderPath)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(objEmailItem.InternetMessageID))
                            strMD5String = strMD5String + "," + createMD5Hash(objEmailItem.InternetMessageID.Replace(" ", string.Empty));
                        else
                            blnflag = false;
                    }
                    catch (System.Exception)
                    {
                    }
                }
                string strOriginalKey = strMD5String;
                // Quotes are doubled because the key sits inside '...' in the Select filter.
                // Example: a folder named Bob's is searched as Bob''s, which the filter reads back
                // as Bob's and so matches the stored key.
                strMD5String = strMD5String.Replace("'", "''");
                strMD5String = strMD5String.ToLower();
                // Select filters on the DuplicateStr column added by CheckOutlookVersion.
                DataRow[] dr = m_DupItemsDataTable.Select("DuplicateStr='" + strMD5String + "'");
                if (dr.Length < 1)
                {
                    // An empty key, or one equal to the bare folder path, is not stored.
                    if (!string.IsNullOrEmpty(strMD5String) && strMD5String != p_ObjRDOFolder.m_folderPath)
                    {
                        DataRow row = m_DupItemsDataTable.NewRow();

                        row[0] = strOriginalKey;
                        if (blnflag)
                            m_DupItemsDataTable.Rows.Add(row);
                    }
                }
                else
                {
                    try
                    {
                        isEmailDupe = true;
                        // Commas in the source path, folder, subject and sender become '_' so each
                        // CSV line keeps four columns. Subject and SenderEmailAddress are changed
                        // on the item itself, and m_SrcPath on the shared manager.
                        if (m_objBatchOSTManager.m_SrcPath != null)
                        {
                            if (m_objBatchOSTManager.m_SrcPath.Contains(","))
                            {
                                m_objBatchOSTManager.m_SrcPath = m_objBatchOSTManager.m_SrcPath.Replace(',', '_');
                            }
                        }
                        if (strFolderPath != null)
                        {
                            if (strFolderPath.Contains(","))
                            {
                                strFolderPath = strFolderPath.Replace(',', '_');
                            }
                        }
                        if (objEmailItem.Subject != null)
                        {
                            if (objEmailItem.Subject.Contains(","))
                            {
                                objEmailItem.Subject = objEmailItem.Subject.Replace(',', '_');
                            }
                        }
                        if (objEmailItem.SenderEmailAddress != null)
                        {
                            if (objEmailItem.SenderEmailAddress.Contains(","))
                            {
                                objEmailItem.SenderEmailAddress = objEmailItem.SenderEmailAddress.Replace(',', '_');
                            }
                        }
                        // Each duplicate adds one line: source path, folder path, subject and
                        // sender. Flush writes it out immediately.
                        MainForm.m_strmwrFile.WriteLine(m_objBatchOSTManager.m_SrcPath + "," + strFolderPath + "," + objEmailItem.Subject + "," + objEmailItem.SenderEmailAddress);
                        MainForm.m_strmwrFile.Flush();
                    }
                    catch (System.Exception exp)
                    {
                        m_objLogFile.Error("CSV Entering" + exp.Message);
                        m_objLogFile.Error(" RedemptionLibrary class -> mergeMailItems() : " + exp.Message);
                        m_objLogFile.Error("StackTrace:" + exp.StackTrace);
                    }
                }
            }
            catch (System.Exception exp)
            {
                m_objLogFile.Error(" RedemptionLibrary class -> mergeMailItems() : " + exp.Message);
                m_objLogFile.Error("StackTrace:" + exp.StackTrace);
                // A full-disk error asks the user to free space. Choosing No calls StopProcess;
                // either answer returns false for this item.
                if (exp.Message.Contains("STG_E_MEDIUMFULL") || exp.Message.Contains("MAPI_E_NOT_ENOUGH_DISK"))
                {
                    if (SysUtil.ShowAlert(MessageClass.strAppName, "Please free up drive space and click YES to continue or NO to cancel.", Choice.YesNo, IconType.Warning) == DialogResult.No)
                    {
                        m_objBatchOSTManager.StopProcess();
                    }
                }
            }
            return isEmailDupe;
        }

        /// <summary>
        /// Input is lowercased before hashing, so "Hello" and "hello" give the same hash; a null
        /// input throws from ToLower.
        /// </summary>
        private string createMD5Hash(string input)
        {
            // Use input string to calculate MD5 hash
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            // UTF-8 keeps every character, so texts that differ only in non-ASCII characters
            // hash differently; ASCII text gives the same bytes as in ASCII. The result is 32 hex
            // digits, two per byte of the 16-byte hash.
            byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(input.ToLower());
            byte[] hash = md5.ComputeHash(inputBytes);

            // Convert the byte array to hexadecimal string
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // X2 writes each byte as two uppercase hex digits; for example, byte 10 becomes
                // "0A".
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }

        #endregion

        #region "File Exits Method"

        /// <summary>
        ///  Method to read the PST size limit from the configuration.
        /// </summary>
        public void CheckOutlookVersion()
        {
            try
            {
                long tempSize = 0;
                // Reads MaxPstSize from the app config; it is used below only when
                // MessageClass.SetMaxPSTFileSize is false.
                string tempVar = ConfigurationManager.AppSettings["MaxPstSize"];
                // The duplicate key column is added first, whatever the size setting holds. Adding
                // it a second time throws a duplicate-name exception, so this must run once per
                // table.
                m_DupItemsDataTable.Columns.Add("DuplicateStr", typeof(string));

                // When SetMaxPSTFileSize is true, the MessageClass limits are left as they are.
                if (!MessageClass.SetMaxPSTFileSize)
                {
                    // Convert.ToInt16 returns 0 for a null setting and throws for non-numbers or
                    // values over 32767. A throw is swallowed below.
                    tempSize = Convert.ToInt16(tempVar);
                    MessageClass.Max_sizeSupportedByOutlook = tempSize;

                    // MaxPSTSize is the setting times 1024³. For example, 50 gives 53,687,091,200.
                    // tempSize is a long, so the product does not overflow.
                    MessageClass.MaxPSTSize = tempSize * 1024 * 1024 * 1024;

                    Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                    // Writes the parsed value back to the exe's config file. If the file has no
                    // MaxPstSize entry, the indexer gives null and the resulting throw is
                    // swallowed.
                    configuration.AppSettings.Settings["MaxPstSize"].Value = tempSize.ToString();
                    configuration.Save();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Method to get pst file max size
        /// </summary>
        /// <returns>return int</returns>
        public int GetMaxPstSize()
        {
            int iOutlookVersion;
            // 500 is returned when the version is not in the switch or when an exception occurs.
            int iMaxSizeAllowed=500;
            try
            {
                iOutlookVersion = GetOutlookVersion();
                // Maps the year from GetOutlookVersion to a size limit; for example, 2010 gives
                // 45. 1000, returned when no version is recognised, maps to 500 like the default.
                switch (iOutlookVersion)
                {
                    case 2000:
                        iMaxSizeAllowed = 2;
                        break;
                    case 2002:
                        iMaxSizeAllowed = 2;
                        break;
                    case 2003:
                        iMaxSizeAllowed = 19;
                        break;
                    case 2007:
                        iMaxSizeAllowed = 19;
                        break;
                    case 2010:
                        iMaxSizeAllowed = 45;
                      break;
                    case 2013:
                        iMaxSizeAllowed = 45;
                        break;
                    case 2016:
                        iMaxSizeAllowed = 45;
                        break;
                    case 2019:
                        iMaxSizeAllowed = 50;
                        break;
                    case 1000:
                        iMaxSizeAllowed = 500;
                        break;    
                }
                // The detected version is also stored in MessageClass.OutlookVersion as a side
                // effect.
                MessageClass.OutlookVersion = iOutlookVersion;
                m_objLogFile.Error(" Model.WriterManager ->GetMaxPstSize=====Max Size = " + iMaxSizeAllowed);
            }
            catch (Exception exception)
            {
                m_objLogFile.Error(" RedemptionClass -GetMaxPstSize", exception);
            }
            finally
            {
            }
            return iMaxSizeAllowed;
        }

        /// <summary>
        /// get the outlook version which is installed in machine
        /// </summary>
        /// <returns></returns>
        internal int GetOutlookVersion()
        {
            // Reads the default value of HKEY_CLASSES_ROOT\Outlook.Application\CurVer, takes the
            // text after its last dot, and maps 9, 10, 11, 12, 14, 15, 16 and 19 to 2000, 2002,
            // 2003, 2007, 2010, 2013, 2016 and 2019. For example, "Outlook.Application.16" gives
            // 2016. A missing key, an unlisted number or an exception returns 1000.
            RegistryKey objOutlookInstalledKey = null;
            try
            {
                objOutlookInstalledKey = Registry.ClassesRoot.OpenSubKey(@"Outlook.Application\CurVer", false);

                if (objOutlookInstalledKey != null)
                {
                    // The empty value name reads the key's default value. If that value is unset,
                    // the fallback text gives "9" and therefore 2000.
                    string strVersion = objOutlookInstalledKey.GetValue("", "Outlook.Application.9").ToString();
                    // The key is closed right after reading, before any of the returns below.
                    objOutlookInstalledKey.Close();
                    int iIndex = strVersion.LastIndexOf(".");
                    if (iIndex >= 0)
                    {
                        strVersion = strVersion.Remove(0, iIndex + 1);
                        // Comparisons are exact text matches on the part after the last dot.
                        if (strVersion.Equals("9"))
                        {
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + strVersion);
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + "2000");
                            return 2000;
                        }
                        if (strVersion.Equals("10"))
                        {
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + strVersion);
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + "2002");
                            return 2002;
                        }
                        if (strVersion.Equals("11"))
                        {
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + strVersion);
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + "2003");
                            return 2003;
                        }
                        if (strVersion.Equals("12"))
                        {
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + strVersion);
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + "2007");
                            return 2007;
                        }
                        if (strVersion.Equals("14"))
                        {
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + strVersion);
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + "2010");
                            return 2010;
                        }
                        if (strVersion.Equals("15"))
                        {
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + strVersion);
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + "2013");
                            return 2013;
                        }
                        if (strVersion.Equals("16"))
                        {
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + strVersion);
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + "2016");
                            return 2016;
                        }
                        if (strVersion.Equals("19"))
                        {
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + strVersion);
                            m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version => :: " + "2019");
                            return 2019;
                        }
                        
                        // Numbers not listed above, such as 13, are only logged and fall through
                        // to return 1000.
                        m_objLogFile.Error(" RedemptionClass -GetOutlookVersion===========Outlook Version :: " + strVersion);
                    }
                }
            }
            catch (Exception exception)
            {
                if (objOutlookInstalledKey != null)
                    objOutlookInstalledKey.Close();
                m_objLogFile.Error(" RedemptionClass -GetOutlookVersion", exception);
            }
            return 1000;
        }

        #endregion
    }
}
