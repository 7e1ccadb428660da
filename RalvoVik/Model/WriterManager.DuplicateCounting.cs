/*
 * Finds duplicate calendar, contact, note, journal and task items in two passes. Each item is
 * reduced to a text key, and the number of times each key occurs is counted. For each kind of
 * item, a Count method builds the key and increments that key's entry in a dictionary the class
 * keeps for that kind. A matching Is method rebuilds the same key and reports a duplicate when the
 * entry is above one. Keys are made of a folder prefix plus whichever fields the static
 * MessageClass switches enable. So every item must be counted before any is queried, and the
 * switches must stay the same between the two passes.
 */
using System;

namespace RalvoVik.Model
{
    public partial class WriterManager
    {
        #region Duplicate counting functions
        /// <summary>
        /// Counting pass for appointments. An item whose key cannot be built is skipped and never
        /// counted. Example: three appointments that build the same key leave its entry at 3, and a
        /// key seen once is stored as 1.
        /// </summary>
        private void CountCalendarDuplicate(CDT.SysMessagingItems.AppointmentItem p_Appointment)
        {
            string Key;
            if (!TryBuildCalendarDuplicateKey(p_Appointment, out Key)) return;

            int existing = 0;
            // TryGetValue tells a key already seen apart from a new one. A seen key is bumped by
            // one, and a new key is created with a count of 1 instead of relying on the default of
            // existing.
            if (m_CalendarDupCounts.TryGetValue(Key, out existing))
                m_CalendarDupCounts[Key] = existing + 1;
            else
                m_CalendarDupCounts[Key] = 1;
        }

        /// <summary>
        /// Query pass for appointments. It is true only when this item's key was counted more than
        /// once, so every copy is reported, the first one included. Example: with counts {K: 3},
        /// all three appointments that build K return true. An item whose key cannot be built, or
        /// was never counted, returns false.
        /// </summary>
        private bool IsCalendarDuplicateByCount(CDT.SysMessagingItems.AppointmentItem p_Appointment)
        {
            string Key;
            if (!TryBuildCalendarDuplicateKey(p_Appointment, out Key)) return false;
            int existing = 0;
            // A missing entry means the counting pass never saw this key, which happens if this
            // method runs before CountCalendarDuplicate has covered the items.
            if (m_CalendarDupCounts.TryGetValue(Key, out existing))                
                return existing > 1;            
            return false;
        }

