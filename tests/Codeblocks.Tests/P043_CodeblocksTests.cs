/*
 * Tests the iLogic add-in's Codeblocks rule editor. A class fixture builds one add-in host and
 * writes a small web app folder that the add-in is pointed at. It adds a first codeblocks rule,
 * then places a browser control into the CodeblocksWebView singleton through reflection and loads
 * the app URL. Every test in the class shares that fixture and browser. The tests play the page's
 * side through Browser.CallHandler's OnQueryCall and OnCommandCall. They check the browser
 * Journal, the rules stored in documents, the names answered by OtherHostObject and the committed
 * transactions. The first rule is added before Browser exists, so its dialog texts are kept in
 * FirstErrors.
 */
namespace Codeblocks.Tests
{
    using System;
    using System.IO;
    using File = System.IO.File;
    using System.Linq;
    using System.Net.Http;
    using System.Reflection;
    using Autodesk.iLogic.Codeblocks;
    using Autodesk.iLogic.Codeblocks.Client;
    using Autodesk.iLogic.Core.UiBuilderStorage;
    using Autodesk.iLogic.UiBuilderCore.Data;
    using Autodesk.Inventor.WebBrowser;
    using iLogic;
    using iLogic.RuleStorage;
    using ILogicAddin.Tests;
    using Inventor;
    using Newtonsoft.Json.Linq;
    using Xunit;

    /// <summary>
    /// The one add-in, editor and bridge of the process (043 keeps them in statics): the iLogic add-in (032) activated on
    /// the host stand-in's application joins 043 as a codeblocks rule is added (Add Rule with Codeblocks chosen), with a
    /// small web app folder of the tests'. The panel's browser frame is a WPF window source, which mono lacks: the first
    /// rule's editor stops there, and the fixture puts the browser in place as CreateFrame does and loads the app's URL;
    /// the editor goes on from there.
    /// </summary>
    public sealed class CodeblocksFixture : IDisposable
    {
        /// <summary>
        /// Captured before anything else runs, so it is the thread's context from before the
        /// add-in's controls replace it. The constructor restores it at its end.
        /// </summary>
        private readonly System.Threading.SynchronizationContext m_context = System.Threading.SynchronizationContext.Current;

        public CodeblocksFixture()
        {
            Host = new AddinHost();
            WebApp = Host.PathOf("WebApp");
            Directory.CreateDirectory(WebApp);
            File.WriteAllText(Path.Combine(WebApp, "index.html"), "<html>blocks</html>");
            // Points the add-in at the test folder; the loopback server later serves exactly this
            // index.html.
            System.Environment.SetEnvironmentVariable("_ILOGIC_CODEBLOCKS", WebApp);
            ((CommandManagerObject)Host.Application.CommandManager).Prompter = (message, buttons, title) => (int)System.Windows.Forms.DialogResult.Yes;
            // Answering Yes to every prompt lets Add Rule proceed without a user. Browser is still
            // null here, so no LoadRule query is played for this first rule.
            FirstErrors = AddRule(Host.NewPart(), "First").Item2;

            var view = CodeblocksWebView.Instance;
            Browser = new InvWebBrowserUserControl { EnableContextMenu = false };
            Browser.RegisterLoadHandler(view);
            Browser.RegisterLoadingEventsHandler(view);
            // Puts the control into the singleton's private _invBrowser field. If that field is
            // renamed, GetField returns null and SetValue throws a NullReferenceException.
            typeof(CodeblocksWebView).GetField("_invBrowser", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(view, Browser);
            view.LoadCodeblocksUrl();
            // The add-in's controls installed WinForms' context on this thread, which the tests don't pump.
            System.Threading.SynchronizationContext.SetSynchronizationContext(m_context);
        }

        internal string WebApp { get; }
        internal AddinHost Host { get; }
        internal InvWebBrowserUserControl Browser { get; }
        internal string FirstErrors { get; }

        /// <summary>
        /// Adds a codeblocks rule to the part through the add-in's Add Rule, which opens it in the block editor; the page's
        /// first query for it is played. Returns the rule and the texts of the dialogs that the add-in showed after the
        /// Rule Name dialog.
        /// </summary>
        internal (RuleInDocument, string) AddRule(Document doc, string name)
        {
            string errors = "";
            // Any shown form without a rule-type radio group is treated as an extra dialog: its
            // text is collected into errors and nothing is clicked on it. The Rule Name dialog
            // gets the name and the second rule type, then its accept button is pressed.
            AddinHost.WhenShown<System.Windows.Forms.Form>(form =>
            {
                var type = (DevExpress.XtraEditors.RadioGroup)form.Controls.Find("radioGroupRuleType", true).SingleOrDefault();
                if (type == null)
                {
                    errors += AddinHost.TextOf(form);
                    return;
                }
                form.Controls.Find("TextGroupName", true).Single().Text = name;
                type.SelectedIndex = 1;
                ((System.Windows.Forms.Button)form.AcceptButton).PerformClick();
            }, () => Host.Run("iLogic.AddRule"));
            // Plays the page's first query only once a browser is in place.
            if (Browser != null)
                Browser.CallHandler.OnQueryCall("LoadRule", null);
            // Reads the rule back from the document by name rather than from the editor.
            return (new DocumentRuleList(doc).GetRuleByName(name), errors);
        }

        /// <summary>
        /// Only the host is disposed. The browser and the restored synchronization context are left
        /// as they are.
        /// </summary>
        public void Dispose() => Host.Dispose();
    }

