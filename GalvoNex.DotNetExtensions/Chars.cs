namespace GalvoNex.DotNetExtensions
{
    public static class Chars
    {
        public const char NonBreakingSpace = (char)160;  // \u00A0
        public static readonly char BOM = (char)0xFEFF;

        /// <summary>
        ///     Tells whether a character may stand inside an identifier: a letter, a digit or '_'.
        /// </summary>
        public static bool IsIdentifierChar(this char ch) => char.IsLetterOrDigit(ch) || ch == '_';
    }
}
