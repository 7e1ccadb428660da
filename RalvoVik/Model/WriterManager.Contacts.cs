/*
 * Builds duplicate-detection keys for tasks and contacts and routes contact and note items from a
 * reader to the writer. A key starts with a folder prefix and then adds each field that a
 * MessageClass option turns on, in a fixed order, using a fixed marker word when a field is empty.
 * EveContFound and EveNoteFound use the merge or join mode flags to decide whether an item is
 * written unchanged, written as a first occurrence, or handed to a duplicate handler. The
 * duplicate handler reports the item, counts it and applies the selected action. Seen contact keys
 * are kept in m_DupItemsDataTable, and the duplicate counters and report objects are shared across
 * calls, so results depend on the order in which items arrive.
 */
using System;
using System.Windows.Forms;
using RalvoVik.Classes;
using RalvoVik.Model;
using CDT.Writer;
using CDT.SysMessagingItems;
using System.Data;
using System.Collections.Generic;
using log4net;
using CreateParams = CDT.Writer.CreateParams;

namespace RalvoVik.Model
{
    public partial class WriterManager
    {
        #region Methods

            #region Tasks
        /// <summary>
        /// Generates a composite key for task duplicate detection based on configured options.
        /// </summary>
        private bool TryBuildTaskDuplicateKey(TaskItem f_objTaskItem, out string key)
        {
            // Each local holds one field's piece of the key. strKey collects them in the order of
            // the option checks below, so two tasks match only if every enabled piece matches in
            // the same order.
            string strKey = "";
            string strSubject = "";
            string strStartDate = "";
            string strTaskActualWork = "";
            string strBillInfo = "";
            string strBody = "";
            string strDueDate = "";
            string strTaskCat = "";
            string strTaskComp = "";
            string strTaskConverIndex = "";
            string strTaskConverTopic = "";
            string strTaskCreationTime = "";
            string strTaskLastmodification = "";
            string strAccountFolder = "";

            // Assigned first so that every return false leaves the out parameter as an empty
            // string rather than a partly built key.
            key = "";
            // Across folders, the prefix is only the first path segment, so tasks in different
            // folders of the same mailbox can match. Otherwise the whole folder path is the
            // prefix, and only tasks in the same folder can match.
            if (MessageClass.AccrossFolders)
            {
                if (!string.IsNullOrEmpty(f_objTaskItem.FolderPath))
                {
                    string strTrimmedPath = f_objTaskItem.FolderPath.TrimStart('\\');
                    string[] SplitVal = strTrimmedPath.Split('\\');
                    // A path needs at least two segments to give an account name. For
                    // "\\Mailbox\\Tasks" the prefix is "Mailbox". For "\\Tasks" there is one
                    // segment, so the prefix stays empty and the key starts with the first enabled
                    // field.
                    if (SplitVal.Length > 1)
                    {
                        strAccountFolder = SplitVal[0];
                        strKey = strAccountFolder;
                    }
                }
            }
            else
            {
                // The whole trimmed path is used here. For example "\\Mailbox\\Tasks" gives a key
                // that starts with "\\Mailbox\\Tasks".
                strKey = f_objTaskItem.FolderPath.Trim();
            }
            // An empty subject adds nothing here. Unlike most later fields, it gets no marker
            // word.
            if (MessageClass.Task_Subject)
            {
                if (!string.IsNullOrEmpty(f_objTaskItem.Subject))
                {
                    strSubject = f_objTaskItem.Subject.Trim();
                }
                strKey += strSubject;
            }
            if (MessageClass.Task_StartDate)
            {
                // The date parts are passed as day, month, second, minute, hour, year, in that
                // argument order, and the string createDateTime returns is added to the key.
                strStartDate = createDateTime(
                    f_objTaskItem.StartDate.Day,
                    f_objTaskItem.StartDate.Month,
                    f_objTaskItem.StartDate.Second,
                    f_objTaskItem.StartDate.Minute,
                    f_objTaskItem.StartDate.Hour,
                    f_objTaskItem.StartDate.Year);
                strKey += strStartDate;
            }
            if (MessageClass.Task_Body)
            {
                if (!string.IsNullOrEmpty(f_objTaskItem.Body))
                {
                    // All spaces are removed before the text is passed to createMD5Hash, so bodies
                    // that differ only in spaces give the same piece. HTMLBody is used only when
                    // the plain Body is empty. When both are empty, nothing is added.
                    strBody = createMD5Hash(f_objTaskItem.Body.Trim().Replace(" ", string.Empty));
                }
                else if (!string.IsNullOrEmpty(f_objTaskItem.HTMLBody))
                {
                    strBody = createMD5Hash(f_objTaskItem.HTMLBody.Trim().Replace(" ", string.Empty));
                }
                strKey += strBody;
            }
            if (MessageClass.Task_DueDate)
            {
                strDueDate = createDateTime(
                    f_objTaskItem.DueDate.Day,
                    f_objTaskItem.DueDate.Month,
                    f_objTaskItem.DueDate.Second,
                    f_objTaskItem.DueDate.Minute,
                    f_objTaskItem.DueDate.Hour,
                    f_objTaskItem.DueDate.Year);
                strKey += strDueDate;

            }

            // This is the marker pattern used for most fields. A non-empty value is trimmed and
            // added. An empty value adds a fixed word such as "taskcat", and the whole key is then
            // trimmed at both ends.
            if (MessageClass.Task_Categories)
            {
                if (!string.IsNullOrEmpty(f_objTaskItem.Categories))
                {
                    strTaskCat = f_objTaskItem.Categories.Trim();
                    strKey += strTaskCat;
                }
                else
                {
                    strTaskCat = "taskcat";
                    strKey += strTaskCat;
                    strKey = strKey.Trim();
                }
            }

            if (MessageClass.Task_Companies)
            {
                if (!string.IsNullOrEmpty(f_objTaskItem.Companies))
                {
                    strTaskComp = f_objTaskItem.Companies.Trim();
                    strKey += strTaskComp;
                }
                else
                {
                    strTaskComp = "taskcompany";
                    strKey += strTaskComp;
                    strKey = strKey.Trim();
                }
            }
            // Adds the status enum's name with any double quotes trimmed. A negative numeric value
            // adds "stat0" instead. Any exception is swallowed, and the key then keeps whatever it
            // had before this step.
            if (MessageClass.Task_status) 
            {
                try
                {
                    if ((int)f_objTaskItem.Status >= 0)
                    {
                        try
                        {
                            Status eStatus = f_objTaskItem.Status;
                            String strStatus = eStatus.ToString().Trim(new Char[] { '"' });
                            strKey += strStatus;
                            strKey = strKey.Trim();
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    else
                    {
                        strKey += "stat0";
                    }
                }
                catch (Exception ex)
                {
                }
            }
            if (MessageClass.Task_Attachment)
            {
                try
                {
                    // Adds the attachment count, then each non-empty file name followed by "-",
                    // then trims trailing dashes. Example: two attachments named "a.txt" and
                    // "b.pdf" add "2a.txt-b.pdf". With no attachments, the marker "taskatt" is
                    // added.
                    if (f_objTaskItem.Attachments != null && f_objTaskItem.Attachments.Count > 0)
                    {
                        strKey += (f_objTaskItem.Attachments.Count.ToString());
                        for (int iAttCount = 0; iAttCount < f_objTaskItem.Attachments.Count; iAttCount++)
                        {
                            Attachment o_objAtt = (Attachment)(f_objTaskItem.Attachments[iAttCount]);
                            if (!string.IsNullOrEmpty(o_objAtt.FileName))
                            {
                                strKey = strKey + o_objAtt.FileName + "-";
                            }
                        }
                        // TrimEnd removes every trailing '-', including any that end the last file
                        // name itself.
                        strKey = strKey.TrimEnd(new char[] { '-' });
                    }
                    else
                    {

                        strKey += ("taskatt");
                        strKey = strKey.Trim();
                    }

                }
                catch (Exception ex)
                {
                }
            }

            // The marker is used only when ActualWork's string form is empty. Any value that
            // renders as text, including zero, is added as written.
            if (MessageClass.Task_ActualWork)
            {
                if (!string.IsNullOrEmpty(f_objTaskItem.ActualWork.ToString()))
                {
                    strTaskActualWork = f_objTaskItem.ActualWork.ToString();
                    strKey += strTaskActualWork;
                }
                else
                {
                    strTaskActualWork = "taskActualwork";
                    strKey += strTaskActualWork;
                    strKey = strKey.Trim();
                }

            }
            if (MessageClass.Task_BillInfo)
            {
                // Billing information is added as is, without the Trim that the neighbouring
                // fields apply.
                if (!string.IsNullOrEmpty(f_objTaskItem.BillingInformation))
                {
                    strBillInfo = f_objTaskItem.BillingInformation;
                    strKey += strBillInfo;
                }
                else
                {
                    strBillInfo = "taskBillInfo";
                    strKey += strBillInfo;
                    strKey = strKey.Trim();
                }
            }

            // Conversation index and topic follow the same marker pattern, with the words
            // "taskconverindex" and "taskconversionTopic".
            if (MessageClass.Task_ConversationIndex)
            {
                if (!string.IsNullOrEmpty(f_objTaskItem.ConversationIndex))
                {
                    strTaskConverIndex = f_objTaskItem.ConversationIndex.Trim();
                    strKey += strTaskConverIndex;
                }
                else
                {
                    strTaskConverIndex = "taskconverindex";
                    strKey += strTaskConverIndex;
                    strKey = strKey.Trim();
                }
            }
            if (MessageClass.Task_ConversationTopic)
            {
                if (!string.IsNullOrEmpty(f_objTaskItem.ConversationTopic))
                {
                    strTaskConverTopic = f_objTaskItem.ConversationTopic.Trim();
                    strKey += strTaskConverTopic;
                }
                else
                {
                    strTaskConverTopic = "taskconversionTopic";
                    strKey += strTaskConverTopic;
                    strKey = strKey.Trim();
                }
            }
            // Creation and last-modification times go through createDateTime with the same
            // argument order as the start and due dates.
            if (MessageClass.Task_CreationTime)
            {
                strTaskCreationTime = createDateTime(
                       f_objTaskItem.CreationTime.Day,
                       f_objTaskItem.CreationTime.Month,
                       f_objTaskItem.CreationTime.Second,
                       f_objTaskItem.CreationTime.Minute,
                       f_objTaskItem.CreationTime.Hour,
                       f_objTaskItem.CreationTime.Year);
                strKey += strTaskCreationTime;
            }
            if (MessageClass.Task_LastModificationTime)
            {
                strTaskLastmodification = createDateTime(
                    f_objTaskItem.LastModificationTime.Day,
                    f_objTaskItem.LastModificationTime.Month,
                    f_objTaskItem.LastModificationTime.Second,
                    f_objTaskItem.LastModificationTime.Minute,
                    f_objTaskItem.LastModificationTime.Hour,
                    f_objTaskItem.LastModificationTime.Year);
                strKey += strTaskLastmodification;

            }
            // Rejects a key that holds only the prefix, or the prefix plus exactly one of the
            // listed marker words. Example: prefix "Mailbox", with subject on but empty and
            // categories on but empty, gives "Mailboxtaskcat", so false is returned. A key without
            // real field data cannot mark tasks as duplicates.
            if (MessageClass.AccrossFolders)
            {
                if (strKey.Equals(strAccountFolder) || strKey.Equals(strAccountFolder + "taskatt") || strKey.Equals(strAccountFolder + "taskcompany") || strKey.Equals(strAccountFolder + "taskcat") ||
                  strKey.Equals(strAccountFolder + "taskActualwork") || strKey.Equals(strAccountFolder + "taskBillInfo") ||
                  strKey.Equals(strAccountFolder + "taskconverindex") || strKey.Equals(strAccountFolder + "taskconversionTopic"))
                {
                    return false;
                }
            }
            else
            {
                // Same rejection rule as above, with the trimmed full folder path as the prefix.
                if (strKey.Equals(f_objTaskItem.FolderPath.Trim()) || strKey.Equals(f_objTaskItem.FolderPath.Trim() + "taskatt") || strKey.Equals(f_objTaskItem.FolderPath.Trim() + "taskcompany") || strKey.Equals(f_objTaskItem.FolderPath.Trim() + "taskcat") ||
                  strKey.Equals(f_objTaskItem.FolderPath.Trim() + "taskActualwork") || strKey.Equals(f_objTaskItem.FolderPath.Trim() + "taskBillInfo") ||
                  strKey.Equals(f_objTaskItem.FolderPath.Trim() + "taskconverindex") || strKey.Equals(f_objTaskItem.FolderPath.Trim() + "taskconversionTopic"))
                {
                    return false;
                }
            }
            // Reached with an empty key only when the prefix is empty and no enabled field added
            // anything.
            if (string.IsNullOrEmpty(strKey))
                return false;

            // The key is published only on success. Callers must check the return value before
            // using it.
            key = strKey;
            return true;

            
        }


            #endregion

            #region Calender
    /// <summary>
    /// Records one mail duplicate. It adds a row to the duplicate report when both the folder and
    /// the mail are present, then always raises both counters and pushes the grid count for the
    /// current mailbox.
    /// </summary>
    private void RecordMailDuplicate(Folder objFolder, Mail f_objMail, string methodName)
    {
        if (objFolder != null && f_objMail != null)
        {
            try
            {
                // The report is created lazily on the first duplicate, using the source file name
                // and the report destination path. Later calls reuse it.
                if (m_objBatchOSTManager.DuplicateItemsReport == null)
                {
                    m_objBatchOSTManager.InitializeDuplicateItemsReport(m_objBatchOSTManager.m_SourceFilename, m_objMainForm.m_ReportDestPath);
                }

                // Row order is mailbox name, folder path, subject, sender address.
                List<string> printStr = new List<string>();
                printStr.Add(objFolder.m_strMailboxName);
                printStr.Add(objFolder.m_folderPath);
                // Commas in the subject are turned into spaces before the row is added, so the
                // subject field never contains a comma.
                printStr.Add(f_objMail.Subject.Replace(',', ' ').Trim());
                printStr.Add(f_objMail.SenderEmailAddress);

                m_objBatchOSTManager.m_obj_duplicateReport.AddDetails(m_objBatchOSTManager.DuplicateItemsReport, printStr);
            }
            catch (Exception ex)
            {
                // A failure while reporting is only logged. The counting below still runs, so
                // counts can exceed report rows.
                m_objLogFile.Error(CLASS_NAME + " ->" + methodName, ex);
            }
        }

        // m_FolderDuplicateCnt and m_FolderDuplicateCntGridV are both raised by one per duplicate.
        // Only the grid counter is passed to updateDuplicateCount.
        m_FolderDuplicateCnt++;
        m_FolderDuplicateCntGridV++;

        m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
    }
            #endregion

            #region Contact

        /// <summary>
        /// Handles one contact from the reader. It either counts it during the count pass, or finds
        /// its folder and, in merge mode, strips the store header from the path and then writes it,
        /// drops it or sends it to the duplicate handler. In join mode it writes the contact
        /// unchanged.
        /// </summary>
        public void EveContFound(object p_ContactItem)
        {
            //Working with a reader
            string methodName = "EveContFound";
            Folder objFolder = null;
            // The cast happens before the try block, so an argument that is not a ContactItem
            // throws to the caller instead of being logged here.
            ContactItem f_objContactItem = (ContactItem)p_ContactItem;
            try
            {
                // During the count pass, the item only goes to CountContactDuplicate and nothing
                // is written. The spinner is shown while that pass runs and hidden on the next
                // normal item.
                if (m_objMainForm.m_removeDuplicateFlag && MessageClass.Contact 
                    && m_IsContactDupCountPass && MessageClass.IsAllDuplicate)
                {
                    if (m_objMainForm != null)
                        m_objMainForm.SetDuplicateSpinnerVisible(true);
                    CountContactDuplicate(f_objContactItem);
                    return;
                }
                if (m_objMainForm != null)
                    m_objMainForm.SetDuplicateSpinnerVisible(false);

                // Turns the item path into a key for m_FolderList. Example:
                // "\\IPMRoot\\Contacts\\" becomes "Contacts". If there is no entry, objFolder
                // stays null.
                string folderpath = f_objContactItem.FoldePath.Trim('\\');
                folderpath = folderpath.Replace("IPMRoot\\", "").Trim();
                if (m_objBatchOSTManager.m_FolderList.ContainsKey(folderpath))
                {
                    objFolder = m_objBatchOSTManager.m_FolderList[folderpath];
                }

                // The create parameters carry the temp folder and the item to the writer. They are
                // also passed on to the duplicate handler, which may set the item again.
                CDT.Writer.CreateParams f_ObjCreateParam = new CreateParams();
                f_ObjCreateParam.TempStorageFolderPath = MessageClass.TempPath;
                f_ObjCreateParam.objGenericMsgItem = f_objContactItem;
                // Merge mode rewrites the folder path and applies the duplicate options. Join
                // mode, below, writes items as they are.
                if (m_bIsMerge)
                {
                    if (m_MailBoxName.ToLower().Contains(".pst"))
                    {

                        String PST_HEADER = "Top of Personal Folders";
                        String PST_HEADER_NEW = "Top of Outlook data file";
                        // Cuts everything up to and including the header. Example: "\\Top of
                        // Personal Folders\\Contacts" becomes "\\Contacts". The change is made on
                        // the shared Folder object in m_FolderList, so later items from the same
                        // folder no longer contain the header and skip this step.
                        if (objFolder.m_folderPath.Contains(PST_HEADER))
                        {
                            int PST_length = PST_HEADER.Length;
                            int PST_end_index = objFolder.m_folderPath.IndexOf(PST_HEADER) + PST_length;
                            objFolder.m_folderPath = objFolder.m_folderPath.Substring(PST_end_index);
                            // If only "\\" is left, the item sits at the store root. It is skipped
                            // and not written.
                            if (objFolder.m_folderPath.Equals("\\"))
                                return;
                        }
                        else if (objFolder.m_folderPath.Contains(PST_HEADER_NEW))
                        {
                            int PST_length = PST_HEADER_NEW.Length;
                            int PST_end_index = objFolder.m_folderPath.IndexOf(PST_HEADER_NEW) + PST_length;
                            objFolder.m_folderPath = objFolder.m_folderPath.Substring(PST_end_index);
                            if (objFolder.m_folderPath.Equals("\\"))
                                return;
                        }

                    }

                    // OST stores get the same in-place cut, through "IPMRoot". Example:
                    // "\\IPMRoot\\Contacts" becomes "\\Contacts".
                    if (m_MailBoxName.ToLower().Contains(".ost"))
                    {
                        String OST_HEADER = "IPMRoot";
                        if (objFolder.m_folderPath.Contains(OST_HEADER))
                        {
                            int OST_length = OST_HEADER.Length;
                            int OST_end_index = objFolder.m_folderPath.IndexOf(OST_HEADER) + OST_length;
                            objFolder.m_folderPath = objFolder.m_folderPath.Substring(OST_end_index);
                            if (objFolder.m_folderPath.Equals("\\"))
                                return;
                        }
                    }
                    // Duplicate removal is on. The branch taken depends on whether all duplicates
                    // are targeted and whether contacts are selected.
                    if (m_objMainForm.m_removeDuplicateFlag)
                    {
                        if (MessageClass.IsAllDuplicate && MessageClass.Contact)
                        {
                            if (MessageClass.Contact)
                            {
                                // Once the count pass has filled m_ContactDupCounts,
                                // IsContactDuplicateByCount decides and the key table is not used.
                                // A duplicate found this way goes straight to the handler.
                                bool haveCounts = m_ContactDupCounts.Count > 0;
                                bool fastDup = haveCounts && IsContactDuplicateByCount(f_objContactItem);
                                if (haveCounts && fastDup)
                                {
                                    CheckAndProcessAllContactDuplicates(objFolder, f_objContactItem, f_ObjCreateParam, folderpath);
                                    return;
                                }
                                // With counts present, this is reached only for a contact the
                                // counts did not mark as duplicate, so it is treated as new.
                                // Without counts, the key table check decides, and true means
                                // first occurrence.
                                bool isNotDuplicateContactItem = haveCounts ? !fastDup : removeDuplicateContactItemsCheck(f_objContactItem);
                                if (!isNotDuplicateContactItem)
                                {
                                    CheckAndProcessAllContactDuplicates(objFolder, f_objContactItem, f_ObjCreateParam, folderpath);
                                }
                                else
                                {
                                    // A first occurrence is written to its own folder, and
                                    // flagContactReport is cleared so that it is not reported as a
                                    // duplicate.
                                    f_ObjCreateParam.objGenericMsgItem = f_objContactItem;
                                    if (m_IWriterObj != null)
                                    {
                                        flagContactReport = false;
                                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without the all-duplicates option, every contact goes through the
                            // key table. The first contact with a given key is written, and later
                            // ones go to the handler.
                            if (!MessageClass.IsAllDuplicate && MessageClass.Contact)
                            {
                                if (MessageClass.Contact)
                                {
                                    bool isNotDuplicateContactItem = removeDuplicateContactItemsCheck(f_objContactItem);
                                    if (isNotDuplicateContactItem)
                                    { 
                                        // The code is added to support saving contact into destination location when its not duplicate

                                        f_ObjCreateParam.objGenericMsgItem = f_objContactItem;
                                        if (m_IWriterObj != null)
                                        {
                                            flagContactReport = false;
                                            m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                                        }
                                    }
                                     else
                                        CheckAndProcessAllContactDuplicates(objFolder, f_objContactItem, f_ObjCreateParam, folderpath);
                                }
                            }
                            else
                            {
                                // Contacts are not compared for duplicates, so the item is
                                // written as it is.
                                if (m_IWriterObj != null)
                                    m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                            }
                        }
                    }
                    else
                    {
                        // With duplicate removal off, every item is passed to the writer as is,
                        // but for the contacts that the add-tab merge's own criteria find again, which are counted.
                        if (m_bRemoveDuplicates && mergeContactItems(f_objContactItem, objFolder))
                            m_objBatchOSTManager.updateDuplicateCount(++m_FolderDuplicateCntGridV, m_MailBoxName);
                        else if (m_IWriterObj != null)
                            m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                    }
                }
                else if (m_bJoin)
                {
                    // Join mode writes every contact as is, with no header stripping and no
                    // duplicate checks. If neither merge nor join is set, the contact is not
                    // written.
                    if (m_IWriterObj != null)
                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a folder lookup that found nothing, ends in this log
                // entry, and the contact is not written.
                m_objLogFile.Error(CLASS_NAME + " ->" + methodName, ex);
            }

        }

        /// <summary>
        /// Reports a duplicate contact and applies the chosen action. The move actions pass the
        /// item to the writer, into Deleted Items or into the selected folder; flag and expire
        /// write it unchanged into its own folder. Delete only sets flagContactReport and raises
        /// the counts, and the item is left out of the output.
        /// </summary>
        private void CheckAndProcessAllContactDuplicates(Folder objFolder, ContactItem f_objContactItem, CreateParams f_ObjCreateParam, string folderpath)
        {
            // methodName is used only to tag log entries.
            string methodName = "CheckAndProcessAllContactDuplicates";
            try
            {
                // The report row is written before the action runs, so every duplicate that
                // reaches this point with a folder and a contact is listed, whatever the action.
                if (objFolder != null && f_objContactItem != null)
                {
                    try
                    {
                        if (m_objBatchOSTManager.DuplicateItemsReport == null)
                        {
                            m_objBatchOSTManager.InitializeDuplicateItemsReport(m_objBatchOSTManager.m_SourceFilename, m_objMainForm.m_ReportDestPath);
                        }

                        List<string> printStr = new List<string>();
                        printStr.Add(objFolder.m_strMailboxName);
                        printStr.Add(objFolder.m_folderPath);
                        // Row fields are the mailbox name, folder path, subject with commas turned
                        // into spaces, and the contact's sender address.
                        printStr.Add(f_objContactItem.Subject.Replace(',', ' ').Trim());
                        printStr.Add(f_objContactItem.SenderEmailAddress);
                        m_objBatchOSTManager.m_obj_duplicateReport.AddDetails(m_objBatchOSTManager.DuplicateItemsReport, printStr);
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Error(CLASS_NAME + " ->" + methodName, ex);
                    }
                }
                // Both delete options only set the flag and raise the counters. Nothing is passed
                // to the writer, so the contact is left out of the output.
                if (MessageClass.ActionOptionSelected.Equals("Permanently Delete all duplicate copies") || MessageClass.ActionOptionSelected.Equals("Permanently Delete duplicates & keep one copy"))
                {
                    flagContactReport = true;
                    m_FolderDuplicateCnt++;
                    m_FolderDuplicateCntGridV++;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                }

                // The action text is compared exactly, and at most one branch matches. If the text
                // matches none of the branches, the duplicate is reported but neither written nor
                // counted.
                if (MessageClass.ActionOptionSelected.Equals("Move all duplicate copies to Deleted Items") || 
                    MessageClass.ActionOptionSelected.Equals("Move duplicates to Deleted Items & keep one copy"))
                {
                    // returnDeletedItemsFolderObj gives the folder the contact is written to,
                    // based on the current folder and the configured Deleted Items name.
                    objFolder = returnDeletedItemsFolderObj(objFolder, MessageClass.DeletedItemsFolderName);
                    f_ObjCreateParam.objGenericMsgItem = f_objContactItem;
                    if (m_IWriterObj != null)
                    {
                        // Here, and in the selected-folder branch, flagContactReport is set only
                        // when a writer exists. The flag and expire branches set it before
                        // checking for one.
                        flagContactReport = true;
                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                    }
                    m_FolderDuplicateCnt++;
                    m_FolderDuplicateCntGridV++;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                }
                if (MessageClass.ActionOptionSelected.Equals("Move all duplicate copies to selected folder") || MessageClass.ActionOptionSelected.Equals("Move duplicates to selected folder & keep one copy"))
                {
                    // returnNewFolderObject uses the item's cleaned folder path to choose the
                    // destination folder.
                    objFolder = returnNewFolderObject(objFolder, folderpath);
                    f_ObjCreateParam.objGenericMsgItem = f_objContactItem;
                    if (m_IWriterObj != null)
                    {
                        flagContactReport = true;
                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                    }
                    m_FolderDuplicateCnt++;
                    m_FolderDuplicateCntGridV++;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                }
                // Flag and expire write the contact unchanged into its own folder. Any change made
                // for these actions depends on flagContactReport being read elsewhere.
                if (MessageClass.ActionOptionSelected.Equals("Put flag all duplicate copies") || 
                    MessageClass.ActionOptionSelected.Equals("Put flag duplicates & keep one copy"))
                {
                    flagContactReport = true;
                    f_ObjCreateParam.objGenericMsgItem = f_objContactItem;
                    if (m_IWriterObj != null)
                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                    m_FolderDuplicateCnt++;
                    m_FolderDuplicateCntGridV++;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                }
                if (MessageClass.ActionOptionSelected.Equals("Mark all duplicate copies as expired") || 
                    MessageClass.ActionOptionSelected.Equals("Mark duplicates as expired & keep one copy"))
                {
                    // This branch has its own try block, so a failure here is logged with the same
                    // method tag as the outer catch.
                    try
                    {
                        flagContactReport = true;
                        f_ObjCreateParam.objGenericMsgItem = f_objContactItem;
                        if (m_IWriterObj != null)
                            m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                        m_FolderDuplicateCnt++;
                        m_FolderDuplicateCntGridV++;
                        m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Error(CLASS_NAME + " ->" + methodName, ex);
                    }
                }
            }
            catch(Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + methodName, ex);
            }
        }

        /// <summary>
        /// Returns true when the contact should be written as new. The first time a key is seen, it
        /// is stored in m_DupItemsDataTable and true is returned. A later contact with the same key
        /// returns false. A key without real field data also returns true but is never stored, so
        /// such contacts are never treated as duplicates.
        /// </summary>
        private bool removeDuplicateContactItemsCheck(ContactItem f_objContactItem)
        {

            bool bCreate = false;
            string strKey = "";
            string strMobile = "";
            string strMail = "";
            string strFullName = "";
            string strJobTitle = "";
            string strHomePhone = "";
            string strCategory = "";
            string strCompany = "";

            string strCContBith = "";
            string strCContBusAdd = "";
            string strCLoc = "";
            string strCcBusfax = "";
            string strContCBusTelNo = "";
            string strContactBillInfo = "";
            string strContactSub = "";
            string strAccountFolder = "";
            string strOriginalKey;
            DataRow[] duplicateRows;
            // The prefix rule is the same as for tasks: the first path segment across folders, or
            // the whole trimmed path otherwise.
            if (MessageClass.AccrossFolders)
            {
                if (!string.IsNullOrEmpty(f_objContactItem.FoldePath))
                {
                    string strTrimmedPath = f_objContactItem.FoldePath.TrimStart('\\');
                    string[] SplitVal = strTrimmedPath.Split('\\');
                    if (SplitVal.Length > 1)
                    {
                        strAccountFolder = SplitVal[0];
                        strKey = strAccountFolder;
                    }
                }
            }
            else
            {
                strKey = f_objContactItem.FoldePath.Trim();
            }



            // Each enabled field adds its trimmed value or, when empty, a fixed marker word such
            // as "fullname", and then trims the whole key.
            if (MessageClass.Contact_FullName)
            {
                if (string.IsNullOrEmpty(f_objContactItem.FullName))
                {
                    strFullName = "fullname";
                    strKey += strFullName;
                    strKey = strKey.Trim();
                }
                else
                {
                    strFullName = f_objContactItem.FullName.Trim();
                    strKey += strFullName;
                }

            }
            if (MessageClass.Contact_Subject)
            {
                if (string.IsNullOrEmpty(f_objContactItem.Subject))
                {
                    strContactSub = "contactsubjects";
                    strKey += strContactSub;
                    strKey = strKey.Trim();
                }
                else
                {
                    strContactSub = f_objContactItem.Subject.Trim();
                    strKey += strContactSub;
                }

            }
            // The email address follows the marker pattern but without trimming the key after the
            // marker "contmailingadd".
            if (MessageClass.Contact_MailAddress)
            {
                if (string.IsNullOrEmpty(f_objContactItem.Email1Address))
                {
                    strMail = "contmailingadd";


                }
                else
                {
                    strMail = f_objContactItem.Email1Address.Trim();
                }
                strKey += strMail;
            }
            if (MessageClass.Contact_MobileNo)
            {
                if (string.IsNullOrEmpty(f_objContactItem.MobileTelephoneNumber))
                {
                    strMobile = "mobile";
                    strKey += strMobile;
                    strKey = strKey.Trim();
                }
                else
                {
                    strMobile = f_objContactItem.MobileTelephoneNumber.Trim();
                    strKey += strMobile;
                }

            }

            if (MessageClass.Contact_JobTitles)
            {

                if (string.IsNullOrEmpty(f_objContactItem.JobTitle))
                {
                    strJobTitle = "jobtitle";
                    strKey += strJobTitle;
                    strKey = strKey.Trim();

                }
                else
                {
                    strJobTitle = f_objContactItem.JobTitle.Trim();
                    strKey += strJobTitle;
                }

            }
            if (MessageClass.Contact_Category)
            {

                if (string.IsNullOrEmpty(f_objContactItem.Categories))
                {
                    strCategory = "cat";
                    strKey += strCategory;
                    strKey = strKey.Trim();

                }
                else
                {
                    strCategory = f_objContactItem.Categories.Trim();
                    strKey += strCategory;
                }

            }
            if (MessageClass.Contact_Company)
            {
                if (string.IsNullOrEmpty(f_objContactItem.CompanyName))
                {
                    strCompany = "company";
                    strKey += strCompany;
                    strKey = strKey.Trim();
                }
                else
                {
                    strCompany = f_objContactItem.CompanyName.Trim();
                    strKey += strCompany;
                }

            }

            // The birthday is always added through createDateTime. Its argument order is day,
            // month, second, minute, hour, year.
            if (MessageClass.Contact_BirthDay)
            {
                strCContBith = createDateTime(
                    f_objContactItem.Birthday.Day,
                    f_objContactItem.Birthday.Month,
                    f_objContactItem.Birthday.Second,
                    f_objContactItem.Birthday.Minute,
                    f_objContactItem.Birthday.Hour,
                    f_objContactItem.Birthday.Year);
                strKey += strCContBith;
            }

            // From here on the key is trimmed after real values as well as after markers. This
            // removes trailing spaces left by earlier untrimmed pieces.
            if (MessageClass.Contact_BusinessAddress)
            {
                if (string.IsNullOrEmpty(f_objContactItem.BusinessAddress))
                {
                    strCContBusAdd = "busAddress";
                    strKey += strCContBusAdd;
                    strKey = strKey.Trim();
                }
                else
                {
                    strCContBusAdd = f_objContactItem.BusinessAddress.Trim();
                    strKey += strCContBusAdd;
                    strKey = strKey.Trim();
                }

            }
            if (MessageClass.Contact_HomePhoneNo)
            {
                if (string.IsNullOrEmpty(f_objContactItem.HomeTelephoneNumber))
                {
                    strHomePhone = "homephone";
                    strKey += strHomePhone;
                    strKey = strKey.Trim();
                }
                else
                {
                    strHomePhone = f_objContactItem.HomeTelephoneNumber.Trim();
                    strKey += strHomePhone;
                    strKey = strKey.Trim();
                }
            }

            if (MessageClass.Contact_Location)
            {
                if (string.IsNullOrEmpty(f_objContactItem.Location))
                {
                    strCLoc = "clocation";
                    strKey += strCLoc;
                    strKey = strKey.Trim();
                }
                else
                {
                    strCLoc = f_objContactItem.Location.Trim();
                    strKey += strCLoc;
                    strKey = strKey.Trim();
                }
            }

            if (MessageClass.Contact_BusinessFaxNo)
            {
                if (string.IsNullOrEmpty(f_objContactItem.BusinessFaxNumber))
                {
                    strCcBusfax = "cbusfax";
                    strKey += strCcBusfax;
                    strKey = strKey.Trim();
                }
                else
                {
                    strCcBusfax = f_objContactItem.BusinessFaxNumber.Trim();
                    strKey += strCcBusfax;
                    strKey = strKey.Trim();
                }
            }

            if (MessageClass.Contact_BusinessPhoneNo)
            {
                if (string.IsNullOrEmpty(f_objContactItem.BusinessTelephoneNumber))
                {
                    strContCBusTelNo = "cbustelno";
                    strKey += strContCBusTelNo;
                    strKey = strKey.Trim();
                }
                else
                {
                    strContCBusTelNo = f_objContactItem.BusinessTelephoneNumber.Trim();
                    strKey += strContCBusTelNo;
                    strKey = strKey.Trim();
                }

            }

            if (MessageClass.Contact_BillingInfo)
            {
                if (string.IsNullOrEmpty(f_objContactItem.BillingInformation))
                {
                    strContactBillInfo = "contactbillinfos";
                    strKey += strContactBillInfo;
                    strKey = strKey.Trim();
                }
                else
                {
                    strContactBillInfo = f_objContactItem.BillingInformation.Trim();
                    strKey += strContactBillInfo;
                    strKey = strKey.Trim();
                }

            }
            // If the key is only the prefix, or the prefix plus a single listed marker word, it
            // returns true without storing anything. Example: prefix "Mailbox" with only Mobile
            // enabled and empty gives "Mailboxmobile", so the contact is written and not recorded.
            if (MessageClass.AccrossFolders)
            {
                if (strKey.Equals(strAccountFolder) || strKey.Equals(strAccountFolder + "cat") || strKey.Equals(strAccountFolder + "company") || strKey.Equals(strAccountFolder + "fullname") ||
                    strKey.Equals(strAccountFolder + "birthday") || strKey.Equals(strAccountFolder + "jobtitle") || strKey.Equals(strAccountFolder + "mobile") || strKey.Equals(strAccountFolder + "contmailingadd") ||
                    strKey.Equals(strAccountFolder + "busAddress") || strKey.Equals(strAccountFolder + "homephone") || strKey.Equals(strAccountFolder + "contactbillinfos") || strKey.Equals(strAccountFolder + "contactsubjects") ||
                    strKey.Equals(strAccountFolder + "clocation") || strKey.Equals(strAccountFolder + "cbusfax") || strKey.Equals(strAccountFolder + "cbustelno"))
                {
                    return true;
                }
            }
            else
            {
                if (strKey.Equals(f_objContactItem.FoldePath.Trim()) || strKey.Equals(f_objContactItem.FoldePath.Trim() + "cat") || strKey.Equals(f_objContactItem.FoldePath.Trim() + "company") || strKey.Equals(f_objContactItem.FoldePath.Trim() + "fullname") ||
                 strKey.Equals(f_objContactItem.FoldePath.Trim() + "birthday") || strKey.Equals(f_objContactItem.FoldePath.Trim() + "jobtitle") || strKey.Equals(f_objContactItem.FoldePath.Trim() + "mobile") || strKey.Equals(f_objContactItem.FoldePath.Trim() + "contmailingadd") ||
                 strKey.Equals(f_objContactItem.FoldePath.Trim() + "busAddress") || strKey.Equals(f_objContactItem.FoldePath.Trim() + "homephone") || strKey.Equals(f_objContactItem.FoldePath.Trim() + "contactbillinfos") || strKey.Equals(f_objContactItem.FoldePath.Trim() + "contactsubjects") ||
                 strKey.Equals(f_objContactItem.FoldePath.Trim() + "clocation") || strKey.Equals(f_objContactItem.FoldePath.Trim() + "cbusfax") || strKey.Equals(f_objContactItem.FoldePath.Trim() + "cbustelno"))
                {
                    return true;
                }
            }
            // The unescaped key is kept for storage. Single quotes are doubled only for the Select
            // filter string. Example: "O'Brien" becomes the filter DuplicateStr='O''Brien', while
            // "O'Brien" is stored.
            strOriginalKey = strKey;
            strKey = strKey.Replace("'", "''");
            // Select matches the DuplicateStr column. The new row below fills column index 0.
            duplicateRows = m_DupItemsDataTable.Select("DuplicateStr='" + strKey + "'");
            // No row matched, so this is the first contact with this key. It is recorded, and true
            // tells the caller to write it.
            if (duplicateRows.Length < 1)
            {
                if (!string.IsNullOrEmpty(strKey))
                {
                    DataRow newRow = m_DupItemsDataTable.NewRow();
                    newRow[0] = strOriginalKey;
                    m_DupItemsDataTable.Rows.Add(newRow);
                    bCreate = true;
                }
            }
            else
            {
                // A row with the same key already exists, so false sends the contact to the
                // duplicate handler.
                bCreate = false;
            }
            return bCreate;
        }

            #endregion

            #region Notes

        /// <summary>
        /// Handles one note from the reader. It follows the same path as EveContFound, using the
        /// note counts, removeDuplicateNotesItemsCheck and CheckAndProcessAllNoteDuplicates, with
        /// no merge check when duplicate removal is off.
        /// </summary>
        public void EveNoteFound(object p_NoteItem)
        {
            //Working with a reader
            string methodName = "EveNoteFound";
            Folder objFolder = null;
            NoteItem f_objNoteItem = (NoteItem)p_NoteItem;

            try
            {
                // During the note count pass, the item is only counted by CountNoteDuplicate,
                // shown by the spinner, and not written.
                if (m_objMainForm.m_removeDuplicateFlag && MessageClass.Notes && m_IsNoteDupCountPass && MessageClass.IsAllDuplicate)
                {
                    if (m_objMainForm != null)
                        m_objMainForm.SetDuplicateSpinnerVisible(true);
                    CountNoteDuplicate(f_objNoteItem);
                    return;
                }
                if (m_objMainForm != null)
                    m_objMainForm.SetDuplicateSpinnerVisible(false);

                // Builds the folder key the same way as for contacts. Example:
                // "\\IPMRoot\\Notes\\" becomes "Notes".
                string folderpath = f_objNoteItem.FolderPath.Trim('\\');
                folderpath = folderpath.Replace("IPMRoot\\", "").Trim();
                if (m_objBatchOSTManager.m_FolderList.ContainsKey(folderpath))
                {
                    objFolder = m_objBatchOSTManager.m_FolderList[folderpath];
                }

                CDT.Writer.CreateParams f_ObjCreateParam = new CreateParams();
                f_ObjCreateParam.TempStorageFolderPath = MessageClass.TempPath;
                f_ObjCreateParam.objGenericMsgItem = f_objNoteItem;
                // In merge mode, the header is cut from the shared Folder path in place. A note
                // whose path reduces to "\\" is skipped.
                if (m_bIsMerge)
                {
                    if (m_MailBoxName.ToLower().Contains(".pst"))
                    {

                        String PST_HEADER = "Top of Personal Folders";
                        String PST_HEADER_NEW = "Top of Outlook data file";
                        // Example: "\\Top of Outlook data file\\Notes" is checked against the
                        // second header and becomes "\\Notes".
                        if (objFolder.m_folderPath.Contains(PST_HEADER))
                        {
                            int PST_length = PST_HEADER.Length;
                            int PST_end_index = objFolder.m_folderPath.IndexOf(PST_HEADER) + PST_length;
                            objFolder.m_folderPath = objFolder.m_folderPath.Substring(PST_end_index);
                            if (objFolder.m_folderPath.Equals("\\"))
                                return;
                        }
                        else if (objFolder.m_folderPath.Contains(PST_HEADER_NEW))
                        {
                            int PST_length = PST_HEADER_NEW.Length;
                            int PST_end_index = objFolder.m_folderPath.IndexOf(PST_HEADER_NEW) + PST_length;
                            objFolder.m_folderPath = objFolder.m_folderPath.Substring(PST_end_index);
                            if (objFolder.m_folderPath.Equals("\\"))
                                return;
                        }

                    }

                    if (m_MailBoxName.ToLower().Contains(".ost"))
                    {
                        String OST_HEADER = "IPMRoot";
                        if (objFolder.m_folderPath.Contains(OST_HEADER))
                        {
                            int OST_length = OST_HEADER.Length;
                            int OST_end_index = objFolder.m_folderPath.IndexOf(OST_HEADER) + OST_length;
                            objFolder.m_folderPath = objFolder.m_folderPath.Substring(OST_end_index);
                            if (objFolder.m_folderPath.Equals("\\"))
                                return;
                        }
                    }
                    // With duplicate removal on, notes use the same three branches as contacts:
                    // counts or key check, key check only, or no check when notes are not
                    // selected.
                    if (m_objMainForm.m_removeDuplicateFlag)
                    {
                        if (MessageClass.IsAllDuplicate && MessageClass.Notes)
                        {
                            if (MessageClass.Notes)
                            {
                                // When counts exist, IsNoteDuplicateByCount alone decides, and the
                                // note check below is not called.
                                bool haveCounts = m_NoteDupCounts.Count > 0;
                                bool fastDup = haveCounts && IsNoteDuplicateByCount(f_objNoteItem);
                                if (haveCounts && fastDup)
                                {
                                    CheckAndProcessAllNoteDuplicates(objFolder, f_objNoteItem, f_ObjCreateParam, folderpath);
                                    return;
                                }
                                // true means first occurrence. That note is written with
                                // flagNoteReport cleared, and any other goes to the note duplicate
                                // handler.
                                bool isNotDuplicateNotesItem = haveCounts ? !fastDup : removeDuplicateNotesItemsCheck(f_objNoteItem);
                                if (!isNotDuplicateNotesItem)
                                {
                                    CheckAndProcessAllNoteDuplicates(objFolder, f_objNoteItem, f_ObjCreateParam, folderpath);
                                }
                                else
                                {
                                    f_ObjCreateParam.objGenericMsgItem = f_objNoteItem;
                                    if (m_IWriterObj != null)
                                    {
                                        flagNoteReport = false;
                                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without the all-duplicates option, removeDuplicateNotesItemsCheck
                            // decides for every note.
                            if (!MessageClass.IsAllDuplicate && MessageClass.Notes)
                            {
                                if (MessageClass.Notes)
                                {
                                    bool isNotDuplicateNotesItem = removeDuplicateNotesItemsCheck(f_objNoteItem);
                                    if (isNotDuplicateNotesItem)
                                    {
                                        f_ObjCreateParam.objGenericMsgItem = f_objNoteItem;
                                        if (m_IWriterObj != null)
                                        {
                                            flagNoteReport = false;
                                            m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                                        }
                                    }
                                    else
                                        CheckAndProcessAllNoteDuplicates(objFolder, f_objNoteItem, f_ObjCreateParam, folderpath);
                                }
                            }
                            else
                            {
                                // Notes are not selected for comparison, so the note is written as
                                // it is.
                                if (m_IWriterObj != null)
                                    m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                            }
                        }
                    }
                    else
                    {
                        // With duplicate removal off, notes are written unchanged.
                        if (m_IWriterObj != null)
                            m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                    }

                }
                else if (m_bJoin)
                {
                    // Join mode writes every note unchanged. If neither merge nor join is set, the
                    // note is dropped.
                    if (m_IWriterObj != null)
                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including from the folder path steps, is logged under this
                // method's name, and the note is not written.
                m_objLogFile.Error(CLASS_NAME + " ->" + methodName, ex);
            }

        }
            #endregion
        #endregion
    }
}
