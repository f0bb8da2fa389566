/*
 * Blocks keyboard focus from leaving registered elements while a UIFocusLocker instance is alive.
 * Constructing one sets a shared static flag and disposing it clears the flag. While the flag is
 * set, the preview handler marks lost-focus events handled, which cancels the focus change.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using Autodesk.UiaSupport;

namespace Autodesk.UIModel;

class UIFocusLocker : IDisposable
{
    /// <summary>
    /// The flag is shared by all instances and does not count them, so disposing any one locker
    /// unlocks focus.
    /// </summary>
    private static bool _FocusLocked = false;

    internal UIFocusLocker()
    {
        _FocusLocked = true;
    }

    public void Dispose()
    {
        _FocusLocked = false;
    }

    internal static void RegisterFocusLocker(UIElement ui)
    {
        ui.PreviewLostKeyboardFocus += _UIElement_PreviewLostKeyboardFocus;
    }

    internal static void UnRegisterFocusLocker(UIElement ui)
    {
        ui.PreviewLostKeyboardFocus -= _UIElement_PreviewLostKeyboardFocus;
    }

    private static void _UIElement_PreviewLostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
    {
        if (_FocusLocked)
        {
            e.Handled = true;
        }
    }
}
