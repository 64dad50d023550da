using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using NetDevMonitor.MibBrowser;

namespace NetDevMonitor.UIControls
{
    /// <summary>
    /// Shows what the MIB database holds about one OID.
    /// </summary>
    public class MibDetail : UserControl
    {
        private readonly TextBox txtDetail = new TextBox();

        /// <summary>
        /// MibBrowser handles it; the details hold no links to other OIDs, so it is never raised.
        /// </summary>
        public event EventHandler<OidSelectedArgs> OidSelected;

        public MibDetail()
        {
            txtDetail.Dock = DockStyle.Fill;
            txtDetail.Multiline = true;
            txtDetail.ReadOnly = true;
            txtDetail.ScrollBars = ScrollBars.Vertical;
            txtDetail.BackColor = Color.White;
            Controls.Add(txtDetail);
        }

        public string Oid
        {
            set
            {
                // A null OID, or one the database doesn't know, empties the box so no stale
                // details stay on screen.
                OidValue ov = value == null ? null : MibDatabaseDAL.Get(value);
                txtDetail.Text = ov == null ? string.Empty : Describe(ov);
            }
        }

        private static string Describe(OidValue ov)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Name: " + ov.Name);
            sb.AppendLine("OID: " + ov.Oid);
            sb.AppendLine("MIB: " + ov.Mib);
            // With a type string, DataType follows it in parentheses; without one, only DataType
            // shows.
            sb.AppendLine("Type: " + (string.IsNullOrEmpty(ov.TypeString) ? ov.DataType.ToString() : ov.TypeString + " (" + ov.DataType + ")"));
            sb.AppendLine("Access: " + ov.Access);
            if (!string.IsNullOrEmpty(ov.Units))
                sb.AppendLine("Units: " + ov.Units);
            if (!string.IsNullOrEmpty(ov.Enum))
            {
                List<string> values = new List<string>();
                // Each member shows as name(number), e.g. "up(1), down(2)", in the order GetEnum
                // yields them.
                foreach (KeyValuePair<string, int> kvp in MibDatabaseDAL.GetEnum(ov.Enum))
                    values.Add(kvp.Key + "(" + kvp.Value + ")");
                sb.AppendLine("Values: " + string.Join(", ", values.ToArray()));
            }
            sb.AppendLine();
            // CRLF is folded to LF first so the second Replace can't turn it into CR CR LF. The
            // TextBox then gets uniform Environment.NewLine breaks. A null description adds
            // nothing after the blank line.
            sb.Append((ov.Description ?? string.Empty).Replace("\r\n", "\n").Replace("\n", Environment.NewLine));
            return sb.ToString();
        }
    }
}
