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
    FAILED = -1
}

/// <summary>
/// Sends one JSON message, out of band; a caller can cancel it with the token.
/// </summary>
public interface IStringTransport : IDisposable
{
    Task WriteMessageAsync(string jsonMessage, CancellationToken cancellationToken = default);
};
