/*
 * Runs SNMP subtree walks and DNS lookups. ProcessSubtreeRequest sends one subtree query and
 * returns the values keyed by their suffix below the root. InterfaceCache uses it on ifDescr and
 * keeps, for each address text, a map from interface index to description. GetInterfacesForAddress
 * serves that map until AddInterfacesToCache replaces it. The cache is static and shared by all
 * callers under a lock. DnsHelperWrapper passes lookups to Dns and turns a failing EndGetHostEntry
 * into a logged null.
 */
using System;
using System.Collections.Generic;
using System.Net;
using ValteMex.Net.SNMP;

namespace NetDevMonitor
{
    public static class SnmpHelper
    {
        /// <summary>
        /// True when child is parent itself or lies below it, compared on whole arcs.
        /// </summary>
        public static bool OidIsChild(string parent, string child)
        {
            if (parent == null || child == null)
            {
                return false;
            }
            // The parent loses dots at both ends so the "." appended below isn't doubled. The
            // child loses only its leading dot, so a child "1.3.6." does not equal parent "1.3.6".
            parent = parent.Trim().Trim('.');
            child = child.Trim().TrimStart('.');
            return child == parent || child.StartsWith(parent + ".", StringComparison.Ordinal);
        }

        /// <summary>
        /// Walks rootOid and fills results with the values keyed by instance suffix ("3", "1.4"). On failure
        /// returns false with the reason under key "0".
        /// </summary>
        public static bool ProcessSubtreeRequest(SNMPManager mgr, IPAddress ip, SnmpCredential cred, string rootOid, Dictionary<string, string> results, bool unused)
        {
            if (cred == null)
            {
                results["0"] = "SNMP credential not set.";
                return false;
            }
            if (ip == null)
            {
                results["0"] = "No IP Adress was provided.";
                return false;
            }
            // Trimmed here so that rootOid.Length is the exact prefix cut from each returned OID
            // in the loop below.
            rootOid = (rootOid ?? string.Empty).Trim().Trim('.');
            SNMPRequest req = new SNMPRequest();
            cred.FillSnmpRequestCredentials(req);
            req.IP = ip;
            req.QueryType = SNMPQueryType.Subtree;
            req.OIDs.Add(rootOid);
            // When no manager is given, a new one serves just this query.
            SNMPResponse resp = (mgr ?? new SNMPManager()).Query(req, false);
            if (resp.ErrorNumber != 0)
            {
                results["0"] = resp.ErrorDescription;
                return false;
            }
            foreach (COID o in resp.OIDs)
            {
                // The extra 1 skips the dot after the root. Root "1.3.6.1.2.1.2.2.1.2" with
                // returned OID "1.3.6.1.2.1.2.2.1.2.3" gives key "3". A repeated suffix keeps its
                // last value.
                results[o.OID.Substring(rootOid.Length + 1)] = o.Value;
            }
            return true;
        }
    }

    /// <summary>
    /// ifIndex to ifDescr of each device, read once by a walk of ifDescr.
    /// </summary>
    public static class InterfaceCache
    {
        internal const string IF_DESCR = "1.3.6.1.2.1.2.2.1.2";
        /// <summary>
        /// Keyed by the address text. Callers receive the cached inner dictionary itself, so
        /// changing it changes what later callers see.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<int, string>> _cache = new Dictionary<string, Dictionary<int, string>>();

        /// <summary>
        /// The device's interfaces, from the cache or the device; empty when they can't be read.
        /// </summary>
        public static Dictionary<int, string> GetInterfacesForAddress(string deviceName, IPAddress addr, SNMPManager mgr, SnmpCredential cred)
        {
            // Without an address, the device name is resolved; if that also yields none, an empty
            // map is returned and nothing is cached.
            if (addr == null)
            {
                addr = SnmpCredential.GetAddressForDevice(deviceName);
            }
            if (addr == null)
            {
                return new Dictionary<int, string>();
            }
            // The lock covers only the lookup and the walk runs outside it. Two callers that miss
            // together may both query the device, and the later store wins.
            lock (_cache)
            {
                if (_cache.ContainsKey(addr.ToString()))
                {
                    return _cache[addr.ToString()];
                }
            }
            return AddInterfacesToCache(deviceName, addr, mgr, cred);
        }

        /// <summary>
        /// Reads the interfaces again and replaces the cached ones.
        /// </summary>
        public static Dictionary<int, string> AddInterfacesToCache(string deviceName, IPAddress addr, SNMPManager mgr, SnmpCredential cred)
        {
            Dictionary<int, string> interfaces = new Dictionary<int, string>();
            if (addr == null)
            {
                addr = SnmpCredential.GetAddressForDevice(deviceName);
            }
            Dictionary<string, string> walk = new Dictionary<string, string>();
            if (!SnmpHelper.ProcessSubtreeRequest(mgr, addr, cred, IF_DESCR, walk, false))
            {
                // A failed walk returns an empty map and caches nothing, so the next call queries
                // the device again.
                return interfaces;
            }
            foreach (KeyValuePair<string, string> kvp in walk)
            {
                int index;
                // Suffixes that aren't one whole number, such as "1.4", are skipped.
                if (int.TryParse(kvp.Key, out index))
                {
                    interfaces[index] = kvp.Value;
                }
            }
            lock (_cache)
            {
                _cache[addr.ToString()] = interfaces;
            }
            return interfaces;
        }
    }

    /// <summary>
    /// Name lookups that never throw: a failed lookup ends as null.
    /// </summary>
    public static class DnsHelperWrapper
    {
        public static IAsyncResult BeginGetHostEntry(string hostNameOrAddress, AsyncCallback callback, object state)
        {
            return Dns.BeginGetHostEntry(hostNameOrAddress ?? string.Empty, callback, state);
        }

        public static IAsyncResult BeginGetHostEntry(IPAddress address, AsyncCallback callback, object state)
        {
            return Dns.BeginGetHostEntry(address ?? IPAddress.None, callback, state);
        }

        public static IPHostEntry EndGetHostEntry(IAsyncResult result)
        {
            try
            {
                // Any lookup failure is logged and returned as null, which callers must check for.
                return Dns.EndGetHostEntry(result);
            }
            catch (Exception ex)
            {
                CurrentConfig.Log.Debug("EndGetHostEntry: " + ex.Message);
                return null;
            }
        }
    }
}
