using GalvoNex.DotNetExtensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace GalvoNex.DotNetExtensions
{
  // Translates from U.S. English (language codes "en" or "en-US" or unknown language codes) to other languages in the language files.
  internal static class Translator
  {
    /// <summary>Prefix for the application language file names. Example: "AppTranslation_fr-CA.txt".</summary>
    public const string LanguageFilePrefix = "AppTranslation_";
    /// <summary>Culture code of the culture used for the U.S. English strings</summary>
    public const string DefaultLanguage = "en-US";
    public static string ReasonSeparatorT = ReasonSeparator;
    /// <summary>Separates a message from its reason, e.g. in exception messages.</summary>
    public const string ReasonSeparator = ". Reason: ";
    // Source: https://docs.microsoft.com/en-us/dotnet/framework/tools/resgen-exe-resource-file-generator#supported-locale-identifiers
    // Often used: 
    // da-DK Danish (Denmark)
    // de-DE German (Germany)
    // es-MX Spanish (Mexico)
    // fr-CA french (Canada)
    // fr-FR french (France)
    // it-IT Italian (Italy)
    // ja-JP Japanese (Japan)
    // ko-KR Korean (Korea)
    // nl-NL Dutch (Netherlands)
    // pt-BR Portuguese (Brazil)
    // ru-RU Russian (Russia)
    // sv-SE Swedish (Sweden)
    // tr-TR Turkish (Turkey)
    // uk-UA Ukrainian (Ukraine)
    // zh-CN Chinese (China)
    // zh-TW Chinese (Taiwan)
    #region Declarations

    private static bool tableLoaded;

    private static string language;
    private static Dictionary<string, string> table;

    #endregion Declarations

    // Can be executed multiple times. Typically starts when the first language translation is performed.
    private static void AssertTranslationTableLoaded()
    {
      if (!tableLoaded)
      {
        tableLoaded = true; // Before the file is read: a failing assertion translates its message without loading again
        // Must determine the Extension connector's language from the Atlas Subtitler application's data.
        var settingsPath = Path.Combine(ApplicationHelper.AppDataDirectory, "Settings.xml");
        if (File.Exists(settingsPath))
        {
          // Find the letter code
          const string letterCodeXmlTag = "  <ProgramLanguage>";
          string[] settings = File.ReadAllLines(settingsPath, Encoding.UTF8);
          // The <ProgramLanguage> tag is probably in the last lines of the file.
          for (int line = settings.Length - 1; line >= 0; line--)
          {
            string text = settings[line];
            if (text.StartsWith(letterCodeXmlTag))
            {
              int end = text.IndexOf('<', letterCodeXmlTag.Length);

              language = Strings.Mid(text, letterCodeXmlTag.Length, end - letterCodeXmlTag.Length);
              break;
            }
          }
        }
        if (language == null)
        {
          language = Thread.CurrentThread.CurrentUICulture.Name;
        }

        // Load the language file on first use of T function
        if (language != "en" && language != DefaultLanguage)
        {
          string GetLanguageFilePath()
          {
            return Path.Combine(ApplicationHelper.ProjectDirectory, LanguageFilePrefix + language + ".txt");
          }

          string languageFilePath = GetLanguageFilePath();
          if (!File.Exists(Paths.L(languageFilePath, isFile: true)))
          {
            string language2 = Strings.Left(language, 2);
            languageFilePath = Path.Combine(ApplicationHelper.ProjectDirectory, LanguageFilePrefix + language2 + ".txt");
            if (File.Exists(Paths.L(languageFilePath, isFile: true)))
            {
              language = language2;
            }
            else
            {
              foreach (string filePath in Directory.EnumerateFiles(ApplicationHelper.ProjectDirectory, LanguageFilePrefix + language2 + "-??.txt"))
              {
                languageFilePath = filePath;
                language = filePath.Substring(filePath.Length - 9, 5);
                break; // foreach
              }
            }
          }
          if (File.Exists(languageFilePath))
          {
            string[] lines = File.ReadAllLines(languageFilePath, Encoding.UTF8);

            Assertions.Assert(lines[0] == "Module: Atlas Subtitler", "Module name in file matches");
            Assertions.Assert(Strings.RemoveStart(lines[1], "Culture:", StringComparison.CurrentCulture).TrimStart() == language, "Culture in file matches the one in filename");

            table = new Dictionary<string, string>((lines.Length - 3) / 2);
            for (int i = 2; i < lines.Length; i++)
            {
              if (Strings.IsVisible(lines[i]))
              {
                var usEnglish = ConvertBack(lines[i]);
                var translated = ConvertBack(lines[i + 1]);
                if (translated != usEnglish)
                {
                  table[usEnglish] = translated;
                }
                i++;
              }
            }
          }
        }
        ReasonSeparatorT = T(ReasonSeparator);
      }
    }

    public static string T(string usEnglish, params object[] arguments)
    {
      var format = T(usEnglish);
      if (arguments != null && arguments.Length > 0)
      {
        for (int i = 0; i < arguments.Length; i++)
        {
          if (arguments[i] is Exception exception)
          {
            arguments[i] = exception.Message; // Only the exception's message is formatted
          }
        }
      }
      return string.Format(format, arguments);
    }

    /// <summary>Performs the translation of a usEnglish text.</summary>
    public static string T(string usEnglish)
    {
      AssertTranslationTableLoaded();
      int from, to;
      if (Strings.IsInvisible(usEnglish))
      {
        // Don't look up the empty string in the translation table.
        return usEnglish;
      }
      else if (usEnglish.Contains(ReasonSeparator) && usEnglish != ReasonSeparator)
      {
        // Like: "Application.ThreadException: T("Undeclared variable") . Reason: T("undefined")"
        string[] texts = usEnglish.Split(new[] { ReasonSeparator }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < texts.Length; i++)
        {
          texts[i] = T(texts[i]);
        }
        return Strings.Join(ReasonSeparatorT, texts);
      }

      DetermineTranslationBoundaries(usEnglish, out from, out to);
      if (to == from)
      {
        return usEnglish; // All spaces.
      }
      var en = usEnglish.Substring(from, to - from);
      var keySuccessfullyExists = false;
      string translated = en;
      if (table != null)
      {
        keySuccessfullyExists = table.TryGetValue(en, out translated);
        if (!keySuccessfullyExists)
        {
          translated = en;
        }
      }
      if (!keySuccessfullyExists)
      {
        if (Strings.Char(en, en.Length - 2) == '|')
        {
          string withoutPlaceholders = Strings.Left(en, en.Length - 2); // Ignore placeholders
          if (table != null)
          {
            keySuccessfullyExists = table.TryGetValue(withoutPlaceholders, out translated);
          }
          if (!keySuccessfullyExists)
          {
            translated = withoutPlaceholders;
          }
        }
      }
      // Since the language table files are UTF-8, the line break characters have to be encoded with "\r" and "\n".
      translated = translated.
        Replace(@"\r", "\r").
        Replace(@"\n", "\n").
        Replace(@"§\§", @"\").
        Replace("&" + "nbsp;", Chars.NonBreakingSpace.ToString());
      return
        Strings.Left(usEnglish, from) +
          translated +
          Strings.Rest(usEnglish, to);
    }

    private static readonly char[] TrimStartChars = { ' ', '.', ',', '*', ')' };
    private static readonly char[] TrimEndChars = { ' ', '.', ',', '…', ':', '²', '³', '(', '™', '©', '®', Chars.NonBreakingSpace };
    // The T function will call TryGet for the longest substring in the middle.

    private static string ConvertBack(string line)
    {
      DetermineTranslationBoundaries(line, out int from, out int to);
      return
        line.Substring(from, to - from).
              Replace(@"\n", "\n").
              Replace(@"\r", "\r").
              Replace("&" + "nbsp;", Chars.NonBreakingSpace.ToString());
    }

    // Skips leading trim characters and a leading "- ", a trailing " ***" and trailing trim characters.
    // Result: Text[FromChar .. ToChar - 1]:
    public static void DetermineTranslationBoundaries(string text, out int from, out int to)
    {
      // From
      from = 0;
      while (from < text.Length && TrimStartChars.Contains(text[from]))
        from++;
      if (Strings.Mid(text, from, 2) == "- ")
      {
        from += 2;
        // Don't translate "- ".
      }
      // To
      to = text.Length;
      if (text.EndsWith(" ***"))
      {
        // A stanza break won't be translated.
        to -= 4;
      }
      while (to > from && TrimEndChars.Contains(text[to - 1]))
        to--;// Don't translate " " or ".."
    }

    public static void ProgramLanguageWasChanged()
    {
      tableLoaded = false;
      ReasonSeparatorT = ReasonSeparator;
      table = null;
      language = null;
    } // ProgramLanguageWasChanged
  } // Translator
} // namespace
