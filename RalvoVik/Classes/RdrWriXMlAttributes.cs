using System;

namespace RalvoVik.Classes
{
    /// <summary>
    /// Attribute names read from the reader and writer XML files. They must match those files
    /// exactly.
    /// </summary>
    internal static class RdrWriXMlAttributes
    {
        /// <summary>
        /// This attribute hold name property of the reader/writer or any tool defined
        /// in the XML file
        /// </summary>
        internal static String Name = "Name";
        /// <summary>
        /// This attribute holds extensions which is supported by tool
        /// </summary>
        internal static String Extensions = "Extensions";
        /// <summary>
        /// This attribute holds dll name of the tool
        /// </summary>
        internal static String Dll = "Dll";
        /// <summary>
        /// This attribute holds class name of the tool, it includes namespace also
        /// </summary>
        internal static String ClassName = "ClassName";
        /// <summary>
        /// THis attribute holds version number of the tool
        /// </summary>
        internal static String Version = "Version";
    }
}
