namespace ValteMex.MibCompiler {
	using System;

	/// <summary>
	/// Very small parse tree and parse rules. The Oid parser will only parse
	/// type and value identifier statements.
	/// </summary>
	public sealed class OidParser : ParserBase<ObjectIdentifierNode> {
		protected override ObjectIdentifierNode InternalParse() {
			var t = Peek(); if(t == null) return null;

			// 1. OID's start with a left curly brace
			if(t.LexedType != LexemeType.LeftCurlyBrace) return null;
			t = Read();

			var n = new ObjectIdentifierNode();

			while(true) {
				t = Peek();
				var isNum = false;
				var isIdent = false;
				var isTypeRef = false;
				// Each assignment runs only when the tests before it failed, so at most one flag
				// is set. A right brace leaves all three false and ends the loop.
				CheckNullOrUnexpected(t, ErrorMessages.OID_Ident_Num_RightCurly, x => (isIdent = x.LexedType == LexemeType.Identifier) || (isNum = x.LexedType == LexemeType.Number) || x.LexedType == LexemeType.RightCurlyBrace || (isTypeRef = (x.LexedType & LexemeType.TypeReference) == LexemeType.TypeReference));
				if(isTypeRef)
					throw new ParserException(t, ErrorMessages.Gen_Ident_NotTypeRef, t.String);

				if(isNum) {
					// A bare number has no name, for example the 4 in { iso 3 6 1 4 }.
					n.OidParts.Add(new ObjectIdentifierNode.OidPair(null, t));
					Read();
				} else if(isIdent) {
					var identTok = t;
					t = Read();
					CheckNull(t, ErrorMessages.OID_Ident_LeftParen_RightCurly);
					// See if it's an Object Identifier with value
					if(t.LexedType != LexemeType.LeftParen) {
						n.OidParts.Add(new ObjectIdentifierNode.OidPair(identTok, null));
					} else {
						t = Read();
						CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_Number, x => x.LexedType == LexemeType.Number);
						n.OidParts.Add(new ObjectIdentifierNode.OidPair(identTok, t));
						t = Read();
						CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_RightParen, x => x.LexedType == LexemeType.RightParen);
						Read();
					}
				} else {
					break;
				}
			} // Endwhile ident,num tokens exist.

			// 3. OID's end with a right curly brace
			Read();
			return n;
		}
	}
} // End Namespace
