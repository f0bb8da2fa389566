/*
 * Records whether one chosen routed input event was marked handled after WPF's input manager
 * finished processing it. A lazily created singleton subscribes to InputManager.PostNotifyInput
 * between BeginMonitoringKeyboardEvent and EndMonitoringKeyboardEvent. Each matching staging item
 * overwrites KeyboardEventHandled, which stays null until a match arrives and is reset to null on
 * end.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.UiaSupport;

namespace Autodesk.UIModel;

public class UIKeyboardEventMonitor
{
    static UIKeyboardEventMonitor _Current;

    RoutedEvent _MonitoringKeyboardEvent;

    UIKeyboardEventMonitor()
    {
    }

    public static UIKeyboardEventMonitor Current
    {
        get
        {
            if (_Current == null)
            {
                _Current = new UIKeyboardEventMonitor();
            }

            return _Current;
        }
    }

    private void KeyboardEventMonitor_PostNotifyInput(object sender, NotifyInputEventArgs e)
    {
        if (e.StagingItem.Input.RoutedEvent == _MonitoringKeyboardEvent)
        {
            KeyboardEventHandled = e.StagingItem.Input.Handled;
        }
    }

    public void BeginMonitoringKeyboardEvent(RoutedEvent routedEvent)
    {
        _MonitoringKeyboardEvent = routedEvent;
        // Each call adds another subscription, so calls should pair one-to-one with
        // EndMonitoringKeyboardEvent.
        InputManager.Current.PostNotifyInput += new NotifyInputEventHandler(KeyboardEventMonitor_PostNotifyInput);
    }

    public void EndMonitoringKeyboardEvent()
    {
        _MonitoringKeyboardEvent = null;
        KeyboardEventHandled = null;
        // Removing a freshly created delegate works because delegate equality compares target and
        // method.
        InputManager.Current.PostNotifyInput -= new NotifyInputEventHandler(KeyboardEventMonitor_PostNotifyInput);
    }

    public bool? KeyboardEventHandled { get; private set; } = null;
}
