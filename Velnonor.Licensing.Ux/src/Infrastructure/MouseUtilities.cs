/*
 * Reads the pointer position through the Win32 cursor API and converts it from screen pixels into
 * the coordinate space of a given WPF Visual.
 */
using System.Runtime.InteropServices;

namespace Velnonor.Licensing.Ux.Infrastructure
{
    public class MouseUtilities
    {
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Bool)]
        private static extern bool GetCursorPos(ref Win32Point pt);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Bool)]
        private static extern bool ScreenToClient(System.IntPtr hwnd, ref Win32Point pt);

        /// <summary>
        /// Sequential layout keeps the two 32-bit fields in the order of the native POINT
        /// structure, so the API can write into it by reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct Win32Point
        {
            public int X;
            public int Y;
        };

        /// <summary>
        /// Gets the mouse position relative to the specified Visual.
        /// </summary>
        /// <param name="relativeTo">The Visual to compare.</param>
        /// <returns>The relative position of the mouse pointer.</returns>
        public static System.Windows.Point GetMousePosition(System.Windows.Media.Visual relativeTo)
        {
            Win32Point mouse = new Win32Point();
            GetCursorPos(ref mouse);

            // PointFromScreen maps the screen point into relativeTo's own coordinates; the visual
            // must be connected to a presentation source for this to work.
            return relativeTo.PointFromScreen(new System.Windows.Point(mouse.X, mouse.Y));
        }
    }
}
