using System.Drawing;

namespace RalvoVik.Properties
{
    /// <summary>
    /// The program's images; Outlook_16 is a blank 16 x 16 placeholder for the data-file icon.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap m_objOutlook_16;

        internal static Bitmap Outlook_16
        {
            get
            {
                if (m_objOutlook_16 == null)
                {
                    m_objOutlook_16 = new Bitmap(16, 16);
                }
                return m_objOutlook_16;
            }
        }
    }
}
