/*
 * Hosts the main window of a tray widget that polls one network device over SNMP and shows the
 * results. On load it either runs first-time setup or reloads the saved device list, credentials
 * and settings, then creates an SnmpPoller whose results and errors come back through OnSnmpReady
 * and OnPollerError. Those callbacks toggle a loading panel, an error panel and the query panels
 * inside a scrollable content area, and each change re-runs AutoSizeForm and UpdateGlobalStatus so
 * the window height, header image and tray icon follow. Stopping the poller before the settings
 * dialog and restarting it afterwards, plus the _pendingStop flag, keep polling and shutdown
 * consistent while modal dialogs are open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Microsoft.Win32;

namespace NetDevMonitor
{
    internal class MainForm : FreeToolForm
    {
        private IContainer components;
        private NotifyIcon notifyIcon1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem exitToolStripMenuItem;
        private Label addrLabel;
        private PictureBox globalstatusPic;
        private DoubleBufferPanel maincontentPanel;
        private DoubleBufferPanel maincontentWrapper;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem restoreMenuItem;
        private ErrorProvider exerrorProvider;
        private DoubleBufferPanel headerPanel;
        private FreeToolImageButton minimizeButton;
        private FreeToolImageButton settingsButton;
        private FreeToolImageButton closeButton;
        private FreeToolImageButton helpButton;
        private DoubleBufferPanel footerPanel;
        private FreeToolImageButton mktButton;
        private Infragistics.Win.UltraWinScrollBar.UltraScrollBar ultraScrollBar;
        private DoubleBufferPanel errorPanel;
        private Label errorLabel;
        private PictureBox errorImage;
        private DoubleBufferPanel loadingPanel;
        private Label loadingLabel;
        private PictureBox loadingImage;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripMenuItem topMosttoolStripMenuItem;
        private ToolStripMenuItem minimizeOnStartToolStripMenuItem;
        private ToolStripMenuItem startupMenuItem;
        private FreeToolImageButton upsellOrionButton;
        /// <summary>
        /// Created in mainFrm_Load, so it stays null until the form has loaded; the handlers that
        /// stop it check for null first.
        /// </summary>
        private SnmpPoller poller;
        /// <summary>
        /// Every query panel docked in the content area; HidePanels, ShowPanels, ResetHost and
        /// UpdateGlobalStatus all walk this list.
        /// </summary>
        private List<UIControls.BasePanelType> _queryTypes;
        /// <summary>
        /// The single panel that receives result rows; it is also the only entry placed in
        /// _queryTypes.
        /// </summary>
        private UIControls.NdpPanelType _ndpQuery;

        /// <summary>
        /// Maps a result key to the row already shown for it, so a poll with the same key set
        /// updates rows in place instead of recreating them.
        /// </summary>
        private Dictionary<string, UIControls.QueryDisplayItem> _queryDisplayMap = new Dictionary<string, UIControls.QueryDisplayItem>();
        /// <summary>
        /// Written on a thread-pool thread by ResolveServerName while the blocking reverse lookup
        /// runs.
        /// </summary>
        private IAsyncResult _dnsAsyncResult;
        /// <summary>
        /// Set when Exit is chosen while a modal dialog may be open; the dialog-showing handlers
        /// check it after their dialog returns and then exit.
        /// </summary>
        private bool _pendingStop;
        /// <summary>
        /// While true, mainFrm_VisibleChanged forces the form hidden again; only the restore path
        /// and first-run setup clear it.
        /// </summary>
        private bool stayHidden;

        /// <summary>
        /// Disposes the designer container, which owns the tray icon, its context menu and the
        /// error provider, before the base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    
        /// <summary>
        /// Builds the control tree: a wrapper holding the content panel (header, error and loading
        /// panels docked to the top) and a right-docked scroll bar, the four title buttons, a
        /// footer with a logo area, and a tray icon whose context menu carries the options items.
        /// Layout is suspended and ISupportInitialize begun on every container first and resumed
        /// only after all properties are set, so no control lays out half-configured. The startup
        /// item's check mark starts from the saved WinStartup setting.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			NetDevMonitor.settings settings1 = new NetDevMonitor.settings();
			Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.restoreMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.topMosttoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.minimizeOnStartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.startupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exerrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.maincontentPanel = new DoubleBufferPanel();
			this.loadingPanel = new DoubleBufferPanel();
			this.loadingLabel = new System.Windows.Forms.Label();
			this.loadingImage = new System.Windows.Forms.PictureBox();
			this.errorPanel = new DoubleBufferPanel();
			this.errorLabel = new System.Windows.Forms.Label();
			this.errorImage = new System.Windows.Forms.PictureBox();
			this.headerPanel = new DoubleBufferPanel();
			this.upsellOrionButton = new FreeToolImageButton();
			this.addrLabel = new System.Windows.Forms.Label();
			this.globalstatusPic = new System.Windows.Forms.PictureBox();
			this.maincontentWrapper = new DoubleBufferPanel();
			this.ultraScrollBar = new Infragistics.Win.UltraWinScrollBar.UltraScrollBar();
			this.settingsButton = new FreeToolImageButton();
			this.minimizeButton = new FreeToolImageButton();
			this.closeButton = new FreeToolImageButton();
			this.helpButton = new FreeToolImageButton();
			this.footerPanel = new DoubleBufferPanel();
			this.mktButton = new FreeToolImageButton();
			this.contextMenuStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.exerrorProvider)).BeginInit();
			this.maincontentPanel.SuspendLayout();
			this.loadingPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.loadingImage)).BeginInit();
			this.errorPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorImage)).BeginInit();
			this.headerPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.upsellOrionButton)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.globalstatusPic)).BeginInit();
			this.maincontentWrapper.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraScrollBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.settingsButton)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.minimizeButton)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.closeButton)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.helpButton)).BeginInit();
			this.footerPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mktButton)).BeginInit();
			this.SuspendLayout();
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = "Fabrikam Network Device Monitor";
			this.notifyIcon1.Visible = true;
			this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.restoreMenuItem,
            this.toolStripSeparator1,
            this.optionsToolStripMenuItem,
            this.toolStripMenuItem1,
            this.aboutToolStripMenuItem,
            this.toolStripMenuItem3,
            this.exitToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(320, 126);
			// 
			// restoreMenuItem
			// 
			this.restoreMenuItem.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.restoreMenuItem.Name = "restoreMenuItem";
			this.restoreMenuItem.Size = new System.Drawing.Size(319, 22);
			this.restoreMenuItem.Text = "Show Fabrikam Network Device Monitor";
			this.restoreMenuItem.Click += new System.EventHandler(this.restoreMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(316, 6);
			// 
			// optionsToolStripMenuItem
			// 
			this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.topMosttoolStripMenuItem,
            this.minimizeOnStartToolStripMenuItem,
            this.startupMenuItem});
			this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
			this.optionsToolStripMenuItem.Size = new System.Drawing.Size(319, 22);
			this.optionsToolStripMenuItem.Text = "&Options";
			// 
			// topMosttoolStripMenuItem
			// 
			this.topMosttoolStripMenuItem.Checked = true;
			this.topMosttoolStripMenuItem.CheckOnClick = true;
			this.topMosttoolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.topMosttoolStripMenuItem.Name = "topMosttoolStripMenuItem";
			this.topMosttoolStripMenuItem.Size = new System.Drawing.Size(218, 22);
			this.topMosttoolStripMenuItem.Text = "&Always on Top";
			this.topMosttoolStripMenuItem.CheckedChanged += new System.EventHandler(this.topMosttoolStripMenuItem_CheckedChanged);
			// 
			// minimizeOnStartToolStripMenuItem
			// 
			this.minimizeOnStartToolStripMenuItem.Checked = true;
			this.minimizeOnStartToolStripMenuItem.CheckOnClick = true;
			this.minimizeOnStartToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.minimizeOnStartToolStripMenuItem.Name = "minimizeOnStartToolStripMenuItem";
			this.minimizeOnStartToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
			this.minimizeOnStartToolStripMenuItem.Text = "&Minimize on Start";
			this.minimizeOnStartToolStripMenuItem.CheckedChanged += new System.EventHandler(this.minimizeOnStartToolStripMenuItem_CheckedChanged);
			// 
			// startupMenuItem
			// 
			this.startupMenuItem.Checked = global::NetDevMonitor.settings.Default.WinStartup;
			this.startupMenuItem.CheckOnClick = true;
			this.startupMenuItem.Name = "startupMenuItem";
			this.startupMenuItem.Size = new System.Drawing.Size(218, 22);
			this.startupMenuItem.Text = "Start When Windows Starts";
			this.startupMenuItem.CheckedChanged += new System.EventHandler(this.startupMenuItem_CheckedChanged);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(319, 22);
			this.toolStripMenuItem1.Text = "Edit configuration settings …";
			this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(319, 22);
			this.aboutToolStripMenuItem.Text = "About Fabrikam Network Device Monitor...";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(316, 6);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(319, 22);
			this.exitToolStripMenuItem.Text = "&Exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// exerrorProvider
			// 
			this.exerrorProvider.ContainerControl = this;
			// 
			// maincontentPanel
			// 
			this.maincontentPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.maincontentPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(171)))), ((int)(((byte)(209)))));
			this.maincontentPanel.BackgroundImage = global::NetDevMonitor.Properties.Resources.inner_background_middle;
			this.maincontentPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.maincontentPanel.Controls.Add(this.loadingPanel);
			this.maincontentPanel.Controls.Add(this.errorPanel);
			this.maincontentPanel.Controls.Add(this.headerPanel);
			this.maincontentPanel.Location = new System.Drawing.Point(0, 0);
			this.maincontentPanel.Margin = new System.Windows.Forms.Padding(0);
			this.maincontentPanel.Name = "maincontentPanel";
			this.maincontentPanel.Size = new System.Drawing.Size(494, 271);
			this.maincontentPanel.TabIndex = 56;
			// 
			// loadingPanel
			// 
			this.loadingPanel.BackColor = System.Drawing.Color.Transparent;
			this.loadingPanel.Controls.Add(this.loadingLabel);
			this.loadingPanel.Controls.Add(this.loadingImage);
			this.loadingPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.loadingPanel.Location = new System.Drawing.Point(0, 109);
			this.loadingPanel.Name = "loadingPanel";
			this.loadingPanel.Padding = new System.Windows.Forms.Padding(8, 13, 8, 8);
			this.loadingPanel.Size = new System.Drawing.Size(494, 56);
			this.loadingPanel.TabIndex = 91;
			this.loadingPanel.Visible = false;
			this.loadingPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.infoPanel_Paint);
			// 
			// loadingLabel
			// 
			this.loadingLabel.BackColor = System.Drawing.Color.Transparent;
			this.loadingLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.loadingLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.loadingLabel.Location = new System.Drawing.Point(44, 24);
			this.loadingLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.loadingLabel.Name = "loadingLabel";
			this.loadingLabel.Size = new System.Drawing.Size(421, 13);
			this.loadingLabel.TabIndex = 90;
			this.loadingLabel.Text = "Loading...";
			// 
			// loadingImage
			// 
			this.loadingImage.Dock = System.Windows.Forms.DockStyle.Left;
			this.loadingImage.Image = global::NetDevMonitor.Properties.Resources.loading;
			this.loadingImage.Location = new System.Drawing.Point(8, 13);
			this.loadingImage.Name = "loadingImage";
			this.loadingImage.Size = new System.Drawing.Size(30, 35);
			this.loadingImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.loadingImage.TabIndex = 91;
			this.loadingImage.TabStop = false;
			// 
			// errorPanel
			// 
			this.errorPanel.BackColor = System.Drawing.Color.Transparent;
			this.errorPanel.Controls.Add(this.errorLabel);
			this.errorPanel.Controls.Add(this.errorImage);
			this.errorPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.errorPanel.Location = new System.Drawing.Point(0, 46);
			this.errorPanel.Name = "errorPanel";
			this.errorPanel.Padding = new System.Windows.Forms.Padding(8, 13, 8, 8);
			this.errorPanel.Size = new System.Drawing.Size(494, 63);
			this.errorPanel.TabIndex = 90;
			this.errorPanel.Visible = false;
			this.errorPanel.VisibleChanged += new System.EventHandler(this.errorPanel_VisibleChanged);
			this.errorPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.infoPanel_Paint);
			// 
			// errorLabel
			// 
			this.errorLabel.BackColor = System.Drawing.Color.Transparent;
			this.errorLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.errorLabel.Location = new System.Drawing.Point(34, 16);
			this.errorLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.errorLabel.Name = "errorLabel";
			this.errorLabel.Size = new System.Drawing.Size(431, 39);
			this.errorLabel.TabIndex = 90;
			this.errorLabel.Text = "Error";
			this.errorLabel.TextChanged += new System.EventHandler(this.errorLabel_TextChanged);
			// 
			// errorImage
			// 
			this.errorImage.Dock = System.Windows.Forms.DockStyle.Left;
			this.errorImage.Image = global::NetDevMonitor.Properties.Resources.error;
			this.errorImage.Location = new System.Drawing.Point(8, 13);
			this.errorImage.Name = "errorImage";
			this.errorImage.Size = new System.Drawing.Size(20, 42);
			this.errorImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.errorImage.TabIndex = 91;
			this.errorImage.TabStop = false;
			// 
			// headerPanel
			// 
			this.headerPanel.BackColor = System.Drawing.Color.Transparent;
			this.headerPanel.Controls.Add(this.upsellOrionButton);
			this.headerPanel.Controls.Add(this.addrLabel);
			this.headerPanel.Controls.Add(this.globalstatusPic);
			this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.headerPanel.Location = new System.Drawing.Point(0, 0);
			this.headerPanel.Name = "headerPanel";
			this.headerPanel.Size = new System.Drawing.Size(494, 46);
			this.headerPanel.TabIndex = 88;
			// 
			// upsellOrionButton
			// 
			this.upsellOrionButton.BackColor = System.Drawing.Color.Transparent;
			this.upsellOrionButton.Dock = System.Windows.Forms.DockStyle.Right;
			this.upsellOrionButton.HoverImage = global::NetDevMonitor.Properties.Resources.button_more_devices_mo;
			this.upsellOrionButton.Image = global::NetDevMonitor.Properties.Resources.button_more_devices;
			this.upsellOrionButton.Location = new System.Drawing.Point(352, 0);
			this.upsellOrionButton.Name = "upsellOrionButton";
			this.upsellOrionButton.NormalImage = global::NetDevMonitor.Properties.Resources.button_more_devices;
			this.upsellOrionButton.Size = new System.Drawing.Size(142, 46);
			this.upsellOrionButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.upsellOrionButton.TabIndex = 83;
			this.upsellOrionButton.TabStop = false;
			this.upsellOrionButton.Click += new System.EventHandler(this.upsellOrionButton_Click);
			// 
			// addrLabel
			// 
			this.addrLabel.AutoEllipsis = true;
			this.addrLabel.BackColor = System.Drawing.Color.Transparent;
			settings1.DeviceAddress = "";
			settings1.DeviceMruMax = 20;
			settings1.DeviceName = "";
			settings1.Initialized = false;
			settings1.Ndp_Credential_Name = "";
			settings1.NdpName = "";
			settings1.PollingFreqSeconds = 30;
			settings1.SettingsKey = "";
			settings1.ShowAdvancedSettings = false;
			settings1.SnmpRetries = 2;
			settings1.SnmpTimeout = System.TimeSpan.Parse("00:00:02");
			settings1.StartInSystray = false;
			settings1.Threshold_Critical = 500;
			settings1.Threshold_Warn = 250;
			settings1.ThwackPasswordEnc = "";
			settings1.ThwackUsername = "";
			settings1.TopMost = false;
			settings1.Transparency = 100;
			settings1.TransparencyOn = false;
			settings1.WinStartup = false;
			this.addrLabel.DataBindings.Add(new System.Windows.Forms.Binding("Text", settings1, "DeviceName", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.addrLabel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.addrLabel.ForeColor = System.Drawing.Color.WhiteSmoke;
			this.addrLabel.Location = new System.Drawing.Point(30, 5);
			this.addrLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.addrLabel.Name = "addrLabel";
			this.addrLabel.Size = new System.Drawing.Size(192, 35);
			this.addrLabel.TabIndex = 60;
			this.addrLabel.Text = settings1.DeviceName;
			this.addrLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// globalstatusPic
			// 
			this.globalstatusPic.BackColor = System.Drawing.Color.Transparent;
			this.globalstatusPic.Dock = System.Windows.Forms.DockStyle.Left;
			this.globalstatusPic.Image = global::NetDevMonitor.Properties.Resources.gray_32x32;
			this.globalstatusPic.Location = new System.Drawing.Point(0, 0);
			this.globalstatusPic.Name = "globalstatusPic";
			this.globalstatusPic.Size = new System.Drawing.Size(25, 46);
			this.globalstatusPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.globalstatusPic.TabIndex = 82;
			this.globalstatusPic.TabStop = false;
			// 
			// maincontentWrapper
			// 
			this.maincontentWrapper.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right;
			this.maincontentWrapper.Controls.Add(this.maincontentPanel);
			this.maincontentWrapper.Controls.Add(this.ultraScrollBar);
			this.maincontentWrapper.Location = new System.Drawing.Point(9, 33);
			this.maincontentWrapper.Name = "maincontentWrapper";
			this.maincontentWrapper.Size = new System.Drawing.Size(510, 271);
			this.maincontentWrapper.TabIndex = 77;
			// 
			// ultraScrollBar
			// 
			this.ultraScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
			this.ultraScrollBar.Location = new System.Drawing.Point(494, 0);
			this.ultraScrollBar.Name = "ultraScrollBar";
			this.ultraScrollBar.NonAutoSize = new System.Drawing.Size(80, 16);
			this.ultraScrollBar.ScrollBarInfo.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
			this.ultraScrollBar.ScrollBarInfo.Enabled = true;
			this.ultraScrollBar.ScrollBarInfo.Orientation = System.Windows.Forms.Orientation.Vertical;
			appearance1.ImageBackground = global::NetDevMonitor.Properties.Resources.scroll_full;
			scrollBarLook1.Appearance = appearance1;
			this.ultraScrollBar.ScrollBarInfo.ScrollBarLook = scrollBarLook1;
			this.ultraScrollBar.ScrollBarInfo.SetFocusOnClick = true;
			this.ultraScrollBar.Size = new System.Drawing.Size(16, 271);
			this.ultraScrollBar.TabIndex = 81;
			this.ultraScrollBar.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.ultraScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.ultraScrollBar_Scroll);
			// 
			// settingsButton
			// 
			this.settingsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.settingsButton.HoverImage = global::NetDevMonitor.Properties.Resources.title_buttons_settings_mo;
			this.settingsButton.Image = global::NetDevMonitor.Properties.Resources.title_buttons_settings;
			this.settingsButton.Location = new System.Drawing.Point(468, 1);
			this.settingsButton.Name = "settingsButton";
			this.settingsButton.NormalImage = global::NetDevMonitor.Properties.Resources.title_buttons_settings;
			this.settingsButton.Size = new System.Drawing.Size(16, 16);
			this.settingsButton.TabIndex = 73;
			this.settingsButton.TabStop = false;
			this.settingsButton.Click += new System.EventHandler(this.settingsButton_Click);
			// 
			// minimizeButton
			// 
			this.minimizeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.minimizeButton.HoverImage = global::NetDevMonitor.Properties.Resources.title_buttons_min_mo;
			this.minimizeButton.Image = global::NetDevMonitor.Properties.Resources.title_buttons_min;
			this.minimizeButton.Location = new System.Drawing.Point(487, 1);
			this.minimizeButton.Name = "minimizeButton";
			this.minimizeButton.NormalImage = global::NetDevMonitor.Properties.Resources.title_buttons_min;
			this.minimizeButton.Size = new System.Drawing.Size(16, 16);
			this.minimizeButton.TabIndex = 74;
			this.minimizeButton.TabStop = false;
			this.minimizeButton.Click += new System.EventHandler(this.minimizeButton_Click);
			// 
			// closeButton
			// 
			this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.closeButton.HoverImage = global::NetDevMonitor.Properties.Resources.title_buttons_close_mo;
			this.closeButton.Image = global::NetDevMonitor.Properties.Resources.title_buttons_close;
			this.closeButton.Location = new System.Drawing.Point(505, 1);
			this.closeButton.Name = "closeButton";
			this.closeButton.NormalImage = global::NetDevMonitor.Properties.Resources.title_buttons_close;
			this.closeButton.Size = new System.Drawing.Size(16, 16);
			this.closeButton.TabIndex = 75;
			this.closeButton.TabStop = false;
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// helpButton
			// 
			this.helpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.helpButton.HoverImage = global::NetDevMonitor.Properties.Resources.title_buttons_help_mo;
			this.helpButton.Image = global::NetDevMonitor.Properties.Resources.title_buttons_help;
			this.helpButton.Location = new System.Drawing.Point(449, 1);
			this.helpButton.Name = "helpButton";
			this.helpButton.NormalImage = global::NetDevMonitor.Properties.Resources.title_buttons_help;
			this.helpButton.Size = new System.Drawing.Size(16, 16);
			this.helpButton.TabIndex = 76;
			this.helpButton.TabStop = false;
			this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
			// 
			// footerPanel
			// 
			this.footerPanel.BackColor = System.Drawing.Color.Transparent;
			this.footerPanel.Controls.Add(this.mktButton);
			this.footerPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.footerPanel.Location = new System.Drawing.Point(0, 305);
			this.footerPanel.Name = "footerPanel";
			this.footerPanel.Padding = new System.Windows.Forms.Padding(0, 4, 9, 0);
			this.footerPanel.Size = new System.Drawing.Size(527, 38);
			this.footerPanel.TabIndex = 78;
			this.footerPanel.MouseLeave += new System.EventHandler(this.footerPanel_MouseLeave);
			this.footerPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.footerPanel_Paint);
			this.footerPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.footerPanel_MouseMove);
			this.footerPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.footerPanel_MouseClick);
			// 
			// mktButton
			// 
			this.mktButton.BackColor = System.Drawing.Color.Transparent;
			this.mktButton.Dock = System.Windows.Forms.DockStyle.Left;
			this.mktButton.HoverImage = global::NetDevMonitor.Properties.Resources.btn_mrkt_moreTool_mo;
			this.mktButton.Image = global::NetDevMonitor.Properties.Resources.btn_mrkt_moreTool;
			this.mktButton.Location = new System.Drawing.Point(0, 4);
			this.mktButton.Name = "mktButton";
			this.mktButton.NormalImage = global::NetDevMonitor.Properties.Resources.btn_mrkt_moreTool;
			this.mktButton.Size = new System.Drawing.Size(218, 34);
			this.mktButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.mktButton.TabIndex = 80;
			this.mktButton.TabStop = false;
			this.mktButton.Click += new System.EventHandler(this.mktButton_Click);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ClientSize = new System.Drawing.Size(527, 343);
			this.Controls.Add(this.footerPanel);
			this.Controls.Add(this.maincontentWrapper);
			this.Controls.Add(this.helpButton);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.minimizeButton);
			this.Controls.Add(this.settingsButton);
			this.DoubleBuffered = true;
			this.ForeColor = System.Drawing.Color.WhiteSmoke;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MainForm";
			this.Opacity = 0.85;
			this.Text = "Fabrikam Network Device Monitor";
			this.Load += new System.EventHandler(this.mainFrm_Load);
			this.VisibleChanged += new System.EventHandler(this.mainFrm_VisibleChanged);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.contextMenuStrip1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.exerrorProvider)).EndInit();
			this.maincontentPanel.ResumeLayout(false);
			this.loadingPanel.ResumeLayout(false);
			this.loadingPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.loadingImage)).EndInit();
			this.errorPanel.ResumeLayout(false);
			this.errorPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorImage)).EndInit();
			this.headerPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.upsellOrionButton)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.globalstatusPic)).EndInit();
			this.maincontentWrapper.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraScrollBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.settingsButton)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.minimizeButton)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.closeButton)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.helpButton)).EndInit();
			this.footerPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mktButton)).EndInit();
			this.ResumeLayout(false);

		}

        private object collectorLock = new object();


        /// <summary>
        /// A saved start-in-tray setting hides the form before it is first shown and sets
        /// stayHidden, because a later Show would otherwise make it visible again.
        /// </summary>
        public MainForm()
        {
            Application.EnableVisualStyles();
            InitializeComponent();            
            if (settings.Default.StartInSystray)
            {
                this.Visible = false;
                this.Hide();
                stayHidden = true;
            }
            
            // Each panel is docked to the top and brought to the front, which places it after the
            // header, error and loading panels in the vertical stack.
            _queryTypes = new List<NetDevMonitor.UIControls.BasePanelType>();
            _queryTypes.Add(_ndpQuery = new UIControls.NdpPanelType());

            maincontentPanel.SuspendLayout();
            foreach (var type in _queryTypes)
            {
                maincontentPanel.Controls.Add(type);
                type.Dock = DockStyle.Top;
                // Expanding, resizing or changing status in any panel re-runs the form sizing or
                // the overall status.
                type.ExpandedChanged += new EventHandler(Panel_ExpandedChanged);
                type.SizeChanged += new EventHandler(Panel_SizeChanged);
                type.StatusChanged += new EventHandler(Panel_StatusChanged);
                type.BringToFront();
            }
            maincontentPanel.ResumeLayout();
        }

        /// <summary>
        /// Compares two key collections as sets, ignoring order and duplicates; two empty
        /// collections match. Each list is scanned once per key, so the cost grows with the product
        /// of the two sizes.
        /// </summary>
        private bool KeySetsMatch(IEnumerable<string> set1, IEnumerable<string> set2)
        {
            List<string> s1 = new List<string>(set1);
            List<string> s2 = new List<string>(set2);

            foreach(var key in s1)
                if (!s2.Contains(key))
                    return false;

            foreach(var key in s2)
                if (!s1.Contains(key))
                    return false;
            
            return true;
        }

        /// <summary>
        /// Callback for a completed poll. It clears the error and loading panels, then turns each
        /// result entry into a display row, reusing existing rows when the key set is unchanged.
        /// Any exception is written to the debug log and swallowed, so one bad sample does not stop
        /// later polls.
        /// </summary>
        private void OnSnmpReady(SnmpPollingContext context)
        {
            try
            {
                ClearError();
                ClearLoading();

                string logMessage = "";
                DateTime dt = context.SampleTime;
                logMessage = dt.ToShortDateString() + " " + dt.ToShortTimeString() + "\r\n";

                // A context without a device profile only clears the error and loading panels and
                // leaves the current rows untouched.
                if (context.NdpRequest == null || context.NdpRequest.NDP == null)
                    return;

                _ndpQuery.Title = context.NdpRequest.NDP.UniqueName;
                ShowPanels();

                // A non-blank error replaces all results with a single "Error" entry so it appears
                // as an item. Because the key set differs from a normal poll, the items are rebuilt
                // below, and again on the next successful poll.
                if(context.NdpRequest.ErrorMessage != null && context.NdpRequest.ErrorMessage.Trim().Length > 0) {
                    context.NdpRequest.Results.Clear();
                    context.NdpRequest.Results["Error"] = new SnmpEntry(context.NdpRequest.NDP.MIB, context.NdpRequest.ErrorMessage);
                }

                // Any added or removed key rebuilds every row. For example, if the rows were keyed
                // {CPU, Memory} and this poll holds only {Error}, the sets differ, the panel is
                // reset and the map emptied, and the loop below adds a single Error row.
                if (!KeySetsMatch(_queryDisplayMap.Keys, context.NdpRequest.Results.Keys))
                {
                    _ndpQuery.Reset();
                    _queryDisplayMap.Clear();
                }

                UIControls.QueryDisplayItem display;
                Dictionary<string, UIControls.QueryDisplayItem> stillValid = new Dictionary<string, UIControls.QueryDisplayItem>();

                foreach (var item in context.NdpRequest.Results)
                {
                    stillValid[item.Key] = null;
                    logMessage += item.Key + " for " + settings.Default.DeviceName + " returned "
                        + item.Value.FormattedValue + "\r\n";

                    // A known key only refreshes its row with the new sample; an unseen key
                    // creates a row, records it in the map and shows the panel.
                    if (_queryDisplayMap.TryGetValue(item.Key, out display))
                    {
                        display.UpdateQuery(context, item.Value);
                    }
                    else
                    {
                        display = new UIControls.QueryDisplayItem(context, item.Value);

                        if (display != null)
                        {
                            _queryDisplayMap[item.Key] = display;
                            _ndpQuery.Add(display);
                            _ndpQuery.Visible = true;
                        }
                    }
                }

                // The overall status is recomputed only after every row has its new value, since
                // it reads the panels' statuses.
                UpdateGlobalStatus();
                AutoSizeForm();
            }
            catch (Exception ex)
            {
                CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Shows the loading panel and hides the query panels inside one layout suspension, so the
        /// content area is resized once.
        /// </summary>
        private void ShowLoading()
        {
            maincontentPanel.SuspendLayout();
            loadingPanel.Visible = true;
            HidePanels();
            UpdateGlobalStatus();
            maincontentPanel.ResumeLayout();
        }

        private void ClearLoading()
        {
            loadingPanel.Visible = false;
        }

        /// <summary>
        /// Callback for a poller failure. The label text is set first, which resizes the error
        /// panel through errorLabel_TextChanged, before the panel becomes visible and triggers
        /// AutoSizeForm.
        /// </summary>
        private void OnPollerError(Exception ex)
        {
            maincontentPanel.SuspendLayout();

            errorLabel.Text = ex.Message;



            errorPanel.Visible = true;
            // The error panel is already visible here, which is what makes UpdateGlobalStatus
            // report Critical.
            UpdateGlobalStatus();
            HidePanels();
            ClearLoading();
            AutoSizeForm();
            maincontentPanel.ResumeLayout();
        }

        private void HidePanels()
        {
            foreach (var type in _queryTypes)
            {
                type.Visible = false;
            }
            AutoSizeForm();
        }

        private void ShowPanels()
        {
            foreach (var type in _queryTypes)
            {
                type.Visible = true;
            }
            AutoSizeForm();
        }

        private void ClearError()
        {
            maincontentPanel.SuspendLayout();
            errorPanel.Visible = false;
            maincontentPanel.ResumeLayout();
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            LaunchConfigDlg();
        }

        /// <summary>
        /// Opens the configuration dialog only when none is open; otherwise the existing one is
        /// brought to the front. Polling is stopped while the dialog is up, so the settings it
        /// edits are not in use by a running poll.
        /// </summary>
        private void LaunchConfigDlg()
        {
            if (Application.OpenForms["ConfigForm"] == null)
            {
                if (poller != null)
                    poller.Stop(true);
                
                using (ConfigForm dlg = new ConfigForm(this))
                {
                    // OK applies the new transparency and menu checks and restarts polling against
                    // the possibly new device through ResetHost. Cancel just resumes the old
                    // poller, unless Exit was chosen meanwhile.
                    if (DialogResult.OK == dlg.ShowDialog())
                    {
                        SetMainfrmBackground();
                        SetupContextMenuOptions();
                        ResetHost();
                    }
                    else if (!_pendingStop && poller != null)
                    {
                        poller.Start();
                    }
                }
                // The exit handler cancels open dialogs instead of exiting, so the deferred exit
                // happens here once this dialog has returned.
                if (_pendingStop)
                    Application.Exit();
            }
            else
            {
                Application.OpenForms["ConfigForm"].BringToFront();
            }
        }

        /// <summary>
        /// Setting Checked from code raises each item's CheckedChanged handler, which saves the
        /// settings again or reapplies the Run entry.
        /// </summary>
        private void SetupContextMenuOptions()
        {
            topMosttoolStripMenuItem.Checked = settings.Default.TopMost;
            startupMenuItem.Checked = GetWinStartupState();
            minimizeOnStartToolStripMenuItem.Checked = settings.Default.StartInSystray;  
        }

        /// <summary>
        /// Restarts monitoring from a clean state: stops the poller, resets every panel, forgets
        /// the row map and shows the loading panel until the first result arrives.
        /// </summary>
        private void ResetHost()
        {
            SetAddrLabel(settings.Default.DeviceName);

            
            if (poller != null) poller.Stop(true);
            
            foreach (var type in _queryTypes)
                type.Reset();

            ClearError();
            ShowLoading();

            _queryDisplayMap.Clear();
            StartPolling();

        }

        private void minimizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            notifyIcon1.Visible = true;
            this.Hide();
        }

        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            restoreMenuItem_Click(sender, e);
        }

        /// <summary>
        /// First-time setup runs when the Initialized setting is false, or when the device name is
        /// blank and does not parse as an address.
        /// </summary>
        private void mainFrm_Load(object sender, EventArgs e)
        {
            IPAddress currentAddress = null;
            IPAddress.TryParse(settings.Default.DeviceName, out currentAddress);

            CurrentConfig.Instance.IPAddress = currentAddress;

            bool refreshConfig = settings.Default.Initialized == false ||
                (currentAddress == null &&
                (settings.Default.DeviceName == null || settings.Default.DeviceName.Trim().Length == 0));

            if (refreshConfig)
            {
                notifyIcon1.Visible = false;

                // write existing NDPs to file and reload
                Directory.CreateDirectory(Path.GetDirectoryName(CurrentConfig.Instance.SavedNDPsFileNameAndLocation));
                // Overwrites the saved device-profile file with the bundled default set before
                // both lists are reloaded from disk.
                File.WriteAllBytes(CurrentConfig.Instance.SavedNDPsFileNameAndLocation, Properties.Resources.DefaultMonitors);
                CurrentConfig.Instance.LoadDeviceMru();
                CurrentConfig.Instance.LoadKnownNDPs();

                using (GettingStartedForm gettingStarted = new GettingStartedForm())
                    gettingStarted.ShowDialog();

                stayHidden = false;
                notifyIcon1.Visible = true;
                this.Show();

                // The getting-started dialog is expected to set Initialized; if it is still false
                // the setup was abandoned and the app exits.
                if (settings.Default.Initialized == false)
                {
                    Application.Exit(); // if config cancel at first run 
                    return;
                }
            }
            else
            {
                // Any failure while loading the profiles, the credential file or the named profile
                // marks the settings uninitialized and exits, so the next start goes through
                // first-time setup.
                try
                {
                    CurrentConfig.Instance.LoadDeviceMru();
                    CurrentConfig.Instance.LoadKnownNDPs();
                    SnmpCredManager.Deserialize();

                    settings.Default.Reload();                    
                    CurrentConfig.Instance.SnmpCredential = SnmpCredManager.GetCredentialByName(settings.Default.Ndp_Credential_Name);
                    // The indexer lookup by saved profile name throws when that name is not in the
                    // loaded set, which lands in the catch below.
                    CurrentConfig.Instance.NDP = CurrentConfig.Instance.NDPs[settings.Default.NdpName];
                }
                catch
                {
                    settings.Default.Initialized = false;
                    settings.Default.Save();
                    Application.Exit();
                    return;
                }
            }

            SetAddrLabel(settings.Default.DeviceName);
            
            CurrentConfig.Instance.DeviceName = settings.Default.DeviceName;

            // The poller reports back only through the two delegates; it is created after the
            // configuration is loaded and before StartPolling needs it.
            poller   = new SnmpPoller(this, new SnmpResultsReady(OnSnmpReady), new SnmpError(OnPollerError));

            SetupContextMenuOptions();
            if (topMosttoolStripMenuItem.Checked)
            {
                TopMost = true;
            }

            SetMainfrmBackground();    
            
            StartPolling();

            AutoSizeForm();
        }
        
        /// <summary>
        /// Shows the trimmed name at once and hands the reverse lookup to a thread-pool thread, so
        /// the UI is not blocked by DNS.
        /// </summary>
        private void SetAddrLabel(string input)
        {
            string tmp = input.Trim();
 
            addrLabel.Text = tmp;
            // if enter ip address, resolve dns name and display
            System.Threading.ThreadPool.QueueUserWorkItem(ResolveServerName, tmp);
        }

        /// <summary>
        /// Runs on a thread-pool thread. An address input is replaced by "host name - [address]"
        /// when reverse lookup returns a host name; any other non-empty input is sent back
        /// unchanged. Empty input returns without touching the label, which already shows it.
        /// </summary>
        private void ResolveServerName(object state)
        {
            string target = state as string;

            if (string.IsNullOrEmpty(target)) return;


            target = target.Trim();

            IPAddress curAddress;
            if (IPAddress.TryParse(target, out curAddress))
            {
                _dnsAsyncResult = DnsHelperWrapper.BeginGetHostEntry(curAddress, null, null);

                // This is a blocking call
                IPHostEntry result = DnsHelperWrapper.EndGetHostEntry(_dnsAsyncResult);

                if (result != null && result.HostName != null)
                {
                    target = string.Format("{0} - [{1}]", result.HostName, curAddress.ToString());
                }

            }
            // BeginInvoke queues the label update onto the UI thread, since controls may only be
            // changed from the thread that created them.
            BeginInvoke((UpdateControlWithStringDelegate)MarshallProcessedServerNameToAddressLabel, new object[] { target });

        }

        private delegate void UpdateControlWithStringDelegate(string name);

        private void MarshallProcessedServerNameToAddressLabel(string name)
        {
            this.addrLabel.Text = name;
        }

        /// <summary>
        /// Always stops and restarts the poller, so calling it while polling is already running
        /// begins a fresh cycle.
        /// </summary>
        private void StartPolling()
        {
            ClearError();
            ShowLoading();
            if (poller != null) poller.Stop(true);
            poller.Start();
        }

        /// <summary>
        /// Stops polling, then either exits at once or, when modal dialogs are open, cancels each
        /// of them and leaves the exit to the handler that opened the dialog, which sees
        /// _pendingStop.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _pendingStop = true;
            if (poller != null)
                poller.Stop(true);
            // Under Mono, the quit that Application.Exit posts from inside a dialog ends only that
            // dialog's loop. So open dialogs are cancelled, and the widget exits once they return.
            Form[] dialogs = Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray();
            foreach (Form dialog in dialogs)
                dialog.DialogResult = DialogResult.Cancel;
            if (dialogs.Length == 0)
                Application.Exit();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Application.OpenForms["aboutFrm"] == null)
            {
                using (aboutFrm dlg = new aboutFrm())
                    dlg.ShowDialog();
                if (_pendingStop)
                    Application.Exit();
            }
        }

        /// <summary>
        /// Re-hides the form whenever it becomes visible while stayHidden is set; AutoSizeForm runs
        /// only when the form actually stays visible.
        /// </summary>
        private void mainFrm_VisibleChanged(object sender, EventArgs e)
        {
            if (stayHidden)
            {
                this.Visible = false;
            }

            if (this.Visible)
                AutoSizeForm();
        }

        private void topMosttoolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            settings.Default.TopMost = topMosttoolStripMenuItem.Checked;
            settings.Default.Save();

            ConfigureTopMost();
        }

        /// <summary>
        /// Looks the form up by name among the open forms, so nothing happens when no form named
        /// MainForm is open.
        /// </summary>
        public void ConfigureTopMost()
        {
            Form mainFrm = Application.OpenForms["MainForm"];

            if (mainFrm != null)
                mainFrm.TopMost = settings.Default.TopMost;
        }

        /// <summary>
        /// Any transparency other than 100 sets opacity to the value divided by 100, for example 85
        /// gives 0.85; exactly 100 gives full opacity. TransparencyOn is updated but not saved
        /// here.
        /// </summary>
        public void SetMainfrmBackground()
        {
            Form mainFrm = Application.OpenForms["MainForm"];

            int transparency = settings.Default.Transparency;
            Boolean enableTransparency = !transparency.ToString().Equals("100");

            if (enableTransparency)
            {
                if (mainFrm != null)
                    mainFrm.Opacity = double.Parse(settings.Default.Transparency.ToString()) / 100;

                settings.Default.TransparencyOn = true;
            }
            else
            {
                if (mainFrm != null)
                    mainFrm.Opacity = 1;
                settings.Default.TransparencyOn = false;
            }
        }

        /// <summary>
        /// Clears stayHidden before Show, otherwise mainFrm_VisibleChanged would hide the form
        /// again straight away.
        /// </summary>
        private void restoreMenuItem_Click(object sender, EventArgs e)
        {
            stayHidden = false;
            this.WindowState = FormWindowState.Normal;
            Show();
            this.BringToFront();
        }

        // Does the app exists in OS Start-Up programs
        // Return true for Yes else false
        private Boolean GetWinStartupState()
        {
            try
            {
                RegistryKey myKey = Registry.CurrentUser;
                using (RegistryKey subKey = myKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run\", false))
                {
                    // A missing Run key means the app is not registered.
                    Object value = subKey == null ? null : subKey.GetValue("ValteMexNetworkDeviceMonitor");

                    return value == null ? false : true;
                }
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
        }

        // Set the app Start-Up setting
        // Called by Options menu Click
        public bool ConfigureWinStartup(Boolean winStartup)
        {
            RegistryKey myKey;
            RegistryKey subKey;

            try
            {
                myKey = Registry.CurrentUser;
                // CreateSubKey opens the Run key, creating it if it does not exist.
                subKey = myKey.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run\");

                if (winStartup == true)
                {
                    try
                    {
                        subKey.SetValue("ValteMexNetworkDeviceMonitor", "\"" + Application.ExecutablePath + "\"");
                    }
                    catch (Exception)
                    {
                        // Incase the key is read-only, we cant SetValue on it.
                    }
                }
                else
                {
                    try
                    {
                        subKey.DeleteValue("ValteMexNetworkDeviceMonitor");
                    }
                    catch (Exception)
                    {
                        // Exception will occur if there's no Key we try to delete
                        // Ignore it :) (like if app is uninstalled)
                    }
                }
                subKey.Close();
            }
            catch (System.UnauthorizedAccessException)
            {
                MessageBox.Show("You must run as Administrator to configure this application to run when Windows starts.", 
                    "Fabrikam Network Device Monitor",
                    System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Error );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Acts only when the check differs from the saved setting. A failed registry change flips
        /// the check back, which raises this handler again, but the check then equals the setting
        /// and nothing more happens.
        /// </summary>
        private void startupMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (settings.Default.WinStartup != startupMenuItem.Checked)
            {
                if (ConfigureWinStartup(startupMenuItem.Checked))
                {
                    settings.Default.WinStartup = startupMenuItem.Checked;
                    settings.Default.Save();
                }
                else
                {
                    startupMenuItem.Checked = !startupMenuItem.Checked;
                }
            }
        }

        private void minimizeOnStartToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            settings.Default.StartInSystray = minimizeOnStartToolStripMenuItem.Checked;
            settings.Default.Save();
        }

        /// <summary>
        /// Only hides the window; polling and the tray icon keep running, and the tray menu or a
        /// double-click brings it back.
        /// </summary>
        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void minimizeButton_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        private void settingsButton_Click(object sender, EventArgs e)
        {
            LaunchConfigDlg();

            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }

        private void helpButton_Click(object sender, EventArgs e)
        {
            ShowHelp(this);
        }

        /// <summary>
        /// Marks the request handled before calling the base handler, so the default help
        /// processing does not also run.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            ShowHelp(this);
            hevent.Handled = true;
            base.OnHelpRequested(hevent);
        }

        /// <summary>
        /// Any exception from opening the local help page, not only a missing file, ends in the
        /// missing-file message.
        /// </summary>
        public static void ShowHelp(Control parent)
        {
            try
            {
                Help.ShowHelp(parent, "file://" + Path.Combine(Application.StartupPath, @"help\NetworkDeviceMonitor.htm"));
            }
            catch
            {
                MessageBox.Show("Help file is missing.  Please repair or reinstall Network Device Monitor Free Tool.", "Missing File", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Fits the window height to the visible content, capped at 80% of the working-area height,
        /// and switches to scrolling when the cap is hit. Example: with a 343-pixel form and a
        /// 271-pixel wrapper the frame is 72; 102 pixels of visible content give a 174-pixel form
        /// and no scroll bar. With 900 pixels of content and an 800-pixel cap, the wrapper becomes
        /// 728 pixels and the scroll range covers the hidden 172.
        /// </summary>
        private void AutoSizeForm()
        {
            // Skipped while minimized, when the form height no longer reflects the normal layout.
            if (WindowState == FormWindowState.Minimized)
                return;

            // Everything outside the wrapper (title area and footer) is treated as a fixed frame
            // height kept from the current sizes.
            int frameHeight = this.Height - maincontentWrapper.Height;
            int contentHeight = maincontentPanel.Padding.Top + maincontentPanel.Padding.Bottom;
            foreach (Control ctrl in maincontentPanel.Controls)
            {
                if(ctrl.Visible)
                    contentHeight += ctrl.Height;

                // Hidden controls are resized as well, so a panel already has the right width when
                // it is shown later.
                ctrl.Width = maincontentPanel.ClientRectangle.Width - maincontentPanel.Padding.Horizontal - ctrl.Margin.Horizontal;
            }

  
            this.SuspendLayout();
            maincontentPanel.SuspendLayout();
            this.Height = Math.Min(contentHeight + frameHeight, SystemInformation.WorkingArea.Height * 8 / 10);
            maincontentPanel.Height = contentHeight;
            maincontentWrapper.Height = this.Height - frameHeight;

            if (contentHeight > maincontentWrapper.Height)
            {
                ultraScrollBar.Visible = true;
                maincontentPanel.Width = (this.Width - (maincontentWrapper.Location.X * 2) - ultraScrollBar.Width);

                const int lineHeight = 25;
                int viewHeight = maincontentWrapper.Height;
                // The scroll bar is given 0, the overflow height, a 25-pixel line step and the
                // visible height, so its value is how many pixels of content are scrolled above
                // the view.
                ultraScrollBar.Initialize(0, maincontentPanel.Height - viewHeight, lineHeight, viewHeight);
            }
            else
            {
                ultraScrollBar.Visible = false;
                maincontentPanel.Width = (this.Width - (maincontentWrapper.Location.X * 2));
                // Without a scroll bar the content is pinned back to the top and the scroll value
                // reset, so no earlier scroll offset remains.
                maincontentPanel.Top = ultraScrollBar.Value = 0;
            }

            maincontentPanel.ResumeLayout();
            this.ResumeLayout();
        }

        private void Panel_ExpandedChanged(object sender, EventArgs e)
        {
            AutoSizeForm();
        }

        private void Panel_SizeChanged(object sender, EventArgs e)
        {
            AutoSizeForm();
        }

        private void mktButton_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(CurrentConfig.MoreFreeToolsLink);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("**Exception in launching the web page. Ignoring the exception. " + ex.Message);
            }
        }

        private void upsellOrionButton_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(CurrentConfig.MonitorMoreAppsLink);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("**Exception in launching the web page. Ignoring the exception. " + ex.Message);
            }
        }

        /// <summary>
        /// Draws the logo right-aligned inside the footer's right padding and vertically centred;
        /// IsMouseOverLogo must compute the same rectangle for clicks and the hand cursor to match
        /// the drawing.
        /// </summary>
        private void footerPanel_Paint(object sender, PaintEventArgs e)
        {
            Image logo = global::NetDevMonitor.Properties.Resources.logo_valtemex;
            Rectangle clientRect = footerPanel.ClientRectangle;
            e.Graphics.DrawImage(logo, clientRect.Width - logo.Width - footerPanel.Padding.Right, (clientRect.Height - logo.Height) / 2);
        }

        private void footerPanel_MouseClick(object sender, MouseEventArgs e)
        {
            if (IsMouseOverLogo(e))
            {
                try
                {
                    System.Diagnostics.Process.Start(CurrentConfig.LogoLink);
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("**Exception in launching the web page. Ignoring the exception. " + ex.Message);
                }
            }
        }

        private void footerPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsMouseOverLogo(e))
            {
                footerPanel.Cursor = Cursors.Hand;
            }
            else
            {
                footerPanel.Cursor = Cursors.Default;
            }

        }

        private void footerPanel_MouseLeave(object sender, EventArgs e)
        {
            footerPanel.Cursor = Cursors.Default;
        }

        /// <summary>
        /// For a 38-pixel footer and a 20-pixel-tall logo the rectangle starts 9 pixels down and
        /// ends at the footer's right padding.
        /// </summary>
        private Boolean IsMouseOverLogo(MouseEventArgs e)
        {
            Image logo = global::NetDevMonitor.Properties.Resources.logo_valtemex;
            Rectangle rect = new Rectangle((footerPanel.ClientRectangle.Width - logo.Width - footerPanel.Padding.Right),
                                                  (footerPanel.ClientRectangle.Height - logo.Height) / 2,
                                                  logo.Width, logo.Height);

            return rect.Contains(e.Location);
        }

        /// <summary>
        /// Scrolling moves the content panel up by the scroll value inside the wrapper; a value of
        /// 100 puts its top at -100.
        /// </summary>
        private void ultraScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            maincontentWrapper.SuspendLayout();
            maincontentPanel.Top = -ultraScrollBar.Value;
            maincontentWrapper.ResumeLayout();
        }

        /// <summary>
        /// Combines the state into one status: a visible error panel is Critical; otherwise any
        /// Critical panel wins at once, Warning outranks OK, and with no OK, Warning or Critical
        /// panel the status stays Unknown. For panel statuses OK then Warning the result is
        /// Warning, and an OK after a Warning does not lower it.
        /// </summary>
        private void UpdateGlobalStatus()
        {
            UIControls.StatusType status = UIControls.StatusType.Unknown;

            if (errorPanel.Visible)
            {
                status = UIControls.StatusType.Critical;
            }
            else
            {
                foreach (var panel in _queryTypes)
                {
                    if (panel.Status == UIControls.StatusType.Critical)
                    {
                        status = UIControls.StatusType.Critical;
                        break;
                    }
                    else if (panel.Status == UIControls.StatusType.Warning)
                    {
                        status = UIControls.StatusType.Warning;
                    }
                    else if (panel.Status == UIControls.StatusType.OK && status != UIControls.StatusType.Warning)
                    {
                        status = UIControls.StatusType.OK;
                    }
                }
            }

            // The previous tray icon and header image are detached and disposed before the new
            // ones are assigned.
            if (notifyIcon1.Icon != null)
            {
                Icon tmp = notifyIcon1.Icon;
                notifyIcon1.Icon = null;
                tmp.Dispose();
            }

            if (globalstatusPic.Image != null)
            {
                Image tmp = globalstatusPic.Image;
                globalstatusPic.Image = null;
                tmp.Dispose();
            }

            switch (status)
            {
                case NetDevMonitor.UIControls.StatusType.OK:
                    globalstatusPic.Image = global::NetDevMonitor.Properties.Resources.green_32x32;
                    notifyIcon1.Icon = Properties.Resources.sw_status_icon_green;
                    break;
                case NetDevMonitor.UIControls.StatusType.Warning:
                    globalstatusPic.Image = global::NetDevMonitor.Properties.Resources.yellow_32x32;
                    notifyIcon1.Icon = Properties.Resources.sw_status_icon_yellow;
                    break;
                case NetDevMonitor.UIControls.StatusType.Critical:
                    globalstatusPic.Image = global::NetDevMonitor.Properties.Resources.red_32x32;
                    notifyIcon1.Icon = Properties.Resources.sw_status_icon_red;
                    break;
                default:
                    globalstatusPic.Image = global::NetDevMonitor.Properties.Resources.gray_32x32;
                    notifyIcon1.Icon = Properties.Resources.sw_status_icon_gray;
                    break;
            }
        }

        private void Panel_StatusChanged(object sender, EventArgs e)
        {
            UpdateGlobalStatus();
        }

        /// <summary>
        /// Measures the message wrapped to the label width and sizes the panel to the taller of
        /// text plus 3 and the error image, plus the 13 and 8 pixel padding. With 26 pixels of text
        /// and a 42-pixel image, the panel becomes 42 + 21 = 63.
        /// </summary>
        private void errorLabel_TextChanged(object sender, EventArgs e)
        {
            int newHeight;
            using (Graphics g = errorLabel.CreateGraphics())
                newHeight = (int)g.MeasureString(errorLabel.Text, errorLabel.Font, errorLabel.Width).Height;
            errorLabel.Height = newHeight;
            errorPanel.Height = Math.Max(newHeight + 3, errorImage.Image.Height) + errorPanel.Padding.Top + errorPanel.Padding.Bottom;
        }

        private void errorPanel_VisibleChanged(object sender, EventArgs e)
        {
            AutoSizeForm();
        }

        /// <summary>
        /// Shared by the loading and error panels: fills a band from 3 pixels above the top padding
        /// to 3 pixels below the bottom padding and draws lines on its edges. For the 56-pixel
        /// loading panel with padding 13 and 8 the band runs from 10 to 51.
        /// </summary>
        private void infoPanel_Paint(object sender, PaintEventArgs e)
        {
            Panel panel = sender as Panel;
            Graphics g = e.Graphics;
            int t = panel.Padding.Top - 3;
            int b = panel.Height - panel.Padding.Bottom + 3;
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(51, 91, 100)))
            using (Pen pen = new Pen(Color.FromArgb(100, 119, 122)))
            {
                g.FillRectangle(brush, 0, t, panel.Width, (b - t));
                g.DrawLine(pen, 0, t, panel.Width, t);
                g.DrawLine(pen, 0, b, panel.Width, b);
            }
        }

        // FormClosing, not FormClosed: under Mono, Application.Exit raises no FormClosed.
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Profile changes are saved and polling is stopped before the temporary redirect page
            // for this product is removed from the temp folder.
            CurrentConfig.Instance.SaveKnownNDPs(); //Theres a chance we could've ugpraded a version of one but not saved it yet. so save to be safe


            if (poller != null)
                poller.Stop(true);

            String tempPathName;
            tempPathName = Path.GetTempPath();
            tempPathName = Path.Combine(tempPathName, "sw_" + Application.ProductName + "_redir.htm");
            if (File.Exists(tempPathName))
                File.Delete(tempPathName);
            // A NotifyIcon left to the finalizer fails once the X11 driver has shut down.
            notifyIcon1.Dispose();
        }
    }
}
