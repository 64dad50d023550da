/*
 * Holds one named SNMP credential, either a community string for versions 1 and 2 or a v3 session
 * handle, and moves it between memory, XML and outgoing requests. The XML constructor reads the
 * same attribute names that Serialize writes, so an element round-trips. The community and each v3
 * secret are stored as Base64 of UTF-16 bytes protected with DPAPI for the current Windows user,
 * so only that user account can read them back. Property setters raise IsDirty, which no
 * constructor sets. FillSnmpRequestCredentials copies the credential onto an SNMPRequest, and
 * GetAddressForDevice resolves a host string to one address, preferring IPv4.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using ValteMex.Net.SNMP;
using System.Net;
using ValteMex.Common.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using NetDevMonitor;

namespace NetDevMonitor
{
    public class SnmpCredential
    {
        /// <summary>
        /// Non-null only for v3 credentials; Equals uses its presence to decide whether to compare
        /// v3 fields or the community.
        /// </summary>
        CV3SessionHandle _v3 = null;
        string _credName = string.Empty;
        string _community = string.Empty;
        /// <summary>
        /// Starts at 2, so any constructor or XML element that gives no usable version yields a
        /// version 2 credential.
        /// </summary>
        int _version = 2;

        public SnmpCredential(string credentialName, string community, int version)
        {
            _credName = credentialName ?? string.Empty;
            _community = community ?? string.Empty;
            _version = version;
        }

        public SnmpCredential(string credentialName, string community) : this(credentialName, community, 2) { }
        public SnmpCredential(string credentialName) : this(credentialName, string.Empty, 2) { }
        /// <summary>
        /// Forces version 3 and an empty community, and keeps a reference to v3handle itself; the
        /// copy constructor and the V3SessionHandle setter build a new handle instead.
        /// </summary>
        public SnmpCredential(string credentialName, CV3SessionHandle v3handle)
        {
            _credName = credentialName ?? string.Empty;
            _community = string.Empty;
            _v3 = v3handle;
            _version = 3;
        }

        /// <summary>
        /// IsDirty is not copied, so the new instance always starts with IsDirty false.
        /// </summary>
        public SnmpCredential(SnmpCredential copyFrom)
        {
            _credName = copyFrom._credName ?? string.Empty;
            _community = copyFrom._community ?? string.Empty;
            _version = copyFrom._version;
            if (copyFrom._v3 == null)
            {
                _v3 = null;
            }
            else
            {
                _v3 = new CV3SessionHandle(copyFrom._v3);
            }
        }

        /// <summary>
        /// Any exception, such as bad Base64 or a value protected under another Windows user, is
        /// caught and logged. Fields set before the failure keep their values, and the rest keep
        /// their defaults.
        /// </summary>
        public SnmpCredential(XmlElement elem)
        {
            try
            {
                string tmp=string.Empty;
                if (elem.HasAttribute("CredentialName")){
                    _credName = elem.GetAttribute("CredentialName").Trim();
                }
                if(elem.HasAttribute("Version")){
                    tmp=elem.GetAttribute("Version").Trim();
                    // TryParse sets _version to 0 on failure, so it is set back to 2 here. When
                    // the attribute is absent, the field initializer's 2 stands.
                    if(!int.TryParse(tmp,out _version)){
                        _version=2;
                    }
                }
                // pull in info for V2 stuff
                if (elem.HasAttribute("Community"))
                {
                    byte[] data = Convert.FromBase64String(elem.GetAttribute("Community").Trim());
                    // Unprotect reverses the ProtectedData.Protect call in Serialize; the same
                    // scope and a null entropy must be used on both sides.
                    byte[] val = ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser);
                    _community = Encoding.Unicode.GetString(val);
                }
                // pull in info for V3 stuff
                tmp = string.Empty;
                if (elem.HasAttribute("UserName"))
                {
                    tmp = elem.GetAttribute("UserName").Trim();
                }
                // A v3 handle is created whenever a non-blank UserName is present, whatever the
                // Version attribute says.
                if (tmp != null && tmp.Trim().Length > 0)
                {
                    // we've got v3 values since we've got a username (Enterprise Manager?)
                    _v3 = new CV3SessionHandle();
                    _v3.Username = tmp;
                    if (elem.HasAttribute("Context"))
                    {
                        _v3.ContextName = elem.GetAttribute("Context").Trim();
                    }
                    if (elem.HasAttribute("AuthKey"))
                    {
                        byte[] data = Convert.FromBase64String(elem.GetAttribute("AuthKey").Trim());
                        byte[] val = ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser);
                        _v3.AuthKey = Encoding.Unicode.GetString(val);
                    }
                    if (elem.HasAttribute("AuthPwd"))
                    {
                        byte[] data = Convert.FromBase64String(elem.GetAttribute("AuthPwd").Trim());
                        byte[] val = ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser);
                        _v3.AuthPassword = Encoding.Unicode.GetString(val);
                    }
                    if (elem.HasAttribute("PrivKey"))
                    {
                        byte[] data = Convert.FromBase64String(elem.GetAttribute("PrivKey").Trim());
                        byte[] val = ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser);
                        _v3.PrivacyKey = Encoding.Unicode.GetString(val);
                    }
                    if (elem.HasAttribute("PrivPwd"))
                    {
                        byte[] data = Convert.FromBase64String(elem.GetAttribute("PrivPwd").Trim());
                        byte[] val = ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser);
                        _v3.PrivacyPassword = Encoding.Unicode.GetString(val);
                    }
                    // Both types default to None. Values are matched without regard to case
                    // against the enum names, so "md5" gives MD5, and an unrecognised value such
                    // as "sha256" stays None.
                    _v3.AuthType = SNMPAuth.None;
                    _v3.PrivacyType = SNMPPriv.None;
                    if (elem.HasAttribute("AuthType"))
                    {
                        tmp = elem.GetAttribute("AuthType").Trim().ToLowerInvariant();
                        if (tmp == SNMPAuth.MD5.ToString().ToLowerInvariant())
                        {
                            _v3.AuthType = SNMPAuth.MD5;
                        }
                        else if (tmp == SNMPAuth.SHA.ToString().ToLowerInvariant())
                        {
                            _v3.AuthType = SNMPAuth.SHA;
                        }
                    }
                    if (elem.HasAttribute("PrivType"))
                    {
                        tmp = elem.GetAttribute("PrivType").Trim().ToLowerInvariant();
                        if (tmp == SNMPPriv.DES.ToString().ToLowerInvariant())
                        {
                            _v3.PrivacyType = SNMPPriv.DES;
                        }
                        else if (tmp == SNMPPriv.AES128.ToString().ToLowerInvariant())
                        {
                            _v3.PrivacyType = SNMPPriv.AES128;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }
        /// <summary>
        /// The community is always written, even for a v3 credential. The v3 attributes are added
        /// only when _v3 is set. A null v3 key or password makes GetBytes throw; the catch logs it,
        /// and the attributes already set stay on elem.
        /// </summary>
        public void Serialize(XmlElement elem)
        {
            try
            {
                if (elem == null)
                {
                    return;
                }
                // V2 general values
                elem.SetAttribute("CredentialName", _credName);
                elem.SetAttribute("Version", _version.ToString());
                // V2 specific values
                byte[] data = ProtectedData.Protect(Encoding.Unicode.GetBytes(_community), null, DataProtectionScope.CurrentUser);
                elem.SetAttribute("Community", Convert.ToBase64String(data));
                // V3 specific values
                if (_v3 != null)
                {
                    elem.SetAttribute("UserName", _v3.Username);
                    elem.SetAttribute("Context", _v3.ContextName);
                    // Enum names are written as text, which the XML constructor matches
                    // case-insensitively when it reads them back.
                    elem.SetAttribute("AuthType", _v3.AuthType.ToString());
                    elem.SetAttribute("PrivType", _v3.PrivacyType.ToString());
                    data = ProtectedData.Protect(Encoding.Unicode.GetBytes(_v3.AuthKey), null, DataProtectionScope.CurrentUser);
                    elem.SetAttribute("AuthKey", Convert.ToBase64String(data));
                    data = ProtectedData.Protect(Encoding.Unicode.GetBytes(_v3.AuthPassword), null, DataProtectionScope.CurrentUser);
                    elem.SetAttribute("AuthPwd", Convert.ToBase64String(data));
                    data = ProtectedData.Protect(Encoding.Unicode.GetBytes(_v3.PrivacyKey), null, DataProtectionScope.CurrentUser);
                    elem.SetAttribute("PrivKey", Convert.ToBase64String(data));
                    data = ProtectedData.Protect(Encoding.Unicode.GetBytes(_v3.PrivacyPassword), null, DataProtectionScope.CurrentUser);
                    elem.SetAttribute("PrivPwd", Convert.ToBase64String(data));
                }
            }
            catch (Exception ex)
            {
                CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }
        public bool IsDirty { get; private set; }
        public string CredentialName
        {
            get
            {
                return _credName;
            }
            set
            {
                // string.Equals treats null and empty as different. Setting null on an empty name
                // marks the credential dirty and still stores an empty string.
                if (string.Equals(_credName, value))
                {
                    return;
                }
                IsDirty = true;
                _credName = value ?? string.Empty;
            }
        }
        public string Community
        {
            get
            {
                return _community;
            }
            set
            {
                if (string.Equals(_community, value))
                {
                    return;
                }
                IsDirty = true;
                _community = value ?? string.Empty;
            }
        }
        public CV3SessionHandle V3SessionHandle
        {
            get
            {
                return _v3;
            }
            set
            {
                // Assigning null when there is no handle is a no-op. Otherwise, equality is
                // decided by CV3SessionHandle.Equals on the current handle.
                if (_v3 == null && value == null)
                {
                    return;
                }
                if (_v3 != null && _v3.Equals(value))
                {
                    return;
                }
                IsDirty = true;
                if (value == null)
                {
                    _v3 = null;
                }
                else
                {
                    // A new handle is built from value, so later changes the caller makes to value
                    // do not reach this credential.
                    _v3 = new CV3SessionHandle(value); // do a deep-copy
                }
            }
        }
        public int Version
        {
            get
            {
                // Values outside 1 to 3 are written back as 2 when read, without raising IsDirty.
                // Example: a stored 7 reads as 2 and stays 2. Equals compares the raw field, so
                // this read can change equality.
                if (_version < 1 || _version > 3)
                {
                    _version = 2;
                }
                return _version;
            }
            set
            {
                if (_version == value)
                {
                    return;
                }
                IsDirty = true;
                _version = value;
            }
        }

        /// <summary>
        /// Returns false only when req is null. Retries and timeout always come from the
        /// application settings, not from the credential.
        /// </summary>
        public bool FillSnmpRequestCredentials(SNMPRequest req)
        {
            if (req == null)
            {
                return false;
            }
            req.Retries = settings.Default.SnmpRetries;
            req.Timeout = settings.Default.SnmpTimeout;
            // Read through the Version property, so an out-of-range version reaches the request as
            // 2.
            req.SNMPVersion = Version;
            // Version 3 sends only the session handle, and every other version sends only the
            // community.
            if (req.SNMPVersion == 3)
            {
                req.SessionHandle = V3SessionHandle;
            }
            else
            {
                req.Community = Community;
            }
            return true;
        }

        /// <summary>
        /// Returns null for a null device. Any exception, including a failed DNS lookup, is
        /// swallowed, and whatever address was found so far is returned, which may be null.
        /// </summary>
        public static IPAddress GetAddressForDevice(string device)
        {
            if (device == null)
            {
                return null;
            }
            device = device.Trim();
            IPAddress ipaddr = null;
            try
            {
                // An IP literal is parsed directly, so no DNS lookup is made for it.
                if (IPHelper.Valid_IP(device))
                {
                    // must be an IP address
                    IPAddress.TryParse(device, out ipaddr);
                }
                // Reached when the string is not a valid IP or failed to parse, and the string is
                // then treated as a host name.
                if (ipaddr == null)
                {
                    // failed to take the IP address.  Assume that it must be a DNS name on a 2nd-attempt.
                    IAsyncResult ir = DnsHelperWrapper.BeginGetHostEntry(device, null, null);
                    IPHostEntry iph = DnsHelperWrapper.EndGetHostEntry(ir);
                    if (iph != null)
                    {
                        if (iph.AddressList != null && iph.AddressList.Length > 0)
                        {
                            foreach (IPAddress addr in iph.AddressList)
                            {
                                // The first IPv4 address ends the search. An IPv6 address is kept
                                // only when nothing has been chosen yet, so it can be replaced by
                                // a later IPv4. Example: for the list [v6a, v4b, v6c], v4b is
                                // returned. With only [v6a, v6c], v6a is returned.
                                if (addr.AddressFamily == AddressFamily.InterNetwork)
                                {
                                    ipaddr = addr;
                                    break;
                                }
                                else if (addr.AddressFamily == AddressFamily.InterNetworkV6 && ipaddr == null)
                                {
                                    ipaddr = addr; // we'll take V6 (even though we're sort of prefering to use IPv4 by looking through the entire list)
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            return ipaddr;
        }

        public override string ToString()
        {
            return _credName ?? string.Empty;
        }

        /// <summary>
        /// Compares the name, then the version field, then whether both or neither have a v3
        /// handle. String comparisons are ordinal and case-sensitive.
        /// </summary>
        public override bool Equals(object obj)
        {
            SnmpCredential c = obj as SnmpCredential;
            if (c == null)
            {
                return false;
            }
            if (!_credName.Equals(c._credName))
            {
                return false;
            }
            if (_version != c._version)
            {
                return false;
            }
            if (this._v3 == null && c._v3 != null)
            {
                return false;
            }
            if (this._v3 != null && c._v3 == null)
            {
                return false;
            }
            // The community decides equality only between non-v3 credentials.
            if (this._v3 == null && c._v3 == null)
            {
                if (!_community.Equals(c._community))
                {
                    return false;
                }
            }
            else
            {
                if (this._v3.AuthType != c._v3.AuthType)
                {
                    return false;
                }
                if (this._v3.PrivacyType != c._v3.PrivacyType)
                {
                    return false;
                }
                if (!this._v3.Username.Equals(c._v3.Username))
                {
                    return false;
                }
                if (!this._v3.ContextName.Equals(c._v3.ContextName))
                {
                    return false;
                }
                if (!this._v3.AuthKey.Equals(c._v3.AuthKey))
                {
                    return false;
                }
                if (!this._v3.AuthPassword.Equals(c._v3.AuthPassword))
                {
                    return false;
                }
                if (!this._v3.PrivacyKey.Equals(c._v3.PrivacyKey))
                {
                    return false;
                }
                if (!this._v3.PrivacyPassword.Equals(c._v3.PrivacyPassword))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
