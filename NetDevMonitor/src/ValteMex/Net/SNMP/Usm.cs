/*
 * Wraps PDUs in SNMPv3 messages under the user-based security model and unwraps the replies.
 * Exchange takes the agent's engine (ID, boots, time) from a static per-target cache, or finds it
 * with Discover when the target has no entry yet. It then localizes the user's passwords to that
 * engine ID, and Build encrypts and signs the message before handing it to the session's Transact.
 * The reply is parsed into a Message, checked with Verify, then decrypted and decoded by ReadPdu.
 * A time-window or unknown-engine report refreshes or drops the cached engine and allows one
 * retry. The engine cache, the password-hash cache and the salt counter are static and shared by
 * every session, so the dictionaries are locked around each access.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace ValteMex.Net.SNMP
{
    /// <summary>
    /// SNMPv3 with the user-based security model (RFC 3412, 3414, 3826): engine discovery, localized keys,
    /// HMAC-MD5-96/HMAC-SHA-96, DES-CBC and AES-128-CFB.
    /// </summary>
    internal class UsmSession
    {
        /// <summary>
        /// OID prefix of the report counters; ReportText strips it, and Exchange compares report
        /// OIDs against this prefix plus "2.0" or "4.0".
        /// </summary>
        private const string UsmStats = "1.3.6.1.6.3.15.1.1.";
        /// <summary>
        /// Bits of the one-byte msgFlags field; for example, authentication plus privacy plus
        /// reportable gives 1 | 2 | 4 = 7.
        /// </summary>
        private const byte FlagAuth = 1, FlagPriv = 2, FlagReportable = 4;

        /// <summary>
        /// What is known of one agent's engine; Stamp is the UTC moment Time was learned, so Build
        /// can extrapolate the agent's current engine time.
        /// </summary>
        private class Engine
        {
            public byte[] Id;
            public int Boots;
            public int Time;
            public DateTime Stamp;
        }

        /// <summary>
        /// Keyed by the session target's string form and shared by all sessions, so discovery
        /// happens once per agent until a report drops or replaces the entry.
        /// </summary>
        private static readonly Dictionary<string, Engine> _engines = new Dictionary<string, Engine>();
        /// <summary>
        /// Holds the unlocalized password hash per auth type and password, so the costly 1 MB hash
        /// runs once and only the short localization step repeats per engine.
        /// </summary>
        private static readonly Dictionary<string, byte[]> _passwordKeys = new Dictionary<string, byte[]>();
        /// <summary>
        /// Randomly seeded and incremented atomically in Build, so each encrypted message gets a
        /// different salt.
        /// </summary>
        private static long _salt = new Random().Next();

        private readonly Session _session;
        private readonly CV3SessionHandle _user;

        public UsmSession(Session session, CV3SessionHandle user)
        {
            _session = session;
            _user = user;
        }

        private bool Auth
        {
            get { return _user.AuthType != SNMPAuth.None; }
        }

        /// <summary>
        /// Privacy counts only when authentication is also configured; without authentication the
        /// message goes out neither signed nor encrypted.
        /// </summary>
        private bool Priv
        {
            get { return Auth && _user.PrivacyType != SNMPPriv.None; }
        }

        /// <summary>
        /// Sends the PDU in a v3 message and returns the response PDU; null with the error in resp otherwise.
        /// Tries once more when the agent reports an unknown engine (discovering it again) or a time outside its
        /// window (taking the boots and time of that report, RFC 3414 section 4).
        /// </summary>
        public Pdu Exchange(byte[] pdu, SNMPResponse resp)
        {
            string key = _session.Target.ToString();
            // At most two passes: the second happens only after the first pass receives a
            // time-window or unknown-engine report.
            for (int attempt = 0; attempt < 2; attempt++)
            {
                Engine engine;
                lock (_engines)
                {
                    _engines.TryGetValue(key, out engine);
                }
                if (engine == null)
                {
                    engine = Discover(resp);
                    if (engine == null)
                    {
                        return null;
                    }
                    lock (_engines)
                    {
                        _engines[key] = engine;
                    }
                }
                // Keys are localized on every exchange; the password cache in LocalKey keeps this
                // to one short hash per key.
                byte[] authKey = Auth ? LocalKey(_user.AuthPassword, engine.Id) : null;
                byte[] privKey = Priv ? LocalKey(_user.PrivacyPassword, engine.Id) : null;
                // The scoped PDU is context engine ID, context name and the PDU; Build encrypts it
                // as a whole when a privacy key is present.
                byte[] scoped = Ber.Tlv(Ber.Sequence, Ber.Octets(engine.Id), Ber.Octets(Encoding.UTF8.GetBytes(_user.ContextName ?? string.Empty)), pdu);
                int msgId = SNMPManager.NextId();
                // For example, an authenticated but unencrypted request gets 4 | 1 = 5.
                byte flags = (byte)(FlagReportable | (Auth ? FlagAuth : 0) | (Priv ? FlagPriv : 0));
                byte[] msg = Build(msgId, flags, engine, _user.Username, authKey, privKey, scoped);

                Message reply = null;
                // The callback returns false for datagrams carrying another message ID so Transact
                // keeps waiting; reply stays null if none matched.
                _session.Transact(msg, data =>
                {
                    Message m = Message.Parse(data);
                    if (m.MsgId != msgId)
                    {
                        return false;
                    }
                    reply = m;
                    return true;
                });
                if (reply == null)
                {
                    SNMPManager.Fail(resp, 200, _session.NoResponseText);
                    return null;
                }
                // A reply without the auth flag is accepted without checking; a reply with the
                // flag fails when this user has no auth key or the HMAC differs.
                if ((reply.Flags & FlagAuth) != 0 && (authKey == null || !reply.Verify(_user.AuthType, authKey)))
                {
                    SNMPManager.Fail(resp, 202, "SNMPv3: the response failed authentication (check the authentication password).");
                    return null;
                }
                Pdu result;
                try
                {
                    // FormatException covers both a wrong-length salt or missing privacy key and a
                    // BER parse failure of badly decrypted bytes.
                    result = reply.ReadPdu(_user.PrivacyType, privKey);
                }
                catch (FormatException)
                {
                    SNMPManager.Fail(resp, 202, "SNMPv3: the response could not be decrypted (check the privacy password).");
                    return null;
                }
                // Any PDU other than a report, including one with an error status, goes back to
                // the caller unchanged.
                if (result.Type != SNMPManager.ReportPdu)
                {
                    return result;
                }
                // A report with no varbinds yields an empty OID, which ReportText turns into the
                // default text.
                string report = result.VarBinds.Count > 0 ? result.VarBinds[0].Oid : string.Empty;
                // Only the first attempt retries; on the second pass any report, these two
                // included, ends with its text.
                if (attempt == 0 && (report == UsmStats + "2.0" || report == UsmStats + "4.0"))
                {
                    lock (_engines)
                    {
                        if (report == UsmStats + "2.0")
                        {
                            // A not-in-time-window report carries the agent's engine ID, boots and
                            // time, so they replace the cached values with a fresh stamp for the
                            // retry.
                            _engines[key] = new Engine { Id = reply.EngineId, Boots = reply.Boots, Time = reply.Time, Stamp = DateTime.UtcNow };
                        }
                        else
                        {
                            // An unknown-engine report drops the entry so the next pass runs
                            // Discover again.
                            _engines.Remove(key);
                        }
                    }
                    continue;
                }
                SNMPManager.Fail(resp, 202, "SNMPv3: " + ReportText(report));
                return null;
            }
            SNMPManager.Fail(resp, 202, "SNMPv3: the device's engine time could not be synchronized.");
            return null;
        }

        private static string ReportText(string oid)
        {
            // Report OIDs under the prefix are reduced to their last two arcs; for example, prefix
            // plus "3.0" gives "3.0", the unknown-user case. Other OIDs pass through whole into
            // the default text.
            switch (oid.StartsWith(UsmStats, StringComparison.Ordinal) ? oid.Substring(UsmStats.Length) : oid)
            {
                case "1.0": return "unsupported security level for this user.";
                case "2.0": return "not in time window.";
                case "3.0": return "unknown user name.";
                case "4.0": return "unknown engine ID.";
                case "5.0": return "wrong digest (authentication failure; check the authentication password).";
                case "6.0": return "decryption error (check the privacy password).";
                default: return "the device reported " + oid + ".";
            }
        }

        /// <summary>
        /// Asks the agent for its engine ID, boots and time with an empty unauthenticated request.
        /// </summary>
        private Engine Discover(SNMPResponse resp)
        {
            // Empty engine ID with boots and time zero; the stamp of now makes Build compute a
            // time of 0.
            Engine empty = new Engine { Id = new byte[0], Stamp = DateTime.UtcNow };
            // A Get PDU with no varbinds and empty context engine ID and name; only the agent's
            // report is wanted.
            byte[] scoped = Ber.Tlv(Ber.Sequence, Ber.Octets(new byte[0]), Ber.Octets(new byte[0]), Pdu.Encode(SNMPManager.GetPdu, SNMPManager.NextId(), 0, 0, new List<string>()));
            int msgId = SNMPManager.NextId();
            // No user name and no keys: the request is neither signed nor encrypted, and the
            // reportable flag makes the agent answer with a report carrying its engine values.
            byte[] msg = Build(msgId, FlagReportable, empty, string.Empty, null, null, scoped);
            Engine engine = null;
            _session.Transact(msg, data =>
            {
                Message m = Message.Parse(data);
                // Replies with another message ID or an empty engine ID are ignored so Transact
                // keeps waiting.
                if (m.MsgId != msgId || m.EngineId.Length == 0)
                {
                    return false;
                }
                engine = new Engine { Id = m.EngineId, Boots = m.Boots, Time = m.Time, Stamp = DateTime.UtcNow };
                return true;
            });
            if (engine == null)
            {
                // Records the no-response error; Exchange returns null when this method returns
                // null.
                SNMPManager.Fail(resp, 200, _session.NoResponseText);
            }
            return engine;
        }

        private byte[] Build(int msgId, byte flags, Engine engine, string user, byte[] authKey, byte[] privKey, byte[] scoped)
        {
            // Extrapolates the agent's clock; for example, Time 5000 learned 30 seconds ago gives
            // 5030.
            int time = engine.Time + (int)(DateTime.UtcNow - engine.Stamp).TotalSeconds;
            byte[] privParams = new byte[0];
            byte[] scopedField = scoped;
            if (privKey != null)
            {
                // A 64-bit counter: DES uses its low 32 bits after the boots value; AES uses all
                // 64 bits.
                long salt = Interlocked.Increment(ref _salt);
                if (_user.PrivacyType == SNMPPriv.DES)
                {
                    // DES privacy parameters are 8 bytes: boots then the low salt word. Des XORs
                    // them with key bytes 8 to 15 to form the IV.
                    privParams = Concat(BigEndian(engine.Boots), BigEndian((int)salt));
                    scopedField = Ber.Octets(Des(true, privKey, privParams, scoped));
                }
                else
                {
                    privParams = Concat(BigEndian((int)(salt >> 32)), BigEndian((int)salt));
                    // The AES IV is 16 bytes: boots, the extrapolated time, then the 8-byte salt
                    // sent as privacy parameters.
                    scopedField = Ber.Octets(AesCfb(true, privKey, Concat(BigEndian(engine.Boots), BigEndian(time), privParams), scoped));
                }
            }
            // The authentication parameters are 12 zero bytes when signing, so the HMAC covers the
            // message with that field zeroed. Otherwise they are empty.
            byte[] usm = Ber.Tlv(Ber.Sequence, Ber.Octets(engine.Id), Ber.Int(engine.Boots), Ber.Int(time),
                Ber.Octets(Encoding.UTF8.GetBytes(user ?? string.Empty)), Ber.Octets(new byte[authKey != null ? 12 : 0]), Ber.Octets(privParams));
            // Header: message ID, maximum size 65507, flags, and security model 3 (user-based).
            byte[] header = Ber.Tlv(Ber.Sequence, Ber.Int(msgId), Ber.Int(65507), Ber.Octets(new byte[] { flags }), Ber.Int(3));
            // Version 3, the header, the USM parameters wrapped in an octet string, then the plain
            // or encrypted scoped PDU.
            byte[] msg = Ber.Tlv(Ber.Sequence, Ber.Int(3), header, Ber.Octets(usm), scopedField);
            if (authKey != null)
            {
                // The 12 zero bytes of the authentication field are the first "04 0C 00.." in the message.
                int at = IndexOfAuthField(msg);
                // The MAC is computed over the whole message while the field is still zero and
                // then written in place, matching how Verify rebuilds the signed bytes.
                Buffer.BlockCopy(Hmac(_user.AuthType, authKey, msg), 0, msg, at, 12);
            }
            return msg;
        }

        private static int IndexOfAuthField(byte[] msg)
        {
            // The bound i + 14 ensures the tag, the length byte and all 12 content bytes lie
            // inside the array.
            for (int i = 0; i + 14 <= msg.Length; i++)
            {
                if (msg[i] == Ber.OctetString && msg[i + 1] == 12)
                {
                    int j = 0;
                    while (j < 12 && msg[i + 2 + j] == 0)
                    {
                        j++;
                    }
                    if (j == 12)
                    {
                        return i + 2;
                    }
                }
            }
            // Thrown when no 12-zero-byte octet string is found.
            throw new FormatException("No authentication field.");
        }

        internal static byte[] Hmac(SNMPAuth auth, byte[] key, byte[] msg)
        {
            // Any auth type other than MD5 uses SHA-1.
            using (HMAC h = auth == SNMPAuth.MD5 ? (HMAC)new HMACMD5(key) : new HMACSHA1(key))
            {
                byte[] mac = h.ComputeHash(msg);
                // Keeps the first 12 bytes of the MAC, the 96-bit truncation used by both HMAC
                // variants.
                Array.Resize(ref mac, 12);
                return mac;
            }
        }

        /// <summary>
        /// The password's key localized to the engine (RFC 3414 A.2).
        /// </summary>
        private byte[] LocalKey(string password, byte[] engineId)
        {
            // The auth type is part of the key because the privacy password is also hashed with
            // the authentication hash.
            string cacheKey = _user.AuthType + "\n" + password;
            byte[] ku;
            lock (_passwordKeys)
            {
                _passwordKeys.TryGetValue(cacheKey, out ku);
            }
            using (HashAlgorithm hash = _user.AuthType == SNMPAuth.MD5 ? (HashAlgorithm)MD5.Create() : SHA1.Create())
            {
                if (ku == null)
                {
                    byte[] pwd = Encoding.UTF8.GetBytes(password ?? string.Empty);
                    if (pwd.Length == 0)
                    {
                        throw new ArgumentException("An SNMPv3 password is empty.");
                    }
                    // The password bytes repeat to fill 1,048,576 bytes; for example, "abc" gives
                    // "abcabcabc..." cut at that length.
                    byte[] expanded = new byte[1048576];
                    for (int i = 0; i < expanded.Length; i++)
                    {
                        expanded[i] = pwd[i % pwd.Length];
                    }
                    ku = hash.ComputeHash(expanded);
                    lock (_passwordKeys)
                    {
                        _passwordKeys[cacheKey] = ku;
                    }
                }
                // Localized key = H(Ku, engine ID, Ku): 16 bytes with MD5, 20 with SHA-1.
                return hash.ComputeHash(Concat(ku, engineId, ku));
            }
        }

        /// <summary>
        /// DES-CBC: key = bytes 0-7 of the privacy key, IV = bytes 8-15 XOR the salt; input padded to 8 bytes.
        /// </summary>
        internal static byte[] Des(bool encrypt, byte[] privKey, byte[] salt, byte[] data)
        {
            byte[] key = new byte[8], iv = new byte[8];
            Buffer.BlockCopy(privKey, 0, key, 0, 8);
            for (int i = 0; i < 8; i++)
            {
                // IV byte i = privacy key byte 8 + i XOR salt byte i, so the key must be at least
                // 16 bytes long.
                iv[i] = (byte)(privKey[8 + i] ^ salt[i]);
            }
            byte[] input = data;
            // Pads with zero bytes up to a multiple of 8; for example, 13 bytes become 16.
            Array.Resize(ref input, (data.Length + 7) / 8 * 8);
            using (DES des = DES.Create())
            {
                des.Mode = CipherMode.CBC;
                des.Padding = PaddingMode.None;
                using (ICryptoTransform t = encrypt ? des.CreateEncryptor(key, iv) : des.CreateDecryptor(key, iv))
                {
                    return t.TransformFinalBlock(input, 0, input.Length);
                }
            }
        }

        /// <summary>
        /// AES-128 in 128-bit CFB mode, built on ECB: no padding.
        /// </summary>
        internal static byte[] AesCfb(bool encrypt, byte[] privKey, byte[] iv, byte[] data)
        {
            byte[] key = new byte[16];
            Buffer.BlockCopy(privKey, 0, key, 0, 16);
            // The shift register starts as the IV; each block's keystream is the AES-ECB
            // encryption of the register.
            byte[] register = (byte[])iv.Clone();
            byte[] output = new byte[data.Length];
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;
                using (ICryptoTransform ecb = aes.CreateEncryptor(key, new byte[16]))
                {
                    byte[] stream = new byte[16];
                    for (int i = 0; i < data.Length; i += 16)
                    {
                        ecb.TransformBlock(register, 0, 16, stream, 0);
                        // The last block may be partial; for example, 40 bytes are processed as
                        // 16, 16 and 8.
                        int n = Math.Min(16, data.Length - i);
                        for (int j = 0; j < n; j++)
                        {
                            output[i + j] = (byte)(data[i + j] ^ stream[j]);
                        }
                        // The feedback is always ciphertext: the output when encrypting, the input
                        // when decrypting. This is why only the AES encryptor is needed.
                        Buffer.BlockCopy(encrypt ? output : data, i, register, 0, n);
                    }
                }
            }
            return output;
        }

        internal static byte[] BigEndian(int v)
        {
            // Most significant byte first; for example, 258 gives 00 00 01 02.
            return new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        }

        internal static byte[] Concat(params byte[][] parts)
        {
            List<byte> b = new List<byte>();
            foreach (byte[] p in parts)
            {
                b.AddRange(p);
            }
            return b.ToArray();
        }

        /// <summary>
        /// A received v3 message, parsed up to its (possibly encrypted) scoped PDU.
        /// </summary>
        private class Message
        {
            public byte[] Data;
            public int MsgId;
            public byte Flags;
            public byte[] EngineId;
            public int Boots;
            public int Time;
            /// <summary>
            /// Offset in Data where the authentication parameter bytes begin; Verify zeroes 12
            /// bytes there.
            /// </summary>
            public int AuthAt;
            public byte[] AuthParams;
            public byte[] PrivParams;
            /// <summary>
            /// Reader left just after the USM parameters, positioned at the scoped PDU or its
            /// ciphertext.
            /// </summary>
            public Ber Rest;

            public static Message Parse(byte[] data)
            {
                Message m = new Message();
                m.Data = data;
                Ber top = new Ber(data).Enter();
                // Any version other than 3 throws, so Transact callbacks reject the datagram
                // through the exception.
                if (top.ReadInt() != 3)
                {
                    throw new FormatException("Not an SNMPv3 message.");
                }
                Ber header = top.Enter();
                m.MsgId = (int)header.ReadInt();
                // The maximum message size is read and discarded.
                header.ReadInt();
                byte[] flags = header.Read(Ber.OctetString);
                m.Flags = flags.Length > 0 ? flags[0] : (byte)0;
                // The USM parameters are an octet string wrapping a sequence, hence two Enter
                // calls.
                Ber usm = top.Enter().Enter();
                m.EngineId = usm.Read(Ber.OctetString);
                m.Boots = (int)usm.ReadInt();
                m.Time = (int)usm.ReadInt();
                // The user name is skipped.
                usm.Read(Ber.OctetString);
                int length;
                // Returns the content offset and length of the authentication parameters, so their
                // place in Data is known.
                usm.Read(out m.AuthAt, out length);
                m.AuthParams = new byte[length];
                Buffer.BlockCopy(data, m.AuthAt, m.AuthParams, 0, length);
                m.PrivParams = usm.Read(Ber.OctetString);
                m.Rest = top;
                return m;
            }

            public bool Verify(SNMPAuth auth, byte[] key)
            {
                // An empty or wrong-length field fails, because a valid MAC is always 12 bytes.
                if (AuthParams.Length != 12)
                {
                    return false;
                }
                // Zeroing the MAC field in a copy recreates exactly the bytes the sender signed.
                byte[] copy = (byte[])Data.Clone();
                Array.Clear(copy, AuthAt, 12);
                byte[] mac = Hmac(auth, key, copy);
                for (int i = 0; i < 12; i++)
                {
                    if (mac[i] != AuthParams[i])
                    {
                        return false;
                    }
                }
                return true;
            }

            public Pdu ReadPdu(SNMPPriv priv, byte[] privKey)
            {
                Ber scoped;
                if ((Flags & FlagPriv) != 0)
                {
                    if (privKey == null || PrivParams.Length != 8)
                    {
                        throw new FormatException("Encrypted response without privacy settings.");
                    }
                    byte[] cipher = Rest.Read(Ber.OctetString);
                    byte[] plain = priv == SNMPPriv.DES ? Des(false, privKey, PrivParams, cipher)
                        : AesCfb(false, privKey, Concat(BigEndian(Boots), BigEndian(Time), PrivParams), cipher);
                    scoped = new Ber(plain).Enter();
                }
                else
                {
                    scoped = Rest.Enter();
                }
                // The context engine ID and context name are skipped before decoding the PDU.
                scoped.Read(Ber.OctetString);
                scoped.Read(Ber.OctetString);
                return Pdu.Decode(scoped);
            }
        }
    }
}
