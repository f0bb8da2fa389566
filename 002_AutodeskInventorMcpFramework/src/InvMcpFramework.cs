using Inventor;

namespace Autodesk.Inventor.McpFramework;

/// <summary>
/// Public API class for the Autodesk.Inventor.McpFramework library.
/// </summary>
public static class InvMcpFramework
{
    /// <summary>
    /// Must be called on the Inventor main thread, because this captures the dispatcher used by
    /// every later Invoke.
    /// </summary>
    public static void Initialize(Application invApp)
    {
        InventorContext.InventorApplication = invApp;
    }

    /// <summary>
    /// Initializes the MCP Framework, should be called from AutodeskAssistant
    /// </summary>
    /// <param name="invApp"></param>
    public static void Initialize(Application invApp, Func<string, string> sendMessageToUI)
    {
        InventorContext.InventorApplication = invApp;
        // Without this callback, notifications sent by InvTransport are dropped silently.
        InvTransport.SendMessageToUI = sendMessageToUI;
    }

    public static void Uninitialize()
    {
        InvTransport.SendMessageToUI = null;
        // The dispatcher captured at initialization is kept; only the application reference is
        // cleared.
        InventorContext.InventorApplication = null;
    }

    /// <summary>
    /// Registers a custom MCP server with the specified id, display name and server implementation.
    /// </summary>
    /// <param name="serverName"></param>
    /// <param name="displayName"></param>
    /// <param name="mcpServer"></param>
    /// <param name="acceptCallbackFrom"></param>
    /// <param name="visibleInPublicMcp"></param>
    public static void RegisterMcpServer(string serverName, string displayName, McpDefinition.ICustomMcpAbstraction mcpServer,
                                         string[] acceptCallbackFrom = null, bool visibleInPublicMcp = false)
    {
        // Registration goes through the shared McpDefinitions instance, so it is visible to every
        // consumer of that instance.
        McpDefinition.McpDefinitions registry = McpDefinition.McpDefinitions.Instance;
        McpDefinition.McpDefinitionCustomTransport mcpDefinition = new();
        mcpDefinition.Id = serverName;
        mcpDefinition.Name = displayName;
        mcpDefinition.McpServer = mcpServer;
        mcpDefinition.AcceptCallbackFrom = acceptCallbackFrom;
        mcpDefinition.VisibleInPublicMcp = visibleInPublicMcp;
        registry.AddMcpDefinition(mcpDefinition);
    }

    /// <summary>
    /// Registers an HTTP-based MCP server with the specified parameters.
    /// </summary>
    /// <param name="serverId"></param>
    /// <param name="displayName"></param>
    /// <param name="url"></param>
    /// <param name="needIdToken"></param>
    /// <param name="callbackBeforeExecute"></param>
    public static void RegisterHttpMcpServer(string serverId, string displayName, string url,
                                             bool? needIdToken = null, bool? callbackBeforeExecute = null)
    {
        McpDefinition.McpDefinitions registry = McpDefinition.McpDefinitions.Instance;
        McpDefinition.McpDefinitionHttpTransport mcpDefinition = new();
        mcpDefinition.Id = serverId;
        mcpDefinition.Name = displayName;
        mcpDefinition.Url = url;
        // Null leaves the option unset rather than forcing it to false.
        mcpDefinition.NeedIdToken = needIdToken;
        mcpDefinition.CallbackBeforeExecute = callbackBeforeExecute;
        registry.AddMcpDefinition(mcpDefinition);
    }

    public static void UnregisterMcpServer(string serverName)
    {
        McpDefinition.McpDefinitions registry = McpDefinition.McpDefinitions.Instance;
        registry.RemoveMCPDefinition(serverName);
    }
}
