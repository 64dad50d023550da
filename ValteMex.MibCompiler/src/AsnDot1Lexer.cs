/*
 * Splits ASN.1 MIB source text into tokens, one per Read call. Each call skips whitespace, peeks
 * at the next character and hands off to a scanner chosen by that character; the scanner consumes
 * characters and records the text, kind and start offset through SetToken. All character access
 * goes through Peek and ConsumeChar, which serve the backtrack queue before the underlying
 * StreamReader, so characters pushed back with Backtrack come out again ahead of the stream.
 * _readPos counts consumed characters and is moved back by Backtrack, which keeps Offset pointing
 * at a token's first character. End of input or any exception disposes the reader, and after that
 * Read throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ValteMex.MibCompiler
{
    public sealed class AsnDot1Lexer : IDisposable
    {
        private System.IO.StreamReader _sr;

        /// <summary>
        /// Zero-based position of the last consumed character. It starts at -1, so the first
        /// character read gets position 0.
        /// </summary>
        private int _readPos;
        /// <summary>
        /// Characters that were consumed and then pushed back. Peek and ConsumeChar serve them
        /// first, in FIFO order, before the stream's next character.
        /// </summary>
        private Queue<char> _backtrack;
        /// <summary>
        /// Maps each punctuation character that always forms a one-character token to the handler
        /// that records it. Read consumes the character before invoking the handler, so the
        /// handler's SetToken computes the right Offset.
        /// </summary>
        private Dictionary<char, Invoker> _singleCharHandlers;

        public AsnDot1Lexer(string filePath) : this()
        {
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("File not found.", filePath);
            }
            // Encoding.ASCII decodes every byte above 127 as '?', so non-ASCII text outside
            // strings and comments is rejected as an unexpected character.
            _sr = new StreamReader(filePath, Encoding.ASCII);
        }

        public AsnDot1Lexer(MemoryStream str) : this()
        {
            // No encoding is given, so the StreamReader detects it from a byte order mark and
            // otherwise decodes UTF-8, starting at the stream's current position.
            _sr = new StreamReader(str);
        }

        private AsnDot1Lexer()
        {
            _readPos = -1;
            _backtrack = new Queue<char>();
            _singleCharHandlers = new Dictionary<char, Invoker>() {
                {'{', () => { SetToken("{", LexemeType.LeftCurlyBrace); }},
                {'}', () => { SetToken("}", LexemeType.RightCurlyBrace); }},
                {',', () => { SetToken(",", LexemeType.Comma); }},
                {'|', () => { SetToken("|", LexemeType.VerticalBar); }},
                {'(', () => { SetToken("(", LexemeType.LeftParen); }},
                {')', () => { SetToken(")", LexemeType.RightParen); }},
                {';', () => { SetToken(";", LexemeType.Semicolon); }},
                {'[', () => { SetToken("[", LexemeType.LeftSquareBracket); }},
                {']', () => { SetToken("]", LexemeType.RightSquareBracket); }},
                {'.', () => { SetToken(".", LexemeType.Dot); }},
                {'<', () => { SetToken("<", LexemeType.LeftAngleBracket); }},
                {'>', () => { SetToken(">", LexemeType.RightAngleBracket); }},
                {'=', () => { SetToken("=", LexemeType.Equals); }},
                {'^', () => { SetToken("^", LexemeType.Caret); }}
            };
        }

        /// <summary>
        /// Consumes the next lexeme from the input until it gets to end of file.
        /// Returns true if a token was read, false if stream has been exhausted.
        /// </summary>
        public bool Read()
        {
            CheckDisposed();
            char c;
            Invoker singleCharHandler;

            try
            {
                ConsumeWhitespace();
                // Only LexedType is reset here; Token and Offset keep their previous values until
                // a scanner calls SetToken.
                LexedType = LexemeType.Unknown;

                // end of stream reached
                if (!Peek(out c))
                {
                    // Returning false also disposes the reader, so a later Read throws
                    // InvalidOperationException from CheckDisposed instead of returning false
                    // again.
                    Dispose();
                    return false;
                }

                switch (c)
                {
                    case '\'':
                        ParseBStringOrHString();
                        break;
                    case '-':
                        // The hyphen is consumed first and the next character decides the token. A
                        // second hyphen starts a comment, and ParseComment expects that hyphen
                        // still unread. A digit gives a negative number such as -12. Anything
                        // else, or end of input, gives a single Hyphen token.
                        ConsumeChar(out c);
                        if (!Peek(out c))
                        {
                            SetToken("-", LexemeType.Hyphen);
                            break;
                        }

                        if (c == '-')
                        {
                            ParseComment();
                        }
                        else if (char.IsDigit(c))
                        {
                            ParseNumber(true);
                        }
                        else
                        {
                            SetToken("-", LexemeType.Hyphen);
                        }
                        break;
                    case '\"':
                        ParseCString();
                        break;
                    case ':':
                        ConsumeChar(out c);
                        if (Peek(out c))
                        {
                            if (c == ':')
                            {
                                ConsumeChar(out c);
                                if (Peek(out c))
                                {
                                    if (c == '=')
                                    {
                                        ConsumeChar(out c);
                                        SetToken("::=", LexemeType.DefinedAsSymbol);
                                        break;
                                    }
                                }
                                // Only "::" was found, so the second colon is pushed back and the
                                // next Read returns it as its own Colon. For "::x" the colons are
                                // consumed at positions 0 and 1, Backtrack returns _readPos to 0,
                                // and SetToken gives Offset 1 + 0 - 1 = 0.
                                Backtrack(':');
                            }
                        }
                        SetToken(":", LexemeType.Colon);
                        break;
                    default:
                        // immediately capture and consume simple types that make it very easy to distinguish between the different cases
                        if (char.IsLower(c) || char.IsUpper(c))
                        {
                            ParseIdentOrWordOrTypeRef();
                            break;
                        }
                        else if (char.IsDigit(c))
                        {
                            ParseNumber(false);
                            break;
                        }
                        else if (_singleCharHandlers.TryGetValue(c, out singleCharHandler))
                        {
                            ConsumeChar(out c);
                            singleCharHandler();
                            break;
                        }
                        else
                        {
                            // The character was only peeked, so it sits one past the last consumed one.
                            throw new LexerException("Unexpected character '" + c + "'.", _readPos + 1);
                        }
                }
                return true;
            }
            catch (Exception)
            {
                // Any failure disposes the reader before rethrowing, so the lexer cannot continue
                // after an error.
                Dispose();
                throw;
            }
        }

        public LexemeType LexedType { get; private set; }
        public string Token { get; private set; }
        /// <summary>
        /// Zero-based position of the first character of Token, counted in characters consumed from
        /// the reader.
        /// </summary>
        public int Offset { get; private set; }
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Reads a quoted binary or hexadecimal string such as '0A'H, keeping both quotes and the
        /// marker letter in the token text. On entry the opening quote is still unconsumed.
        /// </summary>
        private void ParseBStringOrHString()
        {
            char c;
            if (!ConsumeChar(out c) || c != '\'')
            {
                throw new LexerException("Internal error, expected beginning of bstring or hstring.", _readPos);
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(c);
            bool sawNonBin = false;
            while (ConsumeChar(out c) && c != '\'')
            {
                // The finally block appends every consumed character, so whitespace skipped by
                // continue is still kept in the token text. For '1 0'B the token is the six
                // characters '1 0'B.
                try
                {
                    if (char.IsWhiteSpace(c))
                    {
                        continue;
                    }
                    else if (c < '0')
                    {
                        ThrowBstrHstrUnexpected(c);
                    }
                    else if (c > '1')
                    {
                        sawNonBin = true;
                        if (c > '9' && c < 'A')
                        {
                            ThrowBstrHstrUnexpected(c);
                        }
                        if (c > 'F' && c < 'a')
                        {
                            ThrowBstrHstrUnexpected(c);
                        }
                        if (c > 'f')
                        {
                            ThrowBstrHstrUnexpected(c);
                        }
                    }
                }
                finally
                {
                    sb.Append(c);
                }
            }

            // At end of input ConsumeChar leaves c as '\0', so this test also catches a string
            // with no closing quote.
            if (c != '\'')
            {
                throw new LexerException("Unexpected end-of-file encountered while parsing bstring or hstring.", _readPos);
            }

            sb.Append(c);

            // Get the hex/bin marker
            if (!ConsumeChar(out c))
            {
                throw new LexerException("Unexpected end-of-file encountered while parsing bstring or hstring.", _readPos);
            }

            sb.Append(c);

            LexemeType type;
            if (c == 'B' || c == 'b')
            {
                type = LexemeType.BString;
                // Hex digits are rejected only here, once the marker shows a bstring. The offset 1
                // + _readPos - sb.Length points back at the opening quote.
                if (sawNonBin)
                {
                    throw new LexerException("Invalid characters in bstring.", 1 + _readPos - sb.Length);
                }
            }
            else if (c == 'H' || c == 'h')
            {
                type = LexemeType.HString;
            }
            else
            {
                throw new LexerException("Unexpected marker character \"" + c + "\" at end of string, expected \"B\" or \"H\".", _readPos);
            }

            SetToken(sb.ToString(), type);
        }

        /// <summary>
        /// Reads a double-quoted string, keeping the outer quotes in the token text and reducing
        /// each doubled quote inside to one. Line breaks inside the string are kept.
        /// </summary>
        private void ParseCString()
        {
            char c;
            if (!ConsumeChar(out c) || c != '\"')
            {
                throw new LexerException("Internal error, expected beginning of cstring.", _readPos);
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(c);
            bool valid = false;
            while (ConsumeChar(out c))
            {
                if (c == '\"')
                {
                    // if the next character is also a quote, it's an embedded quote,
                    // so this block includes consuming it.
                    if (Peek(out char e) && e == '\"')
                    {
                        sb.Append(e); // append the just-peeked-at character to the string.
                        ConsumeChar(out e); // consume the peeked character, so that the outer loop doesn't process it.
                        continue;
                    }
                    else
                    {
                        valid = true;
                        break;
                    }
                }
                sb.Append(c);
            }

            // valid stays false only when the input ends before a closing quote.
            if (!valid)
            {
                throw new LexerException("Unexpected end-of-file encountered while parsing cstring.", _readPos);
            }

            // c is the closing quote here; the break skipped appending it inside the loop.
            sb.Append(c);

            SetToken(sb.ToString(), LexemeType.CString);
        }

        /// <summary>
        /// Entered with the first hyphen already consumed, which is why the builder starts with
        /// "-". The comment runs to the end of the line or to the next "--", whichever comes first,
        /// and the terminator is kept in the token. End of input also ends it without an error.
        /// </summary>
        private void ParseComment()
        {
            StringBuilder sb = new StringBuilder("-");
            char c;
            if (!ConsumeChar(out c))
            {
                throw new LexerException("Unexpected end-of-file while parsing comment; expected '-'.", _readPos);
            }
            if (c != '-')
            {
                throw new LexerException("Unexpected character " + c + " while parsing comment, expected '-'.", _readPos);
            }
            sb.Append(c);
            bool ended = false;

            while (!ended && ConsumeChar(out c))
            {
                sb.Append(c);
                switch (c)
                {
                    case '\r':
                        // A <CR><LF> is a single line end; 
                        if (Peek(out c) && c == '\n')
                        {
                            sb.Append(c);
                            ConsumeChar(out c);
                            ended = true;
                        }
                        // A carriage return with no line feed after it does not end the comment
                        // and stays in its text.
                        break;
                    case '\n':
                        ended = true;
                        break;
                    case '-':
                        // For "-- note -- x" the comment ends after the second pair of hyphens,
                        // and x becomes a separate token.
                        if (Peek(out c) && c == '-')
                        {
                            sb.Append(c);
                            ConsumeChar(out c);
                            ended = true;
                        }
                        break;
                }
            }
            SetToken(sb.ToString(), LexemeType.Comment);
        }

        /// <summary>
        /// Collects a run of digits and returns it as text, with no range check. For a negative
        /// number the caller has already consumed the hyphen, and it is added back so the text
        /// length makes Offset point at it.
        /// </summary>
        private void ParseNumber(bool isNegative)
        {
            StringBuilder sb = new StringBuilder();
            if (isNegative)
            {
                sb.Append("-");
            }

            char c;
            while (Peek(out c) && char.IsDigit(c))
            {
                ConsumeChar(out c);
                sb.Append(c);
            }
            SetToken(sb.ToString(), LexemeType.Number);
        }

        /// <summary>
        /// Reads a name made of a letter followed by letters, digits and single hyphens. An
        /// uppercase first letter gives Word, which becomes TypeReference once any lowercase letter
        /// follows; a lowercase first letter gives Identifier. So INTEGER stays a Word, Counter32
        /// becomes a TypeReference and ifIndex is an Identifier.
        /// </summary>
        private void ParseIdentOrWordOrTypeRef()
        {
            char c;
            if (!ConsumeChar(out c))
            {
                throw new LexerException("Internal error; unexpected EOF while parsing identifier, word, or type reference.", _readPos);
            }
            LexemeType type;
            if (char.IsUpper(c))
            {
                type = LexemeType.Word;
            }
            else if (char.IsLower(c))
            {
                type = LexemeType.Identifier;
            }
            else
            {
                throw new LexerException("Internal error; expected uppercase or lowercase letter while parsing identifier, word, or type reference.", _readPos);
            }

            StringBuilder sb = new StringBuilder();
            sb.Append(c);
            bool hasSeenHyphen = false;
            while (Peek(out c))
            {
                if (c == '-')
                {
                    // Two hyphens in a row start a comment. The already-consumed first hyphen is
                    // removed from the name and pushed back, while the second is still unread. So
                    // foo--bar yields the identifier foo, then a comment.
                    if (hasSeenHyphen)
                    {
                        sb.Remove(sb.Length - 1, 1);
                        Backtrack(c);
                        break;
                    }

                    hasSeenHyphen = true;
                    ConsumeChar(out c);
                    sb.Append(c);
                }
                else
                {
                    hasSeenHyphen = false;
                    bool isLower = char.IsLower(c);
                    if (isLower && type == LexemeType.Word)
                    {
                        type = LexemeType.TypeReference;
                    }
                    if (!isLower && !char.IsUpper(c) && !char.IsDigit(c))
                    {
                        break;
                    }
                    sb.Append(c);
                    ConsumeChar(out c);
                }
            }
            
            // A name never ends in a hyphen. For "foo-" followed by a space, the name is foo and
            // the hyphen is pushed back to become a Hyphen token on the next Read.
            if (sb[sb.Length - 1] == '-')
            {
                sb.Remove(sb.Length - 1, 1);
                Backtrack('-');
            }

            SetToken(sb.ToString(), type);
        }

        private void ThrowBstrHstrUnexpected(char c)
        {
            throw new LexerException("Invalid character for bstring or hstring: \"" + c + "\".", _readPos);
        }

        /// <summary>
        /// Returns the next character without consuming it, taking it from the backtrack queue
        /// first. _sr.Peek returns -1 at end of input; a result of 0 is treated the same way, so a
        /// NUL character also ends the input.
        /// </summary>
        private bool Peek(out char c)
        {
            // clear out the buffered characters first
            if (_backtrack.Count > 0)
            {
                c = _backtrack.Peek();
                return true;
            }

            c = '\0';
            int retval = _sr.Peek();

            if (retval <= 0L)
            {
                return false;
            }

            c = (char)retval;

            return true;
        }

        /// <summary>
        /// Advances _readPos once per character, whether it comes from the queue or the stream. For
        /// the stream, Peek supplies the value and Read only discards it.
        /// </summary>
        private bool ConsumeChar(out char c)
        {
            if (_backtrack.Count > 0)
            {
                _readPos++;
                c = _backtrack.Dequeue();
                return true;
            }
            else
            {
                if (!Peek(out c))
                {
                    return false;
                }
                _readPos++;
                _sr.Read();
                return true;
            }
        }

        /// <summary>
        /// Makes c the next character to be read again and moves _readPos back one so Offset stays
        /// correct. The character joins the back of the queue, after any already queued but ahead
        /// of the stream.
        /// </summary>
        private void Backtrack(char c)
        {
            _backtrack.Enqueue(c);
            _readPos--;
        }

        /// <summary>
        /// Pushes the characters back in order, so they are reread left to right.
        /// </summary>
        private void Backtrack(string str)
        {
            foreach (char c in str)
            {
                Backtrack(c);
            }
        }

        private void ConsumeWhitespace()
        {
            // char.IsWhiteSpace also accepts tabs, line breaks and other Unicode spaces, so all of
            // them separate tokens.
            while (Peek(out char c) && char.IsWhiteSpace(c))
            {
                ConsumeChar(out c);
            }
        }

        private void SetToken(string token, LexemeType type)
        {
            Token = token;
            LexedType = type;
            // This assumes the token text spans exactly the consumed characters ending at
            // _readPos. For "abc" with _readPos at 9, Offset is 1 + 9 - 3 = 7.
            Offset = 1 + _readPos - token.Length;
        }

        private void CheckDisposed()
        {
            if (IsDisposed)
            {
                throw new InvalidOperationException("AsnDot1Lexer instance is disposed.");
            }
        }

        /// <summary>
        /// Can be called repeatedly; later calls only set IsDisposed again. Read calls it itself at
        /// end of input and on errors.
        /// </summary>
        public void Dispose()
        {
            if (_sr != null)
            {
                _sr.Dispose();
            }
            _sr = null;
            IsDisposed = true;
        }

        private delegate void Invoker();
    }
}
