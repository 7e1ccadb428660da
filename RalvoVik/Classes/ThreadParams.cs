/*
 * Holds the settings for one export run: the output format, the naming convention and its index,
 * and the destination folder, all set once by the constructor.
 */
using CDT.SysMessagingItems;

namespace RalvoVik.Classes
{
    /// <summary>
    /// Thread parameters
    /// </summary>
    public class ThreadParams
    {
        public OperationParam.ExportAs m_ExportAs;
        public string m_strNamingConvention;
        public string m_strDestFoldPath;
        public int m_ConventionIndx;

        /// <summary>
        /// The fields are public, so they can still be changed after construction.
        /// </summary>
        public ThreadParams(string p_NamingConvention, string p_DestFolder, OperationParam.ExportAs p_ExportAs,int p_ConventionIndx)
        {
            //Assign overall variables
            m_ConventionIndx = p_ConventionIndx;
            m_ExportAs = p_ExportAs;
            m_strNamingConvention = p_NamingConvention;
            m_strDestFoldPath = p_DestFolder;
        }
    }
}
