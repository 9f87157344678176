#region Using directives

using System.Collections.Generic;
using System.Runtime.Serialization;
using JetBrains.Annotations;

#endregion

namespace GalvoNex.DotNetExtensions
{
    /// <summary>
    ///     A list of strings.
    /// </summary>
    [CollectionDataContract]
    public class StringList : List<string>
    {
        /// <summary>
        ///     Initializes a new, empty instance of the <see cref="StringList" /> class.
        /// </summary>
        public StringList()
        {
        }


        /// <summary>
        ///     Initializes a new instance of the <see cref="StringList" /> class holding <paramref name="items" />.
        /// </summary>
        /// <param name="items">the strings of the list</param>
        public StringList([NotNull] [ItemCanBeNull] params string[] items)
            : base(items)
        {
        }


        /// <summary>
        ///     Adds each item, formatted with <paramref name="format" />.
        /// </summary>
        /// <param name="items">the items to add</param>
        /// <param name="format">format string with the placeholder {0} for the item, e.g. "{0}"</param>
        public void AddRange([NotNull] [ItemCanBeNull] IEnumerable<string> items, [NotNull] string format)
        {
            foreach (var item in items)
            {
                Add(string.Format(format, item));
            }
        }
    }
}
