/*
 * Parses a NOTIFICATION-GROUP body, starting on the macro keyword: a NOTIFICATIONS list in braces,
 * a STATUS value, a DESCRIPTION string and an optional REFERENCE string. It returns null and
 * consumes nothing when the current token is not that keyword, and IdentifierParser reports that
 * as a failure.
 */
using System;

namespace ValteMex.MibCompiler
{
    public sealed class NotificationGroupParser : ParserBase<NotificationGroupNode>
    {
        protected override NotificationGroupNode InternalParse()
        {
            Token t = this.Peek();
            if (t == null)
            {
                return null;
            }

            if (!string.Equals("NOTIFICATION-GROUP", t.String))
            {
                return null;
            }

            var retVal = new NotificationGroupNode();
            // Read moves from the macro keyword to the NOTIFICATIONS word, and the next Read moves
            // to the left brace that the list helper checks.
            t = this.Read();
            CheckNullOrUnexpected(t, ErrorMessages.NotificationGroup_Notifications_kw, x => string.Equals("NOTIFICATIONS", x.String));
            this.Read();

            var c = new CurlyCommaListParserHelper() { Peek = this.Peek, Read = this.Read };
            // Runs once per list item: each item must be an identifier, and its token is added to
            // GroupedObjects before it is consumed.
            Invoker i = delegate
            {
                t = this.Peek();
                CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_Identifier, (x) => x.LexedType == LexemeType.Identifier);

                retVal.GroupedObjects.Add(t);
                this.Read();
            };

            c.ParseList(i);

            t = this.Peek();
            CheckNullOrUnexpected(t, ErrorMessages.Gen_Status_Keyword, (x) => string.Equals("STATUS", x.String));
            t = this.Read();

            MibStatus stat = MibStatus.Current;
            // TryParseStatus fills stat inside the predicate, so this check both validates the
            // status word and converts it.
            CheckNullOrUnexpected(t, ErrorMessages.Gen_Status, (x) => TryParseStatus(x, out stat));
            retVal.Status = stat;
            t = this.Read();

            this.ParseKWStringPair((x) => retVal.Description = x, "DESCRIPTION", false, ErrorMessages.Gen_Description_Keyword);
            
            this.ParseOptionalKWStringPair((x) => retVal.Reference = x, "REFERENCE");

            return retVal;
        }
    }
}
