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
    }
}
