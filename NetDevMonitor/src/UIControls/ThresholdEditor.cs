using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace NetDevMonitor.UIControls
{
    /// <summary>
    /// One row that edits a Threshold: the operator and the warning and critical levels. A blank
    /// level is unset, so it never changes the status.
    /// </summary>
    public class ThresholdEditor : UserControl
    {
        private readonly ComboBox cboOperator = new ComboBox();
        private readonly TextBox txtWarning = new TextBox();
        private readonly TextBox txtCritical = new TextBox();

        public ThresholdEditor()
        {
            // Items follow the enum order, so an item's index is the operator's value.
            cboOperator.DropDownStyle = ComboBoxStyle.DropDownList;
            cboOperator.Items.AddRange(new object[] { "greater than", "greater than or equal to", "equal to", "less than or equal to", "less than" });
            cboOperator.SelectedIndex = 0;
            cboOperator.SetBounds(130, 0, 170, 21);
            txtWarning.SetBounds(365, 0, 90, 20);
            txtCritical.SetBounds(525, 0, 90, 20);
            // Set here, or the boxes would take the host's light ForeColor.
            cboOperator.ForeColor = txtWarning.ForeColor = txtCritical.ForeColor = SystemColors.WindowText;

            Controls.Add(NewLabel("Alert when value is", 0));
            Controls.Add(cboOperator);
            Controls.Add(NewLabel("Warning", 310));
            Controls.Add(txtWarning);
            Controls.Add(NewLabel("Critical", 470));
            Controls.Add(txtCritical);
            Size = new Size(676, 22);
        }

        private static Label NewLabel(string text, int left)
        {
            Label lbl = new Label();
            lbl.Text = text;
            lbl.AutoSize = true;
            lbl.BackColor = Color.Transparent;
            lbl.Location = new Point(left, 3);
            return lbl;
        }

        /// <summary>
        /// Gets a new Threshold built from the fields, or shows one; null clears the fields.
        /// </summary>
        public Threshold Threshold
        {
            get
            {
                ThresholdOperator oper = (ThresholdOperator)cboOperator.SelectedIndex;
                return new Threshold(ReadLevel(txtWarning, oper), ReadLevel(txtCritical, oper), oper);
            }
            set
            {
                cboOperator.SelectedIndex = (int)(value == null ? ThresholdOperator.Greater : value.ThresholdOperator);
                txtWarning.Text = value != null && value.HasWarningThreshold ? value.WarnLevel.ToString(CultureInfo.CurrentCulture) : string.Empty;
                txtCritical.Text = value != null && value.HasCriticalThreshold ? value.CriticalLevel.ToString(CultureInfo.CurrentCulture) : string.Empty;
            }
        }

        /// <summary>
        /// Blank or non-numeric text is unset. Equal's default level 0 is a real level, so Equal
        /// uses MaxValue, which no reading matches.
        /// </summary>
        private static double ReadLevel(TextBox box, ThresholdOperator oper)
        {
            double level;
            if (double.TryParse(box.Text.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out level))
                return level;

            return oper == ThresholdOperator.Equal ? double.MaxValue : Threshold.DefaultLevel(oper);
        }
    }
}
