using System.Collections.Generic;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// A saved query: its name (edited in place while IsRenaming; the saved name stays until the rename is
    /// committed) and its statements.
    /// </summary>
    public class QueryListItem : ObservableObject
    {
        private string m_name;
        private bool m_isRenaming;

        public QueryListItem(string name, IEnumerable<FindViewQueryStatement> statements)
        {
            m_name = name;
            SavedName = name;
            Statements = new List<FindViewQueryStatement>(statements);
        }

        internal string SavedName { get; set; }

        public List<FindViewQueryStatement> Statements { get; set; }

        public string Name
        {
            get { return m_name; }
            set { Set(ref m_name, value); }
        }

        public bool IsRenaming
        {
            get { return m_isRenaming; }
            set { Set(ref m_isRenaming, value); }
        }
    }
}
