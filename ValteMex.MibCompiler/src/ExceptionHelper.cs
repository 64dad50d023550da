using System;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// Raises the parser's standard errors for a missing or unexpected token.
    /// </summary>
    internal static class ExceptionHelper
    {
        /// <summary>
        /// Throws when the input ended (<paramref name="t"/> is null) while expecting
        /// <paramref name="expected"/>.
        /// </summary>
        public static void CheckNull(Token t, string expected)
        {
            if (t == null)
                throw new ParserException(null, ErrorMessages.Gen_EOF_Expected, expected);
        }

        /// <summary>
        /// Throws when <paramref name="t"/> is null or fails <paramref name="test"/>.
        /// </summary>
        public static void CheckNullOrUnexpected(Token t, string expected, Predicate<Token> test)
        {
            CheckNull(t, expected);
            if (!test(t))
                throw new ParserException(t, ErrorMessages.Gen_Unexpected_Expected, t.String, expected);
        }
    }
}
