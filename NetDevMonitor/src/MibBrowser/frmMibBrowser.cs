/*
 * Wraps the MibBrowser control in a modal dialog and passes each device, credential and OID
 * property straight through to it, so the caller sets them before showing the dialog and reads
 * OidVal and PollAsTable after OK. Pressing OK runs the control's test if it has not passed yet.
 * The dialog then closes only when that test was not cancelled and the control reports a valid
 * selection. Cancel closes through its DialogResult without touching the control.
 */
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace NetDevMonitor.MibBrowser
{
    /// <summary>
    /// Dialog around the MibBrowser control. OK takes the OID that passed the test on the device
    /// (testing it first if needed) and whether it is polled as a table.
    /// </summary>
    public class frmMibBrowser : Form
    {
        /// <summary>
        /// The one MibBrowser instance behind every public property; nothing is copied, so values
        /// set before ShowDialog land directly in the control.
        /// </summary>
        private readonly MibBrowser mibBrowser = new MibBrowser();

        public frmMibBrowser()
        {
            Text = "Browse MIBs";
            Name = "frmMibBrowser";
            ShowInTaskbar = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(761, 530);
            MinimumSize = new Size(600, 400);
            BackgroundImage = Properties.Resources.background_settings;
            BackgroundImageLayout = ImageLayout.Stretch;

            PictureBox picTitle = new PictureBox();
            picTitle.Image = Properties.Resources.title_browseMIBs;
            picTitle.BackColor = Color.Transparent;
            picTitle.SizeMode = PictureBoxSizeMode.AutoSize;
            picTitle.Location = new Point(8, 4);

            // Sits below the title image and is anchored on all sides, so it grows with the dialog
            // while the bottom-right buttons stay beneath it.
            mibBrowser.SetBounds(8, 44, 745, 444);
            mibBrowser.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            // OK has no DialogResult of its own, so clicking it leaves the dialog open until
            // btnOk_Click sets one.
            Button btnOk = new Button();
            btnOk.Text = "&OK";
            btnOk.SetBounds(597, 497, 75, 23);
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOk.Click += btnOk_Click;
            Button btnCancel = new Button();
            btnCancel.Text = "&Cancel";
            // Together with CancelButton below, Esc or a click closes the modal dialog as Cancel
            // without running the test.
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(678, 497, 75, 23);
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            Controls.AddRange(new Control[] { picTitle, mibBrowser, btnOk, btnCancel });
            CancelButton = btnCancel;
        }

        public string DeviceName
        {
            get { return mibBrowser.DeviceName; }
            set { mibBrowser.DeviceName = value; }
        }

        public IPAddress DeviceAddress
        {
            get { return mibBrowser.DeviceAddress; }
            set { mibBrowser.DeviceAddress = value; }
        }

        public SnmpCredential SnmpCredential
        {
            get { return mibBrowser.SnmpCredential; }
            set { mibBrowser.SnmpCredential = value; }
        }

        public bool EnableCredentialSelection
        {
            get { return mibBrowser.EnableCredentialSelection; }
            set { mibBrowser.EnableCredentialSelection = value; }
        }

        public bool EnableDeviceSelection
        {
            get { return mibBrowser.EnableDeviceSelection; }
            set { mibBrowser.EnableDeviceSelection = value; }
        }

        /// <summary>
        /// Selected when the dialog opens, over OidVal.
        /// </summary>
        public string StartingOID
        {
            get { return mibBrowser.StartingOID; }
            set { mibBrowser.StartingOID = value; }
        }

        /// <summary>
        /// The OID selected when the dialog opens; after OK, the tested OID.
        /// </summary>
        public OidValue OidVal
        {
            get { return mibBrowser.SelectedOid; }
            set { mibBrowser.SelectedOid = value; }
        }

        /// <summary>
        /// Read-only; meaningful to the caller after the dialog returns OK.
        /// </summary>
        public bool PollAsTable
        {
            get { return mibBrowser.PollAsTable; }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Tests only when no passing result exists yet, so pressing OK after a passed test
            // does not query the device again.
            if (!mibBrowser.TestPassed)
                mibBrowser.PerformTest();

            // The checks below read the control's state right after PerformTest returns. A
            // cancelled test keeps the dialog open with no message.
            if (mibBrowser.TestCancelled)
                return;

            // Any other invalid selection also keeps the dialog open, this time with a prompt.
            if (!mibBrowser.ValidMibSelected)
            {
                MessageBox.Show(this, "Select an object that is not a folder and passes the test on the device.",
                    Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Setting DialogResult closes the modal dialog, and ShowDialog returns OK to the
            // caller.
            DialogResult = DialogResult.OK;
        }
    }
}
