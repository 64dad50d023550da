/*
 * Shows a custom poller's enumeration map (raw value to display text) in an editable two-column
 * grid and, when OK is clicked, rebuilds a new collection from the grid rows, stamping each entry
 * with the poller's id and a sequential id. Callers read PollerEnums after the dialog closes with
 * OK; after Cancel it still holds the collection created at construction, not the one passed in.
 */
using System;
using System.Windows.Forms;

namespace NetDevMonitor.CustomPollerWizard
{
    public partial class frmEnumMap : Form
    {
        CustomPollerEnums _enums = new CustomPollerEnums();

        public frmEnumMap(CustomPollerEnums enums, Guid CustomPollerId)
        {

            _customPollerID = CustomPollerId;
            InitializeComponent();
            // Defaulting to Cancel means closing the window any other way than OK reports Cancel.
            DialogResult = DialogResult.Cancel;
            FillGrid(enums);
        }

        public CustomPollerEnums PollerEnums
        {
            get { return _enums; }
        }

        void FillGrid(CustomPollerEnums enums)
        {
            try
            {
                // A null input just leaves the grid empty.
                if (enums == null)
                {
                    enums = new CustomPollerEnums();
                }

                foreach (CustomPollerEnum cpEnum in enums)
                {
                    string[] s = new string[] {cpEnum.RawValue, cpEnum.TextValue};
                    grdEnum.Rows.Add(s);
                }
            }
            catch (Exception ex)
            {
                // On an exception the failure is only logged, so the grid may be partly filled.
                CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }


        private void btnOK_Click(object sender, EventArgs e)
        {
            int colRawValue = -1;
            int colTextValue = -1;

            // Columns are found by name; an index stays -1 if no column matches.
            foreach (DataGridViewColumn col in grdEnum.Columns)
            {
                if (col.Name == "RawValue")
                {
                    colRawValue = col.Index;
                }
                else if (col.Name == "TextValue")
                {
                    colTextValue = col.Index;
                }
            }
            _enums = new CustomPollerEnums();
            string rawValue;
            string textValue;
            if (colRawValue >= 0)
            {
                int count = 0;
                foreach (DataGridViewRow row in grdEnum.Rows)
                {
                    try
                    {
                        // Rows with either cell null, such as the grid's blank new-entry row, are
                        // skipped, and any exception on a row drops just that row.
                        if (row.Cells[colRawValue].Value != null && row.Cells[colTextValue].Value != null)
                        {
                            rawValue = string.Empty;
                            textValue = string.Empty;
                      
                            rawValue = row.Cells[colRawValue].Value.ToString();

                            if (colTextValue >= 0)
                            {
                                textValue = row.Cells[colTextValue].Value.ToString();
                            }
                            CustomPollerEnum cpEnum = new CustomPollerEnum();
                            cpEnum.PollerID = _customPollerID;
                            // Ids count only kept rows: if row 1 is skipped, rows 0 and 2 get ids
                            // "0" and "1".
                            cpEnum.Id = count.ToString();
                            cpEnum.RawValue = rawValue;
                            cpEnum.TextValue = textValue;
                            count++;
                            _enums.Add(cpEnum);
                        }
                    }
                    catch (Exception){}

                }
            }
            DialogResult = DialogResult.OK;
            this.Close();
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
