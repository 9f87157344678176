#region Using directives

using System;
using System.Reflection;
using System.Text;
using JetBrains.Annotations;

#endregion

namespace GalvoNex.DotNetExtensions
{
    /// <summary>
    ///     Helpers that look into objects through reflection.
    /// </summary>
    public static class Reflections
    {
        /// <summary>
        ///     Lists the public readable properties of an object, one line "Name = value" each.
        /// </summary>
        /// <param name="obj">the object</param>
        /// <param name="excludedProperties">names of the properties to leave out</param>
        /// <returns>the lines; a property whose getter throws shows the exception's message</returns>
        [NotNull]
        public static string DumpObject([NotNull] object obj, [NotNull] [ItemNotNull] StringList excludedProperties)
        {
            var dump = new StringBuilder();
            foreach (var property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead
                    || property.GetIndexParameters().Length > 0
                    || excludedProperties.Contains(property.Name))
                {
                    continue;
                }

                string value;
                try
                {
                    value = property.GetValue(obj).ToSymbolString();
                }
                catch (Exception ex)
                {
                    value = Translator.T("*** Exception getting the value: {0}", (ex.InnerException ?? ex).Message);
                }

                dump.AppendLine(property.Name + " = " + value);
            }

            return dump.ToString();
        }
    }
}
