/*
 * A Windows Forms dialog that picks how the rows of a polled SNMP table get labels: interface
 * names, another column of the same table, or fixed custom text. The constructor stores the device
 * details, builds the controls, checks the radio button matching the incoming label type and fills
 * the column list through FillSiblings. FillSiblings first asks the MIB database for the oid's
 * parent and its children, and otherwise walks the device over SNMP for the columns next to the
 * oid. The caller reads LabelType, LabelDetail, OID and Label after the dialog closes, and
 * DialogResult stays Cancel unless OK is pressed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.Net;

using NetDevMonitor;
using NetDevMonitor.MibBrowser;

using ValteMex.Net.SNMP;

namespace NetDevMonitor.CustomPollerWizard
{
    /// <summary>
    /// This dialog lets the user determine where labels for table row oids come from
    /// </summary>
    public class frmLabelSelection : Form
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public frmLabelSelection(CustomPollerLabelType labelType, string custom, string oid, SnmpCredential cred, string deviceName, IPAddress addr)
        {
            // Device name, address and credential are kept for FillSiblings, which queries the
            // device when the MIB database yields no parent.
            _deviceName = deviceName;
            _addr = addr;
            _cred = cred;

            // A null name becomes empty and any other is trimmed, so the later Length check in
            // FillSiblings works on both.
            if (_deviceName == null)
                _deviceName = string.Empty;
            else
                _deviceName = _deviceName.Trim();

            // The controls must exist before the radio buttons and combo box are set below.
            InitializeComponent();

            // Cancel is the default, so closing the window any way other than OK reports Cancel.
            DialogResult = DialogResult.Cancel;

            // A labelType outside these three values leaves every option unchecked, and LabelType
            // then reports Interface.
            optCustom.Checked = (labelType == CustomPollerLabelType.Generic);
            optSameTable.Checked = (labelType == CustomPollerLabelType.SameTable);
            optInterface.Checked = (labelType == CustomPollerLabelType.Interface);

            // Called directly because the CheckedChanged events do not fire for a button that is
            // left unchecked.
            SetEnabledState();

            if (labelType == CustomPollerLabelType.Generic)
                txtCustom.Text = custom;

            // For SameTable the custom argument carries the column oid chosen before, which
            // FillSiblings preselects.
            string detail = string.Empty;

            if (labelType == CustomPollerLabelType.SameTable)
                detail = custom;

            FillSiblings(oid, detail);

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Put sibling or table entries into combobox
        /// </summary>
        private void FillSiblings(string oid, string detail)
        {
            try
            {
                // sel starts as the first item added and is replaced by any item whose oid equals
                // detail; an empty or unmatched detail leaves the first item selected.
                ComboItem<string> sel = null;

                cboTable.Items.Clear();

                // When the MIB database yields a parent, that parent's children other than the oid
                // itself become the choices, each shown by its name.
                OidValue val = MibDatabaseDAL.GetBestParent(oid);

                if (val != null)
                {
                    foreach (OidValue child in MibDatabaseDAL.GetChildren(val.Oid))
                    {
                        if (child.Oid != oid)
                        {
                            ComboItem<string> newItem = new ComboItem<string>(child.Oid, child.Name);

                            if (sel == null)
                                sel = newItem;

                            if (newItem.Item == detail)
                                sel = newItem;

                            cboTable.Items.Add(newItem);
                        }
                    }
                }
                else
                {
                    
                    // We can't always find the right thing in MIB database
                    if (_cred != null && _deviceName != null && _deviceName.Length > 0)
                    {
                        // Fallback used only with a credential and a non-empty device name; the
                        // dictionary serves as a set of column oids, keyed and valued by the same
                        // string.
                        Dictionary<string, string> directParents = new Dictionary<string, string>();

                        SNMPManager snmp = new SNMPManager();
                        SNMPRequest req = new SNMPRequest();

                        // If the credentials cannot be put into the request, nothing is queried
                        // and the list stays empty.
                        if (_cred.FillSnmpRequestCredentials(req))
                        {
                            // The address is looked up from the device name only when none was
                            // given, and is kept in _addr for later calls.
                            if (_addr == null)
                                _addr = SnmpCredential.GetAddressForDevice(_deviceName);

                            if (_addr != null)
                            {
                                // The prefix is the oid minus its last part, so
                                // "1.3.6.1.2.1.2.2.1.10" gives "1.3.6.1.2.1.2.2.1", the subtree
                                // that is walked; an oid without a dot skips the walk.
                                int iParentMarker = oid.LastIndexOf(".");
                                
                                if (iParentMarker > -1)
                                {
                                    string parentPrefix = oid.Substring(0, iParentMarker);

                                    req.OIDs.Add(parentPrefix);
                                    req.QueryType = SNMPQueryType.WalkOID;
                                    req.IP = _addr;

                                    // Each pass asks for the oid after the last one returned,
                                    // reading only the first oid of the response, and stops at the
                                    // first error or at the first oid outside the prefix subtree.
                                    while (true)
                                    {
                                        SNMPResponse resp = snmp.Query(req, false);

                                        if (resp.ErrorNumber != 0)
                                            break;

                                        string newOid = resp.OIDs[0].OID;

                                        req.OIDs.Clear();
                                        req.OIDs.Add(newOid);

                                        if (!(SnmpHelper.OidIsChild(parentPrefix, newOid)))
                                            break;

                                        // Stripping the instance index gives the column. For
                                        // example, "1.3.6.1.2.1.2.2.1.2.5" gives
                                        // "1.3.6.1.2.1.2.2.1.2". The dictionary keeps each column
                                        // once, however many rows it has; the polled column itself
                                        // is not offered as its own label.
                                        int iStopper = newOid.LastIndexOf(".");

                                        if (iStopper > -1)
                                        {
                                            string directParent = newOid.Substring(0, iStopper);

                                            if (directParent != oid)
                                                directParents[directParent] = directParent;
                                        }
                                    }

                                    // Entries are added in the dictionary's enumeration order,
                                    // with the column oid as both value and display text.
                                    foreach (string str in directParents.Keys)
                                    {
                                        ComboItem<string> newItem = new ComboItem<string>(str, str);

                                        if (sel == null)
                                            sel = newItem;

                                        if (newItem.Item == detail)
                                            sel = newItem;

                                        cboTable.Items.Add(newItem);
                                    }
                                }
                            }
                        }
                    }
                }

                if (sel != null)
                    cboTable.SelectedItem = sel;

                // With no entries, the combo box and the SameTable option are disabled, and a
                // SameTable preset moves to Interface, whose CheckedChanged event reruns
                // SetEnabledState.
                if (cboTable.Items.Count <= 0)
                {
                    cboTable.Enabled = false;
                    optSameTable.Enabled = false;

                    if (optSameTable.Checked)
                        optInterface.Checked = true;
                }
            }
            catch (Exception exLocal)
            {
                // Exceptions are logged at debug level and swallowed, so the combo box keeps any
                // items added before the failure, and the disabling step above may not run.
                CurrentConfig.Log.Debug("Exception: " + exLocal.Message + Environment.NewLine + exLocal.StackTrace);
            }
        }

        /// <summary>
        /// ok button pressed
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close so the caller of ShowDialog sees OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// cancel button pressed
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// option checked changed
        /// </summary>
        private void option_CheckedChanged(object sender, EventArgs e)
        {
            // One handler serves all three radio buttons.
            SetEnabledState();
        }

        /// <summary>
        /// Set items enabled state
        /// </summary>
        private void SetEnabledState()
        {
            // Only the input that belongs to the checked option can be edited.
            txtCustom.Enabled = optCustom.Checked;
            cboTable.Enabled = optSameTable.Checked;
        }

        /// <summary>
        /// Selected oid
        /// </summary>
        public string OID
        {
            get
            {
                // A selected object that is not a ComboItem<string> is cleared, and the property
                // then returns an empty string.
                if ((cboTable.SelectedItem as ComboItem<string>) == null)
                    cboTable.SelectedIndex = -1;

                if ((cboTable.SelectedItem as ComboItem<string>) == null)
                    return string.Empty;

                return ((cboTable.SelectedItem as ComboItem<string>).Item);
            }
        }

        /// <summary>
        /// Label name
        /// </summary>
        public string Label
        {
            // Selecting the first entry here changes the combo box, so a later read of OID also
            // returns that entry.
            get
            {
                // Unlike OID, the label falls back to the first entry, if any, when nothing is
                // selected.
                if ((cboTable.SelectedItem as ComboItem<string>) == null && cboTable.Items.Count > 0)
                    cboTable.SelectedIndex = 0;

                if ((cboTable.SelectedItem as ComboItem<string>) == null)
                    return string.Empty;

                // Returns the item's ToString text, not its Item oid.
                return (cboTable.SelectedItem as ComboItem<string>).ToString();
            }
        }

        /// <summary>
        /// Label type
        /// </summary>
        public CustomPollerLabelType LabelType
        {
            get
            {
                // Custom is tested before SameTable, and any other state, including no option
                // checked, counts as Interface.
                if (optCustom.Checked)
                    return CustomPollerLabelType.Generic;

                if (optSameTable.Checked)
                    return CustomPollerLabelType.SameTable;

                return CustomPollerLabelType.Interface;
            }
        }

        /// <summary>
        /// Label detail, if any
        /// </summary>
        public string LabelDetail
        {
            get
            {
                // Custom gives the trimmed text, SameTable the selected column oid (empty when
                // nothing is selected), and Interface no detail.
                if (optCustom.Checked)
                    return txtCustom.Text.Trim();

                if (optSameTable.Checked)
                    return OID;

                return string.Empty;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmLabelSelection));
            optInterface = new RadioButton();
            optSameTable = new RadioButton();
            optCustom = new RadioButton();
            cboTable = new ComboBox();
            txtCustom = new TextBox();
            btnOK = new Button();
            btnCancel = new Button();
            label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // optInterface
            // 
            optInterface.AutoSize = true;
            optInterface.BackColor = Color.Transparent;
            optInterface.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            optInterface.ForeColor = Color.WhiteSmoke;
            optInterface.Location = new Point(12, 43);
            optInterface.Name = "optInterface";
            optInterface.Size = new Size(255, 17);
            optInterface.TabIndex = 0;
            optInterface.TabStop = true;
            optInterface.Text = "Use interface names from interface table";
            optInterface.UseVisualStyleBackColor = false;
            optInterface.CheckedChanged += new EventHandler(option_CheckedChanged);
            // 
            // optSameTable
            // 
            optSameTable.AutoSize = true;
            optSameTable.BackColor = Color.Transparent;
            optSameTable.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            optSameTable.ForeColor = Color.WhiteSmoke;
            optSameTable.Location = new Point(12, 81);
            optSameTable.Name = "optSameTable";
            optSameTable.Size = new Size(199, 17);
            optSameTable.TabIndex = 1;
            optSameTable.TabStop = true;
            optSameTable.Text = "Use labels from a table column";
            optSameTable.UseVisualStyleBackColor = false;
            optSameTable.CheckedChanged += new EventHandler(option_CheckedChanged);
            // 
            // optCustom
            // 
            optCustom.AutoSize = true;
            optCustom.BackColor = Color.Transparent;
            optCustom.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            optCustom.ForeColor = Color.WhiteSmoke;
            optCustom.Location = new Point(12, 118);
            optCustom.Name = "optCustom";
            optCustom.Size = new Size(133, 17);
            optCustom.TabIndex = 3;
            optCustom.TabStop = true;
            optCustom.Text = "Use a custom label";
            optCustom.UseVisualStyleBackColor = false;
            optCustom.CheckedChanged += new EventHandler(option_CheckedChanged);
            // 
            // cboTable
            // 
            cboTable.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboTable.DropDownStyle = ComboBoxStyle.DropDownList;
            cboTable.FormattingEnabled = true;
            cboTable.Location = new Point(227, 81);
            cboTable.Name = "cboTable";
            cboTable.Size = new Size(250, 21);
            cboTable.TabIndex = 2;
            // 
            // txtCustom
            // 
            txtCustom.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtCustom.Location = new Point(227, 118);
            txtCustom.Name = "txtCustom";
            txtCustom.Size = new Size(250, 20);
            txtCustom.TabIndex = 4;
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.Location = new Point(311, 163);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.TabIndex = 5;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.Location = new Point(402, 163);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 6;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.BackColor = Color.Transparent;
            label1.ForeColor = Color.WhiteSmoke;
            label1.Location = new Point(9, 14);
            label1.Name = "label1";
            label1.Size = new Size(280, 13);
            label1.TabIndex = 7;
            label1.Text = "Select a method for labeling each of the rows in your table";
            // 
            // frmLabelSelection
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = Properties.Resources.background_settings;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.ClientSize = new Size(489, 194);
            this.Controls.Add(label1);
            this.Controls.Add(btnCancel);
            this.Controls.Add(btnOK);
            this.Controls.Add(txtCustom);
            this.Controls.Add(cboTable);
            this.Controls.Add(optCustom);
            this.Controls.Add(optSameTable);
            this.Controls.Add(optInterface);
            this.DoubleBuffered = true;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(497, 228);
            this.Name = "frmLabelSelection";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Label the Rows in Your Table";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Private data

        /// <summary>
        /// The device name is never null after the constructor has run, since it is replaced by an
        /// empty string or trimmed there.
        /// </summary>
        string _deviceName = string.Empty;

        SnmpCredential _cred;
        IPAddress _addr;

        private IContainer components = null;
        private RadioButton optInterface;
        private RadioButton optSameTable;
        private RadioButton optCustom;
        private ComboBox cboTable;
        private TextBox txtCustom;
        private Button btnOK;
        private Button btnCancel;
        private System.Windows.Forms.Label label1;

        #endregion


    }
}
