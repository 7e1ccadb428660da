using System;
using System.Windows.Forms;

namespace RalvoVik
{
    static class Program
    {
        /// <summary>
        /// Starts the program as what an unlicensed copy is: a demo that is not activated.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm("DEMO", "100"));
        }
    }
}
