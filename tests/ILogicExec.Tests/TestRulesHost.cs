namespace ILogicExec.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Autodesk.iLogic.Exec;
    using Autodesk.iLogic.Interfaces;
    using Inventor;
    using Microsoft.CodeAnalysis;
    using Microsoft.CodeAnalysis.VisualBasic;

    /// <summary>
    /// The tests' side of the iLogic core: puts the rule's header lines (its AddReference lines, made
    /// comments) on top and its body into the rule class as the core would (GlueLines lines before
    /// it), maps lines back, keeps the errors and answers the load approval as told.
    /// </summary>
    internal sealed class TestRulesHost : IRulesHost, IRuleErrorList
    {
        internal const int GlueLines = 12;

        internal TestRulesHost(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
        public IList<string> DllNames { get; } = new List<string>();
        public IList<string> ExternalSourceFiles { get; } = new List<string>();
        public IList<string> ExternalRuleNames { get; } = new List<string>();
        public IList<string> ResourceFileNames { get; } = new List<string>();
        public Dictionary<string, string> ExternalRules { get; } = new Dictionary<string, string>();
        public bool CompileForDebugging { get; set; }
        public bool ShowCompilerErrors => false;
        public bool Approve { get; set; }
        public ICollection<string> ItemsToApprove { get; private set; }
        public List<string> Errors { get; } = new List<string>();
        public bool Finished { get; private set; }
        private string m_source = "";
        private int m_headerLines;

        /// <summary>
        /// The rule's header lines, then its body inside the rule class that the core generates.
        /// </summary>
        private static string Glue(string header, string body) =>
            header +
            "Public Class ThisRule\n" +
            "  Implements IRuleInterface\n" +
            "  Private m_iLogicHost As IRulesHost\n" +
            "  Public Sub SetHost(host As IRulesHost) Implements IRuleInterface.SetHost\n" +
            "    m_iLogicHost = host\n" +
            "  End Sub\n" +
            "  Public Sub RuleParametersInit() Implements IRuleInterface.RuleParametersInit\n" +
            "  End Sub\n" +
            "  Public Sub RuleParametersOutput() Implements IRuleInterface.RuleParametersOutput\n" +
            "  End Sub\n" +
            "  Public Sub Main() Implements IRuleInterface.Main\n" +
            "    Dim doc As Inventor.Document = m_iLogicHost.Document\n" +
            body + "\n" +
            "  End Sub\n" +
            "End Class\n";

        public string GetExternalRuleText(string ruleName) => ExternalRules.TryGetValue(ruleName, out var text) ? text : null;
        public string ResolveDllFileName(string dllName) => dllName;

        public bool ApproveAssemblyLoad(ICollection<string> possiblyUnsafeItems, string boundSourceId)
        {
            ItemsToApprove = possiblyUnsafeItems;
            return Approve;
        }

        public IRuleErrorList GetErrorList() => this;
        public int GetUserLineNum(int perspectiveLine) => perspectiveLine <= m_headerLines ? perspectiveLine : perspectiveLine - GlueLines;
        public void SetCompilerMessages(string errorMessages, string warningMessages, string title) => throw new NotSupportedException();
        public string CompileErrorDialogTitle(string codeName) => "Error in rule: " + codeName;
        public void FinishRuleExecution() => Finished = true;
        public object GetiLogicVault() => null;

        public void SetSource(RuleSourceType sourceType, string sourceName) => m_source = sourceType + ":" + sourceName;
        public void AddErrorMessage(int lineNumber, int column, bool isWarning, string errorNumber, string message)
        {
            if (!isWarning)
                Errors.Add(m_source + ":" + lineNumber + ":" + errorNumber);
        }

        /// <summary>
        /// Compiles and runs a rule as the core does: the rule domain, then compile, then execute.
        /// </summary>
        internal string CompileAndRun(string body, bool checkUnsafeCode = false, string header = "")
        {
            m_headerLines = header.Split('\n').Length - 1;
            var domain = new OurDomainManager("iLogicRules").GetOrCreateOtherDomain(Autodesk.iLogic.Common.iLogicDirectories.AddinPath);
            var exec = new AppDomExec { HostInterface = this };
            string assemblyName = exec.CompileCodeInOtherDomain(domain, "Rule0", Glue(header, body), checkUnsafeCode, this);
            exec.ExecCodeInOtherDomain(domain, assemblyName);
            return assemblyName;
        }
    }
}
