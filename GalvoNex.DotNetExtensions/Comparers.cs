#region Using directives

using System;

#endregion

namespace GalvoNex.DotNetExtensions
{
    /// <summary>
    ///     Special comparers for .NET values.
    /// </summary>
    /// <remarks>
    ///     Naming convention in .NET documentation
    ///     https://docs.microsoft.com/en-us/dotnet/standard/design-guidelines/names-of-type-members:
    ///     <c>CompareTo</c> means that x.CompareTo(y) ==  1 if x > y
    ///     <c>CompareTo</c> means that x.CompareTo(y) ==  0 if x == y
    ///     <c>CompareTo</c> means that x.CompareTo(y) == -1 if x &lt; y
    /// </remarks>
    public static class Comparers
    {
        /// <summary>
        ///     An integer can be compared with a <see cref="CompareResult" />.
        /// </summary>
        /// <param name="from">an integer value</param>
        /// <param name="to">a <see cref="CompareResult" /> value</param>
        /// <returns><see langword="true" /> if <paramref name="from" /> and <paramref name="to" /> have the same value</returns>
        /// <remarks>This method exists so that <see cref="CompareResult" /> doesn't need to have an operator.</remarks>
        public static bool Equals(this int from, CompareResult to)
        {
            return from == (int)to;
        }

        /// <summary>
        ///     A <see cref="CompareResult" /> can be compared with an integer.
        /// </summary>
        /// <param name="from">an integer value</param>
        /// <param name="to">a <see cref="CompareResult" /> value</param>
        /// <returns><see langword="true" /> if <paramref name="from" /> and <paramref name="to" /> have the same value</returns>
        /// <remarks>This method exists so that <see cref="CompareResult" /> doesn't need to have an operator.</remarks>
        public static bool Equals(this CompareResult from, int to)
        {
            return (int)from == to;
        }
    }
}
