namespace ILogicExec.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Autodesk.iLogic.Core;
    using Autodesk.iLogic.Core.RuleProcessing;
    using Autodesk.iLogic.Core.Security;
    using Autodesk.iLogic.Interfaces;
    using Inventor;

    /// <summary>
    /// The tests' side of the add-in that the iLogic core serves (until the add-in itself comes): it keeps the
    /// dialogs' messages, answers the approval of unsafe rules as told, and holds the options (rule folders).
    /// </summary>
    internal sealed class TestAddin : iLogicAddin, CommonSettings
    {
        internal TestAddin(ApplicationObject application = null)
        {
            Application = application ?? new ApplicationObject();
            Central = new iLogicCentral(this, Application) { CommonSettings = this };
            Api = Central.ExternalApi;
        }

        public Application Application { get; }
        internal iLogicCentral Central { get; }
        internal IiLogicAutomation Api { get; }
        internal bool Approve { get; set; }
        internal List<RuleWithUnsafeItems> Asked { get; } = new List<RuleWithUnsafeItems>();
        internal List<string> Shown { get; } = new List<string>();

        internal PartDocument NewPart(params (string name, double value, string units)[] parameters)
        {
            var doc = (PartDocument)Application.Documents.Add(DocumentTypeEnum.kPartDocumentObject);
            foreach (var (name, value, units) in parameters)
                doc.Parameters.UserParameters.AddByValue(name, value, units);
            return doc;
        }

        public void ShowException(Exception ex, RuntimeExceptionLineInfo lineInfo, string title) => Shown.Add(title + ": " + ex.Message);
        public void ShowException(Exception ex, string title) => Shown.Add(title + ": " + ex.Message);
        public DocumentMigrator DocumentMigrator { get; set; }
        public void ShowCompileErrors(string errors, string warnings, string title) => Shown.Add(errors);

        public bool ApproveUnsafeRuleItems(RuleWithUnsafeItems rule)
        {
            Asked.Add(rule);
            return Approve;
        }

        public void RulesBrowserUpdate(Document doc, bool outOfProcess)
        {
        }

        public string AddinPath { get; set; }
        public IList<string> ExternalRuleDirs { get; set; } = new List<string>();
        public IList<string> ExternalRuleFilenames { get; set; } = new List<string>();
        public string ExternalRuleDefaultExtension { get; set; } = ".iLogicVb";
        public string ExternalRuleCurrentDir { get; set; }
        public RulesOnEventsFilter RulesOnEventsFilter { get; set; }
        // The rule checker's list of allowed references is read from the add-in's own assembly, which these tests
        // don't load: only the tests of unsafe rules inspect them.
        public bool RuleInspectionEnabled { get; set; }
        public bool RulesOnEventsEnabled { get; set; } = true;
        public ExcelEngine ExcelEngine { get; set; }
        public event EventHandler ExternalRuleDirsChanged;
        public void OnExternalRuleDirsChanged() => ExternalRuleDirsChanged?.Invoke(this, EventArgs.Empty);

        internal static string TempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "iLogicCoreTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
