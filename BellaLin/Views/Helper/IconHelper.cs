using System;
using System.Windows;
using System.Windows.Interop;

namespace BellaLin.Views.Helper
{
    public class IconHelper
    {
        // Constants that we need in the function call
        private const int GwlExStyle = -20;
        private const int WsExDlgModalFrame = 0x0001;
        private const int SwpNoSize = 0x0001;
        private const int SwpNoMove = 0x0002;
        private const int SwpNoZorder = 0x0004;
        private const int SwpFrameChanged = 0x0020;
        private const uint WmSetIcon = 0x0080;
        private const int IconSmall = 0;
        private const int IconBig = 1;

        /// <summary>
        /// Needs an existing HWND; called before the window is shown, the handle is zero.
        /// </summary>
        public static void RemoveIcon(Window window)
        {
            // Get this window's handle
            var hwnd = new WindowInteropHelper(window).Handle;
            // Change the extended window style to not show a window icon
            var extendedStyle = NativeMethods.GetWindowLong(hwnd, GwlExStyle);
            // The dialog-modal frame style is what lets the caption appear without an icon.
            NativeMethods.SetWindowLong(hwnd, GwlExStyle, extendedStyle | WsExDlgModalFrame);
            // Update the window's non-client area to reflect the changes
            NativeMethods.SendMessage(hwnd, WmSetIcon, new IntPtr(IconSmall), IntPtr.Zero);
            // Both small and large icons are cleared; leaving either one set can still show an
            // icon.
            NativeMethods.SendMessage(hwnd, WmSetIcon, new IntPtr(IconBig), IntPtr.Zero);
            // SWP_FRAMECHANGED makes the frame redraw with the new style without moving, resizing
            // or reordering the window.
            NativeMethods.SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SwpNoMove | SwpNoSize | SwpNoZorder | SwpFrameChanged);
        }
    }
}
