using System;
using System.Collections.Generic;
using System.IO;
using DevExpress.XtraTreeList.Nodes;
using iLogic.MainDialogs;

namespace iLogic.ExternalRules
{
    /// <summary>
    /// Static helpers for the external-rule tree, where each node's TreeNodeTag.Name holds the
    /// item's full path.
    /// </summary>
    internal class ExternalRuleTree
    {
        /// <summary>
        /// The tree is refreshed only if the dialog is still open, but the reload event fires
        /// either way.
        /// </summary>
        internal static void Refresh()
        {
            var dlg = StandardAddInServer.Instance.NonModalDlgs.GetDialog("TreeEdit") as IlogicBrowserTreeEditDialog;
            //ist das TreeEditDialog noch da? es könnte ja vom Benutzer zu gemacht worden sein....
            if (dlg != null)
            {
                dlg.RefreshExternalRuleTree();
            }
            //events ruufen
            ExternalRuleFilesEvents.OnRulesReloaded();
        }

        // path die verk., ohne Ext.
        internal static string GetNodeName(string path)
        {
            var name = Path.GetFileNameWithoutExtension(path);
            // No file name? Use the full path.
            if (string.IsNullOrEmpty(name)) name = path;
            return name;
        }

        // path, vollständig
        internal static string GetFolderNodeName(string path)
        {
            var name = Path.GetFileName(path);
            // GetFileName returns empty when the path ends in a separator, e.g. a drive root ("C:\").
            if (string.IsNullOrEmpty(name)) name = path;
            return name;
        }

        /// <summary>
        /// Depth-first search from topNode, including topNode itself; path is compared with tag
        /// names case-insensitively.
        /// </summary>
        internal static TreeListNode FindItem(TreeListNode topNode, string path, RuleTreeNodeType nodeType = RuleTreeNodeType.Unknown)
        {
            //there are 2 types of top nodes, directory based and/or rule
            if (MatchesNode(topNode, path, nodeType)) return topNode;
            // The searched paths are full paths, so they can't live below a node
            // whose path is at least as long as the searched one.
            var topName = TreeNodeTag.GetName(topNode.Tag);
            // Prunes the walk, e.g. a node named "C:\Rules\Sub" (12 chars) cannot hold
            // "C:\Rules\A" (10 chars). Nodes without a tag are never pruned.
            if (topName != null && topName.Length >= path.Length) return null;
            foreach (TreeListNode node in topNode.Nodes)
            {
                var retNode = FindItem(node, path, nodeType);
                if (retNode != null) return retNode;
            }
            return null;
        }

        // Returns only a direct child of parentNode whose path and nodeType match,
        // i.e. the path already exists under this parent and does not need to be added.
        internal static TreeListNode FindDirectChild(TreeListNode parentNode, string path, RuleTreeNodeType nodeType)
        {
            foreach (TreeListNode child in parentNode.Nodes)
            {
                if (MatchesNode(child, path, nodeType)) return child;
            }
            return null;
        }

        /// <summary>
        /// Unknown matches any tagged node, Rule matches Rule and SuppressedRule, and Directory
        /// matches only Directory.
        /// </summary>
        private static bool MatchesNode(TreeListNode node, string path, RuleTreeNodeType nodeType = RuleTreeNodeType.Unknown)
        {
            var tag = node.Tag as TreeNodeTag;
            if (tag == null) return false;
            if (nodeType == RuleTreeNodeType.Unknown || tag.IsRule && nodeType == RuleTreeNodeType.Rule || tag.NodeType == RuleTreeNodeType.Directory && nodeType == RuleTreeNodeType.Directory)
            {
                if (string.Equals(path, tag.Name, StringComparison.OrdinalIgnoreCase)) return true;
            }
            return false;
        }

        // Is this file actually inside one of the user-configured external-rule directories? (Durat214780)
        internal static bool FileIsUnderExternalRuleDirectories(string filePath)
        {
            // Both sides are made full paths so relative or differently written roots still
            // compare.
            var filePathFull = Path.GetFullPath(filePath);
            foreach (var rootDirectoryDefined in StandardAddInServer.Instance.ShareableOptionsManager.Options.ExternalRuleDirectories)
            {
                var rootFull = Path.GetFullPath(rootDirectoryDefined);
                if (IsUnderDirectory(filePathFull, rootFull))
                {
                    return true;
                }
            }
            return false;
        }

