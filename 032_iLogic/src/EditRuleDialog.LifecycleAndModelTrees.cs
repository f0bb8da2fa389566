using System;
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using Autodesk.iLogic.CommonUI;
using Autodesk.iLogic.CommonUI.UI;
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.Skins.XtraForm;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using Messages = iLogic.My.Resources.ExceptionMsgs;

namespace iLogic
{
    partial class EditRuleDialog
    {
        /// <summary>
        /// React to key presses here.
        /// </summary>
        /// <remarks>The components tree will be the only the context of use; the form
        /// key preview flag should take care of using Ctrl-C elsewhere.</remarks>
        private void TreeViewComponents_KeyUp(object sender, KeyEventArgs e)
        {
            // allow Ctrl-c, but not Ctrl-x
            if ((treeListComponents.FocusedNode != null) && (e.Control == true) && (e.KeyCode == Keys.C))
            {
                // The node text is turned into an expression string before it goes to the
                // clipboard, so a pasted value reads as an expression.
                string stuffToBeCopied =
                    CadParamWithExpression.StringExpressionFromValue
                    (treeListComponents.FocusedNode.GetDisplayText(0));
                Clipboard.SetText(stuffToBeCopied);
            }
        }

        private void ControlOnHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            string href = "Rule_Editor.htm";
            // Any part of the snippets panel opens the snippets topic; every other control falls
            // back to the editor topic.
            if ((sender == snippetsDockPanel) || (sender == SnippetsTabControl1) || (sender == SnippetsCustomTabPage) ||
                (sender == SnippetsSystemTabPage))
            {
                href = "Code_Snippets.htm";
            }
            Autodesk.iLogic.Common.Utility.HelpUtility.ShowHelpTopic(
                StandardAddInServer.Instance.Application.HelpManager,
                    Autodesk.iLogic.Common.iLogicDirectories.HelpPath, href, null);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // advance the progress of the loading cover
            base.FormCover.AdvanceProgress();

            // Focus the text box when rule editor is opened
            ActiveControl = RuleTextBox;

            SnippetTreesInit();

            // restore capture-in-components option.
            CheckBoxCaptureDynaCompo.Checked = iLogic.Properties.Settings.Default.EditRuleDynaParamInCompo;

            // Capture syntax for components applies only when the root document is an assembly.
            if (!m_rootIsAssem)
            {
                groupControl_Options_ParamCaptureSyntax.Hide();
                CheckBoxCaptureDynaCompo.Hide();
            }

            // external rules have no document behavior options
            if (CurrentRuleIsExternal())
            {
                groupControl_Options_DocBehavior.Hide();

                // remove legacy rule run order checkbox, doesn't apply to external rule
                CheckBoxLegacyRuleRunningOrder.Hide();
            }

            if (CurrentRuleCanHaveIcons())
            {
                string filePath = CurrentRuleFilename();
                if (!string.IsNullOrEmpty(filePath))
                {
                    // Inform external rules button manager that rule editor is open so it won't update buttons as icons change
                    iLogic.CustomButtonDefinition.ExternalRulesButtonManager.Instance.RulePathToIgnore = filePath;

                    // Add icon controls for external rules that can have icons
                    fourIconControl1.TargetItemFilename = filePath;
                    fourIconControl1.IconChangeNotify = () =>
                    {
                        iLogic.CustomButtonDefinition.ExternalRulesButtonManager.Instance.
                            UpdateButtonAndBrowserIcons(filePath, null);
                    };

                    // Disable icons when file is read only or no write permission
                    if (Autodesk.iLogic.Common.Utility.FileUtility.IsFileReadOnly(filePath))
                    {
                        fourIconControl1.Enabled = false;
                    }
                }
            }
            else
            {
                groupControl_Options_Icons.Hide();
            }

            RuleTextBox.DocumentTitle = m_ruleName;
            SetDialogTitle(m_ruleName);

            RuleTextBox.RestoreEditorState();
            RuleTextBox.RestoreHeaderEditorIsVisibleDefaultState();
            // Layout work in OnLayout is gated on this flag, so setting it after state restore
            // keeps splitter restoration from running on half-loaded controls.
            isLoaded = true;

            // Subscribed only after the editor state is restored, so loading the text does not
            // mark the rule modified.
            RuleTextBox.DocumentIsModifiedChanged += DocumentIsModifiedChanged;

            BackColor = ThemeState.DialogBackgroundColor;
            m_buttonAreaPanel.BackColor = Color.Transparent;

            // Tab Model | Custom
            TableLayoutCompoNames.BackColor = ThemeState.ControlBackgroundColor;
            TabPageCompoNames.BackColor = Color.Transparent;

            SplitContainerBase.BackColor = Color.Transparent;

            SplitContainerBase.Panel1.BackColor = Color.Transparent;

            SplitContainerBase.Panel2.BackColor = Color.Transparent;

            SplitContainerModelTab.Panel2.BackColor = ThemeState.ControlBackgroundColor;
            SplitContainerFileTreeTab.Panel2.BackColor = ThemeState.ControlBackgroundColor;

