namespace ValteMex.MibCompiler
{
    /// <summary>
    /// Represents the valid base types of the ASN.1 grammar
    /// </summary>
    public enum BaseTypeEnum
    {
        /// <summary>
        /// Unknown type
        /// </summary>
        Unknown         =   0,

        /// <summary>
        /// Sequence type
        /// </summary>
        SEQUENCE        =   0x30,

        /// <summary>
        /// SEQUENCE OF Type
        /// </summary>
        SEQUENCE_OF     =   0x30,

        /// <summary>
        /// INTEGER type
        /// </summary>
        INTEGER         =   2,

        /// <summary>
        /// ENUMERATED type
        /// </summary>
        ENUMERATED      =   2,

        /// <summary>
        /// OCTET STRING type
        /// </summary>
        OCTET_STRING    =   4,

        /// <summary>
        /// OBJECT IDENTIFIER type
        /// </summary>
        OBJECT_IDENTIFIER =  6,

        /// <summary>
        /// NULL type
        /// </summary>
        NULL            =   5,

        /// <summary>
        /// IpAddress Application Type
        /// </summary>
        IpAddress       =   0x40,

        /// <summary>
        /// NetworkAddress Application Type
        /// </summary>
        NetworkAddress  =   0x40,

        /// <summary>
        /// Counter Application Type
        /// </summary>
        Counter         =   0x41,

        /// <summary>
        /// Gauge Application Type
        /// </summary>
        Gauge           =   0x42,

        /// <summary>
        /// TimeTicks Application Type
        /// </summary>
        TimeTicks       =   0x43,

        /// <summary>
        /// Opaque Application Type
        /// </summary>
        Opaque          =   0x44,

        /// <summary>
        /// Integer32 is syntactically a INTEGER type
        /// </summary>
        Integer32       =   2,

        /// <summary>
        /// Counter32 is syntactically a Counter application type
        /// </summary>
        Counter32       =   0x41,

        /// <summary>
        /// Gauge32 is syntactically a Gauge application type
        /// </summary>
        Gauge32         =   0x42,

        /// <summary>
        /// Unsigned32 is syntactically a Gauge32
        /// </summary>
        Unsigned32      =   0x42,

        /// <summary>
        /// Counter64 is 70(10) or 0x46
        /// </summary>
        Counter64       =   0x46
    }

    /// <summary>
    /// This enum consolidates the possible lexemes in order for the
    /// ASN.1 parser generator to function.
    /// </summary>
    public enum LexemeType
    {
        /// <summary>
        /// An unknown Lexeme type
        /// </summary>
        Unknown             =   0,
        /// <summary>
        /// The binary string representation
        /// </summary>
        BString             =   0x001,
        /// <summary>
        /// Comments in the MIB file
        /// </summary>
        Comment             =   0x002,
        /// <summary>
        /// A string literal
        /// </summary>
        CString             =   0x003,
        /// <summary>
        /// An hexadecimal string
        /// </summary>
        HString             =   0x004,
        /// <summary>
        /// An identifier type (as in contrast to typereference)
        /// </summary>
        Identifier          =   0x005,
        /// <summary>
        /// A literal number
        /// </summary>
        Number              =   0x006,
        /// <summary>
        /// A type reference
        /// </summary>
        TypeReference       =   0x007,
        /// <summary>
        /// A module reference
        /// </summary>
        ModuleReference     =   0x007,
        /// <summary>
        /// A symbol meaning "is defined as"
        /// </summary>
        DefinedAsSymbol     =   0x008,
        /// <summary>
        /// A left curly brace
        /// </summary>
        LeftCurlyBrace      =   0x009,
        /// <summary>
        /// A right curly brace
        /// </summary>
        RightCurlyBrace     =   0x00A,
        /// <summary>
        /// A comma
        /// </summary>
        Comma               =   0x00B,
        /// <summary>
        /// A vertical bar
        /// </summary>
        VerticalBar         =   0x00C,
        /// <summary>
        /// A left parenthesis
        /// </summary>
        LeftParen           =   0x00D,
        /// <summary>
        /// A right parenthesis
        /// </summary>
        RightParen          =   0x00E,
        /// <summary>
        /// A semicolon (;)
        /// </summary>
        Semicolon           =   0x00F,
        /// <summary>
        /// A left square bracket
        /// </summary>
        LeftSquareBracket   =   0x010,
        /// <summary>
        /// A right square bracket
        /// </summary>
        RightSquareBracket  =   0x011,
        /// <summary>
        /// A colon symbol (:)
        /// </summary>
        Colon               =   0x012,
        /// <summary>
        /// An equals sign (=)
        /// </summary>
        Equals              =   0x013,
        /// <summary>
        /// A dot (.) symbol
        /// </summary>
        Dot                 =   0x015,
        /// <summary>
        /// A left angle bracket(&lt;)
        /// </summary>
        LeftAngleBracket    =   0x016,
        /// <summary>
        /// A right angle bracket (&gt;)
        /// </summary>
        RightAngleBracket   =   0x017,
        /// <summary>
        /// The (-) symbol
        /// </summary>
        Hyphen              =   0x018,
        /// <summary>
        /// The ^ symbol
        /// </summary>
        Caret               =   0x019,
        /// <summary>
        /// Word
        /// </summary>
        Word                =   0x107
    }

    /// <summary>
    /// MibAccess enumeration
    /// </summary>
    public enum MibAccess
    {

        /// <summary>
        /// Not accessible
        /// </summary>
        NotAccessible       =   4,
        /// <summary>
        /// Accessible for notifications
        /// </summary>
        AccessibleForNotify =   5,
        /// <summary>
        /// Read only access
        /// </summary>
        ReadOnly            =   1,
        /// <summary>
        /// Can read or write
        /// </summary>
        ReadWrite           =   2,
        /// <summary>
        /// Write only access
        /// </summary>
        WriteOnly           =   3,
        /// <summary>
        /// Read + create
        /// </summary>
        ReadCreate          =   6
    }
}