        /// <summary>
        /// Builds an appointment's key by appending, in a fixed order, the folder prefix and then
        /// each field whose Calender_ switch is on. The order is subject, start, end, attachments,
        /// categories, To, CC, BCC, sender, location, creation time, last modification time,
        /// billing information, companies and body. It returns false, leaving key as "", when the
        /// result holds no field data. Keys are compared as whole strings, so the append order must
        /// stay the same for every item.
        /// </summary>
        private bool TryBuildCalendarDuplicateKey(CDT.SysMessagingItems.AppointmentItem f_objAppointment, out string key)
        {
            string s_SubJect = "";
            string StartDateTime = "";
            string EndDateTime = "";
            string BillingInformation = "";
            string Categories = "";
            string Body = "";
            string LastModTime = "";
            string Companies = "";
            string FromName = "";
            string To, CC, BCC, loc, CreationTime;
            To = CC = BCC = loc = Categories = Companies = FromName = Body = CreationTime = null;
            string Key = "";
            string foldername = "";
            // The out value is set at the start so that every early false return leaves it as an
            // empty string rather than unassigned.
            key = "";

            // With AccrossFolders on, only the first segment of the folder path becomes the
            // prefix, so items in different subfolders under the same top-level folder can match.
            // Example: "\\Store\\Calendar\\Work" loses its leading backslashes, splits into three
            // parts and yields "Store". An empty path, or a path with only one segment, leaves
            // both foldername and Key empty.
            if (RalvoVik.Classes.MessageClass.AccrossFolders)
            {
                if (!string.IsNullOrEmpty(f_objAppointment.FolderPath))
                {
                    string name = f_objAppointment.FolderPath.TrimStart('\\');
                    string[] names = name.Split('\\');
                    if (names.Length > 1)
                    {
                        foldername = names[0];
                        Key = foldername;
                    }
                }
            }
            else
            {
                // With AccrossFolders off, the whole trimmed folder path is the prefix, so only
                // items in the same folder can share a key.
                Key = f_objAppointment.FolderPath.Trim();
            }

            // A non-empty subject is appended trimmed. A null or empty subject appends the
            // placeholder "apposubject", which the final check recognises, and the whole key built
            // so far is then trimmed.
            if (RalvoVik.Classes.MessageClass.Calender_Subject)
            {
                if (!String.IsNullOrEmpty(f_objAppointment.Subject))
                {
                    s_SubJect = f_objAppointment.Subject.Trim();
                    Key = Key + s_SubJect;
                }
                else
                {
                    s_SubJect = "apposubject";
                    Key = Key + s_SubJect;
                    Key = Key.Trim();
                }
            }
            if (RalvoVik.Classes.MessageClass.Calender_StartDate)
            {
                // The date parts are passed to createDateTime in the order day, month, second,
                // minute, hour, year. The same order is used for every date field in this file, so
                // equal times produce equal key text.
                StartDateTime = createDateTime(f_objAppointment.Start.Day, f_objAppointment.Start.Month, f_objAppointment.Start.Second, f_objAppointment.Start.Minute, f_objAppointment.Start.Hour, f_objAppointment.Start.Year);
                Key = Key + StartDateTime;
            }
            if (RalvoVik.Classes.MessageClass.Calender_EndDate)
            {
                EndDateTime = createDateTime(f_objAppointment.End.Day, f_objAppointment.End.Month, f_objAppointment.End.Second, f_objAppointment.End.Minute, f_objAppointment.End.Hour, f_objAppointment.End.Year);
                Key = Key + EndDateTime;
            }
            // Attachments add their count, followed by every non-empty file name joined with '-'.
            // Example: two attachments "a.txt" and "b.pdf" give "2a.txt-b.pdf". No attachments, or
            // a null collection, give "0". TrimEnd also drops any dashes that the last file name
            // itself ends with.
            if (RalvoVik.Classes.MessageClass.Calender_Attachment)
            {
                // Any exception while reading attachments is swallowed. Text appended before the
                // failure stays in the key, the trailing-dash trim is skipped, and building
                // continues with the next field.
                try
                {
                    if (f_objAppointment.Attachments != null && f_objAppointment.Attachments.Count > 0)
                    {
                        Key = Key + f_objAppointment.Attachments.Count.ToString();
                        for (int i = 0; i < f_objAppointment.Attachments.Count; i++)
                        {
                            var attachment = (CDT.SysMessagingItems.Attachment)f_objAppointment.Attachments[i];
                            if (!string.IsNullOrEmpty(attachment.FileName))
                            {
                                Key = Key + attachment.FileName + "-";
                            }
                        }
                        Key = Key.TrimEnd('-');
                    }
                    else
                    {
                        Key = Key + "0";
                        Key = Key.Trim();
                    }
                }
                catch (Exception)
                {
                }
            }
            // Categories are appended as one trimmed string. An empty value adds "appocat" and
            // trims the key.
            if (RalvoVik.Classes.MessageClass.Calender_Categories)
            {
                if (!String.IsNullOrEmpty(f_objAppointment.Categories))
                {
                    Categories = f_objAppointment.Categories.Trim();
                    Key = Key + Categories;
                }
                else
                {
                    Categories = "appocat";
                    Key = Key + Categories;
                    Key = Key.Trim();
                }
            }
            // To, CC and BCC are each appended as their whole trimmed text. The same recipients
            // written in another order produce different key text. Each empty field adds its own
            // placeholder.
            if (RalvoVik.Classes.MessageClass.Calender_To)
            {
                if (!String.IsNullOrEmpty(f_objAppointment.To))
                {
                    To = f_objAppointment.To.Trim();
                    Key = Key + To;
                }
                else
                {
                    To = "appoto";
                    Key = Key + To;
                    Key = Key.Trim();
                }
            }
            if (RalvoVik.Classes.MessageClass.Calender_CC)
            {
                if (!String.IsNullOrEmpty(f_objAppointment.CC))
                {
                    CC = f_objAppointment.CC.Trim();
                    Key = Key + CC;
                }
                else
                {
                    CC = "appocc";
                    Key = Key + CC;
                    Key = Key.Trim();
                }
            }
            if (RalvoVik.Classes.MessageClass.Calender_Bcc)
            {
                if (!String.IsNullOrEmpty(f_objAppointment.BCC))
                {
                    BCC = f_objAppointment.BCC.Trim();
                    Key = Key + BCC;
                }
                else
                {
                    BCC = "appobcc";
                    Key = Key + BCC;
                    Key = Key.Trim();
                }
            }
            // Sender name and location follow the same rule: the trimmed value, or a placeholder
            // ("appfromname", "apploc") that the final check knows.
            if (RalvoVik.Classes.MessageClass.Calender_SenderName)
            {
                if (!String.IsNullOrEmpty(f_objAppointment.SenderName))
                {
                    FromName = f_objAppointment.SenderName.Trim();
                    Key = Key + FromName;
                }
                else
                {
                    FromName = "appfromname";
                    Key = Key + FromName;
                    Key = Key.Trim();
                }
            }
            if (RalvoVik.Classes.MessageClass.Calender_Location)
            {
                if (!String.IsNullOrEmpty(f_objAppointment.Location))
                {
                    loc = f_objAppointment.Location.Trim();
                    Key = Key + loc;
                }
                else
                {
                    loc = "apploc";
                    Key = Key + loc;
                    Key = Key.Trim();
                }
            }
            // Creation time and last modification time are appended through createDateTime with no
            // placeholder. These fields always add text when their switch is on, so they never
            // trigger the "only one placeholder" rejection.
            if (RalvoVik.Classes.MessageClass.Calender_CreationTime)
            {
                CreationTime = createDateTime(f_objAppointment.CreationTime.Day, f_objAppointment.CreationTime.Month, f_objAppointment.CreationTime.Second, f_objAppointment.CreationTime.Minute, f_objAppointment.CreationTime.Hour, f_objAppointment.CreationTime.Year);
                Key = Key + CreationTime;
            }
            if (RalvoVik.Classes.MessageClass.Calender_LastModTime)
            {
                LastModTime = createDateTime(f_objAppointment.LastModificationTime.Day, f_objAppointment.LastModificationTime.Month, f_objAppointment.LastModificationTime.Second, f_objAppointment.LastModificationTime.Minute, f_objAppointment.LastModificationTime.Hour, f_objAppointment.LastModificationTime.Year);
                Key = Key + LastModTime;
            }
            // Billing information and companies add the trimmed value, or "appbillinfo" or
            // "appcompany" when empty.
            if (RalvoVik.Classes.MessageClass.Calender_BillInfo)
            {
                if (!String.IsNullOrEmpty(f_objAppointment.BillingInformation))
                {
                    BillingInformation = f_objAppointment.BillingInformation.Trim();
                    Key = Key + BillingInformation;
                }
                else
                {
                    BillingInformation = "appbillinfo";
                    Key = Key + BillingInformation;
                    Key = Key.Trim();
                }
            }
            if (RalvoVik.Classes.MessageClass.Calender_Companies)
            {
                if (!String.IsNullOrEmpty(f_objAppointment.Companies))
                {
                    Companies = f_objAppointment.Companies.Trim();
                    Key = Key + Companies;
                }
                else
                {
                    Companies = "appcompany";
                    Key = Key + Companies;
                    Key = Key.Trim();
                }
            }
            // The body is trimmed, has every space character removed and is passed to
            // createMD5Hash. Body takes priority, and HTMLBody is used only when Body is empty.
            // When both are empty nothing is appended, not even a placeholder. A key with only
            // this switch on then equals the folder prefix and is rejected below.
            if (RalvoVik.Classes.MessageClass.Calender_Body)
            {
                if (!String.IsNullOrEmpty(f_objAppointment.Body))
                {
                    Body = createMD5Hash(f_objAppointment.Body.Trim().Replace(" ", string.Empty));
                }
                else if (!String.IsNullOrEmpty(f_objAppointment.HTMLBody))
                {
                    Body = createMD5Hash(f_objAppointment.HTMLBody.Trim().Replace(" ", string.Empty));
                }
                Key = Key + Body;
            }

            // Rejects a key that is only the folder prefix, the prefix plus "0" from an empty
            // attachment list, or the prefix plus exactly one placeholder. Such keys come from an
            // item whose only enabled field is empty, or from having no field enabled. Rejecting
            // them stops items with no field data from sharing a key. A key holding two
            // placeholders, such as prefix + "apposubject" + "appocat", passes this check.
            if (RalvoVik.Classes.MessageClass.AccrossFolders)
            {
                if (Key.Equals(foldername) ||
                    Key.Equals(foldername + "0") ||
                    Key.Equals(foldername + "apploc") ||
                    Key.Equals(foldername + "appobcc") ||
                    Key.Equals(foldername + "appocc") ||
                    Key.Equals(foldername + "appoto") ||
                    Key.Equals(foldername + "appocat") ||
                    Key.Equals(foldername + "apposubject") ||
                    Key.Equals(foldername + "appfromname") ||
                    Key.Equals(foldername + "appbillinfo") ||
                    Key.Equals(foldername + "appcompany")
                    )
                {
                    return false;
                }
            }
            else
            {
                // Same check as the across-folders branch, but the prefix is the full trimmed
                // folder path, matching how Key was started.
                if (Key.Equals(f_objAppointment.FolderPath.Trim()) ||
                    Key.Equals(f_objAppointment.FolderPath.Trim() + "0") ||
                    Key.Equals(f_objAppointment.FolderPath.Trim() + "apploc") ||
                    Key.Equals(f_objAppointment.FolderPath.Trim() + "appobcc") ||
                    Key.Equals(f_objAppointment.FolderPath.Trim() + "appocc") ||
                    Key.Equals(f_objAppointment.FolderPath.Trim() + "appoto") ||
                    Key.Equals(f_objAppointment.FolderPath.Trim() + "appocat") ||
                    Key.Equals(f_objAppointment.FolderPath.Trim() + "apposubject") ||
                    Key.Equals(f_objAppointment.FolderPath.Trim() + "appfromname") ||
                    Key.Equals(f_objAppointment.FolderPath.Trim() + "appbillinfo") ||
                    Key.Equals(f_objAppointment.FolderPath.Trim() + "appcompany")
                    )
                {
                    return false;
                }
            }

            if (string.IsNullOrEmpty(Key)) return false;

            // The key is published only on success. Every false return above leaves it as "".
            key = Key;
            return true;

        }

