/*
 * Parses a MODULE-IDENTITY macro into a ModuleIdentityNode that keeps only the DESCRIPTION text;
 * the other string clauses are read in a fixed order and dropped.
 */
using System;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// <see cref="ParserBase{T}"/> for the MODULE-IDENTITY macro: LAST-UPDATED, ORGANIZATION,
    /// CONTACT-INFO and DESCRIPTION strings, then any REVISION/DESCRIPTION pairs. Ends with "::="
    /// current.
    /// </summary>
    public sealed class ModuleIdentityParser : ParserBase<ModuleIdentityNode>
    {
        protected override ModuleIdentityNode InternalParse()
        {
            Token t = Peek();
            // Unlike the other macro parsers, this one throws instead of returning null when the
            // keyword is missing.
            CheckNullOrUnexpected(t, ErrorMessages.ModIdent_Keyword, x => string.Equals("MODULE-IDENTITY", x.String));
            Read();

            var n = new ModuleIdentityNode();
            ParseKWStringPair(x => { }, "LAST-UPDATED", false, ErrorMessages.ModIdent_LastUpdated);
            ParseKWStringPair(x => { }, "ORGANIZATION", false, ErrorMessages.ModIdent_Org);
            ParseKWStringPair(x => { }, "CONTACT-INFO", false, ErrorMessages.ModIdent_Contact);
            ParseKWStringPair(x => n.Description = x, "DESCRIPTION", false, ErrorMessages.Gen_Description_Keyword);

            t = Peek();
            // Zero or more REVISION/DESCRIPTION pairs follow; the loop stops at the first token
            // that is not REVISION.
            while (t != null && string.Equals("REVISION", t.String))
            {
                ParseKWStringPair(x => { }, "REVISION", false, ErrorMessages.ModIdent_Revision);
                ParseKWStringPair(x => { }, "DESCRIPTION", false, ErrorMessages.Gen_Description_Keyword);
                t = Peek();
            }

            return n;
        }
    }
}
