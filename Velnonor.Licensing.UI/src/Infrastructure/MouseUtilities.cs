/*
 * Reads the cursor position in screen pixels through the native GetCursorPos call. WPF's
 * PointFromScreen then converts it into coordinates relative to the given visual.
 */
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;

namespace Velnonor.Licensing.UI.Infrastructure
{
    public class MouseUtilities
    {
        /// <summary>
        /// Sequential layout keeps X then Y as two ints, the shape the native cursor call fills in.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct Win32Point
        {
            public int X;
            public int Y;
        };
        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(ref Win32Point pt);

        [DllImport("user32.dll")]
        private static extern bool ScreenToClient(System.IntPtr hwnd, ref Win32Point pt);

        public static Point GetMousePosition(System.Windows.Media.Visual relativeTo)
        {
            Win32Point mouse = new Win32Point();
            GetCursorPos(ref mouse);
            return relativeTo.PointFromScreen(new Point((double)mouse.X, (double)mouse.Y));
        }
    }
}
