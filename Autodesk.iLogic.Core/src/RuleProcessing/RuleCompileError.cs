namespace iLogic
{
    using Autodesk.iLogic.Interfaces;

    /// <summary>
    /// One compile error or warning at a line of the user's text (of the rule, or of the file or rule named).
    /// </summary>
    public class RuleCompileError
    {
        public RuleCompileError(RuleSourceType sourceType, string sourceName, int lineNum, int column, bool isWarning, string errorNumber, string message)
        {
            SourceType = sourceType;
            SourceName = sourceName;
            this.lineNum = lineNum;
            Column = column;
            this.isWarning = isWarning;
            ErrorNumber = errorNumber;
            this.message = message;
        }

        public RuleSourceType SourceType { get; }
        public string SourceName { get; }
        public int lineNum { get; }
        public int Column { get; }
        public bool isWarning { get; }
        public string ErrorNumber { get; }
        public string message { get; }

        /// <summary>The rule whose text holds the error: the given rule, or the document's rule that AddVbRule named.</summary>
        public ILmiRule GetRule(ILmiRule rule, Inventor.Document doc)
        {
            if (SourceType != RuleSourceType.ExternalRule)
                return rule;
            return (ILmiRule)new RuleStorage.DocumentRuleList(doc).GetRuleByName(SourceName) ?? rule;
        }

        /// <summary>As GetRule: the core is handed in by the add-in's editor.</summary>
        public ILmiRule GetRule(ILmiRule rule, Autodesk.iLogic.Core.iLogicCentral central, Inventor.Document doc) => GetRule(rule, doc);

        public override string ToString() => SourceName + ":" + lineNum + ": " + message;
    }
}
