namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The global event triggers: for each scope, the rules that events of every document of that scope trigger.
    /// </summary>
    public interface GlobalEventTriggers
    {
        RulesOnAllTriggers this[EventTriggerScope scope] { get; }
    }
}
