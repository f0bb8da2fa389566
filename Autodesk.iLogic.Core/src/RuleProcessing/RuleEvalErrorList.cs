namespace iLogic
{
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.iLogic.Interfaces;

    /// <summary>
    /// The errors and warnings of a rule's last compile, each with its source (the rule, a file, another rule) and
    /// the user's line.
    /// </summary>
    public class RuleEvalErrorList : IRuleErrorList
    {
        private RuleSourceType m_sourceType = RuleSourceType.Local;
        private string m_sourceName = string.Empty;

        public List<RuleCompileError> Errors { get; } = new List<RuleCompileError>();

        public void Clear() => Errors.Clear();
        public bool IsEmpty() => Errors.Count == 0;
        public bool HasWarnings() => Errors.Any(e => e.isWarning);

        public void SetSource(RuleSourceType sourceType, string sourceName)
        {
            m_sourceType = sourceType;
            m_sourceName = sourceName ?? string.Empty;
        }

        public void AddErrorMessage(int lineNumber, int column, bool isWarning, string errorNumber, string message) =>
            Errors.Add(new RuleCompileError(m_sourceType, m_sourceName, lineNumber, column, isWarning, errorNumber, message));
    }
}
