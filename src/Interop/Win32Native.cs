using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.Interop.Win32Native
{
    /// <summary>
    /// Declarations of user32
    /// </summary>
    internal static class User32
    {
        /// <summary>
        /// The Win32 MSG structure; it crosses COM in TranslateAccelerator, so the layout must match.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct MSG
        {
            internal IntPtr hwnd;
            internal uint message;
            internal IntPtr wParam;
            internal IntPtr lParam;
            internal uint time;
            internal POINT pt;
        }

        /// <summary>
        /// The Win32 POINT structure
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct POINT
        {
            internal int x;
            internal int y;
        }

        /// <summary>
        /// Window messages
        /// </summary>
        internal static class WM
        {
            internal const uint KEYDOWN = 0x0100;
        }

        /// <summary>
        /// Virtual key codes
        /// </summary>
        internal static class VirtualKey
        {
            internal const int TAB = 0x09;
        }
    }

    /// <summary>
    /// Window messages
    /// </summary>
    internal enum WindowsMessages : uint
    {
        KEYDOWN = 0x0100
    }

    /// <summary>
    /// Property page status flags (PROPPAGESTATUS)
    /// </summary>
    internal static class PPM
    {
        internal const uint DIRTY = 0x0001;
    }
}
