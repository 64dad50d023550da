using System;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// <see cref="ParserBase{T}"/> for the OBJECT-IDENTITY macro: STATUS, DESCRIPTION and an
    /// optional REFERENCE. Ends with "::=" current.
    /// </summary>
    public sealed class ObjectIdentityParser : ParserBase<ObjectIdentityNode>
    {
        protected override ObjectIdentityNode InternalParse()
        {
            Token t = Peek();
            if (t == null || !string.Equals("OBJECT-IDENTITY", t.String))
                return null;

            var n = new ObjectIdentityNode();
            t = Read();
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
