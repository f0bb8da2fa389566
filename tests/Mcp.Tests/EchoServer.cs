/*
 * Stands in for an add-in's MCP server in the framework tests. Start and Stop do nothing, and
 * HandleMessageAsync builds its reply in the out parameter and returns a completed task.
 */
namespace Mcp.Tests
{
    using System.Collections.Generic;
    using System.Text.Json.Nodes;
    using System.Threading.Tasks;
    using Autodesk.Inventor.McpDefinition;

    // An in-process MCP server as the add-ins register one: lists "echo" and "secret" (kept off the public
    // endpoint), and answers a call with its arguments.
    internal sealed class EchoServer : CustomMcpBase
    {
        public string LastCallId;

        public override bool Start() => true;
        public override void Stop() { }
        public override IReadOnlyCollection<string> PublicExcludedToolNames => new[] { "secret" };

        public override Task HandleMessageAsync(string messageId, string jsonPayload, out string outResult)
        {
            var request = JsonNode.Parse(jsonPayload).AsObject();
            // A tools/list request gets both tool names. Any other method is taken as a tool call,
            // and its params.arguments come back as JSON text.
            JsonObject result = (string)request["method"] == "tools/list"
                ? new JsonObject { ["tools"] = new JsonArray(new JsonObject { ["name"] = "echo" }, new JsonObject { ["name"] = "secret" }) }
                : new JsonObject { ["content"] = new JsonArray(new JsonObject { ["type"] = "text", ["text"] = request["params"]["arguments"].ToJsonString() }) };
            // Kept so a test can see the id of the last message the server answered.
            LastCallId = messageId;
            // The reply carries the request's messageId as its JSON-RPC id, so the caller can pair
            // the reply with its request.
            outResult = new JsonObject { ["jsonrpc"] = "2.0", ["id"] = messageId, ["result"] = result }.ToJsonString();
            return Task.CompletedTask;
        }
    }
}
