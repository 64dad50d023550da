/*
 * Parses a whole MIB module into a ModuleNode in one forward pass over the tokens. InternalParse
 * checks the header, skips EXPORTS, hands IMPORTS to ImportsParser, and then loops over the body.
 * Tokens lexed as Identifier go to IdentifierParser as object definitions. Type names go to
 * ParseTypeAssignment, which skips MACRO bodies and CHOICE types and records other assignments as
 * type definitions. Child parsers are hooked to this parser's cursor, so each one resumes where
 * the previous one stopped.
 */
using System;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// <see cref="ParserBase{T}"/> for a whole MIB module: "Name DEFINITIONS ::= BEGIN", EXPORTS,
    /// IMPORTS, type assignments, MACRO definitions, object definitions, "END", and nothing after
    /// it.
    /// </summary>
    public sealed class ModuleParser : ParserBase<ModuleNode>
    {
        protected override ModuleNode InternalParse()
        {
            var module = new ModuleNode();
            Token t = Peek();
            CheckNull(t, "module name");
            if (!IsTypeName(t))
                throw new ParserException(t, ErrorMessages.Module_Expected_ModuleRef, t.String);
            module.ModuleName = t;

            // An optional OID may follow the module name; it is parsed only to move past it, and
            // its value is dropped.
            t = Read();
            if (t != null && t.LexedType == LexemeType.LeftCurlyBrace)
            {
                var oid = new OidParser();
                HookChildParser(oid);
                oid.Parse();
                t = Peek();
            }

            CheckNull(t, "\"DEFINITIONS\" keyword");
            if (!string.Equals("DEFINITIONS", t.String))
                throw new ParserException(t, ErrorMessages.Module_Expected_DEFINITIONS, t.String);
            t = Read();
            // An optional tagging default such as "IMPLICIT TAGS" sits between DEFINITIONS and
            // "::=", and its first keyword must be followed by TAGS.
            if (t != null && (t.String == "EXPLICIT" || t.String == "IMPLICIT" || t.String == "AUTOMATIC"))
            {
                t = Read();
                CheckNullOrUnexpected(t, "\"TAGS\" keyword", x => string.Equals("TAGS", x.String));
                t = Read();
            }

            CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_DefinedAs, x => x.LexedType == LexemeType.DefinedAsSymbol);
            t = Read();
            CheckNull(t, "\"BEGIN\" keyword");
            if (!string.Equals("BEGIN", t.String))
                throw new ParserException(t, ErrorMessages.Module_Expected_BEGIN, t.String);
            t = Read();

            if (t != null && string.Equals("EXPORTS", t.String))
            {
                // Everything a module defines is visible anyway, so the list is skipped.
                while (t.LexedType != LexemeType.Semicolon)
                {
                    t = Read();
                    CheckNull(t, "\";\"");
                }
                Read();
            }

            var imports = new ImportsParser();
            HookChildParser(imports);
            module.ImportsClause = imports.Parse();
            // ImportsParser yields null when there is no IMPORTS clause. Otherwise its last token
            // is still current, so one Read moves past it.
            if (module.ImportsClause != null)
                Read();

            // The body loop peeks again on every pass and expects each branch to leave the cursor
            // on the next definition's first token. A null token before END is an error, and
            // DEFINITIONS here means a second module header began before END.
            while (true)
            {
                t = Peek();
                if (t == null)
                    throw new ParserException(null, ErrorMessages.Module_EOF_END);
                if (t.LexedType == LexemeType.Word && string.Equals("END", t.String))
                    break;
                if (string.Equals("DEFINITIONS", t.String))
                    throw new ParserException(t, ErrorMessages.Module_Unexpected_DEFINITIONS);

                if (t.LexedType == LexemeType.Identifier)
                {
                    var p = new IdentifierParser();
                    HookChildParser(p);
                    module.ObjectDefs.Add(p.Parse());
                }
                else if (IsTypeName(t))
                {
                    ParseTypeAssignment(module, t);
                }
                else
                {
                    throw new ParserException(t, ErrorMessages.Module_IdentOrTypeRef, t.String);
                }
            }

            // Moves past END. Any token after it fails the parse, so one input holds exactly one
            // module.
            t = Read();
            if (t != null)
                throw new ParserException(t, ErrorMessages.Module_Expected_EOF, t.String);
            return module;
        }

        private static bool IsTypeName(Token t)
        {
            return t.LexedType == LexemeType.Word || t.LexedType == LexemeType.TypeReference;
        }

        /// <summary>
        /// "Name MACRO ::= BEGIN ... END" is skipped; "Name ::= type" adds a
        /// <see cref="TypeDefinitionNode"/> unless Name is an SMI base type or the type is a CHOICE.
        /// </summary>
        private void ParseTypeAssignment(ModuleNode module, Token name)
        {
            // On entry the type name is current; the next token decides between a MACRO definition
            // and a "::=" type assignment.
            Token t = Read();
            CheckNull(t, ErrorMessages.Gen_Expected_DefinedAs);
            if (string.Equals("MACRO", t.String))
            {
                // A macro body never holds the word END before its own end.
                do
                {
                    t = Read();
                    if (t == null)
                        throw new ParserException(null, ErrorMessages.Module_EOF_END);
                }
                while (!(t.LexedType == LexemeType.Word && string.Equals("END", t.String)));
                Read();
                return;
            }

            CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_DefinedAs, x => x.LexedType == LexemeType.DefinedAsSymbol);
            t = Read();
            CheckNull(t, ErrorMessages.Gen_Expected_PrimitiveType);

            var def = new TypeDefinitionNode { TypeName = name };
            // The textual-convention parser is tried first. When it returns null, the token after
            // "::=" decides between CHOICE, a SEQUENCE and a simple type.
            var tc = new TextualConventionParser();
            HookChildParser(tc);
            def.TextualConvention = tc.Parse();
            if (def.TextualConvention != null)
            {
                // Also set as the primitive type, so enumerated conventions get their enum maps.
                def.PrimitiveType = def.TextualConvention.PrimitiveType;
            }
            else if (string.Equals("CHOICE", t.String))
            {
                SkipChoice();
                return;
            }
            else
            {
                // SequenceParser returns null when the type is not a SEQUENCE, and the simple-type
                // parser then takes over.
                var seq = new SequenceParser();
                HookChildParser(seq);
                def.SequenceTypeDef = seq.Parse();
                if (def.SequenceTypeDef == null)
                    def.PrimitiveType = ParsePrimitiveType();
            }

            // Assignments to names in BaseTypes are parsed but not recorded, so a module that
            // redefines a base type adds no TypeDefinitionNode for it.
            if (!BaseTypes.Contains(name.String))
                module.TypeDefs.Add(def);
        }

        /// <summary>
        /// Skips "CHOICE { ... }" up to its matching close brace.
        /// </summary>
        private void SkipChoice()
        {
            Token t = Read();
            CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_LeftCurly, x => x.LexedType == LexemeType.LeftCurlyBrace);
            // Example for "CHOICE { a INTEGER, b SEQUENCE { x y } }": depth is 1 after the first
            // brace, 2 at the inner open brace, 1 at the inner close brace and 0 at the outer
            // close brace. Reaching 0 ends the loop with that brace current.
            int depth = 1;
            while (depth > 0)
            {
                t = Read();
                CheckNull(t, ErrorMessages.Gen_Expected_RightCurly);
                if (t.LexedType == LexemeType.LeftCurlyBrace)
                    depth++;
                else if (t.LexedType == LexemeType.RightCurlyBrace)
                    depth--;
            }
            // Moves past the closing brace so the body loop resumes on the next definition.
            Read();
        }
    }
}
