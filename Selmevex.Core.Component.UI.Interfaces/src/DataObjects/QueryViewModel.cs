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
            RenameViewQueryCommand = new DumbCommand(() => SelectedQuery?.CommitName());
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
                query.RestoreName();
        }

        /// <summary>Moves a query to the place of the target query (see ListMoves.MoveOnto) and selects it.</summary>
        public void Reorder(QueryListItem query, QueryListItem target)
        {
            InitializingQueryLists = true;
            bool moved = ListMoves.MoveOnto(ViewQueries, query, target);
            InitializingQueryLists = false;
            if (moved)
                SelectedQuery = query;
        }
    }
}
