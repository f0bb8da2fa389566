/*
 * Manages the single iLogic rule-browser dockable window through static fields shared by the whole
 * add-in. EnsureDockableWindow creates or reuses the window once and hooks F1 help on its
 * visibility button. DestroyDockableWindow unhooks the help handler, clears and deletes the
 * window, and empties the fields so a later ensure starts over. IsVisible and ShowNonModal search
 * the host's window list by internal name on each call instead of using the cached field.
 */
using System;
using System.Windows.Forms;
using System.Windows;

using Autodesk.Windows;

using Inventor;
using Autodesk.iLogic.Common.Utility;
using InventorApp = Inventor.Application;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.UI;
using Autodesk.iLogic.CommonUI;
using iLogic.Resources;
using System.Drawing.Design;
using DevExpress.LookAndFeel;

namespace iLogic.MainDialogs
{
    internal class iLogicBrowserDockableWindow
    {
        private const string DialogInternalName = "iLogic.TreeEditor";

        private static DockableWindowsEvents m_dockableWindowsEvents;

        private static ButtonDefinition _dockWindowVisibilityBtnDef;

        private static DockableWindow _dockableParent;

        internal static DockableWindow DockableWindow { get { return _dockableParent; } }

        /// <summary>
        /// Linear scan that ignores case and returns the first window whose internal name matches,
        /// or null when none does.
        /// </summary>
        private static DockableWindow FindDockableWindow(UserInterfaceManager uiMgr, string dialogInternalName)
        {
            foreach (DockableWindow dockableWindow in uiMgr.DockableWindows)
            {
                if (dockableWindow.InternalName.Equals(dialogInternalName, StringComparison.OrdinalIgnoreCase))
                {
                    return dockableWindow; // Found it!
                }
            }
            return null;
        }

        /// <summary>
        /// Makes the rule browser's dockable window, or takes the one that the host kept from before; F1 on its
        /// visibility button shows the browser's help.
        /// </summary>
        internal static void EnsureDockableWindow(InventorApp app)
        {
            // Runs only once per lifetime of _dockableParent; after DestroyDockableWindow sets it
            // to null, the next call looks the window up again.
            if (_dockableParent != null)
            {
                return;
            }

            UserInterfaceManager uiMgr = app.UserInterfaceManager;
            // A window with this internal name that Inventor already has is reused; a new one is
            // added under the add-in's client id only when none is found.
            _dockableParent = FindDockableWindow(uiMgr, DialogInternalName)
                ?? uiMgr.DockableWindows.Add(StandardAddInServer.Instance.ClientIdString, DialogInternalName, iLogic.My.Resources.StringsA1.ProductName);
            _dockableParent.ShowVisibilityCheckBox = true;
            _dockableParent.SetMinimumSize(150, 150);
            m_dockableWindowsEvents = uiMgr.DockableWindows.Events;
            _dockWindowVisibilityBtnDef = _dockableParent.VisibilityControl as ButtonDefinition;
            // The help hook is attached only when the visibility control is a ButtonDefinition;
            // otherwise F1 on it is not intercepted.
            if (_dockWindowVisibilityBtnDef != null)
            {
                _dockWindowVisibilityBtnDef.OnHelp += IlogicBrowser_OnHelp;
            }
        }

        /// <summary>Lets the window go when the add-in stops or its dialog closes.</summary>
        internal static void DestroyDockableWindow()
        {
            // Each step checks or resets its own field, so a second call, or a call with no window
            // created, finds nothing left to do.
            if (_dockWindowVisibilityBtnDef != null)
            {
                _dockWindowVisibilityBtnDef.OnHelp -= IlogicBrowser_OnHelp;
                _dockWindowVisibilityBtnDef = null;
            }
            m_dockableWindowsEvents = null;
            if (_dockableParent != null)
            {
                // The window's contents are cleared before the window itself is deleted.
                _dockableParent.Clear();
                _dockableParent.Delete();
                _dockableParent = null;
            }
        }

        internal static bool IsVisible()
        {
            var dockableWindow = FindDockableWindow(StandardAddInServer.Instance.Application.UserInterfaceManager, DialogInternalName);
            return dockableWindow != null && dockableWindow.Visible;
        }

        /// <summary>
        /// Both the client id and the internal name must match, ignoring case, so a window with the
        /// same name from another client is not counted as ours.
        /// </summary>
        internal static bool IsOurWindow(DockableWindow dockableWindow)
        {
            return string.Equals(dockableWindow.ClientId, StandardAddInServer.Instance.ClientIdString, StringComparison.OrdinalIgnoreCase)
                && string.Equals(dockableWindow.InternalName, DialogInternalName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Marks the help event as handled, so the rule-browser topic replaces any default help for
        /// the button.
        /// </summary>
        private static void IlogicBrowser_OnHelp(NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HelpUtility.ShowHelpTopic(StandardAddInServer.Instance.Application.HelpManager, "Rule_Browser.htm", null);
            HandlingCode = HandlingCodeEnum.kEventHandled;
        }

        /// <summary>
        /// Sets Visible up to three times, looking the window up again on each pass, and stops once
        /// it is visible or not found. PaneIsVisible is set to true afterwards even if no window
        /// was found or it never became visible.
        /// </summary>
        internal static void ShowNonModal()
        {
            UserInterfaceManager uiMgr = StandardAddInServer.Instance.Application.UserInterfaceManager;
            for (int i = 0; i < 3; i++)
            {
                DockableWindow foundDw = FindDockableWindow(uiMgr, DialogInternalName);
                if (foundDw == null || foundDw.Visible)
                {
                    break;
                }
                foundDw.Visible = true;
            }
            iLogicBrowserDialogManager.PaneIsVisible = true;
        }
    }
}
