/*
 * Builds a fixed-size SNMP credential dialog entirely in code and fills it through the
 * SnmpCredential setter. SetEnabledState turns fields on and off whenever the version,
 * authentication or privacy choice changes. On OK, Check validates the fields, and btnOk_Click
 * builds a new credential object instead of editing the one that was shown. That new object is
 * passed to SnmpCredManager.AddCredential and is what the SnmpCredential getter returns
 * afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ValteMex.Net.SNMP;

namespace NetDevMonitor
{
    /// <summary>
    /// Edits one SNMP credential (v1, v2c or v3). On OK the credential is registered with
    /// SnmpCredManager under its name, so every list of credentials then finds it.
    /// </summary>
    public class frmSnmpCredentials : Form
    {
        private readonly Label lblDevice = new Label();
        private readonly TextBox txtName = new TextBox();
        private readonly ComboBox cboVersion = new ComboBox();
        private readonly TextBox txtCommunity = new TextBox();
        private readonly GroupBox grpV3 = new GroupBox();
        private readonly TextBox txtUser = new TextBox();
        private readonly TextBox txtContext = new TextBox();
        private readonly ComboBox cboAuth = new ComboBox();
        private readonly TextBox txtAuthPwd = new TextBox();
        private readonly ComboBox cboPriv = new ComboBox();
        private readonly TextBox txtPrivPwd = new TextBox();
        /// <summary>
        /// The credential that was loaded, replaced by a new object when OK succeeds; btnOk_Click
        /// reads its V3SessionHandle before replacing it.
        /// </summary>
        private SnmpCredential _credential;

        public frmSnmpCredentials()
        {
            Text = "SNMP Credentials";
            Name = "frmSnmpCredentials";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            // The height of 373 leaves a 12-pixel margin under the buttons, which sit at top 338
            // and are 23 high, so their bottom edge is 361.
            ClientSize = new Size(380, 373);

            lblDevice.SetBounds(12, 12, 356, 18);
            Controls.Add(lblDevice);
            // Rows are 28 pixels apart (40, 68, 96), and the SNMPv3 group starts below the last
            // row at 126.
            AddRow(this, "Credential name:", txtName, 40);
            AddRow(this, "SNMP version:", cboVersion, 68);
            AddRow(this, "Community:", txtCommunity, 96);

            grpV3.Text = "SNMPv3";
            // The rows inside the group run from 20 to 160; the last field ends at 180, inside the
            // group's height of 198.
            grpV3.SetBounds(12, 126, 356, 198);
            Controls.Add(grpV3);
            AddRow(grpV3, "User name:", txtUser, 20);
            AddRow(grpV3, "Context:", txtContext, 48);
            AddRow(grpV3, "Authentication:", cboAuth, 76);
            AddRow(grpV3, "Auth password:", txtAuthPwd, 104);
            AddRow(grpV3, "Privacy:", cboPriv, 132);
            AddRow(grpV3, "Privacy password:", txtPrivPwd, 160);
            txtAuthPwd.PasswordChar = txtPrivPwd.PasswordChar = '*';

            // Item indexes are the version minus one and the SNMPAuth / SNMPPriv values.
            cboVersion.Items.AddRange(new object[] { "SNMPv1", "SNMPv2c", "SNMPv3" });
            // The items are boxed enum values rather than strings, so the SelectedItem assignments
            // in the setter match them by value and btnOk_Click can cast SelectedItem straight
            // back to the enum.
            cboAuth.Items.AddRange(new object[] { SNMPAuth.None, SNMPAuth.MD5, SNMPAuth.SHA });
            cboPriv.Items.AddRange(new object[] { SNMPPriv.None, SNMPPriv.DES, SNMPPriv.AES128 });
            foreach (ComboBox cbo in new ComboBox[] { cboVersion, cboAuth, cboPriv })
            {
                cbo.DropDownStyle = ComboBoxStyle.DropDownList;
                // Assigning SelectedIndex or SelectedItem from the SnmpCredential setter also
                // raises this event, so the enabled state is rechecked after each field loads.
                cbo.SelectedIndexChanged += delegate { SetEnabledState(); };
            }

            Button btnOk = new Button();
            btnOk.Text = "&OK";
            btnOk.SetBounds(212, 338, 75, 23);
            btnOk.Click += btnOk_Click;
            Button btnCancel = new Button();
            btnCancel.Text = "&Cancel";
            // OK has no DialogResult of its own, so the dialog stays open until btnOk_Click passes
            // Check and sets one; Cancel closes it directly.
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(293, 338, 75, 23);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;

            // Starts the dialog with empty fields and SNMPv2c selected, so the SNMPv3 group begins
            // disabled.
            SnmpCredential = null;
        }

        /// <summary>
        /// Places the caption 3 pixels lower than its field so the texts line up. The field starts
        /// at x = 122 and is 220 wide, ending at 342.
        /// </summary>
        private static void AddRow(Control parent, string caption, Control field, int top)
        {
            Label lbl = new Label();
            lbl.Text = caption;
            lbl.SetBounds(8, top + 3, 110, 18);
            field.SetBounds(122, top, 220, 20);
            parent.Controls.Add(lbl);
            parent.Controls.Add(field);
        }

        /// <summary>
        /// The device the credential is meant for; shown only.
        /// </summary>
        public string DeviceName
        {
            // Write-only: the name is only used to build the label text and is not kept anywhere
            // else.
            set { lblDevice.Text = "Device: " + value; }
        }

        /// <summary>
        /// The credential shown; after OK, the edited credential. Null shows a new SNMPv2c one.
        /// </summary>
        public SnmpCredential SnmpCredential
        {
            get { return _credential; }
            set
            {
                _credential = value;
                // v3 is null both for a null credential and for a credential without a session
                // handle; every SNMPv3 field then gets an empty string or None.
                CV3SessionHandle v3 = value == null ? null : value.V3SessionHandle;
                txtName.Text = value == null ? string.Empty : value.CredentialName;
                // Version 1, 2 or 3 maps to index 0, 1 or 2; a null credential gives 2 - 1 = 1,
                // which is SNMPv2c. Any version outside 1..3 makes the SelectedIndex assignment
                // throw ArgumentOutOfRangeException.
                cboVersion.SelectedIndex = (value == null ? 2 : value.Version) - 1;
                txtCommunity.Text = value == null ? string.Empty : value.Community;
                txtUser.Text = v3 == null ? string.Empty : v3.Username;
                txtContext.Text = v3 == null ? string.Empty : v3.ContextName;
                cboAuth.SelectedItem = v3 == null ? SNMPAuth.None : v3.AuthType;
                txtAuthPwd.Text = v3 == null ? string.Empty : v3.AuthPassword;
                cboPriv.SelectedItem = v3 == null ? SNMPPriv.None : v3.PrivacyType;
                txtPrivPwd.Text = v3 == null ? string.Empty : v3.PrivacyPassword;
                // Called explicitly because SelectedIndexChanged does not fire when an index is
                // set to the value it already has.
                SetEnabledState();
            }
        }

        /// <summary>
        /// Example: with SNMPv3, MD5 and privacy None, the auth password and privacy combo are
        /// enabled but the privacy password is not. Disabling grpV3 also disables all its children,
        /// whatever their own Enabled values.
        /// </summary>
        private void SetEnabledState()
        {
            bool v3 = cboVersion.SelectedIndex == 2;
            txtCommunity.Enabled = !v3;
            grpV3.Enabled = v3;
            txtAuthPwd.Enabled = cboPriv.Enabled = cboAuth.SelectedIndex > 0;
            txtPrivPwd.Enabled = cboPriv.Enabled && cboPriv.SelectedIndex > 0;
        }

        /// <summary>
        /// Returns the first problem as a message, or null when the fields are usable. The name and
        /// user name are trimmed before testing, but the community and passwords are not, so a
        /// value made only of spaces passes.
        /// </summary>
        private string Check()
        {
            if (txtName.Text.Trim().Length == 0)
                return "Enter a name for the credential.";
            if (cboVersion.SelectedIndex < 2)
                return txtCommunity.Text.Length == 0 ? "Enter the community string." : null;
            if (txtUser.Text.Trim().Length == 0)
                return "Enter the SNMPv3 user name.";
            if (cboAuth.SelectedIndex > 0 && txtAuthPwd.Text.Length == 0)
                return "Enter the authentication password.";
            // A privacy password is only required when authentication is also on, because
            // btnOk_Click drops privacy when authentication is None.
            if (cboAuth.SelectedIndex > 0 && cboPriv.SelectedIndex > 0 && txtPrivPwd.Text.Length == 0)
                return "Enter the privacy password.";
            return null;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string problem = Check();
            if (problem != null)
            {
                // Returning without setting DialogResult keeps the dialog open with the user's
                // input intact.
                MessageBox.Show(this, problem, Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            string name = txtName.Text.Trim();
            if (cboVersion.SelectedIndex < 2)
            {
                // Index 0 or 1 plus one gives SNMP version 1 or 2.
                _credential = new SnmpCredential(name, txtCommunity.Text, cboVersion.SelectedIndex + 1);
            }
            else
            {
                // Starting from a copy keeps the stored keys, which this dialog doesn't show.
                CV3SessionHandle old = _credential == null ? null : _credential.V3SessionHandle;
                // Builds a new handle, so the fields set below go into that handle and not into
                // the one the shown credential holds.
                CV3SessionHandle v3 = old == null ? new CV3SessionHandle() : new CV3SessionHandle(old);
                v3.Username = txtUser.Text.Trim();
                v3.ContextName = txtContext.Text.Trim();
                v3.AuthType = (SNMPAuth)cboAuth.SelectedItem;
                // With authentication None, any password or privacy choice left in the disabled
                // controls is discarded. For example, None with DES chosen earlier stores privacy
                // None and empty passwords.
                v3.AuthPassword = v3.AuthType == SNMPAuth.None ? string.Empty : txtAuthPwd.Text;
                v3.PrivacyType = v3.AuthType == SNMPAuth.None ? SNMPPriv.None : (SNMPPriv)cboPriv.SelectedItem;
                v3.PrivacyPassword = v3.PrivacyType == SNMPPriv.None ? string.Empty : txtPrivPwd.Text;
                _credential = new SnmpCredential(name, v3);
            }

            // The credential is registered before the dialog closes, so a caller reading
            // SnmpCredential after DialogResult.OK gets the object that was registered.
            SnmpCredManager.AddCredential(_credential);
            DialogResult = DialogResult.OK;
        }
    }
}
