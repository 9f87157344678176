/*
 * General extension methods for any object: null-safe conversion to text, emptiness checks,
 * detection of a WPF placeholder object, disposal, and a symbolic rendering. The enumerable and
 * exception helpers use that rendering in their texts.
 */
using System;
using System.Windows;
using System.Collections;

namespace GalvoNex.DotNetExtensions
{
  /// <exclude/>
  public static class Objects
  {
  #region ToNonNullString

    public static string ToNonNullString(this object obj)
    {
      // Convert.ToString returns an empty string for null, and this check also covers a type whose
      // ToString returns null.
      string ret = Convert.ToString(obj);

      if (ret == null) return "";

      return ret;
    }

  #endregion

  #region IsInvisible

    public static bool IsInvisible(this object obj)
    {
      // Null, DBNull, a string that its own IsInvisible rejects, and an empty IList count as
      // invisible. Any other object, such as the number 0 or an empty collection that is not an
      // IList, is visible.
      if (obj == null || obj == DBNull.Value) return true;
      if (obj.GetType() == typeof(string))   return ((string)obj).IsInvisible();
      if (obj is IList)                      return ((IList)obj).Count == 0;

      return false;
    }

  #endregion

  #region IsVisible

    public static bool IsVisible(this object obj)
    {
      return !obj.IsInvisible();
    }

  #endregion

  #region IsNamedObject

    /// <summary>
    /// Determines whether the specified obj is named object.
    /// This may occur in dependency properties.
    /// </summary>
    /// <param name="obj">The obj.</param>
    /// <returns><c>true</c> if the specified obj is named object; otherwise, <c>false</c>.</returns>
    public static bool IsNamedObject(this object obj)
    {
      // The full type name is compared as text because the type is internal to WPF and cannot be
      // referenced.
      return obj != null && obj.GetType().FullName == "MS.Internal.NamedObject";
    }

    #endregion

    public static void Dispose(this object obj)
    {
      // Null and objects that are not IDisposable are ignored.
      if(obj is IDisposable)
      {
        ((IDisposable)obj).Dispose();
        GC.SuppressFinalize(obj);
      }
    }

    /// <summary>
    /// Returns the symbolic string representation of this <i>Object</i>.
    /// <list type="bullet">
    ///   <item>
    ///     If <i>this</i> is <b>null</b>, "null" is returned.
    ///     </item>
    ///   <item>
    ///     If <i>this</i> is a <i>string</i>, the result is <i>Quote(this.ToString())</i>.
    ///     </item>
    ///   <item>
    ///     If <i>this</i> is a <i>bool</i>, <b>true</b> or <b>false</b> is returned according to <i>this</i>.
    ///     </item>
    ///   <item>
    ///     If <i>this</i> is a <i>Guid</i>, a string which is surrounded with '{' and '}' is returned.
    ///     </item>
    ///   <item>
    ///     any other <i>this.ToString()</i> is returned.
    ///     </item>
    ///   </list>
    /// </summary>
    public static string ToSymbolString(this object obj)
    {
      if (obj == null)
      {
        return "null";
      }

      if (obj is string)
      {
        return Strings.Quote(obj.ToString());
      }

      // For example, true gives "true" rather than bool's "True", and a Guid gets braces around
      // its default hyphenated form.
      if (obj is bool)
      {
        if ((bool)obj)
        {
          return "true";
        }
        else
        {
          return "false";
        }
      }

      if (obj is Guid)
      {
        return "{" + obj.ToString() + "}";
      }


      // Numbers and other values use their own ToString and so follow the current culture where
      // that applies; 1.5 can show as "1,5".
      return obj.ToString();
    }
  }
}
