/*
 * Encodes and decodes the BER used in SNMP messages. The static methods build TLVs bottom-up as
 * byte arrays: Int, Octets and Oid make leaf values, and Tlv wraps parts that are already encoded.
 * An instance is a forward-only cursor over a range of one byte array. Enter returns a child
 * cursor over a constructed value's contents; the child shares the same array and uses absolute
 * offsets, so nested SEQUENCEs are read by entering them in turn. Truncated or unexpected input
 * raises FormatException, which callers treat as a message that is not theirs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ValteMex.Net.SNMP
{
    /// <summary>
    /// The BER subset of SNMP (X.690, RFC 2578): writing TLVs and reading them back from one byte array.
    /// </summary>
    internal class Ber
    {
        public const byte Integer = 0x02, OctetString = 0x04, Null = 0x05, ObjectId = 0x06, Sequence = 0x30;
        /// <summary>
        /// Application-class tags of the SMI types; ValueText prints IpAddress dotted and the other
        /// four as unsigned decimal.
        /// </summary>
        public const byte IpAddress = 0x40, Counter32 = 0x41, Gauge32 = 0x42, TimeTicks = 0x43, Counter64 = 0x46;
        /// <summary>
        /// Context-specific tags that take the place of a value in a varbind; SNMPManager checks
        /// them as the range 0x80 to 0x82, so their order matters.
        /// </summary>
        public const byte NoSuchObject = 0x80, NoSuchInstance = 0x81, EndOfMibView = 0x82;

        /// <summary>
        /// _pos is the next unread absolute offset and _end the exclusive bound of this cursor's
        /// range; _data is the whole message.
        /// </summary>
        private readonly byte[] _data;
        private int _pos;
        private readonly int _end;

        public Ber(byte[] data) : this(data, 0, data.Length)
        {
        }

        /// <summary>
        /// Child readers come from here, with absolute offsets into the shared array, so entering a
        /// value copies no bytes.
        /// </summary>
        private Ber(byte[] data, int start, int end)
        {
            _data = data;
            _pos = start;
            _end = end;
        }

        /// <summary>
        /// Returns the whole underlying array, not just this reader's range, so the start offsets
        /// that Read returns index into it directly.
        /// </summary>
        public byte[] Data
        {
            get { return _data; }
        }

        public bool More
        {
            get { return _pos < _end; }
        }

        /// <summary>
        /// Reads one TLV; start and length locate its contents in Data.
        /// </summary>
        public byte Read(out int start, out int length)
        {
            // At least a tag and one length byte must remain inside this reader's range.
            if (_pos + 2 > _end)
            {
                throw new FormatException("Truncated BER data.");
            }
            byte tag = _data[_pos++];
            length = _data[_pos++];
            // Long form: the low seven bits count the length bytes that follow. For example, 82 01
            // 00 gives n = 2 and length 256; at most four length bytes are folded in.
            if (length > 0x80)
            {
                int n = length & 0x7F;
                length = 0;
                for (int i = 0; i < n && i < 4; i++)
                {
                    length = (length << 8) | _data[_pos++];
                }
            }
            start = _pos;
            // If a fourth length byte has its top bit set, length turns negative. Both checks keep
            // the contents inside this reader's range before _pos moves past them.
            if (length < 0 || _pos + length > _end)
            {
                throw new FormatException("Truncated BER data.");
            }
            _pos += length;
            return tag;
        }

        /// <summary>
        /// Reads one TLV of the given tag and returns a copy of its contents; any other tag is a
        /// FormatException.
        /// </summary>
        public byte[] Read(byte expected)
        {
            int start, length;
            byte tag = Read(out start, out length);
            if (tag != expected)
            {
                throw new FormatException(string.Format("Unexpected BER tag 0x{0:X2}.", tag));
            }
            byte[] b = new byte[length];
            Buffer.BlockCopy(_data, start, b, 0, length);
            return b;
        }

        /// <summary>
        /// Reads a constructed TLV and returns a reader over its contents.
        /// </summary>
        public Ber Enter(out byte tag)
        {
            int start, length;
            tag = Read(out start, out length);
            // The parent cursor has already stepped past the whole value; the child covers only
            // its contents, from start to start + length.
            return new Ber(_data, start, start + length);
        }

        public Ber Enter()
        {
            byte tag;
            return Enter(out tag);
        }

        public long ReadInt()
        {
            return ToSigned(Read(Integer));
        }

        public static long ToSigned(byte[] b)
        {
            // Sign-extends two's-complement contents: a leading byte with the top bit set starts
            // from -1, so FF 38 gives -200. Empty contents give 0.
            long v = b.Length > 0 && (b[0] & 0x80) != 0 ? -1 : 0;
            foreach (byte x in b)
            {
                v = (v << 8) | x;
            }
            return v;
        }

        public static ulong ToUnsigned(byte[] b)
        {
            // Reads big-endian with no sign, so 80 00 gives 32768; with more than eight bytes,
            // only the last eight survive the shifts.
            ulong v = 0;
            foreach (byte x in b)
            {
                v = (v << 8) | x;
            }
            return v;
        }

        public static byte[] Tlv(byte tag, params byte[][] parts)
        {
            int length = 0;
            foreach (byte[] p in parts)
            {
                length += p.Length;
            }
            List<byte> b = new List<byte>(length + 6);
            b.Add(tag);
            // Lengths under 128 use the one-byte short form. Anything longer always uses the
            // four-byte long form 84 xx xx xx xx, even when fewer bytes would do.
            if (length < 0x80)
            {
                b.Add((byte)length);
            }
            else
            {
                b.Add(0x84);
                b.Add((byte)(length >> 24));
                b.Add((byte)(length >> 16));
                b.Add((byte)(length >> 8));
                b.Add((byte)length);
            }
            foreach (byte[] p in parts)
            {
                b.AddRange(p);
            }
            return b.ToArray();
        }

        public static byte[] Int(long v)
        {
            List<byte> b = new List<byte>();
            do
            {
                // Bytes are taken from the low end until the rest is pure sign extension and the
                // top byte's high bit already shows the sign. This gives the shortest encoding:
                // 300 gives 01 2C, 128 gives 00 80 (the 00 keeps it positive), -1 gives FF and 0
                // gives 00.
                b.Insert(0, (byte)v);
                v >>= 8;
            }
            while (!((v == 0 && (b[0] & 0x80) == 0) || (v == -1 && (b[0] & 0x80) != 0)));
            return Tlv(Integer, b.ToArray());
        }

        public static byte[] Octets(byte[] b)
        {
            return Tlv(OctetString, b);
        }

        public static byte[] Oid(string oid)
        {
            string[] parts = oid.Trim().Trim('.').Split('.');
            uint[] arcs = new uint[Math.Max(parts.Length, 2)];
            for (int i = 0; i < parts.Length; i++)
            {
                if (!uint.TryParse(parts[i], NumberStyles.None, CultureInfo.InvariantCulture, out arcs[i]))
                {
                    throw new FormatException("The OID '" + oid + "' is not valid.");
                }
            }
            List<byte> b = new List<byte>();
            // The first two arcs share one subidentifier, 40 * first + second, so 1.3 becomes 43
            // (0x2B).
            AddArc(b, arcs[0] * 40 + arcs[1]);
            for (int i = 2; i < arcs.Length; i++)
            {
                AddArc(b, arcs[i]);
            }
            return Tlv(ObjectId, b.ToArray());
        }

        private static void AddArc(List<byte> b, uint arc)
        {
            // Writes base-128, most significant group first: the low seven bits go in last, and
            // each higher group is inserted in front with the continuation bit 0x80 set, so 300
            // gives 82 2C.
            int at = b.Count;
            b.Add((byte)(arc & 0x7F));
            while ((arc >>= 7) != 0)
            {
                b.Insert(at, (byte)(0x80 | (arc & 0x7F)));
            }
        }

        public static string OidText(byte[] b)
        {
            StringBuilder sb = new StringBuilder();
            ulong arc = 0;
            bool first = true;
            foreach (byte x in b)
            {
                // A byte with the top bit set continues the current subidentifier; a byte without
                // it ends the subidentifier.
                arc = (arc << 7) | (uint)(x & 0x7F);
                if ((x & 0x80) != 0)
                {
                    continue;
                }
                if (first)
                {
                    // The first subidentifier splits back into two arcs, and any value of 80 or
                    // more belongs to top arc 2. So 43 gives 1.3 and 180 gives 2.100.
                    ulong top = Math.Min(arc / 40, 2);
                    sb.Append(top).Append('.').Append(arc - top * 40);
                    first = false;
                }
                else
                {
                    sb.Append('.').Append(arc);
                }
                arc = 0;
            }
            return sb.ToString();
        }

        /// <summary>
        /// A value as text: numbers in decimal (TimeTicks as the raw hundredths), addresses dotted, printable
        /// strings as text, other strings as space-separated upper-case hex, NULL as "".
        /// </summary>
        public static string ValueText(byte tag, byte[] b)
        {
            switch (tag)
            {
                case Integer:
                    return ToSigned(b).ToString(CultureInfo.InvariantCulture);
                case Counter32:
                case Gauge32:
                case TimeTicks:
                case Counter64:
                    return ToUnsigned(b).ToString(CultureInfo.InvariantCulture);
                case Null:
                    return string.Empty;
                case ObjectId:
                    return OidText(b);
                case IpAddress:
                    // An IpAddress whose contents are not exactly four bytes falls through to hex.
                    if (b.Length == 4)
                    {
                        return string.Format("{0}.{1}.{2}.{3}", b[0], b[1], b[2], b[3]);
                    }
                    break;
                case OctetString:
                    // Tab, line feed and carriage return count as printable alongside 0x20 to
                    // 0x7E; an empty string is printable and yields an empty text.
                    bool printable = true;
                    foreach (byte x in b)
                    {
                        printable &= (x >= 0x20 && x < 0x7F) || x == 0x09 || x == 0x0A || x == 0x0D;
                    }
                    if (printable)
                    {
                        return Encoding.ASCII.GetString(b);
                    }
                    break;
            }
            // Reached for unknown tags and for the two fall-through cases; for example, bytes 00
            // 1A 2B give "00 1A 2B".
            return BitConverter.ToString(b).Replace('-', ' ');
        }

        /// <summary>
        /// Orders two dotted OIDs arc by arc.
        /// </summary>
        public static int CompareOids(string a, string b)
        {
            string[] x = a.Split('.'), y = b.Split('.');
            for (int i = 0; i < x.Length && i < y.Length; i++)
            {
                // Arcs compare as numbers, so 1.3.6.1.2 sorts before 1.3.6.1.10; a non-numeric or
                // empty arc makes ulong.Parse throw.
                int c = ulong.Parse(x[i], CultureInfo.InvariantCulture).CompareTo(ulong.Parse(y[i], CultureInfo.InvariantCulture));
                if (c != 0)
                {
                    return c;
                }
            }
            // When one OID is a prefix of the other, the shorter one sorts first.
            return x.Length.CompareTo(y.Length);
        }
    }
}
