/*
 * Reads structured text token by token with one cursor (pos) that moves forward through the text.
 * lineNumber and linePos move with it, so every error can report a line and a column. Many readers
 * first call SkipWhiteSpace, which also steps over the configured remarks. They then set
 * readStart, gather characters into the shared temp buffer and return a copy of it. The Check and
 * Get members only look ahead, OptionalPassage restores a saved Location when it misses, and every
 * failure goes through Exception, which always throws a ParseException.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
namespace GalvoNex.DotNetExtensions
{
    /// <summary>
    /// Every read changes pos, the line fields and temp, so two parses running at once on one
    /// instance would overwrite each other's state.
    /// </summary>
    public class TextParser
    {

        /// <summary>
        /// This constructor leaves text null, so Text must be assigned before any read. The remark
        /// markers start empty, which turns remark skipping off.
        /// </summary>
        public TextParser()
        {
            lineRemark = "";
            multilineRemarkStart = "";
            multilineRemarkEnd = "";
        }


        public TextParser(string text, string lineRemark = null, string multilineRemarkStart = null,
            string multilineRemarkEnd = null)
        {
            Text = text;
            LineRemark = lineRemark;
            MultilineRemarkStart = multilineRemarkStart;
            MultilineRemarkEnd = multilineRemarkEnd;
        }


        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value.ToNonNullString();
                length = text.Length;
                pos = 0;
                lineNumber = 1;
                linePos = 0;
                readStart = 0;
            }
        }


        public string LineRemark
        {
            get
            {
                return lineRemark;
            }
            set
            {
                // An empty marker disables line remarks, because SkipWhiteSpace checks Length > 0
                // before it tries to match.
                if (value.IsInvisible())
                {
                    lineRemark = "";
                }
                else
                {
                    lineRemark = value;
                }
            }
        }


        public string MultilineRemarkStart
        {
            get
            {
                return multilineRemarkStart;
            }
            set
            {
                // As with LineRemark, storing "" switches multi-line remark detection off.
                if (value.IsInvisible())
                {
                    multilineRemarkStart = "";
                }
                else
                {
                    multilineRemarkStart = value;
                }
            }
        }


        public string MultilineRemarkEnd
        {
            get
            {
                return multilineRemarkEnd;
            }
            set
            {
                // When a start marker is set but this is empty, finding a start marker makes
                // SkipWhiteSpace jump to the end of the text.
                if (value.IsInvisible())
                {
                    multilineRemarkEnd = "";
                }
                else
                {
                    multilineRemarkEnd = value;
                }
            }
        }


        /// <summary>
        /// Used only to decorate error messages, exception Data and ToString; parsing never reads
        /// it.
        /// </summary>
        public string Source { get; set; }


        public bool SkipWhiteSpace()
        {
            readStart = pos;
            while (pos < length)
            {
                // The first-character test filters cheaply before the Substring comparison, and
                // the bounds check keeps Substring inside the text near its end.
                if (lineRemark.Length > 0 && text[pos] == lineRemark[0] &&
                    pos + lineRemark.Length <= length &&
                    text.Substring(pos, lineRemark.Length) == lineRemark)
                {
                    pos += LineRemark.Length;
                    // Stops before the line break instead of consuming it, so the whitespace
                    // branch below counts the newline on the next pass.
                    while (pos < length)
                    {
                        char ch = text[pos];
                        if (ch == '\r' || ch == '\n')
                        {
                            break;
                        }
                        pos++;
                    }
                }
                else if (multilineRemarkStart.Length > 0 && text[pos] == multilineRemarkStart[0] &&
                    pos + multilineRemarkStart.Length <= length &&
                    text.Substring(pos, multilineRemarkStart.Length) == multilineRemarkStart)
                {
                    if (multilineRemarkEnd.Length > 0)
                    {
                        int index = text.IndexOf(multilineRemarkEnd, pos + multilineRemarkStart.Length);
                        if (index == -1)
                        {
                            // A remark with no end marker swallows the rest of the text.
                            pos = length;
                        }
                        else
                        {
                            // Walks up to the end marker one char at a time only so that newlines
                            // inside the remark are counted.
                            while (pos < index)
                            {
                                char ch = text[pos];
                                if (ch == '\n')
                                {
                                    lineNumber++;
                                    linePos = pos + 1;
                                }
                                pos++;
                            }
                            pos += multilineRemarkEnd.Length;
                        }
                    }
                    else
                    {
                        pos = length;
                    }
                }
                else
                {
                    char ch = text[pos];
                    // Any non-whitespace char outside a remark ends the skip, with pos left on
                    // that char.
                    if (!char.IsWhiteSpace(ch))
                    {
                        break;
                    }
                    if (ch == '\n')
                    {
                        lineNumber++;
                        linePos = pos + 1;
                    }
                    pos++;
                }
            }
            return pos < length;
        }


        public bool CheckForChar(char ch)
        {
            return text.Char(pos) == ch;
        }


        public char PeekChar()
        {
            return text.Char(pos);
        }


        /// <summary>
        /// Look-ahead only: true when str occurs exactly at pos under the given comparison. The
        /// length check keeps Substring in range, and an empty str always matches.
        /// </summary>
        public bool CheckForPassage(string str, StringComparison comparison = StringComparison.CurrentCulture)
        {
            return pos + str.Length <= length && string.Equals(text.Substring(pos, str.Length), str, comparison);
        }


        /// <summary>
        /// A required match at the cursor, with no whitespace skipped first. Because pos has not
        /// moved yet, a failure is reported where the passage was expected.
        /// </summary>
        public void Passage(string passage, StringComparison comparison = StringComparison.CurrentCulture)
        {
            readStart = pos;
            if (!CheckForPassage(passage, comparison))
            {
                Exception("Passage \"{0}\" expected", passage);
                return;
            }
            pos += passage.Length;
        }


        /// <summary>
        /// Unlike Symbol, a miss restores the saved Location, so leading whitespace stays
        /// unconsumed and the caller can try another passage from the same spot. On a hit,
        /// readStart is the first char of the passage.
        /// </summary>
        public bool OptionalPassage(string passage, StringComparison comparison = StringComparison.CurrentCulture)
        {
            TextParserLocation previousLocation = Location;
            SkipWhiteSpace();
            if (!CheckForPassage(passage, comparison))
            {
                Location = previousLocation;
                return false;
            }
            readStart = pos;
            pos += passage.Length;
            return true;
        }


        /// <summary>
        /// Pure look-ahead with pos unchanged. It gathers chars from pos up to the first position
        /// where any stop string begins, or to the end. Matching uses ordinal string equality
        /// whatever the culture, and an empty stop string matches at once and gives "". Example: on
        /// "key=value;" with stops "=" and ";" it returns "key".
        /// </summary>
        public string GetPassage(params string[] stopStrings)
        {
            temp.Length = 0;
            for (int i = pos; i < length; i++)
            {
                bool found = false;
                foreach (string stopString in stopStrings)
                {
                    if (i + stopString.Length <= length && text.Substring(i, stopString.Length) == stopString)
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    break;
                }
                char ch = text[i];
                temp.Append(ch);
            }
            return temp.ToString();
        }


        /// <summary>
        /// Consumes chars until a stop string matches at the current position or isStopCharFunc
        /// accepts the char; stop strings are tested first. A stop char is never consumed. A
        /// matched stop string is consumed only when skipStopString is set, and it is never part of
        /// the result. With no match the method reads to the end, counting newlines as it goes.
        /// </summary>
        public string ReadPassage(
            Func<char, bool> isStopCharFunc,
            bool skipStopString = false,
            StringComparison comparison = StringComparison.CurrentCulture,
            params string[] stopStrings)
        {
            readStart = pos;
            temp.Length = 0;
            while (pos < length)
            {
                bool found = false;
                foreach (string stopString in stopStrings)
                {
                    if (CheckForPassage(stopString, comparison))
                    {
                        found = true;
                        if (skipStopString)
                        {
                            // Skipping moves past the terminator: reading "a,b" with stop ","
                            // returns "a" and leaves pos on 'b'.
                            pos += stopString.Length;
                        }
                        break;
                    }
                }
                if (found)
                {
                    break;
                }
                char ch = text[pos];
                if (isStopCharFunc != null && isStopCharFunc(ch))
                {
                    break;
                }
                if (ch == '\n')
                {
                    lineNumber++;
                    linePos = pos + 1;
                }
                temp.Append(ch);
                pos++;
            }
            return temp.ToString();
        }


        /// <summary>
        /// This overload consumes the matched stop string.
        /// </summary>
        public string ReadPassage(params string[] stopStrings)
        {
            return ReadPassage(null, true, StringComparison.CurrentCulture, stopStrings);
        }


        public string ReadPassage(StringComparison comparison, params string[] stopStrings)
        {
            return ReadPassage(null, true, comparison, stopStrings);
        }


        /// <summary>
        /// This overload leaves pos on the stop string, so the caller can still match or inspect
        /// it.
        /// </summary>
        public string ReadPassageUntilStopStrings(params string[] stopStrings)
        {
            return ReadPassage(null, false, StringComparison.CurrentCulture, stopStrings);
        }


        public string ReadPassageUntilStopStrings(StringComparison comparison, params string[] stopStrings)
        {
            return ReadPassage(null, false, comparison, stopStrings);
        }


        /// <summary>
        /// Skips leading whitespace and remarks first, then consumes the stop string along with the
        /// passage.
        /// </summary>
        public string ReadPassageWithoutBlanksAndSkipStop(params string[] stopStrings)
        {
            SkipWhiteSpace();
            return ReadPassage(stopStrings);
        }


        /// <summary>
        /// Skips whitespace and remarks before requiring the symbol, so a mismatch is reported at
        /// the first non-blank char.
        /// </summary>
        public void Symbol(string symbol, StringComparison comparison = StringComparison.CurrentCulture)
        {
            SkipWhiteSpace();
            Passage(symbol, comparison);
        }


        /// <summary>
        /// Reads exactly one char for which char.IsLetter is true and throws at end of input or on
        /// any other char. pos advances only on success.
        /// </summary>
        public char Letter()
        {
            readStart = pos;
            AssertNotAtEnd(Translator.T("Letter expected"));
            if (char.IsLetter(text[pos]))
            {
                char ch = text[pos];
                pos++;
                return ch;
            }
            Exception("Letter expected");
            return '\0';
        }


        /// <summary>
        /// An identifier starts with a letter, consumed by Letter, and continues with chars that
        /// IsIdentifierChar accepts.
        /// </summary>
        public string Identifier()
        {
            SkipWhiteSpace();
            Letter();
            // temp is reset to hold only the letter that Letter just consumed, which now sits at
            // pos - 1.
            temp.Length = 1;
            temp[0] = text[pos - 1];
            while (pos < length)
            {
                char ch = text[pos];
                if (!ch.IsIdentifierChar())
                {
                    break;
                }
                temp.Append(ch);
                pos++;
            }
            return temp.ToString();
        }


        /// <summary>
        /// Works like Identifier but also accepts dots after the first letter, so "System.IO.Path"
        /// comes back whole. Consecutive or trailing dots are kept exactly as they appear.
        /// </summary>
        public string QualifiedIdentifier()
        {
            SkipWhiteSpace();
            Letter();
            temp.Length = 1;
            temp[0] = text[pos - 1];
            while (pos < length)
            {
                char ch = text[pos];
                if (!ch.IsIdentifierChar() && ch != '.')
                {
                    break;
                }
                temp.Append(ch);
                pos++;
            }
            return temp.ToString();
        }


        /// <summary>
        /// Reads a type name that may be generic or nullable and returns its source text, trimmed
        /// at the end, instead of rebuilding it. After the qualified name, a "?" ends the name.
        /// Otherwise a "&lt;" starts a comma-separated list of type arguments, each read
        /// recursively and closed by "&gt;". Example: "Dictionary&lt;string, List&lt;int&gt;&gt;"
        /// recurses for each argument and returns the text as written, inner spaces included.
        /// </summary>
        public string TypeName()
        {
            SkipWhiteSpace();
            int assertionStart = pos;
            QualifiedIdentifier();
            if (
                !OptionalPassage("?") &&
                OptionalPassage("<"))
            {
                do
                {
                    SkipWhiteSpace();
                    TypeName();
                } while (OptionalPassage(","));
                Symbol(">");
            }
            return text.Substring(assertionStart, pos - assertionStart).TrimEnd();
        }


        /// <summary>
        /// Reads a double-quoted string with backslash escapes, or the word null, which returns
        /// null. \n, \r and \t are translated, and any other escaped char is taken literally, so \"
        /// gives a quote and \\ a backslash.
        /// </summary>
        public string String()
        {
            SkipWhiteSpace();
            // null counts only as a whole word: the end of the text or whitespace must follow it.
            if (CheckForWord("null"))
            {
                readStart = pos;
                pos += 4;
                return null;
            }
            Passage("\"");
            temp.Length = 0;
            while (true)
            {
                if (pos >= length)
                {
                    // readStart still points at the opening quote, because Passage set it there.
                    // The Pos setter recomputes the line, so the error is reported at the quote
                    // and not at the end.
                    Pos = readStart;
                    Exception("String not closed");
                }
                char ch = text[pos];
                if (ch == '"')
                {
                    pos++;
                    break;
                }
                if (ch == '\\')
                {
                    pos++;
                    AssertNotAtEnd(Translator.T("Escape without following char"));
                    ch = text[pos];
                    switch (ch)
                    {
                        case 'n':
                            ch = '\n';
                            break;
                        case 'r':
                            ch = '\r';
                            break;
                        case 't':
                            ch = '\t';
                            break;
                    }
                }
                else if (ch == '\n')
                {
                    // Raw line breaks inside the quotes are kept in the value and counted.
                    lineNumber++;
                    linePos = pos + 1;
                }
                temp.Append(ch);
                pos++;
            }
            return temp.ToString();
        }


        public char CChar()
        {
            SkipWhiteSpace();
            Passage("'");
            char ch;
            if (CheckForChar('\\'))
            {
                pos++;
                if (CheckForChar('x'))
                {
                    pos++;
                    // The number of hex digits is not limited. Convert.ToInt32 throws
                    // FormatException on non-hex text and Convert.ToChar throws OverflowException
                    // above char.MaxValue; neither is wrapped in a ParseException.
                    ch = Convert.ToChar(Convert.ToInt32(ReadPassageUntilStopStrings("'"), 16));
                }
                else if (CheckForChar('u'))
                {
                    pos++;
                    ch = Convert.ToChar(Convert.ToInt32(ReadPassageUntilStopStrings("'"), 16));
                }
                else
                {
                    ch = ReadChar();
                    switch (ch)
                    {
                        case '0':
                            ch = '\0';
                            break;
                        case 'r':
                            ch = '\r';
                            break;
                        case 'n':
                            ch = '\n';
                            break;
                    }
                }
            }
            else
            {
                ch = ReadChar();
            }
            Passage("'");
            return ch;
        }


        /// <summary>
        /// Reads a double-quoted string without backslash escapes, where a doubled quote stands for
        /// one quote: "a""b" gives a"b. The word null returns null, as in String.
        /// </summary>
        public string UnescapedString()
        {
            SkipWhiteSpace();
            if (CheckForWord("null", StringComparison.CurrentCulture, null))
            {
                readStart = pos;
                pos += 4;
                return null;
            }
            Passage("\"");
            temp.Length = 0;
            while (true)
            {
                if (pos >= length)
                {
                    Pos = readStart;
                    Exception("Unescaped string not closed");
                }
                char ch = text[pos];
                if (ch == '"')
                {
                    // After a quote, a second quote is appended as a literal quote below. Anything
                    // else, or the end of the text, closes the string.
                    pos++;
                    if (pos == length)
                    {
                        break;
                    }
                    ch = text[pos];
                    if (ch != '"')
                    {
                        break;
                    }
                }
                else if (ch == '\n')
                {
                    lineNumber++;
                    linePos = pos + 1;
                }
                temp.Append(ch);
                pos++;
            }
            return temp.ToString();
        }


        /// <summary>
        /// Reads a command-line style argument in one of two forms. A quoted string uses doubled
        /// quotes as in UnescapedString, and trailing whitespace is skipped after it. A bare value
        /// runs to the next whitespace or the end. Example: on "my file.txt" next it returns my
        /// file.txt and leaves pos on "next".
        /// </summary>
        public string DosString()
        {
            SkipWhiteSpace();
            readStart = pos;
            if (OptionalPassage("\""))
            {
                temp.Length = 0;
                while (true)
                {
                    if (pos >= length)
                    {
                        // OptionalPassage left readStart on the opening quote, so an unclosed
                        // string is reported there.
                        Pos = readStart;
                        Exception("DOS string not closed");
                    }
                    char ch = text[pos];
                    if (ch == '"')
                    {
                        pos++;
                        if (pos == length)
                        {
                            break;
                        }
                        ch = text[pos];
                        if (ch != '"')
                        {
                            SkipWhiteSpace();
                            break;
                        }
                    }
                    else if (ch == '\n')
                    {
                        lineNumber++;
                        linePos = pos + 1;
                    }
                    temp.Append(ch);
                    pos++;
                }
                return temp.ToString();
            }
            temp.Length = 0;
            while (pos < length)
            {
                char ch = text[pos];
                if (char.IsWhiteSpace(ch))
                {
                    break;
                }
                temp.Append(ch);
                pos++;
            }
            return temp.ToString();
        }


        /// <summary>
        /// Reads one CSV field, either quoted with doubled quotes as in DosString, or unquoted up
        /// to the delimiter or the end with trailing whitespace trimmed. The delimiter is never
        /// consumed, so the caller must match it before the next field. Example with ';': on " abc
        /// ;def" the field is "abc" and pos stays on ';'.
        /// </summary>
        public string CsvString(char delimiter = ';')
        {
            SkipWhiteSpace();
            readStart = pos;
            if (OptionalPassage("\""))
            {
                temp.Length = 0;
                while (true)
                {
                    if (pos >= length)
                    {
                        Pos = readStart;
                        Exception("CSV string not closed");
                    }
                    char ch = text[pos];
                    if (ch == '"')
                    {
                        pos++;
                        if (pos == length)
                        {
                            break;
                        }
                        ch = text[pos];
                        if (ch != '"')
                        {
                            SkipWhiteSpace();
                            break;
                        }
                    }
                    else if (ch == '\n')
                    {
                        lineNumber++;
                        linePos = pos + 1;
                    }
                    temp.Append(ch);
                    pos++;
                }
                return temp.ToString();
            }
            // An unquoted field runs across line breaks until the delimiter or the end, counting
            // the lines it passes.
            temp.Length = 0;
            while (pos < length)
            {
                char ch = text[pos];
                if (ch == delimiter)
                {
                    break;
                }
                if (ch == '\n')
                {
                    lineNumber++;
                    linePos = pos + 1;
                }
                temp.Append(ch);
                pos++;
            }
            return temp.ToString().TrimEnd();
        }


        /// <summary>
        /// Reads a single-quoted SQL literal in which two single quotes stand for one: 'it''s'
        /// gives it's. No null keyword is recognised here, and an unclosed literal is reported at
        /// its opening quote.
        /// </summary>
        public string SqlString()
        {
            SkipWhiteSpace();
            int assertionStart = pos;
            Passage("'");
            temp.Length = 0;
            while (true)
            {
                if (pos >= length)
                {
                    Pos = assertionStart;
                    Exception("SQL string not closed");
                }
                char ch = text[pos];
                if (ch == '\'')
                {
                    pos++;
                    if (pos == length)
                    {
                        break;
                    }
                    ch = text[pos];
                    if (ch != '\'')
                    {
                        break;
                    }
                }
                else if (ch == '\n')
                {
                    lineNumber++;
                    linePos = pos + 1;
                }
                temp.Append(ch);
                pos++;
            }
            return temp.ToString();
        }


        /// <summary>
        /// Reads an attribute value in one of three forms: single-quoted, double-quoted or
        /// unquoted. Quoted forms have no escapes, and the first matching quote closes them. With
        /// decode, entities are resolved afterwards by WebUtility.HtmlDecode, so &amp;amp; becomes
        /// &amp;.
        /// </summary>
        public string HtmlAttributeValue(bool decode = false)
        {
            SkipWhiteSpace();
            int assertionStart = pos;
            if (OptionalPassage("'"))
            {
                temp.Length = 0;
                while (true)
                {
                    if (pos >= length)
                    {
                        Pos = assertionStart;
                        Exception("HTML attribute value not closed");
                    }
                    char ch = text[pos];
                    if (ch == '\'')
                    {
                        pos++;
                        break;
                    }
                    if (ch == '\n')
                    {
                        lineNumber++;
                        linePos = pos + 1;
                    }
                    temp.Append(ch);
                    pos++;
                }
            }
            else if (OptionalPassage("\""))
            {
                temp.Length = 0;
                while (true)
                {
                    if (pos >= length)
                    {
                        Pos = assertionStart;
                        Exception("HTML attribute value not closed");
                    }
                    char ch = text[pos];
                    if (ch == '"')
                    {
                        pos++;
                        break;
                    }
                    if (ch == '\n')
                    {
                        lineNumber++;
                        linePos = pos + 1;
                    }
                    temp.Append(ch);
                    pos++;
                }
            }
            else
            {
                // An unquoted value ends at whitespace or at any of " ' = > < `. One of these
                // chars must follow it, because reaching the end of the text throws. Example: on
                // "a.html>" it returns a.html with pos on '>'.
                assertionStart = pos;
                temp.Length = 0;
                while (true)
                {
                    if (pos >= length)
                    {
                        Pos = assertionStart;
                        Exception("HTML attribute value not closed");
                    }
                    char ch = text[pos];
                    if (char.IsWhiteSpace(ch) || "\"'=><`".Contains(ch))
                    {
                        break;
                    }
                    if (ch == '\n')
                    {
                        lineNumber++;
                        linePos = pos + 1;
                    }
                    temp.Append(ch);
                    pos++;
                }
            }
            if (decode)
            {
                return WebUtility.HtmlDecode(temp.ToString());
            }
            return temp.ToString();
        }


        /// <summary>
        /// Returns the char at pos and advances. At the end it returns '\0' without moving and
        /// never throws, so callers that need a real char must check first.
        /// </summary>
        public char ReadChar()
        {
            readStart = pos;
            char ch;
            if (pos < length)
            {
                ch = text[pos];
                pos++;
            }
            else
            {
                ch = '\0';
            }
            return ch;
        }


        /// <summary>
        /// Gathers every '+', '-' and digit in a row before parsing. A malformed run such as "12-3"
        /// is therefore read whole and rejected instead of being split into 12 and -3. int.TryParse
        /// uses the current culture, and overflow such as "3000000000" also fails. On failure pos
        /// goes back to the start of the run.
        /// </summary>
        public int Int()
        {
            SkipWhiteSpace();
            readStart = pos;
            temp.Length = 0;
            while (pos < length)
            {
                char ch = text[pos];
                if (!(ch == '+' || ch == '-' || (ch >= '0' && ch <= '9')))
                {
                    break;
                }
                temp.Append(ch);
                pos++;
            }
            if (!int.TryParse(temp.ToString(), out int result))
            {
                Pos = readStart;
                Exception("Valid 'int' expected");
            }
            return result;
        }


        /// <summary>
        /// Follows the same scheme as Int, with the long range.
        /// </summary>
        public long Long()
        {
            SkipWhiteSpace();
            readStart = pos;
            temp.Length = 0;
            while (pos < length)
            {
                char ch = text[pos];
                if (!(ch == '+' || ch == '-' || (ch >= '0' && ch <= '9')))
                {
                    break;
                }
                temp.Append(ch);
                pos++;
            }
            if (!long.TryParse(temp.ToString(), out long result))
            {
                Pos = readStart;
                Exception("Valid 'long' expected");
            }
            return result;
        }


        /// <summary>
        /// Gathers a number in invariant (US) notation, where ' is a digit group separator and is
        /// dropped, so "1'234.5" reads as 1234.5. A sign is allowed only at the start or right
        /// after an exponent marker, and e or E is refused as the first char. Example: "1.5e-3x"
        /// gathers "1.5e-3", stops at x and returns 0.0015.
        /// </summary>
        public decimal Decimal()
        {
            SkipWhiteSpace();
            readStart = pos;
            temp.Length = 0;
            bool numberStart = true;
            while (pos < length)
            {
                char ch = text[pos];
                bool ok = true;
                switch (ch)
                {
                    case '+':
                    case '-':
                        if (!numberStart)
                        {
                            ok = false;
                        }
                        break;
                    case '\'':
                    case '.':
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                        numberStart = false;
                        break;
                    case 'E':
                    case 'e':
                        if (temp.Length == 0)
                        {
                            ok = false;
                        }
                        numberStart = true;
                        break;
                    default:
                        ok = false;
                        break;
                }
                if (!ok)
                {
                    break;
                }
                if (ch != '\'')
                {
                    temp.Append(ch);
                }
                pos++;
            }
            // A trailing ' is handed back to the text, so for "12'" the result is 12 and pos ends
            // on the quote.
            if (pos > readStart)
            {
                char ch = text[pos - 1];
                if (ch == '\'')
                {
                    pos--;
                }
            }
            if (!decimal.TryParse(temp.ToString(), System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowExponent, System.Globalization.CultureInfo.InvariantCulture, out decimal result))
            {
                Pos = readStart;
                Exception("Valid US 'Decimal' expected");
            }
            return result;
        }


        /// <summary>
        /// Gathers chars with the same loop as Decimal and parses them as an invariant double, so
        /// "1e3" gives 1000.
        /// </summary>
        public double Double()
        {
            SkipWhiteSpace();
            readStart = pos;
            temp.Length = 0;
            bool numberStart = true;
            while (pos < length)
            {
                char ch = text[pos];
                bool ok = true;
                switch (ch)
                {
                    case '+':
                    case '-':
                        if (!numberStart)
                        {
                            ok = false;
                        }
                        break;
                    case '\'':
                    case '.':
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                        numberStart = false;
                        break;
                    case 'E':
                    case 'e':
                        if (temp.Length == 0)
                        {
                            ok = false;
                        }
                        numberStart = true;
                        break;
                    default:
                        ok = false;
                        break;
                }
                if (!ok)
                {
                    break;
                }
                if (ch != '\'')
                {
                    temp.Append(ch);
                }
                pos++;
            }
            if (!double.TryParse(temp.ToString(), System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowExponent, System.Globalization.CultureInfo.InvariantCulture, out double result))
            {
                Pos = readStart;
                Exception("Valid US 'Double' expected");
            }
            return result;
        }


        /// <summary>
        /// Reads binary digits into a decimal and skips the first char of the current culture's
        /// number group separator. For example, "101" goes 0 → 1 → 2 → 5. The first other char ends
        /// the number, and at least one digit is required.
        /// </summary>
        public decimal Binary()
        {
            SkipWhiteSpace();
            readStart = pos;
            decimal result = 0;
            bool found = false;
            while (!IsAtEnd)
            {
                char ch = ReadChar();
                if (ch == System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator[0])
                {
                    continue;
                }
                if (ch != '0' && ch != '1')
                {
                    // ReadChar has already moved past the non-digit, so stepping back leaves it
                    // unread for the caller.
                    pos--;
                    break;
                }
                found = true;
                result = 2 * result;
                if (ch == '1')
                {
                    result++;
                }
            }
            if (!found)
            {
                Pos = readStart;
                Exception("Valid binary number expected");
            }
            return result;
        }


        /// <summary>
        /// Reads hexadecimal digits in either case, with the same separator skipping and step-back
        /// as Binary: "1F" gives 16·1 + 15 = 31.
        /// </summary>
        public decimal Hex()
        {
            SkipWhiteSpace();
            readStart = pos;
            decimal result = 0;
            bool found = false;
            while (!IsAtEnd)
            {
                // Upper-casing lets a to f be handled by the 'A'..'F' range below.
                char ch = char.ToUpper(ReadChar());
                if (ch == System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator[0])
                {
                    continue;
                }
                if (ch >= '0' && ch <= '9')
                {
                    found = true;
                    result = 16 * result + ch - '0';
                    continue;
                }
                if (ch < 'A' || ch > 'F')
                {
                    pos--;
                    break;
                }
                found = true;
                result = 16 * result + 10 + ch - 'A';
            }
            if (!found)
            {
                Pos = readStart;
                Exception("Valid hex number expected");
            }
            return result;
        }


        /// <summary>
        /// Look-ahead only: true when word is at pos and is followed by the end of the text or by a
        /// char that isStopCharFunc accepts (whitespace by default). Example: "null" matches in
        /// "null x" but not in "nullable".
        /// </summary>
        public bool CheckForWord(string word,
            StringComparison comparison = StringComparison.CurrentCulture, Func<char, bool> isStopCharFunc = null)
        {
            if (isStopCharFunc == null)
            {
                isStopCharFunc = char.IsWhiteSpace;
            }
            if (!CheckForPassage(word, comparison))
            {
                return false;
            }
            int nextPos = pos + word.Length;
            if (nextPos < length && !isStopCharFunc(text[nextPos]))
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Looks ahead for a sequence of words. Each word is read with ReadWord and compared, then
        /// the stop chars between words are skipped. Pos is restored in every outcome, so only the
        /// answer comes back. isStopCharFunc must be given, because the skipping loop calls it
        /// directly. Example with whitespace stops: "order  by x" matches "order", "by".
        /// </summary>
        public bool CheckForWords(StringComparison comparison, Func<char, bool> isStopCharFunc, params string[] words)
        {
            Assertions.Assert(words.Length > 0, "At least 1 word specified");
            int startPos = Pos;
            for (int i = 0; i < words.Length; i++)
            {
                if (IsAtEnd)
                {
                    Pos = startPos;
                    return false;
                }
                if (!string.Equals(ReadWord(isStopCharFunc), words[i], comparison))
                {
                    Pos = startPos;
                    return false;
                }
                while (pos < length && isStopCharFunc(text[pos]))
                {
                    pos++;
                }
            }
            Pos = startPos;
            return true;
        }


        /// <summary>
        /// Consumes chars up to the first stop char (whitespace by default) without skipping
        /// leading ones. If pos is already on a stop char, the result is empty and pos does not
        /// move.
        /// </summary>
        public string ReadWord(Func<char, bool> isStopCharFunc = null)
        {
            if (isStopCharFunc == null)
            {
                isStopCharFunc = char.IsWhiteSpace;
            }
            readStart = pos;
            temp.Length = 0;
            while (pos < length)
            {
                char ch = text[pos];
                if (isStopCharFunc(ch))
                {
                    break;
                }
                temp.Append(ch);
                pos++;
            }
            return temp.ToString();
        }


        /// <summary>
        /// Works like Passage but also requires the word to end at a stop char or at the end of the
        /// text. That failure is raised with pos already past the word: Word("in") on "int" throws
        /// at 't'.
        /// </summary>
        public void Word(string word, StringComparison comparison = StringComparison.CurrentCulture,
            Func<char, bool> isStopCharFunc = null)
        {
            if (isStopCharFunc == null)
            {
                isStopCharFunc = char.IsWhiteSpace;
            }
            Passage(word, comparison);
            if (pos != length && !isStopCharFunc(text[pos]))
            {
                Exception("Word \"{0}\" expected", word);
            }
        }


        /// <summary>
        /// Look-ahead counterpart of ReadWord: it gives the same result and leaves pos unchanged.
        /// </summary>
        public string GetWord(Func<char, bool> isStopCharFunc = null)
        {
            if (isStopCharFunc == null)
            {
                isStopCharFunc = char.IsWhiteSpace;
            }
            temp.Length = 0;
            for (int i = pos; i < length; i++)
            {
                char ch = text[i];
                if (isStopCharFunc(ch))
                {
                    break;
                }
                temp.Append(ch);
            }
            return temp.ToString();
        }


        /// <summary>
        /// Leading whitespace and remarks are skipped even when the word does not match, unlike
        /// OptionalPassage, which restores them.
        /// </summary>
        public bool OptionalWord(string word, StringComparison comparison = StringComparison.CurrentCulture,
            Func<char, bool> isStopCharFunc = null)
        {
            SkipWhiteSpace();
            if (!CheckForWord(word, comparison, isStopCharFunc))
            {
                return false;
            }
            readStart = pos;
            pos += word.Length;
            return true;
        }


        public bool OptionalIdentifier(string identifier, StringComparison comparison = StringComparison.CurrentCulture)
        {
            // The match must be followed by the end of the text or by a char that IsIdentifierChar
            // rejects.
            return OptionalWord(identifier, comparison, ch => !ch.IsIdentifierChar());
        }


        /// <summary>
        /// Reads to the end of the current line without consuming the \r or \n, so the next
        /// SkipWhiteSpace counts that line break.
        /// </summary>
        public string ReadRestOfLine()
        {
            readStart = pos;
            temp.Length = 0;
            while (pos < length)
            {
                char ch = text[pos];
                if (ch == '\r' || ch == '\n')
                {
                    break;
                }
                temp.Append(ch);
                pos++;
            }
            return temp.ToString();
        }


        /// <summary>
        /// Throws, with the given message or a default translated one, when no char is left.
        /// </summary>
        public void AssertNotAtEnd(string message = null)
        {
            if (pos >= length)
            {
                if (message == null)
                {
                    message = Translator.T("Unexpected end of input");
                }
                Exception(message);
            }
        }


        /// <summary>
        /// Any leftover char, whitespace included, raises the error.
        /// </summary>
        public void AssertAtEnd(string message = null)
        {
            if (pos < length)
            {
                if (message == null)
                {
                    message = Translator.T("Expected end of input");
                }
                Exception(message);
            }
        }


        /// <summary>
        /// Formats text with its arguments through Translator.T, appends the source name when one
        /// is set and throws a ParseException at the current pos, line and column; it never
        /// returns.
        /// </summary>
        public void Exception(string text, params object[] arguments)
        {
            text = Translator.T(text, arguments);
            if (Source.IsVisible())
            {
                text += Translator.T(" (Source: {0})", Source);
            }
            // this.text is needed here because the parameter named text hides the field.
            ParseException ex = new ParseException(this.text, pos, lineNumber, ColumnNumber, text);
            if (Source.IsVisible())
            {
                ex.Data.Add("Source", Source);
            }
            throw ex;
        }


        /// <summary>
        /// Takes a message that is already translated. The text is passed on as it is, and the
        /// arguments go to ParseException unformatted.
        /// </summary>
        public void ExceptionU(string translatedText, params Argument[] arguments)
        {
            if (Source.IsVisible())
            {
                translatedText += Translator.T(" (Source: {0})", Source);
            }
            ParseException ex = new ParseException(text, pos, lineNumber, ColumnNumber, translatedText, arguments);
            if (Source.IsVisible())
            {
                ex.Data.Add("Source", Source);
            }
            throw ex;
        }


        /// <summary>
        /// Wraps a caught exception with the current position so the original cause is kept. The
        /// Source note becomes the message text.
        /// </summary>
        public void Exception(Exception ex, params Argument[] arguments)
        {
            string addText = "";
            if (Source.IsVisible())
            {
                addText = Translator.T("Source: {0}", Source);
            }
            ParseException parseException = new ParseException(text, pos, lineNumber, ColumnNumber, addText, ex, arguments);
            if (Source.IsVisible())
            {
                parseException.Data.Add("Source", Source);
            }
            throw parseException;
        }


        public int Pos
        {
            get
            {
                return pos;
            }
            set
            {
                if (value != pos)
                {
                    pos = value;
                    linePos = pos;
                    while (linePos > 0 && text[linePos - 1] != '\n')
                    {
                        linePos--;
                    }
                    lineNumber = 1;
                    if (linePos > 0)
                    {
                        for (int i = 0; i < linePos; i++)
                        {
                            if (text[i] == '\n')
                            {
                                lineNumber++;
                            }
                        }
                    }
                    readStart = pos;
                }
            }
        }


        public int Length
        {
            get
            {
                return length;
            }
        }


        /// <summary>
        /// A '\0' returned by text.Char(pos) counts as the end; PeekChar and CheckForChar read
        /// through the same accessor.
        /// </summary>
        public bool IsAtEnd
        {
            get
            {
                return text.Char(pos) == '\0';
            }
        }


        /// <summary>
        /// Peeks past whitespace and remarks, then restores the full Location, so calling it leaves
        /// the cursor unchanged.
        /// </summary>
        public bool IsAtEndIgnoringWhitespace
        {
            get
            {
                TextParserLocation textParserLocation = Location;
                SkipWhiteSpace();
                bool isAtEnd = IsAtEnd;
                Location = textParserLocation;
                return isAtEnd;
            }
        }


        /// <summary>
        /// A snapshot of the four cursor fields. Assigning one back restores all of them without
        /// the scan the Pos setter does, and without checking that they belong to the current text.
        /// </summary>
        public TextParserLocation Location
        {
            get
            {
                return new TextParserLocation
                {
                    Pos = pos,
                    LinePos = linePos,
                    LineNumber = lineNumber,
                    ReadStart = readStart
                };
            }
            set
            {
                pos = value.Pos;
                linePos = value.LinePos;
                lineNumber = value.LineNumber;
                readStart = value.ReadStart;
            }
        }


        /// <summary>
        /// Setting this changes only the reported line; linePos, and so the column, stay as they
        /// were.
        /// </summary>
        public int LineNumber
        {
            get
            {
                return lineNumber;
            }
            set
            {
                lineNumber = value;
            }
        }


        /// <summary>
        /// Zero-based: the first char of a line is column 0.
        /// </summary>
        public int ColumnNumber
        {
            get
            {
                return pos - linePos;
            }
        }


        /// <summary>
        /// Start of the most recently read token; readers that fail rewind to it.
        /// </summary>
        public int ReadStart
        {
            get
            {
                return readStart;
            }
        }


        /// <summary>
        /// Text of the line that contains pos, without its line break. It reuses the temp buffer.
        /// </summary>
        public string CurrentLine
        {
            get
            {
                temp.Length = 0;
                for (int i = linePos; i < length; i++)
                {
                    char ch = text[i];
                    if (ch == '\r' || ch == '\n')
                    {
                        break;
                    }
                    temp.Append(ch);
                }
                return temp.ToString();
            }
        }


        /// <summary>
        /// Inserts "--&gt;" at the column, so line "foo bar" at column 4 becomes "foo --&gt;bar".
        /// </summary>
        public override string ToString()
        {
            string name = Source.IsVisible() ? Source : "TextParser";
            string markedLine = CurrentLine.Insert(ColumnNumber, "-->");
            return name + Translator.T(" Ln {0} Col {1}: {2}", LineNumber, ColumnNumber, markedLine);
        }


        /// <summary>
        /// Input being parsed; null until Text is assigned.
        /// </summary>
        private string text;


        private string lineRemark;


        private string multilineRemarkStart;


        private string multilineRemarkEnd;


        /// <summary>
        /// Index of the next unread char; it equals length at the end.
        /// </summary>
        private int pos;


        /// <summary>
        /// Cached text.Length, refreshed only by the Text setter.
        /// </summary>
        private int length;


        /// <summary>
        /// 1-based line number of pos.
        /// </summary>
        private int lineNumber;


        /// <summary>
        /// Index of the first char of the line pos is on; ColumnNumber is pos minus this value.
        /// </summary>
        private int linePos;


        private int readStart;


        /// <summary>
        /// Scratch buffer shared by all readers. Each reader clears it first and returns a new
        /// string from ToString, so returned results do not change when the buffer is reused.
        /// </summary>
        private readonly StringBuilder temp = new StringBuilder();
    }
}
