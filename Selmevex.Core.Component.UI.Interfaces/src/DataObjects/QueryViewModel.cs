using System.ComponentModel;
using System.Windows.Input;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// The saved queries of a view: renames are committed for the selected query by RenameViewQueryCommand and
    /// undone by RefreshSavedQueries; drag and drop reorders them.
    /// </summary>
    public class QueryViewModel : ObservableObject
    {
        private QueryListItem m_selectedQuery;

        public QueryViewModel()
        {
            RenameViewQueryCommand = new DumbCommand(RenameSelectedQuery);
        }

        public BindingList<QueryListItem> ViewQueries { get; } = new BindingList<QueryListItem>();

        /// <summary>Set while the lists are filled or reordered, so that the list takes no addition for a new query.</summary>
        public bool InitializingQueryLists { get; set; }

        /// <summary>The list's own command that puts the selected query into rename mode; the list sets it.</summary>
        public ICommand InvokeRenameViewQueryCommand { get; set; }

        /// <summary>Commits the new name of the selected query (an empty name is not taken).</summary>
        public ICommand RenameViewQueryCommand { get; }

        public virtual QueryListItem SelectedQuery
        {
            get { return m_selectedQuery; }
            set { Set(ref m_selectedQuery, value); }
        }

        /// <summary>Puts back the saved names, dropping names that were typed and not committed.</summary>
        public void RefreshSavedQueries()
        {
            foreach (var query in ViewQueries)
                query.Name = query.SavedName;
        }

        /// <summary>
        /// Moves a query to the place of the target query: after it when moved down, before it when moved up.
        /// </summary>
        public void Reorder(QueryListItem query, QueryListItem target)
        {
            int from = ViewQueries.IndexOf(query), to = ViewQueries.IndexOf(target);
            if (from < 0 || to < 0 || from == to)
                return;
            InitializingQueryLists = true;
            ViewQueries.RemoveAt(from);
            ViewQueries.Insert(to, query);
            InitializingQueryLists = false;
            SelectedQuery = query;
        }

        private void RenameSelectedQuery()
        {
            var query = SelectedQuery;
            if (query == null)
                return;
            if (string.IsNullOrWhiteSpace(query.Name))
                query.Name = query.SavedName;
            else
                query.SavedName = query.Name;
        }
    }
}
