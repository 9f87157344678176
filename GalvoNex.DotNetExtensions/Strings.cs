using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Linq;

namespace GalvoNex.DotNetExtensions
{
  internal static partial class Strings
  {
    private enum CharGroup { Lower, Upper, Digit, Else }


    public static bool IsNumeric(this string text)
    {
      if (text == null || text.Length == 0)
        return false;

      for (int i = 0; i < text.Length; i++)
        if (!char.IsDigit(text[i]))
          return false;

      return true;
    }


    public static bool IsAlphaNumeric(this string text)
    {
      if (IsInvisible(text))
        return false;

      bool ok = true;
      for (int i = 0; i < text.Length; i++)
      {
        var c = text[i];
        ok = (c >= '0' && c <= '9' || c >= 'A' && c <= 'Z' || c >= 'a' && c <= 'z' || c == ' ');
        if (!ok)
          break;
      }

      return ok;
    }


    public static bool IsAlpha(this string text)
    {
      bool ok = true;
      if (text != null)
      {
        for (int i = 0; i < text.Length; i++)
        {
          var c = text[i];
          ok = (c >= 'A' && c <= 'Z' || c >= 'a' && c <= 'z' || c == ' ');
          if (!ok)
            break;
        }
      }
      else
        ok = false;

      return ok;
    }


    public static bool IsIdentifier(this string str)
    {
      if (IsInvisible(str))
        return false;

      if (!char.IsLetter(str[0]))
        return false;

      for (int i = 1; i < str.Length; i++)
        if (!char.IsLetterOrDigit(str[i]))
          return false;

      return true;
    }


    public static bool IsQualifiedIdentifier(this string str)
    {
      if (IsInvisible(str))
        return false;

      var split = str.Split('.');

      if (!IsIdentifier(split[0]))
        return false;

      for (int i = 1; i < split.Length; i++)
        if (!IsIdentifier(split[i]))
          return false;

      return true;
    }


    public static void NormalizeLineBreaks(ref string text)
    {
      text = text.Replace("\r\n", "\n");
      text = text.Replace("\n\r", "\n");
      text = text.Replace('\r', '\n');
    }


    public static bool IsInvisible(this string str)
    {
      return string.IsNullOrWhiteSpace(str);
    }


    public static bool IsVisible(this string str)
    {
      return !string.IsNullOrWhiteSpace(str);
    }


    public static string Quote(this string str)
    {
      if (str == null)
        return string.Empty;

      var res = new StringBuilder("\"");
      foreach (char c in str)
      {
        switch (c)
        {
          case '"':
            res.Append("\\\"");
            break;
          case '\\':
            res.Append("\\\\");
            break;
          case '\n':
            res.Append("\\n");
            break;
          case '\r':
            res.Append("\\r");
            break;
          case '\t':
            res.Append("\\t");
            break;
          default:
            res.Append(c);
            break;
        }
      }

      res.Append("\"");
      return res.ToString();
    }


    public static string QuoteDos(this string str)
    {
      if (str == null)
        return "";

      return "\"" + Objects.ToNonNullString(str).Replace("\"", "\"\"") + "\"";
    }


    public static string Apostrophize(this string str)
    {
      if (str == null)
        return "''";

      return "'" + str.Replace("'", "\\'") + "'";
    }


    /// <summary>
    /// Performs the same formatting as String.Format, but never throws an exception
    /// if formatting failed. Instead, the resulting string contains a message about the
    /// failed formatting.
    /// </summary>
    public static string FormatSafe(this string format, params object[] args)
    {
      try
      {
        return string.Format(CultureInfo.CurrentCulture, format, args);
      }
      catch (Exception ex)
      {
        string argsStr = args.ToString(", ");
        return format + " (*** Formatting failed with message '" + ex.Message + "'. Args: " + argsStr + " ***)";
      }
    }


    public static string Left(this string str, int length)
    {
      if (str == null)
        return "";

      if (length >= str.Length)
        return str;

      return str.Substring(0, length);
    }


    public static string Mid(this string str, int index, int length)
    {
      if (str == null)
        return "";

      int a = Ints.MinMax(index, 0, str.Length);
      int b = Ints.MinMax(index + length, 0, str.Length);
      return str.Substring(a, Math.Max(b - a, 0));
    }


    public static string Right(this string str, int length)
    {
      if (str == null)
        return "";

      if (str.Length <= length)
        return str;

      return str.Substring(str.Length - length);
    }


    public static string Rest(this string str, int index)
    {
      if (str == null)
        return string.Empty;

      if (index >= str.Length)
        return string.Empty;

      return str.Substring(index);
    }


