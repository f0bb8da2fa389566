using Autodesk.iLogic.Interfaces;
using System;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>
/// Suppresses iLogic's UI by enabling <see cref="IiLogicAutomation.SilentOperation"/>
/// for the duration of the scope.
/// The previous value is restored by <see cref="Dispose"/>.
/// </summary>
internal sealed class SilentOperationScope : IDisposable
{
    private readonly IiLogicAutomation _ilogic;
    private readonly bool _previousSilent;

    public SilentOperationScope(IiLogicAutomation ilogic)
    {
        _ilogic = ilogic;
        // The prior value is captured before it is forced on, so nested scopes restore in reverse
        // order when disposed in reverse.
        _previousSilent = ilogic.SilentOperation;
        _ilogic.SilentOperation = true;
    }

    /// <summary>
    /// Dispose is not guarded; calling it twice reapplies the same saved value.
    /// </summary>
    public void Dispose()
    {
        _ilogic.SilentOperation = _previousSilent;
    }
}
