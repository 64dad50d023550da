using System.Drawing;
using System.Windows.Forms;

namespace NetDevMonitor
{
    /// <summary>
    /// The borderless frame of a free-tool widget: it paints its own background, border and
    /// caption (Text in CaptionFont) and is moved by dragging the caption. Derived forms put their
    /// title buttons into the caption and their content below it.
    /// </summary>
    public class FreeToolForm : Form
    {
        /// <summary>Height of the caption strip the window is dragged by.</summary>
        protected const int CaptionHeight = 33;

        private Point _dragOffset;
        private bool _dragging;

        public FreeToolForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            BackColor = Color.FromArgb(41, 102, 110);
            CaptionFont = SystemFonts.CaptionFont;
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>The font the caption is drawn in.</summary>
        public Font CaptionFont { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen border = new Pen(Color.FromArgb(100, 119, 122)))
            {
                e.Graphics.DrawRectangle(border, 0, 0, Width - 1, Height - 1);
            }
            TextRenderer.DrawText(e.Graphics, Text, CaptionFont, new Rectangle(9, 1, Width - 90, CaptionHeight - 10),
                ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Y < CaptionHeight)
            {
                _dragging = true;
                _dragOffset = e.Location;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_dragging)
            {
                Point screen = PointToScreen(e.Location);
                Location = new Point(screen.X - _dragOffset.X, screen.Y - _dragOffset.Y);
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _dragging = false;
            base.OnMouseUp(e);
        }
    }
}
