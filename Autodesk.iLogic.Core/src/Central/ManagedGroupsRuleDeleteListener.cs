namespace Autodesk.iLogic.Core
{
    using System;
    using Autodesk.iLogic.Core.ManagedAssembly;
    using Inventor;

    /// <summary>
    /// When a rule that manages items is deleted, the user is asked (the add-in's dialog, ShowManageGroupsDialog)
    /// whether its items go with it: then the components it lists are deleted; either way its list goes.
    /// </summary>
    public static class ManagedGroupsRuleDeleteListener
    {
        /// <summary>The add-in's question; true: delete the rule's items too.</summary>
        public static Func<bool> ShowManageGroupsDialog { get; set; }

        internal static void RuleDeleted(Document doc, string ruleName)
        {
            if (!ManagedGroupEditing.HasManagedItems(doc, ruleName))
                return;
            AttributeSet set = doc.AttributeSets[ManagedGroupEditing.SetPrefix + ruleName];
            if (ShowManageGroupsDialog?.Invoke() == true && doc is AssemblyDocument assembly)
            {
                foreach (Inventor.Attribute item in set)
                {
                    foreach (ComponentOccurrence occurrence in assembly.ComponentDefinition.Occurrences)
                    {
                        if (occurrence.Name == Convert.ToString(item.Value))
                        {
                            occurrence.GetType().GetMethod("Delete")?.Invoke(occurrence, new object[0]);
                            break;
                        }
                    }
                }
            }
            set.Delete();
        }
    }
}
