using System;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// Thrown by <see cref="AsnDot1Lexer"/>; <see cref="Offset"/> is the 0-based character index
    /// in the input where lexing failed.
    /// </summary>
    public class LexerException : Exception
    {
        public LexerException(string message, int offset)
            : base(message)
        {
            this.Offset = offset;
        }

        public int Offset { get; private set; }
    }
}
