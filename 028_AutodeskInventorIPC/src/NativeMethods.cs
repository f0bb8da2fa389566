/*
 * Declares user32 P/Invoke signatures for locating a monitor from a screen point and reading its
 * full and working rectangles. MonitorFromPoint returns a monitor handle, which GetMonitorInfo
 * then reads into a MONITORINFOEX.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Inventor.IPC
{
  /// <summary>
  /// The user32 monitor calls that Utility.EnsureRectVisible makes.
  /// </summary>
  internal static class NativeMethods
  {
    /// <summary>
    /// The values are the Win32 MONITOR_DEFAULTTO* flags: with DEFAULTTONULL, a point that is on no
    /// monitor gives a zero handle.
    /// </summary>
    internal enum MonitorOptions : uint
    {
      MONITOR_DEFAULTTONULL = 0,
      MONITOR_DEFAULTTOPRIMARY = 1,
      MONITOR_DEFAULTTONEAREST = 2,
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct POINTSTRUCT
    {
      public int x;
      public int y;

      public POINTSTRUCT(int x, int y)
      {
        this.x = x;
        this.y = y;
      }
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct RECT
    {
      public int Left;
      public int Top;
      public int Right;
      public int Bottom;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal class MONITORINFOEX
    {
      /// <summary>
      /// GetMonitorInfo reads cbSize to tell which structure it got, so it is set to this class's
      /// full size, which lets it also fill szDevice.
      /// </summary>
      public int cbSize = Marshal.SizeOf(typeof(MONITORINFOEX));
      public RECT rcMonitor;
      public RECT rcWork;
      public int dwFlags;
      /// <summary>
      /// With CharSet.Unicode, this is a fixed buffer of 32 wide characters held inline in the
      /// structure.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
      public string szDevice;
    }

    [DllImport("user32.dll")]
    internal static extern IntPtr MonitorFromPoint(POINTSTRUCT pt, MonitorOptions dwFlags);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.Bool)]
    internal static extern bool GetMonitorInfo(IntPtr hMonitor, [In, Out] MONITORINFOEX lpmi);
  }
}
