/*
 * Parses a SEQUENCE type. After the SEQUENCE keyword, OF leads to one element type in BaseType.
 * Any other token starts a member list, read by CurlyCommaListParserHelper, whose entries are an
 * identifier then a type and are stored in IdentToTypeMap.
 */
using System;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// <see cref="ParserBase{T}"/> for "SEQUENCE OF Type" and "SEQUENCE { member Type, ... }".
    /// </summary>
    public sealed class SequenceParser : ParserBase<SequenceTypeSpecNode>
    {
        /// <summary>
        /// Returns null without reading unless the current token is SEQUENCE.
        /// </summary>
        protected override SequenceTypeSpecNode InternalParse()
        {
            Token t = Peek();
            if (t == null || !string.Equals("SEQUENCE", t.String))
                return null;

            var n = new SequenceTypeSpecNode();
            // Read moves past SEQUENCE and returns the next token; null means the input ended
            // right after the keyword.
            t = Read();
            CheckNull(t, ErrorMessages.Gen_Expected_LeftCurly);
            if (string.Equals("OF", t.String))
            {
                Read();
                n.BaseType = ParsePrimitiveType();
                return n;
            }

            var h = new CurlyCommaListParserHelper { Peek = Peek, Read = Read };
            h.ParseList(() =>
            {
                Token id = Peek();
                CheckNullOrUnexpected(id, ErrorMessages.Gen_Expected_Identifier, x => x.LexedType == LexemeType.Identifier);
                // A member name given twice throws, so a later type never overwrites an earlier
                // one in the map.
                if (n.IdentToTypeMap.ContainsKey(id.String))
                    throw new ParserException(id, ErrorMessages.Sequence_Duplicate_Ident, id.String);
                Read();
                n.IdentToTypeMap[id.String] = ParsePrimitiveType();
            });
            return n;
        }
    }
}
