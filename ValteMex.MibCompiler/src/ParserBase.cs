using System;


namespace ValteMex.MibCompiler
{
    /// <summary>
    /// <see cref="ParserBase{T}"/> implements an abstract compiler front end.
    /// </summary>
    /// <typeparam name="T">ParseTreeNode derivative that <see cref="ParserBase{T}"/> spits out.</typeparam>
    public abstract class ParserBase<T> where T : ParseTreeNode
    {
        /// <summary>
        /// Internal guard to indicate the parser is running and able to receive Peek/Read calls.
        /// </summary>
        private bool _parsing = false;

        /// <summary>
        /// Internal guard indicating the parser has taken tokens as input so we can see if we
        /// passed back null when we do not want to.
        /// </summary>
        private bool _accepted = false;

        /// <summary>
        /// Event meant for callers to handle to process Peek() requests.
        /// </summary>
        public event EventHandler<TokenArgs> TokenPeekRequested = (c, e) => { };

        /// <summary>
        /// Event meant for callers to handle to process Read() requests.
        /// </summary>
        public event EventHandler<TokenArgs> TokenReadRequested = (c, e) => { };

        /// <summary>
        /// Peeks the next token. This method must not be called outside of
        /// <see cref="InternalParse"/>. The resulting token cannot be written to.
        /// </summary>
        /// <returns>The next token.</returns>
        protected Token Peek()
        {
            // The guard is only set inside Parse, so reads outside a parse fail instead of
            // consuming the shared stream.
            if (!_parsing)
                throw new InvalidOperationException("Cannot call Peek() except from InternalParse().");

            TokenArgs args = new TokenArgs();
            TokenPeekRequested(this, args);
            // A comment token is never returned from a peek; Read moves the cursor past it and any
            // further comments onto the next real token, which stays current. Skipping comments
            // takes no input, so the accepted flag is kept as it was.
            if (args.Token != null && args.Token.LexedType == LexemeType.Comment)
            {
                bool accepted = _accepted;
                args.Token = null;
                args.Token = Read();
                _accepted = accepted;
            }

            return args.Token;
        }

        /// <summary>
        /// Moves the cursor to the next token and returns it.
        /// This method must not be called outside of
        /// <see cref="InternalParse"/>. This token is read only.
        /// </summary>
        /// <returns>The next token.</returns>
        protected Token Read()
        {
            if (!_parsing)
                throw new InvalidOperationException("Cannot call Read() except from InternalParse().");

            TokenArgs args = new TokenArgs();
            TokenReadRequested(this, args);
            // Keeps requesting until a non-comment token or null arrives, so consecutive comments
            // are all dropped.
            while(args.Token != null && args.Token.LexedType == LexemeType.Comment)
            {
                args.Token = null;
                TokenReadRequested(this, args);
            }

            // Set even when the read yields null, so any Read call counts as having taken input
            // for the check in Parse.
            _accepted = true;
            return args.Token;
        }

        /// <summary>
        /// Method that calls <see cref="InternalParse"/> and ensures that the parse is complete.
        /// </summary>
        /// <returns>The result of <see cref="InternalParse"/>.</returns>
        /// <exception cref="ParserException">Thrown when <see cref="InternalParse"/> returns null but tokens were taken as input.</exception>
        public T Parse()
        {
            _parsing = true;
            _accepted = false;
            T ret = InternalParse();
            _parsing = false;
            // A null result is only legal when no token was read, letting callers try alternative
            // parsers on the same position.
            if (ret == null && _accepted)
                throw new ParserException(null, "Return value was null for " + GetType().FullName + " that accepted tokens");
            _accepted = false;
            return ret;
        }

        /// <summary>
        /// Actually perform the parse.
        /// </summary>
        /// <returns>
        /// Null if the given context was not found, usually if the first token
        /// doesn't have the expected value, else the desired type.
        /// </returns>
        /// <exception cref="ParserException">Thrown when unexpected input is encountered.</exception>
        protected abstract T InternalParse();

        /// <summary>
        /// Helper method to throw an exception when a token is null.
        /// </summary>
        /// <param name="t">Given token.</param>
        /// <param name="expected">Error message for if the token is null.</param>
        /// <exception cref="ParserException">Thrown when <paramref name="t"/> is null.</exception>
        protected void CheckNull(Token t, string expected)
        {
            ExceptionHelper.CheckNull(t, expected);
        }

        /// <summary>
        /// Helper method to throw an exception when a token is null or unexpected.
        /// </summary>
        /// <param name="t">Given token.</param>
        /// <param name="expected">Error message for if the token is null.</param>
        /// <param name="test">Test to run (e.g., "IsNumber", "IsString", "IsWordWithLength"). For
        /// the latter make use of the closure capturing semantics of <c>delegate</c>.</param>
        /// <exception cref="ParserException">Thrown when <paramref name="t"/> is null or unexpected.</exception>
        protected void CheckNullOrUnexpected(Token t, string expected, Predicate<Token> test)
        {
            ExceptionHelper.CheckNullOrUnexpected(t, expected, test);
        }

