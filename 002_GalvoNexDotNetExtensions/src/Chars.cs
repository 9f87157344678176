namespace GalvoNex.DotNetExtensions
{
    public static class Chars
    {
        public const char NonBreakingSpace = (char)160;  // \u00A0
        public static readonly char BOM = (char)0xFEFF;
    }
}
