/*
 * Drives a delimited list through Peek and Read delegates supplied by the caller, with predicates
 * for the start, separator and end tokens and a message for each. The caller sets these
 * properties, as NotificationGroupParser does with its own Peek and Read, and then calls ParseList
 * with a handler that consumes one item per call.
 */
using System;

namespace ValteMex.MibCompiler
{
    class ListParserHelper
    {
        public TokenFunc Peek { get; set; }
        public TokenFunc Read { get; set; }
        public bool ParseStart { get; set; }
        public bool ParseEnd { get; set; }
        public Predicate<Token> IsStart { get; set; }
        public String StartUserText { get; set; }
        public Predicate<Token> IsEnd { get; set; }
        public String EndUserText { get; set; }
        public Predicate<Token> IsSeparator { get; set; }
        public String SeparatorOrEndUserText { get; set; }
        public bool AllowEmptyList { get; set; }

        /// <summary>
        /// With the curly settings, "{ a, b }" runs as follows: the brace is checked and consumed,
        /// the handler reads a, the comma is consumed, the handler reads b, and the right brace is
        /// consumed before returning.
        /// </summary>
        public void ParseList(Invoker listItemHandler)
        {
            Token t;
            t = this.Peek();
            if (this.ParseStart)
            {
                ExceptionHelper.CheckNullOrUnexpected(t, this.StartUserText, this.IsStart);
            }

            // This read runs even when ParseStart is false, so the current token is always
            // consumed as the start token.
            t = this.Read();
            if (this.AllowEmptyList && this.IsEnd(t))
            {
                this.Read();
                return;
            }

            while (true)
            {
                listItemHandler();

                t = this.Peek();
                if (this.ParseEnd)
                {
                    ExceptionHelper.CheckNullOrUnexpected(t, this.SeparatorOrEndUserText, (x) => this.IsSeparator(x) || this.IsEnd(x));

                    if (this.IsSeparator(t))
                    {
                        this.Read();
                        continue;
                    }

                    if (this.IsEnd(t))
                    {
                        this.Read();
                        return;
                    }
                }
                else
                {
                    // Without ParseEnd the list stops at end of input or at the first
                    // non-separator, and that token is left unconsumed for the caller.
                    if (t == null)
                    {
                        return;
                    }

                    if (!this.IsSeparator(t))
                    {
                        return;
                    }

                    this.Read();
                }
            }
        }
    }
}
