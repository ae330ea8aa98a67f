/*
 * Greys out and blocks the system Close command of a WPF window by hooking its Win32 message
 * procedure. When the window is shown, the Close item of its system menu is disabled. When a
 * WM_SYSCOMMAND carrying SC_CLOSE arrives, it is marked handled so that the default procedure does
 * not close the window. The hook needs the window's HwndSource, so the handle must already exist
 * when AddHookDisableSystemCloseButtonHandler is called.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Windows.Interop;

namespace BellaLin.Views.Helper
{
    public class DisableSystemCloseButtonHelper
    {
        private const int WM_SYSCOMMAND = 0x0112;
        private const int WM_SHOWWINDOW = 0x0018;

        private const uint SC_CLOSE = 0xF060;

        private const uint MF_BYCOMMAND = 0x00000000;
        private const uint MF_GRAYED = 0x00000001;

        /// <summary>
        /// The private constructor leaves only the static members usable.
        /// </summary>
        private DisableSystemCloseButtonHelper()
        {
        }

        public static void AddHookDisableSystemCloseButtonHandler(Window window)
        {
            // If the window has no HwndSource yet, nothing is hooked and no error is raised.
            if (PresentationSource.FromVisual(window) is HwndSource source)
            {
                source.AddHook(DisableSystemCloseButtonHandler);
            }
        }

        private static IntPtr DisableSystemCloseButtonHandler(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_SHOWWINDOW)
            {
                var hMenu = UnsafeNativeMethods.GetSystemMenu(hwnd, false);
                if (hMenu != IntPtr.Zero)
                {
                    // MF_BYCOMMAND is zero, so MF_GRAYED alone makes SC_CLOSE a command identifier
                    // rather than a menu position.
                    UnsafeNativeMethods.EnableMenuItem(hMenu, SC_CLOSE, MF_GRAYED);
                }
            }
            else if (msg == WM_SYSCOMMAND)
            {
                // Windows uses the low four bits of a WM_SYSCOMMAND code internally, so they are
                // masked off before the comparison with SC_CLOSE.
                var command = wParam.ToInt32() & 0xfff0;

                if (command == SC_CLOSE)
                {
                    handled = true;
                }
            }
            // Every other message is left unhandled, so the default window procedure still
            // processes it.
            return IntPtr.Zero;
        }

        [SuppressUnmanagedCodeSecurity]
        internal static class UnsafeNativeMethods
        {
            [DllImport("user32.dll")]
            internal static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

            [DllImport("user32.dll")]
            internal static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);
        }
    }
}