        /// <summary>
        /// Counting pass for contacts. It uses the same skip-or-increment pattern as appointments,
        /// but with m_ContactDupCounts.
        /// </summary>
        private void CountContactDuplicate(CDT.SysMessagingItems.ContactItem p_Contact)
        {
            string Key;
            if (!TryBuildContactDuplicateKey(p_Contact, out Key)) return;
            int existing = 0;
            if (m_ContactDupCounts.TryGetValue(Key, out existing))
                m_ContactDupCounts[Key] = existing + 1;
            else
                m_ContactDupCounts[Key] = 1;
        }

        /// <summary>
        /// True only when this contact's key was counted more than once. A key that cannot be
        /// built, or was never counted, gives false.
        /// </summary>
        private bool IsContactDuplicateByCount(CDT.SysMessagingItems.ContactItem p_Contact)
        {
            string Key;
            if (!TryBuildContactDuplicateKey(p_Contact, out Key)) return false;
            int existing = 0;
            if (m_ContactDupCounts.TryGetValue(Key, out existing))
                return existing > 1;
            return false;
        }

        /// <summary>
        /// Builds a contact key from the folder prefix, using the FoldePath property. Fields are
        /// appended in this order: full name, subject, first e-mail address, mobile number, job
        /// title, categories, company, birthday, business address, home phone, location, business
        /// fax, business phone, billing information. Each text field adds its trimmed value, or a
        /// placeholder when empty. It returns false when only the prefix and at most one
        /// placeholder remain.
        /// </summary>
        private bool TryBuildContactDuplicateKey(CDT.SysMessagingItems.ContactItem f_objContactItem, out string key)
        {
            string Key = "";
            string full = "";
            string mailadd = "";
            string mobile = "";
            string s_Subject = "";
            string job = "";
            string cat = "";
            string company = "";
            string birth = null;
            string businessaddress = null;
            string homephone = null;
            string location = null;
            string businessfax = null;
            string businessphone = null;

            string foldername = "";
            key = "";

            // Same prefix rule as for appointments. With AccrossFolders on, only the first path
            // segment counts, and only when the path has two or more segments.
            if (RalvoVik.Classes.MessageClass.AccrossFolders)
            {
                if (!string.IsNullOrEmpty(f_objContactItem.FoldePath))
                {
                    string name = f_objContactItem.FoldePath.TrimStart('\\');
                    string[] names = name.Split('\\');
                    if (names.Length > 1)
                    {
                        foldername = names[0];
                        Key = foldername;
                    }
                }
            }
            else
            {
                Key = f_objContactItem.FoldePath.Trim();
            }

            if (RalvoVik.Classes.MessageClass.Contact_FullName)
            {
                if (String.IsNullOrEmpty(f_objContactItem.FullName))
                {
                    full = "fullname";
                    Key = Key + full;
                    Key = Key.Trim();
                }
                else
                {
                    full = f_objContactItem.FullName.Trim();
                    Key = Key + full;
                }
            }
            if (RalvoVik.Classes.MessageClass.Contact_Subject)
            {
                if (String.IsNullOrEmpty(f_objContactItem.Subject))
                {
                    s_Subject = "contactsubjects";
                    Key = Key + s_Subject;
                    Key = Key.Trim();
                }
                else
                {
                    s_Subject = f_objContactItem.Subject.Trim();
                    Key = Key + s_Subject;
                }
            }
            // An empty first e-mail address adds "contmailingadd". Unlike the other contact
            // placeholders, the key is not trimmed after this append.
            if (RalvoVik.Classes.MessageClass.Contact_MailAddress)
            {
                if (String.IsNullOrEmpty(f_objContactItem.Email1Address))
                {
                    mailadd = "contmailingadd";
                }
                else
                {
                    mailadd = f_objContactItem.Email1Address.Trim();
                }
                Key = Key + mailadd;
            }
            if (RalvoVik.Classes.MessageClass.Contact_MobileNo)
            {
                if (String.IsNullOrEmpty(f_objContactItem.MobileTelephoneNumber))
                {
                    mobile = "mobile";
                    Key = Key + mobile;
                    Key = Key.Trim();
                }
                else
                {
                    mobile = f_objContactItem.MobileTelephoneNumber.Trim();
                    Key = Key + mobile;
                }
            }
            if (RalvoVik.Classes.MessageClass.Contact_JobTitles)
            {
                if (String.IsNullOrEmpty(f_objContactItem.JobTitle))
                {
                    job = "jobtitle";
                    Key = Key + job;
                    Key = Key.Trim();
                }
                else
                {
                    job = f_objContactItem.JobTitle.Trim();
                    Key = Key + job;
                }
            }
            if (RalvoVik.Classes.MessageClass.Contact_Category)
            {
                if (String.IsNullOrEmpty(f_objContactItem.Categories))
                {
                    cat = "cat";
                    Key = Key + cat;
                    Key = Key.Trim();
                }
                else
                {
                    cat = f_objContactItem.Categories.Trim();
                    Key = Key + cat;
                }
            }
            if (RalvoVik.Classes.MessageClass.Contact_Company)
            {
                if (String.IsNullOrEmpty(f_objContactItem.CompanyName))
                {
                    company = "company";
                    Key = Key + company;
                    Key = Key.Trim();
                }
                else
                {
                    company = f_objContactItem.CompanyName.Trim();
                    Key = Key + company;
                }
            }
            // The birthday is always appended through createDateTime when its switch is on. No
            // placeholder is used, so the birthday text is present even when no birthday is set.
            if (RalvoVik.Classes.MessageClass.Contact_BirthDay)
            {
                birth = createDateTime(f_objContactItem.Birthday.Day, f_objContactItem.Birthday.Month, f_objContactItem.Birthday.Second, f_objContactItem.Birthday.Minute, f_objContactItem.Birthday.Hour, f_objContactItem.Birthday.Year);
                Key = Key + birth;
            }
            // From business address onward, the whole key is trimmed after every append, whether
            // the value was real or a placeholder. Each trim only affects the ends of the text
            // built so far.
            if (RalvoVik.Classes.MessageClass.Contact_BusinessAddress)
            {
                if (String.IsNullOrEmpty(f_objContactItem.BusinessAddress))
                {
                    businessaddress = "busAddress";
                    Key = Key + businessaddress;
                    Key = Key.Trim();
                }
                else
                {
                    businessaddress = f_objContactItem.BusinessAddress.Trim();
                    Key = Key + businessaddress;
                    Key = Key.Trim();
                }
            }
            if (RalvoVik.Classes.MessageClass.Contact_HomePhoneNo)
            {
                if (String.IsNullOrEmpty(f_objContactItem.HomeTelephoneNumber))
                {
                    homephone = "homephone";
                    Key = Key + homephone;
                    Key = Key.Trim();
                }
                else
                {
                    homephone = f_objContactItem.HomeTelephoneNumber.Trim();
                    Key = Key + homephone;
                    Key = Key.Trim();
                }
            }
            if (RalvoVik.Classes.MessageClass.Contact_Location)
            {
                if (String.IsNullOrEmpty(f_objContactItem.Location))
                {
                    location = "clocation";
                    Key = Key + location;
                    Key = Key.Trim();
                }
                else
                {
                    location = f_objContactItem.Location.Trim();
                    Key = Key + location;
                    Key = Key.Trim();
                }
            }
            if (RalvoVik.Classes.MessageClass.Contact_BusinessFaxNo)
            {
                if (String.IsNullOrEmpty(f_objContactItem.BusinessFaxNumber))
                {
                    businessfax = "cbusfax";
                    Key = Key + businessfax;
                    Key = Key.Trim();
                }
                else
                {
                    businessfax = f_objContactItem.BusinessFaxNumber.Trim();
                    Key = Key + businessfax;
                    Key = Key.Trim();
                }
            }
            if (RalvoVik.Classes.MessageClass.Contact_BusinessPhoneNo)
            {
                if (String.IsNullOrEmpty(f_objContactItem.BusinessTelephoneNumber))
                {
                    businessphone = "cbustelno";
                    Key = Key + businessphone;
                    Key = Key.Trim();
                }
                else
                {
                    businessphone = f_objContactItem.BusinessTelephoneNumber.Trim();
                    Key = Key + businessphone;
                    Key = Key.Trim();
                }
            }
            // Billing information uses the placeholder "contactbillinfos" when empty. Because it
            // is the last field, its text ends every contact key that has this switch on.
            string billinformation = "";
            if (RalvoVik.Classes.MessageClass.Contact_BillingInfo)
            {
                if (String.IsNullOrEmpty(f_objContactItem.BillingInformation))
                {
                    billinformation = "contactbillinfos";
                    Key = Key + billinformation;
                    Key = Key.Trim();
                }
                else
                {
                    billinformation = f_objContactItem.BillingInformation.Trim();
                    Key = Key + billinformation;
                    Key = Key.Trim();
                }
            }

            // Rejects a contact key that is only the folder prefix or the prefix plus one listed
            // placeholder. Example: with only full name enabled and a blank name, the key is
            // prefix + "fullname", which is rejected, so blank contacts are not counted as
            // duplicates of each other.
            if (RalvoVik.Classes.MessageClass.AccrossFolders)
            {
                if (
                    Key.Equals(foldername) ||
                    Key.Equals(foldername + "cat") ||
                    Key.Equals(foldername + "company") ||
                    Key.Equals(foldername + "fullname") ||
                    Key.Equals(foldername + "birthday") ||
                    Key.Equals(foldername + "jobtitle") ||
                    Key.Equals(foldername + "mobile") ||
                    Key.Equals(foldername + "contmailingadd") ||
                    Key.Equals(foldername + "busAddress") ||
                    Key.Equals(foldername + "homephone") ||
                    Key.Equals(foldername + "contactbillinfos") ||
                    Key.Equals(foldername + "contactsubjects") ||
                    Key.Equals(foldername + "clocation") ||
                    Key.Equals(foldername + "cbusfax") ||
                    Key.Equals(foldername + "cbustelno")
                    )
                {
                    return false;
                }
            }
            else
            {
                // Same rejection with the full trimmed folder path as the prefix, matching the
                // branch that started the key.
                if (
                    Key.Equals(f_objContactItem.FoldePath.Trim()) ||
                    Key.Equals(f_objContactItem.FoldePath.Trim() + "cat") ||
                    Key.Equals(f_objContactItem.FoldePath.Trim() + "company") ||
                    Key.Equals(f_objContactItem.FoldePath.Trim() + "fullname") ||
                    Key.Equals(f_objContactItem.FoldePath.Trim() + "birthday") ||
                    Key.Equals(f_objContactItem.FoldePath.Trim() + "jobtitle") ||
                    Key.Equals(f_objContactItem.FoldePath.Trim() + "mobile") ||
                    Key.Equals(f_objContactItem.FoldePath.Trim() + "contmailingadd") ||
                    Key.Equals(f_objContactItem.FoldePath.Trim() + "busAddress") ||
                    Key.Equals(f_objContactItem.FoldePath.Trim() + "homephone") ||
                    Key.Equals(f_objContactItem.FoldePath.Trim() + "contactbillinfos") ||
                    Key.Equals(f_objContactItem.FoldePath.Trim() + "contactsubjects") ||
                    Key.Equals(f_objContactItem.FoldePath.Trim() + "clocation") ||
                    Key.Equals(f_objContactItem.FoldePath.Trim() + "cbusfax") ||
                    Key.Equals(f_objContactItem.FoldePath.Trim() + "cbustelno")
                    )
                {
                    return false;
                }
            }
            if (string.IsNullOrEmpty(Key)) return false;
            key = Key;
            return true;
        }

