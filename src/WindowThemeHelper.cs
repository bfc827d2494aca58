/*
 * Sets a window's title bar to dark or light through the DWM immersive dark mode attribute. If the
 * window has no native handle yet, the change waits for SourceInitialized, when one exists. Both
 * the current attribute id and the id used by Windows 10 builds before 20H1 are set, so either
 * system takes the value.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace NotesReminder
{
    internal static class WindowThemeHelper
    {
        private const int DwmwaUseImmersiveDarkMode = 20;
        private const int DwmwaUseImmersiveDarkModeBefore20H1 = 19;

        [DllImport("dwmapi.dll", EntryPoint = "DwmSetWindowAttribute")]
        private static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int attrValue, int attrSize);

        public static void ApplyTitleBarTheme(Window window, bool useDarkMode)
        {
            if (window == null)
            {
                return;
            }

            if (new WindowInteropHelper(window).Handle != IntPtr.Zero)
            {
                ApplyImmediately(window, useDarkMode);
            }
            else
            {
                // The flag is captured now, so repeated calls before initialization add several
                // handlers; the last one added runs last and its value wins.
                window.SourceInitialized += (_, __) => ApplyImmediately(window, useDarkMode);
            }
        }

        private static void ApplyImmediately(Window window, bool useDarkMode)
        {
            IntPtr handle = new WindowInteropHelper(window).Handle;
            if (handle == IntPtr.Zero)
            {
                return;
            }

            int enable = useDarkMode ? 1 : 0;
            DwmSetWindowAttribute(handle, DwmwaUseImmersiveDarkMode, ref enable, sizeof(int));
            DwmSetWindowAttribute(handle, DwmwaUseImmersiveDarkModeBefore20H1, ref enable, sizeof(int));
        }
    }
}
