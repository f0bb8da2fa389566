/*
 * Runs the rule tools two ways against documents made on the shared host main thread: through a
 * server of their own, built by reflection over a separate InvTransport, and through the host's
 * full in-process server. ILogicServer reuses InProcessServer's constructor, so both fixtures get
 * the same initialize handshake and the same Call and Tool helpers. ILogicAddIn builds the add-in
 * host once, on the main thread, and Listed puts it in the application's add-in list only for the
 * span of a using block. Tests that need the add-in wrap their calls in that block, while the
 * others see it as absent. Options on the process-wide application, such as external rule
 * directories, are shared by every test, so tests that change them reset them in finally blocks.
 */
namespace Mcp.Tests
{
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Text.Json.Nodes;
    using Autodesk.iLogic.Interfaces;
    using Autodesk.Inventor.McpDefinition;
    using Autodesk.Inventor.McpFramework;
    using Inventor;
    using Xunit;

    // 003's server made as its Module makes it (ILogicMcpServer over its ILogicTools; both are internal), on an InvTransport
    // of its own; the Module's registration reads its title from a WPF dictionary, which mono lacks.
    public sealed class ILogicServer : InProcessServer
    {
        /// <summary>
        /// The factory runs inside the base constructor after HostThread.Start, so the host thread
        /// and framework exist before the server is built. Start and the initialize handshake then
        /// follow in the base.
        /// </summary>
        public ILogicServer() : base(() =>
        {
            // Loaded by name because the server and tool types are internal, so no compile-time
            // reference can reach them.
            Assembly mcp = Assembly.Load("Autodesk.iLogic.Mcp");
            // NonPublic is among the binding flags so a constructor that is not public is found.
            // The arguments are the transport and an array holding the one tool type, and a result
            // that does not implement ICustomMcpAbstraction makes the cast throw.
            return (ICustomMcpAbstraction)Activator.CreateInstance(mcp.GetType("Autodesk.iLogic.Mcp.ILogicMcpServer"), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new object[] { new InvTransport(), new[] { mcp.GetType("Autodesk.iLogic.Mcp.Tools.ILogicTools") } }, null);
        })
        {
        }
    }

    // The iLogic add-in (032) activated on the tests' host application, on its main thread, as the host lists it once activated.
    internal static class ILogicAddIn
    {
        /// <summary>
        /// Built once per process on the host main thread through InventorContext. Every test that
        /// touches Host shares this add-in host, its Central and its PathOf locations.
        /// </summary>
        internal static readonly ILogicAddin.Tests.AddinHost Host = InventorContext.Invoke(app => new ILogicAddin.Tests.AddinHost((ApplicationObject)app));

        /// <summary>Lists the add-in among the host's add-ins until disposed.</summary>
        internal static IDisposable Listed()
        {
            // The cast reaches the concrete collection, whose Items list can be edited directly.
            var addIns = ((ApplicationAddInsObject)HostThread.Application.ApplicationAddIns).Items;
            var listed = new ApplicationAddInObject(Host.Server);
            // Adding the object is what makes the add-in visible to the tools. Without it, the
            // rule tools answer that the add-in is not installed, as
            // RuleTools_WithoutTheILogicAddIn_SayItIsNotInstalled checks.
            addIns.Add(listed);
            // Remove is handed the same object that was added, captured by the closure, so
            // disposing takes out this listing.
            return new Unlist(() => addIns.Remove(listed));
        }

        /// <summary>
        /// Wraps a removal action as an IDisposable so callers can scope the listing with using.
        /// Each Dispose call runs the action again.
        /// </summary>
        private sealed class Unlist : IDisposable
        {
            private readonly Action m_action;
            public Unlist(Action action) => m_action = action;
            public void Dispose() => m_action();
        }
    }

    /// <summary>
    /// Two fixtures, each built once for the class, so the rule-only server and the full in-process
    /// server can be compared on the same documents.
    /// </summary>
    public class P003_ILogicMcpServerTests : IClassFixture<ILogicServer>, IClassFixture<InProcessServer>
    {
        private readonly ILogicServer m_ilogic;
        private readonly InProcessServer m_inventor;

        public P003_ILogicMcpServerTests(ILogicServer ilogic, InProcessServer inventor)
        {
            // Start only triggers HostThread's static constructor. The fixtures' constructors have
            // already run it, so here it does nothing further.
            HostThread.Start();
            m_ilogic = ilogic;
            m_inventor = inventor;
        }

