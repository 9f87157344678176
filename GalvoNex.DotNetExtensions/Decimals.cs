#region Using directives

using System;
using System.Globalization;
using JetBrains.Annotations;

#endregion

namespace GalvoNex.DotNetExtensions
{
    /// <summary>
    ///     Extended services of decimal.
    /// </summary>
    public static class Decimals
    {
        /// <summary>
        ///     Number format for English US (and international string
        /// </summary>
        [CanBeNull] private static NumberFormatInfo usNumberFormat;


        /// <summary>
        ///     <para>Tries to parse a text expression and sets the result to a <see cref="decimal" />.</para>
        ///     <para>The parsing follows the culture settings of the UI.</para>
        ///     <para>
        ///         When the text is just "50.5" then 50.5 should be parsed independently of plausibility, cultures correction
        ///         and other clever ideas.
        ///         So when typed in a UI field then try to be convinced about his good feeling and express your thoughts exactly
        ///         as you want. Prefixing the value with "+" may be a good idea.
        ///     </para>
        /// </summary>
        /// <param name="text">the text to parse</param>
        /// <param name="value">the resulting value</param>
        /// <returns><c>true</c> when the text was successfully parsed</returns>
        public static bool TryParse([NotNull] string text, ref decimal value)
        {
            decimal result;
            decimal percentModifier;

            // May be a percent value
            if (text
                .TrimEnd()
                .EndsWith("%"))
            {
                text = Strings.RemoveEnd(text, "%", StringComparison.CurrentCulture);
                percentModifier = 100;
            }
            else
            {
                percentModifier = 1;
            }

            if (decimal.TryParse(
                text, NumberStyles.AllowLeadingWhite
                      | NumberStyles.AllowTrailingWhite
                      | NumberStyles.AllowLeadingSign
                      | NumberStyles.AllowDecimalPoint
                      | NumberStyles.AllowThousands
                      | NumberStyles.AllowExponent
                      | NumberStyles.AllowCurrencySymbol
                , NumberFormatInfo.CurrentInfo, out result))
            {
                value = result / percentModifier;
                return true;
            }

            return false;
        }


        /// <summary>
        ///     <para>Parses a text expression into a <see cref="decimal" />.</para>
        ///     <para>The parsing follows the culture settings of the UI.</para>
        ///     <para>
        ///         When the text is just "50.5" then 50.5 should be parsed independently of plausibility, cultures correction
        ///         and other clever ideas.
        ///         So when typed in a UI field then try to be convinced about his good feeling and express your thoughts exactly
        ///         as you want. Prefixing the value with "+" may be a good idea.
        ///     </para>
        /// </summary>
        /// <param name="text">the text to parse</param>
        /// <returns>the parsed decimal</returns>
        /// <exception cref="FormatException">thrown when <paramref name="text" /> could not be parsed</exception>
        public static decimal Parse([NotNull] string text)
        {
            decimal percentModifier;

            // May be a percent value
            if (text
                .TrimEnd()
                .EndsWith("%"))
            {
                text = Strings.RemoveEnd(text, "%", StringComparison.CurrentCulture);
                percentModifier = 100;
            }
            else
            {
                percentModifier = 1;
            }

            return decimal.Parse(text, NumberStyles.AllowLeadingWhite
                                       | NumberStyles.AllowTrailingWhite
                                       | NumberStyles.AllowLeadingSign
                                       | NumberStyles.AllowDecimalPoint
                                       | NumberStyles.AllowThousands
                                       | NumberStyles.AllowExponent
                                       | NumberStyles.AllowCurrencySymbol
                , NumberFormatInfo.CurrentInfo) / percentModifier;
        }


        /// <summary>Parses a string in the US-Format ("1,000.50) into a decimal.</summary>
        /// <param name="str">string in international format</param>
        /// <returns>the parsed value</returns>
        public static decimal ParseUSFormat([NotNull] string str)
        {
            if (usNumberFormat == null)
            {
                usNumberFormat = CultureInfo.GetCultureInfo("en-US").NumberFormat;
            }

            return decimal.Parse(str, NumberStyles.AllowLeadingWhite
                                      | NumberStyles.AllowTrailingWhite
                                      | NumberStyles.AllowLeadingSign
                                      | NumberStyles.AllowDecimalPoint
                                      | NumberStyles.AllowThousands
                                      | NumberStyles.AllowExponent, usNumberFormat);
        }


        /// <summary>
        ///     Parses a <see cref="decimal" />. Interprets an empty or whitespace string as <c>null</c>.
        /// </summary>
        /// <param name="text">the text to be parsed</param>
        /// <returns></returns>
        public static decimal? ParseNullable([CanBeNull] string text)
        {
            if (text.IsInvisible())
            {
                return null;
            }

            return Parse(text);
        }


        /// <summary>Tests whether a value is in a defined range (from and to inclusive).</summary>
        /// <param name="d">the value to be tested</param>
        /// <param name="from">start of range (inclusive)</param>
        /// <param name="to">end of range (inclusive)</param>
        /// <returns><c>true</c> when <paramref name="d" /> is at least as big as <paramref name="from" /> and smaller or equal to <paramref name="to" /></returns>
        public static bool IsInRange(this decimal? d, decimal from, decimal to)
        {
            return d >= from
                   && d <= to;
        }


        /// <summary>
        ///     String conversion with <see cref="decimal.ToString(string)">predefined format</see>.
        /// </summary>
        public static string ToString(
            this decimal? value,
            [CanBeNull] string format =
                "###,###,###,###,###,###,###,###,###,###,###,##0.##################################")
        {
            if (!value.HasValue)
            {
                return "";
            }

            return value.Value.ToString(format);
        }


