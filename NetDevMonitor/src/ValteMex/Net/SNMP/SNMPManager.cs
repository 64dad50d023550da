/*
 * Runs one SNMP query per call. Query checks the request, opens a Session that holds the socket,
 * version and credentials, then either sends a single GET or GETNEXT or walks a subtree with
 * repeated GETNEXT or GETBULK requests. Each request goes through Session.Exchange, which encodes
 * it with Pdu.Encode. On v1 and v2c the PDU is wrapped in a community message and sent through
 * Transact until a reply with the same request id is accepted; on v3 it is handed to UsmSession.
 * Pdu.Decode turns replies into VarBinds, and Ber.ValueText renders their values as text in
 * SNMPResponse. Failures are reported through ErrorNumber and ErrorDescription instead of
 * exceptions, and a failed query ends with an empty OID list.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ValteMex.Net.SNMP
{
    /// <summary>
    /// SNMP manager over UDP port 161: GET, GETNEXT and subtree walks with v1, v2c and v3 (USM).
    /// Query is synchronous, re-entrant, never throws and never returns null.
    /// </summary>
    public class SNMPManager
    {
        /// <summary>
        /// Context-specific constructed tags of the PDU types; on the community path, only
        /// ResponsePdu is accepted as a reply.
        /// </summary>
        internal const byte GetPdu = 0xA0, GetNextPdu = 0xA1, ResponsePdu = 0xA2, GetBulkPdu = 0xA5, ReportPdu = 0xA8;
        /// <summary>
        /// Caps a walk. It is checked before each request, so one GETBULK reply can push the count
        /// past it.
        /// </summary>
        private const int MaxWalkRows = 100000;

        /// <summary>
        /// Indexed by the agent's error-status value, 0 to 18; CheckStatus uses a generic text for
        /// values above that.
        /// </summary>
        private static readonly string[] ErrorStatusText =
        {
            "No error.",
            "The response would be too big to send (tooBig).",
            "There is no such variable name in this MIB (noSuchName).",
            "The value given has the wrong type or length (badValue).",
            "The variable is read-only (readOnly).",
            "A general error occurred on the device (genErr).",
            "The variable is not accessible (noAccess).",
            "The value has the wrong type (wrongType).",
            "The value has the wrong length (wrongLength).",
            "The value has the wrong encoding (wrongEncoding).",
            "The value is not valid for the variable (wrongValue).",
            "The variable cannot be created (noCreation).",
            "The value is inconsistent with other values (inconsistentValue).",
            "A needed resource is unavailable (resourceUnavailable).",
            "The commit failed (commitFailed).",
            "The undo failed (undoFailed).",
            "The access is not authorized (authorizationError).",
            "The variable is not writable (notWritable).",
            "The variable name is inconsistent (inconsistentName)."
        };

        /// <summary>
        /// Shared by every manager and thread through NextId, starting from a random value.
        /// </summary>
        private static int _nextId = new Random().Next(1, int.MaxValue / 2);

        public SNMPResponse Query(SNMPRequest req, bool unused)
        {
            SNMPResponse resp = new SNMPResponse();
            try
            {
                // Errors found before any network traffic use 203, the same number as an exception
                // caught below.
                if (req == null || req.IP == null)
                {
                    return Fail(resp, 203, "No IP address was given.");
                }
                if (req.OIDs.Count == 0)
                {
                    return Fail(resp, 203, "No OID was given.");
                }
                // The session owns the socket, so the socket is closed when the query ends, on
                // exceptions too.
                using (Session session = new Session(req))
                {
                    // A subtree walk uses only the first OID. Every other query type except Get
                    // sends one GETNEXT for all the OIDs.
                    if (req.QueryType == SNMPQueryType.Subtree)
                    {
                        Walk(session, req.OIDs[0].OID, resp);
                    }
                    else
                    {
                        Single(session, req, req.QueryType == SNMPQueryType.Get ? GetPdu : GetNextPdu, resp);
                    }
                }
            }
            catch (Exception ex)
            {
                // Rows added before the exception are dropped, so a failed query returns no
                // partial results.
                resp.OIDs.Clear();
                Fail(resp, 203, "SNMP request failed: " + ex.Message);
            }
            return resp;
        }

        internal static SNMPResponse Fail(SNMPResponse resp, int number, string description)
        {
            resp.ErrorNumber = number;
            resp.ErrorDescription = description;
            return resp;
        }

        internal static int NextId()
        {
            // Masking the sign bit keeps ids non-negative: after int.MaxValue the increment wraps
            // to int.MinValue, which masks to 0.
            return Interlocked.Increment(ref _nextId) & 0x7FFFFFFF;
        }

        private static void Single(Session session, SNMPRequest req, byte type, SNMPResponse resp)
        {
            List<string> oids = new List<string>();
            foreach (COID o in req.OIDs)
            {
                oids.Add(o.OID);
            }
            Pdu pdu = session.Exchange(type, oids, 0, 0, resp);
            if (pdu == null || !CheckStatus(pdu, resp))
            {
                return;
            }
            foreach (VarBind vb in pdu.VarBinds)
            {
                // Any exception value fails the whole query. Tags 0x80, 0x81 and 0x82 map to error
                // numbers 128, 129 and 130, and rows already added are cleared.
                if (vb.Tag >= Ber.NoSuchObject && vb.Tag <= Ber.EndOfMibView)
                {
                    resp.OIDs.Clear();
                    Fail(resp, 128 + vb.Tag - Ber.NoSuchObject, vb.Tag == Ber.NoSuchObject ? "No such object on this device."
                        : vb.Tag == Ber.NoSuchInstance ? "No such instance currently exists at this OID."
                        : "No more variables left in this MIB view (end of MIB view).");
                    return;
                }
                resp.OIDs.Add(new COID(vb.Oid, Ber.ValueText(vb.Tag, vb.Data)));
            }
        }

        private static bool CheckStatus(Pdu pdu, SNMPResponse resp)
        {
            if (pdu.ErrorStatus == 0)
            {
                return true;
            }
            // For example, status 2 at index 1 gives the noSuchName text followed by "(error 2 at
            // index 1)".
            string text = pdu.ErrorStatus < ErrorStatusText.Length ? ErrorStatusText[pdu.ErrorStatus] : "Unknown error status.";
            Fail(resp, pdu.ErrorStatus, string.Format("{0} (error {1} at index {2})", text, pdu.ErrorStatus, pdu.ErrorIndex));
            return false;
        }

        /// <summary>
        /// Every OID below root: GETNEXT steps for v1, GETBULK (10 repetitions) for v2c and v3.
        /// </summary>
        private static void Walk(Session session, string root, SNMPResponse resp)
        {
            // Version 1 has no GETBULK, so it steps through the subtree with GETNEXT.
            bool bulk = session.Version != 1;
            string current = root;
            while (resp.OIDs.Count < MaxWalkRows)
            {
                // For GETBULK, the two integer slots carry non-repeaters 0 and max-repetitions 10,
                // so each reply can hold up to ten successors of current.
                Pdu pdu = session.Exchange(bulk ? GetBulkPdu : GetNextPdu, new List<string> { current }, 0, bulk ? 10 : 0, resp);
                if (pdu == null)
                {
                    // Exchange has already put the failure into resp; the rows gathered so far are
                    // dropped.
                    resp.OIDs.Clear();
                    return;
                }
                // A v1 agent answers GETNEXT past its last variable with noSuchName (2); here that
                // ends the walk and keeps the rows gathered.
                if (!bulk && pdu.ErrorStatus == 2)
                {
                    return;
                }
                if (!CheckStatus(pdu, resp))
                {
                    resp.OIDs.Clear();
                    return;
                }
                if (pdu.VarBinds.Count == 0)
                {
                    return;
                }
                foreach (VarBind vb in pdu.VarBinds)
                {
                    // Leaving the subtree ends the walk normally. The dot in the prefix keeps root
                    // 1.3.6.1.2.1.1 from matching 1.3.6.1.2.1.10, and the root itself is never
                    // returned.
                    if (vb.Tag == Ber.EndOfMibView || !vb.Oid.StartsWith(root + ".", StringComparison.Ordinal))
                    {
                        return;
                    }
                    // Each OID must sort after the previous one, because an agent that repeats or
                    // goes backwards would make the walk loop; such a walk fails with 201.
                    if (Ber.CompareOids(vb.Oid, current) <= 0)
                    {
                        resp.OIDs.Clear();
                        Fail(resp, 201, "The device returned OIDs out of order during the walk.");
                        return;
                    }
                    resp.OIDs.Add(new COID(vb.Oid, Ber.ValueText(vb.Tag, vb.Data)));
                    // The next request starts after the last OID received.
                    current = vb.Oid;
                }
            }
        }
    }

    /// <summary>
    /// One decoded binding: the dotted OID, the value's BER tag and a copy of the value's contents.
    /// </summary>
    internal class VarBind
    {
        public string Oid;
        public byte Tag;
        public byte[] Data;
    }

    internal class Pdu
    {
        public byte Type;
        public int RequestId;
        /// <summary>
        /// In a GETBULK request these two slots hold non-repeaters and max-repetitions instead.
        /// </summary>
        public int ErrorStatus;
        public int ErrorIndex;
        public List<VarBind> VarBinds = new List<VarBind>();

        /// <summary>
        /// Each varbind carries a NULL value (05 00), because a request has no value to send;
        /// status and index carry non-repeaters and max-repetitions for GETBULK.
        /// </summary>
        public static byte[] Encode(byte type, int requestId, int status, int index, List<string> oids)
        {
            List<byte[]> vbs = new List<byte[]>();
            foreach (string oid in oids)
            {
                vbs.Add(Ber.Tlv(Ber.Sequence, Ber.Oid(oid), new byte[] { Ber.Null, 0 }));
            }
            return Ber.Tlv(type, Ber.Int(requestId), Ber.Int(status), Ber.Int(index), Ber.Tlv(Ber.Sequence, vbs.ToArray()));
        }

        public static Pdu Decode(Ber reader)
        {
            Pdu pdu = new Pdu();
            // Expects the reader to sit at the PDU's own TLV. Its tag becomes Type without a check
            // here; Exchange checks it afterwards.
            Ber body = reader.Enter(out pdu.Type);
            pdu.RequestId = (int)body.ReadInt();
            pdu.ErrorStatus = (int)body.ReadInt();
            pdu.ErrorIndex = (int)body.ReadInt();
            Ber list = body.Enter();
            while (list.More)
            {
                Ber item = list.Enter();
                VarBind vb = new VarBind();
                // A varbind is a SEQUENCE of an OBJECT IDENTIFIER and a value of any tag,
                // including the exception tags; the value is kept raw for ValueText.
                vb.Oid = Ber.OidText(item.Read(Ber.ObjectId));
                int start, length;
                vb.Tag = item.Read(out start, out length);
                vb.Data = new byte[length];
                Buffer.BlockCopy(item.Data, start, vb.Data, 0, length);
                pdu.VarBinds.Add(vb);
            }
            return pdu;
        }
    }

    /// <summary>
    /// One query's socket and credentials; sends a message and waits for the matching reply, with re-sends.
    /// </summary>
    internal class Session : IDisposable
    {
        private readonly SNMPRequest _req;
        private readonly Socket _socket;
        private readonly IPEndPoint _target;
        private readonly UsmSession _usm;

        public Session(SNMPRequest req)
        {
            _req = req;
            _target = new IPEndPoint(req.IP, 161);
            _socket = new Socket(req.IP.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
            // Binds to an ephemeral port on any local address of the target's family, so replies
            // can be received on this socket.
            _socket.Bind(new IPEndPoint(req.IP.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0));
            if (Version == 3)
            {
                // A v3 query without a SessionHandle uses an empty user.
                _usm = new UsmSession(this, req.SessionHandle ?? new CV3SessionHandle());
            }
        }

        public int Version
        {
            // Any version other than 1 or 3 is treated as v2c. The version field on the wire is
            // Version - 1: 0 for v1, 1 for v2c.
            get { return _req.SNMPVersion == 1 || _req.SNMPVersion == 3 ? _req.SNMPVersion : 2; }
        }

        public IPEndPoint Target
        {
            get { return _target; }
        }

        /// <summary>
        /// Sends one request PDU and returns the response PDU; null with the error in resp when none came.
        /// </summary>
        public Pdu Exchange(byte type, List<string> oids, int nonRepeaters, int maxRepetitions, SNMPResponse resp)
        {
            // Each exchange gets a new request id. Re-sends in Transact reuse the same message and
            // id, so a late reply to an earlier try is still accepted.
            int id = SNMPManager.NextId();
            byte[] pdu = Pdu.Encode(type, id, nonRepeaters, maxRepetitions, oids);
            if (_usm != null)
            {
                return _usm.Exchange(pdu, resp);
            }
            // The message is a SEQUENCE of the version, the community as UTF-8 octets (empty when
            // null) and the PDU.
            byte[] msg = Ber.Tlv(Ber.Sequence, Ber.Int(Version - 1), Ber.Octets(Encoding.UTF8.GetBytes(_req.Community ?? string.Empty)), pdu);
            Pdu reply = null;
            Transact(msg, data =>
            {
                Ber top = new Ber(data).Enter();
                if (top.ReadInt() != Version - 1)
                {
                    return false;
                }
                // The reply's community is skipped without being compared.
                top.Read(Ber.OctetString);
                Pdu p = Pdu.Decode(top);
                // Only a Response PDU with this exchange's id is taken; anything else returns
                // false, and Transact keeps waiting.
                if (p.RequestId != id || p.Type != SNMPManager.ResponsePdu)
                {
                    return false;
                }
                reply = p;
                return true;
            });
            if (reply == null)
            {
                // If no reply was accepted after all tries, the error is 200.
                SNMPManager.Fail(resp, 200, NoResponseText);
            }
            return reply;
        }

        public string NoResponseText
        {
            get
            {
                // For example, Retries 2 and Timeout 3 s give "after 3 tries of 3 s"; negative
                // Retries count as 0.
                return string.Format("No response from {0} after {1} tries of {2} s (check the address and the SNMP credentials).",
                    _req.IP, Math.Max(0, _req.Retries) + 1, _req.Timeout.TotalSeconds);
            }
        }

        /// <summary>
        /// Sends msg up to 1 + Retries times, each time waiting Timeout for a datagram from the device that
        /// accept takes; other datagrams are dropped. Returns false when none was accepted.
        /// </summary>
        public bool Transact(byte[] msg, Func<byte[], bool> accept)
        {
            // 65535 bytes hold any UDP datagram.
            byte[] buffer = new byte[65535];
            for (int attempt = 0; attempt <= Math.Max(0, _req.Retries); attempt++)
            {
                _socket.SendTo(msg, _target);
                // Each try gets its own full Timeout. With a zero or negative Timeout, every try
                // is sent without waiting.
                DateTime deadline = DateTime.UtcNow + _req.Timeout;
                while (true)
                {
                    // Poll takes microseconds: the remaining time is cut to whole milliseconds,
                    // multiplied by 1000 and capped at int.MaxValue.
                    long wait = (long)(deadline - DateTime.UtcNow).TotalMilliseconds * 1000;
                    if (wait <= 0 || !_socket.Poll((int)Math.Min(wait, int.MaxValue), SelectMode.SelectRead))
                    {
                        break;
                    }
                    EndPoint from = new IPEndPoint(_target.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0);
                    int n;
                    try
                    {
                        n = _socket.ReceiveFrom(buffer, ref from);
                    }
                    catch (SocketException)
                    {
                        // An ICMP error (port unreachable) ends this try.
                        break;
                    }
                    // Only the sender's address is compared, not its port. A datagram from another
                    // host is skipped, and waiting goes on toward the same deadline.
                    if (!((IPEndPoint)from).Address.Equals(_target.Address))
                    {
                        continue;
                    }
                    byte[] data = new byte[n];
                    Buffer.BlockCopy(buffer, 0, data, 0, n);
                    try
                    {
                        // A reply that fails to parse throws FormatException, or
                        // IndexOutOfRangeException when a read runs past the array; either way it
                        // is dropped like a rejected reply.
                        if (accept(data))
                        {
                            return true;
                        }
                    }
                    catch (FormatException)
                    {
                        // Not a message of ours: dropped.
                    }
                    catch (IndexOutOfRangeException)
                    {
                    }
                }
            }
            return false;
        }

        public void Dispose()
        {
            _socket.Close();
        }
    }
}
