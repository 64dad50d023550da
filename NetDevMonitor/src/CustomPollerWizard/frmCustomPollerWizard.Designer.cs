using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NetDevMonitor.CustomPollerWizard
{
    partial class frmCustomPollerWizard
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
			this.defineCustomPoller1 = new NetDevMonitor.CustomPollerWizard.DefineCustomPoller();
			this.SuspendLayout();
			// 
			// defineCustomPoller1
			// 
			this.defineCustomPoller1.BackColor = System.Drawing.Color.Transparent;
			this.defineCustomPoller1.BackgroundImage = global::NetDevMonitor.Properties.Resources.background_settings;
			this.defineCustomPoller1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.defineCustomPoller1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.defineCustomPoller1.ForeColor = System.Drawing.Color.White;
			this.defineCustomPoller1.Location = new System.Drawing.Point(0, 0);
			this.defineCustomPoller1.Name = "defineCustomPoller1";
			this.defineCustomPoller1.Size = new System.Drawing.Size(718, 383);
			this.defineCustomPoller1.SnmpCredential = null;
			this.defineCustomPoller1.TabIndex = 0;
			this.defineCustomPoller1.NDP = null;
			// 
			// frmCustomPollerWizard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(718, 383);
			this.Controls.Add(this.defineCustomPoller1);
			this.MinimumSize = new System.Drawing.Size(726, 417);
			this.Name = "frmCustomPollerWizard";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "frmCustomPollerWizard";
			this.ResumeLayout(false);

        }

		private DefineCustomPoller defineCustomPoller1;
    }

}
