/*
 * Recognizes a MODULE-COMPLIANCE macro and consumes its clauses, returning a ModuleComplianceNode
 * that is filled only by the shared status-and-description step. InternalParse moves past the
 * keyword and then loops over MODULE parts. Each part may name a module with an OID, list
 * mandatory groups, and carry GROUP and OBJECT refinements; ParseGroup and ParseObject consume
 * these and keep nothing. All steps share the base parser's token cursor, so the caller peeks
 * again after every helper call.
 */
using System;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// <see cref="ParserBase{T}"/> for the MODULE-COMPLIANCE macro: STATUS, DESCRIPTION, optional
    /// REFERENCE, then one or more "MODULE [name [oid]] [MANDATORY-GROUPS {...}]" parts with their
    /// GROUP and OBJECT refinements. Ends with "::=" current.
    /// </summary>
    public sealed class ModuleComplianceParser : ParserBase<ModuleComplianceNode>
    {
        protected override ModuleComplianceNode InternalParse()
        {
            Token t = Peek();
            if (t == null || !string.Equals("MODULE-COMPLIANCE", t.String))
                return null;

            var n = new ModuleComplianceNode();
            Read();
            ParseStatusAndDescription(n);

            t = Peek();
            // At least one MODULE part is required, so the check throws if the token after the
            // description clauses is anything else.
            CheckNullOrUnexpected(t, "\"MODULE\" keyword", x => string.Equals("MODULE", x.String));
            while (t != null && string.Equals("MODULE", t.String))
            {
                // Moves past MODULE. If the next token is one of the clause keywords, no module
                // name was given, and t already sits on the next clause.
                t = Read();
                CheckNull(t, ErrorMessages.Gen_Expected_DefinedAs);
                // A module name is present unless the next word is one of the clause keywords.
                if ((t.LexedType == LexemeType.Word || t.LexedType == LexemeType.TypeReference) && !Keywords.Contains(t.String))
                {
                    t = Read();
                    if (t != null && t.LexedType == LexemeType.LeftCurlyBrace)
                    {
                        // The OID after a module name is parsed only to move past it; its value is
                        // not kept.
                        var p = new OidParser();
                        HookChildParser(p);
                        p.Parse();
                        t = Peek();
                    }
                }

                if (t != null && string.Equals("MANDATORY-GROUPS", t.String))
                {
                    Read();
                    ParseIdentifierList();
                    t = Peek();
                }

                // Refinements may appear in any order and number. The loop stops at the first
                // other token, which the outer loop then checks for another MODULE.
                while (t != null && (string.Equals("GROUP", t.String) || string.Equals("OBJECT", t.String)))
                {
                    if (string.Equals("GROUP", t.String))
                        ParseGroup();
                    else
                        ParseObject();
                    t = Peek();
                }
            }

            return n;
        }

        private void ParseGroup()
        {
            Token t = Read();
            CheckNullOrUnexpected(t, ErrorMessages.ModCompliance_Group_kw, x => x.LexedType == LexemeType.Identifier);
            Read();
            ParseKWStringPair(x => { }, "DESCRIPTION", false, ErrorMessages.Gen_Description_Keyword);
        }

        private void ParseObject()
        {
            Token t = Read();
            CheckNullOrUnexpected(t, ErrorMessages.ModCompliance_Object_kw, x => x.LexedType == LexemeType.Identifier);
            t = Read();
            CheckNull(t, ErrorMessages.Gen_Description_Keyword);
            // SYNTAX and WRITE-SYNTAX are tested in this order against the current token, so each
            // may appear at most once and SYNTAX only before WRITE-SYNTAX.
            foreach (string kw in new[] { "SYNTAX", "WRITE-SYNTAX" })
            {
                if (string.Equals(kw, t.String))
                {
                    Read();
                    ParsePrimitiveType();
                    t = Peek();
                    CheckNull(t, ErrorMessages.Gen_Description_Keyword);
                }
            }

            if (string.Equals("MIN-ACCESS", t.String))
            {
                MibAccess acc;
                t = Read();
                // The access value is only checked for validity, not stored.
                CheckNullOrUnexpected(t, ErrorMessages.Gen_Access, x => TryParseAccess(x, out acc));
                Read();
            }

            ParseKWStringPair(x => { }, "DESCRIPTION", false, ErrorMessages.Gen_Description_Keyword);
        }
    }
}
