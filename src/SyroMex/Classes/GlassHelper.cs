/*
 * Extends the DWM glass frame of a shown WPF window into its client area. It first checks that
 * composition is on, then clears both the WPF and Win32 backgrounds and converts the thickness to
 * native margins for the DWM call.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace SyroMex
{
    public sealed class GlassHelper
    {
        private GlassHelper()
        {
        }

        // Import aero support (ie: window glass)
        [DllImport("dwmapi.dll", PreserveSig = false)]
        private static extern void DwmExtendFrameIntoClientArea(IntPtr hWnd, ref Margins pMarInset);
        [DllImport("dwmapi.dll", PreserveSig = false)]
        private static extern bool DwmIsCompositionEnabled();

        public static bool ExtendGlassFrame(Window window, Thickness margin)
        {
            if (null == window) return false;

            if (!DwmIsCompositionEnabled()) return false;

            IntPtr mainWindowPtr = new WindowInteropHelper(window).Handle;
            // A zero handle means the Win32 window does not exist yet, so the window must be shown
            // first.
            if (mainWindowPtr == IntPtr.Zero)
                throw new InvalidOperationException("The Window must be shown before extending glass.");

            // Set the background to transparent from both the WPF and Win32 perspectives
            window.Background = Brushes.Transparent;
            HwndSource.FromHwnd(mainWindowPtr).CompositionTarget.BackgroundColor = Colors.Transparent;

            // Each thickness value is truncated, so 2.7 becomes 2.
            Margins margins = new Margins(margin);
            // With PreserveSig set to false, a failing HRESULT surfaces as an exception.
            DwmExtendFrameIntoClientArea(mainWindowPtr, ref margins);
            return true;
        }
    }
}
