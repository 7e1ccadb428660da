// Stand-in helper of the maker's PST reader and writer (PstReader, PstWriter): maps the items of
// CDT.SysMessagingItems to and from the data-file stand-in's XML (README). <Store Name=".."> holds
// nested <Folder Name=".." Type="INBOX">; an item is an element named after its class whose
// attributes are its public properties by name (text, bool, int, enum, DateTime in ISO "s" form);
// text with line breaks may be a child element of that name; a List<X> property is child elements
// <X ..> (Attachment, DistListEntry). Whatever is missing or unreadable keeps its default.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using CDT.SysMessagingItems;

namespace PAW
{
    internal static class DataFile
    {
        internal const string STORE = "Store";
        internal const string FOLDER = "Folder";
        private static readonly string[] m_strItemKinds = { "Mail", "AppointmentItem", "ContactItem", "DistListItem", "JournalItem", "NoteItem", "TaskItem" };
        // Where an item sits is told by its folder, not stored with it.
        private static readonly string[] m_strPathProperties = { "FolderPath", "FoldePath", "m_strFolderPath", "m_strEMLFilePath" };

        /// <summary>Reads a data file; throws for a file that is not one.</summary>
        internal static XDocument Load(string p_strPath)
        {
            XDocument f_objDocument;
            using (FileStream f_objStream = new FileStream(p_strPath, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (XmlReader f_objReader = XmlReader.Create(f_objStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                // A real PST or OST file is a binary store rather than XML, so loading one here
                // throws an XmlException, whereas a PST reader would open it.
                f_objDocument = XDocument.Load(f_objReader);
            }
            if (f_objDocument.Root == null || f_objDocument.Root.Name.LocalName != STORE)
            {
                throw new InvalidDataException("'" + p_strPath + "' is not an Outlook data file.");
            }
            return f_objDocument;
        }

        internal static byte[] ToBytes(XDocument p_objDocument)
        {
            using (MemoryStream f_objStream = new MemoryStream())
            {
                using (XmlWriter f_objWriter = XmlWriter.Create(f_objStream, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) }))
                {
                    p_objDocument.Save(f_objWriter);
                }
                return f_objStream.ToArray();
            }
        }

        internal static bool IsItem(XElement p_objElement)
        {
            return m_strItemKinds.Contains(p_objElement.Name.LocalName);
        }

        internal static FolderType ParseFolderType(string p_strType)
        {
            FolderType f_objType;
            return Enum.TryParse((p_strType ?? "").Trim(), true, out f_objType) ? f_objType : FolderType.OTHER_FOLDERS;
        }

        internal static GenericMessageItem ReadItem(XElement p_objElement)
        {
            Type f_objType = typeof(GenericMessageItem).Assembly.GetType("CDT.SysMessagingItems." + p_objElement.Name.LocalName, true);
            return (GenericMessageItem)ReadObject(Activator.CreateInstance(f_objType), p_objElement);
        }

        internal static XElement WriteItem(GenericMessageItem p_objItem)
        {
            return WriteObject(p_objItem, new XElement(p_objItem.GetType().Name));
        }

        private static IEnumerable<PropertyInfo> Properties(Type p_objType)
        {
            return p_objType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && !m_strPathProperties.Contains(p.Name));
        }

        private static Type ListEntryType(Type p_objType)
        {
            return p_objType.IsGenericType && p_objType.GetGenericTypeDefinition() == typeof(List<>) ? p_objType.GetGenericArguments()[0] : null;
        }

        private static bool IsScalar(Type p_objType)
        {
            Type f_objType = Nullable.GetUnderlyingType(p_objType) ?? p_objType;
            return f_objType == typeof(string) || f_objType == typeof(DateTime) || f_objType.IsEnum || f_objType.IsPrimitive;
        }

        private static object ReadObject(object p_objTarget, XElement p_objElement)
        {
            foreach (PropertyInfo f_objProp in Properties(p_objTarget.GetType()))
            {
                Type f_objEntryType = ListEntryType(f_objProp.PropertyType);
                if (f_objEntryType != null)
                {
                    IList f_objList = (IList)Activator.CreateInstance(f_objProp.PropertyType);
                    foreach (XElement f_objChild in p_objElement.Elements(f_objEntryType.Name))
                    {
                        f_objList.Add(ReadObject(Activator.CreateInstance(f_objEntryType), f_objChild));
                    }
                    f_objProp.SetValue(p_objTarget, f_objList, null);
                    continue;
                }
                string f_strText = (string)p_objElement.Attribute(f_objProp.Name) ?? (string)p_objElement.Element(f_objProp.Name);
                if (f_strText == null && f_objProp.PropertyType == typeof(string))
                {
                    // As Outlook, a text property that is not set reads as empty text.
                    f_strText = "";
                }
                if (f_strText == null || !IsScalar(f_objProp.PropertyType))
                {
                    continue;
                }
                try
                {
                    f_objProp.SetValue(p_objTarget, FromText(f_strText, Nullable.GetUnderlyingType(f_objProp.PropertyType) ?? f_objProp.PropertyType), null);
                }
                catch (Exception)
                {
                    // Lenient: a value that does not parse keeps the default.
                }
            }
            return p_objTarget;
        }

        private static object FromText(string p_strText, Type p_objType)
        {
            string f_strText = p_strText.Trim();
            return p_objType == typeof(string) ? p_strText : p_objType.IsEnum ? Enum.Parse(p_objType, f_strText, true)
                : p_objType == typeof(DateTime) ? DateTime.Parse(f_strText, CultureInfo.InvariantCulture)
                : p_objType == typeof(bool) ? f_strText == "1" || bool.Parse(f_strText)
                : Convert.ChangeType(f_strText, p_objType, CultureInfo.InvariantCulture);
        }

        private static XElement WriteObject(object p_objSource, XElement p_objElement)
        {
            foreach (PropertyInfo f_objProp in Properties(p_objSource.GetType()))
            {
                object f_objValue = f_objProp.GetValue(p_objSource, null);
                Type f_objEntryType = ListEntryType(f_objProp.PropertyType);
                if (f_objValue != null && f_objEntryType != null)
                {
                    foreach (object f_objEntry in (IList)f_objValue)
                    {
                        p_objElement.Add(WriteObject(f_objEntry, new XElement(f_objEntryType.Name)));
                    }
                }
                // Defaults (null, empty text, false, 0, DateTime.MinValue, an enum's 0) are left out: reading gives them back.
                if (f_objValue == null || "".Equals(f_objValue) || !IsScalar(f_objProp.PropertyType) || (f_objValue.GetType().IsValueType && f_objValue.Equals(Activator.CreateInstance(f_objValue.GetType()))))
                {
                    continue;
                }
                string f_strText = f_objValue is DateTime ? ((DateTime)f_objValue).ToString("s", CultureInfo.InvariantCulture)
                    : f_objValue is bool ? ((bool)f_objValue ? "true" : "false") : Convert.ToString(f_objValue, CultureInfo.InvariantCulture);
                if (f_strText.IndexOf('\n') >= 0)
                {
                    p_objElement.Add(new XElement(f_objProp.Name, f_strText));
                }
                else
                {
                    p_objElement.SetAttributeValue(f_objProp.Name, f_strText);
                }
            }
            return p_objElement;
        }
    }
}
