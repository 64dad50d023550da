/*
 * Shows monitors in a sorted details list under a prompt line. InitList refills the rows from a
 * dictionary of pollers and preselects one by name. The caller reads SelectedNDP and reports test
 * progress with SetTestStatusForSelectedItem, which updates that row's icon, fourth cell and
 * tooltip. EnableTesting adds or removes the column that shows that fourth cell.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace NetDevMonitor.UIControls
{
    /// <summary>
    /// Lists the known monitors under a prompt, with an optional column for test results.
    /// </summary>
    public class KnownMonitorsList : UserControl
    {
        /// <summary>
        /// The numeric values double as image indexes into the list's ImageList and must stay in
        /// step with the order of the images added below.
        /// </summary>
        public enum TestingStatus { NotTested, Testing, Passed, Failed }

        private readonly Label lblPrompt = new Label();
        private readonly ListView lvMonitors = new ListView();
        /// <summary>
        /// Not added in the constructor, so the test column stays hidden until EnableTesting is set
        /// to true.
        /// </summary>
        private readonly ColumnHeader colTest = new ColumnHeader();

        public event EventHandler SelectionDoubleClicked;

        public KnownMonitorsList()
        {
            lblPrompt.Dock = DockStyle.Top;
            lblPrompt.Height = 22;
            lblPrompt.TextAlign = ContentAlignment.MiddleLeft;
            lblPrompt.BackColor = Color.Transparent;

            // Image indexes follow TestingStatus.
            ImageList images = new ImageList();
            images.ColorDepth = ColorDepth.Depth32Bit;
            images.Images.Add(Properties.Resources.gray_16x16);
            images.Images.Add(Properties.Resources.yellow_16x16);
            images.Images.Add(Properties.Resources.green_16x16);
            images.Images.Add(Properties.Resources.red_16x16);

            lvMonitors.Dock = DockStyle.Fill;
            lvMonitors.View = View.Details;
            lvMonitors.FullRowSelect = true;
            lvMonitors.MultiSelect = false;
            lvMonitors.HideSelection = false;
            lvMonitors.ShowItemToolTips = true;
            // Rows sort by the Name column, so the dictionary's enumeration order does not decide
            // the display order.
            lvMonitors.Sorting = SortOrder.Ascending;
            lvMonitors.SmallImageList = images;
            lvMonitors.Columns.Add("Name", 150);
            lvMonitors.Columns.Add("OID", 130);
            lvMonitors.Columns.Add("Description", 150);
            colTest.Text = "Test result";
            colTest.Width = 200;
            // A double-click on empty space with nothing selected raises no event.
            lvMonitors.DoubleClick += delegate(object sender, EventArgs e)
            {
                if (SelectedNDP != null && SelectionDoubleClicked != null)
                    SelectionDoubleClicked(this, EventArgs.Empty);
            };

            Controls.Add(lvMonitors);
            Controls.Add(lblPrompt);
        }

        /// <summary>
        /// Shows the test result column.
        /// </summary>
        public bool EnableTesting
        {
            // The column's ListView is non-null only while the column belongs to lvMonitors, which
            // serves as the on/off state.
            get { return colTest.ListView != null; }
            set
            {
                // Both branches check membership first, so setting the same value twice neither
                // adds a duplicate column nor removes a missing one.
                if (value && colTest.ListView == null)
                    lvMonitors.Columns.Add(colTest);
                else if (!value && colTest.ListView != null)
                    lvMonitors.Columns.Remove(colTest);
            }
        }

        /// <summary>
        /// Clears and refills every row. If several pollers share selectedName, the last one
        /// enumerated becomes the selection.
        /// </summary>
        public void InitList(string prompt, Dictionary<string, CustomPoller> ndps, string selectedName)
        {
            lblPrompt.Text = prompt;
            lvMonitors.BeginUpdate();
            lvMonitors.Items.Clear();
            ListViewItem selected = null;
            foreach (CustomPoller ndp in ndps.Values)
            {
                // Descriptions from MIBs run over several indented lines; one line reads better in a row.
                string description = string.Join(" ", (ndp.Description ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
                // Every row gets four cells, including an empty test cell, so SubItems[3] exists
                // even while the test column is hidden.
                ListViewItem item = new ListViewItem(new string[] { ndp.UniqueName, ndp.OID, description, string.Empty }, (int)TestingStatus.NotTested);
                item.Tag = ndp;
                lvMonitors.Items.Add(item);
                if (ndp.UniqueName == selectedName)
                    selected = item;
            }
            lvMonitors.EndUpdate();

            // Selection is applied after EndUpdate so that EnsureVisible can scroll to the row.
            if (selected != null)
            {
                selected.Selected = true;
                selected.Focused = true;
                selected.EnsureVisible();
            }
        }

        public CustomPoller SelectedNDP
        {
            // Each row's Tag holds its poller, set in InitList.
            get { return lvMonitors.SelectedItems.Count > 0 ? lvMonitors.SelectedItems[0].Tag as CustomPoller : null; }
        }

        public void SetTestStatusForSelectedItem(TestingStatus status, string reason)
        {
            // With no selection, nothing changes.
            if (lvMonitors.SelectedItems.Count == 0)
                return;

            ListViewItem item = lvMonitors.SelectedItems[0];
            item.ImageIndex = (int)status;
            // Testing shows "Testing...", Passed shows "Passed", and Failed with reason "timeout"
            // becomes "Failed: timeout". A Failed status with an empty reason stays "Failed".
            string text = status == TestingStatus.Testing ? "Testing..." : status.ToString();
            if (status == TestingStatus.Failed && !string.IsNullOrEmpty(reason))
                text += ": " + reason;
            // NotTested empties the cell, but the tooltip is still set from text.
            item.SubItems[3].Text = status == TestingStatus.NotTested ? string.Empty : text;
            item.ToolTipText = text;
        }
    }
}
