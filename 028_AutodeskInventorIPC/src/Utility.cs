/*
 * Provides module-wide static helpers: the interop object set during initialization, and a routine
 * that keeps a rectangle on screen.
 */
using System;
using System.Drawing;

namespace Autodesk.Inventor.IPC
{
  public static class Utility
  {
    public static IInterOperUtility InterOper
    { get; internal set; }

    public static Rectangle EnsureRectVisible(Rectangle gBBounds)
    {
      Rectangle rcWork = gBBounds;

      // Adjust to fit monitor work area.
      IntPtr hMonitor = NativeMethods.MonitorFromPoint(
                               new NativeMethods.POINTSTRUCT(gBBounds.X + gBBounds.Width / 2, gBBounds.Y + gBBounds.Height / 2),
                               NativeMethods.MonitorOptions.MONITOR_DEFAULTTONEAREST);
      NativeMethods.MONITORINFOEX monitorInfo = new NativeMethods.MONITORINFOEX();
      if (NativeMethods.GetMonitorInfo(hMonitor, monitorInfo) == true)
      {
        Rectangle rcMonitor = new Rectangle(monitorInfo.rcWork.Left,
                                                          monitorInfo.rcWork.Top,
                                                          monitorInfo.rcWork.Right - monitorInfo.rcWork.Left,
                                                          monitorInfo.rcWork.Bottom - monitorInfo.rcWork.Top);
        Rectangle rcMonitorInner = rcMonitor;
        // The inner area is inset by 2% on each side; for a 1920 by 1040 work area, that is 38 and
        // 20 pixels.
        rcMonitorInner.Inflate(-(int)(rcMonitor.Width * 0.02), -(int)(rcMonitor.Height * 0.02));

        // Move the rectangle back if it lies outside the work area
        if (rcWork.Right < rcMonitorInner.Left) rcWork.Offset(rcMonitor.Left - rcWork.Left, 0);
        // A rectangle lying past the inset edge below, or to the right, is snapped flush with the
        // real work-area bottom or right edge.
        if (rcWork.Top > rcMonitorInner.Bottom) rcWork.Y = rcMonitor.Bottom - rcWork.Height;
        if (rcWork.Left > rcMonitorInner.Right) rcWork.X = rcMonitor.Right - rcWork.Width;
        // Unlike the other tests, this one moves the rectangle down whenever its top is above the
        // work area at all, not only when it is fully outside.
        if (rcWork.Top < rcMonitor.Top) rcWork.Offset(0, rcMonitor.Top - rcWork.Top);
      }

      // If GetMonitorInfo fails, the input rectangle comes back unchanged.
      return rcWork;
    }
  }
}
