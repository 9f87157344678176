#region Using directives

using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;

#endregion

namespace GalvoNex.DotNetExtensions
{
    /// <summary>
    ///     Exception for invalid arguments.
    /// </summary>
    [Serializable]
    public class InvalidArgumentException : ArgumentedException
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="InvalidArgumentException" /> class.
        /// </summary>
        /// <param name="arguments">
        ///     Arguments for the exception. Arguments for this context are already included
        ///     but may be augmented.
        /// </param>
        /// <remarks>
        ///     The data send as arguments are included into the translation dictionary even with the same
        ///     <paramref name="message">original message</paramref>.
        ///     Any extraction of plain text or comparing the exception should remove the arguments first.
        /// </remarks>
        public InvalidArgumentException([NotNull] [ItemNotNull] params Argument[] arguments)
            : base(Translator.T("Invalid argument"), arguments)
        {
        }


        /// <summary>
        ///     Initializes a new instance of the <see cref="InvalidArgumentException" /> class.
        /// </summary>
        /// <param name="argumentName">Name of the invalid argument. Will be included as an argument to the exception</param>
        /// <param name="arguments">
        ///     Arguments for the exception. Arguments for this context are already included
        ///     but may be augmented.
        /// </param>
        /// <remarks>
        ///     The data send as arguments are included into the translation dictionary even with the same
        ///     <paramref name="message">original message</paramref>.
        ///     Any extraction of plain text or comparing the exception should remove the arguments first.
        /// </remarks>
        public InvalidArgumentException([NotNull] string argumentName,
            [NotNull] [ItemNotNull] params Argument[] arguments)
            : base(Translator.T("Invalid argument '{0}'", argumentName), arguments)
        {
            this.AddData("argumentName", argumentName);
        }


        /// <summary>
        ///     Initializes a new instance of the <see cref="InvalidArgumentException" /> class.
        /// </summary>
        /// <param name="argumentName">Name of the invalid argument. Will be included as an argument to the exception</param>
        /// <param name="inner">Exception to be wrapped.</param>
        /// <param name="arguments">
        ///     Arguments for the exception. Arguments for this context are already included
        ///     but may be augmented.
        /// </param>
        /// <remarks>
        ///     The data send as arguments are included into the translation dictionary even with the same
        ///     <paramref name="message">original message</paramref>.
        ///     Any extraction of plain text or comparing the exception should remove the arguments first.
        /// </remarks>
        public InvalidArgumentException([NotNull] string argumentName, [CanBeNull] Exception inner,
            [NotNull] [ItemNotNull] params Argument[] arguments)
            : base(Translator.T("Invalid argument '{0}'", argumentName),
                inner, arguments
            )
        {
            this.AddData("argumentName", argumentName);
        }


        /// <summary>
        ///     Initializes a new instance of the <see cref="InvalidArgumentException" /> class.
        /// </summary>
        /// <param name="argumentName">Name of the invalid argument. Will be included as an argument to the exception</param>
        /// <param name="value">The invalid value to be displayed in the error message by calling "{2}" inside the format string.</param>
        /// <param name="arguments">
        ///     Arguments for the exception. Arguments for this context are already included
        ///     but may be augmented.
        /// </param>
        /// <remarks>
        ///     The data send as arguments are included into the translation dictionary even with the same
        ///     <paramref name="message">original message</paramref>.
        ///     Any extraction of plain text or comparing the exception should remove the arguments first.
        /// </remarks>
        public InvalidArgumentException([NotNull] string argumentName, [CanBeNull] object value,
            [NotNull] [ItemNotNull] params Argument[] arguments)
            : base(Translator.T("Invalid argument '{0}' with value {1}", argumentName, value.ToSymbolString()),
                arguments)
        {
            this.AddData("argumentName", argumentName);
            this.AddData("value", value);
        }


