using System.Windows.Forms;

namespace NetDevMonitor
{
    /// <summary>
    /// A panel painted through a back buffer, so moving and resizing content doesn't flicker.
    /// </summary>
    public class DoubleBufferPanel : Panel
    {
        public DoubleBufferPanel()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }
    }
}
