/*
 * Routes messages from the Autodesk Assistant panel and from an external transport to handlers
 * chosen by message name. Panel messages arrive through HandleMessageFromUI and are looked up in a
 * case-insensitive table filled in the constructor; names not in the table fall through to the
 * base class. Both mcpExecute from the panel and WriteMessage from the transport end in
 * _HandleMcpExecuteAsync, each inside its own McpCallContext origin scope. That method unpacks the
 * mcpServers container and has _DispatchRequest hand each entry to a matching custom MCP
 * definition. Query completion, readiness and file saving are passed on to
 * AssistantClientOperationQuery and AssistantFileSave.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autodesk.ADPDesktopSDK;
using Autodesk.Inventor.AssistantAddin.UI;
using Autodesk.Inventor.McpDefinition;
using Autodesk.Inventor.McpFramework;
using Autodesk.Inventor.McpFramework.Adp;
using Autodesk.Inventor.McpFramework.Ext;

namespace Autodesk.Inventor.AssistantAddin.Adaptors
{
	/// <summary>
	/// Callback class for handling messages from the Autodesk Assistant extension panel.
	/// </summary>
	internal class AssistantCallback : CallbackInterface, IAssistantTransportAbstraction
	{
		/// <summary>
		/// Every handler returns an integer status and fills outResult; the handlers here return 0
		/// or pass on the code of the call they wrap.
		/// </summary>
		delegate int func_MessageHandler(JsonValue args, out JsonValue outResult);
		/// <summary>
		/// Keys compare ordinally ignoring case, so a message named "MCPEXECUTE" reaches the same
		/// handler as "mcpExecute".
		/// </summary>
		private Dictionary<string, func_MessageHandler> _messageHandlers = new Dictionary<string, func_MessageHandler>(StringComparer.OrdinalIgnoreCase);

		public AssistantCallback()
		{
			_messageHandlers["theme"] = _HandleTheme;
			_messageHandlers["PanelGetProductWindowPosition"] = _HandleWindowPosition;
			_messageHandlers["mcpExecute"] = _HandlePrivateAgentMcpExecute;
			_messageHandlers["mcpBeforeExecute"] = _HandleMcpBeforeExecute;
			_messageHandlers["aiOperationComplete"] = _HandleAiOperationComplete;
			_messageHandlers["assistantReady"] = _HandleAssistantReady;
            _messageHandlers["file_save"] = _HandleFileSave;
        }

		/// <summary>
		/// Dispatches a message from the UI to the registered handler.
		/// </summary>
		public override int HandleMessageFromUI(string panelId, string message, JsonValue args, out JsonValue outResult)
		{
			LoggerService.Trace(nameof(AssistantCallback), "Received message from UI: " + message);
			// A registered name runs its handler and returns that handler's code directly.
			if (_messageHandlers.TryGetValue(message, out var handler))
			{
				return handler(args, out outResult);
			}

			LoggerService.Debug(nameof(AssistantCallback), "Unknown message type: " + message + ", args: " + args.ToString());
			// Unrecognised names are logged with their arguments and then left to the base
			// callback's default handling.
			return base.HandleMessageFromUI(panelId, message, args, out outResult);
		}

		/// <summary>
		/// Handles theme requests from the UI, returning the current theme.
		/// </summary>
		private int _HandleTheme(JsonValue args, out JsonValue outResult)
		{
			outResult = new JsonValue();
			// Only the Dark_Blue theme maps to "dark-blue"; every other theme color is reported as
			// "light-gray", and density is always "high".
			outResult["color"] = InvTheme.CurrentThemeColor == InvThemeColor.Dark_Blue ? "dark-blue" : "light-gray";
			outResult["density"] = "high";
			return 0;
		}

		private int _HandleWindowPosition(JsonValue args, out JsonValue outResult)
		{
			outResult = new JsonValue();
			
			// Return a dummy data since we don't use them in the preload script (JS part)
			outResult["left"] = 0;
			outResult["top"] = 0;
			outResult["width"] = 200;
			outResult["height"] = 400;
			return 0;
		}

		/// <summary>
		/// Parses JSON text from the external transport, runs the same MCP execute path as the
		/// panel under the ExternalTransport origin, and serializes any reply back to text.
		/// </summary>
		public int WriteMessage(string JsonMessage, out string jsonReplyMessage)
		{
			jsonReplyMessage = null;
			try
			{
				var parsedJsonMessage = JsonValue.FromJsonString(JsonMessage);
				JsonValue jsonReply;
				int retCode;
				// The origin scope is disposed as soon as dispatch returns, so serializing the
				// reply runs outside it.
				using (McpCallContext.Enter(McpCallOrigin.ExternalTransport))
				{
					retCode = _HandleMcpExecuteAsync(parsedJsonMessage, out jsonReply);
				}
				// A null reply leaves jsonReplyMessage null while the dispatch code is still
				// returned.
				if (jsonReply != null)
				{
					jsonReplyMessage = jsonReply.GetJsonString();
				}
				return retCode;
			}
            catch (Exception e)
            {
                // Parse and dispatch failures, including exceptions rethrown by _DispatchRequest,
                // stop here: the caller gets 0 and a null reply.
                LoggerService.Error(nameof(AssistantCallback), $"Exception in WriteMessage: {e}");
            }
            return 0;
		}

		/// <summary>
		/// Handles the Autodesk Assistant private agent MCP execute request.
		/// </summary>
		private int _HandlePrivateAgentMcpExecute(JsonValue args, out JsonValue outResult)
		{
			// The using declaration keeps the PrivateAgent origin scope open until the dispatch
			// below has returned.
			using var mcpCallGuard = McpCallContext.Enter(McpCallOrigin.PrivateAgent);
			return _HandleMcpExecuteAsync(args, out outResult);
		}

		/// <summary>
		/// Handles the MCP execute request (async version).
		/// </summary>
		private int _HandleMcpExecuteAsync(JsonValue args, out JsonValue outResult)
		{
            // Runs synchronously; the call blocks inside _DispatchRequest until the MCP handler's
            // task has finished.
            LoggerService.Trace(nameof(AssistantCallback), "Handling MCP execute request");
			// Starts as an empty object, so callers get a non-null result even when no mcpServers
			// container is present.
			outResult = new JsonValue();

			// 복수의 MCP 가 있을 것을 대비해서, 일단 mcpServers 가 컨테이너 이름.
			// Retrieve all MCP servers in the message.
			if (args["mcpServers"] is Dictionary<string, object> mcpServersDictionary)
			{
				// The id returned for the received notification is passed back with the reply, so
				// both notifications describe the same exchange.
				var requestId = ExtensionNotifier.NotifyMessageReceived(args);
				var retCode = _DispatchRequest(mcpServersDictionary, ref outResult);
				ExtensionNotifier.NotifyMessageReply(requestId, args, outResult);
				return retCode;
			}
			else
			{
                LoggerService.Debug(nameof(AssistantCallback), "MCP servers not found in message");
			}
			// Without a mcpServers dictionary nothing is dispatched or notified, and the empty
			// result is returned with code 0.
			return 0;
		}

		private int _HandleMcpBeforeExecute(JsonValue args, out JsonValue outResult)
		{
			LoggerService.Trace(nameof(AssistantCallback), "Handling mcpBeforeExecute request");
			outResult = new JsonValue();

			try
			{
				// Null or JSON-null args resolve to a fixed default server name; otherwise the
				// server_name field is used, and an empty value ends the call with an empty
				// result.
				var serverName = _ResolveHttpMcpServerName(args);
				if (string.IsNullOrEmpty(serverName))
				{
					LoggerService.Debug(nameof(AssistantCallback), "mcpBeforeExecute: could not resolve HTTP MCP server id");
					return 0;
				}

				var handler = McpDefinitions.Instance.FindBeforeExecuteHandler(serverName);
				if (handler == null)
				{
					LoggerService.Debug(nameof(AssistantCallback), $"mcpBeforeExecute: no handler registered for {serverName}");
					return 0;
				}

				// The handler receives the whole request serialized back to JSON text, not just
				// the server entry.
				var requestJson = args.GetJsonString();
				var replyJson = handler.HandleMcpBeforeExecute(serverName, requestJson);
				if (!string.IsNullOrEmpty(replyJson))
				{
					LoggerService.Trace(nameof(AssistantCallback), $"mcpBeforeExecute: handler returned response for {serverName}");
					// If the reply text fails to parse, the catch below logs it and outResult
					// stays the empty object.
					outResult = JsonValue.FromJsonString(replyJson);
				}
			}
			catch (Exception e)
			{
				LoggerService.Error(nameof(AssistantCallback), $"mcpBeforeExecute: handler failed: {e}");
			}

			// Intentionally return 0 even if no response was produced so mcpExecute can proceed normally.
			return 0;
		}

		/// <summary>
		/// Handles aiOperationComplete from the extension. Fires AA_RequestQueryComplete for the completed AA_PushQuery / AA_RequestQuery.
		/// </summary>
		private int _HandleAiOperationComplete(JsonValue args, out JsonValue outResult)
		{
			outResult = new JsonValue();
			LoggerService.Trace(nameof(AssistantCallback), "Handling aiOperationComplete: " + args?.GetJsonString());
			// Completes the waiting query whose prompt matches this message's userPrompt field,
			// which lets the query processor fire its completion event.
			AssistantClientOperationQuery.CompleteFromAiOperation(args);
			return 0;
		}

		/// <summary>
		/// Handles the assistantReady message from the Autodesk Assistant extension.
		/// </summary>
		private int _HandleAssistantReady(JsonValue args, out JsonValue outResult)
		{
            outResult = new JsonValue();
			LoggerService.Trace(nameof(AssistantCallback), "Handling assistantReady: " + args?.GetJsonString());
			// Releases a pending new-chat readiness wait if one is registered; with none pending
			// this does nothing.
			AssistantClientOperationQuery.SignalAssistantReady();
			return 0;
		}

        private int _HandleFileSave(JsonValue args, out JsonValue outResult)
        {
            LoggerService.Trace(nameof(AssistantCallback), "Handling file_save");
            // The file-save helper builds the whole result, including failures, and its return
            // code is passed through unchanged.
            return AssistantFileSave.Handle(args, out outResult);
        }

		private static string _ResolveHttpMcpServerName(JsonValue? args)
		{
			if (args == null || args.IsNull)
			{
				return "vault-server-mcp";
			}

			string name = AssistantUtil.GetStringField(args, "server_name");
			return name;
		}

		/// <summary>
		/// Process container/MCP message.
		/// </summary>
		private int _DispatchRequest(Dictionary<string, object> request, ref JsonValue outResult)
		{
			// Each key names an MCP server and its value is that server's message; entries are
			// tried in the dictionary's enumeration order and the first one that produces a reply
			// ends the loop.
			foreach (var pair in request)
			{
				// The value is turned back into a JsonValue so it can be serialized to the text
				// form that the blocking check, the telemetry wrapper and the MCP handler take.
				var oneMoreInnerJsonValue = JsonValue.FromObject(pair.Value);
				var argsString = oneMoreInnerJsonValue.GetJsonString();
                LoggerService.Trace(nameof(_DispatchRequest), $"MCP message: {argsString}");

				string? disabledReply = null;
				// A blocked tools call answers with the blocking service's reply text and stops
				// dispatch before any MCP handler runs.
				if (ExtensionManager.ToolConfigurationService.TryBlockToolsCallRequest(pair.Key, argsString, out disabledReply))
				{
					outResult = JsonValue.FromJsonString(disabledReply);
					return 0;
				}

				var customMcp = McpDefinitions.Instance.FindCustomMcp(pair.Key);

				if(customMcp != null)
				{
					try
					{
						Task? task = null;
						string? completeReply = null;
						
						// The telemetry wrapper runs the handler's HandleMessageAsync with the id
						// extracted from the inner message and hands back both the task and the
						// reply text.
						task = McpAdpTelemetry.MeasureToolCall(argsString,
							(out string? reply) =>
							{ return customMcp.HandleMessageAsync(AssistantUtil.ExtractId(oneMoreInnerJsonValue), argsString, out reply); },
							out completeReply);

						// Blocks the calling thread until the handler's task ends; a null task
						// skips the wait.
						task?.Wait();
						
						// An empty reply does not end the loop, so the next server entry is tried;
						// if none replies, outResult stays as the caller passed it.
						if (!string.IsNullOrEmpty(completeReply))
						{
							// The reply passes through the tool configuration filter for this
							// server before it is parsed.
							completeReply = ExtensionManager.ToolConfigurationService.FilterToolsListResponse(pair.Key, completeReply);
                            LoggerService.Trace(nameof(_DispatchRequest), $"MCP response: {completeReply} from {pair.Key}");
							outResult = JsonValue.FromJsonString(completeReply);	// Converting the response string to JsonValue
							return 0;
						}
					}
					catch (Exception)
					{
						LoggerService.Error(nameof(_DispatchRequest), $"Exception while handling MCP execute");
						// The exception is logged and rethrown unchanged, so it reaches
						// WriteMessage's catch or the caller of HandleMessageFromUI.
						throw;
					}
				}
				else
				{
                    // A server name with no custom MCP definition is logged and skipped.
                    LoggerService.Error(nameof(_DispatchRequest), $"Can't find transport for: {pair.Key}");
				}
			}
			return 0;
		}
	}
}
