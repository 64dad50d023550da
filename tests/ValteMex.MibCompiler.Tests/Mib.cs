using System;
using System.IO;
using System.Text;

namespace ValteMex.MibCompiler.Tests
{
    /// <summary>
    /// Compiles module text or fetched module files the way 002's MibCompilationManager drives the
    /// library: the lexer serves the ModuleParser's Peek and Read events.
    /// </summary>
    static class Mib
    {
        public static readonly string Dir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.mibs"));

        public static ModuleNode Parse(string text)
        {
            using (var lexer = new AsnDot1Lexer(new MemoryStream(Encoding.ASCII.GetBytes(text))))
            {
                return Parse(lexer);
            }
        }

        public static ModuleNode ParseFile(string name)
        {
            using (var lexer = new AsnDot1Lexer(Path.Combine(Dir, name)))
            {
                return Parse(lexer);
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

        private static ModuleNode Parse(AsnDot1Lexer lexer)
        {
            var p = new ModuleParser();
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
