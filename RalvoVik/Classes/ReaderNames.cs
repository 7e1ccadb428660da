namespace RalvoVik.Classes
{
    public static class ReaderNames
    {
        /// <summary>
        /// this is the name of OST Reader
        /// </summary>
        public static string OSTReader = "Microsoft Outlook";
    }
}
