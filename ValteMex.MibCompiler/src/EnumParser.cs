/*
 * Parses an ENUMERATED type written as ENUMERATED { a(1), b, ... } into an EnumSpecNode, whose
 * Values map each label to its tokens and number. InternalParse checks the leading keyword and
 * hands the braces and commas to ParseList from ListParserBase. ParseList calls
 * ListItemParseHandler once per item, and each call leaves the token after its item current so
 * ParseList can check for a comma or closing brace.
 */
using System;
using System.Linq;

namespace ValteMex.MibCompiler
{
    public sealed class EnumParser : ListParserBase<EnumSpecNode>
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
 
        protected override EnumSpecNode InternalParse()
        {
            Token peeked = Peek();
            if (peeked == null)
            {
                // Any token other than the word ENUMERATED returns null before anything is read,
                // so the input position is unchanged.
                return null;
            }
            if (peeked.LexedType != LexemeType.Word)
            {
                return null;
            }
            if (!peeked.String.Equals("ENUMERATED"))
            {
                return null;
            }
            peeked = Read();

            EnumSpecNode retval = new EnumSpecNode();

            // max is the value the next unnumbered item receives. It is shared across all items
            // through the ref parameter.
            int max = 0;
            ParseList(() => 
            {
                ListItemParseHandler(retval, ref max);
            });
            return retval;

        }

        private void ListItemParseHandler(EnumSpecNode n, ref int max)
        {
            // There can be no named numbers in ENUMERATED that aren't labeled.
            // Thus, something like {foo,3} would not be allowed, since foo wouldn't be labeled.
            Token peeked = Peek();
            // A trailing comma before the closing brace also ends up here and fails this check,
            // because the brace is not an Identifier.
            CheckNullOrUnexpected(peeked, ErrorMessages.Gen_Expected_Identifier, t => t.LexedType == LexemeType.Identifier);
            if (n.Values.ContainsKey(peeked.String))
            {
                throw new ParserException(peeked, ErrorMessages.Enums_Duplicate, new object[] { peeked.String });
            }

            // Store the peeked symbol here for later.
            Token labelToken = peeked;
            peeked = Read();

            CheckNull(peeked, ErrorMessages.Enums_LeftParenOrComma);
            int number;
            Token numToken = null;
            if (peeked.LexedType == LexemeType.LeftParen)
            {
                // Try to get a number
                peeked = Read();
                CheckNullOrUnexpected(peeked, ErrorMessages.Gen_Expected_Number, t => t.LexedType == LexemeType.Number);
                numToken = peeked;
                // int.TryParse accepts a leading minus, so a(-3) is allowed. It gives Math.Max(-2,
                // max), which leaves max unchanged whenever max is already at least -2, so a
                // following unnumbered item is not pushed lower.
                if (!int.TryParse(peeked.String, out number))
                {
                    throw new ParserException(peeked, ErrorMessages.Enums_NumberParse, new object[] { peeked.String });
                }
                max = Math.Max(number + 1, max);

                peeked = Read();
                CheckNullOrUnexpected(peeked, ErrorMessages.Gen_Expected_RightParen, t => t.LexedType == LexemeType.RightParen);

                // The token after the closing parenthesis stays current; ParseList then checks
                // that it is a comma or a closing brace.
                peeked = Read();

                CheckNull(peeked, ErrorMessages.Gen_Expected_CommaOrRightCurly);
            }
            else
            {
                // An unlabeled follow-on value; for example {a, b(4), c} gives 0, 4 and 5. Values
                // are never checked for duplicates, so {a, b(0)} gives both a and b the value 0.
                number = max;
                max = max + 1;
            }

            n.Values[labelToken.String] = new EnumTokens(labelToken, numToken, number);
        }
    }
}
