using System;
using System.Drawing;
using System.Windows.Forms;

namespace NetDevMonitor.UIControls
{
    /// <summary>
    /// A collapsible section of the widget: a header with an expand/collapse button and a title,
    /// and below it the rows of the section. Collapsing leaves only the header; the height follows
    /// the visible rows, and Status is the section's overall status.
    /// </summary>
    internal class BasePanelType : UserControl
    {
        private const int HeaderHeight = 24;

        private readonly Panel _header = new Panel();
        private readonly FreeToolImageButton _expandButton = new FreeToolImageButton();
        private StatusType _status = StatusType.Unknown;
        private bool _expanded = true;

        public BasePanelType()
        {
            TitleLabel = new Label();
            Content = new Panel();
            BackColor = Color.Transparent;
            ForeColor = Color.WhiteSmoke;
            Margin = new Padding(0);

            _header.Dock = DockStyle.Top;
            _header.Height = HeaderHeight;
            _header.BackColor = Color.Transparent;
            _header.BackgroundImage = Properties.Resources.background_expanded;
            _header.BackgroundImageLayout = ImageLayout.Stretch;

            _expandButton.SizeMode = PictureBoxSizeMode.CenterImage;
            _expandButton.SetBounds(4, 4, 16, 16);
            _expandButton.BackColor = Color.Transparent;
            _expandButton.Click += delegate { Expanded = !Expanded; };

            TitleLabel.SetBounds(24, 0, 400, HeaderHeight);
            TitleLabel.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
            TitleLabel.AutoEllipsis = true;
            TitleLabel.BackColor = Color.Transparent;
            TitleLabel.Font = new Font("Arial", 9F, FontStyle.Bold);
            TitleLabel.Click += delegate { Expanded = !Expanded; };

            _header.Controls.Add(TitleLabel);
            _header.Controls.Add(_expandButton);

            Content.Dock = DockStyle.Fill;
            Content.BackColor = Color.Transparent;
            Controls.Add(Content);
            Controls.Add(_header);
            SetButtonImages();
            UpdateHeight();
        }

        public event EventHandler ExpandedChanged;

        public event EventHandler StatusChanged;

        /// <summary>The worst status among the section's rows.</summary>
        public StatusType Status
        {
            get { return _status; }
            protected set
            {
                if (_status != value)
                {
                    _status = value;
                    if (StatusChanged != null)
                        StatusChanged(this, EventArgs.Empty);
                }
            }
        }

        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                if (_expanded == value)
                    return;
                _expanded = value;
                SetButtonImages();
                UpdateHeight();
                if (ExpandedChanged != null)
                    ExpandedChanged(this, EventArgs.Empty);
            }
        }

        protected Label TitleLabel { get; private set; }

        /// <summary>Holds the rows, docked to the top in the order they were added.</summary>
        protected Panel Content { get; private set; }

        /// <summary>Removes every row and forgets the status.</summary>
        public virtual void Reset()
        {
            Content.SuspendLayout();
            while (Content.Controls.Count > 0)
            {
                Control row = Content.Controls[0];
                Content.Controls.Remove(row);
                row.Dispose();
            }
            Content.ResumeLayout();
            Status = StatusType.Unknown;
            UpdateHeight();
        }

        /// <summary>Fits the height to the header plus, when expanded, the rows (also while the form is hidden).</summary>
        protected void UpdateHeight()
        {
            int height = HeaderHeight;
            if (_expanded)
            {
                foreach (Control row in Content.Controls)
                    height += row.Height;
            }
            Height = height;
        }

        private void SetButtonImages()
        {
            _expandButton.NormalImage = _expanded ? Properties.Resources.button_expanded : Properties.Resources.button_collapsed;
            _expandButton.HoverImage = _expanded ? Properties.Resources.button_expanded_mo : Properties.Resources.button_collapsed_mo;
            _expandButton.Image = _expandButton.NormalImage;
        }
    }
}
