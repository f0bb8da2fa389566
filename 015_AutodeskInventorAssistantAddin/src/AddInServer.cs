using System;
using System.Windows;
using System.Runtime.InteropServices;
using Inventor;
using Autodesk.Inventor.AssistantAddin.Adaptors;
using Autodesk.Inventor.AssistantAddin.UI;
using Autodesk.Inventor.McpDefinition;
using Autodesk.Inventor.Mcp.Utilities;
using Autodesk.Inventor.McpFramework;
using Autodesk.Inventor.McpFramework.Ext;
using System.Diagnostics;

namespace Autodesk.Inventor.AssistantAddin;
internal static class Module
{
    public static ResourceDictionary Resources
    {
        get
        {
            return AssistantResourceManager.Strings;
        }
    }
}

/// <summary>
/// This is the primary AddInServer class for Autodesk Assistant add-in.
/// </summary>
[Guid("F4BF6CE6-4EEC-4452-B66C-523317869690")]
public partial class AddInServer : global::Inventor.ApplicationAddInServer
{
    #region ApplicationAddInServer Members

    #region Fields

    private global::Inventor.Application m_inventorApplication;
    private ApplicationEvents m_applicationEvents;
    private bool? _IsReadonlyMode = null;
    private DockableWindowsEvents m_dockableWindowEvents; // Event to handle the "?" button on the dockable window
    
    private DockPanel _AAPanel = null;

    #endregion Fields

    public void Activate(global::Inventor.ApplicationAddInSite addInSiteObject, bool firstTime)
    {
        LoggerService.Trace("StandardAddInServer", $"Activating Add-In (FirstTime={firstTime})");

        _ = addInSiteObject.Application;

        try
        {
            // Obtain a reference to the Inventor application.
            m_inventorApplication = addInSiteObject.Application;

            // Subscribe to application events.
            m_applicationEvents = m_inventorApplication.ApplicationEvents;

            // Share the invApp instance from the Add-In
            InventorContext.InventorApplication = m_inventorApplication;

            // An empty session ID ends activation here, so no theme hookup, panel, help handler,
            // servers or extension manager exist; Deactivate still runs and relies on its own null
            // and read-only checks.
            AssistantContext.ADPSessionId = m_inventorApplication.ADPSessionId;

            if (string.IsNullOrEmpty(AssistantContext.ADPSessionId))
            {
                return;
            }

            // Now is time to comunicate with ADP
            LoggerService.Trace("StandardAddInServer", "ADP Session ID: " + AssistantContext.ADPSessionId);

            LoggerService.HandleErrorWithMessage(AssistantSDK.EnableInsight(AssistantContext.ADPSessionId, AssistantUtil.IsInsightsEnabled()), "StandardAddInServer", "EnableInsight failed");

            _UpdateThemeFromInventor();

            _SubscribeToThemeChanges();

            // Initialize CacheEventManager for event handling
            CacheEventManager.Subscribe(m_applicationEvents);

            _AAPanel = new DockPanel();

            // Operation queries are subscribed only when the panel came up fully; a failed Create
            // leaves the object allocated, so Deactivate still calls Destroy on it.
            bool ready = _AAPanel.Create(m_inventorApplication);

            if (ready)
            {
                AssistantClientOperationQuery.Subscribe(m_inventorApplication, _AAPanel);
            }    

            _DetermineReadonlyMode(m_inventorApplication);
            
            // Null read-only state means the edition was never read, and that is treated the same
            // as the viewer edition: no servers are started.
            if (_IsReadonlyMode is not null && !_IsReadonlyMode.Value)
            {
                _ActivatePrivateMcpServersForAA();
            }

            // Can create a Help event subscriber
            _RegisterContextHelp();

            // Initialize MCP Extension Manager
            ExtensionManager.Initialize(m_inventorApplication);

            // Subscribe to MCP tool configuration changes
            if (_IsReadonlyMode is not null && !_IsReadonlyMode.Value)
            {
                // Hooked only outside the viewer edition, which Deactivate mirrors with the same
                // test before unhooking.
                ExtensionManager.ToolConfigurationService.ConfigurationChanged += _OnMcpToolConfigurationChanged;
            }
        }
        catch (Exception ex)
        {
            // Any failure part way leaves earlier steps done; Deactivate must tolerate a partly
            // activated add-in.
            LoggerService.Error("StandardAddInServer", $"Exception during Add-In activation: {ex}");
        }
    }

