/*
 * Hosts the Assistant panel inside an Inventor dockable window. Create runs in order: install an
 * AssistantCallback transport if none exists, make a STATIC host window, register the callback for
 * the session, have the SDK build the panel in that window, then add the dockable window and
 * parent the host window into it. Each failure undoes the earlier steps and returns false. Destroy
 * releases the panel id, the host window, the dockable window and then the transport. The panel id
 * is shared through AssistantContext.PanelId, which SetTheme also reads.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using Autodesk.ADPDesktopSDK;
using Autodesk.Inventor.AssistantAddin.Adaptors;
using static Autodesk.Inventor.IPC.Utility;
using Autodesk.Inventor.McpFramework; //LoggerService
using Autodesk.Inventor.McpFramework.Ext;
using Autodesk.Inventor.AssistantAddin;


namespace Autodesk.Inventor.AssistantAddin.UI;

internal class DockPanel
{
    private nint _AAHostWndHandle = IntPtr.Zero;
    private global::Inventor.DockableWindow? _DockableWindow = null; // Dockable Window object

    public bool Create(global::Inventor.Application invApp)
    {
        if (ExtensionManager.AssistantTransport is null)
        {
            ExtensionManager.AssistantTransport = new AssistantCallback();
        }

        // The host starts as a child of the desktop and is moved under the dockable window by
        // AddChild further down.
        _AAHostWndHandle = NativeMethods.CreateChildWindow("STATIC");
        if (_AAHostWndHandle == IntPtr.Zero)
        {
            LoggerService.Error(nameof(DockPanel), "Failed to create the STATIC window under desktop!!!");
            return false;
        }

        AssistantSDK.CallbackRegister(AssistantContext.ADPSessionId, (AssistantCallback)ExtensionManager.AssistantTransport);

        JsonValue args = new();
        args["embedded"] = true;
        args["notitle"] = "true";        
        // Any theme other than Dark_Blue is sent as "light-gray", the same mapping SetTheme uses.
        args["color"] = InvTheme.CurrentThemeColor == InvThemeColor.Dark_Blue ? "dark-blue" : "light-gray";
        args["density"] = "high"; // "regular": too big
        args["insightsEnabled"] = AssistantUtil.IsInsightsEnabled() ? "true" : "false";

        string panel_id = string.Empty;
        int retCode = AssistantSDK.PanelCreateAssistant(out panel_id, args, _AAHostWndHandle);
        // A nonzero code is failure; clearing the handle after DestroyWindow keeps Destroy from
        // destroying it a second time.
        if (retCode is not 0)
        {
            LoggerService.Error(nameof(DockPanel), $"Failed to create the Autodesk Assistant Panel. Error Code = {retCode}");
            _ = NativeMethods.DestroyWindow(_AAHostWndHandle);
            _AAHostWndHandle = IntPtr.Zero;
            return false;
        }

   
        // The internal name "AutodeskAssistantPanel" is the key that AddInServer's help and hide
        // handlers and _Destroy_DockableWindow match on.
        _DockableWindow = invApp.UserInterfaceManager.DockableWindows.Add("F4BF6CE6-4EEC-4452-B66C-523317869690", "AutodeskAssistantPanel", Module.Resources["PanelCaptionText"] as string);
        if (_DockableWindow == null)
        {
            LoggerService.Error(nameof(DockPanel), $"Failed to create the Dockable Window!");
            AssistantSDK.PanelDestroy(panel_id);
            _ = NativeMethods.DestroyWindow(_AAHostWndHandle);
            _AAHostWndHandle = IntPtr.Zero;
            return false;
        }

        // The id is published only once every step has succeeded, so a failed Create leaves
        // AssistantContext.PanelId unchanged.
        AssistantContext.PanelId = panel_id;
        _DockableWindow.AddChild(_AAHostWndHandle);
        // A window the user has never docked or resized gets the right-side default; otherwise the
        // saved layout is kept.
        if (!_DockableWindow.IsCustomized)
        {
            // The Dockable Window has not been docked yet so default to the window being docked on the right
            _FirstTimeInitialization();
        }

        return true;
    }

    internal void EnsureVisible()
    {
        if (_DockableWindow != null)
        {
            _DockableWindow.Visible = true;
        }
    }
    private void _FirstTimeInitialization()
    {
        if (_DockableWindow != null)
        {
            _DockableWindow.DockingState = global::Inventor.DockingStateEnum.kDockRight;
            uint width = 0;
            uint height = 0;
            // Converts 350 by 100 WPF units to device pixels; only the width is applied and the
            // height is discarded.
            InterOper.WPFSizeToGDISize(new Size(350, 100), out width, out height);
            _DockableWindow.Width = (int)width;
            _DockableWindow.Visible = true;
        }
    }

    public void Destroy(global::Inventor.Application invApp)
    {
        // AA-711
        if (AssistantContext.PanelId != null)
        {
            // Nulling the id and, below, zeroing the handle make a repeated Destroy skip those
            // steps.
            AssistantSDK.PanelDestroy(AssistantContext.PanelId);
            AssistantContext.PanelId = null;
        }

        if (_AAHostWndHandle != IntPtr.Zero)
        {
            _ = NativeMethods.DestroyWindow(_AAHostWndHandle);
            _AAHostWndHandle = IntPtr.Zero;
        }

        
        _Destroy_DockableWindow(invApp);      

        // Clearing the transport lets the next Create install a fresh AssistantCallback.
        if (ExtensionManager.AssistantTransport is not null)
        {
            ExtensionManager.AssistantTransport = null;
        }
    }

    public void SetTheme(InvThemeColor invThemeColor)
    {
        JsonValue args = new();
        args["color"] = (invThemeColor == InvThemeColor.Dark_Blue ? "dark-blue" : "light-gray");
        args["density"] = "high"; // "regular";

        // Sent to whatever id AssistantContext.PanelId holds, which is null if Create never
        // succeeded; a failing SDK result is passed to the logger.
        LoggerService.HandleErrorWithMessage(AssistantSDK.SendMessageToUI(AssistantContext.PanelId, "theme", args, out var _), nameof(DockPanel), "SetTheme failed!");
    }

    private void _Destroy_DockableWindow(global::Inventor.Application invApp)
    {
        if (_DockableWindow != null)
        {
            // AA-983 : If user reset UI (right+click on tool bar), the DW object could be invaldid!
            global::Inventor.DockableWindow? dw = null;
            // If no window with this name exists, nothing is deleted, but the field is still
            // cleared below.
            foreach (global::Inventor.DockableWindow aDw in invApp.UserInterfaceManager.DockableWindows)
            {
                if (aDw.InternalName.Equals("AutodeskAssistantPanel", StringComparison.OrdinalIgnoreCase))
                {
                    dw = aDw;
                    break;
                }
            }

            if (dw != null)
            {
                // delete the AdpDockableWindow1 instance and let it delete the native window attached to it
                dw.Delete();
            }

            // The _DockableWindow object is not valid anymore but ensure that we clean the internal variable
            _DockableWindow = null;
        }
    }
}
