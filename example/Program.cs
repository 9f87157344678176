/*
 * Reads the file named by the first argument as repeated identifier, "=" and decimal entries,
 * printing each name with its value until only whitespace remains. A ParseException stops the loop
 * and prints its message and the text read up to the error.
 */
#region Using directives

using System;
using System.IO;
using GalvoNex.DotNetExtensions;

#endregion

namespace Example
{
    /// <summary>
    ///     Reads "name = value" lines, with "//" remarks, and prints each name with its value.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // args[0] must be given, since an empty args array throws before any parsing starts.
            var parser = new TextParser(File.ReadAllText(args[0]), "//");
            try
            {
                while (!parser.IsAtEndIgnoringWhitespace)
                {
                    var name = parser.Identifier();
                    parser.Symbol("=");
                    decimal? value = parser.Decimal();
                    Console.WriteLine(name + ": " + value.FormatAsNumber());
                }
            }
            catch (ParseException ex)
            {
                Console.WriteLine(ex.PureErrorMessage);
                Console.WriteLine(ex.ParsedTextUpToErrorPos);
            }
        }
    }
}
