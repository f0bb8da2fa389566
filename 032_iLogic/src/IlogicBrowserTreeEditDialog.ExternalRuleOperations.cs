/*
 * Acts on nodes of the external rules tree: running and editing a rule file, opening its folder,
 * removing it from the list and reloading it. Paths come from the node's TreeNodeTag through
 * TreeNodeTag.GetName, and nodes without a name are ignored. When a rule file cannot be found,
 * HandleExternalRuleNotFound reports it and drops the node unless IsWatchedNode says otherwise.
 * Directory watcher cleanup and external node tooltips are handled here as well.
 */
namespace iLogic
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using Autodesk.iLogic.Common.Utility;
    using Autodesk.iLogic.CommonUI.UI;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;
    using iLogic.ExternalRules;
    using iLogic.MainDialogs;
    using iLogic.My.Resources;

    internal partial class IlogicBrowserTreeEditDialog
    {
        #region External rule operations

        private void RunExternalRule(TreeListNode curTreeNode)
        {
            string ruleFile = TreeNodeTag.GetName(curTreeNode.Tag);
            if (string.IsNullOrEmpty(ruleFile))
            {
                return;
            }

            // A null result is treated as a missing file, which may also remove the node.
            LmiRuleInFile rule = StandardAddInServer.Instance.ExternalRules.FindOrAddRule(ruleFile);
            if (rule is null)
            {
                HandleExternalRuleNotFound(curTreeNode, StringsA1.RunRule, ruleFile);
                return;
            }

            ExternalRuleRunner.RunRule(rule, m_doc);
        }

        private void OpenExternalContainingFolder(TreeListNode treeNode)
        {
            string ruleFile = TreeNodeTag.GetName(treeNode.Tag);
            if (string.IsNullOrEmpty(ruleFile))
            {
                return;
            }

            // The containing folder is opened only if it exists.
            string folder = Path.GetDirectoryName(ruleFile);
            if (Directory.Exists(folder))
            {
                ProcessUtility.StartProcess(folder);
            }
        }

        private void OpenExternalFolder(TreeListNode treeNode)
        {
            string folder = TreeNodeTag.GetName(treeNode.Tag);
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }

            if (Directory.Exists(folder))
            {
                ProcessUtility.StartProcess(folder);
            }
        }

        /// <summary>
        /// Removes the rule from the loaded rules and, if present, from the saved list of manually
        /// added files, then raises OnRuleRemoved. The file on disk is left alone. Finally it
        /// deletes the node along with every ancestor folder this leaves empty.
        /// </summary>
        private void RemoveExternalRule(TreeListNode treeNode)
        {
            string ruleFile = TreeNodeTag.GetName(treeNode.Tag);
            if (string.IsNullOrEmpty(ruleFile))
            {
                return;
            }

            StandardAddInServer.Instance.ExternalRules.RemoveRule(ruleFile);

            IList<string> ruleFilenames = StandardAddInServer.Instance.ShareableOptionsManager.Options.ExternalRuleFilenames;
            if (ruleFilenames.Contains(ruleFile))
            {
                ruleFilenames.Remove(ruleFile);
                StandardAddInServer.Instance.ShareableOptionsManager.Save();
            }

            ExternalRuleFilesEvents.OnRuleRemoved(ruleFile, string.Empty);

            // Also remove the folders that become empty.
            TreeListNode nodeToDelete = treeNode;
            // Climbs while the parent is a directory or the manually added root and has this node
            // as its only child. Example: root > folder > rule, each an only child, deletes the
            // root itself.
            while (true)
            {
                TreeListNode parent = nodeToDelete.ParentNode;
                if (parent is not null
                    && (ExternalRuleTree.IsDirectory(parent) || parent == additionalFilesRoot)
                    && parent.Nodes.Count == 1)
                {
                    nodeToDelete = parent;
                    continue;
                }
                break;
            }

            // Forgets the deleted root so that AdditionalFilesRoot creates a new one on the next
            // add.
            if (nodeToDelete == additionalFilesRoot)
            {
                additionalFilesRoot = null;
            }

            TreeViewExternal.DeleteNode(nodeToDelete);
        }

        private LmiRuleInFile GetSelectedExternalRule()
        {
            return ExternalRuleTree.GetExternalRule(TreeViewExternal.SelectedNode);
        }

        /// <summary>
        /// Directory of the selected external node; used as the start folder of the file dialogs.
        /// </summary>
        private string GetSelectedDirectory()
        {
            return ExternalRuleTree.GetDirectory(TreeViewExternal.SelectedNode, false);
        }

        /// <summary>
        /// Double-click opens the editor only for rule nodes.
        /// </summary>
        private void TreeViewExternal_DoubleClick(object sender, EventArgs e)
        {
            TreeListNode node = TreeViewExternal.SelectedNode;
            if (ExternalRuleTree.NodeType(node) == RuleTreeNodeType.Rule)
            {
                EditExternalRule(node);
            }
        }

        /// <summary>
        /// A missing file is reported with the Run Rule caption before editing is attempted.
        /// </summary>
        private void EditExternalRule(TreeListNode ruleTreeNode)
        {
            if (ExternalRuleTree.GetExternalRule(ruleTreeNode) is null)
            {
                HandleExternalRuleNotFound(ruleTreeNode, StringsA1.RunRule, TreeNodeTag.GetName(ruleTreeNode.Tag));
                return;
            }

            EditRule();
        }

        /// <summary>
        /// Reloads the node's rule from its file and reports a missing file with the Reload
        /// caption.
        /// </summary>
        internal void ReloadExternalFile(TreeListNode treeNode)
        {
            string ruleFile = TreeNodeTag.GetName(treeNode.Tag);
            if (string.IsNullOrEmpty(ruleFile))
            {
                return;
            }

            if (StandardAddInServer.Instance.ExternalRules.FindOrAddRule(ruleFile) is null)
            {
                HandleExternalRuleNotFound(treeNode, StringsA1.ReloadFromFile, ruleFile);
            }
        }

        /// <summary>
        /// Shows the error first, then removes the node unless IsWatchedNode reports it.
        /// </summary>
        private void HandleExternalRuleNotFound(TreeListNode ruleNode, string caller, string rulePath)
        {
            OurMessageBox.Show(ExternalRuleManager.CannotFindRuleFileMessage(caller, rulePath), Titles.iLogic, MessageBoxButtons.OK, MessageBoxIcon.Error);

            if (!ExternalRuleTree.IsWatchedNode(ruleNode))
            {
                RemoveExternalRule(ruleNode);
            }
        }

        /// <summary>
        /// Clears the watchers and drops them, so the next RefreshExternalRuleTree creates a new
        /// set.
        /// </summary>
        internal void RemoveDirectoryWatchers()
        {
            if (directoryWatchers is not null)
            {
                directoryWatchers.Clear();
                directoryWatchers = null;
            }
        }

        /// <summary>
        /// Shows the ToolTip text of the node's TreeNodeTag over its cell when it has one, such as
        /// the two root nodes.
        /// </summary>
        private void toolTipControllerExternal_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            var tree = e.SelectedControl as TreeList;
            if (tree is null)
            {
                return;
            }

            TreeListHitInfo hit = tree.CalcHitInfo(e.ControlMousePosition);
            if (hit.HitInfoType == HitInfoType.Cell && hit.Node.Tag is not null)
            {
                if (hit.Node.Tag is TreeNodeTag nodeTag && !string.IsNullOrEmpty(nodeTag.ToolTip))
                {
                    object obj = new DevExpress.XtraTreeList.ViewInfo.TreeListCellToolTipInfo(hit.Node, hit.Column, null);
                    e.Info = new DevExpress.Utils.ToolTipControlInfo(obj, nodeTag.ToolTip);
                }
            }
        }

        #endregion
    }
}
