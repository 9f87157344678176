/*
 * Reads the live physical state of single keys and of modifier combinations, independent of any
 * window's message queue. Each WPF Key is mapped to a Win32 virtual key and its asynchronous key
 * state is queried. The modifier properties treat the left and right keys alike. The "Only"
 * properties combine them so that exactly one modifier group must be held.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace GalvoNex.DotNetExtensions
{
  /// <exclude/>
  public static class Keyboards
  {
  #region Public Methods

    public static bool IsKeyDown(Key key)
    {
      try
      {
        // KeyInterop converts the WPF Key to its Win32 virtual-key code, which is then cast to the
        // Win32.VirtualKey type the wrapper expects.
        Win32.VirtualKey vk = (Win32.VirtualKey)KeyInterop.VirtualKeyFromKey(key);
        
        int keyState  =  Win32.GetAsyncKeyState(vk);
        
        // The high bit of the returned state means the key is down at the moment of the call. The
        // low bit, which reports presses since the last query, is ignored.
        return (keyState & 0x8000) == 0x8000;
      }
      catch(InvalidOperationException)
      {
        // No value for given key
        Log.Info("Invalid OP");
        // A key that cannot be mapped is logged and reported as up, rather than letting the
        // exception propagate.
        return false;
      }
    }

    public static bool IsCtrlDown
    {
      get
      {
        try
        {
          return IsKeyDown(Key.LeftCtrl) || IsKeyDown(Key.RightCtrl);
        }
        catch(InvalidOperationException )
        {
          // No value for given key
          return false;
        }
      }
    }

    public static bool IsAltDown
    {
      get
      {
        try
        {
          return IsKeyDown(Key.LeftAlt) || IsKeyDown(Key.RightAlt);
        }
        catch(InvalidOperationException )
        {
          // No value for given key
          return false;
        }
      }
    }

    public static bool IsShiftDown
    {
      get
      {
        try
        {
          return IsKeyDown(Key.LeftShift) || IsKeyDown(Key.RightShift);
        }
        catch(InvalidOperationException)
        {
          // No value for given key
          return false;
        }
      }
    }

    public static bool IsOnlyCtrlDown
    {
      get
      {
        // Each property reads its keys again, so these combinations come from several separate
        // state reads rather than from one snapshot.
        return IsCtrlDown && !IsAltDown && !IsShiftDown;
      }
    }

    public static bool IsOnlyAltDown
    {
      get
      {
        return !IsCtrlDown && IsAltDown && !IsShiftDown;
      }
    }

    public static bool IsOnlyShiftDown
    {
      get
      {
        return !IsCtrlDown && !IsAltDown && IsShiftDown;
      }
    }

    public static bool IsModifierDown
    {
      get
      {
        return IsAltDown || IsCtrlDown || IsShiftDown;
      }
    }

    public static bool IsBreakDown
    {
      get
      {
        try
        {
          // The break check uses Key.Cancel.
          return IsKeyDown(Key.Cancel);
        }
        catch(InvalidOperationException)
        {
          // No value for given key
          return false;
        }
      }
    }

  #endregion
  }
}
