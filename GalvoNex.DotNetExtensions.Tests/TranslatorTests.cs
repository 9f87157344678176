/*
 * Checks that messages follow the program language. A helper writes a settings file that picks
 * de-DE and a language file of given lines, then reloads the translator and runs the test.
 * Afterwards it restores the user's settings and reloads again, so each test starts from English.
 */
#region Using directives

using System;
using System.IO;
using Xunit;

#endregion

// The translation table is shared by the whole process: a test that changes the language must run alone.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalvoNex.DotNetExtensions.Tests
{
    public class TranslatorTests
    {
        [Fact]
        public void MessageIsTranslatedIntoTheProgramLanguage()
        {
            // The language file opens with the module name and culture, then a blank line, then
            // each source text followed by its translation. The test expects "{0}" to be filled
            // with the argument name.
            WithGermanLanguageFile(() =>
                    Assert.Equal("Ungültiges Argument 'count'", new InvalidArgumentException("count").Message),
                "Module: Atlas Subtitler", "Culture: de-DE", "",
                "Invalid argument '{0}'", "Ungültiges Argument '{0}'");

            // By now the helper has restored the files and reloaded, so the same message is
            // English again.
            Assert.Equal("Invalid argument 'count'", new InvalidArgumentException("count").Message);
        }


        [Fact]
        public void LanguageFileOfAnotherModuleGivesTheAssertionsException()
        {
            // The file names a module other than the application title "Atlas Subtitler", so
            // loading it must fail the module check.
            WithGermanLanguageFile(() =>
                {
                    var ex = Assert.Throws<ArgumentedException>(() => Translator.T("Invalid argument"));
                    Assert.Equal("Assertion failed: Module name in file matches", ex.Message);
                },
                "Module: Another Program", "Culture: de-DE");
        }


        /// <summary>
        ///     Runs a test with de-DE as the program language and a language file of the given lines, then restores both.
        /// </summary>
        private static void WithGermanLanguageFile(Action test, params string[] lines)
        {
            var settingsPath = Path.Combine(ApplicationHelper.AppDataDirectory, "Settings.xml");
            var languagePath = Path.Combine(ApplicationHelper.ProjectDirectory, "AppTranslation_de-DE.txt");
            // Keeps the user's own settings so the finally block can put them back; null means no
            // settings file existed.
            var userSettings = File.Exists(settingsPath) ? File.ReadAllBytes(settingsPath) : null;
            File.WriteAllLines(settingsPath, new[] { "<Settings>", "  <ProgramLanguage>de-DE</ProgramLanguage>", "</Settings>" });
            File.WriteAllLines(languagePath, lines);
            try
            {
                // Reloading is needed so the new files take effect; the second call in finally
                // undoes it for later tests.
                Translator.ProgramLanguageWasChanged();
                test();
            }
            finally
            {
                File.Delete(settingsPath);
                // A settings file that was missing before stays missing rather than being written
                // back empty.
                if (userSettings != null)
                {
                    File.WriteAllBytes(settingsPath, userSettings);
                }

                File.Delete(languagePath);
                Translator.ProgramLanguageWasChanged();
            }
        }
    }
}
