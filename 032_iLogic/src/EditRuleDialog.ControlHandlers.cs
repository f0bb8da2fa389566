/*
 * Handles the control events of the rule editing dialog. Focusing a node in the document or
 * component tree passes the node's tag to FillParametersFromInvNode, which refills a parameter
 * list, and component names are gathered into a names list. Double-clicking a name, parameter or
 * file entry inserts that text into the rule editor. Other handlers mark the rule as modified,
 * save splitter positions and the syntax color scheme to user settings, and write the legacy
 * run-order option to the document. ReleaseTrees clears the tree node tags, which hold native
 * object references.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.Core.RuleStorage;
using Autodesk.iLogic.RuleEditor;
using iLogic.Utility;
using Microsoft.VisualBasic.CompilerServices;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Inventor;

namespace iLogic
{
    internal partial class EditRuleDialog : ThemeableCommonForm
    {
        /// <summary>
        /// Rebuilds the file parameter list from the tag of the focused document node, with no
        /// occurrence path.
        /// </summary>
        private void TreeViewParameters_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            // The "as" cast gives null when the sender is not a TreeList, and FocusedNode is null
            // when nothing is focused; either case leaves the list unchanged.
            TreeListNode focusedNode = (sender as TreeList)?.FocusedNode;
            if (focusedNode is null) return;

            // The DataSource is cleared first so the fill starts from an empty list.
            treeListFileParams.DataSource = null;
            FillParametersFromInvNode(focusedNode.Tag, null, treeListFileParams);
        }

        /// <summary>
        /// Handles a BrowserNode tag in one of two ways: it resolves the node to a native object,
        /// adds the object's name or else the node's label to the names list, and uses the node's
        /// containing occurrence path. Any other tag takes its path from the parent's browser node
        /// instead.
        /// </summary>
        private void TreeViewComponents_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            TreeListNode focusedNode = (sender as TreeList)?.FocusedNode;
            if (focusedNode == null) return;

            object nativeObject = focusedNode.Tag;
            IList<ComponentOccurrence> containingOccurrencePath = null;
            BrowserNode focusedObj = nativeObject as BrowserNode;
            if (focusedObj != null)
            {
                // Try to get native Inventor object from browser node, sometimes they don't exist
                NativeObjectFromBrowserWithComponent browserAttributes = new NativeObjectFromBrowserWithComponent(focusedObj);
                if (browserAttributes.NativeObject != null)
                {
                    TreeViewComponentsAddName(browserAttributes.NativeObject);

                }
                else
                {
                    TreeListUtils.AddUniqueStringItem(treeListComponentNames, focusedObj.BrowserNodeDefinition.Label);
                }

                containingOccurrencePath = browserAttributes.ContainingOccurrencePath;
            }
            else
            {
                // When the tag is not a BrowserNode, the parent's FullOccurrencePath is used. If
                // the parent tag is not a BrowserNode either, the path stays null.
                BrowserNode parentObj = focusedNode.ParentNode?.Tag as BrowserNode;
                if (parentObj != null)
                {
                    containingOccurrencePath = new NativeObjectFromBrowserWithComponent(parentObj).FullOccurrencePath;
                }
            }

            treeListCompoParams.DataSource = null;
            FillParametersFromInvNode(nativeObject, containingOccurrencePath, treeListCompoParams);
        }

        /// <summary>
        /// The first four type checks add the name and return. A PartFeature falls through, so its
        /// Name is read once more by the property lookup below and passed to the add helper a
        /// second time.
        /// </summary>
        private void TreeViewComponentsAddName(object nativeObject)
        {
            var ownerOccurrence = nativeObject as ComponentOccurrence;
            if (ownerOccurrence != null)
            {
                TreeListUtils.AddUniqueStringItem(treeListComponentNames, ownerOccurrence.Name);
                return;
            }

            var ownerConstraint = nativeObject as AssemblyConstraint;
            if (ownerConstraint != null)
            {
                TreeListUtils.AddUniqueStringItem(treeListComponentNames, ownerConstraint.Name);
                return;
            }

            var ownerJoint = nativeObject as AssemblyJoint;
            if (ownerJoint != null)
            {
                TreeListUtils.AddUniqueStringItem(treeListComponentNames, ownerJoint.Name);
                return;
            }

            var ownerPattern = nativeObject as OccurrencePattern;
            if (ownerPattern != null)
            {
                TreeListUtils.AddUniqueStringItem(treeListComponentNames, ownerPattern.Name);
                return;
            }

            var partFeatureOwner = nativeObject as PartFeature;
            if (partFeatureOwner != null)
            {
                TreeListUtils.AddUniqueStringItem(treeListComponentNames, partFeatureOwner.Name);
            }

            // btw sometimes features have component's name as Name parameter, e.g. iMate in Nested assembly
            string name = string.Empty;
            // Any exception from reading a Name property is swallowed. The name then stays empty
            // and nothing is added, so objects without a Name are skipped quietly.
            try
            {
                name = (string)CadObjectUtil.GetPropertyValue(nativeObject, "Name");
            }
            catch
            {
                // only to avoid anoying exception management, for performance issues.
            }

            if (!string.IsNullOrEmpty(name)) TreeListUtils.AddUniqueStringItem(treeListComponentNames, name);
        }

        /// <summary>
        /// Clears only the tree selection and the collected names. The component tree nodes
        /// themselves stay in place.
        /// </summary>
        private void ButtonClearComponents_Click(object sender, EventArgs e)
        {
            treeListComponents.Selection.Clear();
            treeListComponentNames.Nodes.Clear();
        }

        private void ListViewParams_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            AnyListViewParams_MouseDoubleClick((TreeList)sender);
        }

        private void ComponentNamesList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            var source = sender as TreeList;
            if (source is not null && source.Selection.Count > 0)
            {
                // Only the first column of the first selected row is used, and only when it holds
                // a string. Quotes are escaped because the text goes into rule code.
                if (source.Selection[0][0] is string selected)
                {
                    RuleTextBox.Select();
                    SetSelectedText(StringUtil.EscapeQuotes(selected));
                }
            }
        }

        private void ListViewFiles_Fill()
        {
            // An empty component name is passed, so the list is filled from the documents with no
            // component filter.
            var documentNames = m_paramsCont.GetDocumentNames(string.Empty); // no component's name provided
            if (documentNames.Count > 0)
            {
                TreeListUtils.AddStringItems(treeListFilesList, documentNames);
            }
        }

        private void ListViewFiles_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Does nothing when no row is selected; an empty or non-string value is ignored too.
            if (treeListFilesList.Selection.Count < 1) return;

            var selectedFileName = treeListFilesList.Selection[0][0] as string;
            if (!string.IsNullOrEmpty(selectedFileName))
            {
                RuleTextBox.Select();
                SetSelectedText(selectedFileName);
            }
        }

        private void CheckBoxStraightVB_Click(object sender, EventArgs e)
        {        
            // Sets the flag that CheckedChanged tests, so only changes that follow a Click are
            // handled there.
            _inCheckBoxStraightVBClick = true;
        }

        private void CheckBoxStraightVB_CheckedChanged(object sender, EventArgs e)
        {
            // Changes made without a preceding Click, such as setting Checked from code, return
            // here.
            if (!_inCheckBoxStraightVBClick) return;

            try
            {
                // The rule is marked modified on every clicked change, before any prompt is shown.
                MarkRuleAsModified(true, false);

                if (!CheckBoxStraightVB.Checked) return;//Clicked to Unchecked

                //Clicked to Checked
                const PromptMessageRestrictionsEnum restrictions = PromptMessageRestrictionsEnum.kSupressAlerts |
                                                                   PromptMessageRestrictionsEnum.kSuppressMessages;
                var result = PromptUtil.ShowPrompt(My.Resources.StringsA1.StraightVBWarning, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question, restrictions);

                //if clicked to no, then revert the checkbox to unchecked
                if (result == DialogResult.No)
                {
                    // This raises CheckedChanged again while the flag is still set. The nested
                    // call marks the rule as modified and then returns at the unchecked test.
                    CheckBoxStraightVB.Checked = false;
                }
            }
            finally
            {
                // The flag is reset in finally, so an exception from the prompt does not leave
                // later changes treated as clicks.
                _inCheckBoxStraightVBClick = false;
            }
        }

        private void OptionsCheckBox_Click(object sender, EventArgs e)
        {
            MarkRuleAsModified(true, false);
        }

        private void CheckBoxSuppressed_Click(object sender, EventArgs e)
        {
            OptionsCheckBox_Click(sender, e);
        }

        private void CheckBoxSuppressed_CheckedChanged(object sender, EventArgs e)
        {
            // OK is enabled only when running after edit is allowed and the rule is not
            // suppressed.
            OK_Button.Enabled = m_allowRunAfterEdit && !CheckBoxSuppressed.Checked;
        }

        private void selectFontButton_Click(object sender, EventArgs e)
        {
            RuleTextBox.ShowSelectFontDialog();
        }

        private void cbSyntaxColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            var colorSchemeIndex = cbSyntaxColor.SelectedIndex;
            // The combo index is cast straight to the enum, so the combo items must follow the
            // enum's value order. The same index is saved as the setting.
            RuleTextBox.SyntaxColorScheme = (SyntaxEditorColorScheme.ColorSchemes) colorSchemeIndex;
            Properties.Settings.Default.RuleEditorSyntaxColoring = colorSchemeIndex;
        }

        private void ReleaseTrees()
        {
            // Holds references to native objects
            ClearAllTags(treeListDocuments);
            // Only the document and component trees are cleared; the parameter and name lists are
            // not touched here.
            ClearAllTags(treeListComponents);
        }

        private static void ClearAllTags(TreeList tv)
        {
            foreach (var node in tv.Nodes)
            {
                TreeListUtils.ClearNodeTagRecursive((TreeListNode)node);
            }
        }

        private void SplitContainer1Moved(object sender, SplitterEventArgs e)
        {
            // The setting is written only when the distance differs from the stored value.
            if (Properties.Settings.Default.EditRuleTopHgt != SplitContainerBase.SplitterDistance)
            {
                Properties.Settings.Default.EditRuleTopHgt = SplitContainerBase.SplitterDistance;
            }
        }

        private void SplitContainerComposMoved(object sender, SplitterEventArgs e)
        {
            if (Properties.Settings.Default.EditRuleComponentsTreeWidth != SplitContainerModelTab.SplitterDistance)
            {
                Properties.Settings.Default.EditRuleComponentsTreeWidth = SplitContainerModelTab.SplitterDistance;
            }
        }

        /// <summary>
        /// The file tree splitter saves to the same setting as the components splitter, so
        /// whichever splitter moved last sets the stored width.
        /// </summary>
        private void SplitContainer2Moved(object sender, SplitterEventArgs e)
        {
            if (Properties.Settings.Default.EditRuleComponentsTreeWidth != SplitContainerFileTreeTab.SplitterDistance)
            {
                Properties.Settings.Default.EditRuleComponentsTreeWidth = SplitContainerFileTreeTab.SplitterDistance;
            }
        }

        private void InitializeLegacyRuleRunningOrderOption()
        {
            // External rules leave the checkbox untouched, since this option is stored per
            // document.
            if (CurrentRuleIsExternal()) return;

            var rule = new DocumentRuleOptions(m_doc);
            // The checkbox shows the inverse of PreferRunningInBrowserOrder: checked means the
            // older running order.
            var preferOldOrder = !rule.PreferRunningInBrowserOrder;
            CheckBoxLegacyRuleRunningOrder.Checked = preferOldOrder;
        }
        
        private void LegacyRuleRunningOrderCheckChanged(object sender, EventArgs e)
        {
            // Changes raised before the form is created, such as during setup, are not written to
            // the document.
            if (!Created) return;

            if (sender is DevExpress.XtraEditors.CheckEdit checkEdit)
            {
                // The checked state is inverted back before it is written, to match the option
                // read in InitializeLegacyRuleRunningOrderOption.
                BrowserOrderRuleOptionSetter.SetPreferRunningInBrowserOrder(m_doc, !checkEdit.Checked);
            }
        }

        private void ApplyTheme()
        {
            WinFormsTheme.ApplyThemeToLookAndFeel(barAndDockingController1);
        }

        private void ApplyPanelPadding()
        {
            // Padding order is left, top, right, bottom. The wider right margin is applied to both
            // base panels.
            SplitContainerBase.Panel1.Padding = new Padding(2, 2, 8, 1);
            SplitContainerBase.Panel2.Padding = new Padding(2, 0, 8, 0);
            SplitContainerModelTab.Panel2.Padding = new Padding(1, 1, 1, 1);
            SplitContainerFileTreeTab.Panel2.Padding = new Padding(1, 1, 1, 1);
        }

        /// <summary>
        /// Disposes the designer's component container, when there is one, before the base form's
        /// own disposal.
        /// </summary>
        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
