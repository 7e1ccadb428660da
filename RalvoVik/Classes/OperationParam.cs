using System;

namespace RalvoVik.Classes
{
    /// <summary> 
    /// Helper classes which are used across various form classes
    /// </summary>
    public static class OperationParam
    {
        #region ENUM

        /// <summary>
        /// Enum which holds what output files to create.
        /// </summary>
        public enum ExportAs
        {
            /// <summary>
            /// PST output comes in two forms, one made through Outlook and one made without it.
            /// </summary>
            PST_WithOutlook,
            PST_WithoutOutlook,
            EML,
            MSG,
            PDF,
        }

        #endregion

    }
}
