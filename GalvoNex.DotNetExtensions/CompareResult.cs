namespace GalvoNex.DotNetExtensions
{
    /// <summary>
    ///     Result of a comparison, with the values of <c>CompareTo</c>.
    /// </summary>
    public enum CompareResult
    {
        /// <summary>The first value is less than the second.</summary>
        Less = -1,

        /// <summary>Both values are equal.</summary>
        Equal = 0,

        /// <summary>The first value is greater than the second.</summary>
        Greater = 1,

        /// <summary>The values can't be compared.</summary>
        NotComparable = 2
    }
}
