/*
 * Parses one object definition: a lower-case identifier, then a macro keyword that selects a child
 * parser for the macro body. Each child is hooked to this parser and starts on the macro keyword,
 * because the keyword is still the current token when the child runs. A child may return null, as
 * NotificationGroupParser does when the keyword is not its own, and that null is reported as a
 * parse failure. The identifier is then attached to the node, and the defined-as symbol and object
 * identifier value are parsed into it, as in "sysDescr OBJECT-TYPE ... ::= { system 1 }".
 */
using System;

namespace ValteMex.MibCompiler
{
    public sealed class IdentifierParser : ParserBase<ObjectDefinitionNode>
    {
        protected override ObjectDefinitionNode InternalParse()
        {
            Token token = this.Peek();
            // The identifier is still the current token here; Read advances to the macro keyword,
            // so identifier must be captured first.
            CheckNullOrUnexpected(token, ErrorMessages.Gen_Expected_Identifier, (x) => x.LexedType == LexemeType.Identifier);
            Token identifier = token;
            token = this.Read();

            CheckNull(token, ErrorMessages.Ident_Macro);

            // An identifier followed directly by the defined-as symbol is a type assignment, which
            // needs an upper-case type reference, so it is rejected with that message rather than
            // as a missing macro.
            if (token.LexedType == LexemeType.DefinedAsSymbol)
            {
                throw new ParserException(identifier, ErrorMessages.Gen_TypeRef_UpperCase, identifier.String);
            }

            ObjectDefinitionNode retVal;
            // Dispatch compares the exact token text, so spelling and case must match exactly; any
            // other word throws and names the macro keyword as what was expected.
            switch (token.String)
            {
                case "OBJECT-TYPE":
                    retVal = this.ParseObjectType();
                    break;
                case "NOTIFICATION-TYPE":
                    retVal = this.ParseNotificationType();
                    break;
                // TRAP-TYPE returns the child's result directly, so the null check, identifier
                // assignment and object identifier parse below do not run for it here.
                case "TRAP-TYPE":
                    var tp = new TrapTypeParser();
                    this.HookChildParser<TrapTypeNode>(tp);
                    return tp.Parse();
                case "MODULE-IDENTITY":
                    retVal = this.ParseModuleIdentity();
                    break;
                case "OBJECT-IDENTITY":
                    retVal = this.ParseObjectIdentity();
                    break;
                case "OBJECT-GROUP":
                    retVal = this.ParseObjectGroup();
                    break;
                case "NOTIFICATION-GROUP":
                    retVal = this.ParseNotificationGroup();
                    break;
                case "MODULE-COMPLIANCE":
                    retVal = this.ParseModuleCompliance();
                    break;
                case "AGENT-CAPABILITIES":
                    retVal = this.ParseAgentCaps();
                    break;
                // OBJECT IDENTIFIER is two tokens: OBJECT is consumed here, so ParseBareOid starts
                // on IDENTIFIER.
                case "OBJECT":
                    this.Read();
                    retVal = this.ParseBareOid();
                    break;
                default:
                    throw new ParserException(token, ErrorMessages.Gen_Unexpected_Expected, token.String, ErrorMessages.Ident_Macro);
            }

            if (retVal == null)
            {
                throw new ParserException(token, ErrorMessages.Ident_ParseFail, token.String);
            }

            retVal.Identifier = identifier;
            this.ParseObjectIdentifier(retVal);

            return retVal;
        }

        private ObjectDefinitionNode ParseObjectIdentity()
        {
            var p = new ObjectIdentityParser();
            this.HookChildParser<ObjectIdentityNode>(p);

            return p.Parse();
        }

        /// <summary>
        /// Requires the defined-as symbol as the current token, moves past it, and lets OidParser
        /// read the value; the result is stored on n, the node the macro parser returned.
        /// </summary>
        private void ParseObjectIdentifier(ObjectDefinitionNode n)
        {
            Token token = this.Peek();
            CheckNullOrUnexpected(token, ErrorMessages.Gen_Expected_DefinedAs, (x) => x.LexedType == LexemeType.DefinedAsSymbol);
            token = this.Read();

            var objidParser = new OidParser();
            this.HookChildParser<ObjectIdentifierNode>(objidParser);

            n.ObjectIdentifier = objidParser.Parse();
        }

        private ObjectDefinitionNode ParseObjectType()
        {
            var c = new ObjectTypeParser();
            this.HookChildParser<ObjectTypeNode>(c);

            return c.Parse();
        }

        private ObjectDefinitionNode ParseModuleIdentity()
        {
            var c = new ModuleIdentityParser();
            this.HookChildParser<ModuleIdentityNode>(c);

            return c.Parse();
        }

        private ObjectDefinitionNode ParseObjectGroup()
        {
            var c = new ObjectGroupParser();
            this.HookChildParser<ObjectGroupNode>(c);

            return c.Parse();
        }

        private ObjectDefinitionNode ParseNotificationGroup()
        {
            var c = new NotificationGroupParser();
            this.HookChildParser<NotificationGroupNode>(c);

            return c.Parse();
        }

        private ObjectDefinitionNode ParseNotificationType()
        {
            var c = new NotificationTypeParser();
            this.HookChildParser<NotificationTypeNode>(c);

            return c.Parse();
        }

        private ObjectDefinitionNode ParseModuleCompliance()
        {
            var c = new ModuleComplianceParser();
            this.HookChildParser<ModuleComplianceNode>(c);

            return c.Parse();
        }

        private ObjectDefinitionNode ParseAgentCaps()
        {
            var c = new AgentCapsParser();
            this.HookChildParser<AgentCapabilitiesNode>(c);

            return c.Parse();
        }

        /// <summary>
        /// Accepts only the IDENTIFIER word and consumes it; the returned BareOidNode is empty
        /// until InternalParse sets its identifier and value.
        /// </summary>
        private ObjectDefinitionNode ParseBareOid()
        {
            Token t = this.Peek();
            CheckNullOrUnexpected(t, "\"IDENTIFIER\" keyword", (x) => string.Equals(x.String, "IDENTIFIER"));

            this.Read();
            return new BareOidNode();
        }
    }
}
