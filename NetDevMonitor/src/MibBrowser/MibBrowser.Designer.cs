using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System.ComponentModel;
using System.Drawing;
using ValteMex.Net.SNMP;
using NetDevMonitor;
using NetDevMonitor.UIControls;

namespace NetDevMonitor.MibBrowser
{
    public partial class MibBrowser
    {
        private System.ComponentModel.IContainer components;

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
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.mibTree1 = new MibTree();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.cboDevice = new System.Windows.Forms.ComboBox();
            this.btnEditCredential = new System.Windows.Forms.Button();
            this.cboCredential = new System.Windows.Forms.ComboBox();
            this.lblCredential = new System.Windows.Forms.Label();
            this.lblTestResult = new System.Windows.Forms.Label();
            this.lblSelectDevice = new System.Windows.Forms.Label();
            this.btnTest = new System.Windows.Forms.Button();
            this.picTestResult = new System.Windows.Forms.PictureBox();
            this.pnlTestResultGrid = new System.Windows.Forms.Panel();
            this.grdTestResults = new System.Windows.Forms.DataGridView();
            this.ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Result = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlTestResultSingle = new System.Windows.Forms.Panel();
            this.txtTestResult = new System.Windows.Forms.TextBox();
            this.lblTestResultFixed = new System.Windows.Forms.Label();
            this.mibDetail1 = new MibDetail();
            this.lblMibName = new System.Windows.Forms.Label();
            this.lblOidFixed = new System.Windows.Forms.Label();
            this.lblOID = new System.Windows.Forms.Label();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picTestResult)).BeginInit();
            this.pnlTestResultGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdTestResults)).BeginInit();
            this.pnlTestResultSingle.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.BackColor = System.Drawing.SystemColors.ControlText;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.mibTree1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.BackColor = System.Drawing.Color.White;
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel2.Controls.Add(this.lblMibName);
            this.splitContainer1.Panel2.Controls.Add(this.lblOidFixed);
            this.splitContainer1.Panel2.Controls.Add(this.lblOID);
            this.splitContainer1.Size = new System.Drawing.Size(745, 444);
            this.splitContainer1.SplitterDistance = 248;
            this.splitContainer1.TabIndex = 16;
            // 
            // mibTree1
            // 
            this.mibTree1.ContextItems = new System.Windows.Forms.ToolStripItem[] {};

            this.mibTree1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mibTree1.DragFormat = MibTree.MibTreeTextFormat.VisibleText;
            this.mibTree1.Location = new System.Drawing.Point(0, 0);
            this.mibTree1.Name = "mibTree1";
            this.mibTree1.Size = new System.Drawing.Size(248, 444);
            this.mibTree1.SnmpGetItemsEnabled = false;
            this.mibTree1.TabIndex = 0;
            this.mibTree1.GetTableClicked += (s, e) => mibTree1_GetTableClicked(s, e);
            this.mibTree1.GetTreeClicked += (s, e) => mibTree1_GetTreeClicked(s, e);
            this.mibTree1.OidSelected += (s, e) => mibTree1_OidSelected(s, e);
            this.mibTree1.AfterLoad += (s, e) => mibTree1_AfterLoad(s, e);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer2.BackColor = System.Drawing.SystemColors.ControlText;
            this.splitContainer2.Location = new System.Drawing.Point(2, 39);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.splitContainer2.Panel1.Controls.Add(this.cboDevice);
            this.splitContainer2.Panel1.Controls.Add(this.btnEditCredential);
            this.splitContainer2.Panel1.Controls.Add(this.cboCredential);
            this.splitContainer2.Panel1.Controls.Add(this.lblCredential);
            this.splitContainer2.Panel1.Controls.Add(this.lblTestResult);
            this.splitContainer2.Panel1.Controls.Add(this.lblSelectDevice);
            this.splitContainer2.Panel1.Controls.Add(this.btnTest);
            this.splitContainer2.Panel1.Controls.Add(this.picTestResult);
            this.splitContainer2.Panel1.Controls.Add(this.pnlTestResultGrid);
            this.splitContainer2.Panel1.Controls.Add(this.pnlTestResultSingle);
            this.splitContainer2.Panel1MinSize = 42;
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.mibDetail1);
            this.splitContainer2.Panel2MinSize = 50;
            this.splitContainer2.Size = new System.Drawing.Size(489, 404);
            this.splitContainer2.SplitterDistance = 217;
            this.splitContainer2.TabIndex = 17;
            // 
            // cboDevice
            // 
            this.cboDevice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboDevice.FormattingEnabled = true;
            this.cboDevice.Location = new System.Drawing.Point(1, 26);
            this.cboDevice.Name = "cboDevice";
            this.cboDevice.Size = new System.Drawing.Size(185, 21);
            this.cboDevice.TabIndex = 20;
            this.cboDevice.DropDown += (s, e) => cboDevice_DropDown(s, e);
            // 
            // btnEditCredential
            // 
            this.btnEditCredential.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEditCredential.Location = new System.Drawing.Point(411, 27);
            this.btnEditCredential.Name = "btnEditCredential";
            this.btnEditCredential.Size = new System.Drawing.Size(75, 23);
            this.btnEditCredential.TabIndex = 19;
            this.btnEditCredential.Text = "&Edit";
            this.btnEditCredential.UseVisualStyleBackColor = true;
            this.btnEditCredential.Click += (s, e) => btnEditCredential_Click(s, e);
            // 
            // cboCredential
            // 
            this.cboCredential.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboCredential.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCredential.FormattingEnabled = true;
            this.cboCredential.Location = new System.Drawing.Point(287, 26);
            this.cboCredential.Name = "cboCredential";
            this.cboCredential.Size = new System.Drawing.Size(118, 21);
            this.cboCredential.TabIndex = 18;
            // 
            // lblCredential
            // 
            this.lblCredential.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCredential.AutoSize = true;
            this.lblCredential.Location = new System.Drawing.Point(284, 11);
            this.lblCredential.Name = "lblCredential";
            this.lblCredential.Size = new System.Drawing.Size(88, 13);
            this.lblCredential.TabIndex = 17;
            this.lblCredential.Text = "SNMP Credential";
            // 
            // lblTestResult
            // 
            this.lblTestResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTestResult.ForeColor = System.Drawing.Color.Green;
            this.lblTestResult.Location = new System.Drawing.Point(19, 51);
            this.lblTestResult.Name = "lblTestResult";
            this.lblTestResult.Size = new System.Drawing.Size(463, 16);
            this.lblTestResult.TabIndex = 10;
            this.lblTestResult.Text = "Test Result";
            // 
            // lblSelectDevice
            // 
            this.lblSelectDevice.AutoSize = true;
            this.lblSelectDevice.Location = new System.Drawing.Point(-2, 11);
            this.lblSelectDevice.Name = "lblSelectDevice";
            this.lblSelectDevice.Size = new System.Drawing.Size(166, 13);
            this.lblSelectDevice.TabIndex = 5;
            this.lblSelectDevice.Text = "Enter IP Address or Device Name";
            // 
            // btnTest
            // 
            this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTest.Location = new System.Drawing.Point(194, 25);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(75, 23);
            this.btnTest.TabIndex = 6;
            this.btnTest.Text = "&Test";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += (s, e) => btnTest_Click(s, e);
            // 
            // picTestResult
            // 
            this.picTestResult.Image = Properties.Resources.ok_16x16;
            this.picTestResult.Location = new System.Drawing.Point(1, 49);
            this.picTestResult.Name = "picTestResult";
            this.picTestResult.Size = new System.Drawing.Size(16, 16);
            this.picTestResult.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picTestResult.TabIndex = 11;
            this.picTestResult.TabStop = false;
            // 
            // pnlTestResultGrid
            // 
            this.pnlTestResultGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlTestResultGrid.Controls.Add(this.grdTestResults);
            this.pnlTestResultGrid.Location = new System.Drawing.Point(1, 71);
            this.pnlTestResultGrid.Name = "pnlTestResultGrid";
            this.pnlTestResultGrid.Size = new System.Drawing.Size(254, 141);
            this.pnlTestResultGrid.TabIndex = 13;
            // 
            // grdTestResults
            // 
            this.grdTestResults.AllowUserToAddRows = false;
            this.grdTestResults.AllowUserToDeleteRows = false;
            this.grdTestResults.AllowUserToResizeRows = false;
            this.grdTestResults.AlternatingRowsDefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle
            {
                BackColor = Color.FromArgb(255, 255, 192)
            };

            this.grdTestResults.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            this.grdTestResults.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.grdTestResults.BackgroundColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.grdTestResults.ColumnHeadersDefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle
            {
                Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft,
                BackColor = Color.FromArgb(192, 255, 192),
                Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))),
                ForeColor = System.Drawing.SystemColors.WindowText,
                SelectionBackColor = Color.FromArgb(192, 255, 192),
                SelectionForeColor = System.Drawing.SystemColors.WindowText,
                WrapMode = System.Windows.Forms.DataGridViewTriState.True
            };
            this.grdTestResults.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdTestResults.Columns.AddRange(this.ID, this.Result);

            this.grdTestResults.DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleLeft,
                BackColor = SystemColors.Window,
                Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))),
                ForeColor = System.Drawing.SystemColors.ControlText,
                SelectionBackColor = System.Drawing.SystemColors.Window,
                SelectionForeColor = System.Drawing.SystemColors.WindowText,
                WrapMode = DataGridViewTriState.False
            };
            this.grdTestResults.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.grdTestResults.EnableHeadersVisualStyles = false;
            this.grdTestResults.Location = new System.Drawing.Point(-1, 0);
            this.grdTestResults.MultiSelect = false;
            this.grdTestResults.Name = "grdTestResults";
            this.grdTestResults.ReadOnly = true;
            this.grdTestResults.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.grdTestResults.RowHeadersVisible = false;
            this.grdTestResults.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.grdTestResults.RowTemplate.Height = 18;
            this.grdTestResults.RowTemplate.ReadOnly = true;
            this.grdTestResults.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdTestResults.ShowCellErrors = false;
            this.grdTestResults.ShowCellToolTips = false;
            this.grdTestResults.ShowEditingIcon = false;
            this.grdTestResults.ShowRowErrors = false;
            this.grdTestResults.Size = new System.Drawing.Size(254, 139);
            this.grdTestResults.TabIndex = 0;
            // 
            // ID
            // 
            this.ID.HeaderText = "Row ID";
            this.ID.Name = "ID";
            this.ID.ReadOnly = true;
            this.ID.Width = 68;
            // 
            // Result
            // 
            this.Result.HeaderText = "Test Result";
            this.Result.Name = "Result";
            this.Result.ReadOnly = true;
            this.Result.Width = 86;
            // 
            // pnlTestResultSingle
            // 
            this.pnlTestResultSingle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlTestResultSingle.Controls.Add(this.txtTestResult);
            this.pnlTestResultSingle.Controls.Add(this.lblTestResultFixed);
            this.pnlTestResultSingle.Location = new System.Drawing.Point(284, 71);
            this.pnlTestResultSingle.Name = "pnlTestResultSingle";
            this.pnlTestResultSingle.Size = new System.Drawing.Size(202, 139);
            this.pnlTestResultSingle.TabIndex = 12;
            // 
            // txtTestResult
            // 
            this.txtTestResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTestResult.BackColor = Color.FromArgb(224, 224, 224);
            this.txtTestResult.BorderStyle = BorderStyle.None;
            this.txtTestResult.Location = new System.Drawing.Point(72, 12);
            this.txtTestResult.Name = "txtTestResult";
            this.txtTestResult.ReadOnly = true;
            this.txtTestResult.ScrollBars = ScrollBars.Horizontal;
            this.txtTestResult.Size = new System.Drawing.Size(126, 13);
            this.txtTestResult.TabIndex = 15;
            this.txtTestResult.WordWrap = false;
            // 
            // lblTestResultFixed
            // 
            this.lblTestResultFixed.AutoSize = true;
            this.lblTestResultFixed.Location = new System.Drawing.Point(3, 12);
            this.lblTestResultFixed.Name = "lblTestResultFixed";
            this.lblTestResultFixed.Size = new System.Drawing.Size(64, 13);
            this.lblTestResultFixed.TabIndex = 14;
            this.lblTestResultFixed.Text = "Test Result:";
            // 
            // mibDetail1
            // 
            this.mibDetail1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mibDetail1.Location = new System.Drawing.Point(0, 0);
            this.mibDetail1.Name = "mibDetail1";
            this.mibDetail1.Oid = null;
            this.mibDetail1.Size = new System.Drawing.Size(489, 183);
            this.mibDetail1.TabIndex = 1;
            this.mibDetail1.OidSelected += (s, e) => mibDetail1_OidSelected(s, e);
            // 
            // lblMibName
            // 
            this.lblMibName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMibName.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMibName.Location = new System.Drawing.Point(0, 0);
            this.lblMibName.Name = "lblMibName";
            this.lblMibName.Size = new System.Drawing.Size(490, 23);
            this.lblMibName.TabIndex = 2;
            this.lblMibName.Text = "MIB Name";
            // 
            // lblOidFixed
            // 
            this.lblOidFixed.AutoSize = true;
            this.lblOidFixed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOidFixed.Location = new System.Drawing.Point(0, 23);
            this.lblOidFixed.Name = "lblOidFixed";
            this.lblOidFixed.Size = new System.Drawing.Size(33, 13);
            this.lblOidFixed.TabIndex = 3;
            this.lblOidFixed.Text = "OID:";
            // 
            // lblOID
            // 
            this.lblOID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOID.Location = new System.Drawing.Point(42, 23);
            this.lblOID.Name = "lblOID";
            this.lblOID.Size = new System.Drawing.Size(447, 13);
            this.lblOID.TabIndex = 4;
            this.lblOID.Text = "1.2.3.4.5.6.7.8.9.0";
            // 
            // MibBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = Properties.Resources.background_settings;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.splitContainer1);
            this.DoubleBuffered = true;
            this.Name = "MibBrowser";
            this.Size = new System.Drawing.Size(745, 444);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picTestResult)).EndInit();
            this.pnlTestResultGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdTestResults)).EndInit();
            this.pnlTestResultSingle.ResumeLayout(false);
            this.pnlTestResultSingle.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private ComboBox cboDevice;
        private Button btnEditCredential;
        private ComboBox cboCredential;
        private Label lblCredential;
        private Label lblTestResult;
        private Label lblSelectDevice;
        private Button btnTest;
        private PictureBox picTestResult;
        private Panel pnlTestResultGrid;
        private DataGridView grdTestResults;
        private DataGridViewTextBoxColumn ID;
        private DataGridViewTextBoxColumn Result;
        private Panel pnlTestResultSingle;
        private TextBox txtTestResult;
        private Label lblTestResultFixed;
        private MibTree mibTree1;
        private MibDetail mibDetail1;
        private Label lblMibName;
        private Label lblOidFixed;
        private Label lblOID;
    }
}
