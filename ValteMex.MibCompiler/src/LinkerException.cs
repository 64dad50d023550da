using System;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// Thrown while validating and linking a parsed module; <see cref="Token"/> is the name or
    /// number where the fault was found.
    /// </summary>
    public class LinkerException : Exception
    {
        public LinkerException(Token t, string message)
            : base(message)
        {
            this.Token = t;
        }

        public Token Token { get; private set; }
    }
}
