using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace ValteMex.Common.Net
{
    /// <summary>
    /// Address and MAC text helpers.
    /// </summary>
    public static class IPHelper
    {
        /// <summary>
        /// True for a dotted-quad IPv4 literal or an IPv6 literal; host names and short forms such as "10" are not addresses.
        /// </summary>
        public static bool Valid_IP(string text)
        {
            IPAddress addr;
            if (string.IsNullOrEmpty(text) || !IPAddress.TryParse(text.Trim(), out addr))
            {
                return false;
            }
            if (addr.AddressFamily == AddressFamily.InterNetworkV6)
            {
                return true;
            }
            string[] parts = text.Trim().Split('.');
            if (parts.Length != 4)
            {
                return false;
            }
            foreach (string p in parts)
            {
                byte b;
                if (!byte.TryParse(p, NumberStyles.None, CultureInfo.InvariantCulture, out b))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads six bytes written as hex with spaces, colons, dashes, dots or a 0x prefix, giving "02:FC:00:00:00:01".
        /// </summary>
        public static bool TryParseMAC(string raw, out string mac)
        {
            mac = null;
            string hex = MacHex(raw);
            if (hex == null)
            {
                return false;
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < 12; i += 2)
            {
                if (i > 0)
                {
                    sb.Append(':');
                }
                sb.Append(hex, i, 2);
            }
            mac = sb.ToString();
            return true;
        }

        /// <summary>
        /// A MAC as twelve upper-case hex digits ("02FC00000001"); text that is not a MAC comes back unchanged.
        /// </summary>
        public static string CleanMAC(string raw)
        {
            return MacHex(raw) ?? raw;
        }

        private static string MacHex(string raw)
        {
            if (raw == null)
            {
                return null;
            }
            string s = raw.Trim();
            if (s.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                s = s.Substring(2);
            }
            StringBuilder sb = new StringBuilder();
            foreach (string part in s.Split(new char[] { ' ', ':', '-', '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Separated single digits ("2:fc:0:0:0:1") count as one byte each.
                sb.Append(part.Length == 1 ? "0" + part : part);
            }
            string hex = sb.ToString().ToUpperInvariant();
            if (hex.Length != 12)
            {
                return null;
            }
            foreach (char c in hex)
            {
                if (!Uri.IsHexDigit(c))
                {
                    return null;
                }
            }
            return hex;
        }
    }
}
