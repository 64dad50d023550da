namespace ValteMex.MibCompiler {
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public class MibValidator {
		#region Static Members

		private static readonly List<string> RFC1155_Types = new List<string>() {
			"OBJECT-TYPE",
			"ObjectName",
			"ObjectSyntax",
			"SimpleSyntax",
			"ApplicationSyntax",
			"NetworkAddress",
			"IpAddress",
			"Counter",
			"Gauge",
			"TimeTicks",
			"Opaque"
		};

		#endregion Static Members

		public MibValidator() {
		}

		/// <summary>
		/// Initialised with an empty handler so the validator can raise the event without a null
		/// check when nobody has subscribed.
		/// </summary>
		public event EventHandler<TokenArgs> UndefinedTypeFound = (c, e) => { };
		public event EventHandler<TokenArgs> UndefinedObjectFound = (c, e) => { };

		public Dictionary<string, string> ExternRefs { get; private set; }
		public TypeInheritanceMap TypeMap { get; private set; }
		public OidMap OidMap { get; private set; }
		public Dictionary<string, string> ObjectToTypeMap { get; private set; }
		public Dictionary<string, string> TableOids { get; private set; }
		public List<string> TableRowTypes { get; private set; }

		/// <summary>
		/// List of type names and their corresponding Token which declared
		/// the enum value in the MIB.
		/// </summary>
		public Dictionary<string, Token> EnumNames { get; private set; }

		/// <summary>
		/// Key is the name of an enum type or object, value maps each enum
		/// member name to its value.
		/// </summary>
		public Dictionary<string, Dictionary<string, int>> EnumVals { get; private set; }

		/// <summary>
		/// Order matters: the type map needs the extern refs, and object type validation needs both
		/// the type map and the table row types, so GetTableRowTypes must run before
		/// ValidateObjectTypeRefs.
		/// </summary>
		public void Validate(ModuleNode n) {
			ExternRefs = BuildExternalRefsMap(n);
			TypeMap = BuildTypeMap(n, ExternRefs);
			TableRowTypes = GetTableRowTypes(n);
			ObjectToTypeMap = ValidateObjectTypeRefs(n, TypeMap, ExternRefs, TableRowTypes);
			OidMap = ValidateOidRefs(n, ExternRefs);
			TableOids = GetTableOids(n);
			EnumNames = GetEnumNames(n);
			EnumVals = GetEnumValues(n, EnumNames);
		}

		/// <summary>
		/// Scans the imports section of the module for referenced external modules. 
		/// 
		/// If the reference module is RFC1155-SMI do extra verification for the RFC1155-References.
		/// </summary>
		/// <param name="n">Top level module node.</param>
		/// <returns>KVP of each referenced entity and its source module.</returns>
		/// <exception cref="LinkerException">An external reference is encountered in RFC1155 that is not actually in RFC1155.</exception>
		public Dictionary<string, string> BuildExternalRefsMap(ModuleNode n) {
			var result = new Dictionary<string, string>();
			if(n.ImportsClause == null)
				return result;
			foreach(var i in n.ImportsClause.ModuleImports) {
				var importedObjects = i.ImportedObjects.Count > 0;
				var importedTypes = i.ImportedTypes.Count > 0;
				// A module import that lists neither objects nor types adds nothing.
				if(importedObjects || importedTypes) {
					foreach(var objName in i.ImportedObjects) {
						result[objName.String] = i.ModuleReference.String;
					}

					// Types imported from RFC1155-SMI are checked against the fixed list and are
					// not added to the result, so they resolve only if TypeInheritanceMap knows
					// them itself. Objects from that module are still added above.
					if(i.ModuleReference.String.Equals("RFC1155-SMI")) {
						// RFC1155 Validation, make sure anything imported from that MIB is actually in that MIB.
						foreach(var tn in i.ImportedTypes) {
							if(!RFC1155_Types.Contains(tn.String)) {
								throw new LinkerException(tn, "RFC1155 does not contain object \"" + tn.String + "\".");
							}
						}
					} else {
						// Not RFC1155, add refs to result.
						foreach(var typeName in i.ImportedTypes) {
							result[typeName.String] = i.ModuleReference.String;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Builds the inheritance hierarchy for all simple types.
		/// Undeclared types are reported through UndefinedTypeFound.
		/// </summary>
		/// <param name="n">Module node.</param>
		/// <param name="externRefs">A map of imported types and their source modules.</param>
		/// <returns>Object describing the inheritance relationships of all types defined in the MIB with a root of SMI types.</returns>
		public TypeInheritanceMap BuildTypeMap(ModuleNode n, Dictionary<string, string> externRefs) {
			var result = new TypeInheritanceMap(externRefs);
			var undefTypes = new List<Token>();

			// 1. Primitive Types
			foreach(var typeDef in n.GetNodesOfType<TypeDefinitionNode>(x => x.PrimitiveType != null || (x.TextualConvention != null && x.TextualConvention.PrimitiveType != null))) {
				var primRef = typeDef.PrimitiveType ?? typeDef.TextualConvention.PrimitiveType;
				var baseType = primRef.BaseType.String;
				// A base type counts as defined when the map already holds it or it was imported;
				// otherwise it is recorded and may be cleared later.
				if(!result.IsDefined(baseType) && !externRefs.ContainsKey(baseType))
					undefTypes.Add(primRef.BaseType);
				result.GetBaseType(baseType);
				result.AddTypeDef(typeDef.TypeName, primRef.BaseType);
				// Clears earlier reports once the missing name is defined further down, so forward
				// references inside the module are not reported. This only covers names defined in
				// this first pass.
				undefTypes.RemoveAll(x => x.String.Equals(typeDef.TypeName.String));
			}

			// 2. Simple Sequence Types, usually a table row definition.
			foreach(var typeDef in n.GetNodesOfType<TypeDefinitionNode>(x => x.SequenceTypeDef != null)) {
				// Validate base types.
				foreach(var seqSpec in typeDef.GetNodesOfType<SequenceTypeSpecNode>(x => x.BaseType != null && x.BaseType.BaseType != null)) {
					var baseType = seqSpec.BaseType.BaseType.String;
					if(!result.IsDefined(baseType) && !externRefs.ContainsKey(baseType))
						undefTypes.Add(seqSpec.BaseType.BaseType);
				}

				// Validate primitive types.
				foreach(var seqSpec in typeDef.GetNodesOfType<SequenceTypeSpecNode>(x => x.BaseType == null && x.IdentToTypeMap.Count > 0)) {
					foreach(var prim in seqSpec.GetNodesOfType<PrimitiveTypeSpecNode>()) {
						var baseType = prim.BaseType.String;
						if(!result.IsDefined(baseType) && !externRefs.ContainsKey(baseType))
							undefTypes.Add(prim.BaseType);
					}
				}
			}

			// Report undefined types.
			foreach(var t in undefTypes) {
				UndefinedTypeFound(this, new TokenArgs() { Token = t });
			}

			return result;
		}

		/// <summary>
		/// A check to see that all type references for all object type nodes are actually defined.
		/// Undefined types are reported through UndefinedTypeFound.
		/// </summary>
		/// <param name="moduleNode">Top level module node.</param>
		/// <param name="externRefs">A dictionary of externally referenced types and their host modules.</param>
		public Dictionary<string, string> ValidateObjectTypeRefs(ModuleNode moduleNode, TypeInheritanceMap map, Dictionary<string, string> externRefs, List<string> tableRowTypes) {
			var result = new Dictionary<string, string>();

			// Validate refs for all sequence type references.
			foreach(var obj in moduleNode.GetNodesOfType<ObjectTypeNode>(x => x.SequenceType != null && x.SequenceType.BaseType != null)) {
				var prim = obj.SequenceType.BaseType;
				// A table row type (SEQUENCE definition) is also an acceptable target, since such
				// rows are not in the type map.
				if(!map.IsDefined(prim.BaseType.String) && !externRefs.ContainsKey(prim.BaseType.String) && !tableRowTypes.Contains(prim.BaseType.String)) {
					UndefinedTypeFound(this, new TokenArgs() { Token = prim.BaseType });
				}
				// Recorded even when the type is undefined, so every object with a type reference
				// gets an entry.
				result[obj.Identifier.String] = prim.BaseType.String;
			}

			// Validate refs for all primitive type references...
			foreach(var obj in moduleNode.GetNodesOfType<ObjectTypeNode>(x => x.PrimitiveType != null && x.PrimitiveType.BaseType != null)) {
				var prim = obj.PrimitiveType;
				if(!map.IsDefined(prim.BaseType.String) && !externRefs.ContainsKey(prim.BaseType.String) && !tableRowTypes.Contains(prim.BaseType.String))
					UndefinedTypeFound(this, new TokenArgs() { Token = prim.BaseType });
				// An object matched by both loops keeps the primitive type, because this loop runs
				// second and overwrites the key.
				result[obj.Identifier.String] = prim.BaseType.String;
			}

			// Just to be paranoid check for unreferenced primitive types... We should have caught these already... see above.
			foreach(var obj in moduleNode.GetNodesOfType<ObjectTypeNode>(x => x.PrimitiveType != null && x.PrimitiveType.BaseType != null)) {
				if(!map.IsDefined(obj.PrimitiveType.BaseType.String) && !externRefs.ContainsKey(obj.PrimitiveType.BaseType.String) && !tableRowTypes.Contains(obj.PrimitiveType.BaseType.String))
					UndefinedTypeFound(this, new TokenArgs() { Token = obj.PrimitiveType.BaseType });
			}

			return result;
		}

		/// <summary>
		/// Verifies that all OID references are actually defined, raises
		/// UndefinedObjectFound for undefined references.
		/// </summary>
		/// <param name="n">Top level parse tree node representing the mib module.</param>
		/// <param name="externRefs">A map of types that are defined external to this module.</param>
		public OidMap ValidateOidRefs(ModuleNode n, Dictionary<string, string> externRefs) {
			var map = new OidMap(externRefs);
			foreach(var objDef in n.GetNodesOfType<ObjectDefinitionNode>()) {
				map.Add(objDef);
			}

			// The OidMap collects unresolved names while objects are added; they are raised only
			// after all definitions are in, so out-of-order definitions still resolve.
			foreach(var undefName in map.UndefinedNames) {
				UndefinedObjectFound(this, new TokenArgs(undefName));
			}

			return map;
		}

		/// <summary>
		/// Given a node will return all of the defined tables in the MIB node and the associated
		/// Table-Row definition's type name.
		/// </summary>
		/// <param name="n">Top level Mib parse tree node.</param>
		/// <returns>Key: table object identifier, Value: table row type name.</returns>
		public Dictionary<string, string> GetTableOids(ModuleNode n) {
			var result = new Dictionary<string, string>();
			foreach(var obj in n.GetNodesOfType<ObjectTypeNode>(x => x.SequenceType != null && x.SequenceType.BaseType != null)) {
				// For SEQUENCE OF objects this maps the table name to the row type, e.g. a table
				// whose syntax is SEQUENCE OF FooEntry maps to "FooEntry".
				result[obj.Identifier.String] =
					obj.SequenceType.BaseType.BaseType.String;
			}
			return result;
		}

		/// <summary>
		/// Given an mib root parse tree node will return a list of table definitions.
		/// </summary>
		/// <param name="n">Mib root parse tree node.</param>
		/// <returns>List of table row type definition names.</returns>
		public List<string> GetTableRowTypes(ModuleNode n) {
			var result = new List<string>();
			foreach(var obj in n.GetNodesOfType<TypeDefinitionNode>(x => x.SequenceTypeDef != null && x.SequenceTypeDef.BaseType == null && x.SequenceTypeDef.IdentToTypeMap.Count > 0)) {
				// Duplicate type definitions are added once.
				if(!result.Contains(obj.TypeName.String)) {
					result.Add(obj.TypeName.String);
				}
			}

			return result;
		}

		/// <summary>
		/// Keys are enum type names and enum objects; an object whose base type is an enum type
		/// maps to that type's declaring token rather than its own.
		/// </summary>
		public Dictionary<string, Token> GetEnumNames(ModuleNode n) {
			var enumTypes = new Dictionary<string, Token>();
			foreach(var typeDef in n.GetNodesOfType<TypeDefinitionNode>(x => x.PrimitiveType != null)) {
				var containsEnum = typeDef.PrimitiveType.Bits != null
					|| typeDef.PrimitiveType.Enums != null
					|| typeDef.PrimitiveType.IntegerEnums != null;
				if(containsEnum) {
					enumTypes[typeDef.TypeName.String] = typeDef.TypeName;
				}
			}

			foreach(var obj in n.GetNodesOfType<ObjectTypeNode>(x => x.PrimitiveType != null)) {
				if(obj.PrimitiveType.Bits != null
					|| obj.PrimitiveType.Enums != null
					|| obj.PrimitiveType.IntegerEnums != null) {
					enumTypes[obj.Identifier.String] = obj.Identifier;
				} else if(enumTypes.ContainsKey(obj.PrimitiveType.BaseType.String)) {
					enumTypes[obj.Identifier.String] = enumTypes[obj.PrimitiveType.BaseType.String];
				}
			}

			return enumTypes;
		}

		public Dictionary<string, Dictionary<string, int>> GetEnumValues(ModuleNode n, Dictionary<string, Token> enumNames) {
			var vals = new Dictionary<string, Dictionary<string, int>>();

			var enumTypeNames = new Dictionary<string, bool>();
			// Collects the names of the declaring tokens, so values are extracted only for the
			// types and objects that declare the members themselves.
			foreach(var val in enumNames.Values) {
				enumTypeNames[val.String] = true;
			}

			foreach(var obj in n.GetNodesOfType<ObjectTypeNode>(x => enumTypeNames.ContainsKey(x.Identifier.String))) {
				vals[obj.Identifier.String] = ExtractEnumValues(obj.PrimitiveType);
			}

			foreach(var typeDef in n.GetNodesOfType<TypeDefinitionNode>(x => enumTypeNames.ContainsKey(x.TypeName.String))) {
				vals[typeDef.TypeName.String] = ExtractEnumValues(typeDef.PrimitiveType);
			}

			return vals;
		}

		#region Utility Methods

		private Dictionary<string, int> ExtractEnumValues(PrimitiveTypeSpecNode n) {
			var vals = new Dictionary<string, int>();

			// The cast applies only to IntegerEnums; precedence is Bits, then Enums, then
			// IntegerEnums.
			var enumSpec = n.Bits ?? n.Enums ?? n.IntegerEnums as EnumSpecNodeBase;
			var enums = enumSpec.Values.Values;

			foreach(var o in enums)
				vals.Add(o.Identifier.String, o.ActualValue);

			// Bit members become masks: a member at bit 3 maps to 1 << 3 = 8. Bit positions of 32
			// or more wrap, since C# masks an int shift count to 5 bits.
			if(n.Bits != null) {
				// Keys are copied because assigning through the indexer while enumerating the
				// dictionary would throw.
				foreach(var key in new List<string>(vals.Keys))
					vals[key] = 1 << vals[key];
			}

			return vals;
		}

		private void CheckNull(object o, Token nearest, string message) {
			if(o == null)
				throw new LinkerException(nearest, message);
		}

		#endregion Utility Methods
	}
} // End Namespace
