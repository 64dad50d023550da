using System;
using System.Collections.Generic;
using System.Net;

namespace ValteMex.Net.SNMP
{
    /// <summary>
    /// Get = GET; GetNext, WalkOID and GetRequest = one GETNEXT; Subtree = a walk of the whole subtree.
    /// </summary>
    public enum SNMPQueryType
    {
        Get,
        GetNext,
        Subtree,
        WalkOID,
        GetRequest
    }

    public enum SNMPAuth
    {
        None,
        MD5,
        SHA
    }

    public enum SNMPPriv
    {
        None,
        DES,
        AES128
    }

    /// <summary>
    /// One variable binding: a dotted OID without a leading dot and its value as text.
    /// </summary>
    public class COID
    {
        public COID(string oid, string value)
        {
            OID = oid;
            Value = value ?? string.Empty;
        }

        public string OID { get; set; }
        public string Value { get; set; }
    }

    public class COIDCollection : List<COID>
    {
        public void Add(string oid)
        {
            Add(new COID((oid ?? string.Empty).Trim().TrimStart('.'), string.Empty));
        }
    }

    /// <summary>
    /// SNMPv3 user and its passwords; AuthKey and PrivacyKey are only kept with the saved credential.
    /// </summary>
    public class CV3SessionHandle
    {
        public CV3SessionHandle()
        {
            Username = ContextName = AuthKey = AuthPassword = PrivacyKey = PrivacyPassword = string.Empty;
        }

        public CV3SessionHandle(CV3SessionHandle other)
        {
            Username = other.Username;
            ContextName = other.ContextName;
            AuthKey = other.AuthKey;
            AuthPassword = other.AuthPassword;
            PrivacyKey = other.PrivacyKey;
            PrivacyPassword = other.PrivacyPassword;
            AuthType = other.AuthType;
            PrivacyType = other.PrivacyType;
        }

        public string Username { get; set; }
        public string ContextName { get; set; }
        public string AuthKey { get; set; }
        public string AuthPassword { get; set; }
        public string PrivacyKey { get; set; }
        public string PrivacyPassword { get; set; }
        public SNMPAuth AuthType { get; set; }
        public SNMPPriv PrivacyType { get; set; }

        public override bool Equals(object obj)
        {
            CV3SessionHandle o = obj as CV3SessionHandle;
            return o != null && Username == o.Username && ContextName == o.ContextName && AuthKey == o.AuthKey
                && AuthPassword == o.AuthPassword && PrivacyKey == o.PrivacyKey && PrivacyPassword == o.PrivacyPassword
                && AuthType == o.AuthType && PrivacyType == o.PrivacyType;
        }

        public override int GetHashCode()
        {
            return (Username ?? string.Empty).GetHashCode() ^ (int)AuthType ^ ((int)PrivacyType << 4);
        }
    }

    public class SNMPRequest
    {
        public SNMPRequest()
        {
            OIDs = new COIDCollection();
            QueryType = SNMPQueryType.Get;
        }

        public IPAddress IP { get; set; }
        public COIDCollection OIDs { get; private set; }
        public SNMPQueryType QueryType { get; set; }

        /// <summary>
        /// Re-sends after the first try.
        /// </summary>
        public int Retries { get; set; }
        public TimeSpan Timeout { get; set; }

        /// <summary>
        /// 1, 2 (v2c) or 3.
        /// </summary>
        public int SNMPVersion { get; set; }
        public string Community { get; set; }
        public CV3SessionHandle SessionHandle { get; set; }
    }

    /// <summary>
    /// ErrorNumber 0 = success; otherwise the agent's error-status (1-18), 128-130 for noSuchObject,
    /// noSuchInstance and endOfMibView, or a local failure (200 and up), always with a description.
    /// </summary>
    public class SNMPResponse
    {
        public SNMPResponse()
        {
            OIDs = new COIDCollection();
            ErrorDescription = string.Empty;
        }

        public int ErrorNumber { get; set; }
        public string ErrorDescription { get; set; }
        public COIDCollection OIDs { get; private set; }
    }
}
