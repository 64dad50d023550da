using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ValteMex.MibCompiler;

namespace MibDump
{
    /// <summary>
    /// Example of the ValteMex.MibCompiler library: compiles and validates each MIB file named on
    /// the command line and prints its module name, the OID of each object, the tables and the
    /// enumerations, or the errors with line and column. OIDs that start with a name imported
    /// from a module given earlier on the command line are also shown resolved.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var modules = new Dictionary<string, MibValidator>();
            int failures = 0;
            foreach (string path in args)
            {
                if (!Dump(path, modules))
                    failures++;
            }
            return failures == 0 ? 0 : 1;
        }

        private static bool Dump(string path, Dictionary<string, MibValidator> modules)
        {
            ModuleNode module;
            try
            {
                using (var lexer = new AsnDot1Lexer(path))
                {
                    var parser = new ModuleParser();
                    Hook(lexer, parser);
                    module = parser.Parse();
                }
            }
            catch (ParserException ex)
            {
                return Error(path, ex.Token == null ? -1 : ex.Token.Offset, ex.Message);
            }
            catch (LexerException ex)
            {
                return Error(path, ex.Offset, ex.Message);
            }

            var validator = new MibValidator();
            bool ok = true;
            validator.UndefinedTypeFound += (o, e) => ok = Error(path, e.Token.Offset, "undefined type \"" + e.Token.String + "\"");
            validator.UndefinedObjectFound += (o, e) => ok = Error(path, e.Token.Offset, "undefined object \"" + e.Token.String + "\"");
            try
            {
                validator.Validate(module);
            }
            catch (LinkerException ex)
            {
                return Error(path, ex.Token == null ? -1 : ex.Token.Offset, ex.Message);
            }

            modules[module.ModuleName.String] = validator;
            Console.WriteLine(module.ModuleName.String);
            foreach (var def in module.ObjectDefs.Where(x => x.Identifier != null))
            {
                string name = def.Identifier.String;
                string oid = validator.OidMap.GetOid(name);
                string full = Resolve(oid, validator, modules);
                string type;
                validator.ObjectToTypeMap.TryGetValue(name, out type);
                Console.WriteLine("  {0} {1}{2}{3}", name, oid, full == oid ? "" : " = " + full, type == null ? "" : "  " + type);
            }
            foreach (var table in validator.TableOids)
                Console.WriteLine("  table {0} row {1}", table.Key, table.Value);
            foreach (var e in validator.EnumVals)
                Console.WriteLine("  enum {0}: {1}", e.Key, string.Join(" ", e.Value.Select(v => v.Key + "=" + v.Value)));
            return ok;
        }

        /// <summary>
        /// Replaces a leading imported name by its OID from the module it is imported from.
        /// </summary>
        private static string Resolve(string oid, MibValidator v, Dictionary<string, MibValidator> modules)
        {
            int dot = oid.IndexOf('.');
            string head = dot < 0 ? oid : oid.Substring(0, dot);
            string from;
            MibValidator other;
            if (char.IsDigit(head[0]) || !v.ExternRefs.TryGetValue(head, out from) || !modules.TryGetValue(from, out other))
                return oid;
            string headOid = other.OidMap.GetOid(head);
            return headOid == null ? oid : Resolve(headOid, other, modules) + oid.Substring(head.Length);
        }

        /// <summary>
        /// Prints "file(line,col): message"; an offset of -1 means the end of the file.
        /// </summary>
        private static bool Error(string path, int offset, string message)
        {
            string text = File.ReadAllText(path, System.Text.Encoding.ASCII);
            if (offset < 0 || offset > text.Length)
                offset = text.Length;
            int line = 1 + text.Take(offset).Count(c => c == '\n');
            int col = offset - (offset == 0 ? -1 : text.LastIndexOf('\n', offset - 1));
            Console.WriteLine("{0}({1},{2}): error: {3}", path, line, col, message);
            return false;
        }

        /// <summary>
        /// Serves the parser's Peek and Read from the lexer: Peek returns the current token, Read
        /// moves to the next one and returns it (null at the end).
        /// </summary>
        private static void Hook(AsnDot1Lexer lexer, ModuleParser parser)
        {
            Token cur = null;
            parser.TokenPeekRequested += (o, e) =>
            {
                if (cur == null && !lexer.IsDisposed && lexer.Read())
                    cur = new Token(lexer.Token, lexer.Offset, lexer.LexedType);
                e.Token = cur;
            };
            parser.TokenReadRequested += (o, e) =>
            {
                cur = !lexer.IsDisposed && lexer.Read() ? new Token(lexer.Token, lexer.Offset, lexer.LexedType) : null;
                e.Token = cur;
            };
        }
    }
}
