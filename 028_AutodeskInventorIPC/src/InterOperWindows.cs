using System;
using System.Windows.Interop;

namespace Autodesk.Inventor.IPC
{
  /// <summary>
  /// The host windows that the UI modules put their WPF content in (031, 047, 051 call them on
  /// <see cref="Utility.InterOper"/>). They are not members of <see cref="IInterOperUtility"/>: an
  /// implementation with HwndSource in its signatures would not load where WPF is missing.
  /// </summary>
  public static class InterOperWindows
  {
    /// <summary>A window of the given name and window style, a child of parent when one is given.</summary>
    public static HwndSource CreateHostWindow(this IInterOperUtility interOper, string name, int style = 0, IntPtr parent = default(IntPtr))
    {
      var parameters = new HwndSourceParameters(name) { WindowStyle = style, ParentWindow = parent };
      return new HwndSource(parameters);
    }

    public static void DestroyHostWindow(this IInterOperUtility interOper, HwndSource hostWindow)
    {
      hostWindow.Dispose();
    }
  }
}
