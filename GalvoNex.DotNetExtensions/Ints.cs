/*
 * Small integer helpers: an inclusive range check, culture-aware parsing, clamping and a
 * membership test.
 */
using System.Windows;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Globalization;

namespace GalvoNex.DotNetExtensions
{
  /// <exclude/>
  public static class Ints
  {
  #region Public Methods

    /// <summary>
    /// Checks whether this instance is within the range from from to to (inclusive)
    /// </summary>
    /// <returns>true, if i is greater than or equal to from and less than or equal to to - otherwise false</returns>
    public static bool IsInRange(this int i, int from, int to)
    {
      return i >= from && i <= to;
    }

    /// <summary>
    /// Parses the string representation of an int.
    /// </summary>
    public static int Parse(string text)
    {
      // Parsing uses the current culture and accepts surrounding spaces, a sign and group
      // separators, so under an en-US culture " -1,234 " parses to -1234. A decimal point or an
      // exponent is rejected.
      return int.Parse(text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands, NumberFormatInfo.CurrentInfo);
    }

    public static int MinMax(this int val, int min, int max)
    {
      // For example, 15 clamped to 0..10 gives 10, and -3 gives 0.
      if (val < min) return min;
      if (val > max) return max;
      return val;
    }

    #region IsOneOf
    
    public static bool IsOneOf(this int value, params int[] values)
    {
      // An empty values list gives false.
      foreach (int val in values)
      {
        if (value == val) return true;
      }

      return false;
    }

#endregion

  #endregion
  }
}
