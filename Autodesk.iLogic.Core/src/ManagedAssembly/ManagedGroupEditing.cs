namespace Autodesk.iLogic.Core.ManagedAssembly
{
    using global::iLogic;
    using Inventor;

    /// <summary>
    /// The items (components, constraints, patterns) that a rule manages in a document are listed in the document's
    /// attribute set "iLogicManagedGroup_" and the rule's name; when the rule changes, its list is cleared and the rule
    /// makes it again on its next run.
    /// </summary>
    public static class ManagedGroupEditing
    {
        internal const string SetPrefix = "iLogicManagedGroup_";

        public static void ClearManagedItems(ILmiRule rule, Document doc)
        {
            if (rule != null && HasManagedItems(doc, rule.Name))
                doc.AttributeSets[SetPrefix + rule.Name].Delete();
        }

        internal static bool HasManagedItems(Document doc, string ruleName) =>
            doc != null && doc.AttributeSets.get_NameIsUsed(SetPrefix + ruleName);
    }
}
