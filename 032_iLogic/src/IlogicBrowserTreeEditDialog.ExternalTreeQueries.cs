/*
 * Answers questions about the external rules tree for callers outside the dialog: every rule path,
 * the folder hierarchy as model objects, and flat per-folder lists. Each internal query first
 * builds the tree if it was never loaded, then walks the nodes and reads their TreeNodeTag. The
 * file also supplies the custom sort that puts folders before rules, and refreshes a rule's icon
 * after its file icon changes.
 */
namespace iLogic
{
    using System;
    using System.Collections.Generic;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;
    using iLogic.ExternalRules;
    using iLogic.MainDialogs;
    using Model = Autodesk.iLogic.Core.EventsFireRules.Model;

    internal partial class IlogicBrowserTreeEditDialog
    {
        #region External tree queries

        /// <summary>
        /// Returns rule file paths depth-first; directory and root nodes contribute nothing
        /// themselves.
        /// </summary>
        internal ICollection<string> GetAllExternalRulePaths()
        {
            if (!externalTreeLoaded)
            {
                RefreshExternalRuleTree();
            }

            var paths = new List<string>();
            foreach (TreeListNode node in TreeViewExternal.Nodes)
            {
                AddExternalRulePaths(node, paths);
            }
            return paths;
        }

        private static void AddExternalRulePaths(TreeListNode node, IList<string> paths)
        {
            foreach (TreeListNode childNode in node.Nodes)
            {
                AddExternalRulePaths(childNode, paths);
            }

            if (node.Tag is TreeNodeTag nodeTag && nodeTag.IsRule)
            {
                paths.Add(nodeTag.Name);
            }
        }

        /// <summary>
        /// Builds model objects under an unnamed folder. A node that is neither a rule nor a
        /// directory adds no folder, so its children are attached to the current folder.
        /// </summary>
        internal Model.ExternalRuleItem GetAllExternalRuleItems()
        {
            if (!externalTreeLoaded)
            {
                RefreshExternalRuleTree();
            }

            var rootFolder = new Model.ExternalRuleFolder(string.Empty);
            CollectExternalRuleItems(rootFolder, TreeViewExternal.Nodes);
            return rootFolder;
        }

        private static void CollectExternalRuleItems(Model.ExternalRuleFolder parent, TreeListNodes nodes)
        {
            foreach (TreeListNode node in nodes)
            {
                Model.ExternalRuleFolder childParent = parent;
                if (node.Tag is TreeNodeTag nodeTag)
                {
                    if (nodeTag.IsRule)
                    {
                        parent.AddChild(new Model.ExternalRule(nodeTag.Name));
                    }
                    else if (nodeTag.IsDirectory)
                    {
                        var folder = new Model.ExternalRuleFolder(nodeTag.Name);
                        parent.AddChild(folder);
                        childParent = folder;
                    }
                }

                CollectExternalRuleItems(childParent, node.Nodes);
            }
        }

        /// <summary>
        /// Under the standard root, each top-level folder becomes one flat list of all rule paths
        /// beneath it. Under the manually added root, every rule path goes into the single
        /// ManuallyAdded list.
        /// </summary>
        internal Model.ExternalRuleFlatLists GetFlatLists()
        {
            if (!externalTreeLoaded)
            {
                RefreshExternalRuleTree();
            }

            var flatLists = new Model.ExternalRuleFlatLists();
            foreach (TreeListNode rootNode in TreeViewExternal.Nodes)
            {
                RuleTreeNodeType nodeType = ExternalRuleTree.NodeType(rootNode);
                if (nodeType == RuleTreeNodeType.Root)
                {
                    foreach (TreeListNode folderNode in rootNode.Nodes)
                    {
                        if (folderNode.Tag is TreeNodeTag folderTag)
                        {
                            var flatList = new Model.ExternalRuleFlatList(folderTag.Name);
                            CollectAllRulePaths(folderNode, flatList.FilePaths);
                            flatLists.StandardFolders.Add(flatList);
                        }
                    }
                }
                else if (nodeType == RuleTreeNodeType.AdditionalFilesRoot)
                {
                    CollectAllRulePaths(rootNode, flatLists.ManuallyAdded);
                }
            }
            return flatLists;
        }

        /// <summary>
        /// Matches rule nodes by path ignoring case. The icon index is computed once and set on
        /// every match.
        /// </summary>
        internal void UpdateCustomIcon(string filename)
        {
            TreeListNode[] ruleNodes = TreeViewExternal.FindNodes(node =>
                node.Tag is TreeNodeTag nodeTag
                && nodeTag.IsRule
                && string.Equals(nodeTag.Name, filename, StringComparison.OrdinalIgnoreCase));

            if (ruleNodes.Length == 0)
            {
                return;
            }

            int imageIndex = GetExternalRuleImageIndex(filename);
            foreach (TreeListNode ruleNode in ruleNodes)
            {
                ruleNode.StateImageIndex = imageIndex;
            }
        }

        /// <summary>
        /// Recurses only into directory nodes and collects paths in tree order.
        /// </summary>
        private static void CollectAllRulePaths(TreeListNode parentNode, IList<string> rulePaths)
        {
            foreach (TreeListNode node in parentNode.Nodes)
            {
                if (node.Tag is TreeNodeTag nodeTag)
                {
                    if (nodeTag.IsRule)
                    {
                        rulePaths.Add(nodeTag.Name);
                    }
                    else if (nodeTag.IsDirectory)
                    {
                        CollectAllRulePaths(node, rulePaths);
                    }
                }
            }
        }

        // Folders are sorted before rules; the root nodes keep their order.
        private void TreeViewExternal_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Node1.Level == 0)
            {
                e.Result = 0;
                return;
            }

            // Only a directory–rule pair is ordered here. For two nodes of the same type, Result
            // is left as the tree computed it.
            RuleTreeNodeType nodeType1 = GetExternalRuleTreeNodeTypeEnhanced(e.Node1);
            RuleTreeNodeType nodeType2 = GetExternalRuleTreeNodeTypeEnhanced(e.Node2);
            if (nodeType1 == RuleTreeNodeType.Directory && nodeType2 == RuleTreeNodeType.Rule)
            {
                e.Result = -1;
            }
            else if (nodeType1 == RuleTreeNodeType.Rule && nodeType2 == RuleTreeNodeType.Directory)
            {
                e.Result = 1;
            }
        }

        /// <summary>
        /// A node without a tag is judged by its children: with children it sorts as a directory,
        /// without as a rule.
        /// </summary>
        private RuleTreeNodeType GetExternalRuleTreeNodeTypeEnhanced(TreeListNode node)
        {
            if (node.Tag is not null)
            {
                return ExternalRuleTree.NodeType(node);
            }

            return node.HasChildren ? RuleTreeNodeType.Directory : RuleTreeNodeType.Rule;
        }

        #endregion
    }
}
