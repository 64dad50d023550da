using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;

using NetDevMonitor.MibBrowser;

namespace NetDevMonitor.CustomPollerWizard
{
	public partial class DefineCustomPoller : UserControl
	{
		public const int MAX_UNIT_LENGTH = 12;
		private const int MAX_NAME_LENGTH = 255;
		private const int MAX_DESCRIPTION_LENGTH = 1000;

        #region Fields

		private string _deviceName = string.Empty;
        private Dictionary<int, int> _fromParserIdToComboIndex = new Dictionary<int, int>();
		private CustomPoller _ndp = null;
		private IPAddress _deviceAddress = null;
		private SnmpCredential _snmpCred = null;
		private int _browseButtonGap = 6;
		private bool _showBrowseButton = true;
		private bool _pollAsTable = false;
		private bool _dirty;

		#endregion

		#region Constructor & Overridden Methods

		public DefineCustomPoller()
		{
			InitializeComponent();
			
			// initial rendering will not foobar.
			pnlNonRawOptions.Top = pnlRawOptions.Top;

			// Item order matters because the selected index is stored as TimeUnitID and read back
			// as an index. New entries belong at the end.
			cboTimeFrame.Items.Add("None");
			cboTimeFrame.Items.Add("Second");
			cboTimeFrame.Items.Add("Minute");
			cboTimeFrame.Items.Add("Hour");
			cboTimeFrame.Items.Add("Day");
			cboTimeFrame.Items.Add("Week");
			cboTimeFrame.Items.Add("Month");
			cboTimeFrame.Items.Add("Year");
			cboTimeFrame.Items.Add("Decisecond");
			cboTimeFrame.Items.Add("Centisecond");
			cboTimeFrame.Items.Add("Millisecond");
			cboTimeFrame.SelectedIndex = 0;

			// Item order must match the index values in _fromParserIdToComboIndex below.
			cboFormat.Items.Add("Text");
			cboFormat.Items.Add("None");
			cboFormat.Items.Add("Enumeration");
			cboFormat.Items.Add("Mac Address");
			cboFormat.Items.Add("Mac Address(clean)");
			cboFormat.Items.Add("IP Address");
			cboFormat.Items.Add("True/False");
			cboFormat.Items.Add("False/True");
			cboFormat.Items.Add("Time Ticks");
			cboFormat.Items.Add("Administrative Status");
			cboFormat.Items.Add("Operational Status");
			cboFormat.SelectedIndex = 0;

		    // Maps a parser ID to its cboFormat index, so the values must follow the item order
		    // added above. For example, parser ID 12 selects index 4, "Mac Address(clean)", and
		    // parser ID 1 selects index 1, "None".
		    _fromParserIdToComboIndex[CustomPollerParser.SimpleString] = 0;
		    _fromParserIdToComboIndex[1] = 1;
		    _fromParserIdToComboIndex[CustomPollerParser.NumberWText] = 2;
		    _fromParserIdToComboIndex[CustomPollerParser.MACAddress] = 3;
		    _fromParserIdToComboIndex[CustomPollerParser.AlsoStringMACToMACString] = 4;
		    _fromParserIdToComboIndex[CustomPollerParser.StringToIPAddress] = 5;
		    _fromParserIdToComboIndex[CustomPollerParser.AlsoStringToTrueFalse] = 6;
		    _fromParserIdToComboIndex[CustomPollerParser.AlsoStringToTrueFalseFlipped] = 7;
		    _fromParserIdToComboIndex[CustomPollerParser.AlsoStringToTimeSeconds] = 8;
		    _fromParserIdToComboIndex[CustomPollerParser.StringWTextEnum] = 9;
		    _fromParserIdToComboIndex[CustomPollerParser.DeviceOperStatusWText] = 10;

			// Set some sane defaults
			optMibRaw.Checked = true;
			optMibCounter.Checked = false;
			optMibRate.Checked = false;
			optSnmpGet.Checked = true;
			optSnmpGetNext.Checked = false;
			optSnmpGetTable.Checked = false;
			optTypeNode.Checked = true;
			optTypeInterface.Checked = false;
			btnMapEnums.Enabled = false;
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			base.OnPaintBackground(e);

			// Re-rendering is done in OnLayout, because changes in graphics
			// properties need to happen in this phase, and not the
			// rendering phase.
		}

