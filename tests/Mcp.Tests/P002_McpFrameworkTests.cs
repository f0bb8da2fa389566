/*
 * Tests of the MCP framework: registration in the McpDefinitions registry, InvTransport's pairing
 * of replies with requests, and InventorContext's transactions. They also check DocumentScope's
 * lookup by model state and the assistant's string resources. Tests that reach the host first call
 * HostThread.Start, which sets up the framework once with a callback that queues UI messages in
 * HostThread.ToUi. The transport tests plug in WireTransport, which discards writes, or
 * FailingTransport, whose write fails. Parallel runs are off for the assembly, so one test at a
 * time uses the shared thread, registry and queue.
 */
namespace Mcp.Tests
{
    using System;
    using System.Linq;
    using System.Resources;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using Autodesk.Inventor.McpDefinition;
    using Autodesk.Inventor.McpFramework;
    using Inventor;
    using Xunit;

    public class P002_McpFrameworkTests
    {
        [Fact]
        public void RegisterMcpServer_AppearsInTheRegistryAndGoesOnUnregister()
        {
            var server = new EchoServer();
            InvMcpFramework.RegisterMcpServer("p002.echo", "Echo", server, visibleInPublicMcp: true);
            // The registry holds a custom-transport definition that wraps the very server instance
            // registered.
            var definition = (McpDefinitionCustomTransport)McpDefinitions.Instance.Find("p002.echo");
            Assert.Same(server, definition.McpServer);
            Assert.True(definition.VisibleInPublicMcp);

            InvMcpFramework.UnregisterMcpServer("p002.echo");
            Assert.Null(McpDefinitions.Instance.Find("p002.echo"));
        }

        [Fact]
        public void InvTransport_PairsTheReplyWithItsIdAndSendsMessagesWithoutIdToTheUi()
        {
            // Touching HostThread runs its static constructor once, which starts the host main
            // thread and initialises the framework.
            HostThread.Start();
            var transport = new InvTransport { ActualTransport = new WireTransport() };
            // WriteMessageAsync blocks until a reply with id "7" arrives, so it runs on another
            // task while this thread sends messages.
            Task<string> call = Task.Run(() =>
            {
                transport.WriteMessageAsync("7", "{\"id\":\"7\"}", out string reply);
                return reply;
            });

            // A reply with a different id does not end the wait for "7"; the call is still pending
            // after 200 ms.
            transport.SendMessageAsync("6", "{\"id\":\"6\"}");
            Assert.False(call.Wait(200));
            // The reply may come before the request waits for it; later copies of it are ignored.
            while (!call.Wait(50))
            {
                transport.SendMessageAsync("7", "{\"id\":\"7\",\"result\":{}}");
            }
            // The caller gets the reply's JSON text unchanged.
            Assert.Equal("{\"id\":\"7\",\"result\":{}}", call.Result);

            // A message with no id has no waiting caller, so it goes to the UI callback, which
            // queues it in ToUi.
            transport.SendMessageAsync(null, "{\"method\":\"notifications/progress\"}");
            Assert.Contains("{\"method\":\"notifications/progress\"}", HostThread.ToUi);
        }

        [Fact]
        public void InvTransport_CancelledWait_IsReportedAsTimeout()
        {
            var transport = new InvTransport { ActualTransport = new WireTransport() };
            // An already cancelled token ends the wait at once, and the call reports it as a
            // TimeoutException.
            Assert.IsType<TimeoutException>(Record.Exception(() => { transport.WriteMessageAsync("8", "{}", out _, new CancellationToken(true)); }));
        }

        [Fact]
        public void InvTransport_FailedWrite_EndsTheWaitAndReachesTheCaller()
        {
            var transport = new InvTransport { ActualTransport = new FailingTransport() };
            // The task of the call ends with the write's error instead of waiting for a reply that never comes.
            Task call = Task.Run(() => transport.WriteMessageAsync("9", "{\"id\":\"9\"}", out _));
            // The call's own exception reaches the task, so Wait throws an AggregateException
            // wrapping the IOException; ten seconds bounds the wait.
            var error = Assert.Throws<AggregateException>(() => call.Wait(TimeSpan.FromSeconds(10)));
            Assert.IsType<System.IO.IOException>(error.GetBaseException());
        }