        /// <summary>
        /// Counting pass for notes, using m_NoteDupCounts with the same rule: skip an item that
        /// cannot be keyed, otherwise increment or start at 1.
        /// </summary>
        private void CountNoteDuplicate(CDT.SysMessagingItems.NoteItem p_Note)
        {
            string Key;
            if (!TryBuildNoteDuplicateKey(p_Note, out Key)) return;
            int existing = 0;
            if (m_NoteDupCounts.TryGetValue(Key, out existing))
                m_NoteDupCounts[Key] = existing + 1;
            else
                m_NoteDupCounts[Key] = 1;
        }

        /// <summary>
        /// True only when this note's key was counted more than once. An item that cannot be keyed,
        /// or was never counted, gives false.
        /// </summary>
        private bool IsNoteDuplicateByCount(CDT.SysMessagingItems.NoteItem p_Note)
        {
            string Key;
            if (!TryBuildNoteDuplicateKey(p_Note, out Key)) return false;
            int existing = 0;
            if (m_NoteDupCounts.TryGetValue(Key, out existing))
                return existing > 1;
            return false;
        }

        /// <summary>
        /// Builds a note key from the folder prefix, then subject, body hash, categories, creation
        /// time and size, each under its Notes_ switch. Only subject and categories have
        /// placeholders, so only those appear in the rejection check at the end.
        /// </summary>
        private bool TryBuildNoteDuplicateKey(CDT.SysMessagingItems.NoteItem f_objNoteItem, out string key)
        {
            string s_SubJect = "";
            string Categories = "";
            string Body = "";
            string CreationTime = "";
            string NSize = "";

            string Key = "";
            string foldername = "";
            key = "";

            if (RalvoVik.Classes.MessageClass.AccrossFolders)
            {
                if (!string.IsNullOrEmpty(f_objNoteItem.FolderPath))
                {
                    string name = f_objNoteItem.FolderPath.TrimStart('\\');
                    string[] names = name.Split('\\');
                    if (names.Length > 1)
                    {
                        foldername = names[0];
                        Key = foldername;
                    }
                }
            }
            else
            {
                Key = f_objNoteItem.FolderPath.Trim();
            }


            // An empty subject adds "notesubject" and trims the key. A non-empty subject is
            // appended trimmed.
            if (RalvoVik.Classes.MessageClass.Notes_Subject)
            {
                if (!String.IsNullOrEmpty(f_objNoteItem.Subject))
                {
                    s_SubJect = f_objNoteItem.Subject.Trim();
                    Key = Key + s_SubJect;
                }
                else
                {
                    s_SubJect = "notesubject";
                    Key = Key + s_SubJect;
                    Key = Key.Trim();
                }
            }
            // Same body handling as appointments: space characters are stripped and the result is
            // hashed. Body takes priority over HTMLBody, and nothing is added when both are empty.
            if (RalvoVik.Classes.MessageClass.Notes_Body)
            {
                if (!String.IsNullOrEmpty(f_objNoteItem.Body))
                {
                    Body = createMD5Hash(f_objNoteItem.Body.Trim().Replace(" ", string.Empty));
                }
                else if (!String.IsNullOrEmpty(f_objNoteItem.HTMLBody))
                {
                    Body = createMD5Hash(f_objNoteItem.HTMLBody.Trim().Replace(" ", string.Empty));
                }
                Key = Key + Body;
            }
            if (RalvoVik.Classes.MessageClass.Notes_Categories)
            {
                if (!String.IsNullOrEmpty(f_objNoteItem.Categories))
                {
                    Categories = f_objNoteItem.Categories.Trim();
                    Key = Key + Categories;
                }
                else
                {
                    Categories = "notescat";
                    Key = Key + Categories;
                    Key = Key.Trim();
                }
            }
            // The creation time is appended through createDateTime with the same argument order as
            // the other dates.
            if (RalvoVik.Classes.MessageClass.Notes_CreationTime)
            {
                CreationTime = createDateTime(f_objNoteItem.CreationTime.Day, f_objNoteItem.CreationTime.Month, f_objNoteItem.CreationTime.Second, f_objNoteItem.CreationTime.Minute, f_objNoteItem.CreationTime.Hour, f_objNoteItem.CreationTime.Year);
                Key = Key + CreationTime;
            }
            // The size is appended as decimal text only when it is positive. Example: a size of
            // 2048 adds "2048", and a size of 0 adds nothing. A note with only size enabled and
            // zero size therefore keys to the bare prefix and is rejected.
            if (RalvoVik.Classes.MessageClass.Notes_Size)
            {
                if (f_objNoteItem.Size > 0)
                {
                    NSize = f_objNoteItem.Size.ToString();
                }
                Key = Key + NSize;
            }

            // Rejects a key that is only the prefix, or the prefix plus exactly one of the two
            // note placeholders.
            if (RalvoVik.Classes.MessageClass.AccrossFolders)
            {
                if (Key.Equals(foldername) ||
                    Key.Equals(foldername + "notescat") ||
                    Key.Equals(foldername + "notesubject")
                    )
                {
                    return false;
                }
            }
            else
            {
                if (Key.Equals(f_objNoteItem.FolderPath.Trim()) ||
                    Key.Equals(f_objNoteItem.FolderPath.Trim() + "notescat") ||
                    Key.Equals(f_objNoteItem.FolderPath.Trim() + "notesubject")
                    )
                {
                    return false;
                }
            }
            if (string.IsNullOrEmpty(Key)) return false;
            key = Key;
            return true;
        }

