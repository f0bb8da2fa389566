/*
 * Hosts a WinForms dialog inside an Inventor dockable window, identified by the client id together
 * with a fixed internal name. Create reuses a matching window or adds a new one, subscribes to the
 * shared help event, and embeds the dialog made by the creator as a child window. It then makes
 * the dockable window visible from a one-millisecond timer. Close unsubscribes, then empties and
 * hides the window without removing it, so a later Create finds it again. The help handler answers
 * only for this window and reports other windows' help requests as not handled.
 */
using System;
using Autodesk.iLogic.Common.Utility;
using Inv = Inventor;

namespace iLogic.ManagedDrawing
{
    internal class CodeClipboardDockableWindow
    {
        private readonly Inv.Application _app;
        private readonly string _clientId;
        /// <summary>
        /// Together with the client id, this name is how IsOurWindow recognizes the window among
        /// all of Inventor's dockable windows.
        /// </summary>
        private static readonly string InternalName = "iLogic.CapturedCode";
        private Inv.DockableWindow _dockableWindow;
        private Inv.DockableWindowsEvents _dockableWindowEvents;


        internal CodeClipboardDockableWindow(Inv.Application app, string clientId)
        {
            _app = app;
            _clientId = clientId;
        }

        /// <summary>
        /// Makes the window (or finds the one made before) with the dialog that creator makes inside it; the window
        /// shows on the next tick of the message loop.
        /// </summary>
        internal System.Windows.Forms.Form Create(Func<System.Windows.Forms.Form> creator)
        {
            Inv.DockableWindows windows = _app.UserInterfaceManager.DockableWindows;
            // The loop does not stop at the first match, so if several windows match, the last one
            // is kept.
            foreach (Inv.DockableWindow window in windows)
            {
                if (IsOurWindow(window))
                {
                    _dockableWindow = window;
                }
            }
            // A new window is added only when neither the search nor an earlier Create has already
            // set the field.
            _dockableWindow = _dockableWindow ?? windows.Add(_clientId, InternalName, iLogic.My.Resources.CommandResources.DrawingGenerateCode_DisplayName);
            _dockableWindowEvents = windows.Events;
            // The events object is shared by all dockable windows, which is why the handler checks
            // IsOurWindow before acting.
            _dockableWindowEvents.OnHelp += DockableWindowEventsOnHelp;

            System.Windows.Forms.Form dialog = creator();
            // Setting TopLevel to false turns the form into a child-style window, so its handle
            // can be parented into the dockable window.
            dialog.TopLevel = false;
            // Removes whatever child an earlier Create or Close left behind, so only the new
            // dialog is embedded.
            _dockableWindow.Clear();
            _dockableWindow.AddChild(dialog.Handle);
            dialog.Visible = true;

            // The window becomes visible on the first timer tick, once the message loop runs,
            // rather than inside this call.
            var timer = new System.Windows.Forms.Timer { Interval = 1 };
            timer.Tick += MakeVisibleTimerOnTick;
            timer.Start();
            return dialog;
        }

        /// <summary>Hides the window and stops hearing its events (the window stays for the next time).</summary>
        internal void Close()
        {
            if (_dockableWindowEvents != null)
            {
                _dockableWindowEvents.OnHelp -= DockableWindowEventsOnHelp;
                _dockableWindowEvents = null;
            }
            if (_dockableWindow != null)
            {
                _dockableWindow.Clear();
                _dockableWindow.Visible = false;
            }
        }

        private void MakeVisibleTimerOnTick(object sender, EventArgs e)
        {
            // The timer stops itself after this first tick, so visibility is set only once per
            // Create.
            _dockableWindow.Visible = true;
            (sender as System.Windows.Forms.Timer)?.Stop();
        }

        internal void EnsureVisible()
        {
            // Does nothing before the first Create, because the window field is still null.
            if (_dockableWindow != null && !_dockableWindow.Visible)
            {
                _dockableWindow.Visible = true;
            }
        }

        private void DockableWindowEventsOnHelp(Inv.DockableWindow dockableWindow, Inv.NameValueMap context, out Inv.HandlingCodeEnum handlingCode)
        {
            if (IsOurWindow(dockableWindow))
            {
                HelpUtility.ShowHelpTopic((dockableWindow.Application as Inv.Application).HelpManager, @"ILOGIC_CAPTURE_DRAWING_STATE.htm", null);
                handlingCode = Inv.HandlingCodeEnum.kEventHandled;
            }
            else
            {
                handlingCode = Inv.HandlingCodeEnum.kEventNotHandled;
            }
        }

        private bool IsOurWindow(Inv.DockableWindow dockableWindow)
        {
            // Both the client id and the internal name must match, and each comparison ignores
            // case.
            return String.Equals(dockableWindow.ClientId, _clientId, StringComparison.OrdinalIgnoreCase) && String.Equals(dockableWindow.InternalName, InternalName, StringComparison.OrdinalIgnoreCase);
        }
    }
}