    public class P043_CodeblocksTests : IClassFixture<CodeblocksFixture>
    {
        private readonly CodeblocksFixture m_fixture;

        public P043_CodeblocksTests(CodeblocksFixture fixture)
        {
            m_fixture = fixture;
        }

        [Fact]
        public void AddRuleOfCodeblocks_ServesTheWebAppOnTheLoopback_AndDisconnectLeavesTheServerButNotTheHandlers()
        {
            string url = iLogicAddInConnector.GetAppUrl();
            var app = m_fixture.Host.Application;
            var help = (HelpManagerObject)app.HelpManager;
            var windows = (DockableWindowsObject)app.UserInterfaceManager.DockableWindows;
            DockableWindow panel = windows.Cast<DockableWindow>().Single(w => w.InternalName == CodeblocksWebView.InternalName);
            var events = (DockableWindowsEventsObject)windows.Events;
            // The Help event is canceled for the Codeblocks panel but left unhandled for any other
            // dockable window.
            HandlingCodeEnum before = events.Help(panel);
            HandlingCodeEnum other = events.Help(windows.Add("p043-other", "P043Other", "Other"));
            string page;
            // Fetches the page over real HTTP from the loopback URL.
            using (var client = new HttpClient())
                page = client.GetStringAsync(url + "index.html").Result;

            // What the add-in's deactivation does to 043 (an add-in activated again after a deactivation ends this test
            // process, so the add-in stays active); its next codeblocks rule joins 043 anew.
            iLogicAddInConnector.EnsureDisconnect();
            HandlingCodeEnum after = events.Help(panel);
            m_fixture.AddRule(m_fixture.Host.NewPart(), "Again");

            Assert.Contains("PresentationCore", m_fixture.FirstErrors);
            // The URL is a localhost address with a 4- or 5-digit port under /iLogicCodeBlocks/.
            Assert.Matches(@"^http://localhost:(\d{4,5})/iLogicCodeBlocks/$", url);
            Assert.True(new Uri(url).Port >= 7502);
            Assert.Equal("<html>blocks</html>", page);
            Assert.Equal(HandlingCodeEnum.kEventCanceled, before);
            Assert.Equal(HandlingCodeEnum.kEventNotHandled, other);
            // After disconnecting, the panel's Help is no longer handled; adding the next rule
            // brings the handler back, as the last assertion shows.
            Assert.Equal(HandlingCodeEnum.kEventNotHandled, after);
            Assert.Equal(Autodesk.iLogic.Common.iLogicDirectories.HelpPath + "::CODEBLOCKS_OVERVIEW", help.ShownTopics.Last());
            // The URL is unchanged after the disconnect, so the server kept running.
            Assert.Equal(url, iLogicAddInConnector.GetAppUrl());
            Assert.Equal(HandlingCodeEnum.kEventCanceled, events.Help(panel));
        }

