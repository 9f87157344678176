/*
 * Extension methods that treat any non-generic IEnumerable as a sequence for display, iteration,
 * equality and hashing. Each string builder enumerates once and appends per element. They differ
 * only in the delimiters and in how an element is rendered: either through a caller-supplied
 * format or through Objects.ToSymbolString, which writes null as "null". Equals compares element
 * by element in enumeration order, while GetHashCode ignores order. Because Equals and GetHashCode
 * share names with object's instance methods, a call written as x.Equals(y) or x.GetHashCode()
 * binds to the instance method, and only a static call such as IEnumerables.Equals(x, y) reaches
 * these.
 */
using System;
using System.Windows;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace GalvoNex.DotNetExtensions
{
  /// <exclude/>
  public static class IEnumerables
  {
  #region Public Methods

    /// <summary>
    /// Converts the elements of <paramref name="enumerable"/> to their string
    /// representation and concatenates them to each other.
    /// </summary>
    /// <param name="format">format string to use on the elements of the collection. Defaults to "{0}".</param>
    public static string ToString(this System.Collections.IEnumerable enumerable, string start, string delimiter, string end, string format = "{0}")
    {
      int    count;

      // A null sequence gives an empty string, not start plus end. An empty sequence gives start
      // directly followed by end, for example "[]" for start "[" and end "]".
      if (enumerable == null) return "";

      count = 0;
      StringBuilder sb = new StringBuilder(start);

      foreach (object obj in enumerable)
      {
        // The delimiter goes before every element except the first, so start "[", delimiter ", "
        // and end "]" over 1, 2, 3 give "[1, 2, 3]".
        if (count > 0) sb.Append(delimiter);
        // Each element is rendered through Strings.FormatSafe with the format, for example format
        // "<{0}>" renders 5 as "<5>".
        sb.Append(Strings.FormatSafe(format, obj));
        count++;
      }

      sb.Append(end);

      return sb.ToString();
    }

    /// <summary>
    /// Converts the elements of <paramref name="enumerable"/> to their string
    /// representation and concatenates them to each other.
    /// </summary>
    public static string ToString(this System.Collections.IEnumerable enumerable, string delimiter)
    {
      return ToString(enumerable, "", delimiter, "", "{0}");
    }

    /// <summary>
    /// Creates a text based on the elements of the enumerable.
    /// </summary>
    /// <param name="format">format string to use on the elements of the collection. Defaults to "{0}".</param>
    public static string ToText(this System.Collections.IEnumerable enumerable, string format = "{0}")
    {
      if (enumerable == null) return "";

      StringBuilder sb = new StringBuilder();

      foreach (object obj in enumerable)
      {
        // Every element gets its own line, including the last, so three elements give three lines
        // that each end in a newline. string.Format throws FormatException on a malformed format.
        sb.AppendLine(string.Format(format, obj));
      }

      return sb.ToString();
    }

    /// <summary>
    /// Creates a text based on the elements of the enumerable.
    /// Elements are represented by their symbology.
    /// </summary>
    public static string ToSymbolText(this System.Collections.IEnumerable enumerable)
    {
      if (enumerable == null) return "null";

      StringBuilder sb    = new StringBuilder();
      int           count = 0;

      foreach (object obj in enumerable)
      {
        sb.AppendLine(obj.ToSymbolString());
        count++;
      }

      // The count is known only after enumerating, so the header line is inserted at the front
      // afterwards. For example, 1 and null give "Count = 2", then "1", then "null", each on its
      // own line.
      sb.Insert(0, "Count = " + count.ToString() + Environment.NewLine);

      return sb.ToString();
    }

    /// <summary>
    /// Creates a text based on the elements of the enumerable.
    /// Elements are represented by their symbology.
    /// </summary>
    public static string ToSymbolString(this System.Collections.IEnumerable enumerable)
    {
      if (enumerable == null) return "null";

      // Elements are wrapped in braces and separated by ", ", so 1, true and null give "{1, true,
      // null}".
      StringBuilder sb = new StringBuilder("{");

      int count = 0;
      foreach (object obj in enumerable)
      {
        if (count > 0) sb.Append(", ");
        sb.Append(obj.ToSymbolString());
        count++;
      }

      sb.Append("}");

      return sb.ToString();
    }

    /// <summary>
    /// Call the specified <paramref name="action"/> for each element.
    /// </summary>
    public static void ForEach(this System.Collections.IEnumerable enumerable, Action<object> action)
    {
      // A null sequence throws here, unlike the string builders above, which return early.
      foreach (object obj in enumerable)
      {
        action(obj);
      }
    }

    /// <summary>
    /// Call the specified <paramref name="action"/> for each element.
    /// </summary>
    public static void ForEach<T>(this System.Collections.Generic.IEnumerable<T> enumerable, Action<T> action)
    {
      foreach (T obj in enumerable)
      {
        action(obj);
      }
    }

    /// <summary>
    /// Two <i>IEnumerables</i> are considered equal if:
    /// <list type="number">
    ///   <item>They have the same number of elements</item>
    ///   <item>All their elements are mutually equal</item>
    /// </list>
    /// </summary>
    public static bool Equals(this System.Collections.IEnumerable enumerable, object obj)
    {
      // Anything that is not an IEnumerable, including null, is unequal.
      if (!(obj is System.Collections.IEnumerable))                                 return false;

      System.Collections.IEnumerator e1 = ((System.Collections.IEnumerable)obj).GetEnumerator();
      System.Collections.IEnumerator e2 = enumerable.GetEnumerator();

      using (e1 as IDisposable)
      using (e2 as IDisposable)
      while (true)
      {
        // Both enumerators advance in every round before comparing. If one runs out while the
        // other still has an element, the lengths differ and the result is false; for example, {1,
        // 2} against {1, 2, 3} fails in the third round.
        bool br1 = e1.MoveNext();
        bool br2 = e2.MoveNext();

        if (br1 != br2)
        {
          return false;
        }

        if (br1)
        {
          // Elements are compared with object.Equals, so order matters, and nested collections are
          // compared by their own Equals rather than element by element.
          if (!object.Equals(e1.Current, e2.Current))
          {
            return false;
          }
        }
        else
        {
          break;
        }
      }

      return true;
    }

  #region GetHashCode

    /// <summary>
    /// The implementation calculates the HashCode by calculating
    /// the Exlusive Or combination of all the HashCodes of the elements
    /// in the enumerable.
    /// </summary>
    public static int GetHashCode(this System.Collections.IEnumerable enumerable)
    {
      int ret = 0;

      foreach (object obj in enumerable)
      {
        // XOR ignores order, so {1, 2} and {2, 1} hash alike, and equal pairs cancel: int elements
        // {7, 7} hash to 0, the same as an empty sequence.
        ret = ret ^ (obj == null ? 0 : obj.GetHashCode());
      }

      return ret;
    }

    #endregion

  #endregion
  }
}
