/*
 * A WPF control that shows one rule as two SyntaxEditor instances: HeaderEditor for header
 * statements and CodeEditor for the body. The model splits rule text into a header file and a main
 * file when the text is set, and DocumentText joins the two editors back together. The header text
 * and the model's automatic header and footer are also handed to CodeEditor as hidden header and
 * footer text. Header-keyword lines that appear near the top of the code are moved into
 * HeaderEditor as they are typed or pasted. Line numbers, selection, undo state and editor
 * commands are coordinated across both editors. Scroll, caret and outlining state are stored under
 * a hash of the code text so they can be restored when the same text is shown again.
 */
using ActiproSoftware.Text;
using ActiproSoftware.Text.Implementation;
using ActiproSoftware.Text.Tagging.Implementation;
using ActiproSoftware.Text.Undo;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Indicators;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Primitives;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.CommonUI;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.RuleEditor;
using iLogic.ManagedDrawing;
using iLogic.Properties;
using Autodesk.UiaSupport;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using IEditorDocument = ActiproSoftware.Text.IEditorDocument;

#nullable enable

namespace iLogic.Controls;

public partial class SyntaxEditorControlWpf
{
	// Scroll + caret memento by text fingerprint (static, shared across instances)
	private static readonly Dictionary<string, TextViewScrollState> _scrollStates = new();
	/// <summary>
	/// Uses the same keys as _scrollStates, produced by GetStateKey from the code text only, so any
	/// edit to the code yields a different key and the old caret is not found.
	/// </summary>
	private static readonly Dictionary<string, TextPosition> _caretPositions = new();

	private readonly SyntaxEditorControlModel _model;
	private readonly SyntaxEditorControlViewModel _viewModel;
	/// <summary>
	/// Always CodeEditor or HeaderEditor once constructed; assign it only through
	/// ActiveSyntaxEditor so the undo/redo subscriptions follow it.
	/// </summary>
	private SyntaxEditor? _activeSyntaxEditor;
	/// <summary>
	/// While true, OnViewSelectionChanged leaves the other editor's selection alone; it is set only
	/// briefly and reset in finally blocks.
	/// </summary>
	private bool _allowSelectBoth;
	/// <summary>
	/// Set while this class itself edits CodeEditor (deleting moved header lines, rebuilding
	/// header/footer) so OnCodeDocumentTextChanged returns at once instead of rescanning its own
	/// change.
	/// </summary>
	private bool inOurChange;
	
    /// <summary>
    /// Carries CanUndo/CanRedo of the active editor only, raised on every stack change and on every
    /// switch of active editor.
    /// </summary>
    internal event EventHandler<CanUndoRedoEventArgs>? CanUndoRedoChanged;

	public SyntaxEditorControlWpf()
	{
		InitializeComponent();

		// Restore the last known font that the user selected in the font dialog before
		// a callback event is fired.
		RestorePersistedFont();
		// Going through the property subscribes CodeEditor's undo and redo stacks and raises the
		// first CanUndoRedoChanged.
		ActiveSyntaxEditor = CodeEditor;
		CodeEditor.IsDefaultContextMenuEnabled = false;
		HeaderEditor.IsDefaultContextMenuEnabled = false;
		// Enable HTML Cut/Copy/Drag&Drop so colours and fonts are preserved when pasting
		// into other rich-text applications
		CodeEditor.CanCutCopyDragWithHtml = true;
		HeaderEditor.CanCutCopyDragWithHtml = true;
		// Inside a process named devenv the constructor returns here, before the model, view
		// model, DataContext and language are set.
		if (Process.GetCurrentProcess().ProcessName == "devenv")
		{
			return;
		}

		_model = new SyntaxEditorControlModel();
		_viewModel = new SyntaxEditorControlViewModel();
		DataContext = _viewModel;

		// Both editors share one language instance, so service registrations on it (see Print)
		// affect both.
		CodeEditor.Document.Language = _model.Language;
		HeaderEditor.Document.Language = _model.Language;
	}

	private void OnUndoRedoStackChanged(object? sender, EventArgs e)
	{
		// Reads whichever editor is active at call time, so when the ActiveSyntaxEditor setter
		// calls it after switching it reports the new editor.
		IUndoHistory undoRedoHistory = ActiveSyntaxEditor.Document.UndoHistory;
		var eventArgs = new CanUndoRedoEventArgs()
			{CanUndo = undoRedoHistory.CanUndo, CanRedo = undoRedoHistory.CanRedo};
		CanUndoRedoChanged?.Invoke(this, eventArgs);
	}

	internal SyntaxEditorControlViewModel ViewModel => _viewModel;