        // Returns the configured standard folders that contain the file (Durat214780).
        // Returns an empty list when the file is not under any standard folder.
        internal static List<string> GetStandardFoldersThatContainFile(string filePath)
        {
            // Several configured roots can contain the same file when roots are nested, so every
            // match is collected.
            var standardFolders = new List<string>();
            var filePathFull = Path.GetFullPath(filePath);
            foreach (var rootDirectoryDefined in StandardAddInServer.Instance.ShareableOptionsManager.Options.ExternalRuleDirectories)
            {
                var rootFull = Path.GetFullPath(rootDirectoryDefined);
                if (IsUnderDirectory(filePathFull, rootFull))
                {
                    standardFolders.Add(rootFull);
                }
            }
            return standardFolders;
        }

        // A plain prefix test would also match sibling folders such as "Rules" and "RulesOld".
        private static bool IsUnderDirectory(string filePathFull, string rootFull)
        {
            // Equal length means the path is the root itself, which counts as under it.
            if (!filePathFull.StartsWith(rootFull, StringComparison.OrdinalIgnoreCase)) return false;
            if (filePathFull.Length == rootFull.Length) return true;
            // A root that already ends in a separator, e.g. "C:\", is a full folder prefix.
            // Otherwise the next char in the path must be a separator.
            var lastRootChar = rootFull[rootFull.Length - 1];
            var nextChar = filePathFull[rootFull.Length];
            return lastRootChar == Path.DirectorySeparatorChar || lastRootChar == Path.AltDirectorySeparatorChar
                || nextChar == Path.DirectorySeparatorChar || nextChar == Path.AltDirectorySeparatorChar;
        }

        /// <summary>
        /// Only nodes under a Root node are watched; nodes under AdditionalFilesRoot or with no
        /// root are not.
        /// </summary>
        internal static bool IsWatchedNode(TreeListNode node)
        {
            return RootNodeType(node) == RuleTreeNodeType.Root;
        }

        /// <summary>
        /// Walks up the parents until it meets a Root or AdditionalFilesRoot tag. An untagged node
        /// on the way stops the walk with Unknown.
        /// </summary>
        internal static RuleTreeNodeType RootNodeType(TreeListNode node)
        {
            var tag = node.Tag as TreeNodeTag;
            if (tag == null) return RuleTreeNodeType.Unknown;
            if (tag.NodeType == RuleTreeNodeType.Root) return RuleTreeNodeType.Root;
            if (tag.NodeType == RuleTreeNodeType.AdditionalFilesRoot) return RuleTreeNodeType.AdditionalFilesRoot;

            if (node.ParentNode == null) return RuleTreeNodeType.Unknown;
            return RootNodeType(node.ParentNode);
        }
        
        /// <summary>
        /// Returns the ancestor (or node itself) that sits directly below the Root node, or null if
        /// there is no Root above or an untagged parent is met.
        /// </summary>
        internal static TreeListNode GetTopDirectoryAncestor(TreeListNode node)
        {
            var parent = node.ParentNode;
            if (parent == null) return null;
            var tag = parent.Tag as TreeNodeTag;
            if (tag == null) return null;
            if (tag.NodeType == RuleTreeNodeType.Root) return node;
            return GetTopDirectoryAncestor(parent);
        }

        internal static RuleTreeNodeType NodeType(TreeListNode node)
        {
            if (node == null) return RuleTreeNodeType.Unknown;
            var tag = node.Tag as TreeNodeTag;
            if (tag == null) return RuleTreeNodeType.Unknown;
            return tag.NodeType;
        }

        internal static bool IsDirectory(TreeListNode node)
        {
            return NodeType(node) == RuleTreeNodeType.Directory;
        }

        internal static bool IsRule(TreeListNode node)
        {
            var ruleNodeType = NodeType(node);
            return ruleNodeType == RuleTreeNodeType.Rule || ruleNodeType == RuleTreeNodeType.SuppressedRule;
        }

        /// <summary>
        /// Suppressed rules give null here, although IsRule counts them as rules.
        /// </summary>
        internal static LmiRuleInFile GetExternalRule(TreeListNode node)
        {
            if (node == null || node.Tag == null) return null;
            var tag = node.Tag as TreeNodeTag;
            if (tag == null) return null;
            if (tag.NodeType != RuleTreeNodeType.Rule) return null;
            return StandardAddInServer.Instance.ExternalRules.FindOrAddRule(tag.Name);
        }

        /// <summary>
        /// With allowFiles, a rule node yields its containing folder.
        /// </summary>
        internal static string GetDirectory(TreeListNode node, bool allowFiles = false)
        {
            if (node == null || node.Tag == null) return null;
            var tag = node.Tag as TreeNodeTag;
            if (tag == null) return null;
            if (tag.NodeType == RuleTreeNodeType.Directory) return tag.Name;
            if (allowFiles)
            {
                if (tag.NodeType == RuleTreeNodeType.Rule || tag.NodeType == RuleTreeNodeType.SuppressedRule) return Path.GetDirectoryName(tag.Name);
            }

            return null;
        }
    }
}
