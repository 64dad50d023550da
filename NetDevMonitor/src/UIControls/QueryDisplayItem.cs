using System;
using System.Drawing;
using System.Windows.Forms;

namespace NetDevMonitor.UIControls
{
    /// <summary>
    /// One row of the widget: a status icon, the result's label and its value. The status comes
    /// from the request's threshold for numeric values; an error result shows the error icon.
    /// </summary>
    internal class QueryDisplayItem : UserControl
    {
        private readonly PictureBox _icon = new PictureBox();
        private readonly Label _label = new Label();
        private readonly Label _value = new Label();
        private StatusType _status = StatusType.Unknown;

        public QueryDisplayItem(SnmpPollingContext context, SnmpEntry entry)
        {
            BackColor = Color.Transparent;
            ForeColor = Color.WhiteSmoke;
            Margin = new Padding(0);
            // As wide as the laid-out children, so the right-anchored value keeps its right edge inside the row.
            Width = 480;

            _icon.SetBounds(26, 3, 16, 16);
            _icon.BackColor = Color.Transparent;
            _label.SetBounds(46, 0, 200, 22);
            _value.SetBounds(250, 0, 230, 22);
            _value.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            foreach (Label text in new[] { _label, _value })
            {
                text.AutoEllipsis = true;
                text.BackColor = Color.Transparent;
                text.TextAlign = ContentAlignment.MiddleLeft;
            }
            Controls.Add(_icon);
            Controls.Add(_label);
            Controls.Add(_value);

            UpdateQuery(context, entry);
        }

        public event EventHandler StatusChanged;

        public StatusType Status
        {
            get { return _status; }
        }

        /// <summary>Shows a new result for this row.</summary>
        public void UpdateQuery(SnmpPollingContext context, SnmpEntry entry)
        {
            NdpRequest request = context.NdpRequest;
            bool isError = request.ErrorMessage != null && request.ErrorMessage.Trim().Length > 0;

            // An error message gets two lines, so most of it can be read.
            Height = isError ? 40 : 22;
            _label.Height = _value.Height = Height;
            _label.Text = string.IsNullOrEmpty(entry.Label) ? entry.ID : entry.Label;
            _value.Text = string.IsNullOrEmpty(entry.FormattedValue) ? entry.RawValue : entry.FormattedValue;

            StatusType status = StatusType.OK;
            if (isError)
            {
                status = StatusType.Critical;
            }
            else if (entry.IsNumeric)
            {
                // SnmpPoller gives every request a threshold (an empty one when the monitor has none).
                switch (request.Threshold.CalculateStatus(entry.NumericValue))
                {
                    case NetDevMonitor.Status.Critical:
                        status = StatusType.Critical;
                        break;
                    case NetDevMonitor.Status.Warning:
                        status = StatusType.Warning;
                        break;
                }
            }

            Image old = _icon.Image;
            _icon.Image = isError ? Properties.Resources.error_16x16 : StatusImage(status);
            if (old != null)
                old.Dispose();

            if (status != _status)
            {
                _status = status;
                if (StatusChanged != null)
                    StatusChanged(this, EventArgs.Empty);
            }
        }

        private static Image StatusImage(StatusType status)
        {
            switch (status)
            {
                case StatusType.OK: return Properties.Resources.green_16x16;
                case StatusType.Warning: return Properties.Resources.yellow_16x16;
                case StatusType.Critical: return Properties.Resources.red_16x16;
                default: return Properties.Resources.gray_16x16;
            }
        }
    }
}
