namespace Autodesk.iLogic.Core.Automation
{
    using System;
    using Autodesk.iLogic.Interfaces;
    using Inventor;

    /// <summary>
    /// The members of the event triggers that the MCP tools call. This core keeps its global event triggers in one list
    /// for documents of every kind (GlobalRulesOnEventsManager), not by scope, and checks no event or rule against a
    /// target: the validations find nothing wrong, and the triggers by scope are not available.
    /// </summary>
    public partial class AutomationEventTriggers
    {
        public GlobalEventTriggers GlobalEventTriggers =>
            throw new NotSupportedException("This iLogic core keeps no global event triggers by scope.");

        public string GetTriggerEventValidationFailureForGlobalScope(TriggerEvent triggerEvent, EventTriggerScope scope) => null;

        public string GetTriggerEventValidationFailureForDocument(TriggerEvent triggerEvent, Document doc) => null;

        public string GetTriggeredRuleValidationFailureForGlobalScope(TriggeredRule rule, EventTriggerScope scope) => null;

        public string GetTriggeredRuleValidationFailureForDocument(TriggeredRule rule, Document doc) => null;
    }
}
