// Stand-in for Aspose.Email's PersonalStorage (Aspose.Email.Storage.Pst), which the program uses only
// to test that an added Outlook data file can be opened. Here a data file is the plain XML of the
// data-file stand-in (root element <Store>, see README); anything else is refused, as the real
// library refuses a corrupted file. A file locked by another process fails with the IOException of
// opening it, "The process cannot access the file ...", which the caller tells apart by its text.
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Aspose.Email.Storage.Pst
{
    public class PersonalStorage : IDisposable
    {
        private XDocument m_objDocument;

        private PersonalStorage(XDocument p_objDocument)
        {
            m_objDocument = p_objDocument;
        }

        /// <summary>Opens and parses the data file; throws for a file that is not one.</summary>
        public static PersonalStorage FromFile(string p_strPath)
        {
            XDocument f_objDocument;
            FileStream f_objStream;
            try
            {
                f_objStream = new FileStream(p_strPath, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            catch (IOException ex) when ((ex.HResult & 0xFFFF) == 32 && ex.Message.IndexOf("The process cannot access the file", StringComparison.Ordinal) < 0)
            {
                // A sharing violation (Win32 error 32). Mono words it "Sharing violation on path";
                // the caller looks for the .NET Framework's wording, so that wording is given.
                throw new IOException("The process cannot access the file '" + p_strPath + "' because it is being used by another process.", ex);
            }
            using (f_objStream)
            {
                XmlReaderSettings f_objSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (XmlReader f_objReader = XmlReader.Create(f_objStream, f_objSettings))
                {
                    f_objDocument = XDocument.Load(f_objReader);
                }
            }
            if (f_objDocument.Root == null || f_objDocument.Root.Name.LocalName != "Store")
            {
                throw new InvalidDataException("'" + p_strPath + "' is not an Outlook data file.");
            }
            return new PersonalStorage(f_objDocument);
        }

        public void Dispose()
        {
            m_objDocument = null;
        }
    }
}
