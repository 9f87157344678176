/*
 * Adds an inclusive range check to double values.
 */
namespace GalvoNex.DotNetExtensions
{
    public static class Doubles
    {
        /// <summary>
        /// Both ends count, so 5.0 in 5 to 9 is true; NaN always gives false.
        /// </summary>
        public static bool IsInRange(this double i, double from, double to) => i >= from && i <= to;
    }
}
