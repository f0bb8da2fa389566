/*
 * Keeps the add-in's menu item, dockable window and theme in step with host events. The
 * constructor subscribes six handlers to application and dockable-window events, and Detach
 * removes exactly those six, so they keep firing until Detach is called. Activating or closing a
 * document enables the menu item after the event, and deactivation disables it before. A
 * maximizing resize refreshes the dockable window, an option change stores the new frame color as
 * the theme, and help on the add-in's window opens help topic 1.
 */
using Inventor;
using System;
using System.Drawing;
using System.Windows.Forms;
using Application = Inventor.Application;
using ApplicationEvents = Inventor.ApplicationEvents;
using Document = Inventor.Document;
using Exception = System.Exception;
using AddinNETFramework;

namespace SharedViews
{
    public class InventorEventHandler
    {
        private readonly Application _inventorApp;
        /// <summary>
        /// The event source objects are kept in fields so that Detach unsubscribes from the same
        /// instances the constructor subscribed to.
        /// </summary>
        private readonly ApplicationEvents _applicationEvents;
        private readonly DockableWindowsEvents _dockableWindowEvents;

        public InventorEventHandler(Application inventorApp)
        {
            _inventorApp = inventorApp;
            _applicationEvents = inventorApp.ApplicationEvents;
            _dockableWindowEvents = inventorApp.UserInterfaceManager.DockableWindows.Events;
            _applicationEvents.OnActivateDocument += OnActivateDocument;
            _applicationEvents.OnDeactivateDocument += OnDeactivateDocument;
            _applicationEvents.OnCloseDocument += OnCloseDocument;
            _applicationEvents.OnApplicationOptionChange += OnApplicationOptionChange;
            _applicationEvents.OnResizeApplicationWindow += OnResizeApplicationWindow;
            _dockableWindowEvents.OnHelp += DockableWindowEvents_OnHelp;
        }

        public void Detach()
        {
            _applicationEvents.OnActivateDocument -= OnActivateDocument;
            _applicationEvents.OnDeactivateDocument -= OnDeactivateDocument;
            _applicationEvents.OnCloseDocument -= OnCloseDocument;
            _applicationEvents.OnApplicationOptionChange -= OnApplicationOptionChange;
            _applicationEvents.OnResizeApplicationWindow -= OnResizeApplicationWindow;
            _dockableWindowEvents.OnHelp -= DockableWindowEvents_OnHelp;
        }

        private void OnActivateDocument(_Document DocumentObject, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            // Like every handler here except help, this answers kEventHandled whatever the timing.
            HandlingCode = HandlingCodeEnum.kEventHandled;
            // Enabling runs after activation, so the new document is already active.
            if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                SharedViewsAddInServer.Instance.AppMenuItem.Enable();
            }
        }

        private void OnDeactivateDocument(_Document DocumentObject, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventHandled;
            // Disabling runs before deactivation, leaving the item off until the next activation
            // or close enables it again.
            if (BeforeOrAfter == EventTimingEnum.kBefore)
            {
                SharedViewsAddInServer.Instance.AppMenuItem.Enable(false);
            }
        }

        private void OnCloseDocument(_Document DocumentObject, String FullDocumentName, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            // This method returns LegacyHandlerHandlingCode values: 
            //  kEventHandled - The event was handled, so don't execute any internal code. 
            //  kEventNotHandled - The event wasn't handled by external code, so use internal code to handle the event. 
            HandlingCode = HandlingCodeEnum.kEventHandled;
            if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                SharedViewsAddInServer.Instance.AppMenuItem.Enable();
            }
        }

        private void DockableWindowEvents_OnHelp(DockableWindow DockableWindow, NameValueMap Context, out HandlingCodeEnum handlingCode)
        {
            // Starts as not handled, so the host runs its own help unless the name matches and
            // LaunchHelp returns normally.
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            try
            {
                if (_inventorApp is not null)
                {
                    // Only for the window named SharedViewsInvBrowserView, in any letter case, is
                    // help topic 1 opened and kEventHandled returned. Every other window gets
                    // kEventNotHandled.
                    if (string.Compare(DockableWindow.InternalName, "SharedViewsInvBrowserView", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        SharedViewsAddInServer.Instance.LaunchHelp(1);
                        handlingCode = HandlingCodeEnum.kEventHandled;
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString());
            }
        }

        private void OnResizeApplicationWindow(Application ApplicationObject, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventHandled;
            // Only a resize that ends maximized updates the dockable window; restoring or
            // minimizing does nothing.
            if (BeforeOrAfter == EventTimingEnum.kAfter && _inventorApp.WindowState == WindowsSizeEnum.kMaximize)
            {
                SharedViewsWebView.Instance.UpdateSharedViewsDockableWindow();
            }
        }

        private void OnApplicationOptionChange(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventHandled;
            if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                // Reads the application frame color after the change and stores it as the add-in's
                // active theme.
                SharedViewsAddInServer.Instance.ActiveTheme = _inventorApp.ColorSchemes.ApplicationFrameColor;
            }
        }
    }
}
