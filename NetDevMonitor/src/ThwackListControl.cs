/*
 * Lists pollers published in the thwack RSS feed so the user can pick one to import, and downloads
 * the chosen one when the wizard moves forward. InitializeList fills a static list shared by all
 * instances, re-downloading only when the cached copy is more than a minute old, and LoadTheList
 * then copies that list into the ListView. Selecting or checking a row writes its description into
 * the browser pane. BeforeNavigateForeward posts the stored credentials and the row's file id to
 * the download URL, keeps the first poller parsed from the reply in NdpToImport, and reports pass
 * or fail through the navigation callback.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using ValteMex.Logging; 
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Web;
using System.Xml;
using System.Diagnostics;

namespace NetDevMonitor
{
    /// <summary>
    /// Hosted as a wizard page: the host calls InitializeList to fill it and BeforeNavigateForeward
    /// when the user moves on, and the page answers through the callback.
    /// </summary>
    public class ThwackListControl : UserControl, IAsynchronousNavigateForewardPanel
    {

        #region Private Members
             
        /// <summary>
        /// Receives true or false from NotifyCallerOfTestResult; may be null, in which case results
        /// are simply not reported.
        /// </summary>
        NavigateForewardDelegate _navigateForewardCallback;
        String _serverName = String.Empty;
        /// <summary>
        /// Static, so the cache age is shared across every instance; MinValue makes the first
        /// InitializeList call always download.
        /// </summary>
        static DateTime _lastCacheUpdate = DateTime.MinValue;
        /// <summary>
        /// Stays true until the first InitializeList call completes, so listView1_ItemChecked does
        /// not change the selection while rows are being built.
        /// </summary>
        bool _loading = true;
        /// <summary>
        /// Maximum age of the shared list before InitializeList downloads it again.
        /// </summary>
        static TimeSpan CACHE_AGEOUT = TimeSpan.FromMinutes(1);
        private const string HTML_EMPTY = "<html><head><title></title></head><body></body>";
        private const string HTML_HEAD = "<html><head><title></title></head><body><font face=\"Arial\" size=1>";
        private const string HTML_TAIL = "</font></body>";
        /// <summary>
        /// The {0} slot receives _serverName; the label's link area covers the first six
        /// characters, the word at the start of this text.
        /// </summary>
        private const string PANEL_DESCRIPTION = "Thwack is the online community site for ValteMex users. The Network Device Monitor Free Tool does not support formulas. Only the raw Network Device Monitors will work in this free tool. Select any monitors to import and apply to {0}.";
        private const int MAX_LINES = 15;
        /// <summary>
        /// Static feed cache shared by every instance; it is cleared and refilled only by
        /// InitializeList.
        /// </summary>
        static List<ThwackItem> _list = new List<ThwackItem>();
        /// <summary>
        /// Null until BeforeNavigateForeward downloads and parses a poller successfully; the host
        /// reads it through NdpToImport.
        /// </summary>
        CustomPoller _ndpToImport = null;
        /// <summary>
        /// Column of the most recent header click; a second click on the same column reverses the
        /// order.
        /// </summary>
        int _sortColumn = 0;
        #endregion

        #region Public Members

        /// <summary>
        /// Initializes a new instance of the <see cref="ThwackListControl"/> class.
        /// </summary>
        public ThwackListControl() : this(null) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThwackListControl"/> class.
        /// </summary>
        /// <param name="navigateForewardCallback">The navigate foreward callback.</param>
        public ThwackListControl(NavigateForewardDelegate navigateForewardCallback)
        {
            // The callback is stored before InitializeComponent, but nothing calls it until
            // BeforeNavigateForeward runs.
            _navigateForewardCallback = navigateForewardCallback;
            InitializeComponent();
            
            // make sure it's empty
            listView1.Columns.Clear();
            // The designer's three headers are replaced here, so these titles and widths are the
            // ones shown.
            listView1.Columns.Add("Poller", 200,HorizontalAlignment.Left);
            listView1.Columns.Add("Author", 100,HorizontalAlignment.Left);
            // A width of -2 makes WinForms size the last column automatically instead of using a
            // fixed pixel width.
            listView1.Columns.Add("Publication Date", -2, HorizontalAlignment.Left);

            // set other properties
            listView1.View = View.Details;
            listView1.ShowItemToolTips = true;
            // Checkboxes mark the row to import; listView1_ItemCheck limits this to one checked
            // row at a time.
            listView1.CheckBoxes = true;
            listView1.MultiSelect = false;
            webBrowser1.DocumentText = HTML_EMPTY;
            // _serverName is still empty here, so the text has an empty name until ServerName is
            // set.
            lnkThwack.Text = String.Format(PANEL_DESCRIPTION, _serverName);
            btnClearSelection.BackColor = SystemColors.Control;
        }

        /// <summary>
        /// Sets the callback delegate to be called when the panel can allow navigation forward
        /// </summary>
        /// <value></value>
        public NavigateForewardDelegate ValidationCallback
        {
            // Write-only; it replaces any callback passed to the constructor.
            set
            {
                _navigateForewardCallback = value;
            }
        }

        /// <summary>
        /// Gets or Sets the servername.
        /// </summary>
        /// <value>The name of the server.</value>
        public String ServerName
        {
            get { return _serverName; }
            set
            {
                _serverName = value;
                // Rebuilds the label text so it always names the current server.
                lnkThwack.Text = String.Format(PANEL_DESCRIPTION, _serverName);
            }
        }

        /// <summary>
        /// Gets the NDP to import.
        /// </summary>
        /// <value>The NDP to import.</value>
        public CustomPoller NdpToImport
        {
            get { return _ndpToImport; }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes the list.
        /// </summary>
        public void InitializeList()
        {
            // FindForm must return a form, so this may only be called once the control is placed
            // on one.
            using (WaitCursor wait = new WaitCursor(this.FindForm().Cursor))
            {
                try
                {
                    // Example: a list loaded at 10:00:00 is reused by a call at 10:00:45 (45 s is
                    // under 60 s) and reloaded by a call at 10:01:30.
                    TimeSpan agetime = DateTime.Now - _lastCacheUpdate;
                    if (agetime.TotalMilliseconds > CACHE_AGEOUT.TotalMilliseconds)
                    {
                        // Cleared first because LoadListFromThwack only appends to the list.
                        _list.Clear();
                        LoadListFromThwack();
                    }
                    // Runs even when nothing was downloaded, so the view always reflects the
                    // current cached list, including an empty one.
                    LoadTheList();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed to load the pollers.\r\n" + ex.Message);
                }
            }
            // Set after the try, so the page leaves the loading state even when loading failed.
            _loading = false;
        }

        private void LoadTheList()
        {
            using (WaitCursor wait = new WaitCursor(this.FindForm().Cursor))
            {
                // Rebuilt from scratch on every call, so repeated calls do not duplicate rows.
                listView1.Items.Clear();
                foreach (ThwackItem item in _list)
                {
                    ListViewItem lvi = new ListViewItem();

                    lvi.Checked = false;
                    lvi.Text = item.Title;
                    lvi.SubItems.Add(item.Author);
                    // Shown in UTC; sorting by this column uses the DateTime in the tag instead of
                    // this text.
                    lvi.SubItems.Add(item.PubDate.ToUniversalTime().ToString());
                    lvi.ToolTipText = item.Tooltip;
                    // The tag is how the selection, sorting and download code get back to the feed
                    // item.
                    lvi.Tag = item;
                    listView1.Items.Add(lvi);
                }
                // Refreshes the browser pane for whatever row is selected after the rebuild.
                listView1_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// Downloads the feed and appends every complete item to _list; failures are shown to the
        /// user, never rethrown.
        /// </summary>
        private void LoadListFromThwack()
        {

            XmlDocument doc = null;
            XmlNodeList items = null;
            Stream ss = null;
            StreamReader sr = null;
            string xml = String.Empty;
            try
            {
                string urlString = settings.Default.ThwackFeedUrl;
                // Only the path part of the configured URL is encoded, so characters such as
                // spaces become valid in a request URL.
                urlString = HttpUtility.UrlPathEncode(urlString);
                WebRequest wr = WebRequest.Create(urlString);
                wr.Proxy = System.Net.WebRequest.DefaultWebProxy;
                WebResponse wrs = wr.GetResponse();
                ss = wrs.GetResponseStream();
                sr = new StreamReader(ss);
                xml = sr.ReadToEnd();
            }
            // A WebException without a response (no connection) goes on to the connection hint below.
            catch (WebException wex) when (wex.Response is HttpWebResponse)
            {
                // The when filter already ensures an HttpWebResponse, so the status is always
                // shown here.
                HttpWebResponse resp = wex.Response as HttpWebResponse;
                if (resp != null)
                {
                    MessageBox.Show(String.Format("Unable to download list of pollers from thwack.  The server returned the following error information:\r\n\r\nStatus Code {0} - {1}",
                        (int)resp.StatusCode,resp.StatusCode),"Error downloading...",MessageBoxButtons.OK,MessageBoxIcon.Stop);
                    // Returning leaves _list empty and the cache timestamp unchanged, so the next
                    // InitializeList call downloads again.
                    return;
                }
            }
            catch (Exception )
            {
                MessageBox.Show("Unable to get list of pollers from thwack. Please verify you are able to connect to: http://thwack.com.", "Import Monitor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            finally
            {
                // Runs on both early returns as well as on success, closing the reader before its
                // stream.
                if (sr != null) sr.Close();
                if (ss != null) ss.Close();
            }

            // parse the XML

            try
            {
                doc = new XmlDocument();
                doc.LoadXml(xml);
                // Matches item elements under any channel element anywhere in the document.
                items = doc.SelectNodes("//channel/item");
                ThwackItem newItem;
                foreach (XmlNode node in items)
                {
                    newItem = new ThwackItem();
                    XmlNode temp = node.SelectSingleNode("./title");
                    if (temp != null)
                        newItem.Title = temp.InnerText;
                    temp = node.SelectSingleNode("./link");
                    if (temp != null)
                        newItem.Link = temp.InnerText;
                    // XPath names are case-sensitive, so only elements named exactly as written
                    // here are read.
                    temp = node.SelectSingleNode("./pubdate");
                    if (temp != null)
                        newItem.SetPublicationDateFromString(temp.InnerText);
                    temp = node.SelectSingleNode("./creator");
                    if (temp != null)
                        newItem.Author = temp.InnerText;
                    temp = node.SelectSingleNode("./downloads");
                    if (temp != null)
                        newItem.Downloads = temp.InnerText;
                    temp = node.SelectSingleNode("./views");
                    if (temp != null)
                        newItem.Views = temp.InnerText;
                    temp = node.SelectSingleNode("./enclosure");
                    if (temp != null)
                    {
                        XmlElement encl = temp as XmlElement;
                        if (encl != null)
                        {
                            if(encl.HasAttribute("url"))
                                newItem.EnclosureUrl = encl.GetAttribute("url");
                            if (encl.HasAttribute("length"))
                                newItem.EnclosureSize = encl.GetAttribute("length");
                        }
                    }
                    temp = node.SelectSingleNode("./description");
                    if (temp != null)
                        newItem.Description = temp.InnerText;
                    temp = node.SelectSingleNode("./downloadid");
                    if (temp != null)
                    {
                        int a = 0;
                        // A file id that is not a whole number leaves FileID unset instead of
                        // failing the whole item.
                        if (Int32.TryParse(temp.InnerText, out a))
                            newItem.FileID = a;
                    }

                    // Items without link, title, enclosure length or enclosure URL are dropped and
                    // never appear in the list.
                    if (!String.IsNullOrEmpty(newItem.Link) && !String.IsNullOrEmpty(newItem.Title) && !String.IsNullOrEmpty(newItem.EnclosureSize) && !String.IsNullOrEmpty(newItem.EnclosureUrl))
                        _list.Add(newItem);
                }
                // Only a list that was read is cached; after a failure the next try downloads again.
                _lastCacheUpdate = DateTime.Now;
            }
            catch (Exception )
            {
                // A parse failure after some items were added keeps those items silently, but the
                // timestamp is not set, so they are fetched again on the next call.
                if (_list.Count <= 0)
                {   
                    MessageBox.Show("An error occured reading the list of pollers returned from thwack.", "Import Monitor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Returns the HTTP status and leaves dict null unless the reply could be parsed; callers
        /// decide success by dict, not by the status alone.
        /// </summary>
        private HttpStatusCode DownloadNdpFromThwack(String fileID, out Dictionary<String,CustomPoller> dict)
        {
            dict = null;
            // Stays OK when the response is not an HTTP response.
            HttpStatusCode statusCode = HttpStatusCode.OK;
            WebResponse response = null;
            try
            {
                ASCIIEncoding encoding = new ASCIIEncoding();
                // Credentials are URL-encoded so characters such as & or = cannot split the form
                // fields; the file id is only trimmed.
                string postData = String.Format("Username={0}&Password={1}&fileid={2}",
                                        HttpUtility.UrlEncode(CurrentConfig.Instance.ThwackUsername),
                                        HttpUtility.UrlEncode(CurrentConfig.Instance.ThwackPassword),
                                        fileID.Trim());
                
                byte[] data = encoding.GetBytes(postData);

                string urlString = settings.Default.ThwackDownloadUrl;
                urlString = HttpUtility.UrlPathEncode(urlString);
                WebRequest wr = WebRequest.Create(urlString);
                wr.Proxy = System.Net.WebRequest.DefaultWebProxy;
                wr.Method = "POST";
                wr.ContentType = "application/x-www-form-urlencoded";;
                // Must be set before GetRequestStream, since the body length is sent with the
                // request headers.
                wr.ContentLength = data.Length;

                Stream stream = wr.GetRequestStream ();
                stream.Write (data, 0, data.Length);
                stream.Close ();
                response = wr.GetResponse ();

                HttpWebResponse httpResponse = response as HttpWebResponse;
                if (httpResponse != null)
                {
                    statusCode = httpResponse.StatusCode;
                }
                Stream ss = response.GetResponseStream();
                StreamReader sr = new StreamReader(ss);
                // The pollers are parsed straight from the response stream.
                dict = ImportExport.ImportNdpsFromStream(ss);
                sr.ReadToEnd();
                sr.Close();
                ss.Close();
            }
            catch (WebException wex)
            {
                // An HTTP error reply keeps its real status (for example 401 for bad credentials);
                // a failure without a reply is reported as 500.
                HttpWebResponse resp = wex.Response as HttpWebResponse;
                if (resp != null)
                    statusCode = resp.StatusCode;
                else
                    statusCode = HttpStatusCode.InternalServerError;
            }
            catch (Exception )
            {
                // Any other failure, including one while parsing the reply, is also reported as
                // 500.
                statusCode = HttpStatusCode.InternalServerError;
            }
            finally
            {
                // Closes the response on every path, success or failure.
                if (response != null)
                    response.Close();
            }
            return statusCode;
        }        

        /// <summary>
        /// Handles the Click event of the btnCredential control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnCredential_Click(object sender, EventArgs e)
        {
           // Modal dialog; the using block disposes it once it closes.
           using (frmThwackCredentials frm = new frmThwackCredentials())
               frm.ShowDialog();
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the listView1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only a single selected row updates the pane; with no selection the previous text is
            // left in place.
            if (listView1.SelectedItems != null && listView1.SelectedItems.Count == 1)
            {
                ThwackItem item = listView1.SelectedItems[0].Tag as ThwackItem;
                // Without a browser engine (Mono) there is no Document; the pane stays empty.
                if (item != null && webBrowser1.Document != null)
                {
                    // Replaces the current document rather than appending to it; false adds no
                    // history entry.
                    webBrowser1.Document.OpenNew(false);
                    string links = String.Format("<p>fileid={0}</p>", item.FileID);
                    // The placeholders put the file id paragraph before the tail; for example a
                    // row titled X with id 42 and a blank description produces head, X, the
                    // fileid=42 paragraph, then tail.
                    String html = String.Format("{0}{1}{3}{2}", HTML_HEAD,
                        item.UnformattedDescription.Trim().Length <= 0 ? item.Title : item.Description,
                        HTML_TAIL,links);
                    webBrowser1.Document.Write(html);
                }
            }
        }

        /// <summary>
        /// The first click on a new column sorts ascending; further clicks on the same column
        /// toggle between ascending and descending.
        /// </summary>
        private void listView1_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column != _sortColumn)
            {
                _sortColumn = e.Column;
                listView1.Sorting = SortOrder.Ascending;
            }
            else
            {
                if (listView1.Sorting == SortOrder.Ascending)
                    listView1.Sorting = SortOrder.Descending;
                else
                    listView1.Sorting = SortOrder.Ascending;
            }
            listView1.Sort();
            // The comparer receives the column and the order chosen above, so dates and descending
            // order follow the rules in ListViewItemComparer.
            this.listView1.ListViewItemSorter = new ListViewItemComparer(e.Column, listView1.Sorting);
        }

        /// <summary>
        /// Handles the LinkClicked event of the lnkThwack control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.LinkLabelLinkClickedEventArgs"/> instance containing the event data.</param>
        private void lnkThwack_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the site in the system's default handler for web links.
            Process.Start("http://thwack.com");
        }

        /// <summary>
        /// Handles the Click event of the btnClearSelection control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnClearSelection_Click(object sender, EventArgs e)
        {
            // uncheck all of them
            foreach (ListViewItem li in listView1.Items)
            {
                // Each uncheck raises ItemChecked, but unchecking does not change the selection.
                li.Checked = false;
            }
        }
        #endregion

        #region IAsynchronousNavigateForewardPanel Members

        /// <summary>
        /// Notify the inheriting window that it can take some action now
        /// such as validating input and store results.
        /// </summary>
        public void BeforeNavigateForeward()
        {
            // The wait cursor covers the download, which blocks the UI thread until the server
            // replies.
            using (WaitCursor wait = new WaitCursor(this.FindForm().Cursor))
            {
                // Fails the page step when nothing is checked, so the wizard does not advance.
                if (listView1.CheckedItems.Count <= 0)
                {
                    MessageBox.Show(this, "You must select one or more valid templates for import to proceed.", "Import Monitor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    NotifyCallerOfTestResult(false);
                    return;
                }
                // Only the first checked row is downloaded; the ItemCheck handler keeps at most
                // one row checked.
                ListViewItem lvi = listView1.CheckedItems[0];
                
                ThwackItem ti = null;
                CustomPoller cp = null;
                if (lvi != null)
                {
                    ti = lvi.Tag as ThwackItem;
                    if (ti != null)
                    {
                        Dictionary<String,CustomPoller> dict = null;
                        HttpStatusCode statusCode = DownloadNdpFromThwack(ti.FileID.ToString(), out dict);
                        // An empty or null result counts as failure whatever the status; a 401
                        // gets a message pointing at the credentials.
                        if (dict == null || dict.Count <= 0)
                        {
                            if (statusCode == System.Net.HttpStatusCode.Unauthorized)
                            {
                                MessageBox.Show(this, String.Format("Unable to download '{0}'. Please ensure your thwack credentials have been entered correctly.",ti.Title), "Import Monitor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                MessageBox.Show(this, String.Format("Unable to download '{0}' due to an error or communications failure.\r\n\r\nStatus Code ({1} - {2}) was returned from the server.", ti.Title, (int)statusCode, statusCode), "Import Monitor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            NotifyCallerOfTestResult(false);
                            return;
                        }
                        // Takes the first non-null poller in the dictionary's enumeration order;
                        // any others are ignored.
                        foreach (KeyValuePair<String,CustomPoller> kvp in dict)
                        {
                            if (kvp.Value != null)
                            {
                                cp = kvp.Value;
                                break;
                            }
                        }
                    }
                }
                
                // Overwritten on every attempt, so a failed attempt after a successful one leaves
                // null here.
                _ndpToImport = cp;
                if (_ndpToImport == null)
                {
                    MessageBox.Show(this, "You must select one or more valid templates for import to proceed.", "Import Monitor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    NotifyCallerOfTestResult(false);
                    return;
                }
                NotifyCallerOfTestResult(true);
            }
        }
        
        /// <summary>
        /// Notify the callback of the result
        /// </summary>
        /// <param name="testPassed">if set to <c>true</c> [test passed].</param>
        private void NotifyCallerOfTestResult(Boolean testPassed)
        {
            // Does nothing when no callback was supplied.
            if (_navigateForewardCallback != null)
                _navigateForewardCallback(testPassed);
        }

        #endregion

        /// <summary>
        /// ItemCheck fires before the new state applies, so unchecking every row in CheckedItems
        /// here leaves only the newly checked row checked, like radio buttons.
        /// </summary>
        private void listView1_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (e.NewValue == CheckState.Checked)
            {
                List<ListViewItem> temp = new List<ListViewItem>();
                foreach (ListViewItem lvi in listView1.CheckedItems)
                {
                    temp.Add(lvi);
                }

                foreach (ListViewItem lvi2 in listView1.CheckedItems)
                {
                    lvi2.Checked = false;
                }
            }
        }

        /// <summary>
        /// Checking a row also selects it, so its description appears; skipped while the list is
        /// first loading.
        /// </summary>
        private void listView1_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (e.Item == null || _loading)
                return;
            e.Item.Selected = true;
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Wired to the Change credentials button; opens the credentials form without blocking this
        /// page.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            frmThwackCredentials frm = new frmThwackCredentials();
            frm.Show();
        }

        private SplitContainer splitContainer1;
        private ListView listView1;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private WebBrowser webBrowser1;
        private Button btnClearSelection;
        private LinkLabel lnkThwack;
        private IContainer components;
        private Button btnChangeCreds;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer-owned components only when called from Dispose(), not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; the constructor later replaces the list columns and the label text set
        /// here, and LinkArea(0, 6) links only the first six characters.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThwackListControl));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.btnClearSelection = new System.Windows.Forms.Button();
            this.lnkThwack = new System.Windows.Forms.LinkLabel();
            this.btnChangeCreds = new System.Windows.Forms.Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Location = new System.Drawing.Point(5, 48);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.listView1);
            this.splitContainer1.Panel1MinSize = 100;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.webBrowser1);
            this.splitContainer1.Panel2MinSize = 100;
            this.splitContainer1.Size = new System.Drawing.Size(697, 264);
            this.splitContainer1.SplitterDistance = 370;
            this.splitContainer1.TabIndex = 1;
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.ForeColor = System.Drawing.Color.Black;
            this.listView1.FullRowSelect = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(0, 0);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(368, 262);
            this.listView1.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView1_ColumnClick);
            this.listView1.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView1_ItemChecked);
            this.listView1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listView1_ItemCheck);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Monitor";
            this.columnHeader1.Width = 138;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Author";
            this.columnHeader2.Width = 108;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Publication";
            this.columnHeader3.Width = 107;
            // 
            // webBrowser1
            // 
            this.webBrowser1.AllowNavigation = false;
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScriptErrorsSuppressed = true;
            this.webBrowser1.Size = new System.Drawing.Size(321, 262);
            this.webBrowser1.TabIndex = 0;
            // 
            // btnClearSelection
            // 
            this.btnClearSelection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClearSelection.Location = new System.Drawing.Point(142, 318);
            this.btnClearSelection.Name = "btnClearSelection";
            this.btnClearSelection.Size = new System.Drawing.Size(130, 23);
            this.btnClearSelection.TabIndex = 2;
            this.btnClearSelection.Text = "Clear &all selections";
            this.btnClearSelection.UseVisualStyleBackColor = true;
            this.btnClearSelection.Visible = false;
            this.btnClearSelection.Click += new System.EventHandler(this.btnClearSelection_Click);
            // 
            // lnkThwack
            // 
            this.lnkThwack.ActiveLinkColor = System.Drawing.Color.WhiteSmoke;
            this.lnkThwack.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkThwack.DisabledLinkColor = System.Drawing.Color.WhiteSmoke;
            this.lnkThwack.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lnkThwack.LinkArea = new System.Windows.Forms.LinkArea(0, 6);
            this.lnkThwack.LinkColor = System.Drawing.Color.WhiteSmoke;
            this.lnkThwack.Location = new System.Drawing.Point(3, 5);
            this.lnkThwack.Name = "lnkThwack";
            this.lnkThwack.Size = new System.Drawing.Size(698, 36);
            this.lnkThwack.TabIndex = 0;
            this.lnkThwack.TabStop = true;
            this.lnkThwack.Text = resources.GetString("lnkThwack.Text");
            this.lnkThwack.UseCompatibleTextRendering = true;
            this.lnkThwack.VisitedLinkColor = System.Drawing.Color.WhiteSmoke;
            this.lnkThwack.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkThwack_LinkClicked);
            // 
            // btnChangeCreds
            // 
            this.btnChangeCreds.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnChangeCreds.Location = new System.Drawing.Point(6, 318);
            this.btnChangeCreds.Name = "btnChangeCreds";
            this.btnChangeCreds.Size = new System.Drawing.Size(130, 23);
            this.btnChangeCreds.TabIndex = 3;
            this.btnChangeCreds.Text = "Change credentials";
            this.btnChangeCreds.UseVisualStyleBackColor = true;
            this.btnChangeCreds.Click += new System.EventHandler(this.button1_Click);
            // 
            // ThwackListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnChangeCreds);
            this.Controls.Add(this.lnkThwack);
            this.Controls.Add(this.btnClearSelection);
            this.Controls.Add(this.splitContainer1);
            this.Name = "ThwackListControl";
            this.Size = new System.Drawing.Size(708, 353);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }

    /// <summary>
    /// Sorts rows by one column: the publication column compares the DateTime in the tag, the
    /// others compare displayed text.
    /// </summary>
    class ListViewItemComparer : System.Collections.IComparer
    {
        private int col;
        private SortOrder order;
        public ListViewItemComparer()
        {
            col = 0;
            order = SortOrder.Ascending;
        }
        public ListViewItemComparer(int column, SortOrder order)
        {
            col = column;
            this.order = order;
        }
        public int Compare(object x, object y)
        {
            // Overwritten by both branches below before it is returned.
            int returnVal = -1;
            ListViewItem lviX = x as ListViewItem;
            ListViewItem lviY = y as ListViewItem;
            ThwackItem tiX = lviX.Tag as ThwackItem;
            ThwackItem tiY = lviY.Tag as ThwackItem;
            // Returns 0 when either object is not a ListViewItem, so such pairs are treated as
            // equal.
            if(lviX == null || lviY == null)
                return 0;
            
            // Column 2 compares real dates, so dates order by time rather than by their text; rows
            // without a ThwackItem tag fall back to text.
            if (col == 2 && tiX != null && tiY != null)
            {
                returnVal = tiX.PubDate.CompareTo(tiY.PubDate);
            }
            else
            {
                // String.Compare here is culture-sensitive and case-sensitive.
                returnVal = String.Compare(lviX.SubItems[col].Text,
                                lviY.SubItems[col].Text);
            }
            // Determine whether the sort order is descending.             
            if (order == SortOrder.Descending)
                // Invert the value returned by String.Compare.             
                returnVal *= -1;
            // Example: for dates A before B, CompareTo gives a negative value, and under
            // Descending it becomes positive, so B sorts first.
            return returnVal;
        }
    }
}
