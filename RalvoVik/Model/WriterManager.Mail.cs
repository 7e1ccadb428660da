/*
 * Writes each mail item found in a source mailbox to the chosen output: through the writer object
 * (ConvertOstToPst, in merge or join mode), as a PDF, or as an EML file. Duplicate removal builds
 * a key string from the mail fields enabled in MessageClass flags and looks it up in
 * m_DupItemsDataTable. A new key is stored and the mail is written. A key already present marks a
 * duplicate, which is either counted or passed to CheckAndProcessAllMailDuplicates; that method
 * adds a report row and applies the selected action. The PDF and EML paths map the mail's folder
 * path under m_strFinalPath, pick a file name from the naming convention, and append "(n)" until
 * the name is free. m_FolderDuplicateCnt, m_FolderDuplicateCntGridV, flagMailReport, m_iMailCount
 * and m_FinalFolderPath are shared across calls, so mails must be processed one after another.
 */
using CDT;
using CDT.MessagingHelper;
using CDT.Reader;
using CDT.SysMessagingItems;
using CDT.Writer;
using log4net;
using SysFramework.Tools;
using RalvoVik.Classes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CreateParams = CDT.Writer.CreateParams;
namespace RalvoVik.Model
{
   public partial class WriterManager
    {
        /// <summary>
        /// Entry point for writing one mail in merge or join mode. The argument is cast before the
        /// try block, so an object that is not a Mail throws straight to the caller, and the
        /// finally block does not run. When neither m_bIsMerge nor m_bJoin is set, nothing is
        /// written, but the temporary EML file is still deleted.
        /// </summary>
        public void ConvertOstToPst(object p_MailFound)
        {
            Folder objfolderTo = null;
            Mail f_objMail = (Mail)p_MailFound;
            try
            {
                // During the counting pass (m_IsMailDupCountPass with all-copies mail duplicate
                // removal), the mail is only handed to CountMailDuplicate and nothing is written.
                // The return still runs the finally block, so the temporary EML file is removed.
                if (m_objMainForm.m_removeDuplicateFlag && MessageClass.Mail && m_IsMailDupCountPass && MessageClass.IsAllDuplicate)
                {
                    if (m_objMainForm != null)
                        m_objMainForm.SetDuplicateSpinnerVisible(true);

                    CountMailDuplicate(f_objMail);
                    return;
                }

                if (m_objMainForm != null)
                    m_objMainForm.SetDuplicateSpinnerVisible(false);

                // Normalises the source path to the key used by m_FolderList. Example:
                // "\IPMRoot\Inbox\" trims to "IPMRoot\Inbox", and removing "IPMRoot\" leaves
                // "Inbox". Replace removes every occurrence, not only the leading one.
                string folderpath = f_objMail.FolderPath.Trim(new char[] { '\\' }); // removing 1st & last '\'
                folderpath = folderpath.Replace("IPMRoot\\", "").Trim();

                // With no entry for the path, objfolderTo stays null and is passed as null to
                // AddItem in the branches below.
                if (m_objBatchOSTManager.m_FolderList.ContainsKey(folderpath))
                {
                    objfolderTo = m_objBatchOSTManager.m_FolderList[folderpath];
                }

                // One CreateParams is built per mail and reused by whichever branch writes it,
                // including the duplicate actions that receive it as f_ObjCreateParam.
                CreateParams objCrtPrm = new CreateParams();
                objCrtPrm.TempStorageFolderPath = MessageClass.TempPath;
                objCrtPrm.objGenericMsgItem = f_objMail;
                if (m_bIsMerge)
                {
                    #region Merge

                    // For a PST mailbox, everything up to and including the root label is cut from
                    // the target folder's m_folderPath. The Folder object itself is changed, so
                    // later mails for the same folder see the shortened path and no longer match.
                    // Example: "\Top of Personal Folders\Inbox" becomes "\Inbox". A result of
                    // exactly "\" means the mail sits in the root itself, and it is skipped.
                    if (m_MailBoxName.ToLower().Contains(".pst"))
                    {
                        var strTopOfPersonalFolder = "Top of Personal Folders";
                        var strTopOfPersonalFolder2013 = "Top of Outlook data file";

                        if (objfolderTo.m_folderPath.Contains(strTopOfPersonalFolder))
                        {
                            int len = strTopOfPersonalFolder.Length;
                            int indexOf = objfolderTo.m_folderPath.IndexOf(strTopOfPersonalFolder) + len;
                            objfolderTo.m_folderPath = objfolderTo.m_folderPath.Substring(indexOf);

                            if (objfolderTo.m_folderPath.Equals("\\"))
                                return;
                        }
                        else if (objfolderTo.m_folderPath.Contains(strTopOfPersonalFolder2013))
                        {
                            int len = strTopOfPersonalFolder2013.Length;
                            int indexOf = objfolderTo.m_folderPath.IndexOf(strTopOfPersonalFolder2013) + len;
                            objfolderTo.m_folderPath = objfolderTo.m_folderPath.Substring(indexOf);

                            if (objfolderTo.m_folderPath.Equals("\\"))
                                return;
                        }
                    }
                    // This is a separate if, not an else, so a mailbox name containing both ".pst"
                    // and ".ost" goes through both strippings. Example: "\IPMRoot\Sent" becomes
                    // "\Sent".
                    if (m_MailBoxName.ToLower().Contains(".ost"))
                    {
                        var strOst = "IPMRoot";
                        if (objfolderTo.m_folderPath.Contains(strOst))
                        {
                            int len = strOst.Length;
                            int indexOf = objfolderTo.m_folderPath.IndexOf(strOst) + len;
                            objfolderTo.m_folderPath = objfolderTo.m_folderPath.Substring(indexOf);

                            if (objfolderTo.m_folderPath.Equals("\\"))
                                return;
                        }
                    }

                    // With duplicate removal on, there are two modes. All-copies mode
                    // (IsAllDuplicate) treats every repeat of a key, and also any mail counted as
                    // duplicate in the counting pass, as a duplicate. Keep-one mode writes the
                    // first copy and routes later ones.
                    if (m_objMainForm.m_removeDuplicateFlag)
                    {
                        if (MessageClass.IsAllDuplicate && MessageClass.Mail)
                        {
                            if (MessageClass.Mail)
                            {
                                // A non-empty m_MailDupCounts means the counting pass ran. Its
                                // verdict then replaces the key lookup, and m_DupItemsDataTable is
                                // not consulted at all.
                                bool hasMailCounts = m_MailDupCounts.Count > 0;
                                bool isCountDuplicate = hasMailCounts && IsMailDuplicateByCount(f_objMail);

                                // A mail that the counts mark as duplicate goes to the duplicate
                                // action and returns, so it is never written as a normal item.
                                if (hasMailCounts && isCountDuplicate)
                                {
                                    CheckAndProcessAllMailDuplicates(objfolderTo, f_objMail, objCrtPrm, folderpath);
                                    return;
                                }

                                // When counts exist and the mail got this far, isCountDuplicate is
                                // false, so shouldAdd is true. The table lookup only runs when no
                                // counts were collected.
                                bool shouldAdd = hasMailCounts
                                    ? !isCountDuplicate
                                    : removeDuplicateMailItemsCheckForAllCopy(f_objMail);

                                if (shouldAdd)
                                {
                                    objCrtPrm.objGenericMsgItem = f_objMail;
                                    if (m_IWriterObj != null)
                                    {
                                        // Cleared before a normal write, and set to true in
                                        // CheckAndProcessAllMailDuplicates before a duplicate
                                        // write. This tells which kind of item was written last.
                                        flagMailReport = false;
                                        m_IWriterObj.AddItem(objfolderTo, objCrtPrm);
                                    }
                                }
                                else
                                {
                                    CheckAndProcessAllMailDuplicates(objfolderTo, f_objMail, objCrtPrm, folderpath);
                                }
                            }
                        }
                        else
                        {
                            // Keep-one mode: removeDuplicateMailItemsCheck stores the first key it
                            // sees and returns true only for that first mail, so each later copy
                            // goes to the duplicate action.
                            if (!MessageClass.IsAllDuplicate && MessageClass.Mail)
                            {
                                if (MessageClass.Mail)
                                {
                                    bool addMailItem = removeDuplicateMailItemsCheck(f_objMail);
                                    if (addMailItem)
                                    {
                                        objCrtPrm.objGenericMsgItem = f_objMail;
                                        if (m_IWriterObj != null)
                                        {
                                            flagMailReport = false;
                                            m_IWriterObj.AddItem(objfolderTo, objCrtPrm);
                                        }
                                    }
                                    else
                                    {
                                        CheckAndProcessAllMailDuplicates(objfolderTo, f_objMail, objCrtPrm, folderpath);
                                    }
                                }
                            }
                            else
                            {
                                // Reached when MessageClass.Mail is false, that is, when mail
                                // items are not part of duplicate checking. The mail is then
                                // written without any check.
                                objCrtPrm.objGenericMsgItem = f_objMail;
                                if (m_IWriterObj != null)
                                    m_IWriterObj.AddItem(objfolderTo, objCrtPrm);
                            }
                        }

                    }
                    else
                    {
                        objCrtPrm.objGenericMsgItem = f_objMail;
                        // The add-tab merge leaves out, and counts, the mails that its own criteria find again.
                        if (m_bRemoveDuplicates && mergeMailItems(objfolderTo, f_objMail))
                            m_objBatchOSTManager.updateDuplicateCount(++m_FolderDuplicateCntGridV, m_MailBoxName);
                        else if (m_IWriterObj != null)
                            m_IWriterObj.AddItem(objfolderTo, objCrtPrm);
                    }
                    #endregion

                }
                else if (m_bJoin)
                {
                    // Join mode counts duplicates but writes no report row and applies no action.
                    // Count-marked duplicates go to RecordMailDuplicate and return.
                    if (m_objMainForm.m_removeDuplicateFlag)
                    {
                        bool hasMailCounts = m_MailDupCounts.Count > 0;
                        bool isCountDuplicate = hasMailCounts && IsMailDuplicateByCount(f_objMail);

                        if (hasMailCounts && isCountDuplicate)
                        {
                            RecordMailDuplicate(objfolderTo, f_objMail, "ConvertOstToPst");
                            return;
                        }

                        bool shouldAdd = hasMailCounts
                            ? !isCountDuplicate
                            : removeDuplicateMailItemsCheck(f_objMail);

                        if (shouldAdd)
                        {
                            if (m_IWriterObj != null)
                                m_IWriterObj.AddItem(objfolderTo, objCrtPrm);
                        }
                        else
                        {
                            // Both counters go up together. Only the grid counter is passed on,
                            // with the mailbox name, to refresh the displayed duplicate count.
                            m_FolderDuplicateCnt++;
                            m_FolderDuplicateCntGridV++;
                            m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                        }
                    }
                    else
                    {
                        // Without duplicate removal, every mail in join mode is written.
                        if (m_IWriterObj != null)
                            m_IWriterObj.AddItem(objfolderTo, objCrtPrm);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so the caller goes on with the next mail. A
                // failed write is not reported back.
                m_objLogFile.Error(CLASS_NAME + " ->" + "ConvertOstToPst", ex);
            }
            finally
            {
                // Runs on every exit, including the early returns and exceptions, so the temporary
                // EML file of this mail never outlives the call.
                if (!string.IsNullOrEmpty(f_objMail.m_strEMLFilePath))
                {
                    if (File.Exists(f_objMail.m_strEMLFilePath))
                        File.Delete(f_objMail.m_strEMLFilePath);
                }
            }
        }

        /// <summary>
        /// Handles one mail already judged a duplicate. First it adds a row to the duplicate
        /// report, creating the report on first use. Then it applies the action named by
        /// MessageClass.ActionOptionSelected. Each "all copies" option and its "keep one copy"
        /// partner are handled alike here, because which copy counts as duplicate is decided by the
        /// caller. The option strings are compared with exact, case-sensitive Equals. An unmatched
        /// option adds only the report row, with no count and no write.
        /// </summary>
        private void CheckAndProcessAllMailDuplicates(Folder objFolder, Mail f_objMail, CreateParams f_ObjCreateParam, string folderpath)
        {
            string functionname = "CheckAndProcessAllMailDuplicates";
            try
            {
                // The report row is skipped when the folder or mail is null. The inner catch keeps
                // a report failure from blocking the action below.
                if (objFolder != null && f_objMail != null)
                {
                    try
                    {
                        if (m_objBatchOSTManager.DuplicateItemsReport == null)
                        {
                            // The report is created lazily for the first duplicate. It is built
                            // from the source file name and the report destination chosen on the
                            // main form.
                            m_objBatchOSTManager.InitializeDuplicateItemsReport(m_objBatchOSTManager.m_SourceFilename, m_objMainForm.m_ReportDestPath);
                        }

                        List<string> rowData = new List<string>();
                        rowData.Add(objFolder.m_strMailboxName);
                        rowData.Add(objFolder.m_folderPath);
                        // Commas in the subject become spaces and the result is trimmed. A null
                        // Subject throws here, which the inner catch logs, and the row is lost.
                        rowData.Add(f_objMail.Subject.Replace(',',' ').Trim());
                        rowData.Add(f_objMail.SenderEmailAddress);
                        m_objBatchOSTManager.m_obj_duplicateReport.AddDetails(m_objBatchOSTManager.DuplicateItemsReport,rowData);
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Error(CLASS_NAME + " ->" + functionname, ex);
                    }
                }

                // Permanent delete writes nothing. The duplicate is only counted, so it is simply
                // absent from the output.
                if (MessageClass.ActionOptionSelected.Equals("Permanently Delete all duplicate copies") || MessageClass.ActionOptionSelected.Equals("Permanently Delete duplicates & keep one copy"))
                {
                    flagMailReport = true;
                    m_FolderDuplicateCnt++;
                    m_FolderDuplicateCntGridV++;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                }

                if (MessageClass.ActionOptionSelected.Equals("Move all duplicate copies to Deleted Items") ||
                         MessageClass.ActionOptionSelected.Equals("Move duplicates to Deleted Items & keep one copy"))
                {
                    // The mail is written to the folder named by
                    // MessageClass.DeletedItemsFolderName, as resolved by
                    // returnDeletedItemsFolderObj from the current target folder.
                    objFolder = returnDeletedItemsFolderObj(objFolder, MessageClass.DeletedItemsFolderName);
                    f_ObjCreateParam.objGenericMsgItem = f_objMail;
                    if (m_IWriterObj != null)
                    {
                        flagMailReport = true;
                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                    }
                    m_FolderDuplicateCnt++;
                    m_FolderDuplicateCntGridV++;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                }

                if (MessageClass.ActionOptionSelected.Equals("Move all duplicate copies to selected folder") ||
                         MessageClass.ActionOptionSelected.Equals("Move duplicates to selected folder & keep one copy"))
                {
                    // The mail is written to the folder that returnNewFolderObject returns for the
                    // current target folder and the normalised source path.
                    objFolder = returnNewFolderObject(objFolder, folderpath);
                    f_ObjCreateParam.objGenericMsgItem = f_objMail;
                    if (m_IWriterObj != null)
                    {
                        flagMailReport = true;
                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                    }
                    m_FolderDuplicateCnt++;
                    m_FolderDuplicateCntGridV++;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                }

                if (MessageClass.ActionOptionSelected.Equals("Put flag all duplicate copies") ||
                         MessageClass.ActionOptionSelected.Equals("Put flag duplicates & keep one copy"))
                {
                    // Flag actions write the duplicate back into its own folder with a blue flag,
                    // unread, and due today.
                    f_objMail.FlagStatus = OlFlagStatus.olFlagMarked;
                    f_objMail.FlagIcon = OlFlagIcon.olBlue;
                    f_objMail.UnRead = true;
                    f_objMail.FlagDueBy = DateTime.Today;
                    // Clears any start date so that only the due date is set on the flag.
                    f_objMail.FlagStartBy = null;
                    f_ObjCreateParam.objGenericMsgItem = f_objMail;
                    if (m_IWriterObj != null)
                    {
                        flagMailReport = true;
                        m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                    }
                    m_FolderDuplicateCnt++;
                    m_FolderDuplicateCntGridV++;
                    m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                }

                // The expiry time is set to the moment of processing, and the mail is written back
                // into its own target folder. Failures here are logged by the inner catch and skip
                // the count.
                if (MessageClass.ActionOptionSelected.Equals("Mark all duplicate copies as expired") || MessageClass.ActionOptionSelected.Equals("Mark duplicates as expired & keep one copy"))
                {
                    try
                    {
                        f_objMail.ExpiryTime = System.DateTime.Now;
                        f_ObjCreateParam.objGenericMsgItem = f_objMail;
                        if (m_IWriterObj != null)
                        {
                            flagMailReport = true;
                            m_IWriterObj.AddItem(objFolder, f_ObjCreateParam);
                        }
                        m_FolderDuplicateCnt++;
                        m_FolderDuplicateCntGridV++;
                        m_objBatchOSTManager.updateDuplicateCount(m_FolderDuplicateCntGridV, m_MailBoxName);
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Error(CLASS_NAME + " ->" + functionname, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + functionname, ex);
            }
        }

        /// <summary>
        /// Keep-one duplicate check. It builds a key from a scope prefix plus each enabled field,
        /// in a fixed order, and uses placeholder words for empty fields. It returns true, and
        /// stores the key, for the first mail with that key, and false for every later one. A key
        /// that holds nothing but the prefix, or the prefix plus a single placeholder or "0",
        /// returns true without being stored, so such mails are always kept.
        /// </summary>
        bool removeDuplicateMailItemsCheck(Mail p_Mail)
        {
            bool AddMailItem = false;
            string f_strMail_To = "";
            string f_strMail_Subject = "";
            string strMessageHashText = "";
            string f_strMail_datetime = "";
            string f_strRecipient_email = "";
            string f_strMail_datetime2 = "";
            string f_strMail_From = "";
            string f_strMail_CC = "";
            string f_str_mailbilling_information = "";
            string f_str_mailtransport_header_details = "";
            string strsendername = "";
            string strinternetid = "";
            string f_strMail_BCC = "";
            string strcombined = "";
            string _strRootLocation = "";


            string _strCompareID = "";
            // Across-folders mode uses only the first path segment as the prefix, so mails
            // anywhere under one root can match each other. Example: "\Root\Inbox" becomes
            // "Root\Inbox", which splits to ["Root","Inbox"] and gives "Root". A single-segment
            // path leaves the prefix empty.
            if (MessageClass.AccrossFolders)
            {
                if (!string.IsNullOrEmpty(p_Mail.FolderPath))
                {
                    string strpath = p_Mail.FolderPath.TrimStart(new char[] { '\\' });

                    string[] strarray = strpath.Split(new char[] { '\\' });


                    if (strarray.Length > 1)
                    {
                        _strRootLocation = strarray[0];
                        strcombined = _strRootLocation;
                    }
                }
            }
            else
            {
                // Otherwise the whole trimmed folder path is the prefix, so duplicates only match
                // within the same folder.
                strcombined = p_Mail.FolderPath.Trim();
            }

            if (MessageClass.Mail_Subject)
            {
                if (!string.IsNullOrEmpty(p_Mail.Subject))
                {
                    f_strMail_Subject = p_Mail.Subject.Trim();
                    strcombined = strcombined + f_strMail_Subject;
                }
                else
                {
                    // Placeholders keep an empty field from vanishing from the key. The final
                    // check also relies on them to spot keys that carry no real data.
                    f_strMail_Subject = "mailsubject";
                    strcombined = strcombined + f_strMail_Subject;
                }
            }

            if (MessageClass.Mail_body)
            {
                // The plain body is preferred, and the HTML body is the fallback. Spaces are
                // removed before hashing, so mails that differ only in spaces hash alike. With
                // both bodies empty, nothing is added.
                if (string.IsNullOrEmpty(p_Mail.Body))
                {
                    strMessageHashText = "";

                    if (!string.IsNullOrEmpty(p_Mail.HTMLBody))
                    {
                        strMessageHashText = createMD5Hash(p_Mail.HTMLBody.Trim().Replace(" ", string.Empty));
                    }
                    else
                        strMessageHashText = "";
                }
                else
                {
                    strMessageHashText = createMD5Hash(p_Mail.Body.Trim().Replace(" ", string.Empty));
                }



                strcombined = strcombined + strMessageHashText;
            }

            if (MessageClass.Mail_To)
            {
                if (!string.IsNullOrEmpty(p_Mail.To))
                {
                    f_strMail_To = p_Mail.To.Trim();
                    strcombined = strcombined + f_strMail_To;
                }
                else
                {
                    f_strMail_To = "mailTo";
                    strcombined = strcombined + f_strMail_To;
                }
            }

            if (MessageClass.Mail_From)
            {
                if (!string.IsNullOrEmpty(p_Mail.SenderEmailAddress))
                {
                    f_strMail_From = p_Mail.SenderEmailAddress.Trim();
                    strcombined = strcombined + f_strMail_From;
                }
                else
                {
                    f_strMail_From = "mailForm";
                    strcombined = strcombined + f_strMail_From;
                }
            }

            if (MessageClass.Mail_CC)
            {
                if (!string.IsNullOrEmpty(p_Mail.CC))
                {
                    f_strMail_CC = p_Mail.CC.Trim();
                    strcombined = strcombined + f_strMail_CC;
                }
                else
                {
                    f_strMail_CC = "mailCc";
                    strcombined = strcombined + f_strMail_CC;
                }
            }

            if (MessageClass.Mail_Attachment)
            {
                try
                {
                    if (p_Mail.Attachments != null && p_Mail.Attachments.Count > 0)
                    {
                        // Adds the attachment count, then the non-empty file names joined by "-".
                        // Example: two attachments "a.pdf" and "b.doc" add "2a.pdf-b.doc". No
                        // attachments add "0". Any exception is swallowed, leaving whatever was
                        // already appended.
                        strcombined = strcombined + p_Mail.Attachments.Count.ToString();

                        for (int j = 0; j < p_Mail.Attachments.Count; j++)
                        {
                            Attachment at = (Attachment)p_Mail.Attachments[j];

                            if (!string.IsNullOrEmpty(at.FileName))
                            {
                                strcombined = strcombined + at.FileName + "-";
                            }
                        }
                        // TrimEnd removes trailing "-" from the whole key, which includes a dash
                        // that ends the last file name itself.
                        strcombined = strcombined.TrimEnd(new char[] { '-' });
                    }
                    else
                    {
                        strcombined = strcombined + "0";
                        strcombined = strcombined.Trim();
                    }
                }
                catch (Exception)
                {
                }
            }

            if (MessageClass.Mail_SenderName)
            {
                if (!string.IsNullOrEmpty(p_Mail.SenderName))
                {
                    strsendername = p_Mail.SenderName.Trim();
                    strcombined = strcombined + strsendername;
                }
                else
                {
                    strsendername = "mailsendername";
                    strcombined = strcombined + strsendername;
                }
            }

            if (MessageClass.Mail_InternetMsgId)
            {
                if (!string.IsNullOrEmpty(p_Mail.InternetMessageID))
                {
                    strinternetid = p_Mail.InternetMessageID.Trim();
                    strcombined = strcombined + strinternetid;
                }
                else
                {
                    strinternetid = "mailinternetid";
                    strcombined = strcombined + strinternetid;
                }
            }

            if (MessageClass.Mail_SendDateTime)
            {

                if (p_Mail.SentOn != null)
                {
                    // Example: a mail sent at 14:07:09 on 5 March 2020 adds "2020-03-05 14:07:09".
                    f_strMail_datetime = createDateTime(p_Mail.SentOn.Day, p_Mail.SentOn.Month, p_Mail.SentOn.Second, p_Mail.SentOn.Minute, p_Mail.SentOn.Hour, p_Mail.SentOn.Year);
                }
                else
                {
                    f_strMail_datetime = "";
                }
                strcombined = strcombined + f_strMail_datetime;
            }

            if (MessageClass.Mail_BCC)
            {
                if (!string.IsNullOrEmpty(p_Mail.BCC))
                {
                    f_strMail_BCC = p_Mail.BCC.Trim();
                    strcombined = strcombined + f_strMail_BCC;
                }
                else
                {
                    f_strMail_BCC = "mailbcc";
                    strcombined = strcombined + f_strMail_BCC;
                }
            }

            if (MessageClass.Mail_Recipient_name)
            {
                // This flag adds the received time, formatted through createDateTime in the same
                // way as the sent time.
                if (p_Mail.ReceivedDateTime != null)
                {
                    f_strMail_datetime2 = createDateTime(p_Mail.ReceivedDateTime.Day, p_Mail.ReceivedDateTime.Month, p_Mail.ReceivedDateTime.Second, p_Mail.ReceivedDateTime.Minute, p_Mail.ReceivedDateTime.Hour, p_Mail.ReceivedDateTime.Year);

                }
                else
                {
                    f_strMail_datetime2 = "";
                }
                strcombined = strcombined + f_strMail_datetime2;
            }

            // Sender address is added here a second time if both this flag and Mail_From are set.
            if (MessageClass.Mail_SenderEmail)
            {
                if (!string.IsNullOrEmpty(p_Mail.SenderEmailAddress))
                {
                    f_strRecipient_email = p_Mail.SenderEmailAddress.Trim();
                    strcombined = strcombined + f_strRecipient_email;
                }
                else
                {
                    f_strRecipient_email = "mailSenderemailid";
                    strcombined = strcombined + f_strRecipient_email;
                }
            }

            if (MessageClass.Mail_TransportMsgHeader)
            {
                if (!string.IsNullOrEmpty(p_Mail.TransportMessageHeader))
                {
                    f_str_mailtransport_header_details = p_Mail.TransportMessageHeader.Trim();
                    strcombined = strcombined + f_str_mailtransport_header_details;
                }
                else
                {
                    f_str_mailtransport_header_details = "mailTransportheader";
                    strcombined = strcombined + f_str_mailtransport_header_details;
                }
            }

            if (MessageClass.Mail_BillingInformation)
            {
                if (!string.IsNullOrEmpty(p_Mail.BillingInformation))
                {
                    f_str_mailbilling_information = p_Mail.BillingInformation.Trim();
                    strcombined = strcombined + f_str_mailbilling_information;
                }
                else
                {
                    f_str_mailbilling_information = "mailbillinfor";
                    strcombined = strcombined + f_str_mailbilling_information;
                }
            }

            // Returns true (keep, store nothing) when the key equals the prefix alone, the prefix
            // plus "0", or the prefix plus exactly one placeholder. Example: only the subject is
            // selected, the subject is empty and the prefix is "Root", giving "Rootmailsubject",
            // so the mail is kept. The "mailSenderemailid" test sits outside the negation but has
            // the same effect.
            if (MessageClass.AccrossFolders)
            {
                if (!(!strcombined.Equals(_strRootLocation) && !strcombined.Equals(_strRootLocation + "0") && !strcombined.Equals(_strRootLocation + "mailTransportheader") && !strcombined.Equals(_strRootLocation + "mailsubject") &&
                    !strcombined.Equals(_strRootLocation + "mailTo") && !strcombined.Equals(_strRootLocation + "mailForm") && !strcombined.Equals(_strRootLocation + "mailCc") && !strcombined.Equals(_strRootLocation + "mailsendername") &&
                    !strcombined.Equals(_strRootLocation + "mailbillinfor") && !strcombined.Equals(_strRootLocation + "mailinternetid") && !strcombined.Equals(_strRootLocation + "mailbcc")) || strcombined.Equals(_strRootLocation + "mailSenderemailid"))
                {
                    return true;
                }
            }
            else
            {
                // The same test as above, with the trimmed full folder path as the prefix.
                if (!(!strcombined.Equals(p_Mail.FolderPath.Trim()) && !strcombined.Equals(p_Mail.FolderPath.Trim() + "0") && !strcombined.Equals(p_Mail.FolderPath.Trim() + "mailTransportheader") && !strcombined.Equals(p_Mail.FolderPath.Trim() + "mailsubject") &&
                    !strcombined.Equals(p_Mail.FolderPath.Trim() + "mailTo") && !strcombined.Equals(p_Mail.FolderPath.Trim() + "mailForm") && !strcombined.Equals(p_Mail.FolderPath.Trim() + "mailCc") && !strcombined.Equals(p_Mail.FolderPath.Trim() + "mailsendername") &&
                    !strcombined.Equals(p_Mail.FolderPath.Trim() + "mailbillinfor") && !strcombined.Equals(p_Mail.FolderPath.Trim() + "mailinternetid") && !strcombined.Equals(p_Mail.FolderPath.Trim() + "mailbcc")) || strcombined.Equals(p_Mail.FolderPath.Trim() + "mailSenderemailid"))
                {
                    return true;
                }
            }


            // The unescaped key is kept for storing. The escaped copy is only for the filter
            // expression.
            _strCompareID = strcombined;

            // Single quotes are doubled so the key is a valid DataTable.Select string literal.
            // Example: O'Neil becomes O''Neil.
            strcombined = strcombined.Replace("'", "''");
            System.Data.DataRow[] f_rows = m_DupItemsDataTable.Select("DuplicateStr='" + strcombined + "'");

            if (f_rows.Length < 1)
            {

                // An empty key is never stored and leaves the result false.
                if (!string.IsNullOrEmpty(strcombined))
                {
                    System.Data.DataRow newRow = m_DupItemsDataTable.NewRow();
                    // The key is stored in the first column of the row, so later lookups for the
                    // same key find it and report a duplicate.
                    newRow[0] = _strCompareID;
                    m_DupItemsDataTable.Rows.Add(newRow);
                    AddMailItem = true;

                }
            }
            else
            {
                AddMailItem = false;
            }
            return AddMailItem;
        }

        /// <summary>
        /// All-copies duplicate check on the same m_DupItemsDataTable as
        /// removeDuplicateMailItemsCheck, with the key built by TryBuildMailDuplicateKey. When no
        /// key can be built, the mail is kept without storing anything. Otherwise the first mail
        /// with a key returns true and stores the key, and later ones return false.
        /// </summary>
        bool removeDuplicateMailItemsCheckForAllCopy(Mail p_Mail)
        {
            bool AddMailItem = false;
            string duplicateKey = "";

            if (!TryBuildMailDuplicateKey(p_Mail, out duplicateKey))
                return true;

            // Single quotes are doubled for the Select literal, and the unescaped key is what gets
            // stored.
            string forSearch = duplicateKey.Replace("'", "''");
            System.Data.DataRow[] f_rows = m_DupItemsDataTable.Select("DuplicateStr='" + forSearch + "'");

            if (f_rows.Length < 1)
            {

                if (!string.IsNullOrEmpty(forSearch))
                {
                    System.Data.DataRow newRow = m_DupItemsDataTable.NewRow();
                    newRow[0] = duplicateKey;
                    m_DupItemsDataTable.Rows.Add(newRow);
                    AddMailItem = true;

                }
            }
            else
            {
                AddMailItem = false;
            }
            return AddMailItem;
        }

        /// <summary>
        /// Pads each part to two digits and returns "yyyy-MM-dd HH:mm:ss", so items at different
        /// times of one day get different keys. Example: day 5, month 3, year 2020, 14:07:09 gives
        /// "2020-03-05 14:07:09". On any exception it returns an empty string.
        /// </summary>
        private string createDateTime(int p_iDay, int p_iMonth, int p_iSec, int p_iMin, int p_iHr, int p_iYear)
        {
            int iDay = 0;
            int iMonth = 0;
            int iHr = 0;
            int iMin = 0;
            int iSec = 0;
            int icalSec = 0;
            string strSec = "";
            string strDay = "";
            string strMonth = "";
            string strHr = "";
            string strMin = "";
            string strYear = "";
            string strRetDateTime = "";
            try
            {
                iDay = p_iDay;
                iMonth = p_iMonth;
                iSec = p_iSec;
                iMin = p_iMin;
                iHr = p_iHr;
                strYear = p_iYear.ToString();

                // Positive seconds are padded to two digits. Zero seconds give "00" and lower a
                // positive minute. Example: 14:07:00 yields "14:06:00", while 14:00:00 keeps
                // minute 0.
                if (iSec > 0)
                {
                    icalSec = iSec;
                    if (icalSec < 10)
                    {
                        strSec = "0" + icalSec.ToString();
                    }
                    else
                    {
                        strSec = icalSec.ToString();
                    }
                }
                else
                {
                    icalSec = iSec;

                    if (iMin > 0)
                    {
                        // When seconds are zero the minute is lowered by one.
                        iMin--;
                    }

                    strSec = "0" + icalSec.ToString();
                }

                if (iMin < 10)
                {
                    strMin = "0" + iMin.ToString();
                }
                else
                {
                    strMin = iMin.ToString();
                }


                if (iHr < 10)
                {
                    strHr = "0" + iHr.ToString();
                }
                else
                {
                    strHr = iHr.ToString();
                }


                if (iDay < 10)
                {
                    strDay = "0" + iDay.ToString();
                }
                else
                {
                    strDay = iDay.ToString();
                }


                if (iMonth < 10)
                {
                    strMonth = "0" + iMonth.ToString();
                }
                else
                {
                    strMonth = iMonth.ToString();
                }


                StringBuilder sbRetDateTime = new StringBuilder(100);
                // Only the year is written without padding, so year 999 appears as "999".
                sbRetDateTime.AppendFormat("{0}-{1}-{2} {3}:{4}:{5}", strYear, strMonth, strDay, strHr, strMin, strSec);
                strRetDateTime = sbRetDateTime.ToString();
            }
            catch (Exception)
            {
            }
            return strRetDateTime;
        }

        /// <summary>
        /// Writes one mail as a PDF through the writer object. The output folder mirrors the mail's
        /// folder path under m_strFinalPath, and the name comes from the naming convention plus a
        /// "(n)" suffix when needed. The page settings and header options are fixed here.
        /// Exceptions are logged, and the mail is skipped.
        /// </summary>
        public void ConvertOstToPDF(Object p_MailFound)
        {
            String functionname = "ConvertOstToPDF";
            try
            {
                String strDestinationPath = null;
                String strFileNameWithoutExtension = null;
                Mail objMail = (Mail)p_MailFound;
                m_TempFolderPath = objMail.m_strFolderPath;
                Folder objFolderTo = null;
                int nAppendCnt = 1;
                if (m_FinalFolderPath == null)
                {
                    m_FinalFolderPath = m_TempFolderPath;
                }

                // Count is reset to 1 whenever this mail's folder differs from the previous
                // mail's, and m_FinalFolderPath remembers the new folder.
                if (m_TempFolderPath != m_FinalFolderPath)
                {
                    Count = 1;
                    m_FinalFolderPath = m_TempFolderPath;
                }

                SelectNamingConvention(objMail, "Mail");

                strFileNameWithoutExtension = RemoveInvalidCharsFromFileName(m_NamingConv);

                strDestinationPath = objMail.FolderPath;
                strDestinationPath = strDestinationPath.TrimStart(new char[] { '\\' });
                int length = m_MailBoxName.Length;
                // Drops the mailbox name at the start of the path. Example: "\Box\Inbox\" with
                // m_MailBoxName "Box" becomes "Box\Inbox\", then "\Inbox\", which is appended to
                // m_strFinalPath. A path shorter than the mailbox name throws, and the catch logs
                // it.
                strDestinationPath = strDestinationPath.Substring(length);


                strDestinationPath = m_strFinalPath + strDestinationPath;


                m_iMailCount++;

                // The target folder is looked up by folder ID in m_FolderInfo, and it stays null
                // when that ID is absent.
                string strFolderID = objMail.m_objMail_ID.m_objFolderID.m_strFolderID;

                if (m_objBatchOSTManager.m_FolderInfo.ContainsKey(strFolderID))
                {
                    objFolderTo = m_objBatchOSTManager.m_FolderInfo[strFolderID];
                }

                CreateParams objCrtPrm = new CreateParams();

              
                string destinationpathnew;
                destinationpathnew = strDestinationPath + strFileNameWithoutExtension + ".pdf";

                // "(1)", "(2)" and so on are tried until the name is free.
                while (File.Exists(destinationpathnew))
                {
                    destinationpathnew = strDestinationPath + strFileNameWithoutExtension + "(" + nAppendCnt.ToString() + ")" + ".pdf";
                    nAppendCnt++;
                    // m_iCount rises once per name collision, across all mails.
                    m_iCount++;
                }

                // The chosen name, including any "(n)" suffix, becomes the file name passed to the
                // writer.
                strFileNameWithoutExtension = Path.GetFileNameWithoutExtension(destinationpathnew);

                // Only for naming-convention index 7 does the name go through
                // CheckIfFilePathIsLong. That can replace it with a counter when the folder path
                // exceeds 250 characters.
                if (m_ConventionIndex == 7)
                {
                    strFileNameWithoutExtension = CheckIfFilePathIsLong(strDestinationPath, m_FinalPath, strFileNameWithoutExtension);
                }
                objCrtPrm.DestinationFileNameWithoutExtension = strFileNameWithoutExtension;

                objCrtPrm.DestinationFolderPath = strDestinationPath;
                objCrtPrm.objGenericMsgItem = objMail;
                objCrtPrm.ShortFolderPath = m_FinalPath;


                String strEMLFolderPath = objMail.m_strEMLFilePath;
                strEMLFolderPath = Path.GetDirectoryName(strEMLFolderPath);

                // A4 landscape with 2.0 margins on every side. The values are passed as strings,
                // the form PDFSettings takes them in.
                CDT.Writer.SysWriterCommon.PDFSettings objPDFSettings = new CDT.Writer.SysWriterCommon.PDFSettings();
                objPDFSettings.Top_Margin = "2.0";
                objPDFSettings.Left_Margin = "2.0";
                objPDFSettings.Bottom_Margin = "2.0";
                objPDFSettings.Right_Margin = "2.0";
                objPDFSettings.Paper_Size = "A4";
                objPDFSettings.Paper_Orientation = "Landscape";
                objPDFSettings.MIMEView = true;
                objCrtPrm.pdfPageDetails = objPDFSettings;

                objCrtPrm.TempStorageFolderPath = MessageClass.TempPath;
                objCrtPrm.ShowSubject = true;
                objCrtPrm.ShowCC = true;
                objCrtPrm.ShowDate = true;
                objCrtPrm.ShowImages = true;
                objCrtPrm.ShowReceiver = true;
                objCrtPrm.ShowAttachment = true;
                objCrtPrm.ShowRfcHeaders = true;
                // The plain Body is passed as HtmlContent.
                objCrtPrm.HtmlContent = objMail.Body;
                objCrtPrm.DestinationFileNameWithoutExtension = strFileNameWithoutExtension;
                objCrtPrm.DestinationFolderPath = strDestinationPath;
                objCrtPrm.objGenericMsgItem = objMail;

                objCrtPrm.ShortFolderPath = m_FinalPath;
                objCrtPrm.ExportMode = Export_Mode.Toal_Source_To_Multiple_Destination;


                if (m_IWriterObj != null)
                {
                    m_IWriterObj.AddItem(objFolderTo, objCrtPrm);
                }
                



                // Called after AddItem with the folder of the mail's temporary EML file.
                ProcessTempPath(strEMLFolderPath);

            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + functionname, ex);
            }
        }
        /// <summary>
        /// Writes one mail as an EML file. It maps the folder path under m_strFinalPath, makes sure
        /// the folder exists, and picks a free "(n)" name. If the temporary EML is missing, it is
        /// created first. The file is then copied to the destination, the mail count is reported,
        /// and the temporary file is deleted. A full drive triggers an alert that can retry this
        /// whole call.
        /// </summary>
        private void ConvertOstToEml(Object p_MailFound)
        {
            String functionname = "ConvertOstToEml";
            try
            {
                String strDestinationPath = null;
                String strFileNameWithoutExtension = null;
                Mail objMail = (Mail)p_MailFound;
                String strTempSourcepath = objMail.m_strEMLFilePath;
                // Folder changes are tracked with FolderPath here, whereas the PDF path uses
                // m_strFolderPath.
                m_TempFolderPath = objMail.FolderPath;
                int nAppendCnt = 1;

                if (m_FinalFolderPath == null)
                {
                    m_FinalFolderPath = m_TempFolderPath;
                }
                if (m_TempFolderPath != m_FinalFolderPath)
                {
                    Count = 1;
                    m_FinalFolderPath = m_TempFolderPath;
                }
                SelectNamingConvention(objMail, "Mail");
                strFileNameWithoutExtension = RemoveInvalidCharsFromFileName(m_NamingConv);

                strDestinationPath = objMail.FolderPath;
                strDestinationPath = strDestinationPath.TrimStart(new char[] { '\\' });
                int length = m_MailBoxName.Length;
                // Same mapping as in the PDF path. Example: "\Box\Inbox" with mailbox "Box"
                // becomes "\Inbox", which is appended to m_strFinalPath.
                strDestinationPath = strDestinationPath.Substring(length);

                strDestinationPath = m_strFinalPath + strDestinationPath;

                m_iMailCount++;
                // This result is used as the destination only when m_PathChanged is set. Otherwise
                // it is replaced below.
                String strTempDestinationpath = CheckIfFilePathIsLongEML(strDestinationPath, m_FinalPath, strFileNameWithoutExtension);

          
                if (!m_PathChanged)
                {
                    try
                    {
                        if (!System.IO.Directory.Exists(strDestinationPath))
                            System.IO.Directory.CreateDirectory(strDestinationPath);
                    }
                    catch (Exception ex)
                    {
                        // Keeps the low 16 bits of the exception's HRESULT. The codes 39 and 112
                        // show the drive-full alert, and any other error is ignored so naming goes
                        // on.
                        int dwError = System.Runtime.InteropServices.Marshal.GetHRForException(ex) & 0xFFFF;
                        if (dwError == 39 || dwError == 112)
                        {
                            // The retry only runs when the alert returns OK; the mail count is
                            // lowered first so the retried call counts the mail once, and the
                            // retried call writes the mail, so this one stops there.
                            if (SysUtil.ShowAlert(MessageClass.strAppName, "Drive Full. Please free some space ",
                              SysFramework.Tools.Choice.OkCancel,
                              SysFramework.Tools.IconType.Warning) == DialogResult.OK)
                            {
                                m_iMailCount--;
                                ConvertOstToEml(p_MailFound);
                                return;
                            }
                            else
                                m_objBatchOSTManager.StopProcess();
                        }

                    }

                    // Example: folder "C:\Out\Inbox\" and name "Hello " give
                    // "C:\Out\Inbox\Hello.EML". A collision gives "C:\Out\Inbox\Hello (1).EML",
                    // because the loop uses the untrimmed name.
                    strTempDestinationpath = strDestinationPath.TrimEnd(new char[] { '\\' }) + "\\" + strFileNameWithoutExtension.TrimEnd(new char[] { ' ' }) + ".EML";
                    while (System.IO.File.Exists(strTempDestinationpath))
                    {
                        strTempDestinationpath = Path.GetDirectoryName(strTempDestinationpath) + "\\" + strFileNameWithoutExtension + "(" + nAppendCnt.ToString() + ").EML";
                        nAppendCnt++;
                    }

                    // When the temporary EML file is missing, convertEmailItemToEml writes it,
                    // with the same path given as both source and target.
                    if (!File.Exists(objMail.m_strEMLFilePath))
                    {
                        MailManipulator objMailManipulator = new MailManipulator();
                        objMailManipulator.convertEmailItemToEml(ref objMail, strTempSourcepath, strTempSourcepath);
                    }
                    // GetValidPath makes the final choice of destination from the folder, the
                    // candidate path and m_FinalPath.
                    strTempDestinationpath = GetValidPath(strDestinationPath, strTempDestinationpath, m_FinalPath);
                }
                else
                {
                    while (System.IO.File.Exists(strTempDestinationpath))
                    {
                        strTempDestinationpath = Path.GetDirectoryName(strTempDestinationpath) + "\\" + strFileNameWithoutExtension + "(" + nAppendCnt.ToString() + ").EML";
                        nAppendCnt++;
                    }
                    if (!File.Exists(objMail.m_strEMLFilePath))
                    {
                        MailManipulator objMailManipulator = new MailManipulator();
                        objMailManipulator.convertEmailItemToEml(ref objMail, strTempSourcepath, strTempSourcepath);
                    }

                }
                try
                {
                    // File.Copy does not overwrite, so it throws if the destination already
                    // exists. m_emlfileCount counts only successful copies.
                    System.IO.File.Copy(strTempSourcepath, strTempDestinationpath);
                    m_emlfileCount++;
                }
                catch (Exception ex)
                {
                    // Same drive-full handling as above. After an OK and the retry, this call has
                    // no return, so it still goes on to the count update and the deletion below.
                    int dwError = System.Runtime.InteropServices.Marshal.GetHRForException(ex) & 0xFFFF;
                    if (dwError == 39 || dwError == 112)
                    {
                        if (SysUtil.ShowAlert(MessageClass.strAppName, "Drive Full. Please free some space ",
                           SysFramework.Tools.Choice.OkCancel,
                           SysFramework.Tools.IconType.Warning) == DialogResult.OK)
                        {
                            m_iMailCount--;
                            ConvertOstToEml(p_MailFound);
                        }
                        else
                            m_objBatchOSTManager.StopProcess();
                    }

                }
                m_objBatchOSTManager.updateMailsCount(m_iMailCount, m_MailBoxName);
                // The temporary EML is deleted after the copy, whether or not the copy succeeded.
                System.IO.File.Delete(strTempSourcepath);

            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + functionname, ex);
            }
        }

        public static string CheckIfCDTPLRequired(string f_strRootPath)
        {
            // Returns the root path unchanged.
            return f_strRootPath;
        }

        public static string GetLastCounterFromDestination(string p_FilePath)
        {
            // Returns the number of files in the folder plus one, as a string. Example: 3 files
            // give "4". A missing or unreadable folder throws to the caller.
            int iCount = 0;
            try
            {
                iCount = Directory.GetFiles(p_FilePath).Length;
                iCount++;

            }
            catch (Exception)
            {
                throw;
            }

            return iCount.ToString();
        }

        /// <summary>
        /// When the destination folder path is longer than 250 characters, the short folder path
        /// with "\CDTPL" appended is created if needed, and the file name becomes the next counter
        /// in that folder. Example: short path "D:\Out\" becomes "D:\Out\CDTPL", and with 3 files
        /// there, the name becomes "4". For shorter paths the name is returned unchanged. Errors
        /// are logged, and the name as it stood at that point is returned.
        /// </summary>
        public string CheckIfFilePathIsLong(string p_FilePath, string p_ShortFolderPath, string p_FileNameFromNamingConv)
        {
            String functionname = "CheckIfFilePathIsLong";
            try
            {
                if (p_FilePath.Length > 250)
                {
                    if (!p_ShortFolderPath.EndsWith("CDTPL"))
                    {
                        p_ShortFolderPath = p_ShortFolderPath.TrimEnd(new char[] { '\\' }) + "\\CDTPL";
                        p_FilePath = p_ShortFolderPath;
                    }
                    else
                        p_FilePath = p_ShortFolderPath;

                    if (!Directory.Exists(p_FilePath))
                        Directory.CreateDirectory(p_FilePath);

                    // The 4 allows for a four-character extension such as ".pdf". The name is cut
                    // by the overflow, and then cut by 4 more.
                    if ((p_FilePath.Length + p_FileNameFromNamingConv.Length + 4) > 250)
                    {
                        int indexlength = ((p_FilePath.Length + p_FileNameFromNamingConv.Length + 4) - 250);
                        p_FileNameFromNamingConv = p_FileNameFromNamingConv.Substring(0, p_FileNameFromNamingConv.Length - indexlength - 4);
                    }

                    // The counter replaces the name, including any shortened form from the step
                    // above.
                    p_FileNameFromNamingConv = GetLastCounterFromDestination(p_FilePath);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + functionname, ex);

            }
            return p_FileNameFromNamingConv;
        }
    }
}
