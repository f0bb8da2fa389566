namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// One exception that a rule threw (one of <see cref="ExceptionsLog.Exceptions"/>).
    /// </summary>
    public interface ExceptionLogEntry
    {
        string Message { get; }

        string ExceptionType { get; }

        int LineNumber { get; }
    }
}