	internal string DocumentText
	{
		get
		{
			// With a non-empty header the result is header text, a newline if the header lacks a
			// trailing one, then the code text; with an empty header it is the code text alone.
			if (HeaderEditor != null)
			{
				string text = HeaderEditor.Document.CurrentSnapshot.Text;
				if (!string.IsNullOrEmpty(text))
				{
					text = SyntaxEditorControlModel.AddNewlineIfRequired(text);
					// use the raw code text so that we don't have the compiler text added
					// (e.g. rule header text and footer text).
					return text + CodeEditor.Document.CurrentSnapshot.Text;
				}
			}
			return CodeEditor.Document.CurrentSnapshot.Text;
		}
		set
		{
			_model.EnsureParametersModule();
			// The model splits the rule into header and main files; its return value decides
			// whether the header is shown afterwards.
			bool keepUiShowing = _model.SetRuleText(value);

			// Order matters: the header is loaded and scanned first, then the hidden header of
			// CodeEditor is rebuilt from it, and only then is the code file loaded.
			HeaderEditor.Document.LoadFile(_model.HeaderTextPath);
			// When we load a header we need to check if it has an iLogicVb.UpdateExternalRules statement
			// and if so, read it (and do not show it)
			_model.UpdateProjectExternals(HeaderEditor.Document);

			UpdateHeaderAndFooterText();
			CodeEditor.Document.LoadFile(_model.MainTextPath);
			if (keepUiShowing)
			{
				// false here respects the user's UI setting, unlike the forced display used when
				// header lines are first moved.
				OnForceShowHeader(false);
			}
		}
	}

	internal Autodesk.iLogic.RuleEditor.RuleContext RuleContext
	{
		set => _model.RuleContext = value;
	}

	internal IEditorView SelectedView => ActiveSyntaxEditor.ActiveView;
	internal System.Windows.Controls.Control SelectedEditorControl => ActiveSyntaxEditor;

	internal bool HeaderIsActive => ActiveSyntaxEditor == HeaderEditor;

	internal bool HeaderHasText => !string.IsNullOrWhiteSpace(HeaderEditor.Document.CurrentSnapshot.Text);

	internal bool DocumentModified => CodeEditor.Document.IsModified || HeaderEditor.Document.IsModified;

	/// <summary>
	/// Reports only CodeEditor's outlining mode, although ApplyOutlining changes both editors.
	/// </summary>
	internal bool AutomaticOutlining => CodeEditor.Document.OutliningManager.ActiveMode == OutliningMode.Automatic;

	private SyntaxEditor ActiveSyntaxEditor
	{
		get => _activeSyntaxEditor;
		set
		{
			// Returning early on the same editor prevents subscribing the same handlers twice.
			if (_activeSyntaxEditor == value)
			{
				return;
			}

			if (_activeSyntaxEditor != null)
			{
				// Clean up event handler for previous active editor
				_activeSyntaxEditor.Document.UndoHistory.UndoStack.StackChanged -= OnUndoRedoStackChanged;
				_activeSyntaxEditor.Document.UndoHistory.RedoStack.StackChanged -= OnUndoRedoStackChanged;
			}
			_activeSyntaxEditor = value;
			// Update undo/redo state
			OnUndoRedoStackChanged(null, null);

			if (_activeSyntaxEditor != null)
			{
				// Listen for undo stack changes on new editor
				_activeSyntaxEditor.Document.UndoHistory.UndoStack.StackChanged += OnUndoRedoStackChanged;
				_activeSyntaxEditor.Document.UndoHistory.RedoStack.StackChanged += OnUndoRedoStackChanged;
			}
		}
	}

	internal void Undo()
	{
		// Undo and Redo act only on the active editor; each editor keeps its own history.
		ActiveSyntaxEditor.Document.UndoHistory.Undo();
	}

	internal void Redo()
	{
		ActiveSyntaxEditor.Document.UndoHistory.Redo();
	}

	internal void SaveDocument()
	{
		// Each document is written back to its own FileName with CRLF line endings.
		SaveDocument(CodeEditor.Document);
		SaveDocument(HeaderEditor.Document);
	}

	internal void CaptureText(string text)
	{
		// Replaces the current code selection, or inserts at the caret when nothing is selected,
		// then gives the code editor focus.
		CodeEditor.ActiveView.SelectedText = text;
		SetFocusToCodeEditor();
	}
	
	internal void SetFocusToCodeEditor()
	{
		CodeEditor.Focus();
	}

	// ----------------------------------------------------------------------
	// SCROLL + CARET + OUTLINING PERSISTENCE
	// ----------------------------------------------------------------------
	
	internal void SaveEditorState()
	{
		// An empty key (code of two characters or fewer) means nothing is saved.
		string key = GetStateKey();
		if (key == string.Empty)
		{
			return;
		}
		SaveScrolling(key);
		SaveCaretPosition(key);
		SaveOutlining(key);
	}

	internal void RestoreEditorState()
	{
		string key = GetStateKey();
		if (key == string.Empty)
		{
			return;
		}

		// Outlining is restored first because collapsing changes the visible lines; the scroll
		// position is applied last so it is the one that remains after the caret move.
		RestoreOutlining(key);
		RestoreCaretPosition(key);
		RestoreScrolling(key);
	}

	private string GetStateKey()
	{
		// skip the header
		string text = CodeEditor.Document.CurrentSnapshot.Text;
		// Example: code "ab" yields an empty key, code "abc" yields its hash from
		// SHA1HashFunction.CalculateHash.
		if (text.Length <= 2)
		{
			// too small to use it as a key
			return string.Empty;
		}
		return SHA1HashFunction.CalculateHash(text);
	}

