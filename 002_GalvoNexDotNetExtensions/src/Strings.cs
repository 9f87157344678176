using System;
using System.Linq;
using System.Text;

namespace GalvoNex.DotNetExtensions
{
   static class Strings
   {
      /// <summary>
      /// returns true if the string is null or consists of space and control characters only
      /// </summary>
      public static bool IsInvisible(this string str)
      {
         return string.IsNullOrWhiteSpace(str);
      }

      /// <summary>
      /// returns true if the string contains at least one visible character
      /// </summary>
      public static bool IsVisible(this string str)
      {
         return !string.IsNullOrWhiteSpace(str);
      }

      /// <summary>
      /// returns the first length characters
      /// </summary>
      public static string Left(this string str, int length)
      {
         if (str == null)
         {
            return "";
         }
         if (length >= str.Length)
         {
            return str;
         }
         return str.Substring(0, length);
      }

      /// <summary>
      /// returns length characters from str, stating at index.
      /// If length is longer than the length of the string, the end of the string is returned.
      /// if index equals or exceeds the length of the string, an empty string is returned.
      /// If index is smaller than 0, index is treated as 0.
      /// </summary>
      public static string Mid(this string str, int index, int length)
      {
         if (str == null)
         {
            return "";
         }
         var start = Ints.MinMax(index, 0, str.Length);
         var end = Ints.MinMax(index + length, 0, str.Length);
         return str.Substring(start, Math.Max(end - start, 0));
      }


      /// <summary>
      /// returns the last "length" characters
      /// </summary>
      public static string Right(this string str, int length)
      {
         if (str == null)
         {
            return "";
         }
         if (str.Length <= length)
         {
            return str;
         }
         return str.Substring(str.Length - length);
      }

      /// <summary>
      /// returns the part of the string starting with index, or an empty string, if index is out of range.
      /// </summary>
      public static string Rest(this string str, int index)
      {
         if (str == null)
         {
            return string.Empty;
         }
         if (index >= str.Length)
         {
            return string.Empty;
         }
         return str.Substring(index);
      }

      /// <summary>
      /// Determine the position of a sub string str within another string
      /// </summary>
      /// <param name="str">the string in which to search</param>
      /// <param name="subString">the string to look for</param>
      /// <param name="startIndex">Optional start index, default is 0</param>
      /// <returns>Zero based position of the subString in str, or the length of str if not found</returns>
      public static int Pos(this string str, string subString, int startIndex = 0)
      {
         var index = str.IndexOf(subString, startIndex);
         if (index == -1)
         {
            index = str.Length;
         }
         return index;
      }

      /// <summary>
      /// Puts a string into double quotes and performs replacements so that the string can be understood by the compiler
      /// </summary>
      public static string Quote(this string str)
      {
         if (str == null)
         {
            return string.Empty;
         }
         var sb = new StringBuilder("\"");
         foreach (var c in str)
         {
            switch (c)
            {
               case '"':
                  sb.Append("\\\"");
                  break;
               case '\\':
                  sb.Append("\\\\");
                  break;
               case '\n':
                  sb.Append("\\n");
                  break;
               case '\r':
                  sb.Append("\\r");
                  break;
               case '\t':
                  sb.Append("\\t");
                  break;
               default:
                  sb.Append(c);
                  break;
            }
         }
         sb.Append("\"");
         return sb.ToString();
      }

      /// <summary>
      /// Puts a string into double quotes and performs replacements so that the string can be understood by the Windows command interpreter
      /// </summary>
      public static string QuoteDos(this string str)
      {
         return "\"" + str.Replace("\"", "\"\"") + "\"";
      }

      /// <summary>
      /// Split a string into multiple string using a common string as delimiter.
      /// </summary>
      /// <param name="str">the original string</param>
      /// <param name="delimiter">the delimiter between substrings</param>
      /// <param name="options">options are trimming white spaces and removing empty strings from the result</param>
      /// <returns>array of parts of the original string delimited by delimiter</returns>
      public static string[] Split(this string str, string delimiter, StringSplitOptions options = StringSplitOptions.None)
      {
         if (str == null)
         {
            return new string[0];
         }
         return str.Split(new[] { delimiter }, options);
      }

      /// <summary>
      /// Remove the "start" string from the beginning of the str. If the str doesn't start with start,
      /// the original string is returned.
      /// </summary>
      /// <param name="str">The original string</param>
      /// <param name="start">The beginning to be removed from the string</param>
      /// <param name="comparisonType">Comparison type, defaults to case sensitive</param>
      public static string RemoveStart(this string str, string start, StringComparison comparisonType = StringComparison.CurrentCulture)
      {
         if ((str != null) && str.StartsWith(start, comparisonType))
         {
            return str.Remove(0, start.Length);
         }
         return str;
      }

      /// <summary>
      /// Puts an arbitrary number of objects between delimiters. Each object is converted into a string and if the string is not null or empty
      /// it is put into the output.
      /// </summary>
      /// <param name="delimiter">The delimiter string</param>
      /// <param name="objects">A variable number of zero or more objects</param>
      /// <returns>The compound string</returns>
      /// <remarks>The Strings.Join method has a signature diametrically opposed to String.Join(). While String.Join() joins objects
      ///  first into strings and than delimits them, Strings.Join() puts strings between a variable number of objects converting 
      ///  each to a string.
      /// </remarks>
      public static string Join(string delimiter, params object[] objects)
      {
         var builder = new StringBuilder();
         foreach (var obj in objects)
         {
            var str = Convert.ToString(obj);
            if (str.IsVisible())
            {
               if (builder.Length > 0)
               {
                  builder.Append(delimiter);
               }
               builder.Append(str);
            }
         }
         return builder.ToString();
      }

      public static string ToNullIfInvisible(this string str)
      {
         return string.IsNullOrWhiteSpace(str) ? null : str;
      }
   }
}