            logLevelControls.ApplyTheme();

            panelControl_RuleTextBox.Appearance.BorderColor = ThemeState.BorderColor;

            // Let sub TabControl leave background and backcolor as initial

            WinFormsTheme.SetDefaultValues(TabControl1);
            TabOptions2.BackColor = ThemeState.ControlBackgroundColor;
            TabSearch.BackColor = ThemeState.ControlBackgroundColor;
            tableLayoutPanelWizardsTab.BackColor = ThemeState.ControlBackgroundColor;

            TableLayoutPanelSearchTab.BackColor = ThemeState.ControlBackgroundColor;

            tableLayoutPanelFindButtons.BackColor = Color.Transparent;
            tableLayoutPanelReplaceButtons.BackColor = Color.Transparent;
            tableLayoutPanelMatchCheckboxes.BackColor = Color.Transparent;
            labelFindWhat.BackColor = Color.Transparent;
            labelReplaceWith.BackColor = Color.Transparent;
            radioGroupReplace.BackColor = Color.Transparent;

            m_optionsLayoutPanel.BackColor = ThemeState.ControlBackgroundColor;

            tableLayoutPanel_Options_Sub1.BackColor = Color.Transparent;
            tableLayoutPanel_Options_Sub2.BackColor = Color.Transparent;
            tableLayoutPanel_Options_Sub3.BackColor = Color.Transparent;
            tableLayoutPanel_Options_Sub4.BackColor = Color.Transparent;

            labelSyntaxColoring.BackColor = Color.Transparent;

            WinFormsTheme.SetDefaultValues(TabControlForCompos, ThemeState.ControlBackgroundColor);

            WinFormsTheme.SetDefaultValues(treeListComponents, true);
            WinFormsTheme.SetDefaultValues(treeListCompoParams);
            WinFormsTheme.SetDefaultValues(treeListComponentNames, true);
            WinFormsTheme.SetDefaultValues(treeListDocuments, true);
            WinFormsTheme.SetDefaultValues(treeListFileParams);
            WinFormsTheme.SetDefaultValues(treeListFilesList, true);
            WinFormsTheme.SetDefaultValues(treeListCompileErrors, true);
            WinFormsTheme.SetDefaultValues(treeListCompileWarnings, true);
        }

