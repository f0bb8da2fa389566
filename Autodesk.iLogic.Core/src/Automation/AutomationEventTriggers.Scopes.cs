namespace Autodesk.iLogic.Core.Automation
{
    using Autodesk.iLogic.Core.EventsFireRules;
    using Autodesk.iLogic.Interfaces;
    using Inventor;

    /// <summary>
    /// The members of the event triggers that the MCP tools call. This core keeps its global event triggers in one list
    /// of external rules for documents of every kind (GlobalRulesOnEventsManager): it answers as the scope AllDocuments
    /// (GlobalTriggersByScope), and the validations refuse the other scopes and internal rules there; a document's
    /// events and rules are not checked against a target.
    /// </summary>
    public partial class AutomationEventTriggers
    {
        public GlobalEventTriggers GlobalEventTriggers => new GlobalTriggersByScope(iLogicCentral.Instance.GlobalRulesOnEventsManager);

        public string GetTriggerEventValidationFailureForGlobalScope(TriggerEvent triggerEvent, EventTriggerScope scope) =>
            scope == EventTriggerScope.AllDocuments ? null : GlobalTriggersByScope.ScopeNotKept;

        public string GetTriggerEventValidationFailureForDocument(TriggerEvent triggerEvent, Document doc) => null;

        public string GetTriggeredRuleValidationFailureForGlobalScope(TriggeredRule rule, EventTriggerScope scope) =>
            scope != EventTriggerScope.AllDocuments ? GlobalTriggersByScope.ScopeNotKept
            : rule.IsExternal ? null : "The global event triggers run external rules only.";

        public string GetTriggeredRuleValidationFailureForDocument(TriggeredRule rule, Document doc) => null;
    }
}
