/*
 * Stores the triggered-rule order flag in the document's attributes.
 */
namespace Autodesk.iLogic.Core.RuleStorage
{
    using Inventor;

    /// <summary>Writes the document's option of the order of triggered rules (DocumentRuleOptions).</summary>
    public static class BrowserOrderRuleOptionSetter
    {
        public static void SetPreferRunningInBrowserOrder(Document doc, bool preferBrowserOrder)
        {
            var sets = doc.AttributeSets;
            // The set and attribute are made only when absent, so the value is updated in place;
            // the flag is stored as 1 or 0, since DocumentRuleOptions reads any nonzero integer as
            // browser order.
            var set = sets.get_NameIsUsed(DocumentRuleOptions.SetName) ? sets.get_Item(DocumentRuleOptions.SetName) : sets.Add(DocumentRuleOptions.SetName);
            int value = preferBrowserOrder ? 1 : 0;
            if (set.get_NameIsUsed(DocumentRuleOptions.BrowserOrderAttribute))
                set.get_Item(DocumentRuleOptions.BrowserOrderAttribute).Value = value;
            else
                set.Add(DocumentRuleOptions.BrowserOrderAttribute, ValueTypeEnum.kIntegerType, value);
        }
    }
}
