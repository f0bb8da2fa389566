/*
 * Finds the document rules tree node for a rule, by name, by rule identity or by an equality test
 * for out-of-process callers, and sets a rule node's icon from its state. Only direct children of
 * the first top-level node are searched, and only their RuleInDocument tags are matched.
 * FindInternalRule answers from the tree while the browser is visible and from the document
 * otherwise.
 */
namespace iLogic
{
    using System;
    using Autodesk.iLogic.Core;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;
    using iLogic.MainDialogs;
    using iLogic.RuleStorage;

    internal partial class IlogicBrowserTreeEditDialog
    {
        /// <summary>Sets the icon of a rule node from its suppression state and rule kind.</summary>
        /// <param name="node">Must be a tree node describing a rule</param>
        public void RuleTreeNodeSetSuppressed(TreeListNode node, bool suppressed)
        {
            var rule = node.Tag as ILmiRule;
            // Four icons: codeblocks or plain, each suppressed or not. A tag that is not a rule
            // counts as plain.
            RuleTreeNodeType nodeType = ((rule?.IsCodeblocks ?? false) ? (suppressed ? RuleTreeNodeType.CodeblocksSuppressedRule : RuleTreeNodeType.CodeblocksRule) : suppressed ? RuleTreeNodeType.SuppressedRule : RuleTreeNodeType.Rule);
            int imgIdx = m_iconIndices[nodeType];
            node.StateImageIndex = imgIdx;
        }

        /// <summary>
        /// Exact, case-sensitive name match; the first matching node wins.
        /// </summary>
        internal TreeListNode? FindRuleNode(string ruleName)
        {
            return FindRuleNode(rule => rule.Name == ruleName);
        }

        /// <summary>
        /// Only RuleInDocument rules can be found; any other rule returns null.
        /// </summary>
        internal TreeListNode? FindRuleNode(ILmiRule rule)
        {
            var ruleInDocToFind = rule as RuleInDocument;
            if (ruleInDocToFind is null)
                return null;

            return FindRuleNode(r => r.RefersToTheSameRule(ruleInDocToFind));
        }

        /// <summary>
        /// Both sides are wrapped in RuleInDocumentForEqualsTest, and the tree's rules are wrapped
        /// with the main thread id.
        /// </summary>
        internal TreeListNode? FindRuleNodeForOutOfProcess(ILmiRule rule)
        {
            var ruleInDocToFind = rule as RuleInDocument;
            if (ruleInDocToFind is null)
                return null;

            var ruleForEqualsToFind = new RuleInDocumentForEqualsTest(ruleInDocToFind);
            var mainThreadId = iLogicCentral.Instance.ManagedThreadId;
            return FindRuleNode(
                (r) => ruleForEqualsToFind.Equals(new RuleInDocumentForEqualsTest(r, mainThreadId)));
        }

        /// <summary>
        /// Returns null for an empty tree or when no child matches.
        /// </summary>
        private TreeListNode? FindRuleNode(Predicate<RuleInDocument> match)
        {
            // Seek in the root of rules for a match in the Tree.
            TreeListNode? rootNode = GetRootNode(TreeViewInternal);
            if (rootNode is null)
                return null;

            foreach (TreeListNode node in rootNode.Nodes)
            {
                if (node.Tag is not null)
                {
                    var rule = node.Tag as RuleInDocument;
                    if (rule is not null && match(rule))
                    {
                        return node;
                    }
                }
            }
            return null;
        }

        #region external control interface

        // When the browser is not visible, the tree is not built, so the rule is read from the document.
        internal ILmiRule? FindInternalRule(string ruleName)
        {
            // The tree only has nodes while the browser is visible; otherwise an unsupported
            // document yields null.
            if (m_visible)
            {
                return FindRuleNode(ruleName)?.Tag as ILmiRule;
            }
            else
            {
                if (!CurrentDocIsSupported)
                    return null;

                var docRules = new DocumentRuleList(m_doc);
                return docRules.GetRuleByName(ruleName);
            }
        }
        #endregion

        #region "Private Subs and functions"
        /// <summary>
        /// Null for an empty tree, otherwise the first top-level node.
        /// </summary>
        internal static TreeListNode? GetRootNode(TreeList tree)
        {
            if (tree.Nodes.Count == 0)
                return null;

            return tree.Nodes[0];
        }
        #endregion "Private Subs and functions"
    }
}
