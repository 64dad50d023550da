/*
 * A background thread polls one SNMP value or table column for the configured device, waits up to
 * 30 seconds between polls, and hands each poll's context or exception to callbacks run through an
 * ISynchronizeInvoke with BeginInvoke. SnmpPoller owns the thread and a ManualResetEvent; Start
 * replaces both, and Stop signals the event and can join the thread. The event is also given to
 * each SnmpPollingContext, so a refresh is skipped once stop is signalled. A context is reused
 * between polls while the request built from CurrentConfig stays equal, which keeps the counter
 * baselines that turn cumulative counters into rates. RefreshResults validates the configuration,
 * builds the SNMP request, picks a single get or a subtree walk, and stores the outcome in the
 * NdpRequest's Results and ErrorMessage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using ValteMex.Net.SNMP;

namespace NetDevMonitor
{
    /// <summary>
    /// Caught in PollingLoop, where it ends the loop at once without calling the error callback.
    /// </summary>
    internal class StopSnmpPollingException : Exception
    {
        public StopSnmpPollingException() { }
    }

    /// <summary>
    /// The callbacks run on whatever thread _toNotify marshals to, never on the polling thread
    /// itself.
    /// </summary>
    internal class SnmpPoller
    {
        /// <summary>
        /// One manager is shared by every context this poller creates, and by each query those
        /// contexts make.
        /// </summary>
        private SNMPManager _mgr = new SNMPManager();
        /// <summary>
        /// If this is null, no callbacks are made at all, though polling still runs.
        /// </summary>
        private ISynchronizeInvoke _toNotify;
        private SnmpResultsReady _onResultsReady;
        private SnmpError _onError;
        /// <summary>
        /// Null before the first Start and after Stop(true); Stop(false) leaves the finished or
        /// finishing thread here for Start to join.
        /// </summary>
        private Thread _pollingThread;
        /// <summary>
        /// The same instance is passed into each new SnmpPollingContext, so one Set stops both the
        /// wait between polls and any refresh that has not begun.
        /// </summary>
        private ManualResetEvent _stopEvent;
        
        /// <summary>
        /// Either callback may be null; PollingLoop then skips that kind of notification.
        /// </summary>
        public SnmpPoller(ISynchronizeInvoke toNotify, SnmpResultsReady onResultsReady, SnmpError onError)
        {
            _toNotify = toNotify;
            _onResultsReady = onResultsReady;
            _onError = onError;
        }

        public void Start()
        {
            if (_pollingThread != null)
            {
                // The old loop must have exited before its event is closed below, or its next
                // WaitOne would hit a closed handle.
                Stop(true);
            }

            _pollingThread = new Thread(new ThreadStart(PollingLoop));
            _pollingThread.Name = "SnmpPoller";
            // Create the event before the thread starts. If the loop saw a null event it would
            // poll once and exit, because ShouldStop treats null as stop. No loop uses the old one.
            if (_stopEvent != null)
            {
                _stopEvent.Close();
            }
            _stopEvent = new ManualResetEvent(false);
            _pollingThread.Start();
        }

        /// <summary>
        /// Setting the event ends the loop's 30-second wait at once; with waitForExit the caller
        /// also blocks until any poll in progress, including its network query, has returned.
        /// </summary>
        public void Stop(bool waitForExit)
        {
            if (_stopEvent != null)
            {
                _stopEvent.Set();
            }

            // _stopEvent stays set after Stop, so ShouldStop keeps returning true until Start
            // creates a new event. Without the wait the thread is kept, so Start joins it first.
            if (waitForExit && _pollingThread != null)
            {
                _pollingThread.Join();
                _pollingThread = null;
            }
        }

        /// <summary>
        /// Polls once right away, then after each poll waits on the stop event with a 30-second
        /// timeout; a signalled event ends the loop, a timeout starts the next poll. The context is
        /// carried from one iteration to the next so counter pollers can compare samples.
        /// </summary>
        private void PollingLoop()
        {
            // Null on the first pass, so GetCurrentValues builds a fresh context.
            SnmpPollingContext context = null;
            do
            {
                bool doNotify = true;

                try
                {
                    // If Poll throws, context keeps its previous value and the next pass reuses
                    // it.
                    context = Poll(context);
                }
                catch (StopSnmpPollingException)
                {
                    Trace.TraceError("Caught StopPollingException. Stopping.");
                    break;
                }
                catch (Exception ex)
                {
                    Trace.TraceError("Exception during polling: {0}", ex);
                    // No error callback once stop is signalled, so the receiver gets nothing after
                    // it asked the poller to stop.
                    if (_toNotify != null && _onError != null && !ShouldStop)
                    {
                        try
                        {
                            // BeginInvoke: Stop(true) joins this thread from the UI thread, where a
                            // synchronous Invoke would wait forever.
                            _toNotify.BeginInvoke(_onError, new Exception[] { ex });
                        }
                        catch (InvalidOperationException e)
                        {
                            Trace.TraceError("Exception reporting polling error: {0}", e);
                        }
                    }
                    // A failed pass reports only the error, never a results callback.
                    doNotify = false;
                }

                if (doNotify && _toNotify != null && _onResultsReady != null && !ShouldStop)
                {
                    try
                    {
                        // Unless the request changed, this is the same context instance every
                        // pass, refreshed in place by the next poll.
                        _toNotify.BeginInvoke(_onResultsReady, new SnmpPollingContext[] { context });
                    }
                    catch (InvalidOperationException e)
                    {
                        Trace.TraceError("Exception reporting polling results: {0}", e);
                    }
                }
            } while (_stopEvent != null && !_stopEvent.WaitOne(TimeSpan.FromSeconds(30), false));
        }

        /// <summary>
        /// Non-blocking check of the stop event; a null event counts as stopped.
        /// </summary>
        private bool ShouldStop
        {
            get
            {
                return (_stopEvent == null || _stopEvent.WaitOne(TimeSpan.Zero, false));
            }
        }

        private SnmpPollingContext Poll(SnmpPollingContext previous)
        {
            return GetCurrentValues(previous);
        }

        /// <summary>
        /// Builds an NdpRequest from CurrentConfig on every poll, using a default Threshold when
        /// the poller has none. A request that does not equal the previous one gets a new context,
        /// which drops all counter baselines and sample times, so a counter poller shows
        /// "Collecting statistics" again on its next sample.
        /// </summary>
        private SnmpPollingContext GetCurrentValues(SnmpPollingContext previous)
        {
            NdpRequest ndpReq = new NdpRequest(CurrentConfig.Instance.NDP, CurrentConfig.Instance.NDP.Threshold ?? new Threshold(), CurrentConfig.Instance.IPAddress);

            SnmpPollingContext current = previous;

            if (previous == null || !ndpReq.Equals(previous.NdpRequest))
            {
                current = new SnmpPollingContext(_stopEvent, ndpReq, _mgr);
            }
            current.RefreshResults();

            return current;
        }
    }

    /// <summary>
    /// Holds one NdpRequest and the per-row counter history between refreshes; RefreshResults
    /// writes into the request rather than returning a value.
    /// </summary>
    public class SnmpPollingContext
    {
        /// <summary>
        /// Both times start at the DateTime default; ProcessCounterValue only uses their difference
        /// for rows that already have a baseline from an earlier refresh.
        /// </summary>
        private DateTime _sampleTime;
        private DateTime _prevSampleTime;
        private NdpRequest _request;
        private ManualResetEvent _stopEvent;
        private SNMPManager _mgr;
        /// <summary>
        /// Last raw numeric value of each counter row, keyed by SnmpEntry.ID.
        /// </summary>
        private Dictionary<string, double> _counters = new Dictionary<string,double>();

        public SnmpPollingContext(ManualResetEvent StopEvent, NdpRequest request, SNMPManager mgr)
        {
            _stopEvent = StopEvent;
            _request = request;
            _mgr = mgr;
        }

        public DateTime SampleTime
        {
            get { return (_sampleTime); }
        }

        public NdpRequest NdpRequest
        {
            get { return (_request); }
        }

        /// <summary>
        /// Reports every failure through _request.ErrorMessage rather than throwing. A signalled
        /// stop or a null request returns before anything is cleared, so the previous Results stay;
        /// any later early return leaves Results empty with a message set.
        /// </summary>
        public void RefreshResults()
        {
            try
            {
                if (_stopEvent != null)
                {
                    if (_stopEvent.WaitOne(TimeSpan.Zero, false))
                    {
                        return;
                    }
                }
                if (_request == null)
                {
                    return;
                }

                CurrentConfig.Log.Debug("RefreshResults at: " + DateTime.Now.ToString());

                // Cleared before the checks below, so a poll that fails a check shows no stale
                // values from the previous poll.
                _request.ErrorMessage = String.Empty;
                _request.Results.Clear();

                if (_request.NDP == null)
                {
                    _request.ErrorMessage = "Invalid Network Device Poller definition.";
                    CurrentConfig.Log.Debug("RefreshResults: " + _request.ErrorMessage);
                    return;
                }

                if (CurrentConfig.Instance.SnmpCredential == null)
                {
                    _request.ErrorMessage = "SNMP credential not set.";
                    CurrentConfig.Log.Debug("RefreshResults: " + _request.ErrorMessage);
                    return;
                }

                // Shifted only after the configuration checks pass, and before the query, so
                // ProcessCounterValue divides by the time since the previous refresh that got this
                // far.
                _prevSampleTime = _sampleTime;
                _sampleTime = DateTime.Now;

                SNMPRequest snmpReq = new SNMPRequest();
                if (snmpReq == null)
                {
                    _request.ErrorMessage = "Unable to create SNMP request object.";
                    CurrentConfig.Log.Debug("RefreshResults: " + _request.ErrorMessage);
                    return;
                }
                if (!CurrentConfig.Instance.SnmpCredential.FillSnmpRequestCredentials(snmpReq))
                {
                    _request.ErrorMessage = "Unable to set SNMP credential to request object.";
                    CurrentConfig.Log.Debug("RefreshResults: " + _request.ErrorMessage);
                    return;
                }

                // A null address falls back to CurrentConfig, looking it up by device name when
                // that is null too; the result is written back to the request and, when looked up,
                // to CurrentConfig.
                snmpReq.IP = _request.Address;
                if (snmpReq.IP == null)
                {
                    if (CurrentConfig.Instance.IPAddress == null)
                    {
                        // Error: IP address unknown. Need to look it up here.
                        CurrentConfig.Instance.IPAddress = SnmpCredential.GetAddressForDevice(CurrentConfig.Instance.DeviceName);
                    }
                    snmpReq.IP = CurrentConfig.Instance.IPAddress;
                    _request.Address = snmpReq.IP;
                    if (snmpReq.IP == null)
                    {
                        _request.ErrorMessage = "No IP Adress was provided.";
                        CurrentConfig.Log.Debug("RefreshResults: " + _request.ErrorMessage);
                        return;
                    }
                }

                // If we are allowed to use index from the ndp and there is an option that matters
                if (_request.NDP.NetObjectPrefix == "I" && _request.NDP.InterfaceIndex >= 0)
                {
                    snmpReq.OIDs.Add(_request.NDP.OID + "." + _request.NDP.InterfaceIndex.ToString());
                }
                else
                {
                    snmpReq.OIDs.Add(_request.NDP.FullOID);
                }
                // Compared case-insensitively; any other type leaves the request's default query
                // type. The getsubtree branch below queries NDP.OID directly and uses only the IP
                // from snmpReq.
                if (_request.NDP.SNMPGetType.ToLowerInvariant() == "getnext")
                {
                    snmpReq.QueryType = SNMPQueryType.GetNext;
                }

                Dictionary<string, SnmpEntry> results = null;
                if (_request.NDP.SNMPGetType.ToLowerInvariant() == "getsubtree")
                {
                    // Starts true and turns false if any row parses as non-numeric, checked before
                    // ProcessCounterValue can mark a baseline row non-numeric.
                    _request.IsNumeric = true;
                    results = GetTableData(_mgr, snmpReq, CurrentConfig.Instance.SnmpCredential, _request);
                    foreach (KeyValuePair<string, SnmpEntry> kvp in results)
                    {
                        NdpParser.Parse(_request, kvp.Value);

                        if (!kvp.Value.IsNumeric)
                        {
                            _request.IsNumeric = false;
                        }
                        if (_request.NDP.PollerType == CustomPollerType.Counter)
                        {
                            ProcessCounterValue(kvp.Value);
                        }
                    }
                }
                else
                {
                    results = GetSingleData(_mgr, snmpReq, _request);
                }

                // The error entry is copied under "Result" and removed, so the display shows the
                // message where a value would go, while its text also becomes ErrorMessage.
                if (results.ContainsKey("Error"))
                {
                    results["Result"] = results["Error"];
                    _request.ErrorMessage = results["Error"].RawValue;
                    CurrentConfig.Log.Debug("RefreshResults: " + _request.ErrorMessage);
                    results.Remove("Error");
                }
                _request.Results = results;
            }
            catch (Exception ex)
            {
                // The exception's message becomes the error; Results stays as cleared above.
                _request.ErrorMessage = ex.Message;
                CurrentConfig.Log.Debug("RefreshResults: " + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Turns a cumulative counter into a change. Example: a baseline of 1000, a new value of
        /// 1600 and 30 seconds between samples give 600 / 30 = 20 per second; with a 60-second unit
        /// that shows 1200, with no unit it shows 600.
        /// </summary>
        private void ProcessCounterValue(SnmpEntry entry)
        {
            if (entry == null || !entry.IsNumeric)
            {
                return;
            }

            // The first sample of a row only sets the baseline, because a change needs two
            // samples; its raw count is no rate, so no threshold judges it.
            if (!_counters.ContainsKey(entry.ID))
            {
                // Non-numeric entries return earlier, so only numeric values become baselines.
                _counters[entry.ID] = entry.NumericValue;
                entry.FormattedValue = "Collecting statistics";
                entry.IsNumeric = false;
                return;
            }

            // The baseline is replaced before the rate is worked out, so the next sample compares
            // against this one.
            double prevValue = _counters[entry.ID];
            _counters[entry.ID] = entry.NumericValue;
            // Both start as the raw value, so if the calculation throws, the raw count is what
            // gets formatted.
            double delta = entry.NumericValue;
            double ratePerTimeUnit = delta;
            try
            {
                delta = entry.NumericValue - prevValue;
                TimeSpan diff = _sampleTime - _prevSampleTime;
                // Seconds in the poller's time unit, e.g. 60 for a rate per minute; 0 (no unit)
                // shows the change over one poll.
                double factor = TimeUnit.GetSeconds(_request.NDP.TimeUnitID);
                double ratePerSecond = (delta) / diff.TotalSeconds;
                ratePerTimeUnit = factor > 0 ? ratePerSecond * factor : delta;
            }
            catch (Exception e)
            {
                CurrentConfig.Log.Debug("ProcessCounterValue: " + e.Message + Environment.NewLine + e.StackTrace);
            }

            // Display the results.
            NdpParser.UpdateFormatting(entry, ratePerTimeUnit, entry.RawValue, _request.NDP);
        }

        /// <summary>
        /// Perform SNMPGET and SNMPGETNEXT requests against the OID configured for this poller using the credential
        /// object supplied.
        /// </summary>
        /// <returns>The retrieved value is stored under the "Result" key; a failure is stored under the "Error" key.</returns>
        private Dictionary<string, SnmpEntry> GetSingleData(SNMPManager mgr, SNMPRequest req, NdpRequest ndpReq)
        {
            Dictionary<string, SnmpEntry> results = new Dictionary<string, SnmpEntry>();
            SNMPResponse response = null;
            try
            {
                response = mgr.Query(req, false);
                if (response == null)
                {
                    results["Error"] = new SnmpEntry("Error", "Unable to get response.");
                    CurrentConfig.Log.Debug("GetSingleData: Unable to get response");
                    return results;
                }

                if (response.ErrorNumber != 0)
                {
                    results["Error"] = new SnmpEntry("Error", response.ErrorDescription);
                    CurrentConfig.Log.Debug("GetSingleData: " + response.ErrorDescription);
                    return results;
                }
                if (response.OIDs.Count <= 0)
                {
                    results["Error"] = new SnmpEntry("Error", "Response contained no value.");
                    CurrentConfig.Log.Debug("GetSingleData: Response contained no value");
                    return results;
                }

                // Check response 
                COID oi = response.OIDs[0];
                if (req.QueryType == SNMPQueryType.GetNext)
                {
                    // A GetNext answers with the next OID in the device's tree; if that is not
                    // under the requested OID, the requested object is not on the device.
                    if (!SnmpHelper.OidIsChild(req.OIDs[0].OID, oi.OID))
                    {
                        results["Error"] = new SnmpEntry("Error", "OID did not exist on device.");
                        CurrentConfig.Log.Debug("GetSingleData: OID did not exist on device");
                        return results;
                    }
                }

                // The label is the MIB name, prefixed for interface pollers with the interface
                // description, e.g. "eth0:X", or "Index 3:X" when index 3 has no known
                // description.
                string val = oi.Value.Trim();
                string label = ndpReq.NDP.MIB;
                // If we have the interface index and we are allowed to use it, then update the label
                // to include the interface description.
                if (ndpReq.NDP.NetObjectPrefix.ToLowerInvariant() == "i")
                {
                    
                    string ifLabel = "Index " + ndpReq.NDP.InterfaceIndex.ToString();
                    // Descriptions come from InterfaceCache by device name and address, using the
                    // shared manager and the configured credential.
                    Dictionary<int, string> interfaces = InterfaceCache.GetInterfacesForAddress(CurrentConfig.Instance.DeviceName, req.IP, mgr, CurrentConfig.Instance.SnmpCredential);
                    if (interfaces != null && interfaces.ContainsKey(ndpReq.NDP.InterfaceIndex))
                    {
                        // We have the interface. Use its description as the label.
                        ifLabel = interfaces[ndpReq.NDP.InterfaceIndex];
                    }

                    // A cached description can be null; the index text is used instead.
                    if (ifLabel == null)
                    {
                        ifLabel = "Index " + ndpReq.NDP.InterfaceIndex.ToString();
                    }
                    ifLabel = ifLabel.Trim();
                    label = ifLabel + ":" + label;
                }
                SnmpEntry result = new SnmpEntry(label, val);
                NdpParser.Parse(ndpReq, result);

                if (ndpReq.NDP.PollerType == CustomPollerType.Counter)
                {
                    ProcessCounterValue(result);
                }
                // Set after counter processing, so a baseline sample makes the request
                // non-numeric.
                ndpReq.IsNumeric = result.IsNumeric;
                results["Result"] = result;
            }
            catch (Exception ex)
            {
                results["Error"] = new SnmpEntry("Error", ex.Message);
                CurrentConfig.Log.Debug("GetSingleData: " + ex.Message + Environment.NewLine + ex.StackTrace);
                return results;
            }

            return results;
        }

        /// <summary>
        /// Gets the data from the device.
        /// </summary>
        /// <param name="mgr">The mgr.</param>
        /// <param name="req">The req.</param>
        /// <returns></returns>
        private Dictionary<string, SnmpEntry> GetTableData(SNMPManager mgr, SNMPRequest req, SnmpCredential cred, NdpRequest ndpReq)
        {
            Dictionary<string, SnmpEntry> results = new Dictionary<string, SnmpEntry>();
            Dictionary<string, string> subTreeData = new Dictionary<string, string>();
            Dictionary<string, string> labelData = new Dictionary<string, string>();

            try
            {
                if (!SnmpHelper.ProcessSubtreeRequest(_mgr, req.IP, cred, ndpReq.NDP.OID, subTreeData, false))
                {
                    string error = "Unable to get column data.";
                    // A failed walk may leave a detail under key "0", which is appended to the
                    // message.
                    if (subTreeData.ContainsKey("0"))
                    {
                        error += " " + subTreeData["0"];
                    }
                    results["Error"] = new SnmpEntry("Error", error);
                    CurrentConfig.Log.Debug("GetTableData: " + error);
                    return results;
                }

                foreach (KeyValuePair<string, string> kvp in subTreeData)
                {
                    results[kvp.Key] = new SnmpEntry(kvp.Key, kvp.Value);
                }

                // Rows are matched to the interface description column by key; rows with no match,
                // or a failed walk, keep their key as label.
                if (_request.NDP.LabelType == CustomPollerLabelType.Interface)
                {
                    if (SnmpHelper.ProcessSubtreeRequest(mgr, req.IP, cred, InterfaceCache.IF_DESCR, labelData, false))
                    {
                        foreach (KeyValuePair<string, SnmpEntry> kvp in results)
                        {
                            if (labelData.ContainsKey(kvp.Key))
                            {
                                kvp.Value.Label = labelData[kvp.Key];
                            }
                        }
                    }
                }
                else if (_request.NDP.LabelType == CustomPollerLabelType.Generic)
                {
                    foreach (KeyValuePair<string, SnmpEntry> kvp in results)
                    {
                        // E.g. LabelDetail " Port " and entry ID "5" give "Port 5".
                        kvp.Value.Label = string.Format("{0} {1}", _request.NDP.LabelDetail.Trim(), kvp.Value.ID);
                    }
                }
                else if (_request.NDP.LabelType == CustomPollerLabelType.SameTable)
                {
                    // When the label column is the polled column itself, each row is labelled by
                    // its own raw value.
                    if (_request.NDP.LabelDetail == _request.NDP.OID)
                    {
                        // Using the column as the label.
                        foreach (KeyValuePair<string, SnmpEntry> kvp in results)
                        {
                            kvp.Value.Label = kvp.Value.RawValue;
                        }
                    }
                    else
                    {
                        // Check to see if the mib object was returned in the list.
                        MibBrowser.OidValue labelMibObject = MibBrowser.MibDatabaseDAL.Get(ndpReq.NDP.LabelDetail);
                        SnmpHelper.ProcessSubtreeRequest(mgr, req.IP, cred, ndpReq.NDP.LabelDetail, labelData, false);
                        if (labelData.Count > 0)
                        {
                            foreach (KeyValuePair<string, SnmpEntry> kvp in results)
                            {
                                if (labelData.ContainsKey(kvp.Key))
                                {
                                    if (labelMibObject != null)
                                    {
                                        labelData[kvp.Key] = NdpParser.ParseLabel(labelMibObject, labelData[kvp.Key]);
                                    }
                                    // This placeholder would read the same for every row, so the
                                    // row ID is appended, e.g. "No value was returned [Row ID:
                                    // 7]".
                                    if (labelData[kvp.Key].Trim().ToLowerInvariant() == "no value was returned")
                                    {
                                        kvp.Value.Label = string.Format("{0} [Row ID: {1}]", labelData[kvp.Key].Trim(), kvp.Key);
                                    }
                                    else
                                    {
                                        kvp.Value.Label = labelData[kvp.Key].Trim();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CurrentConfig.Log.Debug("GetTableData: " + ex.Message + Environment.NewLine + ex.StackTrace);
            }
            return (results);
        }
    }
}
