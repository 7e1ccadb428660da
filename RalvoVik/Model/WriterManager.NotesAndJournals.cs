/*
 * Writes note, journal and task items into the output store during a merge or join, and filters
 * duplicates on the way. EveJrnlFound and EveTaskFound take each found item and look up its target
 * Folder in m_objBatchOSTManager.m_FolderList by a cleaned path. On merge they strip the PST or
 * OST root header from that folder's path, then either pass the item straight to
 * m_IWriterObj.AddItem or run a duplicate check first. The check methods build a composite string
 * key from the comparison options in MessageClass and record each first-seen key in
 * m_DupItemsDataTable, so every call depends on the keys stored by earlier calls. Items judged
 * duplicate go to the CheckAndProcessAll...Duplicates methods, which add a row to the shared
 * duplicate report, apply the action named in MessageClass.ActionOptionSelected and raise
 * m_FolderDuplicateCnt and m_FolderDuplicateCntGridV.
 */
using System;
using System.Collections.Generic;
using CDT.Writer;
using CDT.SysMessagingItems;
using System.Windows.Forms;
using System.Data;
using log4net;
using System.Drawing;

using RalvoVik.Classes;
using CreateParams = CDT.Writer.CreateParams;

namespace RalvoVik.Model
{
    public partial class WriterManager
    {

        #region METHOD
        