        /// <summary>
        ///     Formats the decimal like an ordinary number.
        /// </summary>
        /// <param name="value">the value</param>
        /// <param name="digits">the number of digits after the decimal point. Has no effect when <paramref name="format" /> is supplied</param>
        /// <param name="format">
        ///     When supplied, a user defined format is applied (see <see cref="ToString(decimal?, string)" />)
        ///     instead of simple parameters
        /// </param>
        public static string FormatAsNumber(this decimal? value, int digits = -1,
            [CanBeNull] string format = null)
        {
            if (!value.HasValue)
            {
                return "";
            }

            if (format.IsVisible())
            {
                return ToString(value, format);
            }

            if (digits != -1)
            {
                var digitsFormat = "###,###,###,###,###,###,###,###,###,###,###,##0";
                if (digits > 0)
                {
                    digitsFormat += "."
                            + new string('0', digits);
                }

                return value.Value.ToString(digitsFormat);
            }

            return ToString(value,
                "###,###,###,###,###,###,###,###,###,###,###,##0.###############################################");
        }


        /// <summary>
        ///     Formats the value as currency.
        /// </summary>
        /// <param name="value">the value</param>
        /// <param name="withCurrencySymbol">when <c>true</c> puts the currency symbol before the value</param>
        /// <param name="digits">the number of digits after the decimal point</param>
        public static string FormatAsCurrency(this decimal? value, bool withCurrencySymbol, int digits)
        {
            if (value == null)
            {
                return string.Empty;
            }

            // Create a Culture clone whose decimal digits is changed to the user preference
            var customCulture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
            customCulture.NumberFormat.CurrencyDecimalDigits = digits;
            if (!withCurrencySymbol)
            {
                customCulture.NumberFormat.CurrencySymbol = string.Empty;
            }

            return string.Format(customCulture, "{0:C}", value)
                .TrimStart();
        }


        /// <summary>
        ///     Formats the value as currency.
        /// </summary>
        /// <param name="value">the value</param>
        /// <param name="withCurrencySymbol">when <c>true</c> puts the currency symbol before the value</param>
        /// <param name="digits">the number of digits after the decimal point</param>
        /// <param name="format">you can use a user defined format instead</param>
        public static string FormatAsCurrency(this decimal? value, bool withCurrencySymbol, int digits, string format)
        {
            if (format.IsInvisible())
            {
                return FormatAsCurrency(value, withCurrencySymbol, digits);
            }

            return ToString(value, format);
        }


        /// <summary>
        ///     <para>Tries to parse a text expression and sets the result to either a <see cref="decimal" /> or <c>null</c>.</para>
        ///     <para>The parsing follows the culture settings of the UI.</para>
        ///     <para>
        ///         When the text is just "50.5" then 50.5 should be parsed independently of plausibility, cultures correction
        ///         and other clever ideas.
        ///         So when typed in a UI field then try to be convinced about his good feeling and express your thoughts exactly
        ///         as you want. Prefixing the value with "+" may be a good idea.
        ///     </para>
        /// </summary>
        /// <param name="text">the text to parse</param>
        /// <param name="value">the resulting value</param>
        /// <returns><c>true</c> when the text was successfully parsed</returns>
        public static bool TryParseNullable([NotNull] string text, ref decimal? value)
        {
            if (text.IsInvisible())
            {
                value = null;
                return true;
            }

            decimal result = 0;
            if (TryParse(text, ref result))
            {
                value = result;
                return true;
            }

            return false;
        }


        /// <summary>Tests whether a value is in a defined range (from and to inclusive).</summary>
        /// <param name="d">the value to be tested</param>
        /// <param name="from">start of range (inclusive)</param>
        /// <param name="to">end of range (inclusive)</param>
        /// <returns><c>true</c> when <paramref name="d" /> is at least as big as <paramref name="from" /> and smaller or equal to <paramref name="to" /></returns>
        public static bool IsInRange(this decimal d, decimal from, decimal to)
        {
            return d >= from
                   && d <= to;
        }


        /// <summary>
        ///     Compares two decimals each packed into a string
        /// </summary>
        /// <param name="left">a string containing a decimal</param>
        /// <param name="right">the other string</param>
        /// <returns>
        ///     <see cref="CompareResult.NotComparable" /> when one of the strings is unparsable, otherwise the
        ///     <see cref="CompareResult" /> of the two values
        /// </returns>
        public static CompareResult CompareDecimalsInStrings([NotNull] string left, [NotNull] string right)
        {
            decimal leftValue;
            // ReSharper disable once RedundantAssignment
            leftValue = 0;
            decimal rightValue;
            // ReSharper disable once RedundantAssignment
            rightValue = 0;

            if (!TryParse(left, ref leftValue) || !TryParse(right, ref rightValue))
            {
                return CompareResult.NotComparable;
            }

            return (CompareResult)decimal.Compare(leftValue, rightValue);
        }


        /// <summary>
        ///     Tests whether the equality of two decimals packed into a string. In contrast to plain string comparison,
        ///     a parsing is tried before string comparison.
        /// </summary>
        public static bool DecimalsInStringsAreEqual([NotNull] string left, [NotNull] string right)
        {
            if (left == right)
            {
                return true;
            }

            return CompareDecimalsInStrings(left, right) == CompareResult.Equal;
        }
    }
}
