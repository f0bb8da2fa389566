/*
 * Carries out the actions of the rule menus and shortcuts: copy and paste between document and
 * external rules, run, regenerate, edit, suppress, delete, rule options and conversion of
 * codeblocks rules to text. Handlers read the state set at menu opening or the tree's current
 * selection, and most clear m_curRuleNode and the selection when done. Document changes run in a
 * conditional transaction that is aborted and rethrown on failure. m_modifyingRule marks the
 * dialog's own changes so its RuleDeleted and RuleSuppressed handlers skip them. Copying puts a
 * document rule on the clipboard as JSON, and an external rule as a file drop list.
 */
namespace iLogic
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;
    using Autodesk.iLogic.Common.Utility;
    using Autodesk.iLogic.CommonUI.UI;
    using Autodesk.iLogic.Core.InventorEvents;
    using DevExpress.XtraTreeList.Nodes;
    using iLogic.ExternalRules;
    using iLogic.My.Resources;
    using iLogic.RuleStorage;
    using Newtonsoft.Json;
    /// #Event_InternalTreeMenu

    internal partial class IlogicBrowserTreeEditDialog
    {
        #region "TreeViewInternal Tree"

        #region "Context Menu Stuff"

        /// <summary>
        /// Used by the key handlers, which run without a menu opening, to fill the same state the
        /// menu would.
        /// </summary>
        private void GetAndStoreSelectedInternalRule()
        {
            m_curTreeNode = TreeViewInternal.SelectedNode;
            m_curRuleNode = GetSelectedRule();
        }
        #endregion

        #region "Menu Event Handlers"

        #region Node/Rule Methods

        /// <summary>
        /// Updates the icon of the rule's node if the document rules tree shows it.
        /// </summary>
        internal void RuleNodeSetSuppressed(ILmiRule rule, bool suppressed)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode? node = FindRuleNode(rule);
            if (node is not null)
            {
                RuleTreeNodeSetSuppressed(node, suppressed);
            }
        }

        #endregion

        #region Local Menu Actions

        private void CopyRule_Click(object sender, EventArgs e)
        {
            // The sender is the tree for keyboard copies and a menu item otherwise; GetSenderTree
            // resolves both.
            var tree = GetSenderTree(sender);
            if (tree == TreeViewInternal)
            {
                if (m_curRuleNode is not null && m_curRuleNode.IsValid())
                {
                    // Store data for copying to clipboard, naming to be resolved when pasting.
                    string clipboardText = JsonConvert.SerializeObject(new RuleStorage.RuleForClipboard(m_curRuleNode));
                    Clipboard.SetText(clipboardText);

                    WriteCopyPasteADPWaypoint(isCopy: true, isInternalTree: true);
                }
            }
            else if (tree == TreeViewExternal)
            {
                if (m_curTreeNode is not null && ExternalRuleTree.IsRule(m_curTreeNode))
                {
                    string path = TreeNodeTag.GetName(m_curTreeNode.Tag);
                    if (!string.IsNullOrEmpty(path))
                    {
                        // The file goes on the clipboard as a standard file drop list.
                        Clipboard.SetFileDropList(new StringCollection { path });
                    }

                    WriteCopyPasteADPWaypoint(isCopy: true, isInternalTree: false);
                }
            }
        }

        /// <summary>
        /// Text is tried first: a valid serialized rule is added to the document under a copy name,
        /// or written as a new file into the target directory. Otherwise a file drop list is used,
        /// and each usable rule file is imported into the document or copied into the directory.
        /// Clipboard text that is not a rule ends the paste without looking at file drops.
        /// </summary>
        private void PasteRule_Click(object sender, EventArgs e)
        {
            var tree = GetSenderTree(sender);
            // The document tree pastes only when adding rules is allowed; the external tree
            // instead needs a writable target directory.
            if (tree == TreeViewInternal && !AddRuleIsAllowed())
            {
                return;
            }

            RuleStorage.RuleForClipboard? rfc = null;
            if (Clipboard.ContainsText())
            {
                rfc = TryDeserializeRuleForClipboard(Clipboard.GetText());
                if (rfc is not null && rfc.IsValid())
                {
                    if (tree == TreeViewInternal)
                    {
                        PasteInternalRuleToCurrentDocument(rfc);
                        WriteCopyPasteADPWaypoint(isCopy: false, isInternalTree: true);
                    }
                    else if (tree == TreeViewExternal)
                    {
                        if (m_curTreeNode is not null)
                        {
                            // An empty directory result, for a root node, ignores the paste.
                            string destDir = ExternalRuleTree.GetDirectory(m_curTreeNode, true);
                            if (!string.IsNullOrEmpty(destDir))
                            {
                                if (!TestWritableDirectory(destDir))
                                {
                                    return;
                                }

                                PasteInternalRuleToDirectory(rfc, destDir);
                                WriteCopyPasteADPWaypoint(isCopy: false, isInternalTree: false);
                            }
                        }
                    }
                }
            }
            else if (Clipboard.ContainsFileDropList())
            {
                StringCollection files = Clipboard.GetFileDropList();
                if (tree == TreeViewInternal)
                {
                    foreach (string path in files)
                    {
                        if (SourceFilePathIsGood(path))
                        {
                            // A rule file is loaded and pasted the same way as a copied rule, so
                            // it also gets a copy name.
                            var lmiRule = new LmiRuleInFile(path);
                            rfc = new RuleForClipboard(lmiRule);
                            PasteInternalRuleToCurrentDocument(rfc);
                            WriteCopyPasteADPWaypoint(isCopy: false, isInternalTree: true);
                        }
                    }
                }
                else if (tree == TreeViewExternal)
                {
                    if (m_curTreeNode is not null)
                    {
                        string destDir = ExternalRuleTree.GetDirectory(m_curTreeNode, true);
                        if (!string.IsNullOrEmpty(destDir))
                        {
                            if (!TestWritableDirectory(destDir))
                            {
                                return;
                            }

                            // If we are keeping list of manually added external rule paths,
                            // we need to update it after paste:
                            bool keepManualList = !ExternalRuleTree.FileIsUnderExternalRuleDirectories(destDir);

                            foreach (string path in files)
                            {
                                if (SourceFilePathIsGood(path))
                                {
                                    // The copy keeps the source file name, made unique by
                                    // ExternalRulePathForNewCopy.
                                    string destFilePath = Path.Combine(destDir, Path.GetFileName(path));
                                    destFilePath = ExternalRulePathForNewCopy(destFilePath);
                                    File.Copy(path, destFilePath);

                                    if (keepManualList)
                                    {
                                        AddAdditionalExternalRule(destFilePath);
                                    }

                                    WriteCopyPasteADPWaypoint(isCopy: false, isInternalTree: false);
                                }
                            }
                            EnsureCurrentRuleFolderIsExpanded();
                        }
                    }
                }
            }
        }

        // Renaming based on the copy name rules from RuleNaming.NameForCopy
        private void PasteInternalRuleToCurrentDocument(RuleForClipboard rfc)
        {
            // The copy name comes from RuleNaming on the document's current rules. The rule is
            // added without running it, then the browser is refreshed.
            var rn = new RuleStorage.RuleNaming(new RuleStorage.DocumentRuleList(m_doc));
            string newName = rn.NameForCopy(rfc.Name);
            DocumentRuleListUtil.AddRuleWithoutRunning(m_doc, newName, rfc.RawText, rfc.CodeblocksData, rfc.RuleOptions, true);

            iLogicRuleBrowserNotify.Refresh();
        }

        /// <summary>
        /// The file name is the rule name with invalid characters replaced, plus the default
        /// extension, made unique if needed. The copy is written unsuppressed and gets rfc.Text,
        /// whereas a document paste uses RawText and CodeblocksData.
        /// </summary>
        private void PasteInternalRuleToDirectory(RuleForClipboard rfc, string destDir)
        {
            string file = Autodesk.iLogic.Core.RuleProcessing.RuleNameToFilename.ReplaceInvalidChars(rfc.Name);

            string destFilePath = Path.Combine(destDir, file + DefaultFileExtension);
            destFilePath = ExternalRulePathForNewCopy(destFilePath);

            // Create the file, so that the new rule can be saved to it:
            File.WriteAllText(destFilePath, string.Empty);

            var newRule = new LmiRuleInFile(destFilePath);
            RuleOptions ruleOpts = new RuleOptions(rfc.RuleOptions);
            ruleOpts.IsSuppressed = false;
            newRule.RuleText = rfc.Text;
            newRule.RuleOptions = ruleOpts;
            newRule.SaveToFile();

            // Outside the configured directories, the new file joins the manually added list.
            if (!ExternalRuleTree.FileIsUnderExternalRuleDirectories(destDir))
            {
                AddAdditionalExternalRule(destFilePath);
            }

            EnsureCurrentRuleFolderIsExpanded();
        }

        /// <summary>
        /// Only a directory target is expanded; pasting onto a rule node leaves the tree as it is.
        /// </summary>
        private void EnsureCurrentRuleFolderIsExpanded()
        {
            if (ExternalRuleTree.IsDirectory(m_curTreeNode))
            {
                m_curTreeNode.Expand();
            }
        }

        /// <summary>
        /// Writes a copy or paste waypoint, tagged with the tree, only when the application reports
        /// IsCIPEnabled.
        /// </summary>
        private void WriteCopyPasteADPWaypoint(bool isCopy, bool isInternalTree)
        {
            if (m_app.IsCIPEnabled)
            {
                var cip = new Utility.CIPWaypoint();
                cip.Type = isCopy ? "WILogicCopy" : "WILogicPaste";
                cip.AddAttribute("AILogicRulesTab", isInternalTree ? "Internal" : "External");

                m_app.WriteCIPWaypoint(cip.ToXml());
            }
        }

        /// <summary>
        /// Returns the path unchanged if no equivalent file exists. Otherwise it inserts "_" plus
        /// GenerateCopySuffix(i) before the extension for i = 1, 2, … until a free path is found.
        /// Example: C:\R\a.vb exists, so C:\R\a_X.vb is tried next, where X is
        /// GenerateCopySuffix(1).
        /// </summary>
        private static string ExternalRulePathForNewCopy(string filePath)
        {
            string ext = Path.GetExtension(filePath);
            if (!ExternalRuleFinder.AnyEquivalentPathExists(filePath))
            {
                return filePath;
            }

            string fna = Path.ChangeExtension(filePath, null);

            for (int i = 1; i < int.MaxValue; ++i)
            {
                string newPath = fna + "_" + RuleNaming.GenerateCopySuffix(i) + ext;
                if (!ExternalRuleFinder.AnyEquivalentPathExists(newPath))
                {
                    return newPath;
                }
            }

            // We really should never end up here, because of the loop above.
            string onlyFna = Path.GetFileNameWithoutExtension(filePath);
            return Path.Combine(Path.GetDirectoryName(filePath), $"{onlyFna}_{Guid.NewGuid()}{ext}");
        }

        /// <summary>
        /// Shows a warning with the folder path and returns false when the folder cannot be
        /// written.
        /// </summary>
        private static bool TestWritableDirectory(string destDir)
        {
            if (!FileUtility.HaveWriteAccessToFolder(destDir))
            {
                MessageUtil.ShowWarningMessage(destDir + "\n" + ExceptionMsgs.NoWritePermissionOnFolder, StringsA1.CopyCommand);
                return false;
            }
            return true;
        }

        /// <summary>
        /// A path is usable when it is non-empty, IsValidRuleName accepts it and the file exists.
        /// </summary>
        private static bool SourceFilePathIsGood(string filePath)
        {
            return !string.IsNullOrEmpty(filePath)
                    && Autodesk.iLogic.Core.EventsFireRules.Model.RuleFilenameUtil.IsValidRuleName(filePath)
                    && File.Exists(filePath);
        }

        /// <summary>
        /// Runs the add-in's AddRule command, the same button whose enabled state AddRuleIsAllowed
        /// reads.
        /// </summary>
        private void AddRule_Click(object sender, EventArgs e)
        {
            ((Inventor.ButtonDefinition)m_ourAddin.GetCommandButton("AddRule").ButtonDefinition).Execute();
        }

        // The sender is either the tree itself (keyboard) or a context menu item.
        private static DevExpress.XtraTreeList.TreeList GetSenderTree(object sender)
        {
            DevExpress.XtraTreeList.TreeList? tree = sender as DevExpress.XtraTreeList.TreeList;
            if (tree is not null)
            {
                return tree;
            }
            ToolStripMenuItem? item = sender as ToolStripMenuItem;
            if (item is not null)
            {
                // For a menu item, SourceControl of its strip is the tree the menu opened on. An
                // item whose owner is not a ContextMenuStrip, such as a submenu item, yields null.
                return (item.Owner as ContextMenuStrip)?.SourceControl as DevExpress.XtraTreeList.TreeList;
            }
            return null;
        }

        private void RunAll_Click(object sender, EventArgs e)
        {
            UtilitiesExec.RunAllRules(m_doc, m_ourAddin);
        }

        private void RegenAll_Click(object sender, EventArgs e)
        {
            UtilitiesExec.RegenAllRules(m_doc, m_ourAddin);
        }

        /// <summary>
        /// Runs the selected rules in the order of the tree.
        /// </summary>
        private void RunRule_Click(object sender, EventArgs e)
        {
            // On the external tree m_curRuleNode is null, so the file of m_curTreeNode is run
            // instead.
            if (m_curRuleNode is null && m_curControl == TreeViewExternal)
            {
                RunExternalRule(m_curTreeNode);
            }
            else
            {
                // Keys are the nodes' positions in the tree, so the sorted map runs rules top to
                // bottom whatever order they were selected in. Example: selecting the rules at
                // indices 3 and 1 runs 1, then 3.
                SortedDictionary<int, TreeListNode> map = new SortedDictionary<int, TreeListNode>();
                foreach (TreeListNode node in TreeViewInternal.Selection)
                {
                    map.Add(TreeViewInternal.GetNodeIndex(node), node);
                }

                iLogic.RuleProcessing.ManualRuleRunner ruleRunner = new iLogic.RuleProcessing.ManualRuleRunner(m_doc);
                foreach (KeyValuePair<int, TreeListNode> pair in map)
                {
                    ruleRunner.RunRule(pair.Value.Tag as ILmiRule);
                }
                m_curRuleNode = null;
            }
        }

        /// <summary>
        /// Regenerates the selected rules in the order of the tree.
        /// </summary>
        private void RegenRule_Click(object sender, EventArgs e)
        {
            // On the external tree, regenerate also just runs the rule file.
            if (m_curRuleNode is null && m_curControl == TreeViewExternal)
            {
                RunExternalRule(m_curTreeNode);
                return;
            }

            SortedDictionary<int, TreeListNode> map = new SortedDictionary<int, TreeListNode>();
            foreach (TreeListNode node in TreeViewInternal.Selection)
            {
                map.Add(TreeViewInternal.GetNodeIndex(node), node);
            }

            foreach (KeyValuePair<int, TreeListNode> pair in map)
            {
                ILmiRule rule = pair.Value.Tag as ILmiRule;
                // RuleRunManually holds the rule only while RuleEval runs; finally resets it even
                // if evaluation throws.
                iLogic.Security.ApprovalDialogController.RuleRunManually = rule;

                try
                {
                    new RuleEditAndRun(m_doc).RuleEval(rule);
                }
                finally
                {
                    iLogic.Security.ApprovalDialogController.RuleRunManually = null;
                }
            }

            m_ourAddin.iLogicCentral.ClearErrorDisabling();
            m_curRuleNode = null;
        }

        /// <summary>
        /// Edit from the menu behaves exactly like double-clicking in the same tree.
        /// </summary>
        private void EditRule_Click(object sender, EventArgs e)
        {
            if (m_curControl == TreeViewInternal)
            {
                TreeView1_DoubleClick(sender, e);
            }
            else if (m_curControl == TreeViewExternal)
            {
                TreeViewExternal_DoubleClick(sender, e);
            }
        }

        private void SuppressRule_Click(object sender, EventArgs e)
        {
            UpdateSuppression(suppress: true);
        }

        private void UnsuppressRule_Click(object sender, EventArgs e)
        {
            UpdateSuppression(suppress: false);
        }

        /// <summary>
        /// Sets the suppression of each valid selected rule in one transaction that is named with
        /// the SuppressRule caption in both directions. Document rules are announced through
        /// RuleSuppressNotify, and each node icon is updated.
        /// </summary>
        private void UpdateSuppression(bool suppress)
        {
            List<DevExpress.XtraTreeList.Nodes.TreeListNode> selectedNodes = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>(TreeViewInternal.Selection);

            var transaction = new Utility.ConditionalTransactionWithIdInform(m_app, m_doc, StringsA1.SuppressRule, (TreeViewInternal.Selection.Count > 0));
            transaction.EnsureStarted();
            try
            {
                // Iterate over the copy.
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in selectedNodes)
                {
                    try
                    {
                        // Set around each change so the RuleSuppressed notification raised by it
                        // is skipped by this dialog's handler.
                        m_modifyingRule = true;

                        var ruleInDoc = node.Tag as RuleStorage.RuleInDocument;
                        var rule = node.Tag as ILmiRule;
                        if (rule is null || !rule.IsValid())
                        {
                            continue;
                        }

                        rule.Suppressed = suppress;
                        if (ruleInDoc is not null)
                        {
                            IlogicBrowserNodeOperations.RuleSuppressNotify(ruleInDoc.Document, node.GetDisplayText(0), suppress);
                        }
                        RuleTreeNodeSetSuppressed(node, suppress);
                    }
                    finally
                    {
                        m_modifyingRule = false;
                    }
                }
            }
            catch
            {
                transaction.Abort();
                throw;
            }
            transaction.End();

            m_curRuleNode = null;
            TreeViewInternal.ClearSelection();
            TreeViewInternal.FocusedNode = null;
        }

        /// <summary>
        /// Deletes the selected rules from the document.
        /// </summary>
        private void DelRule_Click(object sender, EventArgs e)
        {
            // res stays None, so nothing is deleted, when a single selected node is not a valid
            // document rule.
            DialogResult res = DialogResult.None;
            var selectedNodes = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>(TreeViewInternal.Selection);

            using (new CommonTreeListClearSelectionOnLostFocusDisabler(TreeViewInternal))
            {
                // One node is confirmed by rule name, using m_curRuleNode; several nodes are
                // confirmed with their count.
                if (selectedNodes.Count == 1)
                {
                    var ruleInDoc = m_curRuleNode as RuleInDocument;
                    // Ask only when the rule exists in the document.
                    if (ruleInDoc is not null && ruleInDoc.IsValid())
                    {
                        res = OurMessageBox.Show(string.Format(CultureInfo.CurrentCulture, StringsA1.OKToDeleteRule, m_curRuleNode.Name), Titles.iLogic,
                                                MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    }
                }
                else
                {
                    res = OurMessageBox.Show(string.Format(CultureInfo.CurrentCulture, StringsA1.OKToDeleteRules, selectedNodes.Count), Titles.iLogic,
                                                MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                }
            }

            if (res == DialogResult.OK)
            {
                // Collect the rules first, because the nodes are deleted while iterating.
                var ruleInDocs = new List<RuleInDocument>();
                foreach (var node in selectedNodes)
                {
                    if (node.Tag is RuleInDocument ruleInDocument)
                    {
                        ruleInDocs.Add(ruleInDocument);
                    }
                }

                // Listeners are told before the transaction starts, and only about the document
                // rules collected above.
                IlogicBrowserNodeOperations.RaiseBeforeDeleteRules(m_doc, ruleInDocs);

                var transaction = new Utility.ConditionalTransactionWithIdInform(m_app, m_doc, StringsA1.iLogicDeleteRules, (selectedNodes.Count > 0));
                transaction.EnsureStarted();
                try
                {
                    // Iterate over the copy and delete rows on the way.
                    foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in selectedNodes)
                    {
                        // Skips nodes that are not document rules.
                        if (node.Tag is not RuleInDocument ruleInDoc)
                        {
                            continue;
                        }

                        try
                        {
                            m_modifyingRule = true;

                            DocumentRuleListUtil.DeleteRule(ruleInDoc, m_doc, true);
                        }
                        finally
                        {
                            m_modifyingRule = false;
                        }

                        // Each node is removed right after its rule, inside the same transaction.
                        TreeViewInternal.DeleteNode(node);
                    }
                }
                catch
                {
                    transaction.Abort();
                    throw;
                }
                // The id is read before End and used afterwards to announce the delete.
                int transactionId = transaction.Id;
                transaction.End();

                RuleTransactionEvents.OnRuleTransaction(transactionId, RuleCommand.kDelete);
                m_curRuleNode = null;
            }
        }

        /// <summary>
        /// Reacts on rule deleted signal - in case the operation is done "outside" the iLogic Browser.
        /// </summary>
        private void IlogicBrowserNodeOperations_RuleDeleted(object sender, RuleDeletedEventArgs e)
        {
            // We raised this signal, we don't need to react to it.
            if (m_modifyingRule)
            {
                return;
            }

            if (TreeViewInternal.InvokeRequired)
            {
                // We've been called from another thread, we're not going to delete the nodes.
                return;
            }

            // Looks the node up by rule name among the document node's children.
            var node = FindRuleNode(e.RuleName);
            if (node is not null)
            {
                TreeViewInternal.DeleteNode(node);
            }
        }

        /// <summary>
        /// Reacts on rule suppressed signal - in case the operation is done "outside" the iLogic Browser.
        /// </summary>
        private void IlogicBrowserNodeOperations_RuleSuppressed(object sender, RuleSuppressedEventArgs e)
        {
            // We raised this signal, we don't need to react to it.
            if (m_modifyingRule)
            {
                return;
            }

            if (TreeViewInternal.InvokeRequired)
            {
                // We've been called from another thread, we're not going to affect the nodes.
                return;
            }

            var node = FindRuleNode(e.RuleName);
            if (node is not null)
            {
                RuleTreeNodeSetSuppressed(node, e.Suppressed);
            }
        }

        #endregion

        #region Rule options

        private void SilentOperationOn_Click(object sender, EventArgs e)
        {
            SetSilentOperation(true);
        }

        private void SilentOperationOff_Click(object sender, EventArgs e)
        {
            SetSilentOperation(false);
        }

        /// <summary>
        /// Silent operation is stored inverted, as NoisyOperation. The options object is read,
        /// changed and assigned back to the rule.
        /// </summary>
        private void SetSilentOperation(bool bSilentOperation)
        {
            var transaction = new Utility.ConditionalTransactionWithIdInform(m_app, m_doc, StringsA1.SilentOperation, (TreeViewInternal.Selection.Count > 0));
            transaction.EnsureStarted();
            try
            {
                foreach (TreeListNode node in TreeViewInternal.Selection)
                {
                    if (node.Tag is ILmiRule rule && rule.IsValid())
                    {
                        RuleOptions options = rule.RuleOptions;
                        options.NoisyOperation = !bSilentOperation;
                        rule.RuleOptions = options;
                    }
                }
            }
            catch
            {
                transaction.Abort();
                throw;
            }
            transaction.End();

            m_curRuleNode = null;
            TreeViewInternal.ClearSelection();
            TreeViewInternal.FocusedNode = null;
        }

        private void DontRunAutomaticallyOn_Click(object sender, EventArgs e)
        {
            SetDontRunAutomatically(true);
        }

        private void DontRunAutomaticallyOff_Click(object sender, EventArgs e)
        {
            SetDontRunAutomatically(false);
        }

        /// <summary>
        /// Same read-change-assign pattern for DoNotFireOnParamChange on every valid selected rule.
        /// </summary>
        private void SetDontRunAutomatically(bool bDontRunAutomatically)
        {
            var transaction = new Utility.ConditionalTransactionWithIdInform(m_app, m_doc, StringsA1.DontRunAutomatically, (TreeViewInternal.Selection.Count > 0));
            transaction.EnsureStarted();
            try
            {
                foreach (TreeListNode node in TreeViewInternal.Selection)
                {
                    if (node.Tag is ILmiRule rule && rule.IsValid())
                    {
                        RuleOptions options = rule.RuleOptions;
                        options.DoNotFireOnParamChange = bDontRunAutomatically;
                        rule.RuleOptions = options;
                    }
                }
            }
            catch
            {
                transaction.Abort();
                throw;
            }
            transaction.End();

            m_curRuleNode = null;
            TreeViewInternal.ClearSelection();
            TreeViewInternal.FocusedNode = null;
        }

        private void FireRulesImmediatelyOn_Click(object sender, EventArgs e)
        {
            SetFireRulesImmediately(true);
        }

        private void FireRulesImmediatelyOff_Click(object sender, EventArgs e)
        {
            SetFireRulesImmediately(false);
        }

        /// <summary>
        /// Same read-change-assign pattern for FireOthersImmediately on every valid selected rule.
        /// </summary>
        private void SetFireRulesImmediately(bool bFireRulesImmediately)
        {
            var transaction = new Utility.ConditionalTransactionWithIdInform(m_app, m_doc, StringsA1.FireRulesImmediately, (TreeViewInternal.Selection.Count > 0));
            transaction.EnsureStarted();
            try
            {
                foreach (TreeListNode node in TreeViewInternal.Selection)
                {
                    if (node.Tag is ILmiRule rule && rule.IsValid())
                    {
                        RuleOptions options = rule.RuleOptions;
                        options.FireOthersImmediately = bFireRulesImmediately;
                        rule.RuleOptions = options;
                    }
                }
            }
            catch
            {
                transaction.Abort();
                throw;
            }
            transaction.End();

            m_curRuleNode = null;
            TreeViewInternal.ClearSelection();
            TreeViewInternal.FocusedNode = null;
        }

        /// <summary>
        /// Collects the valid codeblocks rules in the selection and converts them in one call.
        /// Nothing happens if none qualify. The tree is rebuilt afterwards so the new rule kinds
        /// show.
        /// </summary>
        private void ConvertToTextRule_Click(object sender, EventArgs e)
        {
            var codeblocksRules = new List<ILmiRule>();
            foreach (TreeListNode node in TreeViewInternal.Selection)
            {
                if (node.Tag is ILmiRule rule && rule.IsValid() && rule.IsCodeblocks)
                {
                    codeblocksRules.Add(rule);
                }
            }

            if (codeblocksRules.Count == 0)
            {
                return;
            }

            Autodesk.iLogic.Codeblocks.RuleEditor.RuleConverter.ConvertToText(codeblocksRules, m_app, m_doc);

            m_curRuleNode = null;
            TreeViewInternal.ClearSelection();
            TreeViewInternal.FocusedNode = null;
            RefreshTree();
        }

        #endregion
        #endregion
        #endregion
    }
}
