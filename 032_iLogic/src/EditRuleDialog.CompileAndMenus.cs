/*
 * Handles committing and compiling the rules being edited, the rule editor's context menu, the
 * compile error and warning tabs, and the shared capture menu on the model and parameter trees.
 * RuleCompile copies the editor into the rule cache and commits every changed rule, asking first
 * about read-only rule files. Unless the rule is suppressed or straight VB, it then compiles
 * through the evaluate context and refreshes the error lists. cms_Opening stores the tree that
 * opened the capture menu in m_curControl, and Capture_Click later reads that field to choose how
 * to build text for RuleTextBox, so the menu must open before a click is handled.
 * AddParametersUnderNode adds one group node per non-empty parameter category, each group's Tag
 * holding that category's collection.
 */
using Autodesk.iLogic.Core.ManagedAssembly;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.iLogic.Automation;
using Autodesk.iLogic.Common;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.Exec;
using Autodesk.iLogic.Runtime;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using iLogic.Controls;
using iLogic.MinorDialogs;
using iLogic.My;
using iLogic.My.Resources;
using iLogic.Properties;
using iLogic.Resources;
using iLogic.Security;
using iLogic.Utility;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using BrowserNode = Inventor.BrowserNode;
using ComponentOccurrence = Inventor.ComponentOccurrence;
using Document = Inventor.Document;
using DrawingDocument = Inventor.DrawingDocument;
using ModelParameter = Inventor.ModelParameter;
using Parameter = Inventor.Parameter;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

namespace iLogic;

