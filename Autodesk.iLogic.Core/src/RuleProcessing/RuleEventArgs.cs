/*
 * Event data for the outcomes of compiling and running a rule; each type carries the document and
 * the rule. Values are get-only and set in the constructors, except
 * RuleResultVisibilityOverride.DoShow, which listeners may set. RuleErrorWithLineNumbersEventArgs
 * adds line information to RuleErrorEventArgs.
 */
namespace Autodesk.iLogic.Core.RuleProcessing
{
    using System;
    using global::iLogic;
    using Inventor;

    /// <summary>
    /// RuleEvalContainer.Execute raises it only when the run throws nothing, and for the first rule
    /// of a chain only after its triggered rules have run.
    /// </summary>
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

    /// <summary>
    /// CompileRule raises it only after a real compile; a code table hit returns before it, so a
    /// cached rule raises none.
    /// </summary>
    public class RuleCompileResultEventArgs : EventArgs
    {
        public RuleCompileResultEventArgs(Document document, ILmiRule rule, RuleCompileResult status, RuleEvalErrorList errorList)
        {
            Document = document;
            Rule = rule;
            Status = status;
            ErrorList = errorList;
        }

        public Document Document { get; }
        public ILmiRule Rule { get; }
        /// <summary>
        /// Cast from the compile's iLogicStatus code: Success, CompileError or Refused.
        /// </summary>
        public RuleCompileResult Status { get; }
        /// <summary>
        /// This is the container's own list object, so the next CompileRule clears it.
        /// </summary>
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
        /// <summary>
        /// Starts true; only CompileRule's FormatException path reads it, and it skips its dialog
        /// when a listener sets it to false.
        /// </summary>
        public bool DoShow { get; set; } = true;
    }

    /// <summary>A rule failed while it ran.</summary>
    public class RuleErrorEventArgs : EventArgs
    {
        public RuleErrorEventArgs(Document document, ILmiRule rule, Exception exception)
        {
            Document = document;
            Rule = rule;
            Exception = exception;
        }

        public Document Document { get; }
        public ILmiRule Rule { get; }
        public Exception Exception { get; }
    }

    public class RuleErrorWithLineNumbersEventArgs : RuleErrorEventArgs
    {
        public RuleErrorWithLineNumbersEventArgs(Document document, ILmiRule rule, Exception exception, RuntimeExceptionLineInfo lineInfo)
            : base(document, rule, exception)
        {
            LineInfo = lineInfo;
        }

        /// <summary>
        /// Execute builds it from the exception and the rule's RuleCode.
        /// </summary>
        public RuntimeExceptionLineInfo LineInfo { get; }
    }

    /// <summary>A rule did not compile.</summary>
    public class RuleCompileErrorsEventArgs : EventArgs
    {
        public RuleCompileErrorsEventArgs(Document document, ILmiRule rule, RuleEvalErrorList errorList)
        {
            Document = document;
            Rule = rule;
            ErrorList = errorList;
        }

        public Document Document { get; }
        public ILmiRule Rule { get; }
        public RuleEvalErrorList ErrorList { get; }
    }

    /// <summary>An event of the document was to run an external rule whose file is not found.</summary>
    public class ExternalRuleNotFoundEventArgs : EventArgs
    {
        public ExternalRuleNotFoundEventArgs(Document document, string ruleName)
        {
            Document = document;
            RuleName = ruleName;
        }

        public Document Document { get; }
        public string RuleName { get; }
    }
}
