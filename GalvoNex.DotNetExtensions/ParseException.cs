/*
 * Exception raised when a text or a file cannot be parsed; it keeps the position details in its
 * Data dictionary so callers can show a message and also rebuild context. The text-based
 * constructors put the text into the message only after Strings.Clip with a limit of 200, but
 * store the full text and the position. The file-based constructors store the path, line, column
 * and message instead. ParsedTextUpToErrorPos and PureErrorMessage read these entries back, so
 * they give useful results only for the constructors that stored the matching keys.
 */
using System;
using System.Runtime.Serialization;

namespace GalvoNex.DotNetExtensions
{
  /// <summary>
  /// Represents the exception which is raised if a text or a file cannot be parsed.
  /// </summary>
  [Serializable()]
  public class ParseException : ArgumentedException
  {
    public ParseException(params Argument[] arguments)
      : base(Translator.T("Parsing error"), arguments)
    {
    }

    /// <summary>
    /// The message embeds the text after Strings.Clip, while Data keeps the whole text, so
    /// ParsedTextUpToErrorPos can still work from the full text.
    /// </summary>
    public ParseException(string text, int pos, params Argument[] arguments)
      : base(Translator.T("Parsing error in text \"{0}\" at position {1}", Strings.Clip(text, 200), pos), arguments)
    {
      Data.Add("text", text);
      Data.Add("pos", pos);
    }

    public ParseException(string text, int pos, string addText, params Argument[] arguments)
      : base(Translator.T("Parsing error in text \"{0}\" at position {1}: {2}", Strings.Clip(text, 200), pos, addText), arguments)
    {
      Data.Add("text", text);
      Data.Add("pos", pos);
      Data.Add("addText", addText);
    }

    public ParseException(string text, int pos, string addText, Exception innerException, params Argument[] arguments)
      : base(Translator.T("Parsing error in text \"{0}\" at position {1}: {2}", Strings.Clip(text, 200), pos, addText), innerException, arguments)
    {
      Data.Add("text", text);
      Data.Add("pos", pos);
      Data.Add("addText", addText);
    }

    /// <summary>
    /// Line and column are stored as separate entries next to the absolute position, so both the
    /// marker property and a caller showing line and column can use them.
    /// </summary>
    public ParseException(string text, int pos, int lineNumber, int columnNumber, string addText, params Argument[] arguments)
      : base(Translator.T("Parsing error in text \"{0}\" at position {1} (line {2} column {3}): {4}", Strings.Clip(text, 200), pos, lineNumber, columnNumber, addText), arguments)
    {
      Data.Add("text", text);
      Data.Add("pos", pos);
      Data.Add("lineNumber", lineNumber);
      Data.Add("columnNumber", columnNumber);
      Data.Add("addText", addText);
    }

    public ParseException(string text, int pos, int lineNumber, int columnNumber, string addText, Exception innerException, params Argument[] arguments)
      : base(Translator.T("Parsing error in text \"{0}\" at position {1} (line {2} column {3}): {4}", Strings.Clip(text, 200), pos, lineNumber, columnNumber, addText), innerException, arguments)
    {
      Data.Add("text", text);
      Data.Add("pos", pos);
      Data.Add("lineNumber", lineNumber);
      Data.Add("columnNumber", columnNumber);
      Data.Add("addText", addText);
    }

    /// <summary>
    /// This overload takes a path rather than a text, so no "text" or "pos" entry exists and
    /// ParsedTextUpToErrorPos returns null. The detail is stored under "message" rather than
    /// "addText", so PureErrorMessage falls back to the user text of the whole exception.
    /// </summary>
    public ParseException(string pathName, int lineNumber, int columnNumber, string message, params Argument[] arguments)
      : base(Translator.T("Parsing error in file '{0}' at line {1} column {2}: {3}", pathName, lineNumber, columnNumber, message), arguments)
    {
      Data.Add("pathName", pathName);
      Data.Add("lineNumber", lineNumber);
      Data.Add("columnNumber", columnNumber);
      Data.Add("message", message);
    }

    public ParseException(string pathName, int lineNumber, int columnNumber, string message, Exception innerException, params Argument[] arguments)
      : base(Translator.T("Parsing error in file '{0}' at line {1} column {2}: {3}", pathName, lineNumber, columnNumber, message), innerException, arguments)
    {
      Data.Add("pathName", pathName);
      Data.Add("lineNumber", lineNumber);
      Data.Add("columnNumber", columnNumber);
      Data.Add("message", message);
    }

    /// <summary>
    /// When overridden in a derived class, sets the SerializationInfo with information about the exception.
    /// </summary>
    protected ParseException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// The parsed text up to the error position, followed by a '^' marker.
    /// </summary>
    public string ParsedTextUpToErrorPos
    {
      get
      {
        // Both keys must be present. Exceptions built from a path, or with no arguments, have
        // neither, and the result is then null.
        if (Data.Contains("text") && Data.Contains("pos"))
        {
          string text = (string)Data["text"];
          int    pos  = (int)Data["pos"];

          // pos may equal text.Length, which marks the end of the text. The part returned by
          // Strings.Left for pos is followed by a caret; invisible text or an out-of-range pos
          // gives null.
          if (Strings.IsVisible(text) && pos.IsInRange(0, text.Length))
          {
            return Strings.Left(text, pos) + "^";
          }
        }

        return null;
      }
    }

    /// <summary>
    /// The error message without the parsed text.
    /// </summary>
    public string PureErrorMessage
    {
      get
      {
        string addText = "";

        if (Data.Contains("addText"))
        {
          addText = (string)Data["addText"];
        }

        // When there is an inner exception, its user text comes first, followed by addText, which
        // may be empty. Strings.Join decides how an empty part is handled.
        if (InnerException != null)
        {
          return Strings.Join(" ", Exceptions.ToUserText(InnerException), addText);
        }

        if (Strings.IsVisible(addText))
        {
          return addText;
        }

        // Used only when there is neither an inner exception nor a visible addText: the user text
        // of this exception itself.
        return Exceptions.ToUserText(this);
      }
    }
  }
}