        [Fact]
        public void InvokeTransaction_CommitsOnSuccess_RollsBackOnAbortAndOnThrow()
        {
            HostThread.Start();
            var manager = (TransactionManagerObject)HostThread.Application.TransactionManager;
            // Invoke runs on the host main thread; the new part gives Title an active document to
            // read.
            InventorContext.Invoke(app => app.Documents.Add(DocumentTypeEnum.kPartDocumentObject));

            // Returning Commit commits the change under the given display name.
            InventorContext.InvokeTransaction(app => { Title(app).Value = "kept"; return ETxnStatus.Commit; }, "Rename");
            Assert.Equal("Rename", manager.CommittedTransactions.Last().DisplayName);
            int committed = manager.CommittedTransactions.Count;

            // The tuple form returns its second item to the caller, here 5, while Rollback undoes
            // the title change.
            int result = InventorContext.InvokeTransaction(app => { Title(app).Value = "lost"; return (ETxnStatus.Rollback, 5); }, "Undo me");
            Assert.Equal(5, result);
            // A throw inside the body rolls the change back and passes the same exception to the
            // caller.
            Assert.Throws<InvalidOperationException>(() => InventorContext.InvokeTransaction(app =>
            {
                Title(app).Value = "lost too";
                throw new InvalidOperationException("tool failed");
            }, "Throw"));

            // Only the committed "kept" survived, and neither failed call added a committed
            // transaction.
            Assert.Equal("kept", InventorContext.Invoke(app => Title(app).Value));
            Assert.Equal(committed, manager.CommittedTransactions.Count);

            // The status numbered 1 is a success too, apart from the aborts.
            InventorContext.InvokeTransaction(app => { Title(app).Value = "kept as well"; return ETxnStatus.SUCCEEDED_0; }, "Rename again");
            Assert.Equal("kept as well", InventorContext.Invoke(app => Title(app).Value));
            // No transaction is left open after these calls.
            Assert.Null(manager.CurrentTransaction);
        }

        [Fact]
        public void DocumentScope_UnknownModelState_FailsTheLookup()
        {
            HostThread.Start();
            InventorContext.Invoke(app =>
            {
                var part = (PartDocument)app.Documents.Add(DocumentTypeEnum.kPartDocumentObject, "", true);
                // The part gets one extra model state named "Long".
                part.ComponentDefinition.ModelStates.Add("Long");
                var scope = new Autodesk.Inventor.McpFramework.Utilities.DocumentScope { FilePathOrName = part.DisplayName, ModelStateOrMemberName = "Short" };
                // An unknown model state name makes Resolve return null with an error that names
                // it.
                Assert.Null(scope.Resolve(out string error, out _));
                Assert.Contains("Short", error);

                scope.ModelStateOrMemberName = "Long";
                // A known name resolves to the part and makes that model state the active one.
                Assert.Same(part, scope.Resolve(out error, out _));
                Assert.Equal("Long", part.ComponentDefinition.ModelStates.ActiveModelState.Name);
            });
        }

        // The strings that AssistantResourceManager loads through /AutodeskAssistantRes;component/en-US/Strings.xaml
        // (WPF does not run here: the compiled dictionary is looked up where the pack URI points).
        [Fact]
        public void AssistantResources_HoldTheFallbackCultureDictionaryWithTheKeysRead()
        {
            var resources = System.Reflection.Assembly.Load("AutodeskAssistantRes");
            using var reader = new ResourceReader(resources.GetManifestResourceStream("AutodeskAssistantRes.g.resources"));
            // The compiled resources store the dictionary under a lower-case name, as WPF's build
            // does for .g.resources entries.
            reader.GetResourceData("en-us/strings.baml", out _, out byte[] baml);

            // The BAML is binary; decoding it as UTF-8 is only a way to search its bytes for the
            // key names as text.
            string text = Encoding.UTF8.GetString(baml);
            foreach (string key in new[] { "missing_txn_name", "InvMcpTitleText", "PanelCaptionText", "PanelClosedBalloonMessage", "AssistantQueryErrorMessage" })
            {
                Assert.Contains(key, text);
            }
        }

        /// <summary>
        /// PropertySetExists passes the summary set back through its out argument, and the Title
        /// property is taken from it by name.
        /// </summary>
        private static Property Title(Inventor.Application app)
        {
            app.ActiveDocument.PropertySets.PropertySetExists("Inventor Summary Information", out object set);
            return ((PropertySet)set).Cast<Property>().Single(p => p.Name == "Title");
        }

        private sealed class FailingTransport : IStringTransport
        {
            /// <summary>
            /// The write waits 50 ms and then throws inside the async method, so the error surfaces
            /// through the returned task rather than from the call itself.
            /// </summary>
            public async Task WriteMessageAsync(string jsonMessage, CancellationToken cancellationToken = default)
            {
                await Task.Delay(50);
                throw new System.IO.IOException("pipe closed");
            }
            public void Dispose() { }
        }

        private sealed class WireTransport : IStringTransport
        {
            /// <summary>
            /// Every write completes at once and sends nothing, so replies reach InvTransport only
            /// through the test's own SendMessageAsync calls.
            /// </summary>
            public Task WriteMessageAsync(string jsonMessage, CancellationToken cancellationToken = default) => Task.CompletedTask;
            public void Dispose() { }
        }
    }
}
