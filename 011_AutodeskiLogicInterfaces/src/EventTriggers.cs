namespace Autodesk.iLogic.Interfaces
{
    using Inventor;

    /// <summary>
    /// The rules that run on document and application events.
    /// </summary>
    public interface EventTriggers
    {
        /// <summary>
        ///The rules that the events of one document run.</summary>
        RulesOnAllTriggers get_DocumentTriggeredRules(Document doc);

        /// <summary>
        ///A rule reference to put into a trigger's list.</summary>
        TriggeredRule CreateTriggeredRule(string ruleName, bool isExternal);

        /// <summary>The rules triggered by events of every document of a scope.</summary>
        GlobalEventTriggers GlobalEventTriggers { get; }

        /// <summary>Why the event cannot trigger rules in the scope or document; null or empty when it can.</summary>
        string GetTriggerEventValidationFailureForGlobalScope(TriggerEvent triggerEvent, EventTriggerScope scope);

        string GetTriggerEventValidationFailureForDocument(TriggerEvent triggerEvent, Document doc);

        /// <summary>Why the triggered rule cannot run in the scope or document; null or empty when it can.</summary>
        string GetTriggeredRuleValidationFailureForGlobalScope(TriggeredRule rule, EventTriggerScope scope);

        string GetTriggeredRuleValidationFailureForDocument(TriggeredRule rule, Document doc);
    }
}