    /// <summary>
    /// Shortens a string to the specified length so that
    /// the style 'abc...pqr' is obtained.
    /// </summary>
    public static string Clip(this string str, int length)
    {
      if (str == null || str.Length <= length)
        return str;

      if (length < 1)
        return "";

      int left = length / 2;
      return str.Left(left) + "…" + str.Right(length - left - 1);
    }


    /// <summary>
    /// Joins all non-empty objects' string representations into a single
    /// string. Any empty objects are ignored, and delimiters are not
    /// inserted for them. The empty string is returned if all objects
    /// are empty strings or empty objects.
    /// </summary>
    /// <param name="delimiter">The delimiter to be inserted between non-empty objects.</param>
    /// <param name="objects">The objects to be concatenated.</param>
    public static string Join(string delimiter, params object[] objects)
    {
      var res = new StringBuilder();
      foreach (object obj in objects)
      {
        string str = Convert.ToString(obj);
        if (!IsInvisible(str))
        {
          if (res.Length > 0)
            res.Append(delimiter);
          res.Append(str);
        }
      }

      return res.ToString();
    }


    /// <summary>
    /// Returns <code>delimiter + str</code> if <code>str</code> is visible,
    /// i. e. non-blank, or <code>str</code> if it is not visible.
    /// </summary>
    public static string InsertDelimiterIfVisible(this string str, string delimiter)
    {
      if (str.IsVisible())
        return delimiter + str;

      return str;
    }


    public static string[] Split(this string str, string delimiter, StringSplitOptions options = StringSplitOptions.None)
    {
      if (str == null)
        return new string[] { };

      return str.Split(new string[] { delimiter }, options);
    }


    public static string RemoveStart(this string str, string start, StringComparison comparisonType = StringComparison.CurrentCulture)
    {
      if (str != null && str.StartsWith(start, comparisonType))
        return str.Remove(0, start.Length);

      return str;
    }


    public static string RemoveEnd(this string str, string end, StringComparison comparisonType = StringComparison.CurrentCulture)
    {
      if (str != null && str.EndsWith(end, comparisonType))
        return str.Substring(0, str.Length - end.Length);

      return str;
    }


    /// <summary>
    /// Extracts a character from a string with bounds checking
    /// </summary>
    public static char Char(this string str, int index)
    {
      if (index >= 0 && index < str.Length)
        return str[index];

      return '\0';
    }


    public static bool Contains(this string str, string part, StringComparison comparisonType)
    {
      return str.IndexOf(part, comparisonType) != -1;
    }


    public static bool Contains(this string str, char ch)
    {
      return str.Contains(ch.ToString());
    }


    /// <summary>
    /// Returns a string with a changed <code>text</code> indentation.
    /// The indentation change is specified as difference of the second
    /// and the first parameter. The text can contain tabs, which are
    /// replaced by <code>tabWidth</code> spaces. The lines' indentations
    /// are changed so that the difference is accomplished, but the relative
    /// indentations of the lines are preserved. Thus, if the indentation of
    /// a line needs to be shrunk, it is only shrunk to 0.
    /// The text is returned with 1 tabulator per 2 indentation characters,
    /// if not specified otherwise.
    /// </summary>
    public static string ChangeIndentation(this string text, int tabWidth, int newIndent, int outTabWidth = 2, char outIndentingChar = ' ')
    {
      const int IndentTabWidth = 4;
      string[] lines = ReplaceTabsBySpaces(text, tabWidth).Split('\n');

      int minIndent = int.MaxValue;
      foreach (var l in lines)
      {
        int i = GetIndent(l, out var blank, IndentTabWidth);
        if (!blank && i < minIndent)
          minIndent = i; // max number of individual characters the text should be indented by
      }

      if (minIndent != int.MaxValue)
      {
        for (int index = 0; index < lines.Length; index++)
        {
          int oldIndent = GetIndent(lines[index], out var blank, IndentTabWidth);

          if (blank)
          {
            lines[index] = null; // this line will not appear in the result
            continue;
          }

          int newI = newIndent + (oldIndent - minIndent); // the line's desired total indentation
          var indentation = new string('\t', newI / outTabWidth) + new string(outIndentingChar, newI % outTabWidth);
          lines[index] = indentation + lines[index].TrimStart('\t', ' ');
        }

        text = lines.Where(l => l != null).ToString("\n");
      }
      return text;
    }


