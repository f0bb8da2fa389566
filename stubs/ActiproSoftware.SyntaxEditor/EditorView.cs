// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): the editor's view: selected text, clipboard, scrolling, search, and the line commands (comment, uncomment, indent, outdent the selected lines).
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Windows;
    using ActiproSoftware.Text;
    using ActiproSoftware.Windows.Controls.SyntaxEditor.Primitives;

    public class EditorView : IEditorView, IEditorViewScroller
    {
        internal EditorView(SyntaxEditor syntaxEditor)
        {
            SyntaxEditor = syntaxEditor;
            EditorSelection = new EditorViewSelection(this);
            OverlayPanes = new OverlayPaneCollection(this);
            Searcher = new EditorSearcher(this);
        }

        public SyntaxEditor SyntaxEditor { get; }

        public ITextSnapshot CurrentSnapshot => SyntaxEditor.Document.CurrentSnapshot;

        public IEditorViewSelection Selection => EditorSelection;

        internal EditorViewSelection EditorSelection { get; }

        public string SelectedText
        {
            get => CurrentSnapshot.Text.Substring(Selection.StartOffset, Selection.EndOffset - Selection.StartOffset);
            set => ReplaceSelection(value ?? string.Empty, TextChangeTypes.Paste);
        }

        public TextViewScrollState ScrollState => new TextViewScrollState(SyntaxEditor.TextBox.GetFirstVisibleLineIndex());

        public IEditorViewScroller Scroller => this;

        public OverlayPaneCollection OverlayPanes { get; }

        public EditorSearcher Searcher { get; }

        public void ScrollTo(TextViewScrollState state) =>
            SyntaxEditor.TextBox.ScrollToLine(Math.Min(Math.Max(state.FirstVisibleLine, 0), Math.Max(SyntaxEditor.TextBox.LineCount - 1, 0)));

        public void CopyToClipboard()
        {
            var data = new DataObject(DataFormats.UnicodeText, SelectedText);
            if (SyntaxEditor.CanCutCopyDragWithHtml)
            {
                data.SetData(DataFormats.Html, "<pre>" + WebUtility.HtmlEncode(SelectedText) + "</pre>");
            }
            Clipboard.SetDataObject(data);
        }

        public void CutToClipboard()
        {
            CopyToClipboard();
            ReplaceSelection(string.Empty, TextChangeTypes.Cut);
        }

        public void PasteFromClipboard() => PasteFromClipboard(Clipboard.GetDataObject());

        public void PasteFromClipboard(IDataObject data)
        {
            if (data?.GetData(DataFormats.UnicodeText) is string text)
            {
                ReplaceSelection(text, TextChangeTypes.Paste);
            }
        }

        /// <summary>
        /// This stub always puts an apostrophe before each line. Actipro comments lines through the
        /// language's line commenter.
        /// </summary>
        public void CommentLines() => ChangeLines(TextChangeTypes.CommentLines, line => line.Length == 0 ? line : "'" + line);

        public void UncommentLines() =>
            ChangeLines(TextChangeTypes.UncommentLines, line => line.TrimStart().StartsWith("'") ? line.Remove(line.IndexOf('\''), 1) : line);

        /// <summary>
        /// This stub always inserts a tab. Actipro follows the editor's tab settings.
        /// </summary>
        public void Indent() => ChangeLines(TextChangeTypes.Indent, line => "\t" + line);

        public void Outdent() =>
            ChangeLines(TextChangeTypes.Outdent, line => line.StartsWith("\t") ? line.Substring(1) : line.Substring(line.Length - line.TrimStart(' ').Length > 4 ? 4 : line.Length - line.TrimStart(' ').Length));

        internal void ReplaceSelection(string text, TextChangeType type)
        {
            if (SyntaxEditor.IsDocumentReadOnly)
            {
                return;
            }
            int start = Selection.StartOffset;
            ITextChange change = SyntaxEditor.Document.CreateTextChange(type, null);
            change.ReplaceText(new TextRange(start, Selection.EndOffset), text);
            change.Apply();
            Selection.SelectRange(start + text.Length, 0);
        }

        // Changes each line that the selection touches, as one change.
        internal void ChangeLines(TextChangeType type, Func<string, string> changeLine)
        {
            if (SyntaxEditor.IsDocumentReadOnly)
            {
                return;
            }
            int first = Selection.StartPosition.Line;
            int last = Selection.EndPosition.Line;
            ITextChange change = SyntaxEditor.Document.CreateTextChange(type, null);
            foreach (ITextSnapshotLine line in CurrentSnapshot.Lines.Where(l => l.Index >= first && l.Index <= last))
            {
                change.ReplaceText(line.TextRange, changeLine(line.Text));
            }
            change.Apply();
        }
    }
}