	private void SaveScrolling(string key)
	{
		// Overwrites any state saved earlier for identical code text.
		_scrollStates[key] = CodeEditor.ActiveView.ScrollState;
	}

	private void RestoreScrolling(string key)
	{
		if (_scrollStates.TryGetValue(key, out var state))
		{
			try
			{
				// Any failure applying a stored scroll state is ignored and the view stays where
				// it is.
				CodeEditor.ActiveView.Scroller.ScrollTo(state);
			}
			catch
			{
			}
		}
	}

	private void SaveCaretPosition(string key)
	{
		_caretPositions[key] = CodeEditor.ActiveView.Selection.CaretPosition;
	}

	private void RestoreCaretPosition(string key)
	{
		if (_caretPositions.TryGetValue(key, out TextPosition pos))
		{
			try
			{
				// Any failure setting the stored caret is ignored, leaving the caret unchanged.
				CodeEditor.ActiveView.Selection.CaretPosition = pos;
			}
			catch
			{
			}
		}
	}

	// ----------------------------------------------------------------------
	// OUTLINING PERSISTENCE
	// ----------------------------------------------------------------------

	private void SaveOutlining(string key)
	{
		IOutliningManager om = CodeEditor.Document.OutliningManager;
		// Collapse states are only recorded in automatic outlining mode; otherwise the previously
		// stored states for this key are kept.
		if (om.ActiveMode == OutliningMode.Automatic)
		{
			List<bool> states = [];
			AddOutliningState(om.RootNode, states);
			OutliningPersistence.SaveState(key, states);
		}

		// Clean up old files periodically
		OutliningPersistence.EnsureOldFilesCleanup();
	}

	/// <summary>
	/// Pre-order walk that includes the root: a root with children A (which has A1) and B gives
	/// [root, A, A1, B].
	/// </summary>
	private void AddOutliningState(IOutliningNode node, IList<bool> states)
	{
		states.Add(node.IsCollapsed);
		foreach (IOutliningNode child in node)
		{
			AddOutliningState(child, states);
		}
	}

	private void RestoreOutlining(string key)
	{
		// Load saved outlining state from file
		List<bool>? collapseStates = OutliningPersistence.GetSavedState(key);

		// No stored states leaves the current outlining untouched.
		if (collapseStates == null || collapseStates.Count == 0)
		{
			return; // No saved state found
		}

		// Apply outlining to the active editor
		IOutliningManager om = CodeEditor.Document.OutliningManager;

		// Apply automatic outlining if needed
		if (om.ActiveMode != OutliningMode.Automatic)
		{
			// Starts automatic outlining on both editors so CodeEditor has a node tree to apply
			// the states to.
			ApplyOutlining(OutliningAction.StartAutomatic);
		}

		// Restore the collapse states to outlining nodes
		int index = 0;
		// index is shared by reference across the recursion so the nodes are visited in the same
		// pre-order used by AddOutliningState.
		RestoreOutliningState(om.RootNode, collapseStates, ref index);
	}

	private void RestoreOutliningState(IOutliningNode node, IList<bool> states, ref int index)
	{

		// States are matched by position only: once the list is used up the remaining nodes keep
		// their current state, and surplus stored entries are ignored.
		if (index >= states.Count)
		{
			return;
		}

		node.IsCollapsed = states[index++];

		foreach (IOutliningNode child in node)
		{
			RestoreOutliningState(child, states, ref index);
		}
	}

		private static void SaveDocument(IEditorDocument document)
	{
		document.SaveFile(document.FileName, LineTerminator.CarriageReturnNewline);
	}

	private void UpdateHeaderAndFooterText()
	{
		// CodeEditor's hidden header is the header editor text, a newline, then the model's
		// automatic header; the footer comes from the model, so CodeEditor's language sees a
		// complete rule around the visible code.
		CodeEditor.Document.SetHeaderAndFooterText(
			HeaderEditor.Document.CurrentSnapshot.Text + Environment.NewLine + _model.AutoHeaderText,
			_model.FooterText);
	}
	
	private void HeaderEditorLostFocus(object sender, RoutedEventArgs e)
	{
		// Waits 90 ms, then rereads project externals from the header, rebuilds CodeEditor's
		// hidden header and raises HeaderEditorTextChanged.
		System.Threading.Thread.Sleep(90);
		_model.UpdateProjectExternals(HeaderEditor.Document);
		UpdateHeaderAndFooterText();
		
		OnHeaderEditorTextChanged();
	}

	private void UpdateLineNumberOrigin()
	{
		// Example: a three-line header makes the first code line display as 4, so the numbers
		// match the combined rule.
		int expectedLineNumberOrigin = HeaderLineCount + 1;
		if (CodeEditor.Document.LineNumberOrigin != expectedLineNumberOrigin)
		{
			CodeEditor.Document.LineNumberOrigin = expectedLineNumberOrigin; // lineNumber is zero-based
			// Views are redrawn only when the origin actually changes.
			CodeEditor.InvalidateViews();
		}
	}

