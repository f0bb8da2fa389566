using Autodesk.iLogic.Interfaces;

namespace Autodesk.Inventor.Mcp.Utilities
{
    /// <summary>
    /// Suspends iLogic event-triggered rules for the lifetime of the scope and restores the previous
    /// <see cref="IiLogicAutomation.RulesOnEventsEnabled"/> state on dispose.
    /// </summary>
    internal sealed class EventTriggeredRulesScope : IDisposable
    {
        private readonly IiLogicAutomation _ilogic;
        private readonly bool _previousEnabled;

        /// <summary>
        /// Reads the current state before disabling, so nested scopes restore correctly only if
        /// they are disposed in reverse order of creation.
        /// </summary>
        public EventTriggeredRulesScope(IiLogicAutomation ilogic)
        {
            _ilogic = ilogic;
            _previousEnabled = ilogic.RulesOnEventsEnabled;
            _ilogic.RulesOnEventsEnabled = false;
        }

        /// <summary>
        /// Dispose restores the saved state without checking whether it has already been called.
        /// </summary>
        public void Dispose()
        {
            _ilogic.RulesOnEventsEnabled = _previousEnabled;
        }
    }
}
