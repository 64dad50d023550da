/*
 * Holds a static table mapping a module name to the type and macro names that module supplies;
 * only RFC1155-MIB is listed.
 */
using System.Collections.Generic;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// Maintains a list of builtin (SMIv1) types.
    /// </summary>
    public static class BuiltinTypes
    {
        /// <summary>
        /// The outer key is the module name and the inner key is a name from that module; every
        /// inner value is true, so each inner dictionary serves as a set of names.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, bool>> _builtins = new Dictionary<string, Dictionary<string, bool>>()
        {
            {
                "RFC1155-MIB",
                new Dictionary<string, bool>()
                {
                    { "OBJECT-TYPE", true },
                    { "ObjectName", true },
                    { "ObjectSyntax", true },
                    { "SimpleSyntax", true },
                    { "ApplicationSyntax", true },
                    { "NetworkAddress", true },
                    { "IpAddress", true },
                    { "Counter", true },
                    { "Gauge", true },
                    { "TimeTicks", true },
                    { "Opaque", true },
                }
            },
        };
    }
}