	private void OnHeaderDocumentTextChanged(object sender, EditorSnapshotChangedEventArgs e)
	{
		UpdateLineNumberOrigin();
	}

	private void OnCodeDocumentTextChanged(object sender, EditorSnapshotChangedEventArgs e)
	{
		// Scans the start of the code after each user edit: header-keyword lines are moved to
		// HeaderEditor and other statements are fed to ClassAndSubState until it needs no more.
		if (inOurChange)
		{
			return;
		}

		// Auto-correct and auto-format edits are skipped, and so are header/footer changes, which
		// UpdateHeaderAndFooterText itself produces.
		if (e.TextChange.Type == TextChangeTypes.AutoCorrect
		    || e.TextChange.Type == TextChangeTypes.AutoFormat
		    || e.TextChange.Type == TextChangeTypes.HeaderAndFooterChange)
		{
			return;
		}
		// Typing, Delete and Backspace from a SyntaxEditor sender raise a UI Automation
		// value-change event carrying its full text.
		if ((sender is SyntaxEditor seditor) &&
			((e.TextChange.Type == TextChangeTypes.Typing)
			 || (e.TextChange.Type == TextChangeTypes.Delete)
			 || (e.TextChange.Type == TextChangeTypes.Backspace)))
			 {
			 	UIASupport.RaiseValueChangeEvent(seditor, string.Empty, seditor.Text);
			 }

		try
		{
			ITextSnapshotLineCollection lines = e.NewSnapshot.Lines;
			ClassAndSubState classAndSubState = new ClassAndSubState();
			bool? firstHeaderItem = null;
			bool foundHeaderInformation = false, somethingChanged = false, typed = false;
			List<ITextSnapshotLine> headerLines = new List<ITextSnapshotLine>();

			// we only want to check the first few lines to make sure we select the right classes and the right Subs.
			int lineCount = 0;
			foreach (ITextSnapshotLine line in lines)
			{
				string textLine = line.Text;
				IList<string> words = RuleWithHeader.GetFirstWords(textLine, 2);
				string firstWord = words is { Count: > 0 } ? words[0] : null; // first word on the line
				// Blank and comment lines are passed over and do not count toward the 30-line
				// limit.
				if (string.IsNullOrEmpty(firstWord) || RuleWithHeader.IsComment(firstWord))
				{
					// check the next line
				}
				else if ((words.Count > 1 || textLine.EndsWith(" ")))
				{
					if (RuleWithHeader.IsHeaderKeyword(firstWord))
					{
						if (!firstHeaderItem.HasValue)
						{
							// Decided once per scan: true only if the header editor was empty, so
							// the first moved line gets no leading newline and later ones do.
							firstHeaderItem = string.IsNullOrEmpty(HeaderEditor.Document.CurrentSnapshot.Text);
						}
						string lineToAdd = firstHeaderItem == true
							? line.Text
							: Environment.NewLine + line.Text;
						HeaderEditor.Document.AppendText(TextChangeTypes.MoveSelectedLinesUp, lineToAdd);
						// Only when the header was empty is it shown regardless of the UI setting.
						if (firstHeaderItem == true)
						{
							// if this is the first time we show the header we need to be a bit more forceful.
							OnForceShowHeader(true);
						}

						firstHeaderItem = false;
						foundHeaderInformation = true;
						// Typing focuses the header editor and sets typed, which skips the
						// project-externals update at the end.
						if (e.TextChange.Type == TextChangeTypes.Typing)
						{
							HeaderEditor.Focus();
							typed = true;
						}

						headerLines.Add(line);
					}
					else
					{
						classAndSubState.AddStatement(words);
						// Scanning stops as soon as ClassAndSubState needs no further statements.
						if (!classAndSubState.NeedsSomeStatement) // the header is relevant if not
						{
							break;
						}
					}

					lineCount++;
					// lineCount counts only examined lines, so the loop ends after the 31st of
					// them.
					if (lineCount > 30) // more than 30 lines analysed, then leave
					{
						break;
					}
				}
			}

			if (headerLines.Count > 0)
			{
				// Set before the deletion so the text change it raises is ignored by this handler.
				inOurChange = true;
				var changeOptions = new TextChangeOptions
				{
					OffsetDelta = TextChangeOffsetDelta.SequentialOnly,
					RetainSelection = true,
					CanMergeIntoPreviousChange = true,
				};
				// All moved lines, with their line terminators, are deleted in one change that
				// keeps the selection and may merge into the previous undo entry.
				var change = CodeEditor.Document.CreateTextChange(TextChangeTypes.Delete, changeOptions);
				headerLines.ForEach(line => change.DeleteText(line.TextRangeIncludingLineTerminator));
				change.Apply();
				
				// make sure to show the first line of the code. we had a situation where it didn't
				try
				{
					CodeEditor.ActiveView.Selection.MoveToLineStart();
				}
				catch
				{
					// no code yet. simply move to the end.
					CodeEditor.ActiveView.Selection.MoveToDocumentEnd();
				}
				// Clearing both histories means neither editor can undo back across the move.
				CodeEditor.Document.UndoHistory.Clear();
				HeaderEditor.Document.UndoHistory.Clear();
			}

			// The model compares the new class/Sub state with its own; a difference rebuilds the
			// hidden header and footer.
			if (_model.UpdateNeedClassAndSub(classAndSubState))
			{
				somethingChanged = true;
			}

			if (somethingChanged)
			{
				inOurChange = true;
				UpdateHeaderAndFooterText();
			}

			// Externals are reread only when header lines were moved by a non-typing change.
			if (foundHeaderInformation && !typed)
			{
				_model.UpdateProjectExternals(HeaderEditor.Document);
			}
		}
		finally
		{
			inOurChange = false;
		}
	}

