using System.Windows;

namespace Autodesk.Inventor.IPC
{
  /// <summary>
  /// What the native host does for the UI modules: converts between WPF device-independent units
  /// and GDI pixels.
  /// </summary>
  public interface IInterOperUtility
  {
    void WPFSizeToGDISize(Size size, out uint width, out uint height);

    void WPFPointToGDIPoint(Point point, out int x, out int y);

    Size GDISizeToWPFSize(uint width, uint height);

    Point GDIPointToWPFPoint(int x, int y);
  }
}
