using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace ValteMex.MibCompiler.Gui
{
    /// <summary>
    /// Compiles a user's MIB file against the modules stored in the MIB database and, when it
    /// compiles cleanly and everything it imports is there, writes its objects, enumerations and
    /// source into the database.
    /// </summary>
    internal sealed class UserMibImport
    {
        private const int MaxDepth = 32;

        /// <summary>
        /// SMI macros, which modules import by name but which are no objects or types.
        /// </summary>
        private static readonly HashSet<string> Macros = new HashSet<string>
        {
            "MODULE-IDENTITY", "OBJECT-IDENTITY", "OBJECT-TYPE", "NOTIFICATION-TYPE", "TRAP-TYPE",
            "TEXTUAL-CONVENTION", "OBJECT-GROUP", "NOTIFICATION-GROUP", "MODULE-COMPLIANCE", "AGENT-CAPABILITIES"
        };

        private readonly List<CompilerErrorArgs> _errors = new List<CompilerErrorArgs>();
        private MibCompilationManager _mgr;

        /// <summary>
        /// Raised for each error as it is found, on a thread-pool thread.
        /// </summary>
        public event EventHandler<CompilerErrorArgs> CompileError = delegate { };

        /// <summary>
        /// Every error of the last run: those of the user's file and those of stored modules.
        /// </summary>
        public List<CompilerErrorArgs> Errors
        {
            get { lock (_errors) return new List<CompilerErrorArgs>(_errors); }
        }

        /// <summary>
        /// Module name of the user's file, null until it compiles.
        /// </summary>
        public string ModuleName { get; private set; }

        /// <summary>
        /// Compiles the file with a new compilation manager and adds the module to the database.
        /// </summary>
        /// <returns>true when the module was added</returns>
        public bool Run(string filePath)
        {
            _errors.Clear();
            _mgr = new MibCompilationManager();
            using (var finished = new ManualResetEvent(false))
            {
                _mgr.CompileError += (o, e) => AddError(e);
                _mgr.CompileFinished += (o, e) => finished.Set();
                _mgr.SetUserMib(filePath);
                _mgr.Start();
                finished.WaitOne();
            }

            ModuleName = _mgr.UserMibName;
            MibValidator v = _mgr.UserMibValidator;
            if (v == null || Errors.Any(e => e.Filename == filePath) || !CheckImports())
            {
                return false;
            }

            string mib = ModuleName;
            var defs = new Dictionary<string, ObjectDefinitionNode>();
            foreach (var def in _mgr.UserMibParseTree.GetNodesOfType<ObjectDefinitionNode>(x => x.Identifier != null))
            {
                defs[def.Identifier.String] = def;
            }
            var oids = new Dictionary<string, string>();
            foreach (Token t in v.OidMap.Names)
            {
                string oid = ResolveOid(mib, t.String, 0);
                if (oid == null || !oid.Split('.').All(a => a.Length > 0 && a.All(char.IsDigit)))
                {
                    AddError(new CompilerErrorArgs(t, mib, "The OID of \"" + t.String + "\" cannot be resolved.", filePath));
                    continue;
                }
                oids[t.String] = oid;
            }
            if (oids.Count < v.OidMap.Count)
            {
                return false;
            }

            foreach (var kv in oids.OrderBy(kv => kv.Value, Comparer<string>.Create(CompareOids)))
            {
                if (MibDatabaseDAL.OidExists(kv.Value))
                {
                    continue;
                }
                WriteRow(v, mib, kv.Key, kv.Value, defs.ContainsKey(kv.Key) ? defs[kv.Key] : null);
            }

            foreach (var kv in v.EnumVals)
            {
                if (!MibDatabaseDAL.EnumExists(kv.Key))
                {
                    MibDatabaseDAL.WriteEnum(mib, kv.Key, kv.Value);
                }
            }
            MibSourceTextDAL.WriteMibSourceTextToDb(mib, filePath);
            return true;
        }

        /// <summary>
        /// 1-based line and column of a token in its file; 0, 0 when there is no token or file.
        /// </summary>
        public static void GetPosition(string filePath, Token token, out int line, out int column)
        {
            line = column = 0;
            if (token == null || filePath == null || !File.Exists(filePath))
            {
                return;
            }
            string text = File.ReadAllText(filePath);
            int end = Math.Min(token.Offset, text.Length);
            int lineStart = 0;
            line = 1;
            for (int i = 0; i < end; i++)
            {
                if (text[i] == '\n')
                {
                    line++;
                    lineStart = i + 1;
                }
            }
            column = end - lineStart + 1;
        }

        private void AddError(CompilerErrorArgs e)
        {
            lock (_errors)
            {
                _errors.Add(e);
            }
            CompileError(this, e);
        }

        private void WriteRow(MibValidator v, string mib, string name, string oid, ObjectDefinitionNode def)
        {
            var objectType = def as ObjectTypeNode;
            var notification = def as NotificationTypeNode;
            string declared = null;
            if (objectType != null)
            {
                v.ObjectToTypeMap.TryGetValue(name, out declared);
            }

            BaseTypeEnum baseType = BaseTypeEnum.Unknown;
            string typeString = declared ?? string.Empty;
            if (v.TableOids.ContainsKey(name))
            {
                baseType = BaseTypeEnum.SEQUENCE;
                typeString = "SEQUENCE OF " + declared;
            }
            else if (declared != null)
            {
                baseType = ResolveType(mib, declared, 0);
            }

            string enumName = string.Empty;
            Token enumToken;
            if (v.EnumNames.TryGetValue(name, out enumToken))
            {
                enumName = enumToken.String;
            }
            else if (declared != null && IsEnum(mib, declared, 0))
            {
                enumName = declared;
            }

            MibDatabaseDAL.InsertOid(mib, MibDatabaseDAL.GetAlias(mib, name), oid, baseType, typeString,
                Unquote(def == null ? null : def.Description),
                objectType != null ? objectType.Access : MibAccess.NotAccessible,
                objectType != null ? objectType.Status : notification != null ? notification.Status : MibStatus.Current,
                enumName, Unquote(objectType == null ? null : objectType.Units));
        }

        /// <summary>
        /// Every module the user's module imports from must be in the database and have compiled,
        /// unless only macros are taken from it.
        /// </summary>
        private bool CheckImports()
        {
            var imports = _mgr.UserMibParseTree.ImportsClause;
            if (imports == null)
            {
                return true;
            }
            bool ok = true;
            foreach (var import in imports.ModuleImports)
            {
                string module = import.ModuleReference.String;
                MibValidator mv = _mgr.GetValidator(module);
                foreach (Token t in import.ImportedObjects.Concat(import.ImportedTypes))
                {
                    string s = t.String;
                    if (mv == null && !Macros.Contains(s))
                    {
                        ok = false;
                        AddError(new CompilerErrorArgs(t, ModuleName, "\"" + s + "\" is imported from module \"" + module +
                            "\", which is not in the MIB database or did not compile.", _mgr.UserMibFilePath));
                    }
                }
            }
            return ok;
        }

        /// <summary>
        /// Numeric OID of a name seen from a module, following imports; null if it cannot be resolved.
        /// </summary>
        private string ResolveOid(string module, string name, int depth)
        {
            MibValidator v = _mgr.GetValidator(module);
            if (v == null || depth > MaxDepth)
            {
                return null;
            }
            string oid = v.OidMap.GetOid(name);
            string from;
            if (oid == null && v.ExternRefs.TryGetValue(name, out from))
            {
                oid = ResolveOid(from, name, depth + 1);
            }
            if (oid == null)
            {
                return null;
            }

            int dot = oid.IndexOf('.');
            string head = dot < 0 ? oid : oid.Substring(0, dot);
            if (head.All(char.IsDigit))
            {
                return oid;
            }
            string headOid = head == name ? null : ResolveOid(module, head, depth + 1);
            return headOid == null ? null : headOid + oid.Substring(head.Length);
        }

        /// <summary>
        /// Base type of a type seen from a module, following imported types.
        /// </summary>
        private BaseTypeEnum ResolveType(string module, string type, int depth)
        {
            MibValidator v = _mgr.GetValidator(module);
            if (v == null || depth > MaxDepth)
            {
                return BaseTypeEnum.Unknown;
            }
            if (v.TableRowTypes.Contains(type))
            {
                return BaseTypeEnum.SEQUENCE;
            }
            BaseTypeEnum b = v.TypeMap.GetBaseType(type);
            string next = v.TypeMap.GetBaseTypeString(type);
            string from;
            if (b == BaseTypeEnum.Unknown && next != null && v.ExternRefs.TryGetValue(next, out from))
            {
                return ResolveType(from, next, depth + 1);
            }
            return b;
        }

        /// <summary>
        /// Whether a type seen from a module is an enumeration of the module that defines it.
        /// </summary>
        private bool IsEnum(string module, string type, int depth)
        {
            MibValidator v = _mgr.GetValidator(module);
            string from;
            return v != null && depth <= MaxDepth && (v.EnumVals.ContainsKey(type) ||
                v.ExternRefs.TryGetValue(type, out from) && IsEnum(from, type, depth + 1));
        }

        private static int CompareOids(string a, string b)
        {
            string[] x = a.Split('.'), y = b.Split('.');
            for (int i = 0; i < Math.Min(x.Length, y.Length); i++)
            {
                int c = long.Parse(x[i]).CompareTo(long.Parse(y[i]));
                if (c != 0)
                {
                    return c;
                }
            }
            return x.Length.CompareTo(y.Length);
        }

        private static string Unquote(Token t)
        {
            string s = t == null ? string.Empty : t.String;
            return s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
        }
    }
}
