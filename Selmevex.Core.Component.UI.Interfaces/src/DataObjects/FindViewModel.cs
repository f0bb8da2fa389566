using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// The find panel: the statements of the query being written (a saved query, once selected, is loaded into
    /// them), find (the owner's FindCommand), saving them as a new query and updating the selected saved query
    /// with them (while CanEdit).
    /// </summary>
    public class FindViewModel : QueryViewModel
    {
        private bool m_canEdit = true;

        public FindViewModel()
        {
            QueryStatements.CollectionChanged += (sender, e) => RaisePropertyChanged(nameof(FindButtonVisible));
            SaveCommand = new DumbCommand(SaveQuery);
            UpdateCommand = new DumbCommand(UpdateSelectedQuery);
        }

        public ObservableCollection<FindViewQueryStatement> QueryStatements { get; } = new ObservableCollection<FindViewQueryStatement>();

        /// <summary>Runs the query; the owner sets it.</summary>
        public ICommand FindCommand { get; set; }

        public ICommand SaveCommand { get; }

        public ICommand UpdateCommand { get; }

        /// <summary>The values an attribute takes in the document; the owner sets it.</summary>
        public Func<string, IEnumerable<string>> GetEnumeratedValues { get; set; }

        public bool CanEdit
        {
            get { return m_canEdit; }
            set
            {
                if (Set(ref m_canEdit, value))
                    RaisePropertyChanged(nameof(UpdateButtonVisible));
            }
        }

        public bool FindButtonVisible => QueryStatements.Count > 0;

        public bool UpdateButtonVisible => CanEdit && SelectedQuery != null;

        public override QueryListItem SelectedQuery
        {
            get { return base.SelectedQuery; }
            set
            {
                base.SelectedQuery = value;
                if (value != null)
                {
                    QueryStatements.Clear();
                    foreach (var statement in value.Statements)
                        QueryStatements.Add(statement.Copy());
                }
                RaisePropertyChanged(nameof(UpdateButtonVisible));
            }
        }

        public void AddQueryStatement()
        {
            QueryStatements.Add(new FindViewQueryStatement());
        }

        public void RemoveQueryStatement(FindViewQueryStatement statement)
        {
            QueryStatements.Remove(statement);
        }

        /// <summary>Fills the statement's drop-down with the values of its attribute, each once, in order.</summary>
        public void RequestEnumeratedValues(FindViewQueryStatement statement)
        {
            statement.EnumeratedValues.Clear();
            if (GetEnumeratedValues == null || statement.AttributeName == null)
                return;
            foreach (var value in GetEnumeratedValues(statement.AttributeName).Distinct().OrderBy(v => v, StringComparer.CurrentCulture))
                statement.EnumeratedValues.Add(value);
        }

        private void SaveQuery()
        {
            ViewQueries.Add(new QueryListItem("Query " + (ViewQueries.Count + 1), QueryStatements.Select(s => s.Copy())));
        }

        private void UpdateSelectedQuery()
        {
            if (SelectedQuery != null && CanEdit)
                SelectedQuery.Statements = QueryStatements.Select(s => s.Copy()).ToList();
        }
    }
}
