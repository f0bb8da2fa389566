/*
 * Keeps a single MCP server for the add-in in static state: Start stores the Inventor application,
 * lazily builds an AssistantTransport and an InvMcpServer over it, starts the server and announces
 * availability. Stop tears both down, clears the flag, announces again and drops the application
 * reference. _Started, _InvMcpServer and _Transport are shared by every member, so Start must come
 * before anything else can reach the server.
 */
using Autodesk.Inventor.AssistantAddin.Adaptors;
using Autodesk.Inventor.Mcp;
using Autodesk.Inventor.Mcp.Utilities;

namespace Autodesk.Inventor.AssistantAddin.MCP;

/// <summary>
/// Static class used to create, destroy, and manage the MCP server instance.
/// Also provides methods for other parts of the Assistant to access MCP server functionality.
/// </summary>
internal static class MCPServer
{
    public static bool Start(global::Inventor.Application InvApp)
    {
        // Calling Start again while started skips everything and simply returns true.
        if (!_Started)
        {
            LoggerService.Trace(nameof(MCPServer), "Starting MCP Server");

            // Store the Inventor Application reference for MCP server use
            InventorContext.InventorApplication = InvApp;
            
            // _Create reuses an existing server, so a retry after a failed start starts the same
            // instance again.
            if (_Create())
            {
                _Started = _InvMcpServer!.Start();
            }

            if (_Started)
            {
                LoggerService.Trace(nameof(MCPServer), "MCP Server started successfully");
                AssistantUtil.NotifyMcpServerAvailability();
            }
            else
            {
                LoggerService.Error(nameof(MCPServer), "Failed to start MCP Server");
            }
        }
        
        return _Started;
    }

    public static void Stop()
    {
        if (_Started)
        {
            LoggerService.Trace(nameof(MCPServer), "Stopping MCP Server");
            
            _Destroy();
            _Started = false;
            // Runs after _Started is cleared, so anything that checks IsAvailable during the
            // notification sees false.
            AssistantUtil.NotifyMcpServerAvailability();

            // Clear the Inventor Application reference when stopping
            InventorContext.InventorApplication = null;
            LoggerService.Trace(nameof(MCPServer), "MCP Server stopped");
        }
    }
 
    // Public method to check server availability
    public static bool IsAvailable => _Started;

    // Passes the active environment and the parallel environment names to InvMcpServer.
    public static void UpdateEnvironmentTools(string? activeEnvironmentInternalName,
        string[]? parallelEnvInternalNames)
    {
        // Does nothing before Start or after Stop, when no server exists.
        _InvMcpServer?.RegisterEnvironmentTools(activeEnvironmentInternalName, parallelEnvInternalNames);
    }

    private static bool _Create()
    {
        if (_InvMcpServer is not null)
            return true;
            
        if (_Transport is null)
        {
            LoggerService.Trace(nameof(MCPServer), "Creating AssistantTransport");
            // A transport that survives a failed create is kept and handed to the next
            // InvMcpServer.Create attempt.
            _Transport = new();
        }
            
        LoggerService.Trace(nameof(MCPServer), "Creating InvMcpServer");
        _InvMcpServer = InvMcpServer.Create(_Transport);
        
        if (_InvMcpServer is null)
        {
            LoggerService.Error(nameof(MCPServer), "Failed to create InvMcpServer");
        }
            
        return _InvMcpServer is not null;
    }

    private static void _Destroy()
    {
        if (_InvMcpServer is not null)
        {
            LoggerService.Trace(nameof(MCPServer), "Destroying InvMcpServer");
            // The server is stopped before its transport reference is released.
            _InvMcpServer.Stop();
            _InvMcpServer = null;
        }
            
        if (_Transport is not null)
        {
            LoggerService.Trace(nameof(MCPServer), "Destroying AssistantTransport");
            _Transport = null;
        }
    }

    /// <summary>
    /// Null until the first Start, and null again after Stop.
    /// </summary>
    public static AssistantTransport? Transport => _Transport;

    private static bool _Started = false;
    private static InvMcpServer? _InvMcpServer;
    private static AssistantTransport? _Transport;
}