        /// <summary>
        /// Counting pass for journal entries, using m_JournalDupCounts with the same
        /// increment-or-start-at-1 pattern.
        /// </summary>
        private void CountJournalDuplicate(CDT.SysMessagingItems.JournalItem p_Journal)
        {
            string Key;
            if (!TryBuildJournalDuplicateKey(p_Journal, out Key)) return;
            int existing = 0;
            if (m_JournalDupCounts.TryGetValue(Key, out existing))
                m_JournalDupCounts[Key] = existing + 1;
            else
                m_JournalDupCounts[Key] = 1;
        }

        /// <summary>
        /// True only when this journal entry's key was counted more than once. An entry that cannot
        /// be keyed, or was never counted, gives false.
        /// </summary>
        private bool IsJournalDuplicateByCount(CDT.SysMessagingItems.JournalItem p_Journal)
        {
            string Key;
            if (!TryBuildJournalDuplicateKey(p_Journal, out Key)) return false;
            int existing = 0;
            if (m_JournalDupCounts.TryGetValue(Key, out existing))
                return existing > 1;
            return false;
        }

        /// <summary>
        /// Builds a journal key from the folder prefix followed by subject, start, attachments,
        /// body hash, categories, entry type, companies, end, last modification time, conversation
        /// topic, billing information and creation time. This order differs from the appointment
        /// key, so the two kinds of key are never built to be compared with each other.
        /// </summary>
        private bool TryBuildJournalDuplicateKey(CDT.SysMessagingItems.JournalItem f_objJrnlItem, out string key)
        {
            string s_SubJect = "";
            string StartDateTime = "";
            string EndDateTime = "";
            string BillingInformation = "";
            string Categories = "";
            string Body = "";
            string LastModTime = "";
            string Companies = "";
            string ConversationTopic = "";
            string CreationTime = "";
            string EntryType = "";

            string Key = "";
            string foldername = "";
            key = "";

            if (RalvoVik.Classes.MessageClass.AccrossFolders)
            {
                if (!string.IsNullOrEmpty(f_objJrnlItem.FolderPath))
                {
                    string name = f_objJrnlItem.FolderPath.TrimStart('\\');
                    string[] names = name.Split('\\');
                    if (names.Length > 1)
                    {
                        foldername = names[0];
                        Key = foldername;
                    }
                }
            }
            else
            {
                Key = f_objJrnlItem.FolderPath.Trim();
            }

            if (RalvoVik.Classes.MessageClass.Journal_Subject)
            {
                if (!String.IsNullOrEmpty(f_objJrnlItem.Subject))
                {
                    s_SubJect = f_objJrnlItem.Subject.Trim();
                    Key = Key + s_SubJect;
                }
                else
                {
                    s_SubJect = "journalsubject";
                    Key = Key + s_SubJect;
                    Key = Key.Trim();
                }
            }
            if (RalvoVik.Classes.MessageClass.Journal_Start)
            {
                StartDateTime = createDateTime(f_objJrnlItem.Start.Day, f_objJrnlItem.Start.Month, f_objJrnlItem.Start.Second, f_objJrnlItem.Start.Minute, f_objJrnlItem.Start.Hour, f_objJrnlItem.Start.Year);
                Key = Key + StartDateTime;
            }
            // Attachments add their count and the non-empty file names joined with '-', as for
            // appointments. An empty or null list adds "jouratt" instead of "0", and that
            // placeholder is listed in the journal rejection check.
            if (RalvoVik.Classes.MessageClass.Journal_Attachment)
            {
                // An exception while reading attachments is swallowed. Whatever was appended
                // before it stays in the key, and building continues with the body.
                try
                {
                    if (f_objJrnlItem.Attachments != null && f_objJrnlItem.Attachments.Count > 0)
                    {
                        Key = Key + f_objJrnlItem.Attachments.Count.ToString();
                        for (int i = 0; i < f_objJrnlItem.Attachments.Count; i++)
                        {
                            var attachment = (CDT.SysMessagingItems.Attachment)f_objJrnlItem.Attachments[i];
                            if (!string.IsNullOrEmpty(attachment.FileName))
                            {
                                Key = Key + attachment.FileName + "-";
                            }
                        }
                        Key = Key.TrimEnd('-');
                    }
                    else
                    {
                        Key = Key + "jouratt";
                        Key = Key.Trim();
                    }
                }
                catch (Exception)
                {
                }
            }
            // The body hash is built exactly as for notes and appointments. An empty Body and
            // HTMLBody add nothing.
            if (RalvoVik.Classes.MessageClass.Journal_Body)
            {
                if (!String.IsNullOrEmpty(f_objJrnlItem.Body))
                {
                    Body = createMD5Hash(f_objJrnlItem.Body.Trim().Replace(" ", string.Empty));
                }
                else if (!String.IsNullOrEmpty(f_objJrnlItem.HTMLBody))
                {
                    Body = createMD5Hash(f_objJrnlItem.HTMLBody.Trim().Replace(" ", string.Empty));
                }
                Key = Key + Body;
            }
            // Categories, companies, conversation topic and billing information each add the
            // trimmed value, or their own placeholder when empty.
            if (RalvoVik.Classes.MessageClass.Journal_Categories)
            {
                if (!String.IsNullOrEmpty(f_objJrnlItem.Categories))
                {
                    Categories = f_objJrnlItem.Categories.Trim();
                    Key = Key + Categories;
                }
                else
                {
                    Categories = "journalcat";
                    Key = Key + Categories;
                    Key = Key.Trim();
                }
            }
            if (RalvoVik.Classes.MessageClass.Journal_EntryType)
            {
                // Under the Journal_EntryType flag, the entry type is what gets appended. When it is
                // empty, nothing is added.
                if (!String.IsNullOrEmpty(f_objJrnlItem.Type))
                {
                    EntryType = f_objJrnlItem.Type.Trim();
                }
                Key = Key + EntryType;
            }
            if (RalvoVik.Classes.MessageClass.Journal_Companies)
            {
                if (!String.IsNullOrEmpty(f_objJrnlItem.Companies))
                {
                    Companies = f_objJrnlItem.Companies.Trim();
                    Key = Key + Companies;
                }
                else
                {
                    Companies = "journalcompny";
                    Key = Key + Companies;
                    Key = Key.Trim();
                }
            }
            // The end, last modification time and creation time are appended through
            // createDateTime with no placeholder, so each one always adds text when its switch is
            // on.
            if (RalvoVik.Classes.MessageClass.Journal_End)
            {
                EndDateTime = createDateTime(f_objJrnlItem.End.Day, f_objJrnlItem.End.Month, f_objJrnlItem.End.Second, f_objJrnlItem.End.Minute, f_objJrnlItem.End.Hour, f_objJrnlItem.End.Year);
                Key = Key + EndDateTime;
            }
            if (RalvoVik.Classes.MessageClass.Journal_LastModTime)
            {
                LastModTime = createDateTime(f_objJrnlItem.LastModificationTime.Day, f_objJrnlItem.LastModificationTime.Month, f_objJrnlItem.LastModificationTime.Second, f_objJrnlItem.LastModificationTime.Minute, f_objJrnlItem.LastModificationTime.Hour, f_objJrnlItem.LastModificationTime.Year);
                Key = Key + LastModTime;
            }
            if (RalvoVik.Classes.MessageClass.Journal_ConversationTopic)
            {
                if (!String.IsNullOrEmpty(f_objJrnlItem.ConversationTopic))
                {
                    ConversationTopic = f_objJrnlItem.ConversationTopic.Trim();
                    Key = Key + ConversationTopic;
                }
                else
                {
                    ConversationTopic = "journalcoversionTop";
                    Key = Key + ConversationTopic;
                    Key = Key.Trim();
                }
            }
            if (RalvoVik.Classes.MessageClass.Journal_BillInfo)
            {
                if (!String.IsNullOrEmpty(f_objJrnlItem.BillingInformation))
                {
                    BillingInformation = f_objJrnlItem.BillingInformation.Trim();
                    Key = Key + BillingInformation;
                }
                else
                {
                    BillingInformation = "journalBillinfo";
                    Key = Key + BillingInformation;
                    Key = Key.Trim();
                }
            }
            if (RalvoVik.Classes.MessageClass.Journal_CreationTime)
            {
                CreationTime = createDateTime(f_objJrnlItem.CreationTime.Day, f_objJrnlItem.CreationTime.Month, f_objJrnlItem.CreationTime.Second, f_objJrnlItem.CreationTime.Minute, f_objJrnlItem.CreationTime.Hour, f_objJrnlItem.CreationTime.Year);
                Key = Key + CreationTime;
            }

            // Rejects a key that is only the prefix, or the prefix plus exactly one journal
            // placeholder. Keys with two or more placeholders, or any real field value, are
            // accepted.
            if (RalvoVik.Classes.MessageClass.AccrossFolders)
            {
                if (Key.Equals(foldername) ||
                    Key.Equals(foldername + "jouratt") ||
                    Key.Equals(foldername + "journalcompny") ||
                    Key.Equals(foldername + "journalcat") ||
                    Key.Equals(foldername + "journalsubject") ||
                    Key.Equals(foldername + "journalcoversionTop") ||
                    Key.Equals(foldername + "journalBillinfo")
                    )
                {
                    return false;
                }
            }
            else
            {
                // Same rejection against the full trimmed folder path, used when AccrossFolders is
                // off.
                if (Key.Equals(f_objJrnlItem.FolderPath.Trim()) ||
                    Key.Equals(f_objJrnlItem.FolderPath.Trim() + "jouratt") ||
                    Key.Equals(f_objJrnlItem.FolderPath.Trim() + "journalcompny") ||
                    Key.Equals(f_objJrnlItem.FolderPath.Trim() + "journalcat") ||
                    Key.Equals(f_objJrnlItem.FolderPath.Trim() + "journalsubject") ||
                    Key.Equals(f_objJrnlItem.FolderPath.Trim() + "journalcoversionTop") ||
                    Key.Equals(f_objJrnlItem.FolderPath.Trim() + "journalBillinfo")
                    )
                {
                    return false;
                }
            }
            if (string.IsNullOrEmpty(Key)) return false;
            key = Key;
            return true;
        }

        /// <summary>
        /// Counting pass for tasks. It uses TryBuildTaskDuplicateKey with m_TaskDupCounts and
        /// follows the same skip, increment or start-at-1 steps as the other kinds.
        /// </summary>
        private void CountTaskDuplicate(CDT.SysMessagingItems.TaskItem p_Task)
        {
             string Key;
            if (!TryBuildTaskDuplicateKey(p_Task, out Key)) return;
            int existing = 0;
            if (m_TaskDupCounts.TryGetValue(Key, out existing))
                m_TaskDupCounts[Key] = existing + 1;
            else
                m_TaskDupCounts[Key] = 1;
        }

        /// <summary>
        /// True only when the task's key was counted more than once by CountTaskDuplicate. A task
        /// that cannot be keyed, or was never counted, gives false.
        /// </summary>
        private bool IsTaskDuplicateByCount(CDT.SysMessagingItems.TaskItem p_Task)
        {
            string Key;
            if (!TryBuildTaskDuplicateKey(p_Task, out Key)) return false;
            int existing = 0;
            if (m_TaskDupCounts.TryGetValue(Key, out existing))
                return existing > 1;
            return false;
        }

        #endregion
    }
}
