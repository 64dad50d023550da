/*
 * Lets a user pick an OID from a MIB tree, query it on a device over SNMP, and see whether it
 * answers. Choosing a node in the tree updates the detail pane and the labels, and it clears any
 * earlier test result. A test, started from the Test button or from PerformTest, may first offer a
 * column picker. It then builds a GET request, or walks a subtree when polling as a table, using
 * the selected credential. The result is shown either as a single value or as a grid. The pass
 * flag, the tested OID and the table/cancel flags are shared state that host code reads back
 * through the public properties.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System.Drawing;
using ValteMex.Net.SNMP;
using System.Net;
using NetDevMonitor;
using NetDevMonitor.UIControls;

namespace NetDevMonitor.MibBrowser
{
    public partial class MibBrowser : UserControl
    {
        #region Variables
        /// <summary>
        /// OID of the last test that got under way; FailCredTest sets it back to null. When set
        /// before the tree loads, AfterLoad selects it.
        /// </summary>
        private OidValue _selectedOID;
        private bool _testPassed;
        /// <summary>
        /// Address supplied by the host; a test uses it only while the device combo is disabled.
        /// </summary>
        private IPAddress _addr;
        /// <summary>
        /// Set by the column picker during TestMibOnDevice. Both flags describe only the most
        /// recent test.
        /// </summary>
        private bool _pollAsTable;
        private bool _enableCredentialSelection;
        private bool _enableDeviceSelection;
        private bool _selectedOidIsFolder;
        private bool _cancelled;
        #endregion

        #region Ctor
        public MibBrowser()
            : base()
        {
            InitializeComponent();

            // Stretches the grid panel to the right edge of the Edit button, e.g. 411 + 75 - 1 =
            // 485 with the designer's values, then lays the single-value panel over the same
            // rectangle so that only one of the two shows at a time.
            this.pnlTestResultGrid.Width = btnEditCredential.Left + btnEditCredential.Width - pnlTestResultGrid.Left;
            this.pnlTestResultSingle.Location = pnlTestResultGrid.Location;
            this.pnlTestResultSingle.Size = pnlTestResultGrid.Size;
            this.pnlTestResultGrid.Visible = false;
            this.pnlTestResultSingle.Visible = false;
            this.picTestResult.Visible = false;
            this.lblTestResult.Visible = false;

            // The ID column sizes to its content and the Result column takes the remaining width.
            if (grdTestResults.Columns.Count >= 2)
            {
                grdTestResults.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                grdTestResults.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }

            // Fills the credential list, preselecting the credential from the current
            // configuration if it is present.
            LoadCredentialCache(CurrentConfig.Instance.SnmpCredential);
        } 
        #endregion

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            // Returns early while any of these fields is still unassigned, as happens for a layout
            // pass before InitializeComponent has run.
            if (cboCredential == null || cboDevice == null || lblSelectDevice == null || btnEditCredential ==null)
                return;

            this.SuspendLayout();
            // The Enable* setters call PerformLayout, which lands here, so changes to those flags
            // reach the controls only through this method.
            cboDevice.Enabled = this._enableDeviceSelection;
            cboCredential.Enabled = this._enableCredentialSelection;
            btnEditCredential.Visible = this._enableCredentialSelection;

            if (this._enableDeviceSelection)
            {
                this.lblSelectDevice.Text = "Enter IP Address or Device Name";
            }
            else
            {
                this.lblSelectDevice.Text = "IP Address or Device Name";
            }
            this.ResumeLayout();
        }

        #region Public methods
        public string StartingOID
        {
            get { return this.mibTree1.StartingOID; }
            set { this.mibTree1.StartingOID = value; }
        }

        public string DeviceName
        {
            // Trimmed on read; the raw combo text is what a test queries and what it records in
            // the device MRU.
            get { return cboDevice.Text.Trim(); }
            set { cboDevice.Text = value; }
        }

        public bool PollAsTable
        {
            get { return _pollAsTable; }
        }

        public bool TestCancelled
        {
            get { return _cancelled; }
        }

        public IPAddress DeviceAddress
        {
            get { return this._addr; }
            set { this._addr = value; }
        }

        public SnmpCredential SnmpCredential
        {
            get
            {
                // Null when nothing in the combo is selected.
                return cboCredential.SelectedItem as SnmpCredential;
            }
            set
            {
                // A null assignment is ignored. Any other credential is registered with the
                // manager and then made the selected item after the list is reloaded.
                if (value == null) 
                    return;

                SnmpCredManager.AddCredential(value);
                LoadCredentialCache(value);
            }
        }

        public bool ValidMibSelected
        {
            get 
            {
                // True only after a successful test on a non-folder OID; FailCredTest nulls the
                // OID, so a failed test makes this false.
                return this._testPassed && this._selectedOID != null && !this._selectedOidIsFolder;
            }
        }

        public bool TestPassed
        {
            get { return this._testPassed; }
        }

        public bool SelectedOidIsFolder
        {
            get { return this._selectedOidIsFolder; }
        }

        public OidValue SelectedOid
        {
            get { return _selectedOID; }
            set { _selectedOID = value; }
        }

        public void LoadOid(string oid)
        {
            this.mibTree1.SelectOid(oid);
        }

        public bool EnableDeviceSelection
        {
            get { return this._enableDeviceSelection; }
            set 
            {
                // Re-layout only on an actual change, so assigning the same value costs nothing.
                bool changed = this._enableDeviceSelection != value;
                this._enableDeviceSelection = value;

                if (changed)
                    this.PerformLayout();
            }
        }

        public bool EnableCredentialSelection
        {
            get { return this._enableCredentialSelection; }
            set 
            {
                bool changed = this._enableCredentialSelection != value;
                this._enableCredentialSelection = value;

                if (changed)
                    this.PerformLayout();
            }
        } 
        #endregion

        #region Private methods
        /// <summary>
        /// Rebuilds the combo from the credential manager. Selection goes to the item equal to
        /// selectedCred, or else to the first item; with no credentials at all, the selection is
        /// null.
        /// </summary>
        private void LoadCredentialCache(SnmpCredential selectedCred)
        {
            SnmpCredential credToSelect = null;
            cboCredential.Items.Clear();

            List<SnmpCredential> creds = SnmpCredManager.GetCredentials();

            foreach (SnmpCredential cred in creds)
            {
                if (cred.Equals(selectedCred))
                    credToSelect = cred;

                // The first credential becomes the fallback, and a later match replaces it because
                // the equality test runs first.
                if (credToSelect == null)
                    credToSelect = cred;

                cboCredential.Items.Add(cred);
            }

            cboCredential.SelectedItem = credToSelect;
        } 
        #endregion

        #region Event handlers
        /// <summary>
        /// Rebuilt on every drop-down, so devices added to the MRU by earlier tests appear here.
        /// </summary>
        private void cboDevice_DropDown(object sender, EventArgs e)
        {
            this.cboDevice.Items.Clear();
            foreach (string mru in CurrentConfig.Instance.DeviceMru)
                cboDevice.Items.Add(mru);
        }

        public void PerformTest()
        {
            TestSelectedOid();
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            TestSelectedOid();
        }

        /// <summary>
        /// Tests the selected OID against the current device to test if it exists
        /// </summary>
        private void TestSelectedOid()
        {
            try
            {
                using (new WaitCursor(Cursor))
                {
                    // The device text goes into the MRU before the query runs, so it is recorded
                    // even when the test then fails.
                    CurrentConfig.Instance.AddDeviceToMru(cboDevice.Text);
                    this.TestMibOnDevice(cboDevice.Text, this.mibTree1.SelectedOIDObject, this.mibTree1.SelectedOIDParentObject);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged here; TestMibOnDevice reports its own failures on
                // screen.
                CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        private void btnEditCredential_Click(object sender, EventArgs e)
        {
            try
            {
                using (frmSnmpCredentials frm = new frmSnmpCredentials())
                {
                    frm.SnmpCredential = this.SnmpCredential;
                    frm.DeviceName = cboDevice.Text;
                    // Captured before the dialog opens so that, after OK, the reload can keep the
                    // same credential selected if it still exists.
                    SnmpCredential priorSelected = cboCredential.SelectedItem as SnmpCredential;

                    if (frm.ShowDialog(this) == DialogResult.OK)
                        LoadCredentialCache(priorSelected);
                }
            }
            catch (System.Exception ex)
            {
                CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        private void mibTree1_GetTableClicked(object sender, OidSelectedArgs e)
        {
        }

        private void mibTree1_GetTreeClicked(object sender, OidSelectedArgs e)
        {
        }

        /// <summary>
        /// Resets the pass flag and hides any earlier result so that it never appears to belong to
        /// the newly chosen OID. The Test button is disabled for folders.
        /// </summary>
        private void mibTree1_OidSelected(object sender, OidSelectedArgs e)
        {
            try
            {
                this._testPassed = false;
                this.ClearPreviousSelection();
                this.mibDetail1.Oid = e.Oid;
                this.lblMibName.Text = e.Name;
                this.lblOID.Text = e.Oid;
                _selectedOidIsFolder = e.IsFolder;
                this.btnTest.Enabled = !e.IsFolder;
            }
            catch (Exception ex)
            {
                CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Only the heading labels change here; the test state and the folder flag stay tied to the
        /// tree selection.
        /// </summary>
        private void mibDetail1_OidSelected(object sender, OidSelectedArgs e)
        {
            this.lblMibName.Text = e.Name;
            this.lblOID.Text = e.Oid;
        }

        private void mibTree1_AfterLoad(object sender, EventArgs e)
        {
            // With no OID preset by the host, a fixed default node is selected once the tree has
            // loaded.
            if (this._selectedOID == null)
            {
                this.mibTree1.SelectOid("1.3.6.1.2.1.1");
                return;
            }

            this.mibTree1.SelectOid(this._selectedOID.Oid);
        }

        private void ClearPreviousSelection()
        {
            this.picTestResult.Visible = false;
            this.lblTestResult.Visible = false;
            this.pnlTestResultSingle.Visible = false;
            this.pnlTestResultGrid.Visible = false;
            this.grdTestResults.Rows.Clear();
            this.txtTestResult.Text = string.Empty;

        }

        private void TestMibOnDevice(string device, OidValue oidVal, OidValue parent)
        {
            try
            {
                // Both flags are reset before the picker, which may set them through its ref
                // parameters. A cancel returns with the previous result display left as it was.
                _pollAsTable = false;
                _cancelled = false;
                OidValue newOidVal = frmSelectColumn.ShowColumnPickerIfRequired(this, oidVal, parent, ref _cancelled, ref _pollAsTable);

                // When the picker switches to table polling, its returned OID (e.g. a chosen
                // column) replaces the tree selection for the rest of the test.
                if (_pollAsTable)
                    oidVal = newOidVal;

                if (_cancelled)
                    return;

                SNMPManager mgr = new SNMPManager();
                SNMPRequest snmpRequest = new SNMPRequest();

                // Recorded before the credential and network steps; any later failure passes
                // through FailCredTest, which nulls it again.
                this._selectedOID = oidVal;
                string oid = oidVal.Oid;
                snmpRequest.OIDs.Add(oid);
                snmpRequest.QueryType = SNMPQueryType.GetRequest;

                if (!this.SnmpCredential.FillSnmpRequestCredentials(snmpRequest))
                {
                    this.FailCredTest("Unable to fill credentials into SNMP request object");
                    return;
                }

                IPAddress addr;
                // Precedence: the host-supplied address when the device combo is disabled,
                // otherwise the text parsed as an IP address, otherwise a lookup of the device
                // name.
                if (this._addr != null && !cboDevice.Enabled)
                    addr = this._addr;
                else if (!IPAddress.TryParse(device, out addr))
                    addr = SnmpCredential.GetAddressForDevice(device);

                snmpRequest.IP = addr;

                if (_pollAsTable)
                {
                    Dictionary<string, string> colResponse = new Dictionary<string, string>();

                    // The subtree walk fills colResponse with one entry per row. When it fails, an
                    // entry under key "0", if present, holds the error text that is appended to
                    // the message.
                    if (!SnmpHelper.ProcessSubtreeRequest(mgr, snmpRequest.IP, this.SnmpCredential, oid, colResponse, false))
                    {
                        string errMsg = "Unable to get column data";
                        if (colResponse.ContainsKey("0"))
                            errMsg += ", " + colResponse["0"];

                        this.FailCredTest(errMsg);
                    }
                    else
                    {
                        InterfaceCache.AddInterfacesToCache(device, addr, mgr, this.SnmpCredential);
                        this.PassCredTestColumn(colResponse);
                    }
                }
                else
                {
                    if (!oid.EndsWith("."))
                        oid += ".";

                    SNMPResponse snmpResponse = mgr.Query(snmpRequest, false);

                    if (snmpResponse.ErrorNumber > 0)
                    {
                        this.FailCredTest(snmpResponse.ErrorDescription);
                    }
                    else if (snmpResponse.OIDs[0].OID.StartsWith(oid))
                    {
                        InterfaceCache.AddInterfacesToCache(device, addr, mgr, this.SnmpCredential);

                        // Test button clicks cannot reach this for folders, but PerformTest can,
                        // so the folder case is rejected here after a successful reply.
                        if (this._selectedOidIsFolder)
                        {
                            this.FailCredTest("Select an OID that is not a folder");
                        }
                        else
                        {
                            this.PassCredTestSingle(snmpResponse.OIDs[0].Value);
                        }
                    }
                    else
                    {
                        this.FailCredTest("OID does not exist for this device");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including ones from the credential or address steps, is logged
                // and also shown as a failed test.
                CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
                this.FailCredTest(ex.Message);
            }
        }

        /// <summary>
        /// Common failure display: clears the pass flag, the tested OID and both result panels,
        /// then shows the message with a red icon.
        /// </summary>
        private void FailCredTest(string msg)
        {
            this._testPassed = false;
            this._selectedOID = null;
            this.pnlTestResultGrid.Visible = false;
            this.pnlTestResultSingle.Visible = false;
            this.grdTestResults.Rows.Clear();
            this.txtTestResult.Text = string.Empty;

            lblTestResult.Text = "Failed: " + msg;
            lblTestResult.ForeColor = Color.FromArgb(128, 0, 0);
            picTestResult.Image = Properties.Resources.red_16x16;

            this.lblTestResult.Visible = true;
            this.picTestResult.Visible = true;
        }

        /// <summary>
        /// Shows the single returned value in the text panel and hides the grid.
        /// </summary>
        private void PassCredTestSingle(string val)
        {
            this._testPassed = true;

            this.grdTestResults.Rows.Clear();
            txtTestResult.Text = val;
            this.lblTestResult.Text = "Succeeded";
            this.lblTestResult.ForeColor = Color.FromArgb(0, 128, 128);
            this.picTestResult.Image = Properties.Resources.ok_16x16;
            this.pnlTestResultGrid.Visible = false;
            this.pnlTestResultSingle.Visible = true;
            this.lblTestResult.Visible = true;
            this.picTestResult.Visible = true;
        }

        /// <summary>
        /// Shows one grid row per returned key/value pair. A null dictionary still counts as a
        /// pass, with an empty grid.
        /// </summary>
        private void PassCredTestColumn(Dictionary<string,string> dict)
        {
            this._testPassed = true;

            this.grdTestResults.Rows.Clear();
            txtTestResult.Text = string.Empty;
            this.lblTestResult.Text = "Succeeded";
            this.pnlTestResultGrid.Visible = true;
            this.pnlTestResultSingle.Visible = false;
            this.lblTestResult.ForeColor = Color.FromArgb(0, 128, 128);
            this.picTestResult.Image = Properties.Resources.ok_16x16;
            this.lblTestResult.Visible = true;
            this.picTestResult.Visible = true;

            if (dict == null)
                return;

            foreach (KeyValuePair<string, string> kvp in dict)
            {
                string[] row = {kvp.Key, kvp.Value};
                this.grdTestResults.Rows.Add(row);
            }
        }

        /// <summary>
        /// Resets the pass flag together with the result display; ClearPreviousSelection alone
        /// leaves the flag unchanged.
        /// </summary>
        private void ClearCredTest()
        {
            this._testPassed = false;
            ClearPreviousSelection();
        }
        #endregion
    }
}
