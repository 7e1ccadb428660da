/*
 * Takes items found by a store reader and hands them to the writer object (m_IWriterObj). Mail
 * becomes a uniquely named ".msg" entry, and calendar appointments are routed by merge or join
 * mode and by the duplicate-removal options. Duplicates are found in one of two ways. A counting
 * pass runs between a Begin…DuplicateCount and an End…DuplicateCount call: Begin clears that item
 * type's key-to-count dictionary and raises its pass flag, and End lowers the flag but keeps the
 * counts for the writing pass that follows. Otherwise each appointment key is checked against
 * m_DupItemsDataTable, so the first occurrence is unique and later ones are duplicates. Duplicate
 * handling updates the shared counters (m_FolderDuplicateCnt, m_FolderDuplicateCntGridV),
 * flagCalReport and the duplicate report owned by m_objBatchOSTManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CDT.SysMessagingItems;
using CDT.Writer;
using log4net;
using System.Data;
using RalvoVik.Classes;
using CreateParams = CDT.Writer.CreateParams;

namespace RalvoVik.Model
{
    /// <summary>
    /// Manager Writer objects
    /// </summary>
    public partial class WriterManager
    {
        /// <summary>
        /// Calculates the path length for EML
        /// </summary>
        /// <param name="p_FilePath"></param>
        /// <param name="p_ShortFolderPath"></param>
        /// <param name="p_FileNameFromNamingConv"></param>
        /// <returns>New Path</returns>
        public string CheckIfFilePathIsLongEML(string p_FilePath, string p_ShortFolderPath, string p_FileNameFromNamingConv)
        {
            // The method name is used only as a label in the error log entry.
            string CURRENT_METHOD = "CheckIfFilePathIsLongEML";

            try
            {
                // Only paths longer than 250 characters are rewritten. Shorter paths come back
                // unchanged, with m_PathChanged cleared, so the caller keeps its original path.
                m_PathChanged = false;
                if (p_FilePath.Length > 250)
                {
                    m_PathChanged = true;

                    // The "BRASATRO" suffix is appended only once. A short folder path that already
                    // ends with it is reused as is, so repeated calls do not nest the subfolder.
                    if (!p_ShortFolderPath.EndsWith("BRASATRO"))
                    {
                        // TrimEnd keeps the separator from doubling: both "C:\Out" and "C:\Out\"
                        // become "C:\Out\BRASATRO". From here on the long original directory is
                        // dropped, and the item is placed in this one short folder.
                        p_ShortFolderPath = p_ShortFolderPath.TrimEnd('\\') + "\\BRASATRO";
                        p_FilePath = p_ShortFolderPath;

                    }
                    else
                        p_FilePath = p_ShortFolderPath;
                    // CreateDirectory also builds any missing parent folders, so the short folder
                    // exists before a file is named inside it.
                    if (!Directory.Exists(p_FilePath))
                        Directory.CreateDirectory(p_FilePath);

                    // The 4 reserves room for ".eml". Example: a 200-character folder and a
                    // 60-character name give 264, so u = 14 and the name is cut to 60 - 14 - 4 =
                    // 42 characters. The result is 200 + 1 + 42 + 4 = 247 characters.
                    if (p_FilePath.Length + p_FileNameFromNamingConv.Length + 4 > 250)
                    {
                        int u = (p_FilePath.Length + p_FileNameFromNamingConv.Length + 4) - 250;
                        // If u + 4 is larger than the name length, Substring throws
                        // ArgumentOutOfRangeException. The catch below logs it, and the method
                        // then returns the short folder path with no file name.
                        p_FileNameFromNamingConv = p_FileNameFromNamingConv.Substring(0, p_FileNameFromNamingConv.Length - u - 4);

                    }


                    // The returned value is the full file path, with the folder, a backslash, the
                    // shortened name and ".eml".
                    p_FilePath = p_FilePath + @"\" + p_FileNameFromNamingConv + ".eml";
                }
            }
            catch (Exception ex)
            {
                // After a failure, the caller receives whatever p_FilePath held at that point, and
                // m_PathChanged may already be true.
                m_objLogFile.Error(CLASS_NAME + " ->" + CURRENT_METHOD, ex);
            }
            // For paths of 250 characters or fewer, this is the argument exactly as passed in.
            return p_FilePath;
        }

        /// <summary>
        /// Invokes callback funtion whenever a mail is found in OST,
        /// writes MSG file for mail
        /// </summary>
        public void ConvertOstToMSG(Object p_MailFound)
        {
            // This label is only written to the error log.
            string CURRENT_METHOD = "ConvertOstToEml";
            try
            {
                string f_FilePath = null;
                string FilePathDocument = null;
                string f_FileNameFromNamingConv = null;

                string f_EMLFilePath = null;

                // A callback argument that is not a Mail throws InvalidCastException here, which
                // is caught and logged below, so nothing is written for it.
                Mail f_Mail = (Mail)p_MailFound;
                string f_FolderPath = f_Mail.m_strEMLFilePath;

                // m_FinalFolderPath remembers the folder of the previous mail. The first call only
                // seeds it, and any later change of folder resets Count to 1, so Count runs per
                // folder.
                m_TempFolderPath = f_Mail.FolderPath;

                Folder objFolder = null;
                int len = 1;
                if (null == m_FinalFolderPath)
                {
                    m_FinalFolderPath = m_TempFolderPath;
                }
                if (m_TempFolderPath != m_FinalFolderPath)
                {
                    Count = 1;
                    m_FinalFolderPath = m_TempFolderPath;
                }

                // SelectNamingConvention must run first: the next line reads m_NamingConv to build
                // this mail's file name.
                SelectNamingConvention(f_Mail, "Mail");
                f_FileNameFromNamingConv = RemoveInvalidCharsFromFileName(m_NamingConv);

                FilePathDocument = f_Mail.FolderPath;
                // Leading backslashes are stripped, and then as many characters as the mailbox
                // name has are removed. Example: "\Box\Inbox" becomes "Box\Inbox", and with
                // mailbox "Box" (3 characters) it becomes "\Inbox". A folder path shorter than the
                // mailbox name throws, and the error is logged.
                FilePathDocument = FilePathDocument.TrimStart('\\');
                int i = m_MailBoxName.Length;
                FilePathDocument = FilePathDocument.Substring(i);

                // No separator is added here. With m_strFinalPath "C:\Out", "\Inbox" gives
                // "C:\Out\Inbox". The file name is appended directly at the next steps, so the
                // file lands inside that folder only when FilePathDocument ends with a backslash.
                FilePathDocument = m_strFinalPath + FilePathDocument;
                // The counter rises for every mail that reaches this point, even if a later step
                // fails.
                m_iMailCount++;
                // Only naming convention 7 goes through the long-path check. After this,
                // f_FileNameFromNamingConv holds whatever CheckIfFilePathIsLong returned, in place
                // of the bare name.
                if (m_ConventionIndex == 7)
                {
                    f_FilePath = CheckIfFilePathIsLong(FilePathDocument, m_FinalPath, f_FileNameFromNamingConv);
                    f_FileNameFromNamingConv = f_FilePath;
                }

                // When the folder ID is not in m_FolderInfo, objFolder stays null and AddItem
                // receives null.
                string FolderID = f_Mail.m_objMail_ID.m_objFolderID.m_strFolderID;
                if (m_objBatchOSTManager.m_FolderInfo.ContainsKey(FolderID))
                {
                    objFolder = m_objBatchOSTManager.m_FolderInfo[FolderID];

                }

                CreateParams f_ObjCreateParam = new CreateParams();
                // Example: if "name.msg" and "name(1).msg" exist, the loop tries "(1)", moves len
                // to 2, tries "(2)" and stops at the free "name(2).msg".
                f_EMLFilePath = FilePathDocument + f_FileNameFromNamingConv + ".msg";
                // This probes name(1), name(2) and so on until a free ".msg" name is found, and
                // CreateParams receives that name.
                while (File.Exists(f_EMLFilePath))
                {
                    f_EMLFilePath = FilePathDocument + f_FileNameFromNamingConv + "(" + len.ToString() + ").msg";
                    len++;
                }
                // Only the bare name goes to the writer: "C:\Out\Inbox\name(2).msg" gives
                // "name(2)".
                f_ObjCreateParam.DestinationFileNameWithoutExtension = Path.GetFileNameWithoutExtension(f_EMLFilePath);
                f_ObjCreateParam.DestinationFolderPath = FilePathDocument;
                f_ObjCreateParam.objGenericMsgItem = f_Mail;
                f_ObjCreateParam.ShortFolderPath = m_FinalPath;

                // This is the directory of the mail's own EML path, which is handed to
                // ProcessTempPath once the item has been passed on.
                string f_FolderFullPath = f_Mail.m_strEMLFilePath;
                f_FolderFullPath = Path.GetDirectoryName(f_FolderFullPath);

                // Without a writer object the mail is still counted and its temp path is still
                // processed, but nothing is added.
                if (null != m_IWriterObj)
                {



                    m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);

                }
                // This runs whether or not the writer was present.
                ProcessTempPath(f_FolderFullPath);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + CURRENT_METHOD, ex);
            }
        }

        /// <summary>
        /// Invokes callback funtion whenever a calendar item is found,
        /// counts or writes the appointment item
        /// </summary>
        public void EveCalFound(Object p_AppointmentItem)
        {
            // This label is only written to the error log.
            string CURRENT_METHOD = "EveCalFound";
            Folder objFolder = null;
            // The cast is outside the try block, so an argument that is not an AppointmentItem
            // throws to the caller instead of being logged.
            AppointmentItem f_objAppointment = (AppointmentItem)p_AppointmentItem;
            try
            {

                // During the calendar counting pass, with duplicate removal, the calendar type and
                // the all-duplicates option all on, each appointment is only counted by key, and
                // nothing is written.
                if (this.m_objMainForm.m_removeDuplicateFlag == true && MessageClass.Calendar == true && m_IsCalendarDupCountPass && MessageClass.IsAllDuplicate)
                {
                    if (m_objMainForm != null) m_objMainForm.SetDuplicateSpinnerVisible(true);
                    CountCalendarDuplicate(f_objAppointment);
                    return;
                }

                // Outside the counting pass the spinner is hidden, and the item goes on to be
                // written or handled as a duplicate.
                if (m_objMainForm != null) m_objMainForm.SetDuplicateSpinnerVisible(false);

                // Builds the lookup name for m_FolderList. Example: "\IPMRoot\Calendar\" becomes
                // "IPMRoot\Calendar" and then "Calendar". A name that is not found leaves
                // objFolder null.
                string foldernam = f_objAppointment.FolderPath.Trim(new char[] { '\\' });
                foldernam = foldernam.Replace(@"IPMRoot\", "").Trim();

                if (m_objBatchOSTManager.m_FolderList.ContainsKey(foldernam))
                {
                    objFolder = m_objBatchOSTManager.m_FolderList[foldernam];
                }

                CreateParams f_ObjCreateParam = new CreateParams();
                // Temporary storage lives under the user's application data folder.
                f_ObjCreateParam.TempStorageFolderPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData)
                                                + @"\CDTPL\OutlookDuplicateRemover\";
                f_ObjCreateParam.objGenericMsgItem = f_objAppointment;

                // Merge mode applies the path trimming and duplicate options below. Join mode
                // writes every item. When neither flag is set, nothing is written.
                if (m_bIsMerge == true)
                {
                    // For a ".pst" mailbox, everything up to the end of the top-of-store label is
                    // cut from the path. Example: "\Top of Personal Folders\Calendar" becomes
                    // "\Calendar". A remainder of "\" is the store root, and the item is returned
                    // without being written.
                    if (m_MailBoxName.ToLower().Contains(".pst"))
                    {
                        string persFol = @"Top of Personal Folders";
                        string toOEF = @"Top of Outlook data file";
                        if (objFolder.m_folderPath.Contains(persFol))
                        {
                            int NmLen = persFol.Length;
                            int index = objFolder.m_folderPath.IndexOf(persFol) + NmLen;
                            // This changes the shared Folder object from m_FolderList in place.
                            // Later appointments in the same folder no longer contain the label,
                            // so the path is trimmed only once.
                            objFolder.m_folderPath = objFolder.m_folderPath.Substring(index);
                            if (objFolder.m_folderPath.Equals(@"\"))
                                return;
                        }
                        else if (objFolder.m_folderPath.Contains(toOEF))
                        {
                            int NmLen = toOEF.Length;
                            int index = objFolder.m_folderPath.IndexOf(toOEF) + NmLen;
                            objFolder.m_folderPath = objFolder.m_folderPath.Substring(index);
                            if (objFolder.m_folderPath.Equals(@"\"))
                                return;
                        }

                    }

                    // This check runs separately from the ".pst" one, so a name containing both
                    // extensions goes through both trims. Example: "\IPMRoot\Calendar" becomes
                    // "\Calendar".
                    if (m_MailBoxName.ToLower().Contains(".ost"))
                    {
                        string ost = @"IPMRoot";
                        if (objFolder.m_folderPath.Contains(ost))
                        {
                            int NmLen = ost.Length;
                            int index = objFolder.m_folderPath.IndexOf(ost) + NmLen;
                            objFolder.m_folderPath = objFolder.m_folderPath.Substring(index);
                            if (objFolder.m_folderPath.Equals(@"\"))
                                return;
                        }
                    }


                    if (m_objMainForm.m_removeDuplicateFlag == true)
                    {
                        // The all-duplicates option treats every copy of a repeated key as a
                        // duplicate, including the first one.
                        if (MessageClass.IsAllDuplicate == true && MessageClass.Calendar == true)
                        {
                            if (MessageClass.Calendar == true)
                            {
                                // A non-empty count map means a counting pass ran. Then a key
                                // counted more than once is a duplicate, and a key counted once is
                                // new. With an empty map, the first-seen table check is used
                                // instead.
                                bool hasCountMap = m_CalendarDupCounts.Count > 0;
                                bool isByCount = hasCountMap && IsCalendarDuplicateByCount(f_objAppointment);
                                if (hasCountMap && isByCount)
                                {
                                    CheckAndProcessAllCalendarDuplicates(objFolder, f_objAppointment, f_ObjCreateParam, foldernam);
                                    return;
                                }
                                // When the map has entries, isByCount is false here, so isNew is
                                // true. The fallback check runs only when no counts exist.
                                bool isNew = hasCountMap ? !isByCount : removeDuplicateAppointmentItemsCheck(f_objAppointment);
                                if (isNew)
                                {
                                    f_ObjCreateParam.objGenericMsgItem = f_objAppointment;
                                    if (null != m_IWriterObj)
                                    {
                                        // flagCalReport is false for an item written as unique and
                                        // true on the duplicate paths.
                                        flagCalReport = false;
                                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);

                                    }
                                }
                                else
                                {
                                    CheckAndProcessAllCalendarDuplicates(objFolder, f_objAppointment, f_ObjCreateParam, foldernam);
                                }
                            }
                        }
                        else if (MessageClass.IsAllDuplicate == false && MessageClass.Calendar == true)
                        {
                            // The keep-one option writes the first appointment seen for each key
                            // and sends the later ones to duplicate handling.
                            if (MessageClass.Calendar == true)
                            {
                                bool isNew = removeDuplicateAppointmentItemsCheck(f_objAppointment);
                                if (isNew)
                                {
                                    f_ObjCreateParam.objGenericMsgItem = f_objAppointment;
                                    if (null != m_IWriterObj)
                                    {
                                        flagCalReport = false;
                                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);

                                    }
                                }
                                else
                                {
                                    CheckAndProcessAllCalendarDuplicates(objFolder, f_objAppointment, f_ObjCreateParam, foldernam);
                                }
                            }
                        }
                        else
                        {
                            // Calendar items are not compared for duplicates, so the item is
                            // written as it is.
                            if (null != m_IWriterObj)
                                m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                        }
                    }
                    else
                    {
                        // With duplicate removal off, every merged appointment is written.
                        if (null != m_IWriterObj)
                            m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                    }
                }
                else if (m_bJoin == true)
                {
                    // Join mode skips path trimming and duplicate checks.
                    if (null != m_IWriterObj)
                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                }
            }
            catch (Exception ex)
            {
                // Failures after the cast are logged, and the item is dropped.
                m_objLogFile.Error(CLASS_NAME + " ->" + CURRENT_METHOD, ex);
            }
        }

        /// <summary>
        /// it does the required operation for the remaining duplicates if 
        /// all the duplicates option has been selected.
        /// </summary>
        /// <param name="objFolder"></param>
        /// <param name="f_objAppointment"></param>
        /// <param name="f_ObjCreateParam"></param>
        /// <param name="folderpath"></param>
        private void CheckAndProcessAllCalendarDuplicates(Folder objFolder, AppointmentItem f_objAppointment, CreateParams f_ObjCreateParam, string folderpath)
        {
            // This label is only written to the error log.
            string CURRENT_METHOD = "CheckAndProcessAllCalendarDuplicates";
            try
            {
                // A report row is only added when both the folder and the appointment exist. The
                // action steps below run even when objFolder is null.
                if (objFolder != null && f_objAppointment != null)
                {
                    try
                    {
                        #region Fill DataTable for Report

                        // The report is created on first use and reused for every later duplicate.
                        if (m_objBatchOSTManager.DuplicateItemsReport == null)
                        {
                            m_objBatchOSTManager.InitializeDuplicateItemsReport(m_objBatchOSTManager.m_SourceFilename, m_objMainForm.m_ReportDestPath);
                        }
                        // Columns in order: mailbox, folder path, subject and sender address.
                        // Commas in the subject become spaces, e.g. "Q1, plan" becomes "Q1  plan".
                        // A null subject throws here, and the row is skipped.
                        List<string> rowData = new List<string>();
                        rowData.Add(objFolder.m_strMailboxName);
                        rowData.Add(objFolder.m_folderPath);
                        rowData.Add(f_objAppointment.Subject.Replace(',', ' ').Trim());
                        rowData.Add(f_objAppointment.SenderEmailAddress);
                        m_objBatchOSTManager.m_obj_duplicateReport.AddDetails(m_objBatchOSTManager.DuplicateItemsReport, rowData);
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // This inner catch keeps a report failure from stopping the duplicate
                        // action below.
                        m_objLogFile.Error(CLASS_NAME + " ->" + CURRENT_METHOD, ex);
                    }
                }

                // The delete option below only counts the item, so it is left out of the output.
                // The flag and expire options write it unchanged into its own folder, as only a
                // mail carries a flag or an expiry.
                if (MessageClass.ActionOptionSelected.Equals("Permanently Delete all duplicate copies") || MessageClass.ActionOptionSelected.Equals("Permanently Delete duplicates & keep one copy"))
                {
                    flagCalReport = true;
                    // m_FolderDuplicateCntGridV is the running total passed with the mailbox name
                    // to updateDuplicateCount, and m_FolderDuplicateCnt rises in step with it.
                    m_FolderDuplicateCnt += 1;
                    m_FolderDuplicateCntGridV += 1;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);

                }
                if (MessageClass.ActionOptionSelected.Equals("Move all duplicate copies to Deleted Items") || MessageClass.ActionOptionSelected.Equals("Move duplicates to Deleted Items & keep one copy"))
                {

                    // The appointment is written into the deleted-items folder object returned for
                    // the configured folder name, not its source folder.
                    objFolder = returnDeletedItemsFolderObj(objFolder, MessageClass.DeletedItemsFolderName);
                    f_ObjCreateParam.objGenericMsgItem = f_objAppointment;
                    if (null != m_IWriterObj)
                    {
                        // flagCalReport is set only when a writer exists, while the counters below
                        // change either way.
                        flagCalReport = true;
                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);

                    }
                    m_FolderDuplicateCnt += 1;
                    m_FolderDuplicateCntGridV += 1;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);


                }
                if (MessageClass.ActionOptionSelected.Equals("Move all duplicate copies to selected folder") || MessageClass.ActionOptionSelected.Equals("Move duplicates to selected folder & keep one copy"))
                {

                    // folderpath is the trimmed folder name built in EveCalFound, and it is used
                    // to get the target folder object.
                    objFolder = returnNewFolderObject(objFolder, folderpath);
                    f_ObjCreateParam.objGenericMsgItem = f_objAppointment;
                    if (null != m_IWriterObj)
                    {
                        flagCalReport = true;
                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);

                    }
                    m_FolderDuplicateCnt += 1;
                    m_FolderDuplicateCntGridV += 1;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);

                }


                if (MessageClass.ActionOptionSelected.Equals("Put flag all duplicate copies") || MessageClass.ActionOptionSelected.Equals("Put flag duplicates & keep one copy"))
                {
                    // The appointment is written to its current folder with no change, and it is
                    // still counted as a duplicate.
                    flagCalReport = true;
                    f_ObjCreateParam.objGenericMsgItem = f_objAppointment;
                    if (null != m_IWriterObj)
                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                    m_FolderDuplicateCnt += 1;

                    m_FolderDuplicateCntGridV += 1;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                }

                if (MessageClass.ActionOptionSelected.Equals("Mark all duplicate copies as expired") || MessageClass.ActionOptionSelected.Equals("Mark duplicates as expired & keep one copy"))
                {
                    // This block has its own try, but failures go to the same log entry as the
                    // outer handler.
                    try
                    {

                        flagCalReport = true;
                        f_ObjCreateParam.objGenericMsgItem = f_objAppointment;
                        if (null != m_IWriterObj)
                            m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                        m_FolderDuplicateCnt += 1;
                        m_FolderDuplicateCntGridV += 1;
                        m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);

                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Error(CLASS_NAME + " ->" + CURRENT_METHOD, ex);
                    }
                }

            }
            catch (Exception ex)
            {
                // A failure here stops any later action blocks for this item.
                m_objLogFile.Error(CLASS_NAME + " ->" + CURRENT_METHOD, ex);
            }
        }


        /// <summary>
        /// it checks whether the passed calendar item is unique or not
        /// </summary>
        /// <param name="f_objAppointment"></param>
        /// <returns></returns>
        private bool removeDuplicateAppointmentItemsCheck(AppointmentItem f_objAppointment)
        {
            // Returns true when the key is new and has been stored, and false when the key is
            // already in m_DupItemsDataTable. Keys made only of folder text and one placeholder
            // also return true without being stored.
            bool flag = false;
            string subj = "";
            string start_date = "";
            string end_date = "";
            string cat = "";
            string createTime = "";
            string lstMod_Time = "";
            string bill_info = "";
            string compaines = "";
            string loc = "";
            string to = "";
            string cc = "";
            string bcc = "";
            string from = "";
            string duplicateKey = "";
            string origFolder = "";
            // Across folders, the key starts with only the first path segment. Example:
            // "\Top\Calendar\Sub" gives "Top", so copies anywhere under "Top" can match. A
            // single-segment path leaves the prefix empty.
            if (MessageClass.AccrossFolders)
            {
                if (!string.IsNullOrEmpty(f_objAppointment.FolderPath))
                {

                    string msgFolder = f_objAppointment.FolderPath.TrimStart(new char[] { '\\' });
                    string[] arrFolder = msgFolder.Split(new char[] { '\\' });
                    if (arrFolder.Length > 1)
                    {
                        origFolder = arrFolder[0];
                        duplicateKey = origFolder;
                    }
                }

            }
            else
            {
                // Otherwise the whole trimmed folder path starts the key, so only copies in the
                // same folder can match.
                duplicateKey = f_objAppointment.FolderPath.Trim();

            }

            // Each selected field is appended with no separator. Subject "ab" with location "c"
            // therefore gives the same key as subject "a" with location "bc".
            if (MessageClass.Calender_Subject == true)
            {
                if (string.IsNullOrEmpty(f_objAppointment.Subject))
                {
                    // An empty subject adds the placeholder "apposubject", so a missing field
                    // still changes the key.
                    subj = "apposubject";
                    duplicateKey = duplicateKey + subj;
                    duplicateKey = duplicateKey.Trim();
                }
                else
                {
                    subj = (f_objAppointment.Subject).Trim();
                    duplicateKey = duplicateKey + subj;
                }
            }

            if (MessageClass.Calender_StartDate == true)
            {
                // createDateTime takes its parts in the order day, month, second, minute, hour,
                // year, and its result is appended as is.
                start_date = createDateTime(f_objAppointment.Start.Day, f_objAppointment.Start.Month, f_objAppointment.Start.Second, f_objAppointment.Start.Minute, f_objAppointment.Start.Hour, f_objAppointment.Start.Year);
                duplicateKey = duplicateKey + start_date;
            }
            if (MessageClass.Calender_EndDate == true)
            {
                end_date = createDateTime(f_objAppointment.End.Day, f_objAppointment.End.Month, f_objAppointment.End.Second, f_objAppointment.End.Minute, f_objAppointment.End.Hour, f_objAppointment.End.Year);
                duplicateKey = duplicateKey + end_date;
            }
            if (MessageClass.Calender_Attachment == true)
            {
                try
                {
                    if ((f_objAppointment.Attachments != null) && (f_objAppointment.Attachments.Count > 0))
                    {
                        // The attachment part is the count followed by the non-empty file names
                        // joined with "-". For example, 2 files a.txt and b.pdf give
                        // "2a.txt-b.pdf". Failures here are logged, leaving whatever part was
                        // already added.
                        duplicateKey = duplicateKey + ((f_objAppointment.Attachments).Count).ToString();
                        for (int i = 0; i < ((f_objAppointment.Attachments).Count); i++)
                        {

                            Attachment f_objAttachment = (Attachment)(f_objAppointment.Attachments[i]);

                            if (!string.IsNullOrEmpty(f_objAttachment.FileName))
                            {
                                duplicateKey = duplicateKey + f_objAttachment.FileName + "-";
                            }
                        }
                        duplicateKey = duplicateKey.TrimEnd(new char[] { '-' });
                    }
                    else
                    {
                        // No attachments adds "0", so items with and without attachments get
                        // different keys.
                        duplicateKey = duplicateKey + "0";
                        duplicateKey = duplicateKey.Trim();
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.Error(CLASS_NAME + " ->" + "removeDuplicateAppointmentItemsCheck", ex);
                }
            }


            if (MessageClass.Calender_Categories == true)
            {
                if (!string.IsNullOrEmpty(f_objAppointment.Categories))
                {
                    cat = f_objAppointment.Categories.Trim();
                    duplicateKey = duplicateKey + cat;
                }
                else
                {
                    // The missing-value placeholders (appocat, appoto, appocc, appobcc,
                    // appfromname, apploc, appbillinfo, appcompany) also appear in the check near
                    // the end.
                    cat = "appocat";
                    duplicateKey = duplicateKey + cat;
                    duplicateKey = duplicateKey.Trim();
                }
            }
            if (MessageClass.Calender_To == true)
            {
                if (!string.IsNullOrEmpty(f_objAppointment.To))
                {
                    to = (f_objAppointment.To).Trim();
                    duplicateKey = duplicateKey + to;
                }
                else
                {
                    to = "appoto";
                    duplicateKey = duplicateKey + to;
                    duplicateKey = duplicateKey.Trim();
                }
            }
            if (MessageClass.Calender_CC == true)
            {
                if (!string.IsNullOrEmpty(f_objAppointment.CC))
                {
                    cc = (f_objAppointment.CC).Trim();
                    duplicateKey = duplicateKey + cc;
                }
                else
                {
                    cc = "appocc";
                    duplicateKey = duplicateKey + cc;
                    duplicateKey = duplicateKey.Trim();
                }
            }
            if (MessageClass.Calender_Bcc == true)
            {
                if (!string.IsNullOrEmpty(f_objAppointment.BCC))
                {
                    bcc = (f_objAppointment.BCC).Trim();
                    duplicateKey = duplicateKey + bcc;
                }
                else
                {
                    bcc = "appobcc";
                    duplicateKey = duplicateKey + bcc;
                    duplicateKey = duplicateKey.Trim();
                }
            }
            if (MessageClass.Calender_SenderName == true)
            {
                if (!string.IsNullOrEmpty(f_objAppointment.SenderName))
                {
                    from = (f_objAppointment.SenderName).Trim();
                    duplicateKey = duplicateKey + from;
                }
                else
                {
                    from = "appfromname";
                    duplicateKey = duplicateKey + from;
                    duplicateKey = duplicateKey.Trim();
                }
            }
            if (MessageClass.Calender_Location == true)
            {
                if (!string.IsNullOrEmpty(f_objAppointment.Location))
                {
                    loc = (f_objAppointment.Location).Trim();
                    duplicateKey = duplicateKey + loc;
                }
                else
                {
                    loc = "apploc";
                    duplicateKey = duplicateKey + loc;
                    duplicateKey = duplicateKey.Trim();
                }
            }
            if (MessageClass.Calender_CreationTime == true)
            {
                // Creation and last-modified times go through the same createDateTime argument
                // order as the start and end times.
                createTime = createDateTime(f_objAppointment.CreationTime.Day, f_objAppointment.CreationTime.Month, f_objAppointment.CreationTime.Second, f_objAppointment.CreationTime.Minute, f_objAppointment.CreationTime.Hour, f_objAppointment.CreationTime.Year);
                duplicateKey = duplicateKey + createTime;
            }
            if (MessageClass.Calender_LastModTime == true)
            {
                lstMod_Time = createDateTime(f_objAppointment.LastModificationTime.Day, f_objAppointment.LastModificationTime.Month, f_objAppointment.LastModificationTime.Second, f_objAppointment.LastModificationTime.Minute, f_objAppointment.LastModificationTime.Hour, f_objAppointment.LastModificationTime.Year);
                duplicateKey = duplicateKey + lstMod_Time;
            }
            if (MessageClass.Calender_BillInfo == true)
            {
                if (!string.IsNullOrEmpty(f_objAppointment.BillingInformation))
                {
                    bill_info = (f_objAppointment.BillingInformation).Trim();
                    duplicateKey = duplicateKey + bill_info;
                }
                else
                {
                    bill_info = "appbillinfo";
                    duplicateKey = duplicateKey + bill_info;
                    duplicateKey = duplicateKey.Trim();
                }
            }
            if (MessageClass.Calender_Companies == true)
            {
                if (!string.IsNullOrEmpty(f_objAppointment.Companies))
                {
                    compaines = (f_objAppointment.Companies).Trim();
                    duplicateKey = duplicateKey + compaines;
                }
                else
                {
                    compaines = "appcompany";
                    duplicateKey = duplicateKey + compaines;
                    duplicateKey = duplicateKey.Trim();
                }
            }


            // A key made of the folder part alone, or of the folder part plus one placeholder or
            // "0", counts as unique without being stored. Example: with only Location selected and
            // an empty location, "Calendarapploc" returns true. A key with two placeholders goes
            // on to the table lookup.
            if (MessageClass.AccrossFolders == true)
            {
                if (duplicateKey.Equals(origFolder) || duplicateKey.Equals(origFolder + "0") || duplicateKey.Equals(origFolder + "apploc") || duplicateKey.Equals(origFolder + "appobcc") || duplicateKey.Equals(origFolder + "appocc") || duplicateKey.Equals(origFolder + "appoto") || duplicateKey.Equals(origFolder + "appocat") || duplicateKey.Equals(origFolder + "apposubject") || duplicateKey.Equals(origFolder + "appfromname") || duplicateKey.Equals(origFolder + "appbillinfo") || duplicateKey.Equals(origFolder + "appcompany"))
                {
                    return true;
                }
            }
            else
            {
                if (duplicateKey.Equals(f_objAppointment.FolderPath.Trim()) || duplicateKey.Equals(f_objAppointment.FolderPath.Trim() + "0") || duplicateKey.Equals(f_objAppointment.FolderPath.Trim() + "apploc") || duplicateKey.Equals(f_objAppointment.FolderPath.Trim() + "appobcc") || duplicateKey.Equals(f_objAppointment.FolderPath.Trim() + "appocc") || duplicateKey.Equals(f_objAppointment.FolderPath.Trim() + "appoto") || duplicateKey.Equals(f_objAppointment.FolderPath.Trim() + "appocat") || duplicateKey.Equals(f_objAppointment.FolderPath.Trim() + "apposubject") || duplicateKey.Equals(f_objAppointment.FolderPath.Trim() + "appfromname") || duplicateKey.Equals(f_objAppointment.FolderPath.Trim() + "appbillinfo") || duplicateKey.Equals(f_objAppointment.FolderPath.Trim() + "appcompany"))
                {
                    return true;
                }
            }




            // Single quotes are doubled for the DataTable.Select filter syntax, e.g. "O'Brien"
            // becomes "O''Brien". The unescaped key is the one stored, so later lookups escape it
            // the same way and match.
            string unescapedKey = duplicateKey;
            duplicateKey = duplicateKey.Replace("'", "''");
            DataRow[] dr = m_DupItemsDataTable.Select("DuplicateStr='" + duplicateKey + "'");
            if (dr.Length < 1)
            {
                if (!string.IsNullOrEmpty(duplicateKey))
                {
                    DataRow newRow = m_DupItemsDataTable.NewRow();
                    // The filter searches the DuplicateStr column while the value is written by
                    // index 0, so the two match only when DuplicateStr is the first column.
                    newRow[0] = unescapedKey;
                    m_DupItemsDataTable.Rows.Add(newRow);
                    flag = true;
                }
            }
            else
            {
                flag = false;
            }

            return flag;
        }
        
        /// <summary>
        /// Begin clears the previous counts and sets the pass flag, and End only lowers the flag.
        /// The counts gathered in between stay available for the writing pass. The same pattern
        /// repeats for each item type below.
        /// </summary>
        internal void BeginMailDuplicateCount()
        {
            m_MailDupCounts.Clear();
            m_IsMailDupCountPass = true;
        }

        internal void EndMailDuplicateCount()
        {
            m_IsMailDupCountPass = false;
        }

        /// <summary>
        /// EveCalFound counts appointments while m_IsCalendarDupCountPass is set and reads
        /// m_CalendarDupCounts afterwards, so this Begin call must come before the counting pass.
        /// </summary>
        internal void BeginCalendarDuplicateCount()
        {
            m_CalendarDupCounts.Clear();
            m_IsCalendarDupCountPass = true;
        }

        internal void EndCalendarDuplicateCount()
        {
            m_IsCalendarDupCountPass = false;
        }

        /// <summary>
        /// Contacts use their own dictionary and flag, so passes for different item types do not
        /// share counts.
        /// </summary>
        internal void BeginContactDuplicateCount()
        {
            m_ContactDupCounts.Clear();
            m_IsContactDupCountPass = true;
        }

        internal void EndContactDuplicateCount()
        {
            m_IsContactDupCountPass = false;
        }

        internal void BeginNoteDuplicateCount()
        {
            m_NoteDupCounts.Clear();
            m_IsNoteDupCountPass = true;
        }

        internal void EndNoteDuplicateCount()
        {
            m_IsNoteDupCountPass = false;
        }

        /// <summary>
        /// Clearing at Begin keeps counts from an earlier pass from adding to this one.
        /// </summary>
        internal void BeginJournalDuplicateCount()
        {
            m_JournalDupCounts.Clear();
            m_IsJournalDupCountPass = true;
        }

        internal void EndJournalDuplicateCount()
        {
            m_IsJournalDupCountPass = false;
        }

        internal void BeginTaskDuplicateCount()
        {
            m_TaskDupCounts.Clear();
            m_IsTaskDupCountPass = true;
        }

        internal void EndTaskDuplicateCount()
        {
            m_IsTaskDupCountPass = false;
        }

        /// <summary>
        /// A mail whose key cannot be built is not counted. Example: three mails with the same key
        /// leave a count of 3.
        /// </summary>
        private void CountMailDuplicate(Mail p_Mail)
        {
            string duplicateKey = "";
            if (!TryBuildMailDuplicateKey(p_Mail, out duplicateKey))
                return;

            int current;
            // TryGetValue reads the count and the key's presence in one lookup, so a new key
            // starts at 1.
            if (m_MailDupCounts.TryGetValue(duplicateKey, out current))
                m_MailDupCounts[duplicateKey] = current + 1;
            else
                m_MailDupCounts[duplicateKey] = 1;
        }

        /// <summary>
        /// A count above 1 marks every copy of that key, including the first, as a duplicate. A
        /// count of 1, a missing key or a key that cannot be built gives false.
        /// </summary>
        private bool IsMailDuplicateByCount(Mail p_Mail)
        {
            string duplicateKey = "";
            if (!TryBuildMailDuplicateKey(p_Mail, out duplicateKey))
                return false;

            int count;
            if (m_MailDupCounts.TryGetValue(duplicateKey, out count))
                return count > 1;
            return false;
        }

        /// <summary>
        /// Builds the mail key in the same way as the appointment key, from a folder prefix plus
        /// the selected fields. It returns false, with key left "", when the result is empty or
        /// only folder text plus one placeholder.
        /// </summary>
        private bool TryBuildMailDuplicateKey(Mail p_Mail, out string key)
        {
            string to = "";
            string subj = "";
            string bodyMD5 = "";
            string fm = "";
            string sndr_name = "";
            string internetid = "";
            string sent_time = "";
            string bcc = "";
            string recpnt = "";
            string senderID = "";
            string cc = "";
            string transportheader = "";
            string billingInformation = "";
            string duplicateKey = "";
            string origFolder = "";
            key = "";

            if (MessageClass.AccrossFolders)
            {
                if (!string.IsNullOrEmpty(p_Mail.FolderPath))
                {
                    string msgFolder = p_Mail.FolderPath.TrimStart(new char[] { '\\' });
                    string[] arrFolder = msgFolder.Split(new char[] { '\\' });
                    if (arrFolder.Length > 1)
                    {
                        origFolder = arrFolder[0];
                        duplicateKey = origFolder;
                    }
                }
            }
            else
            {
                duplicateKey = p_Mail.FolderPath.Trim();
            }

            if (MessageClass.Mail_Subject)
            {
                if (!string.IsNullOrEmpty(p_Mail.Subject))
                {
                    subj = p_Mail.Subject.Trim();
                    duplicateKey = duplicateKey + subj;
                }
                else
                {
                    subj = "mailsubject";
                    duplicateKey = duplicateKey + subj;
                }
            }

            // The plain-text body is hashed when present, and the HTML body only when the plain
            // body is empty. Spaces are removed before hashing, so bodies that differ only in
            // space characters hash the same. With both bodies empty nothing is added.
            if (MessageClass.Mail_body)
            {
                if (string.IsNullOrEmpty(p_Mail.Body))
                {
                    bodyMD5 = "";
                    if (!string.IsNullOrEmpty(p_Mail.HTMLBody))
                    {
                        bodyMD5 = createMD5Hash(p_Mail.HTMLBody.Trim().Replace(" ", string.Empty));
                    }
                    else
                        bodyMD5 = "";
                }
                else
                {
                    bodyMD5 = createMD5Hash(p_Mail.Body.Trim().Replace(" ", string.Empty));
                }
                duplicateKey = duplicateKey + bodyMD5;
            }

            if (MessageClass.Mail_To)
            {
                if (!string.IsNullOrEmpty(p_Mail.To))
                {
                    to = p_Mail.To.Trim();
                    duplicateKey = duplicateKey + to;
                }
                else
                {
                    to = "mailTo";
                    duplicateKey = duplicateKey + to;
                }
            }

            // Mail_From and Mail_SenderEmail both use SenderEmailAddress. When both are selected,
            // the address appears twice in the key.
            if (MessageClass.Mail_From)
            {
                if (!string.IsNullOrEmpty(p_Mail.SenderEmailAddress))
                {
                    fm = p_Mail.SenderEmailAddress.Trim();
                    duplicateKey = duplicateKey + fm;
                }
                else
                {
                    fm = "mailForm";
                    duplicateKey = duplicateKey + fm;
                }
            }

            if (MessageClass.Mail_CC)
            {
                if (!string.IsNullOrEmpty(p_Mail.CC))
                {
                    cc = p_Mail.CC.Trim();
                    duplicateKey = duplicateKey + cc;
                }
                else
                {
                    cc = "mailCc";
                    duplicateKey = duplicateKey + cc;
                }
            }

            // The catch below is empty, so an attachment failure is ignored and the key keeps
            // whatever attachment text was already added.
            if (MessageClass.Mail_Attachment)
            {
                try
                {
                    if ((p_Mail.Attachments != null) && (p_Mail.Attachments.Count > 0))
                    {
                        // Example: two files "a.txt" and "b.pdf" add "2a.txt-b.pdf". No
                        // attachments adds "0".
                        duplicateKey = duplicateKey + (p_Mail.Attachments.Count).ToString();
                        for (int i = 0; i < (p_Mail.Attachments.Count); i++)
                        {
                            Attachment f_objAttachment = (Attachment)(p_Mail.Attachments[i]);
                            if (!string.IsNullOrEmpty(f_objAttachment.FileName))
                            {
                                duplicateKey = duplicateKey + f_objAttachment.FileName + "-";
                            }
                        }
                        duplicateKey = duplicateKey.TrimEnd(new char[] { '-' });
                    }
                    else
                    {
                        duplicateKey = duplicateKey + "0";
                        duplicateKey = duplicateKey.Trim();
                    }
                }
                catch (Exception ex)
                { }
            }

            if (MessageClass.Mail_SenderName)
            {
                if (!string.IsNullOrEmpty(p_Mail.SenderName))
                {
                    sndr_name = p_Mail.SenderName.Trim();
                    duplicateKey = duplicateKey + sndr_name;
                }
                else
                {
                    sndr_name = "mailsendername";
                    duplicateKey = duplicateKey + sndr_name;
                }
            }

            if (MessageClass.Mail_InternetMsgId)
            {
                if (!string.IsNullOrEmpty(p_Mail.InternetMessageID))
                {
                    internetid = p_Mail.InternetMessageID.Trim();
                    duplicateKey = duplicateKey + internetid;
                }
                else
                {
                    internetid = "mailinternetid";
                    duplicateKey = duplicateKey + internetid;
                }
            }

            if (MessageClass.Mail_SendDateTime)
            {
                // The sent time is built with the same createDateTime argument order, and an empty
                // string is used in the else branch.
                if ((p_Mail.SentOn) != null)
                {
                    sent_time = createDateTime(p_Mail.SentOn.Day, p_Mail.SentOn.Month, p_Mail.SentOn.Second, p_Mail.SentOn.Minute, p_Mail.SentOn.Hour, p_Mail.SentOn.Year);
                }
                else
                {
                    sent_time = "";
                }
                duplicateKey = duplicateKey + sent_time;
            }

            if (MessageClass.Mail_BCC)
            {
                if (!string.IsNullOrEmpty(p_Mail.BCC))
                {
                    bcc = p_Mail.BCC.Trim();
                    duplicateKey = duplicateKey + bcc;
                }
                else
                {
                    bcc = "mailbcc";
                    duplicateKey = duplicateKey + bcc;
                }
            }

            // Despite the option name, this adds the received date-time, not a recipient name.
            if (MessageClass.Mail_Recipient_name)
            {
                if ((p_Mail.ReceivedDateTime) != null)
                {
                    recpnt = createDateTime(p_Mail.ReceivedDateTime.Day, p_Mail.ReceivedDateTime.Month, p_Mail.ReceivedDateTime.Second, p_Mail.ReceivedDateTime.Minute, p_Mail.ReceivedDateTime.Hour, p_Mail.ReceivedDateTime.Year);
                }
                else
                {
                    recpnt = "";
                }
                duplicateKey = duplicateKey + recpnt;
            }

            if (MessageClass.Mail_SenderEmail)
            {
                if (!string.IsNullOrEmpty(p_Mail.SenderEmailAddress))
                {
                    senderID = p_Mail.SenderEmailAddress.Trim();
                    duplicateKey = duplicateKey + senderID;
                }
                else
                {
                    senderID = "mailSenderemailid";
                    duplicateKey = duplicateKey + senderID;
                }
            }

            if (MessageClass.Mail_TransportMsgHeader)
            {
                if (!string.IsNullOrEmpty(p_Mail.TransportMessageHeader))
                {
                    transportheader = p_Mail.TransportMessageHeader.Trim();
                    duplicateKey = duplicateKey + transportheader;
                }
                else
                {
                    transportheader = "mailTransportheader";
                    duplicateKey = duplicateKey + transportheader;
                }
            }

            if (MessageClass.Mail_BillingInformation)
            {
                if (!string.IsNullOrEmpty(p_Mail.BillingInformation))
                {
                    billingInformation = p_Mail.BillingInformation.Trim();
                    duplicateKey = duplicateKey + billingInformation;
                }
                else
                {
                    billingInformation = "mailbillinfor";
                    duplicateKey = duplicateKey + billingInformation;
                }
            }

            // A key that is only the folder part, or the folder part with one placeholder or "0",
            // is rejected, so such mail is neither counted nor reported as a duplicate. An empty
            // body hash adds nothing, so a body-only key for an empty mail equals the folder and
            // is rejected here.
            if (MessageClass.AccrossFolders)
            {
                if (duplicateKey.Equals(origFolder) || duplicateKey.Equals(origFolder + "0") || duplicateKey.Equals(origFolder + "mailTransportheader") || duplicateKey.Equals(origFolder + "mailsubject") || duplicateKey.Equals(origFolder + "mailTo") || duplicateKey.Equals(origFolder + "mailForm") || duplicateKey.Equals(origFolder + "mailCc") || duplicateKey.Equals(origFolder + "mailsendername") || duplicateKey.Equals(origFolder + "mailbillinfor") || duplicateKey.Equals(origFolder + "mailinternetid") || duplicateKey.Equals(origFolder + "mailbcc") || duplicateKey.Equals(origFolder + "mailSenderemailid"))
                {
                    return false;
                }
            }
            else
            {
                if (duplicateKey.Equals(p_Mail.FolderPath.Trim()) || duplicateKey.Equals(p_Mail.FolderPath.Trim() + "0") || duplicateKey.Equals(p_Mail.FolderPath.Trim() + "mailTransportheader") || duplicateKey.Equals(p_Mail.FolderPath.Trim() + "mailsubject") || duplicateKey.Equals(p_Mail.FolderPath.Trim() + "mailTo") || duplicateKey.Equals(p_Mail.FolderPath.Trim() + "mailForm") || duplicateKey.Equals(p_Mail.FolderPath.Trim() + "mailCc") || duplicateKey.Equals(p_Mail.FolderPath.Trim() + "mailsendername") || duplicateKey.Equals(p_Mail.FolderPath.Trim() + "mailbillinfor") || duplicateKey.Equals(p_Mail.FolderPath.Trim() + "mailinternetid") || duplicateKey.Equals(p_Mail.FolderPath.Trim() + "mailbcc") || duplicateKey.Equals(p_Mail.FolderPath.Trim() + "mailSenderemailid"))
                {
                    return false;
                }
            }

            // Rejects an empty key, so no mail is ever counted under "".
            if (string.IsNullOrEmpty(duplicateKey))
                return false;

            // key is set only on success. Every false return leaves it as "".
            key = duplicateKey;
            return true;
        }

    }
}
