using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using GalvoNex.DotNetExtensions;

namespace GalvoNex.DotNetExtensions
{
   /// <summary>
   /// The translator is a static class that is used to translate products to national languages.
   /// The language for translation is identified from the UI culture of the current thread.
   /// To define the language, change CurrentThread.CurrentUICulture
   /// </summary>
   static class Translator
   {
      /// <summary>
      /// Translation file prefix
      /// </summary>
      public const string LanguageFilePrefix = "AppTranslation_";

      /// <summary>
      /// Default language
      /// </summary>
      public const string DefaultLanguage = "en-US";

      // Dictionary of all loaded translations
      static Dictionary<string, string> table;

      static readonly char[] TrimStartChars = new[] { ' ', '.', ',', '*', ')' };
      static readonly char[] TrimEndChars = new[] { ' ', '.', ',', '…', ':', '²', '³', '(', '™', '©', '®', '\u00A0' };

      /// <summary>
      /// Static constructor of the translator class. The language for translation is identified from the UI culture of the current thread.
      /// </summary>
      static Translator()
      {
         var cultureName = CultureInfo.CurrentUICulture.Name;
         if ((cultureName != "en") && (cultureName != DefaultLanguage))
         {
            var filePath = Path.Combine(ApplicationHelper.ProjectDirectory, LanguageFilePrefix + cultureName + ".txt");
            if (!File.Exists(Paths.L(filePath, true)))
            {
               var language = cultureName.Left(2);
               filePath = Path.Combine(ApplicationHelper.ProjectDirectory, LanguageFilePrefix + language + ".txt");
               if (File.Exists(Paths.L(filePath, true)))
               {
                  cultureName = language;
               }
               else
               {
                  foreach (var name in Directory.EnumerateFiles(ApplicationHelper.ProjectDirectory, LanguageFilePrefix + language + "-??.txt"))
                  {
                     filePath = name;
                     cultureName = name.Substring(name.Length - 9, 5);
                     break;
                  }
               }
            }
            if (File.Exists(Paths.L(filePath, true)))
            {
               var lines = File.ReadAllLines(Paths.L(filePath, true));
               Assertions.Assert(lines[0] == "Module: IxveVel", "Module name in file matches");
               Assertions.Assert(lines[1].RemoveStart("Culture:").TrimStart() == cultureName, "Culture in file matches the one in filename");
               table = new Dictionary<string, string>();
               for (var i = 2; i < lines.Length; i++)
               {
                  if (lines[i].IsVisible())
                  {
                     table[ConvertBack(lines[i])] = ConvertBack(lines[i + 1]);
                     i += 1;
                  }
               }
            }
         }
      }

      static string ConvertBack(string line)
      {
         int from, to;
         DetermineTranslationBoundaries(line, out from, out to);
         return line.Substring(from, to - from).Replace("\\n", Environment.NewLine);
      }

      /// <summary>
      /// Translate US English into a national language
      /// </summary>
      /// <param name="usEnglish">The text to be translated. Can have a couple of formatting parameters.</param>
      /// <param name="arguments">format arguments to fill in format items in the text</param>
      /// <returns>The translated string</returns>
      public static string T(string usEnglish, params object[] arguments)
      {
         var translation = T(usEnglish);
         if ((arguments != null) && (arguments.Length > 0))
         {
            for (var index = 0; index < arguments.Length; index++)
            {
               if (arguments[index] is Exception)
               {
                  arguments[index] = ((Exception)(arguments[index])).Message;
               }
            }
         }
         return string.Format(translation, arguments);
      }

      /// <summary>
      /// Translate US English into a national language
      /// </summary>
      /// <param name="text"></param>
      /// <returns>The translated string</returns>
      public static string T(string text)
      {
         string translation;
         if ((table != null) && table.TryGetValue(text, out translation))
         {
            return translation;
         }
         return text;
      }

      public static void DetermineTranslationBoundaries(string text, out int from, out int to)
      {
         from = 0;
         while ((from < text.Length) && TrimStartChars.Contains(text[from]))
         {
            from += 1;
         }
         if (text.Mid(from, 2) == "- ")
         {
            from += 2;
         }
         to = text.Length;
         if (text.EndsWith(" ***"))
         {
            to -= 4;
         }
         while ((to > from) && TrimEndChars.Contains(text[to - 1]))
         {
            to -= 1;
         }
      }
   }
}