internal partial class EditRuleDialog : ThemeableCommonForm
{
    /// <summary>
    /// Returns the status of a failed compile, or 0 when the compile succeeds, when the rule is
    /// suppressed, or when it is straight VB and nothing is compiled here. Afterwards
    /// m_ruleFileReadOnly tells the caller whether the user declined to write any read-only rule
    /// file.
    /// </summary>
    private int RuleCompile()
    {
        // The cache must be filled first: the commit loop writes its contents, and the options
        // read just below are the ones now set in the dialog, not the rule's earlier options.
        SaveDialogFieldsToRuleCache();

        // save the options in the evaluate context's rule
        RuleOptions oldRuleOptions = this.m_currentRule.RuleOptions;

        // write all changed rules back to the files

        this.m_ruleFileReadOnly = false;
        // The flag was reset just above, so it reports only this compile; every rule in the list
        // gets the check, not just the one in the editor.
        foreach (var ruleInfo2 in this.m_rulesList)
        {
            // Stays false for rules not stored in files, for rules without changes and for
            // writable files, so those rules are committed without a prompt.
            var declined = false;
            if (ruleInfo2.Rule is LmiRuleInFile && ruleInfo2.RuleChanged &&
                FileUtility.IsFileReadOnly(((LmiRuleInFile) ruleInfo2.Rule).FileName))
            {
                // Only rules stored in files, with pending changes, whose file is read-only reach
                // this dialog; OK from it lets the commit go ahead.
                var result = new ReadOnlyExternalRuleDialog(this, ruleInfo2, this.m_evalCont).ShowDialog();
                // Any result other than OK, including closing the dialog, counts as declining.
                declined = (result != DialogResult.OK);
            }

            // Declining a read-only file leaves only that rule uncommitted; the field tells the
            // callers that some rule of this compile was not written.
            if (!declined)
                ruleInfo2.CommitChanges();
            else
                this.m_ruleFileReadOnly = true;
        }

        // compile the rule we're editing
        if (this.CheckBoxSuppressed.Checked == false)
        {
            // The dialog's flags reach the evaluate context only when it holds the same rule
            // object, and RuleFlags is assigned only when the flags differ.
            if (this.m_currentRule.Rule == this.m_evalCont.Rule)
            {
                // the rule we're editing is also the rule in the evaluate context

                if (!oldRuleOptions.IsEqualTo(this.m_evalCont.RuleFlags))
                    this.m_evalCont.RuleFlags = oldRuleOptions;
            }

            // Cleared before compiling so UpdateErrorLists shows only messages from this compile;
            // for a straight VB rule the list stays empty and no refresh happens in this method.
            this.m_ruleErrorList.Clear();
            // The test reads the evaluate context's rule, not m_currentRule, so it is that rule's
            // straight VB option that decides whether a compile happens.
            if (!m_evalCont.Rule.RuleOptions.IsStraightVb)
            {
                // Clear out any data form the approval rule settings
                ApprovalDialogController.RuleRunManually = this.m_evalCont.Rule;
                // RuleRunManually names the rule only while CompileRule runs; the finally block
                // sets it back to null even if the compile throws.
                RuleEvalStatus status;
                try
                {
                    status = this.m_evalCont.CompileRule();
                }
                finally
                {
                    ApprovalDialogController.RuleRunManually = null;
                }

                // show the errors if there are any
                this.UpdateErrorLists();

                // After a failed compile the rule's runtime data and code assembly are cleared
                // through RuleEditAndRun before the status is returned, and the managed-item step
                // below is skipped.
                if (status.status != iLogicStatus.Success)
                {
                    // an error occurred, so clear the cached rule data
                    RuleEditAndRun.RuleClearRuntimeData(this.m_evalCont.Rule, this.m_ourAddin.iLogicCentral, true);
                    RuleEditAndRun.ClearCodeAssembly(this.m_evalCont.Rule, this.m_ourAddin.iLogicCentral);

                    return status.status;
                }

                // Reached only after a successful compile; managed items for the rule and document
                // are cleared only when m_ruleModified is set.
                if (m_ruleModified)
                {
                    // the rule was modified, so we must clear the cache to avoid confusing the iLogicCentral
                    ManagedGroupEditing.ClearManagedItems(this.m_evalCont.Rule, this.m_doc);
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// A new RuleOptions is filled by GetRuleFlags each time, so no option from an earlier call is
    /// carried over. Only m_currentRule is updated; other entries in m_rulesList keep their cached
    /// text.
    /// </summary>
    private void SaveDialogFieldsToRuleCache()
    {
        var ruleOptions = new RuleOptions();
        GetRuleFlags(ruleOptions);
        this.m_currentRule.RuleOptions = ruleOptions;
        this.m_currentRule.RuleText = this.RuleTextBox.Text;
    }

    /// <summary>
    /// Returns false for an empty rule list; otherwise true as soon as one entry reports a change.
    /// </summary>
    private bool AnyRulesChanged()
    {
        // The cache is refreshed first so the comparison sees what is in the editor now; case
        // differences alone also count as a change.
        SaveDialogFieldsToRuleCache();
        return this.m_rulesList.Any(ri => ri.Changed(StringComparison.Ordinal));
    }

    /// <summary>
    /// Images are chosen for the theme in effect at call time, so a theme change later needs
    /// another call to switch them.
    /// </summary>
    private void InitializeContextMenuImages()
    {
        var light = !ThemeState.IsDarkTheme;

        this.CutToolStripMenuItem.Image = light ? RuleEditorLightImages.CutHS : RuleEditorDarkImages.CutHS;
        this.CopyToolStripMenuItem.Image = light ? RuleEditorLightImages.CopyHS : RuleEditorDarkImages.CopyHS;
        this.PasteToolStripMenuItem.Image = light ? RuleEditorLightImages.PasteHS : RuleEditorDarkImages.PasteHS;
        this.UndoToolStripMenuItem.Image = light ? RuleEditorLightImages.Edit_UndoHS : RuleEditorDarkImages.Edit_UndoHS;
        this.RedoToolStripMenuItem.Image = light ? RuleEditorLightImages.Edit_RedoHS : RuleEditorDarkImages.Edit_RedoHS;
        this.CommentOutToolStripMenuItem.Image = light ? RuleEditorLightImages.comment_out : RuleEditorDarkImages.comment_out;
        this.UncommentToolStripMenuItem.Image = light ? RuleEditorLightImages.uncomment_out : RuleEditorDarkImages.uncomment_out;
        this.LeftIndentToolStripMenuItem.Image = light ? RuleEditorLightImages.IndentHS : RuleEditorDarkImages.IndentHS;
        this.RightIndentToolStripMenuItem.Image = light ? RuleEditorLightImages.OutdentHS : RuleEditorDarkImages.OutdentHS;
        this.formatDocumentToolStripMenuItem.Image = light ? RuleEditorLightImages.FormatDocument_16 : RuleEditorDarkImages.FormatDocument_16;
        this.formatSelectionToolStripMenuItem.Image = light ? RuleEditorLightImages.FormatSelection_16 : RuleEditorDarkImages.FormatSelection16;
    }

    /// <summary>
    /// Runs each time the editor's context menu opens, so the enabled and visible states always
    /// match the current selection and header focus.
    /// </summary>
    private void ContextMenuStrip1_Opening(object sender, CancelEventArgs e)
    {
        var hasSelection = this.RuleTextBox.SelectedText.Length > 0;
        this.CutToolStripMenuItem.Enabled = hasSelection;
        this.CopyToolStripMenuItem.Enabled = hasSelection;
        this.CommentOutToolStripMenuItem.Enabled = hasSelection;
        this.UncommentToolStripMenuItem.Enabled = hasSelection;
        this.LeftIndentToolStripMenuItem.Enabled = hasSelection;
        this.RightIndentToolStripMenuItem.Enabled = hasSelection;

        // A whitespace-only selection, for example three spaces (Length 3, trimmed length 0),
        // still enables cut, copy, comment and indent, but not save, capture or format selection.
        var hasValidSelection = hasSelection && this.RuleTextBox.SelectedText.Trim().Length > 0;
        this.SaveSelectedToolStripMenuItem.Enabled = hasValidSelection;
        this.CaptureSnippetToolStripMenuItem.Enabled = hasValidSelection;
        this.formatSelectionToolStripMenuItem.Enabled = hasValidSelection;

        this.startToolStripMenuItem.Visible = !this.RuleTextBox.AutomaticOutlining; // show only when Automatic Outlining is stopped

        // Math functions and text import are hidden while the header has focus; only header
        // statements are offered there, and the reverse holds otherwise.
        var headerActive = this.RuleTextBox.HeaderIsActive;
        // show the header specific menu items only when the header has the focus
        this.MathFunctionsToolStripMenuItem.Visible = !headerActive;
        this.ImportTextToolStripMenuItem.Visible = !headerActive;
        this.headerStatementsToolStripMenuItem.Visible = headerActive;
    }

    /// <summary>
    /// This and the handlers below pass the command straight to RuleTextBox, which acts on its own
    /// selection or caret.
    /// </summary>
    private void CutToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.RuleTextBox.Cut();
    }

    private void CopyToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.RuleTextBox.Copy();
    }

    private void PasteToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.RuleTextBox.Paste();
    }

    private void UndoToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.RuleTextBox.Undo();
    }

