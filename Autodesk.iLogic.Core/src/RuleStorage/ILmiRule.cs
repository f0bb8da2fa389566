namespace iLogic
{
    /// <summary>
    /// A rule as the core runs it: kept in a document (RuleInDocument, or a browser node of the old format) or in
    /// a file (LmiRuleInFile).
    /// </summary>
    public interface ILmiRule
    {
        string Name { get; set; }
        string RuleText { get; set; }
        /// <summary>The text as stored; for a codeblocks rule it may differ from the text that is compiled.</summary>
        string RawRuleText { get; set; }
        string CodeblocksData { get; set; }
        bool IsCodeblocks { get; }
        RuleOptions RuleOptions { get; set; }
        bool Suppressed { get; set; }
        bool IsValid();
        void ClearParamSets();
        void Refresh();
    }
}
