using System;
using System.Drawing;
using System.Windows.Forms;

namespace NetDevMonitor
{
    /// <summary>
    /// The About box: product name, version and copyright.
    /// </summary>
    internal class aboutFrm : Form
    {
        public aboutFrm()
        {
            Name = "aboutFrm";
            Text = "About Fabrikam Network Device Monitor";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 150);
            BackColor = Color.FromArgb(61, 122, 140);
            ForeColor = Color.White;

            PictureBox logo = new PictureBox();
            logo.Image = Properties.Resources.logo_valtemex;
            logo.SetBounds(12, 12, 100, 20);

            Label text = new Label();
            text.SetBounds(12, 44, 336, 60);
            // The version shown is Application.ProductVersion, so it follows the assembly's
            // product version without edits here.
            text.Text = "Fabrikam Network Device Monitor\r\nVersion " + Application.ProductVersion
                + "\r\nCopyright \u00a9 ValteMex. All rights reserved.";

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(268, 112, 80, 26);
            ok.BackColor = SystemColors.Control;
            ok.ForeColor = SystemColors.ControlText;

            Controls.AddRange(new Control[] { logo, text, ok });
            AcceptButton = ok;
            // OK is both the accept and the cancel button, so Enter, Esc and the button all close
            // the dialog with DialogResult.OK.
            CancelButton = ok;
        }
    }
}
