using System;

namespace NetDevMonitor.UIControls
{
    /// <summary>
    /// The section of one network device monitor: its title is the monitor's name and it holds
    /// one QueryDisplayItem per result.
    /// </summary>
    internal class NdpPanelType : BasePanelType
    {
        public string Title
        {
            get { return TitleLabel.Text; }
            set { TitleLabel.Text = value; }
        }

        /// <summary>Adds a row below the others; the section grows by its height.</summary>
        public void Add(QueryDisplayItem item)
        {
            item.Dock = System.Windows.Forms.DockStyle.Top;
            Content.Controls.Add(item);
            item.BringToFront();
            item.StatusChanged += new EventHandler(Item_StatusChanged);
            UpdateHeight();
            UpdateStatus();
        }

        private void Item_StatusChanged(object sender, EventArgs e)
        {
            UpdateStatus();
        }

        private void UpdateStatus()
        {
            StatusType worst = StatusType.Unknown;
            foreach (var control in Content.Controls)
            {
                QueryDisplayItem item = control as QueryDisplayItem;
                if (item != null && item.Status > worst)
                    worst = item.Status;
            }
            Status = worst;
        }
    }
}
