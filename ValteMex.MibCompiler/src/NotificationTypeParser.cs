/*
 * Parses a NOTIFICATION-TYPE macro into a NotificationTypeNode. The parts must come in this order:
 * an optional OBJECTS list of identifiers, a STATUS value, a required DESCRIPTION string and an
 * optional REFERENCE string.
 */
namespace ValteMex.MibCompiler {
	using System;

	public sealed class NotificationTypeParser : ParserBase<NotificationTypeNode> {
		protected override NotificationTypeNode InternalParse() {
			// Returns null without reading past the first token when it is not NOTIFICATION-TYPE.
			var t = Peek(); if(t == null) return null;
			if(!String.Equals("NOTIFICATION-TYPE", t.String)) return null;
			t = Read();
			var n = new NotificationTypeNode();
			bool hasObjects = false;
			// The assignment inside the predicate records whether OBJECTS was seen, so the list is
			// parsed before STATUS.
			CheckNullOrUnexpected(t, ErrorMessages.NotificationType_ObjectsOrStatus, x => (hasObjects = String.Equals(x.String, "OBJECTS")) || String.Equals(x.String, "STATUS"));
			t = Read();
			if(hasObjects) {
				var curlyList = new CurlyCommaListParserHelper {
                    Peek = Peek,
                    Read = Read
				};
				// Each list element must be an identifier token, which is appended to Objects
				// before it is consumed.
				curlyList.ParseList(() => {
				    t = Peek();
				    CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_Identifier,
				        x => x.LexedType == LexemeType.Identifier);
				    n.Objects.Add(t);
				    Read();
				});

				t = Peek();
				CheckNullOrUnexpected(t, ErrorMessages.Gen_Status_Keyword, x => String.Equals("STATUS", x.String));
				t = Read();
			}
			// stat is assigned here because the lambda captures it; TryParseStatus then writes the
			// parsed status through the out argument.
			MibStatus stat = MibStatus.Current;
			CheckNullOrUnexpected(t, ErrorMessages.Gen_Status, x => TryParseStatus(x, out stat));
			n.Status = stat;
			Read();

			ParseKWStringPair(x => {
			    n.Description = x;
			}, "DESCRIPTION", false, ErrorMessages.Gen_Description_Keyword);

			ParseOptionalKWStringPair(x => {
			    n.Reference = x;
			}, "REFERENCE");
			return n;
		}
	}
} // End Namespace
