using System;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// Thrown by the parsers on unexpected input. <see cref="Token"/> is null when the input ended.
    /// </summary>
    public class ParserException : Exception
    {
        /// <summary>
        /// The message is <paramref name="format"/> itself when no arguments are given, so texts
        /// that contain braces are never formatted by mistake.
        /// </summary>
        public ParserException(Token t, string format, params object[] args)
            : base(args == null || args.Length == 0 ? format : string.Format(format, args))
        {
            this.Token = t;
        }

        public Token Token { get; private set; }
    }
}
