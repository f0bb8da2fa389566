namespace Autodesk.iLogic.Core.RuleProcessing
{
    using System;
    using global::iLogic;
    using Inventor;

    public class RuleSuccessEventArgs : EventArgs
    {
        public RuleSuccessEventArgs(Document document, ILmiRule rule)
        {
            Document = document;
            Rule = rule;
        }

        public Document Document { get; }
        public ILmiRule Rule { get; }
    }

    public class RuleCompileResultEventArgs : EventArgs
    {
        public RuleCompileResultEventArgs(Document document, ILmiRule rule, RuleEvalStatus status, RuleEvalErrorList errorList)
        {
            Document = document;
            Rule = rule;
            Status = status;
            ErrorList = errorList;
        }

        public Document Document { get; }
        public ILmiRule Rule { get; }
        public RuleEvalStatus Status { get; }
        public RuleEvalErrorList ErrorList { get; }
    }

    /// <summary>Asks whether a rule's compile errors are shown; a listener that shows them itself says no.</summary>
    public class RuleResultVisibilityOverride : EventArgs
    {
        public RuleResultVisibilityOverride(Document document, ILmiRule rule)
        {
            Document = document;
            Rule = rule;
        }

        public Document Document { get; }
        public ILmiRule Rule { get; }
        public bool DoShow { get; set; } = true;
    }

    public class RuleErrorWithLineNumbersEventArgs : EventArgs
    {
        public RuleErrorWithLineNumbersEventArgs(Document document, ILmiRule rule, Exception exception, RuntimeExceptionLineInfo lineInfo)
        {
            Document = document;
            Rule = rule;
            Exception = exception;
            LineInfo = lineInfo;
        }

        public Document Document { get; }
        public ILmiRule Rule { get; }
        public Exception Exception { get; }
        public RuntimeExceptionLineInfo LineInfo { get; }
    }
}
