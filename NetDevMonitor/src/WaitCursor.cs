using System;
using System.Windows.Forms;

namespace NetDevMonitor
{
    /// <summary>
    /// Shows the wait cursor for the lifetime of a using block and puts the given cursor back
    /// when disposed.
    /// </summary>
    internal sealed class WaitCursor : IDisposable
    {
        private readonly Cursor _restore;

        public WaitCursor(Cursor restore)
        {
            _restore = restore;
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = _restore;
        }
    }
}
