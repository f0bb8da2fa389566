/*
 * Lets a panel carry its own notifier delegate, stored under the INV_EVENT_NOTIFIER value, and
 * lets callers switch that notifier's enabled flag off for a scope. ControlNotificationBlocker
 * disables the panel's notifier when constructed and re-enables it on Dispose, so it belongs in a
 * using block.
 */
using Autodesk.UIModel;
using System;


namespace Autodesk.Inventor.UIModel.PropertyPanel
{
    internal static partial class InvControlEventNotifiers
    {
        public enum NotifierSource
        {
            MFCDialog,      // Competible with notifier from old MFC-based dialog
            NewNGx,         // NGx-specific notifier
        }
    }

    internal class ControlNotificationBlocker : IDisposable
    {
        private Action<ulong, object, UIMNotifyEventArgs, bool> Notifier { get; set; }
        public ControlNotificationBlocker(UIMCmdPanel panel)
        {
            Notifier = panel.GetNotifier();
            InvControlEventNotifiers.Enable(Notifier, false);
        }

        public void Dispose()
        {
            InvControlEventNotifiers.Enable(Notifier, true);
            Notifier = null;
        }
    }

    internal static class ControlEventNotifier
    {
        public static Action<ulong, object, UIMNotifyEventArgs, bool> GetNotifier(this UIMCmdPanel panel)
        {
            object value = panel.GetValue("INV_EVENT_NOTIFIER");
            // A panel with no stored notifier gets the MFCDialog delegate; a stored value of any
            // other type makes this cast throw.
            return value == null ? InvControlEventNotifiers.MFCDialog : (Action<ulong, object, UIMNotifyEventArgs, bool>)value;
        }

        public static void SetNotifier(this UIMCmdPanel panel, Action<ulong, object, UIMNotifyEventArgs, bool> notifier)
        {
            panel.SetValue("INV_EVENT_NOTIFIER", notifier);
        }
    }
}
