/*
 * A dialog that hosts a ThwackListControl. When it is shown, the list is pointed at the working
 * copy's device name and filled. Import asks the control to validate, and the dialog closes as OK
 * with SelectedNDP set only when that validation reports success.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NetDevMonitor
{
    /// <summary>
    /// Lists the community's monitors (<see cref="ThwackListControl"/>) and downloads the chosen one;
    /// after OK, <see cref="SelectedNDP"/> holds it.
    /// </summary>
    public class ThwackMonitorsForm : Form
    {
        /// <summary>
        /// Settings passed in by the caller; only DeviceName is read here.
        /// </summary>
        private readonly settings _workingCopy;
        private Panel pnlTitle;
        private PictureBox picHeader;
        private ThwackListControl thwackList;
        private Button btnOk;
        private Button btnCancel;

        internal ThwackMonitorsForm(IWin32Window owner, settings workingCopy)
        {
            _workingCopy = workingCopy;
            InitializeComponent();
            Owner = owner as Form;
        }

        /// <summary>
        /// Gets the monitor downloaded for import.
        /// </summary>
        public CustomPoller SelectedNDP { get; private set; }

        private void ThwackMonitorsForm_Shown(object sender, EventArgs e)
        {
            // Not in the constructor: InitializeList needs the control to be on this form.
            thwackList.ServerName = _workingCopy.DeviceName;
            thwackList.InitializeList();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The callback is replaced on every click. A false result leaves the dialog open and
            // SelectedNDP unchanged.
            thwackList.ValidationCallback = delegate(bool canNavigateForeward)
            {
                if (canNavigateForeward)
                {
                    SelectedNDP = thwackList.NdpToImport;
                    DialogResult = DialogResult.OK;
                }
            };
            // The result arrives through the callback, so DialogResult is set only there and not
            // after this call.
            thwackList.BeforeNavigateForeward();
        }

        private void InitializeComponent()
        {
            this.pnlTitle = new Panel();
            this.picHeader = new PictureBox();
            this.thwackList = new ThwackListControl();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.pnlTitle.BackColor = Color.FromArgb(61, 122, 140);
            this.pnlTitle.Controls.Add(this.picHeader);
            this.pnlTitle.Dock = DockStyle.Top;
            this.pnlTitle.Size = new Size(720, 45);
            this.picHeader.Image = global::NetDevMonitor.Properties.Resources.title_thwack;
            this.picHeader.Location = new Point(4, 8);
            this.picHeader.SizeMode = PictureBoxSizeMode.AutoSize;
            this.thwackList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.thwackList.Location = new Point(6, 50);
            this.thwackList.Name = "thwackList";
            this.thwackList.Size = new Size(708, 353);
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.BackColor = SystemColors.Control;
            this.btnOk.Location = new Point(552, 410);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.Text = "&Import";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.BackColor = SystemColors.Control;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(633, 410);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.BackColor = Color.FromArgb(41, 102, 110);
            this.ClientSize = new Size(720, 443);
            this.Controls.AddRange(new Control[] { this.thwackList, this.pnlTitle, this.btnOk, this.btnCancel });
            this.MinimizeBox = false;
            this.MinimumSize = new Size(500, 350);
            this.Name = "ThwackMonitorsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Import Monitor from thwack";
            this.Shown += new EventHandler(this.ThwackMonitorsForm_Shown);
            this.ResumeLayout(false);
        }
    }
}
