// Stand-in for the Infragistics WinForms scroll bar, which is not available here. It holds only
// what NetDevMonitor's files use: the UltraScrollBar that MainForm scrolls its content with (hosting
// a WinForms scroll bar), its look/appearance types, and the Infragistics namespaces other files import.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    /// <summary>Look of an element; only stored.</summary>
    public class Appearance
    {
        public Image ImageBackground { get; set; }
    }

    public enum UIElementButtonStyle
    {
        Borderless
    }

    public enum DefaultableBoolean
    {
        False
    }
}

namespace Infragistics.Win.UltraWinScrollBar
{
    using Infragistics.Win;

    public class ScrollBarLook
    {
        public Appearance Appearance { get; set; }
    }

    /// <summary>Settings of the scroll bar; only stored: MainForm's bar is enabled and vertical.</summary>
    public class ScrollBarInfo
    {
        public UIElementButtonStyle ButtonStyle { get; set; }

        public bool Enabled { get; set; }

        public Orientation Orientation { get; set; }

        public ScrollBarLook ScrollBarLook { get; set; }

        public bool SetFocusOnClick { get; set; }
    }

    /// <summary>
    /// A scroll bar whose Maximum is the largest value it can reach (a WinForms bar reaches only
    /// Maximum - LargeChange + 1). Scroll is raised after Value has taken the new position.
    /// </summary>
    public class UltraScrollBar : Control, ISupportInitialize
    {
        private readonly VScrollBar _bar = new VScrollBar();
        private int _min, _max, _value;

        public UltraScrollBar()
        {
            ScrollBarInfo = new ScrollBarInfo();
            _bar.Dock = DockStyle.Fill;
            _bar.Scroll += Bar_Scroll;
            Controls.Add(_bar);
        }

        public event ScrollEventHandler Scroll;

        public Size NonAutoSize { get; set; }

        public ScrollBarInfo ScrollBarInfo { get; private set; }

        public DefaultableBoolean UseOsThemes { get; set; }

        public int Value
        {
            get { return _value; }
            set
            {
                _value = Math.Max(_min, Math.Min(_max, value));
                _bar.Value = _value;
            }
        }

        /// <summary>Sets the range; a value outside it is moved in and reported through Scroll.</summary>
        public void Initialize(int min, int max, int smallChange, int largeChange)
        {
            _min = min;
            _max = max;
            _bar.Minimum = min;
            _bar.Maximum = _max + largeChange - 1;
            _bar.SmallChange = smallChange;
            _bar.LargeChange = largeChange;
            int old = _value;
            Value = _value;
            if (old != _value)
                OnScroll(new ScrollEventArgs(ScrollEventType.ThumbPosition, old, _value));
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        private void Bar_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.EndScroll)
                return;
            int old = _value;
            _value = Math.Max(_min, Math.Min(_max, e.NewValue));
            e.NewValue = _value;
            OnScroll(new ScrollEventArgs(e.Type, old, _value));
        }

        protected virtual void OnScroll(ScrollEventArgs e)
        {
            if (Scroll != null)
                Scroll(this, e);
        }
    }
}

namespace Infragistics.Win.UltraWinTree
{
    /// <summary>Placeholder: files import this namespace but use none of its controls.</summary>
    internal static class UltraWinTreeNamespace
    {
    }
}

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>Placeholder: files import this namespace but use none of its controls.</summary>
    internal static class UltraWinGridNamespace
    {
    }
}

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>Placeholder: files import this namespace but use none of its controls.</summary>
    internal static class UltraWinEditorsNamespace
    {
    }
}
