/*
 * Exercises the process-wide MCP definition registry: adding and removing by id with its events,
 * finding definitions and custom servers, picking the handler called before a caller executes, and
 * visiting every definition. Each test registers definitions under fresh ids and removes them in
 * finally, and its event handlers ignore every id but their own, so definitions and events from
 * other tests in the shared registry do not disturb it. Two minimal servers differ only in whether
 * they derive from CustomMcpBase or just implement the interface.
 */
namespace Foundation.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Autodesk.Inventor.McpDefinition;
    using Xunit;

    // McpDefinitions.Instance is one registry for the whole process: every test uses its own Ids.
    public class P034_McpDefinitionTests
    {
        private static readonly McpDefinitions Registry = McpDefinitions.Instance;

        private static string NewId() => "p034-" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// A do-nothing server derived from CustomMcpBase; Start reports success and
        /// HandleMessageAsync returns no result.
        /// </summary>
        private class Server : CustomMcpBase
        {
            public override bool Start() => true;
            public override void Stop() { }
            public override Task HandleMessageAsync(string messageId, string jsonPayload, out string outResult)
            {
                outResult = null;
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Implements only the interface, not CustomMcpBase; the handler lookup passes over it even
        /// when it accepts the caller.
        /// </summary>
        private class PlainServer : ICustomMcpAbstraction
        {
            public bool Start() => true;
            public void Stop() { }
            public Task HandleMessageAsync(string messageId, string jsonPayload, out string outResult)
            {
                outResult = null;
                return Task.CompletedTask;
            }
        }

        [Fact]
        public void AddFindRemove_FiresEventsAndForgetsTheDefinition()
        {
            var definition = new McpDefinitionHttpTransport { Id = NewId(), Name = "parts", Url = "http://127.0.0.1:1/mcp" };
            var added = new List<McpDefinition>();
            var removed = new List<McpDefinition>();
            Action<McpDefinition> onAdded = d => { if (d.Id == definition.Id) added.Add(d); };
            Action<McpDefinition> onRemoved = d => { if (d.Id == definition.Id) removed.Add(d); };
            Registry.OnMcpDefinitionAdded += onAdded;
            Registry.OnMcpDefinitionRemoved += onRemoved;
            try
            {
                // Adding a new id returns true, and Find then gives back the same instance.
                Assert.True(Registry.AddMcpDefinition(definition));
                Assert.Same(definition, Registry.Find(definition.Id));

                Registry.RemoveMCPDefinition(definition.Id);

                Assert.Null(Registry.Find(definition.Id));
                // Each event fired once, with the very definition that was added and removed.
                Assert.Equal(new[] { definition }, added);
                Assert.Equal(new[] { definition }, removed);
            }
            finally
            {
                Registry.OnMcpDefinitionAdded -= onAdded;
                Registry.OnMcpDefinitionRemoved -= onRemoved;
            }
        }

        [Fact]
        public void DuplicateIdAndUnknownRemoval_ChangeNothingAndFireNoEvent()
        {
            string id = NewId();
            var first = new McpDefinitionCustomTransport { Id = id, McpServer = new Server() };
            Registry.AddMcpDefinition(first);
            int events = 0;
            Action<McpDefinition> count = d => { if (d.Id == id) events++; };
            Registry.OnMcpDefinitionAdded += count;
            Registry.OnMcpDefinitionRemoved += count;
            try
            {
                // A second definition with an existing id is refused even with a different
                // transport type, and the first stays registered.
                Assert.False(Registry.AddMcpDefinition(new McpDefinitionHttpTransport { Id = id }));
                // Removing an id that was never added changes nothing and raises no removed event.
                Registry.RemoveMCPDefinition(id + "-unknown");

                Assert.Same(first, Registry.Find(id));
                Assert.Equal(0, events);
            }
            finally
            {
                Registry.OnMcpDefinitionAdded -= count;
                Registry.OnMcpDefinitionRemoved -= count;
                Registry.RemoveMCPDefinition(id);
            }
        }

        [Fact]
        public void FindCustomMcp_ReturnsTheServerOfCustomDefinitionsOnly()
        {
            var server = new Server();
            var custom = new McpDefinitionCustomTransport { Id = NewId(), McpServer = server };
            var http = new McpDefinitionHttpTransport { Id = NewId(), Url = "http://127.0.0.1:1/mcp" };
            Registry.AddMcpDefinition(custom);
            Registry.AddMcpDefinition(http);
            try
            {
                Assert.Same(server, Registry.FindCustomMcp(custom.Id));
                // An HTTP definition has no custom server, and an unknown id gives null as well.
                Assert.Null(Registry.FindCustomMcp(http.Id));
                Assert.Null(Registry.FindCustomMcp(NewId()));
            }
            finally
            {
                Registry.RemoveMCPDefinition(custom.Id);
                Registry.RemoveMCPDefinition(http.Id);
            }
        }

        [Fact]
        public void FindBeforeExecuteHandler_PicksTheHandlerThatAcceptsTheCaller()
        {
            string caller = NewId();
            var handler = new Server();
            var definitions = new McpDefinition[]
            {
                new McpDefinitionCustomTransport { Id = NewId(), McpServer = new Server() },
                new McpDefinitionCustomTransport { Id = NewId(), McpServer = new PlainServer(), AcceptCallbackFrom = new[] { caller } },
                new McpDefinitionCustomTransport { Id = NewId(), AcceptCallbackFrom = new[] { caller } },
                new McpDefinitionCustomTransport { Id = NewId(), McpServer = handler, AcceptCallbackFrom = new[] { "other", caller } },
                new McpDefinitionHttpTransport { Id = caller, CallbackBeforeExecute = true },
            };
            foreach (var d in definitions) Registry.AddMcpDefinition(d);
            try
            {
                // Of the definitions accepting the caller, one has a plain server and one has
                // none; the only one with a CustomMcpBase server, which also lists another caller,
                // is picked.
                Assert.Same(handler, Registry.FindBeforeExecuteHandler(caller));
                // The caller id is matched case-sensitively, so the upper-case form finds nothing.
                Assert.Null(Registry.FindBeforeExecuteHandler(caller.ToUpperInvariant()));
                Assert.Null(Registry.FindBeforeExecuteHandler(""));
            }
            finally
            {
                foreach (var d in definitions) Registry.RemoveMCPDefinition(d.Id);
            }
        }

        [Fact]
        public void ForEach_VisitsEveryRegisteredDefinition()
        {
            var ids = new[] { NewId(), NewId() };
            // Definitions without a server are still registered and visited.
            foreach (var id in ids) Registry.AddMcpDefinition(new McpDefinitionCustomTransport { Id = id });
            var seen = new List<string>();
            try
            {
                Registry.ForEach(d => seen.Add(d.Id));

                // Contains rather than Equal, since the shared registry may hold other tests'
                // definitions at the same time.
                Assert.Contains(ids[0], seen);
                Assert.Contains(ids[1], seen);
            }
            finally
            {
                foreach (var id in ids) Registry.RemoveMCPDefinition(id);
            }
        }
    }
}
