/*
 * Converts handles to hexadecimal text and back, so a handle can be written into strings and read
 * back. IntPtr.Zero and an empty string map to each other.
 */
using System;
using System.Windows;
using Microsoft.Win32;
using System.Security.AccessControl;

namespace GalvoNex.DotNetExtensions
{
  /// <exclude/>
  public static class IntPtrs
  {
  #region ToHexString
    
    public static string ToHexString(this IntPtr handle, bool leadingZeros = false)
    {
      if (handle == IntPtr.Zero) return "";

      // The pointer is widened to 64 bits and printed in uppercase with at least eight digits. For
      // example, 0x1A2B gives "00001A2B", which is trimmed to "1A2B" unless leadingZeros is set.
      ulong value = (ulong)(long)handle;
      string ret = value.ToString("X8");

      if(!leadingZeros)
      {
        ret = ret.TrimStart('0');
      }

      return ret;
    }

    public static IntPtr FromHexString(string hex)
    {
      if (Strings.IsInvisible(hex))  return IntPtr.Zero;
      
      return (IntPtr)Convert.ToInt64(hex, 16);
    }

  #endregion
  }
}
