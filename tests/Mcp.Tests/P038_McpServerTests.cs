/*
 * Builds the in-process server the way the add-in does, drives its tools through JSON-RPC messages
 * and checks their answers against documents made on the host main thread. InProcessServer is both
 * an xUnit class fixture and the base that other fixtures extend. Its constructor starts the host
 * thread, builds and starts the server, then sends initialize and the initialized notification,
 * and only after that are Call and Tool usable. Call numbers each request from a per-fixture
 * counter and waits a bounded time for the reply. Tool unwraps a tools/call result into structured
 * content or parsed text. Documents made by one test are not closed, so later tests in the class
 * run with more documents open.
 */
namespace Mcp.Tests
{
    using System;
    using System.Linq;
    using System.Text.Json.Nodes;
    using Autodesk.Inventor.Mcp;
    using Autodesk.Inventor.McpDefinition;
    using Autodesk.Inventor.McpFramework;
    using Inventor;
    using Xunit;

    // The in-process server as the add-in makes it (Module.CreateMcpServerUsing), its tools called through MCP
    // on documents of the host stand-in.
    public class InProcessServer : IDisposable
    {
        /// <summary>
        /// Public so tests can cast it to CustomMcpBase and read state that the MCP messages do not
        /// expose.
        /// </summary>
        public readonly ICustomMcpAbstraction Server;
        /// <summary>
        /// Per-fixture request counter: the first request is t-1, the next t-2, so ids do not
        /// repeat within one server.
        /// </summary>
        private int m_id;

        /// <summary>
        /// xUnit uses this public constructor for IClassFixture&lt;InProcessServer&gt;. Subclasses
        /// pass their own factory through the protected one.
        /// </summary>
        public InProcessServer() : this(() => Module.CreateMcpServerUsing(new InvTransport()))
        {
        }

        protected InProcessServer(Func<ICustomMcpAbstraction> create)
        {
            // Triggers the host thread's static constructor, which initializes the framework with
            // the application before the server is created.
            HostThread.Start();
            Server = create();
            // Start must succeed before any message is handled, otherwise the fixture fails at
            // this point.
            Assert.True(Server.Start());
            // The handshake goes through Call, so initialize takes id t-1 and the tests' own
            // requests start at t-2.
            Call("initialize", new JsonObject { ["protocolVersion"] = "2025-06-18", ["capabilities"] = new JsonObject(), ["clientInfo"] = new JsonObject { ["name"] = "test", ["version"] = "1" } });
            // A notification carries no id, so null is passed as the id. Waiting on the task keeps
            // tests from starting before the server has taken it in.
            Server.HandleMessageAsync(null, "{\"jsonrpc\":\"2.0\",\"method\":\"notifications/initialized\"}", out _).Wait();
        }

        public JsonNode Call(string method, JsonObject parameters = null)
        {
            // Pre-increment, so with m_id at 0 the first id is t-1.
            string id = "t-" + ++m_id;
            var request = new JsonObject { ["jsonrpc"] = "2.0", ["id"] = id, ["method"] = method, ["params"] = parameters ?? new JsonObject() };
            string reply = null;
            // A reply that never comes fails the test instead of holding up the run.
            Assert.True(System.Threading.Tasks.Task.Run(() => Server.HandleMessageAsync(id, request.ToJsonString(), out reply).Wait()).Wait(TimeSpan.FromSeconds(60)), method + " got no reply");
            // A missing reply leaves reply null, and Parse then throws, failing the test.
            return JsonNode.Parse(reply);
        }

        /// <summary>A tool's answer: the structured result, else its text parsed as JSON when it is JSON.</summary>
        public JsonNode Tool(string name, JsonObject arguments = null)
        {
            // An error reply has no result, which leaves result null, so the next line throws and
            // the test fails.
            JsonNode result = Call("tools/call", new JsonObject { ["name"] = name, ["arguments"] = arguments ?? new JsonObject() })["result"];
            if (result["structuredContent"] != null)
            {
                return result["structuredContent"];
            }
            string text = (string)result["content"][0]["text"];
            // Text that starts with '{' after leading whitespace is parsed as an object. Anything
            // else, a JSON array included, comes back as a string value: "[1]" stays text.
            return text.TrimStart().StartsWith("{") ? JsonNode.Parse(text) : JsonValue.Create(text);
        }

