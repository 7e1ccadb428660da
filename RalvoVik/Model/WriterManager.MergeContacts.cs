/*
 * Decides whether a contact or distribution list is a duplicate within its folder. It builds a
 * comparison key from the folder path and the properties switched on by MessageClass flags, then
 * looks that key up in m_DupItemsDataTable. A key seen for the first time is stored in the table.
 * A key that already matches writes one comma-separated line to MainForm.m_strmwrFile and makes
 * the method return true. Both methods share that table, the report writer and
 * m_objBatchOSTManager.m_SrcPath, so whether an item counts as a duplicate depends on which items
 * were passed before it.
 */
using CDT.SysMessagingItems;

using System;
using System.Linq;
using System.Data;


using System.Runtime.InteropServices;
using System.Diagnostics;
using SysFramework.Tools;
using System.Windows.Forms;
using log4net;
using RalvoVik.Classes;

using CDT.Reader;

using CDT.Reader.Reader2;
using Aspose.Email;
using Redemption;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using RalvoVik.View;

namespace RalvoVik.Model
{
    public partial class WriterManager
    {
        #region Public Delegates and Events...

        public delegate void EnableOrDisableForm();

        #endregion Public Delegates and Events...

        #region Contact Item
        /// <summary>
        /// Function to Merge Given Contact Item.
        /// </summary>
        /// <param name="ObjContact"></param>
        /// <returns></returns>
        ///
        internal bool mergeContactItems(ContactItem ObjContact, Folder ObjFolder)
        {
            // The method returns true once a matching key is found, even if writing the report
            // line then fails; a new key or an exception in the outer block gives false.
            int isDuplicate = 0;
            string str_FirstName = null;
            string str_LastName = null;
            string str_EmailID = null;
            string str_EmailID2 = null;
            string str_EmailID3 = null;
            string str_IM = null;

            string str_FileAS = "";
            string str_CompanyName = "";
            string strFolderpath = null;
            // Stays true unless no selected property added anything to the key; in that case the
            // key is looked up but never stored.
            bool blnPropertyChecked = true;
            bool blnReturn = false;
            try
            {
                // Trailing backslashes are trimmed so "Top\Contacts\" and "Top\Contacts" give the
                // same key prefix.
                strFolderpath = ObjFolder.m_folderPath.TrimEnd('\\');
                string strRefValue;

                // The key starts with the folder path, so identical contacts in different folders
                // never match each other.
                strRefValue = strFolderpath;
                // Each enabled, non-empty property adds a comma and its value with single quotes
                // doubled; for folder "Top\Contacts", FirstName "Ann" and LastName "Lee" the key
                // is "Top\Contacts,Ann,Lee". A disabled or empty property adds nothing at all.
                if (MessageClass.FirstName)
                {
                    if (!(string.IsNullOrEmpty(ObjContact.FirstName)))
                    {
                        str_FirstName = ObjContact.FirstName;
                        strRefValue = strRefValue + "," + str_FirstName.Replace("'", "''");
                    }
                }
                if (MessageClass.LastName)
                {
                    if (!(string.IsNullOrEmpty(ObjContact.LastName)))
                    {
                        str_LastName = ObjContact.LastName;
                        strRefValue = strRefValue + "," + str_LastName.Replace("'", "''");
                    }
                }
                if (MessageClass.EmailID)
                {
                    if (!(string.IsNullOrEmpty(ObjContact.Email1Address)))
                    {
                        // The email addresses go into the key as returned by GetEmailIDsSorted,
                        // not as stored on the contact.
                        str_EmailID = GetEmailIDsSorted(ObjContact.Email1Address);
                        strRefValue = strRefValue + "," + str_EmailID.Replace("'", "''");
                    }
                }
                if (MessageClass.EmailID2)
                {
                    if (!(string.IsNullOrEmpty(ObjContact.Email2Address)))
                    {
                        str_EmailID2 = GetEmailIDsSorted(ObjContact.Email2Address);
                        strRefValue = strRefValue + "," + str_EmailID2.Replace("'", "''");
                    }
                }
                if (MessageClass.EmailID3)
                {
                    if (!(string.IsNullOrEmpty(ObjContact.Email3Address)))
                    {
                        str_EmailID3 = GetEmailIDsSorted(ObjContact.Email3Address);
                        strRefValue = strRefValue + "," + str_EmailID3.Replace("'", "''");
                    }
                }
                if (MessageClass.FileAs)
                {
                    if (!(string.IsNullOrEmpty(ObjContact.FileAs)))
                    {
                        str_FileAS = ObjContact.FileAs;
                        strRefValue = strRefValue + "," + str_FileAS.Replace("'", "''");
                    }
                }
                if (MessageClass.CompanyName)
                {
                    if (!(string.IsNullOrEmpty(ObjContact.CompanyName)))
                    {
                        str_CompanyName = ObjContact.CompanyName;
                        strRefValue = strRefValue + "," + str_CompanyName.Replace("'", "''");
                    }
                }
                if (MessageClass.IMAddress)
                {
                    if (!(string.IsNullOrEmpty(ObjContact.IMAddress)))
                    {
                        str_IM = GetEmailIDsSorted(ObjContact.IMAddress);
                        strRefValue = strRefValue + "," + str_IM.Replace("'", "''");
                    }
                }

                // An unchanged key means no property contributed; stored, it would match every
                // other property-less item in the folder, so it is flagged here and kept out of
                // the table.
                if (strRefValue == strFolderpath)
                {
                    blnPropertyChecked = false;
                }


                if (null == strRefValue) return true;
                // The form saved in the table is taken before the second quote doubling and the
                // lowercasing; only the lookup uses the doubled, lowercased form.
                string strOriginalRefValue = strRefValue;
                strRefValue = strRefValue.Replace("'", "''");
                strRefValue = strRefValue.ToLower();

                // DataTable.Select takes a filter expression, so the key is wrapped in single
                // quotes and compared with the DuplicateStr column; in the example above the
                // filter is DuplicateStr='top\contacts,ann,lee'.
                DataRow[] rows = m_DupItemsDataTable.Select("DuplicateStr='" + strRefValue + "'");

                // No row matched, so this is the first item with this key; it is remembered and
                // the method returns false.
                if (rows.Length < 1)
                {
                    //Check whether this is blank or not and also whether this is the folder path itself
                    if ((!string.IsNullOrEmpty(strRefValue)) && strRefValue != ObjContact.FoldePath)
                    {
                        // The key goes into column 0, but the row is added only when some property
                        // contributed; a key equal to the contact's FoldePath is not stored.
                        DataRow row = m_DupItemsDataTable.NewRow();
                        row[0] = strOriginalRefValue;
                        if (blnPropertyChecked)
                            m_DupItemsDataTable.Rows.Add(row);
                    }
                    isDuplicate = 1;
                }
                else
                {
                    // A row matched, so the item is a duplicate and gets a report line.
                    try
                    {
                        // Set before the report step so that a failed write still returns true.
                        blnReturn = true;
                        isDuplicate = 2;
                        // Commas are replaced with underscores because each report line is
                        // comma-separated. SrcPath, the folder path and Subject reach the report
                        // line, and SrcPath is changed for every later call.
                        if (m_objBatchOSTManager.m_SrcPath != null)
                        {
                            if (m_objBatchOSTManager.m_SrcPath.Contains(","))
                            {
                                m_objBatchOSTManager.m_SrcPath = m_objBatchOSTManager.m_SrcPath.Replace(',','_');
                            }
                        }
                        if (strFolderpath != null)
                        {
                            if (strFolderpath.Contains(","))
                            {
                                strFolderpath = strFolderpath.Replace(',', '_');
                            }
                        }
                        if (ObjContact.Subject != null)
                        {
                            if (ObjContact.Subject.Contains(","))
                            {
                                // The subject is changed on ObjContact itself, so the item keeps
                                // the comma-free subject after this call.
                                ObjContact.Subject = ObjContact.Subject.Replace(',', '_');
                            }
                        }
                        if (ObjContact.SenderEmailAddress != null)
                        {
                            if (ObjContact.SenderEmailAddress.Contains(","))
                            {
                                ObjContact.SenderEmailAddress = ObjContact.SenderEmailAddress.Replace(',', '_');
                            }
                        }
                        if (str_FirstName != null)
                        {
                            if (str_FirstName.Contains(","))
                                str_FirstName = str_FirstName.Replace(',', '_');
                        }
                        // Each duplicate writes one report line: source path, the contact's folder
                        // path with its commas replaced, then its subject. Flushing after every line
                        // keeps the file current if the run stops.
                        MainForm.m_strmwrFile.WriteLine(m_objBatchOSTManager.m_SrcPath + "," + strFolderpath + "," + ObjContact.Subject);
                        MainForm.m_strmwrFile.Flush();
                    }
                    catch (Exception ex)
                    {
                        // A failure while writing the report is only logged; blnReturn is already
                        // true.
                        m_objLogFile.Error(" RedemptionLibrary class -> mergeContactItems() : " + ex.Message);
                        m_objLogFile.Error("StackTrace:" + ex.StackTrace);
                    }

                }


            }
            catch (Exception exp)
            {
                m_objLogFile.Error(" RedemptionLibrary class -> mergecontactItems() : " + exp.Message);
                m_objLogFile.Error("StackTrace:" + exp.StackTrace);
                // When the disk is full, the user is asked to free space. NO stops the process;
                // either way the method returns false.
                if (exp.Message.Contains("STG_E_MEDIUMFULL") || (exp.Message.Contains("MAPI_E_NOT_ENOUGH_DISK")))
                {
                    // The check reads the exception message text, so the prompt appears only when
                    // one of those error names is in it.
                    if (SysUtil.ShowAlert(MessageClass.strAppTitle, "Please free up drive space and click YES to continue or NO to cancel.", Choice.YesNo, IconType.Question) == DialogResult.No)
                    {
                        m_objBatchOSTManager.StopProcess();
                    }
                }
            }
            // Reached from both branches and from the outer catch; false means a new key or a
            // failure before the lookup finished.
            return blnReturn;
        }
        #endregion