        internal void SetDialogTitle(string ruleName)
        {
            Text = string.Format(CultureInfo.CurrentCulture,
                iLogic.My.Resources.Titles.EditRuleDialogTitle, ruleName);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            // Only after the dialog has been loaded and while it is not closing.
            if (isLoaded && !_isClosing)
            {
                if (!InDesignMode)
                {
                    RestoreSplitterSettings();

                    // Note: the size of this dialog has been finalized. but the form and control HAVEN'T been painted yet.
                    // The form and control are painted at a later time.
                    LayoutSearchReplaceTab();

                    // Note: the size of this dialog has been finalized. but the form and control HAVEN'T been painted yet.
                    // The form and control are painted at a later time.
                    LayoutWizardTab();
                }

                fourIconControl1.EnsureSameWidth();
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            if (barAndDockingController1 != null)
            {
                // Panel captions (Code Snippets etc)
                barAndDockingController1.AppearancesDocking.PanelCaption.Font = Font;
                barAndDockingController1.AppearancesDocking.PanelCaptionActive.Font = Font;
            }

            if (SnippetsTabControl1 != null)
            {
                SnippetsTabControl1.Font = Font;
            }

            // Fonts are pushed to docking captions and snippet tabs before base runs, so the base
            // change notification sees the new fonts.
            base.OnFontChanged(e);
        }

        protected override FormPainter CreateFormBorderPainter()
        {
            return new MyPainter(this, LookAndFeel);
        }

        internal int CurrentLineNum
        {
            get { return m_currentLineNum; }
            set { m_currentLineNum = value; }
        }

        internal bool RunRuleAfterClosing { get; set; }

        internal void SetRuleFlags(RuleOptions flagsEtc)
        {
            CheckBoxSuppressed.Checked = flagsEtc.IsSuppressed;
            CheckBoxFireOthersImmed.Checked = flagsEtc.FireOthersImmediately;
            CheckBoxNotAutomatic.Checked = flagsEtc.DoNotFireOnParamChange;
            CheckBoxSilentOperation.Checked = !flagsEtc.NoisyOperation;
            CheckBoxStraightVB.Checked = flagsEtc.IsStraightVb;

            // If a rule is suppressed we can't really run it, iLogPost-175
            OK_Button.Enabled = m_allowRunAfterEdit && !flagsEtc.IsSuppressed && !m_isCodeblocksRule;
        }

        internal void GetRuleFlags(RuleOptions flagsEtc)
        {
            // QuickRunMode is forced on every time options are read back, whatever it was before.
            flagsEtc.QuickRunMode = true;
            flagsEtc.IsSuppressed = CheckBoxSuppressed.Checked;
            flagsEtc.FireOthersImmediately = CheckBoxFireOthersImmed.Checked;
            flagsEtc.DoNotFireOnParamChange = CheckBoxNotAutomatic.Checked;
            flagsEtc.NoisyOperation = !CheckBoxSilentOperation.Checked;
            flagsEtc.IsStraightVb = CheckBoxStraightVB.Checked;
        }

        internal void AddCustomSnippet(CodeSnippet snippet)
        {
            m_customSnippetsControl.AddCustomSnippet(snippet);
        }

        private void Detach()
        {
            m_rulesList?.Clear();
            m_rulesList = null;

            m_evalCont = null;
            m_paramsCont = null;
        }

        #region Internal stuff

        private void RestoreSplitterSettings()
        {
            // Restore the saved splitter distances.
            if (iLogic.Properties.Settings.Default.EditRuleTopHgt > 20)
                SplitContainerBase.SplitterDistance =
                    iLogic.Properties.Settings.Default.EditRuleTopHgt;
            if (iLogic.Properties.Settings.Default.EditRuleComponentsTreeWidth > 20)
            {
                SplitContainerFileTreeTab.SplitterDistance =
                        iLogic.Properties.Settings.Default.EditRuleComponentsTreeWidth;
                // Both tree tabs share the components width setting on restore, although closing
                // saves them under two keys.
                SplitContainerModelTab.SplitterDistance =
                    iLogic.Properties.Settings.Default.EditRuleComponentsTreeWidth;

                treeListComponents.UpdateWidth(false);
            }
        }

        private static bool InDesignMode
        {
            get
            {
                return LicenseManager.UsageMode == LicenseUsageMode.Designtime;
            }
        }

        #endregion

        private void DocumentIsModifiedChanged(object sender, EventArgs e)
        {
            if (RespondToDocumentIsModifiedChanged)
                MarkRuleAsModified();
        }

        // Handle Save_Button.
        private void MarkRuleAsModified(bool modified = true, bool ensureButtonState = false)
        {
            // A read-only rule file never changes state; ensureButtonState forces the button
            // refresh even when the flag would not change.
            if (!m_ruleFileReadOnly &&
                (m_ruleModified != modified || ensureButtonState))
            {
                m_ruleModified = modified;
                Save_Button.Enabled = modified;
                Cancel_Button.Text = modified ?
                    iLogic.My.Resources.Titles.Cancel : iLogic.My.Resources.Titles.Close;
            }
        }

        private void OnSaveButtonClicked(object sender, EventArgs e)
        {
            // Ctrl-S can reach this handler while the button is disabled; returning keeps an
            // unchanged rule from being marked saved.
            if (!Save_Button.Enabled)
                return; // else, if Ctrl-s was used on a disabled button, result would be MarkRuleAsModified(false);

            // 0. Make this an undoable operation.
            m_ruleTransaction.EnsureStarted();

            // 1. Compile; a compile failure doesn't stop the save.
            RuleCompile();

            // 2. Save the rule options.
            SaveExtendedRuleData();

            if (!m_ruleFileReadOnly)
            {
                // 3. Save contents here.
                RuleTextBox.SaveDocument();
            }

            // 4. Save custom snippets.
            m_customSnippetsControl.SaveChanges();

            // 5.
            MarkRuleAsModified(false);

            // 6.
            RuleTextBox.Focus();
        }

        private void OK_Button_Click(object sender, EventArgs e)
        {
            // This compile result means a restart by the converter; it still closes the dialog but
            // does not run the rule.
            const int compileRestarted = -3;

            // 0. Start a new transaction and remember document
            m_ruleTransaction.EnsureStarted();

            // 1.
            int compileResult = RuleCompile();

            // save text box content even if compiler warnings or errors
            // unless read-only
            if (!m_ruleFileReadOnly)
            {
                // The text is written before checking compile errors, so a failed compile keeps
                // the dialog open with the text already saved.
                RuleTextBox.SaveDocument();
            }

            // 2. If compile was not normal, don't close the dialog,
            if (compileResult != 0
                && compileResult != compileRestarted)
            {
                MarkRuleAsModified(false);
                return;
            }

            // 3. Save the rule options.
            SaveExtendedRuleData();

            // 4. Save custom snippets.
            m_customSnippetsControl.SaveChanges();

            // 5.1
            DialogResult = DialogResult.OK;

            // iLogPost-291. If compile restart is in effect (legacy converter), don't allow rule to run.
            if (compileResult != compileRestarted)
            {
                // 5.1.1.
                RunRuleAfterClosing = true;
            }

            // 5.2
            Close();
        }

        private void SaveExtendedRuleData()
        {
            ILmiRule rule = m_evalCont.Rule;
            RuleOptions flagsEtc = rule.RuleOptions;

            // Dialog check boxes are copied only when the rule being saved is the one the dialog
            // shows.
            if (rule == m_currentRule.Rule)
                GetRuleFlags(flagsEtc);

            m_ruleTransaction.EnsureStarted();

            // A suppressed rule has its runtime data and compiled assembly cleared so nothing
            // stale can run.
            if (flagsEtc.IsSuppressed)
            {
                RuleEditAndRun.RuleClearRuntimeData(rule, Autodesk.iLogic.Core.iLogicCentral.Instance, false);
                RuleEditAndRun.ClearCodeAssembly(rule, Autodesk.iLogic.Core.iLogicCentral.Instance);
            }

            RuleEditAndRun.RuleSaveStateAfterChange(m_evalCont);

            // Update cache and UI with updated document rule info.  See iLogPost-578, iLogPost-590.
            if (rule is iLogic.RuleStorage.RuleInDocument)
                iLogic.RuleStorage.DocumentRuleListUtil.RuleLanguage(m_doc,
                    (Inventor.InventorServerObject)StandardAddInServer.Instance.Application, true);
        }

        private void Cancel_Button_Click(object sender, EventArgs e)
        {
            // No run performed, and nothing saved.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// True if we should abandon the close.
        /// </summary>
        /// <returns>True if we aren't ready to close.</returns>
        private bool ShouldWeCancelClose()
        {
            if (AnyRulesChanged())
            {
                const Inventor.PromptMessageRestrictionsEnum flags =
                    Inventor.PromptMessageRestrictionsEnum.kAcknowledgeWithNativeCancel |
                    Inventor.PromptMessageRestrictionsEnum.kAskQuestionFirst;

                // see iLogPost-3
                System.Windows.Forms.DialogResult result = Utility.PromptUtil.ShowPrompt(
                    iLogic.My.Resources.StringsA1.SaveChangesToTheRuleQuestion,
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, flags);

                if (result == DialogResult.Cancel)
                {
                    return true;  // return true if we should abandon the close
                }
                else if (result == DialogResult.Yes)
                {
                    // emulate OK button
                    DialogResult = DialogResult.None; // not cancel

                    // If user choice was yes for proceeding to OK button, but OK button led to the
                    // same result as Cancel button would have - user cancel of run;
                    OK_Button_Click(null, null);
                    // A failed compile leaves the result not OK, and the close is abandoned so the
                    // user can fix the rule.
                    return DialogResult != DialogResult.OK;
                }
                // else: "No" result: Close properly, not failing to close.
            }

            return false;  // return false if we can close
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The transaction is ended before any prompt, so the save triggered by answering Yes
            // starts a new one.
            m_ruleTransaction.End();

            // This could be an intentional cancel, do a final screen.
            if (DialogResult == DialogResult.Cancel && ShouldWeCancelClose())
            {
                // Cancel close.
                e.Cancel = true;
                return;
            }
            else
            {
                // We really are going to close.
                _isClosing = true;

                // Tell ExternalRulesButtonManager we are closing
                iLogic.CustomButtonDefinition.ExternalRulesButtonManager.Instance.RulePathToIgnore = null;

                ReleaseTrees();
                ParametersMenuClose();

                Detach();

                // close other forms
                if (m_paramLimitsDialog != null)
                {
                    m_paramLimitsDialog.Close();
                }

                try
                {
                    // Splitters are saved only in a normal window, since maximized or minimized
                    // distances would not fit a normal restore.
                    if (WindowState == FormWindowState.Normal)
                    {
                        iLogic.Properties.Settings.Default.EditRuleTopHgt =
                            SplitContainerBase.SplitterDistance;
                        iLogic.Properties.Settings.Default.EditRuleParameterTreeWidth =
                            SplitContainerFileTreeTab.SplitterDistance;
                        iLogic.Properties.Settings.Default.EditRuleComponentsTreeWidth =
                            SplitContainerModelTab.SplitterDistance;
                    }

                    iLogic.Properties.Settings.Default.EditRuleDynaParamInCompo =
                        CheckBoxCaptureDynaCompo.Checked;

                    SnippetTreesSaveSettings();
                    ModelTreeSaveChoice();

                    RuleTextBox.SaveEditorState();
                }
                catch
                {
                    MessageUtil.ShowWarningMessage(Messages.ThereWasAProblemUsingYourRuleEditorDialogSettings);
                }

                Autodesk.iLogic.RuleEditor.SyntaxEditorLanguage.ClearProjectSourceFiles();

                Autodesk.iLogic.RuleEditor.TempFiles.Clear();

                // Native Actipro themes are switched off again on close of a dark-themed session.
                if (Autodesk.iLogic.CommonUI.UI.ThemeState.IsDarkTheme)
                    ActiproSoftware.Windows.Themes.ThemeManager.AreNativeThemesEnabled = false;
            }

            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Disposal is done after close, since tree nodes keep using these images and
            // enumerators until the form is gone.
            if (m_treeImageList != null)
            {
                m_treeImageList.Dispose();
                m_treeImageList = null;
            }

            if (_docFileEnumerator != null)
            {
                _docFileEnumerator.Dispose();
                _docFileEnumerator = null;
            }

            if (_browserNodeEnumerator != null)
            {
                _browserNodeEnumerator.Dispose();
                _browserNodeEnumerator = null;
            }

            base.OnFormClosed(e);
        }


        protected override void OnShown(EventArgs e)
        {
            // To get the rule to scroll down a certain number of lines fron top,
            // given a line number.
            RuleTextBox.HiliteInit(m_currentLineNum);
            RuleTextBox.Select();

            // After the form is shown, let the models tree fill automatically.
            TreeView_IconsInit();
            ParametersMenuInit();
            // The model tree gets its first choice only when there are no compile errors to show.
            if (!UpdateErrorLists())
            {
                ModelTreeInitialChoice();
            }

            // Focus the text box each time  rule editor is opened
            ActiveControl = RuleTextBox;

            // Apply theme after TabControl has loaded
            ApplyTheme();

            base.OnShown(e);
        }

        /// <summary>
        /// Shows the parameter tree if it's not already been displayed.
        /// </summary>
        /// <remarks>Always show the parameter tree - the default - since the subassembly check took too long
        /// for assemblies with many occurrences.  Used to be called on tabPageParms_Enter.
        ///
        /// Also to be used instead of allowing a selection of the tabPageModel1ShowBoth ahead of layout
        /// or whenever, especially the Ctrl-f case, so that layout will always be forced when the model
        /// panel goes from hidden to visible.  If this is not done, the file tree control handle is
        /// recreated and some state such as the current selection is lost.  So forcing layout
        /// (really, constructing the controls up front) eliminates this and may even be better performance,
        /// although the models tree currently starts out blank, so may be less of a backup-layout risk.
        /// </remarks>
        private void TreeViewParameters_Fill()
        {
            if (m_paramTreeShown)
                return;

            TreeView_Fill(treeListDocuments);

            m_paramTreeShown = true;
        }

        /// <summary>
        /// Fills components (model) tree
        /// regardless.  The default would come into play before this if the flags were not consistent
        /// in entering rule editor.
        /// </summary>
        private void TreeViewComponents_Fill()
        {
            if (m_compoTreeShown)
                return;

            TreeView_Fill(treeListComponents);

            m_compoTreeShown = true;
        }


        private void TabControl1_Selected(object sender, DevExpress.XtraTab.TabPageEventArgs e)
        {
            if (e.Page == TabParameters && !m_paramTreeShown)
            {
                TreeViewParameters_Fill();
            }
            // Components tree list
            else if (e.Page == TabComponents && !m_compoTreeShown)
            {
                TreeViewComponents_Fill();
            }
            else if (e.Page == TabFiles && !m_fileListShown)
            {
                ListViewFiles_Fill();
                m_fileListShown = true;
            }
            else if (e.Page == TabSearch)
            {
                TabSearchEnsureHeight();
            }
            else if (e.Page == TabOptions2)
            {
                TabOptionsEnsureHeight();
            }
            else if (e.Page == TabWizards)
            {
                TabWizardsEnsureHeight();
            }
        }

        // Image list init.
        private void TreeView_IconsInit()
        {
            // Clear default icons
            m_treeImageList.Images.Clear();

            Image imageParamNodeInv = ThemeState.IsDarkTheme
                ? Resources.RuleEditorDarkImages.ParamNodeInv
                : Resources.RuleEditorLightImages.ParamNodeInv;

            m_treeIconInvParams = TreeUtil.AddTreeImage(
                imageParamNodeInv, m_treeImageList);

            // add part doc icon
            if (m_doc?.DocumentType == Inventor.DocumentTypeEnum.kAssemblyDocumentObject)
            {
                Image imagePartDoc = ThemeState.IsDarkTheme
                    ? Resources.RuleEditorDarkImages.PartDoc
                    : Resources.RuleEditorLightImages.PartDoc;

                TreeUtil.AddTreeImage(imagePartDoc, m_treeImageList);
            }
        }

        private void TreeView_Fill(CommonTreeList treeViewA)
        {
            TreeView_FillInit(treeViewA);

            TreeView_FillAll(treeViewA);

            // Every fill starts with BeginUnboundLoad in FillInit and must end here, or the tree
            // stays in load mode and is never redrawn.
            treeViewA.EndUnboundLoad();

            // Remove the automatic selection.
            treeViewA.ClearAutomaticSelection();
        }

        private void TreeView_FillInit(TreeList treeViewA)
        {
            treeViewA.BeginUnboundLoad();

            treeViewA.Nodes.Clear();

            treeViewA.StateImageList = m_treeImageList;
        }

        private void TreeView_FillAll(TreeList treeViewA)
        {
            m_curTreeView = treeViewA;

            TreeListNode nodeAllStarts = TreeView_AddDoc(treeViewA.Nodes, m_doc, true);
            if (nodeAllStarts == null) return;

            // Populate the next tree with document parameters.
            if (m_doc?.DocumentType == Inventor.DocumentTypeEnum.kAssemblyDocumentObject
                && m_curTreeView == treeListDocuments)
            {
                // enumerate the documents scanned for parameters
                _docFileEnumerator = m_paramsCont.DocsScanned.GetEnumerator();

                // initiate lazy loading of this tree
                InitializeFileTreeLoadOnScroll();
            }

            // See iLogPost-4: Select first node using event instead
            m_inAutoExpand = true;

            nodeAllStarts.Expand(false);
        }

        private TreeListNode TreeView_AddDoc(TreeListNodes parent,
            Inventor.Document doc, bool doRecurse)
        {
            // Add the associated browsers; as of 2009 they are nodes within a part and you have to
            // select the browser to see it in a different mode.
            if (doc?.BrowserPanes is not null)
            {
                // The first pane with one of these three internal names wins; a document with none
                // of them gets no tree, and FillAll then stops.
                foreach (Inventor.BrowserPane objBrowserPane in doc.BrowserPanes)
                {

                    if (objBrowserPane is not null)
                    {
                        if (objBrowserPane.InternalName == "AmBrowserArrangement")
                        {
                            return TreeView_AddDocPane(parent, doc, objBrowserPane, doRecurse);
                        }
                        else if (objBrowserPane.InternalName == "PmDefault")
                        {
                            return TreeView_AddDocPane(parent, doc, objBrowserPane, doRecurse);
                        }
                        else if (objBrowserPane.InternalName == "DlHierarchy")
                        {
                            return TreeView_AddDocPane(parent, doc, objBrowserPane, doRecurse);
                        }
                    }
                }
            }

            // Return: failure...
            return null;
        }

        private TreeListNode TreeView_AddDocPane(TreeListNodes parent,
            Inventor.Document doc, Inventor.BrowserPane objBrowserPane, bool doRecurse)
        {
            // Node on which to populate the tree.
            Inventor.BrowserNode node = objBrowserPane.TopNode;

            // Level 0: the top node.
            return AddTreeNodeCopy(parent, node, doc,
                    0, doRecurse);
        }

        /// <summary>
        /// Adds a copy of a browser node to the tree.
        /// </summary>
        /// <remarks>
        /// These issues are related to the components tab ("Parameters in one or more components"),
        /// see that in EditorForm for more info.
        /// </remarks>
        private TreeListNode AddTreeNodeCopy(TreeListNodes parent,
            Inventor.BrowserNode sourceNode, Inventor.Document doc, int level, bool doRecurse)
        {
            NativeObjectFromBrowser nobfb = new NativeObjectFromBrowser(sourceNode);

            if (!nobfb.WantedInRuleEditor(m_curTreeView == treeListComponents))
                return null;

            // Deal once with unsupported types - not only is it faster,
            // but all of our treatments need consistency.
            BrowserNodeInterest interest = nobfb.IsInteresting(m_curTreeView == treeListComponents);
            if (interest == BrowserNodeInterest.NotInteresting)
            {
                // Nothing added to the tree! iLogPost-544
                return null;
            }

            // Get definition, casting to native.
            Inventor.NativeBrowserNodeDefinition brnd =
                    sourceNode.BrowserNodeDefinition as Inventor.NativeBrowserNodeDefinition;
            // Without a native definition the node would show text unlike its siblings, so the
            // whole node is left out.
            if (brnd == null)
            {
                // The work that follows after a null here would add a whole bunch of nodes that are
                // not "equivalent" to the others on the branch - because some will show descriptive
                // text and others will not, so we give up and consider the whole work for
                // this node undone. ("Continue")
                return null;
            }

            // Name that cannot be the empty string.  "No name" then.
            string sName = TreeUtil.NativeObjectName(sourceNode, nobfb.NativeObject);
            TreeListNode newNode = parent.Add(new[] { sName });

            // Set for this level.
            int imageIndex = AddTreeImage(brnd.Icon);
            newNode.StateImageIndex = imageIndex;

            // The Tag holds the browser node; BeforeExpand and selection depend on it, and the
            // placeholder's missing Tag tells them apart.
            newNode.Tag = sourceNode;  // TreeView_SelectComponent

            bool addedParameters = false;

            // Initially, expand the top node (document) , which we do in TreeView_FillAll if
            // we're in the right mode (because after filling, the tree is refreshed, etc, so
            // this approach is more robust than any double-click fakes or whatever
            // would be.)
            if (level == 0 && doc == m_doc)
            {
                // The main document's own parameters appear under its top node at once; other
                // documents get theirs when expanded.
                AddParametersUnderNode(newNode, doc);
                addedParameters = true;
            }

            // AutoExpand strategy: remember the expanded icon of folder-like nodes with sub-nodes.
            int nSubNodes = sourceNode.BrowserNodes.Count;
            if (nSubNodes > 0)
            {
                // Only these node kinds get an expanded icon recorded; the derived-part case also
                // needs exactly seven sub-nodes to qualify.
                if (interest == BrowserNodeInterest.NativeNullButChildrenNotNull
                    || nobfb.InventorType == Inventor.ObjectTypeEnum.kAssemblyComponentDefinitionObject
                    || nobfb.InventorType == Inventor.ObjectTypeEnum.kWorkPlaneObject
                    || (nobfb.InventorType == Inventor.ObjectTypeEnum.kDerivedPartComponentDefinitionObject && nSubNodes == 7))
                {
                    // This design forces us to maintain our own map.
                    int imageIndexExpanded = AddTreeImage(brnd.ExpandedIcon);

                    // We need two icons anyway, because NativeBrowserNodeDefinition has only one,
                    // and even if it included a +, on application the "class" accessed through
                    // sourceNode is not updated.  Therefore, in the code having to do with auto-expand,
                    // this could be too slow rummaging for the NativeBrowserNodeDefinition.
                    m_nodeExpandIndices[newNode] = new NodeExpansionIndices(imageIndex, imageIndexExpanded);
                }

            }

            // Only the top node of the main document gets its parameters now; every other node
            // with children returns here unexpanded, and the placeholder child makes the expand
            // arrow appear so the real children load in BeforeExpand.
            if (level != 0 || !addedParameters)
            {
                if (nSubNodes > 0)
                {
                    // "fake node" so dynamic child loading will be triggered
                    // because node.NodeCount==1 && node.Nodes[0].Tag==null
                    if (nobfb.WantExpandInRuleEditor)
                    {
                        // This placeholder has no Tag, which is how BeforeExpand recognizes and
                        // removes it; a placeholder with a Tag would be taken for a real child.
                        newNode.TreeList.AppendNode(new[] { "Features" }, newNode);
                    }
                    return newNode;
                }
            }

            // Recursions...
            if (doRecurse && nSubNodes > 0)
            {
                // The components tree can be very large, so its second level is handed to an
                // enumerator and loaded on scroll instead of recursively; the parameters tree
                // recurses in full.
                if (m_curTreeView == treeListComponents && level == 0)
                {
                    _componentsTreeSecondLevelNodes = sourceNode.BrowserNodes;

                    // initiate lazy loading of this tree
                    _browserNodeEnumerator = ComponentsSecondLevelNodes.GetEnumerator();
                    InitializeComponentsTreeLoadOnScroll();
                }
                else
                {
                    foreach (Inventor.BrowserNode chNode in sourceNode.BrowserNodes)
                    {
                        AddTreeNodeCopy(newNode.Nodes, chNode, doc, level + 1,
                                doRecurse);
                    }
                }
            }

            // return the good news...
            return newNode;
        }

        private IEnumerable<Inventor.BrowserNode> ComponentsSecondLevelNodes
        {
            get
            {
                // Yields lazily over the stored node collection so the scroll loader can pull one
                // node at a time.
                foreach (Inventor.BrowserNode chNode in _componentsTreeSecondLevelNodes)
                {
                    yield return chNode;
                }
            }
        }

        /// <summary>
        /// Get the image index of this picture in the tree list
        /// </summary>
        /// <param name="pict">The IPictureDisp fetched from Inventor.</param>
        /// <returns>Zero-based index within the tree image list.</returns>
        private int AddTreeImage(stdole.IPictureDisp pict)
        {
            // A missing picture gives -1, which the tree shows as no state image.
            if (pict == null)
                return -1;

            // On failure the error is shown and the index of the last image already in the list is
            // still returned, so the node may borrow another image.
            try
            {
                // This one lives forever without a destroy call.
                // But it does not have to be disposed, see iLogPost-526.
                System.Drawing.Icon icon = System.Drawing.Icon.FromHandle(
                    new System.IntPtr(pict.Handle));

                // Always add it to the list...
                m_treeImageList.Images.Add(icon);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            // Return current location.
            return m_treeImageList.Images.Count - 1;
        }

        private void TreeViewParameters_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            TreeViewModel_BeforeExpand(treeListDocuments, e.Node);
        }

        private void TreeViewComponents_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            TreeViewModel_BeforeExpand(treeListComponents, e.Node);
        }

        /// <summary>
        /// Add two levels of the model tree. This cannot be done of the tree is big.
        /// </summary>
        /// <param name="treeViewA"></param>
        /// <param name="selNode"></param>
        /// <remarks>
        /// Used to accept node select event instead; changing to expand; but there are
        /// caveats.  The element has to report that it "has children", and yet listing them out
        /// immediately is too time consuming, and this would be the event chosen because it
        /// is the least expensive to deal with.  This is the current solution for
        /// iLogPost-169 though.</remarks>
        private void TreeViewModel_BeforeExpand(TreeList treeViewA,
            TreeListNode selNode)
        {
            // A flag set just before FillAll expands the top node, so this skips only that one
            // automatic expansion; the top node keeps the children it already has.
            if (m_inAutoExpand)
            {
                m_inAutoExpand = false;
                return;
            }

            // Don't allow branches that clearly once were populated to become repopulated here.
            if (selNode.Nodes.Count > 5)
                return;

            Inventor.BrowserNode br = selNode.Tag as Inventor.BrowserNode;
            if (br != null)
            {
                // Don't be repetitive.
                if (TreeViewModel_NodeIsExpanded(selNode))
                    return;

                NativeObjectFromBrowser nobfb = new NativeObjectFromBrowser(br);

                // Answer this question the same way the model tree does: do not expand unless it will
                // add to the model tree.
                if (nobfb.IsInteresting(m_curTreeView == treeListComponents) == BrowserNodeInterest.NotInteresting)
                {
                    return;
                }

                Inventor.Document fromDoc = null;

                // See iLogPost-254.
                // The workaround: Use ob.Document AND OccurrenceDefinition (see iLogPost-267) AND ReferencedOccurences.
                // Even though in theory OccurrenceDefinition would work everywhere vs. definition (as is already used
                // in CapturePopulateBOM), the big strokes involving Document here would still be needed.
                if (nobfb.NativeObject != null
                    && nobfb.InventorType != Inventor.ObjectTypeEnum.kComponentOccurrenceObject)
                {
                    fromDoc = (Inventor.Document)
                        CadObjectUtil.GetPropertyValue(nobfb.NativeObject, "Document");
                }

                m_curTreeView = treeViewA;
                // EndUnboundLoad sits in finally so an exception while adding nodes does not leave
                // the tree stuck in load mode.
                treeViewA.BeginUnboundLoad();
                try
                {
                    // BeginUnboundLoad reminder: Node addition to a TreeNodeCollection requires that the Text property be set, or an exception will be thrown.

                    // Remove the dummy "fake node" we added in TreeView_AddDoc so it wouldn't look like
                    // this node doesn't have children
                    if (selNode.Nodes.Count == 1
                        && selNode.Nodes[0].Tag == null)
                    {
                        selNode.Nodes.Remove(selNode.Nodes[0]);
                    }

                    // Maybe add parameters under FileName.ipt node.  iLogPost-72...
                    if (nobfb.NativeObject != null
                        && nobfb.InventorType != Inventor.ObjectTypeEnum.kAssemblyComponentDefinitionObject
                        && !MainDialogs.CaptureLogic.IsSubstitutesFolderNode(nobfb))
                    {
                        // For representations.
                        Inventor.Document objectDoc =
                            Utility.GetDocument.GetObjectDocument(nobfb.NativeObject, nobfb.InventorType);

                        if (objectDoc != null)
                        {
                            if (treeViewA == treeListDocuments)
                            {
                                // Add FileName.ipt node with icon etc to the model tree.
                                AddParametersUnderNode(selNode, objectDoc);
                            }
                            else if (!HaveTheSameParameters(nobfb.NativeObject,
                                        objectDoc, selNode.ParentNode))
                            {
                                // Add FileName.ipt node with icon etc to the components tree, but
                                // no need to repeat the same node over and over for the same
                                // thing used in a "repeating pattern."
                                AddParametersUnderNode(selNode, objectDoc);
                            }
                        }
                    }  // : if (nativeOb != null...)

                    // When expanding a compo. tree node representing a model, note that the
                    // level is 2 so that we don't initially process more than two levels
                    // after the Document node, and the level is no longer system-recursed.
                    // We don't have a check for if the content came from a nested doc,
                    // not sure if anything special would go on there anyway.  iLogPost-118.
                    foreach (Inventor.BrowserNode chNode in br.BrowserNodes)
                    {
                        // Level 2 is passed so the lazy path is taken for the grandchildren too:
                        // they get placeholders instead of a full recursion.
                        AddTreeNodeCopy(selNode.Nodes, chNode, fromDoc, 2, true);
                    }
                }
                finally
                {
                    treeViewA.EndUnboundLoad();
                }
            }  // : if br != null
        }

        // Dev19427: DoNotRecurse: Doc might have no ref, yet Occurrence=AssemblyDoc ...
        private static bool TypeIsDoNotRecurse(Inventor.ObjectTypeEnum invType)
        {
            return
                invType == Inventor.ObjectTypeEnum.kSheetMetalComponentDefinitionObject ||
                invType == Inventor.ObjectTypeEnum.kDerivedPartComponentDefinitionObject ||
                invType == Inventor.ObjectTypeEnum.kComponentOccurrencesEnumeratorObject ||
                invType == Inventor.ObjectTypeEnum.kPartComponentDefinitionObject ||
                invType == Inventor.ObjectTypeEnum.kComponentOccurrenceObject;
        }

        private static bool HaveTheSameParameters(Object nativeObject,
            Inventor.Document doc, TreeListNode parent)
        {
            Inventor.BrowserNode br = parent.Tag as Inventor.BrowserNode;
            if (br != null)
            {
                NativeObjectFromBrowser nobfb = new NativeObjectFromBrowser(br);

                if (nobfb.NativeObject == nativeObject)
                {
                    return true;
                }

                // Same document as the parent node: its parameters are already shown.
                if (doc ==
                     Utility.GetDocument.GetObjectDocument(nobfb.NativeObject, nobfb.InventorType))
                {
                    return true;
                }
            }

            return false;
        }

        private static bool TreeViewModel_NodeIsExpanded(TreeListNode selNode)
        {
            foreach (TreeListNode chNode in selNode.Nodes)
            {
                // If any child has a tag of browserNode, we're quite
                // sure the parent has already been expanded.
                if (chNode.Tag != null
                        && chNode.Tag is Inventor.BrowserNode)
                    return true;
            }

            return false;
        }
    }
}
