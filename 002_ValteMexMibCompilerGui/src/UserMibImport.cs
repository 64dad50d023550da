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
        /// Roots and SMI names that need no stored module.
        /// </summary>
        private static readonly Dictionary<string, string> WellKnownOids = new Dictionary<string, string>
        {
            { "ccitt", "0" }, { "iso", "1" }, { "joint-iso-ccitt", "2" }, { "zeroDotZero", "0.0" },
            { "org", "1.3" }, { "dod", "1.3.6" }, { "internet", "1.3.6.1" }, { "directory", "1.3.6.1.1" },
            { "mgmt", "1.3.6.1.2" }, { "mib-2", "1.3.6.1.2.1" }, { "transmission", "1.3.6.1.2.1.10" },
            { "experimental", "1.3.6.1.3" }, { "private", "1.3.6.1.4" }, { "enterprises", "1.3.6.1.4.1" },
            { "security", "1.3.6.1.5" }, { "snmpV2", "1.3.6.1.6" }, { "snmpDomains", "1.3.6.1.6.1" },
            { "snmpProxys", "1.3.6.1.6.2" }, { "snmpModules", "1.3.6.1.6.3" }
        };

        /// <summary>
        /// SMI macros, which modules import by name but which are no objects or types.
        /// </summary>
        private static readonly HashSet<string> Macros = new HashSet<string>
        {
            "MODULE-IDENTITY", "OBJECT-IDENTITY", "OBJECT-TYPE", "NOTIFICATION-TYPE", "TRAP-TYPE",
            "TEXTUAL-CONVENTION", "OBJECT-GROUP", "NOTIFICATION-GROUP", "MODULE-COMPLIANCE", "AGENT-CAPABILITIES"
        };

        /// <summary>
        /// Holds only the base types every type map starts with.
        /// </summary>
        private static readonly TypeInheritanceMap BaseTypeMap = new TypeInheritanceMap(new Dictionary<string, string>());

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
                if (oid != null && oid.Split('.').All(a => a.Length > 0 && a.All(char.IsDigit)))
                {
                    oids[t.String] = oid;
                }
            }

            foreach (var kv in oids.OrderBy(kv => kv.Value, Comparer<string>.Create(CompareOids)))
            {
                if (MibDatabaseDAL.OidExists(kv.Value))
                {
                    continue;
                }
                WriteRow(v, mib, kv.Key, kv.Value, defs.ContainsKey(kv.Key) ? defs[kv.Key] : null);
            }

            foreach (var kv in GetEnums(v, _mgr.UserMibParseTree))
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
            else if (declared != null && FindEnum(mib, declared, 0) != null)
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
        /// Every name imported from another module must be defined there, which must be in the
        /// database; macros, base types and well-known SMI names need no stored module.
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
                    if (Macros.Contains(s))
                    {
                        continue;
                    }
                    string message = null;
                    if (mv == null && !BaseTypeMap.IsDefined(s) && !WellKnownOids.ContainsKey(s))
                    {
                        message = "\"" + s + "\" is imported from module \"" + module +
                            "\", which is not in the MIB database or did not compile.";
                    }
                    else if (mv != null && !mv.OidMap.Contains(s) && !mv.TypeMap.IsDefined(s) &&
                        !mv.TableRowTypes.Contains(s) && !mv.ExternRefs.ContainsKey(s))
                    {
                        message = "\"" + s + "\" is not defined in module \"" + module + "\".";
                    }
                    if (message != null)
                    {
                        ok = false;
                        AddError(new CompilerErrorArgs(t, ModuleName, message, _mgr.UserMibFilePath));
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
            if (depth > MaxDepth)
            {
                return null;
            }
            string oid = v != null && v.OidMap.Contains(name) ? v.OidMap.GetOid(name) : null;
            string from;
            if (oid == null && v != null && v.ExternRefs.TryGetValue(name, out from) && _mgr.GetValidator(from) != null)
            {
                oid = ResolveOid(from, name, depth + 1);
            }
            if (oid == null)
            {
                WellKnownOids.TryGetValue(name, out oid);
                return oid;
            }

            int dot = oid.IndexOf('.');
            string head = dot < 0 ? oid : oid.Substring(0, dot);
            if (head.All(char.IsDigit))
            {
                return oid;
            }
            string headOid = head == name ? null : ResolveOid(module, head, depth + 1);
            if (headOid == null)
            {
                WellKnownOids.TryGetValue(head, out headOid);
            }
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
        /// Members of the enumeration a type names, looked up in the module that defines it.
        /// </summary>
        private Dictionary<string, int> FindEnum(string module, string type, int depth)
        {
            MibValidator v = _mgr.GetValidator(module);
            if (v == null || depth > MaxDepth)
            {
                return null;
            }
            Dictionary<string, int> vals;
            if (GetEnums(v, _mgr.GetParseTree(module)).TryGetValue(type, out vals))
            {
                return vals;
            }
            string from;
            return v.ExternRefs.TryGetValue(type, out from) ? FindEnum(from, type, depth + 1) : null;
        }

        /// <summary>
        /// The validator's enumerations plus those of TEXTUAL-CONVENTIONs, which it leaves out.
        /// </summary>
        private static Dictionary<string, Dictionary<string, int>> GetEnums(MibValidator v, ModuleNode tree)
        {
            var result = new Dictionary<string, Dictionary<string, int>>(v.EnumVals);
            if (tree == null)
            {
                return result;
            }
            foreach (var typeDef in tree.GetNodesOfType<TypeDefinitionNode>(x => x.TextualConvention != null && x.TextualConvention.PrimitiveType != null))
            {
                PrimitiveTypeSpecNode prim = typeDef.TextualConvention.PrimitiveType;
                var spec = prim.Bits ?? prim.Enums ?? prim.IntegerEnums as EnumSpecNodeBase;
                if (spec == null || result.ContainsKey(typeDef.TypeName.String))
                {
                    continue;
                }
                var vals = new Dictionary<string, int>();
                foreach (var member in spec.Values.Values)
                {
                    vals[member.Identifier.String] = prim.Bits != null ? 1 << member.ActualValue : member.ActualValue;
                }
                result[typeDef.TypeName.String] = vals;
            }
            return result;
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