        /// <summary>
        /// Method to chain a child parser to this parser via the <see cref="TokenReadRequested"/>
        /// and <see cref="TokenPeekRequested"/> events. Takes care of <see cref="Peek"/> and <see cref="Read"/>.
        /// </summary>
        /// <typeparam name="OT">The Type of Node the child parser outputs.</typeparam>
        /// <param name="p">The child <see cref="ParserBase{T}"/>.</param>
        protected void HookChildParser<OT>(ParserBase<OT> p) where OT : ParseTreeNode
        {
            // Child requests are routed through this parser's own Peek and Read, so comment
            // skipping and the accepted flag apply at every level.
            p.TokenPeekRequested += (o, e) => { e.Token = this.Peek(); };
            p.TokenReadRequested += (o, e) => { e.Token = this.Read(); };
        }

        protected void ParseKWStringPair(Action<Token> action, string keyword, bool optional, string userText)
        {
            Token t;

            t = Peek();
            if (optional)
            {
                // An absent optional keyword leaves the stream untouched, because only Peek has
                // run.
                if (t == null || !string.Equals(keyword, t.String))
                    return;
            }
            else
            {
                CheckNullOrUnexpected(t, userText, x => string.Equals(x.String, keyword));
            }

            t = Read();
            CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_String, x => x.LexedType == LexemeType.CString);
            action(t);
            // Skips the token following the string without checking it.
            Read();
        }

        protected void ParseOptionalKWStringPair(Action<Token> action, string keyword)
        {
            ParseKWStringPair(action, keyword, true, string.Empty);
        }

        /// <summary>
        /// Parses "{ name, ... }" from the current token; the names are checked and dropped.
        /// </summary>
        protected void ParseIdentifierList()
        {
            var h = new CurlyCommaListParserHelper { Peek = Peek, Read = Read };
            h.ParseList(() =>
            {
                Token t = Peek();
                CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_Identifier, x => x.LexedType == LexemeType.Identifier);
                Read();
            });
        }

        /// <summary>
        /// Parses the simple type that starts at the current token; anything else is an error.
        /// </summary>
        protected PrimitiveTypeSpecNode ParsePrimitiveType()
        {
            Token t = Peek();
            CheckNull(t, ErrorMessages.Gen_Expected_PrimitiveType);
            var p = new PrimitiveTypeParser();
            HookChildParser(p);
            var type = p.Parse();
            if (type == null)
                throw new ParserException(t, ErrorMessages.Gen_Expected_PrimitiveType, t.String);
            return type;
        }

        /// <summary>
        /// Parses "STATUS value DESCRIPTION "..." [REFERENCE "..."]" from the current token and
        /// keeps the description on <paramref name="n"/>.
        /// </summary>
        protected void ParseStatusAndDescription(ObjectDefinitionNode n)
        {
            Token t = Peek();
            CheckNullOrUnexpected(t, ErrorMessages.Gen_Status_Keyword, x => string.Equals("STATUS", x.String));
            t = Read();
            MibStatus stat;
            CheckNullOrUnexpected(t, ErrorMessages.Gen_Status, x => TryParseStatus(x, out stat));
            Read();

            ParseKWStringPair(x => n.Description = x, "DESCRIPTION", false, ErrorMessages.Gen_Description_Keyword);
            ParseOptionalKWStringPair(x => { }, "REFERENCE");
        }

        protected bool TryParseAccess(Token t, out MibAccess access)
        {
            // The out value defaults to NotAccessible even on failure, so callers must use the
            // return value, not the out value, to detect errors.
            access = MibAccess.NotAccessible;
            if (t == null)
                return false;

            switch (t.String)
            {
                case "not-accessible": access = MibAccess.NotAccessible; return true;
                case "accessible-for-notify": access = MibAccess.AccessibleForNotify; return true;
                case "read-only": access = MibAccess.ReadOnly; return true;
                case "read-write": access = MibAccess.ReadWrite; return true;
                case "read-create": access = MibAccess.ReadCreate; return true;
                case "write-only": access = MibAccess.WriteOnly; return true;
                default: return false;
            }
        }

        protected bool TryParseStatus(Token t, out MibStatus status)
        {
            // On failure the out value is still Current; only the return value signals whether the
            // token was recognized.
            status = MibStatus.Current;
            if (t == null)
                return false;

            switch (t.String)
            {
                case "current": status = MibStatus.Current; return true;
                case "deprecated": status = MibStatus.Deprecated; return true;
                case "obsolete": status = MibStatus.Obsolete; return true;
                case "optional": status = MibStatus.Optional; return true;
                case "mandatory": status = MibStatus.Mandatory; return true;
                default: return false;
            }
        }
    }
}