		// Layout occurs only when certain changes take place.
		protected override void OnLayout(LayoutEventArgs e)
		{
            if (grpAdvanced == null || optMibRaw == null || pnlRawOptions == null || pnlNonRawOptions == null)
                return; // winforms is eager to layout things

		    // A transparent back color is replaced by the first non-transparent ancestor's color
		    // only for this pass. It is restored at the end, so the property is left as it was.
		    Color origBackColor = BackColor;

			// The default color for panels (buttons use a slightly darker shade)
			Color backColor = SystemColors.Control;

			// Determine the inherited back-color by traversing down to the parent.
			Control p = Parent;
			while (p != null && p.BackColor == Color.Transparent)
			{
				p = p.Parent;
			}
			// If we found an ancestor using something other than transparency, use it.
			if (p != null)
				backColor = p.BackColor;

			// Set our color
			if (BackColor == Color.Transparent)
			{
				BackColor = backColor;
			}

			SuspendLayout();

			try
			{
                // Visibility and the control's Height both follow this setting. With the designer
                // sizes, Height is 173 + 161 + 10 = 344 when shown and 183 when hidden.
                grpAdvanced.Visible = settings.Default.ShowAdvancedSettings;
                if (settings.Default.ShowAdvancedSettings)
                    btnShowAdvancedOptions.Image = ilButtons.Images["CLOSE"];
                else
                    btnShowAdvancedOptions.Image = ilButtons.Images["OPEN"];

				// if in raw mode, show pnlRawOptions, otherwise show pnlNonRawOptions
				pnlRawOptions.Visible = (optMibRaw.Checked);
				pnlNonRawOptions.Visible = (!optMibRaw.Checked);

				// Labels apply only to GET TABLE, and the time frame only to Counter.
				btnLabels.Enabled = (optSnmpGetTable.Checked);

				// Enum mapping button
				btnMapEnums.Enabled = (cboFormat.Text == "Enumeration");

				// Time frame
				cboTimeFrame.Visible = (optMibCounter.Checked);
				lblTimeFrame.Visible = (optMibCounter.Checked);

				cboIface.Enabled = optTypeInterface.Checked;

                // layout the OID controls
				btnBrowseMibs.Visible = this._showBrowseButton;
                if (_showBrowseButton)
                {
                    // Truncate text box when browse & help buttons come into view.
                    txtOID.Width = btnBrowseMibs.Left - (txtOID.Left + _browseButtonGap);
                }
                else
                {
                    // match text box length to Name box width
                    txtOID.Width = txtName.Width;
                }
                // right justify help link to the text box
                lnkMoreaboutOIDs.Left = txtOID.Left + txtOID.Width - lnkMoreaboutOIDs.Width;

				// Resize to fit content.
				if (settings.Default.ShowAdvancedSettings)
				{
					// Advanced settings shown
					Height = grpAdvanced.Top + grpAdvanced.Height + 10;
				}
				else
				{
					// Advanced settings hidden
					Height = grpAdvanced.Top + 10;
				}
			}
			catch (Exception ex)
			{
				// Layout errors are logged at debug level only, and the back color restore and
				// ResumeLayout still run.
				CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
			}

			// restore the original back color
			BackColor = origBackColor;

			ResumeLayout();
			base.OnLayout(e);
		}

		#endregion

        #region Public Methods

		/// <summary>
		/// The CustomPoller object that contains all info for display and further processing.
		/// </summary>
		[Browsable(false)]
		public CustomPoller NDP
		{
            get
            {
                // Merge data values form gui into the data cached in the member variable. With no
                // poller loaded, one is created once an OID has been entered; until then NDP stays
                // null, as ConfigForm's first load expects.
                if (_ndp == null && txtOID.Text.Trim().Length > 0)
                    _ndp = new CustomPoller();
                UpdateDataObjectFromGui(_ndp);
                return _ndp;
            }
		    set
		    {
		        // The controls are filled before _ndp is replaced, so changed handlers fired while
		        // filling still see the previous object. A null value clears _ndp but leaves the
		        // controls as they were.
		        if (value != null)
		            UpdateGuiFromDataObject(value);

		        _ndp = value;
		    }
		}

        /// <summary>
        /// For initial settings and initial determination of dirty status
        /// we must reset this after updating GUI
        /// </summary>
        [Browsable(false)]
        public bool Dirty
        {
            get { return _dirty;}
            set { _dirty = value; }
        }

		[Browsable(false)]
		public string DeviceName
		{
			get { return _deviceName; }
		}

