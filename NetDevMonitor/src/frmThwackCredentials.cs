/*
 * Fills the user name and password fields from CurrentConfig.Instance. OK writes the trimmed user
 * name and the unaltered password back, tries to save the settings and closes with
 * DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NetDevMonitor
{
    /// <summary>
    /// Asks for the thwack user name and password. OK hands them to <see cref="CurrentConfig"/>, which
    /// keeps them in the settings (the password protected like the SNMP secrets).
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

        private void btnOk_Click(object sender, EventArgs e)
        {
            CurrentConfig.Instance.ThwackUsername = txtUser.Text.Trim();
            CurrentConfig.Instance.ThwackPassword = txtPassword.Text;
            try
            {
                // A failed save is only logged; the dialog still reports OK, and the values stay
                // set in CurrentConfig.
                settings.Default.Save();
            }
            catch (Exception exp)
            {
                CurrentConfig.Log.Debug("Exception: " + exp.Message + Environment.NewLine + exp.StackTrace);
            }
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