        #region OST_MERGE
        /// <summary>
        /// Logs a duplicate note to the duplicate report and counts it according to the action the
        /// user chose. The report file is created on first use. The two move actions write the
        /// item to Deleted Items or to the selected folder, flag and expire write it unchanged into
        /// its own folder, and delete only sets flagNoteReport and raises the counts. The action
        /// text must match the option strings exactly or nothing is counted.
        /// </summary>
        private void CheckAndProcessAllNoteDuplicates(Folder objFolder, NoteItem f_objNoteItem, CreateParams f_ObjCreateParam, string folderpath)
        {
            // The method name is joined with CLASS_NAME to tag every error this method logs.
            string CURRENT_METHOD = "CheckAndProcessAllNoteDuplicates";
            try
            {
                // This null check covers only the report row; the action branches below run even
                // when the folder or the note is null.
                if (objFolder != null && f_objNoteItem != null)
                {
                    try
                    {
                            // The duplicate report is created the first time a duplicate reaches
                            // here, from the source file name and the main form's report path.
                            // Later calls reuse it, including calls from the journal handler,
                            // which shares the same report object.
                            if (m_objBatchOSTManager.DuplicateItemsReport == null)
                            {
                                m_objBatchOSTManager.InitializeDuplicateItemsReport(m_objBatchOSTManager.m_SourceFilename, m_objMainForm.m_ReportDestPath);
                            }
                            // Each row has four columns: mailbox name, folder path, subject, and a
                            // fourth value. The journal handler puts the sender address in the
                            // fourth column; for notes it holds a single space.
                            List<string> trow = new List<string>();
                            trow.Add(objFolder.m_strMailboxName);
                            trow.Add(objFolder.m_folderPath);
                            // Commas in the subject become spaces before it is trimmed. A null
                            // subject throws here, and the inner catch logs it, so the action
                            // handling below still runs.
                            trow.Add(f_objNoteItem.Subject.Replace(',', ' ').Trim());
                            trow.Add(" ");
                            m_objBatchOSTManager.m_obj_duplicateReport.AddDetails(m_objBatchOSTManager.DuplicateItemsReport, trow);
                    }
                    catch (Exception ex)
                    {
                        // A failure while reporting is logged and swallowed, so the duplicate is
                        // still counted and handled by the action branches.
                        m_objLogFile.Error(CLASS_NAME + " ->" + CURRENT_METHOD, ex);
                    }
                }
                // The delete actions make no AddItem call, so this method does not write the
                // duplicate; only flagNoteReport and the counts change.
                if (MessageClass.ActionOptionSelected.Equals("Permanently Delete all duplicate copies") || MessageClass.ActionOptionSelected.Equals("Permanently Delete duplicates & keep one copy"))
                {
                    flagNoteReport = true;
                    // Both counters rise by one, and only the grid counter is handed to
                    // updateDuplicateCount together with the mailbox name.
                    m_FolderDuplicateCnt++;
                    m_FolderDuplicateCntGridV++;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                }
                if (MessageClass.ActionOptionSelected.Equals("Move all duplicate copies to Deleted Items") || MessageClass.ActionOptionSelected.Equals("Move duplicates to Deleted Items & keep one copy"))
                {
                    // objFolder is replaced by the folder that returnDeletedItemsFolderObj gives
                    // for the configured Deleted Items name, so the note is written there instead
                    // of into its own folder.
                    objFolder = returnDeletedItemsFolderObj(objFolder, MessageClass.DeletedItemsFolderName);
                    f_ObjCreateParam.objGenericMsgItem = f_objNoteItem;
                    // flagNoteReport is set only when a writer exists, but the counts below rise
                    // even when m_IWriterObj is null and nothing is written.
                    if (m_IWriterObj != null)
                    {
                        flagNoteReport = true;
                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                    }
                    m_FolderDuplicateCnt++;
                    m_FolderDuplicateCntGridV++;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                }
                if (MessageClass.ActionOptionSelected.Equals("Move all duplicate copies to selected folder") || MessageClass.ActionOptionSelected.Equals("Move duplicates to selected folder & keep one copy"))
                {
                    // folderpath and the current folder go to returnNewFolderObject, and the note
                    // is written into the folder it returns.
                    objFolder = returnNewFolderObject(objFolder, folderpath);
                    f_ObjCreateParam.objGenericMsgItem = f_objNoteItem;
                    if (m_IWriterObj != null)
                    {
                        flagNoteReport = true;
                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                    }
                    m_FolderDuplicateCnt++;
                    m_FolderDuplicateCntGridV++;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                }
                // Neither the flag branch nor the expire branch changes objFolder. Each action
                // text is compared exactly, so at most one of the five branches matches a given
                // selection.
                if (MessageClass.ActionOptionSelected.Equals("Put flag all duplicate copies") || MessageClass.ActionOptionSelected.Equals("Put flag duplicates & keep one copy"))
                {
                    flagNoteReport = true;
                    f_ObjCreateParam.objGenericMsgItem = f_objNoteItem;
                    if (m_IWriterObj != null)
                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                    m_FolderDuplicateCnt++;
                    m_FolderDuplicateCntGridV++;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                }
                if (MessageClass.ActionOptionSelected.Equals("Mark all duplicate copies as expired") || MessageClass.ActionOptionSelected.Equals("Mark duplicates as expired & keep one copy"))
                {
                    // An exception while writing or counting an expired copy is logged here, and
                    // the method then returns normally.
                    try
                    {
                        flagNoteReport = true;
                        f_ObjCreateParam.objGenericMsgItem = f_objNoteItem;
                        if (m_IWriterObj != null)
                            m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                        m_FolderDuplicateCnt++;
                        m_FolderDuplicateCntGridV++;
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
                // Any other exception ends the method after logging. An example is a null
                // ActionOptionSelected, which throws on the first Equals call; the note is then
                // neither written nor counted.
                m_objLogFile.Error(CLASS_NAME + " ->" + CURRENT_METHOD, ex);
            }
        }

        /// <summary>
        /// Builds a duplicate key for a note from the options in MessageClass and checks it against
        /// m_DupItemsDataTable. It returns true when the key is new, recording it so later copies
        /// match, or when the key holds no compared content. It returns false when the same key was
        /// already recorded, which marks the note as a duplicate.
        /// </summary>
        private bool removeDuplicateNotesItemsCheck(NoteItem f_objNoteItem)
        {
            bool retFlag = false;
            string sNotesSubject = "";
            string sNotesKey = "";
            string sNotesSize = "";
            string sNotesCategories = "";
            string sNotesBody = "";
            string sNotesCreationTime = "";
            string sNotesAccountFolder = "";
            string strOriginalKey;
            // The prefix sets the comparison scope. Across folders it is only the top-level
            // account folder, so copies in different subfolders of one account can match.
            // Otherwise it is the whole folder path, so only copies in the same folder match.
            if (MessageClass.AccrossFolders)
            {
                if (!string.IsNullOrEmpty(f_objNoteItem.FolderPath))
                {
                    // Example: FolderPath "\\Mailbox\\Notes" loses its leading backslash to become
                    // "Mailbox\\Notes", splits into "Mailbox" and "Notes", and gives the prefix
                    // "Mailbox". A path with a single segment leaves both the prefix and the key
                    // empty.
                    string otemp = f_objNoteItem.FolderPath.TrimStart(new Char[] { '\\' });
                    string[] otmpArr = otemp.Split(new Char[] { '\\' });
                    if (otmpArr.Length > 1)
                    {
                        sNotesAccountFolder = otmpArr[0];
                        sNotesKey = sNotesAccountFolder;
                    }
                }
            }
            else
            {
                sNotesKey = f_objNoteItem.FolderPath.Trim();
            }

            // An empty subject appends the placeholder "notesubject". The guard further down
            // recognises it when it is the only part added after the prefix.
            if (MessageClass.Notes_Subject)
            {
                if (!string.IsNullOrEmpty(f_objNoteItem.Subject))
                {
                    sNotesSubject = f_objNoteItem.Subject.Trim();
                    sNotesKey = sNotesKey + sNotesSubject;

                }else
                {
                    sNotesSubject = "notesubject";
                    sNotesKey = sNotesKey + sNotesSubject;
                    sNotesKey = sNotesKey.Trim();
                }
            }
                
            
             // The body is compared by the MD5 hash of its text after trimming and removing every
             // space, so bodies that differ only in spaces match. HTMLBody is used only when Body
             // is empty. When both are empty nothing is appended, not even a placeholder.
             if (MessageClass.Notes_Body)
             {
                if (!string.IsNullOrEmpty(f_objNoteItem.Body))
                {
                    sNotesBody = createMD5Hash(f_objNoteItem.Body.Trim().Replace(" ", string.Empty));
                }
                else if(!string.IsNullOrEmpty(f_objNoteItem.HTMLBody))
                {
                    sNotesBody = createMD5Hash(f_objNoteItem.HTMLBody.Trim().Replace(" ", string.Empty));
                }
              sNotesKey = sNotesKey + sNotesBody;
             }
         
             // Categories follow the subject pattern, with "notescat" standing in for an empty
             // value.
             if(MessageClass.Notes_Categories)
             {
                if (!string.IsNullOrEmpty(f_objNoteItem.Categories))
                {
                    sNotesCategories = f_objNoteItem.Categories.Trim();
                    sNotesKey = sNotesKey + sNotesCategories;
                }
                else
                {
                    sNotesCategories = "notescat";
                    sNotesKey = sNotesKey + sNotesCategories;
                    sNotesKey = sNotesKey.Trim();
                }
             }
             
             if(MessageClass.Notes_CreationTime)
             {
                // createDateTime is passed day, month, second, minute, hour, year in that order.
                sNotesCreationTime = createDateTime(f_objNoteItem.CreationTime.Day,
                                            f_objNoteItem.CreationTime.Month, f_objNoteItem.CreationTime.Second,
                                            f_objNoteItem.CreationTime.Minute, f_objNoteItem.CreationTime.Hour,
                                            f_objNoteItem.CreationTime.Year);
                // The formatted creation time is always appended; there is no placeholder case for
                // it.
                sNotesKey = sNotesKey + sNotesCreationTime;
             }
             
             if(MessageClass.Notes_Size)
             {
                // The size is appended only when it is positive, so a size of zero adds nothing to
                // the key.
                if (f_objNoteItem.Size > 0)
                {
                    sNotesSize = f_objNoteItem.Size.ToString();
                }
                sNotesKey = sNotesKey + sNotesSize;
             }
             
             // A key equal to the prefix alone, or to the prefix plus one placeholder, means no
             // real property was compared, so the note counts as unique and nothing is recorded.
             // Example: across folders with only the subject option set and an empty subject, the
             // key "Mailboxnotesubject" returns true here. Two placeholders together, such as
             // "Mailboxnotesubjectnotescat", are not matched and go on to the lookup.
             if (MessageClass.AccrossFolders)
             {
                 if (sNotesKey.Equals(sNotesAccountFolder) || sNotesKey.Equals(sNotesAccountFolder + "notescat") || sNotesKey.Equals(sNotesAccountFolder + "notesubject"))
                 {
                     return true;
                 }
             }
             else
             {
                 if (sNotesKey.Equals(f_objNoteItem.FolderPath.Trim()) || sNotesKey.Equals(f_objNoteItem.FolderPath.Trim() + "notescat") || sNotesKey.Equals(f_objNoteItem.FolderPath.Trim() + "notesubject"))
                 {
                     return true;
                 }
             }
             // The unescaped key is kept for storing. The copy with single quotes doubled is used
             // only inside the Select filter, where a lone quote would end the string literal.
             // Example: "it's done" becomes "it''s done" in the filter but is stored as "it's
             // done".
             strOriginalKey = sNotesKey;
             sNotesKey = sNotesKey.Replace("'", "''");
             // DataTable.Select returns the rows whose DuplicateStr equals the key. The table
             // keeps its rows between calls, so any match means an earlier item produced the same
             // key.
             DataRow[] dr = m_DupItemsDataTable.Select("DuplicateStr='" + sNotesKey + "'");
             if (dr.Length < 1)
             {
                 if (!string.IsNullOrEmpty(sNotesKey))
                 {
                     // On first sighting the unescaped key goes into column 0 of a new row and the
                     // method returns true. The next item with this key finds the row and gets
                     // false.
                     DataRow newRow = m_DupItemsDataTable.NewRow();
                     newRow[0] = strOriginalKey;
                     m_DupItemsDataTable.Rows.Add(newRow);
                     retFlag = true;
                 }
             }
             else
             {
                 retFlag = false;
             }

            return retFlag;
        }
       
        /// <summary>
        /// Receives each journal item as an object. On the counting pass of all-duplicate mode it
        /// only counts. Otherwise it resolves the item's target folder, cleans the folder path on
        /// merge and writes the item, with or without a duplicate check depending on the main
        /// form's removal flag and the MessageClass settings.
        /// </summary>
        public void EveJrnlFound(object p_JrnlItem)
        {
            string CURRENT_METHOD = "EveJrnlFound";
             Folder objMainFolder = null;
            // The cast comes before the try, so an object of any other type throws
            // InvalidCastException to the caller instead of being logged.
            JournalItem objJrnlItem = (JournalItem)p_JrnlItem;
            try
            {
                // When IsAllDuplicate is true at first time check the practical duplicate count will be displayed.
                if (m_objMainForm.m_removeDuplicateFlag && MessageClass.Journal && m_IsJournalDupCountPass && MessageClass.IsAllDuplicate)
                {
                    // The spinner shows while the counting pass runs. CountJournalDuplicate
                    // receives the item, and nothing is written on this call.
                    if (m_objMainForm != null) m_objMainForm.SetDuplicateSpinnerVisible(true);
                    CountJournalDuplicate(objJrnlItem);
                }
                else
                {
                    if (m_objMainForm != null) m_objMainForm.SetDuplicateSpinnerVisible(false);
                    // The path is reduced to the form used as keys in m_FolderList. Example:
                    // "\\IPMRoot\\Journal" is trimmed of its outer backslashes to
                    // "IPMRoot\\Journal", then loses "IPMRoot\\" to become "Journal". If no key
                    // matches, objMainFolder stays null; for a .pst or .ost mailbox the header
                    // checks below then throw, and the catch logs it.
                    string orginalfolderPath = objJrnlItem.FolderPath.Trim(new Char[] { '\\' });
                    orginalfolderPath = orginalfolderPath.Replace("IPMRoot\\", "").Trim();
                    if (m_objBatchOSTManager.m_FolderList.ContainsKey(orginalfolderPath))
                    {
                        objMainFolder = m_objBatchOSTManager.m_FolderList[orginalfolderPath];
                    }
                    // CreateParams carries the temp storage path and the item to the writer, and
                    // the duplicate handler reuses this same instance.
                    CreateParams f_ObjCreateParam = new CreateParams();
                    f_ObjCreateParam.TempStorageFolderPath = MessageClass.TempPath;
                    f_ObjCreateParam.objGenericMsgItem = objJrnlItem;
                    // Merge applies header cleanup and the duplicate rules, while join writes the
                    // item as it is. When neither flag is set, the item is not written.
                    if (m_bIsMerge)
                    {
                        // The mailbox name is lowered before the extension test, so ".PST" matches
                        // too. The header names themselves are matched case-sensitively by
                        // Contains.
                        if (m_MailBoxName.ToLower().Contains(".pst"))
                        {
                            // In PST there are two main folder
                            // Top of Personal Folders & Top of Outlook Data file, so here we clean it to add as sub folder.
                            string PST_HEADER = "Top of Personal Folders";
                            string PST_HEADER_NEW = "Top of Outlook data file";
                            // Example: for m_folderPath "\\Top of Personal Folders\\Journal", the
                            // header starts at index 1 and is 23 characters long, so Substring(24)
                            // leaves "\\Journal". This changes the Folder object held in
                            // m_FolderList, so later items of the same folder find no header and
                            // keep the shortened path.
                            if (objMainFolder.m_folderPath.Contains(PST_HEADER))
                            {
                                int PST_length = PST_HEADER.Length;
                                int PST_end_index = objMainFolder.m_folderPath.IndexOf(PST_HEADER) + PST_length;

                                objMainFolder.m_folderPath = objMainFolder.m_folderPath.Substring(PST_end_index);
                                // When only "\\" remains, the folder is the header folder itself,
                                // and the handler returns without writing the item.
                                if (objMainFolder.m_folderPath.Equals("\\")) return;
                            }
                            else if (objMainFolder.m_folderPath.Contains(PST_HEADER_NEW))
                            {
                                int PST_length = PST_HEADER_NEW.Length;
                                int PST_end_index = objMainFolder.m_folderPath.IndexOf(PST_HEADER_NEW) + PST_length;

                                objMainFolder.m_folderPath = objMainFolder.m_folderPath.Substring(PST_end_index);
                                if (objMainFolder.m_folderPath.Equals("\\")) return;
                            }
                        }
                        if (m_MailBoxName.ToLower().Contains(".ost"))
                        {
                            // Example: in "\\IPMRoot\\Journal" the 7-character "IPMRoot" starts at
                            // index 1, so Substring(8) gives "\\Journal". A mailbox name
                            // containing both extensions runs both checks.
                            string OST_HEADER = "IPMRoot";
                            if (objMainFolder.m_folderPath.Contains(OST_HEADER))
                            {
                                int OST_length = OST_HEADER.Length;
                                int OST_end_index = objMainFolder.m_folderPath.IndexOf(OST_HEADER) + OST_length;
                                objMainFolder.m_folderPath = objMainFolder.m_folderPath.Substring(OST_end_index);
                                if (objMainFolder.m_folderPath.Equals("\\")) return;
                            }
                        }
                        // Duplicate checks run only when the main form's removal flag is set;
                        // otherwise the final else below writes the item directly.
                        if (m_objMainForm.m_removeDuplicateFlag)
                        {
                            if (MessageClass.IsAllDuplicate && MessageClass.Journal)
                            {
                                if (MessageClass.Journal)
                                {
                                    // hasPreCount tells whether the counting pass filled
                                    // m_JournalDupCounts. The && keeps IsJournalDuplicateByCount
                                    // from being called when the counts are empty.
                                    bool hasPreCount = m_JournalDupCounts.Count > 0;
                                    bool isDupByCount = hasPreCount && IsJournalDuplicateByCount(objJrnlItem);
                                    // Use pre-computed count to decide (no checksum lookup needed)
                                    if (hasPreCount && isDupByCount)
                                    {
                                        CheckAndProcessAllJournalDuplicates(objMainFolder, objJrnlItem, f_ObjCreateParam, orginalfolderPath);
                                    }
                                    else
                                    {
                                        // Without a pre-computed count, fall back to checksum-based duplicate detection
                                        bool isNotDuplicateJournalItem = hasPreCount ? !isDupByCount : removeDuplicateJournalsItemsCheck(objJrnlItem);
                                        // With counts present this value is simply true, because
                                        // the count-based duplicate case was already handled
                                        // above. Only without counts does
                                        // removeDuplicateJournalsItemsCheck run and record the
                                        // key.
                                        if (isNotDuplicateJournalItem)
                                        {
                                            // Normal write - no duplicate
                                            f_ObjCreateParam.objGenericMsgItem = objJrnlItem;
                                            if (m_IWriterObj != null)
                                            {
                                                // flagJournalReport is cleared for a normally
                                                // written item, and the duplicate handler sets it
                                                // again for each duplicate.
                                                flagJournalReport = false;
                                                m_IWriterObj.AddItem(objMainFolder, f_ObjCreateParam);
                                            }
                                        }
                                        else
                                        {
                                            // Duplicate found - process based on selected action
                                            CheckAndProcessAllJournalDuplicates(objMainFolder, objJrnlItem, f_ObjCreateParam, orginalfolderPath);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Outside all-duplicate mode every journal goes through the key
                                // check. The first copy with a given key is written, and later
                                // copies go to the duplicate handler.
                                if (!MessageClass.IsAllDuplicate && MessageClass.Journal)
                                {
                                    if (MessageClass.Journal)
                                    {
                                        bool isNotDuplicateJournalItem = removeDuplicateJournalsItemsCheck(objJrnlItem);
                                        if (isNotDuplicateJournalItem)
                                        {
                                            f_ObjCreateParam.objGenericMsgItem = objJrnlItem;
                                            if (m_IWriterObj != null)
                                            {
                                                flagJournalReport = false;
                                                m_IWriterObj.AddItem(objMainFolder, f_ObjCreateParam);
                                            }
                                        }
                                        else
                                        {
                                            CheckAndProcessAllJournalDuplicates(objMainFolder, objJrnlItem, f_ObjCreateParam, orginalfolderPath);
                                        }
                                    }
                                }
                                else
                                {
                                    // Journals are not compared for duplicates, so the item is
                                    // written as it is.
                                    if (m_IWriterObj != null) m_IWriterObj.AddItem(objMainFolder, f_ObjCreateParam);
                                }
                            }
                        }
                        else
                        {
                            // Duplicate removal is off, so the merged item is written to its
                            // folder as it is.
                            if (m_IWriterObj != null) m_IWriterObj.AddItem(objMainFolder, f_ObjCreateParam);
                        }
                    }
                    else if (m_bJoin)
                    {
                        // Join writes each item without header cleanup or duplicate checks.
                        if (m_IWriterObj != null) m_IWriterObj.AddItem(objMainFolder, f_ObjCreateParam);
                    }
                }
            }
            catch (Exception objException)
            {
                // Any exception above is logged here and the handler returns. Later items are
                // still handled by their own calls.
                m_objLogFile.Error(CLASS_NAME + " ->" + CURRENT_METHOD, objException);
            }
        }

        // Handles duplicate journal items based on the selected action (delete, move to deleted items,
        // move to a specific folder, flag, mark as expired).
        private void CheckAndProcessAllJournalDuplicates(Folder objFolder, JournalItem f_objJrnlItem, CreateParams f_ObjCreateParam, string folderpath)
        {
            string CURRENT_METHOD = "CheckAndProcessAllJournalDuplicates";
            try
            {
                // As in the note handler, only the report row depends on this null check.
                if (objFolder != null && f_objJrnlItem != null)
                {
                    try
                    {
                            if (m_objBatchOSTManager.DuplicateItemsReport == null)
                            {
                                m_objBatchOSTManager.InitializeDuplicateItemsReport(m_objBatchOSTManager.m_SourceFilename, m_objMainForm.m_ReportDestPath);
                            }
                            // Journal rows put the sender address in the fourth column; commas in
                            // the subject are turned into spaces.
                            List<string> trow = new List<string>();
                            trow.Add(objFolder.m_strMailboxName);
                            trow.Add(objFolder.m_folderPath);
                            trow.Add(f_objJrnlItem.Subject.Replace(',', ' ').Trim());
                            trow.Add(f_objJrnlItem.SenderEmailAddress);
                            m_objBatchOSTManager.m_obj_duplicateReport.AddDetails(m_objBatchOSTManager.DuplicateItemsReport, trow);
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Error(CLASS_NAME + " ->" + CURRENT_METHOD, ex);
                    }
                }
                // The delete actions write nothing here; they only set flagJournalReport and raise
                // the counts.
                if (MessageClass.ActionOptionSelected.Equals("Permanently Delete all duplicate copies") || MessageClass.ActionOptionSelected.Equals("Permanently Delete duplicates & keep one copy"))
                {
                    flagJournalReport = true;
                    m_FolderDuplicateCnt++;
                    m_FolderDuplicateCntGridV++;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                }
                if (MessageClass.ActionOptionSelected.Equals("Move all duplicate copies to Deleted Items") || MessageClass.ActionOptionSelected.Equals("Move duplicates to Deleted Items & keep one copy"))
                {
                    // The duplicate is redirected to the Deleted Items folder returned for the
                    // configured name, and the counts rise even when no writer exists.
                    objFolder = returnDeletedItemsFolderObj(objFolder, MessageClass.DeletedItemsFolderName);
                    f_ObjCreateParam.objGenericMsgItem = f_objJrnlItem;
                    if (m_IWriterObj != null)
                    {
                        flagJournalReport = true;
                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                    }
                    m_FolderDuplicateCnt++;
                    m_FolderDuplicateCntGridV++;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                }
                if (MessageClass.ActionOptionSelected.Equals("Move all duplicate copies to selected folder") || MessageClass.ActionOptionSelected.Equals("Move duplicates to selected folder & keep one copy"))
                {
                    // folderpath is the orginalfolderPath that EveJrnlFound passes in, meaning the
                    // cleaned key of the item's source folder. returnNewFolderObject combines it
                    // with the current folder to find the target.
                    objFolder = returnNewFolderObject(objFolder, folderpath);
                    f_ObjCreateParam.objGenericMsgItem = f_objJrnlItem;
                    if (m_IWriterObj != null)
                    {
                        flagJournalReport = true;
                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                    }
                    m_FolderDuplicateCnt++;
                    m_FolderDuplicateCntGridV++;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                }
                // The flag and expire actions keep objFolder, so the copy is written back into the
                // folder it came from.
                if (MessageClass.ActionOptionSelected.Equals("Put flag all duplicate copies") || MessageClass.ActionOptionSelected.Equals("Put flag duplicates & keep one copy"))
                {
                    flagJournalReport = true;
                    f_ObjCreateParam.objGenericMsgItem = f_objJrnlItem;
                    if (m_IWriterObj != null)
                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                    m_FolderDuplicateCnt++;
                    m_FolderDuplicateCntGridV++;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                }
                if (MessageClass.ActionOptionSelected.Equals("Mark all duplicate copies as expired") || MessageClass.ActionOptionSelected.Equals("Mark duplicates as expired & keep one copy"))
                {
                    // A failure in the expire branch is logged here, and the method returns
                    // normally.
                    try
                    {
                        flagJournalReport = true;
                        f_ObjCreateParam.objGenericMsgItem = f_objJrnlItem;
                        if (m_IWriterObj != null)
                            m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                        m_FolderDuplicateCnt++;
                        m_FolderDuplicateCntGridV++;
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
                m_objLogFile.Error(CLASS_NAME + " ->" + CURRENT_METHOD, ex);
            }
        }

        // Checks if a journal item is a duplicate by building a composite key from selected properties
        // and querying the duplicate items data table. Returns true if the item is unique (not a duplicate).
        private bool removeDuplicateJournalsItemsCheck(JournalItem f_objJrnlItem)
        {
            bool retFlag = false;
            string sJournalSubject = "";
            string sJournalKey = "";
            string sJournalStart = "";
            string sJournalAttachment = "";
            string sJournalCreationTime = "";
            string sJournalBody = "";
            string sJournalEntryType = "";
            string sJournalCategory = "";
            string sJournalCompanies = "";
            string sJournalEnd = "";
            string sJournalLastModTime = "";
            string sJournalConversationTopic = "";
            string sJournalBillingInfo = "";
            string sJournalAccountFolder = "";
            string strOriginalKey;
            // The scope prefix works as in the note check: the account folder when comparing
            // across folders, and the full trimmed folder path otherwise.
            if (MessageClass.AccrossFolders)
            {
                if (!string.IsNullOrEmpty(f_objJrnlItem.FolderPath))
                {
                    // Example: "\\Mailbox\\Journal" yields the prefix "Mailbox". A single-segment
                    // path leaves the prefix empty.
                    string otemp = f_objJrnlItem.FolderPath.TrimStart(new Char[] { '\\' });
                    string[] otmpArr = otemp.Split(new Char[] { '\\' });
                    if (otmpArr.Length > 1)
                    {
                        sJournalAccountFolder = otmpArr[0];
                        sJournalKey = sJournalAccountFolder;
                    }
                }
            }
            else
            {
                sJournalKey = f_objJrnlItem.FolderPath.Trim();
            }

            // An empty subject appends "journalsubject", one of the placeholders the guard below
            // recognises.
            if (MessageClass.Journal_Subject)
            {
                if (!string.IsNullOrEmpty(f_objJrnlItem.Subject))
                {
                    sJournalSubject = f_objJrnlItem.Subject.Trim();
                    sJournalKey = sJournalKey + sJournalSubject;
                }
                else
                {
                    sJournalSubject = "journalsubject";
                    sJournalKey = sJournalKey + sJournalSubject;
                    sJournalKey = sJournalKey.Trim();
                }
            }
            // The Start date is formatted by createDateTime with the same argument order as the
            // creation time, and it is always appended.
            if (MessageClass.Journal_Start)
            {
                sJournalStart = createDateTime(f_objJrnlItem.Start.Day,
                                          f_objJrnlItem.Start.Month, f_objJrnlItem.Start.Second,
                                          f_objJrnlItem.Start.Minute, f_objJrnlItem.Start.Hour,
                                          f_objJrnlItem.Start.Year);
                sJournalKey = sJournalKey + sJournalStart;
            }
            if (MessageClass.Journal_Attachment)
            {
                try
                {
                    // Example: two attachments named "a.txt" and "b.pdf" append "2a.txt-b.pdf":
                    // first the count, then each file name followed by "-", then the trailing "-"
                    // is trimmed. An attachment without a file name adds to the count only.
                    if (f_objJrnlItem.Attachments != null && f_objJrnlItem.Attachments.Count > 0)
                    {
                        sJournalKey = sJournalKey + f_objJrnlItem.Attachments.Count;
                        for (int itrAttachmentCnt = 0; itrAttachmentCnt < f_objJrnlItem.Attachments.Count; itrAttachmentCnt++)
                        {
                            Attachment objAttch = (Attachment)f_objJrnlItem.Attachments[itrAttachmentCnt];
                            if (!string.IsNullOrEmpty(objAttch.FileName))
                            {
                                sJournalKey = sJournalKey + objAttch.FileName + "-";
                            }
                        }
                        // TrimEnd works on the whole key, so every trailing '-' goes, including
                        // one that ends a file name.
                        sJournalKey = sJournalKey.TrimEnd(new Char[] { '-' });

                    }
                    else
                    {
                        // sJournalAttachment holds the no-attachment placeholder. An exception
                        // while reading attachments is swallowed and leaves that part out of the
                        // key.
                        sJournalAttachment = "jouratt";
                        sJournalKey = sJournalKey + sJournalAttachment;
                        sJournalKey = sJournalKey.Trim();
                    }
                }
                catch (Exception)
                {
                    
                }
            }
            // The body is hashed exactly as in the note check. When both Body and HTMLBody are
            // empty, nothing is appended.
            if (MessageClass.Journal_Body)
            {
                if (!string.IsNullOrEmpty(f_objJrnlItem.Body))
                {
                    sJournalBody = createMD5Hash(f_objJrnlItem.Body.Trim().Replace(" ", string.Empty));
                }
                else if(!string.IsNullOrEmpty(f_objJrnlItem.HTMLBody))
                {
                    sJournalBody = createMD5Hash(f_objJrnlItem.HTMLBody.Trim().Replace(" ", string.Empty));
                }
                sJournalKey = sJournalKey + sJournalBody;
            }
            // An empty categories value is replaced by the placeholder "journalcat".
            if (MessageClass.Journal_Categories)
            {
                if(!string.IsNullOrEmpty(f_objJrnlItem.Categories))
                {
                     sJournalCategory = f_objJrnlItem.Categories.Trim();
                     sJournalKey = sJournalKey + sJournalCategory;
                }
                else
                {
                    sJournalCategory = "journalcat";
                    sJournalKey = sJournalKey + sJournalCategory;
                    sJournalKey = sJournalKey.Trim();
                }
            }
            if (MessageClass.Journal_EntryType)
            {
                // Under the EntryType option the item's entry type is appended.
                if (!string.IsNullOrEmpty(f_objJrnlItem.Type))
                {
                    sJournalEntryType = f_objJrnlItem.Type.Trim();
                }
                // An empty entry type adds nothing, and no placeholder marks it.
                sJournalKey = sJournalKey + sJournalEntryType;
            }
            // An empty companies value is replaced by the placeholder "journalcompny".
            if (MessageClass.Journal_Companies)
            {
                if (!string.IsNullOrEmpty(f_objJrnlItem.Companies))
                    {
                        sJournalCompanies = f_objJrnlItem.Companies.Trim();
                        sJournalKey = sJournalKey + sJournalCompanies;
                    }
                    else
                    {
                        sJournalCompanies = "journalcompny";
                        sJournalKey = sJournalKey + sJournalCompanies;
                        sJournalKey = sJournalKey.Trim();
                    }
            }
            // The End, last modification and creation times are appended the same way as Start,
            // always and without a placeholder case.
            if (MessageClass.Journal_End)
            {
                sJournalEnd = createDateTime(f_objJrnlItem.End.Day,
                                    f_objJrnlItem.End.Month, f_objJrnlItem.End.Second,
                                    f_objJrnlItem.End.Minute, f_objJrnlItem.End.Hour,
                                    f_objJrnlItem.End.Year);
                sJournalKey = sJournalKey + sJournalEnd;
            }
            if (MessageClass.Journal_LastModTime)
            {
                sJournalLastModTime = createDateTime(f_objJrnlItem.LastModificationTime.Day,
                                            f_objJrnlItem.LastModificationTime.Month, f_objJrnlItem.LastModificationTime.Second,
                                            f_objJrnlItem.LastModificationTime.Minute, f_objJrnlItem.LastModificationTime.Hour,
                                            f_objJrnlItem.LastModificationTime.Year);
                sJournalKey = sJournalKey + sJournalLastModTime;
            }
            // An empty conversation topic becomes "journalcoversionTop", and below an empty
            // billing value becomes "journalBillinfo".
            if (MessageClass.Journal_ConversationTopic)
            {
                if(!string.IsNullOrEmpty(f_objJrnlItem.ConversationTopic))
                {
                    sJournalConversationTopic = f_objJrnlItem.ConversationTopic.Trim();
                    sJournalKey = sJournalKey + sJournalConversationTopic;
                }
                else
                {
                    sJournalConversationTopic = "journalcoversionTop";
                    sJournalKey = sJournalKey + sJournalConversationTopic;
                    sJournalKey = sJournalKey.Trim();
                }
            }
            if (MessageClass.Journal_BillInfo)
            {
                if(!string.IsNullOrEmpty(f_objJrnlItem.BillingInformation))
                {
                    sJournalBillingInfo = f_objJrnlItem.BillingInformation.Trim();
                    sJournalKey = sJournalKey + sJournalBillingInfo;
                }
                else
                {
                    sJournalBillingInfo = "journalBillinfo";
                    sJournalKey = sJournalKey + sJournalBillingInfo;
                    sJournalKey = sJournalKey.Trim();
                }
            }
            if (MessageClass.Journal_CreationTime)
            {
                sJournalCreationTime = createDateTime(f_objJrnlItem.CreationTime.Day,
                                            f_objJrnlItem.CreationTime.Month, f_objJrnlItem.CreationTime.Second,
                                            f_objJrnlItem.CreationTime.Minute, f_objJrnlItem.CreationTime.Hour,
                                            f_objJrnlItem.CreationTime.Year);
                sJournalKey = sJournalKey + sJournalCreationTime;
            }
            if (MessageClass.AccrossFolders)
            {
                // The key counts as empty of compared content when it equals the prefix alone or
                // the prefix plus exactly one of the six placeholders; such a journal returns true
                // and is not recorded. Entry type, body and the dates have no placeholder, so they
                // never trigger this case on their own.
                if (sJournalKey.Equals(sJournalAccountFolder) || sJournalKey.Equals(sJournalAccountFolder + "jouratt") || sJournalKey.Equals(sJournalAccountFolder + "journalcompny") || sJournalKey.Equals(sJournalAccountFolder + "journalcat") || sJournalKey.Equals(sJournalAccountFolder + "journalsubject") || sJournalKey.Equals(sJournalAccountFolder + "journalcoversionTop") || sJournalKey.Equals(sJournalAccountFolder + "journalBillinfo"))
                {
                    return true;
                }
            }
            else
            {
                if (sJournalKey.Equals(f_objJrnlItem.FolderPath.Trim()) || sJournalKey.Equals(f_objJrnlItem.FolderPath.Trim() + "jouratt") || sJournalKey.Equals(f_objJrnlItem.FolderPath.Trim() + "journalcompny") || sJournalKey.Equals(f_objJrnlItem.FolderPath.Trim() + "journalcat") || sJournalKey.Equals(f_objJrnlItem.FolderPath.Trim() + "journalsubject") || sJournalKey.Equals(f_objJrnlItem.FolderPath.Trim() + "journalcoversionTop") || sJournalKey.Equals(f_objJrnlItem.FolderPath.Trim() + "journalBillinfo"))
                {
                    return true;
                }
            }
            strOriginalKey = sJournalKey;
            // Quotes are doubled only for the filter expression, and the unescaped key is what
            // gets stored.
            sJournalKey = sJournalKey.Replace("'", "''");
            // A matching row means an earlier journal produced the same key, so this one is
            // reported as a duplicate with false.
            DataRow[] dr = m_DupItemsDataTable.Select("DuplicateStr='" + sJournalKey + "'");
            if (dr.Length < 1)
            {
                if (!string.IsNullOrEmpty(sJournalKey))
                {
                    // The first journal with this key records it in column 0 and returns true.
                    DataRow newRow = m_DupItemsDataTable.NewRow();
                    newRow[0] = strOriginalKey;
                    m_DupItemsDataTable.Rows.Add(newRow);
                    retFlag = true;
                }
            }
            else
            {
                retFlag = false;
            }

            return retFlag;
        }

        /// <summary>
        /// Handles each task item the same way EveJrnlFound handles journals. It uses
        /// m_TaskDupCounts, IsTaskDuplicateByCount, removeDuplicateTaskItemsCheck and
        /// CheckAndProcessAllTaskDuplicates, and its write pass is skipped entirely when
        /// m_bMergeContacts is set.
        /// </summary>
        public void EveTaskFound(object p_TaskItem)
        {
            string CURRENT_METHOD = "EveTaskFound";
            Folder objMainFolder = null;
            // The cast sits outside the try, so a non-TaskItem argument throws to the caller.
            TaskItem objTaskItem = (TaskItem)p_TaskItem;
            try
            {
                // When IsAllDuplicate is true at first time check the practical duplicate count will be displayed.
                if (m_objMainForm.m_removeDuplicateFlag && MessageClass.Task && m_IsTaskDupCountPass && MessageClass.IsAllDuplicate)
                {
                    // On the counting pass CountTaskDuplicate receives the task, and nothing is
                    // written.
                    if (m_objMainForm != null) m_objMainForm.SetDuplicateSpinnerVisible(true);
                    CountTaskDuplicate(objTaskItem);
                }
                else
                {
                    if (m_objMainForm != null) m_objMainForm.SetDuplicateSpinnerVisible(false);
            // When m_bMergeContacts is set, nothing at all happens on the write pass, so the task
            // is neither checked nor written.
            if (!m_bMergeContacts)
            {
                // Example: "\\IPMRoot\\Tasks" becomes the m_FolderList key "Tasks".
                string orginalfolderPath = objTaskItem.FolderPath.Trim(new Char[] { '\\' });
                orginalfolderPath = orginalfolderPath.Replace("IPMRoot\\", "").Trim();
                if (m_objBatchOSTManager.m_FolderList.ContainsKey(orginalfolderPath))
                {
                    objMainFolder = m_objBatchOSTManager.m_FolderList[orginalfolderPath];
                }
                CreateParams f_ObjCreateParam = new CreateParams();
                f_ObjCreateParam.TempStorageFolderPath = MessageClass.TempPath;
                f_ObjCreateParam.objGenericMsgItem = objTaskItem;
                if (m_bIsMerge)
                {
                    if (m_MailBoxName.ToLower().Contains(".pst"))
                    {
                        // In PST there are two main folder
                        // Top of Personal Folders & Top of Outlook Data file, so here we clean it to add as sub folder.
                        string PST_HEADER = "Top of Personal Folders";
                        string PST_HEADER_NEW = "Top of Outlook data file";
                        // The header is cut from the shared Folder object, so only the first task
                        // of each folder sees the full path. A folder left as "\\" makes the
                        // handler return without writing.
                        if (objMainFolder.m_folderPath.Contains(PST_HEADER))
                        {
                            int PST_length = PST_HEADER.Length;
                            int PST_end_index = objMainFolder.m_folderPath.IndexOf(PST_HEADER) + PST_length;

                            objMainFolder.m_folderPath = objMainFolder.m_folderPath.Substring(PST_end_index);
                            if (objMainFolder.m_folderPath.Equals("\\")) return;
                        }
                        else if (objMainFolder.m_folderPath.Contains(PST_HEADER_NEW))
                        {
                            int PST_length = PST_HEADER_NEW.Length;
                            int PST_end_index = objMainFolder.m_folderPath.IndexOf(PST_HEADER_NEW) + PST_length;

                            objMainFolder.m_folderPath = objMainFolder.m_folderPath.Substring(PST_end_index);
                            if (objMainFolder.m_folderPath.Equals("\\")) return;
                        }
                    }
                    if (m_MailBoxName.ToLower().Contains(".ost"))
                    {
                        string OST_HEADER = "IPMRoot";
                        // For OST, cutting "IPMRoot" from "\\IPMRoot\\Tasks" leaves "\\Tasks".
                        if (objMainFolder.m_folderPath.Contains(OST_HEADER))
                        {
                            int OST_length = OST_HEADER.Length;
                            int OST_end_index = objMainFolder.m_folderPath.IndexOf(OST_HEADER) + OST_length;
                            objMainFolder.m_folderPath = objMainFolder.m_folderPath.Substring(OST_end_index);
                            if (objMainFolder.m_folderPath.Equals("\\")) return;
                        }
                    }
                    // Without the main form's removal flag, the merged task goes straight to the
                    // writer in the final else.
                    if (m_objMainForm.m_removeDuplicateFlag)
                    {
                        if (MessageClass.IsAllDuplicate && MessageClass.Task)
                        {
                            if (MessageClass.Task)
                            {
                                // Counts from the counting pass decide first, and
                                // IsTaskDuplicateByCount is called only when those counts exist.
                                bool hasPreCount = m_TaskDupCounts.Count > 0;
                                bool isDupByCount = hasPreCount && IsTaskDuplicateByCount(objTaskItem);
                                if (hasPreCount && isDupByCount)
                                {
                                    CheckAndProcessAllTaskDuplicates(objMainFolder, objTaskItem, f_ObjCreateParam, orginalfolderPath);
                                }
                                else
                                {
                                    // With counts present this value is true, because duplicates
                                    // were handled above. Without counts, the key check records
                                    // the task and returns whether it was new.
                                    bool isNotDuplicateTaskItem = hasPreCount ? !isDupByCount : removeDuplicateTaskItemsCheck(objTaskItem);
                                    if (isNotDuplicateTaskItem)
                                    {
                                        f_ObjCreateParam.objGenericMsgItem = objTaskItem;
                                        if (m_IWriterObj != null)
                                        {
                                            // flagTaskReport is cleared for a task that is written
                                            // normally.
                                            flagTaskReport = false;
                                            m_IWriterObj.AddItem(objMainFolder, f_ObjCreateParam);
                                        }
                                    }
                                    else
                                    {
                                        CheckAndProcessAllTaskDuplicates(objMainFolder, objTaskItem, f_ObjCreateParam, orginalfolderPath);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (!MessageClass.IsAllDuplicate && MessageClass.Task)
                            {
                                if (MessageClass.Task)
                                {
                                    // Outside all-duplicate mode the first task with a given key
                                    // is written, and later ones go to the duplicate handler.
                                    bool isNotDuplicateTaskItem = removeDuplicateTaskItemsCheck(objTaskItem);
                                    if (isNotDuplicateTaskItem)
                                    {
                                        f_ObjCreateParam.objGenericMsgItem = objTaskItem;
                                        if (m_IWriterObj != null)
                                        {
                                            flagTaskReport = false;
                                            m_IWriterObj.AddItem(objMainFolder, f_ObjCreateParam);
                                        }
                                    }
                                    else
                                    {
                                        CheckAndProcessAllTaskDuplicates(objMainFolder, objTaskItem, f_ObjCreateParam, orginalfolderPath);
                                    }
                                }
                            }
                            else
                            {
                                // Task duplicate checks are off, so the task is written as it is.
                                if (m_IWriterObj != null) m_IWriterObj.AddItem(objMainFolder, f_ObjCreateParam);
                            }
                        }
                    }
                    else
                    {
                        if (m_IWriterObj != null) m_IWriterObj.AddItem(objMainFolder, f_ObjCreateParam);
                    }
                }
                else if (m_bJoin)
                {
                    // Join writes the task with no header cleanup or duplicate checks.
                    if (m_IWriterObj != null) m_IWriterObj.AddItem(objMainFolder, f_ObjCreateParam);
                }
                    }
                }
            }
            catch (Exception objException)
            {
                // Exceptions from any step above are logged, and the handler returns.
                m_objLogFile.Error(CLASS_NAME + " ->" + CURRENT_METHOD, objException);
            }
        }

        #endregion OST_MERGE

        #endregion METHOD
        }
}