        /// <summary>
        ///     Initializes a new instance of the <see cref="InvalidArgumentException" /> class.
        /// </summary>
        /// <param name="argumentName">Name of the invalid argument. Will be included as an argument to the exception</param>
        /// <param name="value">The invalid value to be displayed in the error message by calling "{2}" inside the format string.</param>
        /// <param name="addText">Additional explanation text which is concatenated to the error message after the value (with ":").</param>
        /// <param name="arguments">
        ///     Arguments for the exception. Arguments for this context are already included
        ///     but may be augmented.
        /// </param>
        /// <remarks>
        ///     The data send as arguments are included into the translation dictionary even with the same
        ///     <paramref name="message">original message</paramref>.
        ///     Any extraction of plain text or comparing the exception should remove the arguments first.
        /// </remarks>
        public InvalidArgumentException([NotNull] string argumentName, [CanBeNull] object value,
            [NotNull] string addText,
            [NotNull] [ItemNotNull] params Argument[] arguments)
            : base(
                Translator.T("Invalid argument '{0}' with value {1}: {2}", argumentName, value.ToSymbolString(), addText
                ), arguments)
        {
            this.AddData("argumentName", argumentName);
            this.AddData("value", value);
            this.AddData("addText", addText);
        }


        /// <summary>
        ///     Initializes a new instance of the <see cref="InvalidArgumentException" /> class.
        /// </summary>
        /// <param name="argumentName">Name of the invalid argument. Will be included as an argument to the exception</param>
        /// <param name="value">The invalid value to be displayed in the error message by calling "{2}" inside the format string.</param>
        /// <param name="inner">Exception to be wrapped.</param>
        /// <param name="arguments">
        ///     Arguments for the exception. Arguments for this context are already included
        ///     but may be augmented.
        /// </param>
        /// <remarks>
        ///     The data send as arguments are included into the translation dictionary even with the same
        ///     <paramref name="message">original message</paramref>.
        ///     Any extraction of plain text or comparing the exception should remove the arguments first.
        /// </remarks>
        public InvalidArgumentException([NotNull] string argumentName, [CanBeNull] object value,
            [CanBeNull] Exception inner,
            [NotNull] [ItemNotNull] params Argument[] arguments)
            : base(Translator.T("Invalid argument '{0}' with value {1}", argumentName, value.ToSymbolString()
                ), inner, arguments
            )
        {
            this.AddData("argumentName", argumentName);
            this.AddData("value", value);
        }


        /// <summary>
        ///     Initializes a new instance of the <see cref="InvalidArgumentException" /> class.
        /// </summary>
        /// <param name="argumentName">Name of the invalid argument. Will be included as an argument to the exception</param>
        /// <param name="value">The invalid value to be displayed in the error message by calling "{2}" inside the format string.</param>
        /// <param name="addText">Additional explanation text which is concatenated to the error message after the value (with ":").</param>
        /// <param name="inner">Exception to be wrapped.</param>
        /// <param name="arguments">
        ///     Arguments for the exception. Arguments for this context are already included
        ///     but may be augmented.
        /// </param>
        /// <remarks>
        ///     The data send as arguments are included into the translation dictionary even with the same
        ///     <paramref name="message">original message</paramref>.
        ///     Any extraction of plain text or comparing the exception should remove the arguments first.
        /// </remarks>
        public InvalidArgumentException([NotNull] string argumentName, [CanBeNull] object value,
            [NotNull] string addText, [CanBeNull] Exception inner,
            [NotNull] [ItemNotNull] params Argument[] arguments)
            : base(
                Translator.T("Invalid argument '{0}' with value {1}: {2}", argumentName, value.ToSymbolString(),
                    addText), inner,
                arguments)
        {
            this.AddData("argumentName", argumentName);
            this.AddData("value", value);
            this.AddData("addText", addText);
        }

        
        
        /// <summary>Initializes a new instance of the <see cref="InvalidArgumentException"/> class with serialized data.</summary>
        protected InvalidArgumentException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
