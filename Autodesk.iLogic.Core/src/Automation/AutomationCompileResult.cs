/*
 * Turns a rule's compile errors into the automation API's CompileResult, reporting no security
 * check and no security issues.
 */
namespace Autodesk.iLogic.Core.Automation
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.iLogic.Interfaces;
    using global::iLogic;

    /// <summary>A rule's compile without a run: its errors as text ("line: message"); no separate security check.</summary>
    public class AutomationCompileResult : CompileResult
    {
        private readonly List<string> m_errors;

        internal AutomationCompileResult(RuleEvalErrorList errors)
        {
            m_errors = errors.Errors.Where(e => !e.isWarning).Select(e => e.lineNum + ": " + e.message).ToList();
        }

        /// <summary>
        /// Counts errors only, because the constructor already filtered out warnings.
        /// </summary>
        public int ErrorCount => m_errors.Count;
        public IEnumerable Errors => m_errors;
        public bool SecurityChecked => false;
        public int SecurityIssueCount => 0;
        public IEnumerable SecurityIssues => new string[0];
    }
}
