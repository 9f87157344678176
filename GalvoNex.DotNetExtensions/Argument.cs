#region Using directives

using System.Runtime.Serialization;
using JetBrains.Annotations;

#endregion

namespace GalvoNex.DotNetExtensions
{
    /// <summary>
    ///     A name/value pair that gives context, e.g. to an <see cref="ArgumentedException" />, or an option to a request.
    /// </summary>
    [DataContract]
    public class Argument
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="Argument" /> class.
        /// </summary>
        /// <param name="name">name of the value</param>
        /// <param name="value">the value</param>
        public Argument([NotNull] string name, [CanBeNull] object value)
        {
            Name = name;
            Value = value;
        }


        /// <summary>
        ///     Name of the value.
        /// </summary>
        [NotNull]
        [DataMember]
        public string Name { get; private set; }


        /// <summary>
        ///     The value.
        /// </summary>
        [CanBeNull]
        [DataMember]
        public object Value { get; private set; }
    }
}
