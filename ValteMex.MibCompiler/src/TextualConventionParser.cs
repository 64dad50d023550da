/*
 * Parses a TEXTUAL-CONVENTION definition: DISPLAY-HINT, STATUS, DESCRIPTION and REFERENCE are
 * checked in that order and their values dropped, and only the type after SYNTAX is kept, parsed
 * by a hooked PrimitiveTypeParser. A null or non-matching first token returns null with nothing
 * consumed.
 */
using System;


namespace ValteMex.MibCompiler
{
    /// <summary>
    /// <see cref="ParserBase{T}"/> for <see cref="TextualConventionNode"/>.
    /// </summary>
    public sealed class TextualConventionParser : ParserBase<TextualConventionNode>
    {
        /// <summary>
        /// Parses a <see cref="TextualConventionNode"/>, or not at all. If this method returns
        /// null, no tokens were eaten.
        /// </summary>
        /// <returns><see cref="TextualConventionNode"/> or null.</returns>
        protected override TextualConventionNode InternalParse()
        {
            // Serves only as the out target for TryParseStatus; the status is validated but not
            // stored.
            MibStatus dummyStat;

            Token t = Peek();
            if (t == null)
                return null;

            if (!string.Equals("TEXTUAL-CONVENTION", t.String))
                return null;

            // Steps past the keyword; from here on any mismatch throws instead of returning null.
            Read();

            TextualConventionNode node = new TextualConventionNode();

            ParseOptionalKWStringPair(x => { }, "DISPLAY-HINT");

            t = Peek();
            CheckNullOrUnexpected(t, ErrorMessages.Gen_Status_Keyword, x => string.Equals(x.String, "STATUS"));

            t = Read();
            CheckNullOrUnexpected(t, ErrorMessages.Gen_Status, x => TryParseStatus(x, out dummyStat));
            Read();

            ParseKWStringPair(x => { }, "DESCRIPTION", false, ErrorMessages.Gen_Description_Keyword);

            ParseOptionalKWStringPair(x => { }, "REFERENCE");

            t = Peek();
            CheckNullOrUnexpected(t, ErrorMessages.Gen_Syntax_Keyword, x => string.Equals(x.String, "SYNTAX"));
            Read();

            // The Read above stepped past SYNTAX, so the child parser starts on the type token.
            PrimitiveTypeParser ptp = new PrimitiveTypeParser();
            HookChildParser(ptp);
            node.PrimitiveType = ptp.Parse();

            return node;
        }
    }
}
