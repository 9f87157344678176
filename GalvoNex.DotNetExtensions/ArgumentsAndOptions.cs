#region Using directives

using System.Runtime.Serialization;
using JetBrains.Annotations;

#endregion

namespace GalvoNex.DotNetExtensions
{
    /// <summary>
    ///     The request a client posts to a <see cref="MessageEndpoint" />: a command line and its options.
    /// </summary>
    [DataContract]
    public class ArgumentsAndOptions
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ArgumentsAndOptions" /> class.
        /// </summary>
        /// <param name="arguments">the command followed by its arguments</param>
        /// <param name="options">the options of the command</param>
        public ArgumentsAndOptions([NotNull] StringList arguments, [NotNull] ArgumentList options)
        {
            Arguments = arguments;
            Options = options;
        }


        /// <summary>
        ///     The command followed by its arguments.
        /// </summary>
        [NotNull]
        [DataMember]
        public StringList Arguments { get; private set; }


        /// <summary>
        ///     The options of the command.
        /// </summary>
        [NotNull]
        [DataMember]
        public ArgumentList Options { get; private set; }
    }
}
