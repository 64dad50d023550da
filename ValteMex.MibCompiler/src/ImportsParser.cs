/*
 * Parses an ASN.1 IMPORTS clause into groups of imported symbols, one group per FROM module.
 * InternalParse returns null without an error when the current token is not the IMPORTS word.
 * Otherwise it loops until a semicolon: each pass takes a comma-separated symbol list from
 * ReadExternalSymbols, reads the module name after FROM and files each symbol as an object or a
 * type. Running out of tokens at any step raises an error.
 */
using System;
using System.Collections.Generic;

namespace ValteMex.MibCompiler
{
    public sealed class ImportsParser : ParserBase<ImportsClauseNode>
    {
        protected override ImportsClauseNode InternalParse()
        {
            var t = this.Peek();
            if (t == null)
                return null;
            if (t.LexedType != LexemeType.Word || !String.Equals("IMPORTS", t.String))
                return null;
            t = this.Read();
            this.CheckNull(t, ErrorMessages.IMPORTS_EOF_Type);
            ImportsClauseNode ret = new ImportsClauseNode();
            // "IMPORTS;" ends here at once and gives a clause with no module groups.
            while (t.LexedType != LexemeType.Semicolon)
            {
                // The list forces the lazy iterator to run up to FROM before the module token is
                // read below.
                var symTokens = new List<Token>(this.ReadExternalSymbols());
                ImportedTypesNode types = new ImportedTypesNode();
                t = this.Read();
                this.CheckNullOrUnexpected(t, ErrorMessages.IMPORTS_Expected_Module, x => ((x.LexedType & LexemeType.TypeReference) == LexemeType.TypeReference));
                types.ModuleReference = t;
                foreach(var si in symTokens)
                {
                    List<Token> tokenList;
                    // An identifier is an imported object, and a type reference is an imported
                    // type.
                    if (si.LexedType == LexemeType.Identifier)
                        tokenList = types.ImportedObjects;
                    else if ((si.LexedType & LexemeType.TypeReference) == LexemeType.TypeReference)
                        tokenList = types.ImportedTypes;
                    else
                        throw new ParserException(si, "Internal error; expected IMPORT name reference token.");
                    tokenList.Add(si);
                }
                ret.ModuleImports.Add(types);

                // This is either the semicolon that ends the loop or the first symbol of the next
                // group.
                t = this.Read();
                this.CheckNull(t, ErrorMessages.IMPORTS_EOF_MoreTypesOrSemicolon);
            }
            return ret;
        }

        private IEnumerable<Token> ReadExternalSymbols()
        {
            var t = this.Peek();
            this.CheckNull(t, ErrorMessages.IMPORTS_EOF_Type);
            // A token of neither kind, such as FROM after a trailing comma, leaves the loop and is
            // reported as unexpected.
            while ((t.LexedType & LexemeType.TypeReference) == LexemeType.TypeReference || (t.LexedType == LexemeType.Identifier))
            {
                yield return t;
                t = this.Read();
                this.CheckNull(t, ErrorMessages.IMPORTS_EOF_CommaOrFrom);
                // FROM ends the list without being yielded, and the caller's next read takes the
                // module name.
                if (t.LexedType == LexemeType.Word && String.Equals(t.String, "FROM"))
                    yield break;
                if (t.LexedType != LexemeType.Comma)
                    throw new ParserException(t, ErrorMessages.IMPORTS_Unexpected_CommaOrFrom, t.String);
                t = this.Read();
                this.CheckNull(t, ErrorMessages.IMPORTS_EOF_Type);
            }
            throw new ParserException(t, ErrorMessages.IMPORTS_Unexpected_Type, t.String);
        }
    }
}
