namespace iLogic
{
    using Autodesk.iLogic.Core;
    using iLogic.RuleStorage;
    using Inventor;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Moves rules stored as attributes on nodes of the old tree pane into the per-document rule
    /// list, then removes what was moved.
    /// </summary>
    internal class BrowserNodeRuleMigration : DocumentMigrator
    {
        /// <summary>
        /// True only when the document has our pane and at least one of its top-level nodes is a
        /// valid rule node.
        /// </summary>
        public bool RequiresMigration(Document doc)
        {
            var ilogicPane = StandardAddInServer.Instance.OurBrowserPanes.FindOurPane(doc);
            return ((ilogicPane != null) && IlogicBrowserPaneFuncs.HasRules(ilogicPane));
        }

        /// <summary>
        /// Rules that fail to migrate are left in the pane so a later run can try again; invalid
        /// nodes are never touched.
        /// </summary>
        public void MigrateDocument(Document document)
        {
            var ilogicPane = StandardAddInServer.Instance.OurBrowserPanes.FindOurPane(document);
            if (ilogicPane == null)
            {
                return;
            }

            var topNode = ilogicPane.TopNode;

            int noRuleNodes = 0;
            DocumentRuleList newRuleList = null;
            List<BrowserNode> rulesToDelete = new List<BrowserNode>();
            int ruleCount = 0;
            // Only direct children of the top node are examined; nested parameter nodes travel
            // with their parent rule.
            foreach (BrowserNode node in topNode.BrowserNodes)
            {
                LmiRuleNode ruleNode = new LmiRuleNode((ClientBrowserNodeDefinition)node.BrowserNodeDefinition);
                if (!ruleNode.IsValid())
                {
                    noRuleNodes++;
                    continue;
                }

                if (newRuleList == null)
                {
                    // Lazily open the new document rules the first time we encounter a
                    // valid rule - this makes it so we don't needlessly open these rules for documents
                    // that have no migratable rules in the OLD iLogic storage system.
                    newRuleList = new DocumentRuleList(document, true);
                }

                // A node is queued for deletion only after its rule was created in the new
                // storage, so a failure never loses the only copy.
                if (MigrateRule(ruleNode, newRuleList))
                {
                    rulesToDelete.Add(node);
                }
                else
                {
                    // If the rule was not successfully migrated, don't delete it.
                    ruleCount++;
                }
            }

            // Deleting the pane is allowed only when every child was a valid rule and every one
            // migrated; an empty pane also falls here and is deleted.
            if ((noRuleNodes == 0) && (ruleCount == 0))
            {
                // Easy case - just nuke the browser pane with fire.
                ilogicPane.Delete();
                return;
            }

            // Only delete individual rules in nontrivial cases.
            foreach (BrowserNode ruleNode in rulesToDelete)
            {
                // Deletion happens after the loop so the collection being enumerated is not
                // changed while iterating.
                ruleNode.Delete();
            }
        }

        /// <summary>
        /// Returns false only when the new rule could not be created; any true result means the
        /// node may be deleted.
        /// </summary>
        private bool MigrateRule(LmiRuleNode ruleNode, DocumentRuleList newRuleList)
        {
            // Names are made unique first so an existing rule with the same name in the new list
            // is not hit.
            string uniqueName = newRuleList.EnsureUniqueName(ruleNode.Name);
            RuleInDocument newRule = newRuleList.AddByName(
                uniqueName, 
                false, 
                ruleNode.Version);
            if (newRule == null)
            {
                // There was an error creating the rule in the new engine.
                // We can't gracefully continue in this condition. So we need to abort at this point,
                // so the v1engine rules can be preserved and migrated later.
                return false;
            }

            // Copy the directly-transferrable information of this v1 rule to the new engine:
            newRule.RuleText = ruleNode.RuleText;
            newRule.RuleOptions = ruleNode.RuleOptions;

            // If the rule contains Ilogic parameters, the remaining data is not transferred.
            var doc = newRuleList.Document;
            // Rules with stored iLogic parameters keep only text and options; exec text, parameter
            // keys and referenced assemblies are dropped.
            if (ruleNode.HasLmiParameters(doc))
            {
                // Return true here, even though we didn't complete the migration on the rule:
                // we need to move onto the next rule.
                return true;
            }

            newRule.RuleExecText = ruleNode.RuleExecText;
            // Null when there is no exec text or no parameter set, in which case no keys are
            // written.
            var paramRefs = ruleNode.GetParameterRefKeys(newRuleList.Document);
            if (paramRefs != null)
            {
                newRule.SetParameterRefKeys(paramRefs);
            }

            var refAssems = ruleNode.GetRefAssems();
            // An empty list is treated like a missing one and nothing is written.
            if ((refAssems != null) && (refAssems.Count > 0))
            {
                newRule.SetRefAssems(refAssems);
            }

            return true;
        }
    }

    /// <summary>
    /// Read-only queries over the old rule pane.
    /// </summary>
    public static class IlogicBrowserPaneFuncs
    {
        /// <summary>
        /// Stops at the first valid rule node; a pane with only non-rule nodes returns false.
        /// </summary>
        public static bool HasRules(BrowserPane pane)
        {
            var topNode = pane.TopNode;
            foreach (object obj in topNode.BrowserNodes)
            {
                LmiRuleNode ruleNode = new LmiRuleNode(((BrowserNode)obj).BrowserNodeDefinition);
                if (ruleNode.IsValid())
                {
                    return true;
                }
            }

            return false;
        }
    }
}