        /// <summary>
        /// xUnit disposes a class fixture after the class's last test, which stops the server that
        /// the constructor started.
        /// </summary>
        public void Dispose() => Server.Stop();
    }

    /// <summary>
    /// One InProcessServer serves every test in the class, so its request counter, its caches and
    /// the documents made all carry over from one test to the next.
    /// </summary>
    public class P038_McpServerTests : IClassFixture<InProcessServer>
    {
        private readonly InProcessServer m_server;

        public P038_McpServerTests(InProcessServer server) => m_server = server;

        [Fact]
        public void Server_ListsEveryTool_AndKeepsUploadOffThePublicEndpoint()
        {
            JsonNode list = m_server.Call("tools/list");
            string[] names = list["result"]["tools"].AsArray().Select(t => (string)t["name"]).ToArray();
            // 46 is the server's full tool count. Contains spot-checks one read tool by name.
            Assert.Equal(46, names.Length);
            Assert.Contains("get_document_parameters", names);
            // upload_file is served here but kept off the public endpoint. P066_InvMcpIOTests
            // checks that it is absent from the list there.
            Assert.Equal(new[] { "upload_file" }, ((CustomMcpBase)m_server.Server).PublicExcludedToolNames.ToArray());
        }

        [Fact]
        public void UnknownMethod_IsAnsweredWithAnErrorForItsRequest()
        {
            JsonNode reply = m_server.Call("no/such/method");
            // The error reply keeps the request's id, which Call builds as t- followed by a
            // number.
            Assert.Equal("t-", ((string)reply["id"]).Substring(0, 2));
            Assert.NotNull(reply["error"]);
        }

        // A part made in the stand-in, active, with one user parameter.
        private static Document NewPart(string parameter, double value) => InventorContext.Invoke(app =>
        {
            var part = app.Documents.Add(DocumentTypeEnum.kPartDocumentObject, "", true);
            ((ParametersObject)part.Parameters).Add(parameter, value);
            // Returned so callers can name the part or read its views later, on the main thread.
            return part;
        });

        [Fact]
        public void ReadTools_AnswerFromTheStandInDocuments()
        {
            // The newest part is the one the tools answer for when no document is named, as the
            // assertions below require.
            Document part = NewPart("Width", 12.5);
            string name = part.DisplayName;

            Assert.Equal(name, (string)m_server.Tool("get_document_info")["data"]["displayName"]);
            JsonNode properties = m_server.Tool("get_document_properties", new JsonObject { ["propertyNames"] = new JsonArray("Title") });
            // Title is requested by name and must equal the new part's display name.
            Assert.Equal(name, (string)properties["data"]["results"][0]["properties"][0]["property_value"]);
            // Long is added after Primary, and the tool must list them in that order.
            InventorContext.Invoke(app => ((PartDocument)part).ComponentDefinition.ModelStates.Add("Long"));
            JsonNode representations = m_server.Tool("get_representations")["data"];
            Assert.Equal(new[] { "Primary", "Long" }, representations["modelStates"].AsArray().Select(s => (string)s["name"]).ToArray());
            Assert.Equal("Default", (string)representations["designViewRepresentations"][0]["name"]);
            Assert.Equal("Default", (string)m_server.Tool("get_project_info")["data"]["name"]);

            // No document is named, so set_view acts on the active view. The camera's
            // AppliedOrientation is then read back on the main thread.
            Assert.True((bool)m_server.Tool("set_view", new JsonObject { ["viewType"] = "Top" })["success"]);
            Assert.Equal(ViewOrientationTypeEnum.kTopViewOrientation, InventorContext.Invoke(app => ((CameraObject)app.ActiveView.Camera).AppliedOrientation));

            // A fresh folder per run, so a.txt is the only file get_files can return.
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "p038-files-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            try
            {
                System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "a.txt"), "x");
                JsonNode files = m_server.Tool("get_files", new JsonObject { ["folderPath"] = folder });
                Assert.Equal("a.txt", (string)files["data"]["files"][0]["fileName"]);
            }
            finally
            {
                // Recursive, because a.txt is still inside the folder.
                System.IO.Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ComponentState_ListsThePlacedOccurrencesWithTheirFlags()
        {
            // Occurrences.Add places a component from a file, so the bolt must be saved to a real
            // path. The GUID keeps runs apart.
            string partFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "p038-bolt-" + Guid.NewGuid().ToString("N") + ".ipt");
            InventorContext.Invoke(app =>
            {
                var bolt = app.Documents.Add(DocumentTypeEnum.kPartDocumentObject, "", true);
                bolt.SaveAs(partFile, false);
                var assembly = (AssemblyDocument)app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
                var occurrences = assembly.ComponentDefinition.Occurrences;
                occurrences.Add(partFile, app.TransientGeometry.CreateMatrix());
                // Two occurrences of the same file, and only the second is suppressed. That is the
                // one the filtered call returns, and its path ends in :2.
                occurrences.Add(partFile, app.TransientGeometry.CreateMatrix()).Suppress();
            });
            try
            {
                JsonNode data = m_server.Tool("get_component_states", new JsonObject { ["onlyNonDefaultStates"] = true })["data"];
                // onlyNonDefaultStates filters only the components list: totalCount still counts
                // both occurrences and suppressedCount counts one.
                Assert.Equal(2, (int)data["totalCount"]);
                Assert.Equal(1, (int)data["suppressedCount"]);
                Assert.EndsWith(":2", (string)data["components"].AsArray().Single()["occurrencePath"]);
                // The filtered list is not what an unfiltered call gets from the cache.
                Assert.Equal(2, (int)m_server.Tool("get_component_states")["data"]["returnedCount"]);
            }
            finally
            {
                // Only the saved file is removed. The part and assembly documents are not closed
                // here.
                System.IO.File.Delete(partFile);
            }
        }

