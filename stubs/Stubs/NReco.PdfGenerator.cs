// Stand-in for NReco.PdfGenerator (not served here): HtmlToPdfConverter hands the HTML file to
// Debian's wkhtmltopdf, with the margins and orientation as its options.
using System;
using System.Diagnostics;
using System.Globalization;

namespace NReco.PdfGenerator
{
    public enum PageOrientation { Portrait }

    public class PageMargins
    {
        public float Top { get; set; }
        public float Bottom { get; set; }
    }

    public class HtmlToPdfConverter
    {
        public PageMargins Margins { get; set; }
        public PageOrientation Orientation { get; set; }

        /// <summary>
        /// The cover HTML argument is ignored here, while NReco's converter adds it as a cover
        /// page.
        /// </summary>
        public void GeneratePdfFromFile(string p_strHtmlPath, string p_strCoverHtml, string p_strPdfPath)
        {
            string f_strArgs = "--quiet --orientation " + Orientation;
            if (Margins != null)
                f_strArgs += " -T " + Margins.Top.ToString(CultureInfo.InvariantCulture) + "mm -B " + Margins.Bottom.ToString(CultureInfo.InvariantCulture) + "mm";
            ProcessStartInfo f_objInfo = new ProcessStartInfo("wkhtmltopdf", f_strArgs + " \"" + p_strHtmlPath + "\" \"" + p_strPdfPath + "\"");
            f_objInfo.UseShellExecute = false;
            f_objInfo.RedirectStandardError = true;
            using (Process f_objProcess = Process.Start(f_objInfo))
            {
                string f_strError = f_objProcess.StandardError.ReadToEnd();
                f_objProcess.WaitForExit();
                if (f_objProcess.ExitCode != 0)
                    throw new Exception("wkhtmltopdf failed: " + f_strError);
            }
        }
    }
}
