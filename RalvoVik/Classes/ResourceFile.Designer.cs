using System.Data;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.XPath;
using SYSLocalLibrary;

namespace RalvoVik.Classes
{
    public static class ResourceFile
    {
        internal static ClassResourceManager ResourceStrManager;

        /// <summary>
        /// This function is used to get Application Name
        /// </summary>
        public static string APP_NAME
        {
            get { return ResourceStrManager.GetString("APP_NAME", "en-US"); }
        }
    }
}
