using Autodesk.iLogic.Interfaces;
using System;

namespace Autodesk.iLogic.Mcp.Utilities
{
    /// <summary>
    /// Disables the event triggered rules of iLogic for the lifetime of the scope.
    /// </summary>
    internal sealed class EventTriggeredRulesScope : IDisposable
    {
        private readonly IiLogicAutomation _ilogic;
        private readonly bool _previousEnabled;

        /// <summary>
        /// The previous setting is saved first, so nested scopes put back each outer state when
        /// disposed in reverse order.
        /// </summary>
        public EventTriggeredRulesScope(IiLogicAutomation ilogic)
        {
            _ilogic = ilogic;
            _previousEnabled = ilogic.RulesOnEventsEnabled;
            _ilogic.RulesOnEventsEnabled = false;
        }

        public void Dispose()
        {
            // Disposing twice only writes the same saved value again.
            _ilogic.RulesOnEventsEnabled = _previousEnabled;
        }
    }
}
