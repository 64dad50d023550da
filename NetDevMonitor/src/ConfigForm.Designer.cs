using Infragistics.Win.UltraWinEditors;
namespace NetDevMonitor
{
    partial class ConfigForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox alwaysOnTopChk;
        private System.Windows.Forms.CheckBox winStartupChk;
        private System.Windows.Forms.CheckBox systrayChk;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TextBox transparencyTxt;
        private System.Windows.Forms.Button OKBtn;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button aboutBtn;
        private System.Windows.Forms.Button helpBtn;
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
            this.OKBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.aboutBtn = new System.Windows.Forms.Button();
            this.helpBtn = new System.Windows.Forms.Button();
            this.cboHost = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.systrayChk = new System.Windows.Forms.CheckBox();
            this.alwaysOnTopChk = new System.Windows.Forms.CheckBox();
            this.winStartupChk = new System.Windows.Forms.CheckBox();
            this.pnlWindowOpacity = new System.Windows.Forms.Panel();
            this.label28 = new System.Windows.Forms.Label();
            this.transparencyTxt = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cboCredential = new System.Windows.Forms.ComboBox();
            this.btnCredChange = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnShare = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.btnSave = new System.Windows.Forms.Button();
            this.btnLoadMonitor = new System.Windows.Forms.Button();
            this.btnExportToFile = new System.Windows.Forms.Button();
            this.thresholdEditor = new NetDevMonitor.UIControls.ThresholdEditor();
            this.defineCustomPoller1 = new NetDevMonitor.CustomPollerWizard.DefineCustomPoller();
            this.btnBrowseMib = new System.Windows.Forms.Button();
            this.pnlSep1 = new System.Windows.Forms.Panel();
            this.lblSectionMonitor = new System.Windows.Forms.Label();
            this.pnlSep2 = new System.Windows.Forms.Panel();
            this.lblSectionCredentials = new System.Windows.Forms.Label();
            this.lblSectionSettings = new System.Windows.Forms.Label();
            this.pnlSep4 = new System.Windows.Forms.Panel();
            this.lblSecThresholds = new System.Windows.Forms.Label();
            this.pnlSep3 = new System.Windows.Forms.Panel();
            this.pnlDisplaySettings = new System.Windows.Forms.Panel();
            this.pnlTitle = new System.Windows.Forms.Panel();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.picHeader = new System.Windows.Forms.PictureBox();
            this.pnlMain = new NetDevMonitor.DoubleBufferPanel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.pnlWindowOpacity.SuspendLayout();
            this.pnlTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHeader)).BeginInit();
            this.pnlMain.SuspendLayout();
            this.pnlDisplaySettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // OKBtn
            // 
            this.OKBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OKBtn.BackColor = System.Drawing.SystemColors.Control;
            this.OKBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.OKBtn.Location = new System.Drawing.Point(583, 689);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(75, 23);
            this.OKBtn.TabIndex = 5;
            this.OKBtn.Text = "&OK";
            this.OKBtn.UseVisualStyleBackColor = false;
            this.OKBtn.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelBtn.BackColor = System.Drawing.SystemColors.Control;
            this.CancelBtn.CausesValidation = false;
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.CancelBtn.Location = new System.Drawing.Point(664, 689);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 0;
            this.CancelBtn.Text = "&Cancel";
            this.CancelBtn.UseVisualStyleBackColor = false;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // aboutBtn
            // 
            this.aboutBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.aboutBtn.BackColor = System.Drawing.SystemColors.Control;
            this.aboutBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.aboutBtn.Location = new System.Drawing.Point(92, 689);
            this.aboutBtn.Name = "aboutBtn";
            this.aboutBtn.Size = new System.Drawing.Size(75, 23);
            this.aboutBtn.TabIndex = 4;
            this.aboutBtn.Text = "&About...";
            this.aboutBtn.UseVisualStyleBackColor = false;
            this.aboutBtn.Click += new System.EventHandler(this.aboutBtn_Click);
            // 
            // helpBtn
            // 
            this.helpBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.helpBtn.BackColor = System.Drawing.SystemColors.Control;
            this.helpBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.helpBtn.Location = new System.Drawing.Point(11, 689);
            this.helpBtn.Name = "helpBtn";
            this.helpBtn.Size = new System.Drawing.Size(75, 23);
            this.helpBtn.TabIndex = 3;
            this.helpBtn.Text = "&Help";
            this.helpBtn.UseVisualStyleBackColor = false;
            this.helpBtn.Click += new System.EventHandler(this.helpBtn_Click);
            // 
            // cboHost
            // 
            this.cboHost.FormattingEnabled = true;
            this.cboHost.Location = new System.Drawing.Point(178, 36);
            this.cboHost.Name = "cboHost";
            this.cboHost.Size = new System.Drawing.Size(451, 21);
            this.cboHost.TabIndex = 4;
            this.cboHost.SelectedIndexChanged += new System.EventHandler(this.cboHost_SelectedIndexChanged);
            this.cboHost.TextChanged += new System.EventHandler(this.cboHost_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(31, 39);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(141, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Device Name or IP Address:";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel1.Controls.Add(this.systrayChk);
            this.flowLayoutPanel1.Controls.Add(this.alwaysOnTopChk);
            this.flowLayoutPanel1.Controls.Add(this.winStartupChk);
            this.flowLayoutPanel1.Controls.Add(this.pnlWindowOpacity);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(657, 75);
            this.flowLayoutPanel1.TabIndex = 23;
            // 
            // systrayChk
            // 
            this.systrayChk.AutoSize = true;
            this.systrayChk.BackColor = System.Drawing.Color.Transparent;
            this.systrayChk.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.systrayChk.Location = new System.Drawing.Point(3, 3);
            this.systrayChk.Name = "systrayChk";
            this.systrayChk.Size = new System.Drawing.Size(106, 17);
            this.systrayChk.TabIndex = 0;
            this.systrayChk.Text = "Minimize on Start";
            this.systrayChk.UseVisualStyleBackColor = false;
            // 
            // alwaysOnTopChk
            // 
            this.alwaysOnTopChk.AutoSize = true;
            this.alwaysOnTopChk.BackColor = System.Drawing.Color.Transparent;
            this.alwaysOnTopChk.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.alwaysOnTopChk.Location = new System.Drawing.Point(3, 26);
            this.alwaysOnTopChk.Name = "alwaysOnTopChk";
            this.alwaysOnTopChk.Size = new System.Drawing.Size(98, 17);
            this.alwaysOnTopChk.TabIndex = 1;
            this.alwaysOnTopChk.Text = "Always On Top";
            this.alwaysOnTopChk.UseVisualStyleBackColor = false;
            // 
            // winStartupChk
            // 
            this.winStartupChk.AutoSize = true;
            this.winStartupChk.BackColor = System.Drawing.Color.Transparent;
            this.winStartupChk.Checked = true;
            this.winStartupChk.CheckState = System.Windows.Forms.CheckState.Checked;
            this.winStartupChk.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.winStartupChk.Location = new System.Drawing.Point(3, 49);
            this.winStartupChk.Name = "winStartupChk";
            this.winStartupChk.Size = new System.Drawing.Size(220, 17);
            this.winStartupChk.TabIndex = 2;
            this.winStartupChk.Text = "Run This Program When Windows Starts";
            this.winStartupChk.UseVisualStyleBackColor = false;
            // 
            // pnlWindowOpacity
            // 
            this.pnlWindowOpacity.BackColor = System.Drawing.Color.Transparent;
            this.pnlWindowOpacity.Controls.Add(this.label28);
            this.pnlWindowOpacity.Controls.Add(this.transparencyTxt);
            this.pnlWindowOpacity.Location = new System.Drawing.Point(229, 3);
            this.pnlWindowOpacity.Name = "pnlWindowOpacity";
            this.pnlWindowOpacity.Size = new System.Drawing.Size(181, 25);
            this.pnlWindowOpacity.TabIndex = 3;
            // 
            // label28
            // 
            this.label28.BackColor = System.Drawing.Color.Transparent;
            this.label28.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.label28.Location = new System.Drawing.Point(5, 0);
            this.label28.Name = "label28";
            this.label28.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label28.Size = new System.Drawing.Size(100, 20);
            this.label28.TabIndex = 0;
            this.label28.Text = "Window Opacity %";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // transparencyTxt
            // 
            this.transparencyTxt.BackColor = System.Drawing.SystemColors.Window;
            this.transparencyTxt.ForeColor = System.Drawing.SystemColors.ControlText;
            this.transparencyTxt.Location = new System.Drawing.Point(111, 1);
            this.transparencyTxt.Name = "transparencyTxt";
            this.transparencyTxt.Size = new System.Drawing.Size(47, 20);
            this.transparencyTxt.TabIndex = 1;
            this.transparencyTxt.Text = "100";
            this.transparencyTxt.Validating += new System.ComponentModel.CancelEventHandler(this.transparencyTxt_Validating);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(96, 70);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Credential Set:";
            // 
            // cboCredential
            // 
            this.cboCredential.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCredential.FormattingEnabled = true;
            this.cboCredential.Location = new System.Drawing.Point(179, 67);
            this.cboCredential.Name = "cboCredential";
            this.cboCredential.Size = new System.Drawing.Size(450, 21);
            this.cboCredential.TabIndex = 6;
            this.cboCredential.TextChanged += new System.EventHandler(this.cboCredential_TextChanged);
            // 
            // btnCredChange
            // 
            this.btnCredChange.BackColor = System.Drawing.SystemColors.Control;
            this.btnCredChange.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnCredChange.Location = new System.Drawing.Point(635, 67);
            this.btnCredChange.Name = "btnCredChange";
            this.btnCredChange.Size = new System.Drawing.Size(75, 23);
            this.btnCredChange.TabIndex = 7;
            this.btnCredChange.Text = "Change...";
            this.btnCredChange.UseVisualStyleBackColor = false;
            this.btnCredChange.Click += new System.EventHandler(this.btnCredChange_Click);
            // 
            // btnImport
            // 
            this.btnImport.BackColor = System.Drawing.SystemColors.Control;
            this.btnImport.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnImport.Location = new System.Drawing.Point(131, 118);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(124, 23);
            this.btnImport.TabIndex = 11;
            this.btnImport.Text = "Import from thwack...";
            this.btnImport.UseVisualStyleBackColor = false;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnShare
            // 
            this.btnShare.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnShare.BackColor = System.Drawing.SystemColors.Control;
            this.btnShare.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnShare.Location = new System.Drawing.Point(635, 118);
            this.btnShare.Name = "btnShare";
            this.btnShare.Size = new System.Drawing.Size(75, 23);
            this.btnShare.TabIndex = 15;
            this.btnShare.Text = "Share...";
            this.btnShare.UseVisualStyleBackColor = false;
            this.btnShare.Click += new System.EventHandler(this.btnShare_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.BackColor = System.Drawing.SystemColors.Control;
            this.btnSave.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnSave.Location = new System.Drawing.Point(410, 118);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(108, 23);
            this.btnSave.TabIndex = 13;
            this.btnSave.Text = "Save this monitor...";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnLoadMonitor
            // 
            this.btnLoadMonitor.BackColor = System.Drawing.SystemColors.Control;
            this.btnLoadMonitor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnLoadMonitor.Location = new System.Drawing.Point(13, 118);
            this.btnLoadMonitor.Name = "btnLoadMonitor";
            this.btnLoadMonitor.Size = new System.Drawing.Size(112, 23);
            this.btnLoadMonitor.TabIndex = 10;
            this.btnLoadMonitor.Text = "Select a Monitor...";
            this.btnLoadMonitor.UseVisualStyleBackColor = false;
            this.btnLoadMonitor.Click += new System.EventHandler(this.btnLoadMonitor_Click);
            // 
            // btnExportToFile
            // 
            this.btnExportToFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExportToFile.BackColor = System.Drawing.SystemColors.Control;
            this.btnExportToFile.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnExportToFile.Location = new System.Drawing.Point(524, 118);
            this.btnExportToFile.Name = "btnExportToFile";
            this.btnExportToFile.Size = new System.Drawing.Size(105, 23);
            this.btnExportToFile.TabIndex = 14;
            this.btnExportToFile.Text = "E&xport To File...";
            this.btnExportToFile.UseVisualStyleBackColor = false;
            this.btnExportToFile.Click += new System.EventHandler(this.btnExportToFile_Click);
            // 
            // thresholdEditor
            // 
            this.thresholdEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.thresholdEditor.BackColor = System.Drawing.Color.Transparent;
            this.thresholdEditor.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.thresholdEditor.Location = new System.Drawing.Point(34, 493);
            this.thresholdEditor.Name = "thresholdEditor";
            this.thresholdEditor.Size = new System.Drawing.Size(676, 22);
            this.thresholdEditor.TabIndex = 19;
            this.thresholdEditor.Threshold = null;
            // 
            // defineCustomPoller1
            // 
            this.defineCustomPoller1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.defineCustomPoller1.BackColor = System.Drawing.Color.Transparent;
            this.defineCustomPoller1.Dirty = true;
            this.defineCustomPoller1.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.defineCustomPoller1.Location = new System.Drawing.Point(11, 151);
            this.defineCustomPoller1.Name = "defineCustomPoller1";
            this.defineCustomPoller1.NDP = null;
            this.defineCustomPoller1.ShowBrowseButton = false;
            this.defineCustomPoller1.Size = new System.Drawing.Size(711, 183);
            this.defineCustomPoller1.SnmpCredential = null;
            this.defineCustomPoller1.TabIndex = 16;
            this.defineCustomPoller1.SizeChanged += new System.EventHandler(this.defineCustomPoller1_SizeChanged);
            // 
            // btnBrowseMib
            // 
            this.btnBrowseMib.BackColor = System.Drawing.SystemColors.Control;
            this.btnBrowseMib.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnBrowseMib.Location = new System.Drawing.Point(261, 118);
            this.btnBrowseMib.Name = "btnBrowseMib";
            this.btnBrowseMib.Size = new System.Drawing.Size(124, 23);
            this.btnBrowseMib.TabIndex = 12;
            this.btnBrowseMib.Text = "Browse MIB Tree...";
            this.btnBrowseMib.UseVisualStyleBackColor = false;
            this.btnBrowseMib.Click += new System.EventHandler(this.btnBrowseMib_Click);
            // 
            // pnlSep1
            // 
            this.pnlSep1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSep1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(134)))), ((int)(((byte)(164)))), ((int)(((byte)(176)))));
            this.pnlSep1.Location = new System.Drawing.Point(11, 111);
            this.pnlSep1.Name = "pnlSep1";
            this.pnlSep1.Size = new System.Drawing.Size(699, 1);
            this.pnlSep1.TabIndex = 9;
            // 
            // lblSectionMonitor
            // 
            this.lblSectionMonitor.AutoSize = true;
            this.lblSectionMonitor.BackColor = System.Drawing.Color.Transparent;
            this.lblSectionMonitor.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSectionMonitor.ForeColor = System.Drawing.Color.White;
            this.lblSectionMonitor.Location = new System.Drawing.Point(11, 93);
            this.lblSectionMonitor.Name = "lblSectionMonitor";
            this.lblSectionMonitor.Size = new System.Drawing.Size(116, 17);
            this.lblSectionMonitor.TabIndex = 8;
            this.lblSectionMonitor.Text = "Device Monitor";
            // 
            // pnlSep2
            // 
            this.pnlSep2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSep2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(134)))), ((int)(((byte)(164)))), ((int)(((byte)(176)))));
            this.pnlSep2.Location = new System.Drawing.Point(11, 27);
            this.pnlSep2.Name = "pnlSep2";
            this.pnlSep2.Size = new System.Drawing.Size(699, 1);
            this.pnlSep2.TabIndex = 2;
            // 
            // lblSectionCredentials
            // 
            this.lblSectionCredentials.AutoSize = true;
            this.lblSectionCredentials.BackColor = System.Drawing.Color.Transparent;
            this.lblSectionCredentials.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSectionCredentials.ForeColor = System.Drawing.Color.White;
            this.lblSectionCredentials.Location = new System.Drawing.Point(11, 7);
            this.lblSectionCredentials.Name = "lblSectionCredentials";
            this.lblSectionCredentials.Size = new System.Drawing.Size(176, 17);
            this.lblSectionCredentials.TabIndex = 0;
            this.lblSectionCredentials.Text = "Device and Credentials";
            // 
            // lblSectionSettings
            // 
            this.lblSectionSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblSectionSettings.AutoSize = true;
            this.lblSectionSettings.BackColor = System.Drawing.Color.Transparent;
            this.lblSectionSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSectionSettings.ForeColor = System.Drawing.Color.White;
            this.lblSectionSettings.Location = new System.Drawing.Point(11, 522);
            this.lblSectionSettings.Name = "lblSectionSettings";
            this.lblSectionSettings.Size = new System.Drawing.Size(125, 17);
            this.lblSectionSettings.TabIndex = 20;
            this.lblSectionSettings.Text = "Display Settings";
            // 
            // pnlSep4
            // 
            this.pnlSep4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSep4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(134)))), ((int)(((byte)(164)))), ((int)(((byte)(176)))));
            this.pnlSep4.Location = new System.Drawing.Point(11, 541);
            this.pnlSep4.Name = "pnlSep4";
            this.pnlSep4.Size = new System.Drawing.Size(699, 1);
            this.pnlSep4.TabIndex = 21;
            // 
            // lblSecThresholds
            // 
            this.lblSecThresholds.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblSecThresholds.AutoSize = true;
            this.lblSecThresholds.BackColor = System.Drawing.Color.Transparent;
            this.lblSecThresholds.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSecThresholds.ForeColor = System.Drawing.Color.White;
            this.lblSecThresholds.Location = new System.Drawing.Point(11, 467);
            this.lblSecThresholds.Name = "lblSecThresholds";
            this.lblSecThresholds.Size = new System.Drawing.Size(89, 17);
            this.lblSecThresholds.TabIndex = 17;
            this.lblSecThresholds.Text = "Thresholds";
            // 
            // pnlSep3
            // 
            this.pnlSep3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSep3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(134)))), ((int)(((byte)(164)))), ((int)(((byte)(176)))));
            this.pnlSep3.Location = new System.Drawing.Point(11, 486);
            this.pnlSep3.Name = "pnlSep3";
            this.pnlSep3.Size = new System.Drawing.Size(699, 1);
            this.pnlSep3.TabIndex = 18;
            // 
            // pnlDisplaySettings
            // 
            this.pnlDisplaySettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlDisplaySettings.BackColor = System.Drawing.Color.Transparent;
            this.pnlDisplaySettings.Controls.Add(this.flowLayoutPanel1);
            this.pnlDisplaySettings.Location = new System.Drawing.Point(31, 548);
            this.pnlDisplaySettings.Name = "pnlDisplaySettings";
            this.pnlDisplaySettings.Size = new System.Drawing.Size(657, 75);
            this.pnlDisplaySettings.TabIndex = 29;
            // 
            // pnlTitle
            // 
            this.pnlTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(122)))), ((int)(((byte)(140)))));
            this.pnlTitle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlTitle.BackgroundImage")));
            this.pnlTitle.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlTitle.Controls.Add(this.picLogo);
            this.pnlTitle.Controls.Add(this.picHeader);
            this.pnlTitle.Location = new System.Drawing.Point(14, 12);
            this.pnlTitle.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.pnlTitle.Name = "pnlTitle";
            this.pnlTitle.Size = new System.Drawing.Size(725, 45);
            this.pnlTitle.TabIndex = 0;
            // 
            // picLogo
            // 
            this.picLogo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picLogo.BackColor = System.Drawing.Color.Transparent;
            this.picLogo.Image = ((System.Drawing.Image)(resources.GetObject("picLogo.Image")));
            this.picLogo.Location = new System.Drawing.Point(603, 5);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(109, 30);
            this.picLogo.TabIndex = 6;
            this.picLogo.TabStop = false;
            // 
            // picHeader
            // 
            this.picHeader.BackColor = System.Drawing.Color.Transparent;
            this.picHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picHeader.Image = global::NetDevMonitor.Properties.Resources.title_editSettings;
            this.picHeader.Location = new System.Drawing.Point(4, 8);
            this.picHeader.Margin = new System.Windows.Forms.Padding(0);
            this.picHeader.Name = "picHeader";
            this.picHeader.Padding = new System.Windows.Forms.Padding(17, 0, 0, 0);
            this.picHeader.Size = new System.Drawing.Size(367, 32);
            this.picHeader.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picHeader.TabIndex = 0;
            this.picHeader.TabStop = false;
            // 
            // pnlMain
            // 
            this.pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(102)))), ((int)(((byte)(110)))));
            this.pnlMain.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlMain.BackgroundImage")));
            this.pnlMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlMain.Controls.Add(this.pnlSep3);
            this.pnlMain.Controls.Add(this.thresholdEditor);
            this.pnlMain.Controls.Add(this.defineCustomPoller1);
            this.pnlMain.Controls.Add(this.lblSectionMonitor);
            this.pnlMain.Controls.Add(this.pnlDisplaySettings);
            this.pnlMain.Controls.Add(this.pnlSep2);
            this.pnlMain.Controls.Add(this.lblSectionCredentials);
            this.pnlMain.Controls.Add(this.lblSecThresholds);
            this.pnlMain.Controls.Add(this.pnlSep1);
            this.pnlMain.Controls.Add(this.lblSectionSettings);
            this.pnlMain.Controls.Add(this.btnBrowseMib);
            this.pnlMain.Controls.Add(this.pnlSep4);
            this.pnlMain.Controls.Add(this.cboHost);
            this.pnlMain.Controls.Add(this.btnExportToFile);
            this.pnlMain.Controls.Add(this.label2);
            this.pnlMain.Controls.Add(this.btnLoadMonitor);
            this.pnlMain.Controls.Add(this.label1);
            this.pnlMain.Controls.Add(this.btnSave);
            this.pnlMain.Controls.Add(this.cboCredential);
            this.pnlMain.Controls.Add(this.btnShare);
            this.pnlMain.Controls.Add(this.btnCredChange);
            this.pnlMain.Controls.Add(this.btnImport);
            this.pnlMain.Location = new System.Drawing.Point(14, 57);
            this.pnlMain.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(725, 626);
            this.pnlMain.TabIndex = 2;
            // 
            // ConfigForm
            // 
            this.AcceptButton = this.OKBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(122)))), ((int)(((byte)(140)))));
            this.BackgroundImage = global::NetDevMonitor.Properties.Resources.background_settings;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(754, 718);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlTitle);
            this.Controls.Add(this.helpBtn);
            this.Controls.Add(this.aboutBtn);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.CancelBtn);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(760, 658);
            this.Name = "ConfigForm";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Fabrikam Network Device Monitor Settings";
            this.Load += new System.EventHandler(this.ConfigFrm_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.ConfigFrm_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfigFrm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.pnlWindowOpacity.ResumeLayout(false);
            this.pnlWindowOpacity.PerformLayout();
            this.pnlTitle.ResumeLayout(false);
            this.pnlTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHeader)).EndInit();
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.pnlDisplaySettings.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.ComboBox cboHost;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel pnlWindowOpacity;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cboCredential;
        private System.Windows.Forms.Button btnCredChange;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnShare;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnLoadMonitor;
        private System.Windows.Forms.Button btnExportToFile;
        private NetDevMonitor.CustomPollerWizard.DefineCustomPoller defineCustomPoller1;
        private NetDevMonitor.UIControls.ThresholdEditor thresholdEditor;
        private System.Windows.Forms.Button btnBrowseMib;
        private System.Windows.Forms.Panel pnlSep1;
        private System.Windows.Forms.Label lblSectionMonitor;
        private System.Windows.Forms.Panel pnlSep2;
        private System.Windows.Forms.Label lblSectionCredentials;
        private System.Windows.Forms.Label lblSectionSettings;
        private System.Windows.Forms.Panel pnlSep4;
        private System.Windows.Forms.Label lblSecThresholds;
        private System.Windows.Forms.Panel pnlSep3;
        private System.Windows.Forms.Panel pnlDisplaySettings;
        private System.Windows.Forms.Panel pnlTitle;
        private System.Windows.Forms.PictureBox picLogo;
        private System.Windows.Forms.PictureBox picHeader;
        private DoubleBufferPanel pnlMain;
    }
}
