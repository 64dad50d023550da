/*
 * Parses an OBJECT-TYPE definition into an ObjectTypeNode by walking its clauses in a fixed order:
 * SYNTAX, optional UNITS, MAX-ACCESS or ACCESS, STATUS, optional DESCRIPTION and REFERENCE, then
 * optional INDEX or AUGMENTS and DEFVAL parts. Peek returns the current token and Read advances
 * onto the next one, so each step leaves the cursor on the first token of the following clause.
 * The syntax type is handed to child parsers chained through HookChildParser, which share this
 * parser's token stream.
 */
using System;


namespace ValteMex.MibCompiler
{
    /// <summary>
    /// <see cref="ParserBase{T}"/> for <see cref="ObjectTypeNode"/>.
    /// </summary>
    public sealed class ObjectTypeParser : ParserBase<ObjectTypeNode>
    {
        /// <summary>
        /// Parses a <see cref="ObjectTypeNode"/>, or not at all. If this method returns
        /// null, no tokens were eaten.
        /// </summary>
        /// <returns>Returns <see cref="ObjectTypeNode"/> or null.</returns>
        protected override ObjectTypeNode InternalParse()
        {
            Token t;
            bool unitsPresent;

            MibAccess acc;
            MibStatus stat;
            ObjectTypeNode n;

            // This only peeks, so the keyword stays current and the following Read lands on the
            // token after it, which ParseSyntax requires to be SYNTAX; a missing or different
            // keyword throws instead of returning null.
            t = Peek();
            CheckNullOrUnexpected(t, ErrorMessages.ObjectType_Keyword, x => 
                string.Equals("OBJECT-TYPE", x.String));

            n = new ObjectTypeNode();

            //
            // SYNTAX TypeReferenceOrSyntax
            // 
            t = Read();
            ParseSyntax(t, n);

            //
            // [UNITS
            // ]MAX-ACCESS => (not-accessible | accessible-for-notify | read-only | read-write | read-create| write-only)
            //
            t = Peek();
            unitsPresent = false;
            // The predicate records UNITS in unitsPresent as a side effect; because ||
            // short-circuits, a UNITS token stops there with the flag true, while MAX-ACCESS or
            // the older ACCESS leaves it false.
            CheckNullOrUnexpected(t, ErrorMessages.ObjectType_UnitsOrMaxAccess, x => 
                (unitsPresent = string.Equals(x.String, "UNITS")) || (string.Equals(x.String, "MAX-ACCESS") || string.Equals(x.String, "ACCESS")));

            if (unitsPresent)
            {
                // Consumes UNITS and its quoted string, leaving the cursor on the access keyword
                // that the next check requires.
                ParseOptionalKWStringPair(x => n.Units = x, "UNITS");
                t = Peek();
                CheckNullOrUnexpected(t, ErrorMessages.ObjectType_MaxAccess, x => x.String.Equals("MAX-ACCESS") || x.String.Equals("ACCESS"));
            }

            t = Read();
            // acc needs a value here because an assignment inside the predicate lambda does not
            // count as definite assignment for the read below; the predicate overwrites it when
            // the token is a known access word, e.g. read-only becomes MibAccess.ReadOnly.
            acc = MibAccess.NotAccessible;
            CheckNullOrUnexpected(t, ErrorMessages.Gen_Access, x => TryParseAccess(x, out acc));
            n.Access = acc;

            //
            // STATUS => (current | deprecated | obsolete | optional | mandatory)
            // EQUALS
            // "Description"
            // 
            t = Read();
            // The Read above stepped past the access value, so the current token must be STATUS.
            CheckNullOrUnexpected(t, ErrorMessages.Gen_Status_Keyword, x => string.Equals(x.String, "STATUS"));

            t = Read();
            stat = MibStatus.Current;
            CheckNullOrUnexpected(t, ErrorMessages.Gen_Status, x => TryParseStatus(x, out stat));
            n.Status = stat;

            // Steps past the status value; each optional pair below is taken only if its keyword
            // is current and consumes both keyword and string, so an absent DESCRIPTION simply
            // falls through.
            t = Read();
            ParseOptionalKWStringPair(x => n.Description = x, "DESCRIPTION");
            ParseOptionalKWStringPair(x => n.Reference = x, "REFERENCE");

            //
            // [IndexPart]
            // [Defval]
            //
            ParseIndexPart(n);
            ParseDefvalPart(n);

            return n;
        }

        private void ParseSyntax(Token t, ObjectTypeNode n)
        {
            // The caller has already read onto this token, so it must be SYNTAX; the next Read
            // moves onto the first token of the type.
            CheckNullOrUnexpected(t, ErrorMessages.Gen_Syntax_Keyword, x => string.Equals("SYNTAX", x.String));

            t = Read();
            CheckNull(t, ErrorMessages.ObjectType_TypeReference);

            PrimitiveTypeParser p = new PrimitiveTypeParser();
            // Hooking routes the child's Peek and Read through this parser, so the child consumes
            // from the same stream and this parser's Read marks the input as accepted.
            HookChildParser(p);
            var ptn = p.Parse();
            // Parse throws if a child returns null after taking tokens, so null here means the
            // cursor is still on the type token and the sequence parser can start from it; exactly
            // one of PrimitiveType and SequenceType gets set.
            if (ptn == null)
            {
                SequenceParser s = new SequenceParser();
                HookChildParser(s);
                var stn = s.Parse();
                if (stn == null)
                    throw new ParserException(t, ErrorMessages.Gen_Unexpected_Expected, t.String, ErrorMessages.ObjectType_TypeReference, t.String);
                n.SequenceType = stn;
            }
            else
            {
                n.PrimitiveType = ptn;
            }
        }

