namespace Autodesk.iLogic.Core.EventsFireRules
{
    using Autodesk.iLogic.Interfaces;

    /// <summary>A rule that an event runs: a document's rule or an external rule, by name.</summary>
    public class TriggeredRuleName : TriggeredRule
    {
        public TriggeredRuleName(string ruleName, bool isExternal)
        {
            RuleName = ruleName;
            IsExternal = isExternal;
        }

        public string RuleName { get; }
        public bool IsExternal { get; }
    }
}
