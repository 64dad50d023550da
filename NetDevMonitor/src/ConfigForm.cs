/*
 * Edits and saves the monitor settings: the device name and address, the SNMP credential, the
 * custom poller, its threshold and the display options. The display checkboxes, the opacity box
 * and the host combo are data-bound to a fresh settings instance, while the poller and credential
 * are pushed into the embedded poller editor by hand. OK first resolves the device, updates
 * CurrentConfig and saves that instance. FormClosing, when the result is OK, then writes the
 * device, monitor and credential back into settings.Default and persists the known monitors, the
 * device history and the credentials. Each handler logs exceptions at debug level and swallows
 * them, so failures don't reach the user.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;
using System.Runtime.InteropServices;
using NetDevMonitor.CustomPollerWizard;
using NetDevMonitor.MibBrowser;
using NetDevMonitor.UIControls;
using ValteMex.Logging;

using Infragistics.Win;

namespace NetDevMonitor
{
    internal partial class ConfigForm : Form
    {
        /// <summary>
        /// Sending WM_NCLBUTTONDOWN with HTCAPTION makes Windows treat a press as a click on the
        /// title bar, which starts a native window drag.
        /// </summary>
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int HTCAPTION = 0x2;

        /// <summary>
        /// ReleaseCapture frees the mouse capture a control takes on mouse down; without it the
        /// title-bar message sent afterwards would not start a drag.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        /// <summary>
        /// Form whose TopMost, startup and topmost settings this dialog changes; the constructor
        /// substitutes a new MainForm when none is passed.
        /// </summary>
        private MainForm _owner;
        /// <summary>
        /// Separate settings instance the controls bind to, so edits stay out of settings.Default
        /// until OK saves this copy and reloads the default.
        /// </summary>
        settings workingCopy;
        /// <summary>
        /// Set by every cboHost text change, including programmatic ones; it forces OK and Browse
        /// MIB to resolve the name again.
        /// </summary>
        private bool _dirtyName = false;
        /// <summary>
        /// Owner's TopMost value captured before the constructor clears it.
        /// </summary>
        private bool _ownerIsTopMost;
        /// <summary>
        /// Monitors saved with the Save button while this dialog is open, keyed by UniqueName;
        /// Cancel uses it to restore the current monitor to its saved version.
        /// </summary>
        Dictionary<string, CustomPoller> _savedInThisSession = new Dictionary<string, CustomPoller>();

        /// <summary>
        /// Order matters: InitializeComponent must create the controls before configBindings binds
        /// them, and configBindings must create workingCopy before its DeviceName is read. The
        /// owner is taken off TopMost while the dialog is open.
        /// </summary>
        public ConfigForm(MainForm owner)
        {
            try
            {
                if (owner == null)
                    _owner = new MainForm();
                else
                    _owner = owner;

                _ownerIsTopMost = _owner.TopMost;
                InitializeComponent();
                _owner.TopMost = false;
                configBindings();
                cboHost.Text = workingCopy.DeviceName;

                // Fills the credential list; the entry whose name equals the stored credential
                // name is selected, and the last one wins if names repeat. With no match, nothing
                // is selected.
                foreach (SnmpCredential snmpCredential in SnmpCredManager.GetCredentials())
                {
                    int idx = cboCredential.Items.Add(snmpCredential.CredentialName);
                    if (snmpCredential.CredentialName.Equals(workingCopy.Ndp_Credential_Name))
                        cboCredential.SelectedIndex = idx;
                }

                // TryParse leaves addr null when the stored address is empty or not a literal IP,
                // so the poller editor then gets only the name.
                IPAddress addr = null;
                IPAddress.TryParse(workingCopy.DeviceAddress, out addr);
                defineCustomPoller1.SetDeviceInfo(workingCopy.DeviceName, addr);
                defineCustomPoller1.SnmpCredential = SnmpCredManager.GetCredentialByName(workingCopy.Ndp_Credential_Name);

                // Loading the current monitor goes through LoadCustomPoller, which hands a clone
                // to the editor and sets the threshold editor.
                if (CurrentConfig.Instance.NDP != null)
                    LoadCustomPoller(CurrentConfig.Instance.NDP);

                // Adds the device history after the bound text is set, so the list doesn't replace
                // what is shown.
                if (CurrentConfig.Instance.DeviceMru != null)
                {
                    //Load the Mru List with history
                    foreach (string v in CurrentConfig.Instance.DeviceMru)
                        cboHost.Items.Add(v);
                }
            }
            catch (Exception exp)
            {
                CurrentConfig.Log.Debug("Exception: " + exp.Message + Environment.NewLine + exp.StackTrace);
            }
        }

        /// <summary>
        /// Binds four display controls and the host combo to a new workingCopy. With formatting
        /// enabled, the opacity text is converted to and from the Transparency property.
        /// </summary>
        public void configBindings()
        {
            try
            {
                workingCopy = new settings();

                transparencyTxt.DataBindings.Add("Text", workingCopy, "Transparency", true);
                systrayChk.DataBindings.Add("Checked", workingCopy, "StartInSystray", true);
                alwaysOnTopChk.DataBindings.Add("Checked", workingCopy, "TopMost", true);
                winStartupChk.DataBindings.Add("Checked", workingCopy, "WinStartup", true);
                cboHost.DataBindings.Add("Text", workingCopy, "DeviceName", true);
            }
            catch (Exception exp)
            {
                CurrentConfig.Log.Debug("Exception: " + exp.Message + Environment.NewLine + exp.StackTrace);
            }
        }

        /// <summary>
        /// Lets a left-button press anywhere it is attached drag the dialog as if on its caption.
        /// </summary>
        private void ConfigFrm_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ReleaseCapture();
                SendMessage(Handle, WM_NCLBUTTONDOWN, HTCAPTION, 0);
            }
        }

        /// <summary>
        /// Marking the event handled stops it from reaching the parent's help handling after this
        /// form's help is shown.
        /// </summary>
        protected override void OnHelpRequested(System.Windows.Forms.HelpEventArgs hevent)
        {
            MainForm.ShowHelp(this);  //Show context sensitive help for this form.
            hevent.Handled = true;  //stop bubbling.
            base.OnHelpRequested(hevent);
        }

        /// <summary>
        /// Copies the owner's TopMost, which the constructor has already set to false.
        /// </summary>
        private void ConfigFrm_Load(object sender, EventArgs e)
        {
            TopMost = _owner.TopMost;
            defineCustomPoller1.ShowBrowseButton = false;
        }

        /// <summary>
        /// Cancelling stops the default '?' mode, where the cursor changes and waits for a control
        /// click, and shows this form's help directly.
        /// </summary>
        private void ConfigFrm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            MainForm.ShowHelp(this);
        }

        /// <summary>
        /// Accepts whole numbers from 20 to 100. For "15", "abc" or "-5", IsIntValid fails and the
        /// error icon gets its message; on success an empty string clears the icon.
        /// </summary>
        private bool ValidateTransparency()
        {
            string errorMessage = null;
            uint parsedValue;
            bool validTransparency = IsIntValid(transparencyTxt.Text, 20, 100, out parsedValue, out errorMessage);

            if (validTransparency)
            {
                this.errorProvider1.SetError(transparencyTxt, "");
            }
            else
            {
                this.errorProvider1.SetError(transparencyTxt, errorMessage);
            }
            return validTransparency;
        }

        /// <summary>
        /// Cancelling keeps focus in the opacity box until the value is valid. The Cancel button
        /// has CausesValidation off, so it can still close the dialog.
        /// </summary>
        private void transparencyTxt_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = !ValidateTransparency();
        }

        /// <summary>
        /// Runs on every close, but saves only when DialogResult is OK, which btnOk_Click sets
        /// after its checks pass. Because btnOk_Click reloads settings.Default first, the values
        /// written here go on top of what workingCopy saved, and Save persists them.
        /// </summary>
        private void ConfigFrm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                _owner.ConfigureTopMost();
                if (DialogResult == DialogResult.OK)
                {
                    settings.Default.Initialized = true;

                    // Repeats OK's step of pairing the edited monitor with the editor's threshold
                    // and registering it under its UniqueName.
                    CustomPoller ndp = defineCustomPoller1.NDP;
                    ndp.Threshold = thresholdEditor.Threshold;
                    CurrentConfig.Instance.NDP = ndp;
                    CurrentConfig.Instance.NDPs[ndp.UniqueName] = ndp;

                    settings.Default.DeviceName = cboHost.Text.Trim();
                    settings.Default.NdpName = ndp.UniqueName;

                    // Falls back to an empty address when the poller editor holds no resolved
                    // address.
                    if (defineCustomPoller1 != null && defineCustomPoller1.DeviceAddress != null)
                        settings.Default.DeviceAddress = defineCustomPoller1.DeviceAddress.ToString();
                    else
                        settings.Default.DeviceAddress = String.Empty;

                    // The history check uses the trimmed name, so padded and unpadded entries of
                    // the same name count as one.
                    if (!CurrentConfig.Instance.DeviceMru.Contains(cboHost.Text.Trim()))
                        CurrentConfig.Instance.DeviceMru.Add(cboHost.Text.Trim());

                    settings.Default.Ndp_Credential_Name = cboCredential.Text.Trim();
                    // Persists in order: settings, the known monitors, the device history, then
                    // the credential store.
                    settings.Default.Save();
                    CurrentConfig.Instance.SaveKnownNDPs();
                    CurrentConfig.Instance.SaveDeviceMru();
                    SnmpCredManager.Serialize();
                }
            }
            catch (Exception exp)
            {
                CurrentConfig.Log.Debug("Exception: " + exp.Message + Environment.NewLine + exp.StackTrace);
            }
        }

        /// <summary>
        /// Validates and applies the dialog. An empty device name or a name that won't resolve sets
        /// an error icon and returns, leaving the dialog open. On success it saves workingCopy,
        /// reloads settings.Default and closes with OK, which lets FormClosing do the rest of the
        /// saving. The using disposes the wait cursor on every exit, including the early returns.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                using (WaitCursor wait = new WaitCursor(this.Cursor))
                {
                    IPAddress ip = null;
                    errorProvider1.Clear();
                    string deviceName = cboHost.Text.Trim();
                    if (String.IsNullOrEmpty(deviceName))
                    {
                        errorProvider1.SetError(cboHost, "Please specify a valid device.");
                        return;
                    }


                    // Only changes startup registration when the checkbox differs from the saved
                    // value. If the owner reports failure, the bound value is inverted so what
                    // gets saved matches the state the owner left.
                    if (settings.Default.WinStartup != winStartupChk.Checked)
                    {
                        if (!_owner.ConfigureWinStartup(workingCopy.WinStartup))
                            workingCopy.WinStartup = !workingCopy.WinStartup;
                    }

                    if (settings.Default.TopMost != alwaysOnTopChk.Checked)
                        _owner.ConfigureTopMost();

                    // Case-sensitive scan of the history; an exact match suppresses adding the
                    // name again.
                    bool mruAlreadyExists = false;
                    if (CurrentConfig.Instance.DeviceMru != null)
                    {
                        foreach (string val in CurrentConfig.Instance.DeviceMru)
                        {
                            if (val.Equals(deviceName))
                            {
                                mruAlreadyExists = true;
                                break;
                            }
                        }
                    }
                    if (!mruAlreadyExists)
                    {
                        CurrentConfig.Instance.DeviceMru.Add(deviceName);
                    }

                    // Resolves again when the name was edited or differs from the editor's. If the
                    // name is unchanged and not dirty, ip stays null and that is what
                    // CurrentConfig.IPAddress receives.
                    if (_dirtyName || workingCopy.DeviceName != defineCustomPoller1.DeviceName)
                    {
                        ip = SnmpCredential.GetAddressForDevice(workingCopy.DeviceName);
                        if (ip == null)
                        {
                            errorProvider1.SetError(cboHost, "Device name does not reconsile to a valid IP address.");
                            return;
                        }
                        workingCopy.DeviceAddress = ip.ToString();
                        workingCopy.DeviceName = deviceName;
                    }

                    // The threshold is kept in its own editor and attached to the monitor only
                    // here and in FormClosing.
                    CustomPoller ndp = defineCustomPoller1.NDP;
                    ndp.Threshold = thresholdEditor.Threshold;
                    CurrentConfig.Instance.NDP = ndp;
                    CurrentConfig.Instance.NDPs[ndp.UniqueName] = ndp;

                    CurrentConfig.Instance.SnmpCredential = SnmpCredManager.GetCredentialByName(cboCredential.Text);
                    CurrentConfig.Instance.DeviceName = deviceName;
                    CurrentConfig.Instance.IPAddress = ip;

                    // This dialog has no control for ShowAdvancedSettings or the thwack credentials
                    // (frmThwackCredentials saves those into settings.Default). Copying them in keeps
                    // the values saved with workingCopy equal to the ones in settings.Default.
                    workingCopy.ShowAdvancedSettings = settings.Default.ShowAdvancedSettings;
                    workingCopy.ThwackUsername = settings.Default.ThwackUsername;
                    workingCopy.ThwackPasswordEnc = settings.Default.ThwackPasswordEnc;
                    // Saves workingCopy's bound values and the copied fields to the user settings
                    // store.
                    workingCopy.Save();

                    //Above Code does not change the Binding Source so that we can properly reject change.  Therefore I
                    //Need to manually reload the values and assign them back to the binding source
                    settings.Default.Reload();
                    // Setting OK before Close makes FormClosing run its save branch.
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            catch (Exception exp)
            {
                CurrentConfig.Log.Debug("Exception: " + exp.Message + Environment.NewLine + exp.StackTrace);
            }
        }

        /// <summary>
        /// If the current monitor was saved with the Save button during this session, CurrentConfig
        /// gets that saved instance back. The Cancel result then makes FormClosing skip saving.
        /// </summary>
        private void CancelBtn_Click(object sender, EventArgs e)
        {
            if (CurrentConfig.Instance.NDP != null && _savedInThisSession.ContainsKey(CurrentConfig.Instance.NDP.UniqueName))
                CurrentConfig.Instance.NDP = _savedInThisSession[CurrentConfig.Instance.NDP.UniqueName];

            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The using disposes the About dialog after it closes.
        /// </summary>
        private void aboutBtn_Click(object sender, EventArgs e)
        {
            using (aboutFrm about = new aboutFrm())
                about.ShowDialog();
        }

        private void helpBtn_Click(object sender, EventArgs e)
        {
            MainForm.ShowHelp(this);  //Show context sensitive help for this form.
        }

        /// <summary>
        /// Parses as unsigned, then checks the inclusive range. With 20 and 100, "100" and "20"
        /// pass, "101" fails the range and "-1" fails to parse; each failure gives the same message
        /// built from the bounds.
        /// </summary>
        private static bool IsIntValid(string value, uint minRange, uint maxRange, out uint parsedValue, out string errorMessage)
        {
            if (uint.TryParse(value, out parsedValue) && parsedValue >= minRange && parsedValue <= maxRange)
            {
                errorMessage = null;
                return true;
            }

            errorMessage = string.Format("Please enter a valid threshold between {0} and {1}", minRange, maxRange);
            return false;
        }

        /// <summary>
        /// A monitor chosen in the import dialog goes through LoadCustomPoller, so unsaved edits
        /// are offered for saving first.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            try
            {
                using (ThwackMonitorsForm thwackMonitorsForm = new ThwackMonitorsForm(this, workingCopy))
                {
                    if (thwackMonitorsForm.ShowDialog() == DialogResult.OK)
                    {
                        LoadCustomPoller(thwackMonitorsForm.SelectedNDP);
                    }
                }
            }
            catch (Exception exp)
            {
                CurrentConfig.Log.Debug("Exception: " + exp.Message + Environment.NewLine + exp.StackTrace);
            }
        }

        /// <summary>
        /// Rejects a blank or whitespace-only name with a message. When requestingOverwrite is
        /// false, a name already among the known monitors needs a Yes; No and Cancel both return
        /// false. When it is true, only the blank check applies.
        /// </summary>
        private bool ValidateNdpName(bool requestingOverwrite)
        {
            if (defineCustomPoller1.NDP.UniqueName.Trim().Length == 0)
            {
                MessageBox.Show(this,
                                "You must enter a name for this Network Device monitor.",
                                "Invalid Monitor Name",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
                return false;
            }
            if (!requestingOverwrite && CurrentConfig.Instance.NDPs.ContainsKey(defineCustomPoller1.NDP.UniqueName.Trim()))
            {
                DialogResult result = MessageBox.Show(this,
                                "This name already exists, do you want to overwrite the existing definition.",
                                "Monitor Name Exists",
                                MessageBoxButtons.YesNoCancel,
                                MessageBoxIcon.Question);
                return result == DialogResult.Yes;
            }
            return true;
        }


        /// <summary>
        /// Stores the monitor under its name, records it for Cancel to restore, clears the editor's
        /// dirty flag so LoadCustomPoller won't prompt, and persists the known monitors at once.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (ValidateNdpName(false))
                {
                    CustomPoller ndp = defineCustomPoller1.NDP;
                    CurrentConfig.Instance.NDPs[ndp.UniqueName] = ndp;
                    _savedInThisSession[ndp.UniqueName] = ndp;
                    defineCustomPoller1.Dirty = false;
                    CurrentConfig.Instance.SaveKnownNDPs();
                }
            }
            catch (Exception exp)
            {
                CurrentConfig.Log.Debug("Exception: " + exp.Message + Environment.NewLine + exp.StackTrace);
            }
        }

        /// <summary>
        /// Shares the monitor currently in the editor, under its UniqueName.
        /// </summary>
        private void btnShare_Click(object sender, EventArgs e)
        {
            try
            {
                using (frmExportToThwack fm = new frmExportToThwack(defineCustomPoller1.NDP.UniqueName, defineCustomPoller1.NDP))
                    fm.ShowDialog();
            }
            catch (Exception exp)
            {
                CurrentConfig.Log.Debug("Exception: " + exp.Message + Environment.NewLine + exp.StackTrace);
            }
        }

        /// <summary>
        /// Passes the current monitor's name, or null when none is loaded, with the editor's
        /// device, address and credential. Only a non-null selection after OK is loaded.
        /// </summary>
        private void btnLoadMonitor_Click(object sender, EventArgs e)
        {
            try
            {
                CustomPoller current = defineCustomPoller1.NDP;
                using (frmKnownMonitorsList frm = new frmKnownMonitorsList(frmKnownMonitorsList.Action.Load, current == null ? null : current.UniqueName,
                    true,
                    defineCustomPoller1.DeviceName, defineCustomPoller1.DeviceAddress, defineCustomPoller1.SnmpCredential))
                {
                    if (frm.ShowDialog() == DialogResult.OK && frm.SelectedMonitor != null)
                    {
                        LoadCustomPoller(frm.SelectedMonitor);
                    }
                }
            }
            catch (Exception exp)
            {
                CurrentConfig.Log.Debug("Exception: " + exp.Message + Environment.NewLine + exp.StackTrace);
            }
        }

        /// <summary>
        /// When the editor holds a dirty monitor, it asks to save first. Yes stores it in memory
        /// under its name, with only the blank-name check, but doesn't persist it; a blank name
        /// cancels the load. No discards the edits. The editor gets a clone, so edits there don't
        /// change the stored monitor, and a null monitor leaves both editors unchanged.
        /// </summary>
        private void LoadCustomPoller(CustomPoller ndp)
        {
            try
            {
                bool cancelling = false;
                if (defineCustomPoller1.NDP != null && defineCustomPoller1.Dirty)
                {
                    DialogResult result = MessageBox.Show("Do you want to save your changes to \"" + defineCustomPoller1.NDP.UniqueName.Trim() +
                        "\"?",
                        "Save Changes?",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Asterisk);

                    if (result == DialogResult.Yes)
                    {
                        if (ValidateNdpName(true))
                        {
                            CustomPoller savedNdp = defineCustomPoller1.NDP;
                            CurrentConfig.Instance.NDPs[savedNdp.UniqueName] = savedNdp;
                        }
                        else
                            cancelling = true;
                    }
                }

                if (!cancelling)
                {
                    if (ndp != null)
                    {
                        defineCustomPoller1.NDP = ndp.Clone();
                        thresholdEditor.Threshold = ndp.Threshold;
                    }

                }
            }
            catch (Exception exp)
            {
                CurrentConfig.Log.Debug("Exception: " + exp.Message + Environment.NewLine + exp.StackTrace);
            }
        }

        /// <summary>
        /// Needs a host name before the credential dialog opens. After OK it adds the credential,
        /// rebuilds the list, selecting the entry with the same name, and passes the credential to
        /// the poller editor.
        /// </summary>
        private void btnCredChange_Click(object sender, EventArgs e)
        {
            try
            {
                if (cboHost.Text.Trim().Length <= 0)
                {
                    MessageBox.Show("A valid host must be selected in order to change the SNMP credential.",
                       "Change SNMP Credential",
                       MessageBoxButtons.OK,
                       MessageBoxIcon.Asterisk);
                    return;
                }
                SnmpCredential sc = SnmpCredManager.GetCredentialByName(cboCredential.Text);
                using (frmSnmpCredentials cred = new frmSnmpCredentials())
                {
                    cred.SnmpCredential = sc;
                    cred.DeviceName = cboHost.Text.Trim();
                    DialogResult result = cred.ShowDialog();

                    if (result != DialogResult.OK)
                        return;

                    sc = cred.SnmpCredential;
                }
                SnmpCredManager.AddCredential(sc);

                cboCredential.Items.Clear();
                foreach (SnmpCredential snmpCredential in SnmpCredManager.GetCredentials())
                {
                    int idx = cboCredential.Items.Add(snmpCredential.CredentialName);
                    if (snmpCredential.CredentialName.Equals(sc.CredentialName))
                        cboCredential.SelectedIndex = idx;
                }
                defineCustomPoller1.SnmpCredential = sc;
            }
            catch (Exception exp)
            {
                CurrentConfig.Log.Debug("Exception: " + exp.Message + Environment.NewLine + exp.StackTrace);
            }
        }

        /// <summary>
        /// Copies the chosen history entry into the text and gives the poller editor the name with
        /// no address, to be resolved later.
        /// </summary>
        private void cboHost_SelectedIndexChanged(object sender, EventArgs e)
        {
            cboHost.Text = cboHost.GetItemText(cboHost.SelectedItem);
            defineCustomPoller1.SetDeviceInfo(cboHost.Text.Trim(), null);
        }

        /// <summary>
        /// Marks the name dirty and enables the credential controls. If no credential is shown and
        /// the list has entries, the first one is selected. The editor again gets the name without
        /// an address.
        /// </summary>
        private void cboHost_TextChanged(object sender, EventArgs e)
        {
            _dirtyName = true;
            btnCredChange.Enabled = true;
            cboCredential.Enabled = btnCredChange.Enabled;
            if (!cboCredential.Enabled)
            {
                cboCredential.Text = String.Empty;
                cboCredential.SelectedItem = null;
            }
            else if (cboCredential.Text.Length == 0 && cboCredential.Items.Count > 0)
            {
                cboCredential.SelectedIndex = 0;
            }

            defineCustomPoller1.SetDeviceInfo(cboHost.Text.Trim(), null);
        }

        /// <summary>
        /// Exports using the current monitor's trimmed name.
        /// </summary>
        private void btnExportToFile_Click(object sender, EventArgs e)
        {
            try
            {
                using (frmKnownMonitorsList frm = new frmKnownMonitorsList(frmKnownMonitorsList.Action.ExportToFile, defineCustomPoller1.NDP.UniqueName.Trim()))
                    frm.ShowDialog();
            }
            catch (Exception exp)
            {
                CurrentConfig.Log.Debug("Exception: " + exp.Message + Environment.NewLine + exp.StackTrace);
            }
        }

        /// <summary>
        /// Names not found in the credential store are ignored, so the poller editor keeps its
        /// previous credential.
        /// </summary>
        private void cboCredential_TextChanged(object sender, EventArgs e)
        {
            SnmpCredential sc = SnmpCredManager.GetCredentialByName(cboCredential.Text.Trim());
            if (sc != null)
            {
                defineCustomPoller1.SnmpCredential = sc;
            }
        }

        /// <summary>
        /// Does nothing unless the host name was edited or differs from the editor's. It then
        /// resolves the name, stores it in workingCopy and opens the MIB browser on this device
        /// only. On OK, the editor's monitor is replaced by a new one built from the chosen OID,
        /// without LoadCustomPoller's save prompt and without changing the threshold editor.
        /// </summary>
        private void btnBrowseMib_Click(object sender, EventArgs e)
        {
            try
            {
                string hostName = cboHost.Text.Trim();
                if (_dirtyName || hostName != defineCustomPoller1.DeviceName)
                {
                    using (WaitCursor wait = new WaitCursor(Cursor))
                    {
                        IPAddress ipAddr = null;

                        ipAddr = SnmpCredential.GetAddressForDevice(hostName);
                        if (ipAddr == null)
                        {
                            MessageBox.Show(this,
                               "Device name does not reconsile to a valid IP address.",
                               "Invalid Device",
                               MessageBoxButtons.OK,
                               MessageBoxIcon.Asterisk);
                            return;
                        }
                        workingCopy.DeviceAddress = ipAddr.ToString();
                        workingCopy.DeviceName = hostName;

                        using (frmMibBrowser mibBrowser = new frmMibBrowser())
                        {
                            mibBrowser.EnableCredentialSelection = false;
                            mibBrowser.EnableDeviceSelection = false;
                            mibBrowser.DeviceName = workingCopy.DeviceName;
                            mibBrowser.DeviceAddress = ipAddr;
                            mibBrowser.SnmpCredential = defineCustomPoller1.SnmpCredential;
                            CustomPoller current = defineCustomPoller1.NDP;
                            OidValue sVal = current == null ? null : MibDatabaseDAL.Get(current.OID);
                            mibBrowser.OidVal = sVal;

                            // Falls back to a fixed starting subtree when no monitor is loaded or its
                            // OID isn't in the MIB database.
                            if (sVal == null)
                                mibBrowser.StartingOID = "1.3.6.1.2.1.2";
                            else
                                mibBrowser.StartingOID = sVal.Oid;

                            // open mibbrowser
                            if (mibBrowser.ShowDialog(this) == DialogResult.OK)
                            {
                                defineCustomPoller1.NDP = new CustomPoller(mibBrowser.OidVal, mibBrowser.PollAsTable);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                CurrentConfig.Log.Debug("Exception: " + exp.Message + Environment.NewLine + exp.StackTrace);
            }
        }

        /// <summary>
        /// Forces OnLayout, which resizes the form to fit the poller editor's new height.
        /// </summary>
        private void defineCustomPoller1_SizeChanged(object sender, EventArgs e)
        {
            this.PerformLayout();
        }

        /// <summary>
        /// Only defers to the base class.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
        }
        /// <summary>
        /// Resizes the form so the space below the poller editor stays constant. With Height 757
        /// and lblSecThresholds.Top 467, bottomMargin is 757 - 457 = 300; a poller at Top 151 with
        /// Height 183 gives a new Height of 151 + 183 + 300 = 634. The early return covers layouts
        /// raised while both controls are still null. Suspending layout keeps the Height change
        /// from starting another layout pass partway through.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            if (defineCustomPoller1 == null && lblSecThresholds == null)
                return;

            this.SuspendLayout();

            int bottomMargin = this.Height - (lblSecThresholds.Top - 10);
            this.Height = defineCustomPoller1.Top + defineCustomPoller1.Height + bottomMargin;

            this.ResumeLayout();
            base.OnLayout(e);
        }
    }
}