        [Fact]
        public void Server_ListsTheNineILogicTools_AndTheGuidanceIsItsEmbeddedText()
        {
            // tools/list goes to the rule-only server, so the count of 9 covers its tools alone.
            string[] names = m_ilogic.Call("tools/list")["result"]["tools"].AsArray().Select(t => (string)t["name"]).ToArray();
            Assert.Equal(9, names.Length);
            Assert.Contains("get_ilogic_code_guidance", names);
            Assert.Contains("manage_external_rule_directories", names);
            // Tool returns text that does not start with '{' as a JSON string value, so the cast
            // yields the guidance text itself.
            Assert.StartsWith("# Writing iLogic rule code", (string)m_ilogic.Tool("get_ilogic_code_guidance"));
        }

        // The Module's title and the tools' transaction names: WPF dictionaries that mono cannot load (the tools that name
        // a transaction fail here), looked up where the pack URIs point, with a key for each tool that edits.
        [Fact]
        public void TitleAndTransactionNames_AreCompiledWhereTheModuleLooks()
        {
            // The compiled WPF resources sit in the g.resources manifest stream. BAML is binary,
            // so the test only looks for each key's text in the bytes decoded as UTF-8 instead of
            // loading the dictionary.
            using var reader = new System.Resources.ResourceReader(Assembly.Load("Autodesk.iLogic.Mcp").GetManifestResourceStream("Autodesk.iLogic.Mcp.g.resources"));
            reader.GetResourceData("resources/general.baml", out _, out byte[] general);
            Assert.Contains("ILogicMcpTitleText", System.Text.Encoding.UTF8.GetString(general));
            reader.GetResourceData("resources/txnnames.baml", out _, out byte[] txnNames);
            // A key for a missing name, plus one per tool that edits. The loop fails at the first
            // key not found in the decoded bytes.
            foreach (string key in new[] { "missing_txn_name", "execute_ilogic_code", "run_ilogic_rule", "create_ilogic_rule", "edit_ilogic_rule", "delete_ilogic_rule" })
            {
                Assert.Contains(key, System.Text.Encoding.UTF8.GetString(txnNames));
            }
        }

        [Fact]
        public void RuleTools_WithoutTheILogicAddIn_SayItIsNotInstalled()
        {
            // No ILogicAddIn.Listed here, so the add-in is absent from the list and the tool
            // answers with a failure object instead of data.
            JsonNode result = m_ilogic.Tool("list_ilogic_rules_and_forms");
            Assert.False((bool)result["success"]);
            Assert.StartsWith("The iLogic add-in is not installed", (string)result["message"]);
        }

        // A part of the stand-in, active, with a rule that the engine put in it: both servers list and read it.
        [Fact]
        public void ARuleOfAPart_IsListedAndRead_ByBothServers()
        {
            // The add-in is listed only inside this block. The part made within it is not closed
            // here and stays in the shared host application for later tests.
            using (ILogicAddIn.Listed())
            {
                InventorContext.Invoke(app =>
                {
                    var part = app.Documents.Add(DocumentTypeEnum.kPartDocumentObject, "", true);
                    // The rule is stored in the part without being run. The lambda returns the
                    // call's result only because Invoke takes a function with a value.
                    return ILogicAddIn.Host.Api.AddRuleWithoutRunning(part, "Grow", "Parameter(\"d0\") = 2");
                });
                // Each server must report exactly one rule, since Single throws on more. The read
                // must return the source as stored, escaped quotes included.
                foreach (InProcessServer server in new[] { m_ilogic, m_inventor })
                {
                    JsonNode list = server.Tool("list_ilogic_rules_and_forms")["data"];
                    Assert.Equal("Grow", (string)list["rules"].AsArray().Single()["name"]);
                    JsonNode read = server.Tool("read_ilogic_rule", new JsonObject { ["rule_name"] = "Grow" });
                    Assert.Equal("Parameter(\"d0\") = 2", (string)read["data"]["rule"]["source"]);
                }
            }
        }

        [Fact]
        public void ExecuteILogicCode_OfTheHostServer_ChangesAParameterOfTheActivePart()
        {
            using (ILogicAddIn.Listed())
            {
                // The Document reference is kept so Width can be read back afterwards, again on
                // the host main thread.
                Document part = InventorContext.Invoke(app =>
                {
                    var doc = app.Documents.Add(DocumentTypeEnum.kPartDocumentObject, "", true);
                    ((ParametersObject)doc.Parameters).Add("Width", 12.5);
                    return doc;
                });
                // Only the host's full server gets this call. The code doubles Width, so 12.5
                // becomes 25.0, as checked two lines below.
                JsonNode result = m_inventor.Tool("execute_ilogic_code", new JsonObject { ["code"] = "Parameter(\"Width\") = Parameter(\"Width\") * 2" });
                // The tool's message is the assertion's text, so a failed run shows why it failed.
                Assert.True((bool)result["success"], (string)result["message"]);
                Assert.Equal(25.0, InventorContext.Invoke(app => (double)part.Parameters["Width"].Value));
            }
        }

