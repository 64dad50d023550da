/*
 * Four status levels, numbered upward from Unknown to Critical; zero is Unknown.
 */
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Resources;

namespace NetDevMonitor.UIControls
{
    public enum StatusType
    {
        Unknown = 0, OK = 1, Warning = 2, Critical = 3
    }
}
