/*
 * Entry point the host calls to bring the Inventor MCP server up and down, and to build extra
 * instances over a caller-supplied transport. Initialize sets up the framework before registering
 * the server, and Uninitialize unregisters before tearing the framework down.
 */
using Autodesk.Inventor;
using Autodesk.Inventor.Mcp.Tools;
using Autodesk.Inventor.McpDefinition;
using Autodesk.Inventor.McpFramework;
using ModelContextProtocol.Server;
using System;
using System.Windows;

namespace Autodesk.Inventor.Mcp
{
  public static class Module
  {
    public static bool Initialize(global::Inventor.Application invApp, Func<string, string> func_NotifyAA)
    {
      InvMcpFramework.Initialize(invApp, func_NotifyAA);
      _RegisterInvMcp();
      return true;
    }

    public static void Uninitialize()
    {
      _UnregisterInvMcp();
      InvMcpFramework.Uninitialize();
    }

    private static void _RegisterInvMcp()
    {
      // The server is registered with the name from Consts and a title read from the General
      // resources, and marked visible in the public MCP.
      InvMcpFramework.RegisterMcpServer(Consts.INV_MCP_SERVER_NAME, (string)General["InvMcpTitleText"], new InvMcpServer(Consts.InventorToolsCollection), acceptCallbackFrom: null, visibleInPublicMcp: true);
    }

    private static void _UnregisterInvMcp()
    {
      InvMcpFramework.UnregisterMcpServer(Consts.INV_MCP_SERVER_NAME);
    }

    /// <summary>
    /// Creates the Inventor MCP server backed by the given transport. The caller owns the returned instance's lifecycle (Start/Stop).
    /// </summary>
    public static ICustomMcpAbstraction CreateMcpServerUsing(InvTransport port) => new InvMcpServer(port, Consts.InventorToolsCollection);

    /// <summary>
    /// TxnNames and General both return the same AssistantResourceManager.Strings dictionary; they
    /// differ only in which keys callers look up.
    /// </summary>
    internal static ResourceDictionary TxnNames => AssistantResourceManager.Strings;

    internal static ResourceDictionary General => AssistantResourceManager.Strings;
  }
}
