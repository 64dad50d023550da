using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NetDevMonitor.MibBrowser;

namespace NetDevMonitor
{
    /// <summary>
    /// Asks how a MIB table or table column is to be polled.
    /// </summary>
    public class frmSelectColumn : Form
    {
        private readonly ListBox lstColumns = new ListBox();

        private frmSelectColumn(OidValue table, List<OidValue> columns)
        {
            Text = "Select Column";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 300);

            Label lbl = new Label();
            lbl.Text = "Select the column of " + table.Name + " to poll as a table:";
            lbl.SetBounds(12, 9, 296, 30);
            lstColumns.SetBounds(12, 42, 296, 212);
            foreach (OidValue column in columns)
                lstColumns.Items.Add(new ComboItem<OidValue>(column, column.Name));
            if (lstColumns.Items.Count > 0)
                lstColumns.SelectedIndex = 0;
            lstColumns.DoubleClick += delegate { DialogResult = DialogResult.OK; };

            Button btnOk = new Button();
            btnOk.Text = "&OK";
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Enabled = lstColumns.Items.Count > 0;
            btnOk.SetBounds(152, 265, 75, 23);
            Button btnCancel = new Button();
            btnCancel.Text = "&Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(233, 265, 75, 23);
            Controls.AddRange(new Control[] { lbl, lstColumns, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// For a table or table entry, asks which column to poll as a table and returns it with
        /// pollAsTable set. For a column (its parent is a Sequence), asks whether to poll the whole
        /// column as a table. Anything else is returned unchanged without asking. Cancel sets
        /// cancelled.
        /// </summary>
        public static OidValue ShowColumnPickerIfRequired(IWin32Window owner, OidValue oid, OidValue parent, ref bool cancelled, ref bool pollAsTable)
        {
            if (oid == null)
                return null;

            if (oid.DataType == MibDataType.Sequence)
            {
                using (frmSelectColumn frm = new frmSelectColumn(oid, GetColumns(oid)))
                {
                    ComboItem<OidValue> chosen = frm.ShowDialog(owner) == DialogResult.OK ? frm.lstColumns.SelectedItem as ComboItem<OidValue> : null;
                    if (chosen == null)
                    {
                        cancelled = true;
                        return oid;
                    }
                    pollAsTable = true;
                    return chosen.Item;
                }
            }

            if (parent != null && parent.DataType == MibDataType.Sequence)
            {
                DialogResult answer = MessageBox.Show(owner,
                    oid.Name + " is a column of " + parent.Name + ". Poll the whole column as a table?",
                    "Poll As Table", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                cancelled = answer == DialogResult.Cancel;
                pollAsTable = answer == DialogResult.Yes;
            }
            return oid;
        }

        /// <summary>
        /// The readable columns of a table (through its entry) or of an entry.
        /// </summary>
        private static List<OidValue> GetColumns(OidValue table)
        {
            List<OidValue> columns = new List<OidValue>();
            foreach (OidValue child in MibDatabaseDAL.GetChildren(table.Oid))
            {
                if (child.DataType == MibDataType.Sequence)
                    columns.AddRange(GetColumns(child));
                else if (child.Access != MibAccess.NotAccessible)
                    columns.Add(child);
            }
            return columns;
        }
    }
}
