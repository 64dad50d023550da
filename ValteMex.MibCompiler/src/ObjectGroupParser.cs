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

            ParseIdentifierList();
            ParseStatusAndDescription(n);
            return n;
        }
    }
}