    private void RedoToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.RuleTextBox.Redo();
    }

    private void CommentOutToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.RuleTextBox.CommentSelectedLines();
    }

    private void UncommentSelectionToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.RuleTextBox.UncommentSelectedLines();
    }

    private void LeftIndentToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.RuleTextBox.IndentSelectedLines();
    }

    private void RightIndentToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.RuleTextBox.OutdentSelectedLines();
    }

    private void AutoIndent()
    {
        this.RuleTextBox.AutoIndent();
    }

    /// <summary>
    /// Nothing is written when the dialog is cancelled; otherwise the file gets only the selected
    /// text, replacing any earlier content of that file.
    /// </summary>
    private void SaveSelectedToolStripMenuItem_Click(object sender, EventArgs e)
    {
        using (var saveFileDialog1 = new SaveFileDialog())
        {
            saveFileDialog1.Filter = StringsA1.RuleImportExportFilter;
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;
            saveFileDialog1.Title = StringsA1.RuleEditorSaveSelection;
            DialogResult result = saveFileDialog1.ShowDialog();
            if (result == DialogResult.OK)
                File.WriteAllText(saveFileDialog1.FileName, this.RuleTextBox.SelectedText);
        }
    }

    /// <summary>
    /// The whole file is read and given to SetSelectedText, which receives the file's full contents
    /// in one call.
    /// </summary>
    private void ImportTextToolStripMenuItem_Click(object sender, EventArgs e)
    {
        using (var openFileDialog1 = new OpenFileDialog())
        {
            openFileDialog1.Filter = StringsA1.RuleImportExportFilter;
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.Title = StringsA1.RuleEditorSelectFile;

            var result = openFileDialog1.ShowDialog();
            if (result == DialogResult.OK)
            {
                string fileName = openFileDialog1.FileName;
                try
                {
                    // A read failure leaves the editor untouched and shows a warning with the file
                    // name and the exception message.
                    string fileContent = File.ReadAllText(fileName);
                    SetSelectedText(fileContent);
                }
                catch (Exception ex)
                {
                    string msg = string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.ErrorReadingTheFile, fileName) +
                                 Environment.NewLine + ex.Message;
                    MessageBox.Show
                    (
                        msg,
                        CommandResources.EditRule_DisplayName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning
                    );
                }
            }
        }
    }

    /// <summary>
    /// The outlining handlers each pass one OutliningAction to the editor; Start is offered only
    /// while automatic outlining is off, as set in ContextMenuStrip1_Opening.
    /// </summary>
    private void toggleOutliningExpansionToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.RuleTextBox.ApplyOutlining(OutliningAction.ToggleExpansion);
    }

    private void toggleAllOutliningToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.RuleTextBox.ApplyOutlining(OutliningAction.ToggleAll);
    }

    private void stopOutliningToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.RuleTextBox.ApplyOutlining(OutliningAction.Stop);
    }

    private void collapseToDefinitionsToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.RuleTextBox.ApplyOutlining(OutliningAction.CollapseToDefinitions);
    }

    private void startToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.RuleTextBox.ApplyOutlining(OutliningAction.StartAutomatic);
    }

    private void FormatSelectionToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.RuleTextBox.FormatSelection();
    }

    private void FormatDocumentToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.RuleTextBox.FormatDocument();
    }

    /// <summary>
    /// Each MathFunctions entry is a string array whose first element is the function name. A
    /// second element, when present, is appended as given; otherwise "()" is added, so a
    /// one-element entry "F" gets the text "F()".
    /// </summary>
    private void SetupMathFunctionsMenu()
    {
        foreach (var lf in MathFunctions)
        {
            var menuItem = new ToolStripMenuItem(lf[0], null, MathFunctionsOnMenuItemClick);
            //insert this functions into the Selection!!!
            if (lf.Length > 1)
                menuItem.Text = lf[0] + lf[1];
            else
                menuItem.Text = lf[0] + "()";
            // The item's Text is also what gets inserted on a click, so the label and the inserted
            // text cannot differ.
            menuItem.ToolTipText = string.Empty;
            this.MathFunctionsToolStripMenuItem.DropDownItems.Add(menuItem);
        }
    }

    private void MathFunctionsOnMenuItemClick(object sender, EventArgs e)
    {
        var menu = (ToolStripMenuItem) sender;
        //insert this functions into the Selection!!!
        SetSelectedText(menu.Text);
    }

    /// <summary>
    /// Each header statement becomes an item whose text is the keyword itself; a click inserts that
    /// keyword followed by a newline.
    /// </summary>
    private void SetupHeaderStatementsMenu()
    {
        foreach (var keyword in headerStatements)
        {
            var menuItem = new ToolStripMenuItem(keyword, null, HeaderStatementsOnMenuItemClick);
            menuItem.ToolTipText = string.Empty;
            this.headerStatementsToolStripMenuItem.DropDownItems.Add(menuItem);
        }
    }

    private void HeaderStatementsOnMenuItemClick(object sender, EventArgs e)
    {
        var menu = (ToolStripMenuItem) sender;
        //insert this statement plus newline into the Selection!!!
        SetSelectedText(menu.Text + Environment.NewLine);
    }

    /// <summary>
    /// With no list or an empty list both tabs are removed. Otherwise only the Warnings tab is
    /// removed, and only when there are no warnings, so the Errors tab stays even when every entry
    /// is a warning.
    /// </summary>
    private void ErrorTabsDisable()
    {
        // Disable errors or warning tabs if there is nothing to show

        if (m_ruleErrorList == null || m_ruleErrorList.IsEmpty())
        {
            this.TabControl1.TabPages.Remove(this.TabPageErrors);
            this.TabControl1.TabPages.Remove(this.TabPageWarnings);
            return;
        }

        if (m_ruleErrorList != null && !m_ruleErrorList.HasWarnings())
            this.TabControl1.TabPages.Remove(this.TabPageWarnings);

    }

    /// <summary>
    /// Tabs are re-added only if missing, so repeated calls add no duplicates; a re-added page is
    /// appended to the tab set and has the current theme applied again.
    /// </summary>
    private void ErrorTabsEnable()
    {
        if (!this.TabControl1.TabPages.Contains(this.TabPageErrors))
        {
            this.TabControl1.TabPages.Add(this.TabPageErrors);
            this.TabPageErrors.ApplyTheme();
        }
        if (!this.TabControl1.TabPages.Contains(this.TabPageWarnings))
        {
            this.TabControl1.TabPages.Add(this.TabPageWarnings);
            this.TabPageWarnings.ApplyTheme();
        }
    }

    /// <summary>
    /// Returns true when there is at least one message to show. Both data sources are cleared first
    /// so no rows from the last compile remain.
    /// </summary>
    private bool UpdateErrorLists()
    {
        this.treeListCompileWarnings.DataSource = null;
        this.treeListCompileErrors.DataSource = null;

        // Nothing to show
        if (m_ruleErrorList == null || m_ruleErrorList.IsEmpty())
        {
            ErrorTabsDisable();
            return false;
        }
        // Both tabs are added whenever there is any entry, so the Warnings tab can show an empty
        // list when every entry is an error.
        ErrorTabsEnable();

        // List the errors
        var errorList = new List<RuleCompileErrorListItem>();
        var warningList = new List<RuleCompileErrorListItem>();

        // Each compile message goes to exactly one list, chosen by its isWarning flag.
        foreach (RuleCompileError err in this.m_ruleErrorList.Errors)
        {
            if (err.isWarning)
                warningList.Add(new RuleCompileErrorListItem(err));
            else
                errorList.Add(new RuleCompileErrorListItem(err));
        }

        this.treeListCompileWarnings.DataSource = warningList;
        this.treeListCompileErrors.DataSource = errorList;

        // Open the Errors list, focus the first item:
        this.TabControl1.SelectedTabPage = this.TabPageErrors;

        // The Errors tab is selected even when it has no rows; its first node is selected and the
        // list takes focus only when there is at least one error.
        if (this.treeListCompileErrors.Nodes.Count > 0)
        {
            this.treeListCompileErrors.Nodes[0].Selected = true;
            this.treeListCompileErrors.Select();
        }

        return true;
    }

    /// <summary>
    /// Does nothing when no node is selected. Otherwise the editor receives a callback that finds
    /// the rule the message belongs to, switches to it, and returns a zero-based line index.
    /// </summary>
    private void ErrorsOrWarnings_HiliteText(TreeList listV, bool doSwitch)
    {
        if (listV.Selection.Count < 1)
        {
            return;
        }

        RuleTextBox.HiliteErrorsOrWarnings(doSwitch, () =>
        {                       
            var selectedNode = listV.Selection[0];
            // A node whose "Error" cell holds no RuleCompileError yields line index 0.
            if (!(selectedNode["Error"] is RuleCompileError err)) return 0;

            // If the text is from a rule specified by a ThisRule().RuleText tag, 
            // this will activate the rule in the Rules editor.
            var curTextRule = err.GetRule(
                this.m_evalCont.Rule, this.m_ourAddin.iLogicCentral, this.m_doc);
            SwitchToRule(curTextRule);

            return err.lineNum - 1;
        });
    }

    /// <summary>
    /// A double-click passes doSwitch as true; a focus change passes false.
    /// </summary>
    private void ListViewErrors_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        ErrorsOrWarnings_HiliteText(this.treeListCompileErrors, true);
    }

    private void ListViewWarnings_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        ErrorsOrWarnings_HiliteText(this.treeListCompileWarnings, true);
    }

    /// <summary>
    /// Works for whichever TreeList raised the event, since it uses the sender rather than a fixed
    /// list.
    /// </summary>
    private void TreeListCompileErrorsOnFocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
    {
        if (sender is TreeList tl)
        {
            ErrorsOrWarnings_HiliteText(tl, false);
        }
    }

    private void RuleTextBox_TextChanged(object sender, EventArgs e)
    {
        this.RuleTextBox.HiliteTextChanged();
    }

    private void RuleTextBox_HiliteUpdateAll()
    {
        this.RuleTextBox.HiliteUpdateAll();
    }

    /// <summary>
    /// One strip serves four trees; its Opening handler rebuilds the items for whichever tree
    /// opened it. m_curControl is cleared until the menu opens.
    /// </summary>
    private void ParametersMenuInit()
    {
        m_curControl = null;
        this.m_paramContextMenuStrip = new CommonContextMenuStrip
        {
            Name = @"InventorItemContextMenu"
        };
        m_paramContextMenuStrip.UpdateTheme();

        this.m_paramContextMenuStrip.Opening += this.cms_Opening;
        this.treeListDocuments.ContextMenuStrip = this.m_paramContextMenuStrip;
        this.treeListComponents.ContextMenuStrip = this.m_paramContextMenuStrip;
        this.treeListFileParams.ContextMenuStrip = this.m_paramContextMenuStrip;
        this.treeListCompoParams.ContextMenuStrip = this.m_paramContextMenuStrip;
    }

    /// <summary>
    /// When no strip was ever created, only the two fields are nulled; otherwise the Opening
    /// handler is removed before the strip is disposed.
    /// </summary>
    private void ParametersMenuClose()
    {
        if (this.m_paramContextMenuStrip != null)
        {
            this.m_paramContextMenuStrip.Opening -= this.cms_Opening;
            this.m_paramContextMenuStrip.Dispose();
        }
        this.m_paramContextMenuStrip = null;
        this.m_curControl = null;
    }

    /// <summary>
    /// For a codeblocks rule it returns before clearing items or setting Cancel, so the strip opens
    /// with whatever items it held from its last opening.
    /// </summary>
    private void cms_Opening(object sender, CancelEventArgs e)
    {
        if (m_isCodeblocksRule)
        {
            return;
        }
        // The source tree is kept in m_curControl because Capture_Click reads it later to decide
        // how to capture.
        m_curControl = m_paramContextMenuStrip.SourceControl;
        this.m_paramContextMenuStrip.Items.Clear();

        // A source that is not a TreeList gives null and leads to the single Capture Current State
        // item. A TreeList with nothing selected gives an empty list instead, and GetMenuItems
        // decides what that means.
        TreeList listV = m_curControl as TreeList;
        var selectedNodes = listV?.Selection.AsEnumerable().ToList();
        if (selectedNodes is not null)
        {
            // Only nodes that carry a Tag are passed on; untagged nodes are left out.
            List<object> selectedTags = new(selectedNodes.Count);
            foreach (TreeListNode selectedNode in selectedNodes)
            {
                var param = selectedNode.Tag;
                if (param != null)
                {
                    selectedTags.Add(param);
                }
            }
            var capture = new CaptureIntoRule(m_doc);
            var mnu = capture.GetMenuItems(selectedTags);
            //insert these functions into the Selection!!!
            if (mnu == null || mnu.Count == 0)
            {
                // When GetMenuItems offers nothing, the menu is not shown at all.
                e.Cancel = true;
                return;
            }
            foreach (string mnuItem in mnu)
            {
                ToolStripMenuItem tsmi = (ToolStripMenuItem)this.m_paramContextMenuStrip.Items.Add(mnuItem);
                tsmi.Click += this.Capture_Click;

                // Only the components tree lists every returned command; other trees show only the
                // first one, so three returned commands on the documents tree give a single item.
                if (listV != this.treeListComponents)
                {
                    break;
                }
            }
        }
        else
        {
            //insert this functions into the Selection!!!
            // Add "Capture Current State" command:
            ToolStripMenuItem tsmi = (ToolStripMenuItem)
                this.m_paramContextMenuStrip.Items.Add(RuleSyntaxTips.CaptureCurrentState);
            tsmi.Click += this.Capture_Click;
        }
        e.Cancel = false;
    }

    /// <summary>
    /// The wait cursor is shown for the whole capture and restored when the using block ends, even
    /// if the capture throws.
    /// </summary>
    private void Capture_Click(object sender, EventArgs e)
    {
        using (new WaitCursor())
        {
            Capture_Click_Inner(sender, e);
        }
    }

    /// <summary>
    /// The clicked item's text is passed to CaptureIntoRule as the chosen command, together with
    /// the editor's cursor column and current text. The branch taken depends on m_curControl, which
    /// cms_Opening set.
    /// </summary>
    private void Capture_Click_Inner(object sender, EventArgs e)
    {
        var ucsToUcsConstraintCapture = new UcsToUcsConstraintCapture(m_doc);
        var capture = new CaptureIntoRule(m_doc, m_evalCont, CheckBoxCaptureDynaCompo.Checked,
            ucsToUcsConstraintCapture, RuleTextBox.CursorColumnNumber, ((ToolStripMenuItem)sender).Text, RuleTextBox.Text);

        // Only the focused node is captured here, not the whole selection; with no focused node
        // nothing is inserted.
        if (m_curControl == this.treeListDocuments)
        {
            TreeList tree = (TreeList)m_curControl;
            if (tree.FocusedNode == null)
            {
                return;
            }

            // add the parameter of the selected node
            var unknownObj = tree.FocusedNode.Tag;
            capture.CaptureParametersFromInventorNode(unknownObj, null);
        }
        else if (m_curControl == this.treeListComponents)
        {
            // This branch builds its own CaptureIntoRule and returns before the shared insert at
            // the end, so the capture object created above is not used here.
            CaptureIntoRule captureInner = new CaptureIntoRule(m_doc, m_evalCont, CheckBoxCaptureDynaCompo.Checked,
                ucsToUcsConstraintCapture, RuleTextBox.CursorColumnNumber, ((ToolStripMenuItem)sender).Text, RuleTextBox.Text);
            foreach (TreeListNode node in ((TreeList)m_curControl).Selection.AsEnumerable().ToList())
            {
                if (node is not null)
                {
                    var unknownObj = node.Tag;
                    IList<ComponentOccurrence> occurrences = null;
                    // When the node's parent carries a BrowserNode, the component path from that
                    // node is passed with the capture; otherwise occurrences stays null.
                    if (node.ParentNode?.Tag is BrowserNode parentBrowserNode)
                    {
                        var nativeObjectFromBrowser = new NativeObjectFromBrowserWithComponent(parentBrowserNode);
                        occurrences = nativeObjectFromBrowser.FullOccurrencePath;
                    }
                    captureInner.CaptureParametersFromInventorNode(unknownObj, occurrences);
                    // After each node the cached text is set to the editor text plus everything
                    // captured so far, so each later capture runs against that combined text.
                    captureInner.UpdateCachedEditorText(RuleTextBox.Text + captureInner.Text);
                }
            }

            // Constraints and then iMate results gathered during the node captures are captured
            // only after every node is done, and the cached text is updated after each one.
            foreach (var constraint in captureInner.CollectedConstraints)
            {
                captureInner.CaptureParametersFromInvObject(constraint, false, null, null);
                captureInner.UpdateCachedEditorText(RuleTextBox.Text + captureInner.Text);
            }
            foreach (var iMateResult in captureInner.CollectediMateResults)
            {
                captureInner.CaptureParametersFromInvObject(iMateResult, false, null, null);
                captureInner.UpdateCachedEditorText(RuleTextBox.Text + captureInner.Text);
            }

            // The text from all nodes, constraints and iMate results is inserted in one call.
            RuleTextBox.CaptureText(captureInner.Text);
            return;
        }
        else if (m_curControl == this.treeListCompoParams || m_curControl == this.treeListFileParams)
        {
            // find all the selected parameters
            TreeListParams_CaptureParams((TreeList)m_curControl, capture);
        }

        // For a source that matches none of the trees, no capture method runs, and the text of the
        // capture object as constructed is inserted.
        RuleTextBox.CaptureText(capture.Text);
    }

    /// <summary>
    /// Does nothing for an empty selection. The occurrence path is read from the first column's Tag
    /// and is null when that Tag is not an occurrence list.
    /// </summary>
    public static void TreeListParams_CaptureParams(TreeList listV, CaptureIntoRule capture)
    {
        if (listV.Selection.Count < 1)
        {
            return;
        }

        var occurrences = listV.Columns[0].Tag as IList<ComponentOccurrence>;

        foreach (TreeListNode curItem in listV.Selection)
        {
            // A node is skipped unless its "Parameter" cell holds a Parameter, its value is
            // modifiable, and it is not a model parameter whose parent is a drawing document.
            if (curItem["Parameter"] is Parameter param)
            {
                // exclude sheet metal parameters under Modeltree\Parts
                if (!(param is ModelParameter && param.Parent is DrawingDocument))
                {
                    // exclude parameters with readonly values
                    if (ParamUtil.ValueIsModifiable(param))
                        capture.AddParamAndExpWithCheck(param, occurrences, false);
                }
            }
        }
        // Runs once for any non-empty selection, even when every selected node was skipped.
        capture.AddParamBlockFinish(occurrences);
    }

    private static void ModelTreeSetDisplayOptions(TreeList tree)
    {
        tree.OptionsView.ShowIndicator = false; // don't show node indicator
        tree.OptionsView.ShowColumns = false; // don't show the header column
        tree.OptionsView.ShowHorzLines = false;  // suppress horizontal grid lines
        tree.OptionsView.ShowVertLines = false; // suppress vertical grid lines
    }

    /// <summary>
    /// The saved choice applies only to assemblies; any other root always opens the Components tab.
    /// The components tree is filled here, the parameters tab is only selected, and an unknown
    /// saved value leaves the tab as it is.
    /// </summary>
    private void ModelTreeInitialChoice()
    {
        var choice = (ModelTreeIndex) iLogic.Properties.Settings.Default.EditRuleCurrentModelTree;
        if (!m_rootIsAssem)
        {
            choice = ModelTreeIndex.ComponentsTree;
        }

        switch (choice)
        {
            case ModelTreeIndex.ComponentsTree:
                this.TabControl1.SelectedTabPage = this.TabComponents;
                TreeViewComponents_Fill();
                break;
            case ModelTreeIndex.ParametersTree:
                this.TabControl1.SelectedTabPage = this.TabParameters;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only assemblies write the setting, so parts never overwrite the saved choice; any tab other
    /// than these two leaves it unchanged.
    /// </summary>
    private void ModelTreeSaveChoice()
    {
        if (!m_rootIsAssem) return;

        var currentChoice = this.TabControl1.SelectedTabPage;
        if (currentChoice == this.TabParameters)
        {
            iLogic.Properties.Settings.Default.EditRuleCurrentModelTree = (int)ModelTreeIndex.ParametersTree;
        }
        else if (currentChoice == this.TabComponents)
        {
            iLogic.Properties.Settings.Default.EditRuleCurrentModelTree = (int)ModelTreeIndex.ComponentsTree;
        }
    }

    /// <summary>
    /// Adds nothing when the document's parameters come back null. Otherwise it appends child
    /// groups in a fixed order: model, sheet metal, reference, finish, user, Excel, linked. Each
    /// group is added only when it has content, and all groups share one icon.
    /// </summary>
    private void AddParametersUnderNode(TreeListNode destNode, Document doc)
    {
        var allParams = CadDocUtil.DocGetParams(doc);
        var sheetMetalParams = SheetMetalUtil.GetSheetMetalParameters(doc);

        if (allParams != null)
        {
            // make sure there is something to add
            var tree = destNode.TreeList;

            if (allParams.ModelParameters != null && allParams.ModelParameters.Count > 0)
            {
                TreeListNode newNode = tree.AppendNode(new object[] { StringsA1.ParametersModel }, destNode);
                newNode.StateImageIndex = this.m_treeIconInvParams;
                newNode.Tag = allParams.ModelParameters;
            }

            if (sheetMetalParams.Count > 0)
            {
                TreeListNode newNode = tree.AppendNode(new object[] { StringsA1.ParametersSheetMetal }, destNode);
                newNode.StateImageIndex = this.m_treeIconInvParams;
                newNode.Tag = sheetMetalParams;
            }

            // The Reference group appears only when ReferenceParameters has more entries than the
            // sheet-metal list, so 5 reference and 5 sheet-metal parameters give no Reference
            // node. Its Tag is whatever GetReferenceParameters returns for the two lists.
            if (allParams.ReferenceParameters != null && allParams.ReferenceParameters.Count > sheetMetalParams.Count)
            {
                TreeListNode newNode = tree.AppendNode(new object[] { StringsA1.ParametersReference }, destNode);
                newNode.StateImageIndex = this.m_treeIconInvParams;
                newNode.Tag = SheetMetalUtil.GetReferenceParameters(allParams, sheetMetalParams);
            }

            if (allParams.FinishParameters.Count > 0)
            {
                TreeListNode newNode = tree.AppendNode(new object[] { StringsA1.ParametersFinish }, destNode);
                newNode.StateImageIndex = this.m_treeIconInvParams;
                newNode.Tag = allParams.FinishParameters;
            }

            if (allParams.UserParameters.Count > 0)
            {
                TreeListNode newNode = tree.AppendNode(new object[] { StringsA1.ParametersUser }, destNode);
                newNode.StateImageIndex = this.m_treeIconInvParams;
                newNode.Tag = allParams.UserParameters;
            }

            // Parameter tables produce a group only when HasExcelParameters reports Excel
            // parameters in them, not merely when the collection is non-empty.
            if (allParams.ParameterTables != null && ParamListUtil.HasExcelParameters(allParams.ParameterTables))
            {
                TreeListNode newNode = tree.AppendNode(new object[] { StringsA1.ParametersExcel }, destNode);
                newNode.StateImageIndex = this.m_treeIconInvParams;
                newNode.Tag = allParams.ParameterTables;
            }

            if (allParams.DerivedParameterTables != null && allParams.DerivedParameterTables.Count > 0)
            {
                TreeListNode newNode = tree.AppendNode(new object[] { StringsA1.ParametersLinked }, destNode);
                newNode.StateImageIndex = this.m_treeIconInvParams;
                newNode.Tag = allParams.DerivedParameterTables;
            }
        }
    }
}