    /// <summary>
    /// Wraps the lines of the text at the last white space before maxWidth,
    /// keeping each line's indentation for its continuation lines.
    /// Very long sections without any spaces will be broken at maxWidth.
    /// </summary>
    public static string WrapText(this string text, int maxWidth, int tabWidth = 4)
    {
      StringList res = new StringList(text.ReplaceTabsBySpaces(tabWidth).Split('\n'));
      for (int i = 0; i < res.Count; i++)
      {
        string line = res[i].TrimEnd();
        if (line.Length > maxWidth)
        {
          int breakIndex;
          int lineStartIndent = GetIndent(line, out var emptyLine, tabWidth);
          if (lineStartIndent >= maxWidth)
          {
            breakIndex = lineStartIndent;
            lineStartIndent = 0;
          }
          else
          {
            breakIndex = maxWidth;
            while (breakIndex > lineStartIndent && !char.IsWhiteSpace(line[breakIndex - 1]))
              breakIndex--;

            if (breakIndex == lineStartIndent)
              breakIndex = maxWidth;
          }

          string line1 = line.Left(breakIndex).TrimEnd();
          string spaces = new string(' ', lineStartIndent);
          res[i] = line1;

          string line2 = spaces + line.Rest(breakIndex).TrimStart();
          res.Insert(i + 1, line2);
        }
      }

      return res.ToString("\n");
    }


    /// <summary>
    /// Returns a copy of text that is stripped by white characters, which is
    /// then converted into a single-line text by substituting each line break
    /// with the specified separator string. If a line break is preceded by a
    /// colon or by the substitute separator string, it is simply deleted without
    /// adding additional white spaces.
    /// </summary>
    public static string ToSingleLine(this string text, string separator = ". ")
    {
      if (text == null)
        return "";

      string[] lines = text.Split("\n", StringSplitOptions.RemoveEmptyEntries);
      string relSep = separator.Trim();
      StringBuilder res = new StringBuilder();

      foreach (string str in lines)
        if (str.IsVisible())
          if (res.Length == 0)
            res.Append(str.TrimEnd());
          else
          {
            string s = res.ToString();
            if (s.EndsWith(":") || s.EndsWith(relSep))
              res.Append(separator.Rest(relSep.Length));
            else
              res.Append(separator);

            res.Append(str.Trim());
          }

      return res.ToString();
    }


    /// <summary>
    /// Replaces all tabs by spaces. Use tab length -1 to disable this.
    /// </summary>
    public static string ReplaceTabsBySpaces(this string text, int tabWidth = 2)
    {
      if (tabWidth == -1)
        return text;

      var res = new StringBuilder();
      int n = 0;
      for (int i = 0; i < text.Length; i++)
      {
        char c = text[i];

        switch (c)
        {
          case '\t':
            if (tabWidth > 0)
            {
              int size = tabWidth * (n / tabWidth + 1);
              res.Append(' ', size - n);
              n = size;
            }

            break;

          case '\r':
          case '\n':
            res.Append(text[i]);
            n = 0;
            break;

          default:
            res.Append(text[i]);
            n++;
            break;
        }
      }

      return res.ToString();
    }


    public static bool ContainsPlaceholders(this string str)
    {
      int[] indexOfAll = str.IndexesOfAll('{');
      foreach (int index in indexOfAll)
        if (str.IndexOf('}', index) is int indexOfClosingBrace && indexOfClosingBrace != -1)
          if (indexOfClosingBrace > index+1 && char.IsLetter(str[index+1]) && indexOfClosingBrace-index <= 200)
            return true;

      return false;
    }


    public static string ReplacePlaceholders(this string str, params Argument[] arguments)
    {
      var sb = new StringBuilder(str);
      sb.ReplacePlaceHolders(arguments);
      return sb.ToString();
    }


    public static string FirstCharToUpper(this string str)
    {
      if (str == null)
        return null;

      switch (str.Length)
      {
        case 0: return str;
        case 1: return str.ToUpper();
        default: return char.ToUpper(str[0]) + str.Substring(1);
      }
    }


    public static string FirstCharToLower(this string str)
    {
      if (str == null)
        return null;

      switch (str.Length)
      {
        case 0: return str;
        case 1: return str.ToLower();
        default: return char.ToLower(str[0]) + str.Substring(1);
      }
    }


    /// <summary>
    /// Returns the positions of all occurrences of the character in the string.
    /// </summary>
    public static int[] IndexesOfAll(this string str, char value)
    {
      if (str == null)
        return new int[] { };

      var result = new List<int>();

      int startIndex = 0;
      while (str.Length > startIndex)
      {
        int i = str.IndexOf(value, startIndex);
        if (i < 0)
          break;

        result.Add(i);
        startIndex = i + 1;
      }

      return result.ToArray();
    }