        // The add-in subscribes the cache manager to the host's events: a document made afterwards is in the next list.
        [Fact]
        public void OpenDocumentsList_IsReadAgainOnceTheHostMakesADocument()
        {
            // Subscribes the cache manager as the add-in does. The lambda returns 0 only because
            // Invoke takes a function with a value.
            InventorContext.Invoke(app => { Autodesk.Inventor.Mcp.Utilities.CacheEventManager.Subscribe(app.ApplicationEvents); return 0; });
            try
            {
                // The count is taken first because earlier tests have already left documents open.
                int before = (int)m_server.Tool("get_all_open_documents")["pagination"]["totalCount"];
                NewPart("Depth", 1);
                // Exactly one more after NewPart, since the subscribed events told the cache about
                // the new document.
                Assert.Equal(before + 1, (int)m_server.Tool("get_all_open_documents")["pagination"]["totalCount"]);
            }
            finally
            {
                // Unsubscribed even on failure, so the subscription does not outlive this test.
                Autodesk.Inventor.Mcp.Utilities.CacheEventManager.Unsubscribe();
            }
        }

        [Fact]
        public void PythonScript_WithADeniedModule_IsRefusedBeforeAnyProcessStarts()
        {
            // The refusal must come from the script text alone, and the message quotes the
            // offending import.
            JsonNode result = m_server.Tool("execute_python_script", new JsonObject { ["script"] = "import subprocess\nsubprocess.run(['ls'])" });
            Assert.False((bool)result["success"]);
            Assert.Contains("import subprocess", (string)result["message"]);
            // An import behind a compound statement's header is found too.
            result = m_server.Tool("execute_python_script", new JsonObject { ["script"] = "if True: import subprocess" });
            Assert.False((bool)result["success"]);
            Assert.Contains("import subprocess", (string)result["message"]);
        }

        [Fact]
        public void SetView_TurnsTheNamedDocument_NotTheActiveOne()
        {
            // named is made first and active second, so active is the document that is active when
            // set_view runs.
            Document named = NewPart("Height", 1);
            Document active = NewPart("Height", 2);
            // The target is picked by display name through filePathOrName.
            Assert.True((bool)m_server.Tool("set_view", new JsonObject { ["viewType"] = "Bottom", ["document"] = new JsonObject { ["filePathOrName"] = named.DisplayName } })["success"]);
            // Each part's first view is read on the main thread: named must show Bottom and active
            // must not.
            Assert.Equal(ViewOrientationTypeEnum.kBottomViewOrientation, InventorContext.Invoke(app => ((CameraObject)named.Views[1].Camera).AppliedOrientation));
            Assert.NotEqual(ViewOrientationTypeEnum.kBottomViewOrientation, InventorContext.Invoke(app => ((CameraObject)active.Views[1].Camera).AppliedOrientation));
        }

