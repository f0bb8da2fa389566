namespace Autodesk.InventorAddins.Common
{
    using System;
    using System.Windows;
    using System.Windows.Interop;

    /// <summary>
    /// Helpers for WPF windows that an add-in shows over the host's frame.
    /// </summary>
    public static class WpfUtilities
    {
        /// <summary>
        /// Makes the window a child of the native window (the host's frame); IntPtr.Zero leaves it without an owner.
        /// </summary>
        public static void SetOwnerWindow(this Window window, IntPtr owner)
        {
            new WindowInteropHelper(window).Owner = owner;
        }
    }
}
