// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): a view of an editor's document.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    using System.Windows;
    using ActiproSoftware.Text;
    using ActiproSoftware.Windows.Controls.SyntaxEditor.Primitives;

    public interface IEditorView
    {
        SyntaxEditor SyntaxEditor { get; }

        ITextSnapshot CurrentSnapshot { get; }

        IEditorViewSelection Selection { get; }

        string SelectedText { get; set; }

        TextViewScrollState ScrollState { get; }

        IEditorViewScroller Scroller { get; }

        OverlayPaneCollection OverlayPanes { get; }

        EditorSearcher Searcher { get; }

        void CopyToClipboard();

        void CutToClipboard();

        void PasteFromClipboard();

        void PasteFromClipboard(IDataObject data);
    }
}
