/*
 * Maps null, empty or whitespace-only text to null; other text is returned unchanged.
 */
using System;
using System.Linq;
using System.Text;

namespace GalvoNex.DotNetExtensions
{
   static partial class Strings
   {
      public static string ToNullIfInvisible(this string str)
      {
         return string.IsNullOrWhiteSpace(str) ? null : str;
      }
   }
}
