#region Using directives

using System.Collections.Generic;
using System.Runtime.Serialization;

#endregion

namespace GalvoNex.DotNetExtensions
{
    /// <summary>
    ///     A list of <see cref="Argument">arguments</see>, e.g. the options of a request.
    /// </summary>
    [CollectionDataContract]
    public class ArgumentList : List<Argument>
    {
    }
}
