using System;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// <see cref="ParserBase{T}"/> for the OBJECT-GROUP macro: OBJECTS list, STATUS, DESCRIPTION
    /// and an optional REFERENCE. Ends with "::=" current.
    /// </summary>
    public sealed class ObjectGroupParser : ParserBase<ObjectGroupNode>
    {
        protected override ObjectGroupNode InternalParse()
        {
            Token t = Peek();
            if (t == null || !string.Equals("OBJECT-GROUP", t.String))
                return null;

            var n = new ObjectGroupNode();
            t = Read();
            CheckNullOrUnexpected(t, ErrorMessages.ObjectGroup_OBJECTS_kw, x => string.Equals("OBJECTS", x.String));
            Read();

            var h = new CurlyCommaListParserHelper { Peek = Peek, Read = Read };
            h.ParseList(() =>
            {
                t = Peek();
                CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_Identifier, x => x.LexedType == LexemeType.Identifier);
                Read();
            });

            t = Peek();
            CheckNullOrUnexpected(t, ErrorMessages.Gen_Status_Keyword, x => string.Equals("STATUS", x.String));
            t = Read();
            MibStatus stat;
            CheckNullOrUnexpected(t, ErrorMessages.Gen_Status, x => TryParseStatus(x, out stat));
            Read();

            ParseKWStringPair(x => n.Description = x, "DESCRIPTION", false, ErrorMessages.Gen_Description_Keyword);
            ParseOptionalKWStringPair(x => { }, "REFERENCE");
            return n;
        }
    }
}
