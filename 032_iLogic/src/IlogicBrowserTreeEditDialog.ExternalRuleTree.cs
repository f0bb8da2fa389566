/*
 * Builds the external rules tree from two sources. The configured rule directories are scanned
 * recursively under a standard root, and a saved list of individually added files is grouped by
 * folder under a second root that is created on demand. Every node gets a TreeNodeTag with its
 * type and path, which the menus and queries read. Scanning is capped per configured directory; a
 * directory over the cap is dropped with a warning, and the others are handed to the directory
 * watchers, which call AddExternalNode back when files appear. RefreshExternalRuleTree sets
 * externalTreeLoaded, which the queries check.
 */
namespace iLogic
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Autodesk.iLogic.Common.Utility;
    using Autodesk.iLogic.CommonUI.UI;
    using DevExpress.XtraTreeList.Nodes;
    using iLogic.ExternalRules;
    using iLogic.MainDialogs;
    using iLogic.My.Resources;

    internal partial class IlogicBrowserTreeEditDialog
    {
        #region "TreeViewExternal Tree"
        #region external tree load

        /// <summary>
        /// Watchers for the configured directories; created on the first refresh, then cleared and
        /// reused on each later one.
        /// </summary>
        private RuleDirectoryWatchers directoryWatchers;
        /// <summary>
        /// Root for manually added files. It is null until such a file exists, and reset when the
        /// tree is rebuilt or its last node removed.
        /// </summary>
        private TreeListNode additionalFilesRoot;
        /// <summary>
        /// Set once the tree has been built. While false, the external tab and the queries build it
        /// on demand.
        /// </summary>
        private bool externalTreeLoaded;
        /// <summary>
        /// Limits for one configured directory, counted through FilesystemItemCounter; passing
        /// either one drops that directory from the tree.
        /// </summary>
        private const int MaxFileCount = 12000;
        private const int MaxSubdirectoryCount = 1000;

        /// <summary>
        /// Rebuilds the tree from scratch. The finally block restores the ascending sort and ends
        /// the update even if loading throws.
        /// </summary>
        internal void RefreshExternalRuleTree()
        {
            TreeViewExternal.Nodes.Clear();
            additionalFilesRoot = null;

            if (directoryWatchers is not null)
            {
                directoryWatchers.Clear();
            }
            else
            {
                // The watchers get AddExternalNode to add nodes and SelectAndEditExternalRule to
                // open newly created rules.
                directoryWatchers = new RuleDirectoryWatchers(TreeViewExternal, AddExternalNode, SelectAndEditExternalRule);
            }

            TreeViewExternal.StateImageList = m_treeImageList;

            TreeListNode standardRoot = AddExternalRulesRoot(RuleTreeNodeType.Root, Titles.ExternalRulesStandardDirectories, Titles.ExternalRulesStandardDirectoriesTooltip);
            treeListExternalColumn1.SortOrder = SortOrder.Ascending;
            treeListExternalColumn1.OptionsColumn.AllowSort = true;

            TreeViewExternal.BeginUpdate();
            try
            {
                // Directories load before the list, so files under configured directories are
                // already shown and are skipped by LoadAdditionalExternalRulesFromList.
                LoadExternalRulesFromDirectories(standardRoot);
                LoadAdditionalExternalRulesFromList();
            }
            finally
            {
                TreeViewExternal.Columns[0].SortOrder = SortOrder.Ascending;
                TreeViewExternal.EndUpdate();
            }

            standardRoot.Expand();
            additionalFilesRoot?.Expand();
            TreeViewExternal.ClearAutomaticSelection();
            externalTreeLoaded = true;
        }

        /// <summary>
        /// Creates the manually added root on first use. It is appended after the standard root,
        /// and the custom sort keeps top-level nodes in that order.
        /// </summary>
        private TreeListNode AdditionalFilesRoot
        {
            get
            {
                if (additionalFilesRoot is null)
                {
                    additionalFilesRoot = AddExternalRulesRoot(RuleTreeNodeType.AdditionalFilesRoot, Titles.ExternalRulesManuallyAdded, Titles.ExternalRulesManuallyAddedTooltip);
                }
                return additionalFilesRoot;
            }
        }

        /// <summary>
        /// Both roots use the Root icon; only the tag type tells them apart.
        /// </summary>
        private TreeListNode AddExternalRulesRoot(RuleTreeNodeType nodeType, string name, string tooltip)
        {
            TreeListNode rootNode = TreeViewExternal.AppendNode(new[] { name }, null);
            rootNode.StateImageIndex = m_iconIndices[RuleTreeNodeType.Root];

            var nodeTag = new TreeNodeTag(nodeType);
            if (!string.IsNullOrEmpty(tooltip))
            {
                nodeTag.ToolTip = tooltip;
            }
            rootNode.Tag = nodeTag;
            return rootNode;
        }

        /// <summary>
        /// Files that no longer exist are removed from the saved list after the loop, since the
        /// list cannot change while it is being enumerated. The options are saved only if something
        /// was removed. Files under a configured directory are skipped because the directory scan
        /// already shows them.
        /// </summary>
        private void LoadAdditionalExternalRulesFromList()
        {
            List<string> ruleFilenames = StandardAddInServer.Instance.ShareableOptionsManager.Options.ExternalRuleFilenames;
            if (ruleFilenames.Count == 0)
            {
                return;
            }

            var missingFiles = new List<string>();
            foreach (string fileName in ruleFilenames)
            {
                if (!File.Exists(fileName))
                {
                    missingFiles.Add(fileName);
                }
                else if (!ExternalRuleTree.FileIsUnderExternalRuleDirectories(fileName))
                {
                    TreeListNode rootNode = AdditionalFilesRoot;
                    AddAdditionalRuleWithDirectory(rootNode, fileName, false);
                }
            }

            foreach (string fileName in missingFiles)
            {
                ruleFilenames.Remove(fileName);
            }

            if (missingFiles.Count > 0)
            {
                StandardAddInServer.Instance.ShareableOptionsManager.Save();
            }
        }

        /// <summary>
        /// Missing or hidden directories are reported unless the application runs silently. The
        /// rest pass through PathUtilities.RemoveSubdirectories before being loaded.
        /// </summary>
        private void LoadExternalRulesFromDirectories(TreeListNode parentNode)
        {
            List<string> configuredDirectories = StandardAddInServer.Instance.ShareableOptionsManager.Options.ExternalRuleDirectories;
            var existingDirectories = new List<string>();
            foreach (string directory in configuredDirectories)
            {
                if (Directory.Exists(directory) && !FileUtility.IsHidden(directory))
                {
                    existingDirectories.Add(directory);
                }
                else if (!StandardAddInServer.Instance.Application.SilentOperation)
                {
                    OurMessageBox.Show(string.Format(CultureInfo.CurrentCulture, StringsA1.ExternalRuleDirectoryDoesNotExist, directory),
                        Titles.iLogic, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            foreach (string directory in PathUtilities.RemoveSubdirectories(existingDirectories))
            {
                // Each configured directory gets its own counter, so the limits apply per
                // directory rather than in total.
                FilesystemItemCounter counter = CreateFilesystemItemCounter();
                TreeListNode directoryNode = AddDirectoryToExternalRuleTree(parentNode, directory, counter, false);
                // Over the limit, the partly built node is removed and the directory is not
                // watched.
                if (counter.IsOverTheLimit)
                {
                    directoryNode.Remove();
                    OurMessageBox.Show(string.Format(CultureInfo.CurrentCulture, StringsA1.ExternalRuleDirectoryHasTooManyFiles, directory, MaxFileCount, MaxSubdirectoryCount),
                        Titles.iLogic, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    directoryWatchers.Add(directory, directoryNode);
                }
            }
        }

        private FilesystemItemCounter CreateFilesystemItemCounter()
        {
            return new FilesystemItemCounter(MaxFileCount, MaxSubdirectoryCount);
        }

        /// <summary>
        /// Adds a node for the directory, then its subfolders and files in file-name order,
        /// skipping hidden ones. With checkExists, used when nodes are added through
        /// AddExternalNode, entries already found under parentNode are skipped, and OnRuleAdded is
        /// raised for each new file with its top configured directory. Returns the directory node
        /// even if the counter stopped early.
        /// </summary>
        private TreeListNode AddDirectoryToExternalRuleTree(TreeListNode parentNode, string directoryPath, FilesystemItemCounter counter, bool checkExists)
        {
            TreeListNode directoryNode = AddExternalRuleDirectoryNode(parentNode, directoryPath);
            IEnumerable<string> subdirectories = DirectoryScanner.GetSubdirectories(directoryPath).OrderBy(path => Path.GetFileName(path));
            IEnumerable<string> files = DirectoryScanner.GetFiles(directoryPath).OrderBy(path => Path.GetFileName(path));

            string topDirectory = null;
            if (checkExists)
            {
                TreeListNode topDirectoryNode = ExternalRuleTree.GetTopDirectoryAncestor(parentNode);
                if (topDirectoryNode is not null)
                {
                    topDirectory = ExternalRuleTree.GetDirectory(topDirectoryNode, false);
                }
            }

            foreach (string subdirectory in subdirectories)
            {
                if (FileUtility.IsHidden(subdirectory))
                {
                    continue;
                }

                if (!checkExists || ExternalRuleTree.FindDirectChild(parentNode, subdirectory, RuleTreeNodeType.Directory) is null)
                {
                    AddDirectoryToExternalRuleTree(directoryNode, subdirectory, counter, checkExists);
                    // The counter is checked after every addition and shared by all levels, so
                    // each level's loop stops soon after the limit is passed.
                    counter.AddDirectory();
                    if (counter.IsOverTheLimit)
                    {
                        break;
                    }
                }
            }

            foreach (string file in files)
            {
                if (FileUtility.IsHidden(file))
                {
                    continue;
                }

                if (!checkExists || ExternalRuleTree.FindDirectChild(parentNode, file, RuleTreeNodeType.Rule) is null)
                {
                    AddExternalRuleNode(directoryNode, file);
                    if (checkExists)
                    {
                        ExternalRuleFilesEvents.OnRuleAdded(file, topDirectory);
                    }
                    counter.AddFile();
                    if (counter.IsOverTheLimit)
                    {
                        break;
                    }
                }
            }

            return directoryNode;
        }

        /// <summary>
        /// Callback for the directory watchers. Returns the new or existing node, or null for other
        /// node types, and keeps the tree sorted around the change. A recursive directory is
        /// scanned with a fresh counter; a recursive rule that is already present returns the
        /// existing node.
        /// </summary>
        internal TreeListNode AddExternalNode(TreeListNode parentNode, string path, RuleTreeNodeType nodeType, bool recursive)
        {
            TreeViewExternal.BeginSort();
            try
            {
                if (nodeType == RuleTreeNodeType.Directory)
                {
                    if (recursive)
                    {
                        return AddDirectoryToExternalRuleTree(parentNode, path, CreateFilesystemItemCounter(), true);
                    }
                    return AddExternalRuleDirectoryNode(parentNode, path);
                }

                if (nodeType == RuleTreeNodeType.Rule)
                {
                    if (recursive)
                    {
                        TreeListNode existingNode = ExternalRuleTree.FindDirectChild(parentNode, path, RuleTreeNodeType.Rule);
                        if (existingNode is not null)
                        {
                            return existingNode;
                        }
                    }
                    return AddExternalRuleNode(parentNode, path);
                }

                return null;
            }
            finally
            {
                TreeViewExternal.EndSort();
            }
        }

        /// <summary>
        /// The folder icon is chosen from the node's Expanded state; AfterExpand and AfterCollapse
        /// switch it later.
        /// </summary>
        private TreeListNode AddExternalRuleDirectoryNode(TreeListNode parentNode, string directoryPath)
        {
            TreeListNode directoryNode = parentNode.TreeList.AppendNode(new[] { ExternalRuleTree.GetFolderNodeName(directoryPath) }, parentNode);
            directoryNode.Tag = new TreeNodeTag(RuleTreeNodeType.Directory, directoryPath, directoryPath);
            int imageIndex = directoryNode.Expanded ? m_iconIndices[RuleTreeNodeType.Directory] : m_iconIndices[RuleTreeNodeType.CloseFolder];
            directoryNode.StateImageIndex = imageIndex;
            return directoryNode;
        }

        private TreeListNode AddExternalRuleNode(TreeListNode parentNode, string fileName)
        {
            TreeListNode ruleNode = parentNode.TreeList.AppendNode(new[] { ExternalRuleTree.GetNodeName(fileName) }, parentNode);
            ruleNode.Tag = new TreeNodeTag(RuleTreeNodeType.Rule, fileName);
            ruleNode.StateImageIndex = GetExternalRuleImageIndex(fileName);
            return ruleNode;
        }

        /// <summary>
        /// Uses the file's own icon when TreeUtil can add one (a non-negative index); otherwise the
        /// generic rule icon.
        /// </summary>
        private int GetExternalRuleImageIndex(string fileName)
        {
            int imageIndex = TreeUtil.AddTreeImageFromAnyFile(fileName, m_treeImageList);
            if (imageIndex < 0)
            {
                imageIndex = m_iconIndices[RuleTreeNodeType.Rule];
            }
            return imageIndex;
        }

        /// <summary>
        /// Returns null for an empty path, so the caller falls back to the root.
        /// </summary>
        private TreeListNode FindOrAddDirectoryNode(TreeListNode root, string directoryPath)
        {
            if (string.IsNullOrEmpty(directoryPath))
            {
                return null;
            }

            TreeListNode directoryNode = ExternalRuleTree.FindItem(root, directoryPath, RuleTreeNodeType.Directory);
            if (directoryNode is not null)
            {
                return directoryNode;
            }

            return AddExternalRuleDirectoryNode(root, directoryPath);
        }

        /// <summary>
        /// Manually added files are grouped by their parent folder, one directory node per folder
        /// added directly under the root.
        /// </summary>
        private TreeListNode AddAdditionalRuleWithDirectory(TreeListNode rootNode, string filePath, bool doExpand)
        {
            TreeListNode directoryNode = FindOrAddDirectoryNode(rootNode, Path.GetDirectoryName(filePath)) ?? rootNode;
            TreeListNode ruleNode = AddExternalRuleNode(directoryNode, filePath);
            if (doExpand)
            {
                // The root is expanded only when this folder is its only child, and the folder is
                // always expanded so the new rule shows.
                if (directoryNode != rootNode && rootNode.Nodes.Count == 1)
                {
                    rootNode.Expand();
                }
                directoryNode.Expand();
            }
            return ruleNode;
        }

        #endregion
        #endregion
    }
}