	private int HeaderLineCount
	{
		get
		{
			var headerSnapshot = HeaderEditor.Document.CurrentSnapshot;
			// An empty header counts as zero lines.
			var headerLineCount = !headerSnapshot.HasContent ? 0 : headerSnapshot.Lines.Count;

			// if the header ends with a new line, its last line is empty
			// and is not counted.
			if (headerLineCount > 0 && headerSnapshot.Text.EndsWith(Environment.NewLine))
			{
				// Example: "A\r\nB\r\n" has three snapshot lines, the last empty, and counts as 2.
				headerLineCount--;
			}
			return headerLineCount;
		}
	}
	
	private EditorAndLineNumber GetEditorContainingLineNumber(int lineNumber)
	{
		int headerLineCount = HeaderLineCount;
		if (lineNumber < headerLineCount)
		{
			// show line in HeaderEditor
			return new EditorAndLineNumber
			{
				Editor = HeaderEditor,
				LineNumber = lineNumber
			};
		}
		else
		{
			// show line in CodeEditor
			lineNumber -= headerLineCount;
			return new EditorAndLineNumber
			{
				Editor = CodeEditor,
				LineNumber = lineNumber
			};
		}
	}

	private static void SetError(SyntaxEditor syntaxEditor, int offset, int length)
	{
	}

	private void ClearError()
	{
		// Clears the current-statement indicator in both editors, whichever one holds it.
		HeaderEditor.Document.IndicatorManager.CurrentStatement.Clear();
		CodeEditor.Document.IndicatorManager.CurrentStatement.Clear();
	}

	internal void SetError(int lineNumber)
	{
		// Negative line numbers are ignored.
		if (lineNumber < 0)
		{
			return;
		}
		EditorAndLineNumber editorAndLineNumber = GetEditorContainingLineNumber(lineNumber);
		ITextSnapshotLine line = GetLineSafe(editorAndLineNumber.Editor.Document.CurrentSnapshot, editorAndLineNumber.LineNumber);
		SetError(editorAndLineNumber.Editor, line.StartOffset, line.Length);
	}

	internal void SelectLine(int lineNumber)
	{
		// The line number is clamped by GetLineSafe, so numbers past the end select the last line
		// of CodeEditor.
		EditorAndLineNumber editorAndLineNumber = GetEditorContainingLineNumber(lineNumber);

		ITextSnapshotLine line = GetLineSafe(editorAndLineNumber.Editor.Document.CurrentSnapshot, editorAndLineNumber.LineNumber);
		editorAndLineNumber.Editor.ActiveView.Selection.SelectRange(line.TextRange);

		ActiveSyntaxEditor = editorAndLineNumber.Editor;

		// A line in a hidden header forces the header to show regardless of the UI setting.
		if (HeaderIsActive && !HeaderEditor.IsVisible)
		{
			OnForceShowHeader(true);
		}
	}

	/// <summary>
	/// Clamps lineNumber into range: with three lines, -2 becomes 0 and 7 becomes 2; a snapshot
	/// with no lines gives null.
	/// </summary>
	private static ITextSnapshotLine GetLineSafe(ITextSnapshot snapShot, int lineNumber)
	{
		int lineCount = snapShot.Lines.Count;
		if (lineCount == 0)
		{
			return null;
		}

		if (lineNumber < 0)
		{
			lineNumber = 0;
		}

		if (lineNumber > lineCount - 1)
		{
			lineNumber = lineCount - 1;
		}
		return snapShot.Lines[lineNumber];
	}
	
	internal void Copy()
	{
		// A code selection that is only whitespace counts as empty, so the header selection is
		// copied; when both have text the joined SelectedText goes to the clipboard.
		if (string.IsNullOrWhiteSpace(CodeEditor.ActiveView.SelectedText))
		{
			HeaderEditor.ActiveView.CopyToClipboard();
		}
		else if (string.IsNullOrWhiteSpace(HeaderEditor.ActiveView.SelectedText))
		{
			CodeEditor.ActiveView.CopyToClipboard();
		}
		else
		{
			Clipboard.SetText(SelectedText);
		}
	}