		[Browsable(false)]
		public IPAddress DeviceAddress
		{
			get { return _deviceAddress; }
		}

		public void SetDeviceInfo(string deviceName, IPAddress addr)
		{
            // IPAddress has no == overload, so this compares references. An equal address in a new
            // object still marks the control dirty.
            if ((_deviceAddress != addr)||(deviceName != _deviceName))
                _dirty = true;
			this._deviceAddress = addr;
			this._deviceName = deviceName;
		}

		[Browsable(false)]
		public SnmpCredential SnmpCredential
		{
			get { return _snmpCred; }
		    set
		    {
                if (_snmpCred != value)
                    _dirty = true;
		        _snmpCred = value;
		    }
		}

        /// <summary>
        /// True if the "Browse OIDs" button needs to be visible, false otherwise.
        /// </summary>
        [Browsable(false)]
		public bool ShowBrowseButton
		{
			set
			{
                bool change = (_showBrowseButton != value);
                _showBrowseButton = value;
                // Layout is redone only on a real change, since OnLayout resizes txtOID.
                if (change) PerformLayout();
            }
			get { return _showBrowseButton; }
		}

	    #endregion

        #region Private Methods

	    /// <summary>
		/// Determine the device address from its name if it is not known yet.
		/// </summary>
		private void SyncDeviceInfo()
		{
			using(new WaitCursor(Cursor))
			{
				// Resolves only when no address is known, so a later device name is not looked up
				// again while an address is set.
				if (_deviceAddress == null)
				{
					_deviceAddress = NetDevMonitor.SnmpCredential.GetAddressForDevice(_deviceName);
				}
			}
		}

		private void btnShowAdvancedOptions_Click(object sender, EventArgs e)
		{
			SyncDeviceInfo();
            // The flag lives in settings.Default, so every instance reading it follows the toggle.
            settings.Default.ShowAdvancedSettings = !settings.Default.ShowAdvancedSettings;
			PerformLayout();
		}

		/// <summary>
		/// Handles MIB value type CheckedChanged events
		/// </summary>
		private void optMib_CheckedChanged(object sender, EventArgs e)
		{
			_dirty = true;
			PerformLayout();
		}

		private void optSnmp_CheckedChanged(object sender, EventArgs e)
		{
            _dirty = true;
            // Interface polling is only offered with GET. Picking GET NEXT or GET TABLE while
            // Interface is selected switches back to Node, and optType_CheckedChanged enforces the
            // other direction.
            if (optTypeInterface.Checked && !optSnmpGet.Checked)
            {
                optTypeNode.Checked = true;
            }
			PerformLayout();
		}

		private void optType_CheckedChanged(object sender, EventArgs e)
		{
            _dirty = true;
			// Forcing GET fires optSnmp_CheckedChanged, which leaves Interface selected because
			// GET is now checked.
			if (optTypeInterface.Checked)
			{
				optSnmpGet.Checked = true;
			}
            PerformLayout();
		}

		private void cboFormat_SelectedIndexChanged(object sender, EventArgs e)
		{
            _dirty = true;
			PerformLayout();
		}

		private void cboTimeFrame_SelectedIndexChanged(object sender, EventArgs e)
		{
            _dirty = true;
			PerformLayout();
		}

		/// <summary>
		/// Handles btnBrowseMibs Click event
		/// </summary>
		private void btnBrowseMibs_Click(object sender, EventArgs e)
		{
			try
			{
				using (MibBrowser.frmMibBrowser mbv = new frmMibBrowser())
				{
					mbv.DeviceName = _deviceName;
					mbv.DeviceAddress = _deviceAddress;
					mbv.SnmpCredential = _snmpCred;
					mbv.OidVal = MibBrowser.MibDatabaseDAL.Get(_ndp.OID);
					mbv.EnableCredentialSelection = false;
					mbv.EnableDeviceSelection = false;
					SyncDeviceInfo();

					if (mbv.ShowDialog(FindForm()) == DialogResult.OK)
					{
                        // Replaces the whole poller with one built from the chosen OID. The refill
                        // below then overwrites the name, description and other fields entered
                        // earlier.
                        _ndp = new CustomPoller(mbv.OidVal, mbv.PollAsTable);
						_pollAsTable = mbv.PollAsTable;
                        UpdateGuiFromDataObject(_ndp);
						// Set after UpdateGuiFromDataObject, which clears _dirty on its way out.
						_dirty = true;
					}
				}
			}
			catch (Exception ex)
			{
				CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
			}
		}

