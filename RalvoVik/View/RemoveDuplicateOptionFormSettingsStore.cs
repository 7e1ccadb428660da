/*
 * Persists the duplicate-removal form settings as XML, preferring an XML folder beside the running
 * assembly and otherwise an XML folder under the user's application data. Save tries the primary
 * file first and writes the fallback only when that attempt throws. Load reads whichever existing
 * file was written most recently, and moves to the other if that one fails. Neither method throws:
 * errors are logged, and Load returns a new default object.
 */
using log4net;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace RalvoVik.View
{
    static class RemoveDuplicateOptionFormSettingsStore
    {
        public static ILog m_objLogFile = LogManager.GetLogger("RemoveDuplicateOptionFormSettingsStore");
        const string FileName = "RemoveDuplicateOptionFormSettings.xml";
        static readonly string PrimaryDirectory = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "XML");
        static readonly string FallbackDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "XML");
        static string PrimaryPath { get { return Path.Combine(PrimaryDirectory, FileName); } }
        static string FallbackPath { get { return Path.Combine(FallbackDirectory, FileName); } }

        internal static RemoveDuplicateOptionFormSettings Load(string appTitle)
        {
            var serializer = new XmlSerializer(typeof(RemoveDuplicateOptionFormSettings));
            // The file saved last wins whenever it parses, as Save writes the fallback when the
            // primary cannot be written; the other is read only when that one is unreadable or
            // not of this type. A missing file sorts last and is skipped.
            foreach(var path in new[] { PrimaryPath, FallbackPath }.OrderByDescending(File.GetLastWriteTimeUtc))
            {
                if (!File.Exists(path))
                    continue;

                try
                {
                    using(var stream = File.OpenRead(path))
                    {
                        // A result that is not a settings object is not returned, and the loop
                        // moves on to the other file.
                        if(serializer.Deserialize(stream) is RemoveDuplicateOptionFormSettings settings) return settings;
                    }
                }catch(Exception ex)
                {
                    m_objLogFile.Error("->Load()->Saved duplicate-removal settings could not be read. Defaults will be used", ex);
                }
            }

            // This is reached when neither file exists or neither one parses, so callers always
            // get a non-null object.
            return new RemoveDuplicateOptionFormSettings();
        }

        internal static void Save(RemoveDuplicateOptionFormSettings settings, string appTitle, string context)
        {
            if(settings == null) settings = new RemoveDuplicateOptionFormSettings();
            var serializer = new XmlSerializer(typeof(RemoveDuplicateOptionFormSettings));

            try
            {
                // CreateDirectory does nothing if the folder already exists. Access or security
                // failures here or in File.Create move to the fallback without logging, while I/O
                // and other errors are logged first.
                Directory.CreateDirectory(PrimaryDirectory);
                using(var stream = File.Create(PrimaryPath))
                    serializer.Serialize(stream, settings);
                // Returning here leaves the fallback untouched, so the primary stays the newer
                // file for Load.
                return;
            }
            catch(UnauthorizedAccessException)
            {
            }
            catch(System.Security.SecurityException)
            {
            }
            catch(IOException ex)
            {
                m_objLogFile.Error("->Save()->Unable to save settings to the primary location. Attempting a fallback location", ex);
            }
            catch(Exception ex)
            {
                m_objLogFile.Error("->Save()->Unexpected error while saving settings. Attempting a fallback location.", ex);
            }

            try
            {
                Directory.CreateDirectory(FallbackDirectory);
                // File.Create overwrites any older fallback. Failures are only logged, so the
                // settings can stay unsaved without the caller knowing.
                using(var stream = File.Create(FallbackPath))
                    serializer.Serialize(stream, settings);
            }catch(Exception ex)
            {
                m_objLogFile.Error("->Save()->Unable to save duplicate-removal settings", ex);
            }
        }
    }
}
