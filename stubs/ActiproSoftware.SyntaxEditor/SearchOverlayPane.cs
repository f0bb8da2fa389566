// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): the search pane over a view, with its options.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Primitives
{
    using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;

    public class SearchOverlayPane
    {
        public const string Key = "Search";
        private readonly IEditorView m_view;

        internal SearchOverlayPane(IEditorView view)
        {
            m_view = view;
        }

        public bool IsReplaceVisible { get; set; }

        public EditorSearchOptions SearchOptions { get; set; }

        public bool IsActive { get; private set; }

        // Finds the search text from the selection on.
        public void Activate()
        {
            IsActive = true;
            if (!string.IsNullOrEmpty(SearchOptions?.FindText))
            {
                m_view.Searcher.FindCurrentOrNext(SearchOptions);
            }
        }
    }
}
