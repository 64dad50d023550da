/*
 * Holds one enumeration entry: the identifier token, the token its value was read from, and the
 * integer value already derived from that token.
 */
namespace ValteMex.MibCompiler
{
    public sealed class EnumTokens
    {
        public EnumTokens(Token identifier, Token value, int actual)
        {
            this.Identifier = identifier;
            this.ValueToken = value;
            this.ActualValue = actual;
        }

        public Token Identifier { get; private set; }
        public Token ValueToken { get; private set; }
        public int ActualValue { get; private set; }
    }
}