	internal void Cut()
	{
		if (string.IsNullOrWhiteSpace(CodeEditor.ActiveView.SelectedText))
		{
			HeaderEditor.ActiveView.CutToClipboard();
		}
		else if (string.IsNullOrWhiteSpace(HeaderEditor.ActiveView.SelectedText))
		{
			CodeEditor.ActiveView.CutToClipboard();
		}
		else
		{
			// With text selected in both editors, the joined text is put on the clipboard and then
			// both selections are deleted, header first.
			Clipboard.SetText(SelectedText);
			HeaderEditor.ActiveView.SelectedText = string.Empty;
			CodeEditor.ActiveView.SelectedText = string.Empty;
		}
	}

	internal void Paste()
	{
		// correct for missing code elements, if the text is from iLogic
		string pasteCode = CodeClipboard.GetUsefulTextIfOurCode();
		if(! string.IsNullOrEmpty(pasteCode))
		{
			string sourceCode = SelectedView.CurrentSnapshot.Text;
			string statement = CodeWriter.FilterCode(pasteCode, sourceCode);
			var data = new DataObject(DataFormats.UnicodeText, statement);
			this.SelectedView.PasteFromClipboard(data);
			CodeClipboard.Clear();
		}
		else
		{
			this.SelectedView.PasteFromClipboard();
		}
	}

	internal string SelectedText
	{
		get
		{
			// Joins header and code selections the same way DocumentText joins the documents; the
			// setter writes only to CodeEditor.
			string selectedText = HeaderEditor.ActiveView.SelectedText;
			if (!string.IsNullOrEmpty(selectedText))
			{
				selectedText = SyntaxEditorControlModel.AddNewlineIfRequired(selectedText);
				return selectedText + CodeEditor.ActiveView.SelectedText;
			}

			return CodeEditor.ActiveView.SelectedText;
		}
		set => CodeEditor.ActiveView.SelectedText = value;
	}

	internal void SelectAll()
	{
		// Prevents the code selection from clearing the header selection through
		// OnViewSelectionChanged.
		_allowSelectBoth = true;
		try
		{
			HeaderEditor.ActiveView.Selection.SelectAll();
			CodeEditor.ActiveView.Selection.SelectAll();
		}
		finally
		{
			_allowSelectBoth = false;
		}
	}

	internal void FormatDocument()
	{
		// Formatting the document runs on both editors, formatting a selection only on the active
		// one.
		ExecuteOnBothEditors(EditorCommands.FormatDocument);
	}

	internal void FormatSelection()
	{
		ExecuteOnActiveEditor(EditorCommands.FormatSelection);
	}

	internal void Print(System.Windows.Forms.Form parent)
	{
		SyntaxEditor printSyntaxEditor;
		CodeDocumentTaggerProvider<ParseErrorTagger> errorTaggerProvider = null;
		// precedence, choose the header + code document
		if (string.IsNullOrEmpty(DocumentText))
		{
			// default code
			printSyntaxEditor = new SyntaxEditor();
			printSyntaxEditor.Document.SetText(" "); // we need to void the error window
			printSyntaxEditor.PrintSettings.DocumentTitle = CodeEditor.PrintSettings.DocumentTitle;
		}
		else if (HeaderHasText)
		{
			// print the merged text. (Header + Code document)
            // remove the error window, so it wont show as red print
			errorTaggerProvider = _model.Language.GetService<CodeDocumentTaggerProvider<ParseErrorTagger>>();
			printSyntaxEditor = new SyntaxEditor();
			printSyntaxEditor.Document.Language = _model.Language;
			// The parse-error tagger provider is removed from the language shared with both live
			// editors for the duration of printing and registered again in the finally block.
			_model.Language.UnregisterService<CodeDocumentTaggerProvider<ParseErrorTagger>>();
			printSyntaxEditor.PrintSettings.DocumentTitle = CodeEditor.PrintSettings.DocumentTitle;
			printSyntaxEditor.Document.SetText(DocumentText);
		}
		else
		{
			// nothing in the header, print the regular code editor
			printSyntaxEditor = CodeEditor;

		}
		printSyntaxEditor.PrintSettings.IsWordWrapGlyphMarginVisible = false;
		printSyntaxEditor.PrintSettings.HighlightingStyleRegistry = GetStylesForPrinting();

		// The Windows Forms parent is disabled while the modal print dialog is open and re-enabled
		// and activated afterwards, even if printing throws.
		parent.Enabled = false;
		try
		{
			printSyntaxEditor.ShowPrintDialog();
		}
		finally
		{
			if (errorTaggerProvider != null)
			{
				// reset the registry with the provider for future use
				_model.Language.RegisterService(errorTaggerProvider);
			}
			parent.Enabled = true;
			parent.Activate();
		}
	}

	private void TestSearchOverlay()
	{
		IEditorView view = CodeEditor.ActiveView;
		// Reuses an existing "Search" overlay pane, hiding replace and copying the editor's search
		// options, or adds a new one, then activates it.
		if (view.OverlayPanes["Search"] is SearchOverlayPane pane)
		{
			pane.IsReplaceVisible = false;
			pane.SearchOptions = view.SyntaxEditor.SearchOptions;
		}
		else
		{
			pane = view.OverlayPanes.AddSearch(false) as SearchOverlayPane;
		}
		
		if (pane != null)
		{
			pane.Activate();
		}
	}

