#region Using directives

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
            var settingsPath = Path.Combine(ApplicationHelper.AppDataDirectory, "Settings.xml");
            var languagePath = Path.Combine(ApplicationHelper.ProjectDirectory, "AppTranslation_de-DE.txt");
            var userSettings = File.Exists(settingsPath) ? File.ReadAllBytes(settingsPath) : null;
            File.WriteAllLines(settingsPath, new[] { "<Settings>", "  <ProgramLanguage>de-DE</ProgramLanguage>", "</Settings>" });
            File.WriteAllLines(languagePath, new[]
            {
                "Module: Atlas Subtitler", "Culture: de-DE", "",
                "Invalid argument '{0}'", "Ungültiges Argument '{0}'"
            });
            try
            {
                Translator.ProgramLanguageWasChanged();

                Assert.Equal("Ungültiges Argument 'count'", new InvalidArgumentException("count").Message);
            }
            finally
            {
                File.Delete(settingsPath);
                if (userSettings != null)
                {
                    File.WriteAllBytes(settingsPath, userSettings);
                }
                File.Delete(languagePath);
                Translator.ProgramLanguageWasChanged();
            }

            Assert.Equal("Invalid argument 'count'", new InvalidArgumentException("count").Message);
        }
    }
}
