namespace NetDevMonitor.CustomPollerWizard
{
	partial class DefineCustomPoller
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefineCustomPoller));
			this.lblOID = new System.Windows.Forms.Label();
			this.txtOID = new System.Windows.Forms.TextBox();
			this.btnBrowseMibs = new System.Windows.Forms.Button();
			this.grpAdvanced = new System.Windows.Forms.GroupBox();
			this.cboIface = new System.Windows.Forms.ComboBox();
			this.btnLabels = new System.Windows.Forms.Button();
			this.pnlNonRawOptions = new System.Windows.Forms.Panel();
			this.cboTimeFrame = new System.Windows.Forms.ComboBox();
			this.txtUnit = new System.Windows.Forms.TextBox();
			this.lblTimeFrame = new System.Windows.Forms.Label();
			this.lblUnit = new System.Windows.Forms.Label();
			this.pnlRawOptions = new System.Windows.Forms.Panel();
			this.lblFormat = new System.Windows.Forms.Label();
			this.cboFormat = new System.Windows.Forms.ComboBox();
			this.btnMapEnums = new System.Windows.Forms.Button();
			this.lnkMibFormats = new System.Windows.Forms.LinkLabel();
			this.lnkPollingTypes = new System.Windows.Forms.LinkLabel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.optTypeInterface = new System.Windows.Forms.RadioButton();
			this.optTypeNode = new System.Windows.Forms.RadioButton();
			this.lblPollingType = new System.Windows.Forms.Label();
			this.lnkSnmpGetTypes = new System.Windows.Forms.LinkLabel();
			this.lblSnmpGetTypes = new System.Windows.Forms.Label();
			this.lnkMibValueType = new System.Windows.Forms.LinkLabel();
			this.lblMibValueType = new System.Windows.Forms.Label();
			this.pnlSnmpOptions = new System.Windows.Forms.Panel();
			this.optSnmpGetTable = new System.Windows.Forms.RadioButton();
			this.optSnmpGetNext = new System.Windows.Forms.RadioButton();
			this.optSnmpGet = new System.Windows.Forms.RadioButton();
			this.pnlMibOptions = new System.Windows.Forms.Panel();
			this.optMibRaw = new System.Windows.Forms.RadioButton();
			this.optMibCounter = new System.Windows.Forms.RadioButton();
			this.optMibRate = new System.Windows.Forms.RadioButton();
			this.lnkMoreaboutOIDs = new System.Windows.Forms.LinkLabel();
			this.lblOIDInstructions = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.txtDescr = new System.Windows.Forms.TextBox();
			this.lblDescr = new System.Windows.Forms.Label();
			this.ilButtons = new System.Windows.Forms.ImageList(this.components);
			this.lblShowAdvancedOptions = new System.Windows.Forms.Label();
			this.btnShowAdvancedOptions = new System.Windows.Forms.Button();
			this.grpAdvanced.SuspendLayout();
			this.pnlNonRawOptions.SuspendLayout();
			this.pnlRawOptions.SuspendLayout();
			this.panel3.SuspendLayout();
			this.pnlSnmpOptions.SuspendLayout();
			this.pnlMibOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblOID
			// 
			this.lblOID.AutoSize = true;
			this.lblOID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblOID.Location = new System.Drawing.Point(45, 8);
			this.lblOID.Name = "lblOID";
			this.lblOID.Size = new System.Drawing.Size(33, 13);
			this.lblOID.TabIndex = 0;
			this.lblOID.Text = "OID:";
			// 
			// txtOID
			// 
			this.txtOID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtOID.Location = new System.Drawing.Point(80, 5);
			this.txtOID.Name = "txtOID";
			this.txtOID.Size = new System.Drawing.Size(517, 20);
			this.txtOID.TabIndex = 1;
			this.txtOID.TextChanged += new System.EventHandler(this.txtOID_TextChanged);
			// 
			// btnBrowseMibs
			// 
			this.btnBrowseMibs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnBrowseMibs.BackColor = System.Drawing.SystemColors.Control;
			this.btnBrowseMibs.ForeColor = System.Drawing.Color.Black;
			this.btnBrowseMibs.Location = new System.Drawing.Point(603, 3);
			this.btnBrowseMibs.Name = "btnBrowseMibs";
			this.btnBrowseMibs.Size = new System.Drawing.Size(124, 23);
			this.btnBrowseMibs.TabIndex = 2;
			this.btnBrowseMibs.Text = "Browse MIB Tree...";
			this.btnBrowseMibs.UseVisualStyleBackColor = false;
			this.btnBrowseMibs.Click += new System.EventHandler(this.btnBrowseMibs_Click);
			// 
			// grpAdvanced
			// 
			this.grpAdvanced.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.grpAdvanced.BackColor = System.Drawing.Color.Transparent;
			this.grpAdvanced.Controls.Add(this.cboIface);
			this.grpAdvanced.Controls.Add(this.btnLabels);
			this.grpAdvanced.Controls.Add(this.pnlNonRawOptions);
			this.grpAdvanced.Controls.Add(this.pnlRawOptions);
			this.grpAdvanced.Controls.Add(this.lnkPollingTypes);
			this.grpAdvanced.Controls.Add(this.panel3);
			this.grpAdvanced.Controls.Add(this.lblPollingType);
			this.grpAdvanced.Controls.Add(this.lnkSnmpGetTypes);
			this.grpAdvanced.Controls.Add(this.lblSnmpGetTypes);
			this.grpAdvanced.Controls.Add(this.lnkMibValueType);
			this.grpAdvanced.Controls.Add(this.lblMibValueType);
			this.grpAdvanced.Controls.Add(this.pnlSnmpOptions);
			this.grpAdvanced.Controls.Add(this.pnlMibOptions);
			this.grpAdvanced.Location = new System.Drawing.Point(6, 173);
			this.grpAdvanced.Name = "grpAdvanced";
			this.grpAdvanced.Size = new System.Drawing.Size(721, 161);
			this.grpAdvanced.TabIndex = 11;
			this.grpAdvanced.TabStop = false;
			// 
			// cboIface
			// 
			this.cboIface.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.cboIface.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboIface.FormattingEnabled = true;
			this.cboIface.Location = new System.Drawing.Point(266, 132);
			this.cboIface.Name = "cboIface";
			this.cboIface.Size = new System.Drawing.Size(303, 21);
			this.cboIface.TabIndex = 7;
			this.cboIface.DropDown += new System.EventHandler(this.cboIface_DropDown);
			this.cboIface.TextChanged += new System.EventHandler(this.Textbox_TextChanged);
			// 
			// btnLabels
			// 
			this.btnLabels.BackColor = System.Drawing.SystemColors.Control;
			this.btnLabels.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnLabels.Location = new System.Drawing.Point(360, 101);
			this.btnLabels.Name = "btnLabels";
			this.btnLabels.Size = new System.Drawing.Size(84, 23);
			this.btnLabels.TabIndex = 5;
			this.btnLabels.Text = "Labels...";
			this.btnLabels.UseVisualStyleBackColor = false;
			this.btnLabels.Click += new System.EventHandler(this.btnLabels_Click);
			// 
			// pnlNonRawOptions
			// 
			this.pnlNonRawOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlNonRawOptions.Controls.Add(this.cboTimeFrame);
			this.pnlNonRawOptions.Controls.Add(this.txtUnit);
			this.pnlNonRawOptions.Controls.Add(this.lblTimeFrame);
			this.pnlNonRawOptions.Controls.Add(this.lblUnit);
			this.pnlNonRawOptions.Location = new System.Drawing.Point(8, 73);
			this.pnlNonRawOptions.Name = "pnlNonRawOptions";
			this.pnlNonRawOptions.Size = new System.Drawing.Size(712, 42);
			this.pnlNonRawOptions.TabIndex = 2;
			// 
			// cboTimeFrame
			// 
			this.cboTimeFrame.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.cboTimeFrame.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTimeFrame.FormattingEnabled = true;
			this.cboTimeFrame.Location = new System.Drawing.Point(257, 1);
			this.cboTimeFrame.Name = "cboTimeFrame";
			this.cboTimeFrame.Size = new System.Drawing.Size(303, 21);
			this.cboTimeFrame.TabIndex = 3;
			this.cboTimeFrame.SelectedIndexChanged += new System.EventHandler(this.cboTimeFrame_SelectedIndexChanged);
			this.cboTimeFrame.TextChanged += new System.EventHandler(this.Textbox_TextChanged);
			// 
			// txtUnit
			// 
			this.txtUnit.Location = new System.Drawing.Point(104, 2);
			this.txtUnit.MaxLength = MAX_UNIT_LENGTH;
			this.txtUnit.Name = "txtUnit";
			this.txtUnit.Size = new System.Drawing.Size(58, 20);
			this.txtUnit.TabIndex = 1;
			this.txtUnit.TextChanged += new System.EventHandler(this.Textbox_TextChanged);
			// 
			// lblTimeFrame
			// 
			this.lblTimeFrame.AutoSize = true;
			this.lblTimeFrame.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTimeFrame.Location = new System.Drawing.Point(175, 4);
			this.lblTimeFrame.Name = "lblTimeFrame";
			this.lblTimeFrame.Size = new System.Drawing.Size(76, 13);
			this.lblTimeFrame.TabIndex = 2;
			this.lblTimeFrame.Text = "Time Frame:";
			// 
			// lblUnit
			// 
			this.lblUnit.AutoSize = true;
			this.lblUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblUnit.Location = new System.Drawing.Point(63, 4);
			this.lblUnit.Name = "lblUnit";
			this.lblUnit.Size = new System.Drawing.Size(34, 13);
			this.lblUnit.TabIndex = 0;
			this.lblUnit.Text = "Unit:";
			// 
			// pnlRawOptions
			// 
			this.pnlRawOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlRawOptions.Controls.Add(this.lblFormat);
			this.pnlRawOptions.Controls.Add(this.cboFormat);
			this.pnlRawOptions.Controls.Add(this.btnMapEnums);
			this.pnlRawOptions.Controls.Add(this.lnkMibFormats);
			this.pnlRawOptions.Location = new System.Drawing.Point(9, 53);
			this.pnlRawOptions.Name = "pnlRawOptions";
			this.pnlRawOptions.Size = new System.Drawing.Size(712, 42);
			this.pnlRawOptions.TabIndex = 20;
			// 
			// lblFormat
			// 
			this.lblFormat.AutoSize = true;
			this.lblFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFormat.Location = new System.Drawing.Point(3, 4);
			this.lblFormat.Name = "lblFormat";
			this.lblFormat.Size = new System.Drawing.Size(94, 13);
			this.lblFormat.TabIndex = 0;
			this.lblFormat.Text = "Display Format:";
			// 
			// cboFormat
			// 
			this.cboFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboFormat.FormattingEnabled = true;
			this.cboFormat.Location = new System.Drawing.Point(103, 1);
			this.cboFormat.Name = "cboFormat";
			this.cboFormat.Size = new System.Drawing.Size(238, 21);
			this.cboFormat.TabIndex = 2;
			this.cboFormat.SelectedIndexChanged += new System.EventHandler(this.cboFormat_SelectedIndexChanged);
			this.cboFormat.TextChanged += new System.EventHandler(this.Textbox_TextChanged);
			// 
			// btnMapEnums
			// 
			this.btnMapEnums.BackColor = System.Drawing.SystemColors.Control;
			this.btnMapEnums.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnMapEnums.Location = new System.Drawing.Point(351, 0);
			this.btnMapEnums.Name = "btnMapEnums";
			this.btnMapEnums.Size = new System.Drawing.Size(84, 23);
			this.btnMapEnums.TabIndex = 3;
			this.btnMapEnums.Text = "Map Values...";
			this.btnMapEnums.UseVisualStyleBackColor = false;
			this.btnMapEnums.Click += new System.EventHandler(this.btnMapEnums_Click);
			// 
			// lnkMibFormats
			// 
			this.lnkMibFormats.ActiveLinkColor = System.Drawing.Color.White;
			this.lnkMibFormats.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkMibFormats.AutoSize = true;
			this.lnkMibFormats.DisabledLinkColor = System.Drawing.Color.White;
			this.lnkMibFormats.ForeColor = System.Drawing.Color.White;
			this.lnkMibFormats.LinkColor = System.Drawing.Color.White;
			this.lnkMibFormats.Location = new System.Drawing.Point(581, 4);
			this.lnkMibFormats.Name = "lnkMibFormats";
			this.lnkMibFormats.Size = new System.Drawing.Size(123, 13);
			this.lnkMibFormats.TabIndex = 0;
			this.lnkMibFormats.TabStop = true;
			this.lnkMibFormats.Text = "More about MIB formats.";
			this.lnkMibFormats.VisitedLinkColor = System.Drawing.Color.White;
			this.lnkMibFormats.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMoreAbout_LinkClicked);
			// 
			// lnkPollingTypes
			// 
			this.lnkPollingTypes.ActiveLinkColor = System.Drawing.Color.White;
			this.lnkPollingTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkPollingTypes.AutoSize = true;
			this.lnkPollingTypes.DisabledLinkColor = System.Drawing.Color.White;
			this.lnkPollingTypes.ForeColor = System.Drawing.Color.White;
			this.lnkPollingTypes.LinkColor = System.Drawing.Color.White;
			this.lnkPollingTypes.Location = new System.Drawing.Point(590, 137);
			this.lnkPollingTypes.Name = "lnkPollingTypes";
			this.lnkPollingTypes.Size = new System.Drawing.Size(125, 13);
			this.lnkPollingTypes.TabIndex = 8;
			this.lnkPollingTypes.TabStop = true;
			this.lnkPollingTypes.Text = "More about polling types.";
			this.lnkPollingTypes.VisitedLinkColor = System.Drawing.Color.White;
			this.lnkPollingTypes.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMoreAbout_LinkClicked);
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.optTypeInterface);
			this.panel3.Controls.Add(this.optTypeNode);
			this.panel3.Location = new System.Drawing.Point(113, 133);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(147, 17);
			this.panel3.TabIndex = 6;
			// 
			// optTypeInterface
			// 
			this.optTypeInterface.AutoSize = true;
			this.optTypeInterface.Location = new System.Drawing.Point(63, 0);
			this.optTypeInterface.Name = "optTypeInterface";
			this.optTypeInterface.Size = new System.Drawing.Size(67, 17);
			this.optTypeInterface.TabIndex = 1;
			this.optTypeInterface.TabStop = true;
			this.optTypeInterface.Text = "Interface";
			this.optTypeInterface.UseVisualStyleBackColor = true;
			this.optTypeInterface.CheckedChanged += new System.EventHandler(this.optType_CheckedChanged);
			// 
			// optTypeNode
			// 
			this.optTypeNode.AutoSize = true;
			this.optTypeNode.Location = new System.Drawing.Point(0, 0);
			this.optTypeNode.Name = "optTypeNode";
			this.optTypeNode.Size = new System.Drawing.Size(51, 17);
			this.optTypeNode.TabIndex = 0;
			this.optTypeNode.TabStop = true;
			this.optTypeNode.Text = "Node";
			this.optTypeNode.UseVisualStyleBackColor = true;
			this.optTypeNode.CheckedChanged += new System.EventHandler(this.optType_CheckedChanged);
			// 
			// lblPollingType
			// 
			this.lblPollingType.AutoSize = true;
			this.lblPollingType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblPollingType.Location = new System.Drawing.Point(26, 133);
			this.lblPollingType.Name = "lblPollingType";
			this.lblPollingType.Size = new System.Drawing.Size(81, 13);
			this.lblPollingType.TabIndex = 6;
			this.lblPollingType.Text = "Polling Type:";
			// 
			// lnkSnmpGetTypes
			// 
			this.lnkSnmpGetTypes.ActiveLinkColor = System.Drawing.Color.White;
			this.lnkSnmpGetTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkSnmpGetTypes.AutoSize = true;
			this.lnkSnmpGetTypes.DisabledLinkColor = System.Drawing.Color.White;
			this.lnkSnmpGetTypes.ForeColor = System.Drawing.Color.White;
			this.lnkSnmpGetTypes.LinkColor = System.Drawing.Color.White;
			this.lnkSnmpGetTypes.Location = new System.Drawing.Point(571, 111);
			this.lnkSnmpGetTypes.Name = "lnkSnmpGetTypes";
			this.lnkSnmpGetTypes.Size = new System.Drawing.Size(144, 13);
			this.lnkSnmpGetTypes.TabIndex = 4;
			this.lnkSnmpGetTypes.TabStop = true;
			this.lnkSnmpGetTypes.Text = "More about SNMP get types.";
			this.lnkSnmpGetTypes.VisitedLinkColor = System.Drawing.Color.White;
			this.lnkSnmpGetTypes.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMoreAbout_LinkClicked);
			// 
			// lblSnmpGetTypes
			// 
			this.lblSnmpGetTypes.AutoSize = true;
			this.lblSnmpGetTypes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSnmpGetTypes.Location = new System.Drawing.Point(5, 106);
			this.lblSnmpGetTypes.Name = "lblSnmpGetTypes";
			this.lblSnmpGetTypes.Size = new System.Drawing.Size(102, 13);
			this.lblSnmpGetTypes.TabIndex = 3;
			this.lblSnmpGetTypes.Text = "SNMP Get Type:";
			// 
			// lnkMibValueType
			// 
			this.lnkMibValueType.ActiveLinkColor = System.Drawing.Color.White;
			this.lnkMibValueType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkMibValueType.AutoSize = true;
			this.lnkMibValueType.DisabledLinkColor = System.Drawing.Color.White;
			this.lnkMibValueType.ForeColor = System.Drawing.Color.White;
			this.lnkMibValueType.LinkColor = System.Drawing.Color.White;
			this.lnkMibValueType.Location = new System.Drawing.Point(570, 19);
			this.lnkMibValueType.Name = "lnkMibValueType";
			this.lnkMibValueType.Size = new System.Drawing.Size(143, 13);
			this.lnkMibValueType.TabIndex = 1;
			this.lnkMibValueType.TabStop = true;
			this.lnkMibValueType.Text = "More about MIB value types.";
			this.lnkMibValueType.VisitedLinkColor = System.Drawing.Color.White;
			this.lnkMibValueType.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMoreAbout_LinkClicked);
			// 
			// lblMibValueType
			// 
			this.lblMibValueType.AutoSize = true;
			this.lblMibValueType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMibValueType.Location = new System.Drawing.Point(6, 17);
			this.lblMibValueType.Name = "lblMibValueType";
			this.lblMibValueType.Size = new System.Drawing.Size(101, 13);
			this.lblMibValueType.TabIndex = 0;
			this.lblMibValueType.Text = "MIB Value Type:";
			// 
			// pnlSnmpOptions
			// 
			this.pnlSnmpOptions.Controls.Add(this.optSnmpGetTable);
			this.pnlSnmpOptions.Controls.Add(this.optSnmpGetNext);
			this.pnlSnmpOptions.Controls.Add(this.optSnmpGet);
			this.pnlSnmpOptions.Location = new System.Drawing.Point(113, 104);
			this.pnlSnmpOptions.Name = "pnlSnmpOptions";
			this.pnlSnmpOptions.Size = new System.Drawing.Size(240, 17);
			this.pnlSnmpOptions.TabIndex = 5;
			// 
			// optSnmpGetTable
			// 
			this.optSnmpGetTable.AutoSize = true;
			this.optSnmpGetTable.Location = new System.Drawing.Point(153, 0);
			this.optSnmpGetTable.Name = "optSnmpGetTable";
			this.optSnmpGetTable.Size = new System.Drawing.Size(84, 17);
			this.optSnmpGetTable.TabIndex = 2;
			this.optSnmpGetTable.TabStop = true;
			this.optSnmpGetTable.Text = "GET TABLE";
			this.optSnmpGetTable.UseVisualStyleBackColor = true;
			this.optSnmpGetTable.CheckedChanged += new System.EventHandler(this.optSnmp_CheckedChanged);
			// 
			// optSnmpGetNext
			// 
			this.optSnmpGetNext.AutoSize = true;
			this.optSnmpGetNext.Location = new System.Drawing.Point(63, 0);
			this.optSnmpGetNext.Name = "optSnmpGetNext";
			this.optSnmpGetNext.Size = new System.Drawing.Size(79, 17);
			this.optSnmpGetNext.TabIndex = 1;
			this.optSnmpGetNext.TabStop = true;
			this.optSnmpGetNext.Text = "GET NEXT";
			this.optSnmpGetNext.UseVisualStyleBackColor = true;
			this.optSnmpGetNext.CheckedChanged += new System.EventHandler(this.optSnmp_CheckedChanged);
			// 
			// optSnmpGet
			// 
			this.optSnmpGet.AutoSize = true;
			this.optSnmpGet.Location = new System.Drawing.Point(0, 0);
			this.optSnmpGet.Name = "optSnmpGet";
			this.optSnmpGet.Size = new System.Drawing.Size(47, 17);
			this.optSnmpGet.TabIndex = 0;
			this.optSnmpGet.TabStop = true;
			this.optSnmpGet.Text = "GET";
			this.optSnmpGet.UseVisualStyleBackColor = true;
			this.optSnmpGet.CheckedChanged += new System.EventHandler(this.optSnmp_CheckedChanged);
			// 
			// pnlMibOptions
			// 
			this.pnlMibOptions.Controls.Add(this.optMibRaw);
			this.pnlMibOptions.Controls.Add(this.optMibCounter);
			this.pnlMibOptions.Controls.Add(this.optMibRate);
			this.pnlMibOptions.Location = new System.Drawing.Point(113, 17);
			this.pnlMibOptions.Name = "pnlMibOptions";
			this.pnlMibOptions.Size = new System.Drawing.Size(237, 17);
			this.pnlMibOptions.TabIndex = 4;
			// 
			// optMibRaw
			// 
			this.optMibRaw.AutoSize = true;
			this.optMibRaw.Location = new System.Drawing.Point(153, 0);
			this.optMibRaw.Name = "optMibRaw";
			this.optMibRaw.Size = new System.Drawing.Size(77, 17);
			this.optMibRaw.TabIndex = 2;
			this.optMibRaw.TabStop = true;
			this.optMibRaw.Text = "Raw Value";
			this.optMibRaw.UseVisualStyleBackColor = true;
			this.optMibRaw.CheckedChanged += new System.EventHandler(this.optMib_CheckedChanged);
			// 
			// optMibCounter
			// 
			this.optMibCounter.AutoSize = true;
			this.optMibCounter.Location = new System.Drawing.Point(63, 0);
			this.optMibCounter.Name = "optMibCounter";
			this.optMibCounter.Size = new System.Drawing.Size(62, 17);
			this.optMibCounter.TabIndex = 1;
			this.optMibCounter.TabStop = true;
			this.optMibCounter.Text = "Counter";
			this.optMibCounter.UseVisualStyleBackColor = true;
			this.optMibCounter.CheckedChanged += new System.EventHandler(this.optMib_CheckedChanged);
			// 
			// optMibRate
			// 
			this.optMibRate.AutoSize = true;
			this.optMibRate.Location = new System.Drawing.Point(0, 0);
			this.optMibRate.Name = "optMibRate";
			this.optMibRate.Size = new System.Drawing.Size(48, 17);
			this.optMibRate.TabIndex = 0;
			this.optMibRate.TabStop = true;
			this.optMibRate.Text = "Rate";
			this.optMibRate.UseVisualStyleBackColor = true;
			this.optMibRate.CheckedChanged += new System.EventHandler(this.optMib_CheckedChanged);
			// 
			// lnkMoreaboutOIDs
			// 
			this.lnkMoreaboutOIDs.ActiveLinkColor = System.Drawing.Color.White;
			this.lnkMoreaboutOIDs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkMoreaboutOIDs.AutoSize = true;
			this.lnkMoreaboutOIDs.DisabledLinkColor = System.Drawing.Color.White;
			this.lnkMoreaboutOIDs.ForeColor = System.Drawing.Color.White;
			this.lnkMoreaboutOIDs.LinkColor = System.Drawing.Color.White;
			this.lnkMoreaboutOIDs.Location = new System.Drawing.Point(509, 26);
			this.lnkMoreaboutOIDs.Name = "lnkMoreaboutOIDs";
			this.lnkMoreaboutOIDs.Size = new System.Drawing.Size(88, 13);
			this.lnkMoreaboutOIDs.TabIndex = 4;
			this.lnkMoreaboutOIDs.TabStop = true;
			this.lnkMoreaboutOIDs.Text = "More about OIDs";
			this.lnkMoreaboutOIDs.VisitedLinkColor = System.Drawing.Color.White;
			this.lnkMoreaboutOIDs.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMoreAbout_LinkClicked);
			// 
			// lblOIDInstructions
			// 
			this.lblOIDInstructions.AutoSize = true;
			this.lblOIDInstructions.Location = new System.Drawing.Point(83, 26);
			this.lblOIDInstructions.Name = "lblOIDInstructions";
			this.lblOIDInstructions.Size = new System.Drawing.Size(182, 13);
			this.lblOIDInstructions.TabIndex = 3;
			this.lblOIDInstructions.Text = "Enter an OID or browse the MIB tree.";
			// 
			// txtName
			// 
			this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtName.Location = new System.Drawing.Point(80, 48);
			this.txtName.MaxLength = MAX_NAME_LENGTH;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(647, 20);
			this.txtName.TabIndex = 6;
			this.txtName.TextChanged += new System.EventHandler(this.Textbox_TextChanged);
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblName.Location = new System.Drawing.Point(35, 51);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(43, 13);
			this.lblName.TabIndex = 5;
			this.lblName.Text = "Name:";
			// 
			// txtDescr
			// 
			this.txtDescr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtDescr.Location = new System.Drawing.Point(80, 77);
			this.txtDescr.MaxLength = MAX_DESCRIPTION_LENGTH;
			this.txtDescr.Multiline = true;
			this.txtDescr.Name = "txtDescr";
			this.txtDescr.Size = new System.Drawing.Size(647, 66);
			this.txtDescr.TabIndex = 8;
			this.txtDescr.TextChanged += new System.EventHandler(this.Textbox_TextChanged);
			// 
			// lblDescr
			// 
			this.lblDescr.AutoSize = true;
			this.lblDescr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblDescr.Location = new System.Drawing.Point(3, 80);
			this.lblDescr.Name = "lblDescr";
			this.lblDescr.Size = new System.Drawing.Size(75, 13);
			this.lblDescr.TabIndex = 7;
			this.lblDescr.Text = "Description:";
			// 
			// ilButtons
			// 
			this.ilButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilButtons.ImageStream")));
			this.ilButtons.TransparentColor = System.Drawing.Color.Transparent;
			this.ilButtons.Images.SetKeyName(0, "OPEN");
			this.ilButtons.Images.SetKeyName(1, "CLOSE");
			// 
			// lblShowAdvancedOptions
			// 
			this.lblShowAdvancedOptions.AutoSize = true;
			this.lblShowAdvancedOptions.Location = new System.Drawing.Point(32, 157);
			this.lblShowAdvancedOptions.Name = "lblShowAdvancedOptions";
			this.lblShowAdvancedOptions.Size = new System.Drawing.Size(125, 13);
			this.lblShowAdvancedOptions.TabIndex = 10;
			this.lblShowAdvancedOptions.Text = "Show Advanced Options";
			// 
			// btnShowAdvancedOptions
			// 
			this.btnShowAdvancedOptions.BackColor = System.Drawing.Color.Transparent;
			this.btnShowAdvancedOptions.FlatAppearance.BorderSize = 0;
			this.btnShowAdvancedOptions.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.btnShowAdvancedOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.btnShowAdvancedOptions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnShowAdvancedOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnShowAdvancedOptions.ImageIndex = 0;
			this.btnShowAdvancedOptions.ImageList = this.ilButtons;
			this.btnShowAdvancedOptions.Location = new System.Drawing.Point(6, 153);
			this.btnShowAdvancedOptions.Name = "btnShowAdvancedOptions";
			this.btnShowAdvancedOptions.Size = new System.Drawing.Size(20, 20);
			this.btnShowAdvancedOptions.TabIndex = 9;
			this.btnShowAdvancedOptions.UseVisualStyleBackColor = false;
			this.btnShowAdvancedOptions.Click += new System.EventHandler(this.btnShowAdvancedOptions_Click);
			// 
			// DefineCustomPoller
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.lblShowAdvancedOptions);
			this.Controls.Add(this.btnShowAdvancedOptions);
			this.Controls.Add(this.txtDescr);
			this.Controls.Add(this.lblDescr);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblOIDInstructions);
			this.Controls.Add(this.lnkMoreaboutOIDs);
			this.Controls.Add(this.grpAdvanced);
			this.Controls.Add(this.btnBrowseMibs);
			this.Controls.Add(this.txtOID);
			this.Controls.Add(this.lblOID);
			this.ForeColor = System.Drawing.Color.WhiteSmoke;
			this.Name = "DefineCustomPoller";
			this.Size = new System.Drawing.Size(736, 346);
			this.grpAdvanced.ResumeLayout(false);
			this.grpAdvanced.PerformLayout();
			this.pnlNonRawOptions.ResumeLayout(false);
			this.pnlNonRawOptions.PerformLayout();
			this.pnlRawOptions.ResumeLayout(false);
			this.pnlRawOptions.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.pnlSnmpOptions.ResumeLayout(false);
			this.pnlSnmpOptions.PerformLayout();
			this.pnlMibOptions.ResumeLayout(false);
			this.pnlMibOptions.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label lblOID;
		private System.Windows.Forms.TextBox txtOID;
		private System.Windows.Forms.Button btnBrowseMibs;
		private System.Windows.Forms.GroupBox grpAdvanced;
		private System.Windows.Forms.Panel pnlMibOptions;
		private System.Windows.Forms.RadioButton optMibRaw;
		private System.Windows.Forms.RadioButton optMibCounter;
		private System.Windows.Forms.RadioButton optMibRate;
		private System.Windows.Forms.Panel pnlSnmpOptions;
		private System.Windows.Forms.RadioButton optSnmpGetTable;
		private System.Windows.Forms.RadioButton optSnmpGetNext;
		private System.Windows.Forms.RadioButton optSnmpGet;
		private System.Windows.Forms.LinkLabel lnkMoreaboutOIDs;
		private System.Windows.Forms.Label lblOIDInstructions;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtDescr;
		private System.Windows.Forms.Label lblDescr;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.RadioButton optTypeInterface;
		private System.Windows.Forms.RadioButton optTypeNode;
		private System.Windows.Forms.Panel pnlNonRawOptions;
		private System.Windows.Forms.Panel pnlRawOptions;
		private System.Windows.Forms.Label lblFormat;
		private System.Windows.Forms.ComboBox cboFormat;
		private System.Windows.Forms.Button btnMapEnums;
		private System.Windows.Forms.LinkLabel lnkMibFormats;
		private System.Windows.Forms.LinkLabel lnkPollingTypes;
		private System.Windows.Forms.Label lblPollingType;
		private System.Windows.Forms.LinkLabel lnkSnmpGetTypes;
		private System.Windows.Forms.Label lblSnmpGetTypes;
		private System.Windows.Forms.LinkLabel lnkMibValueType;
		private System.Windows.Forms.Label lblMibValueType;
		private System.Windows.Forms.ComboBox cboTimeFrame;
		private System.Windows.Forms.TextBox txtUnit;
		private System.Windows.Forms.Label lblTimeFrame;
		private System.Windows.Forms.Label lblUnit;
		private System.Windows.Forms.Button btnShowAdvancedOptions;
		private System.Windows.Forms.Label lblShowAdvancedOptions;
		private System.Windows.Forms.ImageList ilButtons;
		private System.Windows.Forms.Button btnLabels;
		private System.Windows.Forms.ComboBox cboIface;
	}
}
