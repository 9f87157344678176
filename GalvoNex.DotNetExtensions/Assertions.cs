#region Using directives

using JetBrains.Annotations;

#endregion

namespace GalvoNex.DotNetExtensions
{
    /// <summary>
    ///     Helper methods for checking incoming parameters.
    /// </summary>
    public static class Assertions
    {
        /// <summary>
        ///     <para>Checks a condition.</para>
        ///     <para>When the condition is <c>false</c> throws an argumented exception with an explanation text.</para>
        ///     <para>The explanation text is gained by using <paramref name="conditionText" />.</para>
        /// </summary>
        /// <param name="condition">condition to be checked</param>
        /// <param name="conditionText">
        ///     description of <paramref name="condition" />. This text is included in the exception
        ///     message
        /// </param>
        /// <param name="arguments">context information that was available to the caller</param>
        /// <remarks>Use this with conditions that are based on this object's internal state.</remarks>
        /// <exception cref="ArgumentedException">thrown when the condition fails</exception>
        /// <example>
        ///     <code>
        /// Asserions.Assert(bytes.Length / 2 * 2 == bytes.Length, "bytes.Length / 2 * 2 == bytes.Length", bytes,
        ///    new Argument("bytes.Length", bytes.Length));
        /// </code>
        /// </example>
        public static void Assert(bool condition, [CanBeNull] string conditionText,
            [CanBeNull] [ItemNotNull] params Argument[] arguments)
        {
            if (!condition)
            {
                throw new ArgumentedException(
                    Translator.T("Assertion failed: {0}", conditionText), arguments
                );
            }
        }


        /// <summary>
        ///     <para>
        ///         Checks a parameter, whether it is null when it is not allowed. An exception is thrown, when the check fails.
        ///     </para>
        /// </summary>
        /// <param name="argumentName">name of the checked parameter</param>
        /// <param name="obj">the checked parameter</param>
        /// <param name="addText">
        ///     Optional additional text which is appended after the message (separated by ". " = ".Space"). A
        ///     dot is also added after <paramref name="addText" />.
        /// </param>
        /// <exception cref="ArgumentedException">thrown when the check fails</exception>
        /// <example>
        ///     <code>
        /// Assertions.CheckObject("strings", strings);
        /// </code>
        /// </example>
        public static void CheckObject([NotNull] string argumentName, [CanBeNull] object obj,
            [CanBeNull] string addText = null)
        {
            if (obj == null)
            {
                throw new ArgumentedException(
                    Strings.Join(". ",
                        Translator.T("'null' not allowed for '{0}'", argumentName),
                        addText), new Argument(argumentName, obj)
                );
            }
        }
    }
}
