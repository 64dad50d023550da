/*
 * Recognises an AGENT-CAPABILITIES macro in the token stream and checks its clauses in a fixed
 * order: PRODUCT-RELEASE, STATUS, DESCRIPTION, an optional REFERENCE, then zero or more SUPPORTS
 * modules. Each module has an INCLUDES list followed by zero or more VARIATION blocks.
 * InternalParse drives the sequence, ParseModule handles one SUPPORTS clause and loops over
 * ParseVariation, and ParseVariation hands a DEFVAL clause to ParseDefvalPart. All steps share the
 * base class's token position through Peek and Read. Judging by its use here, Read moves past the
 * current token and returns the one after it. OID and type syntax go to child parsers hooked into
 * the same stream, so each must be started exactly where its tokens begin.
 */
using System;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// Responsible for taking a list of tokens and attempting to parse them into an
    /// instance of AgentCapabilitiesNode
    /// </summary>
    public sealed class AgentCapsParser: ParserBase<AgentCapabilitiesNode>
    {
        /// <summary>
        /// Actually parse the agent capability AST nodes
        /// </summary>
        /// <returns>A AgentCapabilitiesNode if the tokens match the ASN.1 spec, otherwise null</returns>
        protected override AgentCapabilitiesNode InternalParse()
        {
            var tk = Peek();

            // A missing or different first token returns null before anything is consumed, leaving
            // the position unchanged.
            if(tk == null)
                return null;

            if(!string.Equals("AGENT-CAPABILITIES", tk.String))
                return null;

            var node = new AgentCapabilitiesNode();

            // Consume the macro keyword so PRODUCT-RELEASE is the current token for the
            // keyword/string step.
            Read();

            ParseKWStringPair(x => { }, "PRODUCT-RELEASE", false, 
                              ErrorMessages.AgentCaps_ProdRel_kw);

            tk = Peek();
            CheckNullOrUnexpected(tk, ErrorMessages.Gen_Status_Keyword, x => string.Equals(x.String, "STATUS"));
            // STATUS was checked on the peeked token, so Read now returns the status value that
            // follows it.
            tk     = Read();

            // Initialised because the lambda that assigns it may not run.
            MibStatus stat = MibStatus.Current;
            CheckNullOrUnexpected(tk, ErrorMessages.Gen_Status, x => TryParseStatus(x, out stat));
            // Step past the status value so DESCRIPTION is current.
            tk = Read();

            ParseKWStringPair(x => { }, "DESCRIPTION", false, ErrorMessages.Gen_Description_Keyword);
            ParseOptionalKWStringPair(x => {}, "REFERENCE");

            // Each successful call consumes one SUPPORTS clause. The loop stops at end of input or
            // at the first token that is not SUPPORTS.
            while(ParseModule())
            {}

            return node;
        }

        /// <summary>
        /// Parse a SUPPORTS module clause together with its INCLUDES list
        /// and any following variations
        /// </summary>
        /// <returns>True if a SUPPORTS clause was parsed, otherwise false</returns>
        private bool ParseModule()
        {
            var tk = Peek();

            if(tk == null)
                return false;

            if(!string.Equals(tk.String, "SUPPORTS"))
                return false;

            tk = Read();
            // Masked test: TypeReference is 0x007, so Word (0x107 & 0x007 = 0x007) passes, while
            // Identifier (0x005 & 0x007 = 0x005) fails.
            CheckNullOrUnexpected(tk, ErrorMessages.Gen_TypeReference, 
                                  x => (x.LexedType & LexemeType.TypeReference) == LexemeType.TypeReference);
            tk = Read();
            // The OID parser starts at the token after the module name and advances the shared
            // position.
            var objIdParser = new OidParser();
            HookChildParser(objIdParser);
            objIdParser.Parse();
            tk = Peek();

            CheckNullOrUnexpected(tk, ErrorMessages.AgentCaps_Includes_kw, x => string.Equals("INCLUDES", x.String));
            tk = Read();

            // The helper receives this parser's own Peek and Read, so it advances the same stream.
            // The lambda handles one list element.
            var list = new CurlyCommaListParserHelper{Peek = Peek, Read = Read};

            list.ParseList(() =>
                           {
                               tk = Peek();
                               CheckNullOrUnexpected(tk, ErrorMessages.Gen_Expected_Identifier,
                                                     x => x.LexedType == LexemeType.Identifier);
                               Read();
                           });

            while(ParseVariation())
            {}

            return true;
        }

        private bool ParseVariation()
        {
            var tk = Peek();

            if(tk == null)
                return false;

            if(!string.Equals(tk.String, "VARIATION"))
                return false;

            tk = Read();
            CheckNullOrUnexpected(tk, ErrorMessages.Gen_Expected_Identifier, x => x.LexedType == LexemeType.Identifier);
            tk = Read();
            // The null error names DESCRIPTION because that is the only mandatory clause still
            // ahead.
            CheckNull(tk, ErrorMessages.Gen_Description_Keyword);

            // The optional clauses are tested only in this order. A clause out of order is left
            // for the DESCRIPTION step.
            if(string.Equals(tk.String, "SYNTAX"))
            {
                tk = Read();
                var prim = new PrimitiveTypeParser();
                HookChildParser(prim);
                prim.Parse();
                tk = Peek();
                CheckNull(tk, ErrorMessages.Gen_Description_Keyword);
            }

            if(string.Equals(tk.String, "WRITE-SYNTAX"))
            {
                tk = Read();
                var prim = new PrimitiveTypeParser();
                HookChildParser(prim);
                prim.Parse();
                tk = Peek();
                CheckNull(tk, ErrorMessages.Gen_Description_Keyword);
            }

            if(string.Equals(tk.String, "ACCESS"))
            {
                // The access value is only validated, and the parsed result is discarded.
                MibAccess dummy;
                tk = Read();
                CheckNullOrUnexpected(tk, ErrorMessages.Gen_Access, x => TryParseAccess(x, out dummy));
                tk = Read();
                CheckNull(tk, ErrorMessages.Gen_Description_Keyword);
            }

            if(string.Equals(tk.String, "CREATION-REQUIRES"))
            {
                tk = Read();
                var list = new CurlyCommaListParserHelper{Peek = Peek, Read = Read};

                list.ParseList(() =>
                {
                    tk = Peek();
                    CheckNullOrUnexpected(tk, ErrorMessages.Gen_Expected_Identifier,
                                          x => x.LexedType == LexemeType.Identifier);
                    Read();
                });

                tk = Peek();
                CheckNull(tk, ErrorMessages.Gen_Description_Keyword);
            }

            // ParseDefvalPart re-checks the DEFVAL keyword itself and consumes the whole clause.
            if(string.Equals(tk.String, "DEFVAL"))
            {
                ParseDefvalPart();
                tk = Peek();
            }

            // Every variation must close with DESCRIPTION.
            ParseKWStringPair(x => { }, "DESCRIPTION", false, ErrorMessages.Gen_Description_Keyword);

            return true;
        }

        private void ParseDefvalPart()
        {
            var tk = Peek();

            if(tk == null)
                return;

            if(!string.Equals("DEFVAL", tk.String))
                return;

            tk = Read();
            CheckNullOrUnexpected(tk, ErrorMessages.Gen_Expected_LeftCurly,
                                  x => x.LexedType == LexemeType.LeftCurlyBrace);
            tk     = Read();

            CheckNull(tk, ErrorMessages.ObjectType_Defval_Expected);

            // Trace for DEFVAL { 5 }: Read returns '{', then 5 (Number). The shared tail then
            // requires '}' and steps past it.
            switch(tk.LexedType)
            {
                case LexemeType.LeftCurlyBrace:

                    bool end = false;

                    do
                    {
                        tk = Read();
                        end = false;
                        // The predicate sets end when it sees '}'. For { { a } }, the loop reads a
                        // (end false), then '}' (end true). Tokens other than identifiers,
                        // including commas, are rejected.
                        CheckNullOrUnexpected(tk, ErrorMessages.Enums_RightCurlyOrIdentifier,
                                              x =>
                                              (end = (x.LexedType == LexemeType.RightCurlyBrace))
                                              || x.LexedType == LexemeType.Identifier);
                    } while(!end);

                    // After the inner list, fall into the shared tail that expects the outer
                    // closing brace.
                    goto case LexemeType.BString;
                case LexemeType.BString:
                case LexemeType.CString:
                case LexemeType.HString:
                case LexemeType.Identifier:
                case LexemeType.Number:
                    tk = Read();
                    CheckNullOrUnexpected(tk, ErrorMessages.Gen_Expected_RightCurly,
                                          x => x.LexedType == LexemeType.RightCurlyBrace);
                    Read();
                    break;
                default:
                    // Any other value token raises an error that quotes its text.
                    throw new ParserException(tk, ErrorMessages.Gen_Unexpected_Expected,
                                              tk.String,
                                              ErrorMessages.ObjectType_Defval_Expected);
            }
        }
    }
}
