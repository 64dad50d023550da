/*
 * Recognizes an optional parenthesized subtype constraint after a type, such as "(0..255)", with
 * recursive-descent methods that follow the grammar comments. Each helper peeks at the current
 * token, consumes tokens only when it matches, and returns whether it matched. A few failures that
 * come after a committing token (the second dot, the upper endpoint, a clause after EXCEPT) throw
 * instead. The returned node carries no parsed content, because the constraint is checked and
 * skipped but not recorded.
 */
using System;
using System.Linq;

namespace ValteMex.MibCompiler
{
    public class TypeConstraintParser : ParserBase<TypeConstraintSpecNode>
    {
        /// <summary>
        /// A null token or any token other than a left parenthesis means no constraint, and nothing
        /// is consumed, so this can be tried on any token.
        /// </summary>
        protected override TypeConstraintSpecNode InternalParse()
        {
            // <type_constraint> ::= <subtype_spec> | <element_set_spec>
            // <subtype_spec> ::= "(" <element_set_spec> ")"
            // <element_set_spec> ::= "ALL" <exclusions> | <unions>
            // <exclusions> ::= "EXCEPT" <elements>
            // <unions> ::= <intersection_elements> |
            //              <unions> '|' <intersection_elements> |
            //              <unions> "UNION" <intersection_elements>
            // 
            Token t = this.Peek();
            if (t == null)
            {
                return null;
            }

            if (t.LexedType != LexemeType.LeftParen)
            {
                // No type constraint specified.
                return null;
            }

            // For "(0..255)", the parenthesis is consumed, ParseElementSetSpec reads 0, both dots
            // and 255 along the range path, and the right parenthesis is then required below and
            // consumed.
            t = this.Read();
            var retVal = new TypeConstraintSpecNode();
            
            CheckNull(t, ErrorMessages.TypeConstraint_Expected_Contents);
            if (!this.ParseElementSetSpec())
            {
                throw new ParserException(t, "Type constraint parse failure");
            }

            // If the element set stopped early, as in "(1 2)", then 2 is the current token here
            // and this check throws.
            t = this.Peek();
            CheckNullOrUnexpected(t, ErrorMessages.Gen_Expected_RightParen, x => x.LexedType == LexemeType.RightParen);
            this.Read();
            
            return retVal;
        }

        private bool ParseElementSetSpec()
        {
            // <element_set_spec> ::= <unions> | "ALL" <exclusions>
            Token t = this.Peek();
            if (t == null)
            {
                return false;
            }

            // After ALL an EXCEPT clause is required; without one this returns false with ALL
            // already consumed.
            if (string.Equals("ALL", t.String))
            {
                t = this.Read();
                return this.ParseExclusions();
            }

            return this.ParseUnions();
        }

        /// <summary>
        /// Matches only when EXCEPT is current; once EXCEPT is consumed, a missing element throws
        /// instead of returning false.
        /// </summary>
        private bool ParseExclusions()
        {
            // <exclusions> ::= "EXCEPT" <elements>
            Token t = this.Peek();
            if (t == null)
            {
                return false;
            }

            if (!string.Equals("EXCEPT", t.String))
            {
                return false;
            }

            this.Read();
            if (!this.ParseElements())
            {
                throw new ParserException(t, "Failure to parse \"Exclusions\" production.");
            }

            return true;
        }

        /// <summary>
        /// Parses one intersection element, then recurses while a union mark (| or UNION) or an
        /// intersection mark (^ or INTERSECTION) follows, so "1 | 3..5 | 7" recurses twice; both
        /// kinds of operator are treated alike.
        /// </summary>
        private bool ParseUnions()
        {
            // <unions> ::= <intersection_elements> |
            //              <unions> '|' <intersection_elements> |
            //              <unions> "UNION" <intersection_elements>
            if (this.ParseIntersectionElements())
            {
                if (!this.ParseUnionMark() && !this.ParseIntersectionMark())
                {
                    // No more elements, so return.
                    return true;
                }

                // A mark has already been consumed here, so a missing element after it makes the
                // whole call return false rather than throw.
                return this.ParseUnions();
            }

            return false;
        }

