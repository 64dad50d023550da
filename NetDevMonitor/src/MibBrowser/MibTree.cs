using System;
using System.Drawing;
using System.Windows.Forms;
using NetDevMonitor.MibBrowser;

namespace NetDevMonitor.UIControls
{
    /// <summary>
    /// The MIB database as a tree. Children are read from MibDatabaseDAL when a node is first
    /// expanded. After the first load the tree raises AfterLoad and then selects StartingOID.
    /// </summary>
    public class MibTree : UserControl
    {
        /// <summary>
        /// Which text a dragged node carries.
        /// </summary>
        public enum MibTreeTextFormat { VisibleText, Name, Oid }

        private readonly TreeView tree = new TreeView();

        public event EventHandler<OidSelectedArgs> OidSelected;
        /// <summary>
        /// MibBrowser handles this and GetTreeClicked; it turns the Get items off and adds no context
        /// items, so the tree has no context menu and raises neither.
        /// </summary>
        public event EventHandler<OidSelectedArgs> GetTableClicked;
        public event EventHandler<OidSelectedArgs> GetTreeClicked;
        public event EventHandler AfterLoad;

        public MibTree()
        {
            ImageList images = new ImageList();
            images.ColorDepth = ColorDepth.Depth32Bit;
            images.Images.Add("folder", Properties.Resources.mibtree_folder);
            images.Images.Add("table", Properties.Resources.mibtree_table);
            images.Images.Add("row", Properties.Resources.mibtree_row);
            images.Images.Add("counter", Properties.Resources.mibtree_counter);
            images.Images.Add("gauge", Properties.Resources.mibtree_gauge);
            images.Images.Add("enum", Properties.Resources.mibtree_enum);
            images.Images.Add("int", Properties.Resources.mibtree_int);
            images.Images.Add("ip", Properties.Resources.mibtree_ip);
            images.Images.Add("objid", Properties.Resources.mibtree_objid);
            images.Images.Add("string", Properties.Resources.mibtree_string);
            images.Images.Add("ticks", Properties.Resources.mibtree_ticks);

            tree.Dock = DockStyle.Fill;
            tree.HideSelection = false;
            tree.ShowNodeToolTips = true;
            tree.ImageList = images;
            tree.BeforeExpand += delegate(object sender, TreeViewCancelEventArgs e) { FillChildren(e.Node); };
            tree.AfterSelect += delegate(object sender, TreeViewEventArgs e) { Raise(OidSelected, e.Node); };
            tree.ItemDrag += tree_ItemDrag;
            Controls.Add(tree);
        }

        /// <summary>
        /// Extra context menu items; only stored (see GetTableClicked).
        /// </summary>
        public ToolStripItem[] ContextItems { get; set; }

        public MibTreeTextFormat DragFormat { get; set; }

        /// <summary>
        /// Would show Get Table and Get Tree context items; only stored (see GetTableClicked).
        /// </summary>
        public bool SnmpGetItemsEnabled { get; set; }

        /// <summary>
        /// The OID selected when the tree is loaded, over the one AfterLoad's handler selects.
        /// </summary>
        public string StartingOID { get; set; }

        public OidValue SelectedOIDObject
        {
            get { return tree.SelectedNode == null ? null : tree.SelectedNode.Tag as OidValue; }
        }

        public OidValue SelectedOIDParentObject
        {
            get { return tree.SelectedNode == null || tree.SelectedNode.Parent == null ? null : tree.SelectedNode.Parent.Tag as OidValue; }
        }