    public void Deactivate()
    {
        LoggerService.Trace("StandardAddInServer", "Deactivating Add-In");

        try
        {
            // Unsubscribe from MCP tool configuration changes
            if (_IsReadonlyMode is not null && !_IsReadonlyMode.Value)
            {
                // Unhooked before the extension manager is uninitialized so no change event
                // reaches a torn-down service.
                ExtensionManager.ToolConfigurationService.ConfigurationChanged -= _OnMcpToolConfigurationChanged;
            }
            
            // Uninitialize MCP Extension Manager
            ExtensionManager.Uninitialize();

            _UnregisterContextHelp();

            if (_IsReadonlyMode is not null && !_IsReadonlyMode.Value)
            {
                // Same read-only test as at activation, so servers are stopped only if they were
                // started.
                _DeactivatePrivateMcpServersForAA();
            }

            // Cleanup CacheEventManager
            CacheEventManager.Unsubscribe();

            // Cleanup AssistantClientOperationQuery
            AssistantClientOperationQuery.Unsubscribe();

            // We need to close it in case the Add-in is unloaded when AA closed abnormally.
            if (AssistantUtil.IsInsightsEnabled() && !string.IsNullOrEmpty(AssistantContext.ADPSessionId))
                LoggerService.HandleErrorWithMessage(AssistantSDK.EnableInsight(AssistantContext.ADPSessionId, false), "StandardAddInServer", "EnableInsight(false) failed");

            // Theme events are dropped before the application reference is cleared, because the
            // handler reads it.
            _UnsubscribeToThemeChanges();
            m_applicationEvents = null;

            // AA-293
            if (_AAPanel != null)
            {
                LoggerService.Trace("StandardAddInServer", "Destroying panel");
                // Destroy is passed the application reference before that reference is set to null
                // below.
                _AAPanel.Destroy(m_inventorApplication);
                _AAPanel = null;
            }

            // This ensures a good clean up of the add-in for situations when the user quits Inventor
            // without properly unloading the add-in (e.g. closing all active projects and documents first).
            m_inventorApplication = null;
        
            LoggerService.Trace("StandardAddInServer", "Add-In deactivated successfully");
        }
        catch (Exception ex)
        {
            LoggerService.Error("StandardAddInServer", $"Exception during Add-In deactivation: {ex}");
        }
    }

    public void ExecuteCommand(int CommandID)
    {
        ;
    }

    public object Automation
    {
        // This property is provided to allow the AddIn to expose an API of its own to other
        // programs. This add-in does not expose one.
        get { return null; }
    }

