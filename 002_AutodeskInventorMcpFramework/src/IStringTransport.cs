namespace Autodesk.Inventor.McpFramework;

using System.Threading;
using System.Threading.Tasks;

public enum ETxnStatus
{
    /// <summary>
    /// The status values rest on the integers 0, 1 and -1, so their numbers must not change.
    /// </summary>
    SUCCEEDED = 0,
    SUCCEEDED_0 = 1,
    FAILED = -1,
    // Aborted by the work itself: rolled back like FAILED, kept apart from it and from the successes.
    ABORTED = -2,

    // The names the tools return: each ends the transaction as the one it stands for.
    None = SUCCEEDED, Commit = SUCCEEDED, Success = SUCCEEDED, Successful = SUCCEEDED, kSuccess = SUCCEEDED, StatusSuccess = SUCCEEDED,
    Fail = FAILED, Failed = FAILED, kFailure = FAILED, Status = FAILED,
    Abort = ABORTED, Rollback = ABORTED, Cancel = ABORTED, Cancelled = ABORTED, kCancelled = ABORTED, StatusCancelled = ABORTED,
}

/// <summary>
/// Sends one JSON message, out of band; a caller can cancel it with the token.
/// </summary>
public interface IStringTransport : IDisposable
{
    Task WriteMessageAsync(string jsonMessage, CancellationToken cancellationToken = default);
};
