using System;
using System.Windows.Input;

namespace GalvoNex.DotNetExtensions
{
    public static class Keyboards
    {
        public static bool IsKeyDown(Key key)
        {
            try
            {
                return (Win32.GetAsyncKeyState((Win32.VirtualKey)KeyInterop.VirtualKeyFromKey(key)) & 0x8000) == 0x8000; // 0x8000 = down
            }
            catch (InvalidOperationException)
            {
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
                catch (InvalidOperationException)
                {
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
                catch (InvalidOperationException)
                {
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
                catch (InvalidOperationException)
                {
                    return false;
                }
            }
        }

        public static bool IsOnlyCtrlDown => IsCtrlDown && !IsAltDown && !IsShiftDown;
        public static bool IsOnlyAltDown => !IsCtrlDown && IsAltDown && !IsShiftDown;
        public static bool IsOnlyShiftDown => !IsCtrlDown && !IsAltDown && IsShiftDown;

        public static bool IsModifierDown => IsAltDown || IsCtrlDown || IsShiftDown;

        public static bool IsBreakDown
        {
            get
            {
                try
                {
                    return IsKeyDown(Key.Cancel);
                }
                catch (InvalidOperationException)
                {
                    return false;
                }
            }
        }
    }
}
