/*
 * Drives the community-site import list and the share form against a Python site script. The
 * script runs as a separate process on a free loopback port, with a temporary folder seeded from
 * the stub's sample monitor files. The constructor finds the solution root, starts the script,
 * points the application's URL settings at it and waits until the port accepts connections.
 * Dispose kills the process and deletes the folder, so each test gets its own site. Private
 * members of ThwackListControl and frmExportToThwack are reached through reflection, and the
 * CurrentConfig credentials set here decide whether the site accepts downloads and uploads.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NetDevMonitor;
using Xunit;

namespace NetDevMonitor.Thwack.Tests
{
    /// <summary>
    /// Import from and share to the community site, through ThwackListControl and frmExportToThwack,
    /// against the stand-in stubs/thwack/thwack_site.py started on a free port with its own folder.
    /// </summary>
    public class ThwackTests : IDisposable
    {
        /// <summary>
        /// These flags are wide enough to find static or instance members, public or private,
        /// through reflection.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// Each test instance gets a uniquely named temp folder, so no run sees files that another
        /// run uploaded.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "thwack-test-" + Guid.NewGuid().ToString("N"));
        readonly Process _site;
        readonly int _port;

        public ThwackTests()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the build output folder until it reaches the directory that holds the
            // solution file.
            while (!File.Exists(Path.Combine(root, "NetDevSuite.slnx")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            string stub = Path.Combine(root, "stubs", "thwack");
            Directory.CreateDirectory(_folder);
            // Only the .undp files from the stub's monitors folder are copied; they are the
            // monitors the site lists before anything is shared.
            foreach (string f in Directory.GetFiles(Path.Combine(stub, "monitors"), "*.undp"))
                File.Copy(f, Path.Combine(_folder, Path.GetFileName(f)));
            _port = FreePort();
            // The username and password passed to the script are the same ones the constructor
            // later puts into CurrentConfig, so requests made with them are accepted.
            _site = Process.Start(new ProcessStartInfo("python3", String.Format("\"{0}\" --port {1} --folder \"{2}\" --user tester --password s3cret",
                Path.Combine(stub, "thwack_site.py"), _port, _folder)) { UseShellExecute = false });
            // Points the feed, download and upload settings at this port before any test code
            // loads the list.
            SetUrls(_port);
            // Polls up to 100 times at 100 ms, about ten seconds in all, for the script to start
            // listening; if it never answers, the loop simply ends.
            for (int i = 0; i < 100 && !Answers(); i++)
                Thread.Sleep(100);
            CurrentConfig.Instance.ThwackUsername = "tester";
            CurrentConfig.Instance.ThwackPassword = "s3cret";
        }

        public void Dispose()
        {
            if (!_site.HasExited)
                _site.Kill();
            // Waiting after the kill makes sure the process has ended before its folder is
            // deleted.
            _site.WaitForExit();
            Directory.Delete(_folder, true);
        }

        static int FreePort()
        {
            // Binding to port 0 lets the operating system pick an unused loopback port; the
            // listener is stopped at once so the script can take that port.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static void SetUrls(int port)
        {
            // The settings class is found by its type name and its static Default instance is read
            // through reflection; writing through the indexer changes the values for this process.
            ApplicationSettingsBase s = (ApplicationSettingsBase)typeof(ThwackListControl).Assembly
                .GetType("NetDevMonitor.settings").GetProperty("Default").GetValue(null, null);
            string site = "http://127.0.0.1:" + port;
            s["ThwackFeedUrl"] = site + "/productfeeds/contentlibrary.aspx?showfolder=udpollers";
            s["ThwackDownloadUrl"] = site + "/api/downloadfromproduct.ashx";
            s["ThwackUploadUrl"] = site + "/api/uploadfromproduct.ashx";
        }

        bool Answers()
        {
            try
            {
                // Answers is true once a TCP connect succeeds; the client is disposed right away.
                using (new TcpClient("127.0.0.1", _port))
                    return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>A form holding the list, loaded from the site as ThwackMonitorsForm does (cache reset).</summary>
        static ThwackListControl LoadedList(Form form)
        {
            // _lastCacheUpdate is static and so shared by every list in the process; setting it to
            // MinValue discards an earlier test's load, so this list reads the site again.
            typeof(ThwackListControl).GetField("_lastCacheUpdate", Any).SetValue(null, DateTime.MinValue);
            ThwackListControl list = new ThwackListControl();
            form.Controls.Add(list);
            form.Show();
            list.InitializeList();
            return list;
        }

        static ListView Items(ThwackListControl list)
        {
            // listView1 is private, so the rows are read through reflection.
            return (ListView)typeof(ThwackListControl).GetField("listView1", Any).GetValue(list);
        }

        /// <summary>Checks the item titled so, as the user does, and imports it; null when refused.</summary>
        static CustomPoller Import(ThwackListControl list, string title)
        {
            // Every row whose text matches is checked; a title that matches nothing leaves no row
            // checked.
            foreach (ListViewItem lvi in Items(list).Items)
                if (lvi.Text == title)
                    lvi.Checked = true;
            bool? passed = null;
            // BeforeNavigateForeward reports through ValidationCallback whether it may move on;
            // the test requires true and then reads the downloaded poller from NdpToImport.
            list.ValidationCallback = ok => passed = ok;
            list.BeforeNavigateForeward();
            Assert.True(passed);
            return list.NdpToImport;
        }

        [Fact]
        public void ImportListsTheSiteAndDownloadsTheCheckedMonitor()
        {
            using (Form form = new Form())
            {
                ThwackListControl list = LoadedList(form);
                List<string> titles = new List<string>();
                foreach (ListViewItem lvi in Items(list).Items)
                    titles.Add(lvi.Text + "|" + lvi.SubItems[1].Text);
                // Each row is read as its title and its second-column text; the two rows come from
                // the seeded .undp files, in list order.
                Assert.Equal(new[] { "Interface inbound octets|labuser", "System contact|netadmin" }, titles);

                CustomPoller ndp = Import(list, "System contact");
                // The OID comes from the downloaded file, which shows the checked row was the one
                // fetched; that row is also left selected.
                Assert.Equal("1.3.6.1.2.1.1.4", ndp.OID);
                Assert.True(Items(list).Items[1].Selected);
            }
        }

        [Fact]
        public void DownloadWithWrongPasswordIsRefused()
        {
            CurrentConfig.Instance.ThwackPassword = "wrong";
            using (Form form = new Form())
            {
                ThwackListControl list = LoadedList(form);
                // After Invoke, the second slot holds whatever the method wrote to its
                // by-reference parameter.
                object[] args = { "101", null };
                object status = typeof(ThwackListControl).GetMethod("DownloadNdpFromThwack", Any).Invoke(list, args);
                // With the wrong password the method returns 401, and the by-reference result
                // stays null.
                Assert.Equal(HttpStatusCode.Unauthorized, status);
                Assert.Null(args[1]);
            }
        }

        [Fact]
        public void SharedMonitorAppearsInTheImportListAndOnlyWithTheRightCredentials()
        {
            CustomPoller mine = new CustomPoller();
            mine.UniqueName = "Shared uptime";
            mine.OID = "1.3.6.1.2.1.1.3";
            // Upload is private and returns the HTTP status, so a single form instance can try
            // both passwords in turn.
            MethodInfo upload = typeof(frmExportToThwack).GetMethod("Upload", Any);
            CurrentConfig.Instance.ThwackPassword = "wrong";
            using (frmExportToThwack share = new frmExportToThwack(mine.UniqueName, mine))
            {
                // The password is changed between the two calls on the same form, and the status
                // goes from 401 to 200.
                Assert.Equal(HttpStatusCode.Unauthorized, upload.Invoke(share, null));
                CurrentConfig.Instance.ThwackPassword = "s3cret";
                Assert.Equal(HttpStatusCode.OK, upload.Invoke(share, null));
            }
            using (Form form = new Form())
            {
                ThwackListControl list = LoadedList(form);
                // The shared monitor joins the two seeded ones, so the freshly loaded list has
                // three rows.
                Assert.Equal(3, Items(list).Items.Count);
                CustomPoller got = Import(list, "Shared uptime");
                Assert.Equal("1.3.6.1.2.1.1.3", got.OID);
            }
        }

        [Fact]
        public void UnreachableSiteShowsTheConnectionHintAndIsNotCached()
        {
            // A port that was free a moment ago has no listener, so every request to the site
            // fails to connect.
            SetUrls(FreePort());
            List<string> shown = new List<string>();
            using (Form form = new Form())
            using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                // Reads and closes the message box the list shows.
                closer.Tick += delegate
                {
                    // Any open form other than the test's own is taken to be the message box; its
                    // private msgbox_text is read when its type has that field, and its title
                    // otherwise.
                    foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                        if (open != form)
                        {
                            FieldInfo text = open.GetType().GetField("msgbox_text", Any);
                            shown.Add(text != null ? (string)text.GetValue(open) : open.Text);
                            open.Close();
                        }
                };
                // The box appears while InitializeList runs, so the timer is started first; its
                // ticks still fire while the box is open, which lets it close the box.
                closer.Start();
                ThwackListControl list = LoadedList(form);
                Assert.Empty(Items(list).Items);
            }
            Assert.Single(shown);
            Assert.Contains("verify you are able to connect", shown[0]);
            // A failed load must leave the cache time at MinValue, so the next load tries the site
            // again.
            Assert.Equal(DateTime.MinValue, typeof(ThwackListControl).GetField("_lastCacheUpdate", Any).GetValue(null));
        }
    }
}
