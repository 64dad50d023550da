using System;
using System.Drawing;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace NetDevMonitor
{
    /// <summary>
    /// Asks for the thwack user name and password. OK keeps them in the settings (the password
    /// protected like the SNMP secrets) and hands them to <see cref="CurrentConfig"/>.
    /// </summary>
    public class frmThwackCredentials : Form
    {
        private Label lblUser;
        private Label lblPassword;
        private TextBox txtUser;
        private TextBox txtPassword;
        private Button btnOk;
        private Button btnCancel;

        public frmThwackCredentials()
        {
            InitializeComponent();
            txtUser.Text = CurrentConfig.Instance.ThwackUsername;
            txtPassword.Text = CurrentConfig.Instance.ThwackPassword;
        }

        /// <summary>
        /// Protects a password for the settings: Base64 of the current user's ProtectedData of its UTF-16 bytes.
        /// </summary>
        internal static string ProtectPassword(string password)
        {
            byte[] data = ProtectedData.Protect(Encoding.Unicode.GetBytes(password ?? String.Empty), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// Reverses <see cref="ProtectPassword"/>; an empty value gives an empty password.
        /// </summary>
        internal static string UnprotectPassword(string protectedPassword)
        {
            if (String.IsNullOrEmpty(protectedPassword))
                return String.Empty;
            byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(protectedPassword), null, DataProtectionScope.CurrentUser);
            return Encoding.Unicode.GetString(data);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                settings.Default.ThwackUsername = txtUser.Text.Trim();
                settings.Default.ThwackPasswordEnc = ProtectPassword(txtPassword.Text);
                settings.Default.Save();
            }
            catch (Exception exp)
            {
                CurrentConfig.Log.Debug("Exception: " + exp.Message + Environment.NewLine + exp.StackTrace);
            }
            CurrentConfig.Instance.ThwackUsername = txtUser.Text.Trim();
            CurrentConfig.Instance.ThwackPassword = txtPassword.Text;
            DialogResult = DialogResult.OK;
            // Shown modelessly by ThwackListControl, where DialogResult alone doesn't close.
            Close();
        }

        private void InitializeComponent()
        {
            this.lblUser = new Label();
            this.lblPassword = new Label();
            this.txtUser = new TextBox();
            this.txtPassword = new TextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lblUser.Location = new Point(12, 15);
            this.lblUser.Size = new Size(80, 20);
            this.lblUser.Text = "&User name:";
            this.txtUser.Location = new Point(95, 12);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new Size(200, 20);
            this.lblPassword.Location = new Point(12, 45);
            this.lblPassword.Size = new Size(80, 20);
            this.lblPassword.Text = "&Password:";
            this.txtPassword.Location = new Point(95, 42);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new Size(200, 20);
            this.txtPassword.UseSystemPasswordChar = true;
            this.btnOk.Location = new Point(139, 78);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.Text = "OK";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(220, 78);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += delegate { Close(); };
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(310, 113);
            this.Controls.AddRange(new Control[] { this.lblUser, this.txtUser, this.lblPassword, this.txtPassword, this.btnOk, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmThwackCredentials";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "thwack Credentials";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
