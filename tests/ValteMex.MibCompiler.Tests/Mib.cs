using System;
using System.IO;
using System.Text;

namespace ValteMex.MibCompiler.Tests
{
    /// <summary>
    /// Compiles module text or fetched module files the way ValteMex.MibCompiler.Gui's MibCompilationManager
    /// drives the library: the lexer serves the ModuleParser's Peek and Read events.
    /// </summary>
    static class Mib
    {
        public static readonly string Dir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.mibs"));

        public static ModuleNode Parse(string text)
        {
            return Parse(new ModuleParser(), text);
        }

        /// <summary>
        /// Runs any one parser of the library on the text, served the same way.
        /// </summary>
        public static T Parse<T>(ParserBase<T> p, string text) where T : ParseTreeNode
        {
            using (var lexer = new AsnDot1Lexer(new MemoryStream(Encoding.ASCII.GetBytes(text))))
            {
                return Parse(p, lexer);
            }
        }

        public static ModuleNode ParseFile(string name)
        {
            using (var lexer = new AsnDot1Lexer(Path.Combine(Dir, name)))
            {
                return Parse(new ModuleParser(), lexer);
            }
        }

        public static MibValidator Validate(ModuleNode module)
        {
            var v = new MibValidator();
            v.UndefinedTypeFound += (o, e) => { throw new Exception("undefined type " + e.Token); };
            v.UndefinedObjectFound += (o, e) => { throw new Exception("undefined object " + e.Token); };
            v.Validate(module);
            return v;
        }

        private static T Parse<T>(ParserBase<T> p, AsnDot1Lexer lexer) where T : ParseTreeNode
        {
            Token cur = null;
            p.TokenPeekRequested += (o, e) =>
            {
                if (cur == null && !lexer.IsDisposed && lexer.Read())
                    cur = new Token(lexer.Token, lexer.Offset, lexer.LexedType);
                e.Token = cur;
            };
            p.TokenReadRequested += (o, e) =>
            {
                e.Token = cur = !lexer.IsDisposed && lexer.Read() ? new Token(lexer.Token, lexer.Offset, lexer.LexedType) : null;
            };
            return p.Parse();
        }
    }
}
