#region Using directives

using System;
using JetBrains.Annotations;

#endregion

namespace GalvoNex.DotNetExtensions
{
    /// <summary>
    ///     Random numbers.
    /// </summary>
    public static class Randoms
    {
        /// <summary>
        ///     One random number generator for the whole application.
        /// </summary>
        [NotNull] public static readonly Random Singleton = new Random();
    }
}
