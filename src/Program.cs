using System;
using System.Windows.Forms;

namespace FacebookGrowler
{
    /// <summary>
    /// Entry point; runs the main form on a single-threaded apartment thread as Windows Forms
    /// requires.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Blocks until the main form closes.
            Application.Run(new Form1());
        }
    }
}
