/*
 * Owns one RuleDirectoryWatcher per watched directory path, with paths compared
 * case-insensitively, and gives those watchers the tree and the two delegates they need. Watchers
 * call back into AddToTree, which creates the node through the injected adder, sorts column 0
 * ascending and, when EditOnCreate is set, opens the next new rule for editing. Clear disposes
 * every watcher and empties the map.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using iLogic.MainDialogs;

namespace iLogic.ExternalRules
{
    internal class RuleDirectoryWatchers
    {
        private readonly TreeList treeView;
        private readonly Func<TreeListNode, string, RuleTreeNodeType, bool, TreeListNode> nodeAdder;
        private readonly Action<TreeListNode> nodeEditor;
        private Dictionary<string, RuleDirectoryWatcher> directoryWatchers = new Dictionary<string, RuleDirectoryWatcher>(StringComparer.OrdinalIgnoreCase);

        internal RuleDirectoryWatchers(TreeList treeView, Func<TreeListNode, string, RuleTreeNodeType, bool, TreeListNode> nodeAdder, Action<TreeListNode> nodeEditor)
        {
            this.treeView = treeView;
            this.nodeAdder = nodeAdder;
            this.nodeEditor = nodeEditor;
        }

        internal void Add(string path, TreeListNode pathNode)
        {
            // Adding the same path again, in any letter case, replaces the map entry.
            directoryWatchers[path] = new RuleDirectoryWatcher(path, pathNode, this);
        }

        internal TreeList TreeView => treeView;
        internal Func<TreeListNode, string, RuleTreeNodeType, bool, TreeListNode> NodeAdder => nodeAdder;
        internal Action<TreeListNode> NodeEditor => nodeEditor;

        internal bool EditOnCreate { get; set; }

        internal void AddToTree(TreeListNode parentDirNode, string fullPath, bool isDirectory, bool recursive = false)
        {
            // NodeAdder is the provider delegate invocation here signaling Add to Tree.
            var folderNode = NodeAdder(parentDirNode, fullPath, isDirectory ? RuleTreeNodeType.Directory : RuleTreeNodeType.Rule, recursive);
            TreeView.Columns[0].SortOrder = SortOrder.Ascending;
            // EditOnCreate is a one-shot flag that is cleared before the editor runs, so only the
            // first rule file added afterwards is opened. Adding a directory leaves the flag set.
            if (EditOnCreate && !isDirectory)
            {
                EditOnCreate = false;
                NodeEditor(folderNode);
            }
        }

        internal void Clear()
        {
            foreach (var watcher in directoryWatchers.Values)
            {
                watcher.Dispose();
            }
            directoryWatchers.Clear();
        }
    }
}
