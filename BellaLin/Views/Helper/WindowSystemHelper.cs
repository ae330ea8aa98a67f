/*
 * Hides a WPF window's minimize button by reading its native style word through user32, clearing
 * the minimize bit and writing the value back.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace BellaLin.Views.Helper
{
    public class WindowSystemHelper
    {
        private const int GWL_STYLE = -16;
        private const int WS_MINIMIZEBOX = 0x00020000;

        /// <summary>
        /// Call only once the window has an HWND, such as from SourceInitialized; before that
        /// WindowInteropHelper.Handle is IntPtr.Zero.
        /// </summary>
        public static void DisableMinimizeButton(Window window)
        {
            var windowHandle = new WindowInteropHelper(window).Handle;
            // GWL_STYLE selects the window's style word, so the other bits come back unchanged and
            // are kept.
            var value = NativeMethods.GetWindowLong(windowHandle, GWL_STYLE);
            // Clears only the minimize bit and keeps all other style bits.
            value &= ~WS_MINIMIZEBOX;
            NativeMethods.SetWindowLong(windowHandle, GWL_STYLE, value);
        }
    }

    internal static class NativeMethods
    {
        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, int uFlags);
    }
}
