using System;
using System.Linq;
using System.Reflection;
using System.IO;

namespace RalvoVik.Classes
{
    /// <summary>
    /// Locations and tag names for the XML file that defines the preview grid columns.
    /// </summary>
    internal static class UserInput
    {
        /// <summary>
        /// Gets and sets xml file path where grid columns are defined
        /// </summary>
        internal static string SearchGridXmlFilePath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) +
                                                       Path.DirectorySeparatorChar + "XML" + Path.DirectorySeparatorChar + "SearchGridCols.xml";
        /// <summary>
        /// This is the xml tag name from where grid view columns info are read
        /// </summary>
        internal static string SearchXMLTagName = "SearchCol";

        #region public enum

        /// <summary>
        /// This class encapsulates all the important attributes witch defines grid column name.
        /// these attributes are named same as grid column header text.
        /// These attributes are read in xml file and set the text of previev grid columns same 
        /// as these attributes
        /// </summary>
        internal static class SearchGridAttributes
        {
            /// <summary>
            /// These values must match the attribute names used in SearchGridCols.xml.
            /// </summary>
            internal static String Name = "Name";
            internal static String Type = "Type";
            internal static String Hidden = "Hidden";
        }

        #endregion

        #region Class GridColumn

        internal class GridColumns
        {
        }

        #endregion
    }
}
