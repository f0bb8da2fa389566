namespace Autodesk.iLogic.Core.RuleStorage
{
    using Inventor;

    /// <summary>
    /// The document's own rule options, kept in its attribute set "iLogicRuleOptions": whether the rules that
    /// parameter changes trigger run in the browser's (list) order, or in the older order, by the parameter that
    /// changed first. A document without the set runs them in browser order.
    /// </summary>
    public class DocumentRuleOptions
    {
        internal const string SetName = "iLogicRuleOptions";
        internal const string BrowserOrderAttribute = "PreferRunningInBrowserOrder";

        public DocumentRuleOptions(Document doc)
        {
            var sets = doc.AttributeSets;
            var set = sets.get_NameIsUsed(SetName) ? sets.get_Item(SetName) : null;
            PreferRunningInBrowserOrder = set == null || !set.get_NameIsUsed(BrowserOrderAttribute)
                || System.Convert.ToInt32(set.get_Item(BrowserOrderAttribute).Value) != 0;
        }

        public bool PreferRunningInBrowserOrder { get; }
    }
}
