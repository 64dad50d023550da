/*
 * Sets up the generic list helper for brace-delimited, comma-separated lists such as "{ a, b }",
 * where both braces are required and consumed, and each missing token gets its own message.
 */
namespace ValteMex.MibCompiler
{
    sealed class CurlyCommaListParserHelper : ListParserHelper
    {
        public CurlyCommaListParserHelper()
        {
            this.EndUserText = ErrorMessages.Gen_Expected_RightCurly;
            // AllowEmptyList is not set here, so it stays false and "{ }" hands the right brace to
            // the item handler.
            this.IsEnd = x => x.LexedType == LexemeType.RightCurlyBrace;
            this.IsSeparator = x => x.LexedType == LexemeType.Comma;
            this.IsStart = x => x.LexedType == LexemeType.LeftCurlyBrace;
            this.ParseEnd = true;
            this.ParseStart = true;
            this.StartUserText = ErrorMessages.Gen_Expected_LeftCurly;
            this.SeparatorOrEndUserText = ErrorMessages.Gen_Expected_CommaOrRightCurly;
        }
    }
}