        #region Distribution Item

        /// <summary>
        /// Distribution-list counterpart of mergeContactItems, using the same key-and-table scheme.
        /// The key here is the folder path, the group name and the sorted member entries. It
        /// returns true only when that key is already in m_DupItemsDataTable.
        /// </summary>
        internal bool mergeDistributionItems(DistListItem ObjDistList, Folder ObjFolder)
        {
            int isDuplicate;
            string str_ConcatenatedString, strFolderpath;
            bool blnPropertyChecked, blnReturn;
            DataRow[] rows;
            try
            {
                isDuplicate = 0;
                str_ConcatenatedString = null;
                strFolderpath = null;
                blnPropertyChecked = true;
                blnReturn = false;
                // Trailing backslashes are trimmed as for contacts, so the key prefix does not
                // depend on a closing separator.
                strFolderpath = ObjFolder.m_folderPath.TrimEnd('\\');

                //Group Name
                str_ConcatenatedString += strFolderpath;
                // Unlike contact properties, DLName is not quote-doubled here; quotes are doubled
                // once on the full key further down.
                if (MessageClass.GroupName)
                {
                    if (!(string.IsNullOrEmpty(ObjDistList.DLName)))
                        str_ConcatenatedString = str_ConcatenatedString + "," + ObjDistList.DLName;
                }
                // Members are turned into "Name,EmailID" entries and sorted, so the same members
                // listed in any order give the same key.
                if (MessageClass.GroupMembers)
                {
                    string Name = string.Empty;
                    string EmailID = string.Empty;
                    if (ObjDistList.Members != null)
                    {
                        // The array is sized from Members.Count and filled by index in enumeration
                        // order.
                        string[] list = new string[ObjDistList.Members.Count];
                        int i = 0;
                        foreach (DistListEntry entity in ObjDistList.Members)
                        {
                            // Name and EmailID start empty for each member, so a member with an
                            // empty name does not take the name of the one before it.
                            Name = EmailID = string.Empty;
                            if (!(string.IsNullOrEmpty(entity.Name))) Name = entity.Name;
                            if (!(string.IsNullOrEmpty(entity.EmailID))) EmailID = entity.EmailID;
                            // Each entry is name, a comma and email, so "ab"+"c" and "a"+"bc" give
                            // different entries.
                            list[i] = Name + "," + EmailID;
                            i++;
                        }
                        // Array.Sort uses the default string comparison. For members Bob b@x and
                        // Amy a@x in a group Team, the entries sort to "Amy,a@x" before "Bob,b@x",
                        // giving "Top\Groups,Team,Amy,a@x,Bob,b@x".
                        Array.Sort(list);
                        foreach (string entity in list)
                        {
                            // Skips array slots that are null or empty.
                            if (!(string.IsNullOrEmpty(entity)))
                                str_ConcatenatedString = str_ConcatenatedString + "," + entity;
                        }
                    }
                }

                // As for contacts, a key with nothing after the folder path is looked up but never
                // stored.
                if (str_ConcatenatedString == strFolderpath)
                {
                    blnPropertyChecked = false;
                }


                if (null == str_ConcatenatedString)
                    return true;

                // The stored form keeps the original casing and quotes; the lookup form has its
                // quotes doubled and is lowercased.
                string strOriginalRefValue = str_ConcatenatedString;
                str_ConcatenatedString = str_ConcatenatedString.Replace("'", "''");
                str_ConcatenatedString = str_ConcatenatedString.ToLower();

                // Filter expression against the DuplicateStr column, with the key in single
                // quotes, e.g. DuplicateStr='top\groups,team,amy,a@x,bob,b@x'.
                rows = m_DupItemsDataTable.Select("DuplicateStr='" + str_ConcatenatedString + "'");

                // First occurrence: the key is stored unless it is empty, equals
                // ObjDistList.FolderPath or had no property added; the method then returns false.
                if (rows.Length < 1)
                {
                    if ((!string.IsNullOrEmpty(str_ConcatenatedString)) && str_ConcatenatedString != ObjDistList.FolderPath)
                    {
                        DataRow row = m_DupItemsDataTable.NewRow();
                        row[0] = strOriginalRefValue;
                        if (blnPropertyChecked)
                            m_DupItemsDataTable.Rows.Add(row);
                    }
                    isDuplicate = 1;
                }
                else
                {
                    try
                    {
                        // Set first so that a failed report write still returns true for a
                        // duplicate.
                        blnReturn = true;
                        isDuplicate = 2;

                        if (m_objBatchOSTManager.m_SrcPath != null)
                        {
                            if (m_objBatchOSTManager.m_SrcPath.Contains(","))
                            {
                                m_objBatchOSTManager.m_SrcPath = m_objBatchOSTManager.m_SrcPath.Replace(',', '_');
                            }
                        }
                        if (strFolderpath != null)
                        {
                            if (strFolderpath.Contains(","))
                            {
                                strFolderpath = strFolderpath.Replace(',', '_');
                            }
                        }
                        // SrcPath, the folder path and DLName have their commas replaced before
                        // they go into the report line.
                        if (ObjDistList.DLName != null && ObjDistList.DLName.Contains(","))
                            ObjDistList.DLName = ObjDistList.DLName.Replace(',', '_');
                        // The report line is source path, folder path and group name, flushed at
                        // once so the file stays current.
                        MainForm.m_strmwrFile.WriteLine(m_objBatchOSTManager.m_SrcPath + "," + strFolderpath + "," + ObjDistList.DLName);
                        MainForm.m_strmwrFile.Flush();
                    }
                    catch (Exception ex)
                    {
                        // A failure while writing the report is logged only; the method still
                        // returns true.
                        m_objLogFile.Error(" RedemptionLibrary class -> mergeContactItems() : " + ex.Message);
                        m_objLogFile.Error("StackTrace:" + ex.StackTrace);
                    }
                }
                // The normal path returns here; any exception goes to the catch below and ends in
                // false.
                return blnReturn;
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(" RedemptionLibrary class -> mergecontactItems() : " + exp.Message);
                m_objLogFile.Error("StackTrace:" + exp.StackTrace);

                // Same disk-full prompt as for contacts: NO stops the batch through StopProcess,
                // and false is returned either way.
                if (exp.Message.Contains("STG_E_MEDIUMFULL") || (exp.Message.Contains("MAPI_E_NOT_ENOUGH_DISK")))
                {
                    if (SysUtil.ShowAlert(MessageClass.strAppTitle, "Please free up drive space and click YES to continue or NO to cancel.", Choice.YesNo, IconType.Question) == DialogResult.No)
                    {
                        m_objBatchOSTManager.StopProcess();
                    }
                }
            }
            return false;
        }
        #endregion

    }
}
