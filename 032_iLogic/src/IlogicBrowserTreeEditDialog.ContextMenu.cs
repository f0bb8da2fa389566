/*
 * Builds the right-click menu that the document rules, external rules and named geometry trees
 * share, and handles the copy, paste, delete and select-all keys of the two rule trees.
 * TreeMenuInit creates one CommonContextMenuStrip and attaches it to all three trees. On each
 * opening, cms_Opening records the tree and target node in m_curControl and m_curTreeNode, clears
 * the old items and calls the builder for that tree. The click handlers read those fields later,
 * so they rely on the last opening, or on a key handler, having set them. TreeMenuClose detaches
 * and disposes the strip and clears this shared state.
 */
namespace iLogic
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Autodesk.iLogic.CommonUI.UI;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;
    using iLogic.EntityNameStorage;
    using iLogic.ExternalRules;
    using iLogic.MainDialogs;
    using iLogic.My.Resources;

    internal partial class IlogicBrowserTreeEditDialog
    {
        #region Context menu

        /// <summary>
        /// One strip serves all three trees. Its items are thrown away and rebuilt in cms_Opening
        /// each time it opens, so no item carries over from a previous tree.
        /// </summary>
        private CommonContextMenuStrip m_contextMenuStrip;
        /// <summary>
        /// Tree the menu was last opened on. RunRule_Click, RegenRule_Click, EditRule_Click and
        /// AddPasteMenuItem branch on it.
        /// </summary>
        private Control m_curControl;
        /// <summary>
        /// Node the menu or shortcut acts on: the selected node, or the first top-level node when
        /// nothing is selected.
        /// </summary>
        private TreeListNode m_curTreeNode;
        /// <summary>
        /// Rule behind m_curTreeNode for the document rules tree. It is reset at every opening and
        /// stays null for the external tree, which RunRule_Click and RegenRule_Click use to pick
        /// the external path.
        /// </summary>
        private ILmiRule m_curRuleNode;
        /// <summary>
        /// True while this dialog itself suppresses or deletes a rule, so its own RuleDeleted and
        /// RuleSuppressed handlers ignore the notifications that change raises.
        /// </summary>
        private bool m_modifyingRule;

        /// <summary>
        /// Must run before any tree shows its menu; OnLoad calls it. Assigning the strip to each
        /// tree is what lets WinForms report the clicked tree through SourceControl when the menu
        /// opens.
        /// </summary>
        private void TreeMenuInit()
        {
            m_contextMenuStrip = new CommonContextMenuStrip();
            m_contextMenuStrip.Name = "iLogicBrowserContextMenu";
            m_curControl = null;
            m_contextMenuStrip.Opening += cms_Opening;

            TreeViewInternal.ContextMenuStrip = m_contextMenuStrip;
            TreeViewExternal.ContextMenuStrip = m_contextMenuStrip;
            TreeViewGeom.ContextMenuStrip = m_contextMenuStrip;

            // Applies the current theme to the freshly created strip.
            UpdateMenuTheme();
        }

        /// <summary>
        /// Does nothing at design time, or when the strip does not exist (before TreeMenuInit or
        /// after TreeMenuClose).
        /// </summary>
        private void UpdateMenuTheme()
        {
            if (m_contextMenuStrip is not null && LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                m_contextMenuStrip.UpdateTheme();
            }
        }

        /// <summary>
        /// Called from OnFormClosing. It unhooks the Opening handler, disposes the strip, removes
        /// it from the trees and clears the node and rule state so no stale reference is kept.
        /// </summary>
        private void TreeMenuClose()
        {
            if (m_contextMenuStrip is not null)
            {
                m_contextMenuStrip.Opening -= cms_Opening;
                m_contextMenuStrip.Dispose();
            }
            m_contextMenuStrip = null;

            TreeViewInternal.ContextMenuStrip = null;
            TreeViewExternal.ContextMenuStrip = null;
            TreeViewGeom.ContextMenuStrip = null;

            m_curControl = null;
            m_curTreeNode = null;
            m_curRuleNode = null;
        }

        /// <summary>
        /// Rebuilds the menu for the tree under the click. SourceControl is cast to CommonTreeList,
        /// so the strip may only be attached to CommonTreeList controls.
        /// </summary>
        private void cms_Opening(object sender, CancelEventArgs e)
        {
            m_curControl = m_contextMenuStrip.SourceControl;
            m_contextMenuStrip.Items.Clear();

            var tree = (CommonTreeList)m_curControl;
            // With no selection, the first top-level node stands in. For example, right-clicking
            // empty space in the document rules tree targets the document node.
            m_curTreeNode = tree.SelectedNode;
            if (m_curTreeNode is null && tree.Nodes.Count > 0)
            {
                m_curTreeNode = tree.Nodes[0];
                // In the geometry tree that node is also selected, because MenuInitForGeometry
                // reads TreeViewGeom.SelectedNode rather than m_curTreeNode.
                if (tree == TreeViewGeom && TreeViewGeom.SelectedNode is null)
                {
                    TreeViewGeom.SelectedNode = m_curTreeNode;
                }
            }

            // An empty rules tree shows no menu. An empty geometry tree carries on, because with
            // no node selected it can still offer the name migration item.
            if (m_curTreeNode is null && tree != TreeViewGeom)
            {
                e.Cancel = true;
                return;
            }

            // Cleared here so that a rule from an earlier opening cannot reach the handlers of the
            // external or geometry menus.
            m_curRuleNode = null;
            if (tree == TreeViewInternal)
            {
                MenuInitForInternal();
            }
            else if (tree == TreeViewExternal)
            {
                MenuInitForExternal();
            }
            else
            {
                MenuInitForGeometry();
            }

            // Builders that return early add nothing, and an empty item list cancels the menu
            // instead of showing an empty strip.
            e.Cancel = m_contextMenuStrip.Items.Count == 0;
        }

        /// <summary>
        /// Mirrors the enabled state of the add-in's AddRule command button. Add Rule and Paste are
        /// offered only while that command is enabled.
        /// </summary>
        private bool AddRuleIsAllowed()
        {
            return ((Inventor.ButtonDefinition)m_ourAddin.GetCommandButton("AddRule").ButtonDefinition).Enabled;
        }

        /// <summary>
        /// Same test the run-rule command uses. It gates Run All and Regen All on the document node
        /// when adding rules is not allowed.
        /// </summary>
        private bool RegenAndRunRuleIsAllowed()
        {
            return Commands.RuleRelatedEnabledChecker.CheckRunRuleIsEnabled(m_app);
        }

        /// <summary>
        /// Covers three cases: the root of a document without rules, a single node (the document or
        /// one rule), and a multi-selection of rules. In the multi-selection case, options that
        /// differ between the rules are shown as mixed.
        /// </summary>
        private void MenuInitForInternal()
        {
            if (TreeViewInternal.Selection.Count <= 1)
            {
                // Document without rules.
                if (m_curTreeNode == TreeViewInternal.Nodes[0] && m_curTreeNode.Tag is null)
                {
                    // Without the right to add rules, the menu for an empty document stays empty
                    // and is canceled.
                    if (!AddRuleIsAllowed())
                    {
                        return;
                    }
                    AddContextMenuItem(StringsA1.AddRule, AddRule_Click);
                    AddSeparator();
                    AddPasteMenuItem();
                    return;
                }

                // A node other than the empty-document root with no Tag gets no menu.
                object tag = m_curTreeNode.Tag;
                if (tag is null)
                {
                    return;
                }

                // Document node: with the add right it gets Add, Paste, Run All and Regen All;
                // without it, only Run All and Regen All, and only if running is allowed.
                if (tag == m_doc)
                {
                    if (AddRuleIsAllowed())
                    {
                        AddContextMenuItem(StringsA1.AddRule, AddRule_Click);
                        AddSeparator();
                        AddPasteMenuItem();
                        AddSeparator();
                        AddContextMenuItem(StringsA1.RunAllRules, RunAll_Click);
                        AddContextMenuItem(StringsA1.RegenAllRules, RegenAll_Click);
                        return;
                    }

                    if (RegenAndRunRuleIsAllowed())
                    {
                        AddContextMenuItem(StringsA1.RunAllRules, RunAll_Click);
                        AddContextMenuItem(StringsA1.RegenAllRules, RegenAll_Click);
                    }
                    return;
                }

                // Any other Tag must be a rule. The edit right is read here and decides both Edit
                // and Delete below.
                m_curRuleNode = tag as ILmiRule;
                bool editAllowed = Commands.EditRuleCommand.EditRuleInDocumentIsAllowed();
                if (m_curRuleNode is null)
                {
                    return;
                }

                AddContextMenuItem(StringsA1.RunRule, RunRule_Click);
                if (editAllowed)
                {
                    AddContextMenuItem(StringsA1.EditRule, EditRule_Click);
                }
                AddContextMenuItem(StringsA1.RegenRule, RegenRule_Click);
                AddSeparator();
                AddCopyMenuItem();
                if (AddRuleIsAllowed())
                {
                    AddPasteMenuItem();
                }

                // In runtime-only mode the single-rule menu ends after Run, Edit, Regen, Copy and
                // Paste, with no options, suppression, conversion or delete.
                if (m_isRuntimeOnly)
                {
                    return;
                }

                AddSeparator();
                AddRuleOptionsToContextMenu();
                AddSeparator();
                // The suppress entry toggles: a suppressed rule is offered Unsuppress instead.
                if (!m_curRuleNode.Suppressed)
                {
                    AddContextMenuItem(StringsA1.SuppressRule, SuppressRule_Click);
                }
                else
                {
                    AddContextMenuItem(StringsA1.UnsuppressRule, UnsuppressRule_Click);
                }

                // Only codeblocks rules can be converted to text rules.
                if (m_curRuleNode.IsCodeblocks)
                {
                    AddContextMenuItem(StringsA1.ConvertToTextRule, ConvertToTextRule_Click);
                }

                // Delete needs two things: the document is not a model state member edited in
                // place, and in-document editing is allowed.
                if (!Commands.RuleRelatedEnabledChecker.IsModelStateMemberEditInPlace(m_app, m_doc) & editAllowed)
                {
                    AddContextMenuItem(StringsA1.Delete, DelRule_Click);
                }
                return;
            }

            // Several rules are selected: the options are shown as mixed when the rules differ.
            bool mixedSuppressed = false;
            // For each option, the "all" flag starts from the first rule's value, and "mixed"
            // turns on (clearing "all") once a later rule differs. Example: suppressed states
            // true, true, false give allSuppressed true after the first two rules, then
            // mixedSuppressed true and allSuppressed false.
            bool allSuppressed = false;
            bool mixedSilent = false;
            bool allSilent = false;
            bool mixedFireImmediately = false;
            bool allFireImmediately = false;
            bool mixedDontRunAutomatically = false;
            bool allDontRunAutomatically = false;
            // Starts true and is cleared by any selected rule that is not a codeblocks rule.
            bool allCodeblocks = true;
            bool isFirst = true;
            foreach (TreeListNode node in TreeViewInternal.Selection)
            {
                ILmiRule rule = node.Tag as ILmiRule;
                // A selected node without a rule, such as the document node, cancels the whole
                // menu.
                if (rule is null)
                {
                    return;
                }

                if (allCodeblocks && !rule.IsCodeblocks)
                {
                    allCodeblocks = false;
                }

                RuleOptions options = rule.RuleOptions;
                if (isFirst)
                {
                    isFirst = false;
                    if (rule.Suppressed)
                    {
                        allSuppressed = true;
                    }
                    if (!options.NoisyOperation)
                    {
                        allSilent = true;
                    }
                    if (options.DoNotFireOnParamChange)
                    {
                        allDontRunAutomatically = true;
                    }
                    if (options.FireOthersImmediately)
                    {
                        allFireImmediately = true;
                    }
                }
                else
                {
                    if (rule.Suppressed && !allSuppressed || !rule.Suppressed & allSuppressed)
                    {
                        mixedSuppressed = true;
                        allSuppressed = false;
                    }
                    if (!options.NoisyOperation && !allSilent || options.NoisyOperation & allSilent)
                    {
                        mixedSilent = true;
                        allSilent = false;
                    }
                    if (options.FireOthersImmediately && !allFireImmediately || !options.FireOthersImmediately & allFireImmediately)
                    {
                        mixedFireImmediately = true;
                        allFireImmediately = false;
                    }
                    if (options.DoNotFireOnParamChange && !allDontRunAutomatically || !options.DoNotFireOnParamChange & allDontRunAutomatically)
                    {
                        mixedDontRunAutomatically = true;
                        allDontRunAutomatically = false;
                    }
                }
            }

            // A multi-selection offers no Edit, Copy or Paste. Run and Regen act on every selected
            // rule.
            AddContextMenuItem(StringsA1.RunRule, RunRule_Click);
            AddContextMenuItem(StringsA1.RegenRule, RegenRule_Click);
            AddSeparator();
            AddRuleOptionsToContextMenu(mixedSilent, allSilent, mixedFireImmediately, allFireImmediately, mixedDontRunAutomatically, allDontRunAutomatically);
            AddSeparator();
            // Suppress is offered unless every selected rule is already suppressed.
            if (mixedSuppressed || !allSuppressed)
            {
                AddContextMenuItem(StringsA1.SuppressRule, SuppressRule_Click);
            }
            else
            {
                AddContextMenuItem(StringsA1.UnsuppressRule, UnsuppressRule_Click);
            }

            if (allCodeblocks)
            {
                AddContextMenuItem(StringsA1.ConvertToTextRule, ConvertToTextRule_Click);
            }

            // Unlike the single-rule branch, runtime-only mode still reaches this point, so it is
            // tested here before Delete is added.
            if (!m_isRuntimeOnly && !Commands.RuleRelatedEnabledChecker.IsModelStateMemberEditInPlace(m_app, m_doc) && Commands.EditRuleCommand.EditRuleInDocumentIsAllowed())
            {
                AddContextMenuItem(StringsA1.Delete, DelRule_Click);
            }
        }

        /// <summary>
        /// Picks the items from the node's TreeNodeTag type. A node without such a tag gets no
        /// menu, which cancels it.
        /// </summary>
        private void MenuInitForExternal()
        {
            var nodeTag = m_curTreeNode.Tag as TreeNodeTag;
            if (nodeTag is null)
            {
                return;
            }

            if (nodeTag.NodeType == RuleTreeNodeType.Root)
            {
                // The standard root offers Add and Create only while no manually added root
                // exists. After that, these items are offered on that root instead.
                if (additionalFilesRoot is null)
                {
                    AddContextMenuItem(StringsA1.AddExternalRule, AddExternalRule_Click);
                    AddContextMenuItem(StringsA1.CreateNewExternalRule, CreateExternalRule_Click);
                }
            }
            else if (nodeTag.NodeType == RuleTreeNodeType.AdditionalFilesRoot)
            {
                AddContextMenuItem(StringsA1.AddExternalRule, AddExternalRule_Click);
                AddContextMenuItem(StringsA1.CreateNewExternalRule, CreateExternalRule_Click);
            }
            else if (nodeTag.NodeType == RuleTreeNodeType.Directory)
            {
                // Add External Rule is left out for nodes that IsWatchedNode reports. The same
                // test hides Remove From List on rule nodes below.
                if (!ExternalRuleTree.IsWatchedNode(m_curTreeNode))
                {
                    AddContextMenuItem(StringsA1.AddExternalRule, AddExternalRule_Click);
                }
                AddContextMenuItem(StringsA1.CreateNewExternalRule, CreateExternalRule_Click);
                AddSeparator();
                AddPasteMenuItem();
                AddSeparator();
                AddContextMenuItem(StringsA1.OpenFolderInExplorer, OpenFolder_Click);
            }
            else if (nodeTag.NodeType == RuleTreeNodeType.Rule)
            {
                AddContextMenuItem(StringsA1.RunRule, RunRule_Click);
                AddContextMenuItem(StringsA1.EditRule, EditRule_Click);
                AddSeparator();
                AddCopyMenuItem();
                AddPasteMenuItem();
                AddSeparator();
                AddContextMenuItem(StringsA1.OpenContainingFolder, OpenContainingFolder_Click);
                if (!ExternalRuleTree.IsWatchedNode(m_curTreeNode))
                {
                    AddContextMenuItem(StringsA1.RemoveFromList, RemoveExternalRule_Click);
                }
            }
        }

        /// <summary>
        /// Builds the named geometry menu. For model state members, the items that change names
        /// (Sort, Rename, Delete) are left out.
        /// </summary>
        private void MenuInitForGeometry()
        {
            // No items while InventorCommandIsActive reports true.
            if (InventorCommandIsActive())
            {
                return;
            }

            bool isModelStateMember = Autodesk.iLogic.Runtime.ModelStateUtils.IsModelStateMember(m_doc);
            if (TreeViewGeom.Selection.Count <= 1)
            {
                if (TreeViewGeom.SelectedNode is not null)
                {
                    // The second argument is true when the document is not the active one, for
                    // example a part edited in place inside an assembly.
                    var namesSet = new EntityNameListAttributeSet(m_doc, m_doc != m_app.ActiveDocument);
                    // No menu when label graphics exist but the sketch environment has removed
                    // them.
                    if (namesSet.LabelsGraphicsInitialized && new NamedEntityGraphics(m_doc as Inventor.PartDocument).RemovedBySketchEnv)
                    {
                        return;
                    }

                    string nodeTag = TreeViewGeom.SelectedNode.Tag as string;
                    // The root node, whose Tag is the NamedGeometry caption, gets the
                    // show/hide-all and sort toggles, each checked from the current state.
                    if (nodeTag is not null && nodeTag == StringsA1.NamedGeometry)
                    {
                        AddContextMenuItem(StringsA1.LabelsVisibility, ShowHideAllNamedEntities_Click, !namesSet.LabelsHidden());
                        if (!isModelStateMember)
                        {
                            AddContextMenuItem(StringsA1.Sort, SortAllNamedEntities_Click, namesSet.IsOrdered());
                        }
                    }
                    else
                    {
                        // Other nodes are looked up by their displayed name. A name with no entity
                        // still gets Delete, which DeleteNamedEntity_Click handles as a leaked
                        // name.
                        object entity = namesSet.GetEntity(TreeViewGeom.SelectedNode.GetDisplayText(0));
                        if (entity is not null)
                        {
                            AddContextMenuItem(StringsA1.LabelVisible, LabelVisibility_Click, namesSet.IsLabelVisible(entity, null));
                            if (!isModelStateMember)
                            {
                                AddContextMenuItem(StringsA1.Rename, RenameNamedEntity_Click);
                            }
                        }

                        if (!isModelStateMember)
                        {
                            AddContextMenuItem(StringsA1.Delete, DeleteNamedEntity_Click);
                        }
                    }
                }
                else if (!isModelStateMember && new EntityNameListAttributeSet(m_doc, null).MigrateETONames(false))
                {
                    // With nothing selected, MigrateETONames(false) is asked first; the item's
                    // handler then calls it with true.
                    AddContextMenuItem(StringsA1.MigrateETONames, MigrateETONames_Click);
                }
                return;
            }

            // Visibility is combined the same way as the rule options: allVisible comes from the
            // first node, and a later node that differs sets mixedVisibility.
            bool mixedVisibility = false;
            bool allVisible = false;
            bool hasNodeWithoutEntity = false;
            int index = 0;
            foreach (TreeListNode node in TreeViewGeom.Selection)
            {
                var namesSet = new EntityNameListAttributeSet(m_doc, m_doc != m_app.ActiveDocument);
                object entity = namesSet.GetEntity(node.GetDisplayText(0));
                // A node without an entity disables the visibility item if it sits below the top
                // level. If it is the top-level root, the menu is dropped entirely.
                if (entity is null)
                {
                    if (node.Level != 0)
                    {
                        hasNodeWithoutEntity = true;
                        break;
                    }
                    return;
                }

                bool visible = namesSet.IsLabelVisible(entity, null);
                if (visible && index == 0)
                {
                    allVisible = true;
                }

                // Example: visibilities true, false give allVisible true at index 0, then
                // mixedVisibility true and allVisible false at index 1. Later nodes cannot undo
                // mixed.
                if ((!visible && index > 0) & allVisible || visible && index > 0 && !allVisible)
                {
                    mixedVisibility = true;
                    allVisible = false;
                }
                index++;
            }

            if (!hasNodeWithoutEntity)
            {
                if (mixedVisibility)
                {
                    // Mixed shows the indeterminate icon and uses the tri-state handler, which
                    // flips only the visible labels, so one click hides them all.
                    AddContextMenuItem(StringsA1.LabelVisible, LabelVisibilityTriState_Click, false, true);
                }
                else if (allVisible)
                {
                    AddContextMenuItem(StringsA1.LabelVisible, LabelVisibility_Click, true);
                }
                else
                {
                    AddContextMenuItem(StringsA1.LabelVisible, LabelVisibility_Click);
                }
            }
            else
            {
                // A null handler makes InitCheckedMenuItem disable the item.
                AddContextMenuItem(StringsA1.LabelVisible, null);
            }

            if (!isModelStateMember)
            {
                AddContextMenuItem(StringsA1.Delete, DeleteNamedEntity_Click);
            }
        }

        /// <summary>
        /// Items.Add(string) creates a ToolStripMenuItem, so the cast always succeeds.
        /// </summary>
        private void AddContextMenuItem(string caption, EventHandler handler, bool bChecked = false, bool bIndeterminateState = false)
        {
            var menuItem = (ToolStripMenuItem)m_contextMenuStrip.Items.Add(caption);
            InitCheckedMenuItem(menuItem, handler, bChecked, bIndeterminateState);
        }

        /// <summary>
        /// Same as AddContextMenuItem, but the item goes into the drop-down of a parent menu item.
        /// </summary>
        private void AddDropDownMenuItem(ToolStripMenuItem menuItem, string caption, EventHandler handler, bool bChecked = false, bool bIndeterminateState = false)
        {
            var dropDownItem = (ToolStripMenuItem)menuItem.DropDownItems.Add(caption);
            InitCheckedMenuItem(dropDownItem, handler, bChecked, bIndeterminateState);
        }

        /// <summary>
        /// The check state is shown by an icon: checked gets the check icon, otherwise
        /// indeterminate gets the unscaled indeterminate icon, and a plain item has no image.
        /// Checked wins if both flags are set.
        /// </summary>
        private void InitCheckedMenuItem(ToolStripMenuItem menuItem, EventHandler handler, bool bChecked = false, bool bIndeterminate = false)
        {
            menuItem.Click += handler;
            if (bChecked)
            {
                menuItem.Checked = bChecked;
                menuItem.Image = CommonContextMenuStrip.CheckIcon;
            }
            else if (bIndeterminate)
            {
                menuItem.Checked = bChecked;
                menuItem.Image = CommonContextMenuStrip.IndeterminateIcon;
                menuItem.ImageScaling = ToolStripItemImageScaling.None;
            }
            else
            {
                menuItem.Image = null;
            }

            // An item without a handler is shown disabled.
            if (handler is null)
            {
                menuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Icon and shortcut-text variant used by Copy and Paste. It returns the item so the caller
        /// can adjust it further, as AddPasteMenuItem does with Enabled.
        /// </summary>
        private ToolStripMenuItem AddContextMenuItem(string caption, EventHandler handler, System.Drawing.Image image, Keys shortcut)
        {
            var menuItem = (ToolStripMenuItem)m_contextMenuStrip.Items.Add(caption);
            menuItem.Click += handler;
            menuItem.Image = image;
            menuItem.ImageScaling = ToolStripItemImageScaling.None;
            menuItem.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            menuItem.ShortcutKeys = shortcut;
            return menuItem;
        }

        private void AddSeparator()
        {
            m_contextMenuStrip.Items.Add(new ToolStripSeparator());
        }

        /// <summary>
        /// The copy icon matches the current light or dark theme.
        /// </summary>
        private void AddCopyMenuItem()
        {
            System.Drawing.Image image = ThemeState.IsDarkTheme
                ? Autodesk.iLogic.CommonUI.Resources.CommonDarkImages.INV_Edit_Copy_Cmd_16x16
                : Autodesk.iLogic.CommonUI.Resources.CommonLightImages.INV_Edit_Copy_Cmd_16x16;
            AddContextMenuItem(StringsA1.CopyCommand, CopyRule_Click, image, Keys.Control | Keys.C);
        }

        private void AddPasteMenuItem()
        {
            System.Drawing.Image image = ThemeState.IsDarkTheme
                ? Autodesk.iLogic.CommonUI.Resources.CommonDarkImages.INV_Edit_Paste_Cmd_16x16
                : Autodesk.iLogic.CommonUI.Resources.CommonLightImages.INV_Edit_Paste_Cmd_16x16;
            ToolStripMenuItem pasteItem = AddContextMenuItem(StringsA1.PasteCommand, PasteRule_Click, image, Keys.Control | Keys.V);
            // Paste is shown but disabled when the clipboard holds nothing pasteable. In the
            // external tree, the target node must also resolve to a directory.
            pasteItem.Enabled = PasteIsPossible(m_curControl == TreeViewExternal);
        }

        /// <summary>
        /// Builds the Rule Options submenu. For each option, a mixed or not-all state is shown
        /// unchecked and the click turns the option on for every selected rule. Only when all rules
        /// have it on is the item checked, and the click then turns it off. Mixed also gets the
        /// indeterminate icon.
        /// </summary>
        private void AddRuleOptionsToContextMenu(bool bOnlySomeSilentOperation, bool bAllSilentOperation, bool bOnlySomeFireRulesImmediately, bool bAllFireRulesImmediately, bool bOnlySomeDontRunAutomatically, bool bAllDontRunAutomatically)
        {
            var optionsItem = (ToolStripMenuItem)m_contextMenuStrip.Items.Add(StringsA1.RuleOptions);

            EventHandler handler;
            bool isChecked;
            if (bOnlySomeSilentOperation || !bAllSilentOperation)
            {
                handler = SilentOperationOn_Click;
                isChecked = false;
            }
            else
            {
                handler = SilentOperationOff_Click;
                isChecked = true;
            }
            AddDropDownMenuItem(optionsItem, StringsA1.SilentOperation, handler, isChecked, bOnlySomeSilentOperation);

            if (bOnlySomeFireRulesImmediately || !bAllFireRulesImmediately)
            {
                handler = FireRulesImmediatelyOn_Click;
                isChecked = false;
            }
            else
            {
                handler = FireRulesImmediatelyOff_Click;
                isChecked = true;
            }
            AddDropDownMenuItem(optionsItem, StringsA1.FireRulesImmediately, handler, isChecked, bOnlySomeFireRulesImmediately);

            if (bOnlySomeDontRunAutomatically || !bAllDontRunAutomatically)
            {
                handler = DontRunAutomaticallyOn_Click;
                isChecked = false;
            }
            else
            {
                handler = DontRunAutomaticallyOff_Click;
                isChecked = true;
            }
            AddDropDownMenuItem(optionsItem, StringsA1.DontRunAutomatically, handler, isChecked, bOnlySomeDontRunAutomatically);

            // Reapplies the theme after the submenu items are added.
            m_contextMenuStrip.UpdateTheme();
        }

        /// <summary>
        /// Single-rule form: no option can be mixed, and "silent" means NoisyOperation is false.
        /// </summary>
        private void AddRuleOptionsToContextMenu()
        {
            RuleOptions options = m_curRuleNode.RuleOptions;
            AddRuleOptionsToContextMenu(false, !options.NoisyOperation, false, options.FireOthersImmediately, false, options.DoNotFireOnParamChange);
        }

        /// <summary>
        /// Returns true unless the active command is the one named here.
        /// </summary>
        private bool InventorCommandIsActive()
        {
            return m_app.CommandManager.ActiveCommand != "AppSelectNorthwestArrowCmd";
        }

        #endregion

        // #Event_ExternalTreeMenu
        #region "TreeViewExternal Tree"

        // #Event_AddRuleMenuExternal
        private void AddExternalRule_Click(object sender, EventArgs e)
        {
            ChooseAndAddExternalRule();
        }

        // #Event_CreateNewRuleMenuExternal
        private void CreateExternalRule_Click(object sender, EventArgs e)
        {
            CreateExternalRule();
        }

        // #Event_RemoveFromListMenuExternal
        private void RemoveExternalRule_Click(object sender, EventArgs e)
        {
            // m_curTreeNode comes from the last menu opening.
            if (m_curTreeNode is not null)
                RemoveExternalRule(m_curTreeNode);
        }

        // #Event_OpenContainingFolderMenuExternal
        private void OpenContainingFolder_Click(object sender, EventArgs e)
        {
            if (m_curTreeNode is not null)
                OpenExternalContainingFolder(m_curTreeNode);
        }

        // #Event_OpenFolderMenuExternal
        private void OpenFolder_Click(object sender, EventArgs e)
        {
            if (m_curTreeNode is not null)
                OpenExternalFolder(m_curTreeNode);
        }

        // #Event_TreeExternal_KeyDown
        private void TreeViewExternal_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+C and Ctrl+V first set m_curTreeNode from the selection, because the copy and
            // paste handlers read it. The tree is passed as sender so GetSenderTree resolves it
            // without a menu.
            if (e.Control && e.KeyCode == Keys.C)
            {
                m_curTreeNode = TreeViewExternal.SelectedNode;
                CopyRule_Click(sender, null);
                e.Handled = e.SuppressKeyPress = true;
            }
            else if (e.Control && e.KeyCode == Keys.V)
            {
                m_curTreeNode = TreeViewExternal.SelectedNode;
                PasteRule_Click(sender, null);
                e.Handled = e.SuppressKeyPress = true;
            }
        }

        // #Event_TreeInternal_KeyDown
        private void TreeViewInternal_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete does nothing in runtime-only mode and acts only on a valid rule.
            // GetAndStoreSelectedInternalRule fills m_curTreeNode and m_curRuleNode, which
            // DelRule_Click reads for its confirmation text.
            if (e.KeyCode == Keys.Delete)
            {
                if (m_isRuntimeOnly)
                {
                    return;
                }

                GetAndStoreSelectedInternalRule();
                if (m_curRuleNode is not null && m_curRuleNode.IsValid())
                {
                    DelRule_Click(sender, null);
                    e.Handled = true;
                }
            }
            else if (e.KeyCode == Keys.F5)
            {
                RefreshTree();
            }
            else if (e.Control && e.KeyCode == Keys.C)
            {
                GetAndStoreSelectedInternalRule();
                if (m_curRuleNode is not null && m_curRuleNode.IsValid())
                {
                    CopyRule_Click(sender, null);
                }
                // The key press is swallowed even when no valid rule was copied.
                e.Handled = e.SuppressKeyPress = true;
            }
            else if (e.Control && e.KeyCode == Keys.V)
            {
                // Paste into the document needs no target node, so m_curTreeNode is not refreshed
                // here.
                PasteRule_Click(sender, null);
                e.Handled = e.SuppressKeyPress = true;
            }
            else if (e.Control && e.KeyCode == Keys.A)
            {
                // Selects every child of the document node, leaving the document node itself out.
                foreach (TreeListNode node in TreeViewInternal.Nodes[0].Nodes)
                {
                    if (node.Level != 0)
                    {
                        TreeViewInternal.Selection.SelectNode(node);
                    }
                }
                e.Handled = e.SuppressKeyPress = true;
            }
        }

        #endregion
    }
}
