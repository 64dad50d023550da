using System.Collections.Generic;


namespace ValteMex.MibCompiler
{
    /// <summary>
    /// Type <c>TypeInheritanceMap</c> implements and maintains a mapping of
    /// types, the types they are derived from, and finally from the
    /// intiial lexical/primitive type FOO from which they are ultimately
    /// derived.
    /// </summary>
    public sealed class TypeInheritanceMap
    {
        /// <summary>
        /// Maps each type name to the type it resolves to; a null value marks a base type, so
        /// lookups must treat null as "stop here" rather than as missing.
        /// </summary>
        private readonly Dictionary<string, string> _map;
        private readonly Dictionary<string, string> _externTypes;
        private readonly Dictionary<string, Token> _undefTypes;

        /// <summary>
        /// Initializes a new instance of the <see cref="TypeInheritanceMap"/> class.
        /// </summary>
        /// <param name="externTypes">Table of known extern types that will be used when linking.</param>
        public TypeInheritanceMap(IDictionary<string, string> externTypes)
        {
            _externTypes = new Dictionary<string, string>(externTypes);
            _undefTypes = new Dictionary<string, Token>();
            _map = new Dictionary<string, string>();

            // Set our base types in the map (shouldn't be redefinable).
            foreach (string s in BaseTypes.GetAll())
            {
                // Seeding base types with null makes CheckRedefinition reject any later attempt to
                // define them, and terminates the chain walk in AddTypeDef.
                _map[s] = null;
            }
        }

        /// <summary>
        /// Gets all user-defined types passed to this class.
        /// </summary>
        public IEnumerable<string> Types
        {
            get
            {
                foreach (string s in _map.Keys)
                {
                    // Base types are seeded by the map itself and extern types come from the
                    // constructor's table; both are excluded to report only types added through
                    // AddTypeDef.
                    if (!BaseTypes.Contains(s) && !_externTypes.ContainsKey(s))
                        yield return s;
                }
            }
        }

        /// <summary>
        /// Adds a type definition token and its base type to the object.
        /// Throws a <see cref="LinkerException"/> when a cycle is detected.
        /// </summary>
        /// <param name="definition"></param>
        /// <param name="baseType"></param>
        public void AddTypeDef(Token definition, Token baseType)
        {
            // Runs before the chain walk, so a duplicate name fails as a LinkerException rather
            // than being reported as a cycle.
            CheckRedefinition(definition);
            string baseTypeString = baseType.String;
            // Follows the chain from the base type upward. The new name is not in the map yet, so
            // it can only be the name where the chain ends; if it is, accepting it would close a loop.
            while (_map.ContainsKey(baseTypeString))
            {
                var derivedType = _map[baseTypeString];
                if (derivedType == null)
                    break; // we are done, we hit a base type
                baseTypeString = derivedType;
            }
            if (string.Equals(definition.String, baseTypeString)) // type X -> type Y where X == Y
                throw new LinkerException(definition, string.Format(ErrorMessages.TypeTable_Cycle, definition.String, baseType.String));

            // Unreachable for names seeded in the constructor, since CheckRedefinition already
            // rejects them.
            if (BaseTypes.Contains(definition.String))
                throw new ParserException(definition, ErrorMessages.TypeTable_BaseTypeRedef, definition.String, definition.Offset);

            // Check to see if this type derivation would result in a transitive closure.
            // If so, rebind it.
            var actualType = ResolveType(baseType.String);
            // Stores the resolved target rather than the named base, keeping chains one step long:
            // with B -> INTEGER, adding A -> B stores A -> INTEGER.
            _map[definition.String] = actualType;

            // Loop to find out if we need to point dependent types to this type instead of a base type.
            foreach (var type in new List<string>(_map.Keys))
            {
                if (string.Equals(type, definition.String))
                    continue;
                // Repoints types that referred to the new name before it was defined, so they also
                // skip straight to its target.
                if (string.Equals(_map[type], definition.String))
                    _map[type] = actualType;
            }
        }