	private HighlightingStyleRegistry GetStylesForPrinting()
	{
		HighlightingStyleRegistry registry = new HighlightingStyleRegistry();
		registry.Description = "Styles for printing";

		bool isDarkTheme = ThemeState.IsDarkTheme;

		foreach (IClassificationType classificationType in AmbientHighlightingStyleRegistry.Instance.ClassificationTypes)
		{
			// In the dark theme the light-scheme colour for each classification is used instead of
			// the on-screen colour.
			System.Windows.Media.Color? styleColor = !isDarkTheme
				? AmbientHighlightingStyleRegistry.Instance[classificationType].Foreground
				: SyntaxEditorColorScheme.GetCurrentLightColor(classificationType.Key);
			registry.Register(classificationType, new HighlightingStyle(styleColor));
			// Every style gets the control's font size converted by
			// FontFamilyAndSize.GetDrawingFontSize and CodeEditor's font family.
			registry[classificationType].FontSize = FontFamilyAndSize.GetDrawingFontSize(FontSize);
			registry[classificationType].FontFamilyName = CodeEditor.FontFamily.Source;
		}

		return registry;
	}

	private void ExecuteOnCodeEditor(EditActionBase command)
	{
		// Commands run only when they report they can execute on that editor.
		if (command.CanExecute(null, CodeEditor))
		{
			command.Execute(null, CodeEditor);
		}
	}

	private void ExecuteOnHeaderEditor(EditActionBase command)
	{
		if (command.CanExecute(null, HeaderEditor))
		{
			command.Execute(null, HeaderEditor);
		}
	}

	private void ExecuteOnBothEditors(EditActionBase command)
	{
		// CodeEditor is always processed before HeaderEditor.
		ExecuteOnCodeEditor(command);
		ExecuteOnHeaderEditor(command);
	}

	private void ExecuteOnActiveEditor(EditActionBase command)
	{
		if (!HeaderIsActive)
		{
			ExecuteOnCodeEditor(command);
		}
		else
		{
			ExecuteOnHeaderEditor(command);
		}
	}

	internal void ApplyOutlining(OutliningAction action)
	{
		// Every action applies to both editors except ToggleExpansion, which uses the active
		// editor; unlisted values do nothing.
		switch (action)
		{
			case OutliningAction.StartAutomatic:
				ExecuteOnBothEditors(EditorCommands.StartAutomaticOutlining);
				break;
			case OutliningAction.Stop:
				ExecuteOnBothEditors(EditorCommands.StopOutlining);
				break;
			case OutliningAction.CollapseToDefinitions:
				ExecuteOnBothEditors(EditorCommands.CollapseToDefinitions);
				break;
			case OutliningAction.ToggleAll:
				ExecuteOnBothEditors(EditorCommands.ToggleAllOutliningExpansion);
				break;
			case OutliningAction.ToggleExpansion:
				ExecuteOnActiveEditor(EditorCommands.ToggleOutliningExpansion);
				break;
		}
	}

	/// <summary>
	/// Passed to FontSelector as the owner of the font dialog.
	/// </summary>
	internal nint ParentWindowHandle { get; set; }

	/// <summary>
	/// Returns: True when the font was changed, False when the modal dialog was cancelled.
	/// </summary>
	internal bool? ShowSelectFontDialog()
	{
		FontFamilyAndSize currentFont = new(FontFamily.Source, FontSize);
		FontSelector selector = new FontSelector(ParentWindowHandle);

		// Show the font selection dialog. The current font is passed along as a hint of
		// which font and font size to select in the input controls.
		FontFamilyAndSize selectedFont = selector.SelectFont(currentFont);

		// A null value indicates the modal dialog was cancelled
		if (selectedFont != null)
		{
			// The font is applied before it is persisted; the shown code returns only true or
			// false.
			AssignFontToThisControl(selectedFont);
			PersistFont(selectedFont);
			return true;
		}

		return false;
	}
	
	private void PersistFont(FontFamilyAndSize font)
	{
		// Stored as a drawing font in the application settings and read back by
		// RestorePersistedFont.
		Settings.Default.EditRuleFont = font.AsDrawingFont();
	}

	private void RestorePersistedFont()
	{
		if (Settings.Default.EditRuleFont != null)
		{
			try
			{
				// Any failure converting the stored font is traced and ignored, leaving the
				// default font.
				FontFamilyAndSize currentFont = new FontFamilyAndSize(Settings.Default.EditRuleFont);
				AssignFontToThisControl(currentFont);
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}
		}
	}
	
	private void AssignFontToThisControl(FontFamilyAndSize font)
	{
		FontFamily = new System.Windows.Media.FontFamily(font.FamilyName);
		CodeEditor.FontFamily = FontFamily;
		HeaderEditor.FontFamily = CodeEditor.FontFamily;
		// The size is set only on this control, while the family is also set on both editors.
		FontSize = font.Size;
	}