		/// <summary>
		/// Handles btnMapEnums Click event
		/// </summary>
		private void btnMapEnums_Click(object sender, EventArgs e)
		{
			try
			{
				SyncDeviceInfo();
				// Gives the dialog an empty collection to edit when the poller has none. The
				// result replaces it only on OK.
				if (_ndp.PollerEnums == null)
					_ndp.PollerEnums = new CustomPollerEnums();
                using (frmEnumMap fem = new frmEnumMap(_ndp.PollerEnums, _ndp.ID))
                {
					if (fem.ShowDialog(FindForm()) == DialogResult.OK)
					{
						_dirty = true;
						_ndp.PollerEnums = fem.PollerEnums;
					}
                }
			}
			catch (Exception ex)
			{
				CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
			}
		}

	    /// <summary>
	    /// <para>Update the GUI from a CustomPoller object. After the
        /// UI is updated, reset the dirty bit</para>
	    /// </summary>
	    /// <param name="cp"></param>
	    private void UpdateGuiFromDataObject(CustomPoller cp)
		{
            try
            {
                txtOID.Text = cp.OID;
                //Might have a > 255 character long... name.
                if (cp.UniqueName.Length > MAX_NAME_LENGTH)
                    txtName.Text = cp.UniqueName.Substring(0, MAX_NAME_LENGTH);
                else
                    txtName.Text = cp.UniqueName;

                // MaxLength on the text boxes limits only typing, not assigned Text. Loaded name,
                // description and unit are therefore cut here to the same limits of 255, 1000 and
                // 12.
                if (cp.Description.Length > MAX_DESCRIPTION_LENGTH)
                    txtDescr.Text = cp.Description.Substring(0, MAX_DESCRIPTION_LENGTH);
                else
                    txtDescr.Text = cp.Description;

                optMibRate.Checked = (cp.PollerType == CustomPollerType.Rate);
                optMibCounter.Checked = (cp.PollerType == CustomPollerType.Counter);
                optMibRaw.Checked = (cp.PollerType == CustomPollerType.RawValue);

                optSnmpGet.Checked = (cp.SNMPGetType == "Get");
                optSnmpGetNext.Checked = (cp.SNMPGetType == "GetNext");
                optSnmpGetTable.Checked = (cp.SNMPGetType == "GetSubTree");

                optTypeNode.Checked = (cp.NetObjectPrefix == "N");
                optTypeInterface.Checked = (cp.NetObjectPrefix == "I");

                if (cp.NetObjectPrefix == "I")
                {
                    cboIface.Items.Clear();
                    ComboItem<int> indexed = null;

                    Dictionary<int, string> ifaces = InterfaceCache.GetInterfacesForAddress(DeviceName, DeviceAddress, null, SnmpCredential);
                    // The interface list is filled only when the stored index is among the
                    // device's interfaces. Otherwise the bare index is shown as text.
                    if (ifaces.ContainsKey(cp.InterfaceIndex))
                    {
                        foreach (var item in ifaces)
                        {
                            var combo = new ComboItem<int>(item.Key, item.Value);
                            if (item.Key == cp.InterfaceIndex)
                                indexed = combo;
                            cboIface.Items.Add(combo);
                        }

                        if (indexed != null)
                            cboIface.SelectedItem = indexed;
                        else
                            cboIface.SelectedIndex = 0;
                    }
                    else
                        cboIface.Text = cp.InterfaceIndex.ToString();
                }
                //Ensure we don't make the UI crash with too big unit-lengths.
                if (cp.Unit.Length > MAX_UNIT_LENGTH)
                    txtUnit.Text = cp.Unit.Substring(0, MAX_UNIT_LENGTH);
                else
                    txtUnit.Text = cp.Unit;

                // An unknown parser ID is rewritten to 1 on the passed poller itself, not only in
                // the display, so the format shows as "None".
                if (!_fromParserIdToComboIndex.ContainsKey(cp.CustomPollerParserID))
                    cp.CustomPollerParserID = 1;

                cboFormat.SelectedIndex = _fromParserIdToComboIndex[cp.CustomPollerParserID];

                // TimeUnitID 1 to 10 is used directly as the cboTimeFrame index, so 3 selects
                // "Minute". Any other value selects index 0, "None".
                cboTimeFrame.SelectedIndex = (cp.TimeUnitID > 0 && cp.TimeUnitID <= 10 ? cp.TimeUnitID : 0);
            }
            catch (Exception ex)
            {
                CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
            }
            // Cleared last because assigning the controls above fires their changed handlers,
            // which all set _dirty. It is also cleared when an exception cut the update short.
            _dirty = false;
		}