        [Fact]
        public void AddRule_OpensThePanel_AndLoadsTheRule()
        {
            // The tuple gives a parameter's name, value and unit.
            Document part = m_fixture.Host.NewPart(("Length", 1.0, "mm"));

            var (rule, errors) = m_fixture.AddRule(part, "Blocks");

            var panel = m_fixture.Host.Application.UserInterfaceManager.DockableWindows.Cast<DockableWindowObject>().Single(w => w.InternalName == "CodeblocksInvBrowserView");
            var journal = m_fixture.Browser.Journal;
            Assert.Equal("", errors);
            Assert.True(rule.IsCodeblocks);
            Assert.True(panel.Visible);
            Assert.Equal("Codeblocks - Blocks", panel.Caption);
            // The journal shows both host objects registered before the page is loaded with status
            // 200, a docType query and a theme parameter.
            Assert.Contains(journal, l => l.StartsWith("register OtherHostObject Autodesk.iLogic.Codeblocks.Client.OtherHostObject"));
            Assert.Contains(journal, l => l.StartsWith("register call handler Autodesk.iLogic.Codeblocks.Client.CodeblocksHostObject+_JavascriptCallEvents"));
            Assert.Contains(journal, l => l.StartsWith("loaded 200 " + iLogicAddInConnector.GetAppUrl() + "?docType=") && l.Contains("&theme="));
            // The page's GetRuleName query answers with the rule just opened.
            Assert.Equal("Blocks", m_fixture.Browser.CallHandler.OnQueryCall("GetRuleName", null));
        }

        [Fact]
        public void PageSavesTheGeneratedCodeInOneTransaction_AndRunsTheRule()
        {
            Document part = m_fixture.Host.NewPart(("Length", 1.0, "mm"));
            m_fixture.AddRule(part, "Grow");
            var page = m_fixture.Browser.CallHandler;
            var transactions = (TransactionManagerObject)m_fixture.Host.Application.TransactionManager;
            // Counts the transactions that exist before the page acts, so only the ones it adds
            // are examined.
            int committed = transactions.CommittedTransactions.Count;

            page.OnCommandCall("UpdateRuleDataCache", "<xml>grow</xml>\u001eLength = 2");
            page.OnCommandCall("SaveRule", null);
            // A second save in a row adds no transaction, which the Single check below relies on.
            page.OnCommandCall("SaveRule", null);
            page.OnCommandCall("RunRule", null);
            // The rule runs asynchronously, so this pumps messages for up to 100 rounds of 10 ms,
            // about one second, until Length reads 2. If it never does, the final assertion fails.
            for (int i = 0; i < 100 && Convert.ToDouble(m_fixture.Host.Api.get_ParamValue(part, "Length")) != 2; i++)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }

            RuleInDocument rule = new DocumentRuleList(part).GetRuleByName("Grow");
            Assert.Equal("<xml>grow</xml>", rule.CodeblocksData);
            Assert.Equal("Length = 2", rule.RuleText);
            // Only transactions at or after the earlier count are inspected, and there must be
            // exactly one.
            Assert.Equal("Save Rule", transactions.CommittedTransactions.Single(t => transactions.CommittedTransactions.IndexOf(t) >= committed).DisplayName);
            Assert.Contains("run iLogic.setRuleSavedStatus(true)", m_fixture.Browser.Journal);
            Assert.Equal(2.0, Convert.ToDouble(m_fixture.Host.Api.get_ParamValue(part, "Length")), 9);
        }

        [Fact]
        public void CompileErrorOfTheRule_ReachesThePageAsJson_InsteadOfTheDialog()
        {
            Document part = m_fixture.Host.NewPart(("Length", 1.0, "mm"));
            m_fixture.AddRule(part, "Broken");
            m_fixture.Browser.CallHandler.OnCommandCall("UpdateRuleDataCache", "<xml/>\u001eLength = 2\nLength = Lenght * 2");

            JObject answer = null;
            // Any form shown during CompileRule lands in dialogs, which must stay empty. The
            // answer itself comes back as JSON.
            var dialogs = AddinHost.WhenShown<System.Windows.Forms.Form>(f => { }, () => answer = JObject.Parse((string)m_fixture.Browser.CallHandler.OnQueryCall("CompileRule", null)));

            string pushed = m_fixture.Browser.Journal.Last(l => l.StartsWith("run iLogic.setCompileResult("));
            Assert.Equal(iLogicStatus.CompileError, (int)answer["Status"]);
            JToken error = answer["Errors"]["Errors"].Single();
            Assert.Equal(2, (int)error["lineNum"]);
            Assert.Contains("Lenght", (string)error["message"]);
            // The result pushed to the page embeds the JSON as a script string, so its quotes
            // appear backslash-escaped.
            Assert.Contains("\\\"lineNum\\\":2", pushed);
            Assert.Empty(dialogs);
        }

