/*
 * A modal dialog lists the monitors held in CurrentConfig.Instance.NDPs, and the Action passed to
 * the constructor decides the title, the prompt and what OK does. Delete and ExportToFile do their
 * work inside btnOK_Click; the other actions only close with OK, and the caller then reads
 * SelectedMonitor. When testing is enabled, the Test button queues AsyncTest on the thread pool.
 * AsyncTest sends an SNMP query using the address and credential given at construction, then
 * returns the outcome to the UI thread through InvokeTestCompleteRoutine and TestComplete. The
 * list and Test button stay disabled from the start of a test until TestComplete runs, so only one
 * test runs at a time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ValteMex.Net.SNMP;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using NetDevMonitor.UIControls;

namespace NetDevMonitor
{
    public class frmKnownMonitorsList : System.Windows.Forms.Form
    {
        #region Private Members

        /// <summary>
        /// Only Delete and ExportToFile are acted on inside this form; for Load and ExportToThwack,
        /// OK just closes the dialog and the caller reads SelectedMonitor.
        /// </summary>
        public enum Action { Load, ExportToThwack, ExportToFile, Delete };
        private Action _action = Action.Load;

        #endregion

        /// <summary>
        /// These three fields are read only by the test path; AsyncTest may fill _addr from
        /// _deviceName on a thread-pool thread and keep it for later tests.
        /// </summary>
        string _deviceName;
        IPAddress _addr;
        SnmpCredential _cred;
        /// <summary>
        /// Builds the dialog with testing turned off and no device, address or credential.
        /// </summary>
        public frmKnownMonitorsList(Action action, string selectedName)
            : this(action, selectedName, false, string.Empty, null, null)
        { }

        public frmKnownMonitorsList(Action action, string selectedName, bool enableTesting, string deviceName, IPAddress addr, SnmpCredential cred)
        {
            // Cancel is the default result, so any close other than through btnOK_Click reports
            // Cancel.
            this.DialogResult = DialogResult.Cancel;
            _action = action;
            InitializeComponent();
            this.knownMonitorsList1.BackColor = Color.Transparent;
            this.knownMonitorsList1.EnableTesting = enableTesting;
            _addr = addr;
            _cred = cred;
            _deviceName = deviceName;
            // Any action other than Delete or the two exports gets the load title and prompt.
            if(_action == Action.Delete)
            {
                this.Text = "Delete Network Device Monitor";
                this.knownMonitorsList1.InitList("Select a Network Device Monitor to delete:", CurrentConfig.Instance.NDPs, selectedName);
            }
            else  if (_action == Action.ExportToThwack)
            {
                this.Text = "Export Network Device Monitor";
                this.knownMonitorsList1.InitList("Select a Network Device Monitor to export to Thwack:", CurrentConfig.Instance.NDPs, selectedName);
            }
            else if (_action == Action.ExportToFile)
            {
                this.Text = "Export Network Device Monitor";
                this.knownMonitorsList1.InitList("Select an Network Device Monitor to export to file:", CurrentConfig.Instance.NDPs, selectedName);
            }
            else
            {
                this.Text = "Load Network Device Monitor";
                this.knownMonitorsList1.InitList("Select an Network Device Monitor to load:", CurrentConfig.Instance.NDPs, selectedName);
            }
        }

        /// <summary>
        /// Shows or hides btnTest to match EnableTesting on each layout pass; the null check skips
        /// layout passes that run before InitializeComponent has created the list.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            if (this.knownMonitorsList1 == null)
                return;

            this.SuspendLayout();
            this.btnTest.Visible = this.knownMonitorsList1.EnableTesting;
            this.ResumeLayout();

            base.OnLayout(e);
        }

        [Browsable(false)]
        public bool EnableTesting
        {
            get { return this.knownMonitorsList1.EnableTesting; }
        }

        /// <summary>
        /// A missing selection keeps the dialog open; after a successful delete or export, or for
        /// the other actions, the result becomes OK and the form closes.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.knownMonitorsList1.SelectedNDP == null)
            {
                MessageBox.Show("You have not selected a monitor.", "Select Monitor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return; 
            }

            if (_action == Action.Delete)
            {
                // If the name is no longer in the dictionary, nothing is removed, but the known
                // monitors are still saved on the next line.
                if (knownMonitorsList1.SelectedNDP != null && CurrentConfig.Instance.NDPs.ContainsKey(knownMonitorsList1.SelectedNDP.UniqueName))
                {
                    CurrentConfig.Instance.NDPs.Remove(knownMonitorsList1.SelectedNDP.UniqueName);
                }
                CurrentConfig.Instance.SaveKnownNDPs();
            }
            else if(_action == Action.ExportToFile)
            {
                // When the export is cancelled or fails, the method returns before setting OK, so
                // the dialog stays open for another attempt.
                if (ExportToFile())
                {
                    MessageBox.Show(String.Format("Monitor '{0}' was successfully saved to file.", knownMonitorsList1.SelectedNDP.UniqueName), "Save File Succeeded", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                    return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// btnCancel also carries DialogResult.Cancel from the designer, which is what closes the
        /// modal dialog.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        public CustomPoller SelectedMonitor
        {
            get { return this.knownMonitorsList1.SelectedNDP; }
        }

        /// <summary>
        /// Returns true only when the user confirms a path, the file can be opened for writing, and
        /// ImportExport.SaveSingleNDPToFile reports success; a null selection or a cancelled dialog
        /// returns false.
        /// </summary>
        private bool ExportToFile()
        {
            CustomPoller ndp = this.knownMonitorsList1.SelectedNDP;
            if (ndp == null)
                return false;

            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.CheckPathExists = true;
            saveFileDialog1.OverwritePrompt = true;
            saveFileDialog1.DefaultExt = ".undp";
            saveFileDialog1.Filter = "Network Device Monitors (*.undp)|*.undp|XML files (*.xml)|*.xml|All files (*.*)|*.*";
            // The suggested name is the monitor's UniqueName in the user's Personal folder, e.g.
            // UniqueName "CPU" gives "...\Documents\CPU", and DefaultExt adds ".undp".
            string dest = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ndp.UniqueName);
            try
            {
                saveFileDialog1.InitialDirectory = Path.GetDirectoryName(dest);
                saveFileDialog1.FileName = dest;
            }
            catch { /* the directory may not exist*/ }

            saveFileDialog1.Title = "Save Network Device Monitor To File";
            DialogResult result = saveFileDialog1.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                bool success = false;
                FileStream writeFile = null;
                try
                {
                    // The stream is closed in the finally block so the file is not held open when
                    // SaveSingleNDPToFile writes to it; a failure here shows the exception message
                    // and returns false.
                    writeFile = System.IO.File.OpenWrite(saveFileDialog1.FileName);//validate we can write to that file
                    success = true;
                }
                catch (Exception ex)
                {
                    success = false;
                    MessageBox.Show(String.Format("Unable to overwrite file '{0}'.{1}{1}{2}", saveFileDialog1.FileName, Environment.NewLine, ex.Message), "Failed to save monitor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    if (writeFile != null)
                        writeFile.Close();
                }
                // Because of the short-circuit, the save is attempted only when the write probe
                // succeeded.
                return success && ImportExport.SaveSingleNDPToFile(ndp, saveFileDialog1.FileName);
            }

            return false;
        }

        /// <summary>
        /// A double-click runs a test when testing is enabled; otherwise it acts like pressing OK.
        /// </summary>
        private void knownMonitorsList1_SelectionDoubleClicked(object sender, EventArgs e)
        {
            if (knownMonitorsList1.EnableTesting)
            {
                btnTest_Click(this, EventArgs.Empty);
                return;
            }
            else
            {
                btnOK_Click(this, EventArgs.Empty);
            }
            
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            CustomPoller ndp = this.knownMonitorsList1.SelectedNDP;
            if (ndp == null)
            {
                MessageBox.Show(this, "A valid Device Poller must be selected.", "Invalid Device Poller", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The list and Test button are disabled so the selection cannot change and no second
            // test can start; TestComplete turns them back on.
            this.Cursor = Cursors.WaitCursor;
                
            this.knownMonitorsList1.SetTestStatusForSelectedItem(KnownMonitorsList.TestingStatus.Testing, String.Empty);
            this.knownMonitorsList1.Enabled = false;
            this.btnTest.Enabled = false;
            CurrentConfig.Log.Debug(String.Format("Starting test for OID {0} on device {1} ({2}).", ndp.OID, _deviceName ?? "", _addr == null ? "" : _addr.ToString() ));
            // The selected monitor is passed as state, and AsyncTest runs off the UI thread, so it
            // reaches controls only through InvokeTestCompleteRoutine.
            ThreadPool.QueueUserWorkItem(new WaitCallback(AsyncTest), ndp);
        }

        /// <summary>
        /// Each return path logs a reason and reports Failed or Passed through
        /// InvokeTestCompleteRoutine, so the controls disabled in btnTest_Click are turned back on;
        /// exceptions inside the try block are reported as Failed with their message.
        /// </summary>
        private void AsyncTest(object state)
        {
            string reason = string.Empty;
            CustomPoller ndp = state as CustomPoller;
            if (ndp == null)
            {
                reason = "A valid Network Device Monitor was not selected.";
                CurrentConfig.Log.Debug(reason);
                InvokeTestCompleteRoutine(this, new UpdateItemStatusDelegate(TestComplete), false, KnownMonitorsList.TestingStatus.Failed, reason);
                return;
            }
            if (_cred == null)
            {
                reason = "A credential was not specified.";
                CurrentConfig.Log.Debug(reason);
                InvokeTestCompleteRoutine(this, new UpdateItemStatusDelegate(TestComplete), false, KnownMonitorsList.TestingStatus.Failed, reason);
                return;
            }
            // A missing address is resolved from the device name once and kept in _addr, so
            // repeated tests skip the lookup.
            if (_addr == null)
                _addr = SnmpCredential.GetAddressForDevice(_deviceName);
            if (_addr == null)
            {
                reason = "The device name '" + (_deviceName ?? "") + "' did not resolve to a valid device.";
                CurrentConfig.Log.Debug(reason);
                InvokeTestCompleteRoutine(this, new UpdateItemStatusDelegate(TestComplete), false, KnownMonitorsList.TestingStatus.Failed, reason);
                return;
            }

            SNMPManager mgr = new SNMPManager();
            SNMPRequest req = new SNMPRequest();
            if(req == null || mgr == null)
            {
                reason = "The SNMP request object could not be created.";
                CurrentConfig.Log.Debug(reason);
                InvokeTestCompleteRoutine(this, new UpdateItemStatusDelegate(TestComplete), false, KnownMonitorsList.TestingStatus.Failed, reason);
                return;
            }

            if(false == _cred.FillSnmpRequestCredentials(req))
            {
                reason = "The SNMP request object could not be set.";
                CurrentConfig.Log.Debug(reason);
                InvokeTestCompleteRoutine(this, new UpdateItemStatusDelegate(TestComplete), false, KnownMonitorsList.TestingStatus.Failed, reason);
                return;
            }

            try
            {
                req.IP = _addr;
                // SNMPGetType is compared without regard to case; any value other than "get" or
                // "getnext" is treated as a subtree request.
                if (ndp.SNMPGetType.ToLowerInvariant() == "get")
                    req.QueryType = SNMPQueryType.Get;
                else if (ndp.SNMPGetType.ToLowerInvariant() == "getnext")
                    req.QueryType = SNMPQueryType.GetNext;
                else 
                    req.QueryType = SNMPQueryType.Subtree;
                // A subtree test fails when ProcessSubtreeRequest returns false, when the results
                // contain an "Error" entry, or when no results come back; otherwise it passes.
                if (req.QueryType == SNMPQueryType.Subtree)
                {
                    Dictionary<string, string> results = new Dictionary<string, string>();
                    CurrentConfig.Log.Debug(String.Format("Attempting to get table data for ({0}) on '{1}'.", ndp.OID, req.IP.ToString()));
                    if (!SnmpHelper.ProcessSubtreeRequest(mgr, req.IP, _cred, ndp.OID, results, false))
                    {
                        reason = "Unable to get column data.";
                        // When the "Error" and "0" entries are present, their text is appended to
                        // the generic failure reason.
                        if (results.ContainsKey("Error"))
                            reason += " " + results["Error"];
                        if (results.ContainsKey("0"))
                            reason += " " + results["0"];
                        CurrentConfig.Log.Debug(reason);
                        InvokeTestCompleteRoutine(this, new UpdateItemStatusDelegate(TestComplete), false, KnownMonitorsList.TestingStatus.Failed, reason);
                        return;
                    }

                    if (results.ContainsKey("Error"))
                    {
                        reason = results["Error"];
                        CurrentConfig.Log.Debug(reason);
                        InvokeTestCompleteRoutine(this, new UpdateItemStatusDelegate(TestComplete), false, KnownMonitorsList.TestingStatus.Failed, reason);
                        return;
                    }

                    if (results.Count <= 0)
                    {
                        reason = "No results returned.";
                        CurrentConfig.Log.Debug(reason);
                        InvokeTestCompleteRoutine(this, new UpdateItemStatusDelegate(TestComplete), false, KnownMonitorsList.TestingStatus.Failed, reason);
                        return;
                    }
                    CurrentConfig.Log.Debug(String.Format("Test passed for GetSubTree for ({0}) on '{1}'.", ndp.OID, req.IP.ToString()));
                    InvokeTestCompleteRoutine(this, new UpdateItemStatusDelegate(TestComplete), false, KnownMonitorsList.TestingStatus.Passed, ndp.Description);
                    return;
                }
                else
                {
                    // For prefix "I", the interface index is appended to the base OID, e.g. OID
                    // "1.3.6.1.2.1.2.2.1.10" with index 3 queries "1.3.6.1.2.1.2.2.1.10.3"; every
                    // other prefix uses FullOID.
                    if (ndp.NetObjectPrefix == "I")
                        req.OIDs.Add(ndp.OID + "." + ndp.InterfaceIndex);
                    else
                        req.OIDs.Add(ndp.FullOID);
                    CurrentConfig.Log.Debug(String.Format("Attempting to '{0}' for ({1}) on '{2}'.", req.QueryType.ToString(), req.OIDs[0].OID, req.IP.ToString()));
                    SNMPResponse resp = mgr.Query(req, false);
                    if (resp == null)
                    {
                        reason = "No response from SNMP test request.";
                        CurrentConfig.Log.Debug(reason);
                        InvokeTestCompleteRoutine(this, new UpdateItemStatusDelegate(TestComplete), false, KnownMonitorsList.TestingStatus.Failed, reason);
                        return;
                    }
                    // A nonzero ErrorNumber is reported with the response's own ErrorDescription
                    // as the reason.
                    if (resp.ErrorNumber != 0)
                    {
                        reason = resp.ErrorDescription;
                        CurrentConfig.Log.Debug(reason);
                        InvokeTestCompleteRoutine(this, new UpdateItemStatusDelegate(TestComplete), false, KnownMonitorsList.TestingStatus.Failed, reason);
                        return;
                    }
                    if (resp.OIDs.Count <= 0)
                    {
                        reason = "No response from SNMP test request was found.";
                        CurrentConfig.Log.Debug(reason);
                        InvokeTestCompleteRoutine(this, new UpdateItemStatusDelegate(TestComplete), false, KnownMonitorsList.TestingStatus.Failed, reason);
                        return;
                    }
                    string oid = resp.OIDs[0].OID;
                    // The test passes only if SnmpHelper.OidIsChild accepts the first returned OID
                    // against the monitor's OID; a GetNext reply that falls outside it counts as
                    // the OID being absent.
                    if (!SnmpHelper.OidIsChild(ndp.OID, oid))
                    {
                        reason = "OID does not exist on this device.";
                        CurrentConfig.Log.Debug(reason);
                        InvokeTestCompleteRoutine(this, new UpdateItemStatusDelegate(TestComplete), false, KnownMonitorsList.TestingStatus.Failed, reason);
                        return;
                    }
                    reason = string.Empty;
                    CurrentConfig.Log.Debug(String.Format("Test passed for '{0}' for ({1}) on '{2}'.", req.QueryType.ToString(), req.OIDs[0].OID, req.IP.ToString()));
                    // On success, the monitor's Description is passed as the reason and shown
                    // beside the tested item.
                    InvokeTestCompleteRoutine(this, new UpdateItemStatusDelegate(TestComplete), false, KnownMonitorsList.TestingStatus.Passed, ndp.Description);

                    return;
                }
                
            }
            catch (Exception ex)
            {
                reason = ex.Message;
                CurrentConfig.Log.Debug(reason + Environment.NewLine + ex.StackTrace);
                InvokeTestCompleteRoutine(this, new UpdateItemStatusDelegate(TestComplete), false, KnownMonitorsList.TestingStatus.Failed, reason);
                return;
            }
        }
                
        
        /// <summary>
        /// When called off the UI thread, it does nothing if the form is disposed or has no handle,
        /// for example after the user closed the dialog mid-test; otherwise it marshals
        /// TestComplete. The ivk argument is used only when the call is already on the UI thread.
        /// </summary>
        private void InvokeTestCompleteRoutine(Control ctrl, UpdateItemStatusDelegate ivk, bool synchronous, KnownMonitorsList.TestingStatus status, string reason)
        {
            if(ctrl.InvokeRequired)
            {
                if (IsDisposed)
                    return;
                if (!IsHandleCreated)
                    return;
                // Every caller in this form passes false, so BeginInvoke posts the update and the
                // worker thread does not block on the UI.
                if (synchronous)
                    Invoke(new UpdateItemStatusDelegate(this.TestComplete), status, reason);
                else
                    BeginInvoke(new UpdateItemStatusDelegate(this.TestComplete), status, reason);
            }
            else
                ivk(status, reason);
        }
        private delegate void UpdateItemStatusDelegate(KnownMonitorsList.TestingStatus status, string reason);
        /// <summary>
        /// Runs on the UI thread and undoes the disabling done in btnTest_Click, then shows the
        /// status and reason on the selected item.
        /// </summary>
        private void TestComplete(KnownMonitorsList.TestingStatus status, string reason)
        {
            this.knownMonitorsList1.Enabled = true;
            this.btnTest.Enabled = true;
            this.knownMonitorsList1.SetTestStatusForSelectedItem(status, reason);
            this.Cursor = Cursors.Default;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here; base.Dispose disposes the child
            // controls in the Controls collection.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        /// <summary>
        /// The list control holds the selection and the per-item test status that btnTest_Click and
        /// TestComplete update.
        /// </summary>
        private NetDevMonitor.UIControls.KnownMonitorsList knownMonitorsList1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnTest;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmKnownMonitorsList));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.knownMonitorsList1 = new NetDevMonitor.UIControls.KnownMonitorsList();
            this.btnTest = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(495, 294);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(576, 294);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // knownMonitorsList1
            // 
            this.knownMonitorsList1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.knownMonitorsList1.BackColor = System.Drawing.Color.Transparent;
            this.knownMonitorsList1.EnableTesting = false;
            this.knownMonitorsList1.Location = new System.Drawing.Point(12, 5);
            this.knownMonitorsList1.Name = "knownMonitorsList1";
            this.knownMonitorsList1.Size = new System.Drawing.Size(639, 283);
            this.knownMonitorsList1.TabIndex = 0;
            this.knownMonitorsList1.SelectionDoubleClicked += new System.EventHandler(this.knownMonitorsList1_SelectionDoubleClicked);
            // 
            // btnTest
            // 
            this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnTest.Location = new System.Drawing.Point(17, 294);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(75, 23);
            this.btnTest.TabIndex = 3;
            this.btnTest.Text = "&Test";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // frmKnownMonitorsList
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::NetDevMonitor.Properties.Resources.background_settings;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(663, 325);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.knownMonitorsList1);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmKnownMonitorsList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Network Device Monitors";
            this.ResumeLayout(false);

        }
        #endregion

    }
}
