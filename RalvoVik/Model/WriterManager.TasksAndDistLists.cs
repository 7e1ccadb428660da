/*
 * Handles task items and distribution lists read from a mailbox file, for duplicate removal and
 * for merge or join output. removeDuplicateTaskItemsCheck builds a text key for a task from the
 * folder and from the fields switched on in MessageClass. It looks that key up in
 * m_DupItemsDataTable, so it returns false for a key already stored and stores new ones.
 * CheckAndProcessAllTaskDuplicates adds a task to the duplicates report, then applies the action
 * named in MessageClass.ActionOptionSelected through m_IWriterObj and raises the shared duplicate
 * counters. EveDistListItemFound resolves a distribution list's folder through m_FolderList and
 * writes the list in merge or join mode.
 */
using CDT.Reader;
using CDT.SysMessagingItems;
using CDT.Writer;
using log4net;
using Microsoft.Win32;
using SysFramework;
using SYSLocalLibrary;
using SysStartUpHelper;
using RalvoVik.Classes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using CreateParams = CDT.Writer.CreateParams;
namespace RalvoVik.Model
{
    public partial class WriterManager
    {
        /// <summary>
        /// Called for a task already judged a duplicate: the report step and the action step are
        /// independent, so a failure while reporting is logged and the action still runs.
        /// </summary>
        private void CheckAndProcessAllTaskDuplicates(Folder objFolder, TaskItem f_objTaskItem, CreateParams f_ObjCreateParam, string folderpath)
        {
            string strsmethodname = "CheckAndProcessAllTaskDuplicates";
            try
            {
                // The report row needs both objects; the action branches below run even when
                // either is null.
                if (objFolder != null && f_objTaskItem != null)
                {
                    try
                    {
                        // The report is created on first use from the batch manager's source file
                        // name and the main form's report path, and is reused afterwards.
                        if (m_objBatchOSTManager.DuplicateItemsReport == null)
                        {
                            m_objBatchOSTManager.InitializeDuplicateItemsReport(m_objBatchOSTManager.m_SourceFilename, m_objMainForm.m_ReportDestPath);
                        }
                        List<string> lstDuplicateItems = new List<string>();
                        lstDuplicateItems.Add(objFolder.m_strMailboxName);
                        lstDuplicateItems.Add(objFolder.m_folderPath);
                        // Commas in the subject become spaces before the row is added.
                        lstDuplicateItems.Add(f_objTaskItem.Subject.Replace(',', ' ').Trim());
                        lstDuplicateItems.Add(f_objTaskItem.SenderEmailAddress);
                        // A failure anywhere in building this row, such as from a null Subject or
                        // SenderEmailAddress, is caught just below and logged, and the action
                        // steps still run.
                        m_objBatchOSTManager.m_obj_duplicateReport.AddDetails(m_objBatchOSTManager.DuplicateItemsReport, lstDuplicateItems);


                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Error(CLASS_NAME + " ->" + strsmethodname, ex);
                    }


                }
                // The option strings are all distinct, so at most one of these branches runs per
                // call; an unmatched option only adds the report row. Both delete options make no
                // AddItem call, so the item is counted but not written.
                if (MessageClass.ActionOptionSelected.Equals("Permanently Delete all duplicate copies") || MessageClass.ActionOptionSelected.Equals("Permanently Delete duplicates & keep one copy"))
                {
                    flagTaskReport = true;
                    m_FolderDuplicateCnt++;
                    m_FolderDuplicateCntGridV++;
                    // The grid counter is passed with the mailbox name so the batch manager can
                    // show the running total for this mailbox.
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                }

                if (MessageClass.ActionOptionSelected.Equals("Move all duplicate copies to Deleted Items") || MessageClass.ActionOptionSelected.Equals("Move duplicates to Deleted Items & keep one copy"))
                {
                    // The item is written into the Deleted Items folder of this mailbox.
                    objFolder = returnDeletedItemsFolderObj(objFolder, MessageClass.DeletedItemsFolderName);
                    // The task becomes the payload of the create params that AddItem receives.
                    f_ObjCreateParam.objGenericMsgItem = f_objTaskItem;
                    // Unlike the delete branch, flagTaskReport is set only when a writer exists,
                    // but the counters rise either way.
                    if (m_IWriterObj != null)
                    {
                        flagTaskReport = true;
                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                    }
                    m_FolderDuplicateCnt++;
                    m_FolderDuplicateCntGridV++;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                }

                if (MessageClass.ActionOptionSelected.Equals("Move all duplicate copies to selected folder") || MessageClass.ActionOptionSelected.Equals("Move duplicates to selected folder & keep one copy"))
                {
                    // The target becomes the folder that returnNewFolderObject gives for
                    // folderpath, in place of the task's own folder.
                    objFolder = returnNewFolderObject(objFolder, folderpath);
                    f_ObjCreateParam.objGenericMsgItem = f_objTaskItem;
                    if (m_IWriterObj != null)
                    {
                        flagTaskReport = true;
                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                    }
                    m_FolderDuplicateCnt++;
                    m_FolderDuplicateCntGridV++;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                }

                if (MessageClass.ActionOptionSelected.Equals("Put flag all duplicate copies") || MessageClass.ActionOptionSelected.Equals("Put flag duplicates & keep one copy"))
                {
                    flagTaskReport = true;
                    // The item is written to objFolder as passed in, with no redirection.
                    f_ObjCreateParam.objGenericMsgItem = f_objTaskItem;
                    if (m_IWriterObj != null)
                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                    m_FolderDuplicateCnt++;
                    m_FolderDuplicateCntGridV++;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                }
                if (MessageClass.ActionOptionSelected.Equals("Mark all duplicate copies as expired") || MessageClass.ActionOptionSelected.Equals("Mark duplicates as expired & keep one copy"))
                {
                    // This branch has its own try, so a writer failure here is logged once by the
                    // inner catch and the outer catch is not reached.
                    try
                    {
                        flagTaskReport = true;
                        f_ObjCreateParam.objGenericMsgItem = f_objTaskItem;
                        if (m_IWriterObj != null)
                            m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                        m_FolderDuplicateCnt++;
                        m_FolderDuplicateCntGridV++;
                        m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Error(CLASS_NAME + " ->" + strsmethodname, ex);
                    }
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + strsmethodname, ex);
            }
        }
        //To Remove Duplicate With Time in Task items
        private bool removeDuplicateTaskItemsCheck(TaskItem f_objTaskItem)
        {
            // Returns true when the task counts as new, false when an equal key was stored
            // earlier. The key is the folder part followed by each selected field in a fixed
            // order. A key with no field value beyond placeholders also returns true, but it is
            // not stored.
            bool bReturn = false;
            string strduplicate = "";
            string subject = "";
            string strstartdate = "";
            string strbody = "";
            string strduedate = "";
            string strcategories = "";
            string strcompanies = "";
            string strstatus = "";
            string strattachment = "";
            string stractualwork = "";
            string strbillinfo = "";
            string strconversationindex = "";
            string strconversationTopic = "";
            string strcreationtime = "";
            string strlastmodificationtime = "";
            string strfoldername = "";
            // Across folders, only the first path segment is used, so tasks anywhere under the
            // same top segment compare equal. For example, "\\Mailbox\\Tasks\\Work" gives
            // "Mailbox". A path with one segment leaves the folder part empty.
            if (MessageClass.AccrossFolders)
            {
                if (!string.IsNullOrEmpty(f_objTaskItem.FolderPath))
                {
                    string newPath = f_objTaskItem.FolderPath.TrimStart('\\');
                    string[] splitpath = newPath.Split('\\');
                    if (splitpath.Length > 1)
                    {
                        strfoldername = splitpath[0];
                        strduplicate = strfoldername;
                    }
                }
            }
            else
            {

                // Otherwise the whole trimmed folder path starts the key, so tasks in different
                // folders never match.
                strduplicate = f_objTaskItem.FolderPath.Trim();

            }
            if (MessageClass.Task_Subject)
            {
                if (!string.IsNullOrEmpty(f_objTaskItem.Subject))
                {
                    subject = f_objTaskItem.Subject.Trim();
                }
                // An empty subject adds nothing to the key.
                strduplicate += subject;
            }
            if (MessageClass.Task_StartDate)
            {
                // The parts go to createDateTime in the order day, month, second, minute, hour,
                // year; the same order is used for every date field below.
                strstartdate = createDateTime(f_objTaskItem.StartDate.Day, f_objTaskItem.StartDate.Month, f_objTaskItem.StartDate.Second, f_objTaskItem.StartDate.Minute, f_objTaskItem.StartDate.Hour, f_objTaskItem.StartDate.Year);
                strduplicate += strstartdate;
            }

            if (MessageClass.Task_Body)
            {
                if (!string.IsNullOrEmpty(f_objTaskItem.Body))
                {
                    // The plain-text body is trimmed and its space characters are removed before
                    // createMD5Hash is applied, so bodies that differ only in spaces give the same
                    // hash. HTMLBody is used only when Body is empty, and with both empty nothing
                    // is added.
                    strbody = createMD5Hash(f_objTaskItem.Body.Trim().Replace(" ", string.Empty));
                }
                else if (!string.IsNullOrEmpty(f_objTaskItem.HTMLBody))
                {
                    strbody = createMD5Hash(f_objTaskItem.HTMLBody.Trim().Replace(" ", string.Empty));
                }
                strduplicate += strbody;
            }

            if (MessageClass.Task_DueDate)
            {
                strduedate = createDateTime(f_objTaskItem.DueDate.Day, f_objTaskItem.DueDate.Month, f_objTaskItem.DueDate.Second, f_objTaskItem.DueDate.Minute, f_objTaskItem.DueDate.Hour, f_objTaskItem.DueDate.Year);
                strduplicate += strduedate;
            }

            if (MessageClass.Task_Categories)
            {
                // A task without categories adds the placeholder "taskcat", which the early-return
                // checks below recognise.
                if (!string.IsNullOrEmpty(f_objTaskItem.Categories))
                {
                    strcategories = f_objTaskItem.Categories.Trim();

                    strduplicate += strcategories;
                }
                else
                {
                    strcategories = "taskcat";
                    strduplicate += strcategories;

                    // Trim only strips whitespace at the two ends of the whole key built so far.
                    strduplicate = strduplicate.Trim();

                }
            }
            if (MessageClass.Task_Companies)
            {
                if (!string.IsNullOrEmpty(f_objTaskItem.Companies))
                {
                    strcompanies = f_objTaskItem.Companies.Trim();
                    strduplicate += strcompanies;
                }
                else
                {
                    strcompanies = "taskcompany";
                    strduplicate += strcompanies;
                    strduplicate = strduplicate.Trim();

                }
            }
            if (MessageClass.Task_status)
            {
                try
                {
                    // A negative status adds "stat0". An exception from the conversion or from
                    // ToString leaves status out of the key without any log entry.
                    if (Convert.ToInt32(f_objTaskItem.Status) >= 0)
                    {
                        try
                        {

                            strstatus = f_objTaskItem.Status.ToString().Trim('"');
                            strduplicate += strstatus;
                            strduplicate = strduplicate.Trim();

                        }
                        catch (Exception)
                        {

                        }
                    }
                    else
                    {
                        strduplicate += "stat0";
                    }
                }
                catch (Exception)
                {
                }

            }
            if (MessageClass.Task_Attachment)
            {
                try
                {
                    GenericMessageItem objGenericItem = f_objTaskItem;
                    // The count comes first, then each non-empty file name followed by "-", and
                    // the last dashes are trimmed. For example, "a.txt" and "b.pdf" give
                    // "2a.txt-b.pdf". With no attachments, "taskatt" is added, and an exception
                    // adds nothing.
                    if (objGenericItem.Attachments != null && objGenericItem.Attachments.Count > 0)
                    {
                        strduplicate += objGenericItem.Attachments.Count.ToString();
                        for (int i = 0; i < objGenericItem.Attachments.Count; i++)
                        {
                            Attachment att = (Attachment)objGenericItem.Attachments[i];
                            if (!string.IsNullOrEmpty(att.FileName))
                            {
                                strduplicate += (att.FileName + "-");
                            }
                        }
                        strduplicate = strduplicate.TrimEnd('-');
                    }
                    else
                    {
                        strduplicate += "taskatt";
                        strduplicate = strduplicate.Trim();

                    }
                }
                catch (Exception)
                {
                }

            }
            if (MessageClass.Task_ActualWork)
            {
                // The placeholder is used only when ActualWork's string form is empty.
                if (!string.IsNullOrEmpty(f_objTaskItem.ActualWork.ToString()))
                {
                    stractualwork = f_objTaskItem.ActualWork.ToString();
                    strduplicate += stractualwork;
                }
                else
                {
                    stractualwork = "taskActualwork";
                    strduplicate += stractualwork;
                    strduplicate = strduplicate.Trim();

                }
            }
            if (MessageClass.Task_BillInfo)
            {
                if (!string.IsNullOrEmpty(f_objTaskItem.BillingInformation))
                {
                    // Billing information goes in untrimmed, unlike the other text fields.
                    strbillinfo = f_objTaskItem.BillingInformation;
                    strduplicate += strbillinfo;
                }
                else
                {
                    strbillinfo = "taskBillInfo";
                    strduplicate += strbillinfo;
                    strduplicate = strduplicate.Trim();

                }
            }
            if (MessageClass.Task_ConversationIndex)
            {
                if (!string.IsNullOrEmpty(f_objTaskItem.ConversationIndex))
                {
                    // ConversationIndex and ConversationTopic follow the same pattern: the trimmed
                    // value, or a placeholder when empty.
                    strconversationindex = f_objTaskItem.ConversationIndex.Trim();
                    strduplicate += strconversationindex;
                }
                else
                {
                    strconversationindex = "taskconverindex";
                    strduplicate += strconversationindex;
                    strduplicate = strduplicate.Trim();

                }
            }
            if (MessageClass.Task_ConversationTopic)
            {
                if (!string.IsNullOrEmpty(f_objTaskItem.ConversationTopic))
                {
                    strconversationTopic = f_objTaskItem.ConversationTopic.Trim();
                    strduplicate += strconversationTopic;
                }
                else
                {
                    strconversationTopic = "taskconversionTopic";
                    strduplicate += strconversationTopic;
                    strduplicate = strduplicate.Trim();

                }
            }
            if (MessageClass.Task_CreationTime)
            {
                strcreationtime = createDateTime(f_objTaskItem.CreationTime.Day, f_objTaskItem.CreationTime.Month, f_objTaskItem.CreationTime.Second, f_objTaskItem.CreationTime.Minute, f_objTaskItem.CreationTime.Hour, f_objTaskItem.CreationTime.Year);
                strduplicate += strcreationtime;
            }
            if (MessageClass.Task_LastModificationTime)
            {
                strlastmodificationtime = createDateTime(f_objTaskItem.LastModificationTime.Day, f_objTaskItem.LastModificationTime.Month, f_objTaskItem.LastModificationTime.Second, f_objTaskItem.LastModificationTime.Minute, f_objTaskItem.LastModificationTime.Hour, f_objTaskItem.LastModificationTime.Year);
                strduplicate += strlastmodificationtime;
            }

            // A key equal to the folder part alone, or to the folder part plus exactly one
            // placeholder, carries no real field value, so it returns true and is never stored.
            // For example, with only categories selected and none set, "Mailboxtaskcat" returns
            // true. Keys with two placeholders, or with "stat0", go on to the lookup.
            if (MessageClass.AccrossFolders)
            {
                if (strduplicate.Equals(strfoldername) || strduplicate.Equals(strfoldername + "taskatt") || strduplicate.Equals(strfoldername + "taskcompany") || strduplicate.Equals(strfoldername + "taskcat") || strduplicate.Equals(strfoldername + "taskActualwork") || strduplicate.Equals(strfoldername + "taskBillInfo") || strduplicate.Equals(strfoldername + "taskconverindex") || strduplicate.Equals(strfoldername + "taskconversionTopic"))
                {
                    return true;
                }
            }
            else
            {
                if (strduplicate.Equals(f_objTaskItem.FolderPath.Trim()) || strduplicate.Equals(f_objTaskItem.FolderPath.Trim() + "taskatt") || strduplicate.Equals(f_objTaskItem.FolderPath.Trim() + "taskcompany") || strduplicate.Equals(f_objTaskItem.FolderPath.Trim() + "taskcat") || strduplicate.Equals(f_objTaskItem.FolderPath.Trim() + "taskActualwork") || strduplicate.Equals(f_objTaskItem.FolderPath.Trim() + "taskBillInfo") || strduplicate.Equals(f_objTaskItem.FolderPath.Trim() + "taskconverindex") || strduplicate.Equals(f_objTaskItem.FolderPath.Trim() + "taskconversionTopic"))
                {
                    return true;
                }
            }
            string strduplicatevalue = strduplicate;
            // Single quotes are doubled so the key can sit inside the quoted DataTable.Select
            // filter. The row stores the unescaped value from strduplicatevalue.
            strduplicate = strduplicate.Replace("'", "''");
            DataRow[] rows = m_DupItemsDataTable.Select("DuplicateStr='" + strduplicate + "'");
            if (rows.Length < 1)
            {
                // An empty key is not stored and gives false. Otherwise the new key is written to
                // column 0, which the filter reads as DuplicateStr, and later calls then find it.
                if (!String.IsNullOrEmpty(strduplicate))
                {
                    DataRow rowNew = m_DupItemsDataTable.NewRow();
                    rowNew[0] = strduplicatevalue;
                    m_DupItemsDataTable.Rows.Add(rowNew);
                    bReturn = true;
                }
            }
            else
            {
                bReturn = false;
            }
            return bReturn;
        }
        /// <summary>
        /// This Callback Function will be used by OST Reader for distribution list.
        /// </summary>
        /// <param name="p_objDistList"></param>
        public void EveDistListItemFound(Object p_objDistList)
        {
            string strMethodName = "EveDistListItemFound";

            Folder newfolder = null;
            // The cast is outside the try, so an argument of another type throws to the caller
            // instead of being logged.
            DistListItem objDistListItem = (DistListItem)p_objDistList;
            try
            {
                // Backslashes are trimmed from both ends and "IPMRoot\" is removed to form the
                // m_FolderList key. For example, "\\IPMRoot\\Contacts\\" becomes "Contacts". With
                // no matching key, newfolder stays null.
                string strNewkey = objDistListItem.FolderPath.Trim(new char[1] { '\\' });
                strNewkey = strNewkey.Replace("IPMRoot\\", "").Trim();
                if (m_objBatchOSTManager.m_FolderList.ContainsKey(strNewkey)) //if the key exists in the dictionary
                {
                    newfolder = m_objBatchOSTManager.m_FolderList[strNewkey];
                }

                // The temp storage path and the list itself travel to the writer in these params.
                CreateParams oCreateParams = new CreateParams();
                oCreateParams.TempStorageFolderPath = MessageClass.TempPath;
                oCreateParams.objGenericMsgItem = objDistListItem;

                // With no matching folder, newfolder is null, so the path steps below throw in
                // merge mode and the catch at the end logs it.
                if (m_bIsMerge == true)
                {
                    // For a .pst name, everything up to and including the top-folder label is cut.
                    // For example, "\\Top of Personal Folders\\Contacts" becomes "\\Contacts". A
                    // path left as just "\" is the top folder itself, and the method returns
                    // without writing.
                    if (m_MailBoxName.ToLower().Contains(".pst"))
                    {
                        string strTopOfPersonalFolder = "Top of Personal Folders";
                        string strTopOfPersonalFolder2013 = "Top of Outlook data file";
                        if (newfolder.m_folderPath.Contains(strTopOfPersonalFolder))
                        {
                            int lenstring = strTopOfPersonalFolder.Length;
                            int indexstring = newfolder.m_folderPath.IndexOf(strTopOfPersonalFolder) + lenstring;
                            newfolder.m_folderPath = newfolder.m_folderPath.Substring(indexstring);
                            if (newfolder.m_folderPath.Equals("\\")) return;
                        } //for Outlook 2013
                        else if (newfolder.m_folderPath.Contains(strTopOfPersonalFolder2013))
                        {
                            int lenstring = strTopOfPersonalFolder2013.Length;
                            int indexstring = newfolder.m_folderPath.IndexOf(strTopOfPersonalFolder2013) + lenstring;
                            newfolder.m_folderPath = newfolder.m_folderPath.Substring(indexstring);
                            if (newfolder.m_folderPath.Equals("\\")) return;
                        }
                    }
                    // For an .ost name, the cut is made after "IPMRoot" instead; the .pst and .ost
                    // checks are separate, so a name containing both runs both.
                    if (m_MailBoxName.ToLower().Contains(".ost"))
                    {
                        string strOst = "IPMRoot";
                        if (newfolder.m_folderPath.Contains(strOst))
                        {
                            int lenstring = strOst.Length;
                            int indexstring = newfolder.m_folderPath.IndexOf(strOst) + lenstring;
                            newfolder.m_folderPath = newfolder.m_folderPath.Substring(indexstring);
                            if (newfolder.m_folderPath.Equals("\\")) return;
                        }
                    }
                    // The add-tab merge leaves out, and counts, the lists that its own criteria find again.
                    if (m_bRemoveDuplicates && mergeDistributionItems(objDistListItem, newfolder))
                        m_objBatchOSTManager.updateDuplicateCount(++m_FolderDuplicateCntGridV, m_MailBoxName);
                    else if (m_IWriterObj != null)
                        m_IWriterObj.AddItem(newfolder, oCreateParams);
                } // To Join Manager
                else if (m_bJoin == true)
                {
                    // Join mode writes the list to the looked-up folder unchanged, with no path
                    // trimming and no duplicate check; when neither merge nor join is set, nothing
                    // is written.
                    if (m_IWriterObj != null)
                        m_IWriterObj.AddItem(newfolder, oCreateParams);
                }
            }
            catch (Exception exp)
            {
                // Any failure from the lookup, path trimming, merge check or writer ends up here
                // and the list is skipped.
                m_objLogFile.Error(CLASS_NAME + " ->" + strMethodName, exp);
            }
        }
    }
}
