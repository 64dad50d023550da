using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NetDevMonitor.CustomPollerWizard
{
    public partial class frmEnumMap : Form
    {
        IContainer components;
        DataGridView grdEnum;
        Button btnOK;
        Button btnCancel;
        DataGridViewTextBoxColumn RawValue;
        DataGridViewTextBoxColumn TextValue;
        Guid _customPollerID;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            ComponentResourceManager resources =
                new ComponentResourceManager(typeof(frmEnumMap));
            this.grdEnum = new System.Windows.Forms.DataGridView();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.RawValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TextValue = new System.Windows.Forms.DataGridViewTextBoxColumn();

            ((ISupportInitialize)(this.grdEnum)).BeginInit();
            this.SuspendLayout();
            // 

            // grdEnum

            // 
            this.grdEnum.AllowUserToResizeRows = false;
            this.grdEnum.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.grdEnum.BackgroundColor = SystemColors.Window;
            this.grdEnum.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdEnum.Columns.AddRange(new DataGridViewColumn[] {
            this.RawValue,
            this.TextValue});
            this.grdEnum.Location = new System.Drawing.Point(8, 9);
            this.grdEnum.MultiSelect = false;
            this.grdEnum.Name = "grdEnum";
            this.grdEnum.RowHeadersVisible = false;
            this.grdEnum.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.grdEnum.RowTemplate.Height = 18;
            this.grdEnum.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.grdEnum.ShowCellErrors = false;
            this.grdEnum.ShowCellToolTips = false;
            this.grdEnum.ShowRowErrors = false;
            this.grdEnum.Size = new System.Drawing.Size(395, 170);
            this.grdEnum.TabIndex = 0;
            // 

            // btnOK
            // 
            this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(247, 188);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(328, 188);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // RawValue
            // 
            this.RawValue.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.RawValue.HeaderText = "Raw Value";
            this.RawValue.MinimumWidth = 50;
            this.RawValue.Name = "RawValue";
            this.RawValue.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.RawValue.Width = 65;
            // 
            // TextValue
            // 
            this.TextValue.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.TextValue.HeaderText = "Text Value";
            this.TextValue.MinimumWidth = 50;
            this.TextValue.Name = "TextValue";
            this.TextValue.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // frmEnumMap
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(411, 218);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grdEnum);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(368, 227);
            this.Name = "frmEnumMap";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Enumeration Map";
            ((ISupportInitialize)(this.grdEnum)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
