namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// One error of a rule compile, at the user's line number (one of <see cref="CompileResult.Errors"/>).
    /// </summary>
    public interface CompileError
    {
        string SourceName { get; }

        int LineNumber { get; }

        string ErrorNumber { get; }

        string Message { get; }
    }
}
