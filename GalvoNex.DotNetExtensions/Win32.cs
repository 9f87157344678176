#region Using directives

using System;
using System.Runtime.InteropServices;
using JetBrains.Annotations;

#endregion

namespace GalvoNex.DotNetExtensions
{
    /// <summary>
    ///     Calls into the Windows API (user32 and kernel32).
    /// </summary>
    public static class Win32
    {
        /// <summary>
        ///     Parent of message-only windows.
        /// </summary>
        public static readonly IntPtr HWND_MESSAGE = new IntPtr(-3);

        /// <summary>
        ///     Exit code of a process that is still running.
        /// </summary>
        private const uint STILL_ACTIVE = 259;

        /// <summary>
        ///     Access right that suffices to read a process's exit code.
        /// </summary>
        private const uint PROCESS_QUERY_LIMITED_INFORMATION = 0x1000;

        /// <summary>
        ///     Milliseconds that <see cref="GetWindowTextTimeLimited" /> waits for a window.
        /// </summary>
        private const uint WindowTextTimeoutMs = 1000;


        /// <summary>
        ///     Virtual-key codes.
        /// </summary>
        public enum VirtualKey
        {
            /// <summary>Control-break</summary>
            VK_CANCEL = 0x03,

            /// <summary>Left Shift</summary>
            VK_LSHIFT = 0xA0,

            /// <summary>Right Shift</summary>
            VK_RSHIFT = 0xA1,

            /// <summary>Left Ctrl</summary>
            VK_LCONTROL = 0xA2,

            /// <summary>Right Ctrl</summary>
            VK_RCONTROL = 0xA3,

            /// <summary>Left Alt</summary>
            VK_LMENU = 0xA4,

            /// <summary>Right Alt</summary>
            VK_RMENU = 0xA5
        }


        /// <summary>
        ///     Window messages.
        /// </summary>
        public enum Message : uint
        {
            /// <summary>Gets a window's text.</summary>
            WM_GETTEXT = 0x000D,

            /// <summary>Gets the length of a window's text.</summary>
            WM_GETTEXTLENGTH = 0x000E,

            /// <summary>The session is about to end.</summary>
            WM_QUERYENDSESSION = 0x0011,

            /// <summary>Data of a <see cref="MessageEndpoint" /> are ready (WM_APP + 1).</summary>
            ATLAS_ENDPOINTMESSAGE = 0x8001
        }


        /// <summary>
        ///     Flags of <see cref="SendMessageTimeout" />.
        /// </summary>
        [Flags]
        public enum SMTOFlags : uint
        {
            /// <summary>The caller may handle other messages while it waits.</summary>
            SMTO_NORMAL = 0x0,

            /// <summary>Returns at once when the receiving thread seems hung.</summary>
            SMTO_ABORTIFHUNG = 0x2
        }


        /// <summary>
        ///     Tells whether a key is down when called, in the high bit of the result.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern short GetAsyncKeyState(VirtualKey vKey);


        /// <summary>
        ///     Id of the calling process.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern uint GetCurrentProcessId();


        /// <summary>
        ///     Gives a window a new parent.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);


        /// <summary>
        ///     Tells whether a handle names an existing window.
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool IsWindow(IntPtr hWnd);


        /// <summary>
        ///     Finds the next child window of <paramref name="hWndParent" /> after <paramref name="hWndChildAfter" />.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr FindWindowEx(IntPtr hWndParent, IntPtr hWndChildAfter,
            [CanBeNull] string lpszClass, [CanBeNull] string lpszWindow);


        /// <summary>
        ///     Gets the thread and the process that created a window.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);


        /// <summary>
        ///     Sends a message to a window and waits at most <paramref name="uTimeout" /> milliseconds for it to be handled.
        /// </summary>
        /// <returns>zero when the call failed or timed out</returns>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr SendMessageTimeout(IntPtr hWnd, Message msg, IntPtr wParam, IntPtr lParam,
            SMTOFlags fuFlags, uint uTimeout, out IntPtr lpdwResult);


        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr OpenProcess(uint dwDesiredAccess, bool bInheritHandle, uint dwProcessId);


        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetExitCodeProcess(IntPtr hProcess, out uint lpExitCode);


        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool CloseHandle(IntPtr hObject);


        /// <summary>
        ///     The Win32 error code of the last of these calls that failed.
        /// </summary>
        public static int GetLastError()
        {
            return Marshal.GetLastWin32Error();
        }


        /// <summary>
        ///     Gets the title of a window without blocking on a window that hangs.
        /// </summary>
        /// <returns>the title, or "" when the window didn't answer in time</returns>
        [NotNull]
        public static string GetWindowTextTimeLimited(IntPtr hWnd)
        {
            IntPtr length;
            if (SendMessageTimeout(hWnd, Message.WM_GETTEXTLENGTH, IntPtr.Zero, IntPtr.Zero,
                    SMTOFlags.SMTO_ABORTIFHUNG, WindowTextTimeoutMs, out length) == IntPtr.Zero)
            {
                return "";
            }

            var capacity = (int)length + 1;
            var buffer = Marshal.AllocHGlobal(capacity * sizeof(char));
            try
            {
                IntPtr copied;
                if (SendMessageTimeout(hWnd, Message.WM_GETTEXT, (IntPtr)capacity, buffer,
                        SMTOFlags.SMTO_ABORTIFHUNG, WindowTextTimeoutMs, out copied) == IntPtr.Zero)
                {
                    return "";
                }

                return Marshal.PtrToStringUni(buffer, (int)copied);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }


        /// <summary>
        ///     Tells whether a process is still running.
        /// </summary>
        /// <param name="processId">id of the process</param>
        public static bool IsProcessStillActive(uint processId)
        {
            var process = OpenProcess(PROCESS_QUERY_LIMITED_INFORMATION, false, processId);
            if (process == IntPtr.Zero)
            {
                return false;
            }

            try
            {
                uint exitCode;
                return GetExitCodeProcess(process, out exitCode) && exitCode == STILL_ACTIVE;
            }
            finally
            {
                CloseHandle(process);
            }
        }
    }
}