	    /// <summary>
	    /// <para>Update the data object from the values in the UI. CustomPoller is a 
        /// collection of data to drive the polling, but doesn't make the user interface
        /// any simpler, so the two approaches are both supported: convert data to an object
        /// to write most of the code and keep it clean, and convert values from an object
        /// to the GUI for easy display to the user.</para>
	    /// </summary>
	    /// <param name="cp"></param>
	    private void UpdateDataObjectFromGui(CustomPoller cp)
		{
            try
            {
                if (cp == null)
                    cp = new CustomPoller();

                cp.OID = txtOID.Text;
                cp.UniqueName = txtName.Text;
                cp.Description = txtDescr.Text;

                if (optMibRate.Checked)
                    cp.PollerType = CustomPollerType.Rate;
                else if (optMibCounter.Checked)
                    cp.PollerType = CustomPollerType.Counter;
                else
                    cp.PollerType = CustomPollerType.RawValue;

                if (optSnmpGet.Checked)
                    cp.SNMPGetType = "Get";
                else if (optSnmpGetNext.Checked)
                    cp.SNMPGetType = "GetNext";
                else
                    cp.SNMPGetType = "GetSubTree";

                if (optTypeInterface.Checked)
                    cp.NetObjectPrefix = "I";
                else
                    cp.NetObjectPrefix = "N";

                if (cp.NetObjectPrefix == "I")
                {
                    int iface = -1;
                    cp.InterfaceIndex = 0;

                    // A selected list item wins, then a non-negative number typed in the box, and
                    // otherwise index 0.
                    ComboItem<int> indexed = (cboIface.SelectedItem as ComboItem<int>);
                    if (indexed != null)
                        cp.InterfaceIndex = indexed.Item;
                    else if (Int32.TryParse(cboIface.Text.Trim(), out iface) && iface >= 0)
                        cp.InterfaceIndex = iface;
                }
                
                cp.Unit = txtUnit.Text;

                cp.CustomPollerParserID = CustomPoller.ParserIdFromName(cboFormat.Text);

                cp.TimeUnitID = (cboTimeFrame.SelectedIndex >= 0 && cboTimeFrame.SelectedIndex <= 10 ?
                    cboTimeFrame.SelectedIndex : 1);

                OidValue ov = MibDatabaseDAL.Get(cp.OID);
                if (ov != null)
                {
                    // MIB enums are filled only when the poller has none, so a mapping edited via
                    // Map Values is kept.
                    if (cp.PollerEnums == null || cp.PollerEnums.Count == 0)
                    {
                        cp.FillEnums(ov);
                    }
                }
            }
            catch (Exception ex)
            {
                CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

		private void btnLabels_Click(object sender, EventArgs e)
		{
			try
			{
				SyncDeviceInfo();

				using (frmLabelSelection fls = new frmLabelSelection(_ndp.LabelType, _ndp.LabelDetail,
					_ndp.OID, _snmpCred, _deviceName, _deviceAddress))
				{
					if (fls.ShowDialog(FindForm()) == DialogResult.OK)
					{
						_dirty = true;
						_ndp.LabelType = fls.LabelType;
						_ndp.LabelDetail = fls.LabelDetail;
					}
				}
			}
			catch (Exception ex)
			{
				CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
			}
		}

		private void cboIface_DropDown(object sender, EventArgs e)
		{
			try
			{
				// Tag holds the address the list was last filled for, so reopening the drop-down
				// for the same device skips the interface query. With no address, Tag becomes
				// empty and the next drop-down queries again.
				if (DeviceAddress != null && cboIface.Tag != null && cboIface.Tag.ToString() == DeviceAddress.ToString())
					return;

				SyncDeviceInfo();
				cboIface.Tag = (DeviceAddress == null ? string.Empty : DeviceAddress.ToString());
				cboIface.Items.Clear();

				if (DeviceAddress != null)
				{
					var ifaces = InterfaceCache.GetInterfacesForAddress(DeviceName, DeviceAddress, null, SnmpCredential);
					foreach (var iface in ifaces)
					{
						ComboItem<int> ci = new ComboItem<int>(iface.Key, string.Format("[{0}] {1}", iface.Key, iface.Value));
						cboIface.Items.Add(ci);
					}
				}

				// A placeholder with index 0 keeps the list from opening empty.
				if (cboIface.Items.Count <= 0)
				{
					cboIface.Items.Add(new ComboItem<int>(0, "No Interfaces - or unreachable device"));
				}
			}
			catch (Exception ex)
			{
				CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
			}
		}

		private void lnkMoreAbout_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			LinkLabel ll = (sender as LinkLabel);
			if (ll == null)
				return;

			string link = string.Empty;
			if (ll == lnkMibFormats)
			{
				link = "MIBFormats";
			}
			else if (ll == lnkMibValueType)
			{
				link = "MIBValueTypes";
			}
			else if (ll == lnkMoreaboutOIDs)
			{
				link = "OIDs";
			}
			else if (ll == lnkPollingTypes)
			{
				link = "PollingType";
			}
			else if (ll == lnkSnmpGetTypes)
			{
				link = "SNMPGET";
			}

			// A sender not listed above leaves link empty and opens help without an anchor.
			LinkToHelp(link);
		}

		private void LinkToHelp(string link)
		{
			string call = @"<html>
<head>
<title>Loading Help Document...</title>
<meta http-equiv=""REFRESH"" content=""0;url={0}"" />
<script type=""text/javascript"">
<!--
    window.location = ""{0}"";
//-->
</script>
</head>
<body>
</body>
</html>
";

			string loc = Path.Combine(Application.StartupPath, "help\\NetworkDeviceMonitor.htm");
			Uri htm = new Uri(loc);
			
			// A non-empty anchor goes through a redirect page that loads the help file at that
			// fragment, by meta refresh and by script. With no anchor, the help file opens
			// directly.
			bool anchor = false;
			if (link != null && link.Trim().Length > 0)
			{
				anchor = true;
				// The template must contain no braces other than {0}, or String.Format throws.
				call = String.Format(call, htm.ToString() + "#" + link.Trim());
			}

			string tmp = Path.GetTempPath();
			// One fixed file per product name in the temp folder, overwritten on each anchored
			// help request.
			tmp = Path.Combine(tmp, "sw_" + Application.ProductName + "_redir.htm");
			if (anchor)
			{
				File.WriteAllText(tmp, call);
				Help.ShowHelp(this, tmp);
			}
			else
			{
				Help.ShowHelp(this, loc);
			}
		}

		private void txtOID_TextChanged(object sender, EventArgs e)
		{
			try
			{
				_dirty = true;
				// An OID not in the MIB database leaves the poller unchanged, and _dirty stays
				// set.
				OidValue ov = MibDatabaseDAL.Get(txtOID.Text.Trim());
				//if the OID is unknown, exit
				if (ov == null)
					return;
				
				// An OID is polled as a table when it, or the MIB parent found for it, is a
				// sequence. Every branch assigns NDP, which refills all fields from the MIB entry
				// and clears _dirty.
				if (ov.DataType == MibDataType.Sequence)
					{
					//if the oid is for a sequence (table), get the table values
						NDP = new CustomPoller(ov, true);
					}
					else
					{
						OidValue parent = MibDatabaseDAL.GetBestParent(ov.Oid);
						//parent is not in the mib database, get value
						if (parent == null)
						{
							NDP = new CustomPoller(ov, false);
						}
						else
						{
							//parent is a sequence (table), get entire table
							if (parent.DataType == MibDataType.Sequence)
							{
								NDP = new CustomPoller(ov, true);
							}
							else
							{
								//parent is more than one branch up and a sequence (table), get entire table
								OidValue grandParent = MibDatabaseDAL.GetBestParent(parent.Oid);
								//if it doesn't have a grandparent, it's just not a table, get value
								if (grandParent == null)
								{
									NDP = new CustomPoller(ov, false);
								}
								else
								{
									if (grandParent.DataType == MibDataType.Sequence)
									{
										NDP = new CustomPoller(ov, true);
									}
									else
									{
										//otherwise, it's not a table
										NDP = new CustomPoller(ov, false);
									}
								}
							}
						}
					}
			}
			catch (Exception ex)
			{
				CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
			}
		}

		/// <summary>
		/// Text box TextChanged event handler.
		/// </summary>
		private void Textbox_TextChanged(object sender, EventArgs e)
		{
			_dirty = true;
		}

        #endregion
    }
}
