using System.Collections.Generic;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// A saved query: its name, renamed in place, and its statements.
    /// </summary>
    public class QueryListItem : RenamableItem
    {
        public QueryListItem(string name, IEnumerable<FindViewQueryStatement> statements)
            : base(name)
        {
            Statements = new List<FindViewQueryStatement>(statements);
        }

        public List<FindViewQueryStatement> Statements { get; set; }
    }
}
