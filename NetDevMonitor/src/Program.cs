using System;
using System.Windows.Forms;

namespace NetDevMonitor
{
    internal static class Program
    {
        /// <summary>
        /// Runs the widget. MainForm enables visual styles in its constructor and does its own setup and
        /// first-run configuration in its Load.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
