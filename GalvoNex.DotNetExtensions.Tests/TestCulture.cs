#region Using directives

using System;
using System.Globalization;
using System.Threading;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    /// <summary>
    ///     Sets a culture for numbers and dates until it is disposed, so that tests read the same everywhere.
    /// </summary>
    internal sealed class TestCulture : IDisposable
    {
        private readonly CultureInfo previous = Thread.CurrentThread.CurrentCulture;

        public TestCulture(string name = "en-US")
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = previous;
        }
    }
}