        private void ParseIndexPart(ObjectTypeNode n)
        {
            Token t;
            bool augmentsPresent;

            t = Peek();
            if (t == null)
                return;

            augmentsPresent = false;
            // Only AUGMENTS or INDEX starts this part; a null or any other token returns without
            // consuming anything.
            switch (t.String)
            {
                case "AUGMENTS":
                    augmentsPresent = true;
                    break;
                case "INDEX":
                    break;
                default:
                    return;
            }

            //
            // AUGMENTS => LeftCurly x RightCurly
            // 
            // -or-
            // 
            // INDEX => LeftCurly x x x x x RightCurly
            // 
            if (augmentsPresent)
            {
                // AUGMENTS
                t = Read();
                // AUGMENTS takes exactly one identifier between braces, stored as the augmented
                // row; the last Read moves past the closing brace.
                CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_LeftCurly, x => x.LexedType == LexemeType.LeftCurlyBrace);
                t = Read();
                CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_Identifier, x => x.LexedType == LexemeType.Identifier);
                n.AugmentedRowObject = t;
                t = Read();
                CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_RightCurly, x => x.LexedType == LexemeType.RightCurlyBrace);
                t = Read();
            }
            else
            {
                // INDEX
                bool seenImplied = false;
                CurlyCommaListParserHelper h;
                Invoker i;

                t = Read();

                h = new CurlyCommaListParserHelper();
                h.Peek = this.Peek;
                h.Read = this.Read;

                // The helper calls this once per list element. It accepts an identifier, or the
                // IMPLIED word followed by an identifier, and seenImplied, captured across calls,
                // rejects a second IMPLIED in the same list; for INDEX { a, IMPLIED b }
                // IndexObjects gets a and b and LastIndexObjectIsImplied is true.
                i = () =>
                {
                    bool implied = false;
                    t = Peek();
                    CheckNullOrUnexpected(t, ErrorMessages.ObjectType_IdentOrImplied, x =>
                    {
                        if (x.LexedType == LexemeType.Identifier)
                            return true;

                        return implied = x.LexedType == LexemeType.Word && string.Equals(x.String, "IMPLIED");
                    });

                    if (implied)
                    {
                        if (seenImplied)
                            throw new ParserException(t, ErrorMessages.ObjectType_Implied_Exc);

                        seenImplied = true;
                        n.LastIndexObjectIsImplied = true;
                        t = Read();
                        CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_Identifier, x => x.LexedType == LexemeType.Identifier);
                    }

                    n.IndexObjects.Add(t);
                    // Moves past the identifier onto the comma or closing brace the helper
                    // expects.
                    Read();
                };

                h.ParseList(i);
            }
        }

        private void ParseDefvalPart(ObjectTypeNode n)
        {
            Token t = Peek();
            if (t == null)
                return;

            if (!string.Equals("DEFVAL", t.String))
                return;

            // Absent a better solution:
            //
            // DEFVAL => LeftCurly (string | identifier | <sign for ints> integer | ListExpr )* RightCurly
            //
            // ListExpr => (LeftCurly 
            //                Identifier? (Comma Identifier)* 
            //             RightCurly)
            //          x (LeftCurly 
            //                Identifier? (Comma Identifier)* 
            //             RightCurly)
            t = Read();
            CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_LeftCurly, x => x.LexedType == LexemeType.LeftCurlyBrace);

            Action listExprPart = null;
            t = Read();
            CheckNull(t, ErrorMessages.ObjectType_Defval_Expected);
            // A single string, identifier or number token becomes DefaultValueToken and Read steps
            // onto the closing brace; a braced list is checked as identifiers and dropped, with an
            // empty list allowed, as in DEFVAL { { } }.
            switch (t.LexedType)
            {
                case LexemeType.HString:
                case LexemeType.BString:
                case LexemeType.CString:
                case LexemeType.Identifier:
                case LexemeType.Number:
                    n.DefaultValueToken = t;
                    t = Read();
                    break;
                case LexemeType.LeftCurlyBrace:
                    CurlyCommaListParserHelper h = new CurlyCommaListParserHelper();
                    h.Read = Read;
                    h.Peek = Peek;
                    h.AllowEmptyList = true;

                    if (listExprPart == null)
                    {
                        listExprPart = () =>
                        {
                            t = Peek();
                            CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_Identifier, x => x.LexedType == LexemeType.Identifier);
                            Read();
                        };
                    }

                    h.ParseList(new Invoker(listExprPart));
                    // Peek, not Read, takes the current token, which the check below requires to
                    // be the outer closing brace.
                    t = Peek();
                    break;
                case LexemeType.Word:
                    // "NULL" is supposed to be lexed as an identifier
                    if (string.Equals(t.String, "NULL"))
                    {
                        n.DefaultValueToken = t;
                        t = Read();
                    }
                    else
                    {
                        throw new ParserException(t, ErrorMessages.Gen_Unexpected_Expected, t.String, ErrorMessages.ObjectType_Defval_Expected);
                    }
                    break;
                default:
                    throw new ParserException(t, ErrorMessages.Gen_Unexpected_Expected, t.String, ErrorMessages.ObjectType_Defval_Expected);
            }

            CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_RightCurly, x => x.LexedType == LexemeType.RightCurlyBrace);

            // Steps past the closing brace so the caller sees the token after the DEFVAL part.
            Read();
        }
    }
}