    /// <summary>
    /// Displays the "Help" for the add-in (used by the AdpDockableWindow1 window).
    /// </summary>
    /// <param name="DockableWindow">The DockableWindow object.</param>
    /// <param name="Context">The NameValueMap object.</param>
    /// <param name="HandlingCode">The HandlingCodeEnum object.</param>
    void _DockableWindowEvents_OnHelp(global::Inventor.DockableWindow DockableWindow, global::Inventor.NameValueMap Context, out global::Inventor.HandlingCodeEnum handlingCode)
    {
        // Display Help topic.
        handlingCode = HandlingCodeEnum.kEventNotHandled;
        try
        {
            if (m_inventorApplication != null)
            {
                // AA-1160 - The previous code was throwing exceptions, such as:
                // DockableWindow.InternalName: Inventor.InventorRuntimeException: 'An error occurred while communicating with another component (HRESULT: 0x88290003)'                
                if (String.Compare(DockableWindow.InternalName, "AutodeskAssistantPanel", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    _DisplayDockableWindowHelp();

                    // Reported as handled once this add-in has shown its own help for its
                    // panel; other windows keep the not handled code set above.
                    handlingCode = HandlingCodeEnum.kEventHandled;
                }
            }
        }
        catch (Exception)
        {
            // Failures while reading the window name are swallowed so the event still returns a
            // code.
            ;
        }
    }

    /// <summary>
    /// Displays the help for the add-in.
    /// </summary>
    void _DisplayDockableWindowHelp()
    {
        m_inventorApplication.HelpManager.DisplayHelpContext("AutodeskAssistantHelp", 1000);
    }

    void _DockableWindowEvents_OnHide(global::Inventor.DockableWindow dockableWindow, global::Inventor.EventTimingEnum beforeOrAfter, global::Inventor.NameValueMap context, out global::Inventor.HandlingCodeEnum handlingCode)
    {
        handlingCode = HandlingCodeEnum.kEventNotHandled;
        try
        {
            // We don't intend to do anything for the kEventTimingBefore
            if (beforeOrAfter != EventTimingEnum.kEventTimingAfter || m_inventorApplication == null)
                return;

            if (string.Equals(dockableWindow.InternalName, "AutodeskAssistantPanel", StringComparison.OrdinalIgnoreCase))
            {
                PanelCloseBalloonTip.Show(m_inventorApplication);
                // As with help, the return code switches to handled only when this panel was the
                // one hidden.
                handlingCode = HandlingCodeEnum.kEventHandled;
            }
        }
        catch (Exception ex)
        {
            LoggerService.Error("StandardAddInServer", $"OnHide exception: {ex}");
        }
    }


    #region MCP
    private void _OnMcpDefinitionAdded(McpDefinition.McpDefinition mcpDefinition)
    {
        // Only custom-transport definitions carry an in-process server to start; other transports
        // are just announced.
        if (mcpDefinition.TransportType == ETransportType.Custom)
        {
            if (mcpDefinition is McpDefinitionCustomTransport customTransport)
            {
                // It is very important to call Start() asynchronously because the MCP Server
                // running within a module in AA (e.g. native or model context) needs to complete
                // handling the AddingMcpDefinition notification before it can service Start().
                customTransport.McpServer?.Start();
            }
        }

        AssistantUtil.NotifyMcpServerAvailability();
    }

    private void _OnMcpDefinitionRemoved(McpDefinition.McpDefinition definition)
    {
        AssistantUtil.NotifyMcpServerAvailability();
    }

    private void _ActivatePrivateMcpServersForAA()
    {
        LoggerService.Trace("StandardAddInServer", "_ActivatePrivateMcpServersForAA");

        // The module is initialized before servers start so they can notify the assistant through
        // the given callback.
        Mcp.Module.Initialize(m_inventorApplication, AssistantUtil.McpServerNotifyAA);
        _StartAllMcpServersForAA();

        AssistantUtil.NotifyMcpServerAvailability();

        // Add and remove events are hooked after the existing definitions are started, so each is
        // started once.
        McpDefinition.McpDefinitions.Instance.OnMcpDefinitionAdded += _OnMcpDefinitionAdded;
        McpDefinition.McpDefinitions.Instance.OnMcpDefinitionRemoved += _OnMcpDefinitionRemoved;
    }
    private void _DeactivatePrivateMcpServersForAA()
    {
        // Events are unhooked before stopping, so a definition added during teardown is not
        // started again.
        McpDefinition.McpDefinitions.Instance.OnMcpDefinitionRemoved -= _OnMcpDefinitionRemoved;
        McpDefinition.McpDefinitions.Instance.OnMcpDefinitionAdded -= _OnMcpDefinitionAdded;

        _StopAllMcpServersForAA();
        
        LoggerService.Trace("StandardAddInServer", "_DeactivatePrivateMcpServersForAA");
        Mcp.Module.Uninitialize();
        AssistantUtil.NotifyMcpServerAvailability();
    }

    private void _StartAllMcpServersForAA()
    {
        McpDefinition.McpDefinitions.Instance.ForEach(definition =>
        {
            if (definition.TransportType == ETransportType.Custom)
            {
                if (definition is McpDefinitionCustomTransport customTransport)
                {
                    customTransport.McpServer?.Start();
                }
            }
        });
    }
    private void _StopAllMcpServersForAA()
    {
        McpDefinition.McpDefinitions.Instance.ForEach(definition =>
        {
            if (definition.TransportType == ETransportType.Custom)
            {
                if (definition is McpDefinitionCustomTransport customTransport)
                {
                    customTransport.McpServer?.Stop();
                }
            }
        });
    }
    #endregion MCP

    /// <summary>
    /// Called when MCP tool configuration changes (tools enabled/disabled).
    /// Notifies AA to refresh its tool list.
    /// </summary>
    private void _OnMcpToolConfigurationChanged()
    {
        LoggerService.Trace("StandardAddInServer", "MCP tool configuration changed; notifying Assistant.");
        // Send the mcpServerChanged action first so the tool view can clear any pending client-response
        // queue entries (e.g. the "disable tools?" prompt sent by AA before Inventor received the call back)
        // before the tool list is refreshed.
        AssistantUtil.NotifyMcpServerAvailability();
        // Availability is sent before the tool list so pending prompts are cleared before the
        // refresh.
        AssistantUtil.NotifyMcpToolsChanged();
    }



    /// <summary>
    /// Updates the theme of the US Dockable window based on the current Inventor theme.
    /// </summary>
    void _UpdateThemeFromInventor()
    {
        // Determine the current theme color
        if (String.Equals(m_inventorApplication!.ThemeManager.ActiveTheme.Name, "DarkTheme", StringComparison.OrdinalIgnoreCase))
        {
            // Only the exact names DarkTheme and LightTheme are recognised, case-insensitively;
            // any other theme falls back to light gray.
            InvTheme.CurrentThemeColor = InvThemeColor.Dark_Blue;
        }
        else if (String.Equals(m_inventorApplication.ThemeManager.ActiveTheme.Name, "LightTheme", StringComparison.OrdinalIgnoreCase))
        {
            InvTheme.CurrentThemeColor = InvThemeColor.Light_Gray;
        }
        else
        {
            // NOTE Future support for custom theme colors: if that ever happens, update the code below accordingly.
            //      For now, don't do anything and let the default theme color be.
            InvTheme.CurrentThemeColor = InvThemeColor.Light_Gray;
        }

        // At activation the panel does not exist yet, so only the shared color is set and Create
        // reads it.
        if (_AAPanel != null)
        {
            _AAPanel.SetTheme(InvTheme.CurrentThemeColor);
        }
    }

    // Currently AA does have an issue because when there is no docked panel, theme would not be properly applied
    // but if force to re-create the docked panel each time when there is theme change, the whole UI need a refresh and 
    // the user experience is not so good. We need to find a compromase solution - AA-1055a 
    void _OnApplicationOptionsChanged(
        [In] EventTimingEnum BeforeOrAfter, 
        [In, MarshalAs(UnmanagedType.Interface)] NameValueMap Context, 
        out HandlingCodeEnum HandlingCode)
    {
        Trace.WriteLine($"_OnApplicationOptionsChanged: Timing: {BeforeOrAfter}");
        // The theme is re-read only after options apply, since before that the old theme is still
        // active.
        if (BeforeOrAfter == EventTimingEnum.kEventTimingAfter)
        {
            _UpdateThemeFromInventor();
        }

        HandlingCode = HandlingCodeEnum.kEventNotHandled;
    }

    void _DetermineReadonlyMode(global::Inventor.Application app)
    {
        if (_IsReadonlyMode is null)
        {
            // Worked out once; later calls keep the first answer.
            _IsReadonlyMode = app.SoftwareVersion.ProductEdition == SoftwareProductEditionEnum.kReadOnlyModeEdition;
        }
    }
    #endregion ApplicationAddInServer Members
}
