// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): finds and replaces text in a view's document: from the selection on (or back), round the end, case and whole words as asked; a match found is selected.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    using System.Linq;
    using System.Text.RegularExpressions;
    using ActiproSoftware.Text;
    using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;

    public class EditorSearcher
    {
        private readonly EditorView m_view;

        internal EditorSearcher(EditorView view)
        {
            m_view = view;
        }

        public SearchResultSet FindNext(EditorSearchOptions options) =>
            Find(options, options.SearchUp ? m_view.Selection.StartOffset - 1 : m_view.Selection.EndOffset);

        public SearchResultSet FindCurrentOrNext(EditorSearchOptions options) =>
            Find(options, options.SearchUp ? m_view.Selection.EndOffset - 1 : m_view.Selection.StartOffset);

        // Replaces the selection when it is a match, then finds the next one.
        public SearchResultSet ReplaceNext(EditorSearchOptions options)
        {
            Match current = Matches(options).FirstOrDefault(m => m.Index == m_view.Selection.StartOffset && m.Length == m_view.Selection.EndOffset - m.Index);
            if (current != null)
            {
                m_view.ReplaceSelection(options.ReplaceText ?? string.Empty, TextChangeTypes.ReplaceAll);
            }
            return FindNext(options);
        }

        public SearchResultSet ReplaceAll(EditorSearchOptions options)
        {
            Match[] matches = Matches(options).ToArray();
            if (matches.Length > 0)
            {
                ITextChange change = m_view.SyntaxEditor.Document.CreateTextChange(TextChangeTypes.ReplaceAll, null);
                foreach (Match match in matches)
                {
                    change.ReplaceText(new TextRange(match.Index, match.Index + match.Length), options.ReplaceText ?? string.Empty);
                }
                change.Apply();
            }
            return new SearchResultSet(matches.Select(m => new TextRange(m.Index, m.Index + m.Length)));
        }

        private System.Collections.Generic.IEnumerable<Match> Matches(EditorSearchOptions options)
        {
            if (string.IsNullOrEmpty(options.FindText))
            {
                return Enumerable.Empty<Match>();
            }
            // The find text is always escaped here, so every search is literal. Actipro's searcher
            // can also take a regular expression through its pattern provider.
            string pattern = Regex.Escape(options.FindText);
            if (options.MatchWholeWord)
            {
                pattern = "\\b" + pattern + "\\b";
            }
            return Regex.Matches(m_view.CurrentSnapshot.Text, pattern, options.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase).Cast<Match>();
        }

        private SearchResultSet Find(EditorSearchOptions options, int offset)
        {
            Match[] matches = Matches(options).ToArray();
            Match found = options.SearchUp
                ? matches.LastOrDefault(m => m.Index <= offset) ?? matches.LastOrDefault()
                : matches.FirstOrDefault(m => m.Index >= offset) ?? matches.FirstOrDefault();
            if (found == null)
            {
                return new SearchResultSet(Enumerable.Empty<TextRange>());
            }
            var range = new TextRange(found.Index, found.Index + found.Length);
            m_view.Selection.SelectRange(range);
            return new SearchResultSet(new[] { range });
        }
    }
}
