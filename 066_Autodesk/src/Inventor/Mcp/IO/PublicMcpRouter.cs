/*
 * Answers an agent's JSON-RPC 2.0 messages one line at a time for a single public endpoint that
 * fronts every visible in-process MCP server. Dispatch parses the line, answers initialize, ping
 * and the empty resource and prompt lists itself, and sends tools/list and tools/call through a
 * sign-in check first. Tools come from a merged surface built by forwarding tools/list to each
 * server, which also records which server owns each tool name. A tool call looks up its owner in
 * that surface and forwards the call with a freshly minted id, then puts the agent's own id back
 * on the reply. The cached surface, the build in progress and the forwarding counter are state
 * shared across concurrent calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Autodesk.Inventor.McpDefinition;
using Autodesk.Inventor.McpFramework;
using Autodesk.Inventor.McpFramework.Adp;
using Autodesk.Inventor.McpFramework.Ext;

namespace Autodesk.Inventor.Mcp.IO
{
/// <summary>
/// Public MCP Server behaviour for Autodesk Inventor.
/// Merges the tools of every in-process MCP server registered with Autodesk.Inventor.McpDefinition and exposes them through one endpoint.
/// </summary>
    internal sealed class PublicMcpRouter
    {
        const string LOG_CATEGORY = "PublicMcpRouter";
        const string JSONRPC_VERSION = "2.0";
        /// <summary>
        /// Any method that starts with this prefix is dropped without a reply.
        /// </summary>
        const string NOTIFICATION_PREFIX = "notifications/";
        const string INITIALIZE = "initialize";
        const string PING = "ping";
        const string TOOLS_LIST = "tools/list";
        const string TOOLS_CALL = "tools/call";
        const string RESOURCES_LIST = "resources/list";
        const string RESOURCE_TEMPLATES_LIST = "resources/templates/list";
        const string PROMPTS_LIST = "prompts/list";
        /// <summary>
        /// The same key is read from the initialize params and written into the result.
        /// </summary>
        const string PROTOCOL_VERSION = "protocolVersion";
        const string SERVER_NAME = "autodesk-inventor";
        const string SERVER_TITLE = "Autodesk Inventor";
        // The MCP revisions this endpoint can serve to an agent, newest first.
        static readonly string[] SUPPORTED_PROTOCOL_VERSIONS = { "2025-11-25", "2025-06-18", "2025-03-26", "2024-11-05" };
        /// <summary>
        /// A per-instance counter is appended to this prefix, so the first forwarded request is
        /// "public-mcp-1" and the next is "public-mcp-2".
        /// </summary>
        const string FORWARDED_ID_PREFIX = "public-mcp-";
        // JSON-RPC 2.0 error codes.
        const int PARSE_ERROR = -32700;
        /// <summary>
        /// Returned when the message is not a JSON object or has no string 'method'.
        /// </summary>
        const int INVALID_REQUEST = -32600;
        const int METHOD_NOT_FOUND = -32601;
        const int INVALID_PARAMS = -32602;
        const int INTERNAL_ERROR = -32603;
        /// <summary>
        /// Falls in the JSON-RPC 2.0 range of codes reserved for server-defined errors, and is used
        /// only by _RequireSignedIn.
        /// </summary>
        const int NOT_SIGNED_IN = -32001;
        const string NOT_SIGNED_IN_MESSAGE = "Sign in to Autodesk (A360) from within Inventor before using the public MCP endpoint.";

        // Compact, with Unicode kept as Unicode.
        static readonly JsonSerializerOptions _JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = false };

        // The cached merged surface; null means there is none yet.
        ToolSurface _ToolSurface;
        // The build in progress, if any.
        System.Threading.Tasks.Task<ToolSurface> _ToolSurfaceBuild;
        /// <summary>
        /// Starts at 0 and changes only through Interlocked.Increment, so concurrent forwards get
        /// distinct ids.
        /// </summary>
        int _LastForwardedId;
        /// <summary>
        /// Guards both _ToolSurface and _ToolSurfaceBuild, which are always read and written
        /// together under it.
        /// </summary>
        readonly object _ToolSurfaceLock = new object();

        // Discards the cached surface and any build in progress.
        internal void InvalidateToolSurface()
        {
            // Clearing the build makes a build that is still running fail the ReferenceEquals
            // check in _GetToolSurface. Its callers still receive its result, but that result is
            // not cached.
            lock (_ToolSurfaceLock)
            {
                _ToolSurface = null;
                _ToolSurfaceBuild = null;
            }
        }
        /// <summary>
        /// Logs when no in-process MCP server is visible to the public endpoint, and returns how many are.
        /// </summary>
        public int LogAvailableSources()
        {
            // The list is recomputed on every call, so the count reflects the servers that are
            // visible right now.
            var sources = _ResolveServers();
            if (sources.Count == 0)
            {
                LoggerService.Error(LOG_CATEGORY, "No in-process MCP servers are registered. The public endpoint has nothing to serve.");
            }
            return sources.Count;
        }

        /// <summary>
        /// Answers one JSON-RPC 2.0 message from the agent. Returns the response line to write back, or null when the message was a notification.
        /// </summary>
        public string Dispatch(string requestLine)
        {
            JsonObject request;
            try
            {
                // A body that is valid JSON but not an object, such as an array, becomes null here
                // and is rejected just below.
                request = JsonNode.Parse(requestLine) as JsonObject;
            }
            catch (JsonException e)
            {
                LoggerService.Error(LOG_CATEGORY, "Could not parse a message from the agent: " + e.Message);
                return _Error(null, PARSE_ERROR, "The message is not valid JSON.");
            }
            if (request == null)
            {
                return _Error(null, INVALID_REQUEST, "The message is not a JSON-RPC object.");
            }

            // The id may be absent, a string or a number. It is echoed back as a deep copy and
            // becomes JSON null when missing.
            JsonNode id = request["id"];
            // _AsString returns null for a method that is not a JSON string, so "method": 5 is
            // rejected the same way as a missing one.
            string method = _AsString(request["method"]);
            if (string.IsNullOrEmpty(method))
            {
                return _Error(id, INVALID_REQUEST, "The message carries no 'method'.");
            }
            // Params that are not an object, such as an array, are treated as absent by every
            // handler.
            JsonObject parameters = request["params"] as JsonObject;

            // Notifications carry no id and are never answered, success or failure.
            if (method.StartsWith(NOTIFICATION_PREFIX, StringComparison.Ordinal))
            {
                LoggerService.Trace(LOG_CATEGORY, "Handled '" + method + "' locally; the in-process servers do not need it.");
                return null;
            }

            switch (method)
            {
                case INITIALIZE:
                    return _Result(id, _BuildInitializeResult(parameters));
                case PING:
                    return _Result(id, new JsonObject());
                case TOOLS_LIST:
                    // The handler is passed as a lambda so that nothing is built or forwarded
                    // while the user is signed out.
                    return _RequireSignedIn(id, () => _HandleToolsList(id, parameters));
                case TOOLS_CALL:
                    return _RequireSignedIn(id, () => _HandleToolsCall(id, parameters));
                // The endpoint serves no resources or prompts.
                case RESOURCES_LIST:
                    return _Result(id, new JsonObject { ["resources"] = new JsonArray() });
                case RESOURCE_TEMPLATES_LIST:
                    return _Result(id, new JsonObject { ["resourceTemplates"] = new JsonArray() });
                case PROMPTS_LIST:
                    return _Result(id, new JsonObject { ["prompts"] = new JsonArray() });
                default:
                    return _Error(id, METHOD_NOT_FOUND, "'" + method + "' is not supported by the Inventor public MCP endpoint.");
            }
        }

        /// <summary>
        /// An unlisted or missing protocol version is answered with the first (newest) entry of
        /// SUPPORTED_PROTOCOL_VERSIONS, and a listed one is echoed back unchanged.
        /// </summary>
        JsonObject _BuildInitializeResult(JsonObject parameters)
        {
            string requested = _AsString(parameters?[PROTOCOL_VERSION]);
            string negotiated = Array.IndexOf(SUPPORTED_PROTOCOL_VERSIONS, requested) >= 0 ? requested : SUPPORTED_PROTOCOL_VERSIONS[0];
            JsonObject clientInfo = parameters?["clientInfo"] as JsonObject;
            LoggerService.Trace(LOG_CATEGORY, $"initialize from '{_AsString(clientInfo?["name"]) ?? "an unnamed client"}' " + $"(version {_AsString(clientInfo?["version"]) ?? "unknown"}), protocol requested '{requested ?? "none"}', answering '{negotiated}'.");

            // listChanged is false, so the endpoint advertises no tool-list change notifications.
            return new JsonObject
            {
                [PROTOCOL_VERSION] = negotiated,
                ["capabilities"] = new JsonObject { ["tools"] = new JsonObject { ["listChanged"] = false } },
                ["serverInfo"] = new JsonObject
                {
                    ["name"] = SERVER_NAME,
                    ["title"] = SERVER_TITLE,
                    ["version"] = _AssemblyVersion(),
                }
            };
        }

        static string _AssemblyVersion()
        {
            Version version = typeof(PublicMcpRouter).Assembly.GetName().Version;
            return (version != null) ? version.ToString() : "0.0.0.0";
        }

        static string _RequireSignedIn(JsonNode id, Func<string> handler)
        {
            // Sign-in is checked again on every call and is never cached here.
            if (!A360SignInGate.IsSignedIn())
            {
                return _Error(id, NOT_SIGNED_IN, NOT_SIGNED_IN_MESSAGE);
            }
            return handler();
        }

        // "tools/list" always rebuilds the merged surface, so the agent sees the servers' current tools.
        string _HandleToolsList(JsonNode id, JsonObject parameters)
        {
            if (parameters?["cursor"] != null)
            {
                LoggerService.Error(LOG_CATEGORY, "tools/list arrived with a cursor; the merged surface is not paginated, returning all tools.");
            }

            // A rebuild waits for a new surface. If a build is already running, it joins that
            // build instead of starting another.
            ToolSurface built = _GetToolSurface(true);
            // One name collision anywhere rejects the whole list, not just the two tools involved.
            if (built.CollisionDiagnostic != null)
            {
                return _Error(id, INTERNAL_ERROR, built.CollisionDiagnostic);
            }
            // A JsonNode can have only one parent, so the cached array is cloned. Attaching it
            // directly would tie it to this response and make the next list fail.
            return _Result(id, new JsonObject { ["tools"] = built.Tools.DeepClone() });
        }

        string _HandleToolsCall(JsonNode id, JsonObject parameters)
        {
            string toolName = _AsString(parameters?["name"]);
            if (string.IsNullOrEmpty(toolName))
            {
                return _Error(id, INVALID_PARAMS, "tools/call needs a 'name'.");
            }

            // A call trusts the cached surface, and rebuilds it only when the tool is not on it.
            ToolSurface surface = _GetToolSurface(false);
            // For example, a cached surface without "x" is rebuilt once, and if "x" is still
            // missing the call gets INVALID_PARAMS. A cached collision skips the rebuild and fails
            // at once.
            if (!surface.OwnerByToolName.ContainsKey(toolName) && surface.CollisionDiagnostic == null)
            {
                surface = _GetToolSurface(true);
            }
            if (surface.CollisionDiagnostic != null)
            {
                return _Error(id, INTERNAL_ERROR, surface.CollisionDiagnostic);
            }
            if (!surface.OwnerByToolName.TryGetValue(toolName, out string serverName))
            {
                return _Error(id, INVALID_PARAMS, "'" + toolName + "' is not a tool on the Inventor public MCP endpoint.");
            }
            // Disabled tools never enter a freshly built surface, so this branch is reached only
            // when the cached surface was built before the tool was disabled.
            if (!ExtensionManager.ToolConfigurationService.IsToolEnabled(serverName, toolName))
            {
                // An agent holding this tool's name from an earlier tools/list is told it is gone, not that it never existed.
                return _Error(id, METHOD_NOT_FOUND, "'" + toolName + "' is disabled by MCP Tool Configuration.");
            }

            // The owner is looked up again by name and not through _ResolveServers, so the
            // VisibleInPublicMcp flag is not rechecked here.
            ToolSource source = _ResolveServer(serverName);
            if (source == null)
            {
                return _Error(id, INTERNAL_ERROR, $"'{serverName}', which owns '{toolName}', is no longer registered.");
            }

            // The agent's params are forwarded whole, including the tool name and its arguments.
            JsonObject response = _Forward(source, TOOLS_CALL, parameters);
            if (response == null)
            {
                return _Error(id, INTERNAL_ERROR, $"'{serverName}' did not answer the '{toolName}' call.");
            }
            // A JSON-RPC error from the server is passed through to the agent unchanged.
            if (!response.ContainsKey("result") && !response.ContainsKey("error"))
            {
                LoggerService.Error(LOG_CATEGORY, $"'{serverName}' answered '{toolName}' with neither a result nor an error: {response.ToJsonString(_JsonOptions)}");
                return _Error(id, INTERNAL_ERROR, $"'{serverName}' answered '{toolName}' with neither a result nor an error.");
            }

            // The reply carries the minted "public-mcp-N" id, so it is overwritten with the
            // agent's id, or with null when the agent sent none.
            response["jsonrpc"] = JSONRPC_VERSION;
            response["id"] = id?.DeepClone();
            return response.ToJsonString(_JsonOptions);
        }


        // Returns the cached merged surface, building it first when there is none or when rebuild is asked for.
        // At most one task builds at a time; the build runs outside the lock.
        ToolSurface _GetToolSurface(bool rebuild)
        {
            System.Threading.Tasks.Task<ToolSurface> build;
            lock (_ToolSurfaceLock)
            {
                // A caller that does not ask for a rebuild returns the cached surface without
                // blocking.
                if (!rebuild && _ToolSurface != null)
                {
                    return _ToolSurface;
                }
                // The build runs on the thread pool, and later callers join the same task.
                build = _ToolSurfaceBuild ?? (_ToolSurfaceBuild = System.Threading.Tasks.Task.Run(() => _BuildToolSurface()));
            }

            ToolSurface surface = null;
            try
            {
                // This blocks the calling thread. If the build throws, the exception propagates
                // after the finally block, and no surface is cached.
                surface = build.GetAwaiter().GetResult();
            }
            finally
            {
                lock (_ToolSurfaceLock)
                {
                    // Only the task that is still current gets cleared and cached. If two waiters
                    // share a task, the first one stores it and the second finds the field already
                    // null.
                    if (ReferenceEquals(_ToolSurfaceBuild, build))
                    {
                        _ToolSurfaceBuild = null;
                        if (surface != null)
                        {
                            _ToolSurface = surface;
                        }
                    }
                }
            }
            return surface;
        }

        ToolSurface _BuildToolSurface()
        {
            var surface = new ToolSurface();

            // Servers are scanned in registry order, so an earlier server keeps a contested name
            // and is named as the existing owner in a collision.
            foreach (ToolSource source in _ResolveServers())
            {
                // A server that fails or gives no usable reply is skipped, and the other servers
                // still contribute.
                JsonObject response = _Forward(source, TOOLS_LIST, parameters: null);
                if (response == null)
                {
                    continue;
                }

                JsonNode error = response["error"];
                if (error != null)
                {
                    LoggerService.Error(LOG_CATEGORY, "'" + source.Name + "' answered tools/list with an error: " + error.ToJsonString(_JsonOptions));
                    continue;
                }

                JsonObject result = response["result"] as JsonObject;
                JsonArray tools = result?["tools"] as JsonArray;
                if (tools == null)
                {
                    LoggerService.Error(LOG_CATEGORY, "'" + source.Name + "' answered tools/list without a 'tools' array: " + response.ToJsonString(_JsonOptions));
                    continue;
                }
                // result cannot be null here, because tools was read from it.
                if (result["nextCursor"] != null)
                {
                    LoggerService.Error(LOG_CATEGORY, "'" + source.Name + "' paginated its tools/list; only the first page reaches the public endpoint.");
                }

                // Only servers that implement IToolFilter can withhold names. For every other
                // server, excluded is null and nothing is withheld.
                IReadOnlyCollection<string> excluded = (source.Server as IToolFilter)?.PublicExcludedToolNames;
                int added = 0;
                foreach (JsonNode toolNode in tools)
                {
                    string name = _AsString((toolNode as JsonObject)?["name"]);
                    if (string.IsNullOrEmpty(name))
                    {
                        LoggerService.Error(LOG_CATEGORY, "'" + source.Name + "' reported a tool with no name; skipping it.");
                        continue;
                    }
                    if (excluded != null && excluded.Contains(name))
                    {
                        continue; // withheld from agents regardless of configuration
                    }
                    // The first owner keeps the name. The ??= keeps only the first collision's
                    // message, but the scan goes on so that every duplicate is logged. The check
                    // also catches a server that reports the same name twice, in which case both
                    // owners named are the same server.
                    if (surface.OwnerByToolName.TryGetValue(name, out string existingOwner))
                    {
                        LoggerService.Error(LOG_CATEGORY, $"Duplicate MCP tool name '{name}' on the public endpoint: reported by both '{existingOwner}' and '{source.Name}'. Rename one of them.");
                        surface.CollisionDiagnostic ??= $"Duplicate MCP tool name '{name}': reported by both '{existingOwner}' and '{source.Name}'. The public endpoint serves no tools until the collision is resolved.";
                        continue;
                    }
                    // This check comes after the duplicate check. A disabled later copy still
                    // collides with an enabled earlier one, but a disabled earlier copy never
                    // claims the name.
                    if (!ExtensionManager.ToolConfigurationService.IsToolEnabled(source.Name, name))
                    {
                        continue;
                    }

                    surface.OwnerByToolName.Add(name, source.Name);
                    surface.Tools.Add(toolNode.DeepClone());
                    added++;
                }
                // This also fires when every tool was excluded, disabled or duplicated, not only
                // when the server reported none.
                if (added == 0)
                {
                    LoggerService.Error(LOG_CATEGORY, "Allow-listed server '" + source.Name + "' is running but reported no tools.");
                }
            }

            if (surface.Tools.Count == 0 && surface.CollisionDiagnostic == null)
            {
                LoggerService.Error(LOG_CATEGORY, "The public MCP endpoint has no tools. No registered in-process servers reported any.");
            }
            return surface;
        }

        /// <summary>
        /// Forwards one MCP method to one in-process MCP server and returns its reply.
        /// The id is one this endpoint minted; it is the server's return path only,
        /// and the one the agent sent only ever reaches the public endpoint's own reply.
        /// </summary>
        JsonObject _Forward(ToolSource source, string method, JsonObject parameters)
        {
            // For example, after two earlier forwards this mints "public-mcp-3". The agent's id
            // never reaches the server.
            string forwardedId = FORWARDED_ID_PREFIX + System.Threading.Interlocked.Increment(ref _LastForwardedId).ToString(System.Globalization.CultureInfo.InvariantCulture);
            var request = new JsonObject
            {
                ["jsonrpc"] = JSONRPC_VERSION,
                ["id"] = forwardedId,
                ["method"] = method,
            };
            if (parameters != null)
            {
                // The params belong to the agent's parsed request, and a node cannot have two
                // parents, so they are cloned.
                request["params"] = parameters.DeepClone();
            }

            string reply;
            try
            {
                // The scope that the using opens is left when the call returns or throws.
                using (McpCallContext.Enter(McpCallOrigin.CallerScripted))
                {
                    string requestJson = request.ToJsonString(_JsonOptions);
                    // MeasureToolCall may return null, and the ?. then skips the wait. Task.Wait
                    // wraps failures in AggregateException, which GetBaseException unwraps for the
                    // log.
                    McpAdpTelemetry.MeasureToolCall(requestJson, (out string dispatched) => source.Server.HandleMessageAsync(forwardedId, requestJson, out dispatched), out reply)?.Wait();
                }
            }
            catch (Exception e)
            {
                LoggerService.Error(LOG_CATEGORY, $"'{method}' to '{source.Name}' failed: {e.GetBaseException().Message}");
                return null;
            }

            // A null or blank reply becomes null, which the callers turn into INTERNAL_ERROR or a
            // skipped server.
            if (string.IsNullOrWhiteSpace(reply))
            {
                LoggerService.Error(LOG_CATEGORY, $"'{source.Name}' returned an empty reply to '{method}'.");
                return null;
            }
            try
            {
                // Valid JSON that is not an object is logged and returned as null.
                JsonObject reply_as_object = JsonNode.Parse(reply) as JsonObject;
                if (reply_as_object == null)
                {
                    LoggerService.Error(LOG_CATEGORY, $"'{source.Name}' answered '{method}' with something other than a JSON-RPC object: {reply}");
                }
                return reply_as_object;
            }
            catch (JsonException e)
            {
                LoggerService.Error(LOG_CATEGORY, $"Could not parse the reply '{source.Name}' gave to '{method}': {e.Message}");
                return null;
            }
        }

        /// <summary>
        ///  resolve all registered in-process MCP servers that are visible in the public endpoint
        /// </summary>
        List<ToolSource> _ResolveServers()
        {
            var sources = new List<ToolSource>();
            // A definition is kept only if it is a custom-transport definition, is marked visible
            // for the public endpoint and has a server. Its Id becomes the source's name and the
            // owner recorded for its tools.
            McpDefinitions.Instance.ForEach(def =>
            {
                if (def is McpDefinitionCustomTransport customTransport && customTransport.VisibleInPublicMcp && customTransport.McpServer != null)
                {
                    sources.Add(new ToolSource(def.Id, customTransport.McpServer));
                }
            });
            return sources;
        }

        ToolSource _ResolveServer(string serverName)
        {
            // The lookup does not filter on visibility, unlike _ResolveServers.
            ICustomMcpAbstraction mcp = McpDefinitions.Instance.FindCustomMcp(serverName);
            if (mcp != null)
            {
                return new ToolSource(serverName, mcp);
            }
            return null;
        }

        /// <summary>
        /// A null id is written out as "id": null.
        /// </summary>
        static string _Result(JsonNode id, JsonObject result) => new JsonObject
        {
            ["jsonrpc"] = JSONRPC_VERSION,
            ["id"] = id?.DeepClone(),
            ["result"] = result
        }.ToJsonString(_JsonOptions);

        /// <summary>
        /// Errors use the same envelope as results, with a code and message object in place of the
        /// result.
        /// </summary>
        static string _Error(JsonNode id, int code, string message) => new JsonObject
        {
            ["jsonrpc"] = JSONRPC_VERSION,
            ["id"] = id?.DeepClone(),
            ["error"] = new JsonObject { ["code"] = code, ["message"] = message }
        }.ToJsonString(_JsonOptions);

        /// <summary>
        /// Only JSON string values yield text. Numbers, booleans, objects, arrays and missing nodes
        /// all give null.
        /// </summary>
        static string _AsString(JsonNode node) => (node as JsonValue)?.TryGetValue<string>(out string value) == true ? value : null;

        /// <summary>
        /// One allow-listed source of tools, as far as public MCP endpoint are concerned.
        /// </summary>
        sealed class ToolSource
        {
            /// <summary>
            /// Name is the definition's Id, and it is also the key used to check whether a tool is
            /// enabled.
            /// </summary>
            public ToolSource(string name, ICustomMcpAbstraction server)
            {
                Name = name;
                Server = server;
            }
            public string Name { get; }
            public ICustomMcpAbstraction Server { get; }
        }

        /// <summary>
        /// "PublicMcpRouter"'s merged "tools/list" surface and its tool-name-to-owning-server index; replaced whole, never edited in place.
        /// </summary>
        private sealed class ToolSurface
        {
            /// <summary>
            /// Holds the servers' own tool objects as clones, in scan order. This is the array that
            /// tools/list returns.
            /// </summary>
            public JsonArray Tools { get; } = new JsonArray();
            /// <summary>
            /// Names are compared ordinally, so "Move" and "move" are different tools and do not
            /// collide.
            /// </summary>
            public Dictionary<string, string> OwnerByToolName { get; } = new Dictionary<string, string>(StringComparer.Ordinal);
            /// <summary>
            /// When this is set, both tools/list and tools/call refuse to serve until a rebuild
            /// finds no duplicates.
            /// </summary>
            public string CollisionDiagnostic { get; set; }
        }
    }
}
