/*
 * Base for parsers of delimited lists. Subclasses say which tokens open, separate and close a list
 * and supply the error texts, while ParseList drives the loop: it calls a per-item handler, then
 * consumes a separator, until the list ends. Each handler call must consume its item and leave the
 * following token current.
 */
using System.Collections.Generic;

namespace ValteMex.MibCompiler
{
    public abstract class ListParserBase<T> : ParserBase<T> where T : ParseTreeNode
    {
        public abstract bool ParseStartDelimiter { get; }
        public abstract bool ParseEndDelimiter { get; }
        public abstract bool IsListStartDelimiter(Token t);
        public abstract string ListStartExpectedUserText { get; }
        public abstract bool IsListEndDelimiter(Token t);
        public abstract string ListEndExpectedUserText { get; }
        public abstract bool IsListSeparator(Token t);
        public abstract string ListSeparatorOrEndExpectedUserText { get; }

        protected void ParseList(Invoker listItemHandler)
        {
            Token peeked = Peek();
            if (ParseStartDelimiter)
            {
                CheckNullOrUnexpected(peeked, ListStartExpectedUserText, t => IsListStartDelimiter(t)); // { Bar, Foo }
            }
            // The current token is consumed whether or not it was checked as a start delimiter.
            Read();
            while (true)
            {
                listItemHandler(); // { Bar, Foo }
                peeked = Peek();

                // List ending matters, so handle more strictly if so.
                if (ParseEndDelimiter)
                {
                    bool isEnd = false;
                    // isEnd is set inside the predicate. A separator returns true early and leaves
                    // it false, so the loop breaks only after Read has consumed a closing
                    // delimiter.
                    CheckNullOrUnexpected(peeked, ListSeparatorOrEndExpectedUserText, x =>
                    {
                        if (IsListSeparator(x))
                        {
                            return true;
                        }
                        return isEnd = IsListEndDelimiter(x);
                    });
                    Read();
                    if (isEnd)
                    {
                        break;
                    }
                }
                else
                {
                    // if list ending doesn't matter, just compare it to the list separator and exit if it is not.
                    if (peeked == null)
                    {
                        break;
                    }
                    if (!IsListSeparator(peeked))
                    {
                        break;
                    }
                    Read();
                }
            }
        }
    }
}
