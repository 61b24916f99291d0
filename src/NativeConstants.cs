using System;
using System.Runtime.InteropServices;

namespace Notation
{
    /// <summary>
    /// Windows API messages and calls; user32 is not there under Mono.
    /// </summary>
    internal static class NativeConstants
    {
        public const int EM_SETCUEBANNER = 0x1501;

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, string lParam);
    }
}
