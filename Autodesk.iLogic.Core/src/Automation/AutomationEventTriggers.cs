namespace Autodesk.iLogic.Core.Automation
{
    using Autodesk.iLogic.Core.EventsFireRules;
    using Autodesk.iLogic.Interfaces;
    using Inventor;

    /// <summary>The event triggers of the documents, as the automation API hands them out.</summary>
    public partial class AutomationEventTriggers : EventTriggers
    {
        public RulesOnAllTriggers get_DocumentTriggeredRules(Document doc) => new DocumentTriggers(doc);

        public TriggeredRule CreateTriggeredRule(string ruleName, bool isExternal) => new TriggeredRuleName(ruleName, isExternal);
    }
}
