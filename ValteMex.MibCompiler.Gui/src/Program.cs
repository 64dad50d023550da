/*
 * Entry point that turns on visual styles and GDI+ text rendering defaults, then runs the MIB
 * compiler window until it closes.
 */
using System;
using System.Windows.Forms;

namespace ValteMex.MibCompiler.Gui
{
    internal static class Program
    {
        /// <summary>
        /// Starts the MIB compiler window.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MibCompilerForm());
        }
    }
}
