#region Using directives

using System;
using JetBrains.Annotations;

#endregion

namespace GalvoNex.DotNetExtensions
{
    /// <summary>
    ///     Extensions for the .NET <see cref="DateTime" /> type and for calculations with DateTimes.
    /// </summary>
    /// <remarks>
    ///     Mant extension methods of this class support different formats to be applied to the resulting DateTime string.
    ///     Instead of C# formatting string you can supply one of the special strings listed in the table of
    ///     <see cref="Format(DateTime,string)" />.
    /// </remarks>
    public static class DateTimes
    {
        /// <summary>
        ///     Standard format string for the ISO date.
        /// </summary>
        [NotNull] public const string IsoDateFormat = "yyyy-MM-dd";

        /// <summary>
        ///     Standard format string for the ISO date with time.
        /// </summary>
        public const string IsoDateTimeFormat = "yyyy-MM-dd HH:mm:ss";


        /// <summary>
        ///     Formats a <see cref="DateTime" />.
        /// </summary>
        /// <param name="dateTime">the <see cref="DateTime" /> to be formatted</param>
        /// <param name="format">
        ///     the format (default is "DateAndTime"). Can be "ShortDate", "LongDate", "ShortTime", "LongTime",
        ///     "DateAndTime", "ShortDateAndShortTime" or a C# format string
        /// </param>
        /// <returns>a formatted string</returns>
        [NotNull] public static string Format(this DateTime dateTime, [CanBeNull] string format = "DateAndTime")
        {
            switch (format)
            {
                case "":
                    return dateTime.ToString();
                case "ShortDate":
                    return dateTime.ToShortDateString();
                case "LongDate":
                    return dateTime.ToLongDateString();
                case "ShortTime":
                    return dateTime.ToShortTimeString();
                case "LongTime":
                    return dateTime.ToLongTimeString();
                case "DateAndTime":
                    return dateTime.ToString();
                case "ShortDateAndShortTime":
                    return dateTime.ToShortDateString()
                           + " "
                           + dateTime.ToShortTimeString();
                case "IsoDate":
                    return dateTime.ToString(IsoDateFormat);
                case "IsoDateTime":
                    return dateTime.ToString(IsoDateTimeFormat);
                default:
                    return dateTime.ToString(format);
            }
        }
    }
}
