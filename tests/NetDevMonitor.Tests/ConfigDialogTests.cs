using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using NetDevMonitor.CustomPollerWizard;
using NetDevMonitor.MibBrowser;
using NetDevMonitor.UIControls;
using ValteMex.Net.SNMP;
using Xunit;

namespace NetDevMonitor.Tests
{
    internal static class Dialog
    {
        /// <summary>
        /// A control or handler of a dialog, as the user reaches it.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            // Only fields found on the runtime type are reached: a private field declared in a
            // base class is not returned by GetField, and the resulting null FieldInfo makes
            // GetValue throw NullReferenceException. A field of another type makes the cast throw
            // InvalidCastException.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        public static void Click(object owner, string handler)
        {
            // Runs the handler synchronously with the owner as sender, as a button's Click would.
            // A handler that shows a modal dialog does not return until that dialog closes, and an
            // exception from the handler comes back wrapped in TargetInvocationException.
            owner.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, new object[] { owner, EventArgs.Empty });
        }

        /// <summary>
        /// Clicks, and cancels the named dialog that the click opens; that dialog, or null when none opened.
        /// </summary>
        public static Form ClickAndCancel(object owner, string handler, string dialog)
        {
            Form opened = null;
            // The timer is started before the click because Click blocks in the modal dialog; a
            // WinForms timer ticks on this thread from the message loop that ShowDialog pumps, so
            // polling still happens while the handler waits.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    // Application.OpenForms is indexed by Form.Name; setting DialogResult on a
                    // modal form closes it, which lets Click return.
                    opened = Application.OpenForms[dialog];
                    if (opened != null)
                    {
                        timer.Stop();
                        opened.DialogResult = DialogResult.Cancel;
                    }
                };
                timer.Start();
                Click(owner, handler);
            }
            // Stays null when no form of that name appeared before Click returned and the timer
            // was disposed. A form that did appear is returned even though it is already closed,
            // so callers can inspect it.
            return opened;
        }
    }

    public class ThresholdEditorTests
    {
        [Fact]
        public void ShowsSetLevelsAndLeavesUnsetOnesBlank()
        {
            ThresholdEditor editor = new ThresholdEditor();
            // With warning 20 and double.MinValue as critical, the test expects a blank critical
            // box. Under Less, 15 is below 20, so it gives Warning.
            editor.Threshold = new Threshold(20, double.MinValue, ThresholdOperator.Less);
            Assert.Equal("20", Dialog.Field<TextBox>(editor, "txtWarning").Text);
            Assert.Equal("", Dialog.Field<TextBox>(editor, "txtCritical").Text);
            Assert.Equal(Status.Warning, editor.Threshold.CalculateStatus(15));

            // Setting null is expected to reset the editor rather than return null: blank boxes,
            // operator Greater and no levels set.
            editor.Threshold = null;
            Assert.Equal("", Dialog.Field<TextBox>(editor, "txtWarning").Text);
            Assert.Equal(ThresholdOperator.Greater, editor.Threshold.ThresholdOperator);
            Assert.True(editor.Threshold.HasNoThresholds);
        }

        [Fact]
        public void BlankCriticalNeverTripsWhateverTheOperator()
        {
            ThresholdEditor editor = new ThresholdEditor();
            Dialog.Field<TextBox>(editor, "txtWarning").Text = "10";
            // worse[i] goes with combo index i, which the test expects to equal ThresholdOperator
            // value i. Each is a value expected to give Warning against the level of 10, from 10
            // itself to ±1e12. With critical blank, none may give Critical, however far past 10 it
            // is.
            double[] worse = { 1e12, 1e12, 10, -1e12, -1e12 };
            for (int i = 0; i < worse.Length; i++)
            {
                Dialog.Field<ComboBox>(editor, "cboOperator").SelectedIndex = i;
                Threshold t = editor.Threshold;
                Assert.Equal((ThresholdOperator)i, t.ThresholdOperator);
                Assert.False(t.HasCriticalThreshold);
                Assert.Equal(Status.Warning, t.CalculateStatus(worse[i]));
            }
        }
    }

    public class CredentialDialogTests
    {
        [Fact]
        public void V3CredentialMadeInTheDialogIsRegisteredAndSavedUnderItsName()
        {
            string xdg = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            string dir = Path.Combine(Path.GetTempPath(), "ndm-cred-" + Guid.NewGuid().ToString("N"));
            // Saving then goes into a fresh temp directory instead of the user's configuration;
            // the old value, possibly null, is restored in finally.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            try
            {
                frmSnmpCredentials frm = new frmSnmpCredentials();
                frm.SnmpCredential = null;
                Dialog.Field<TextBox>(frm, "txtName").Text = "lab v3";
                // Index 2 of the version list is expected to make a version 3 credential, as
                // checked below.
                Dialog.Field<ComboBox>(frm, "cboVersion").SelectedIndex = 2;
                Dialog.Field<TextBox>(frm, "txtUser").Text = "shaaes";
                Dialog.Field<ComboBox>(frm, "cboAuth").SelectedItem = SNMPAuth.SHA;
                Dialog.Field<TextBox>(frm, "txtAuthPwd").Text = "authpass123";
                Dialog.Field<ComboBox>(frm, "cboPriv").SelectedItem = SNMPPriv.AES128;
                Dialog.Field<TextBox>(frm, "txtPrivPwd").Text = "privpass123";
                Dialog.Click(frm, "btnOk_Click");

                // OK is expected to close the dialog and register the new credential with
                // SnmpCredManager under its typed name, as the very object the dialog hands back.
                Assert.Equal(DialogResult.OK, frm.DialogResult);
                SnmpCredential made = frm.SnmpCredential;
                Assert.Same(made, SnmpCredManager.GetCredentialByName("lab v3"));
                SnmpCredManager.Serialize();
                SnmpCredManager.Deserialize();
                SnmpCredential loaded = SnmpCredManager.GetCredentialByName("lab v3");
                Assert.NotSame(made, loaded);
                // NotSame together with Equal shows that the round trip through Serialize and
                // Deserialize yields a new object whose Equals compares contents rather than
                // references.
                Assert.Equal(made, loaded);
                Assert.Equal(3, loaded.Version);
                Assert.Equal(SNMPPriv.AES128, loaded.V3SessionHandle.PrivacyType);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", xdg);
                // The directory exists only if something was saved into it.
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
        }
    }

    public class SettingsDialogTests
    {
        [Fact]
        public void ThwackCredentialsEnteredMeanwhileSurviveTheSettingsOkAndItsDialogsAreDisposed()
        {
            string xdg = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "ndm-settings-" + Guid.NewGuid().ToString("N")));
            CustomPoller active = CurrentConfig.Instance.NDP;
            // The stored thwack user and encrypted password are kept here, and restored and saved
            // again in finally together with the monitor.
            string user = settings.Default.ThwackUsername, password = settings.Default.ThwackPasswordEnc;
            CurrentConfig.Instance.NDP = new CustomPoller { UniqueName = "System Name", OID = "1.3.6.1.2.1.1.5" };
            CurrentConfig.Instance.ThwackUsername = "";
            // Saving the empty user means the test starts with no thwack credentials stored.
            settings.Default.Save();
            try
            {
                using (MainForm widget = new MainForm())
                using (ConfigForm dlg = new ConfigForm(widget))
                {
                    // "Select a Monitor...", cancelled.
                    Form known = Dialog.ClickAndCancel(dlg, "btnLoadMonitor_Click", "frmKnownMonitorsList");
                    // ClickAndCancel hands back the form after it closed, so IsDisposed shows
                    // whether the handler disposed it.
                    Assert.True(known.IsDisposed, "a closed dialog was left to the finalizer");

                    // "Import from thwack..." -> "Change credentials", then OK in the settings.
                    frmThwackCredentials credentials = new frmThwackCredentials();
                    Dialog.Field<TextBox>(credentials, "txtUser").Text = "demo";
                    Dialog.Field<TextBox>(credentials, "txtPassword").Text = "thwack";
                    // The credentials dialog is confirmed while ConfigForm is still open, as the
                    // import's Change credentials button would do. The settings OK that follows
                    // must keep them, not put back the empty user that was set above.
                    Dialog.Click(credentials, "btnOk_Click");
                    Dialog.Field<ComboBox>(dlg, "cboHost").Text = "127.0.0.1";
                    Dialog.Click(dlg, "btnOk_Click");
                    Assert.Equal(DialogResult.OK, dlg.DialogResult);
                }
                // Reload drops in-memory settings values and rereads the saved ones, so the checks
                // below pass only if the credentials were persisted.
                settings.Default.Reload();
                Assert.Equal("demo", CurrentConfig.Instance.ThwackUsername);
                Assert.Equal("thwack", CurrentConfig.Instance.ThwackPassword);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", xdg);
                CurrentConfig.Instance.NDP = active;
                settings.Default.ThwackUsername = user;
                settings.Default.ThwackPasswordEnc = password;
                settings.Default.Initialized = false;
                settings.Default.Save();
            }
        }

        [Fact]
        public void WithNoMonitorLoadedBrowseMibAndSelectAMonitorStillOpen()
        {
            CustomPoller active = CurrentConfig.Instance.NDP;
            CurrentConfig.Instance.NDP = null;
            try
            {
                using (MainForm widget = new MainForm())
                using (ConfigForm dlg = new ConfigForm(widget))
                {
                    Dialog.Field<ComboBox>(dlg, "cboHost").Text = "127.0.0.1";
                    // Both buttons are expected to open their dialogs even with NDP null; non-null
                    // means a form with that Name appeared during the click.
                    Assert.NotNull(Dialog.ClickAndCancel(dlg, "btnBrowseMib_Click", "frmMibBrowser"));
                    Assert.NotNull(Dialog.ClickAndCancel(dlg, "btnLoadMonitor_Click", "frmKnownMonitorsList"));
                }
            }
            finally
            {
                CurrentConfig.Instance.NDP = active;
            }
        }
    }

    /// <summary>
    /// A small MIB database written through the OLE DB stand-in in place of the shared one, which
    /// is put back afterwards. iso (1) itself is not stored, as the MIB compiler leaves it out.
    /// </summary>
    public sealed class SmallMibDatabase : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates an empty file at once. Dispose always deletes it, and it serves
        /// as the backup only when a database already existed.
        /// </summary>
        private readonly string _backup = Path.GetTempFileName();
        /// <summary>
        /// Evaluated at construction, before the template overwrites the path, so Dispose knows
        /// whether to restore the old file or delete the new one.
        /// </summary>
        private readonly bool _hadDatabase = File.Exists(MibDatabaseDAL.DatabasePath);

        public SmallMibDatabase()
        {
            string path = MibDatabaseDAL.DatabasePath;
            if (_hadDatabase)
                File.Copy(path, _backup, true);
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries' directory until one of them contains the template.
            // TrimEnd('/') makes GetDirectoryName drop the last folder rather than just the
            // trailing slash: /a/b/bin/ becomes /a/b.
            while (!File.Exists(Path.Combine(dir, "ValteMex.MibCompiler.Gui/Resources/MIBs_Template.db")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Overwrites whatever is at the path, so each fixture inserts its rows into a fresh
            // copy of the template.
            File.Copy(Path.Combine(dir, "ValteMex.MibCompiler.Gui/Resources/MIBs_Template.db"), path, true);

            // name, OID, TypeI, TypeS, Access (1 read-only, 4 not accessible), Enum
            object[][] rows =
            {
                new object[] { "org", "1.3", 0, "", 4, "" },
                new object[] { "ifTable", "1.3.1", 48, "SEQUENCE OF IfEntry", 4, "" },
                new object[] { "ifEntry", "1.3.1.1", 48, "IfEntry", 4, "" },
                new object[] { "ifIndex", "1.3.1.1.1", 2, "InterfaceIndex", 1, "" },
                new object[] { "ifDescr", "1.3.1.1.2", 4, "DisplayString", 1, "" },
                new object[] { "ifOperStatus", "1.3.1.1.8", 2, "INTEGER", 1, "ifOperStatus" },
                new object[] { "ifInOctets", "1.3.1.1.10", 65, "Counter32", 1, "" },
                new object[] { "ifExt", "1.3.1.1.20", 0, "", 4, "" },
                new object[] { "ifExtOctets", "1.3.1.1.20.1", 65, "Counter32", 1, "" },
                new object[] { "sysName", "1.3.2", 4, "DisplayString", 1, "" },
            };
            using (OleDbConnection conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path))
            {
                conn.Open();
                foreach (object[] row in rows)
                {
                    string oid = (string)row[1];
                    // The eight ? marks take the eight values in the order they are added below,
                    // so that order must follow the column list. Primary and Index are bracketed
                    // as SQL keywords, and the quoted literals are left as they are.
                    using (OleDbCommand cmd = new OleDbCommand("INSERT INTO Tree (MIB, Name, [Primary], ParentOID, [Index], OID, TypeI, TypeS, Description, Access, Status, Enum) " +
                        "VALUES ('TEST-MIB', ?, 1, ?, ?, ?, ?, ?, '', ?, 1, ?)", conn))
                    {
                        cmd.Parameters.AddWithValue("@name", row[0]);
                        // For 1.3.1.1.20.1 this gives ParentOID 1.3.1.1.20 and Index 1. For org,
                        // 1.3, the parent is 1, which has no row of its own.
                        cmd.Parameters.AddWithValue("@parent", oid.Substring(0, oid.LastIndexOf('.')));
                        cmd.Parameters.AddWithValue("@index", int.Parse(oid.Substring(oid.LastIndexOf('.') + 1)));
                        cmd.Parameters.AddWithValue("@oid", oid);
                        cmd.Parameters.AddWithValue("@typeI", row[2]);
                        cmd.Parameters.AddWithValue("@typeS", row[3]);
                        cmd.Parameters.AddWithValue("@access", row[4]);
                        cmd.Parameters.AddWithValue("@enum", row[5]);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Runs once, after the last test of the class that uses this fixture, and puts the shared
        /// database back as it was.
        /// </summary>
        public void Dispose()
        {
            if (_hadDatabase)
                File.Copy(_backup, MibDatabaseDAL.DatabasePath, true);
            else
                File.Delete(MibDatabaseDAL.DatabasePath);
            File.Delete(_backup);
        }
    }

    /// <summary>
    /// xUnit builds one SmallMibDatabase before this class's first test and disposes it after its
    /// last, so every test here reads the same ten rows.
    /// </summary>
    public class MibBrowsingTests : IClassFixture<SmallMibDatabase>
    {
        private static MibTree OpenBrowser(frmMibBrowser frm)
        {
            frm.Show();
            // DoEvents processes the messages that Show queued, so whatever the form does on being
            // shown has run before its tree is read.
            Application.DoEvents();
            return Dialog.Field<MibTree>(Dialog.Field<global::NetDevMonitor.MibBrowser.MibBrowser>(frm, "mibBrowser"), "mibTree1");
        }

        [Fact]
        public void BrowserOpensOnTheMonitorsOidOrTheStartingOid()
        {
            using (frmMibBrowser frm = new frmMibBrowser())
            {
                frm.OidVal = MibDatabaseDAL.Get("1.3.1.1.10");
                MibTree tree = OpenBrowser(frm);
                Assert.Equal("1.3.1.1.10", tree.SelectedOIDObject.Oid);
                Assert.Equal("ifEntry", tree.SelectedOIDParentObject.Name);
            }
            using (frmMibBrowser frm = new frmMibBrowser())
            {
                frm.StartingOID = "1.3.2";
                MibTree tree = OpenBrowser(frm);
                // StartingOID 1.3.2 is expected to select sysName, whose parent 1.3 is org.
                Assert.Equal("sysName", tree.SelectedOIDObject.Name);
                Assert.Equal("org", tree.SelectedOIDParentObject.Name);
                // The test's result, "Succeeded" or "Failed: " and the reason, has room for a line of its text.
                Label result = Dialog.Field<Label>(Dialog.Field<global::NetDevMonitor.MibBrowser.MibBrowser>(frm, "mibBrowser"), "lblTestResult");
                // The range up to int.MaxValue only sets a floor: the label must be at least one
                // line of "Failed" tall in its own font.
                Assert.InRange(result.Height, TextRenderer.MeasureText("Failed", result.Font).Height, int.MaxValue);
            }
        }

        [Fact]
        public void TestThatCannotBeRunIsShownAsFailedAndSelectsNoOid()
        {
            // No SNMP credential saved yet, so there is none to test with.
            string xdg = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // Taken before the config home moves. Deserialize then loads from the empty new
            // directory, leaving no credential to test with.
            List<SnmpCredential> saved = SnmpCredManager.GetCredentials();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "ndm-nocred-" + Guid.NewGuid().ToString("N")));
            SnmpCredManager.Deserialize();
            try
            {
                using (frmMibBrowser frm = new frmMibBrowser())
                {
                    frm.StartingOID = "1.3.2";
                    OpenBrowser(frm);
                    global::NetDevMonitor.MibBrowser.MibBrowser browser = Dialog.Field<global::NetDevMonitor.MibBrowser.MibBrowser>(frm, "mibBrowser");
                    Dialog.Click(browser, "btnTest_Click");
                    Label result = Dialog.Field<Label>(browser, "lblTestResult");
                    Assert.True(result.Visible);
                    Assert.StartsWith("Failed: ", result.Text);
                    // After a failed test, OidVal stays null and no OID is handed to the caller.
                    Assert.Null(frm.OidVal);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", xdg);
                // Each credential held before the test is added back to the manager.
                foreach (SnmpCredential cred in saved)
                    SnmpCredManager.AddCredential(cred);
            }
        }

        [Fact]
        public void TablePickerOffersTheReadableColumnsAndPollsTheChosenOneAsATable()
        {
            List<string> offered = new List<string>();
            // Created before the call because the picker is shown modally. The Tick runs inside
            // that modal loop, records the offered columns, selects ifInOctets and accepts with
            // OK.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (!(f is frmSelectColumn))
                        continue;
                    timer.Stop();
                    ListBox list = Dialog.Field<ListBox>(f, "lstColumns");
                    foreach (object item in list.Items)
                        offered.Add(item.ToString());
                    // If ifInOctets were missing, IndexOf gives -1, which clears the selection.
                    list.SelectedIndex = offered.IndexOf("ifInOctets");
                    f.DialogResult = DialogResult.OK;
                    break;
                }
            };
            timer.Start();
            bool cancelled = false, asTable = false;
            // Given ifTable (1.3.1) and org (1.3). Expected: the readable columns of ifEntry
            // (Access 1) in OID order. This leaves out ifExt, which is not accessible (Access 4),
            // and ifExtOctets, which lies two levels under the entry.
            OidValue chosen = frmSelectColumn.ShowColumnPickerIfRequired(null, MibDatabaseDAL.Get("1.3.1"), MibDatabaseDAL.Get("1.3"), ref cancelled, ref asTable);
            timer.Dispose();

            Assert.Equal(new[] { "ifIndex", "ifDescr", "ifOperStatus", "ifInOctets" }, offered);
            Assert.Equal("1.3.1.1.10", chosen.Oid);
            // A column chosen from the picker is expected to be polled as a table.
            Assert.True(asTable);
            Assert.False(cancelled);

            asTable = false;
            OidValue scalar = MibDatabaseDAL.Get("1.3.2");
            // A scalar such as sysName needs no picker: the same object comes back and asTable
            // stays false.
            Assert.Same(scalar, frmSelectColumn.ShowColumnPickerIfRequired(null, scalar, MibDatabaseDAL.Get("1.3"), ref cancelled, ref asTable));
            Assert.False(asTable);
        }

        [Fact]
        public void OidTwoLevelsUnderATableIsPolledAsATable()
        {
            using (DefineCustomPoller poller = new DefineCustomPoller())
            {
                Dialog.Field<TextBox>(poller, "txtOID").Text = "1.3.1.1.20.1";
                Assert.Equal("GetSubTree", poller.NDP.SNMPGetType);
                Dialog.Field<TextBox>(poller, "txtOID").Text = "1.3.2";
                Assert.Equal("Get", poller.NDP.SNMPGetType);
            }
        }

        [Fact]
        public void LabelOfATableWithoutColumnsFoundIsEmpty()
        {
            // Outside every MIB in the database, and no device to walk.
            using (frmLabelSelection labels = new frmLabelSelection(CustomPollerLabelType.SameTable, "", "1.9.1", null, null, null))
            {
                // Asked for SameTable, the form is expected to fall back to Interface with an
                // empty label when it finds no columns.
                Assert.Equal(CustomPollerLabelType.Interface, labels.LabelType);
                Assert.Equal("", labels.Label);
            }
        }
    }

    public class KnownMonitorTestTests : IClassFixture<SnmpdFixture>
    {
        [Fact]
        public void InterfaceListNamesEachInterfaceOfTheDeviceByItsIndex()
        {
            using (DefineCustomPoller poller = new DefineCustomPoller())
            {
                poller.SnmpCredential = new SnmpCredential("lab", "public", 2);
                poller.SetDeviceInfo("127.0.0.1", IPAddress.Loopback);
                Dialog.Click(poller, "cboIface_DropDown");
                // The drop-down is expected to fill from the agent as "[index] name", with
                // interface 1 on the loopback named lo.
                Assert.Equal("[1] lo", Dialog.Field<ComboBox>(poller, "cboIface").Items[0].ToString());
            }
        }

        [Fact]
        public void InterfaceMonitorIsTestedOnItsInterface()
        {
            CustomPoller ndp = new CustomPoller();
            ndp.UniqueName = "lo description";
            ndp.OID = "1.3.6.1.2.1.2.2.1.2";
            ndp.NetObjectPrefix = "I";
            ndp.InterfaceIndex = 1;
            Dictionary<string, CustomPoller> known = CurrentConfig.Instance.NDPs;
            // Only this monitor is known while the form runs; the previous dictionary is restored
            // in finally.
            CurrentConfig.Instance.NDPs = new Dictionary<string, CustomPoller> { { ndp.UniqueName, ndp } };
            try
            {
                using (frmKnownMonitorsList frm = new frmKnownMonitorsList(frmKnownMonitorsList.Action.Load, ndp.UniqueName, true,
                    "127.0.0.1", IPAddress.Loopback, new SnmpCredential("lab", "public", 2)))
                {
                    frm.Show();
                    Dialog.Click(frm, "btnTest_Click");
                    ListViewItem item = Dialog.Field<ListView>(Dialog.Field<KnownMonitorsList>(frm, "knownMonitorsList1"), "lvMonitors").Items[0];
                    DateTime end = DateTime.Now.AddSeconds(15);
                    // The result arrives asynchronously. Messages are pumped every 20 ms until
                    // column 3 leaves "Testing..." or 15 seconds pass, and then Passed is
                    // expected.
                    while (item.SubItems[3].Text == "Testing..." && DateTime.Now < end)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(20);
                    }
                    Assert.Equal("Passed", item.SubItems[3].Text);
                }
            }
            finally
            {
                CurrentConfig.Instance.NDPs = known;
            }
        }
    }
}