        /// <summary>
        /// Determine if a type is defined.
        /// </summary>
        /// <param name="typeName"></param>
        /// <returns>true iff the type is defined.</returns>
        public bool IsDefined(string typeName)
        {
            return _map.ContainsKey(typeName);
        }

        /// <summary>
        /// Determine if a type is fully defined (if its base type is a lexical/builtin type)
        /// </summary>
        /// <param name="typeName"></param>
        /// <returns></returns>
        public bool IsFullyDefined(string typeName)
        {
            if (!IsDefined(typeName))
                return false;

            if (_map[typeName] == null) // we are the base type
                return true;

            // A type may point at a name not yet in the map; it counts as not fully defined until
            // that name is added.
            if (!_map.ContainsKey(_map[typeName]))
                return false;

            return _map[_map[typeName]] == null;
        }

        /// <summary>
        /// Determine if the requested type's base type is the one you request.
        /// </summary>
        /// <param name="typeName">Type name.</param>
        /// <param name="baseType">Base type to check against.</param>
        /// <returns></returns>
        public bool InheritsFrom(string typeName, BaseTypeEnum baseType)
        {
            if (!IsFullyDefined(typeName))
                return false;

            return GetBaseType(typeName) == baseType;
        }

        /// <summary>
        /// Get the base type for the given type.
        /// </summary>
        /// <param name="typeName">Type name.</param>
        /// <returns>Given base type or <see cref="BaseTypeEnum.Unknown"/></returns>
        public BaseTypeEnum GetBaseType(string typeName)
        {
            if (!IsFullyDefined(typeName))
                return BaseTypeEnum.Unknown;

            // Base types resolve to themselves; anything else goes one step through the map, which
            // suffices because IsFullyDefined guarantees that step reaches a base type.
            return BaseTypes.Contains(typeName) ? BaseTypes.GetBaseType(typeName) : BaseTypes.GetBaseType(_map[typeName]);
        }

        /// <summary>
        /// Get the direct base type for the specified type name, which may not be a lexical/builtin type.
        /// </summary>
        /// <param name="typeName">Type name.</param>
        /// <returns>Given base type name or <paramref name="typeName"/> if not defined.</returns>
        public string GetBaseTypeString(string typeName)
        {
            return IsDefined(typeName) ? _map[typeName] : typeName;
        }

        /// <summary>
        /// Attempts to resolve a base type by name.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private string ResolveType(string type)
        {
            string resolved;
            // An unknown name or a base type (null entry) is returned unchanged, so the caller
            // stores the name as given.
            if (_map.TryGetValue(type, out resolved) && resolved != null)
                return resolved;

            return type;
        }

        /// <summary>
        /// Checks if a type is already defined.
        /// </summary>
        /// <param name="t"></param>
        /// <exception cref="LinkerException">Thrown when <paramref name="t"/> is redfined.</exception>
        private void CheckRedefinition(Token t)
        {
            if (_map.ContainsKey(t.String))
                throw new LinkerException(t, string.Format(ErrorMessages.TypeTable_DuplicateTypeDef, t.String, t.Offset, "an earlier type definition"));
        }

        /// <summary>
        /// Inserts a mapping directly into the type inheritance map.
        /// </summary>
        /// <param name="def"></param>
        /// <param name="baseType"></param>
        /// <remarks>Be careful using this because it doesn't do a depth check!</remarks>
        private void InsertDefinition(string def, string baseType)
        {
            // it's okay if this overwrites an existing definition,
            // since we are collapsing inheritance graphs.
            _map[def] = baseType;

            // loop to find out if we need to point dependent types to this type
            // instead of a base type.
            foreach (var type in new List<string>(_map.Keys))
            {
                if (string.Equals(type, def))
                    continue;
                if (string.Equals(_map[type], def))
                    _map[type] = baseType;
            }
        }
    }
}
