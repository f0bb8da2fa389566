/*
 * While any instance is alive, marks every PreviewGotKeyboardFocus event as handled, so keyboard
 * focus cannot move; IsActive reports whether one exists. Instances can nest through a shared
 * counter, and each Dispose removes only that instance's own handler, so each instance should be
 * disposed once.
 */
using System.Windows;
using System.Windows.Input;

namespace Autodesk.UIModel.Util
{
    /// <summary>
    /// Using to prevent highlight moving when typing
    /// </summary>
    public sealed class KeyboardFocusBlocker : System.IDisposable
    {
        private static int Counter = 0;

        public static bool IsActive
        {
            get { return Counter > 0; }
        }

        public KeyboardFocusBlocker()
        {
            Counter++;
            InputManager.Current.PreProcessInput += InputManager_PreProcessInput;
        }

        public void Dispose()
        {
            InputManager.Current.PreProcessInput -= InputManager_PreProcessInput;
            Counter--;
        }

        private void InputManager_PreProcessInput(object sender, PreProcessInputEventArgs e)
        {
            // Handling the preview event in input preprocessing stops the focus change before any
            // element sees it.
            if (e.StagingItem.Input.RoutedEvent == Keyboard.PreviewGotKeyboardFocusEvent)
            {
                ((KeyboardFocusChangedEventArgs)e.StagingItem.Input).Handled = true;
            }
        }
    }
}
