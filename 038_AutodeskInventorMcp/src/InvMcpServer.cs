/*
 * Adapts the ModelContextProtocol server to the framework's CustomMcpBase so Inventor can host it
 * in-process. Start lazily builds an McpServer over a StringTransport that wraps an InvTransport,
 * and runs it. Incoming JSON is then pushed through HandleMessageAsync into that same
 * InvTransport. Tool registration scans the configured tool classes by reflection. It also records
 * which tools carry the public-exclusion attribute, and the base class exposes that list through
 * PublicExcludedToolNames.
 */
using Autodesk.Inventor.Mcp.Protocol;
using Autodesk.Inventor.McpDefinition;
using Autodesk.Inventor.McpFramework;
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Inventor.Mcp
{
  internal class InvMcpServer : CustomMcpBase
  {
    /// <summary>
    /// Null until _CreateActualMcpServer succeeds, and reset to null by Stop; Start and Stop both
    /// key off this.
    /// </summary>
    private McpServer _InvMcp;
    /// <summary>
    /// Either injected by the two-argument constructor or created on first Start; it is kept across
    /// Stop so a later Start reuses it.
    /// </summary>
    private InvTransport _Transport;
    private Type[] _ToolsCollection;

    /// <summary>
    /// Names of tools marked with [ExcludeFromPublicMcp]. Populated while building the tool collection.
    /// </summary>
    private IReadOnlyCollection<string> _PublicExcludedToolNames = Array.Empty<string>();

    public InvMcpServer(Type[] toolsCollection)
    {
      _ToolsCollection = toolsCollection;
    }

    public InvMcpServer(Autodesk.Inventor.McpFramework.InvTransport transport, Type[] toolsCollection)
    {
      _Transport = transport;
      _ToolsCollection = toolsCollection;
    }

    private void _CreateActualMcpServer()
    {
      // Makes creation idempotent, so calling Start again while a server exists does not build a
      // second one.
      if (_InvMcp != null)
      {
        return;
      }
      if (_Transport == null)
      {
        _Transport = new InvTransport();
      }
      // The framework transport is wrapped so the MCP server reads and writes through it; the
      // wrapper is handed back to the InvTransport only when McpServer.Create returns a server.
      var stringTransport = new StringTransport(name: "inv-in-process-transport", _Transport);
      _InvMcp = McpServer.Create(stringTransport, _BuildServerOptions());
      if (_InvMcp != null)
      {
        _Transport.ActualTransport = stringTransport;
      }
      return;
    }

    public override bool Start()
    {
      LoggerService.Trace(nameof(InvMcpServer), "Start()");
      _CreateActualMcpServer();
      if (_InvMcp != null)
      {
        // RunAsync is started without awaiting, so Start returns true at once while the server
        // keeps processing messages.
        _InvMcp.RunAsync(CancellationToken.None);
        return true;
      }
      LoggerService.Trace(nameof(InvMcpServer), "Start() failed");
      return false;
    }

    public override void Stop()
    {
      if (_InvMcp != null)
      {
        // Clearing the field after disposal lets a following Start create a fresh server over the
        // retained transport.
        _InvMcp.DisposeAsync();
        _InvMcp = null;
      }
    }

    public override Task HandleMessageAsync(string messageId, string jsonPayload, out string outResult)
    {
      // Only reachable with the single-argument constructor before Start, since the other
      // constructor supplies the transport up front.
      if (_Transport == null)
      {
        throw new InvalidOperationException("InvMcpServer has not been started. Call Start() first.");
      }
      return _Transport.WriteMessageAsync(messageId, jsonPayload, out outResult);
    }

    public override IReadOnlyCollection<string> PublicExcludedToolNames => _PublicExcludedToolNames;

    private ModelContextProtocol.Server.McpServerOptions _BuildServerOptions()
    {
      var tools = new ModelContextProtocol.Server.McpServerPrimitiveCollection<McpServerTool>();
      // Ordinal comparison makes names that differ only in case count as distinct, while a name
      // recorded twice is kept once; the list is replaced on every build.
      var excluded = new HashSet<string>(StringComparer.Ordinal);
      foreach (var toolsCls in _ToolsCollection)
      {
        tools.RegisterInvMcpServerToolsFrom(toolsCls, excluded);
      }
      _PublicExcludedToolNames = excluded.ToList().AsReadOnly();
      return new McpServerOptions()
      {
        ToolCollection = tools
      };
    }
  }

  /// <summary>
  /// Extension method for registering Inventor MCP server tools from a class type.
  /// </summary>
  public static class InvMcpServerToolExtension
  {
    /// <summary>
    /// Registers all static methods in the specified class type as MCP server tools, additionally recording the name of every
    /// tool marked with [ExcludeFromPublicMcp] into <paramref name="publicExcludedToolNames"/> (when non-null).
    /// </summary>
    /// <param name="collection">The tool collection to add tools to.</param>
    /// <param name="toolClassType">The class type containing the tool methods.</param>
    public static void RegisterInvMcpServerToolsFrom(
      this ModelContextProtocol.Server.McpServerPrimitiveCollection<McpServerTool> collection,
      Type toolClassType, ICollection<string>? publicExcludedToolNames)
    {
      // Instance methods are enumerated too, but only static methods carrying the tool attribute
      // are registered below.
      var methods = toolClassType.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
      foreach (var method in methods)
      {
        var toolAttr = method.GetCustomAttribute<McpServerToolAttribute>();
        if (toolAttr != null && method.IsStatic)
        {
          collection.Add(McpServerTool.Create(method));
          if (publicExcludedToolNames != null && method.GetCustomAttribute<ExcludeFromPublicMcpAttribute>() != null)
          {
            // The recorded name is the attribute's explicit Name, falling back to the method name
            // when the attribute leaves Name null.
            publicExcludedToolNames.Add(toolAttr.Name ?? method.Name);
          }
        }
      }
    }
  }
}
