/*
 * Wraps a hosted WPF rule editor in a WinForms user control that adds a toolbar and a status
 * strip. Nearly every member forwards to the editor through ruleEditor1, which reads the host's
 * child on first use. Events raised by the editor drive the line and column labels, the header
 * hint label and the enabled state of the undo and redo buttons. Toolbar actions insert Visual
 * Basic keyword snippets by focusing the editor and assigning SelectedText, and Load fills the
 * operator and keyword drop-downs. Header editor visibility is tracked through a check button, a
 * static remembered user choice and a flag that separates user toggles from forced ones.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Autodesk.iLogic.Common;
using Autodesk.iLogic.RuleEditor;
using Autodesk.iLogic.Automation;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.CommonUI.Resources;

using iLogic.My.Resources;
using iLogic.Resources;

namespace iLogic.Controls;

public partial class RuleEditor : UserControl
{
    public RuleEditor()
    {
        InitializeComponent();
        // Must use InitializeComponent() before this:
        toolStrip1.UpdateTheme();
        // The three drop-downs hold only text items, so their image margins are turned off below.
        InitializeButtonImages();
        ((ToolStripDropDownMenu)keywordsToolStripDropDownButton.DropDown).ShowImageMargin = false;
        ((ToolStripDropDownMenu)operatorsToolStripDropDownButton.DropDown).ShowImageMargin = false;
        ((ToolStripDropDownMenu)ifThenEndIfToolStripSplitButton.DropDown).ShowImageMargin = false;

        // These handlers keep the status labels, the header toggle and the undo and redo buttons
        // in step with the editor. They go through ruleEditor1, so the host child must already be
        // set by InitializeComponent.
        ruleEditor1.ViewSelectionChanged += RuleEditor1_ViewSelectionChanged;
        ruleEditor1.ForceShowHeader += RuleEditor1_ForceShowHeader;
        ruleEditor1.HeaderEditorTextChanged += RuleEditor1_HeaderEditorTextChanged;
        ruleEditor1.CanUndoRedoChanged += RuleEditor1_CanUndoRedoChanged;
    }

    /// <summary>
    /// Reads the theme once per call and picks each image from the dark or light set. The help icon
    /// comes from the common image sets rather than the rule editor sets. The method is public, so
    /// it can be called again to swap images.
    /// </summary>
    public void InitializeButtonImages()
    {
        bool darkTheme = ThemeState.IsDarkTheme;

        printToolStripButton.Image = darkTheme ? RuleEditorDarkImages.PrintHS : RuleEditorLightImages.PrintHS;
        cutToolStripButton.Image = darkTheme ? RuleEditorDarkImages.CutHS : RuleEditorLightImages.CutHS;
        copyToolStripButton.Image = darkTheme ? RuleEditorDarkImages.CopyHS : RuleEditorLightImages.CopyHS;
        pasteToolStripButton.Image = darkTheme ? RuleEditorDarkImages.PasteHS : RuleEditorLightImages.PasteHS;
        undoToolStripButton.Image = darkTheme ? RuleEditorDarkImages.Edit_UndoHS : RuleEditorLightImages.Edit_UndoHS;
        redoToolStripButton.Image = darkTheme ? RuleEditorDarkImages.Edit_RedoHS : RuleEditorLightImages.Edit_RedoHS;
        indentToolStripButton.Image = darkTheme ? RuleEditorDarkImages.IndentHS : RuleEditorLightImages.IndentHS;
        outdentToolStripButton.Image = darkTheme ? RuleEditorDarkImages.OutdentHS : RuleEditorLightImages.OutdentHS;
        commentToolStripButton.Image = darkTheme ? RuleEditorDarkImages.comment_out : RuleEditorLightImages.comment_out;
        uncommentToolStripButton.Image = darkTheme ? RuleEditorDarkImages.uncomment_out : RuleEditorLightImages.uncomment_out;
        helpToolStripButton.Image = darkTheme ? CommonDarkImages.help : CommonLightImages.help;
    }

    /// <summary>
    /// Each handler is attached directly to the hosted editor's event, so the sender it receives is
    /// whatever the editor passes, not this control.
    /// </summary>
    public event EventHandler DocumentIsModifiedChanged { add { ruleEditor1.DocumentIsModifiedChanged += value; } remove { ruleEditor1.DocumentIsModifiedChanged -= value; } }
    public event EventHandler FindCommand { add { ruleEditor1.FindCommand += value; } remove { ruleEditor1.FindCommand -= value; } }
    public event EventHandler FindNextCommand { add { ruleEditor1.FindNextCommand += value; } remove { ruleEditor1.FindNextCommand -= value; } }
    internal event EventHandler SaveDocumentEvent { add { ruleEditor1.SaveDocumentEvent += value; } remove { ruleEditor1.SaveDocumentEvent -= value; } }
    internal event EventHandler CloseRuleEditEvent { add { ruleEditor1.CloseRuleEditEvent += value; } remove { ruleEditor1.CloseRuleEditEvent -= value; } }

    /// <summary>
    /// The constructor attaches its own handler to this same editor event, so outside subscribers
    /// run alongside the button update.
    /// </summary>
    internal event EventHandler<CanUndoRedoEventArgs> CanUndoRedoChanged { add { ruleEditor1.CanUndoRedoChanged += value; } remove { ruleEditor1.CanUndoRedoChanged -= value; } }

    SERuleEditorWpf _ruleEditor;
    /// <summary>
    /// Cached on first use. While the host has no child, or the child is not a SERuleEditorWpf,
    /// this returns null, and ??= tries again on the next access.
    /// </summary>
    SERuleEditorWpf ruleEditor1
    {
        get
        {
            _ruleEditor ??= seRuleEditorHost.Child as SERuleEditorWpf;
            return _ruleEditor;
        }
    }

    public override string Text
    {
        get
        {
            return ruleEditor1.Text;
        }
        set
        {
            // The header hint depends on the editor's HeaderHasText, so it is recomputed after new
            // text is set.
            ruleEditor1.Text = value;
            UpdateHeaderStatusText();
        }
    }

    public string DocumentTitle
    {
        get
        {
            return ruleEditor1.DocumentTitle;
        }
        set
        {
            ruleEditor1.DocumentTitle = value;
        }
    }

    public bool IsDocumentReadOnly
    {
        get
        {
            return ruleEditor1.IsDocumentReadOnly;
        }
        set
        {
            ruleEditor1.IsDocumentReadOnly = value;
        }
    }

    /// <summary>
    /// Backed by the spring label, which takes whatever width of the status strip the other labels
    /// leave.
    /// </summary>
    public string GeneralStatusText
    {
        get
        {
            return toolStripStatusLabel1.Text;
        }
        set
        {
            toolStripStatusLabel1.Text = value;
        }
    }

    public Color GeneralStatusForeColor
    {
        get
        {
            return toolStripStatusLabel1.ForeColor;
        }
        set
        {
            toolStripStatusLabel1.ForeColor = value;
        }
    }

    /// <summary>
    /// Hides Control.Select so that focus goes into the hosted editor. A call made through a
    /// Control-typed reference still reaches the base Select.
    /// </summary>
    public new void Select()
    {
        ruleEditor1.Select();
    }

    /// <summary>
    /// Zero-based column from the last non-null caret report. A null report clears the labels but
    /// leaves this value unchanged.
    /// </summary>
    internal int CursorColumnNumber { get; private set; }

    /// <summary>
    /// Each label's designer text is captured once, on the first call, and then used as the format
    /// string that receives the number.
    /// </summary>
    string m_lineNumberFormat;
    string m_columnNumberFormat;
    void UpdateLineNumber(LineAndColumnNumberEventArgs e)
    {
        if (e is null)
        {
            lineNumberStatusLabel.Text = string.Empty;
            columnNumberStatusLabel.Text = string.Empty;
            return;
        }
        
        m_lineNumberFormat ??= lineNumberStatusLabel.Text;

        m_columnNumberFormat ??= columnNumberStatusLabel.Text;

        CursorColumnNumber = e.ColumnNumber;
        
        lineNumberStatusLabel.Text = string.Format(CultureInfo.CurrentCulture, m_lineNumberFormat, e.LineNumber + 1);
        columnNumberStatusLabel.Text = string.Format(CultureInfo.CurrentCulture, m_columnNumberFormat, e.ColumnNumber + 1);
    }

    void RuleEditor1_ViewSelectionChanged(object sender, LineAndColumnNumberEventArgs e)
    {
        UpdateLineNumber(e);
    }

    private void UpdateHeaderStatusText()
    {
        // The hint appears only when the header has text and its editor is hidden. Otherwise the
        // label is blanked, and an unchanged value is not reassigned.
        string text = ruleEditor1.HeaderHasText && !HeaderEditorIsVisible ? StringsA1.ClickHeaderToOpenHeaderEditor : string.Empty;
        if (headerStatusLabel.Text != text)
        {
            headerStatusLabel.Text = text;
        }
    }

    private void RuleEditor1_HeaderEditorTextChanged(object sender, EventArgs eventArgs)
    {
        UpdateHeaderStatusText();
    }

    private void RuleEditor1_CanUndoRedoChanged(object sender, CanUndoRedoEventArgs e)
    {
        undoToolStripButton.Enabled = e.CanUndo;
        redoToolStripButton.Enabled = e.CanRedo;
    }

    /// <summary>
    /// Write-only. The delegate is handed straight to the editor.
    /// </summary>
    internal Func<bool> IsExternalRuleHandler { set { ruleEditor1.IsExternalRuleHandler = value; } }

    internal string SelectedText
    {
        get
        {
            return ruleEditor1.SelectedText;
        }

        set
        {
            ruleEditor1.SelectedText = value;
        }
    }

    internal SyntaxEditorColorScheme.ColorSchemes SyntaxColorScheme
    {
        get => ruleEditor1.SyntaxColorScheme;
        set => ruleEditor1.SyntaxColorScheme = value;
    }

    internal nint ParentWindowHandle
    {
        get => ruleEditor1.ParentWindowHandle;
        set => ruleEditor1.ParentWindowHandle = value;
    }

    internal bool? ShowSelectFontDialog()
    {
        return ruleEditor1.ShowSelectFontDialog();
    }

    internal void Cut()
    {
        ruleEditor1.Cut();
    }

    internal void Copy()
    {
        ruleEditor1.Copy();
    }

    internal void Paste()
    {
        ruleEditor1.Paste();
    }

    internal void Undo()
    {
        ruleEditor1.Undo();
    }

    internal void Redo()
    {
        ruleEditor1.Redo();
    }

    internal void CommentSelectedLines()
    {
        ruleEditor1.CommentSelectedLines();
    }

    internal void UncommentSelectedLines()
    {
        ruleEditor1.UncommentSelectedLines();
    }

    internal void IndentSelectedLines()
    {
        ruleEditor1.IndentSelectedLines();
    }

    internal void OutdentSelectedLines()
    {
        ruleEditor1.OutdentSelectedLines();
    }

    internal void FormatDocument()
    {
        ruleEditor1.FormatDocument();
    }

    internal void FormatSelection()
    {
        ruleEditor1.FormatSelection();
    }

    /// <summary>
    /// The search members pass every option and callback straight through. This control keeps no
    /// search state of its own.
    /// </summary>
    internal void Find(string searchText, bool matchCase, bool wholeWord, bool searchUp, Action notFound)
    {
        ruleEditor1.Find(searchText, matchCase, wholeWord, searchUp, notFound);
    }

    internal void FindNext(string searchText, bool matchCase, bool wholeWord, bool searchUp, Action notFound)
    {
        ruleEditor1.FindNext(searchText, matchCase, wholeWord, searchUp, notFound);
    }

    internal void Replace(string searchText, string replaceText, bool matchCase, bool wholeWord, bool searchUp)
    {
        ruleEditor1.Replace(searchText, replaceText, matchCase, wholeWord, searchUp);
    }

    internal void ReplaceAll(string searchText, string replaceText, bool matchCase, bool wholeWord, Action notFound)
    {
        ruleEditor1.ReplaceAll(searchText, replaceText, matchCase, wholeWord, notFound);
    }

    internal void CaptureText(string text)
    {
        ruleEditor1.CaptureText(text);
    }

    internal void AutoIndent()
    {
        ruleEditor1.AutoIndent();
    }

    internal bool HasText => ruleEditor1.HasText;

    internal RuleContext RuleContext
    {
        set
        {
            ruleEditor1.RuleContext = value;
        }
    }

    internal void HiliteInit(int lineNum)
    {
        ruleEditor1.HiliteInit(lineNum);
    }

    internal void HiliteTextChanged()
    {
        ruleEditor1.HiliteTextChanged();
    }

    internal void HiliteUpdateAll()
    {
        ruleEditor1.HiliteUpdateAll();
    }

    internal void SaveEditorState()
    {
        ruleEditor1.SaveEditorState();
    }

    internal void RestoreEditorState()
    {
        ruleEditor1.RestoreEditorState();
    }

    internal void HiliteErrorsOrWarnings(bool doSwitch, Func<int> errorHandler)
    {
        ruleEditor1.HiliteErrorsOrWarnings(doSwitch, errorHandler);
    }

    private void printToolStripButton_Click(object sender, EventArgs e)
    {
        // ParentForm is null when this control is not placed on a Form.
        ruleEditor1.Print(ParentForm);
    }

    private void pageSetupToolStripButton_Click(object sender, EventArgs e)
    {
        ruleEditor1.PageSetup();
    }

    private void cutToolStripButton_Click(object sender, EventArgs e)
    {
        Cut();
    }

    private void copyToolStripButton_Click(object sender, EventArgs e)
    {
        Copy();
    }

    private void pasteToolStripButton_Click(object sender, EventArgs e)
    {
        Paste();
    }

    private void redoToolStripButton_Click(object sender, EventArgs e)
    {
        Redo();
    }

    private void undoToolStripButton_Click(object sender, EventArgs e)
    {
        Undo();
    }

    private void indentToolStripButton_Click(object sender, EventArgs e)
    {
        IndentSelectedLines();
    }

    private void outdentToolStripButton_Click(object sender, EventArgs e)
    {
        OutdentSelectedLines();
    }

    private void commentToolStripButton_Click(object sender, EventArgs e)
    {
        CommentSelectedLines();
    }

    private void uncommentToolStripButton_Click(object sender, EventArgs e)
    {
        UncommentSelectedLines();
    }

    private void helpToolStripButton_Click(object sender, EventArgs e)
    {
        // Opens the Rule_Editor.htm topic under the iLogic help path, using the host application's
        // help manager.
        HelpUtility.ShowHelpTopic(StandardAddInServer.Instance.Application.HelpManager, iLogicDirectories.HelpPath, "Rule_Editor.htm", null);
    }

    private void ifThenEndIfToolStripMenuItem_Click(object sender, EventArgs e)
    {
        // Reuses the split button's click handler, so the menu item and the button insert the same
        // block.
        ifThenEndIfToolStripSplitButton_ButtonClick(sender, e);
    }

    private void elseIfThenToolStripMenuItem_Click(object sender, EventArgs e)
    {
        // StringsA1.MyExpression supplies the condition text. The result is a newline, then
        // "ElseIf <expr> Then", then another newline.
        string expr = StringsA1.MyExpression;
        // Focus is moved into the editor first, so the snippet lands there through SelectedText
        // rather than elsewhere.
        Select();
        SelectedText = Environment.NewLine + "ElseIf " + expr + " Then" + Environment.NewLine;
    }

    private void elseToolStripMenuItem_Click(object sender, EventArgs e)
    {
        Select();
        SelectedText = Environment.NewLine + "Else" + Environment.NewLine;
    }

    private void ifThenEndIfToolStripSplitButton_ButtonClick(object sender, EventArgs e)
    {
        string expr = StringsA1.MyExpression;
        // Traced: newline, "If <expr> Then", newline, newline, "End If", newline. This leaves one
        // empty line between the If and End If lines for the body.
        string snippet = Environment.NewLine + "If " + expr + " Then" + Environment.NewLine;

        snippet += Environment.NewLine + "End If" + Environment.NewLine;
        Select();
        SelectedText = snippet;
    }

    private void DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
        // Tag holds the untrimmed text, so clicking "Mod" inserts " Mod " with its surrounding
        // spaces, while the menu shows the trimmed form.
        string clickedText = (string)e.ClickedItem.Tag;
        Select();
        SelectedText = clickedText;
    }

    private void keywordsToolStripDropDownButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
        DropDownItemClicked(sender, e);
    }

    private void operatorsToolStripDropDownButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
        DropDownItemClicked(sender, e);
    }

    private void RuleEditor_Load(object sender, EventArgs e)
    {
        // The menu text is trimmed for display and the Tag keeps the spacing used on insertion.
        // The Select is lazy and only runs when ToArray is called below.
        IEnumerable<ToolStripMenuItem> operatorItems = new List<string>() { "^", " Mod ", "<>", "<", ">", "<=", ">=", " And ", " Or ", " AndAlso ", " OrElse ", "Not ", " Is ", " IsNot " }
            .Select(static (op) =>
            {
                var item = new ToolStripMenuItem(op.Trim());
                item.Tag = op;
                return item;
            });

        operatorsToolStripDropDownButton.DropDownItems.AddRange(operatorItems.ToArray<ToolStripItem>());

        // Entries equal to "--" become separators instead of menu items. Every other entry is
        // inserted as written, so "Case " keeps its trailing space.
        List<string> rules =
        [
            "Select Case", "Case ", "Case Else", "End Select",
            "--",
            "While", "End While",
            "--",
            "Sub Main()", "Exit Sub", "End Sub",
            "Return", "Exit", "End",
            "--",
            "Class ThisRule", "End Class"
        ];
        foreach (string rule in rules)
        {
            if (rule != "--")
            {
                ToolStripMenuItem item = new ToolStripMenuItem(rule.Trim());
                item.Tag = rule;
                keywordsToolStripDropDownButton.DropDownItems.Add(item);
            }
            else
            {
                keywordsToolStripDropDownButton.DropDownItems.Add(new ToolStripSeparator());
            }
        }
        // The theme is applied after all items are added, so that every item, including these new
        // ones, picks up its owner's theme.
        CommonContextMenuStrip.UpdateItemsOwnerTheme(operatorsToolStripDropDownButton.DropDownItems);

        CommonContextMenuStrip.UpdateItemsOwnerTheme(keywordsToolStripDropDownButton.DropDownItems);

        CommonContextMenuStrip.UpdateItemsOwnerTheme(ifThenEndIfToolStripSplitButton.DropDownItems);
    }

    internal bool AutomaticOutlining => ruleEditor1.AutomaticOutlining;

    internal void ApplyOutlining(OutliningAction action)
    {
        ruleEditor1.ApplyOutlining(action);
    }

    internal void SaveDocument()
    {
        ruleEditor1.SaveDocument();
    }

    protected override void OnFontChanged(EventArgs e)
    {
        // Both strips are given this control's font explicitly before the base handler runs.
        toolStrip1.Font = Font;
        statusStrip1.Font = Font;

        base.OnFontChanged(e);
    }

    internal bool HeaderIsActive => ruleEditor1.HeaderIsActive;

    /// <summary>
    /// Static, so it is shared by every RuleEditor instance. Null means the user has not yet used
    /// the toggle; otherwise it holds the last state the user chose.
    /// </summary>
    private static bool? _headerEditorIsVisibleFromUi;

    /// <summary>
    /// Only a remembered true is restored. False or null leaves the button as it is.
    /// </summary>
    internal void RestoreHeaderEditorIsVisibleDefaultState()
    {
        if (_headerEditorIsVisibleFromUi is true)
        {
            headerVisibilityButton.Checked = true;
        }
    }

    internal bool HeaderEditorIsVisible
    {
        get => ruleEditor1.HeaderEditorIsVisible;
        set
        {
            // The hint text depends on header visibility, so it is refreshed after each change.
            ruleEditor1.HeaderEditorIsVisible = value;
            UpdateHeaderStatusText();
        }
    }

    /// <summary>
    /// Cleared only while RuleEditor1_ForceShowHeader sets the button from code.
    /// </summary>
    private bool headerVisibleChangeIsFromUser = true;

    /// <summary>
    /// CheckedChanged fires for clicks and for changes made in code. Only user changes are
    /// remembered, but visibility is applied in both cases.
    /// </summary>
    private void headerVisibilityButton_CheckedChanged(object sender, EventArgs e)
    {
        bool isChecked = (sender as ToolStripButton).Checked;

        if (headerVisibleChangeIsFromUser)
        {
            _headerEditorIsVisibleFromUi = isChecked;
        }

        HeaderEditorIsVisible = isChecked;
    }

    private void RuleEditor1_ForceShowHeader(object sender, ForceShowHeaderEventArgs e)
    {
        // The header is forced open only if the user never chose a setting or the editor asks to
        // disregard it. A remembered choice of hidden is kept otherwise. If the button is already
        // checked, setting Checked raises no CheckedChanged.
        if (_headerEditorIsVisibleFromUi is null || e.DisregardUISetting)
        {
            headerVisibleChangeIsFromUser = false;
            try
            {
                headerVisibilityButton.Checked = true;
            }
            finally
            {
                // Restored in finally, so later clicks count as user choices even if the change
                // throws.
                headerVisibleChangeIsFromUser = true;
            }
        }
    }
}
