/*
 * Holds a fixed list of ASN.1 and SMI clause words and answers membership lookups. The set is
 * filled once at type initialization and never changed afterwards.
 */
using System.Collections.Generic;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// Reserved words of ASN.1 and the SMI macros; none of them can be a type or module name.
    /// </summary>
    internal static class Keywords
    {
        /// <summary>
        /// The default string comparer is ordinal and case-sensitive, so only the exact uppercase
        /// spelling matches: "SIZE" is found, but "Size" is not.
        /// </summary>
        private static readonly HashSet<string> _words = new HashSet<string>()
        {
            "SIZE", "FROM", "PATTERN", "INCLUDES", "MIN", "MAX", "ALL", "EXCEPT", "UNION", "INTERSECTION",
            "DEFINITIONS", "BEGIN", "END", "IMPORTS", "EXPORTS", "MACRO", "IDENTIFIER", "STRING", "OF",
            "SYNTAX", "WRITE-SYNTAX", "UNITS", "ACCESS", "MAX-ACCESS", "MIN-ACCESS", "STATUS", "DESCRIPTION",
            "REFERENCE", "INDEX", "AUGMENTS", "DEFVAL", "OBJECTS", "NOTIFICATIONS", "MODULE", "MANDATORY-GROUPS",
            "GROUP", "OBJECT", "VARIATION", "CREATION-REQUIRES", "SUPPORTS", "PRODUCT-RELEASE", "DISPLAY-HINT",
            "LAST-UPDATED", "ORGANIZATION", "CONTACT-INFO", "REVISION", "ENTERPRISE", "VARIABLES", "IMPLIED"
        };

        public static bool Contains(string word)
        {
            // A null word gives false, because a HashSet accepts null lookups.
            return _words.Contains(word);
        }
    }
}
