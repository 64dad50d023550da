/*
 * Parses an enumeration list such as "{ up(1), down(2) }" into a node that maps each name to its
 * tokens and integer value. InternalParse passes ParseList a callback that runs ParseListItem once
 * per element, and the overrides below mark braces as delimiters and commas as separators. Each
 * item is read as identifier, "(", number, ")", in that order.
 */
using System;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// Parses "{ name(number), ... }" into a name-to-value map; the name must be unique within the
    /// list.
    /// </summary>
    public sealed class IntEnumParser : ListParserBase<IntegerEnumSpecNode>
    {
        public override bool ParseStartDelimiter { get { return true; } }
        public override bool ParseEndDelimiter { get { return true; } }
        public override string ListStartExpectedUserText { get { return ErrorMessages.Gen_Expected_LeftCurly; } }
        public override string ListEndExpectedUserText { get { return ErrorMessages.Gen_Expected_RightCurly; } }
        public override string ListSeparatorOrEndExpectedUserText { get { return ErrorMessages.Gen_Expected_CommaOrRightCurly; } }
        public override bool IsListStartDelimiter(Token t)
        {
            return t.LexedType == LexemeType.LeftCurlyBrace;
        }

        public override bool IsListEndDelimiter(Token t)
        {
            return t.LexedType == LexemeType.RightCurlyBrace;
        }

        public override bool IsListSeparator(Token t)
        {
            return t.LexedType == LexemeType.Comma;
        }

        protected override IntegerEnumSpecNode InternalParse()
        {
            var retVal = new IntegerEnumSpecNode();

            // The lambda captures retVal, so every list item is added to the same node.
            this.ParseList(() => this.ParseListItem(retVal));
            return retVal;
        }

        private void ParseListItem(IntegerEnumSpecNode n)
        {
            Token t = this.Peek();
            CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_Identifier, (x) => x.LexedType == LexemeType.Identifier);

            // Duplicate names are rejected, but duplicate numbers are accepted.
            if (n.Values.ContainsKey(t.String))
            {
                throw new ParserException(t, ErrorMessages.Enums_Duplicate, t.String);
            }

            // The name token is kept before Read moves to the "(" token.
            Token id = t;
            t = this.Read();
            CheckNullOrUnexpected(t, ErrorMessages.Gen_LeftParen, (x) => x.LexedType == LexemeType.LeftParen);

            t = this.Read();
            CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_Number, (x) => x.LexedType == LexemeType.Number);

            int iVal = 0;
            // A number token that does not fit in an int, such as 4294967295, passes the Number
            // check but is reported as a parse error.
            if (!int.TryParse(t.String, out iVal))
            {
                throw new ParserException(t, ErrorMessages.Enums_NumberParse, t.String);
            }
            // The entry is keyed by the name, so "up(1)" stores "up" with the up token, the 1
            // token and the value 1. The indexer cannot overwrite an entry, because duplicate
            // names were rejected above.
            n.Values[id.String] = new EnumTokens(id, t, iVal);

            t = this.Read();
            
            CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_RightParen, (x) => x.LexedType == LexemeType.RightParen);
            // Moving past ")" leaves the comma or "}" as the current token for the list logic.
            this.Read();
        }
    }
}
