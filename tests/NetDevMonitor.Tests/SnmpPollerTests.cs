/*
 * Tests the program's SNMP poller against a local test agent that one shared fixture starts per
 * test class and stops only if it started it. Each test sets static configuration on CurrentConfig
 * and settings (device address, poller definition, credential, retries and timeout) before
 * polling, so the tests share that state. Poll builds a poller from attributes in the
 * known-monitors XML form, runs one pass through SnmpPoller and returns its request. Two
 * ISynchronizeInvoke windows control how results are delivered: Window runs each callback on a
 * pool thread, while BusyWindow never runs them and can hold the poller's thread, so Stop and
 * Start can be tested while a poll's results are held.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using NetDevMonitor;
using ValteMex.Net.SNMP;
using Xunit;

namespace NetDevMonitor.Tests
{
    /// <summary>
    /// Starts the test device (stubs/snmpd) unless one already runs, and stops it only if it was started here.
    /// </summary>
    public class SnmpdFixture : IDisposable
    {
        /// <summary>
        /// Directory that holds stubs/snmpd, found by climbing from the test's base directory.
        /// </summary>
        private readonly string _dir;
        /// <summary>
        /// False when start.sh's output does not begin with "started", for example when an agent
        /// was already running; Dispose then leaves that agent alone.
        /// </summary>
        private readonly bool _started;

        public SnmpdFixture()
        {
            _dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(_dir, "stubs/snmpd/start.sh")))
            {
                // The trailing slash must go first, because GetDirectoryName drops only what
                // follows the last separator. For example "/repo/tests/bin/" becomes
                // "/repo/tests/bin", then "/repo/tests", one level per pass.
                _dir = Path.GetDirectoryName(_dir.TrimEnd('/'));
            }
            _started = Run("start.sh").StartsWith("started");
        }

        private string Run(string script)
        {
            // The script runs through bash, with its full path as the argument.
            ProcessStartInfo psi = new ProcessStartInfo("bash", Path.Combine(_dir, "stubs/snmpd/" + script));
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            using (Process p = Process.Start(psi))
            {
                // Standard output is read to the end before WaitForExit, so a child that fills the
                // pipe cannot block while the test waits for it.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        public void Dispose()
        {
            if (_started)
            {
                Run("stop.sh");
            }
        }
    }

    public class SnmpPollerTests : IClassFixture<SnmpdFixture>
    {
        /// <summary>
        /// The window's place: runs each callback on a pool thread.
        /// </summary>
        private class Window : ISynchronizeInvoke
        {
            /// <summary>
            /// Always true, so the poller always hands its results to BeginInvoke or Invoke.
            /// </summary>
            public bool InvokeRequired { get { return true; } }
            /// <summary>
            /// DynamicInvoke returns object, so Task.Run yields a Task&lt;object&gt;, which
            /// EndInvoke casts back and blocks on. Callbacks thus run on pool threads, concurrently
            /// with the poller.
            /// </summary>
            public IAsyncResult BeginInvoke(Delegate method, object[] args) { return Task.Run(() => method.DynamicInvoke(args)); }
            public object EndInvoke(IAsyncResult result) { return ((Task<object>)result).Result; }
            public object Invoke(Delegate method, object[] args) { return method.DynamicInvoke(args); }
        }

        /// <summary>
        /// A window busy in Stop(true): nothing it is sent runs; a synchronous Invoke gives up after 10 s.
        /// BeginInvoke holds its caller until Open is set and keeps the first caller's thread.
        /// </summary>
        private class BusyWindow : ISynchronizeInvoke
        {
            /// <summary>
            /// Set by the first delivery attempt through either method; tests wait on it to know
            /// that a poll has finished.
            /// </summary>
            public readonly ManualResetEvent Called = new ManualResetEvent(false);
            /// <summary>
            /// Starts set, so BeginInvoke returns at once; a test resets it to hold the poller's
            /// thread inside BeginInvoke.
            /// </summary>
            public readonly ManualResetEvent Open = new ManualResetEvent(true);
            public Thread FirstCaller;
            public bool InvokeRequired { get { return true; } }
            public IAsyncResult BeginInvoke(Delegate method, object[] args)
            {
                // Only the first caller is kept, so a later loop cannot overwrite the thread the
                // test joins.
                FirstCaller = FirstCaller ?? Thread.CurrentThread;
                Called.Set();
                Open.WaitOne();
                // Returns a finished task without running the method, so no result reaches the
                // poller's callbacks.
                return Task.FromResult<object>(null);
            }
            public object EndInvoke(IAsyncResult result) { return null; }
            public object Invoke(Delegate method, object[] args)
            {
                Called.Set();
                // Invoke blocks for 10 s and then throws, so a poller waiting on it could not stop
                // quickly.
                Thread.Sleep(10000);
                throw new InvalidOperationException("window gone");
            }
        }

        private static readonly SnmpCredential V2c = new SnmpCredential("lab", "public", 2);

        /// <summary>
        /// xUnit builds the class once per test, so every test starts with 1 retry and a 300 ms
        /// timeout, which keeps failing polls short.
        /// </summary>
        public SnmpPollerTests()
        {
            settings.Default.SnmpRetries = 1;
            settings.Default.SnmpTimeout = TimeSpan.FromMilliseconds(300);
            CurrentConfig.Instance.DeviceName = "127.0.0.1";
        }

        /// <summary>
        /// A poller as the known-monitors file describes it.
        /// </summary>
        private static CustomPoller Poller(string attributes, string inner = "")
        {
            XmlDocument doc = new XmlDocument();
            // The attributes are pasted into the element, and inner carries child elements such as
            // Enumerations.
            doc.LoadXml("<CustomPoller " + attributes + ">" + inner + "</CustomPoller>");
            CustomPoller cp = new CustomPoller();
            cp.Deserialize(doc.DocumentElement);
            return cp;
        }

        private static SnmpCredential V3(string user, SNMPAuth auth, SNMPPriv priv)
        {
            // Every v3 credential built here uses the same auth and privacy passwords; only the
            // user and the algorithms vary.
            CV3SessionHandle h = new CV3SessionHandle();
            h.Username = user;
            h.AuthType = auth;
            h.AuthPassword = "authpass123";
            h.PrivacyType = priv;
            h.PrivacyPassword = "privpass123";
            return new SnmpCredential(user, h);
        }

        /// <summary>
        /// One pass of the program's poller against the address; returns its request.
        /// </summary>
        private static NdpRequest Poll(CustomPoller ndp, SnmpCredential cred, string address = "127.0.0.1")
        {
            // The poller is given only the window and two callbacks, so the device, poller
            // definition and credential reach it through CurrentConfig.
            CurrentConfig.Instance.NDP = ndp;
            CurrentConfig.Instance.SnmpCredential = cred;
            CurrentConfig.Instance.IPAddress = IPAddress.Parse(address);
            SnmpPollingContext result = null;
            ManualResetEvent done = new ManualResetEvent(false);
            // The error callback also releases the wait but leaves result null, so the NotNull
            // check fails when a pass ends that way. Poll failures are expected to arrive as a
            // result carrying an ErrorMessage.
            SnmpPoller poller = new SnmpPoller(new Window(), c => { result = c; done.Set(); }, e => done.Set());
            poller.Start();
            Assert.True(done.WaitOne(20000), "no poll result");
            // Stop(true) comes after the first result, so later passes of the loop do not matter
            // here.
            poller.Stop(true);
            Assert.NotNull(result);
            return result.NdpRequest;
        }

        /// <summary>
        /// The program's poller of the device's name, started, its results sent to the window.
        /// </summary>
        private static SnmpPoller StartedNamePoller(ISynchronizeInvoke window)
        {
            CurrentConfig.Instance.NDP = Poller("OID='1.3.6.1.2.1.1.5' SNMPGetType='Get'");
            CurrentConfig.Instance.SnmpCredential = V2c;
            CurrentConfig.Instance.IPAddress = IPAddress.Loopback;
            // The callbacks do nothing; these tests observe only what the window is asked to do.
            SnmpPoller poller = new SnmpPoller(window, c => { }, e => { });
            poller.Start();
            return poller;
        }

        [Fact]
        public void GetPollersShowUptimeAsTimeAndTheName()
        {
            NdpRequest up = Poll(Poller("OID='1.3.6.1.2.1.1.3' SNMPGetType='Get' Parser='Time_Ticks' MIB='SNMPv2-MIB:sysUpTime'"), V2c);
            Assert.Equal("", up.ErrorMessage);
            Assert.Equal("SNMPv2-MIB:sysUpTime", up.Results["Result"].Label);
            Assert.Matches(@"^(\d+ days, )?\d\d:\d\d:\d\d$", up.Results["Result"].FormattedValue);

            NdpRequest name = Poll(Poller("OID='1.3.6.1.2.1.1.5' SNMPGetType='Get' Parser='Text'"), V2c);
            Assert.Equal("ndm-test-agent", name.Results["Result"].FormattedValue);
        }

        [Fact]
        public void GetNextPollerReadsTheNextObject()
        {
            NdpRequest req = Poll(Poller("OID='1.3.6.1.2.1.1.5' SNMPGetType='GetNext' Parser='Text'"), V2c);
            Assert.Equal("", req.ErrorMessage);
            Assert.Equal("ndm-test-agent", req.Results["Result"].FormattedValue);
        }

        [Fact]
        public void InterfaceTableCounterBecomesRatePerTimeUnitFromTheSecondPoll()
        {
            CustomPoller ndp = Poller("OID='1.3.6.1.2.1.2.2.1.10' SNMPGetType='GetSubTree' PollerType='C' Parser='Counter' Unit='bytes' TimeUnitId='1' LabelType='Interface'");
            CurrentConfig.Instance.NDP = ndp;
            CurrentConfig.Instance.SnmpCredential = V2c;
            NdpRequest req = new NdpRequest(ndp, new Threshold(), IPAddress.Loopback);
            // The context is built directly, so RefreshResults can be called on this thread,
            // timed, without SnmpPoller's loop.
            SnmpPollingContext context = new SnmpPollingContext(null, req, new SNMPManager());

            // Timestamps on each side of each refresh bound the interval between samples: at most
            // t3 - t0 and at least t2 - t1.
            DateTime t0 = DateTime.Now;
            context.RefreshResults();
            DateTime t1 = DateTime.Now;
            SnmpEntry lo = req.Results["1"];
            Assert.Equal("lo", lo.Label);
            // The first poll has no earlier sample, so the row shows text and is not numeric.
            Assert.Equal("Collecting statistics", lo.FormattedValue);
            Assert.False(lo.IsNumeric);
            double first = double.Parse(lo.RawValue);

            // Traffic on lo; the agent refreshes its interface counters every few seconds.
            Action traffic = () =>
            {
                using (UdpClient udp = new UdpClient())
                {
                    for (int i = 0; i < 50; i++)
                    {
                        // 50 datagrams of 1000 bytes each put at least 50,000 payload bytes
                        // through lo, which is why the delta must exceed 50000.
                        udp.Send(new byte[1000], 1000, "127.0.0.1", 9);
                    }
                }
                // The wait gives the agent time to refresh its counters before the next poll.
                Thread.Sleep(4000);
            };
            traffic();
            DateTime t2 = DateTime.Now;
            context.RefreshResults();
            DateTime t3 = DateTime.Now;
            lo = req.Results["1"];
            double delta = double.Parse(lo.RawValue) - first;
            Assert.True(delta > 50000);
            Assert.EndsWith(" bytes per Second", lo.FormattedValue);
            // Worked bounds: a delta of 60000 over 4.0 to 4.2 s gives a rate between about 14286
            // and 15000 per second.
            Assert.InRange(lo.NumericValue, delta / (t3 - t0).TotalSeconds, delta / (t2 - t1).TotalSeconds);

            // Per minute: the rate per second times the 60 seconds of the unit.
            ndp.TimeUnitID = 2;
            // The baseline for the next rate is the raw counter from the poll just made.
            double second = double.Parse(lo.RawValue);
            traffic();
            DateTime t4 = DateTime.Now;
            context.RefreshResults();
            DateTime t5 = DateTime.Now;
            lo = req.Results["1"];
            delta = double.Parse(lo.RawValue) - second;
            Assert.EndsWith(" bytes per Minute", lo.FormattedValue);
            // The previous sample was taken between t2 and t3, so the widest possible interval is
            // t5 - t2 and the narrowest is t4 - t3.
            Assert.InRange(lo.NumericValue, 60 * delta / (t5 - t2).TotalSeconds, 60 * delta / (t4 - t3).TotalSeconds);
        }

        [Fact]
        public void EnumeratedTablePollerShowsOperStatusText()
        {
            // The enumeration maps raw value 1 to "up", and the row shows that text with the raw
            // value in parentheses.
            NdpRequest req = Poll(Poller("OID='1.3.6.1.2.1.2.2.1.8' SNMPGetType='GetSubTree' Parser='Oper_Status' LabelType='Interface'",
                "<Enumerations><Enumeration RawValue='1' TextValue='up'/><Enumeration RawValue='2' TextValue='down'/></Enumerations>"), V2c);
            Assert.Equal("lo", req.Results["1"].Label);
            Assert.Equal("up (1)", req.Results["1"].FormattedValue);
        }

        [Theory]
        [InlineData("md5des", SNMPAuth.MD5, SNMPPriv.DES)]
        [InlineData("shaaes", SNMPAuth.SHA, SNMPPriv.AES128)]
        public void V3AuthPrivCredentialsPoll(string user, SNMPAuth auth, SNMPPriv priv)
        {
            NdpRequest name = Poll(Poller("OID='1.3.6.1.2.1.1.5' SNMPGetType='Get' Parser='Text'"), V3(user, auth, priv));
            Assert.Equal("ndm-test-agent", name.Results["Result"].FormattedValue);
            NdpRequest table = Poll(Poller("OID='1.3.6.1.2.1.2.2.1.2' SNMPGetType='GetSubTree' Parser='Text'"), V3(user, auth, priv));
            Assert.Equal("lo", table.Results["1"].FormattedValue);
        }

        [Fact]
        public void WrongCredentialsAndUnreachableDeviceGiveAnErrorAfterTheRetries()
        {
            Stopwatch watch = Stopwatch.StartNew();
            NdpRequest table = Poll(Poller("OID='1.3.6.1.2.1.2.2.1.10' SNMPGetType='GetSubTree' LabelType='Interface'"), new SnmpCredential("bad", "wrong", 2));
            // One retry plus the first try, each waiting 300 ms, takes at least 600 ms.
            Assert.True(watch.Elapsed >= TimeSpan.FromMilliseconds(600), "1 retry of 300 ms");
            Assert.StartsWith("Unable to get column data. No response", table.ErrorMessage);
            // The error text also fills the single Result row, so the widget shows it as a value.
            Assert.Equal(table.ErrorMessage, table.Results["Result"].RawValue);

            NdpRequest single = Poll(Poller("OID='1.3.6.1.2.1.1.5' SNMPGetType='Get'"), V2c, "127.0.0.2");
            Assert.StartsWith("No response from 127.0.0.2 after 2 tries", single.Results["Result"].RawValue);

            NdpRequest badUser = Poll(Poller("OID='1.3.6.1.2.1.1.5' SNMPGetType='Get'"), V3("nosuchuser", SNMPAuth.SHA, SNMPPriv.AES128));
            Assert.Equal("SNMPv3: unknown user name.", badUser.ErrorMessage);

            NdpRequest missing = Poll(Poller("OID='1.3.6.1.2.1.2.2.1.2' SNMPGetType='Get'"), V2c);
            // A Get on a table column without an instance index names no existing object.
            Assert.Equal("No such instance currently exists at this OID.", missing.ErrorMessage);
        }

        [Fact]
        public void StopAndWaitReturnsWhileTheWindowIsBusy()
        {
            BusyWindow window = new BusyWindow();
            SnmpPoller poller = StartedNamePoller(window);
            Assert.True(window.Called.WaitOne(20000));
            // Stop(true) runs on its own thread, so the test can time it; it must finish well
            // within the 10 s that BusyWindow.Invoke would block.
            Thread ui = new Thread(() => poller.Stop(true));
            ui.Start();
            Assert.True(ui.Join(5000), "Stop(true) blocked");
        }

        [Fact]
        public void StopWithoutWaitDuringAPollThenStartLeavesOneLoopPolling()
        {
            BusyWindow window = new BusyWindow();
            // With Open reset, the first loop stays held inside BeginInvoke after its first poll.
            window.Open.Reset();
            SnmpPoller poller = StartedNamePoller(window);
            try
            {
                // The first loop is held in the results of its poll while it is stopped and the
                // poller starts again.
                Assert.True(window.Called.WaitOne(20000));
                poller.Stop(false);
                Thread restart = new Thread(poller.Start);
                restart.Start();
                // The restart gets 2 s while the old loop is still held; the join result is
                // checked only later.
                restart.Join(2000);
                window.Open.Set();
                // Once released, the old loop's thread must end rather than keep polling beside
                // the new loop.
                Assert.True(window.FirstCaller.Join(5000), "the stopped loop polls on beside the new one");
                Assert.True(restart.Join(5000));
            }
            finally
            {
                window.Open.Set();
                // Runs even after a failed assert, so no polling loop outlives the test.
                poller.Stop(true);
            }
        }
    }
}
