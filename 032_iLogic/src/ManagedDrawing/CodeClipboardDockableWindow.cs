using System;
using Autodesk.iLogic.Common.Utility;
using Inv = Inventor;

namespace iLogic.ManagedDrawing
{
    /// <summary>
    /// Wraps an Inventor dockable window. It is found by client id together with the internal name.
    /// </summary>
    internal class CodeClipboardDockableWindow
    {
        private readonly Inv.Application _app;
        private readonly string _clientId;
        private static readonly string InternalName = "iLogic.CapturedCode";
        private Inv.DockableWindow _dockableWindow;
        private Inv.DockableWindowsEvents _dockableWindowEvents;


        internal CodeClipboardDockableWindow(Inv.Application app, string clientId)
        {
            _app = app;
            _clientId = clientId;
        }

        private void MakeVisibleTimerOnTick(object sender, EventArgs e)
        {
            // The timer is stopped on its first tick, so it shows the window only once.
            _dockableWindow.Visible = true;
            (sender as System.Windows.Forms.Timer)?.Stop();
        }

        internal void EnsureVisible()
        {
            // Does nothing before the window exists or while it is already visible.
            if (_dockableWindow != null && !_dockableWindow.Visible)
            {
                _dockableWindow.Visible = true;
            }
        }

        private void DockableWindowEventsOnHelp(Inv.DockableWindow dockableWindow, Inv.NameValueMap context, out Inv.HandlingCodeEnum handlingCode)
        {
            // The help topic opens only for this add-in's captured-code window.
            if (IsOurWindow(dockableWindow))
            {
                HelpUtility.ShowHelpTopic((dockableWindow.Application as Inv.Application).HelpManager, @"ILOGIC_CAPTURE_DRAWING_STATE.htm", null);
                handlingCode = Inv.HandlingCodeEnum.kEventNotHandled;
            }
            else
            {
                handlingCode = Inv.HandlingCodeEnum.kEventHandled;
            }
        }

        private bool IsOurWindow(Inv.DockableWindow dockableWindow)
        {
            // Both the client id and the internal name must match, ignoring case.
            return String.Equals(dockableWindow.ClientId, _clientId, StringComparison.OrdinalIgnoreCase) && String.Equals(dockableWindow.InternalName, InternalName, StringComparison.OrdinalIgnoreCase);
        }
    }
}
