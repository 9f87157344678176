#region Using directives

using System.Text;
using JetBrains.Annotations;

#endregion

namespace GalvoNex.DotNetExtensions
{
    /// <summary>
    ///     Extensions for <see cref="StringBuilder" />.
    /// </summary>
    public static class StringBuilders
    {
        /// <summary>
        ///     Replaces each placeholder "{Name}" by the symbolic text of the value of the argument with that name.
        /// </summary>
        /// <param name="builder">the text holding the placeholders</param>
        /// <param name="arguments">the arguments whose values are filled in</param>
        public static void ReplacePlaceHolders([NotNull] this StringBuilder builder,
            [NotNull] [ItemNotNull] params Argument[] arguments)
        {
            foreach (var argument in arguments)
            {
                builder.Replace("{" + argument.Name + "}", argument.Value.ToSymbolString());
            }
        }
    }
}
