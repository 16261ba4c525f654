using System;
using System.Windows.Forms;

namespace calvoDor.ProFi.Client
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must run before the first window is created; Windows Forms throws if it is
            // called later.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmClient());
            // The program ends with its window, also when a search thread waits for a window closed meanwhile.
            Environment.Exit(0);
        }
    }
}
