/*
 * Wraps the XAML-defined SyntaxEditorControl so that rule-editing forms can drive a WPF code
 * editor through one object. Almost every member forwards straight to that inner control, its
 * selected view or its code and header editors. The custom event accessors attach subscribers
 * directly to the inner control's events. DocumentIsModifiedChanged and ViewSelectionChanged are
 * instead re-raised from handlers hooked in the constructor. Find and replace build an
 * EditorSearchOptions from the caller's flags, run it on the selected view's searcher and then
 * return focus to the selected editor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Text;
using System.Windows.Forms;
using Autodesk.iLogic.RuleEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Primitives;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using KeyEventHandler = System.Windows.Input.KeyEventHandler;
using MouseButtonEventArgs = System.Windows.Input.MouseButtonEventArgs;
using MouseButtonEventHandler = System.Windows.Input.MouseButtonEventHandler;

namespace iLogic.Controls;

/// <summary>
///     Interaction logic for SERuleEditorWpf.xaml
/// </summary>
public partial class SERuleEditorWpf
{
	public SERuleEditorWpf()
	{
		InitializeComponent();
		// Hooked once here so the two re-raised events below work for the whole life of the
		// control, whoever subscribes later.
		SyntaxEditorControl.DocumentIsModifiedChanged += SyntaxEditorControl1_DocumentIsModifiedChanged;
		SyntaxEditorControl.ViewSelectionChanged += SyntaxEditorControlViewSelectionChanged;
	}


	/// <summary>
	/// Reads and writes the whole document text of the inner control, replacing all of it on set.
	/// </summary>
	internal string Text
	{
		get => SyntaxEditorControl.DocumentText;
		set => SyntaxEditorControl.DocumentText = value;
	}

	internal RuleContext RuleContext
	{
		set => SyntaxEditorControl.RuleContext = value;
	}

	public string DocumentTitle
	{
		get => SyntaxEditorControl.CodeEditor.PrintSettings.DocumentTitle;
		set => SyntaxEditorControl.CodeEditor.PrintSettings.DocumentTitle = value;
	}

	/// <summary>
	/// The getter reads only the code editor, but the setter applies the flag to both the code and
	/// header editors so neither can be edited on its own.
	/// </summary>
	public bool IsDocumentReadOnly
	{
		get => SyntaxEditorControl.CodeEditor.IsDocumentReadOnly;
		set
		{
			SyntaxEditorControl.CodeEditor.IsDocumentReadOnly = value;
			SyntaxEditorControl.HeaderEditor.IsDocumentReadOnly = value;
		}
	}

	internal event EventHandler<ForceShowHeaderEventArgs> ForceShowHeader
	{
		// Subscribers are added to the inner control itself, so the sender they receive is that
		// control and not this wrapper.
		add => SyntaxEditorControl.ForceShowHeader += value;
		remove => SyntaxEditorControl.ForceShowHeader -= value;
	}

	internal event EventHandler HeaderEditorTextChanged
	{
		add => SyntaxEditorControl.HeaderEditorTextChanged += value;
		remove => SyntaxEditorControl.HeaderEditorTextChanged -= value;
	}

	internal event EventHandler FindCommand
	{
		add => SyntaxEditorControl.FindCommand += value;
		remove => SyntaxEditorControl.FindCommand -= value;
	}

	internal event EventHandler FindNextCommand
	{
		add => SyntaxEditorControl.FindNextCommand += value;
		remove => SyntaxEditorControl.FindNextCommand -= value;
	}

	internal event EventHandler SaveDocumentEvent
	{
		add => SyntaxEditorControl.SaveDocumentEvent += value;
		remove => SyntaxEditorControl.SaveDocumentEvent -= value;
	}

	internal event EventHandler CloseRuleEditEvent
	{
		add => SyntaxEditorControl.CloseRuleEditEvent += value;
		remove => SyntaxEditorControl.CloseRuleEditEvent -= value;
	}

	internal event EventHandler<CanUndoRedoEventArgs> CanUndoRedoChanged
	{
		add => SyntaxEditorControl.CanUndoRedoChanged += value;
		remove => SyntaxEditorControl.CanUndoRedoChanged -= value;
	}

	internal void Select()
	{
		SyntaxEditorControl.SetFocusToCodeEditor();
	}

	/// <summary>
	/// Reads the selection from the inner control, but writes through the selected view, which
	/// replaces that view's current selection with the given text.
	/// </summary>
	internal string SelectedText
	{
		get => SyntaxEditorControl.SelectedText;
		set => SyntaxEditorControl.SelectedView.SelectedText = value;
	}

	internal IntPtr ParentWindowHandle
	{
		get => SyntaxEditorControl.ParentWindowHandle;
		set => SyntaxEditorControl.ParentWindowHandle = value;
	}

	internal bool? ShowSelectFontDialog()
	{
		return SyntaxEditorControl.ShowSelectFontDialog();
	}

	internal void Cut()
	{
		SyntaxEditorControl.Cut();
	}

	internal void Copy()
	{
		SyntaxEditorControl.Copy();
	}

	internal void Paste()
	{
		SyntaxEditorControl.Paste();
	}

	internal void Undo()
	{
		SyntaxEditorControl.Undo();
	}

	internal void Redo()
	{
		SyntaxEditorControl.Redo();
	}

	internal void Print(Form parent)
	{
		SyntaxEditorControl.Print(parent);
	}

	internal void PageSetup()
	{
	}

	/// <summary>
	/// Acts only when the selected view is an EditorView; any other view makes the call do nothing.
	/// </summary>
	internal void CommentSelectedLines()
	{
		(SyntaxEditorControl.SelectedView as EditorView)?.CommentLines();
	}

	internal void UncommentSelectedLines()
	{
		(SyntaxEditorControl.SelectedView as EditorView)?.UncommentLines();
	}

	internal void IndentSelectedLines()
	{
		(SyntaxEditorControl.SelectedView as EditorView)?.Indent();
	}

	internal void OutdentSelectedLines()
	{
		(SyntaxEditorControl.SelectedView as EditorView)?.Outdent();
	}

	internal void FormatDocument()
	{
		SyntaxEditorControl.FormatDocument();
	}

	internal void FormatSelection()
	{
		SyntaxEditorControl.FormatSelection();
	}

	/// <summary>
	/// Shared by Find, Replace and ReplaceAll so all three build their options the same way.
	/// ReplaceText is added afterwards by the replace paths only.
	/// </summary>
	private static EditorSearchOptions NewFindReplaceOptions(string searchText, bool matchCase, bool wholeWord,
		bool searchUp)
	{
		return new EditorSearchOptions
		{
			FindText = searchText,
			SearchUp = searchUp,
			MatchCase = matchCase,
			MatchWholeWord = wholeWord
		};
	}

	/// <summary>
	/// doFindNext picks FindNext for continuing a search and FindCurrentOrNext for a fresh one,
	/// where a match at the current position may be returned. notFound is called, and focus is
	/// moved, only when doFocus is true and the searcher returned a result set. Focus still moves
	/// to the editor after notFound has run.
	/// </summary>
	private void Find(string searchText, bool doFocus, bool matchCase, bool wholeWord, bool searchUp, bool doFindNext, Action notFound)
	{
		var searchOptions = NewFindReplaceOptions(searchText, matchCase, wholeWord, searchUp);
		var searcher = SyntaxEditorControl.SelectedView.Searcher;
		var searchResultSet =
			doFindNext ?
				searcher.FindNext(searchOptions) :
				searcher.FindCurrentOrNext(searchOptions);

		if (!doFocus || searchResultSet is null) return;
		if (searchResultSet.Results.Count == 0)
		{
			notFound();
		}
		SyntaxEditorControl.SelectedEditorControl.Focus();
	}

	internal void Find(string searchText, bool matchCase, bool wholeWord, bool searchUp, Action notFound)
	{
		Find(searchText, true, matchCase, wholeWord, searchUp, false, notFound);
	}

	internal void FindNext(string searchText, bool matchCase, bool wholeWord, bool searchUp, Action notFound)
	{
		Find(searchText, true, matchCase, wholeWord, searchUp, true, notFound);
	} 

	/// <summary>
	/// Replaces the next match in the chosen direction and then gives focus back to the selected
	/// editor.
	/// </summary>
	internal void Replace(string searchText, string replaceText, bool matchCase, bool wholeWord, bool searchUp)
	{
		var searchOptions = NewFindReplaceOptions(searchText, matchCase, wholeWord, searchUp);
		searchOptions.ReplaceText = replaceText;
		SyntaxEditorControl.SelectedView.Searcher.ReplaceNext(searchOptions);
		SyntaxEditorControl.SelectedEditorControl.Focus();
	}

	/// <summary>
	/// The direction is fixed to forward, because the whole document is processed. Focus moves only
	/// when a result set comes back.
	/// </summary>
	private void ReplaceAll(string searchText, string replaceText, bool doFocus, bool matchCase, bool wholeWord, Action notFound)
	{
		var searchOptions = NewFindReplaceOptions(searchText, matchCase, wholeWord, false);
		searchOptions.ReplaceText = replaceText;
		var searchResultSet = SyntaxEditorControl.SelectedView.Searcher.ReplaceAll(searchOptions);

		if (doFocus && searchResultSet is not null)
			SyntaxEditorControl.SelectedEditorControl.Focus();
	}

	internal void ReplaceAll(string searchText, string replaceText, bool matchCase, bool wholeWord, Action notFound)
	{
		ReplaceAll(searchText, replaceText, true, matchCase, wholeWord, notFound);
	}

	internal void CaptureText(string text)
	{
		// Null or empty text is ignored, so the inner control never receives it.
		if (string.IsNullOrEmpty(text)) return;
		SyntaxEditorControl.CaptureText(text);
	}

	internal void AutoIndent()
	{
	}

	/// <summary>
	/// Counts as having text only at two or more characters; a document holding "a" reports false.
	/// </summary>
	internal bool HasText => SyntaxEditorControl.DocumentText.Length >= 2;

	internal bool Modified => SyntaxEditorControl.DocumentModified;

	internal Func<bool> IsExternalRuleHandler { get; set; }

	private bool IsExternalRule => IsExternalRuleHandler?.Invoke() ?? false; // Assume false not external

	#region  Error and Warning highlighting and status

	/// <summary>
	/// Any negative line number, such as -1, leaves the selection untouched.
	/// </summary>
	internal void HiliteInit(int lineNum)
	{
		if (lineNum > -1) SyntaxEditorControl.SelectLine(lineNum);
	}

	internal void HiliteTextChanged()
	{
	}

	internal void HiliteUpdateAll()
	{ 
	}

	/// <summary>
	/// errorHandler is called once to get the line. That line is selected, and then either focus
	/// moves to the editor (doSwitch) or the line is marked as an error without changing focus.
	/// </summary>
	internal void HiliteErrorsOrWarnings(bool doSwitch, Func<int> errorHandler)
	{
		var errorLine = errorHandler();

		SyntaxEditorControl.SelectLine(errorLine);
		if (doSwitch)
			SyntaxEditorControl.SelectedEditorControl.Focus();
		else
			SyntaxEditorControl.SetError(errorLine);
	}
	#endregion

	internal void ApplyOutlining(OutliningAction action)
	{
		SyntaxEditorControl.ApplyOutlining(action);
	}

	internal bool AutomaticOutlining => SyntaxEditorControl.AutomaticOutlining;

	internal bool HeaderEditorIsVisible
	{
		get => SyntaxEditorControl.ViewModel.HeaderEditorIsVisible;
		set => SyntaxEditorControl.ViewModel.HeaderEditorIsVisible = value;
	}

	internal void SaveDocument()
	{
		SyntaxEditorControl.SaveDocument();
	}

	internal bool HeaderIsActive => SyntaxEditorControl.HeaderIsActive;

	internal bool HeaderHasText => SyntaxEditorControl.HeaderHasText;

	public event EventHandler DocumentIsModifiedChanged;

	internal void SaveEditorState()
	{
		SyntaxEditorControl.SaveEditorState();
	}

	internal void RestoreEditorState()
	{
		SyntaxEditorControl.RestoreEditorState();
	}

	/// <summary>
	/// Re-raised with the inner control's sender and arguments unchanged.
	/// </summary>
	private void SyntaxEditorControl1_DocumentIsModifiedChanged(object sender, EventArgs e)
	{
		DocumentIsModifiedChanged?.Invoke(sender, e);
	}

	internal event EventHandler<LineAndColumnNumberEventArgs> ViewSelectionChanged;

	/// <summary>
	/// Unlike the modified event, this one is re-raised with this wrapper as the sender.
	/// </summary>
	private void SyntaxEditorControlViewSelectionChanged(object sender, LineAndColumnNumberEventArgs e)
	{
		ViewSelectionChanged?.Invoke(this, e);
	}

	/// <summary>
	/// Holds the last scheme set through SyntaxColorScheme. It is never read back from the editor
	/// and starts at the enum's default value.
	/// </summary>
	private SyntaxEditorColorScheme.ColorSchemes _currentScheme;

	internal SyntaxEditorColorScheme.ColorSchemes SyntaxColorScheme
	{
		get => _currentScheme;
		// The scheme is applied to the document's language first, so if ChangeLanguageScheme
		// throws, the stored value keeps its old scheme.
		set
		{
			SyntaxEditorColorScheme.ChangeLanguageScheme(SyntaxEditorControl.CodeEditor.Document.Language, value);
			_currentScheme = value;
		}
	}
}
