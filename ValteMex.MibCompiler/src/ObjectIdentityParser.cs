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
            Read();
            ParseStatusAndDescription(n);
            return n;
        }
    }
}
