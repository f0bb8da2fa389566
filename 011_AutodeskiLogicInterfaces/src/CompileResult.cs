namespace Autodesk.iLogic.Interfaces
{
    using System.Collections;

    /// <summary>
    /// The outcome of compiling a rule without running it: its errors and, when the security checker
    /// ran, the items that it flagged.
    /// </summary>
    public interface CompileResult
    {
        int ErrorCount { get; }

        IEnumerable Errors { get; }

        bool SecurityChecked { get; }

        int SecurityIssueCount { get; }

        IEnumerable SecurityIssues { get; }
    }
}
