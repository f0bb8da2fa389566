/*
 * Builds JSON descriptions of the MCP servers registered in McpDefinitions and sends them to the
 * assistant through AssistantSDK. NotifyMcpServerAvailability sends the full list of in-process
 * and HTTP servers through UpdateMCPServer. NotifyMcpToolsChanged sends a tools list_changed
 * notification for each in-process server to the open panel. McpServerNotifyAA forwards a raw JSON
 * message to that panel and returns its reply. Both panel sends use AssistantContext.PanelId, and
 * the remaining members are JSON lookup helpers, a MIME-type-to-extension map and an environment
 * switch cached on first read.
 */
using System;
using Autodesk.ADPDesktopSDK;
using Autodesk.Inventor;
using Autodesk.Inventor.AssistantAddin;
using Autodesk.Inventor.McpDefinition;
using Autodesk.Inventor.McpFramework;

namespace Autodesk.Inventor.AssistantAddin.Adaptors;

internal static class AssistantUtil
{
  /// <summary>
  /// The result has the shape { mcpServers: { &lt;definition id&gt;: { ... } } }, and each entry is
  /// built by the helper for its transport.
  /// </summary>
  public static JsonValue BuildAvailableMcpServers()
  {
    var mcpServers = new JsonValue();

    var resultJson = new JsonValue
    {
      [AssistantMessages.MCPSERVERS] = mcpServers
    };

    // A Custom definition becomes an in-process entry with only a title, and an Http definition
    // gets url and title plus any flags that are set. Any other transport type adds no entry.
    McpDefinitions.Instance.ForEach(def =>
    {
      switch (def.TransportType)
      {
        case ETransportType.Custom:
          _Add_InProcessMcpServer(mcpServers, (McpDefinitionCustomTransport)def);
          break;
        case ETransportType.Http:
          _Add_HttpMcpServer(mcpServers, (McpDefinitionHttpTransport)def);
          break;
      }
    });

    return resultJson;
  }

  private static void _Add_InProcessMcpServer(JsonValue servers, McpDefinitionCustomTransport def)
  {
    JsonValue server = new()
    {
      ["title"] = def.Name
    };

    servers[def.Id] = server;
  }

  private static void _Add_HttpMcpServer(JsonValue servers, McpDefinitionHttpTransport def)
  {
    JsonValue server = new()
    {
      ["url"] = def.Url
    };
    server["title"] = def.Name;

    // Each optional flag is written only when it has a value, so an unset flag is absent from the
    // entry rather than sent as false.
    if (def.NeedIdToken.HasValue)
    {
      server["need_id_token"] = def.NeedIdToken.Value;
    }

    if (def.CallbackBeforeExecute.HasValue)
    {
      server["callback_before_execute"] = def.CallbackBeforeExecute.Value;
    }

    servers[def.Id] = server;
  }

  public static void NotifyMcpServerAvailability()
  {
    var json = BuildAvailableMcpServers();
    var ret = AssistantSDK.UpdateMCPServer(json);
    LoggerService.Trace(nameof(AssistantUtil),
      $"NotifyMcpServerAvailability: {json.GetJsonString()} errorCode={ret}");
  }

  public static void NotifyMcpToolsChanged()
  {
    // Without a panel id there is no panel to send to, so the method returns without building
    // anything.
    if (string.IsNullOrEmpty(AssistantContext.PanelId))
    {
      return;
    }

    var mcpServers = new JsonValue();

    JsonValue resultJson = new()
    {
      [AssistantMessages.MCPSERVERS] = mcpServers
    };

    bool sentAny = false;

    McpDefinitions.Instance.ForEach(def =>
    {
      // Only in-process definitions get the notification, so HTTP servers are skipped.
      if (def is not McpDefinitionCustomTransport mcpDef)
      {
        return;
      }

      // Send standard JSON-RPC notification
      JsonValue apiParams = new()
      {
        ["jsonrpc"] = "2.0",
        ["method"] = "notifications/tools/list_changed"
      };

      mcpServers[mcpDef.Id] = apiParams;
      sentAny = true;
    });

    // This prevents sending a message with an empty mcpServers object when no in-process
    // definition exists.
    if (!sentAny)
    {
      return;
    }

    var ret = AssistantSDK.SendMessageToUI(AssistantContext.PanelId, AssistantMessages.MCPEXECUTE, resultJson, out var outValue);
    LoggerService.Trace(nameof(AssistantUtil),
      $"NotifyMcpToolsChanged: errorCode={ret}, outValue={outValue}");
  }

  private const string EnableInsightsEnvVar = "EnableAAInsights";

  public static bool IsInsightsEnabled()
  {
    if (_isInsightsEnabled.HasValue)
    {
      return _isInsightsEnabled.Value;
    }

    // The variable is read only once and the result is cached, so later changes to it have no
    // effect. Only the exact value "1" enables insights.
    _isInsightsEnabled = string.Equals(
      Environment.GetEnvironmentVariable(EnableInsightsEnvVar),
      "1",
      StringComparison.Ordinal);

    return _isInsightsEnabled.Value;
  }

  public static string? ExtractId(this JsonValue message)
  {
    if (message.ContainsKey("id"))
    {
      return message["id"].ToString();
    }

    return null;
  }

  internal static string? GetStringField(this JsonValue? json, string key)
  {
    // Returns null for a null or JSON-null object, an empty key or a missing key.
    if (json is null || json.IsNull || string.IsNullOrEmpty(key) || !json.ContainsKey(key))
    {
      return null;
    }

    return json[key]?.ToString();
  }

  internal static string GetFileExtensionForMimeType(string? mimeType)
  {
    if (string.IsNullOrWhiteSpace(mimeType))
    {
      return string.Empty;
    }

    // Matching ignores case and surrounding whitespace, so " Text/CSV " gives ".csv". An unknown
    // type gives an empty string.
    switch (mimeType.Trim().ToLowerInvariant())
    {
      case "application/pdf":
        return ".pdf";
      case "application/json":
        return ".json";
      case "application/csv":
      case "text/csv":
        return ".csv";
      case "text/x-markdown":
      case "text/markdown":
        return ".md";
      case "text/plain":
        return ".txt";
      default:
        return string.Empty;
    }
  }

  private static bool? _isInsightsEnabled;

  public static string? McpServerNotifyAA(string jsonMessage)
  {
    // The string is cast to JsonValue before sending. The reply comes back as text, or as null
    // when the SDK returns no value.
    var ret = AssistantSDK.SendMessageToUI(AssistantContext.PanelId, AssistantMessages.MCPEXECUTE, (JsonValue)jsonMessage,
        out JsonValue outValue);
      LoggerService.Trace(nameof(AssistantUtil), $"McpServerNotifyAA: errorCode={ret}, outValue={outValue}");
      if (outValue == null)
      {
        return null;
      }

    return outValue.ToString();
  }
}
