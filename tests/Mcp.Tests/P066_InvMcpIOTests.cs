/*
 * Brings up the pipe endpoint as the host does and talks to it over the two named pipes that a
 * relay would use for this process. EndpointFixture initializes ExtensionManager on the host
 * application once for the class and uninitializes it after the last test. Each test opens a
 * Session, which connects both pipes and reads the greeting line. The greeting follows the
 * application's LoggedIn flag at connect time, so signed-in tests set the flag before opening and
 * clear it in finally, along with the servers they registered. Requests are written one per line,
 * and each reply is the next line read.
 */
namespace Mcp.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Pipes;
    using System.Linq;
    using System.Text.Json.Nodes;
    using System.Threading.Tasks;
    using Autodesk.Inventor.Assistant.COM.STDIO;
    using Autodesk.Inventor.McpFramework;
    using Autodesk.Inventor.McpFramework.Ext;
    using Xunit;

    // The endpoint comes up as the host brings it: ExtensionManager.Initialize loads InvMcpIO.dll by file name.
    public sealed class EndpointFixture : IDisposable
    {
        public EndpointFixture()
        {
            // The framework must be initialized on the host thread before the extensions load, so
            // the thread is started first.
            HostThread.Start();
            ExtensionManager.Initialize(HostThread.Application);
        }

        /// <summary>
        /// Runs after the class's last test and takes the endpoint down for the process.
        /// </summary>
        public void Dispose() => ExtensionManager.Uninitialize();
    }

    public class P066_InvMcpIOTests : IClassFixture<EndpointFixture>
    {
        [Fact]
        public void ExtensionManager_SkipsTheAbsentToolAutomationAndStartsInvMcpIOFromItsFolder()
        {
            // Extensions are expected in the folder of ExtensionManager's assembly.
            string folder = Path.GetDirectoryName(typeof(ExtensionManager).Assembly.Location);
            Assert.False(File.Exists(Path.Combine(folder, "InvMcpToolAutomation.dll")));
            // The ordinal path comparison requires the exact file in that folder, not a copy of
            // the same name loaded from elsewhere.
            Assert.Contains(AppDomain.CurrentDomain.GetAssemblies(), a => a.GetName().Name == "InvMcpIO"
                && string.Equals(a.Location, Path.Combine(folder, "InvMcpIO.dll"), StringComparison.Ordinal));
            // A greeting over the pipes shows the endpoint runs even without the automation DLL.
            using var session = Session.Open();
            Assert.Equal(HandshakePreamble.NotSignedIn, session.Greeting);
        }

        [Fact]
        public void Endpoint_GreetsNotSignedIn_AnswersInitialize_AndRefusesTools()
        {
            using var session = Session.Open();
            Assert.Equal(HandshakePreamble.NotSignedIn, session.Greeting);

            // The endpoint answers initialize itself before sign-in and echoes the requested
            // protocol version.
            JsonNode initialize = session.Call("{\"jsonrpc\":\"2.0\",\"id\":1,\"method\":\"initialize\",\"params\":{\"protocolVersion\":\"2025-06-18\"}}");
            Assert.Equal("2025-06-18", (string)initialize["result"]["protocolVersion"]);
            Assert.Equal("autodesk-inventor", (string)initialize["result"]["serverInfo"]["name"]);

            JsonNode tools = session.Call("{\"jsonrpc\":\"2.0\",\"id\":2,\"method\":\"tools/list\"}");
            Assert.Equal(2, (int)tools["id"]);
            // Before sign-in, tools/list is refused with an error that keeps the request's id of
            // 2.
            Assert.Equal(-32001, (int)tools["error"]["code"]);
        }

        [Fact]
        public void Endpoint_SignedIn_MergesPublicToolsAndForwardsACallUnderItsOwnId()
        {
            // EchoServer records the id of its last call, so the test can see the id the endpoint
            // forwards.
            var server = new EchoServer();
            // visibleInPublicMcp: true is what lets the endpoint merge this server's tools into
            // its own list.
            InvMcpFramework.RegisterMcpServer("p066.echo", "Echo", server, visibleInPublicMcp: true);
            // Set before the session opens, because the greeting reflects the sign-in state at
            // connect time.
            HostThread.Application.LoggedIn = true;
            try
            {
                using var session = Session.Open();
                Assert.Equal(HandshakePreamble.SignedIn, session.Greeting);

                JsonNode list = session.Call("{\"jsonrpc\":\"2.0\",\"id\":3,\"method\":\"tools/list\"}");
                // The merged list must hold exactly echo.
                Assert.Equal(new[] { "echo" }, list["result"]["tools"].AsArray().Select(t => (string)t["name"]).ToArray());

                // The client's id a-4 comes back unchanged, while the server saw an id of the
                // endpoint's own starting with public-mcp-.
                JsonNode call = session.Call("{\"jsonrpc\":\"2.0\",\"id\":\"a-4\",\"method\":\"tools/call\",\"params\":{\"name\":\"echo\",\"arguments\":{\"x\":1}}}");
                Assert.Equal("a-4", (string)call["id"]);
                Assert.Equal("{\"x\":1}", (string)call["result"]["content"][0]["text"]);
                Assert.StartsWith("public-mcp-", server.LastCallId);
                // The forwarded call also leaves a waypoint on the application naming echo as its
                // subtype.
                Assert.Contains(HostThread.Application.Waypoints, w => w.Contains("subtype='echo'"));

                // secret is not among the merged tools, so the call is refused with -32602 instead
                // of being forwarded.
                JsonNode secret = session.Call("{\"jsonrpc\":\"2.0\",\"id\":5,\"method\":\"tools/call\",\"params\":{\"name\":\"secret\"}}");
                Assert.Equal(-32602, (int)secret["error"]["code"]);
            }
            finally
            {
                // LoggedIn and the registry are process-wide, so both are reset even when an
                // assertion fails.
                HostThread.Application.LoggedIn = false;
                InvMcpFramework.UnregisterMcpServer("p066.echo");
            }
        }

        // 038's in-process server, registered as its Module registers it (visible in public), behind the endpoint.
        [Fact]
        public void Endpoint_SignedIn_ListsTheInProcessServersPublicTools_AndCallsOne()
        {
            // Built as the in-process fixture builds it, but registered under its own name so the
            // endpoint can route to it.
            var server = Autodesk.Inventor.Mcp.Module.CreateMcpServerUsing(new InvTransport());
            InvMcpFramework.RegisterMcpServer("inv-mcp-in-process-server", "Host MCP Server", server, acceptCallbackFrom: null, visibleInPublicMcp: true);
            // 015's add-in starts a registered server.
            server.Start();
            // The part gets Thickness, which the forwarded call below reads as its first
            // parameter.
            InventorContext.Invoke(app => ((Inventor.ParametersObject)app.Documents.Add(Inventor.DocumentTypeEnum.kPartDocumentObject).Parameters).Add("Thickness", 3.0));
            HostThread.Application.LoggedIn = true;
            try
            {
                using var session = Session.Open();
                JsonNode list = session.Call("{\"jsonrpc\":\"2.0\",\"id\":6,\"method\":\"tools/list\"}");
                string[] names = list["result"]["tools"].AsArray().Select(t => (string)t["name"]).ToArray();
                Assert.Contains("get_document_parameters", names);
                // upload_file is among the server's PublicExcludedToolNames, so the endpoint
                // leaves it out.
                Assert.DoesNotContain("upload_file", names);

                JsonNode call = session.Call("{\"jsonrpc\":\"2.0\",\"id\":7,\"method\":\"tools/call\",\"params\":{\"name\":\"get_document_parameters\",\"arguments\":{}}}");
                // The endpoint passes the answer on as text, so the tool's JSON is parsed a second
                // time to reach data.
                JsonNode parameter = JsonNode.Parse((string)call["result"]["content"][0]["text"])["data"][0];
                Assert.Equal("Thickness", (string)parameter["name"]);
            }
            finally
            {
                // Sign-in, registration and the started server all outlive the test unless undone
                // here.
                HostThread.Application.LoggedIn = false;
                InvMcpFramework.UnregisterMcpServer("inv-mcp-in-process-server");
                server.Stop();
            }
        }

        // 045's relay session (MessageBridge) against the endpoint: it reads the greeting and stops there.
        [Fact]
        public void Relay_ReadsTheEndpointsGreeting_AndEndsAsNotSignedIn()
        {
            // MessageBridge is internal, so it is found by name in the assembly that holds
            // Utility.
            Type bridgeType = typeof(Utility).Assembly.GetType("Autodesk.Inventor.Mcp.STDIO.MessageBridge");
            // Instance is a static property, so GetValue takes null as its target.
            var bridge = (IDisposable)bridgeType.GetProperty("Instance").GetValue(null);
            // The relay is aimed at this process by name and id, the same process the pipe names
            // are built from.
            Process self = Process.GetCurrentProcess();
            try
            {
                // 9 (add-in unloaded) is a try that came while the endpoint rebuilt its pipes after the last peer.
                int outcome = 9;
                // Up to 20 tries, 100 ms apart, ending at the first outcome other than 9. The
                // bridge is disposed before every try, the first included.
                for (int attempt = 0; attempt < 20 && outcome == 9; attempt++)
                {
                    System.Threading.Thread.Sleep(100);
                    bridge.Dispose();
                    outcome = (int)bridgeType.GetMethod("Workout").Invoke(bridge, new object[] { self.ProcessName, self.Id });
                }
                // 7 is the outcome required for a relay that ends as not signed in, as the test
                // name states.
                Assert.Equal(7, outcome);
            }
            finally
            {
                // Disposed again so the bridge does not hold the pipes after the test.
                bridge.Dispose();
            }
        }

        // A client of the two pipes, named as 045 builds them for this process. The endpoint rebuilds its pipes
        // within 100 ms of a peer leaving; a client that comes in between is dropped and tries again.
        private sealed class Session : IDisposable
        {
            /// <summary>
            /// Both clients use Utility.McpPipeOptions. STDIN names the pipe the client writes to
            /// and STDOUT the one it reads from.
            /// </summary>
            private readonly NamedPipeClientStream m_toHost = new NamedPipeClientStream(".", Utility.BuildPipeNameFromCurrentProcess(Utility.STDIN), PipeDirection.Out, Utility.McpPipeOptions);
            private readonly NamedPipeClientStream m_fromHost = new NamedPipeClientStream(".", Utility.BuildPipeNameFromCurrentProcess(Utility.STDOUT), PipeDirection.In, Utility.McpPipeOptions);
            private readonly StreamReader m_reader;
            private readonly StreamWriter m_writer;

            private Session()
            {
                try
                {
                    // Each Connect waits up to one second, and the write pipe is connected before
                    // the read pipe.
                    m_toHost.Connect(1000);
                    m_fromHost.Connect(1000);
                    m_reader = new StreamReader(m_fromHost);
                    // AutoFlush sends each request as soon as it is written, without which the
                    // endpoint might never see it.
                    m_writer = new StreamWriter(m_toHost) { AutoFlush = true };
                    // The first line is the greeting. ReadLine waits up to ten seconds for it, and
                    // null means the endpoint closed the pipe first.
                    Greeting = ReadLine();
                }
                catch
                {
                    // A half-made session would keep the endpoint's one pipe instance taken, and every
                    // later attempt would wait on it.
                    Dispose();
                    // Rethrown after cleanup so Open can count the attempt and try again.
                    throw;
                }
            }

            public string Greeting { get; }

            public static Session Open()
            {
                // Up to 20 attempts 100 ms apart. A null greeting or an exception leads to a
                // retry, and on the 20th attempt the session is returned or the exception escapes.
                for (int attempt = 1; ; attempt++)
                {
                    try
                    {
                        var session = new Session();
                        // A null greeting means the endpoint dropped the client, as it does with
                        // one that arrives while it rebuilds its pipes.
                        if (session.Greeting != null || attempt == 20)
                        {
                            return session;
                        }
                        session.Dispose();
                    }
                    catch (Exception) when (attempt < 20)
                    {
                    }
                    System.Threading.Thread.Sleep(100);
                }
            }

            public string ReadLine()
            {
                // The read is asynchronous so a silent endpoint fails the test after ten seconds
                // instead of blocking it.
                Task<string> line = m_reader.ReadLineAsync();
                Assert.True(line.Wait(10000), "no line from the endpoint");
                return line.Result;
            }

            public JsonNode Call(string request)
            {
                // One request per line with exactly one reply line expected, read next.
                m_writer.WriteLine(request);
                return JsonNode.Parse(ReadLine());
            }

            public void Dispose()
            {
                // Closing both pipes frees the endpoint's pipe instance for the next session.
                m_toHost.Dispose();
                m_fromHost.Dispose();
            }
        }
    }
}