    /// <summary>
    /// Equals IndexOf, except that when the string was not found,
    /// the length of the string is returned.
    /// </summary>
    public static int Pos(this string str, string subString, int startIndex = 0)
    {
      int pos = str.IndexOf(subString, startIndex);
      if (pos == -1)
        pos = str.Length;

      return pos;
    }


    public static int CountLines(this string str)
    {
      if (str == null || str.Length == 0)
        return 0;

      int result = 1;
      for (int i = 0; i < str.Length; i++)
        if (str[i] == '\n')
          result++;

      return result;
    }


    public static string FormatNumbers(this string text)
    {
      if (string.IsNullOrEmpty(text))
        return text;

      var parts = text.Split(' ');
      var sb = new StringBuilder();
      foreach (var s in parts)
      {
        string formattedPart;
        if (s.IsNumeric() && decimal.TryParse(s, out var number))
          formattedPart = Decimals.FormatAsNumber(number, 0, null);
        else
          formattedPart = s;
        sb.Append(formattedPart);
        sb.Append(' ');
      }

      return sb.ToString().TrimEnd();
    }


    /// <summary>
    /// The name is converted into a title by applying these rules:
    /// <ul>
    ///   <li>Underscore is replaced by space</li>
    ///   <li>The first character is in upper case</li>
    ///   <li>Lower case characters starting a word are in upper case</li>
    ///   <li>Upper case characters keep the upper case, if...</li>
    ///   <li>... the next character is lower case (i. e. not if followed by digit, underscore, etc.)</li>
    ///   <li>Digits before upper case characters are separated by spaces</li>
    /// </ul>
    /// </summary>
    public static string ToTitle(this string name)
    {
      if (name.IsInvisible())
        return name;

      var res = new StringBuilder();
      CharGroup lastGroup = CharGroup.Else;

      for (int i = 0; i < name.Length; i++)
      {
        var ch = name[i];
        if (ch == '_')
          ch = ' ';
        var group = GetCharGroup(ch);

        if (i == 0 || ch == ' ' || group != lastGroup
            && !(lastGroup == CharGroup.Upper && group == CharGroup.Lower)
            && !(lastGroup.IsOneOf(CharGroup.Upper, CharGroup.Lower) && group == CharGroup.Digit))
        {
          if (ch != ' ' && res.Length > 0 && res[res.Length - 1] != ' ' && group != CharGroup.Else && lastGroup != CharGroup.Else)
            res.Append(' ');
          res.Append(char.ToUpper(ch));
          lastGroup = group;
        }
        else
        {
          res.Append(ch);
          lastGroup = group;
        }
      }

      return res.ToString().Trim();
    }


    private static CharGroup GetCharGroup(char ch)
    {
      if (char.IsLower(ch))
        return CharGroup.Lower;

      if (char.IsUpper(ch))
        return CharGroup.Upper;

      if (char.IsDigit(ch))
        return CharGroup.Digit;

      return CharGroup.Else;
    }


    /// <summary>
    ///  Returns a string representation of an object, as suitable to be used in a source code.
    ///  Particularly, this means:
    ///  <ul>
    ///    <li>Strings are "quoted".</li>
    ///    <li>Booleans yield 'true' and 'false'.</li>
    ///    <li>System.Guid values are enclosed in braces.</li>
    ///  </ul>
    /// </summary>
    public static string ToSymbolString(this object obj, int clipLength = int.MaxValue)
    {
      if (obj == null)
        return "null";

      if (obj is string)
        return obj.ToString().Clip(clipLength).Quote();

      if (obj is bool)
        return (bool)obj ? "true" : "false";

      if (obj is System.Guid)
        return "{" + obj.ToString().Clip(clipLength) + "}";

      return obj.ToString().Clip(clipLength);
    }


    private static int GetIndent(string line, out bool empty, int tabWidth = 4)
    {
      int i;

      int indent = 0;
      empty = true;
      for (i = 0; i < line.Length; i++)
      {
        var ch = line[i];
        if (ch == '\r')
          continue;

        if (ch == '\t')
          indent = tabWidth * (indent / tabWidth + 1);
        else if (ch == ' ')
          indent++;
        else
        {
          empty = false;
          i = line.Length;
        }
      }

      return indent;
    }


    public static bool ContainsWord(this string str, string word)
    {
      for (int i = 0; i < str.Length;)
      {
        int index = str.IndexOf(word, i, StringComparison.CurrentCultureIgnoreCase);
        if (index == -1)
          break;

        var charBefore = str.Char(index - 1);
        var charAfter = str.Char(index + word.Length);
        if (!char.IsLetter(charBefore) && !char.IsLetter(charAfter))
          return true;

        i = index + word.Length;
      }

      return false;
    }
  }
}
