/*
 * Maps ASN.1 and SMI base type names to BaseTypeEnum values, using a fixed table built once in the
 * static constructor and only read afterwards. Several names are aliases for one value: ENUMERATED
 * and Integer32 give INTEGER, BITS gives OCTET_STRING, and Unsigned32 gives Gauge.
 */
using System.Collections.Generic;

namespace ValteMex.MibCompiler
{
    internal static class BaseTypes
    {
        private static readonly Dictionary<string, BaseTypeEnum> _types;

        static BaseTypes()
        {
            // Keys use the default case-sensitive comparer. Two-word names such as OCTET STRING
            // must be looked up with exactly one space between the words.
            _types = new Dictionary<string, BaseTypeEnum>()
            {
                { "INTEGER", BaseTypeEnum.INTEGER },
                { "ENUMERATED", BaseTypeEnum.INTEGER },
                { "OCTET STRING", BaseTypeEnum.OCTET_STRING },
                { "BITS", BaseTypeEnum.OCTET_STRING },
                { "OBJECT IDENTIFIER", BaseTypeEnum.OBJECT_IDENTIFIER },
                { "NULL", BaseTypeEnum.NULL },
                { "IpAddress", BaseTypeEnum.IpAddress },
                { "NetworkAddress", BaseTypeEnum.IpAddress },
                { "Counter", BaseTypeEnum.Counter },
                { "Gauge", BaseTypeEnum.Gauge },
                { "TimeTicks", BaseTypeEnum.TimeTicks },
                { "Opaque", BaseTypeEnum.Opaque },
                { "Integer32", BaseTypeEnum.INTEGER },
                { "Counter32", BaseTypeEnum.Counter },
                { "Gauge32", BaseTypeEnum.Gauge },
                { "Unsigned32", BaseTypeEnum.Gauge },     // Same as Gauge32, only differs by name.
                { "Counter64", BaseTypeEnum.Counter64 },
                { "SEQUENCE", BaseTypeEnum.SEQUENCE }
            };
        }

        public static bool Contains(string type)
        {
            return _types.ContainsKey(type);
        }

        public static BaseTypeEnum GetBaseType(string typeString)
        {
            if (_types.TryGetValue(typeString, out BaseTypeEnum retval))
            {
                return retval;
            }
            // An unlisted name gives BaseTypeEnum.Unknown instead of throwing.
            return BaseTypeEnum.Unknown;
        }

        public static IEnumerable<string> GetAll()
        {
            // Returns the dictionary's live key collection, not a copy; the table never changes
            // after the static constructor.
            return _types.Keys;
        }
    }
}
