namespace Codeblocks.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using File = System.IO.File;
    using System.Linq;
    using System.Net.Http;
    using System.Reflection;
    using Autodesk.iLogic.Codeblocks;
    using Autodesk.iLogic.Codeblocks.Client;
    using Autodesk.iLogic.Codeblocks.RuleEditor;
    using Autodesk.iLogic.Core.UiBuilderStorage;
    using Autodesk.iLogic.UiBuilderCore.Data;
    using Autodesk.Inventor.WebBrowser;
    using iLogic;
    using iLogic.RuleStorage;
    using ILogicExec.Tests;
    using Inventor;
    using Newtonsoft.Json.Linq;
    using Xunit;

    /// <summary>
    /// The one add-in, editor and bridge of the process (043 keeps them in statics): the web app folder is a small
    /// one of the tests', the run and compile callbacks do what the iLogic add-in hands in. The panel's browser
    /// frame is a WPF window source, which mono lacks: the fixture puts the browser in place as CreateFrame does
    /// and loads the app's URL, and the editor goes on from there.
    /// </summary>
    public sealed class CodeblocksFixture
    {
        public CodeblocksFixture()
        {
            WebApp = TestAddin.TempFolder();
            File.WriteAllText(Path.Combine(WebApp, "index.html"), "<html>blocks</html>");
            System.Environment.SetEnvironmentVariable("_ILOGIC_CODEBLOCKS", WebApp);
            Addin = new TestAddin();
            iLogic.Utility.PromptUtil.Application = Addin.Application;
            Autodesk.iLogic.CommonUI.UI.CommonFormProperties.SetInventorDisplayFont(Addin.Application);
            ((CommandManagerObject)Addin.Application.CommandManager).Prompter = (message, buttons, title) => 6;
            iLogicAddInConnector.SetObjects(Addin.Application, "{codeblocks-test}", Errors.Add, (doc, rule) => Runs.Add(rule.Name), Compile, () => { }, () => null);
            iLogicAddInConnector.EnsureInitialization();

            var view = CodeblocksWebView.Instance;
            Browser = new InvWebBrowserUserControl { EnableContextMenu = false };
            Browser.RegisterLoadHandler(view);
            Browser.RegisterLoadingEventsHandler(view);
            typeof(CodeblocksWebView).GetField("_invBrowser", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(view, Browser);
            view.LoadCodeblocksUrl();
        }

        internal string WebApp { get; }
        internal TestAddin Addin { get; }
        internal InvWebBrowserUserControl Browser { get; }
        internal List<Exception> Errors { get; } = new List<Exception>();
        internal List<string> Runs { get; } = new List<string>();

        /// <summary>Errors other than the frame's WPF window source, which mono cannot load.</summary>
        internal IEnumerable<string> OtherErrors => Errors.Where(e => !e.ToString().Contains("PresentationCore")).Select(e => e.ToString());

        /// <summary>Opens the rule in the editor and plays the page's first query for it.</summary>
        internal object Edit(Document doc, ILmiRule rule)
        {
            new EditorLauncher(doc).EditRule(rule, 0, true);
            return Browser.CallHandler.OnQueryCall("LoadRule", null);
        }

        // What the add-in's compile callback does: a compile through the core, its status and errors.
        private static SimplifiedCompileStatus Compile(Document doc, ILmiRule rule)
        {
            var errors = new RuleEvalErrorList();
            return new SimplifiedCompileStatus(new RuleEvalContainer(rule, doc, errors).CompileRule().status, errors);
        }
    }

    public class P043_CodeblocksTests : IClassFixture<CodeblocksFixture>
    {
        private readonly CodeblocksFixture m_fixture;

        public P043_CodeblocksTests(CodeblocksFixture fixture)
        {
            m_fixture = fixture;
        }

        [Fact]
        public void Initialization_ServesTheWebAppOnTheLoopback_AndDisconnectLeavesTheServerButNotTheHandlers()
        {
            string url = iLogicAddInConnector.GetAppUrl();
            var help = (HelpManagerObject)m_fixture.Addin.Application.HelpManager;
            var windows = (DockableWindowsObject)m_fixture.Addin.Application.UserInterfaceManager.DockableWindows;
            m_fixture.Edit(m_fixture.Addin.NewPart(), new DocumentRuleList(m_fixture.Addin.NewPart()).AddByName("Any", true));
            DockableWindow panel = windows.Cast<DockableWindow>().Single(w => w.InternalName == CodeblocksWebView.InternalName);
            var events = (DockableWindowsEventsObject)windows.Events;
            HandlingCodeEnum before = events.Help(panel);

            iLogicAddInConnector.EnsureDisconnect();
            HandlingCodeEnum after = events.Help(panel);
            iLogicAddInConnector.EnsureInitialization();
            string page;
            using (var client = new HttpClient())
                page = client.GetStringAsync(url + "index.html").Result;

            Assert.Matches(@"^http://localhost:(\d{4,5})/iLogicCodeBlocks/$", url);
            Assert.True(int.Parse(new Uri(url).Port.ToString()) >= 7502);
            Assert.Equal("<html>blocks</html>", page);
            Assert.Equal(HandlingCodeEnum.kEventCanceled, before);
            Assert.Equal(HandlingCodeEnum.kEventNotHandled, after);
            Assert.Equal(Autodesk.iLogic.Common.iLogicDirectories.HelpPath + "::CODEBLOCKS_OVERVIEW", help.ShownTopics.Last());
        }

        [Fact]
        public void EditRule_OpensThePanel_AndLoadsTheRule()
        {
            Document part = m_fixture.Addin.NewPart(("Length", 1.0, "mm"));
            RuleInDocument rule = new DocumentRuleList(part).AddByName("Blocks", true);

            object loaded = m_fixture.Edit(part, rule);

            var panel = m_fixture.Addin.Application.UserInterfaceManager.DockableWindows.Cast<DockableWindowObject>().Single(w => w.InternalName == "CodeblocksInvBrowserView");
            var journal = m_fixture.Browser.Journal;
            Assert.Empty(m_fixture.OtherErrors);
            Assert.True(panel.Visible);
            Assert.Equal("Codeblocks - Blocks", panel.Caption);
            Assert.Equal("{}", loaded);
            Assert.Contains(journal, l => l.StartsWith("register OtherHostObject Autodesk.iLogic.Codeblocks.Client.OtherHostObject"));
            Assert.Contains(journal, l => l.StartsWith("register call handler Autodesk.iLogic.Codeblocks.Client.CodeblocksHostObject+_JavascriptCallEvents"));
            Assert.Contains(journal, l => l.StartsWith("loaded 200 " + iLogicAddInConnector.GetAppUrl() + "?docType=") && l.Contains("&theme="));
            Assert.Equal("\"Blocks\"", m_fixture.Browser.CallHandler.OnQueryCall("GetRuleName", null) is string name ? "\"" + name + "\"" : null);
        }

        [Fact]
        public void PageSavesTheGeneratedCodeInOneTransaction_AndRunsTheRule()
        {
            Document part = m_fixture.Addin.NewPart(("Length", 1.0, "mm"));
            RuleInDocument rule = new DocumentRuleList(part).AddByName("Grow", true);
            m_fixture.Edit(part, rule);
            var page = m_fixture.Browser.CallHandler;
            var transactions = (TransactionManagerObject)m_fixture.Addin.Application.TransactionManager;
            int committed = transactions.CommittedTransactions.Count;

            page.OnCommandCall("UpdateRuleDataCache", "<xml>grow</xml>\u001eLength = 2");
            page.OnCommandCall("SaveRule", null);
            page.OnCommandCall("SaveRule", null);
            page.OnCommandCall("RunRule", null);
            for (int i = 0; i < 100 && !m_fixture.Runs.Contains("Grow"); i++)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }

            Assert.Equal("<xml>grow</xml>", rule.CodeblocksData);
            Assert.Equal("Length = 2", rule.RuleText);
            Assert.Equal("Save Rule", transactions.CommittedTransactions.Single(t => transactions.CommittedTransactions.IndexOf(t) >= committed).DisplayName);
            Assert.Contains("run iLogic.setRuleSavedStatus(true)", m_fixture.Browser.Journal);
            Assert.Contains("Grow", m_fixture.Runs);
        }

        [Fact]
        public void CompileErrorOfTheRule_ReachesThePageAsJson_InsteadOfTheDialog()
        {
            Document part = m_fixture.Addin.NewPart(("Length", 1.0, "mm"));
            RuleInDocument rule = new DocumentRuleList(part).AddByName("Broken", true);
            m_fixture.Edit(part, rule);
            m_fixture.Browser.CallHandler.OnCommandCall("UpdateRuleDataCache", "<xml/>\u001eLength = 2\nLength = Lenght * 2");

            var answer = JObject.Parse((string)m_fixture.Browser.CallHandler.OnQueryCall("CompileRule", null));

            string pushed = m_fixture.Browser.Journal.Last(l => l.StartsWith("run iLogic.setCompileResult("));
            Assert.Equal(iLogicStatus.CompileError, (int)answer["Status"]);
            JToken error = answer["Errors"]["Errors"].Single();
            Assert.Equal(2, (int)error["lineNum"]);
            Assert.Contains("Lenght", (string)error["message"]);
            Assert.Contains("\\\"lineNum\\\":2", pushed);
            Assert.Empty(m_fixture.Addin.Shown);
        }

        [Fact]
        public void ConvertToText_TurnsTheRulesIntoTextRules_InOneTransaction()
        {
            Document part = m_fixture.Addin.NewPart(("Length", 1.0, "mm"));
            var rules = new DocumentRuleList(part);
            RuleInDocument first = rules.AddByName("One", true), second = rules.AddByName("Two", true);
            first.RuleText = "Length = 3";
            var transactions = (TransactionManagerObject)m_fixture.Addin.Application.TransactionManager;

            RuleConverter.ConvertToText(new List<ILmiRule> { first, second }, m_fixture.Addin.Application, part);

            Assert.False(first.IsCodeblocks || second.IsCodeblocks);
            Assert.Equal("Length = 3", first.RuleText);
            Assert.Equal("Convert Rule to Text", transactions.CommittedTransactions.Last().DisplayName);
        }

        [Fact]
        public void NameListsOfThePage_AnswerForTheActiveAssembly()
        {
            var app = m_fixture.Addin.Application;
            string boltFile = Path.Combine(TestAddin.TempFolder(), "Bolt.ipt");
            m_fixture.Addin.NewPart(("Dia", 5.0, "mm")).SaveAs(boltFile, false);
            var assembly = (AssemblyDocument)app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject);
            assembly.ComponentDefinition.Occurrences.Add(boltFile, app.TransientGeometry.CreateMatrix());
            assembly.Parameters.UserParameters.AddByValue("Width", 2.0, "mm");
            ((ParametersObject)assembly.Parameters).Add("d0", 1.0, "mm", ParameterTypeEnum.kModelParameter);
            new DocumentRuleList(assembly).AddByName("Size", false);
            new UiAttributeStorage(assembly).SaveFormSpecification(new FormSpecification { Name = "Sizes" });
            ((ModelStatesObject)assembly.ComponentDefinition.ModelStates).Add("Large");
            ((DocumentObject)(Document)assembly).AddLinkedFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Sizes.xlsx"), FileTypeEnum.kExcelFileType);
            OtherHostObject names = CodeblocksWebView.Instance.GetOtherHostObject();

            var parameters = JArray.Parse(names.GetParameterNamesExtended(true));

            Assert.Equal(new[] { "d0:numeric:Model", "Width:numeric:User,Renamed" }, parameters.Select(p => p["Name"] + ":" + p["TypeCode"] + ":" + string.Join(",", p["Categories"])));
            Assert.Equal("[\"Size\"]", names.GetRuleNames());
            Assert.Equal("[\"Sizes\"]", names.GetFormNames());
            Assert.Contains("\"Large\"", names.GetModelStateNames());
            Assert.Equal("[\"Bolt:1\"]", names.GetComponentNames());
            Assert.Equal("Dia", (string)JArray.Parse(names.GetParameterNamesInComponent("[\"Bolt:1\"]"))[0]["Name"]);
            Assert.Equal("[]", names.GetParameterNamesInComponent("[\"Nut:1\"]"));
            Assert.Equal("[\"Sizes.xlsx\"]", names.GetExcelWorkbookNames());
            Assert.Equal("[\"Sizes\",\"Prices\"]", names.GetExcelWorksheetNames("Sizes.xlsx"));
        }
    }
}