        [Fact]
        public void ExternalRuleDirectory_GivenWithATrailingSeparator_IsRemoved()
        {
            // FullName carries no trailing separator, and the removal below adds one.
            string folder = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "p038-rules-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                Assert.True((bool)m_server.Tool("manage_external_rule_directories", new JsonObject { ["action"] = "add", ["directory"] = folder })["success"]);
                // remove gets the folder plus a separator, for example p038-rules-x/ for a stored
                // p038-rules-x, and must still match the entry added above.
                Assert.Equal("Success", (string)m_server.Tool("manage_external_rule_directories", new JsonObject { ["action"] = "remove", ["directory"] = folder + System.IO.Path.DirectorySeparatorChar })["message"]);
                Assert.DoesNotContain(folder, HostThread.Application.iLogicOptions.ExternalRuleDirectories);
            }
            finally
            {
                // Cleared even when an assertion fails, because the options belong to the shared
                // application. The folder is empty, so a delete without recursion is enough.
                HostThread.Application.iLogicOptions.ExternalRuleDirectories = new string[0];
                System.IO.Directory.Delete(folder);
            }
        }

        // The tool looks for the Python bindings beside the process's main module, under mono the mono binary: the test
        // copies mono into a folder of its own, with a doc index beside it, and runs the tool in a process started by it.
        [Fact]
        public void ScriptDocumentation_LooksAnEnumUpInTheBindingsDocIndex()
        {
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "P038-" + Guid.NewGuid().ToString("N"));
            // Mirrors the PythonBindings folder tree that the tool searches beside the main
            // module.
            string index = System.IO.Path.Combine(folder, "PythonBindings", "adsk", "inventor");
            System.IO.Directory.CreateDirectory(index);
            try
            {
                System.IO.File.WriteAllText(System.IO.Path.Combine(index, "_docindex.json"),
                    "{\"interfaces\":{},\"enums\":{\"DocumentTypeEnum\":{\"doc\":\"kinds\",\"members\":[{\"name\":\"kPartDocumentObject\",\"value\":12290}]}}}");
                string mono = System.IO.Path.Combine(folder, "mono");
                // Copying the running binary into the folder makes that folder the new process's
                // main module folder, so the tool finds this index.
                System.IO.File.Copy(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName, mono);
                // CodeBase gives the path of the assembly holding ToolProcess. It is started as
                // the program, with the tool's name as its one argument.
                string program = new Uri(typeof(ToolProcess).Assembly.CodeBase).LocalPath;
                // Redirection sends the arguments in as JSON on stdin and brings the answer back
                // on stdout. UseShellExecute has to be false for redirection to work.
                var start = new System.Diagnostics.ProcessStartInfo(mono, "\"" + program + "\" get_script_documentation") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
                using var process = System.Diagnostics.Process.Start(start);
                // The query is in lower case yet must match DocumentTypeEnum, so the lookup has to
                // ignore case.
                process.StandardInput.Write("{\"docType\":\"INVENTORAPI\",\"query\":\"documenttypeenum\"}");
                // Closing stdin ends the input that the child process reads.
                process.StandardInput.Close();
                // ReadToEnd returns once the child closes its output, so the exit wait after it is
                // checked against a 60-second limit.
                JsonNode result = JsonNode.Parse(process.StandardOutput.ReadToEnd());
                Assert.True(process.WaitForExit(60000));
                // data holds the matching enum entry serialized as a string, with the enum's name
                // added ahead of doc and members.
                Assert.Equal("{\"enum\":\"DocumentTypeEnum\",\"doc\":\"kinds\",\"members\":[{\"name\":\"kPartDocumentObject\",\"value\":12290}]}", (string)result["data"]);
            }
            finally
            {
                System.IO.Directory.Delete(folder, true);
            }
        }
    }
}