        /// <summary>
        /// Expands the path to the OID and selects it; an OID missing from the database selects
        /// its nearest ancestor in the tree.
        /// </summary>
        public void SelectOid(string oid)
        {
            if (oid == null)
                return;

            TreeNodeCollection nodes = tree.Nodes;
            TreeNode found = null;
            string prefix = null;
            foreach (string arc in oid.Trim().TrimStart('.').Split('.'))
            {
                prefix = prefix == null ? arc : prefix + "." + arc;
                TreeNode[] hits = nodes.Find(prefix, false);
                if (hits.Length == 0)
                    continue;
                found = hits[0];
                FillChildren(found);
                nodes = found.Nodes;
            }

            if (found != null)
            {
                tree.SelectedNode = found;
                found.EnsureVisible();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                // The roots ccitt, iso and joint-iso-ccitt need not be stored; where one is
                // missing, its stored children stand at the top.
                tree.Nodes.Clear();
                foreach (string root in new string[] { "0", "1", "2" })
                {
                    OidValue ov = MibDatabaseDAL.Get(root);
                    if (ov != null)
                        AddNode(tree.Nodes, ov);
                    else
                        AddChildren(tree.Nodes, root);
                }
            }
            catch (Exception ex)
            {
                CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
            }

            if (AfterLoad != null)
                AfterLoad(this, EventArgs.Empty);
            SelectOid(StartingOID);
        }

        /// <summary>
        /// Replaces the placeholder child of a node not yet expanded with the node's children.
        /// </summary>
        private void FillChildren(TreeNode node)
        {
            if (node.Nodes.Count == 1 && node.Nodes[0].Tag == null)
            {
                node.Nodes.Clear();
                AddChildren(node.Nodes, ((OidValue)node.Tag).Oid);
            }
        }

        private static void AddChildren(TreeNodeCollection nodes, string parentOid)
        {
            foreach (OidValue child in MibDatabaseDAL.GetChildren(parentOid))
                AddNode(nodes, child);
        }

        private static void AddNode(TreeNodeCollection nodes, OidValue child)
        {
            TreeNode node = new TreeNode(child.Name);
            node.Name = child.Oid;
            node.Tag = child;
            node.ToolTipText = child.Oid;
            node.ImageKey = node.SelectedImageKey = ImageKeyFor(child);

            // Only nodes without a value type, and tables and rows, can have children.
            if (child.DataType == MibDataType.Unknown || child.DataType == MibDataType.Sequence)
            {
                foreach (OidValue grandChild in MibDatabaseDAL.GetChildren(child.Oid))
                {
                    node.Nodes.Add(new TreeNode());
                    break;
                }
            }
            nodes.Add(node);
        }

        private static string ImageKeyFor(OidValue ov)
        {
            switch (ov.DataType)
            {
                case MibDataType.Unknown: return "folder";
                case MibDataType.Sequence: return (ov.TypeString ?? string.Empty).StartsWith("SEQUENCE OF", StringComparison.OrdinalIgnoreCase) ? "table" : "row";
                case MibDataType.Counter32:
                case MibDataType.Counter:
                case MibDataType.Counter64: return "counter";
                case MibDataType.Gauge: return "gauge";
                case MibDataType.Integer32: return string.IsNullOrEmpty(ov.Enum) ? "int" : "enum";
                case MibDataType.IPAddress: return "ip";
                case MibDataType.ObjectIdentifier: return "objid";
                case MibDataType.TimeTicks: return "ticks";
                case MibDataType.OctetString:
                case MibDataType.Bits:
                case MibDataType.Opaque: return "string";
                default: return "int";
            }
        }

        private void Raise(EventHandler<OidSelectedArgs> handler, TreeNode node)
        {
            OidValue ov = node == null ? null : node.Tag as OidValue;
            if (handler == null || ov == null)
                return;

            handler(this, new OidSelectedArgs { Oid = ov.Oid, Name = ov.Name, IsFolder = ov.DataType == MibDataType.Unknown });
        }

        private void tree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode node = e.Item as TreeNode;
            OidValue ov = node == null ? null : node.Tag as OidValue;
            if (ov == null)
                return;

            string text = DragFormat == MibTreeTextFormat.Oid ? ov.Oid : DragFormat == MibTreeTextFormat.Name ? ov.Name : node.Text;
            tree.DoDragDrop(text, DragDropEffects.Copy);
        }
    }
}
