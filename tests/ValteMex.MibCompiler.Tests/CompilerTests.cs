/*
 * Exercises the MIB parser, lexer and validator on inline module text and on the bundled standard
 * modules. TestMib packs most definition kinds into one module, and Module wraps a short body in a
 * header that imports OBJECT-TYPE and enterprises. Parse builds the syntax tree, and Validate
 * links it into OID, type, table and enum maps. The error tests compare each reported token and
 * its character offset with where that text sits in the source, so any change in how tokens record
 * offsets shows up here.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace ValteMex.MibCompiler.Tests
{
    public class CompilerTests
    {
        /// <summary>
        /// Each doubled quote in this verbatim string is one quote in the MIB text. ParsesAModule
        /// expects four TypeDefs, which leaves out the CHOICE type Any, and eleven object
        /// definitions from testMib through testCompliance.
        /// </summary>
        const string TestMib = @"TEST-MIB DEFINITIONS ::= BEGIN
IMPORTS MODULE-IDENTITY, OBJECT-TYPE, NOTIFICATION-TYPE, enterprises, Counter32 FROM SNMPv2-SMI
        TEXTUAL-CONVENTION FROM SNMPv2-TC
        OBJECT-GROUP, MODULE-COMPLIANCE FROM SNMPv2-CONF;
testMib MODULE-IDENTITY LAST-UPDATED ""202601010000Z"" ORGANIZATION ""o"" CONTACT-INFO ""c""
    DESCRIPTION ""d"" REVISION ""202601010000Z"" DESCRIPTION ""r"" ::= { enterprises 9999 }
OnOff ::= TEXTUAL-CONVENTION STATUS current DESCRIPTION ""x"" SYNTAX INTEGER { on(1), off(2) }
Name ::= OCTET STRING (SIZE (0..32))
Tag ::= [APPLICATION 9] IMPLICIT INTEGER (0..7)
Any ::= CHOICE { a INTEGER, b Name }
TestEntry ::= SEQUENCE { testIndex INTEGER, testName Name, testState OnOff }
testTable OBJECT-TYPE SYNTAX SEQUENCE OF TestEntry MAX-ACCESS not-accessible STATUS current DESCRIPTION ""t"" ::= { testMib 1 }
testEntry OBJECT-TYPE SYNTAX TestEntry MAX-ACCESS not-accessible STATUS current DESCRIPTION ""e"" INDEX { testIndex } ::= { testTable 1 }
testIndex OBJECT-TYPE SYNTAX INTEGER (1..10) MAX-ACCESS read-only STATUS current DESCRIPTION ""i"" ::= { testEntry 1 }
testName OBJECT-TYPE SYNTAX Name MAX-ACCESS read-write STATUS current DESCRIPTION ""n"" DEFVAL { ""x"" } ::= { testEntry 2 }
testState OBJECT-TYPE SYNTAX OnOff MAX-ACCESS read-write STATUS current DESCRIPTION ""s"" ::= { testEntry 3 }
testHits OBJECT-TYPE SYNTAX Counter32 UNITS ""hits"" MAX-ACCESS read-only STATUS current DESCRIPTION ""h"" ::= { testMib 2 }
testColors OBJECT-TYPE SYNTAX BITS { red(0), blue(2) } MAX-ACCESS read-only STATUS current DESCRIPTION ""c"" ::= { testMib 3 }
testEvent NOTIFICATION-TYPE OBJECTS { testHits } STATUS current DESCRIPTION ""ev"" ::= { testMib 0 1 }
testGroup OBJECT-GROUP OBJECTS { testName, testState, testHits, testColors } STATUS current DESCRIPTION ""g"" ::= { testMib 4 }
testCompliance MODULE-COMPLIANCE STATUS current DESCRIPTION ""c""
    MODULE MANDATORY-GROUPS { testGroup }
        OBJECT testName SYNTAX OCTET STRING (SIZE (0..8)) MIN-ACCESS read-only DESCRIPTION ""o""
    MODULE IF-MIB GROUP ifGeneralInformationGroup DESCRIPTION ""g""
    ::= { testMib 5 }
END
";

        static string Module(string body)
        {
            // Every body gets the same header and a trailing END, so error offsets are measured in
            // the wrapped text, not in the body alone.
            return "E-MIB DEFINITIONS ::= BEGIN\nIMPORTS OBJECT-TYPE, enterprises FROM SNMPv2-SMI;\n" + body + "\nEND\n";
        }

        [Fact]
        public void ParsesAModule()
        {
            var m = Mib.Parse(TestMib);

            Assert.Equal("TEST-MIB", m.ModuleName.String);
            Assert.Equal(new[] { "SNMPv2-SMI", "SNMPv2-TC", "SNMPv2-CONF" }, m.ImportsClause.ModuleImports.Select(x => x.ModuleReference.String));
            Assert.Equal(new[] { "OnOff", "Name", "Tag", "TestEntry" }, m.TypeDefs.Select(x => x.TypeName.String));
            Assert.Equal("OCTET STRING", m.TypeDefs[1].PrimitiveType.BaseType.String);
            Assert.Equal(11, m.ObjectDefs.Count);
            // ObjectDefs keep source order with testMib first, so index 2 is testEntry, 4 is
            // testName, 5 is testState and 10 is testCompliance.
            var entry = (ObjectTypeNode)m.ObjectDefs[2];
            Assert.Equal("testIndex", entry.IndexObjects.Single().String);
            Assert.Equal("\"x\"", ((ObjectTypeNode)m.ObjectDefs[4]).DefaultValueToken.String);
            Assert.Equal(MibAccess.ReadWrite, ((ObjectTypeNode)m.ObjectDefs[5]).Access);
            Assert.IsType<ModuleComplianceNode>(m.ObjectDefs[10]);
        }

        [Fact]
        public void ValidatesAModule()
        {
            var v = Mib.Validate(Mib.Parse(TestMib));

            // OIDs are given relative to the imported name: testState is arc 3 of testEntry, which
            // is arc 1 of testTable, which is arc 1 of testMib at enterprises 9999.
            Assert.Equal("enterprises.9999.1.1.3", v.OidMap.GetOid("testState"));
            // A parent list with two numbers adds both arcs, so { testMib 0 1 } becomes
            // enterprises.9999.0.1.
            Assert.Equal("enterprises.9999.0.1", v.OidMap.GetOid("testEvent"));
            Assert.Equal("Counter32", v.ObjectToTypeMap["testHits"]);
            Assert.Equal("TestEntry", v.TableOids["testTable"]);
            Assert.Equal("OnOff", v.EnumNames["testState"].String);
            Assert.Equal(2, v.EnumVals["OnOff"]["off"]);
            // The BITS entry blue(2) is expected to map to 4, that is, 1 shifted left by 2.
            Assert.Equal(4, v.EnumVals["testColors"]["blue"]);
            Assert.True(v.TypeMap.InheritsFrom("Name", BaseTypeEnum.OCTET_STRING));
            // Even with its APPLICATION tag and IMPLICIT keyword, Tag resolves to base type
            // INTEGER.
            Assert.Equal(BaseTypeEnum.INTEGER, v.TypeMap.GetBaseType("Tag"));
        }

        [Fact]
        public void UnnumberedEnumeratedLabelFollowsTheHighestNumber()
        {
            var v = Mib.Validate(Mib.Parse(Module("Level ::= ENUMERATED { high(5), low(2), middle }")));

            // middle has no number, so it takes one more than the highest number so far, 5 + 1 =
            // 6, not one more than the label before it, low(2).
            Assert.Equal(new[] { "high=5", "low=2", "middle=6" }, v.EnumVals["Level"].Select(x => x.Key + "=" + x.Value));
        }

        /// <summary>
        /// Each case names the token where parsing must stop: a ] closing a brace list, a repeated
        /// enum label, a repeated bit number, a lowercase type name, an uppercase parent name, an
        /// unknown access keyword, and text after END.
        /// </summary>
        [Theory]
        [InlineData("x OBJECT IDENTIFIER ::= { enterprises 1 ]", "]")]
        [InlineData("X ::= INTEGER { a(1), a(2) }", "a")]
        [InlineData("X ::= BITS { a(0), b(0) }", "0")]
        [InlineData("foo ::= INTEGER", "foo")]
        [InlineData("x OBJECT IDENTIFIER ::= { Foo 1 }", "Foo")]
        [InlineData("x OBJECT-TYPE SYNTAX INTEGER MAX-ACCESS readable STATUS current DESCRIPTION \"a\" ::= { enterprises 1 }", "readable")]
        [InlineData("END\nEXTRA", "EXTRA")]
        public void ParseErrorsPointAtTheirToken(string body, string token)
        {
            string text = Module(body);
            var ex = Assert.Throws<ParserException>(() => Mib.Parse(text));

            Assert.Equal(token, ex.Token.String);
            // LastIndexOf picks the later occurrence, so for the repeated label a the offset of
            // the second a is expected.
            Assert.Equal(text.LastIndexOf(token), ex.Token.Offset);
        }

        [Fact]
        public void LexerAndEndOfInputErrors()
        {
            string text = Module("x OBJECT IDENTIFIER ::= { enterprises 1 } @");
            // @ is not a valid character, so the lexer fails at its offset.
            Assert.Equal(text.IndexOf('@'), Assert.Throws<LexerException>(() => Mib.Parse(text)).Offset);
            // Text that ends without END runs out of tokens, and the exception then carries no
            // token.
            Assert.Null(Assert.Throws<ParserException>(() => Mib.Parse("E-MIB DEFINITIONS ::= BEGIN\nx OBJECT IDENTIFIER ::= { iso 1 }")).Token);
        }

        [Fact]
        public void AParserThatDeclinesTheTokenAfterACommentTakesNoInput()
        {
            // After the comment, ImportsParser sees x instead of IMPORTS, declines, and Parse
            // returns null instead of throwing.
            Assert.Null(Mib.Parse(new ImportsParser(), "-- no imports\nx OBJECT IDENTIFIER ::= { iso 1 }"));
        }

        [Fact]
        public void TrapAgentCapsAndDoubledQuotesParse()
        {
            // In PRODUCT-RELEASE, four quotes in the verbatim string are two in the MIB text, an
            // escaped quote; the caps OID becomes enterprises.9.1.
            var m = Mib.Parse(Module(@"t TRAP-TYPE ENTERPRISE { enterprises 9 } VARIABLES { x } DESCRIPTION ""d"" ::= 3
caps AGENT-CAPABILITIES PRODUCT-RELEASE ""say """"hi"""""" STATUS current DESCRIPTION ""d""
    SUPPORTS IF-MIB INCLUDES { ifGeneralInformationGroup }
        VARIATION ifAdminStatus SYNTAX INTEGER { up(1), down(2) } DESCRIPTION ""v""
    ::= { enterprises 9 1 }"));

            Assert.IsType<TrapTypeNode>(m.ObjectDefs[0]);
            Assert.Equal("enterprises.9.1", Mib.Validate(m).OidMap.GetOid("caps"));
            // Fed the literal directly, the lexer keeps the outer quotes and reduces each doubled
            // quote inside to a single one.
            using (var lexer = new AsnDot1Lexer(new MemoryStream(Encoding.ASCII.GetBytes("\"say \"\"hi\"\"\""))))
            {
                lexer.Read();
                Assert.Equal("\"say \"hi\"\"", lexer.Token);
            }
        }

        /// <summary>
        /// A full iso chain of named arcs resolves to plain numbers, arcs that name objects already
        /// defined resolve relative to them, and ccitt(0) gives y the OID 0.9.
        /// </summary>
        [Theory]
        [InlineData("x OBJECT IDENTIFIER ::= { iso(1) org(3) dod(6) internet(1) private(4) enterprises(1) 9 }\n" +
                    "y OBJECT IDENTIFIER ::= { iso(1) org(3) dod(6) internet(1) private(4) enterprises(1) 8 }", "x", "1.3.6.1.4.1.9")]
        [InlineData("acme OBJECT IDENTIFIER ::= { enterprises 9999 }\nacmeProducts OBJECT IDENTIFIER ::= { acme 1 }\n" +
                    "w OBJECT IDENTIFIER ::= { acme(9999) acmeProducts(1) 7 }", "w", "enterprises.9999.1.7")]
        [InlineData("x OBJECT IDENTIFIER ::= { joint-iso-ccitt 5 }\ny OBJECT IDENTIFIER ::= { ccitt(0) 9 }", "y", "0.9")]
        public void OidsResolve(string body, string name, string oid)
        {
            Assert.Equal(oid, Mib.Validate(Mib.Parse(Module(body))).OidMap.GetOid(name));
        }

        /// <summary>
        /// Each case gives a name a different number or parent in a second place, or makes two OIDs
        /// depend on each other, and the error must point at the last place the name appears.
        /// </summary>
        [Theory]
        [InlineData("x OBJECT IDENTIFIER ::= { a(1) b(2) c(3) 1 }\ny OBJECT IDENTIFIER ::= { c(3) a(1) 5 }", "a")]
        [InlineData("a OBJECT IDENTIFIER ::= { b 1 2 }\nb OBJECT IDENTIFIER ::= { a 1 }", "b")]
        [InlineData("a OBJECT IDENTIFIER ::= { b 1 }\nx OBJECT IDENTIFIER ::= { a(1) b(2) 3 }", "b")]
        [InlineData("x OBJECT IDENTIFIER ::= { a(1) b(2) 1 }\ny OBJECT IDENTIFIER ::= { c(3) b(2) 5 }", "b")]
        [InlineData("acme OBJECT IDENTIFIER ::= { enterprises 9 }\np OBJECT IDENTIFIER ::= { acme 1 }\n" +
                    "w OBJECT IDENTIFIER ::= { acme(9) p(2) 7 }", "p")]
        [InlineData("X ::= INTEGER\nX ::= OCTET STRING", "X")]
        public void LinkErrorsPointAtTheirName(string body, string token)
        {
            string text = Module(body);
            var ex = Assert.Throws<LinkerException>(() => Mib.Validate(Mib.Parse(text)));

            Assert.Equal(token, ex.Token.String);
            Assert.Equal(text.LastIndexOf(token), ex.Token.Offset);
        }

        /// <summary>
        /// A type that refers back to itself, directly or through another type, is reported at the
        /// start of the definition that closes the cycle, TypeA in the first case and Loop in the
        /// second.
        /// </summary>
        [Theory]
        [InlineData("TypeB ::= TypeA\nTypeA ::= TypeB", "TypeA ::=")]
        [InlineData("Loop ::= Loop", "Loop ::=")]
        public void TypeCyclesAreLinkErrorsAtTheDefinitionThatClosesThem(string body, string definition)
        {
            string text = Module(body);
            var ex = Assert.Throws<LinkerException>(() => Mib.Validate(Mib.Parse(text)));

            Assert.Equal(text.IndexOf(definition), ex.Token.Offset);
        }

        [Fact]
        public void UndefinedNamesAreReported()
        {
            string text = Module("x OBJECT-TYPE SYNTAX FooType MAX-ACCESS read-only STATUS current DESCRIPTION \"a\" ::= { nowhere 1 }");
            // The undefined type and the undefined parent arrive through these events during
            // Validate, so the handlers are attached before it runs.
            var v = new MibValidator();
            Token type = null, obj = null;
            v.UndefinedTypeFound += (o, e) => type = e.Token;
            v.UndefinedObjectFound += (o, e) => obj = e.Token;
            v.Validate(Mib.Parse(text));

            Assert.Equal(text.IndexOf("FooType"), type.Offset);
            Assert.Equal(text.IndexOf("nowhere"), obj.Offset);
        }

        [Fact]
        public void StandardModulesValidate()
        {
            var smi = Mib.Validate(Mib.ParseFile("SNMPv2-SMI.mib"));
            var ifMib = Mib.Validate(Mib.ParseFile("IF-MIB.mib"));

            Assert.Equal("1.3.6.1.2.1", smi.OidMap.GetOid("mib-2"));
            // IF-MIB's OID is given relative to the mib-2 it imports, while SNMPv2-SMI gives mib-2
            // its full numeric form.
            Assert.Equal("mib-2.2.2.1.10", ifMib.OidMap.GetOid("ifInOctets"));
            Assert.Equal("Counter32", ifMib.ObjectToTypeMap["ifInOctets"]);
            Assert.Equal("IfEntry", ifMib.TableOids["ifTable"]);
            Assert.Equal(new[] { "up=1", "down=2", "testing=3" }, ifMib.EnumVals["ifAdminStatus"].Select(x => x.Key + "=" + x.Value));
            Assert.Equal(2, Mib.Validate(Mib.ParseFile("SNMPv2-TC.mib")).EnumVals["TruthValue"]["false"]);
            // Finally, every file in the module folder must parse and validate without throwing.
            foreach (var file in Directory.GetFiles(Mib.Dir))
            {
                Mib.Validate(Mib.ParseFile(file));
            }
        }
    }
}
