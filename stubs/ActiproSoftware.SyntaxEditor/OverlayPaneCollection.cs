// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): the panes shown over a view (the search pane), by key.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    using System.Collections.Generic;
    using ActiproSoftware.Windows.Controls.SyntaxEditor.Primitives;

    public class OverlayPaneCollection
    {
        private readonly Dictionary<string, object> m_panes = new Dictionary<string, object>();
        private readonly IEditorView m_view;

        internal OverlayPaneCollection(IEditorView view)
        {
            m_view = view;
        }

        public object this[string key] => m_panes.TryGetValue(key, out object pane) ? pane : null;

        public object AddSearch(bool isReplaceVisible)
        {
            var pane = new SearchOverlayPane(m_view) { IsReplaceVisible = isReplaceVisible, SearchOptions = m_view.SyntaxEditor.SearchOptions };
            m_panes[SearchOverlayPane.Key] = pane;
            return pane;
        }
    }
}
