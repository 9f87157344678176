#region Using directives

using System;
using JetBrains.Annotations;

#endregion

namespace GalvoNex.DotNetExtensions
{
    /// <summary>
    ///     Static helpers to handle enums better.
    /// </summary>
    public static class Enums
    {
        /// <summary>
        ///     Uses comparison by <c>==</c> to test whether the current actualEnum is equal to one of the values given as
        ///     parameters.
        /// </summary>
        /// <param name="actualEnum">current actualEnum</param>
        /// <param name="values">values to be compared with</param>
        /// <returns><c>true</c> if they are equal (this is executed as double <c>==</c> comparison with <c>object</c> and this method)</returns>
        public static bool IsOneOf([NotNull] this Enum actualEnum, [NotNull] [ItemNotNull] params Enum[] values)
        {
            foreach (Enum enumValueToCompare in values)
            {
                if (Equals(actualEnum, enumValueToCompare))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        ///     <para>
        ///         Case-sensitive version (see
        ///         http://msdn.microsoft.com/en-us/library/essfb559.aspx)
        ///         for <see cref="Enum.Parse(Type,string)" />.
        ///     </para>
        ///     <para>
        ///         Parses text into a 1:1 corresponding enum value. When no mapping is found, an exception is thrown
        ///         <para>
        ///             When parameter <paramref name="valueStr" /> is <c>null</c> it is translated into
        ///             "Undefined" (contrary to "None"). Nice Idea - don't know where the idea came from.
        ///         </para>
        ///     </para>
        /// </summary>
        [NotNull]
        public static T Parse<T>([CanBeNull] string valueStr, bool ignoreCase = false)
        {
            if (valueStr == null)
            {
                valueStr = "Undefined";
            }

            try
            {
                return (T)Enum.Parse(typeof(T), valueStr, ignoreCase);
            }
            catch (Exception ex)
            {
                throw new InvalidEnumValueException(
                    Translator.T("Value \"{0}\" for type '{1}'", valueStr, typeof(T).Name), ex,
                    new Argument("value", valueStr), new Argument("enumType", typeof(T)));
            }
        }


        /// <summary>
        ///     <para>
        ///         Case-sensitive version (see
        ///         http://msdn.microsoft.com/en-us/library/essfb559.aspx)
        ///         for <see cref="Enum.Parse(Type,string)" />.
        ///     </para>
        ///     <para>
        ///         Parses text into a 1:1 corresponding enum value. When no mapping is found, an exception is thrown
        ///         <para>
        ///             When parameter <paramref name="valueStr" /> is <c>null</c> it is translated into
        ///             "Undefined" (contrary to "None"). Nice Idea - don't know where the idea came from.
        ///         </para>
        ///     </para>
        /// </summary>
        /// <returns>true when valueStr was successfully parsed</returns>
        /// <typeparam name="T">type of the enum</typeparam>
        public static bool TryParse<T>([CanBeNull] string valueStr, [NotNull] ref T value, bool ignoreCase = false)
        {
            if (valueStr == null)
            {
                valueStr = "Undefined";
            }

            try
            {
                value = (T)Enum.Parse(typeof(T), valueStr, ignoreCase);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