	private void DeselectOtherEditor(SyntaxEditor thisEditor)
	{
		// Collapses the other editor's selection to zero length at its start; _allowSelectBoth
		// stops the resulting selection event from clearing this editor in turn.
		SyntaxEditor otherEditor = thisEditor == CodeEditor ? HeaderEditor : CodeEditor;
		IEditorViewSelection selection = otherEditor.ActiveView.Selection;
		if (!selection.IsZeroLength)
		{
			_allowSelectBoth = true;
			try
			{
				selection.SelectRange(selection.StartOffset, 0);
			}
			finally
			{
				_allowSelectBoth = false;
			}
		}
	}
	
	private int GetAbsoluteLineNumber(SyntaxEditor syntaxEditor, int lineNumberInControl)
	{
		if (syntaxEditor == HeaderEditor)
		{
			return lineNumberInControl;
		}
		else
		{
			return lineNumberInControl + HeaderLineCount;
		}
	}

	internal event EventHandler<LineAndColumnNumberEventArgs>? ViewSelectionChanged;

	private void OnViewSelectionChanged(object sender, EditorViewSelectionEventArgs e)
	{
		SyntaxEditor synEditor = sender as SyntaxEditor;
		if (!_allowSelectBoth)
		{
			// Keeps at most one editor with a selection unless a method such as SelectAll allows
			// both.
			DeselectOtherEditor(synEditor);
		}

		var eventArgs = new LineAndColumnNumberEventArgs()
		{
			ColumnNumber = e.CaretCharacterColumn,
			LineNumber = GetAbsoluteLineNumber(synEditor, e.CaretPosition.Line)
		};

		ViewSelectionChanged?.Invoke(this, eventArgs);
	}

	public event EventHandler? DocumentIsModifiedChanged;

	private void OnDocumentIsModifiedChanged(object sender, RoutedEventArgs e)
	{
		// Forwards the original sender and arguments unchanged.
		DocumentIsModifiedChanged?.Invoke(sender, e);
	}

	internal event EventHandler<ForceShowHeaderEventArgs>? ForceShowHeader;

	private void OnForceShowHeader(bool disregardUiSetting)
	{
		// disregardUiSetting true asks the host to show the header even if the user's setting
		// would hide it.
		var eventArgs = new ForceShowHeaderEventArgs()
		{
			DisregardUISetting = disregardUiSetting
		};
		ForceShowHeader?.Invoke(this, eventArgs);
	}
		
	internal event EventHandler? HeaderEditorTextChanged;
	private void OnHeaderEditorTextChanged()
	{
		HeaderEditorTextChanged?.Invoke(this, EventArgs.Empty);
	}

	private void HeaderEditorGotFocus(object sender, RoutedEventArgs e)
	{
		// Switching the active editor also moves the undo/redo subscriptions and reports the new
		// caret line.
		ActiveSyntaxEditor = HeaderEditor;
		ShowCaretPositionOnFocus(ActiveSyntaxEditor);
		EditorGotFocus();
	}

	private void CodeEditorGotFocus(object sender, RoutedEventArgs e)
	{
		ActiveSyntaxEditor = CodeEditor;
		// Same steps as HeaderEditorGotFocus, for the code editor.
		ShowCaretPositionOnFocus(ActiveSyntaxEditor);
		EditorGotFocus();
	}

	private void ShowCaretPositionOnFocus(SyntaxEditor syntaxEditor)
	{
		// this needs to take place (otherwise the caret pos in the status bar gets lost)
		IEditorViewSelection selection = syntaxEditor.ActiveView.Selection;
		// Reports the caret without a selection change so the host always sees the focused
		// editor's position, as an absolute rule line.
		TextPosition caretPosition = selection.CaretPosition;
		
		var eventArgs = new LineAndColumnNumberEventArgs()
		{
			ColumnNumber = selection.CaretCharacterColumn,
			LineNumber = GetAbsoluteLineNumber(syntaxEditor, caretPosition.Line)
		};
		ViewSelectionChanged?.Invoke(this, eventArgs);
	}

	private void EditorGotFocus()
	{
		// A static registration: the most recently focused instance receives the language's
		// control-key handling.
		SyntaxEditorLanguage.ControlKeyHandler.SyntaxEditorControl = this;
	}
	
	internal event EventHandler? FindCommand;
	internal event EventHandler? FindNextCommand;

	internal void OnFindCommand(EventArgs e)
	{
		// FindCommand and FindNextCommand are raised from outside through these methods and
		// forwarded to the host with this control as sender.
		FindCommand?.Invoke(this, e);
	}

	internal void OnFindNextCommand(EventArgs e)
	{
		FindNextCommand?.Invoke(this, e);
	}

	internal event EventHandler? SaveDocumentEvent;
	internal void RaiseSaveDocumentEvent() => SaveDocumentEvent?.Invoke(this, EventArgs.Empty);
	
	internal event EventHandler? CloseRuleEditEvent;
	internal void RaiseCloseRuleEditEvent() => CloseRuleEditEvent?.Invoke(this, EventArgs.Empty);
}
