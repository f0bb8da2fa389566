namespace Autodesk.iLogic.Core
{
    /// <summary>
    /// Which event triggers run rules: all; all but the rules after a document opens; none. The other names are
    /// the options' own.
    /// </summary>
    public enum RulesOnEventsFilter
    {
        AllowAll,
        AllowOnlyAIE,
        AllowOnlyiLogicReservedNameAIE,
        AllEventsEnabled = AllowAll,
        AfterOpenDisabled = AllowOnlyAIE,
        AllEventsDisabled = AllowOnlyiLogicReservedNameAIE,
    }
}
