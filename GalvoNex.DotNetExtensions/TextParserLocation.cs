namespace GalvoNex.DotNetExtensions
{
    /// <summary>
    ///     A saved position of a <see cref="TextParser" />, to be restored through <see cref="TextParser.Location" />.
    /// </summary>
    public class TextParserLocation
    {
        /// <summary>Position in the text.</summary>
        public int Pos { get; set; }

        /// <summary>Position in the text where the current line starts.</summary>
        public int LinePos { get; set; }

        /// <summary>Number of the current line, starting with 1.</summary>
        public int LineNumber { get; set; }

        /// <summary>Position in the text where the last read element starts.</summary>
        public int ReadStart { get; set; }
    }
}
