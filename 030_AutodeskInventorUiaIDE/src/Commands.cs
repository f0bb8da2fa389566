/*
 * Routed commands for the IDE's debugger actions; each is handled by a same-named Executed method
 * in MainWindow, which forwards it to the code list or the debugger.
 */
using System.Windows.Input;

namespace Autodesk.Inventor.UiaIDE
{
    internal static class Commands
    {
        public static RoutedCommand ToggleBreakpoint = new RoutedCommand();
        public static RoutedCommand Run = new RoutedCommand();
        public static RoutedCommand StepInto = new RoutedCommand();
        public static RoutedCommand Restart = new RoutedCommand();
        public static RoutedCommand MoveIPTo = new RoutedCommand();
    }
}