        [Fact]
        public void ConvertToTextOfTheRuleBrowser_TurnsTheRulesIntoTextRules_InOneTransaction()
        {
            Document part = m_fixture.Host.NewPart(("Length", 1.0, "mm"));
            var rules = new DocumentRuleList(part);
            RuleInDocument first = rules.AddByName("One", true), second = rules.AddByName("Two", true);
            // Only One gets rule text, so the test can show that conversion keeps it.
            first.RuleText = "Length = 3";
            var transactions = (TransactionManagerObject)m_fixture.Host.Application.TransactionManager;
            m_fixture.Host.Run("iLogic.RuleBrowser");
            // The last TreeViewInternal control among the open forms is taken as the rule
            // browser's tree.
            var tree = (DevExpress.XtraTreeList.TreeList)System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>()
                .SelectMany(f => f.Controls.Find("TreeViewInternal", true)).Last();

            // The user selects both rules, right-clicks them and picks the item of the browser's context menu.
            tree.SelectedNode = tree.Nodes[0].Nodes[0];
            tree.Selection.Add(tree.Nodes[0].Nodes[1]);
            // A private method makes the tree the menu's source control, as a right-click would.
            // The menu is then shown at (5, 5) and closed before its item is clicked.
            typeof(System.Windows.Forms.ContextMenuStrip).GetMethod("SetSourceControl", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree.ContextMenuStrip, new object[] { tree });
            tree.ContextMenuStrip.Show(tree, new System.Drawing.Point(5, 5));
            var picked = tree.ContextMenuStrip.Items.Cast<System.Windows.Forms.ToolStripItem>().First(i => i.Text == "Convert to Text Rule");
            tree.ContextMenuStrip.Close();
            picked.PerformClick();

            rules = new DocumentRuleList(part);
            Assert.False(rules.GetRuleByName("One").IsCodeblocks || rules.GetRuleByName("Two").IsCodeblocks);
            Assert.Equal("Length = 3", rules.GetRuleByName("One").RuleText);
            // Both rules are converted in the single last transaction.
            Assert.Equal("Convert Rule to Text", transactions.CommittedTransactions.Last().DisplayName);
        }

        [Fact]
        public void NameListsOfThePage_AnswerForTheActiveAssembly()
        {
            var app = m_fixture.Host.Application;
            string boltFile = m_fixture.Host.PathOf("Bolt.ipt");
            m_fixture.Host.NewPart(("Dia", 5.0, "mm")).SaveAs(boltFile, false);
            var assembly = (AssemblyDocument)app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject);
            assembly.ComponentDefinition.Occurrences.Add(boltFile, app.TransientGeometry.CreateMatrix());
            assembly.Parameters.UserParameters.AddByValue("Width", 2.0, "mm");
            ((ParametersObject)assembly.Parameters).Add("d0", 1.0, "mm", ParameterTypeEnum.kModelParameter);
            new DocumentRuleList(assembly).AddByName("Size", false);
            new UiAttributeStorage(assembly).SaveFormSpecification(new FormSpecification { Name = "Sizes" });
            ((ModelStatesObject)assembly.ComponentDefinition.ModelStates).Add("Large");
            ((DocumentObject)(Document)assembly).AddLinkedFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Sizes.xlsx"), FileTypeEnum.kExcelFileType);
            // Each name query answers with a JSON string built from the active assembly.
            OtherHostObject names = CodeblocksWebView.Instance.GetOtherHostObject();

            var parameters = JArray.Parse(names.GetParameterNamesExtended(true));

            // Each parameter is shown as name, type code and comma-joined categories. Width is
            // listed as both User and Renamed.
            Assert.Equal(new[] { "d0:numeric:Model", "Width:numeric:User,Renamed" }, parameters.Select(p => p["Name"] + ":" + p["TypeCode"] + ":" + string.Join(",", p["Categories"])));
            Assert.Equal("[\"Size\"]", names.GetRuleNames());
            Assert.Equal("[\"Sizes\"]", names.GetFormNames());
            Assert.Contains("\"Large\"", names.GetModelStateNames());
            Assert.Equal("[\"Bolt:1\"]", names.GetComponentNames());
            Assert.Equal("Dia", (string)JArray.Parse(names.GetParameterNamesInComponent("[\"Bolt:1\"]"))[0]["Name"]);
            // A component name the assembly lacks yields an empty array.
            Assert.Equal("[]", names.GetParameterNamesInComponent("[\"Nut:1\"]"));
            Assert.Equal("[\"Sizes.xlsx\"]", names.GetExcelWorkbookNames());
            Assert.Equal("[\"Sizes\",\"Prices\"]", names.GetExcelWorksheetNames("Sizes.xlsx"));
        }
    }
}
