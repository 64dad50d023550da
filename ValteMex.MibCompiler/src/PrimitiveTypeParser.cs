using System;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// <see cref="ParserBase{T}"/> for a simple type: a type name or "OCTET STRING" / "OBJECT
    /// IDENTIFIER", after an optional tag such as "[APPLICATION 1] IMPLICIT", followed by an
    /// optional enumeration ("{ a(1) }", "BITS { a(0) }", "ENUMERATED { a }") and an optional
    /// constraint ("(0..255)", "(SIZE (4))").
    /// </summary>
    public sealed class PrimitiveTypeParser : ParserBase<PrimitiveTypeSpecNode>
    {
        /// <summary>
        /// Returns null without reading when the current token cannot start a simple type, such as
        /// SEQUENCE or CHOICE, so the caller can try another parser.
        /// </summary>
        protected override PrimitiveTypeSpecNode InternalParse()
        {
            Token t = Peek();
            if (t == null || (t.LexedType != LexemeType.LeftSquareBracket && !IsTypeName(t)))
                return null;

            if (t.LexedType == LexemeType.LeftSquareBracket)
            {
                // [APPLICATION n] IMPLICIT: the tag only matters for encoding, so it is skipped.
                do
                {
                    t = Read();
                    CheckNull(t, ErrorMessages.Gen_Expected_PrimitiveType);
                }
                while (t.LexedType != LexemeType.RightSquareBracket);
                t = Read();
                if (t != null && (t.String == "IMPLICIT" || t.String == "EXPLICIT"))
                    t = Read();
                CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_PrimitiveType, IsTypeName);
            }

            var n = new PrimitiveTypeSpecNode();
            if (t.String == "OCTET" || t.String == "OBJECT")
            {
                // Two-word types become one token with a single space, as BaseTypes keys them.
                string second = t.String == "OCTET" ? "STRING" : "IDENTIFIER";
                Token first = t;
                t = Read();
                CheckNullOrUnexpected(t, second == "STRING" ? ErrorMessages.PrimitiveType_Expected_STRING : ErrorMessages.PrimitiveType_Expected_IDENTIFIER, x => x.String == second);
                n.BaseType = new Token(first.String + " " + second, first.Offset, first.LexedType);
            }
            else
            {
                n.BaseType = t;
            }

            if (t.String == "ENUMERATED")
            {
                // EnumParser consumes the ENUMERATED keyword itself.
                var e = new EnumParser();
                HookChildParser(e);
                n.Enums = e.Parse();
            }
            else
            {
                t = Read();
                if (t != null && t.LexedType == LexemeType.LeftCurlyBrace)
                {
                    if (n.BaseType.String == "BITS")
                    {
                        n.Bits = ParseBits();
                    }
                    else
                    {
                        var ie = new IntEnumParser();
                        HookChildParser(ie);
                        n.IntegerEnums = ie.Parse();
                    }
                }
            }

            var c = new TypeConstraintParser();
            HookChildParser(c);
            n.TypeConstraints = c.Parse();
            return n;
        }

        private static bool IsTypeName(Token t)
        {
            return (t.LexedType == LexemeType.Word || t.LexedType == LexemeType.TypeReference)
                && t.String != "SEQUENCE" && t.String != "CHOICE";
        }

        /// <summary>
        /// "{ name(bit), ... }": names and bit numbers must be unique, numbers non-negative.
        /// </summary>
        private BitsSpecNode ParseBits()
        {
            var bits = new BitsSpecNode();
            var h = new CurlyCommaListParserHelper { Peek = Peek, Read = Read };
            h.ParseList(() =>
            {
                Token id = Peek();
                CheckNullOrUnexpected(id, ErrorMessages.Gen_Expected_Identifier, x => x.LexedType == LexemeType.Identifier);
                if (bits.Values.ContainsKey(id.String))
                    throw new ParserException(id, ErrorMessages.Bits_Duplicate_Ident, id.String);
                Token t = Read();
                CheckNullOrUnexpected(t, ErrorMessages.Gen_LeftParen, x => x.LexedType == LexemeType.LeftParen);
                t = Read();
                int bit = -1;
                CheckNullOrUnexpected(t, ErrorMessages.Gen_NonNegativeNumber, x => x.LexedType == LexemeType.Number && int.TryParse(x.String, out bit) && bit >= 0);
                foreach (var v in bits.Values.Values)
                {
                    if (v.ActualValue == bit)
                        throw new ParserException(t, ErrorMessages.Bits_Duplicate_BitNumber, t.String);
                }
                bits.Values[id.String] = new EnumTokens(id, t, bit);
                t = Read();
                CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_RightParen, x => x.LexedType == LexemeType.RightParen);
                Read();
            });
            return bits;
        }
    }
}
