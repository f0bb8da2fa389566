using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Autodesk.UiaSupport
{
    /// <summary>
    /// The state of UI Automation recording and replaying, and the events the controls raise for the
    /// recorder.
    /// </summary>
    public static class UIASupport
    {
        // How long a control waits for the recorder to confirm an event before it goes on.
        private const int SyncRecordingTimeout = 5000;

        private static readonly List<WeakReference> s_ReplayObservers = new List<WeakReference>();

        private static bool s_IsUIAReplayingEnabled;

        public static bool IsUIARecordingEnabled { get; set; }

        /// <summary>
        /// Turning replay on tells every live UiaReplayObserver that a replay starts.
        /// </summary>
        public static bool IsUIAReplayingEnabled
        {
            get { return s_IsUIAReplayingEnabled; }
            set
            {
                bool starting = value && !s_IsUIAReplayingEnabled;
                s_IsUIAReplayingEnabled = value;
                if (starting)
                {
                    foreach (UiaReplayObserver observer in _LiveObservers())
                    {
                        observer.OnReplayingStarted();
                    }
                }
            }
        }

        /// <summary>
        /// The build number of the case being replayed; empty when none is.
        /// </summary>
        public static string ReplayingCaseBuildNumber { get; set; } = string.Empty;

        /// <summary>
        /// Reset when a value editor's text changes during replay, set when the change is handled,
        /// so the player can wait for it.
        /// </summary>
        public static ManualResetEvent RvecChangeSyncEvent { get; } = new ManualResetEvent(true);

        /// <summary>
        /// Asks the recorder to take in the events raised so far.
        /// </summary>
        public static event Action RaiseSyncRecordingEvent;

        /// <summary>
        /// Set when the recorder confirms it took in the events.
        /// </summary>
        public static ManualResetEvent RaiseSyncRecordingEventResetEvent { get; } = new ManualResetEvent(true);

        public static int SystemDoubleClickTime
        {
            get { return System.Windows.Forms.SystemInformation.DoubleClickTime; }
        }

        /// <summary>
        /// While recording, asks the recorder to take in the events raised so far and waits (off the
        /// UI thread) until it confirms, so they are recorded before what the action does next.
        /// </summary>
        public static async Task SyncRecordingEvent()
        {
            Action raise = RaiseSyncRecordingEvent;
            if (!IsUIARecordingEnabled || raise == null)
            {
                return;
            }

            RaiseSyncRecordingEventResetEvent.Reset();
            raise();
            await Task.Run(() => RaiseSyncRecordingEventResetEvent.WaitOne(SyncRecordingTimeout));
        }

        /// <summary>
        /// Runs an action that a UIA invoke leads to (closing a dialog, firing an item's command for
        /// the item with the id). While replaying it runs after the current call returns, so the
        /// player's invoke call is not held up by it.
        /// </summary>
        public static void Invoke(Action action, string id = null)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            if (IsUIAReplayingEnabled && context != null)
            {
                context.Post(_ => action(), null);
            }
            else
            {
                action();
            }
        }

        public static void RaiseUIAInvokeEvent(UIElement element)
        {
            _PeerOf(element)?.RaiseAutomationEvent(AutomationEvents.InvokePatternOnInvoked);
        }

        public static void RaiseUIAToggleEvent(UIElement element, bool isOn)
        {
            _PeerOf(element)?.RaisePropertyChangedEvent(TogglePatternIdentifiers.ToggleStateProperty,
                isOn ? ToggleState.Off : ToggleState.On, isOn ? ToggleState.On : ToggleState.Off);
        }

        public static void RaiseUIASelectionEvent(ItemsControl itemsControl, object item, UIASelectionMode mode)
        {
            UIElement container = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as UIElement;
            if (container != null && mode == UIASelectionMode.ElementSelected)
            {
                _PeerOf(container)?.RaiseAutomationEvent(AutomationEvents.SelectionItemPatternOnElementSelected);
            }
        }

        public static void RaiseValueChangeEvent(UIElement element, string oldValue, string newValue)
        {
            _PeerOf(element)?.RaisePropertyChangedEvent(ValuePatternIdentifiers.ValueProperty, oldValue, newValue);
        }

        internal static void AddReplayObserver(UiaReplayObserver observer)
        {
            lock (s_ReplayObservers)
            {
                s_ReplayObservers.Add(new WeakReference(observer));
            }
        }

        private static List<UiaReplayObserver> _LiveObservers()
        {
            lock (s_ReplayObservers)
            {
                s_ReplayObservers.RemoveAll(x => !x.IsAlive);
                List<UiaReplayObserver> observers = new List<UiaReplayObserver>();
                foreach (WeakReference reference in s_ReplayObservers)
                {
                    if (reference.Target is UiaReplayObserver observer)
                    {
                        observers.Add(observer);
                    }
                }
                return observers;
            }
        }

        private static AutomationPeer _PeerOf(UIElement element)
        {
            return (element == null) ? null : UIElementAutomationPeer.CreatePeerForElement(element);
        }
    }
}
