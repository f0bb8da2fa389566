namespace AddinNETFramework.Web
{
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Scales sizes between WPF units (1/96 inch) and the screen's pixels, and tells whether Escape was pressed.
    /// </summary>
    public static class DPI
    {
        private const int VK_ESCAPE = 0x1B;

        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(int virtualKey);

        private static double Factor
        {
            get
            {
                using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                {
                    return graphics.DpiX / 96.0;
                }
            }
        }

        public static void Scale(ref double first, ref double second)
        {
            double factor = Factor;
            first *= factor;
            second *= factor;
        }

        public static void Unscale(ref double first, ref double second)
        {
            double factor = Factor;
            first /= factor;
            second /= factor;
        }

        /// <summary>
        /// True when Escape was pressed since the last call; each call resets that state.
        /// </summary>
        public static bool EscapePressed() => (GetAsyncKeyState(VK_ESCAPE) & 1) != 0;
    }
}
