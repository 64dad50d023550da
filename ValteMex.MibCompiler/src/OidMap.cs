using System;
using System.Collections.Generic;
using System.Linq;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// Maps object names to dotted OID strings. Stored values may still begin with a parent name
    /// instead of a number, and are resolved through the map when read.
    /// </summary>
    public sealed class OidMap
    {
        sealed class OidMapValue
        {
            /// <summary>
            /// Either fully numeric ("1.3.6") or rooted at a name not yet resolved ("mib-2.1");
            /// ResolveToOid expands the leading name when read.
            /// </summary>
            public string OidParts { get; set; }
            public Token DefinitionToken { get; private set; }
            public string Name { get { return DefinitionToken.String; } }
            /// <summary>
            /// True when the entry was inferred from a "name(number)" pair inside another object's
            /// OID. A later explicit definition may then replace it instead of raising a
            /// redefinition error.
            /// </summary>
            public bool IsAliasDefinition { get; set; }

            public OidMapValue(Token defLocation, string oid)
            {
                this.DefinitionToken = defLocation;
                this.OidParts = oid;
            }
        }

        /// <summary>
        /// The ASN.1 root arcs, which no module defines.
        /// </summary>
        static readonly Dictionary<string, string> RootArcs = new Dictionary<string, string>()
        {
            { "ccitt", "0" }, { "iso", "1" }, { "joint-iso-ccitt", "2" }
        };

        SortedDictionary<string, string> _externRefs;
        SortedDictionary<string, OidMapValue> _map;
        SortedDictionary<string, Token> _undefinedNames;
        /// <summary>
        /// Number each name was given in a "name(number)" form. A later definition of that name has
        /// to end in the same number.
        /// </summary>
        SortedDictionary<string, int> _aliases;
        NameTree _nameTree;

        public OidMap(IDictionary<string, string> refToModuleNameMap)
        {

            // Names listed here are never reported as undefined, because their module provides
            // them.
            this._externRefs = new SortedDictionary<string, string>(refToModuleNameMap);
            this._undefinedNames = new SortedDictionary<string, Token>();
            this._map = new SortedDictionary<string, OidMapValue>();
            this._aliases = new SortedDictionary<string, int>();
            this._nameTree = new NameTree();
        }

        public IEnumerable<Token> UndefinedNames
        {
            get
            {
                foreach (var kvp in this._undefinedNames)
                    yield return kvp.Value;
            }
        }

        /// <summary>
        /// Contains all the names in the map, including aliases that refer to OIDs.
        /// </summary>
        public IEnumerable<Token> Names
        {
            get
            {
                foreach (var kvp in this._map)
                    yield return kvp.Value.DefinitionToken;
            }
        }

        public int Count
        {
            get
            {
                return this._map.Count;
            }
        }

        public bool Contains(string name)
        {
            return this._map.ContainsKey(name);
        }

        public Token GetTokenFromName(string name)
        {
            if (this.Contains(name))
                return this._map[name].DefinitionToken;
            return null;
        }

        /// <summary>
        /// Resolves a name to its OID value.
        /// </summary>
        /// <returns>null if the name is not in the map.  Otherwise the OID.</returns>
        public string GetOid(string name)
        {
            OidMapValue s;
            if (!this._map.TryGetValue(name, out s))
                return null;
            // Resolves from the name and not from the stored value, so a parent defined after this
            // entry still expands.
            return this.ResolveToOid(name);
        }

        public void Add(ObjectDefinitionNode n)
        {
            if (n.Identifier == null)
                return;

            var t = n.Identifier;

            OidMapValue prevProbAlias;
            // An alias entry can be overwritten by a real definition; a second real definition is
            // an error.
            if (this._map.TryGetValue(t.String, out prevProbAlias) && (!prevProbAlias.IsAliasDefinition))
                throw new LinkerException(t, "Redefinition of object \"" + t.String + "\".");

            if (n.ObjectIdentifier.OidParts.Count == 0)
                throw new LinkerException(t, "Internal error: Missing OBJECT IDENTIFIER spec for object \"" + t.String + "\".");

            int oidPart;
            OidMapValue ev;
            if (this._map.TryGetValue(t.String, out ev) && (!ev.IsAliasDefinition))
                throw new LinkerException(t, "Redefinition of object \"" + t.String + "\".");
            ObjectIdentifierNode.OidPair last = n.ObjectIdentifier.OidParts[n.ObjectIdentifier.OidParts.Count - 1];
            if (last.Number == null)
                throw new LinkerException(last.Name ?? t, "Final component of OBJECT IDENTIFIER for object definition must be numeric.");
            // Parsed as a 32-bit int, so numbers above Int32.MaxValue are reported here as
            // non-numeric.
            if (!Int32.TryParse(last.Number.String, out oidPart))
                throw new LinkerException(last.Number, "Final component of OBJECT IDENTIFIER for object definition must be numeric.");
            var names = new List<ObjectIdentifierNode.OidPair>(n.ObjectIdentifier.OidParts);
            // Shortens the list to at most two parts, recording "name(number)" aliases along the
            // way. For example { iso(1) org(3) dod(6) 1 } becomes { dod(6) 1 }.
            this.ReduceOidPartsList(names);
            OidMapValue mapValue = null;
            // A lone part gives an OID that is just the final number, which cannot agree with an
            // alias entry already made for this name.
            if (names.Count == 1)
            {
                if (ev != null)
                    throw new LinkerException(ev.DefinitionToken, "Alias for name \"" + t.String + "\" is incompatible with its explicit definition elsewhere.");
                mapValue = new OidMapValue(t, oidPart.ToString());
            }
            else if (names.Count > 1)
            {
                string root;
                if (names[0].Name == null)
                {
                    root = names[0].Number.String;
                }
                else
                {
                    // The root name may be defined later, so it is tracked until then and the
                    // stored OID keeps the name unresolved.
                    TryAddToUndefined(names[0].Name, names[0].Number);
                    if (names[0].Number != null)
                    {
                        int newAlias;
                        if (!Int32.TryParse(names[0].Number.String, out newAlias))
                            throw new LinkerException(names[0].Number, "Expected a number.");
                        int alias;
                        if (this._aliases.TryGetValue(names[0].Name.String, out alias) && newAlias != alias)
                            ThrowIncompatibleAlias(names[0].Name.String, names[0].Number, alias);
                        this._aliases[names[0].Name.String] = newAlias;
                    }
                    root = this.ResolveToOid(names[0].Name.String);
                    CheckCycle(t, names[0].Name, root);
                }
                names.RemoveAt(0);
                foreach (var nm in names)
                {
                    root += '.' + nm.Number.String;
                }
                mapValue = new OidMapValue(t, root);
            }

            int prevAlias;
            if (mapValue != null)
            {
                // Matched on the string suffix only: an alias of 5 with OID "1.15" fails, while
                // "1.25" against an alias of 5 also fails because ".5" is required.
                if (this._aliases.TryGetValue(t.String, out prevAlias) && !mapValue.OidParts.EndsWith("." + prevAlias))
                    this.ThrowIncompatibleAlias(t.String, n.ObjectIdentifier.OidParts[n.ObjectIdentifier.OidParts.Count - 1].Number, prevAlias);

                // The name counts as defined now, so it is no longer undefined and its pending
                // alias check has been made.
                this._undefinedNames.Remove(t.String);
                this._aliases.Remove(t.String);
                // Add without checking for existence, because we may have had an undefined name, and we want to replace
                // an undefined name with a defined one.  Since we're adding we don't have to check for existence.
                this._map[t.String] = mapValue;
            }
        }

        /// <summary>
        /// Removes leading parts until at most two are left. Each named pair met along the way is
        /// recorded as an alias under the part before it, and every parent-child link goes into the
        /// name tree for cycle checks.
        /// </summary>
        private void ReduceOidPartsList(List<ObjectIdentifierNode.OidPair> parts)
        {
            while (parts.Count > 2)
            {
                if (parts[0].Name == null)
                {
                    // A leading bare number is dropped only when a named part follows. An
                    // all-numeric list is left alone.
                    if (parts.Find(x => x.Name != null) != null)
                        parts.RemoveAt(0);
                    else
                        return;
                }
                else if (parts[1].Name == null)
                {
                    // When the first part is the last named one, the rest are plain numbers and
                    // need no more reduction.
                    var lastNamed = parts.FindLast(x => x.Name != null);
                    if (ReferenceEquals(lastNamed, parts[0]))
                        return;
                    parts.RemoveAt(0);
                }
                else
                {
                    var parent = parts[0].Name.String;
                    this.TryAddToUndefined(parts[0].Name, parts[0].Number);
                    var parentOid = this.ResolveToOid(parent);
                    var child = parts[1].Name.String;
                    // Added before the number check, so a pair without a number still joins the
                    // tree and gets checked for cycles.
                    this._nameTree.AddRelationship(parts[0].Name, parts[1].Name);
                    if (parts[1].Number == null)
                    {
                        // Just skip this.  We'll catch it next loop.
                        parts.RemoveAt(0);
                    }
                    else
                    {
                        int num;
                        if (!Int32.TryParse(parts[1].Number.String, out num))
                            throw new LinkerException(parts[1].Number, "Internal error; number parse failure.");
                        OidMapValue existing;
                        // The new OID must equal the existing one.
                        if (this._map.TryGetValue(child, out existing) && !this.AreCompatible(parentOid + '.' + num, this.ResolveToOid(existing.OidParts)))
                            throw new LinkerException(parts[1].Name, "Redefinition of name \"" + child + "\" is incompatible with existing definitions.");
                        if (existing == null)
                        {
                            int alias;
                            if (this._aliases.TryGetValue(child, out alias) && alias != num)
                                this.ThrowIncompatibleAlias(child, parts[1].Number, alias);
                            // if existing contains something, then we don't need to touch the following items in the map because they would have already been
                            // defined with the same name and value in the check above.
                            CheckCycle(parts[1].Name, parts[0].Name, parentOid);
                            this._map[child] = new OidMapValue(parts[1].Name, parentOid + '.' + num) { IsAliasDefinition = true };
                            this._aliases[child] = num;
                        }
                        // Dropping the parent leaves the child at the front, so the next pass
                        // links the child to its own child.
                        parts.RemoveAt(0);
                    }
                }
            }
        }

        /// <summary>
        /// Only the first occurrence is kept, so the error points at the earliest use of the name.
        /// </summary>
        private void TryAddToUndefined(Token nameToken, Token numToken)
        {
            if (this._map.ContainsKey(nameToken.String) || this._externRefs.ContainsKey(nameToken.String) || this._undefinedNames.ContainsKey(nameToken.String) || RootArcs.ContainsKey(nameToken.String))
                return;
            this._undefinedNames[nameToken.String] = nameToken;
        }

        private string ResolveToOid(string name)
        {
            string curr = name;
            // A dotted input is a stored OID value, while a plain name is looked up. A root arc
            // gives its number; any other name that is not in the map is returned unchanged.
            if (!name.Contains("."))
            {
                OidMapValue ev;
                if (!this._map.TryGetValue(name, out ev))
                    return RootArcs.TryGetValue(name, out curr) ? curr : name;
                curr = ev.OidParts;
            }
            int firstDot = curr.IndexOf('.');
            if (firstDot < 0)
                return curr;
            var parent = curr.Substring(0, firstDot);
            int num;
            // Parsing the first component as a number ends the recursion. A name cycle would
            // recurse without end, and the NameTree check guards against that.
            if (Int32.TryParse(parent, out num))
                return curr; // This is already resolved
            return this.ResolveToOid(parent) + curr.Substring(firstDot);
        }

        /// <summary>
        /// An OID resolved as far as the map allows starts with a number or with a name that is not
        /// in the map; if that name is the one it is stored under, resolving it would never end.
        /// </summary>
        private static void CheckCycle(Token name, Token parent, string oid)
        {
            if (String.Equals(oid.Split('.')[0], name.String))
                throw new LinkerException(name, String.Format(ErrorMessages.OidMap_NameCycle, name.String, parent.String));
        }

        private bool AreCompatible(string oid1, string oid2)
        {
            // Both OIDs are resolved as far as the map allows, so a consistent restatement gives
            // the same string.
            if (String.IsNullOrEmpty(oid1)) return false;
            if (String.IsNullOrEmpty(oid2)) return false;
            return String.Equals(oid1, oid2);
        }

        private void ThrowIncompatibleAlias(string name, Token t, int existingAlias)
        {
            throw new LinkerException(t, "Object \"" + name + "\" is being given an incompatible definition to a previous alias." +
                                                    "  Previously aliased as \"" + name + "(" + existingAlias + ")\".");
        }

        class NameTree
        {
            SortedDictionary<string, string> _map;

            public NameTree()
            {
                this._map = new SortedDictionary<string, string>();
            }

            /// <summary>
            /// Walks up from the parent (itself included) looking for the child, so linking a-&gt;b when b already
            /// lies above a is a cycle. A child may have only one parent.
            /// </summary>
            public void AddRelationship(Token parent, Token child)
            {
                var curr = parent.String;
                do
                {
                    if (String.Equals(child.String, curr))
                        throw new LinkerException(child, String.Format(ErrorMessages.OidMap_NameCycle, child.String, parent.String));
                }
                while ((curr = this.GetParent(curr)) != null);

                // Stating the same link again is no redefinition.
                if (this._map.ContainsKey(child.String) && !String.Equals(this._map[child.String], parent.String))
                    throw new LinkerException(child, String.Format(ErrorMessages.OidMap_RedefParent, parent.String, child.String, this._map[child.String]));
                this._map[child.String] = parent.String;
            }

            private string GetParent(string child)
            {
                string parent;
                if (this._map.TryGetValue(child, out parent))
                    return parent;
                return null;
            }
        }
    }
}