        // The core keeps one global list of external rules for all documents: the scope AllDocuments; the others hold none.
        [Fact]
        public void GlobalEventTriggers_AreTheCoresOneListAsAllDocuments_AndRefuseTheOtherScopes()
        {
            // These steps drive the add-in's own API directly, with the add-in not listed and no
            // server involved.
            var central = ILogicAddIn.Host.Central;
            // The manager is given a file from the add-in host's PathOf before rules are added to
            // it.
            central.GlobalRulesOnEventsManager.FileName = ILogicAddIn.Host.PathOf("GlobalRulesOnEvents.xml");
            EventTriggers triggers = ILogicAddIn.Host.Api.EventTriggers;
            // Adding Stamp under AllDocuments for the after-save event must land in the core's
            // single list, which the next line reads back.
            triggers.GlobalEventTriggers[EventTriggerScope.AllDocuments][TriggerEvent.AfterDocumentSave].Add(triggers.CreateTriggeredRule("Stamp", true));
            Assert.Equal(new[] { "Stamp" }, central.GlobalRulesOnEventsManager.GetRules(TriggerEvent.AfterDocumentSave));
            // Any other scope holds no list, so adding to PartDocuments throws
            // NotSupportedException instead of storing the rule.
            Assert.Throws<NotSupportedException>(() => triggers.GlobalEventTriggers[EventTriggerScope.PartDocuments][TriggerEvent.AfterDocumentSave].Add(triggers.CreateTriggeredRule("Stamp", true)));
            // Grow is made with false where Stamp had true, and the global-scope check must return
            // a failure for it rather than null.
            Assert.NotNull(triggers.GetTriggeredRuleValidationFailureForGlobalScope(triggers.CreateTriggeredRule("Grow", false), EventTriggerScope.AllDocuments));

            using (ILogicAddIn.Listed())
            {
                // is_global asks for global listings, one per scope, each named by a target such
                // as global:AllDocuments.
                JsonArray listings = m_inventor.Tool("get_event_triggers", new JsonObject { ["is_global"] = true })["data"]["listings"].AsArray();
                Assert.Equal("Stamp", (string)listings.Single(l => (string)l["target"] == "global:AllDocuments")["events"][0]["rules"][0]["ruleName"]);
                // The PartDocuments listing is present but has an empty events array, which
                // matches the refusal above.
                Assert.Empty(listings.Single(l => (string)l["target"] == "global:PartDocuments")["events"].AsArray());
            }
        }

        // A rule file goes to the recycle bin through shell32, which is not here: the delete fails, is reported, and the
        // file stays.
        [Fact]
        public void DeleteOfAnExternalRuleFile_IsReportedAsFailed_AndTheFileStays()
        {
            // The file is written under the add-in host's PathOf, and its folder becomes the only
            // external rule directory, so the tool can find Stamp by name.
            string file = ILogicAddIn.Host.PathOf("Stamp.iLogicVb");
            System.IO.File.WriteAllText(file, "x = 1");
            HostThread.Application.iLogicOptions.ExternalRuleDirectories = new[] { System.IO.Path.GetDirectoryName(file) };
            try
            {
                using (ILogicAddIn.Listed())
                {
                    JsonNode result = m_inventor.Tool("delete_ilogic_rule", new JsonObject { ["rule_name"] = "Stamp", ["location"] = "external" });
                    Assert.StartsWith("Failed to move file to the Recycle Bin", (string)result["message"]);
                    Assert.True(System.IO.File.Exists(file));
                }
            }
            finally
            {
                // The options belong to the process-wide application, so they are cleared even
                // when an assertion fails.
                HostThread.Application.iLogicOptions.ExternalRuleDirectories = new string[0];
            }
        }

        [Fact]
        public void ManageExternalRuleDirectories_AddsAndRemovesAFolderOfTheILogicOptions()
        {
            // FullName gives the absolute path, which is the form compared against the stored
            // directory list.
            string folder = System.IO.Directory.CreateDirectory(ILogicAddIn.Host.PathOf("Managed")).FullName;
            // The same add-and-remove round trip runs on both servers. Each must leave the list as
            // it found it, or the second server's add would start with the folder already there.
            foreach (InProcessServer server in new[] { m_ilogic, m_inventor })
            {
                Assert.True((bool)server.Tool("manage_external_rule_directories", new JsonObject { ["action"] = "add", ["directory"] = folder })["success"]);
                Assert.Contains(folder, HostThread.Application.iLogicOptions.ExternalRuleDirectories);
                Assert.True((bool)server.Tool("manage_external_rule_directories", new JsonObject { ["action"] = "remove", ["directory"] = folder })["success"]);
                Assert.DoesNotContain(folder, HostThread.Application.iLogicOptions.ExternalRuleDirectories);
            }
        }
    }
}