        /// <summary>
        /// Consumes either spelling of the union operator; any other token is left in place.
        /// </summary>
        private bool ParseUnionMark()
        {
            Token t = this.Peek();
            if (t == null)
            {
                return false;
            }

            if (string.Equals(t.String, "UNION"))
            {
                this.Read();
                return true;
            }
            else if (t.LexedType == LexemeType.VerticalBar)
            {
                this.Read();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Consumes either spelling of the intersection operator, the caret or the INTERSECTION
        /// word; any other token is left in place.
        /// </summary>
        private bool ParseIntersectionMark()
        {
            Token t = this.Peek();
            if (t == null)
            {
                return false;
            }

            if (t.LexedType == LexemeType.Caret)
            {
                this.Read();
                return true;
            }
            else if (string.Equals(t.String, "INTERSECTION"))
            {
                this.Read();
                return true;
            }

            return false;
        }

        private bool ParseIntersectionElements()
        {
            // <intersection_elements> ::= <elements> <exclusions>

            if (this.ParseElements())
            {
                // The exclusion part is optional, so a false result is ignored; it still throws
                // when EXCEPT is present without a valid element.
                this.ParseExclusions();
                return true;
            }

            return false;
        }

        /// <summary>
        /// A nested "( ... )" recurses into ParseElementSetSpec; any other token is tried against
        /// the subtype element forms.
        /// </summary>
        private bool ParseElements()
        {
            // <elements> ::= "(" <element_set_spec> ")" | <subtype_elements>

            Token t = this.Peek();
            if (t == null)
            {
                return false;
            }

            if (t.LexedType != LexemeType.LeftParen)
            {
                return this.ParseSubtypeElements();
            }

            this.Read();
            if (!this.ParseElementSetSpec())
            {
                return false;
            }

            t = this.Peek();
            if (t == null)
            {
                return false;
            }

            if (t.LexedType == LexemeType.RightParen)
            {
                this.Read();
                return true;
            }

            // A missing right parenthesis inside a nested group returns false here; only the
            // outermost parenthesis in InternalParse is checked with an error message.
            return false;
        }

        /// <summary>
        /// The alternatives are tried in order and the first match wins, so a token accepted as a
        /// single value never reaches the type-based forms.
        /// </summary>
        private bool ParseSubtypeElements()
        {
            // <subtype_elements> :== <single_value_or_range> | <contained_subtype> |
            //                        <permitted_alphabet> | <size_constraint> |
            //                        <type_constraint> | <pattern_constraint>
            //
            if (this.ParseSingleValueOrRange())
            {
                return true;
            }

            if (this.ParseContainedSubtype())
            {
                return true;
            }

            if (this.ParsePermittedAlphabet())
            {
                return true;
            }

            if (this.ParseSizeConstraint())
            {
                return true;
            }

            if (this.ParseTypeConstraint())
            {
                return true;
            }

            if (this.ParsePatternConstraint())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads a value, an optional "&lt;" and an optional ".." range; for "MIN..100" it reads
        /// MIN, sees a dot, requires a second dot, and then reads 100 as the upper endpoint.
        /// </summary>
        private bool ParseSingleValueOrRange()
        {
            // <single_value_or_range> ::= <single_value> | <lower_endpoint_spec> ".." <upper_endpoint_spec>
            // <single_value> ::= <value> | <object_descriptor>
            // <lower_endpoint_spec> ::= <lower_end_value> | <lower_end_value> "<"

            Token t = this.Peek();
            if (t == null)
            {
                return false;
            }

            switch (t.LexedType)
            {
                case LexemeType.BString:
                case LexemeType.CString:
                case LexemeType.HString:
                case LexemeType.Identifier:
                case LexemeType.Number:
                    // Handle all of the <single_value> forms that aren't directly prefixed, and
                    // the "<" of an open lower bound after one.
                    this.ParseLowerEndpoint();
                    break;
                // MIN is the only Word token accepted; any other word returns false with nothing
                // consumed, which leaves it for the later alternatives.
                case LexemeType.Word:
                    // Handle <lower_endpoint_spec><lower_end_value>
                    if (string.Equals(t.String, "MIN"))
                    {
                        this.ParseLowerEndpoint();
                    }
                    else
                    {
                        return false;
                    }
                    break;
                // An OID value returns at once and never starts a range.
                case LexemeType.LeftCurlyBrace:
                    // Value could be OID - virtually impossible as base types can't be OIDs, but for completeness parse it.
                    var p = new OidParser();
                    this.HookChildParser<ObjectIdentifierNode>(p);

                    return p.Parse() != null;
                default:
                    return false;
            }

            // With no following dot the single value stands alone, and the match succeeds.
            t = this.Peek();
            if (t == null)
            {
                return true;
            }

            if (t.LexedType != LexemeType.Dot)
            {
                return true;
            }

            // The range operator arrives as two dot tokens, so after the first dot the second is
            // required; the first dot is already consumed, so failures from here on throw.
            t = this.Read();
            if (t == null || t.LexedType != LexemeType.Dot)
            {
                throw new ParserException(t, "Expected second \".\" in value range spec.");
            }

            // Read past the "..".
            t = this.Read();
            // The upper endpoint takes an optional "<", then MAX or a single value.
            if (!this.ParseUpperEndpoint())
            {
                throw new ParserException(t, "Expected valid upper endpoint spec for value range.");
            }

            return true;
        }

        /// <summary>
        /// Consumes one literal, identifier or number token, or hands a brace-delimited value to
        /// OidParser and succeeds only if OidParser returns a node.
        /// </summary>
        private bool ParseSingleValue()
        {
            // <value> | <object_descriptor>
            //  <value> ::= <bstring_value> | <cstring_value> | <hstring_value> | <Identifier> | <NumberToken>
            //  <object_descriptor> ::= <object_identifier_value>
            Token t = this.Peek();
            if (t == null)
            {
                return false;
            }

            switch (t.LexedType)
            {
                // <value>
                case LexemeType.BString:
                case LexemeType.CString:
                case LexemeType.HString:
                // Could by an enum.
                case LexemeType.Identifier:
                case LexemeType.Number:
                    this.Read();
                    return true;
                // <object_descriptor> -> <object_identifier_value>
                case LexemeType.LeftCurlyBrace:
                    var p = new OidParser();
                    this.HookChildParser<ObjectIdentifierNode>(p);

                    return p.Parse() != null;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Matches an optional INCLUDES followed by a token whose lexed type has all the
        /// TypeReference flag bits set; a token spelled like one of the keywords that end a type
        /// definition is refused.
        /// </summary>
        private bool ParseContainedSubtype()
        {
            // <contained_subtype> ::= [ "INCLUDES" ] <type>

            Token t = this.Peek();
            if (t == null)
            {
                return false;
            }

            // INCLUDES is optional; after it, t is the token that follows, so the type test
            // below checks the type, not INCLUDES.
            if (t.String.Equals("INCLUDES"))
            {
                // Consume INCLUDES mark - actually more or less moot for parsing purposes.
                t = this.Read();
            }

            // Type.
            if (t != null && (t.LexedType & LexemeType.TypeReference) == LexemeType.TypeReference)
            {
                // It can't be one of the keywords used to terminate a type definition.
                if (Keywords.Contains(t.String))
                {
                    return false;
                }

                this.Read();
                return true;
            }

            return false;
        }

        /// <summary>
        /// A trailing "&lt;" marks an open lower bound, as in "0&lt;..10"; it is consumed when
        /// present and never required.
        /// </summary>
        private bool ParseLowerEndpoint()
        {
            // <lower_endpoint_spec> ::= <lower_end_value> | <lower_end_value> <
            if (!this.ParseLowerEndValue())
            {
                return false;
            }

            Token t = this.Peek();
            if (t == null)
            {
                return true;
            }

            if (t.LexedType == LexemeType.LeftAngleBracket)
            {
                this.Read();
            }

            return true;
        }

        /// <summary>
        /// A leading "&lt;" marks an open upper bound, as in "0..&lt;10".
        /// </summary>
        private bool ParseUpperEndpoint()
        {
            // <upper_endpoint_spec> := <upper_end_value> | < <upper_end_value>
            Token t = this.Peek();
            if (t != null)
            {
                if (t.LexedType == LexemeType.LeftAngleBracket)
                {
                    this.Read();
                }
            }

            return this.ParseUpperEndValue();
        }

        /// <summary>
        /// MIN is matched by its exact text before falling back to a single value; MAX is not
        /// accepted as a lower end.
        /// </summary>
        private bool ParseLowerEndValue()
        {
            // <lower_end_value> ::= min | <value> | <object_descriptor>
            // <object_descriptor> ::= <object_identifier_value>

            Token t = this.Peek();
            if (t == null)
            {
                return false;
            }

            if (string.Equals("MIN", t.String))
            {
                this.Read();
                return true;
            }

            return this.ParseSingleValue();
        }

        /// <summary>
        /// Mirrors ParseLowerEndValue: MAX is matched by its exact text, and MIN is not accepted as
        /// an upper end.
        /// </summary>
        private bool ParseUpperEndValue()
        {
            // <upper_end_value> ::= max | <value> | <object_descriptor>
            // <object_descriptor> ::= <object_identifier_value>
            Token t = this.Peek();
            if (t == null)
            {
                return false;
            }

            if (string.Equals("MAX", t.String))
            {
                this.Read();
                return true;
            }

            return this.ParseSingleValue();
        }

        /// <summary>
        /// FROM takes a full element set spec, so FROM ("a".."z") recurses through the same
        /// grammar, with the parentheses handled by ParseElements.
        /// </summary>
        private bool ParsePermittedAlphabet()
        {
            // <permitted_alphabet> ::= FROM <element_set_spec>
            Token t = this.Peek();
            if (t == null)
            {
                return false;
            }

            if (!string.Equals("FROM", t.String))
            {
                return false;
            }

            this.Read();
            return this.ParseElementSetSpec();
        }

        /// <summary>
        /// Once SIZE is consumed, the rest is parsed as an element set spec, so in SIZE (0..255)
        /// the parentheses are handled by ParseElements.
        /// </summary>
        private bool ParseSizeConstraint()
        {
            // <size constraint> ::=  SIZE <element_set_spec>
            Token t = this.Peek();
            if (t != null && string.Equals(t.String, "SIZE"))
            {
                this.Read();
            }
            else
            {
                return false;
            }

            return this.ParseElementSetSpec();
        }

        /// <summary>
        /// Uses the same flag test as ParseContainedSubtype, but with no INCLUDES handling and no
        /// keyword filter.
        /// </summary>
        private bool ParseTypeConstraint()
        {
            // <type_constraint> ::= <type>
            Token t = this.Peek();
            if (t == null)
            {
                return false;
            }

            if ((t.LexedType & LexemeType.TypeReference) != LexemeType.TypeReference)
            {
                return false;
            }

            this.Read();
            return true;
        }

        private bool ParsePatternConstraint()
        {
            // <pattern_constraint> ::= PATTERN <cstring_value>
            Token t = this.Peek();
            if (t == null)
            {
                return false;
            }

            if (!string.Equals(t.String, "PATTERN"))
            {
                return false;
            }

            // PATTERN is still current, so ParseKWStringPair reads it together with its string,
            // and the empty setter discards the string.
            this.ParseKWStringPair((x) => { }, "PATTERN", false, "\"PATTERN\" keyword");
            return true;
        }
    }
}
