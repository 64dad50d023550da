/*
 * Dialog that uploads one monitor to the community site. Upload exports the monitor as XML through
 * ImportExport into memory and strips a leading byte-order mark. It then form-urlencodes the
 * stored user name, password and XML, POSTs them to the configured upload address and returns the
 * HTTP status, or 0 when no server answered. The Share click runs the upload under a wait cursor
 * and maps that status to a message. Only success closes the dialog with OK. Change credentials
 * opens a separate dialog, and Upload reads the credentials again at every Share.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Windows.Forms;

namespace NetDevMonitor
{
    /// <summary>
    /// Shares one monitor with the thwack community: uploads it, exported as by
    /// <see cref="ImportExport.ExportNdpsToStream"/>, with the thwack credentials.
    /// </summary>
    public class frmExportToThwack : Form
    {
        /// <summary>
        /// Used only in the prompt and the result messages.
        /// </summary>
        private readonly string _uniqueName;
        /// <summary>
        /// The one monitor exported on each upload.
        /// </summary>
        private readonly CustomPoller _ndp;
        private Panel pnlTitle;
        private PictureBox picHeader;
        private Label lblPrompt;
        private Button btnChangeCreds;
        private Button btnShare;
        private Button btnCancel;

        public frmExportToThwack(string uniqueName, CustomPoller ndp)
        {
            _uniqueName = uniqueName;
            _ndp = ndp;
            InitializeComponent();
            lblPrompt.Text = String.Format("Share the Network Device Monitor '{0}' with the thwack community. It is uploaded without its thresholds, with your thwack credentials.", _uniqueName);
        }

        /// <summary>
        /// Uploads the monitor to the thwack upload address.
        /// </summary>
        /// <returns>The server's status; 0 when no server answered.</returns>
        internal HttpStatusCode Upload()
        {
            string xml;
            using (MemoryStream ms = new MemoryStream())
            {
                // An export failure is reported as 500, so the Share click shows the generic error
                // message with that code.
                if (!ImportExport.ExportNdpsToStream(new List<CustomPoller> { _ndp }, ms))
                    return HttpStatusCode.InternalServerError;
                // The mark is removed so the uploaded text starts with the XML itself.
                xml = Encoding.UTF8.GetString(ms.ToArray()).TrimStart('\uFEFF');
            }
            // UrlEncode output is ASCII only, so ASCII bytes represent the body exactly.
            byte[] data = Encoding.ASCII.GetBytes(String.Format("Username={0}&Password={1}&file={2}",
                                    HttpUtility.UrlEncode(CurrentConfig.Instance.ThwackUsername),
                                    HttpUtility.UrlEncode(CurrentConfig.Instance.ThwackPassword),
                                    HttpUtility.UrlEncode(xml)));
            try
            {
                WebRequest wr = WebRequest.Create(settings.Default.ThwackUploadUrl);
                wr.Proxy = WebRequest.DefaultWebProxy;
                wr.Method = "POST";
                wr.ContentType = "application/x-www-form-urlencoded";
                // The length must be set before the request stream is opened and written.
                wr.ContentLength = data.Length;
                using (Stream stream = wr.GetRequestStream())
                    stream.Write(data, 0, data.Length);
                // Error statuses raise WebException instead of returning here and are handled
                // below.
                using (HttpWebResponse response = (HttpWebResponse)wr.GetResponse())
                    return response.StatusCode;
            }
            catch (WebException wex)
            {
                HttpWebResponse resp = wex.Response as HttpWebResponse;
                // A WebException with an HTTP response yields that status, for example 401 for the
                // credentials message. Failures without one, such as a timeout, yield 0.
                return resp != null ? resp.StatusCode : 0;
            }
        }

        private void btnShare_Click(object sender, EventArgs e)
        {
            HttpStatusCode statusCode;
            using (WaitCursor wait = new WaitCursor(this.Cursor))
            {
                statusCode = Upload();
            }
            // Only 200 closes the dialog; every other outcome leaves it open so the user can
            // change credentials and retry.
            if (statusCode == HttpStatusCode.OK)
            {
                MessageBox.Show(this, String.Format("'{0}' has been shared on thwack.", _uniqueName), "Share Monitor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                DialogResult = DialogResult.OK;
            }
            else if (statusCode == HttpStatusCode.Unauthorized)
                MessageBox.Show(this, String.Format("Unable to share '{0}'. Please ensure your thwack credentials have been entered correctly.", _uniqueName), "Share Monitor", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else if (statusCode == 0)
                MessageBox.Show(this, "Unable to share the monitor on thwack. Please verify you are able to connect to: http://thwack.com.", "Share Monitor", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show(this, String.Format("Unable to share '{0}' due to an error or communications failure.\r\n\r\nStatus Code ({1} - {2}) was returned from the server.", _uniqueName, (int)statusCode, statusCode), "Share Monitor", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void btnChangeCreds_Click(object sender, EventArgs e)
        {
            using (frmThwackCredentials frm = new frmThwackCredentials())
                frm.ShowDialog(this);
        }

        /// <summary>
        /// Share is the accept button; Cancel closes with DialogResult.Cancel and uploads nothing.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlTitle = new Panel();
            this.picHeader = new PictureBox();
            this.lblPrompt = new Label();
            this.btnChangeCreds = new Button();
            this.btnShare = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.pnlTitle.BackColor = Color.FromArgb(61, 122, 140);
            this.pnlTitle.Controls.Add(this.picHeader);
            this.pnlTitle.Dock = DockStyle.Top;
            this.pnlTitle.Size = new Size(460, 45);
            this.picHeader.Image = global::NetDevMonitor.Properties.Resources.title_thwack;
            this.picHeader.Location = new Point(4, 8);
            this.picHeader.SizeMode = PictureBoxSizeMode.AutoSize;
            this.lblPrompt.ForeColor = Color.WhiteSmoke;
            this.lblPrompt.Location = new Point(12, 55);
            this.lblPrompt.Name = "lblPrompt";
            this.lblPrompt.Size = new Size(436, 50);
            this.btnChangeCreds.BackColor = SystemColors.Control;
            this.btnChangeCreds.Location = new Point(12, 115);
            this.btnChangeCreds.Name = "btnChangeCreds";
            this.btnChangeCreds.Size = new Size(130, 23);
            this.btnChangeCreds.Text = "Change credentials";
            this.btnChangeCreds.Click += new EventHandler(this.btnChangeCreds_Click);
            this.btnShare.BackColor = SystemColors.Control;
            this.btnShare.Location = new Point(292, 115);
            this.btnShare.Name = "btnShare";
            this.btnShare.Size = new Size(75, 23);
            this.btnShare.Text = "&Share";
            this.btnShare.Click += new EventHandler(this.btnShare_Click);
            this.btnCancel.BackColor = SystemColors.Control;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(373, 115);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnShare;
            this.CancelButton = this.btnCancel;
            this.BackColor = Color.FromArgb(41, 102, 110);
            this.ClientSize = new Size(460, 150);
            this.Controls.AddRange(new Control[] { this.pnlTitle, this.lblPrompt, this.btnChangeCreds, this.btnShare, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmExportToThwack";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Share Monitor on thwack";
            this.ResumeLayout(false);
        }
    }
}
