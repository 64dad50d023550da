using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace NetDevMonitor.Tests
{
    public class MainFormTests : IClassFixture<SnmpdFixture>
    {
        /// <summary>
        /// The texts of every display item in the control tree.
        /// </summary>
        private static string[] DisplayedRows(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => c is UIControls.QueryDisplayItem
                ? new[] { string.Join(" | ", c.Controls.OfType<Label>().Select(l => l.Text)) }
                : DisplayedRows(c)).ToArray();
        }

        /// <summary>
        /// Runs the widget on its own UI thread, calling poll every 200 ms until it returns true,
        /// and tells whether the tray icon was disposed when the widget ended.
        /// </summary>
        private static bool RunWidget(Func<MainForm, bool> poll)
        {
            bool trayIconGone = false;
            Thread ui = new Thread(() =>
            {
                MainForm form = new MainForm();
                Dialog.Field<NotifyIcon>(form, "notifyIcon1").Disposed += delegate { trayIconGone = true; };
                System.Windows.Forms.Timer watch = new System.Windows.Forms.Timer();
                watch.Interval = 200;
                watch.Tick += delegate
                {
                    if (poll(form))
                        watch.Stop();
                };
                watch.Start();
                Application.Run(form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(ui.Join(30000), "the widget did not end");
            return trayIconGone;
        }

        [Fact]
        public void ConfiguredWidgetShowsThePolledValueOfItsMonitor()
        {
            string profile = Path.Combine(Path.GetTempPath(), "ndm-ui-" + Guid.NewGuid().ToString("N"));
            string oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", profile);
            try
            {
                // What the first run leaves: the default monitors, a v2c credential, the device and
                // the chosen monitor in the settings.
                Directory.CreateDirectory(CurrentConfig.DataFolder);
                File.WriteAllBytes(CurrentConfig.Instance.SavedNDPsFileNameAndLocation, Properties.Resources.DefaultMonitors);
                SnmpCredManager.AddCredential(new SnmpCredential("lab v2c", "public", 2));
                SnmpCredManager.Serialize();
                settings.Default.Initialized = true;
                settings.Default.DeviceName = "127.0.0.1";
                settings.Default.Ndp_Credential_Name = "lab v2c";
                settings.Default.NdpName = "System Name";
                settings.Default.Save();

                string[] rows = new string[0];
                // Named by the program's product name, as the poller editor's help link names it.
                string product = typeof(MainForm).Assembly.GetName().Name;
                string redirect = Path.Combine(Path.GetTempPath(), "sw_" + product + "_redir.htm");
                bool trayIconGone = RunWidget(form =>
                {
                    Form settingsDialog = Application.OpenForms["ConfigForm"];
                    if (rows.Length == 0)
                    {
                        rows = DisplayedRows(form);
                        // The settings from the tray icon's menu, then their "Change..." credential dialog.
                        if (rows.Length > 0)
                            form.BeginInvoke(new MethodInvoker(() => Dialog.Click(form, "toolStripMenuItem1_Click")));
                    }
                    else if (settingsDialog != null && Application.OpenForms["frmSnmpCredentials"] == null)
                        form.BeginInvoke(new MethodInvoker(() => Dialog.Click(settingsDialog, "btnCredChange_Click")));
                    else if (settingsDialog != null)
                    {
                        // What Exit must put right: a help redirect page left in the temp folder and
                        // the known monitors not yet written.
                        File.WriteAllText(redirect, "");
                        File.Delete(CurrentConfig.Instance.SavedNDPsFileNameAndLocation);
                        // Exit from the tray icon's menu, with both dialogs open.
                        Dialog.Click(form, "exitToolStripMenuItem_Click");
                        return true;
                    }
                    return false;
                });
                Assert.Equal(new[] { "SNMPv2-MIB:sysName | ndm-test-agent" }, rows);
                Assert.True(trayIconGone, "Exit left the tray icon to the finalizer");
                Assert.True(File.Exists(CurrentConfig.Instance.SavedNDPsFileNameAndLocation), "Exit did not save the known monitors");
                Assert.False(File.Exists(redirect), "Exit left the help redirect page");

                // Saved settings naming a monitor that is no longer known end the widget at its start.
                settings.Default.NdpName = "No Such Monitor";
                settings.Default.Save();
                Assert.True(RunWidget(form => false), "the failed start left the tray icon to the finalizer");
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfigHome);
                settings.Default.Initialized = false;
                settings.Default.Save();
            }
        }

        [Fact]
        public void KnownMonitorsKeepTheirPollerTypeFromExitToTheNextStart()
        {
            CustomPollerType[] types = { CustomPollerType.RawValue, CustomPollerType.Counter, CustomPollerType.Rate, CustomPollerType.Calculation };
            Dictionary<string, CustomPoller> known = new Dictionary<string, CustomPoller>();
            foreach (CustomPollerType type in types)
                known[type.ToString()] = new CustomPoller { UniqueName = type.ToString(), PollerType = type };
            string file = Path.GetTempFileName();
            try
            {
                // Written as Exit saves the known monitors, read as the next start loads them.
                ImportExport.SaveNDPs(known, file);
                Dictionary<string, CustomPoller> loaded = ImportExport.LoadNDPs(file);
                Assert.Equal(types, types.Select(t => loaded[t.ToString()].PollerType).ToArray());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void MonitorPanelTakesTheWorstRowStatusByThresholdAndCollapsesToItsHeaderAlsoInAHiddenWidget()
        {
            // The widget started with Minimize on Start: its form has not been shown yet.
            Form hiddenWidget = new Form();
            NdpRequest request = new NdpRequest(new CustomPoller(), new Threshold(10, 20), IPAddress.Loopback);
            SnmpPollingContext context = new SnmpPollingContext(null, request, null);
            Func<double, SnmpEntry> reading = v => new SnmpEntry("row", v.ToString()) { IsNumeric = true, NumericValue = v };
            UIControls.NdpPanelType panel = new UIControls.NdpPanelType();
            hiddenWidget.Controls.Add(panel);
            UIControls.QueryDisplayItem low = new UIControls.QueryDisplayItem(context, reading(5));
            UIControls.QueryDisplayItem high = new UIControls.QueryDisplayItem(context, reading(15));
            panel.Add(low);
            panel.Add(high);
            Assert.Equal(UIControls.StatusType.OK, low.Status);
            Assert.Equal(UIControls.StatusType.Warning, panel.Status);

            high.UpdateQuery(context, reading(25));
            Assert.Equal(UIControls.StatusType.Critical, panel.Status);

            int expanded = panel.Height;
            panel.Expanded = false;
            Assert.Equal(expanded - low.Height - high.Height, panel.Height);
            panel.Expanded = true;
            Assert.Equal(expanded, panel.Height);

            // A long value ends inside its row, at the width the widget gives the rows.
            panel.Width = 494;
            Label value = high.Controls.OfType<Label>().Last();
            Assert.InRange(value.Right, 0, high.Width);
            hiddenWidget.Dispose();
        }
    }
}
