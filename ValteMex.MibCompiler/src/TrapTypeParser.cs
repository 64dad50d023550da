/*
 * Parses a TRAP-TYPE macro in this order: ENTERPRISE with a name or an OID spec, an optional
 * VARIABLES list, optional DESCRIPTION and REFERENCE strings, then the defined-as symbol and a
 * number. Tokens are checked and consumed, but the returned TrapTypeNode holds none of the parsed
 * values.
 */
namespace ValteMex.MibCompiler {
	using System;

	public class TrapTypeParser : ParserBase<TrapTypeNode> {
		protected override TrapTypeNode InternalParse() {
			var t = Peek(); if(t == null)
				return null;
			if(!String.Equals("TRAP-TYPE", t.String)) 
				return null;
			t = Read();
			ExceptionHelper.CheckNullOrUnexpected(t, "\"ENTERPRISE\" keyword", x => String.Equals(x.String, "ENTERPRISE"));
			t = Read();
			ExceptionHelper.CheckNull(t, "object name or OBJECT IDENTIFIER spec");
			// A bare identifier names the enterprise. Anything else goes to a hooked OidParser,
			// which returns null unless the next token is a left curly brace.
			if(t.LexedType == LexemeType.Identifier) {
				Read();
			} else {
				var p = new OidParser();
				HookChildParser(p);
				if(p.Parse() == null)
					throw new ParserException(t, ErrorMessages.Gen_Unexpected_Expected, t.String, "valid OBJECT IDENTIFIER spec");
			}

			t = Peek();
			ExceptionHelper.CheckNull(t, ErrorMessages.Gen_Expected_DefinedAs);
			if(String.Equals(t.String, "VARIABLES")) {
				Read();
				var curlyList = new CurlyCommaListParserHelper {
				    Peek = Peek,
				    Read = Read
				};
				// Each element must be an identifier; it is checked and consumed but not stored.
				curlyList.ParseList(() => {
				    t = Peek();
				    ExceptionHelper.CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_Identifier, x => x.LexedType == LexemeType.Identifier);
				    Read();
				});
			}

			t = Peek();
			ExceptionHelper.CheckNull(t, ErrorMessages.Gen_Expected_DefinedAs);
			// The callbacks discard the strings, so DESCRIPTION and REFERENCE are only checked for
			// shape.
			ParseOptionalKWStringPair(x => { }, "DESCRIPTION");

			t = Peek();
			ExceptionHelper.CheckNull(t, ErrorMessages.Gen_Expected_DefinedAs);
			ParseOptionalKWStringPair(x => { }, "REFERENCE");

			t = Peek();
			ExceptionHelper.CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_DefinedAs, x => x.LexedType == LexemeType.DefinedAsSymbol);
			t = Read();
			// The trap number must be a single Number token right after the defined-as symbol.
			ExceptionHelper.CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_Number, x => x.LexedType == LexemeType.Number);

			Read();
			return new TrapTypeNode();
		}
	}
} // End Namespace
